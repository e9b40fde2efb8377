/*
 * Decides at startup whether the first level opens with the intro cutscene or goes straight to the
 * egg, and lets a button press skip the intro in two steps. Start loads saved data first, and time
 * attack mode forces debugSkip so the intro is bypassed. The text sequence comes first and the
 * shoot sequence second; ButtonPress jumps from text to shoot, then from shoot to the egg view.
 * Other scripts reach this object through the static instance, set in Awake and cleared in
 * OnDestroy, to start the ending, the boss music or the timed warning.
 */
using UnityEngine;

public class DORDANOR_CutsceneControl : FigInputResponder
{
    public static DORDANOR_CutsceneControl instance;

    public bool debugSkip;

    public GameObject egg;

    public GameObject warningObject;

    public USSequencer csClassicIntroTextSequence;
    public GameObject csClassicIntroTextGroup;

    public USSequencer csClassicIntroShootSequence;
    public GameObject csClassicIntroShootGroup;

    public USSequencer csClassicEndingSequence;
    public GameObject csClassicEndingGroup;


    public GameObject buttonSkip;
    public USSequencer csXmas2IntroTextSequence;
    public GameObject csXmas2IntroTextGroup;

    public USSequencer csXmas2IntroLunchSequence;
    public GameObject csXmas2IntroLunchGroup;

    public USSequencer csXmas2BossIntroSequence;
    public GameObject csXmas2BossIntroGroup;

    public void Awake()
    {
        instance = this;
    }

    public void OnDestroy()
    {
        instance = null;
    }

    public void StartEnding()
    {
        DORDANOR_HUDManager.instance.SetCutsceneMode(true);

        csClassicEndingGroup.active = true;
        // Invoke finds PlayEnding by its string name after 3 seconds, so renaming that method
        // breaks the call without a compile error.
        Invoke("PlayEnding", 3);
    }

    public void PlayEnding()
    {
        DORDANOR_HUDManager.instance.endScreen.Show();
    }

    public void StartBossIntro()
    {
        // The boss intro waits 4 seconds before cutscene mode and the boss music start.
        Invoke("StartBossIntroAfterTimer", 4);
    }

    public void StartBossIntroAfterTimer()
    {
        DORDANOR_HUDManager.instance.SetCutsceneMode(true);
        SoundManager.instance.PlayMusic("BGM - Boss Fight");
    }

    public void EnableWarning()
    {
        // The skip button is hidden along with showing the warning, and DisableWarning only hides
        // the warning again 4 seconds later, so the skip button stays off.
        buttonSkip.active = false;
        warningObject.active = true;
        Invoke("DisableWarning", 4);
    }


    public void DisableWarning()
    {
        warningObject.active = false;
    }

    // Use this for initialization
    public void Start()
    {

        // Loading here makes gameMode, level and showIntro current before the branch below,
        // whichever Start runs first.
        DORDANOR_DataManager.instance.Load();

        if (DORDANOR_DataManager.instance.gameMode == DORDANOR_GameMode.TimeAttack)
        {
            debugSkip = true;
        }

        // The intro plays only on level 1 with showIntro set; level 2, or showIntro false, takes
        // the egg branch instead.
        if (DORDANOR_DataManager.instance.level == 1 && DORDANOR_DataManager.instance.showIntro && !debugSkip)
        {
            DORDANOR_HUDManager.instance.SetCutsceneMode(true);
            csClassicIntroTextGroup.active = true;
            csClassicIntroTextSequence.Play();
            SoundManager.instance.PlayMusic("BGM - Retry");
            buttonSkip.active = true;
        }
        else
        {
            // Same egg and camera setup as at the end of the skip path in ButtonPress; change both
            // together.
            egg.active = true;
            DORDANOR_PlayerCamera.instance.targetObj = egg.transform;
            DORDANOR_PlayerCamera.instance.smoothFollow = false;
            DORDANOR_PlayerCamera.instance.zoom = 2.0f;
            DORDANOR_PlayerCamera.instance.zoomTo = 2.0f;
        }
    }

    /// <summary>
    /// inID is not checked, so any button routed here acts as skip. A press during the text
    /// sequence moves to the shoot sequence; a press during the shoot sequence ends the intro. With
    /// neither playing, only the log runs.
    /// </summary>
    public override void ButtonPress(string inID, FigButton inButton)
    {
        Debug.Log("SKIP");

        if (csClassicIntroTextSequence.IsPlaying)
        {
            csClassicIntroTextSequence.SkipTimelineTo(csClassicIntroTextSequence.Duration);
            csClassicIntroTextSequence.Stop();

            csClassicIntroTextGroup.active = false;

            // SetActiveRecursively turns on the group's children as well as the group itself.
            csClassicIntroShootGroup.SetActiveRecursively(true);
            csClassicIntroShootSequence.Play();

        }
        else if (csClassicIntroShootSequence.IsPlaying)
        {
            csClassicIntroShootSequence.SkipTimelineTo(csClassicIntroShootSequence.Duration);

            csClassicIntroTextGroup.active = false;
            csClassicIntroShootGroup.active = false;

            buttonSkip.active = false;
            egg.active = true;
            DORDANOR_PlayerCamera.instance.targetObj = egg.transform;
            DORDANOR_PlayerCamera.instance.smoothFollow = false;
            DORDANOR_PlayerCamera.instance.zoom = 2.0f;
            DORDANOR_PlayerCamera.instance.zoomTo = 2.0f;

            // Clears the speech bubble the intro may have left on screen.
            DORDANOR_SpeechBubbleManager.instance.CSSpeechBubbleDeactivate();
        }
    }
}
