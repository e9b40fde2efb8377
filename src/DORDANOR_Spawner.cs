using UnityEngine;

/// <summary>
/// A power-up that a level hands out: the weapons it grants or raises in DORDANOR_DataManager, and
/// the popup's name, description and instructions. One with no name grants nothing.
/// </summary>
[System.Serializable]
public class DORDANOR_SpawnerPowerUp
{
	public string name;
	public string description;
	public string instructions;
	public bool spitFireball;
	public bool spitFireballX3;
	public bool spitFire;
	public bool spitAcid;
	public bool freezeBeamEarned;
	public int empLevel;
	public int tailGemsMax;
	public int iceSpikeLevel;
}

/// <summary>
/// One level of a progression: what spawns, how many humans the worm eats to grow, whether it
/// is the boss or a timed bonus level (bonusTime in frames at 30 a second), and the power-up that
/// reaching it grants.
/// </summary>
[System.Serializable]
public class DORDANOR_SpawnerLevel
{
	public int humansBeforeGrow = 10;
	public bool bossMode;
	public bool bonusMode;
	public float bonusTime = 1800;
	public DORDANOR_SpawnerObject[] spawnerObjects;
	public DORDANOR_SpawnerPowerUp powerUp;
}

/// <summary>
/// A named list of levels: "Standard_Adventure", "Standard_Demo" or "Standard_TimeAttack".
/// </summary>
[System.Serializable]
public class DORDANOR_SpawnerProgression
{
	public string name;
	public DORDANOR_SpawnerLevel[] levels;
}

/// <summary>
/// Runs the progression that DORDANOR_DataManager names, from the saved level: spawns its objects
/// under critterGroup and bulletGroup, sets how many humans the worm eats to grow, tells the HUD the
/// level's count mode, counts down the bonus and time attack timer (in frames; at zero the run
/// ends), starts the boss on the boss level and shows the sales screen past the end of the demo.
/// The worm's growth moves it to the next level, which grants that level's power-up.
/// </summary>
public class DORDANOR_Spawner : MonoBehaviour
{
	public static DORDANOR_Spawner instance;

	public DORDANOR_SpawnerProgression[] progressions;
	public Transform critterGroup;
	public Transform bulletGroup;
	public GameObject bossObject;

	[System.NonSerialized]
	public int cLevel;
	[System.NonSerialized]
	public bool cBossMode;
	[System.NonSerialized]
	public bool cBonusMode;
	[System.NonSerialized]
	public float bonusModeTimer;
	[System.NonSerialized]
	public float lastSetBonusModeTimer;

	DORDANOR_SpawnerProgression progression;
	DORDANOR_SpawnerLevel level;
	bool timeUp;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void Start()
	{
		progression = progressions[0];
		foreach (DORDANOR_SpawnerProgression p in progressions)
		{
			if (p.name == DORDANOR_DataManager.instance.progressionName)
				progression = p;
		}
		SetLevel(DORDANOR_DataManager.instance.level);
	}

	bool timed
	{
		get { return cBonusMode || DORDANOR_DataManager.instance.gameMode == DORDANOR_GameMode.TimeAttack; }
	}

	void SetLevel(int inLevel)
	{
		cLevel = Mathf.Max(1, Mathf.Min(inLevel, progression.levels.Length));
		level = progression.levels[cLevel - 1];
		cBossMode = level.bossMode;
		cBonusMode = level.bonusMode;
		if (timed && (cBonusMode || bonusModeTimer <= 0))
		{
			bonusModeTimer = level.bonusTime;
			timeUp = false;
		}

		DORDANOR_Player.instance.humansBeforeGrow = level.humansBeforeGrow;
		DORDANOR_HUDManager.instance.SetCountMode();
		DORDANOR_HUDManager.instance.UpdateHumanCount();
		if (cBossMode)
		{
			DORDANOR_CutsceneControl.instance.StartBossIntro();
			if (bossObject != null)
				bossObject.SetActive(true);
		}
	}

	public void IncreaseProgressionLevel()
	{
		if (cLevel < progression.levels.Length)
		{
			SetLevel(cLevel + 1);
			if (level.powerUp != null && !string.IsNullOrEmpty(level.powerUp.name))
				GrantPowerUp(level.powerUp);
		}
		else if (progression.name == "Standard_Demo")
		{
			DORDANOR_HUDManager.instance.saleScreen.Show();
		}
	}

	/// <summary>
	/// Grants the power-up in DORDANOR_DataManager and shows its popup, which saves the game.
	/// </summary>
	void GrantPowerUp(DORDANOR_SpawnerPowerUp inPowerUp)
	{
		DORDANOR_DataManager data = DORDANOR_DataManager.instance;
		data.spitFireball |= inPowerUp.spitFireball;
		data.spitFireballX3 |= inPowerUp.spitFireballX3;
		data.spitFire |= inPowerUp.spitFire;
		data.spitAcid |= inPowerUp.spitAcid;
		data.freezeBeamEarned |= inPowerUp.freezeBeamEarned;
		data.empLevel = Mathf.Max(data.empLevel, inPowerUp.empLevel);
		data.tailGemsMax = Mathf.Max(data.tailGemsMax, inPowerUp.tailGemsMax);
		data.iceSpikeLevel = Mathf.Max(data.iceSpikeLevel, inPowerUp.iceSpikeLevel);
		DORDANOR_HUDManager.instance.ShowUpgradeMenuWithText(inPowerUp.name, inPowerUp.description, inPowerUp.instructions);
	}

	void Update()
	{
		if (FigGame.paused)
			return;

		float step = FigGame.instance.speedPercent;
		if (timed && !timeUp)
		{
			bonusModeTimer -= step;
			float seconds = Mathf.Max(0, Mathf.Ceil(bonusModeTimer / 30f));
			if (seconds != lastSetBonusModeTimer)
			{
				lastSetBonusModeTimer = seconds;
				DORDANOR_HUDManager.instance.UpdateBonusTime();
			}
			if (bonusModeTimer <= 0)
			{
				timeUp = true;
				DORDANOR_Player.instance.SubHealth(DORDANOR_Player.instance.health);
			}
		}

		if (level.spawnerObjects == null)
			return;
		foreach (DORDANOR_SpawnerObject so in level.spawnerObjects)
		{
			so.timer -= step;
			if (so.timer > 0 || so.currentSpawnCount >= so.maxCount)
				continue;
			so.timer = so.spawnDelay;
			Spawn(so);
		}
	}

	void Spawn(DORDANOR_SpawnerObject inObject)
	{
		float side = Random.value < 0.5f ? -1f : 1f;
		Vector3 pos = new Vector3(Camera.main.transform.position.x + side * inObject.spawnDistance, inObject.y, 0);
		Transform t = PoolManager.Pools[inObject.poolName].Spawn(inObject.prefab.transform, pos, Quaternion.identity);
		t.parent = inObject.isBullet ? bulletGroup : critterGroup;
		DORDANOR_WrapTransform wrap = t.GetComponent<DORDANOR_WrapTransform>();
		if (wrap != null)
		{
			wrap.spawnerObject = inObject;
			wrap.spawnPoolName = inObject.poolName;
		}
		inObject.currentSpawnCount++;
	}
}
