// The start's build of the scene "DORDANOR_Main": the world, the worm, the egg, the spawner and
// its level data, the boss, the cutscenes and the HUD with its menus.
using System.Collections.Generic;
using UnityEngine;

public static partial class GameScene
{
	public const string name = "DORDANOR_Main";
	/// <summary>
	/// The root for every Prefab call, assigned by Build before any prefab is made.
	/// </summary>
	static Transform prefabs;

	/// <summary>A prefab: held under an inactive root, so it runs nothing until copied.</summary>
	static GameObject Prefab(string inName)
	{
		// Parents the new object to the prefabs root, so it must not run before Build has set that
		// root.
		return Kit.Obj(inName, prefabs);
	}

	static BoxCollider Trigger(GameObject inObject, float inW, float inH, string inTag = null)
	{
		BoxCollider box = inObject.AddComponent<BoxCollider>();
		// Colliders are 50 deep in z, so objects at slightly different depths still overlap. Unity
		// throws when given a tag the project does not define, so each tag passed here must exist;
		// a null tag leaves the object's current one.
		box.size = new Vector3(inW, inH, 50);
		box.isTrigger = true;
		if (inTag != null) inObject.tag = inTag;
		return box;
	}

	static FigTween Tween(GameObject inObject, params string[] inEvents)
	{
		FigTween tween = inObject.AddComponent<FigTween>();
		// The sprite or label has to be added before this call. Whichever of the two the object
		// lacks stays null.
		tween.sprite = inObject.GetComponent<FigSprite>();
		tween.label = inObject.GetComponent<FigSpriteLabel>();
		foreach (string e in inEvents)
		{
			FigTweenEvent ev = new FigTweenEvent { name = e };
			FigTweenAction a = new FigTweenAction { time = 0.5f };
			// Each event name gives one 0.5 s action: "Fade" becomes AlphaTo, "Punch" becomes
			// Punch, any name starting with "Bob" becomes Bob, and anything else, like "Wiggle",
			// becomes Shake. Every action field is filled whatever the type.
			a.actionType = e == "Fade" ? FigTweenActionType.AlphaTo : e == "Punch" ? FigTweenActionType.Punch : e.StartsWith("Bob") ? FigTweenActionType.Bob : FigTweenActionType.Shake;
			a.alphaTo = 1;
			a.bobHeight = a.shakeHeight = a.shakeWidth = 4;
			a.punchScale = new Vector3(1.3f, 1.3f, 1);
			ev.actions.Add(a);
			tween.events.Add(ev);
		}
		return tween;
	}

	/// <summary>
	/// Builds a state machine action call named after its action, with its named variables. When
	/// builds a transition the same way, naming the query and the target state.
	/// </summary>
	static FigStateMachineCall Call(string inName, params FigVar[] inVars)
	{
		FigStateMachineCall c = new FigStateMachineCall { name = inName };
		c.vars.AddRange(inVars);
		return c;
	}

	static FigStateMachineTransition When(string inQuery, string inTo, params FigVar[] inVars)
	{
		FigStateMachineTransition t = new FigStateMachineTransition { name = inQuery, toState = inTo };
		t.vars.AddRange(inVars);
		return t;
	}

	/// <summary>
	/// The overloads keep the value type: V("Delay", 3f) is a float, V("HPAmount", 1) an int, and
	/// V("AnimationName", "Idle") a string.
	/// </summary>
	static FigVar V(string inName, float inValue) { FigVar v = new FigVar(inValue); v.name = inName; return v; }
	static FigVar V(string inName, int inValue) { FigVar v = new FigVar(inValue); v.name = inName; return v; }
	static FigVar V(string inName, string inValue) { FigVar v = new FigVar(inValue); v.name = inName; return v; }

