/*
 * Boss actor that exposes methods ending in _Action and _Query to a caller outside this code, with
 * _Vars methods listing the named variables each one reads through GetVar. Stage init methods
 * enable a set of weakpoint objects, record them in the current slots and set the count that
 * SubtrackWeakpoint lowers until WeakPointCheck_Query passes. Attack methods load a shared spawn
 * configuration that Update drains one object per delay, and the third counted attack sets
 * isRetaliate until SetRetaliationComplete_Action clears it. The camera moves between the sound
 * node, the worm and a fired head, and the death start hands off to the cutscene controller's
 * warning.
 */
using UnityEngine;

public class DORDANOR_GiantRobot : DORDANOR_ActorBase
{
    public Animation animList;
    public int weakpoints;
    public bool isRetaliate;

    public int Stage;
    public int attackCount;

    public FigMenu endScreen;

    public Transform soundNode;
    public DORDANOR_PlayerCamera playerCam;
    public Transform worm;

    public GameObject santaHead;
    public Transform headSpawn;

    public GameObject stage1WP01;
    public GameObject stage1WP02;
    public GameObject stage1WP03;

    public GameObject stage2WP01;
    public GameObject stage2WP02;
    public GameObject stage2WP03;

    public GameObject stage3WP01;
    public GameObject stage3WP02;
    public GameObject stage3WP03;

    public GameObject beamEyeL;
    public GameObject beamEyeR;

    /// <summary>
    /// spawnDelay counts down to the next spawn, and currentSpawnDelay holds the interval it is
    /// reset to.
    /// </summary>
    private float spawnDelay;
    private int sCount;
    private float currentSpawnDelay;
    public bool spawnObjects;
    public GameObject sObject;
    public Transform spawnLoc;
    public int spawnXVariance;

    //missile Variables
    public Transform missileSpawnLoc;
    public GameObject missile;
    public int missileCount;
    public float missileSpawnDelay;
    /// <summary>
    /// Each entry's position and rotation is a missile launch point; Awake copies its length into
    /// missileCount.
    /// </summary>
    public GameObject[] missileArray;

    //rock variables
    public GameObject rock;
    public Transform rocksSpawn;
    public int rockCount;
    public float rockSpawnDelay;

    //bombVariable
    public GameObject bouncyBomb;
    public Transform bombSpawn;
    public int bombCount;
    public float bombSpawnDelay;

    public float screenShakeMaxSpeed;
    public float screenShakeMinSpeed;
    public float cameraShakeDelay;
    public float shakeSpeed;

    /// <summary>
    /// Slots naming the weakpoints that the open, close and idle actions apply to; a slot may be
    /// null and is then skipped.
    /// </summary>
    public GameObject currentWeakpoint01;
    public GameObject currentWeakpoint02;
    public GameObject currentWeakpoint03;

    /// <summary>
    /// Stored by BeamOn so BeamOff can destroy the looping sound; BeamOff relies on BeamOn having
    /// run first.
    /// </summary>
    public AudioObject beamLoop;

    void Awake()
    {
        // Requires a child named "Parent" carrying an Animation component.
        animList = transform.FindChild("Parent").GetComponent<Animation>();
        playerCam = DORDANOR_PlayerCamera.instance;

        // Every weakpoint starts hidden except stage3WP03, the one stage 4 targets, which is shown
        // and given its "Start" animation in Start.
        stage1WP01.SetActive(false);
        stage1WP02.SetActive(false);
        stage1WP03.SetActive(false);

        stage2WP01.SetActive(false);
        stage2WP02.SetActive(false);
        stage2WP03.SetActive(false);

        stage3WP01.SetActive(false);
        stage3WP02.SetActive(false);
        stage3WP03.SetActive(true);

        beamEyeL.SetActive(false);
        beamEyeR.SetActive(false);
        missileSpawnLoc.gameObject.SetActive(false);

        //get missile count
        missileCount = missileArray.Length;

    }

