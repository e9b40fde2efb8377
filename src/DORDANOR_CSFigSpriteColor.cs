/*
 * Sequencer event that sets the affected FigSpriteBase to color1 on fire, blends it toward color2
 * while running, and sets exactly color2 at the end.
 */
using UnityEngine;

[USequencerEvent("FigCutscene/FigSprite Color")]
public class DORDANOR_CSFigSpriteColor : USEventBase
{
	public Color color1 = Color.white;
	public Color color2 = Color.white;
	
	public override void FireEvent()
	{
		AffectedObject.GetComponent<FigSpriteBase>().color = color1;
	}

	public override void ProcessEvent(float deltaTime)
	{
		// Color.Lerp clamps this fraction to 0..1, so a fraction of 0.5 gives the midpoint and
		// anything past 1 holds color2.
		float timePercent = deltaTime / Duration;

		AffectedObject.GetComponent<FigSpriteBase>().color = Color.Lerp(color1, color2, timePercent);
		
		
	}

	public override void EndEvent()
	{
		AffectedObject.GetComponent<FigSpriteBase>().color = color2;
	}
}
