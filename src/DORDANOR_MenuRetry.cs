/*
 * Game-over screen. Show stops play, submits the score to the board for the current mode, logs
 * analytics when enabled, saves and syncs, then pauses the game. Its buttons reload the gameplay
 * scene or return to the menu, and Hide always unpauses first.
 */
using UnityEngine;

public class DORDANOR_MenuRetry : FigMenu {
	
	public FigSpriteLabel messageText;
	public FigSpriteLabel score;
	
	public GameObject loadingScreen;
	
	public FigMenu saleScreen;
	
	
	public override void Show () 	
	{
		
		base.Show();
		
		// In demo mode an interstitial is requested before anything else.
		if(DORDANOR_DataManager.instance.isDemoMode) {
			ChartBoostHandler.ShowInterstitial();
		}
		
		MonoSingleton<DORDANOR_HUDManager>.instance.HideControls();
		MonoSingleton<DORDANOR_HUDManager>.instance.HideGameplayHUD();
		
		SoundManager.instance.StopAll(1.5f);
		SoundManager.instance.StopMusic();
		
		SoundManager.instance.PlayMusic("BGM - Retry");
		
		if(DORDANOR_DataManager.instance.gameMode == DORDANOR_GameMode.Adventure) {
			messageText.text = "You Died!";
			FigSync.instance.SetLeaderboardScoreWithName("DORDANOR_MAIN_Adv", DORDANOR_Player.instance.cScore);
			
			
			if(DORDANOR_PluginManager.instance.analytics) {
				Lumos.Event("Adventure Score", DORDANOR_Player.instance.cScore);
				Lumos.Event("Adventure Level", DORDANOR_Spawner.instance.cLevel);
			}
			
		}else if(DORDANOR_DataManager.instance.gameMode == DORDANOR_GameMode.TimeAttack) {
			messageText.text = "Game Over!";
			FigSync.instance.SetLeaderboardScoreWithName("DORDANOR_MAIN_Time", DORDANOR_Player.instance.cScore);
			
			if(DORDANOR_PluginManager.instance.analytics) {
				Lumos.Event("Time Attack Score", DORDANOR_Player.instance.cScore);
			}
			
			
		}
		
		score.text = DORDANOR_Player.instance.cScore.ToString();
		
		FigSync.instance.Save();
		FigSync.instance.Sync();
		
		FigGame.instance.PauseGame();
		
		// Demo time-attack plays are counted, and the count is saved either way. Counts 1 and 2 do
		// nothing; at 3 the count goes back to 0 and the sale screen replaces this one.
		if(DORDANOR_DataManager.instance.isDemoMode && DORDANOR_DataManager.instance.gameMode == DORDANOR_GameMode.TimeAttack) {
		
			DORDANOR_DataManager.instance.demoModeTimesPlayed++;
			
			if(DORDANOR_DataManager.instance.demoModeTimesPlayed >= 3)
			{
				DORDANOR_DataManager.instance.demoModeTimesPlayed = 0;
				// Hide unpauses the game that was paused just above, before the sale screen shows.
				Hide();
				saleScreen.Show();
			}
			
			DORDANOR_DataManager.instance.Save();
		
		}
		
	}
	
	public override void Hide () 	
	{
		FigGame.instance.UnpauseGame();
		base.Hide();
	}
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		switch (inID){
		case "Option_Retry":
			loadingScreen.SetActive(true);
			Hide();
			Application.LoadLevel("DORDANOR_Main");
			break;
		case "Option_Exit":
			// Adventure progress is kept by copying the spawner's current level into the saved
			// level before the menu loads.
			if(DORDANOR_DataManager.instance.gameMode == DORDANOR_GameMode.Adventure) {
				DORDANOR_DataManager.instance.level = DORDANOR_Spawner.instance.cLevel;	
			}
			
			loadingScreen.SetActive(true);
			Hide();
			Application.LoadLevel("DORDANOR_Menu");
			break;
		}
	}
}
