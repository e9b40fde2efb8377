// The start's build of the parts of "DORDANOR_Main": the worm, the HUD and its menus, the intro and
// ending cutscenes and the giant robot.
using UnityEngine;

public static partial class GameScene
{
	/// <summary>
	/// Set by Hud and read later by Build, which gives it the egg and hands it to the application
	/// handler, so Hud has to run before those lines.
	/// </summary>
	static DORDANOR_MenuPause pauseMenu;

	/// <summary>
	/// Places a sprite at the parent's origin. With no animation names it falls back to a single
	/// "Idle" clip: Part("HealthBG", g.transform) gets just {"Idle"}, while the head below gets its
	/// three.
	/// </summary>
	static FigSprite Part(string inName, Transform inParent, params string[] inAnims)
	{
		return Kit.Sprite(inName, inParent, 0, 0, inAnims.Length == 0 ? new[] { "Idle" } : inAnims);
	}

	/// <summary>
	/// Builds the worm with its head, mouth, tunnel trail and freeze beam as children. Its tail
	/// segment, trail, spit, tail gem and EMP prefabs go under the prefabs root. Each piece is
	/// stored in a field of the returned DORDANOR_Player, and Build passes that player on to Hud.
	/// </summary>
	static DORDANOR_Player Worm()
	{
		GameObject worm = Kit.Obj("Wojira", null, 0, 60, false);
		DORDANOR_Player p = worm.AddComponent<DORDANOR_Player>();
		// The worm's body: what the robot's eye beams hurt.
		Trigger(worm, 24, 24, "Player");
		p.headSprite = Part("Head", worm.transform, "Idle", "Open Mouth", "Shoot");
		// The mouth has its own trigger with a tag apart from the body's, so a bite and a hit on
		// the body reach other colliders under different tags.
		GameObject mouth = Kit.Obj("Mouth", worm.transform);
		Trigger(mouth, 24, 24, "WojiraMouth");
		// Unity reports trigger contacts only when one of the two colliders has a rigidbody.
		// Kinematic keeps physics from moving the mouth, so it follows its parent's transform.
		p.mouthRigidbody = mouth.AddComponent<Rigidbody>();
		p.mouthRigidbody.isKinematic = true;
		// The detector is a child object holding a back reference to the player component on its
		// parent.
		DORDANOR_HeadDetect detect = Kit.Add<DORDANOR_HeadDetect>("HeadDetect", worm.transform);
		detect.parentPlayer = p;

		// The stored tail segment prefab is the sprite component itself, given three clips.
		GameObject segment = Prefab("TailSegment");
		p.tailSegmentPrefab = segment.AddComponent<FigSprite>();
		Kit.SetAnims(p.tailSegmentPrefab, "Idle", "Open", "Close");
		p.trailPrefab = Prefab("Trail");
		// Three spit kinds share one tag and one projectile script; only the ice spike, built with
		// inIce true, gets the ice tag and the ice script.
		p.spitFireballPrefab = Spit("Fireball", false);
		p.spitAcidPrefab = Spit("Acid", false);
		p.spitFirePrefab = Spit("Fire", false);
		p.iceSpikePrefab = Spit("IceSpike", true);
		// The flame stays a child of the worm and starts hidden; the player keeps the object, not
		// the sprite.
		p.pileDriverFlameSprite = Part("PileDriverFlame", worm.transform).gameObject;
		p.pileDriverFlameSprite.SetActive(false);

		// The trail group is made at the scene root rather than under the worm, so the group
		// itself does not move with the worm's transform.
		TimeTrailRenderer tunnel = Kit.Add<TimeTrailRenderer>("Tunnel", worm.transform);
		tunnel.material = new Material(Shader.Find("Unlit/Tunnel"));
		tunnel.trailGroup = Kit.Obj("TrailGroup", null).transform;
		tunnel.colors = new[] { Color.white, Color.white };
		tunnel.sizes = new[] { 1f, 1f };
		// lifeTime and fullScale are passed as they stand; the two colour entries are equal, and
		// so are the two size entries.
		tunnel.lifeTime = 2;
		tunnel.fullScale = 20;
		p.tunnelRenderer = tunnel;

		// The tail gem carries its empty and charged sprites as two children, and the charged one
		// holds both the "Charged" and "OverCharged" clips.
		GameObject gem = Prefab("TailGem");
		DORDANOR_TailGem tailGem = gem.AddComponent<DORDANOR_TailGem>();
		tailGem.spriteEmpty = Part("Empty", gem.transform);
		tailGem.spriteCharged = Part("Charged", gem.transform, "Charged", "OverCharged");
		p.tailGemPrefab = gem;

		// The freeze beam is a sprite child of the worm with splash and fire sprites under it. It
		// has a 20 by 200 trigger tagged "WojiraFreeze" and a kinematic rigidbody so its contacts
		// are reported, and it starts hidden.
		FigSprite beamSprite = Part("FreezeBeam", worm.transform);
		p.freezeBeam = beamSprite.gameObject.AddComponent<DORDANOR_Beam>();
		p.freezeBeam.spriteSplash = Part("Splash", beamSprite.transform);
		p.freezeBeam.spriteFire = Part("Fire", beamSprite.transform);
		Trigger(beamSprite.gameObject, 20, 200, "WojiraFreeze");
		beamSprite.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		beamSprite.gameObject.SetActive(false);

		// The player holds the blast's transform rather than its object; deathTime 20 goes on the
		// blast's wrap component.
		p.empSpriteGroup = Prefab("EMPBlast").transform;
		Kit.SetAnims(p.empSpriteGroup.gameObject.AddComponent<FigSprite>(), "Explode:4!");
		DORDANOR_WrapTransform blast = p.empSpriteGroup.gameObject.AddComponent<DORDANOR_WrapTransform>();
		blast.deathTime = 20;
		blast.spawnPoolName = string.Empty;
		return p;
	}

