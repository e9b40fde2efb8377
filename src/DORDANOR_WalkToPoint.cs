using UnityEngine;

/// <summary>
/// This path sets where the event is listed in the uSequencer event menu; renaming it moves the
/// entry.
/// </summary>
[USequencerEvent("FigCutscene/Walk To Point")]
public class DORDANOR_WalkToPoint : USEventBase
{
    public Transform target;

    public override void FireEvent()
    //Called when time has entered the event duration.
    {
        DORDANOR_CutsceneActor actor = AffectedObject.GetComponent<DORDANOR_CutsceneActor>();
    }

    public override void ProcessEvent(float deltaTime)
    //Called every frame when time is between start and end, 
    {
    }
}
