/*
 * Sequencer event that sets the affected object's FigSprite to startAnimName when it fires and to
 * endAnimName when it ends; nothing happens while it runs.
 */
using UnityEngine;

[USequencerEvent("FigCutscene/FigSprite Anim")]
public class DORDANOR_CSFigSpriteAnim : USEventBase {

	public string startAnimName;
	public string endAnimName;
	
	public override void FireEvent()
	{
		AffectedObject.GetComponent<FigSprite>().SetAnimWithName(startAnimName);
	}

	public override void ProcessEvent(float deltaTime)
	{
	}

	public override void EndEvent()
	{
		AffectedObject.GetComponent<FigSprite>().SetAnimWithName(endAnimName);
	}
}