	/// <summary>
	/// Builds one projectile prefab with a 12 by 12 trigger and a kinematic rigidbody; inIce
	/// chooses the tag and script. Spit("IceSpike", true) gets "WojiraIce" and the ice spike
	/// script, while Spit("Acid", false) gets "WojiraSpit1" and the spit script.
	/// </summary>
	static GameObject Spit(string inName, bool inIce)
	{
		GameObject s = Prefab(inName);
		Kit.SetAnims(s.AddComponent<FigSprite>(), "Idle");
		Trigger(s, 12, 12, inIce ? "WojiraIce" : "WojiraSpit1");
		s.AddComponent<Rigidbody>().isKinematic = true;
		if (inIce) s.AddComponent<DORDANOR_Projectile_IceSpike>();
		else s.AddComponent<DORDANOR_Projectile_Spit>();
		return s;
	}

	/// <summary>
	/// Builds the HUD manager and everything it points at: the pain and slow-motion faders, the
	/// gameplay HUD group, the on-screen controls, and the pause, retry and power-up menus,
	/// together with the confirm, sales and loading menus made by MenuScene. It also fills the
	/// static pauseMenu.
	/// </summary>
	static DORDANOR_HUDManager Hud(Transform inHud, Transform inMenus, DORDANOR_Player inPlayer, GameObject inPlayerPool)
	{
		DORDANOR_HUDManager h = Kit.Add<DORDANOR_HUDManager>("HUDManager", inHud);
		// FindObjectOfType returns null when no FigHUDCamera exists, and GetComponent on that null
		// throws NullReferenceException.
		h.cameraHUD = ((FigHUDCamera)Object.FindObjectOfType(typeof(FigHUDCamera))).GetComponent<Camera>();
		h.player = inPlayer.gameObject;
		h.playerPool = inPlayerPool;
		// Both faders come from Fader, so each starts inactive with a material of its own.
		h.painFaderObject = Fader("PainFader", inHud);
		h.slowMoFaderObject = Fader("SlowMoFader", inHud);

		GameObject g = Kit.Obj("GameplayHUD", inHud);
		h.gameplayHUD = g;
		// The score sits top left at (-380, 290), and its "Punch" tween uses a punch scale of 1.3
		// by 1.3 over 0.5 s.
		h.labelCurrentScore = Kit.Label("Score", g.transform, "0", -380, 290);
		Tween(h.labelCurrentScore.gameObject, "Punch");
		h.labelCurrentScoreAdd = Kit.Label("ScoreAdd", g.transform, "", -380, 260);
		// The counter sprite has "Human" and "Clock" clips. "ShakeSprite" matches none of Tween's
		// named cases, so it becomes a Shake action.
		h.spriteHumanCount = Part("HumanCount", g.transform, "Human", "Clock");
		Tween(h.spriteHumanCount.gameObject, "ShakeSprite");
		h.labelHumanCount = Kit.Label("HumanCountLabel", g.transform, "", 380, 290);
		h.spriteHealthBG = Part("HealthBG", g.transform);
		// "Bob" and "BobDying" both start with "Bob", so both become Bob actions of height 4 and
		// differ only in their event name.
		Tween(h.spriteHealthBG.gameObject, "Bob", "BobDying");
		// The bar is a child of its background, so it moves with the background's bob.
		h.spriteHealthBar = Part("HealthBar", h.spriteHealthBG.transform);
		// The notification hangs from the HUD root rather than the gameplay group, so deactivating
		// that group does not hide it.
		h.labelNotification = Kit.Label("Notification", inHud, "", 0, 200);
		Tween(h.labelNotification.gameObject, "Bob");
		h.spriteTagMachinePrefab = Prefab("TagMachine").transform;
		h.spriteTagHumanPrefab = Prefab("TagHuman").transform;
		h.spriteTagBouncePrefab = Prefab("TagBounce").transform;
		// The floating text's label is a child of the prefab, and the HUD manager is given the
		// component rather than the object.
		GameObject floating = Prefab("FloatingText");
		DORDANOR_FloatingText ft = floating.AddComponent<DORDANOR_FloatingText>();
		ft.label = Kit.Label("Label", floating.transform, "");
		h.floatingTextPrefab = ft;

		// The on-screen controls: the pad bottom left, A and B bottom right.
		GameObject controls = Kit.Obj("Controls", inHud);
		// Anchors in HUD units: left at (-380, -220), right at (330, -220). A and B sit 60 either
		// side of the right anchor, at x 390 and 270.
		Transform left = Kit.Obj("LeftBottom", controls.transform, -380, -220).transform;
		Transform right = Kit.Obj("RightBottom", controls.transform, 330, -220).transform;
		GameObject pad = Kit.Obj("DPad", left);
		// The pad gets a 140 by 140 collider, 10 deep, which is not a trigger.
		pad.AddComponent<BoxCollider>().size = new Vector3(140, 140, 10);
		FigDPAD dpad = pad.AddComponent<FigDPAD>();
		dpad.touchableInputLayer = FigInputLayer.Controls;
		dpad.unityHotKey = string.Empty;
		dpad.fourWayVisual = Kit.Obj("FourWay", pad.transform);
		dpad.twoWayVisual = Kit.Obj("TwoWay", pad.transform, 0, 0, false);
		FigButton a = Kit.Button("A", right, 60, 0, "A", 90, 90, FigInputLayer.Controls);
		// "Fire1" and "Fire2" are button names from Unity's input manager.
		a.unityHotKey = "Fire1";
		// The buttons are renamed after Kit.Button makes them, so in the hierarchy they are
		// "AButton" and "BButton".
		a.gameObject.name = "AButton";
		FigButton b = Kit.Button("B", right, -60, 0, "B", 90, 90, FigInputLayer.Controls);
		b.unityHotKey = "Fire2";
		b.gameObject.name = "BButton";
		// The platform manager is found by child name under inHud and is given the whole controls
		// group.
		inHud.FindChild("PlatformManager").GetComponent<FigPlatformManager>().cControls = controls;
		// Pause sits top centre in the gameplay group on the HUD input layer; its responder is set
		// below, once the pause menu exists.
		FigButton pause = Kit.Button("PauseAndShow", g.transform, 0, 290, "Pause", 100, 40, FigInputLayer.HUD);
		h.pauseButtonLabel = pause.label;

		// Menus
		GameObject loading = MenuScene.Loading(inMenus).gameObject;
		DORDANOR_MenuConfirm confirm = MenuScene.Confirm(inMenus, loading);
		DORDANOR_MenuSalesPage sales = MenuScene.SalesPages(inMenus, loading);
		h.saleScreen = sales;

		DORDANOR_MenuPause pm = Kit.Menu<DORDANOR_MenuPause>("Pause", inMenus);
		Transform pt = pm.transform;
		pauseMenu = pm;
		pause.targetResponder = pm;
		pm.confirmScreen = confirm;
		pm.loadingScreen = loading.GetComponent<FigMenu>();
		pm.mobileControlObject = controls;
		pm.highScoreText = Kit.Label("HighScoreText", pt, "Best", -100, 150);
		pm.highScore = Kit.Label("HighScore", pt, "", 0, 150);
		pm.LevelObject = Kit.Obj("Level", pt);
		Kit.Label("LevelText", pm.LevelObject.transform, "Level", -100, 100);
		pm.currentLevel = Kit.Label("CurrentLevel", pm.LevelObject.transform, "", 0, 100);
		pm.Fader = Kit.Obj("Fader", pt);
		pm.pauseMenu = pm.gameObject;
		pm.currentLeaderBoard = "DORDANOR_MAIN_Adv";
		FigButton resume = Kit.Button("UnpauseAndHide", pt, 0, 0, "Resume");
		FigButton pBoard = Kit.Button("Option_Leaderboard", pt, -150, -80, "Leaderboard");
		FigButton pAch = Kit.Button("Option_Achievements", pt, 150, -80, "Achievements");
		FigButton pExit = Kit.Button("Option_Exit", pt, 0, -160, "Exit");
		// Highlight rows follow the buttons' layout: Resume alone at y 0, Leaderboard and
		// Achievements side by side at y -80, and Exit alone at y -160.
		pm.highlightButtons = new[] { Kit.Row(resume), Kit.Row(pBoard, pAch), Kit.Row(pExit) };

		DORDANOR_MenuRetry retry = Kit.Menu<DORDANOR_MenuRetry>("Retry", inMenus);
		retry.messageText = Kit.Label("Message", retry.transform, "", 0, 150);
		retry.score = Kit.Label("Score", retry.transform, "", 0, 100);
		retry.loadingScreen = loading;
		retry.saleScreen = sales;
		FigButton again = Kit.Button("Option_Retry", retry.transform, -100, 0, "Retry");
		FigButton rExit = Kit.Button("Option_Exit", retry.transform, 100, 0, "Exit");
		// Retry has a single row, with Retry at x -100 on the left and Exit at x 100 on the right.
		retry.highlightButtons = new[] { Kit.Row(again, rExit) };
		h.menuRetry = retry;

		DORDANOR_MenuPowerUp up = Kit.Menu<DORDANOR_MenuPowerUp>("PowerUp", inMenus);
		up.labelName = Kit.Label("Name", up.transform, "", 0, 150);
		up.labelDescription = Kit.Label("Description", up.transform, "", 0, 100);
		up.labelInstructions = Kit.Label("Instructions", up.transform, "", 0, 50);
		// Continue is a 900 by 200 button on the popup input layer, and buttonPressDelay is set to
		// 1 s.
		up.bgButton = Kit.Button("UnpauseAndHide", up.transform, 0, -100, "Continue", 900, 200, FigInputLayer.Popup);
		up.buttonPressDelay = 1f;
		h.menuUpgrade = up;
		return h;
	}

