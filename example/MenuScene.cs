// The start's build of the scene "DORDANOR_Menu": the objects and references its scripts read.
using UnityEngine;

public static class MenuScene
{
	/// <summary>
	/// The same string is the key in Engine.scenes and the name given to Application.LoadLevel.
	/// </summary>
	public const string name = "DORDANOR_Menu";

	/// <summary>Cameras, the platform and the menus' root, shared by both scenes.</summary>
	public static Transform Common(out Transform inMenus)
	{
		// This must run first: FindObjectOfType at 250 needs the FigInputManager that BuildOnce
		// adds.
		Managers.BuildOnce();
		GameObject hudCam = Kit.Obj("HUDCamera", null);
		// The camera stands 100 units behind hudOrigin on the negative z side, facing the HUD
		// plane.
		hudCam.transform.position = Kit.hudOrigin + new Vector3(0, 0, -100);
		Camera cam = hudCam.AddComponent<Camera>();
		// orthographicSize is half the view's height in world units. For a screen 640 high it is
		// 320, so HUD y runs from -320 to 320 around hudOrigin, one unit per pixel when rendered
		// orthographically.
		cam.orthographicSize = Screen.height / 2f;
		hudCam.AddComponent<FigHUDCamera>();
		FigInputManager input = Object.FindObjectOfType(typeof(FigInputManager)) as FigInputManager;
		// Each scene build gives the kept input manager this scene's new HUD camera.
		input.HUDCamera = cam;

		GameObject hud = Kit.Obj("HUD", null);
		hud.transform.position = Kit.hudOrigin;
		Kit.Add<FigPlatformManager>("PlatformManager", hud.transform);
		// The Menus root goes back through the out parameter, and the method returns the HUD root.
		inMenus = Kit.Obj("Menus", hud.transform).transform;
		Managers.WireSyncMenus(inMenus);
		return hud.transform;
	}

	/// <summary>
	/// Yes and No sit side by side in one row; the loading screen comes from the caller.
	/// </summary>
	public static DORDANOR_MenuConfirm Confirm(Transform inMenus, GameObject inLoading)
	{
		DORDANOR_MenuConfirm confirm = Kit.Menu<DORDANOR_MenuConfirm>("Confirm", inMenus);
		confirm.confirmText = Kit.Label("Question", confirm.transform, "", 0, 60);
		confirm.loadingScreen = inLoading;
		FigButton yes = Kit.Button("Option_Yes", confirm.transform, -80, -40, "Yes");
		FigButton no = Kit.Button("Option_No", confirm.transform, 80, -40, "No");
		confirm.highlightButtons = new[] { Kit.Row(yes, no) };
		return confirm;
	}

	/// <summary>
	/// BlackBG starts active and MogaBG inactive.
	/// </summary>
	public static DORDANOR_Loading Loading(Transform inMenus)
	{
		DORDANOR_Loading loading = Kit.Menu<DORDANOR_Loading>("Loading", inMenus);
		loading.blackBG = Kit.Obj("BlackBG", loading.transform);
		loading.mogaBG = Kit.Obj("MogaBG", loading.transform, 0, 0, false);
		loading.loadingLabel = Kit.Label("LoadingLabel", loading.transform, "Loading...").transform;
		return loading;
	}

	/// <summary>
	/// Builds two linked menus: the sales page, with four text labels stacked from y 100 down to
	/// -20, and the finish page it references through salesPageFinish.
	/// </summary>
	public static DORDANOR_MenuSalesPage SalesPages(Transform inMenus, GameObject inLoading)
	{
		DORDANOR_MenuSalesPage sales = Kit.Menu<DORDANOR_MenuSalesPage>("SalesPage", inMenus);
		Transform s = sales.transform;
		sales.titleText = Kit.Label("Title", s, "", 0, 250);
		sales.page0Text = Kit.Label("Page0", s, "", 0, 100);
		sales.page1Text = Kit.Label("Page1", s, "", 0, 60);
		sales.page2Text = Kit.Label("Page2", s, "", 0, 20);
		sales.page2bText = Kit.Label("Page2b", s, "", 0, -20);
		sales.xmas2BG0 = Kit.Obj("Xmas2BG0", s); sales.xmas2BG1 = Kit.Obj("Xmas2BG1", s); sales.xmas2BG2 = Kit.Obj("Xmas2BG2", s);
		sales.mainBG0 = Kit.Obj("MainBG0", s, 0, 0, false); sales.mainBG1 = Kit.Obj("MainBG1", s, 0, 0, false); sales.mainBG2 = Kit.Obj("MainBG2", s, 0, 0, false);
		// The button's gameID is the first of its three carousel IDs, and its 900 by 500 collider
		// covers most of the page.
		sales.sliderButton = Kit.Button("Option_Screen00", s, 0, 0, "Next >", 900, 500);
		sales.sliderButton.carouselIDs = new[] { "Option_Screen00", "Option_Screen01", "Option_Screen02" };
		sales.buttonPressDelay = 1f;
		sales.highlightButtons = new[] { Kit.Row(sales.sliderButton) };

		DORDANOR_MenuSalesPageFinish finish = Kit.Menu<DORDANOR_MenuSalesPageFinish>("SalesPageFinish", inMenus);
		finish.titleText = Kit.Label("Title", finish.transform, "Get the full game!", 0, 200);
		finish.loadingScreen = inLoading;
		FigButton buy = Kit.Button("Option_Buy", finish.transform, -150, 0, "Buy");
		FigButton info = Kit.Button("Option_MoreInfo", finish.transform, 0, 0, "More Info");
		FigButton exit = Kit.Button("Option_Exit", finish.transform, 150, 0, "Exit");
		finish.highlightButtons = new[] { Kit.Row(buy, info, exit) };
		sales.salesPageFinish = finish;
		return sales;
	}

