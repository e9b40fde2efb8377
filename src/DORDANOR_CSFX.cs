/*
 * Sequencer event that, when fired, plays the named effect through the FX manager at the affected
 * object's position.
 */
using UnityEngine;

[USequencerEvent("FigCutscene/Spawn FX")]
public class DORDANOR_CSFX : USEventBase
{
	public string fxName;
	
	public override void FireEvent()
	{
		MonoSingleton<DORDANOR_FXManager>.instance.Play(fxName, AffectedObject.transform.position);
	}

	public override void ProcessEvent(float deltaTime)
	{
	}

	public override void EndEvent()
	{
	}
	
	
}