	/// <summary>
	/// Makes an object rendered with the "Unlit/Fader" shader, inactive until turned on; each call
	/// makes a new material.
	/// </summary>
	static GameObject Fader(string inName, Transform inParent)
	{
		GameObject f = Kit.Obj(inName, inParent);
		f.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Fader"));
		f.SetActive(false);
		return f;
	}

	/// <summary>
	/// One of the intro's people or its truck, standing in the world near the egg: the worm can eat
	/// it or spit it to pieces, and its speech trigger speaks when it goes.
	/// </summary>
	static FigSprite IntroActor(string inName, Transform inParent, float inX, params string[] inAnims)
	{
		// Actors stand at y 8, the same height the spawner levels give humans. Each gets a 16 by
		// 24 "Critter" trigger like a plain critter, and 3 hit points.
		FigSprite s = Kit.Sprite(inName, inParent, inX, 8, inAnims);
		Trigger(s.gameObject, 16, 24, "Critter");
		s.gameObject.AddComponent<DORDANOR_ActorBase>().hp = 3;
		return s;
	}

	/// <summary>The intro: a text sequence (skippable to the shoot sequence), then the egg.</summary>
	static void Intro(DORDANOR_CutsceneControl inCS, GameObject inEgg)
	{
		// The actors share this root and stand 100 apart: truck at -420, first hick at -320,
		// thrower at -220.
		Transform world = Kit.Obj("IntroWorld", null).transform;
		FigSprite truck = IntroActor("Truck", world, -420);
		// The smoke locator sits 30 units left of the truck's origin.
		truck.gameObject.AddComponent<DORDANOR_CSTruckSmoke>().locatorSmoke = Kit.Obj("SmokeLocator", truck.transform, -30, 0).transform;
		truck.gameObject.AddComponent<DORDANOR_CSTruckSpeechTrigger>();
		FigSprite hick = IntroActor("RedNeck1", world, -320, "Idle", "Walking", "Shoot:3!");
		hick.gameObject.AddComponent<DORDANOR_CSHick1SpeechTrigger>();
		hick.gameObject.AddComponent<DORDANOR_CSShootSound>().sprite = hick;
		FigSprite thrower = IntroActor("RedNeck2", world, -220, "Idle", "ThrowCan:6!");
		thrower.gameObject.AddComponent<DORDANOR_CSHick2SpeechTrigger>();
		DORDANOR_CSTossCan toss = thrower.gameObject.AddComponent<DORDANOR_CSTossCan>();
		toss.sprite = thrower;
		// The can is a prefab with light gravity, -0.1 against the egg shells' -0.8, and a
		// deathTime of 90.
		toss.prefabCan = Prefab("Can");
		Kit.SetAnims(toss.prefabCan.AddComponent<FigSprite>(), "Idle");
		DORDANOR_WrapTransform can = toss.prefabCan.AddComponent<DORDANOR_WrapTransform>();
		can.gravity = -0.1f;
		can.deathTime = 90;

		// Each of the text, shoot and ending sequences lives in its own group, and the cutscene
		// control is given both the group and the sequence.
		GameObject textGroup = Kit.Obj("IntroTextGroup", null, 0, 0, false);
		inCS.csClassicIntroTextGroup = textGroup;
		USSequencer text = Kit.Add<USSequencer>("IntroTextSequence", textGroup.transform);
		// Eight seconds long: the events below span 0 to 6.5 s, and SkipAtEnd adds one more at 7.9
		// s.
		text.Duration = 8;
		inCS.csClassicIntroTextSequence = text;
		FigSpriteLabel story = Kit.Label("Story", textGroup.transform, "", 0, 100);
		// The walk point lies 160 units right of the hick's start at -320, at the same height of
		// 8.
		Transform point = Kit.Obj("WalkPoint", textGroup.transform, -160, 8).transform;

		// The camera is on the hick for the first 2 s, with its zoom going from 1.5 to 2.
		DORDANOR_CSSetCamera camEvent = Event<DORDANOR_CSSetCamera>(text, 0, 2, hick.gameObject);
		camEvent.zoom = 1.5f; camEvent.zoomTo = 2f;
		// Counts the story label between number1 and number2 with a prefix and a sound, from 0.5
		// to 2.5 s.
		DORDANOR_CSFigSpriteLabelCounter counter = Event<DORDANOR_CSFigSpriteLabelCounter>(text, 0.5f, 2, story.gameObject);
		counter.number1 = 1950; counter.number2 = 2013; counter.prefix = "Year "; counter.audio = "Menu - Carousel";
		// The anim event runs from 1 to 3 s with start clip "Walking" and end clip "Idle"; the
		// walk to the point runs from 1 to 4 s.
		DORDANOR_CSFigSpriteAnim walkAnim = Event<DORDANOR_CSFigSpriteAnim>(text, 1, 2, hick.gameObject);
		walkAnim.startAnimName = "Walking";
		walkAnim.endAnimName = "Idle";
		Event<DORDANOR_WalkToPoint>(text, 1, 3, hick.gameObject).target = point;
		// Tints the hick from white toward a pale red between 2 and 3 s.
		DORDANOR_CSFigSpriteColor color = Event<DORDANOR_CSFigSpriteColor>(text, 2, 1, hick.gameObject);
		color.color1 = Color.white; color.color2 = new Color(1, 0.8f, 0.8f, 1);
		Event<DORDANOR_CSSpeechBubble>(text, 3, 2, hick.gameObject).text = "Something is under the ground!";
		DORDANOR_CSSoundFX sound = Event<DORDANOR_CSSoundFX>(text, 4, 0.5f, hick.gameObject);
		sound.fxName = "Menu - Carousel";
		sound.targetPosition = hick.transform;
		// A sound plays at 4 s and an "Explosion" effect at 5 s on the hick, then at 5.5 s the
		// thrower plays "ThrowCan" for 1 s.
		Event<DORDANOR_CSFX>(text, 5, 0.5f, hick.gameObject).fxName = "Explosion";
		DORDANOR_CSFigSpriteAnim throwAnim = Event<DORDANOR_CSFigSpriteAnim>(text, 5.5f, 1, thrower.gameObject);
		throwAnim.startAnimName = "ThrowCan";
		throwAnim.endAnimName = "Idle";
		// Must come after Duration is set, because SkipAtEnd reads it.
		SkipAtEnd(text, hick.gameObject, inCS.buttonSkip);

		GameObject shootGroup = Kit.Obj("IntroShootGroup", null, 0, 0, false);
		inCS.csClassicIntroShootGroup = shootGroup;
		USSequencer shoot = Kit.Add<USSequencer>("IntroShootSequence", shootGroup.transform);
		// Four seconds: the hick shoots at 0, the camera holds the egg for the whole 4 s, the
		// thrower speaks at 1 s, and Skip fires at 3.9 s.
		shoot.Duration = 4;
		inCS.csClassicIntroShootSequence = shoot;
		DORDANOR_CSFigSpriteAnim shootAnim = Event<DORDANOR_CSFigSpriteAnim>(shoot, 0, 1, hick.gameObject);
		shootAnim.startAnimName = "Shoot";
		shootAnim.endAnimName = "Idle";
		Event<DORDANOR_CSSetCamera>(shoot, 0, 4, inEgg);
		Event<DORDANOR_CSSpeechBubble>(shoot, 1, 2, thrower.gameObject).text = "Get it!";
		SkipAtEnd(shoot, thrower.gameObject, inCS.buttonSkip);
		// The shot breaks the ground at the egg: half a second of explosions when the group turns on.
		GameObject blast = Prefab("ExplosionFX");
		FigSprite blastSprite = blast.AddComponent<FigSprite>();
		Kit.SetAnims(blastSprite, "Explode:4!");
		blast.AddComponent<DORDANOR_CSExplosion>().sprite = blastSprite;
		// The spawner sits at the shoot group's origin and is given the explosion prefab.
		Kit.Add<DORDANOR_CSSpawn>("GroundBlast", shootGroup.transform, 0, 0).prefabExplosion = blast;

		GameObject endGroup = Kit.Obj("EndingGroup", null, 0, 0, false);
		inCS.csClassicEndingGroup = endGroup;
		USSequencer ending = Kit.Add<USSequencer>("EndingSequence", endGroup.transform);
		// Three seconds long, with no events added here.
		ending.Duration = 3;
		inCS.csClassicEndingSequence = ending;
	}

