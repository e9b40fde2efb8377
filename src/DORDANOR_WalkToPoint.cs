using UnityEngine;

/// <summary>
/// This path sets where the event is listed in the uSequencer event menu; renaming it moves the
/// entry.
/// </summary>
[USequencerEvent("FigCutscene/Walk To Point")]
public class DORDANOR_WalkToPoint : USEventBase
{
    public Transform target;
    Vector3 startPosition;

    public override void FireEvent()
    //Called when time has entered the event duration.
    {
        startPosition = AffectedObject.transform.position;
    }

    public override void ProcessEvent(float deltaTime)
    //Called every frame when time is between start and end, 
    {
        // deltaTime is the time since the event fired: the object reaches target at the end.
        AffectedObject.transform.position = Vector3.Lerp(startPosition, target.position, deltaTime / Duration);
    }
}