    void Start()
    {
        stage3WP03.GetComponent<DORDANOR_Weakpoints>().WeakPointSetAnim("Start");

        // Keeps the camera's current target before switching it to the sound node, so
        // Stage1Init_Action can hand the camera back to it.
        worm = playerCam.targetObj;

        playerCam.targetObj = soundNode;
        playerCam.zoomTo = 0.65f;
    }

    void CutsceneMode()
    {
        // Death sequence: cutscene mode on, camera back on the boss at a wider zoom, music stopped
        // and the warning shown.
        DORDANOR_HUDManager.instance.SetCutsceneMode(true);
        playerCam.targetObj = soundNode;
        playerCam.zoomTo = 0.65f;

        SoundManager.instance.StopMusic();
        DORDANOR_CutsceneControl.instance.EnableWarning();
    }

    public void SpawnRocks()
    {
        Debug.Log("SPAWN ROCKS!");

        // The spawn settings are shared with bombs, so starting a new attack replaces whatever
        // count the previous one had left. Because spawnDelay starts at the full interval, the
        // first rock appears one delay after the call; with a delay of 0 one appears every frame.
        sObject = rock;
        sCount = rockCount;
        spawnDelay = rockSpawnDelay;
        spawnLoc = rocksSpawn;

        //bounce to current speed then reset.
        currentSpawnDelay = spawnDelay;

        //spawn at a random x+- 800
        spawnXVariance = 800;

        DORDANOR_PlayerCamera.instance.ScreenShake(0.8f);

        spawnObjects = true;
        // Counts toward the three attacks that set isRetaliate in Update.
        attackCount++;
    }

    public void SpawnBouncyBombs()
    {
        sObject = bouncyBomb;
        sCount = bombCount;
        spawnDelay = bombSpawnDelay;
        spawnLoc = bombSpawn;

        //bounce to current speed then reset.
        currentSpawnDelay = spawnDelay;

        //spawn only at center
        spawnXVariance = 0;

        // spawnXVariance of 0 sends Update to the branch that spawns exactly at bombSpawn.
        spawnObjects = true;
        attackCount++;
    }

    public void MissileStart_Action ()
    {
        // Shows the launcher without counting an attack; SpawnMissiles_Action shows it and also
        // counts one.
        missileSpawnLoc.gameObject.SetActive(true);
    }

    public void SpawnMissiles_Action ()
    {
        missileSpawnLoc.gameObject.SetActive(true);
        attackCount++;
    }

    public void FireMissiles()
    {
        Debug.Log("FIRE!");
        SoundManager.instance.PlaySFX("Giant Robot - Missile Fire");

        // One missile per launch point from the "Bullet" pool, using that point's rotation; the
        // launcher is hidden once all are out.
        for (int i = 0; i < missileCount; i++)
        {
            PoolManager.Pools["Bullet"].Spawn(missile.transform, missileArray[i].transform.position, Quaternion.Euler(missileArray[i].transform.eulerAngles));
        }

        missileSpawnLoc.gameObject.SetActive(false);

    }

    public void CloseSantaWP()
    {
        Debug.Log("Close WP");
        stage3WP03.GetComponent<DORDANOR_Weakpoints>().SetWeakpointClose();

    }

    public void PlaySound (string inName)
    {
        SoundManager.instance.PlaySFX(inName, soundNode.position);
    }

    public void ScreenShake()
    {
        DORDANOR_PlayerCamera.instance.ScreenShake(0.75f);
        
    }

    
    public string[] PlayAnimation_Action_Vars()
    {
        // The prefix matches how the value is read: "(S)" names are read with String() and "(I)"
        // names with Int().
        string[] vars = new string[] { "(S)AnimationName" };
        return vars;
    }
    public void PlayAnimation_Action()
    {
        animList.CrossFade(GetVar("AnimationName").String());
    }