	/// <summary>The last event of an intro sequence presses Skip, which moves the intro on.</summary>
	static void SkipAtEnd(USSequencer inSequence, GameObject inAffected, GameObject inSkip)
	{
		// Fires 0.1 s before the end and lasts 0.1 s, so it ends exactly at Duration: for the 8 s
		// text sequence it fires at 7.9 s. Duration is read at call time. The event names "Accept"
		// as the method to call on the skip object.
		DORDANOR_CSInvoke invoke = Event<DORDANOR_CSInvoke>(inSequence, inSequence.Duration - 0.1f, 0.1f, inAffected);
		invoke.targetObj = inSkip;
		invoke.methodName = "Accept";
	}

	static T Event<T>(USSequencer inSequence, float inTime, float inDuration, GameObject inAffected) where T : USEventBase
	{
		// Each event becomes a child of the sequence named after its type, so two events of one
		// type, like the text sequence's two sprite anims, share a name.
		T e = Kit.Add<T>(typeof(T).Name, inSequence.transform);
		e.FireTime = inTime;
		e.Duration = inDuration;
		e.AffectedObject = inAffected;
		return e;
	}

	static DORDANOR_MenuEnd End(Transform inMenus)
	{
		DORDANOR_MenuEnd end = Kit.Menu<DORDANOR_MenuEnd>("End", inMenus);
		end.endText1 = Kit.Label("EndText1", end.transform, "", 0, 150);
		end.endText2 = Kit.Label("EndText2", end.transform, "", 0, 100);
		end.endText3 = Kit.Label("EndText3", end.transform, "", 0, 50);
		// Each of the three lines, at y 150, 100 and 50, gets a "Fade" tween: AlphaTo 1 over 0.5
		// s.
		foreach (FigSpriteLabel l in new[] { end.endText1, end.endText2, end.endText3 }) Tween(l.gameObject, "Fade");
		end.bgButton = Kit.Button("Option_Exit", end.transform, 0, -150, "Exit", 900, 200);
		end.loadingScreen = Kit.Obj("LoadingScreen", end.transform, 0, 0, false);
		// Earth chunks fly across the second page; the worm's own chunk comes once, after a second.
		DORDANOR_CSDebrisSpawner debris = Kit.Add<DORDANOR_CSDebrisSpawner>("DebrisSpawner", end.transform);
		// The chunks differ only in speed and spin: 200 with spin 30, 260 with spin -60, and the
		// worm's chunk 120 with spin 10.
		debris.objList = new[] { EarthChunk("Chunk", 200, 30), EarthChunk("ChunkSmall", 260, -60) };
		debris.mainObj = EarthChunk("WojiraChunk", 120, 10);
		// Twelve chunks 0.4 s apart make 11 gaps, so the last starts 4.4 s after the first.
		debris.objSpawnCount = 12; debris.objSpawnDelay = 0.4f; debris.mainObjDelay = 1;
		end.debrisSpawner = debris.gameObject;
		return end;
	}