	/// <summary>
	/// A human or critter: walks, is hurt by spit, dies in blood; eaten by a bite. A critter with a
	/// body is hit on that child collider, which passes its hits to the actor.
	/// </summary>
	static GameObject Critter(string inName, float inSpeed, int inScore, int inHuman, bool inBody = false)
	{
		GameObject c = Prefab(inName);
		Kit.SetAnims(c.AddComponent<FigSprite>(), "Idle", "Walking");
		DORDANOR_ActorBase actor = c.AddComponent<DORDANOR_ActorBase>();
		if (inBody)
		{
			GameObject body = Kit.Obj("Body", c.transform, 0, 4);
			Trigger(body, 32, 20, "Critter");
			body.AddComponent<DORDANOR_ObjPassCollision>().parentObj = actor;
		}
		else Trigger(c, 16, 24, "Critter");
		actor.scorePoints = inScore;
		actor.humanPoints = inHuman;
		actor.acceleration = 0.2f;
		actor.spawnPoolName = "Critters";
		DORDANOR_ActorBaseFSM fsm = c.AddComponent<DORDANOR_ActorBaseFSM>();
		fsm.HP = 1;
		// Blood effects use the "BloodFX" pool and are cached apart from the FX manager's "FX"
		// effects of the same name.
		fsm.bloodExplodePrefab = Fx("BloodExplode", "BloodFX");
		fsm.bloodSplatPrefab = Fx("BloodSplat", "BloodFX");
		FigStateMachine machine = c.AddComponent<FigStateMachine>();
		machine.startState = "Walk";
		FigStateMachineState walk = new FigStateMachineState { name = "Walk" };
		walk.enterActions.Add(Call("Set Move Speed", V("XSpeed", inSpeed), V("YSpeed", 0f)));
		walk.transitions.Add(When("Collide Spit 1", "Hurt"));
		walk.transitions.Add(When("Timer", "Turn", V("Delay", 3f)));
		FigStateMachineState turn = new FigStateMachineState { name = "Turn" };
		turn.enterActions.Add(Call("Set Move Speed", V("XSpeed", -inSpeed), V("YSpeed", 0f)));
		turn.transitions.Add(When("Collide Spit 1", "Hurt"));
		turn.transitions.Add(When("Timer", "Walk", V("Delay", 3f)));
		FigStateMachineState hurt = new FigStateMachineState { name = "Hurt" };
		hurt.enterActions.Add(Call("Sub HP", V("HPAmount", 1)));
		hurt.enterActions.Add(Call("Blood Particles"));
		hurt.transitions.Add(When("Dead", "Die"));
		hurt.transitions.Add(When("Timer", "Walk", V("Delay", 0.5f)));
		FigStateMachineState die = new FigStateMachineState { name = "Die" };
		// Pays the same score and human counts the actor holds, plus 1 food.
		die.enterActions.Add(Call("Give Wojira Points", V("Score", inScore), V("Food", 1), V("Human", inHuman)));
		die.enterActions.Add(Call("Die Instant Explode"));
		machine.states.AddRange(new[] { walk, turn, hurt, die });
		return c;
	}

	/// <summary>
	/// Cache of effect prefabs keyed by pool and name, reset by Build; calling Fx before Build
	/// throws on the null dictionary.
	/// </summary>
	static Dictionary<string, GameObject> fx;
	/// <summary>An effect that despawns to the pool it is spawned from.</summary>
	static GameObject Fx(string inName, string inPool = "FX")
	{
		GameObject f;
		// A later call with the same name and pool returns the first prefab, so
		// "BloodFX_BloodExplode" is built once for both critters, apart from "FX_BloodExplode".
		if (fx.TryGetValue(inPool + "_" + inName, out f)) return f;
		f = Prefab(inPool + "_" + inName);
		Kit.SetAnims(f.AddComponent<FigSprite>(), "Explode:4!");
		DORDANOR_WrapTransform w = f.AddComponent<DORDANOR_WrapTransform>();
		w.deathTime = 15;
		w.spawnPoolName = inPool;
		fx[inPool + "_" + inName] = f;
		return f;
	}

	static void Bouncer(DORDANOR_BounceCollider.BounceType inType, float inX, float inY, float inW, float inH)
	{
		// Named after its bounce type and placed at the scene root with an untagged trigger; every
		// bouncer gets bounce speed 12.
		GameObject bouncer = Kit.Obj(inType.ToString(), null, inX, inY);
		Trigger(bouncer, inW, inH);
		DORDANOR_BounceCollider b = bouncer.AddComponent<DORDANOR_BounceCollider>();
		b.bounceType = inType;
		b.bounceSpeed = 12;
	}

