/*
 * Bridges the game to platform billing and game services, chosen by billingService and
 * currentService, and keeps DLC ownership, leaderboard scores and achievement progress locally
 * through FigSave. StoreKitInit subscribes handlers for the chosen billing plugin.
 * PurchaseDLCWithName then shows menuPurchasing, pauses input, records currentPurchaseDLCItem and
 * asks the plugin to buy; the plugin's callbacks end in ProductPurchased or InAppFail. Scores and
 * achievement percents change locally and reach Google Play or Swarm through
 * SyncLeadboardScoreWithName, AchievementMet and Sync. Awake publishes the static instance, Start
 * loads saved data and OnDisable removes the handlers.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public enum FigBillingService
{
	Google,
	Amazon,
	Ouya
}
public class FigSync : FigSave
{
	// Static instance
	public static FigSync	instance;
	
	// Event Listeners
	public static event Action				gameServiceLoggedIn;
	
	// Instance getters/setters
	public FigSyncService					currentService;
	/// <summary>
	/// Chooses which plugin StoreKitInit subscribes to, and which handlers OnDisable removes, using
	/// whatever value it holds at that time.
	/// </summary>
	public FigBillingService				billingService;
	
	/// <summary>
	/// Used by the parameterless GameSocialInit and by LoginToGameServices.
	/// </summary>
	public int								swarmID;
	public string							swarmAppKey;
	/// <summary>
	/// Passed to IABAndroid.init by the parameterless StoreKitInit.
	/// </summary>
	public string							androidPublicKey;

	/// <summary>
	/// Defaults to true. While it is set, PurchaseDLCWithName skips billing and completes the item
	/// through a two-second coroutine.
	/// </summary>
	public  bool debugFreeStuff = true;

	public 	bool							debugNoSave;
	
	public 	FigMenuNotification				notificationMenu;
	public  FigMenu							menuPurchasing;
	public  FigMenu							menuFailed;
	public  FigMenu							menuSuccessful;
	public  FigMenu							menuRestore;
	
	/// <summary>
	/// appleID of the purchase sent to the plugin. The Amazon Already Entitled path completes it,
	/// and the success and failure handlers reset it to empty.
	/// </summary>
	public string							currentPurchaseDLCItem;
	
	/// <summary>
	/// Matched by appleID without regard to case, or by name.
	/// </summary>
	public	FigSyncDLCItem[]				dlcItems;
	public	FigSyncLeaderboardItem[]		lbItems;
	public	FigSyncAchievementItem[]		achievementItems;
		
	/// <summary>
	/// Gates PurchaseDLCWithName. billingSupportedEvent, onSdkAvailableEvent and the Ouya branch of
	/// StoreKitInit set it to true; itemDataRequestFailedEvent sets it to false.
	/// </summary>
	bool									androidBillingSupported;
	/// <summary>
	/// Lets SetLeaderboardScoreWithItem show the high-score popup once, until ResetHighScorePopup
	/// clears it.
	/// </summary>
	bool									showedHighScorePopup;
	
	/// <summary>
	/// loadScoresSucceededEvent reconciles only scores whose playerId equals this player's.
	/// </summary>
	public GPGPlayerInfo 					googlePlayerInfo;
	
    public void Awake()
	{
		// Set in Awake so other components can reach the instance from their own Start.
		instance = this;
	}
	public void OnDestroy()
	{
		// After destruction FigSync.instance is null, and FigStoreProduct reads it for FigSync
		// products.
		instance = null;
	}
	
	void Start()
	{
		// Restores saved DLC, leaderboard and achievement state through FigSave's Load when the
		// component starts.
		Load();	
	}
	
	// ----------------------------------------------------------------------- //
	//                                  iAP                                    //
	// ----------------------------------------------------------------------- //
	public void StoreKitInit()
	{
		StoreKitInit(androidPublicKey);
	}
	/// <summary>
	/// Google subscribes nine handlers, then calls init with the key and clears pending purchases.
	/// Amazon subscribes eight handlers and requests item data for the DLC appleIDs. Ouya marks
	/// billing as supported at once. Each call subscribes again, and every branch then reloads
	/// saved data.
	/// </summary>
	public void StoreKitInit(string androidPKey)
	{
		if(billingService == FigBillingService.Google)
		{
			Debug.Log("BILLING SERVICE : GOOGLE!");
			IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
			IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
			IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
			IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
			IABAndroidManager.confirmationFailedEvent += confirmationFailedEvent;
			IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
			IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
			IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
			IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
		
			IABAndroid.init( androidPKey );
			IABAndroid.removePendingPurchases();
		}else
		if(billingService == FigBillingService.Amazon )
		{
			Debug.Log("BILLING SERVICE : AMAZON!");
			AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEvent;
			
			// One slot per DLC item. dlcIndex advances even for a null appleID, so slots line up
			// with dlcItems and such a slot stays null.
			string[] iAPItems = new string[dlcItems.Length];
			int		 dlcIndex = 0;
			foreach(FigSyncDLCItem i in dlcItems)
			{
				if(i.appleID != null)
				{
					iAPItems[dlcIndex] = i.appleID;
				}else{
					Debug.Log("AMAZON iAP ERROR: DLC ITEM does not have an valid ID");
				}
				dlcIndex++;
			}
			AmazonIAP.initiateItemDataRequest( iAPItems );
		}else
		if(billingService == FigBillingService.Ouya )
		{
			Debug.Log("BILLING SERVICE : OUYA!");
      		// Ouya gets no event subscription; its purchases go straight to
      		// OuyaSDK.requestPurchase.
      		androidBillingSupported = true;
		}
		
		if(!Load())
		{
		}
	}
	
	// ----------------------------------------------------------------------- //
	//                                  Social                                 //
	// ----------------------------------------------------------------------- //
	public void GameSocialInit()
	{
		GameSocialInit(swarmID,swarmAppKey);
	}
	public void GameSocialInit(int swmID, string swmAppKey)
	{
		if(currentService == FigSyncService.None)
		{
			return;
		}
		else
		if(currentService == FigSyncService.GooglePlay)
		{
			Debug.Log("GAME SERVICE : GOOGLE PLAY!");
			// authenticationSucceededEvent routes a successful sign-in into playerAuthenticated,
			// and loadScoresSucceededEvent receives the scores that Sync requests.
			PlayGameServices.authenticate();
			GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
			GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		}else
		if(currentService == FigSyncService.Swarm)
		{
			// Status 3 calls playerAuthenticated, 2 calls playerFailedToAuthenticate, 4 calls
			// playerLoggedOut, and 1 is ignored.
			SwarmLoginManager.addLoginListener( (status) => {
				if( status == 3 )
					this.playerAuthenticated();
				else if( status == 1 )
				{}
				else if( status == 2 )
					this.playerFailedToAuthenticate( "Swarm LOGIN CANCELED!" );
				else if( status == 4 )
					this.playerLoggedOut();
			} );
			
			Swarm.enableAlternativeMarketCompatability();
			Swarm.init( swmID, swmAppKey );
			Swarm.disableNotificationPopups();
			
		}
	}
	
	public void AchievementComplete(bool inBool)
	{
	}
	
	public static void ProcessAuthentication( bool success )
	{
		Debug.Log ("Authenticate GameCenter");
	}
	
	public void ShowDashboard()
	{
		// Only Swarm opens a dashboard; the other services do nothing.
		if(currentService == FigSyncService.None)
		{
			return;
		}
		else
		if(currentService == FigSyncService.GooglePlay)
		{
		}else
		if(currentService == FigSyncService.Swarm)
			Swarm.showDashboard();
	}
	
	/// <summary>
	/// Google re-authenticates and Swarm re-inits with the configured ID and key; None does
	/// nothing.
	/// </summary>
	public void LoginToGameServices()
	{
		if(currentService == FigSyncService.None)
		{
		}
		else
		if(currentService == FigSyncService.GooglePlay)
		{
			PlayGameServices.authenticate();
		}
		else
		if(currentService == FigSyncService.Swarm)
			Swarm.init( swarmID, swarmAppKey );
	}
	
	/// <summary>
	/// None, and any service not handled below, report false.
	/// </summary>
	public bool IsGameServicesAuthorized()
	{
		if(currentService == FigSyncService.None)
		{
			 return false;
		}
		else
		if(currentService == FigSyncService.GooglePlay)
		{
			 return PlayGameServices.isSignedIn();
		}
		else
		if(currentService == FigSyncService.Swarm)
		{
			if(Swarm.isLoggedIn())
				return true;
			else
				return false;
		}
		
		Debug.Log("NO GAME SERVICE IS ACTIVE!");
		return false;
	}
	
	void playerAuthenticated()
	{
		if(currentService == FigSyncService.None)
		{
			Debug.Log("GC Player Authenticated");
		}
		else
		if(currentService == FigSyncService.GooglePlay)
		{
			Debug.Log("Google Player Authenticated");
		}
		else
		if(currentService == FigSyncService.Swarm)
		{
			Debug.Log("Swarm Player Authenticated");
		}
			

		// Raised for every authenticated callback, whichever service produced it, and only when
		// something has subscribed.
		if( gameServiceLoggedIn != null )
            gameServiceLoggedIn();
	}
	
	void playerFailedToAuthenticate( string error )
	{
		Debug.Log( "playerFailedToAuthenticate: " + error );
	}
	
	void playerLoggedOut()
	{
		Debug.Log( "playerLoggedOut" );
	}

	public void ShowLeaderboardWithName(string inName)
	{
		// An unknown name is logged by the lookup and nothing is shown.
		FigSyncLeaderboardItem cLBItem = GetLBItemWithName(inName);
		if(cLBItem != null)
		{
			if(currentService == FigSyncService.None)
			{
			}
			else
			if(currentService == FigSyncService.GooglePlay)
			{
				// Opens this leaderboard's all-time view.
				PlayGameServices.showLeaderboard(cLBItem.googlePlayID,GPGLeaderboardTimeScope.AllTime);
			}else
			if(currentService == FigSyncService.Swarm)
			{
				// Swarm IDs are stored as strings. An empty one skips the call, and a non-numeric
				// one makes int.Parse throw a FormatException.
				if(cLBItem.swarmID != string.Empty)
				{
					int swarmLBID = int.Parse(cLBItem.swarmID);
					SwarmLeaderboard.showLeaderboard(swarmLBID);
				}
			}
			
		}
	}
	
	public void ShowNotification()
	{
		if(currentService == FigSyncService.None)
		{
		}
		else
		if(currentService == FigSyncService.GooglePlay)
		{
		}
	}
	
	public void ShowLeaderboard()
	{
		Debug.Log ("FigSync: Show Leaderboard!");
		if(currentService == FigSyncService.None)
		{
			// With no service set, falls back to Unity's built-in Social leaderboard UI.
			UnityEngine.Social.ShowLeaderboardUI();
		}
		else
		if(currentService == FigSyncService.GooglePlay)
		{
			PlayGameServices.showLeaderboards();
		   
		}
		else
		if(currentService == FigSyncService.Swarm)
			Swarm.showLeaderboards();
	}
	
	public void ShowAchievementBoard()
	{
		Debug.Log ("Show Achievement Board");
		if(currentService == FigSyncService.None)
		{
			UnityEngine.Social.ShowAchievementsUI();
		}
		else
		if(currentService == FigSyncService.GooglePlay)
		{
			PlayGameServices.showAchievements();
		}
		else
		if(currentService == FigSyncService.Swarm)
			Swarm.showAchievements();
	}

	public void LoadRecievedChallenges()
	{
		if(currentService == FigSyncService.None)
		{
		}
		else
		if(currentService == FigSyncService.GooglePlay)
		{
		}
	}
	
	
	public void SetDLCItemSpriteWithID(string inID, FigSprite inSprite)
	{
		// Looks up the item by appleID, ignoring case.
		FigSyncDLCItem cItem = GetDLCItemWithAppleID(inID);
		if(cItem != null)
		{
			cItem.sprite = inSprite;
		}
		else
		{
			Debug.Log("FigSync:  Unable to find DLC item with apple ID " + inID );
		}
	}
	
	public bool IsItemUnlockedWithID(string inID)
	{
		// An unknown ID is logged twice and reported as locked.
		FigSyncDLCItem cItem = GetDLCItemWithAppleID(inID);
		if(cItem != null)
		{
			if(cItem.purchased)
				return true;
			else
				return false;
		}else{
			Debug.Log("FigSync:  Unable to find DLC item with apple ID " + inID );
		}
		
		return false;
	}
	
	public FigSyncDLCItem GetDLCItemWithName(string inName)
	{
		// Name lookup used by the non-ID purchase path and by LoadData.
		foreach(FigSyncDLCItem item in dlcItems)
		{
			if(item.name == inName)
				return item;
		}
		
		Debug.Log("FigSync:  Unable to find DLC item with name " + inName );
		return null;
	}
	public FigSyncDLCItem GetDLCItemWithAppleID(string inID)
	{
		// Both sides are lowercased, so Pack_One finds an item whose appleID is pack_one. Every
		// item needs a non-null appleID for the scan to finish.
		inID = inID.ToLower();
		foreach(FigSyncDLCItem item in dlcItems)
		{
			if(item.appleID.ToLower() == inID)
				return item;
		}
		
		Debug.Log("FigSync:  Unable to find DLC item with apple ID " + inID );
		return null;
	}
	
	public void PurchaseDLCWithName(string inName)
	{
		PurchaseDLCWithName(inName,false);
	}
	
	public void PurchaseDLCWithName(string inName, bool withID)
	{				
		// Checks run in this order: billing support, item found, not already owned. Each failed
		// check logs and returns without touching menus.
		if(!androidBillingSupported)
		{
			Debug.Log("Android inAppBilling NOT supported!");
			return;
		}
		
		FigSyncDLCItem cItem = null;
		// withID true treats inName as an appleID; false matches the item's name.
		if(withID)
		{
			cItem = GetDLCItemWithAppleID(inName);
		}else{
			cItem = GetDLCItemWithName(inName);
		}
		if(cItem == null)
		{
			Debug.Log("FigSync:  Failed to start purchase of item " + inName + ", no entry found in StoreManager");
			return;
		}
		
		if(cItem.purchased)
		{
			Debug.Log("FigSync:  Attempted to purchase already owned item: " + inName );
			return;
		}
		
		// Shows the purchasing screen and pauses input as a real purchase does, then
		// TestWaitToPurchase completes the purchase.
		if(debugFreeStuff)
		{
			menuPurchasing.Show();
			FigInputManager.instance.pauseInput = true;
			StartCoroutine(TestWaitToPurchase(cItem) );
			return;
		}
		
		if(androidBillingSupported)
		{
			menuPurchasing.Show();
			FigInputManager.instance.pauseInput = true;
			// Recorded so the Amazon Already Entitled failure can still complete this item.
			currentPurchaseDLCItem = cItem.appleID;
			
			if(billingService == FigBillingService.Amazon)
			{
				AmazonIAP.initiatePurchaseRequest(cItem.appleID);
			}else
			if(billingService == FigBillingService.Google)
			{
				// Google receives the lowercased ID, Amazon receives the ID as stored, and Ouya
				// receives a cast of it.
				IABAndroid.purchaseProduct(cItem.appleID.ToLower() );
			}else
			if(billingService == FigBillingService.Ouya)
			{
				OuyaSDK.requestPurchase((OuyaSDK.Purchasable)cItem.appleID);
			}
		}
	}
	IEnumerator TestWaitToPurchase(FigSyncDLCItem inItem)
	{
		yield return new WaitForSeconds(2);
		// Follows the same path as a plugin success, with an empty receipt, so no purchaseToken is
		// stored.
		ProductPurchased(inItem.appleID,string.Empty,1);
	}
	public void ProductPurchased(string productIdentifier, string receipt, int quantity)
	{
		Debug.Log ("FigSync:  Successfully purchased DLC item " + productIdentifier );
		
		FigSyncDLCItem cItem = null;
		// The lookup ignores case. The item must exist, since purchased is set on the result
		// unchecked.
		cItem = GetDLCItemWithAppleID(productIdentifier);

		cItem.purchased = true;
		if(cItem.updateMenu != null)
		{
			cItem.updateMenu.ProductPurchased(cItem.name, cItem.price);
		}
		// Only a non-empty receipt, such as an Amazon receipt token, replaces purchaseToken.
		// SaveData does not persist it.
		if(receipt != string.Empty)
		{
			cItem.purchaseToken = receipt;
		}
		
		if(!debugNoSave)
			Save();
		
		// Swaps the purchasing screen for the success screen. Input stays paused until
		// StayOnSuccessfulPurchaseScreen releases it two seconds later.
		menuPurchasing.Hide();
		menuSuccessful.Show();
		FigInputManager.instance.pauseInput = true;
		StartCoroutine(StayOnSuccessfulPurchaseScreen());
	}
	
	IEnumerator StayOnSuccessfulPurchaseScreen() 
	{
		// Hides the success screen and releases input; no other menu is shown.
		yield return new WaitForSeconds(2);
		menuSuccessful.Hide();
		FigInputManager.instance.pauseInput = false;
	}
	
	IEnumerator StayOnFailedPurchaseScreen() 
	{
		// The failure screen stays up for three seconds, one second longer than the success
		// screen.
		yield return new WaitForSeconds(3);
		menuFailed.Hide();
		FigInputManager.instance.pauseInput = false;
	}
	
	public void RestorePurchases()
	{
		// transactionsRestoredEvent hides this menu and releases the input pause.
		menuRestore.Show();
		FigInputManager.instance.pauseInput = true;
		
		IABAndroid.restoreTransactions();
	}
	
	public void ResetHighScorePopup()
	{
		// Lets the next higher score show the popup again.
		showedHighScorePopup = false;
	}
	// ----------------------------------------------------------------------- //
	//                                LEADERBOARD                              //
	// ----------------------------------------------------------------------- //
	public FigSyncLeaderboardItem GetLBItemWithName(string inName)
	{
		// Matches the local name, which is also the key used in SaveData and LoadData.
		foreach(FigSyncLeaderboardItem item in lbItems)
		{
			if(item.name == inName)
				return item;
		}
		
		Debug.Log("FigSync:  Unable to find Leaderboard item with name " + inName );
		return null;
	}
	
	public FigSyncLeaderboardItem GetLBItemWithID(string inID)
	{
		// Which ID field is compared depends on currentService: appleID for None, googlePlayID for
		// GooglePlay. Under Swarm nothing matches and null is returned.
		foreach(FigSyncLeaderboardItem item in lbItems)
		{
			if(currentService == FigSyncService.None)
			{
				if(item.appleID == inID)
					return item;
			}else 
			if(currentService == FigSyncService.GooglePlay)
			{
				if(item.googlePlayID == inID)
					return item;
			}	
		}
		
		Debug.Log("FigSync:  Unable to find Leaderboard item with ID " + inID );
		return null;
	}
	
	public void SetLeaderboardScoreWithName(string inName, long inScore)
	{
		FigSyncLeaderboardItem cLBItem = GetLBItemWithName(inName);
		if(cLBItem == null)
		{
			Debug.Log("FigSync:  Failed to set leaderboard score of item " + inName + ", no entry found in StoreManager");
			return;
		}
		
		SetLeaderboardScoreWithItem(cLBItem, inScore);
	}
	
	public void SetLeaderboardScoreWithItem(FigSyncLeaderboardItem cLBItem, long inScore)
	{		
		if(cLBItem == null)
		{
			Debug.Log("FigSync:  Failed to set leaderboard score of item, no entry found in StoreManager");
			return;
		}
		
		// Only a higher score is kept. With 500 stored, 400 is ignored and 600 is taken, showing
		// the popup if none has been shown yet. Nothing is saved or submitted here.
		if(inScore > cLBItem.score)
		{
			cLBItem.score = inScore;
			
			// Only show one high score popup per session...
			if(!showedHighScorePopup)
			{
				notificationMenu.ShowNotification(NotificationType.Highscore,string.Empty + cLBItem.score);
				showedHighScorePopup = true;
			}
		}
	}
	
	public long GetLeadboardScoreWithName(string inName)
	{
		FigSyncLeaderboardItem cLBItem = GetLBItemWithName(inName);
		if(cLBItem == null)
		{
			Debug.Log("FigSync:  Failed to set leaderboard score of item " + inName + ", no entry found in StoreManager");
			// An unknown name gives 0, so it reads like a leaderboard with no score.
			return 0;
		}
		
		return cLBItem.score;
	}
	
	public string GetLeadboardScoreStringWithName(string inName)
	{
		FigSyncLeaderboardItem cLBItem = GetLBItemWithName(inName);
		if(cLBItem == null)
		{
			Debug.Log("FigSync:  Failed to set leaderboard score of item " + inName + ", no entry found in StoreManager");
			// An unknown name gives an empty string.
			return string.Empty;
		}
		
		// Concatenating with an empty string formats the long as text.
		return string.Empty+cLBItem.score;
	}
	
	// ----------------------------------------------------------------------- //
	//                                ACHIEVEMENT                              //
	// ----------------------------------------------------------------------- //
	public FigSyncAchievementItem GetAchievementItemWithName(string inName)
	{
		foreach(FigSyncAchievementItem item in achievementItems)
		{
			if(item.name == inName)
				return item;
		}
		
		Debug.Log("FigSync:  Unable to find achievement item with name " + inName );
		return null;
	}
	public FigSyncAchievementItem GetAchievementItemWithID(string inID)
	{
		// Works like GetLBItemWithID, but under Swarm it compares swarmID.
		foreach(FigSyncAchievementItem item in achievementItems)
		{
			if(currentService == FigSyncService.None)
			{
				if(item.appleID == inID)
					return item;
			}else
			if(currentService == FigSyncService.GooglePlay)
			{
				if(item.googlePlayID == inID)
					return item;
			}else if(currentService == FigSyncService.Swarm)
			{
				if(item.swarmID == inID)
					return item;
			}
		}
		
		Debug.Log("FigSync:  Unable to find achievement item with apple ID " + inID );
		return null;
	}
	public void SetAchievementPercentWithName(string inName, float inPercent, bool inAdd = true)
	{
		// Achievements are looked up by name; an unknown name logs and changes nothing.
		FigSyncAchievementItem cItem = GetAchievementItemWithName(inName);
		if(cItem == null)
		{
			Debug.Log("FigSync:  Failed to set achievement percent of item " + inName + ", no entry found in StoreManager");
			return;
		}
		
		// The previous value is kept to detect both the crossing to 100 and whether anything
		// changed.
		float currentPercent = cItem.percent;
		if(inAdd)
			cItem.percent += inPercent;
		else
			cItem.percent = inPercent;
		
		// Clamped at 100. Adding 20 to 90 stores 100, and since 90 was below 100, AchievementMet
		// runs; a later add starting from 100 does not run it again.
		if(cItem.percent > 100)
			cItem.percent = 100;
		
		if(cItem.percent >= 100 && currentPercent < 100 )
		{
			AchievementMet(cItem);
		}
		
		// Saves only when the stored percent actually changed.
		if(!debugNoSave)
		{
			if(currentPercent != cItem.percent)
				Save();
		}
	}
	public void AchievementMet(FigSyncAchievementItem inAchievementItem)
	{
		Debug.Log("Achievement Met: " + inAchievementItem.name);
		// The notification shows before any service unlock, and an empty service ID skips the
		// unlock call.
		notificationMenu.ShowNotification(NotificationType.Achievement,inAchievementItem.description);
		
		if(currentService == FigSyncService.None)
		{
		}else 
		if(currentService == FigSyncService.GooglePlay)
		{
			if(inAchievementItem.googlePlayID != string.Empty)
			{
				PlayGameServices.unlockAchievement(inAchievementItem.googlePlayID,false); 
			}
		}else
		if(currentService == FigSyncService.Swarm)
		{
			if(inAchievementItem.swarmID != string.Empty)
			{
				int swarmAID = int.Parse(inAchievementItem.swarmID);
				SwarmAchievement.unlockAchievement(swarmAID); 
			}
		}
	}
	
	public void SyncLeadboardScoreWithName(string inName, long inScore)
	{
		FigSyncLeaderboardItem cLBItem = GetLBItemWithName(inName);
		if(cLBItem == null)
		{
			Debug.Log("FigSync:  Failed to Sync leaderboard score of item " + inName + ", no entry found in StoreManager");
			return;
		}
		if(currentService == FigSyncService.GooglePlay)
		{
			// Submits inScore as given rather than the stored score; Swarm receives it as a float.
			PlayGameServices.submitScore( cLBItem.googlePlayID, inScore );
		}
		else
		if(currentService == FigSyncService.Swarm)
		{
			if(cLBItem.swarmID != string.Empty)
			{
				int swarmLBID = int.Parse(cLBItem.swarmID);
				SwarmLeaderboard.submitScore(swarmLBID ,(float)inScore);
			}
		}
	}
	
	public void Sync()
	{
		// Only GooglePlay and Swarm are handled; with None, Sync does nothing.
		if(currentService == FigSyncService.GooglePlay)
		{
			foreach(FigSyncLeaderboardItem item in lbItems)
			{
				// Requests this leaderboard's remote scores, which arrive in
				// loadScoresSucceededEvent, and submits the local best right away.
				PlayGameServices.loadScoresForLeaderboard(item.googlePlayID,GPGLeaderboardTimeScope.AllTime,false,true );
				PlayGameServices.submitScore( item.googlePlayID, item.score );
			}
			foreach(FigSyncAchievementItem item in achievementItems)
			{
				Debug.Log("Achievement Found : " + item.name);
				// Each Sync unlocks again any achievement at 100 percent or more, skipping items
				// with an empty service ID.
				if(item.percent >= 100)
				{
					Debug.Log("Achievement Compete for : " + item.name);
					if(item.googlePlayID != string.Empty)
					{
						PlayGameServices.unlockAchievement(item.googlePlayID,false); 
					}
				}
			}
		}else
		if(currentService == FigSyncService.Swarm)
		{
			foreach(FigSyncLeaderboardItem item in lbItems)
			{
				if(item.swarmID != string.Empty)
				{
					int swarmLBID = int.Parse(item.swarmID);
					// Swarm takes scores as float, so very large long values lose precision.
					SwarmLeaderboard.submitScore(swarmLBID ,(float)item.score);
				}
			}
			foreach(FigSyncAchievementItem item in achievementItems)
			{
				Debug.Log("Achievement Found : " + item.name);
				if(item.percent >= 100)
				{
					Debug.Log("Achievement Compete for : " + item.name);
					if(item.swarmID != string.Empty)
					{
						int swarmAID = int.Parse(item.swarmID);
						SwarmAchievement.unlockAchievement(swarmAID); 
					}
				}
			}
			
		}
	}
	
	// ----------------------------------------------------------------------- //
	//                                FigSave                                  //
	// ----------------------------------------------------------------------- //
	public override void SaveData ()
	{
		// Each section writes a name array and a parallel value array; a null or empty list writes
		// nothing. Only DLC purchased flags, leaderboard scores and achievement percents are
		// stored.
		int count = 0;
		if(dlcItems != null && dlcItems.Length > 0)
		{
			string[] 	save = new string[dlcItems.Length];
			bool[] 		purchased = new bool[dlcItems.Length];

			foreach(FigSyncDLCItem item in dlcItems)
			{
				save[count] = item.name;
				purchased[count] = item.purchased;
				count++;
			}

			SaveStringArray("DLCNames",save);
			SaveBoolArray("DLCPurchased",purchased);	
		}
		
		// Save Leaderboard related stuffs
		if(lbItems != null && lbItems.Length > 0)
		{
			string[] 	save = new string[lbItems.Length];
			long[] 		scores = new long[lbItems.Length];
			
			count = 0;
			foreach(FigSyncLeaderboardItem item in lbItems)
			{
				save[count] = item.name;
				scores[count] = item.score;
				count++;
			}

			SaveStringArray("LBNames",save);
			SaveLongArray("LBScore",scores);	
		}
		
		// Save achievement related stuffs
		if(achievementItems != null && achievementItems.Length > 0)
		{
			string[] 	save = new string[achievementItems.Length];
			float[] 	percents = new float[achievementItems.Length];

			count = 0;
			foreach(FigSyncAchievementItem item in achievementItems)
			{
				save[count] = item.name;
				percents[count] = item.percent;
				count++;
			}
			SaveStringArray("AchievementNames",save);
			SaveFloatArray("AchievementPercent",percents);	
		}
	}
	public override void LoadData()
	{
		// Load DLC items
		string[] load = LoadStringArray("DLCNames");
		bool[] loadBool = LoadBoolArray("DLCPurchased");
		
		// count advances even when a saved name has no matching item, which keeps the value arrays
		// aligned. The value arrays must be at least as long as the name arrays.
		int count = 0;
		if(load != null)
		{
			foreach(string item in load)
			{
				FigSyncDLCItem storeItem = GetDLCItemWithName(item);
				if(storeItem != null)
				{
					storeItem.purchased = loadBool[count];
				}else
				{
					Debug.Log("FigSync:  Loaded DLC entry " + item + " but could not find matching entry on StoreManager");
				}
				count++;
			}
		}

		// Load Leaderboard items
		string[] loadLB = LoadStringArray("LBNames");
		long[] loadLong = LoadLongArray("LBScore");
		
		if(loadLB != null)
		{
			count = 0;
			foreach(string item in loadLB)
			{
				FigSyncLeaderboardItem storeItem = GetLBItemWithName(item);
				if(storeItem != null)
				{
					storeItem.score = loadLong[count];
				}else
				{
					Debug.Log("FigSync:  Loaded Leaderboard entry " + item + " but could not find matching entry on StoreManager");
				}
				count++;
			}
		}
		
		// Load achievement items
		string[] loadAT = LoadStringArray("AchievementNames");
		float[] loadFloat = LoadFloatArray("AchievementPercent");
		
		if(loadAT != null)
		{
			count = 0;
			foreach(string item in loadAT)
			{
				FigSyncAchievementItem storeItem = GetAchievementItemWithName(item);
				if(storeItem != null)
				{
					storeItem.percent = loadFloat[count];
				}else
				{
					Debug.Log("FigSync:  Loaded Achievement entry " + item + " but could not find matching entry on StoreManager");
				}
				count++;
			}
		}
	}
	
	// ----------------------------------------------------------------------- //
	//                                    IAP                                  //
	// ----------------------------------------------------------------------- //
	
	public void InAppFail()
	{
		// Shows the failure screen, pauses input for the three seconds of
		// StayOnFailedPurchaseScreen and drops the pending item. It leaves menuPurchasing alone,
		// so the cancel and failure handlers hide that menu first.
		menuFailed.Show();
		FigInputManager.instance.pauseInput = true;
		StartCoroutine(StayOnFailedPurchaseScreen());
		currentPurchaseDLCItem = string.Empty;
	}
	
	public void HidePurchaseMenu()
	{
		menuPurchasing.Hide();
	}
	public void HideRestoreMenu()
	{
		menuRestore.Hide();
	}
	
	void billingSupportedEvent( bool isSupported )
	{
		Debug.Log( "billingSupportedEvent: " + isSupported );
		// Opens the gate in PurchaseDLCWithName.
		androidBillingSupported = true;
	}
	
	void purchaseSignatureVerifiedEvent( Hashtable payload )
	{
		string signedData = payload["signedData"].ToString();
		string signature = payload["signature"].ToString();
	}
	
	void purchaseSucceededEvent( string productId, string developerPayload )
	{
		Debug.Log( "purchaseSucceededEvent: " + productId + ", payload: " + developerPayload );
		// Google success path, with an empty receipt.
		ProductPurchased(productId,string.Empty, 1);
		currentPurchaseDLCItem = string.Empty;
	}
	
	void purchaseCancelledEvent( string productId, string developerPayload )
	{
		HidePurchaseMenu();
		InAppFail();
		Debug.Log( "purchaseCancelledEvent: " + productId + ", payload: " + developerPayload );
	}
	
	void confirmationFailedEvent( string productId, string developerPayload )
	{
		Debug.Log( "confirmationFailedEvent: " + productId + ", payload: " + developerPayload );
	}
	
	void purchaseRefundedEvent( string productId, string developerPayload )
	{
		Debug.Log( "purchaseRefundedEvent: " + productId + ", payload: " + developerPayload );
		// A refund shows the failure screen but leaves the item's purchased flag as it is.
		InAppFail();
	}
	
	void purchaseFailedEvent( string productId, string developerPayload )
	{
		HidePurchaseMenu();
		InAppFail();
		Debug.Log( "purchaseFailedEvent: " + productId + ", payload: " + developerPayload );
	}
	
	void transactionsRestoredEvent()
	{
		menuRestore.Hide();
		FigInputManager.instance.pauseInput = false;
		Debug.Log( "transactionsRestoredEvent" );
	}
	
	void transactionRestoreFailedEvent( string error )
	{
		InAppFail();
		Debug.Log( "transactionRestoreFailedEvent: " + error );
	}
	
	#region amazonIAP
		
	void itemDataRequestFailedEvent()
	{
		Debug.Log( "itemDataRequestFailedEvent" );
		androidBillingSupported = false;
		// Marks billing as unavailable and runs StoreKitInit again, which subscribes the handlers
		// and requests item data once more.
		StoreKitInit();
	}


	void itemDataRequestFinishedEvent( List<string> unavailableSkus, List<AmazonItem> availableItems )
	{
		// Only the counts are logged.
		Debug.Log( "itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count );
	}
	
	
	void purchaseFailedEvent( string reason )
	{
		// Already Entitled is treated as ownership: the pending item from PurchaseDLCWithName is
		// completed through ProductPurchased. Any other reason hides the purchasing screen and
		// shows the failure screen. The pending ID is cleared in both cases.
		if(reason == "Already Entitled")
		{
			if(currentPurchaseDLCItem != string.Empty)
			{
				ProductPurchased(currentPurchaseDLCItem,string.Empty, 1);
			}else{
				Debug.Log("AMAZON: Can't find currently selected DLC item!");
			}
		}
		else
		{
			HidePurchaseMenu();
			InAppFail();
		}
		
		currentPurchaseDLCItem = string.Empty;
		Debug.Log( "purchaseFailedEvent: " + reason );
	}
	
	
	void purchaseSuccessfulEvent( AmazonReceipt receipt )
	{
		// Passes the receipt's sku and token, so purchaseToken is stored.
		ProductPurchased(receipt.sku,receipt.token,1);
		currentPurchaseDLCItem = string.Empty;
	}
	
	
	void purchaseUpdatesRequestFailedEvent()
	{
		Debug.Log( "purchaseUpdatesRequestFailedEvent" );
	}


	void purchaseUpdatesRequestSuccessfulEvent( List<string> revokedSkus, List<AmazonReceipt> receipts )
	{
		Debug.Log( "purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count );
		// Restored Amazon receipts are only logged; they do not mark items as purchased.
		foreach( var receipt in receipts )
			Debug.Log( receipt );
	}
	
	
	void onSdkAvailableEvent( bool isTestMode )
	{
		Debug.Log( "onSdkAvailableEvent. isTestMode: " + isTestMode );
		androidBillingSupported = true;
	}
	
	
	void onGetUserIdResponseEvent( string userId )
	{
		Debug.Log( "onGetUserIdResponseEvent: " + userId );
	}
	#endregion
	
	/// <summary>
	/// Removes only the handlers for the current billingService. The Google Play Games handlers are
	/// removed whatever currentService is.
	/// </summary>
	void OnDisable()
	{
		// Remove all event handlers
		if(billingService == FigBillingService.Google)
		{
			IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
			IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
			IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
			IABAndroidManager.confirmationFailedEvent -= confirmationFailedEvent;
			IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
			IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
			IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
			IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
		}else
		if(billingService == FigBillingService.Amazon )
		{
			// Remove all the event handlers
			AmazonIAPManager.itemDataRequestFailedEvent -= itemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseFailedEvent -= purchaseFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= purchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent -= onGetUserIdResponseEvent;
		}
		
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
	}
	
	void loadScoresSucceededEvent( List<GPGScore> scores )
	{	
		Debug.Log( "FIGSYNC: GOOGLE PLAY: loadScoresSucceededEvent" );
		
		FigSyncLeaderboardItem current = null;
		
		// We expect all given items all belong to the given leaderboard
		Debug.Log("Start Sync Scores:");
		foreach( var s in scores )
		{
			Debug.Log("   Checking a score");
			// The leaderboard is resolved once, from the first score whose ID matches under the
			// current service.
			if(current ==  null)
			{
				current = GetLBItemWithID( s.leaderboardId );
			}
			if(current != null)
			{
				// Scores from other players are ignored.
				if(googlePlayerInfo.playerId == s.playerId)
				{
					Debug.Log ("Found Player ID and Score: " + s.playerId + ", " + s.value);
					
					// A higher remote value replaces the local one: local 1000 and remote 1500
					// give 1500. A higher local value is submitted instead: local 1200 and remote
					// 1000 submit 1200. Equal values do nothing.
					if(s.value > current.score)
					{
						Debug.Log("FigSync:  Setting leaderboard high score to local high score: " + current.name);
						current.score = (long)s.value;
					}else if(current.score > s.value)
					{
						Debug.Log("FigSync:  Setting local high score to leaderboard high score: " + current.name);
						PlayGameServices.submitScore( current.googlePlayID, current.score );
					}
				}
			}else{
				Debug.Log("ERROR - Can't find Leaderboard with ID: " + s.leaderboardId);
			}
		}
	}

	void authenticationSucceededEvent( string param )
	{
		Debug.Log( "authenticationSucceededEvent: " + param );
		// Routes a Google sign-in to the shared playerAuthenticated handler, which raises
		// gameServiceLoggedIn.
		playerAuthenticated();
	}
}