	static GameObject EarthChunk(string inName, float inSpeed, float inSpin)
	{
		GameObject c = Prefab(inName);
		Kit.SetAnims(c.AddComponent<FigSprite>(), "Idle");
		DORDANOR_CSEarthChunk chunk = c.AddComponent<DORDANOR_CSEarthChunk>();
		// Every chunk gets angle 180.
		chunk.angle = 180; chunk.speed = inSpeed; chunk.spin = inSpin;
		return c;
	}

	/// <summary>The robot's clips and the events on them: attacks, the retaliation, the Santa stage and the death.</summary>
	static readonly string[][] robotClips = {
		new[] { "Intro", "5" }, new[] { "Idle", "2" },
		new[] { "Attack", "2", "1", "SpawnRocks" },
		new[] { "AttackBombs", "2", "1", "SpawnBombs" },
		new[] { "AttackBeam", "3", "0.5", "BeamOn", "2.5", "BeamOff" },
		new[] { "AttackSanta", "2", "0", "CloseSantaWP", "1", "SpawnRocks" },
		new[] { "Retaliate", "2", "0.5", "ScreenShake", "1", "FireMissiles" },
		new[] { "Death", "3", "0.5", "ScreenShake", "1", "FireHead" } };

	/// <summary>The boss, with its animation clips, weakpoints, beams and attacks, run by its states.</summary>
	static GameObject Robot(Transform inHud, DORDANOR_HUDManager inHudManager)
	{
		GameObject r = Kit.Obj("GiantRobot", null, 1200, 200, false);
		GameObject parent = Kit.Obj("Parent", r.transform);
		// Unity sends animation events to scripts on the object holding the Animation, so the
		// event receiver is added to this child rather than to the robot.
		Animation anim = parent.AddComponent<Animation>();
		foreach (string[] clip in robotClips)
		{
			// The intro outlasts the 4 s boss intro, so the fight starts after it.
			AnimationClip c = new AnimationClip { name = clip[0], length = float.Parse(clip[1]) };
			// Stepping by two from index 2 pairs each time with the string after it, so "Intro"
			// and "Idle", with two entries each, get no events. Every event calls "AnimEvent" with
			// its name as the string parameter.
			for (int e = 2; e < clip.Length; e += 2)
				c.events.Add(new AnimationEvent { time = float.Parse(clip[e]), functionName = "AnimEvent", parameter = clip[e + 1] });
			// Clips are stored under their own names, which the state machine's "AnimationName"
			// values refer to.
			anim.AddClip(c, clip[0]);
		}
		DORDANOR_GiantRobot robot = r.AddComponent<DORDANOR_GiantRobot>();
		r.AddComponent<DORDANOR_ActorBaseFSM>();
		parent.AddComponent<DORDANOR_GiantRobot_AnimEvents>().robot = robot;
		robot.soundNode = Kit.Obj("SoundNode", r.transform).transform;
		robot.endScreen = null;
		GameObject[] wps = new GameObject[9];
		for (int i = 0; i < 9; ++i)
		{
			// Rows at y 70, 110 and 150: within a leap of a worm at its starting length.
			GameObject wp = Kit.Obj("WeakPoint" + (i / 3 + 1) + (i % 3 + 1), r.transform, -100 + 100 * (i % 3), -130 + 40 * (i / 3));
			Kit.SetAnims(wp.AddComponent<FigSprite>(), "Start", "Open", "Close");
			Trigger(wp, 40, 40, "WeakPoint");
			DORDANOR_Weakpoints w = wp.AddComponent<DORDANOR_Weakpoints>();
			w.robot = r;
			// Two hits each (the second destroys it): all nine can go before the worm starves.
			w.HP = 1;
			w.hitDelay = 0.5f;
			wps[i] = wp;
		}
		// Rows go to stages in order: the bottom row (i 0 to 2) to stage 1, the middle row to
		// stage 2, the top row to stage 3.
		robot.stage1WP01 = wps[0]; robot.stage1WP02 = wps[1]; robot.stage1WP03 = wps[2];
		robot.stage2WP01 = wps[3]; robot.stage2WP02 = wps[4]; robot.stage2WP03 = wps[5];
		robot.stage3WP01 = wps[6]; robot.stage3WP02 = wps[7]; robot.stage3WP03 = wps[8];
		foreach (string eye in new[] { "BeamEyeL", "BeamEyeR" })
		{
			// The eyes sit outside the weakpoints' columns and beam straight down at the worm.
			FigSprite beam = Part(eye, r.transform);
			// The left eye sits at x -250 and the right at 250, both 150 up; the 180 degree turn
			// about z points their local up downward.
			beam.transform.localPosition = new Vector3(eye == "BeamEyeL" ? -250 : 250, 150, 0);
			beam.transform.eulerAngles = new Vector3(0, 0, 180);
			DORDANOR_Beam b = beam.gameObject.AddComponent<DORDANOR_Beam>();
			b.spriteSplash = Part("Splash", beam.transform);
			// The trigger is offset 200 along local y and is 400 tall, so after the turn it
			// reaches from the eye to 400 local units below it. No tag is passed, so the beam
			// keeps its current tag.
			Trigger(beam.gameObject, 20, 400).center = new Vector3(0, 200, 0);
			beam.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			if (eye == "BeamEyeL") robot.beamEyeL = beam.gameObject; else robot.beamEyeR = beam.gameObject;
		}
		robot.missileSpawnLoc = Kit.Obj("MissileSpawn", r.transform).transform;
		// Missiles fly at speed 8 from one spawn point along two headings, 195 and 215 degrees,
		// with a spawn delay of 0.5 s.
		robot.missile = Hazard<DORDANOR_GiantRobot_RockMissiles>("Missile", 8);
		robot.missileArray = new[] { Kit.Obj("Missile1", robot.missileSpawnLoc), Kit.Obj("Missile2", robot.missileSpawnLoc) };
		robot.missileArray[0].transform.eulerAngles = new Vector3(0, 0, 195);
		robot.missileArray[1].transform.eulerAngles = new Vector3(0, 0, 215);
		robot.missileSpawnDelay = 0.5f;
		robot.rock = Hazard<DORDANOR_GiantRobot_RockMissiles>("Rock", 6);
		// Rocks start 300 above the robot heading 270 degrees, three of them at 0.5 s intervals,
		// at speed 6.
		robot.rocksSpawn = Kit.Obj("RocksSpawn", r.transform, 0, 300).transform;
		robot.rocksSpawn.eulerAngles = new Vector3(0, 0, 270);
		robot.rockCount = 3; robot.rockSpawnDelay = 0.5f;
		// Mines fly by their rigidbody, pushed once along their right axis (units a second).
		robot.bouncyBomb = Hazard<DORDANOR_GiantRobot_BouncyMines>("BouncyBomb", 300);
		robot.bouncyBomb.AddComponent<Rigidbody>().useGravity = false;
		// Bombs start 250 left of the robot heading 200 degrees, three of them 0.5 s apart.
		robot.bombSpawn = Kit.Obj("BombSpawn", r.transform, -250, 0).transform;
		robot.bombSpawn.eulerAngles = new Vector3(0, 0, 200);
		robot.bombCount = 3; robot.bombSpawnDelay = 0.5f;
		// The Santa head flies at speed 6 from 150 above the robot, heading 180 degrees.
		robot.santaHead = Hazard<DORDANOR_SantaHead>("SantaHead", 6);
		robot.headSpawn = Kit.Obj("HeadSpawn", r.transform, 0, 150).transform;
		robot.headSpawn.eulerAngles = new Vector3(0, 0, 180);
		robot.screenShakeMaxSpeed = 24; robot.screenShakeMinSpeed = 8; robot.cameraShakeDelay = 1; robot.shakeSpeed = 1;

		// Each stage attacks with its clip, then idles with its weakpoints open; every third attack
		// it retaliates with closed weakpoints. A stage ends when its weakpoints are gone.
		FigStateMachine m = r.AddComponent<FigStateMachine>();
		// The machine begins in "Intro", which plays its clip and moves on to "Stage1" when that
		// clip ends.
		m.startState = "Intro";
		FigStateMachineState intro = new FigStateMachineState { name = "Intro" };
		intro.enterActions.Add(Call("Play Animation", V("AnimationName", "Intro")));
		intro.transitions.Add(When("Animation Finished", "Stage1", V("AnimationName", "Intro")));
		m.states.Add(intro);
		string[] attacks = { "Attack", "AttackBombs", "AttackBeam", "AttackSanta" };
		// Each pass builds four states for stage n: "Stage n", "Attack n", "Idle n" and "Retaliate
		// n". For stage 2 the clip is "AttackBombs" and the next state is "Stage3"; stage 4 leads
		// to "Dead".
		for (int stage = 1; stage <= 4; ++stage)
		{
			string next = stage < 4 ? "Stage" + (stage + 1) : "Dead";
			string clip = attacks[stage - 1];
			FigStateMachineState s = new FigStateMachineState { name = "Stage" + stage };
			// What "Stage n" has over "Attack n" is its init call ("Stage2Init" for stage 2) and
			// the weakpoint opening before the attack clip plays.
			s.enterActions.Add(Call("Stage" + stage + "Init"));
			s.enterActions.Add(Call("Weakpoints Open"));
			s.enterActions.Add(Call("Play Animation", V("AnimationName", clip)));
			s.transitions.Add(When("Animation Finished", "Idle" + stage, V("AnimationName", clip)));
			m.states.Add(s);
			FigStateMachineState attack = new FigStateMachineState { name = "Attack" + stage };
			attack.enterActions.Add(Call("Play Animation", V("AnimationName", clip)));
			attack.transitions.Add(When("Animation Finished", "Idle" + stage, V("AnimationName", clip)));
			m.states.Add(attack);
			FigStateMachineState idle = new FigStateMachineState { name = "Idle" + stage };
			idle.enterActions.Add(Call("Weakpoints Open"));
			idle.enterActions.Add(Call("Play Animation", V("AnimationName", "Idle")));
			idle.transitions.Add(When("Weak Point Check", next));
			idle.transitions.Add(When("Is Retaliation", "Retaliate" + stage));
			// Idle has three ways out: to the next stage through the weakpoint check, to
			// retaliation, or back to "Attack n" after 2 s.
			idle.transitions.Add(When("Timer", "Attack" + stage, V("Delay", 2f)));
			m.states.Add(idle);
			FigStateMachineState ret = new FigStateMachineState { name = "Retaliate" + stage };
			// Retaliation closes the weakpoints, spawns missiles and marks itself complete before
			// its clip plays, then returns to the same stage's idle.
			ret.enterActions.Add(Call("Weakpoints Close"));
			ret.enterActions.Add(Call("Spawn Missiles"));
			ret.enterActions.Add(Call("Set Retaliation Complete"));
			ret.enterActions.Add(Call("Play Animation", V("AnimationName", "Retaliate")));
			ret.transitions.Add(When("Animation Finished", "Idle" + stage, V("AnimationName", "Retaliate")));
			m.states.Add(ret);
		}
		FigStateMachineState dead = new FigStateMachineState { name = "Dead" };
		dead.enterActions.Add(Call("Dead Start"));
		dead.enterActions.Add(Call("Play Animation", V("AnimationName", "Death")));
		// "Dead" plays the death clip and then moves to "Gone", which has no transitions and only
		// calls "Dead".
		dead.transitions.Add(When("Animation Finished", "Gone", V("AnimationName", "Death")));
		m.states.Add(dead);
		FigStateMachineState gone = new FigStateMachineState { name = "Gone" };
		gone.enterActions.Add(Call("Dead"));
		m.states.Add(gone);
		return r;
	}

	/// <summary>A robot attack that flies by its speed along the rotation it is spawned with.</summary>
	static GameObject Hazard<T>(string inName, float inSpeed) where T : DORDANOR_WrapTransform
	{
		GameObject h = Prefab(inName);
		Kit.SetAnims(h.AddComponent<FigSprite>(), "Idle");
		Trigger(h, 20, 20, "Hazard");
		T w = h.AddComponent<T>();
		// Hazards despawn to the "Bullet" pool with deathTime 150. Speed comes from the caller: 8
		// for missiles, 6 for rocks and the Santa head, 300 for bombs.
		w.spawnPoolName = "Bullet";
		w.deathTime = 150;
		w.speed = inSpeed;
		// No easing toward xSpeed and ySpeed: the velocity is the heading's.
		w.acceleration = 0;
		return h;
	}
}
