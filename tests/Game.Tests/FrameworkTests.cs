/*
 * Exercises the framework pieces in a simulated Unity runtime driven through TestBase helpers. The
 * pieces are a FigSave subclass covering every entry type, the store, sprites, labels, quads, the
 * clipper, motion blur, tweens, the input sources, the key logger, screenshots, the screen fader
 * and a state machine. Each test builds its scene inside Engine.Build, advances time with Frames,
 * and checks public fields, files under dataDir or logged text. Tests that reload call
 * Engine.Reset and then point Application.persistentDataPath back at dataDir before building
 * again, so the second scene reads what the first wrote.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>F1 save files, F4 store, F5 sprites and labels, F6 tweens, F7 input, F11 screen effects, and the state machine.</summary>
public class FrameworkTests : TestBase
{
	/// <summary>
	/// A save component with one field per scalar and array entry type, each written and read under
	/// its own short key. LoadData supplies defaults such as "none", -1, black and empty arrays, so
	/// a load that finds no entry is visible in the fields.
	/// </summary>
	class AllTypes : FigSave
	{
		public bool b; public string s; public float f; public int i; public long l; public Color c;
		public bool[] bs; public string[] ss; public float[] fs; public int[] iz; public long[] ls; public Color[] cs;
		public override void SaveData()
		{
			SaveBool("B", b); SaveString("S", s); SaveFloat("F", f); SaveInt("I", i); SaveLong("L", l); SaveColor("C", c);
			SaveBoolArray("BA", bs); SaveStringArray("SA", ss); SaveFloatArray("FA", fs); SaveIntArray("IA", iz); SaveLongArray("LA", ls); SaveColorArray("CA", cs);
		}
		public override void LoadData()
		{
			b = LoadBool("B", false); s = LoadString("S", "none"); f = LoadFloat("F", -1); i = LoadInt("I", -1); l = LoadLong("L", -1); c = LoadColor("C", Color.black);
			bs = LoadBoolArray("BA", new bool[0]); ss = LoadStringArray("SA", new string[0]); fs = LoadFloatArray("FA", new float[0]);
			iz = LoadIntArray("IA", new int[0]); ls = LoadLongArray("LA", new long[0]); cs = LoadColorArray("CA", new Color[0]);
		}
	}

	/// <summary>
	/// Builds a save with file ID "T" and file name all.sav, plus a FigSaveObject that shares the
	/// file ID "T". The encryption flag is set inside the build, before any Load. The test later
	/// reads that object's myString after loading.
	/// </summary>
	AllTypes MakeSave(bool inEncrypted)
	{
		AllTypes save = null;
		Engine.Build(delegate
		{
			GameObject go = new GameObject("Save");
			save = go.AddComponent<AllTypes>();
			save.saveFileID = "T";
			save.saveFileName = "all.sav";
			save.isEncrypted = inEncrypted;
			FigSaveObject obj = new GameObject("Obj").AddComponent<FigSaveObject>();
			obj.figSaveFileID = "T";
			obj.figSaveMyID = "Obj";
		});
		return save;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void F1_EveryEntryTypeRoundTripsAndAMissingFileGivesDefaults(bool inEncrypted)
	{
		AllTypes save = MakeSave(inEncrypted);
		// With no file yet, Load is expected to return false and leave the LoadData defaults in
		// place, while all.sav exists on disk afterwards.
		Assert.False(save.Load());
		Assert.Equal("none", save.s);
		Assert.Empty(save.bs);
		Assert.True(File.Exists(Path.Combine(dataDir, "all.sav")));

		save.b = true; save.s = "two words"; save.f = 1.5f; save.i = -3; save.l = 1L << 40; save.c = new Color(0.25f, 0.5f, 0.75f, 1);
		save.bs = new[] { true, false }; save.ss = new[] { "a", "b c" }; save.fs = new[] { 0.5f }; save.iz = new[] { 7, 8, 9 };
		save.ls = new[] { 5L }; save.cs = new[] { Color.red };
		// Saved under a comma-decimal locale, loaded under another.
		System.Globalization.CultureInfo comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
		// Only the decimal separator changes, so a culture-dependent format would write 1.5f as
		// "1,5", while the reload runs under the restored culture.
		comma.NumberFormat.NumberDecimalSeparator = ",";
		System.Globalization.CultureInfo before = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = comma;
		// The finally block restores the culture even if Save throws, so later code keeps the
		// original number format.
		try { save.Save(); } finally { System.Globalization.CultureInfo.CurrentCulture = before; }
		string text = File.ReadAllText(Path.Combine(dataDir, "all.sav"));
		// An encrypted file must not contain the plain string "two words", and a plain file must
		// contain it.
		Assert.Equal(inEncrypted, !text.Contains("two words"));
		// The file's first text records its own encryption flag as TRUE or FALSE.
		Assert.StartsWith(inEncrypted ? "TRUE" : "FALSE", text);

		Engine.Reset();
		Application.persistentDataPath = dataDir;
		// The reloading save is built with the opposite flag, so a successful Load has to follow
		// the file's header rather than the component's setting. The test later expects
		// isEncrypted to match the file.
		AllTypes back = MakeSave(!inEncrypted);
		Assert.True(back.Load());
		Assert.True(back.b); Assert.Equal("two words", back.s); Assert.Equal(1.5f, back.f); Assert.Equal(-3, back.i);
		Assert.Equal(1L << 40, back.l); Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 1), back.c);
		Assert.Equal(new[] { true, false }, back.bs); Assert.Equal(new[] { "a", "b c" }, back.ss); Assert.Equal(new[] { 0.5f }, back.fs);
		Assert.Equal(new[] { 7, 8, 9 }, back.iz); Assert.Equal(new[] { 5L }, back.ls); Assert.Equal(new[] { Color.red }, back.cs);
		Assert.Equal("WOOOOO", ((FigSaveObject)Object.FindObjectOfType(typeof(FigSaveObject))).myString);
		// Key F holds the float 1.5, and reading it as an int is expected to give the passed
		// default 0.
		Assert.Equal(0, back.LoadInt("F", 0));
		Assert.Equal(!inEncrypted, back.isEncrypted);
		// A save that fails on an entry leaves the previous file whole.
		back.bs = null;
		// With bs null, SaveBoolArray is expected to throw NullReferenceException, and the file
		// must still equal the text read before the failed save.
		Assert.Throws<System.NullReferenceException>(() => back.Save());
		Assert.Equal(text, File.ReadAllText(Path.Combine(dataDir, "all.sav")));
	}

	/// <summary>
	/// Builds a store together with the input and platform managers it works with, three status
	/// menus and a shop menu. It has one Hats category holding Cap at price 10 and Crown at price
	/// 500, and it loads store.sav inside the build.
	/// </summary>
	FigStore MakeStore()
	{
		FigStore store = null;
		Engine.Build(delegate
		{
			new GameObject("Input").AddComponent<FigInputManager>();
			new GameObject("Platform").AddComponent<FigPlatformManager>();
			store = new GameObject("Store").AddComponent<FigStore>();
			store.saveFileID = "Store";
			store.saveFileName = "store.sav";
			store.menuFailed = Kit.Menu<FigMenu>("Failed", null);
			store.menuPurchasing = Kit.Menu<FigMenu>("Purchasing", null);
			store.menuSuccessful = Kit.Menu<FigMenu>("Successful", null);
			store.currentMenu = Kit.Add<FigMenu>("Shop", null);
			store.storeCatergory = new[] { new FigStoreCatergory { name = "Hats", StoreItems = new[] {
				new FigStoreItem { name = "Cap", storeID = "cap", price = 10 }, new FigStoreItem { name = "Crown", storeID = "crown", price = 500 } } } };
			store.Load();
		});
		return store;
	}

	[Fact]
	public void F4_StoreBuysWithCurrencyFailsWithoutItAndKeepsItsFlags()
	{
		FigStore store = MakeStore();
		// 100 covers Cap at 10 but not Crown at 500, so the first purchase fails and the second
		// succeeds.
		store.SetTotalCurrency(100);
		store.PurchaseStoreItemWithID("crown");
		// A failed purchase shows menuFailed and hides the shop menu. After 61 frames the shop is
		// back and input is not paused.
		Assert.True(store.menuFailed.gameObject.activeSelf);
		Assert.False(store.currentMenu.gameObject.activeSelf);
		Frames(61);
		Assert.False(store.menuFailed.gameObject.activeSelf);
		Assert.True(store.currentMenu.gameObject.activeSelf);
		Assert.False(FigInputManager.instance.pauseInput);

		store.SetActiveInCatergoryWithID("Hats", "cap");
		// A successful purchase unlocks the item and pauses input. The pause is expected to be
		// lifted again after 61 frames.
		store.PurchaseStoreItemWithID("cap");
		Assert.True(store.IsItemUnlockedWithID("cap"));
		Assert.True(FigInputManager.instance.pauseInput);
		Frames(61);
		Assert.False(FigInputManager.instance.pauseInput);

		Engine.Reset();
		Application.persistentDataPath = dataDir;
		// The rebuilt store reads store.sav: cap stays unlocked and active in its category, and
		// crown stays locked.
		FigStore again = MakeStore();
		Assert.True(again.IsItemUnlockedWithID("cap"));
		Assert.True(again.isStoreItemActiveWithID("cap"));
		Assert.False(again.IsItemUnlockedWithID("crown"));
		// Disabled and enabled again, the store is still the one its products read.
		again.enabled = false;
		again.enabled = true;
		Assert.Same(again, FigStore.instance);
	}

	[Fact]
	public void F5_SpritesAnimateFlipAndLabelsLayOutText()
	{
		FigSprite sprite = null;
		FigSpriteLabel label = null;
		string finished = null;
		Engine.Build(delegate
		{
			new GameObject("Game").AddComponent<FigGame>();
			// Two animation specs are passed, and the second names the Explode animation that the
			// test plays to its end.
			sprite = Kit.Sprite("Sprite", null, 0, 0, "Idle", "Explode:3!");
			label = Kit.Label("Label", null, "HELLO");
		});
		// One frame passes before the finished delegate is registered and animations are switched.
		Frames(1);
		sprite.RegisterAnimFinishedDelegate((set, anim) => finished = anim);
		Assert.True(sprite.SetAnimWithName("Explode", true) == false);
		Frames(20);
		// After 20 frames the delegate has been told "Explode", and the sprite rests on frame 3.
		Assert.Equal("Explode", finished);
		Assert.Equal(3, sprite.cFrame);
		Assert.False(sprite.SetAnimWithName("Missing"));

		// The vertices are cloned, so the flip is compared against a snapshot rather than the live
		// array.
		Vector3[] before = (Vector3[])sprite.meshVertices.Clone();
		sprite.flippedX = true;
		Assert.Equal(before.Length, sprite.meshVertices.Length);
		// HELLO is five glyphs at 8 units each, giving 40. After the text becomes the lines HI and
		// THERE, the widest line THERE is also 40, so totalWidth follows the widest line.
		Assert.Equal(40f, label.totalWidth);
		label.text = "HI\nTHERE";
		Assert.Equal(40f, label.totalWidth);

		// A one-frame ping-pong animation, played, bounces on its only frame.
		sprite.cAnimSet.animationList.list[0].loopType = FigSpriteLoopType.PingPong;
		sprite.SetAnimWithName("Idle", true);
		sprite.Unpause();
		Frames(10);
		// After 10 frames of the one-frame ping-pong animation, cFrame is expected to be 1.
		Assert.Equal(1, sprite.cFrame);
		// A glyph the font lacks is left out of a centred label, as it is of its width.
		label.justification = FigSpriteLabelJustification.Center;
		label.text = "H\u00c9";
		// Only H is counted, so the width is 8, the same per-glyph width as HELLO's 40 over five
		// letters.
		Assert.Equal(8f, label.totalWidth);
		// With no mesh on the filter nothing is uploaded, and nothing fails.
		label.GetComponent<MeshFilter>().sharedMesh = null;
		label.text = "NO MESH";
		// A style with no font uses the label's own.
		label.cStyle = ScriptableObject.CreateInstance<FigSpriteLabelStyleAsset>();
		label.Build();
		Assert.Same(Kit.Font().material, label.GetComponent<MeshRenderer>().sharedMaterial);
	}

	[Fact]
	public void F5_QuadsClipperAndMotionBlur()
	{
		FigSpriteQuad quad = null;
		FigSpriteClipper clipper = null;
		FigSprite blurred = null;
		Engine.Build(delegate
		{
			FigGame game = new GameObject("Game").AddComponent<FigGame>();
			quad = new GameObject("Quad").AddComponent<FigSpriteQuad>();
			GameObject cam = new GameObject("Cam");
			cam.transform.position = new Vector3(0, 0, -10);
			clipper = new GameObject("Clip").AddComponent<FigSpriteClipper>();
			// The clipper's collider is 100 by 50. The clip rectangle checked below spans those
			// same sizes.
			clipper.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 50, 1);
			clipper.myCam = cam.AddComponent<Camera>();
			clipper.buttonsGroup = new GameObject("Buttons").transform;
			// A sprite under a button in buttonsGroup is the one whose material the clipper is
			// expected to change.
			Kit.Sprite("Part", Kit.Obj("Button", clipper.buttonsGroup).transform);
			blurred = Kit.Sprite("Blurred", null);
			blurred.gameObject.AddComponent<FigSpriteMotionBlur>();
		});
		quad.color = new Color(1, 0, 0, 1);
		quad.Build();
		// A built quad is one rectangle of 4 vertices.
		Assert.Equal(4, quad.GetComponent<MeshFilter>().sharedMesh.vertexCount);
		Frames(1);
		Material clipped = GameObject.Find("Part").GetComponent<MeshRenderer>().sharedMaterial;
		// x runs from 430 to 530, a width of 100, and y from 295 to 345, a height of 50, matching
		// the collider. The material is expected to switch to the Fig/HUDClip shader.
		Assert.Equal(new Vector4(430, 295, 530, 345), clipped.GetVector("_ClipRect"));
		Assert.Equal("Fig/HUDClip", clipped.shader.name);

		// With slow motion at 0.5 and the sprite moved 50 units, three frames later it is expected
		// to have 3 active child copies.
		FigGame.instance.slowMoMult = 0.5f;
		blurred.transform.position = new Vector3(50, 0, 0);
		Frames(3);
		Assert.Equal(3, blurred.transform.childCount);
		foreach (Transform copy in blurred.transform) Assert.True(copy.gameObject.activeSelf);
	}

	[Fact]
	public void F6_TweensRunTheirActionsInOrder()
	{
		FigTween tween = null;
		Engine.Build(delegate
		{
			GameObject go = new GameObject("Tweened");
			tween = go.AddComponent<FigTween>();
			FigTweenEvent move = new FigTweenEvent { name = "Move" };
			move.actions.Add(new FigTweenAction { actionType = FigTweenActionType.PositionTo, positionTo = new Vector3(10, 0, 0), time = 0.5f });
			// waitForPrevious holds this action until the first PositionTo ends, so y stays 0
			// while x is still moving.
			move.actions.Add(new FigTweenAction { actionType = FigTweenActionType.PositionTo, positionTo = new Vector3(10, 20, 0), time = 0.5f, waitForPrevious = true });
			tween.events.Add(move);
		});
		Frames(1);
		tween.PlayEvent("Move");
		Frames(8);
		// After 8 frames x is partway between 1 and 9.9. After 40 more frames both actions have
		// finished at (10, 20, 0).
		Assert.InRange(tween.transform.localPosition.x, 1f, 9.9f);
		Assert.Equal(0f, tween.transform.localPosition.y);
		Frames(40);
		Assert.Equal(new Vector3(10, 20, 0), tween.transform.localPosition);
		tween.PlayEvent("Nothing");
		// An unknown event name is expected to log a message rather than throw.
		Assert.True(Logged("Unable to find FigTweenEvent with name: Nothing"));
	}

	[Fact]
	public void F7_TouchGoesToTheFirstLayerHitAndHotkeysAndFire1Press()
	{
		StartGame();
		FigButton front = null;
		Engine.Build(delegate
		{
			// A Popup-layer button at (0, 100), 120 by 40, with its own FigMenu as responder, sits
			// over the main menu.
			front = Kit.Button("Front", GameObject.Find("Menus").transform, 0, 100, "Front", 120, 40, FigInputLayer.Popup);
			front.targetResponder = front.gameObject.AddComponent<FigMenu>();
		});
		Do("frames 1", "tap Menu_Mode");
		// The tap on Menu_Mode is expected to be taken by Front, so the menu stays Main. "Front, "
		// is stripped so only the menu list is compared.
		Assert.Contains("menus: Main", Screen().Replace("Front, ", ""));
		front.gameObject.SetActive(false);
		FigButton play = Program.FindButton("Menu_Mode");
		// With Front hidden, the Jump hotkey on Menu_Mode is expected to open the Mode menu.
		play.unityHotKey = "Jump";
		Do("key Jump", "keyup Jump", "frames 1");
		Assert.Contains("menus: Mode", Screen());
		// A Fire1 press from the Mode menu is expected to load the main game scene.
		Do("key Fire1", "keyup Fire1", "frames 1");
		Assert.Equal("DORDANOR_Main", Application.loadedLevelName);
	}

	[Fact]
	public void F7_MogaAndICadeButtonsMapOntoTheNamedButtons()
	{
		StartGame();
		// These input states are static, so the finally block resets them whatever the assertions
		// do.
		try
		{
			Assert.False(FigInputManager.GetButton("Fire1"));
			// The pad state set here is expected to read as Fire1 on the next frame and to mark
			// the platform as using a controller.
			MogaInput.controllerState = 1;
			MogaInput.padButtons.Add(96);
			Do("frames 1");
			Assert.True(FigInputManager.GetButton("Fire1"));
			Assert.True(FigPlatformManager.instance.isController);
			MogaInput.padButtons.Clear();
			MogaInput.controllerState = 0;
			// With the pad cleared, the iCade D button is expected to read as Fire2 and to set
			// iCadeActive.
			iCadeBinding.state.ButtonD = true;
			Do("frames 1");
			Assert.True(FigInputManager.GetButton("Fire2"));
			Assert.True(FigInputManager.iCadeActive);
			iCadeBinding.state.ButtonD = false;
			iCadeBinding.state.JoystickDown = true;
			Do("frames 1");
			// Joystick down reads as Vertical -1 and moves the highlight to Menu_Options.
			Assert.Equal(-1f, FigInputManager.GetAxis("Vertical"));
			Assert.Contains("button Menu_Options [highlighted]", Screen());
		}
		finally
		{
			iCadeBinding.state = new iCadeState();
			MogaInput.controllerState = 0;
			MogaInput.padButtons.Clear();
			FigInputManager.iCadeActive = false;
		}
	}

	[Fact]
	public void F7_KeyLoggerRecordsAndPlaysBack()
	{
		string cwd = Directory.GetCurrentDirectory();
		// The logger reads and writes RecordedInput in the current directory, so the directory is
		// switched to dataDir and restored in the finally block.
		Directory.SetCurrentDirectory(dataDir);
		try
		{
			FigKeyLogger logger = null;
			Engine.Build(delegate
			{
				logger = new GameObject("KeyLogger").AddComponent<FigKeyLogger>();
				logger.logMode = FigLogMode.RECORD;
				logger.WatchedKeys = new[] { new FigLoggableKey { UnityHotkey = "Fire1" } };
			});
			Frames(1);
			Input.SetKey("Fire1", true);
			Input.SetAxis("Horizontal", -0.3f);
			Frames(2);
			Input.SetKey("Fire1", false);
			Input.SetAxis("Horizontal", 0);
			Frames(1);
			Input.SetKey("StopLogging", true);
			Frames(1);
			Input.SetKey("StopLogging", false);
			// Four recorded frames of three lines each are expected. The Fire1 line changes as the
			// key goes down, is held and is released, and the other lines differ in the two frames
			// where Horizontal was -0.3.
			Assert.Equal(new[] { "KOFire1", "0", "0", "KDFire1", "-", "0", "KHFire1", "-", "0", "KOFire1", "0", "0" },
				File.ReadAllLines("RecordedInput"));

			logger.logMode = FigLogMode.PLAYBACK;
			// Sending Start again after switching to PLAYBACK begins replaying the file.
			logger.SendMessage("Start");
			Frames(2);
			Assert.True(FigKeyLogger.GetButtonDown("Fire1"));
			// The recorded -0.3 is expected to play back as Horizontal -1.
			Assert.Equal(-1f, FigKeyLogger.GetAxis("Horizontal"));
			Frames(1);
			Assert.True(FigKeyLogger.GetButton("Fire1"));
			Assert.False(FigKeyLogger.GetButtonDown("Fire1"));

			// A recording that ends with the game, without StopLogging, keeps its frames.
			Engine.Build(delegate
			{
				logger = new GameObject("Recorder").AddComponent<FigKeyLogger>();
				logger.logMode = FigLogMode.RECORD;
				logger.WatchedKeys = new[] { new FigLoggableKey { UnityHotkey = "Fire1" } };
			});
			Frames(1);
			Object.Destroy(logger.gameObject);
			Frames(1);
			// Two frames are recorded: the build frame and the frame before destruction.
			Assert.Equal(new[] { "KOFire1", "0", "0", "KOFire1", "0", "0" }, File.ReadAllLines("RecordedInput"));
		}
		finally
		{
			Directory.SetCurrentDirectory(cwd);
		}
	}

	[Fact]
	public void F7_TheCKeyWritesNumberedScreenshotsInTheSaveFolder()
	{
		// A pre-existing screenshot1.png makes the next free number 2, and that file is left
		// untouched.
		File.WriteAllText(Path.Combine(dataDir, "screenshot1.png"), "taken");
		Engine.Build(delegate { new GameObject("Shots").AddComponent<FigScreenShot>(); });
		Input.SetKey("c", true);
		Frames(1);
		byte[] png = File.ReadAllBytes(Path.Combine(dataDir, "screenshot2.png"));
		// A PNG starts with byte 0x89, and bytes 16 to 19 hold the image width big-endian in the
		// IHDR chunk.
		Assert.Equal(0x89, png[0]);
		Assert.Equal(UnityEngine.Screen.width, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
		// The screenshot is written only under the save folder, not the working directory.
		Assert.False(File.Exists("screenshot2.png"));
	}

	[Fact]
	public void F11_TheFaderFadesAndTheCameraEffectRunsEachFrame()
	{
		FigScreenFader fader = null;
		Engine.Build(delegate
		{
			new GameObject("Game").AddComponent<FigGame>();
			FigSprite black = Kit.Sprite("Fader", null);
			fader = black.gameObject.AddComponent<FigScreenFader>();
			// Both fade speeds are 3, so about five frames take alpha to the middle, ten more
			// finish the fade out and deactivate, and fifteen bring it back to 1.
			fader.fadeInSpeed = fader.fadeOutSpeed = 3f;
			GameObject cam = new GameObject("Camera");
			cam.AddComponent<Camera>();
			ApplyShaderToCamera effect = cam.AddComponent<ApplyShaderToCamera>();
			effect.effectMat = new Material(Shader.Find("Effect"));
		});
		Frames(1);
		fader.InstantOn();
		fader.FadeOut();
		Frames(5);
		Assert.InRange(fader.GetComponent<FigSprite>().color.a, 0.4f, 0.6f);
		Frames(10);
		Assert.False(fader.gameObject.activeSelf);
		fader.FadeIn();
		Frames(15);
		Assert.Equal(1f, fader.GetComponent<FigSprite>().color.a);
		int blits = Graphics.blitCount;
		Frames(3);
		// Three frames add 6 blits, two per frame for the camera effect.
		Assert.Equal(blits + 6, Graphics.blitCount);
	}

	[Fact]
	public void StateMachineRunsActionsAndTakesTheFirstTrueTransition()
	{
		DORDANOR_ActorBaseFSM actor = null;
		FigStateMachine machine = null;
		Engine.Build(delegate
		{
			new GameObject("Game").AddComponent<FigGame>();
			GameObject go = new GameObject("Actor");
			actor = go.AddComponent<DORDANOR_ActorBaseFSM>();
			actor.HP = 2;
			machine = go.AddComponent<FigStateMachine>();
			FigStateMachineState idle = new FigStateMachineState { name = "Idle" };
			idle.enterActions.Add(new FigStateMachineCall { name = "Debug Log", vars = { new FigVar("entered idle") { name = "DebugString" } } });
			// Transitions are checked in list order, so a spit hit is taken before the Timer.
			idle.transitions.Add(new FigStateMachineTransition { name = "Collide Spit 1", toState = "Hit" });
			idle.transitions.Add(new FigStateMachineTransition { name = "Timer", toState = "Bored", vars = { new FigVar(1f) { name = "Delay" } } });
			FigStateMachineState hit = new FigStateMachineState { name = "Hit" };
			// Hit takes 1 HP and sets the substate back to Idle, so one hit leaves HP 2 down to 1
			// with Idle current again.
			hit.enterActions.Add(new FigStateMachineCall { name = "Sub HP", vars = { new FigVar(1) { name = "HPAmount" } } });
			hit.enterActions.Add(new FigStateMachineCall { name = "Set SubState", vars = { new FigVar("Idle") { name = "SubStateName" } } });
			FigStateMachineState bored = new FigStateMachineState { name = "Bored" };
			machine.states.AddRange(new[] { idle, hit, bored });
		});
		Frames(1);
		Assert.Equal("Idle", machine.currentState.name);
		Assert.True(Logged("entered idle"));
		actor.gameObject.tag = "X";
		// Awake is sent again after the tag change so the actor runs its set-up with the new tag.
		actor.SendMessage("Awake");
		// A collider tagged WojiraSpit1 overlapping the actor's trigger is what the Collide Spit 1
		// transition reacts to.
		GameObject spit = new GameObject("Spit") { tag = "WojiraSpit1" };
		spit.AddComponent<BoxCollider>();
		actor.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		actor.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		Frames(1);
		Assert.Equal(1, actor.HP);
		Assert.Equal("Idle", machine.currentState.name);
		Object.Destroy(spit);
		// The Timer's Delay of 1 runs out between 30 and 31 frames after the hit, moving Idle to
		// Bored.
		Frames(29);
		Assert.Equal("Idle", machine.currentState.name);
		Frames(2);
		Assert.Equal("Bored", machine.currentState.name);
	}
}
