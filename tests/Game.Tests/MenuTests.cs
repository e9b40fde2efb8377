/*
 * Drives the menu scene the way a player would, through the TestBase helpers. Each test starts the
 * game and sends text commands such as taps, key presses and frame steps through Do. It then
 * checks the rendered screen text, the debug log, the opened URLs or the data manager. Restart
 * writes a change into the save and starts again on it, so many tests begin on a fresh demo save
 * and then switch to the full game. Managers.service and the demo flag together decide which menu
 * rows appear.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>M1-M9: the menu scene through the start, as a player drives it.</summary>
public class MenuTests : TestBase
{
	public override void Dispose()
	{
		// The base constructor does not reset Managers.service, so it is put back here before the
		// engine reset; otherwise a test that changes it would leak into the next one.
		Managers.service = FigSyncService.GooglePlay;
		base.Dispose();
	}

	[Fact]
	public void M1_StartShowsTheDemoMenuWithMusicAndSavedVolumes()
	{
		// With no Restart the save is fresh, and these checks expect the demo layout: a LITE
		// label, a BUY unlock row and no leaderboard row.
		StartGame();
		string screen = Screen();
		Assert.Contains("menus: Main", screen);
		Assert.Contains("DemoText: LITE", screen);
		Assert.Contains("Option_Unlock/Label: BUY", screen);
		Assert.DoesNotContain("Option_Leaderboard", screen);
		Assert.Equal("BGM - MainMenu - Main", AudioController.currentMusic.audioID);
		Assert.False(FigInputManager.instance.pauseInput);

		// Restart saves musicVol 0.5 and starts again, and the Music category then reads 0.5, so
		// the saved volume is applied on start.
		Restart(d => d.musicVol = 0.5f);
		Assert.Equal(0.5f, AudioController.GetCategoryVolume("Music"));
	}

	[Fact]
	public void M1_AFullSaveShowsBoardsOrGooglePlayInsteadOfBuy()
	{
		// With no sync service, the full game shows leaderboard and achievement rows directly on
		// the main menu.
		Managers.service = FigSyncService.None;
		StartGame();
		// Restart changes DORDANOR_DataManager.instance, so the game is started once before it.
		Restart(d => d.isDemoMode = false);
		string screen = Screen();
		Assert.Contains("button Option_Leaderboard", screen);
		Assert.Contains("button Option_Achievements", screen);
		Assert.DoesNotContain("Option_Unlock", screen);
		Assert.DoesNotContain("LITE", screen);

		Managers.service = FigSyncService.GooglePlay;
		// Engine.Reset clears the running scene but dataDir keeps the full-game save, so this
		// start is still the full game; with GooglePlay its own button replaces the boards.
		Engine.Reset();
		StartGame();
		screen = Screen();
		Assert.Contains("button Menu_GooglePlay", screen);
		Assert.DoesNotContain("Option_Leaderboard", screen);
	}

	[Fact]
	public void M2_UnlockBoardsAndExitWithConfirm()
	{
		Managers.service = FigSyncService.Swarm;
		StartGame();
		Do("tap Option_Unlock");
		Assert.Contains("menus: SalesPage", Screen());

		Restart(d => d.isDemoMode = false);
		// After one tap and two frames, no Swarm leaderboard call has been logged; the two taps on
		// the next line are what produce both log lines.
		Do("tap Option_Leaderboard", "frames 2");
		Assert.False(Logged("Swarm: leaderboards"));
		Do("tap Option_Leaderboard", "tap Option_Achievements");
		Assert.True(Logged("Swarm: leaderboards"));
		Assert.True(Logged("Swarm: achievements"));

		Do("tap Option_Exit");
		Assert.Contains("Question: Are you sure you want to exit?", Screen());
		Do("tap Option_No");
		Assert.Contains("menus: Main", Screen());
		// The save is deleted first, so its presence after Yes shows that the confirmed exit
		// writes the data and sync files.
		File.Delete(Path.Combine(dataDir, "DORDANOR_Data.sav"));
		Do("tap Option_Exit", "tap Option_Yes");
		Assert.True(Application.quitRequested);
		Assert.True(File.Exists(Path.Combine(dataDir, "DORDANOR_Data.sav")));
		Assert.True(File.Exists(Path.Combine(dataDir, "DORDANOR_Sync.sav")));
	}

	[Fact]
	public void M3_MenusOpenAndGoBackByTouchAndByKeys()
	{
		StartGame();
		Do("tap Menu_Options");
		Assert.Contains("menus: Options", Screen());
		Assert.Contains("button Option_Control [highlighted]", Screen());
		// Menu_CallingMenu returns to the menu that opened the current one.
		Do("tap Menu_CallingMenu");
		Assert.Contains("menus: Main", Screen());

		// A key followed by its keyup counts as one press and moves the highlight one row.
		Do("key MenuDown", "keyup MenuDown");
		Assert.Contains("button Menu_Options [highlighted]", Screen());
		// The demo hides the leaderboard row: the highlight passes over it and back.
		Do("frames 5", "key MenuDown", "keyup MenuDown");
		Assert.Contains("button Option_Exit [highlighted]", Screen());
		Do("frames 5", "key MenuUp", "keyup MenuUp");
		Assert.Contains("button Menu_Options [highlighted]", Screen());
		// Two right presses, with five frames before each, move the highlight from Menu_Options
		// across to Menu_Info.
		Do("frames 5", "key MenuRight", "keyup MenuRight", "frames 5", "key MenuRight", "keyup MenuRight");
		Assert.Contains("button Menu_Info [highlighted]", Screen());
		// Fire1 selects the highlighted button; one frame lets the Info menu show.
		Do("key Fire1", "keyup Fire1", "frames 1");
		Assert.Contains("menus: Info", Screen());
	}

	[Fact]
	public void M4_OptionsAreSavedWhenTheScreenHidesAndComeBackAfterARestart()
	{
		StartGame();
		// A single tap switches the control mode to 2-Way; after the restart below it reads
		// TwoWay, and a further tap gives 4-Way.
		Do("tap Menu_Options", "tap Option_Control");
		Assert.Contains("Control: 2-Way", Screen());
		FigButton music = Program.FindButton("Option_Music");
		Bounds b = music.collider.bounds;
		// Touches a quarter of the way across the music slider, at min.x + size.x / 4. For a
		// slider from 0 to 1 this is about 0.25, so the volume is checked in 0.2 to 0.3 and must
		// match the Music category.
		Vector3 quarter = FigHUDCamera.camInstance.WorldToScreenPoint(new Vector3(b.min.x + b.size.x / 4, b.center.y, 0));
		Do("touch " + quarter.x + " " + quarter.y, "untouch");
		Assert.InRange(DORDANOR_DataManager.instance.musicVol, 0.2f, 0.3f);
		Assert.Equal(DORDANOR_DataManager.instance.musicVol, AudioController.GetCategoryVolume("Music"));
		// Moving down and pressing Fire1 must leave the music volume where the touch set it.
		Do("key MenuDown", "keyup MenuDown", "key Fire1", "keyup Fire1");
		Assert.InRange(DORDANOR_DataManager.instance.musicVol, 0.2f, 0.3f);
		Do("tap Option_Debug");
		Assert.Contains("DebugStats: FPS 30", Screen());
		// Option_Debug toggles the stats line: the first tap shows FPS 30, the second removes it.
		Do("tap Option_Debug");
		Assert.DoesNotContain("DebugStats", Screen());
		// Leaving Options is when its values are saved; the next StartGame reads them back.
		Do("tap Menu_CallingMenu");

		StartGame();
		Assert.Equal(DORDANOR_ControlMode.TwoWay, DORDANOR_DataManager.instance.controlMode);
		Assert.InRange(AudioController.GetCategoryVolume("Music"), 0.2f, 0.3f);
		Do("tap Menu_Options", "tap Option_Control");
		Assert.Contains("Control: 4-Way", Screen());
	}

	[Fact]
	public void M5_ModeSelectShowsBestScoresAndStartsEachMode()
	{
		StartGame();
		// The best score is set before the mode screen opens, so the screen shows 1234.
		FigSync.instance.SetLeaderboardScoreWithName("DORDANOR_MAIN_Adv", 1234);
		Do("tap Menu_Mode");
		string screen = Screen();
		Assert.Contains("AdvScore: 1234", screen);
		Assert.Contains("Option_Adventure/Label: Adventure", screen);
		// With no saved progress, the button reads Adventure and no new-adventure row appears.
		Assert.DoesNotContain("Option_NewAdv", screen);
		// Time attack loads the main scene and sets both the game mode and the Standard_TimeAttack
		// progression.
		Do("tap Option_TimeAttack");
		Assert.Equal("DORDANOR_Main", Application.loadedLevelName);
		Assert.Equal(DORDANOR_GameMode.TimeAttack, DORDANOR_DataManager.instance.gameMode);
		Assert.Equal("Standard_TimeAttack", DORDANOR_DataManager.instance.progressionName);
	}

	[Fact]
	public void M5_ContinueKeepsTheLevelAndNewAdventureStartsAgainAtOne()
	{
		StartGame();
		// A saved level of 3 turns the label to Continue and brings up the new-adventure button.
		Restart(d => d.level = 3);
		FigPlatformManager.instance.isTablet = true;
		Do("tap Menu_Mode");
		Assert.Contains("Option_Adventure/Label: Continue", Screen());
		// On a tablet the new-adventure button moves aside once, not again on each showing.
		float x = Program.FindButton("Option_NewAdv").transform.position.x;
		// Closing and reopening the mode screen must leave the button at the same x.
		Do("tap Menu_CallingMenu", "tap Menu_Mode");
		Assert.Equal(x, Program.FindButton("Option_NewAdv").transform.position.x);
		Do("tap Option_NewAdv");
		Assert.Contains("Question: Start a new Adventure?", Screen());
		Do("tap Option_Yes");
		// Confirming resets the level to 1 and, on this demo save, picks the Standard_Demo
		// progression.
		Assert.Equal(1, DORDANOR_DataManager.instance.level);
		Assert.Equal("Standard_Demo", DORDANOR_DataManager.instance.progressionName);
		Assert.Equal("DORDANOR_Main", Application.loadedLevelName);

		StartGame();
		Restart(d => d.level = 3);
		// Continue keeps the saved level 3 rather than resetting it.
		Do("tap Menu_Mode", "tap Option_Adventure");
		Assert.Equal(3, DORDANOR_DataManager.instance.level);
		Assert.Equal("DORDANOR_Main", Application.loadedLevelName);
	}

	[Fact]
	public void M6_InfoLinksCreditsAndMoreGames()
	{
		StartGame();
		Do("tap Menu_Info");
		Assert.Contains("Version: Ver.1.0", Screen());
		Do("tap Option_Support", "tap Option_Website", "tap Option_Facebook", "tap Option_Twitter");
		// Four taps open four URLs in tap order, so index 0 is the support link and starts with
		// mailto.
		Assert.Equal(4, Application.openedURLs.Count);
		Assert.StartsWith("mailto:", Application.openedURLs[0]);
		Do("tap Menu_MoreGames", "tap Option_DORDANOR", "tap Option_RR");
		// The two more-games links follow the four already opened, at indices 4 and 5.
		Assert.Contains("play.google.com", Application.openedURLs[4]);
		Assert.Contains("recessriot", Application.openedURLs[5]);
		Do("tap Menu_CallingMenu", "tap Menu_Credits");
		Assert.Contains("menus: Credits", Screen());
		// Credits returns to Info, and Option_Back on Info goes on to Main.
		Do("tap Menu_CallingMenu", "tap Option_Back");
		Assert.Contains("menus: Main", Screen());
	}

	[Fact]
	public void M7_TutorialSlidesAdvanceAndBackTurnsLiveAtSlideFive()
	{
		StartGame();
		Do("tap Menu_Info", "tap Menu_Tutorial");
		// For slides 0 through 4 the back row shows with an empty name after Option_; only after
		// Option_Screen05 is the Menu_CallingMenu button present.
		for (int i = 0; i < 5; ++i)
		{
			Do("tap Option_Screen0" + i);
			Assert.Contains("button Option_\n", Screen());
		}
		Do("tap Option_Screen05");
		Assert.Contains("button Menu_CallingMenu", Screen());
		Do("tap Menu_CallingMenu");
		Assert.Contains("menus: Info", Screen());
	}

	[Fact]
	public void M8_GooglePlaySignInAndOut()
	{
		StartGame();
		Restart(d => d.isDemoMode = false);
		Do("tap Menu_GooglePlay");
		Assert.Contains("menus: GooglePlay", Screen());
		Assert.Contains("SignIn: Sign in", Screen());
		// Two frames let the sign-in finish; the same button then reads Sign out.
		Do("tap Option_SignIn", "frames 2");
		Assert.Contains("SignOut: Sign out", Screen());
		Do("tap Option_Leaderboard");
		Assert.True(Logged("PlayGameServices: show leaderboards"));
		// Tapping the same button again signs out and the label goes back to Sign in.
		Do("tap Option_SignIn", "frames 2");
		Assert.Contains("SignIn: Sign in", Screen());
		Do("tap Option_Back");
		Assert.Contains("menus: Main", Screen());
	}

	[Fact]
	public void M9_SalesPagesLeadToTheFinishPage()
	{
		StartGame();
		// The thank-you title is checked 31 frames after the tap that opens the sales page.
		Do("tap Option_Unlock", "frames 31");
		Assert.Contains("Title: THANK YOU FOR PLAYING", Screen());
		Do("tap Option_Screen00");
		Assert.Contains("Title: SUPER MEGA WORM!", Screen());
		Do("tap Option_Screen01", "tap Option_Screen02");
		Assert.Contains("menus: SalesPageFinish", Screen());
		Do("tap Option_Buy", "tap Option_MoreInfo");
		// Buy and MoreInfo each open one URL.
		Assert.Equal(2, Application.openedURLs.Count);
		// Exit reloads the menu scene within two frames and shows Main.
		Do("tap Option_Exit", "frames 2");
		Assert.Equal("DORDANOR_Menu", Application.loadedLevelName);
		Assert.Contains("menus: Main", Screen());
	}
}