	static DORDANOR_SpawnerObject Spawns(GameObject inPrefab, string inPool, int inMax, float inDelay, float inY, bool inBullet = false, float inDistance = 400)
	{
		// By default a spawn is no bullet and has spawn distance 400. Spawns(human, "Critters", 4,
		// 45, 8) gives at most 4 humans, spawn delay 45, at y 8.
		return new DORDANOR_SpawnerObject { prefab = inPrefab, poolName = inPool, maxCount = inMax, spawnDelay = inDelay, y = inY, isBullet = inBullet, spawnDistance = inDistance };
	}

	static DORDANOR_SpawnerLevel Level(int inHumans, params DORDANOR_SpawnerObject[] inObjects)
	{
		return new DORDANOR_SpawnerLevel { humansBeforeGrow = inHumans, spawnerObjects = inObjects };
	}

	static DORDANOR_SpawnerLevel Grants(DORDANOR_SpawnerLevel inLevel, DORDANOR_SpawnerPowerUp inPowerUp)
	{
		// Sets the power-up on the level it receives and returns that same object.
		inLevel.powerUp = inPowerUp;
		return inLevel;
	}

	/// <summary>A pickup or underground object, spawned from and back to "Hazards".</summary>
	static GameObject Pickup<T>(string inName, string inTag = "Pickup") where T : DORDANOR_WrapTransform
	{
		GameObject p = Prefab(inName);
		Kit.SetAnims(p.AddComponent<FigSprite>(), "Idle");
		Trigger(p, 24, 24, inTag);
		// Every pickup despawns to "Hazards"; the tag defaults to "Pickup", while underground
		// rocks pass "Rock".
		p.AddComponent<T>().spawnPoolName = "Hazards";
		return p;
	}

