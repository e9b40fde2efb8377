using UnityEngine;

[USequencerEvent("FigCutscene/Speech Bubble")]
public class DORDANOR_CSSpeechBubble : USEventBase
{
    public string text;

    public override void FireEvent()
    //Called when time has entered the event duration.
    {
        // Needs a DORDANOR_SpeechBubbleManager instance in the scene; the bubble is placed using
        // this object's transform.
        DORDANOR_SpeechBubbleManager.instance.CSSpeechBubble(text, AffectedObject.transform);
    }

    public override void ProcessEvent(float deltaTime)
    //Called every frame when time is between start and end, 
    {
    }

    public override void EndEvent()
    //Called when time has exited the event duration.
    {
        // Without this call, the bubble stays shown after the event ends.
        DORDANOR_SpeechBubbleManager.instance.CSSpeechBubbleDeactivate();
    }
}
