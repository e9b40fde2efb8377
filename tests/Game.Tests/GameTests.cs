/*
 * Drives the whole game scene through menus, intro, egg hatching and play with TestBase's
 * StartGame, Do command strings, Screen text dumps and Logged log checks. Play takes a mode from
 * the main menu past any intro to a hatched worm, and Critter spawns the first level's first
 * critter from the Critters pool. Tests then move pooled objects onto the worm's Mouth, or set
 * fields directly, to cause bites, hazards, spit and pickups. They advance frames to check score,
 * health, camera, menus, saved data and the loaded level.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>G1-G10: the game scene through the start.</summary>
public class GameTests : TestBase
{
	/// <summary>
	/// The player singleton, which is null until the egg hatches.
	/// </summary>
	static DORDANOR_Player Worm { get { return DORDANOR_Player.instance; } }

	/// <summary>From the menu into a mode, past the intro, the egg hatched.</summary>
	static void Play(string inMode = "Option_TimeAttack")
	{
		StartGame();
		Do("tap Menu_Mode", "tap " + inMode, "frames 3");
		// Skip is tapped twice only when the mode shows an intro: once to reach the shoot sequence
		// and once to reach the egg.
		if (Program.FindButton("Skip") != null) Do("tap Skip", "tap Skip");
		// Four A taps hatch the egg. After three, the egg is still on its Break3 animation.
		Do("frames 2", "tap A", "tap A", "tap A", "tap A", "frames 2");
	}

	/// <summary>
	/// Spawns the first progression's first-level critter from its pool at inAt and parents it
	/// under critterGroup like spawner-made critters.
	/// </summary>
	static DORDANOR_ActorBase Critter(Vector3 inAt)
	{
		DORDANOR_SpawnerObject so = DORDANOR_Spawner.instance.progressions[0].levels[0].spawnerObjects[0];
		Transform t = PoolManager.Pools["Critters"].Spawn(so.prefab.transform, inAt, Quaternion.identity);
		t.parent = DORDANOR_Spawner.instance.critterGroup;
		return t.GetComponent<DORDANOR_ActorBase>();
	}

	[Fact]
	public void G1_TheIntroPlaysItsEventsAndSkipGoesTextShootEgg()
	{
		StartGame();
		// 130 frames into the Adventure intro, the story text, camera target, speech bubble and
		// music are expected, with RedNeck1 standing at WalkPoint.
		Do("tap Menu_Mode", "tap Option_Adventure", "frames 130");
		string screen = Screen();
		Assert.Contains("Story: Year 2013", screen);
		Assert.Contains("camera: target RedNeck1", screen);
		Assert.Contains("Bubble/Text: Something is under the ground!", screen);
		Assert.True(Logged("Audio: play BGM - Retry"));
		Assert.Equal(GameObject.Find("WalkPoint").transform.position, GameObject.Find("RedNeck1").transform.position);
		Do("tap Skip");
		// The first Skip jumps to the shoot sequence. The second Skip goes to the egg and removes
		// the Skip button.
		Assert.True(DORDANOR_CutsceneControl.instance.csClassicIntroShootSequence.IsPlaying);
		Do("tap Skip", "frames 1");
		Assert.Contains("camera: target Egg", Screen());
		Assert.Null(Program.FindButton("Skip"));

		// Left to play, the intro goes through both sequences to the egg.
		StartGame();
		Do("tap Menu_Mode", "tap Option_Adventure", "frames 400");
		Assert.Contains("camera: target Egg", Screen());
		Assert.Null(Program.FindButton("Skip"));
		// The intro's people stay in the world: one that goes makes the other speak.
		Object.Destroy(GameObject.Find("RedNeck1"));
		Do("frames 1");
		Assert.Contains("Bubble/Text: It ate Cletus!", Screen());
	}

	[Fact]
	public void G2_TimeAttackShowsTheEggAtOnceAndFourPressesHatchTheWorm()
	{
		StartGame();
		Do("tap Menu_Mode", "tap Option_TimeAttack", "frames 3");
		Assert.Contains("camera: target Egg", Screen());
		Assert.Contains("AButton/Label: Crack Egg", Screen());
		// Three presses only crack the egg. The worm exists only after the fourth press and two
		// frames.
		Do("tap A", "tap A", "tap A");
		Assert.Null(DORDANOR_Player.instance);
		FigSprite egg = GameObject.Find("Egg").GetComponent<FigSprite>();
		Assert.Equal("Break3", egg.cAnimSet.animationList.list.Find(a => a.uniqueID == egg.cAnimUID).name);
		Do("tap A", "frames 2");
		Assert.NotNull(Worm);
		Assert.True(DORDANOR_Spawner.instance.gameObject.activeSelf);
		// Once hatched, the worm becomes the A button's responder and the camera's target, and the
		// spawner is active.
		Assert.Same(Worm, DORDANOR_HUDManager.instance.mobileButtonA.targetResponder);
		Assert.Contains("camera: target Wojira", Screen());
		Assert.Contains("GameplayHUD/Score: 0", Screen());
	}

	[Fact]
	public void G3_TheWormDivesLeapsAndTheCameraFollowsAcrossTheWrap()
	{
		Play();
		float startY = Worm.posY;
		// Holding Fire1 for 30 frames dives the worm. The tunnel trail meshes it leaves must
		// contain no NaN vertex.
		Do("key Fire1", "frames 30", "keyup Fire1");
		Assert.NotEqual(startY, Worm.posY);
		Assert.True(Worm.tunnelRenderer.trailGroup.childCount > 0);
		foreach (Transform trail in Worm.tunnelRenderer.trailGroup)
			foreach (Vector3 v in trail.GetComponent<MeshFilter>().sharedMesh.vertices) Assert.False(float.IsNaN(v.x) || float.IsNaN(v.y));
		Do("axis Horizontal 1", "frames 30");
		Assert.Equal(0f, Worm.toDirection);
		Do("axis Horizontal 0", "frames 60");
		Vector3 cam = DORDANOR_PlayerCamera.instance.transform.position;
		// The world wraps at 2560, so the camera's x distance from the worm is compared modulo
		// that width.
		Assert.InRange(Mathf.Abs(cam.x - Worm.transform.position.x) % 2560, 0, 100);
		// The turning worm set past each end of the world: its tail keeps its reach as the head wraps.
		Segment[] history = (Segment[])typeof(DORDANOR_Player).GetField("history", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Worm);
		foreach (float to in new[] { -40f, 2600f })
		{
			Do("axis Horizontal " + (to < 0 ? -1 : 1), "frames 10");
			// Head and every history segment move by the same shift. The head-to-seventh-tail
			// distance measured before is then expected within 8 after one frame across the wrap.
			float shift = to - Worm.posX, reach = Vector3.Distance(Worm.transform.position, Worm.tailSegments[6].transform.position);
			Worm.posX += shift;
			foreach (Segment s in history) s.xPos += shift;
			Do("frames 1");
			Assert.InRange(Vector3.Distance(Worm.transform.position, Worm.tailSegments[6].transform.position), reach - 8, reach + 8);
		}
	}

	[Fact]
	public void G3_TheTwoWaySchemeSetByOptionsSteersOnlyLeftOrRight()
	{
		StartGame();
		// Option_Control in the options menu switches the steering scheme, and the setting carries
		// into the game.
		Do("tap Menu_Options", "tap Option_Control", "tap Menu_CallingMenu");
		Play();
		Assert.True(DORDANOR_HUDManager.instance.mobileDPAD.twoDirectionMode);
		// In two-way mode, horizontal input alone picks 180 or 0 even with Vertical held at 1.
		Do("axis Vertical 1", "axis Horizontal -0.5");
		Assert.Equal(180f, Worm.toDirection);
		Do("axis Horizontal 0.5");
		Assert.Equal(0f, Worm.toDirection);
	}

	[Fact]
	public void G4_BitesInTheAirBuildUpAScoreThatIsMultipliedOnLanding()
	{
		Play();
		Assert.True(Worm.airborne);
		int humans = Worm.humansCurrent;
		// Two critters at the Mouth are bitten in one frame: humans go up by 2 and the buildup
		// reaches 200, shown as +200X2.
		DORDANOR_ActorBase first = Critter(GameObject.Find("Mouth").transform.position);
		Critter(GameObject.Find("Mouth").transform.position);
		Do("frames 1");
		Assert.False(first.gameObject.activeSelf);
		Assert.Equal(humans + 2, Worm.humansCurrent);
		Assert.Equal(200, Worm.scoreBuildup);
		Assert.Contains("ScoreAdd: +200X2", Screen());
		// Frames run for up to 200 until landing. On landing the 200 buildup is multiplied by the
		// 2 bites, giving a score of 400.
		for (int i = 0; i < 200 && Worm.airborne; ++i) Do("frames 1");
		Assert.Equal(400, Worm.cScore);
		Assert.Contains("Score: 400", Screen());
	}

	[Fact]
	public void G5_ALevelGrantsASpitThatFliesFromThePoolAndHurtsActors()
	{
		Play("Option_Adventure");
		// Five humans reaches the level's growth count, granting the acid spit power-up.
		Worm.humansCurrent = 5;
		Do("frames 1");
		DORDANOR_DataManager data = DORDANOR_DataManager.instance;
		Assert.True(data.spitAcid);
		data.spitAcid = false;
		// Load is expected to restore spitAcid from saved data after it is cleared in memory.
		data.Load();
		Assert.True(data.spitAcid);
		// The power-up popup shows no UnpauseAndHide button at first. After 31 frames it can be
		// tapped.
		Do("frames 31", "tap UnpauseAndHide");
		Worm.Spit();
		Transform spit = PoolManager.Pools["Spit"].spawned[0];
		Vector3 from = spit.position;
		Do("frames 3");
		Assert.NotEqual(from, spit.position);
		DORDANOR_ActorBase human = Critter(spit.position + spit.right * 20);
		Do("frames 10");
		// After 10 frames the human hit by the spit must no longer be active with HP 1.
		Assert.False(human.gameObject.activeSelf && human.GetComponent<DORDANOR_ActorBaseFSM>().HP == 1);
	}

	[Fact]
	public void G5_AChargedTailGemFiresAnEMPThatTossesNearbyCritters()
	{
		Play();
		// One tail gem and EMP level 1 let the gem charge within 40 frames, which puts EMP on the
		// B button.
		DORDANOR_DataManager.instance.tailGemsMax = 1;
		DORDANOR_DataManager.instance.empLevel = 1;
		Do("frames 40");
		Assert.Contains("BButton/Label: EMP", Screen());
		DORDANOR_ActorBase near = Critter(Worm.transform.position + new Vector3(50, 0, 0));
		Do("tap B");
		Assert.True(Logged("Audio: play Worm - EMP"));
		Assert.False(Worm.tailGems[0].isCharged);
		// The EMP is expected to discharge the gem and lift the nearby critter above the worm.
		Assert.True(near.transform.position.y > Worm.transform.position.y);
		DORDANOR_SpawnerObject crystals = DORDANOR_Spawner.instance.progressions[0].levels[2].spawnerObjects[2];
		// A crystal hazard from the third level, placed at the Mouth, is expected to recharge the
		// gem.
		PoolManager.Pools["Hazards"].Spawn(crystals.prefab.transform, GameObject.Find("Mouth").transform.position, Quaternion.identity);
		Do("frames 1");
		Assert.True(Worm.tailGems[0].isCharged);
	}

	[Fact]
	public void G6_RocksHurtTheWormAndEffectsComeFromPools()
	{
		Play();
		int health = Worm.health;
		DORDANOR_SpawnerObject rocks = DORDANOR_Spawner.instance.progressions[0].levels[1].spawnerObjects[1];
		Transform r = PoolManager.Pools["Hazards"].Spawn(rocks.prefab.transform, GameObject.Find("Mouth").transform.position, Quaternion.identity);
		Do("frames 1");
		Assert.True(Worm.health < health);
		// A rock at the Mouth hurts the worm and is despawned. The next Spawn from that pool
		// returns the same instance.
		Assert.False(r.gameObject.activeSelf);
		Assert.Same(r, PoolManager.Pools["Hazards"].Spawn(rocks.prefab.transform, Vector3.zero, Quaternion.identity));
		DORDANOR_ActorBaseFSM critter = DORDANOR_Spawner.instance.progressions[0].levels[0].spawnerObjects[0].prefab.GetComponent<DORDANOR_ActorBaseFSM>();
		Transform blood = PoolManager.Pools["BloodFX"].Spawn(critter.bloodExplodePrefab.transform, Vector3.zero, Quaternion.identity);
		Do("frames 20");
		// Blood effects despawn themselves within 20 frames and are reused in the same way.
		Assert.False(blood.gameObject.activeSelf);
		Assert.Same(blood, PoolManager.Pools["BloodFX"].Spawn(critter.bloodExplodePrefab.transform, Vector3.zero, Quaternion.identity));
		// Clouds at High quality: the scene's four, divided by the quality value 1.
		Assert.Equal(4, PoolManager.Pools["Background"].spawned.Count);

		// The bouncer in the air sends a falling worm back up.
		Do("axis Vertical 1", "key Fire1", "frames 65");
		// Direction above 180 means the worm is heading down. The bouncer is expected to turn it
		// to between 45 and 135.
		Assert.True(Worm.airborne && Worm.direction > 180);
		GameObject.Find("Bounce").transform.position = GameObject.Find("Mouth").transform.position;
		Do("frames 1");
		Assert.InRange(Worm.direction, 45f, 135f);
		// A bumper above the rising worm sends it back down.
		GameObject.Find("VertBump").transform.position = GameObject.Find("Mouth").transform.position;
		Do("frames 1");
		// The VertBump above a rising worm is expected to make ySpeed negative.
		Assert.True(Worm.ySpeed < 0);
	}

	[Fact]
	public void G7_TheBossIsBeatenThroughItsWeakpointsItsAttacksHurtAndItsDeathEndsTheGame()
	{
		StartGame();
		// Restart starts from level 5 outside demo mode, which is the boss level.
		Restart(d => { d.level = 5; d.isDemoMode = false; });
		Do("tap Menu_Mode", "tap Option_Adventure", "frames 3", "tap A", "tap A", "tap A", "tap A", "frames 5");
		Assert.True(DORDANOR_Spawner.instance.cBossMode);
		// The boss level's humans come within a leap of the worm, where the fight is (the world wraps at its width).
		Transform human = PoolManager.Pools["Critters"].spawned[0];
		float dx = Mathf.Abs(human.position.x - Worm.posX);
		// The distance is taken the short way round the wrap, min(dx, worldWidth - dx), so a human
		// at x 10 with the worm at 2500 in a 2560 world counts as 70 apart.
		Assert.InRange(Mathf.Min(dx, DORDANOR_PlayerCamera.worldWidth - dx), 85f, 115f);
		DORDANOR_GiantRobot robot = (DORDANOR_GiantRobot)Object.FindObjectOfType(typeof(DORDANOR_GiantRobot));
		// 125 frames into the boss cutscene, then 40 more bring the robot to stage 1 with the boss
		// music.
		Do("frames 125");
		Assert.True(DORDANOR_HUDManager.instance.inCutscene);
		Do("frames 40");
		Assert.Equal(1, robot.Stage);
		Assert.Contains("camera: target Wojira", Screen());
		Assert.True(Logged("Audio: play BGM - Boss Fight"));

		// The first attack's rocks fall, and one that reaches the worm hurts it.
		Do("frames 45");
		// Bullet pool rocks are expected to fall, and one moved onto the Mouth lowers health.
		Transform rock = PoolManager.Pools["Bullet"].spawned[0];
		float rockY = rock.position.y;
		Do("frames 1");
		Assert.True(rock.position.y < rockY);
		int health = Worm.health;
		rock.position = GameObject.Find("Mouth").transform.position;
		Do("frames 1");
		Assert.True(Worm.health < health);
		// A mine that meets anything but the worm, a human here, hurts no one and flies on.
		health = Worm.health;
		Transform human2 = PoolManager.Pools["Critters"].spawned[0];
		Transform mine = PoolManager.Pools["Bullet"].Spawn(robot.bouncyBomb.transform, human2.position, Quaternion.identity);
		Do("frames 1");
		Assert.Equal(health, Worm.health);
		Assert.True(mine.gameObject.activeSelf);
		// Its third attack brings a retaliation, after which its weakpoints open again.
		Worm.health = 100;
		Do("frames 320");
		Assert.True(Logged("FIRE!"));

		// Spit on each open weakpoint, fed between hits, until the robot is down: every weakpoint
		// sits within a leap of the worm at its starting length.
		GameObject spit = new GameObject("Spit") { tag = "WojiraSpit1" };
		spit.AddComponent<BoxCollider>().isTrigger = true;
		spit.AddComponent<Rigidbody>().isKinematic = true;
		// The loop allows up to 3000 passes until stage 4 with no weakpoints left. Health is reset
		// to 50 each pass so the boss's attacks cannot end the run first.
		for (int i = 0; i < 3000 && !(robot.Stage == 4 && robot.weakpoints <= 0); ++i)
		{
			Worm.health = 50;
			foreach (GameObject wp in new[] { robot.currentWeakpoint01, robot.currentWeakpoint02, robot.currentWeakpoint03 })
			{
				// Null, inactive or closed weakpoints are skipped. Each open one must sit below y
				// 160, within reach of the worm.
				if (wp == null || !wp.activeInHierarchy || wp.GetComponent<DORDANOR_Weakpoints>().isClosed) continue;
				Assert.True(wp.collider.bounds.min.y < 160);
				spit.transform.position = wp.transform.position;
				Do("frames 1");
				// The spit is moved away after each hit so the next weakpoint gets a new overlap.
				spit.transform.position = Vector3.zero;
			}
			Do("frames 1");
		}
		Assert.Equal(4, robot.Stage);
		foreach (string attack in new[] { "TURN ON THE LASERS!!!", "TURN OFF THE LASERS!!!", "Close WP" })
			Assert.True(Logged(attack), attack);
		bool bombs = false;
		// Any pooled bullet whose name starts with BouncyBomb shows the mine attack was used.
		foreach (Transform t in PoolManager.Pools["Bullet"].transform) bombs |= t.name.StartsWith("BouncyBomb");
		Assert.True(bombs);

		Do("frames 90");
		Assert.Contains("camera: target SantaHead", Screen());
		Do("frames 160");
		Assert.Contains("EndText1: Conglaturation!!!", Screen());
		Do("frames 190");
		Assert.Contains("EndText2: FINAL SCORE", Screen());
		Do("frames 360", "tap Option_Exit", "frames 2");
		Assert.Equal("DORDANOR_Menu", Application.loadedLevelName);
		// Beating the game returns to the menu with the stored level back at 1 and the beat-game
		// achievement at 100 percent.
		Assert.Equal(1, DORDANOR_DataManager.instance.level);
		Assert.Equal(100f, FigSync.instance.GetAchievementItemWithName("DORDANOR_MAIN_BeatGame").percent);
	}

	[Fact]
	public void G8_PauseStopsPlayAndResumeRestoresIt()
	{
		Play();
		Do("tap PauseAndShow");
		string screen = Screen();
		Assert.Contains("menus: Pause", screen);
		Assert.Contains("HighScore: ", screen);
		// Pausing sets timeScale to 0, and the worm's height stays unchanged over 10 frames until
		// resuming restores 1.
		Assert.True(FigGame.paused);
		Assert.Equal(0f, Time.timeScale);
		float y = Worm.posY;
		Do("frames 10");
		Assert.Equal(y, Worm.posY);
		Do("tap UnpauseAndHide");
		Assert.False(FigGame.paused);
		Assert.Equal(1f, Time.timeScale);
		Do("frames 10");
		Assert.NotEqual(y, Worm.posY);
	}

	[Fact]
	public void G8_ExitFromPauseStoresTheReachedLevel()
	{
		Play("Option_Adventure");
		// Raising the level from 1 to 2 before exiting is expected to store level 2.
		DORDANOR_Spawner.instance.IncreaseProgressionLevel();
		Do("tap PauseAndShow", "tap Option_Exit", "tap Option_Yes", "frames 2");
		Assert.Equal("DORDANOR_Menu", Application.loadedLevelName);
		Assert.Equal(2, DORDANOR_DataManager.instance.level);
	}

	[Fact]
	public void G8_ReachingAPowerUpLevelShowsThePopupUntilItsButton()
	{
		Play("Option_Adventure");
		Worm.humansCurrent = 5;
		Do("frames 1");
		Assert.Contains("PowerUp/Name: Acid Spit", Screen());
		Assert.True(FigGame.paused);
		// The power-up popup pauses the game with no UnpauseAndHide button until 31 frames pass.
		Assert.Null(Program.FindButton("UnpauseAndHide"));
		Do("frames 31", "tap UnpauseAndHide");
		Assert.False(FigGame.paused);
		Assert.DoesNotContain("PowerUp", Screen());
	}

	[Fact]
	public void G9_DeathShowsRetryWhichPostsTheScoreAndReloads()
	{
		Play();
		Worm.cScore = 500;
		// Taking away all remaining health kills the worm. After 60 frames the second screen line
		// lists Retry.
		Worm.SubHealth(Worm.health);
		Do("frames 60");
		string screen = Screen();
		Assert.Contains("Retry", screen.Split('\n')[1]);
		Assert.Contains("Message: Game Over!", screen);
		// The score of 500 is expected to be posted to the time leaderboard, and an interstitial
		// to be logged.
		Assert.Equal(500, FigSync.instance.GetLeadboardScoreWithName("DORDANOR_MAIN_Time"));
		Assert.True(Logged("ChartBoost: show interstitial"));
		Do("tap Option_Retry", "frames 3");
		Assert.Equal("DORDANOR_Main", Application.loadedLevelName);
		Assert.Contains("Crack Egg", Screen());
	}

	[Fact]
	public void G9_EveryThirdDemoTimeAttackShowsTheSalesPage()
	{
		Play();
		DORDANOR_HUDManager hud = DORDANOR_HUDManager.instance;
		// The third retry menu in a demo time attack shows the sales page instead and resets the
		// play count to 0.
		hud.ShowRetryMenu();
		Assert.Contains("menus: Retry", Screen());
		hud.menuRetry.Hide();
		hud.ShowRetryMenu();
		Assert.Contains("menus: Retry", Screen());
		hud.menuRetry.Hide();
		hud.ShowRetryMenu();
		Assert.Contains("menus: SalesPage", Screen());
		Assert.Equal(0, DORDANOR_DataManager.instance.demoModeTimesPlayed);
	}

	[Fact]
	public void G10_GoingToTheBackgroundSavesAndShowsThePauseMenu()
	{
		StartGame();
		// Pausing the app during time attack is expected to show the Pause menu.
		Do("tap Menu_Mode", "tap Option_TimeAttack", "frames 3", "app pause", "app resume");
		Assert.Contains("menus: Pause", Screen());
		Do("tap UnpauseAndHide");
		Assert.DoesNotContain("Pause", Screen().Split('\n')[1]);

		Play();
		// The sync save is deleted so that the pause can be seen to write it again.
		File.Delete(Path.Combine(dataDir, "DORDANOR_Sync.sav"));
		Do("app pause");
		Assert.Contains("menus: Pause", Screen());
		Assert.True(File.Exists(Path.Combine(dataDir, "DORDANOR_Sync.sav")));
		Do("app resume");
		Assert.True(FigGame.paused);
		// Losing and regaining focus, unlike an app pause, is expected to leave the game unpaused.
		Do("tap UnpauseAndHide", "app unfocus", "app focus");
		Assert.False(FigGame.paused);
	}

	[Fact]
	public void G10_InACutsceneTheBackgroundOnlyPauses()
	{
		StartGame();
		// During the Adventure intro an app pause only pauses, with no Pause menu, and resume
		// unpauses.
		Do("tap Menu_Mode", "tap Option_Adventure", "frames 3", "app pause");
		Assert.True(FigGame.paused);
		Assert.DoesNotContain("menus: Pause", Screen());
		Do("app resume");
		Assert.False(FigGame.paused);
	}

	[Fact]
	public void CameraEasesZoomAndShakesOff()
	{
		Play();
		DORDANOR_PlayerCamera cam = DORDANOR_PlayerCamera.instance;
		cam.zoom = 1; cam.zoomTo = 2; cam.zoomToSpeed = 0.5f;
		Do("frames 1");
		// zoom eases by zoomToSpeed of the gap each frame: 1 + (2 - 1) × 0.5 = 1.5.
		// orthographicSize becomes baseSize / 1.5.
		Assert.Equal(1.5f, cam.zoom, 3);
		Assert.Equal(cam.baseSize / 1.5f, cam.GetComponent<Camera>().orthographicSize, 3);

		// A plain target is set so the shake is measured against a still target.
		cam.targetObj = new GameObject("Target").transform;
		cam.ScreenShake(1);
		Do("frames 1");
		Vector3 shaken = cam.transform.position;
		Do("frames 60");
		Assert.NotEqual(shaken, cam.transform.position);
		Vector3 still = cam.transform.position;
		Do("frames 1");
		// After 60 frames the shake has died out, so y holds steady to one decimal place from
		// frame to frame.
		Assert.Equal(still.y, cam.transform.position.y, 1);
	}

	[Fact]
	public void SpawnerLevelsSetGrowthAndTheDemoEndsOnTheSalesPage()
	{
		Play("Option_Adventure");
		DORDANOR_Spawner spawner = DORDANOR_Spawner.instance;
		Assert.Equal("Standard_Demo", DORDANOR_DataManager.instance.progressionName);
		Assert.Equal(1, spawner.cLevel);
		// The demo progression starts at level 1 with a growth count of 5, and its critters come
		// from progressions[1]'s first level, at most 4 at a time.
		Assert.Equal(5, Worm.humansBeforeGrow);
		Do("frames 60");
		Assert.True(spawner.critterGroup.childCount > 0);
		foreach (Transform t in spawner.critterGroup)
			Assert.Same(spawner.progressions[1].levels[0].spawnerObjects[0], t.GetComponent<DORDANOR_WrapTransform>().spawnerObject);
		Assert.True(spawner.progressions[1].levels[0].spawnerObjects[0].currentSpawnCount <= 4);

		// Reaching 5 humans moves to level 2 with a growth count of 8. One more level ends the
		// demo on the sales page.
		Worm.humansCurrent = 5;
		Do("frames 1");
		Assert.Equal(2, spawner.cLevel);
		Assert.Equal(8, Worm.humansBeforeGrow);
		spawner.IncreaseProgressionLevel();
		Assert.Contains("SalesPage", Screen().Split('\n')[1]);
	}

	[Fact]
	public void TheTimeAttackClockCountsDownGainsTimeAndEndsTheRun()
	{
		Play();
		DORDANOR_Spawner spawner = DORDANOR_Spawner.instance;
		float left = spawner.bonusModeTimer;
		Do("frames 30");
		// Over 30 frames the timer drops by 30, to within one decimal place.
		Assert.Equal(left - 30, spawner.bonusModeTimer, 1);
		Assert.Contains("HumanCountLabel: " + spawner.lastSetBonusModeTimer, Screen());
		// With 10 left, a clock pickup from progressions[2] lifts the timer to between 3000 and
		// 3010 and shows the +100 SECONDS label.
		spawner.bonusModeTimer = 10;
		DORDANOR_SpawnerObject clocks = spawner.progressions[2].levels[0].spawnerObjects[1];
		PoolManager.Pools["Hazards"].Spawn(clocks.prefab.transform, GameObject.Find("Mouth").transform.position, Quaternion.identity);
		Do("frames 1");
		Assert.InRange(spawner.bonusModeTimer, 3000, 3010);
		Assert.Contains("Label: +100 SECONDS", Screen());
		spawner.bonusModeTimer = 5;
		// With 5 left, 80 frames are enough to run out and show Retry.
		Do("frames 80");
		Assert.Contains("Retry", Screen().Split('\n')[1]);
	}

	[Fact]
	public void ACritterKilledBySpitComesBackFromItsPoolAlive()
	{
		Play();
		// The critter is placed 300 past the worm, away from its body, so only the tagged spit
		// touches it.
		DORDANOR_ActorBase human = Critter(new Vector3(Worm.posX + 300, 8, 0));
		GameObject spit = new GameObject("Spit") { tag = "WojiraSpit1" };
		spit.AddComponent<BoxCollider>().isTrigger = true;
		spit.AddComponent<Rigidbody>().isKinematic = true;
		spit.transform.position = human.transform.position;
		Do("frames 1");
		Assert.False(human.gameObject.activeSelf);
		Object.Destroy(spit);

		// Spawning again returns the same killed instance. Two frames later it must be active and
		// must not have logged an instant explode death.
		Assert.Same(human, Critter(new Vector3(Worm.posX + 600, 8, 0)));
		Do("frames 2");
		Assert.True(human != null && human.gameObject.activeSelf);
		Assert.False(Logged("INSTANT EXPLODE DEATH"));
	}

	[Fact]
	public void ATossThrowsAnActorUpUntilItLands()
	{
		Play();
		DORDANOR_ActorBase other = Critter(new Vector3(Worm.posX + 300, 8, 0));
		Do("frames 2");
		float ground = other.transform.position.y;
		// tossFromPileDriver is expected to throw the actor more than 10 above its ground height
		// within 5 frames and land it back on that height within 40 more.
		other.tossFromPileDriver = true;
		Do("frames 5");
		Assert.True(other.transform.position.y > ground + 10);
		Do("frames 40");
		Assert.Equal(ground, other.transform.position.y, 1);
	}
}
