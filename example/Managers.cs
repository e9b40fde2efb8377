// The start's objects that every scene rests on and that Unity keeps across scene loads: the game,
// input, sound, save files, game services and ads. Built once.
using UnityEngine;

public static class Managers
{
	/// <summary>Game service and billing as on the Android build; the command line picks others.</summary>
	public static FigSyncService service = FigSyncService.GooglePlay;
	public static FigBillingService billing = FigBillingService.Google;

	/// <summary>
	/// Each entry becomes one FigSyncAchievementItem in BuildOnce.
	/// </summary>
	public static readonly string[] achievements = {
		"DORDANOR_MAIN_ComboX5", "DORDANOR_MAIN_ComboX10", "DORDANOR_MAIN_ComboX15", "DORDANOR_MAIN_ComboX20",
		"DORDANOR_MAIN_BeatGame"
	};

	public static void BuildOnce()
	{
		// Common calls this on every scene build, so the root is built only while FigGame.instance
		// is null.
		if (FigGame.instance != null) return;
		GameObject root = Kit.Obj("Managers", null);
		Transform t = root.transform;

		// Input is read first in the game's frame: FigInputManager updates before FigGame.
		Kit.Add<FigInputManager>("FigInputManager", t);
		Kit.Add<FigGame>("FigGame", t);
		Kit.Add<FingerGestures>("FingerGestures", t);
		Kit.Add<FigScreenShot>("FigScreenShot", t);
		FigKeyLogger keyLogger = Kit.Add<FigKeyLogger>("FigKeyLogger", t);
		keyLogger.logMode = FigLogMode.NONE;
		keyLogger.WatchedKeys = new FigLoggableKey[0];

		// The Music and SFX children are created before SoundManager is added, so they already
		// exist when the component is attached.
		GameObject sound = Kit.Obj("SoundManager", t);
		Kit.Obj("Music", sound.transform);
		Kit.Obj("SFX", sound.transform);
		sound.AddComponent<SoundManager>();

		DORDANOR_DataManager data = Kit.Add<DORDANOR_DataManager>("DataManager", t);
		// The two saving managers use different IDs and file names, and only FigSync's file is set
		// to be encrypted.
		data.saveFileID = "DataManager";
		data.saveFileName = "DORDANOR_Data.sav";

		FigSync sync = Kit.Add<FigSync>("FigSync", t);
		sync.saveFileID = "FigSync";
		sync.saveFileName = "DORDANOR_Sync.sav";
		sync.isEncrypted = true;
		sync.currentService = service;
		sync.billingService = billing;
		sync.debugFreeStuff = false;
		sync.debugNoSave = false;
		sync.androidPublicKey = "placeholder-public-key";
		sync.lbItems = new FigSyncLeaderboardItem[] { Board("DORDANOR_MAIN_Adv", "Adventure"), Board("DORDANOR_MAIN_Time", "Time Attack") };
		// For "DORDANOR_MAIN_ComboX5" this gives the description "ComboX5", the googlePlayID
		// "gp_DORDANOR_MAIN_ComboX5" and the swarmID "0".
		sync.achievementItems = System.Array.ConvertAll(achievements, a => new FigSyncAchievementItem { name = a, description = a.Replace("DORDANOR_MAIN_", ""), googlePlayID = "gp_" + a, swarmID = "0" });
		// WireSyncMenus sets the updateMenu of this single DLC item, at index 0.
		sync.dlcItems = new FigSyncDLCItem[] { new FigSyncDLCItem { name = "dordanor_unlockfullgame", appleID = "dordanor_unlockfullgame", description = "Full game", price = 1.99f } };
		sync.googlePlayerInfo = new GPGPlayerInfo();

		DORDANOR_PluginManager plugins = Kit.Add<DORDANOR_PluginManager>("PluginManager", t);
		plugins.analytics = true;
		Kit.Add<ChartBoostHandler>("ChartBoostHandler", t).disabled = false;
		Kit.Add<FigSocialManager>("FigSocialManager", t);
		Kit.Add<DORDANOR_SkinManager>("SkinManager", t);
		FigQualityManager quality = Kit.Add<FigQualityManager>("QualityManager", t);
		quality.currentQuality = FigQualityLevel.High;
		quality.qualityValues = new FigVarList[3];
		for (int i = 0; i < 3; ++i)
		{
			// Slot i of qualityValues holds the list for the quality level whose enum value is i.
			quality.qualityValues[i] = Kit.Add<FigVarList>("Quality" + (FigQualityLevel)i, t);
			// The background spawner divides its count by this: Low 4, Med 2, High 1.
			FigVar max = new FigVar(4 >> i);
			max.name = "BgObjectMax";
			quality.qualityValues[i].AddVar(max);
		}
	}

	/// <summary>
	/// Leaderboard items follow the same pattern as the achievements: "DORDANOR_MAIN_Adv" gets the
	/// googlePlayID "gp_DORDANOR_MAIN_Adv".
	/// </summary>
	static FigSyncLeaderboardItem Board(string inName, string inDescription)
	{
		return new FigSyncLeaderboardItem { name = inName, description = inDescription, googlePlayID = "gp_" + inName, swarmID = "0" };
	}

	/// <summary>Points the kept FigSync at the purchase and notice menus of the scene being built.</summary>
	public static void WireSyncMenus(Transform inMenus)
	{
		// When the static instance is null, it falls back to searching the loaded objects for a
		// FigSync.
		FigSync sync = FigSync.instance ?? Object.FindObjectOfType(typeof(FigSync)) as FigSync;
		// Every menu is created inactive under the current scene's Menus root, so each scene build
		// points the kept FigSync at new menus.
		sync.menuPurchasing = Kit.Menu<DORDANOR_MenuPurchasing>("Purchasing", inMenus);
		Kit.Label("Text", sync.menuPurchasing.transform, "Purchasing...");
		sync.menuFailed = Kit.Menu<DORDANOR_MenuPurchasingFail>("PurchasingFail", inMenus);
		Kit.Label("Text", sync.menuFailed.transform, "Purchase failed");
		DORDANOR_MenuPurchasingComplete complete = Kit.Menu<DORDANOR_MenuPurchasingComplete>("PurchasingComplete", inMenus);
		Kit.Label("Text", complete.transform, "Thank you!");
		complete.loadingScreen = Kit.Obj("LoadingScreen", complete.transform, 0, 0, false);
		sync.menuSuccessful = complete;
		sync.dlcItems[0].updateMenu = complete;
		sync.menuRestore = Kit.Menu<FigMenu>("Restore", inMenus);
		Kit.Label("Text", sync.menuRestore.transform, "Restoring...");
		FigMenuNotification note = Kit.Menu<FigMenuNotification>("Notification", inMenus);
		// Both labels start empty, and Screenshot skips empty labels until text is set.
		note.titleLabel = Kit.Label("Title", note.transform, "");
		note.textLabel = Kit.Label("Text", note.transform, "");
		sync.notificationMenu = note;
	}
}
