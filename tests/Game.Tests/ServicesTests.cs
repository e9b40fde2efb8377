/*
 * Checks scores, achievements, billing, social calls and ads through the game's managers. Results
 * are read from the open-menus line of the screen, the debug log, the plugin classes and the data
 * manager. Dispose puts the billing service back to Google so a theory case does not carry into
 * the next test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>F2 leaderboards and achievements, F3 billing, F9 social and ads, through the kept managers.</summary>
public class ServicesTests : TestBase
{
	public override void Dispose()
	{
		Managers.billing = FigBillingService.Google;
		base.Dispose();
	}

	/// <summary>
	/// The second line of the screen text lists the open menus, so notifications and purchase
	/// screens are looked for there.
	/// </summary>
	static string MenusLine() { return Screen().Split('\n')[1]; }

	[Fact]
	public void F2_BestScoresAndAchievementsAreKeptNoticedOnceSavedAndSynced()
	{
		StartGame();
		FigSync sync = FigSync.instance;
		sync.SetLeaderboardScoreWithName("DORDANOR_MAIN_Adv", 300);
		// A first best score shows a notification, and 91 frames later it is gone.
		Assert.Contains("Notification", MenusLine());
		Assert.Contains("Title: New High Score!", Screen());
		Do("frames 91");
		Assert.DoesNotContain("Notification", MenusLine());
		// A raise to 400 and a lower 50 leave 400 as the best, and neither shows a notification.
		sync.SetLeaderboardScoreWithName("DORDANOR_MAIN_Adv", 400);
		sync.SetLeaderboardScoreWithName("DORDANOR_MAIN_Adv", 50);
		Assert.Equal(400, sync.GetLeadboardScoreWithName("DORDANOR_MAIN_Adv"));
		Assert.DoesNotContain("Notification", MenusLine());

		// Percents add up and end at 100: one call of 60 unlocks nothing, and a second makes 100
		// rather than 120, shows the unlock and reaches PlayGameServices under a gp_ name.
		sync.SetAchievementPercentWithName("DORDANOR_MAIN_ComboX5", 60);
		Assert.DoesNotContain("Notification", MenusLine());
		sync.SetAchievementPercentWithName("DORDANOR_MAIN_ComboX5", 60);
		Assert.Equal(100f, sync.GetAchievementItemWithName("DORDANOR_MAIN_ComboX5").percent);
		Assert.Contains("Title: Achievement Unlocked!", Screen());
		Assert.Contains("gp_DORDANOR_MAIN_ComboX5", PlayGameServices.achievements);

		// One frame after login, Sync pushes the best score to the gp_DORDANOR_MAIN_Adv board.
		sync.LoginToGameServices();
		Do("frames 1");
		sync.Sync();
		Assert.Equal(400, PlayGameServices.scores["gp_DORDANOR_MAIN_Adv"]);
		sync.Save();

		// A new start reads the score and percent back from what Save wrote.
		StartGame();
		Assert.Equal(400, FigSync.instance.GetLeadboardScoreWithName("DORDANOR_MAIN_Adv"));
		Assert.Equal(100f, FigSync.instance.GetAchievementItemWithName("DORDANOR_MAIN_ComboX5").percent);
	}

	[Theory]
	[InlineData(FigBillingService.Google)]
	[InlineData(FigBillingService.Amazon)]
	public void F3_PurchasesAnswerUnpaidTheFailScreenShowsAndInputComesBack(FigBillingService inBilling)
	{
		// The same unpaid path is checked for each billing service.
		Managers.billing = inBilling;
		StartGame();
		Do("frames 1");
		FigSync.instance.PurchaseDLCWithName("dordanor_unlockfullgame");
		Assert.Contains("Purchasing", MenusLine());
		Assert.True(FigInputManager.instance.pauseInput);
		Do("frames 1");
		Assert.Contains("PurchasingFail", MenusLine());
		// The comma check tells the plain Purchasing entry apart from PurchasingFail, which also
		// contains the word.
		Assert.DoesNotContain("Purchasing,", MenusLine());
		// After 91 frames the fail screen is gone, input is unpaused, and the game is still in
		// demo mode.
		Do("frames 91");
		Assert.DoesNotContain("PurchasingFail", MenusLine());
		Assert.False(FigInputManager.instance.pauseInput);
		Assert.True(DORDANOR_DataManager.instance.isDemoMode);
		Assert.False(FigSync.instance.IsItemUnlockedWithID("dordanor_unlockfullgame"));
	}

	[Fact]
	public void F3_RestoreRestoresNothingAndOnlyATestsOwnCallUnlocks()
	{
		StartGame();
		Do("frames 1");
		// Restore shows its screen for one frame and unlocks nothing.
		FigSync.instance.RestorePurchases();
		Assert.Contains("Restore", MenusLine());
		Do("frames 1");
		Assert.DoesNotContain("Restore", MenusLine());
		Assert.False(FigInputManager.instance.pauseInput);
		Assert.True(DORDANOR_DataManager.instance.isDemoMode);

		FigSync.instance.PurchaseDLCWithName("dordanor_unlockfullgame");
		// Raising the purchase-succeeded event directly is what unlocks the full game; two frames
		// later the menu reloads without LITE.
		IABAndroidManager.purchaseSucceededEvent("dordanor_unlockfullgame", string.Empty);
		Do("frames 2");
		Assert.False(DORDANOR_DataManager.instance.isDemoMode);
		Assert.Equal("DORDANOR_Menu", Application.loadedLevelName);
		Assert.DoesNotContain("LITE", Screen());
	}

	[Fact]
	public void F9_SocialCallsReachTheirPluginsAndAdsCacheAndShow()
	{
		StartGame();
		Assert.True(Logged("ChartBoost: init"));
		Assert.True(Logged("ChartBoost: cache interstitial"));
		FigSocialManager social = FigSocialManager.instance;
		// Disabled and enabled again, the manager is still found.
		social.enabled = false;
		social.enabled = true;
		Assert.Same(social, FigSocialManager.instance);
		// Each social call should leave one log line, checked in the loop below.
		social.InitFacebook("app");
		social.LogInWithPermissions(new[] { "publish" });
		social.PostToFacebook(new Dictionary<string, string> { { "message", "hi" } });
		social.LogOutFacebook();
		social.LogInToTwitter();
		social.PostToTwitter("worm!");
		foreach (string call in new[] { "Facebook: init", "Facebook: login", "Facebook: dialog feed", "Facebook: logout", "Twitter: login", "Twitter: post worm!" })
			Assert.True(Logged(call), call);
		ChartBoostHandler.ShowInterstitial();
		Assert.True(Logged("ChartBoost: show interstitial"));

		// The history is cleared so only a show after the handler is disabled is looked for.
		Debug.history.Clear();
		Object handler = Object.FindObjectOfType(typeof(ChartBoostHandler));
		((ChartBoostHandler)handler).disabled = true;
		((ChartBoostHandler)handler).SendMessage("Awake");
		ChartBoostHandler.ShowInterstitial();
		Assert.False(Logged("ChartBoost: show interstitial"));
	}
}