    public string[] AnimationFinished_Query_Vars()
    {
        string[] vars = new string[] { "(S)AnimationName" };
        return vars;
    }

    public bool AnimationFinished_Query()
    {
        // Also true for a clip that was never started, since it only checks that the named clip is
        // not playing.
        return !animList.IsPlaying(GetVar("AnimationName").String());
    }
    

    public string[] SetWeakPointAmount_Action_Vars()
    {
        string[] vars = new string[] { "(I)Amount" };
        return vars;
    }
    
    public void SetWeakPointAmount_Action()
    {
        weakpoints = GetVar("Amount").Int();
    }
    
    public void SubtrackWeakpoint ()
    {
        Debug.Log("WEAKPOINT DESTROYED!");
        // May go below zero; the check uses <= 0, so extra hits still count as cleared.
        weakpoints--;
    }

    public bool WeakPointCheck_Query()
    {
        return weakpoints <= 0;
    }
    

    public string[] IsStage_Query_Vars()
    {
        string[] vars = new string[] { "(I)Stage" };
        return vars;
    }

    public bool IsStage_Query()
    {
        return Stage == GetVar("Stage").Int();
    }

    public bool IsRetaliation_Query()
    {
        return isRetaliate;
    }

    public void SetRetaliationComplete_Action()
    {
        isRetaliate = false;
    }

    public void BeamOn()
    {
        Debug.Log("TURN ON THE LASERS!!!");
        
        beamEyeL.SetActive(true);
        beamEyeR.SetActive(true);

        beamEyeL.GetComponent<DORDANOR_Beam>().Activate();
        beamEyeR.GetComponent<DORDANOR_Beam>().Activate();

        PlaySound("Giant Robot - Beam Fire");
        beamLoop = SoundManager.instance.PlaySFX("Giant Robot - Beam Loop");
    }

    public void BeamOff()
    {
        Debug.Log("TURN OFF THE LASERS!!!");

        beamEyeL.SetActive(false);
        beamEyeR.SetActive(false);

        beamEyeL.GetComponent<DORDANOR_Beam>().Deactivate();
        beamEyeR.GetComponent<DORDANOR_Beam>().Deactivate();

        beamLoop.DestroyAudioObject();

        PlaySound("Giant Robot - Beam End");
    }

    public void WeakpointsClose_Action()
    {
        if (currentWeakpoint01 != null)
        {
            currentWeakpoint01.GetComponent<DORDANOR_Weakpoints>().SetWeakpointClose();
        }

        if (currentWeakpoint02 != null)
        {
            currentWeakpoint02.GetComponent<DORDANOR_Weakpoints>().SetWeakpointClose();
        }

        if (currentWeakpoint03 != null)
        {
            currentWeakpoint03.GetComponent<DORDANOR_Weakpoints>().SetWeakpointClose();
        }
    }

    public void WeakpointsOpen_Action()
    {
        if (currentWeakpoint01 != null)
        {
            currentWeakpoint01.GetComponent<DORDANOR_Weakpoints>().SetWeakpointOpen();
        }

        if (currentWeakpoint02 != null)
        {
            currentWeakpoint02.GetComponent<DORDANOR_Weakpoints>().SetWeakpointOpen();
        }

        if (currentWeakpoint03 != null)
        {
            currentWeakpoint03.GetComponent<DORDANOR_Weakpoints>().SetWeakpointOpen();
        }
    }

    public void SetSantaHeadIdle_Action ()
    {
        if (currentWeakpoint01 != null)
        {
            currentWeakpoint01.GetComponent<DORDANOR_Weakpoints>().SetWeakpointIdle();
        }
    }


    //SETUP FOR EACH STAGE
    //-------------------

