/*
 * Sequencer event that, when fired, sends methodName as a Unity message to targetObj; running and
 * ending do nothing.
 */
using UnityEngine;

[USequencerEvent("FigCutscene/Invoke")]
public class DORDANOR_CSInvoke : USEventBase
{
	public GameObject targetObj;
	public string methodName;

	public override void FireEvent()
	{
		targetObj.SendMessage(methodName);
	}

	public override void ProcessEvent(float deltaTime)
	{
	}

	public override void EndEvent()
	{
	}
}
