/*
 * Runs the in-game pause screen. When the game is not already paused, Show pauses sound and game,
 * hides the HUD and controls, and saves; it then fills the high-score and level labels for the
 * current mode. Button IDs resume play, open game-service boards, or hand quitting to a
 * confirmation screen. ConfirmYes stores the reached level, saves and loads the menu scene.
 */
using UnityEngine;

public class DORDANOR_MenuPause : FigMenu {
	
	private bool musicMute;
	private bool sfxMute;
	private bool exit;
	public FigMenu confirmScreen;
	public GameObject mobileControlObject;
	public GameObject LevelObject;
	
	public FigSpriteLabel highScore;
	public FigSpriteLabel currentLevel;
	public FigSpriteLabel highScoreText;
	private long hScore;
	
	public GameObject Fader;
	
	public AudioSource exitSound;
	public GameObject pauseMenu;
	public GameObject eggObj;
	
	public bool buttonPressed;
	
	/// <summary>
	/// Names the board that the leaderboard button opens. It is set from outside, not derived from
	/// the game mode as in ShowHighScore.
	/// </summary>
	public string currentLeaderBoard;
	public FigMenu loadingScreen;
	
		
	void Start () 
	{
		
	}
	
	public override void Show ()
	{
		base.Show();
		
		buttonPressed = false;
		
		// Skipping this when already paused keeps a repeat Show, such as through the PauseAndShow
		// ID, from pausing and saving twice. The labels are still refreshed.
		if(!FigGame.paused) {
			
			SoundManager.instance.PauseAllSounds();
			
			FigGame.instance.PauseGame();
			
			MonoSingleton<DORDANOR_HUDManager>.instance.HideControls();
			MonoSingleton<DORDANOR_HUDManager>.instance.HideGameplayHUD();
			
			DORDANOR_DataManager.instance.Save();
			
		}
		
		ShowHighScore();
	}
	
	public override void Hide () 	
	{
		base.Hide();
	}
	
	void ShowHighScore() {
		
		// These defaults remain only when the mode is neither Adventure nor TimeAttack. Time
		// attack shows Time in place of a level number.
		string leaderboard = "DORDANOR_";
		string level = "00";
		
		
		if(DORDANOR_DataManager.instance.gameMode == DORDANOR_GameMode.Adventure) {
			leaderboard = "DORDANOR_MAIN_Adv";
			level = DORDANOR_DataManager.instance.level.ToString();
		} else if(DORDANOR_DataManager.instance.gameMode == DORDANOR_GameMode.TimeAttack) {
			leaderboard = "DORDANOR_MAIN_Time";
			level = "Time";
			LevelObject.SetActive(false);
		} 
		
		Debug.Log("Showing Leaderboard for: "+leaderboard);
		
		highScore.text = FigSync.instance.GetLeadboardScoreWithName(leaderboard).ToString();
		currentLevel.text = level;
		
		
	}
	
	public void ConfirmYes()
	{
		FigGame.instance.UnpauseGame();
		// In adventure mode the spawner's current level is copied back so the saved game resumes
		// there. The null check covers a scene without a spawner.
		if(DORDANOR_Spawner.instance != null && DORDANOR_DataManager.instance.gameMode == DORDANOR_GameMode.Adventure) {
			DORDANOR_DataManager.instance.level = DORDANOR_Spawner.instance.cLevel;	
		}
		DORDANOR_DataManager.instance.Save();
		FigSync.instance.Save();
		loadingScreen.Show();
		Application.LoadLevel("DORDANOR_Menu");
		
	}
	
	public override void ButtonHighlight(string inID, FigButton inButton) {
		
		SoundManager.instance.PlaySFX("Menu - Carousel");
		
	}
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - SelectItem");
		
		switch (inID){
		case "Option_Achievements":
			Debug.Log("Show Achievements!");
			if(FigSync.instance.IsGameServicesAuthorized()) {
				FigSync.instance.ShowAchievementBoard();
			} else {
				FigSync.instance.LoginToGameServices();
			}
			break;
		case "Option_Leaderboard":
			Debug.Log("Show Leaderboard!");
			if(FigSync.instance.IsGameServicesAuthorized()) {
				FigSync.instance.ShowLeaderboardWithName(currentLeaderBoard);
			} else {
				FigSync.instance.LoginToGameServices();
			}
			break;
		case "Option_Notification":
			Debug.Log("Show Notification!");
			if(FigSync.instance.currentService == FigSyncService.GooglePlay) {
				FigSync.instance.ShowNotification();
			}
			break;
		case "Option_Help":
			print ("Help!");
			break;
		case "Option_Retry":
			// buttonPressed is reset on each Show, so a repeated press does nothing until the menu
			// is shown again.
			if (!buttonPressed)
			{
				buttonPressed = true;
				FigGame.paused = false;
				Hide();
			}
			break;
		case "PauseAndShow":
			Show();
			break;
		case "UnpauseAndHide":
			FigGame.instance.UnpauseGame();
			
			// The gameplay HUD returns only when eggObj is unset, and music then resumes only if
			// the player's slow-motion timer has run out. Controls come back in either case.
			if (eggObj == null)
			{
				if (DORDANOR_Player.instance.slowMoTimer <= 0.0f)
				{
					SoundManager.instance.ResumeMusic();
				}
					
				MonoSingleton<DORDANOR_HUDManager>.instance.ShowGameplayHUD();
			}			
			
			MonoSingleton<DORDANOR_HUDManager>.instance.ShowControls();
			Hide();
			break;
		case "Option_Exit":
			confirmScreen.GetComponent<DORDANOR_MenuConfirm>().SetConfirmMenu("Are you sure you want to quit?", this);
			confirmScreen.Show();
			Hide();
			
			break;
		}
	}
	
	public override void Update ()
	{
		base.Update();		
	}
		
}