    public void Stage1Init_Action()
    {
        // The count of 3 matches the three objects enabled below. This stage also returns the
        // camera to the saved worm target and ends cutscene mode.
        Stage = 1;
        weakpoints = 3;

        stage1WP01.SetActive(true);
        stage1WP02.SetActive(true);
        stage1WP03.SetActive(true);

        currentWeakpoint01 = stage1WP01;
        currentWeakpoint02 = stage1WP02;
        currentWeakpoint03 = stage1WP03;

        playerCam.zoomTo = 0.75f;
        playerCam.targetObj = worm;
        DORDANOR_HUDManager.instance.SetCutsceneMode(false);


    }

    public void Stage2Init_Action()
    {
        Stage = 2;
        weakpoints = 3;

        stage2WP01.SetActive(true);
        stage2WP02.SetActive(true);
        stage2WP03.SetActive(true);

        currentWeakpoint01 = stage2WP01;
        currentWeakpoint02 = stage2WP02;
        currentWeakpoint03 = stage2WP03;
    }

    public void Stage3Init_Action ()
    {
        Stage = 3;
        // Stage 3 fills only two slots and needs two weakpoints destroyed.
        weakpoints = 2;

        stage3WP01.SetActive(true);
        stage3WP02.SetActive(true);

        currentWeakpoint01 = stage3WP01;
        currentWeakpoint02 = stage3WP02;
    }

    public void Stage4Init_Action()
    {
        Stage = 4;
        // Targets the weakpoint left visible since Awake, and resets the attack count so
        // retaliation counting starts fresh.
        weakpoints = 1;

        currentWeakpoint01 = stage3WP03;

        attackCount = 0;
    }

    public void DeadStart_Action()
    {
        CutsceneMode();

    }


    public void FireHead ()
    {
        SoundManager.instance.PlaySFX("Giant Robot - Missile Fire");

        // The head comes from the "Bullet" pool, and the camera follows it at a slower zoom speed.
        Transform head = PoolManager.Pools["Bullet"].Spawn(santaHead.transform, headSpawn.position, Quaternion.Euler(headSpawn.eulerAngles));
        playerCam.targetObj = head;
        playerCam.zoomToSpeed = 1f;
        playerCam.zoomTo = 0.85f;
    }

    public void Dead_Action()
    {
    }

    
    void Update ()
    {
        // Checked every frame: the third counted attack sets isRetaliate and starts the count
        // again from zero.
        if (attackCount >= 3)
        {
            attackCount = 0;
            isRetaliate = true;
        }

        if (spawnObjects)
        {
            if (sCount > 0)
            {
                if (spawnDelay <= 0)
                {
                    if (spawnXVariance > 0)
                    {
                        // The integer range gives -800 to 799 for rocks, and the roll is then
                        // pushed 30 units away from centre: 0 becomes -30, 5 becomes 35 and -400
                        // becomes -430. Spawns therefore land between -830 and -30 or between 31
                        // and 829 of the spawn point.
                        int spawnVariance = UnityEngine.Random.Range(-spawnXVariance, spawnXVariance);
                        if (spawnVariance > 0)
                        {
                            spawnVariance += 30;
                        }
                        else
                        {
                            spawnVariance += -30;
                        }

                        Vector3 newSpawnLoc = new Vector3(spawnLoc.position.x + spawnVariance, spawnLoc.position.y, spawnLoc.position.z);

                        PoolManager.Pools["Bullet"].Spawn(sObject.transform, newSpawnLoc, Quaternion.Euler(spawnLoc.eulerAngles));
                    }
                    else
                    {
                        PoolManager.Pools["Bullet"].Spawn(sObject.transform, spawnLoc.position, Quaternion.Euler(spawnLoc.eulerAngles));
                    }

                    // After each spawn the countdown restarts; once sCount hits 0, the next frame
                    // turns spawnObjects off.
                    sCount--;
                    spawnDelay = currentSpawnDelay;
                }
                else
                {
                    spawnDelay -= Time.deltaTime;
                }
            }
            else
            {
                spawnObjects = false;
            }
            
        }
    }
}
