/*
 * Drives the mode-select menu. On Show it fills the two leaderboard score labels and uses the
 * saved level to decide whether the adventure entry reads Continue, with a separate new-adventure
 * button, or plain Adventure. Each button ID in MenuButtonRelease writes the game mode and
 * progression name into DORDANOR_DataManager, saves, unpauses and loads the DORDANOR_Main scene
 * behind the loading screen. Starting over goes through a confirmation menu first, and ConfirmYes
 * resets the level to 1 before the same load.
 */
using UnityEngine;

public class DORDANOR_MenuMode : FigMenu {
	
	public FigButton newAdvButton;
	public FigSpriteLabel advText;
	public FigSpriteLabel advScore;
	public FigSpriteLabel timeScore;
	public FigMenu confirmMenu;
	public FigMenu loadingScreen;
	public GameObject quadDebrisManager;
	
	public Transform backArrow;
	
	// The tablet layout moves the new-adventure button aside once, not on every Show.
	bool newAdvShifted;
	
	public override void Show () {
		
		base.Show();
		
		if(FigPlatformManager.instance.isTV) {
			backArrow.localPosition = new Vector3(48,-48, backArrow.localPosition.z);
		}
		
		advScore.text = FigSync.instance.GetLeadboardScoreWithName("DORDANOR_MAIN_Adv").ToString();
		timeScore.text = FigSync.instance.GetLeadboardScoreWithName("DORDANOR_MAIN_Time").ToString();
		
		// A saved level above 1 means an adventure is in progress. For example, level 3 shows
		// Continue and offers the new-adventure button, while level 1 or less shows Adventure and
		// flags the intro to play.
		if(DORDANOR_DataManager.instance.level>1)
		{
			advText.text = "Continue";
			newAdvButton.gameObject.SetActive(true);
			if(FigPlatformManager.instance.isTablet && !newAdvShifted) {
				newAdvShifted = true;
				newAdvButton.transform.position = new Vector3(newAdvButton.transform.position.x+14, newAdvButton.transform.position.y, newAdvButton.transform.position.z);
			}
		}else{
			advText.text = "Adventure";
			DORDANOR_DataManager.instance.showIntro = true;
			newAdvButton.gameObject.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Picks the progression name from the demo flag alone; the callers set the game mode
	/// themselves.
	/// </summary>
	void SetAdventureMode() {
		
		if(DORDANOR_DataManager.instance.isDemoMode) {
			DORDANOR_DataManager.instance.progressionName = "Standard_Demo";
		} else {
			DORDANOR_DataManager.instance.progressionName = "Standard_Adventure";
		}
		
	}
	
	
	/// <summary>
	/// Unlike Option_Adventure, this resets the saved level to 1, so the loaded scene starts a
	/// fresh adventure.
	/// </summary>
	public void ConfirmYes()
	{
		SoundManager.instance.StopMusic(1);
		DORDANOR_DataManager.instance.gameMode = DORDANOR_GameMode.Adventure;
		SetAdventureMode();
		DORDANOR_DataManager.instance.level = 1;
		DORDANOR_DataManager.instance.Save();
		
		FigGame.instance.UnpauseGame();
		quadDebrisManager.active = false;
		loadingScreen.Show();
		Application.LoadLevel("DORDANOR_Main");
	}
	
	public override void ButtonHighlight(string inID, FigButton inButton) {
		
		SoundManager.instance.PlaySFX("Menu - Carousel");
		
	}
	
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		
		switch (inID){
		case "Option_NewAdv":
			
			//Confirm that the player wants to start a new adventure
			confirmMenu.GetComponent<DORDANOR_MenuConfirm>().SetConfirmMenu("Start a new Adventure?", this);
			confirmMenu.Show();
			Hide();
			
			break;
		case "Option_Adventure":
			SoundManager.instance.StopMusic(1);
			quadDebrisManager.active = false;
			loadingScreen.Show();
			
			DORDANOR_DataManager.instance.gameMode = DORDANOR_GameMode.Adventure;
			SetAdventureMode();

			DORDANOR_DataManager.instance.Save();
			FigGame.instance.UnpauseGame();
			Application.LoadLevel("DORDANOR_Main");
			Hide();
			
			break;
		case "Option_TimeAttack":
			SoundManager.instance.StopMusic(1);
			quadDebrisManager.active = false;
			loadingScreen.Show();
			
			DORDANOR_DataManager.instance.gameMode = DORDANOR_GameMode.TimeAttack;
			DORDANOR_DataManager.instance.progressionName = "Standard_TimeAttack";
			
			DORDANOR_DataManager.instance.Save();
			FigGame.instance.UnpauseGame();
			Application.LoadLevel("DORDANOR_Main");
			Hide();
			
			break;
		}
	}
}
