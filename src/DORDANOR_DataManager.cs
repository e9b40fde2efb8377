/*
 * Holds persisted settings and progress, and maps each persisted field to a named key in the
 * FigSave store. SaveData writes the fields under string keys; LoadData reads them back with a
 * default for each missing key and then pushes the volumes to SoundManager. The static instance is
 * set in Awake and cleared in OnDisable and OnDestroy, and callers such as the cutscene controller
 * call Load before reading fields.
 */
using UnityEngine;

public class DORDANOR_DataManager : FigSave
{
    public bool musicMute;
    public bool sfxMute;
    public bool debugStats;

    public DORDANOR_GameMode gameMode;
    public string progressionName;
    public int score;
    public bool isDemoMode;

    public long currentScoreAdv;
    public long highScoreAdv;

    public long currentScoreTime;
    public long highScoreTime;

    public bool showIntro;

    public int level;
    public int demoModeTimesPlayed;

    //fireballs
    public bool spitFireball;
    public bool spitFireballX3;
    public bool spitAcid;
    public bool spitFire;
    public bool freezeBeamEarned;
    public int tailGemsMax;
    public int empLevel;
    public int iceSpikeLevel;

    //volumes
    public float musicVol;
    public float sfxVol;

    public DORDANOR_ControlMode controlMode;

    public static DORDANOR_DataManager instance;

    /// <summary>
    /// Only Awake assigns instance, so after a disable and re-enable it stays null.
    /// </summary>
    public void OnDisable()
    {
        instance = null;
    }

    public void Awake()
    {
        instance = this;
    }

    public void OnDestroy()
    {
        instance = null;
    }

    // Use this for initialization
    public void Start()
    {
        Load();
    }

    /// <summary>
    /// Each key string here must match the one in LoadData exactly. Enums are stored as ints, so
    /// reordering enum members changes what existing saves load as.
    /// </summary>
    public override void SaveData()
    {
        SaveInt("GameMode", (int)gameMode);
        SaveString("ProgressionName", progressionName);
        SaveBool("MusicMute", musicMute);
        SaveBool("SfxMute", sfxMute);
        SaveBool("DemoMode", isDemoMode);
        SaveBool("DebugStats", debugStats);
        SaveBool("ShowIntro", showIntro);
        SaveInt("Score", score);
        SaveInt("Level", level);
        SaveInt("DemoModeTimesPlayed", demoModeTimesPlayed);

        //fireball types
        SaveBool("SpitFireball", spitFireball);
        SaveBool("SpitFireballX3", spitFireballX3);
        SaveBool("SpitAcid", spitAcid);
        SaveBool("SpitFire", spitFire);

        SaveInt("EmpLevel", empLevel);
        SaveInt("TailGemsMax", tailGemsMax);
        SaveBool("FreezeBeamEarned", freezeBeamEarned);

        SaveFloat("MusicVol", musicVol);
        SaveFloat("SFXVol", sfxVol);

        SaveInt("ControlMode", (int)controlMode);
    }

    public override void LoadData()
    {
        // With no save present the defaults give Adventure mode, demo mode on, intro shown, level
        // 1, score 0 and both volumes at 1.0.
        gameMode = (DORDANOR_GameMode)LoadInt("GameMode", (int)DORDANOR_GameMode.Adventure);
        progressionName = LoadString("ProgressionName", string.Empty);
        musicMute = LoadBool("MusicMute", false);
        sfxMute = LoadBool("SfxMute", false);
        isDemoMode = LoadBool("DemoMode", true);
        debugStats = LoadBool("DebugStats", false);
        showIntro = LoadBool("ShowIntro", true);
        demoModeTimesPlayed = LoadInt("DemoModeTimesPlayed", 0);

        score = LoadInt("Score", 0);
        // Level starts at 1, which lets a fresh save play the intro in DORDANOR_CutsceneControl.
        level = LoadInt("Level", 1);

        empLevel = LoadInt("EmpLevel", 0);

        //fireball types
        spitFireball = LoadBool("SpitFireball", false);
        spitFireballX3 = LoadBool("SpitFireballX3", false);
        spitAcid = LoadBool("SpitAcid", false);
        spitFire = LoadBool("SpitFire", false);

        tailGemsMax = LoadInt("TailGemsMax", 0);
        freezeBeamEarned = LoadBool("FreezeBeamEarned", false);

        //volumes
        musicVol = LoadFloat("MusicVol", 1.0f);
        sfxVol = LoadFloat("SFXVol", 1.0f);

        // LoadData applies the volumes as well as reading them, so SoundManager.instance must
        // exist before any load.
        SoundManager.instance.SetMusicVol(musicVol);
        SoundManager.instance.SetSFXVol(sfxVol);

        // A missing key falls back to the Button control mode.
        controlMode = (DORDANOR_ControlMode)LoadInt("ControlMode", (int)DORDANOR_ControlMode.Button);
    }
}