	public static void Build()
	{
		// Order matters: fx and prefabs come first for every helper. Worm runs before Hud, and Hud
		// before pauseMenu is used. The skip button is made before Intro, which reads
		// cs.buttonSkip, and Robot and End follow hudManager.
		fx = new Dictionary<string, GameObject>();
		Transform menus;
		// Returns the HUD root and gives the menus root through the out parameter.
		Transform hud = MenuScene.Common(out menus);
		prefabs = Kit.Obj("Prefabs", null, 0, 0, false).transform;

		// Camera, effects and speech
		GameObject camObj = Kit.Obj("MainCamera", null, 0, 0);
		camObj.tag = "MainCamera";
		camObj.transform.position = new Vector3(0, 0, -100);
		camObj.AddComponent<Camera>();
		camObj.AddComponent<DORDANOR_PlayerCamera>();

		FigQuadDebrisManager debris = Kit.Add<FigQuadDebrisManager>("QuadDebrisManager", null);
		List<FigQuadDebrisType> types = new List<FigQuadDebrisType>();
		foreach (string t in new[] { "Blood", "BloodWojira", "TruckSmoke", "EMPCrystalExplode", "RocketTrail1", "RocketTrail2", "Snow", "Grass", "TimeClockExplode", "RockExplode" })
			types.Add(new FigQuadDebrisType { name = t });
		debris.debrisTypes = types.ToArray();

		DORDANOR_FXManager fxManager = Kit.Add<DORDANOR_FXManager>("FXManager", null);
		foreach (string f in new[] { "Explosion", "Explosion2", "BloodExplode", "BloodSplat" })
			fxManager.fxEntries.Add(new DORDANOR_FXManagerEntry { name = f, prefab = Fx(f).transform, poolName = "FX", soundName = string.Empty });

		DORDANOR_SpeechBubbleManager speech = Kit.Add<DORDANOR_SpeechBubbleManager>("SpeechBubbleManager", null);
		speech.bubble = Kit.Obj("Bubble", speech.transform, 0, 0, false);
		speech.bubbleLabel = Kit.Label("Text", speech.bubble.transform, "");
		speech.speechTexts = speech.gameObject.AddComponent<FigVarList>();
		speech.speechTexts.AddVar(V("Hick1_FriendEaten", "Billy Bob!"));
		speech.speechTexts.AddVar(V("Hick2_FriendEaten", "It ate Cletus!"));
		speech.speechTexts.AddVar(V("Hick1_TruckDestroyed", "My truck!"));
		speech.speechTexts.AddVar(V("Hick2_TruckDestroyed", "Run!"));

		DORDANOR_BgObjectSpawner bg = Kit.Add<DORDANOR_BgObjectSpawner>("BgObjectSpawner", null);
		bg.camera = camObj.GetComponent<Camera>();
		GameObject cloud = Prefab("Cloud");
		Kit.SetAnims(cloud.AddComponent<FigSprite>(), "Idle");
		cloud.AddComponent<DORDANOR_WrapTransform>().spawnPoolName = "Background";
		bg.spawnObject = new[] { cloud };
		bg.parallaxDividerMin = 2; bg.parallaxDividerMax = 4;
		bg.objectCount = 4; bg.poolName = "Background"; bg.useRandom = true;
		// Four clouds, placed at random between x 0 and 2560 and y 150 and 300, with a parallax
		// divider between 2 and 4.
		bg.min = new Vector2(0, 150); bg.max = new Vector2(2560, 300);
		bg.objectMaxQualityValueName = "BgObjectMax";

		// The worm and its parts
		DORDANOR_Player player = Worm();
		// Looked up by pool name once Worm has run.
		GameObject playerPool = PoolManager.Pools["Wojira"].gameObject;

		// Critters, hazards and the spawner's levels
		GameObject human = Critter("Human", 1.5f, 100, 1);
		// Cows walk slower than humans (1 against 1.5), score half as much (50 against 100) and
		// take hits on a body child.
		GameObject cow = Critter("Cow", 1f, 50, 1, true);

		// The world's bouncers: a wall and a slab underground, and a bouncer in the air.
		Bouncer(DORDANOR_BounceCollider.BounceType.HorizBump, 1800, -150, 40, 200);
		Bouncer(DORDANOR_BounceCollider.BounceType.VertBump, 1300, -300, 200, 20);
		Bouncer(DORDANOR_BounceCollider.BounceType.Bounce, 700, 120, 200, 20);
		GameObject rock = Pickup<DORDANOR_UndergroundRocks>("UndergroundRock", "Rock");
		GameObject clock = Pickup<DORDANOR_TimeClock>("TimeClock");
		GameObject crystal = Pickup<DORDANOR_EMPCrystal>("EMPCrystal");

		DORDANOR_Spawner spawner = Kit.Add<DORDANOR_Spawner>("Spawner", null, 0, 0, false);
		spawner.critterGroup = Kit.Obj("Critters", null).transform;
		spawner.bulletGroup = Kit.Obj("Bullets", null).transform;
		// Three progressions. Grants attaches the power-up offered with a level. In the adventure,
		// humansBeforeGrow rises 5, 8, 10, 12, then 99 on the boss level; its bonus level has
		// bonusTime 900 and the time attack levels 1800.
		spawner.progressions = new[] {
			new DORDANOR_SpawnerProgression { name = "Standard_Adventure", levels = new[] {
				Level(5, Spawns(human, "Critters", 4, 45, 8)),
				Grants(Level(8, Spawns(human, "Critters", 5, 40, 8), Spawns(rock, "Hazards", 2, 120, -150, true)),
					new DORDANOR_SpawnerPowerUp { name = "Fireball", description = "Spit fireballs that burn what they hit.", instructions = "Press A in the air to spit.", spitFireball = true }),
				Grants(Level(10, Spawns(human, "Critters", 6, 35, 8), Spawns(cow, "Critters", 2, 90, 8), Spawns(crystal, "Hazards", 1, 240, -100, true)),
					new DORDANOR_SpawnerPowerUp { name = "EMP", description = "Purple crystals charge your tail gems.", instructions = "Press B for an EMP; in the air, ice spikes.", empLevel = 1, tailGemsMax = 2, iceSpikeLevel = 1 }),
				Grants(new DORDANOR_SpawnerLevel { bonusMode = true, bonusTime = 900, humansBeforeGrow = 12, spawnerObjects = new[] { Spawns(human, "Critters", 8, 20, 8), Spawns(crystal, "Hazards", 2, 120, -100, true) } },
					new DORDANOR_SpawnerPowerUp { name = "Triple Fireball", description = "Three fireballs at once, and a gem charged twice fires a freeze beam.", instructions = "Press A in the air; B in the air with an overcharged gem.", spitFireballX3 = true, freezeBeamEarned = true, tailGemsMax = 3 }),
				// The boss level's humans come close to the camera, under the weakpoints, so the worm
				// can eat between its leaps at the robot.
				new DORDANOR_SpawnerLevel { bossMode = true, humansBeforeGrow = 99, spawnerObjects = new[] { Spawns(human, "Critters", 6, 30, 8, false, 100) } } } },
			new DORDANOR_SpawnerProgression { name = "Standard_Demo", levels = new[] {
				Level(5, Spawns(human, "Critters", 4, 45, 8)),
				Grants(Level(8, Spawns(human, "Critters", 5, 40, 8), Spawns(rock, "Hazards", 2, 120, -150, true)),
					new DORDANOR_SpawnerPowerUp { name = "Acid Spit", description = "Spit acid at anything that moves.", instructions = "Press A in the air to spit.", spitAcid = true }) } },
			new DORDANOR_SpawnerProgression { name = "Standard_TimeAttack", levels = new[] {
				new DORDANOR_SpawnerLevel { bonusTime = 1800, humansBeforeGrow = 8, spawnerObjects = new[] { Spawns(human, "Critters", 6, 30, 8), Spawns(clock, "Hazards", 1, 300, -100, true) } },
				Grants(new DORDANOR_SpawnerLevel { bonusTime = 1800, humansBeforeGrow = 12, spawnerObjects = new[] { Spawns(human, "Critters", 8, 25, 8), Spawns(cow, "Critters", 3, 60, 8), Spawns(clock, "Hazards", 1, 300, -100, true) } },
					new DORDANOR_SpawnerPowerUp { name = "Fire Spit", description = "Spit fire at anything that moves.", instructions = "Press A in the air to spit.", spitFire = true }) } } };

		// The egg
		GameObject egg = Kit.Obj("Egg", null, 0, 20, false);
		DORDANOR_Egg eggScript = egg.AddComponent<DORDANOR_Egg>();
		eggScript.sprite = egg.AddComponent<FigSprite>();
		// The egg sprite runs from "Idle" through three break clips to "Explode".
		Kit.SetAnims(eggScript.sprite, "Idle", "Break1", "Break2", "Break3", "Explode:3!");
		// "Wiggle" is none of Tween's named cases, so it becomes a Shake.
		eggScript.tween = Tween(egg, "Wiggle");
		eggScript.spawner = spawner;
		eggScript.player = player;
		GameObject shell = Prefab("EggShell");
		Kit.SetAnims(shell.AddComponent<FigSprite>(), "WojiraEgg0", "WojiraEgg1");
		DORDANOR_WrapTransform shellWrap = shell.AddComponent<DORDANOR_WrapTransform>();
		// Shells fall under gravity -0.8, far stronger than the intro can's -0.1.
		shellWrap.gravity = -0.8f;
		shellWrap.deathTime = 60;
		eggScript.debrisObject = shell;

		// HUD, controls and menus
		DORDANOR_HUDManager hudManager = Hud(hud, menus, player, playerPool);
		// pauseMenu was filled by Hud just above.
		pauseMenu.eggObj = egg;

		// Cutscenes
		DORDANOR_CutsceneControl cs = Kit.Add<DORDANOR_CutsceneControl>("CutsceneControl", null);
		cs.egg = egg;
		cs.warningObject = Kit.Label("Warning", hud, "WARNING!", 0, 100).gameObject;
		cs.warningObject.SetActive(false);
		// Skip sits bottom right on the popup layer, hidden, with the cutscene control as its
		// responder.
		FigButton skip = Kit.Button("Skip", hud, 400, -280, "Skip", 120, 40, FigInputLayer.Popup);
		skip.targetResponder = cs;
		cs.buttonSkip = skip.gameObject;
		skip.gameObject.SetActive(false);
		Intro(cs, egg);

		// The boss
		spawner.bossObject = Robot(hud, hudManager);
		hudManager.endScreen = End(menus);

		// One application handler per scene: the kept one of the menu gives way to this scene's.
		foreach (Object handler in Object.FindObjectsOfType(typeof(DORDANOR_MenuApplicationHandler))) Object.Destroy(((Component)handler).gameObject);
		// A handler already in the scene is reused; a new one is made only when none is found.
		DORDANOR_ApplicationHandler app = Object.FindObjectOfType(typeof(DORDANOR_ApplicationHandler)) as DORDANOR_ApplicationHandler;
		if (app == null) app = Kit.Add<DORDANOR_ApplicationHandler>("ApplicationHandler", null);
		app.pauseMenu = pauseMenu;
	}
}
