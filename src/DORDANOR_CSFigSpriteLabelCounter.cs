/*
 * Sequencer event that counts a FigSpriteLabel's number from number1 to number2 over the event's
 * duration, wrapping it in prefix and postfix text.
 */
using UnityEngine;

[USequencerEvent("FigCutscene/FigSpriteLabel Counter")]
public class DORDANOR_CSFigSpriteLabelCounter : USEventBase
{
	public int number1;
	public int number2;
	
	public string prefix = string.Empty;
	public string postfix = string.Empty;
	
	public string audio = string.Empty;
	public override void FireEvent()
	{
		AffectedObject.GetComponent<FigSpriteLabel>().text = prefix + number1 + postfix;
	}

	public override void ProcessEvent(float deltaTime)
	{
		float timePercent = deltaTime / Duration;

		// The cast truncates toward zero: number1 0, number2 100 and fraction 0.255 give 25.
		int newNumber = (int) ((number2 - number1) * timePercent) + number1;

		string newString = prefix + newNumber + postfix;

		FigSpriteLabel spriteLabel = AffectedObject.GetComponent<FigSpriteLabel>();
		
		// The sound plays only when the shown text changes, so it ticks once per new number rather
		// than every update.
		if (spriteLabel.text != newString) {
			spriteLabel.text = newString;
			SoundManager.instance.PlaySFX(audio);
		}
		
		
	}

	public override void EndEvent()
	{
		AffectedObject.GetComponent<FigSpriteLabel>().text = prefix + number2 + postfix;
	}
}