	public static void Build()
	{
		Transform menus;
		// The HUD transform that Common returns is not needed here; only the Menus root is used.
		Common(out menus);
		// The "MainCamera" tag is what Unity's Camera.main looks up.
		Kit.Add<Camera>("MainCamera", null).tag = "MainCamera";
		GameObject debris = Kit.Obj("QuadDebrisManager", null);
		debris.AddComponent<FigQuadDebrisManager>().debrisTypes = new FigQuadDebrisType[0];

		// Loading is built first because Confirm and SalesPages both take its GameObject.
		DORDANOR_Loading loading = Loading(menus);
		DORDANOR_MenuConfirm confirm = Confirm(menus, loading.gameObject);
		DORDANOR_MenuSalesPage sales = SalesPages(menus, loading.gameObject);

		// Main menu
		DORDANOR_MenuMain main = Kit.Menu<DORDANOR_MenuMain>("Main", menus);
		Transform m = main.transform;
		main.confirmScreen = confirm;
		main.salesPage = sales;
		main.logoSpriteMain = Kit.Sprite("Logo", m, 0, 220);
		main.logoSpriteXmas2 = Kit.Sprite("LogoXmas2", m, 0, 220);
		main.bgSprite = Kit.Sprite("BG", m);
		main.demoText = Kit.Label("DemoText", m, "", 200, 180);
		FigButton play = Kit.Button("Menu_Mode", m, 0, 100, "Play");
		FigButton options = Kit.Button("Menu_Options", m, -150, 0, "Options");
		// The unlock button starts without text; its label and a child sprite are handed to the
		// main menu.
		FigButton unlock = Kit.Button("Option_Unlock", m, 0, 0, "");
		main.unlockButton = unlock.gameObject;
		main.unlockText = unlock.label;
		main.unlockButtonSprite = Kit.Sprite("UnlockSprite", unlock.transform);
		FigButton info = Kit.Button("Menu_Info", m, 150, 0, "Info");
		FigButton board = Kit.Button("Option_Leaderboard", m, -150, -100, "Leaderboard");
		main.leaderboardButton = board.gameObject;
		main.leaderboardSprite = Kit.Sprite("Sprite", board.transform);
		FigButton achieve = Kit.Button("Option_Achievements", m, 150, -100, "Achievements");
		main.achievementButton = achieve.gameObject;
		main.achievementSprite = Kit.Sprite("Sprite", achieve.transform);
		main.gSignIn = Kit.Label("SignInText", m, "Sign in", 0, -40).gameObject;
		FigButton exit = Kit.Button("Option_Exit", m, 0, -200, "Exit");
		// The locked set includes the unlock button and the unlocked set leaves it out; neither is
		// made of rows.
		main.lockSetButton = new[] { options, unlock, info };
		main.unlockSetButton = new[] { options, info };
		// Four highlight rows: Play alone, Options with Info, Leaderboard with Achievements, and
		// Exit. The unlock button is in no row.
		main.highlightButtons = new[] { Kit.Row(play), Kit.Row(options, info), Kit.Row(board, achieve), Kit.Row(exit) };

		// Mode select
		DORDANOR_MenuMode mode = Kit.Menu<DORDANOR_MenuMode>("Mode", menus);
		Transform mo = mode.transform;
		// The adventure button's text starts empty, and its label is handed to the mode menu as
		// advText.
		FigButton adventure = Kit.Button("Option_Adventure", mo, -150, 100, "");
		mode.advText = adventure.label;
		mode.newAdvButton = Kit.Button("Option_NewAdv", mo, -150, 40, "New Adventure");
		mode.advScore = Kit.Label("AdvScore", mo, "", -150, 160);
		FigButton timeAttack = Kit.Button("Option_TimeAttack", mo, 150, 100, "Time Attack");
		mode.timeScore = Kit.Label("TimeScore", mo, "", 150, 160);
		mode.confirmMenu = confirm;
		mode.loadingScreen = loading;
		mode.quadDebrisManager = debris;
		// The Back buttons of the mode, options, credits and more-games menus share the gameID
		// "Menu_CallingMenu", so FindButton returns whichever enabled one it meets first.
		FigButton modeBack = Kit.Button("Menu_CallingMenu", mo, -400, 280, "Back");
		mode.backArrow = modeBack.transform;
		mode.highlightButtons = new[] { Kit.Row(adventure, timeAttack), Kit.Row(mode.newAdvButton), Kit.Row(modeBack) };

		// Options
		DORDANOR_MenuOptions opt = Kit.Menu<DORDANOR_MenuOptions>("Options", menus);
		Transform o = opt.transform;
		FigButton control = Kit.Button("Option_Control", o, 0, 150, "");
		opt.controlText = control.label;
		opt.MusicSlider = Kit.Button("Option_Music", o, 0, 60, "Music", 300, 40);
		// Both sliders are 300 wide, marked as sliders and draggable; their labels go to the
		// options menu as the text fields.
		opt.MusicSlider.isSlider = opt.MusicSlider.touchableIsDraggable = true;
		opt.musicText = opt.MusicSlider.label;
		opt.SFXSlider = Kit.Button("Option_Sfx", o, 0, -20, "SFX", 300, 40);
		opt.SFXSlider.isSlider = opt.SFXSlider.touchableIsDraggable = true;
		opt.sfxText = opt.SFXSlider.label;
		opt.restoreButton = Kit.Button("Option_Restore", o, 0, -100, "Restore Purchases").gameObject;
		FigButton debug = Kit.Button("Option_Debug", o, 0, -180, "Debug");
		opt.debugText = debug.label;
		opt.debugObject = Kit.Label("DebugStats", o, "FPS 30", 350, 280).gameObject;
		// The debug stats label exists from the start but is hidden.
		opt.debugObject.SetActive(false);
		opt.Fader = Kit.Obj("Fader", o);
		FigButton optBack = Kit.Button("Menu_CallingMenu", o, -400, 280, "Back");
		opt.backArrow = optBack.transform;
		opt.unlockSetButton = new[] { Kit.Row(control), Kit.Row(opt.MusicSlider), Kit.Row(opt.SFXSlider), Kit.Row(debug), Kit.Row(optBack) };
		// All three fields hold the same array, so a change to one row shows in every set.
		opt.lockSetButton = opt.highlightButtons = opt.unlockSetButton;

		// Info, credits, more games and the tutorial
		DORDANOR_MenuInfo info2 = Kit.Menu<DORDANOR_MenuInfo>("Info", menus);
		Transform i2 = info2.transform;
		info2.mainMenu = main;
		info2.verNum = "1.0";
		info2.versionText = Kit.Label("Version", i2, "", 350, -280);
		// SocialNav starts inactive, and the four social buttons below are its children.
		info2.socialNav = Kit.Obj("SocialNav", i2, 0, 0, false);
		FigButton credits = Kit.Button("Menu_Credits", i2, -150, 150, "Credits");
		FigButton more = Kit.Button("Menu_MoreGames", i2, 0, 150, "More Games");
		FigButton tutorial = Kit.Button("Menu_Tutorial", i2, 150, 150, "Tutorial");
		FigButton support = Kit.Button("Option_Support", info2.socialNav.transform, -225, 50, "Support");
		FigButton website = Kit.Button("Option_Website", info2.socialNav.transform, -75, 50, "Website");
		FigButton facebook = Kit.Button("Option_Facebook", info2.socialNav.transform, 75, 50, "Facebook");
		FigButton twitter = Kit.Button("Option_Twitter", info2.socialNav.transform, 225, 50, "Twitter");
		FigButton infoBack = Kit.Button("Option_Back", i2, -400, 280, "Back");
		info2.backArrow = infoBack.transform;
		// Three rows: the three menu links, the four social buttons, and Back. setTopButton shares
		// this array.
		info2.mobileSetButton = new[] { Kit.Row(credits, more, tutorial), Kit.Row(support, website, facebook, twitter), Kit.Row(infoBack) };
		info2.setTopButton = info2.mobileSetButton;

		DORDANOR_MenuCredits creditsMenu = Kit.Menu<DORDANOR_MenuCredits>("Credits", menus);
		Kit.Label("Text", creditsMenu.transform, "Credits", 0, 200);
		creditsMenu.additionArt = Kit.Obj("AdditionArt", creditsMenu.transform);
		creditsMenu.backArrow = Kit.Button("Menu_CallingMenu", creditsMenu.transform, -400, 280, "Back").transform;

		DORDANOR_MenuMoreGames moreGames = Kit.Menu<DORDANOR_MenuMoreGames>("MoreGames", menus);
		Transform mg = moreGames.transform;
		moreGames.xmas2Banner = Kit.Button("Option_DORDANOR", mg, 0, 100, "Our other worm game").gameObject;
		moreGames.dordanorBanner = Kit.Obj("DordanorBanner", mg);
		// This button is kept in no field and no row.
		FigButton rr = Kit.Button("Option_RR", mg, 0, 0, "Recess Riot");
		moreGames.backArrow = Kit.Button("Menu_CallingMenu", mg, -400, 280, "Back").transform;

		DORDANOR_MenuTutorial tut = Kit.Menu<DORDANOR_MenuTutorial>("Tutorial", menus);
		Transform tu = tut.transform;
		tut.titleText = Kit.Label("Title", tu, "How to play", 0, 250);
		tut.Fader = Kit.Obj("Fader", tu);
		tut.slides = new FigSprite[8];
		// Slides sit 960 units apart on x: slide 0 at 0, slide 3 at 2880, slide 7 at 6720.
		for (int k = 0; k < 8; ++k) tut.slides[k] = Kit.Sprite("Slide" + k, tu, k * 960, 0);
		tut.carousel = Kit.Button("Option_Screen00", tu, 0, 0, "Next >", 700, 400);
		// Eight carousel IDs, one for each slide.
		tut.carousel.carouselIDs = new[] { "Option_Screen00", "Option_Screen01", "Option_Screen02", "Option_Screen03", "Option_Screen04", "Option_Screen05", "Option_Screen06", "Option_Screen07" };
		// The gameID is exactly "Option_"; this button is also backButton, the parent of
		// backSprite and backArrow.
		FigButton tutBack = Kit.Button("Option_", tu, -400, 280, "Back");
		tut.backButton = tutBack.gameObject;
		tut.backSprite = Kit.Sprite("BackSprite", tutBack.transform);
		tut.backArrow = tutBack.transform;
		tut.highlightButtons = new[] { Kit.Row(tut.carousel), Kit.Row(tutBack) };

		// Google Play
		DORDANOR_GooglePlay gp = Kit.Menu<DORDANOR_GooglePlay>("GooglePlay", menus);
		Transform g = gp.transform;
		gp.mainMenu = main;
		FigButton signIn = Kit.Button("Option_SignIn", g, 0, 150, "Sign in / out");
		// The sign-in and sign-out labels are both children of the one sign-in button, each 30
		// units below its centre.
		gp.gSignIn = Kit.Label("SignIn", signIn.transform, "Sign in", 0, -30).gameObject;
		gp.gSignOut = Kit.Label("SignOut", signIn.transform, "Sign out", 0, -30).gameObject;
		FigButton gpBoard = Kit.Button("Option_Leaderboard", g, -150, 0, "Leaderboards");
		gp.leaderboardButton = gpBoard.gameObject;
		gp.leaderboardSprite = Kit.Sprite("Sprite", gpBoard.transform);
		FigButton gpAch = Kit.Button("Option_Achievements", g, 150, 0, "Achievements");
		gp.achievementButton = gpAch.gameObject;
		gp.achievementSprite = Kit.Sprite("Sprite", gpAch.transform);
		FigButton gpBack = Kit.Button("Option_Back", g, -400, 280, "Back");
		gp.highlightButtons = new[] { Kit.Row(signIn), Kit.Row(gpBoard, gpAch), Kit.Row(gpBack) };

		// MenuStart sits at the scene root, outside Menus, and holds the main menu.
		Kit.Add<DORDANOR_MenuStart>("MenuStart", null).mainMenu = main;

		// One application handler per scene: the kept one of the game gives way to this scene's.
		foreach (Object handler in Object.FindObjectsOfType(typeof(DORDANOR_ApplicationHandler))) Object.Destroy(((Component)handler).gameObject);
		if (Object.FindObjectOfType(typeof(DORDANOR_MenuApplicationHandler)) == null)
			Kit.Add<DORDANOR_MenuApplicationHandler>("MenuApplicationHandler", null);
	}
}
