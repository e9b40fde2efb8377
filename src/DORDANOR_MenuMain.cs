/*
 * Main menu that picks its layout on every Show from three cases: demo mode offers a buy button,
 * Google Play builds turn the unlock slot into a sign-in button, and other builds show leaderboard
 * and achievement buttons. The chosen case also sets which button row the second highlight entry
 * moves through sideways. Releases open the sales page, the game-service boards (or a login when
 * not authenticated), or an exit confirmation whose Yes comes back through ConfirmYes.
 */
using UnityEngine;

public class DORDANOR_MenuMain : FigMenu
{
	public FigMenu confirmScreen;

	public FigSprite logoSpriteMain;
	public FigSprite logoSpriteXmas2;
	public FigSprite bgSprite;
	public FigSpriteLabel demoText;
	public FigSpriteLabel unlockText;

	public FigMenu salesPage;

	public GameObject unlockButton;
	public GameObject leaderboardButton;
	public GameObject achievementButton;

	public FigSprite leaderboardSprite;
	public FigSprite achievementSprite;
	public FigSprite unlockButtonSprite;

	public GameObject gSignIn;

	public FigButton[] lockSetButton;
	public FigButton[] unlockSetButton;

	public override void Show()
	{
		base.Show();
		
		Debug.Log("MAIN VERSION!");
		// Each Show hides the alternate logo and background, leaving only the main logo.
		logoSpriteXmas2.gameObject.SetActive(false);
		logoSpriteMain.gameObject.SetActive(true);
				bgSprite.gameObject.SetActive(false);

		// Tablets scale both logos to 90%.
		if(FigPlatformManager.instance.isTablet)
		{
			logoSpriteMain.scale = new Vector2(0.9f, 0.9f);
			logoSpriteXmas2.scale = new Vector2(0.9f, 0.9f);
		}
		
		if(DORDANOR_DataManager.instance.isDemoMode)
		{
			demoText.text = "LITE";
			unlockText.text = "BUY";

			// The lock row is used whenever the unlock button is visible, and the unlock row
			// otherwise.
			highlightButtons[1].horizButtons = lockSetButton;

			demoText.gameObject.SetActive(true);

			unlockButton.SetActive(true);
			leaderboardButton.SetActive(false);
			achievementButton.SetActive(false);
			gSignIn.SetActive(false);
		}
		else
		{
			if(FigSync.instance.currentService == FigSyncService.GooglePlay)
			{
				highlightButtons[1].horizButtons = lockSetButton;

				// The unlock button is reused under a different game ID, with its own sprite and
				// text hidden.
				unlockButton.GetComponent<FigButton>().gameID = "Menu_GooglePlay";
				unlockButton.SetActive(true);
				gSignIn.SetActive(true);

				unlockButtonSprite.gameObject.SetActive(false);
				unlockText.gameObject.SetActive(false);
			
				demoText.gameObject.SetActive(false);

				leaderboardButton.SetActive(false);
				achievementButton.SetActive(false);
			}
			else
			{
				highlightButtons[1].horizButtons = unlockSetButton;

				unlockButton.SetActive(false);
			
				demoText.gameObject.SetActive(false);

				leaderboardButton.SetActive(true);
				achievementButton.SetActive(true);
				leaderboardSprite.gameObject.SetActive(true);
				achievementSprite.gameObject.SetActive(true);
			
				gSignIn.SetActive(false);
			}
		}
	}

	public override void Hide()
	{
		base.Hide();
	}
	
	public override void ButtonHighlight(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - Carousel");

		switch (inID)
		{
		case "Menu_": // Normal
			break;
		}
	}
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		Debug.Log ("Menu item pressed: " + inID);
		switch (inID)
		{
		
		case "Option_Unlock":
			Debug.Log ("Unlock!");
			salesPage.Show();
			Hide();
			break;

		case "Option_Achievements":
			// Without game-service authentication, both boards start a login instead.
			if(DORDANOR_PluginManager.instance.IsGameServiceAuthenicated())
			{
				Debug.Log ("Show Achievements!");
				FigSync.instance.ShowAchievementBoard();
			}
			else
			{
				Debug.Log ("Show Login Screen!");
				FigSync.instance.LoginToGameServices();
			}
			break;
			
		case "Option_Leaderboard":
			if(DORDANOR_PluginManager.instance.IsGameServiceAuthenicated())
			{
				Debug.Log ("Show Leaderboard!");
				FigSync.instance.ShowLeaderboard();
			}
			else
			{
				Debug.Log ("Show Login Screen!");
				FigSync.instance.LoginToGameServices();
			}
			break;
			
		case "Option_Exit":
			Debug.Log ("Exit!");

			// This menu is passed as the caller, so Yes reaches ConfirmYes here and No re-shows
			// this menu.
			Hide();
			confirmScreen.GetComponent<DORDANOR_MenuConfirm>().SetConfirmMenu("Are you sure you want to exit?", this);
			confirmScreen.Show();
			
			break;
		}
	}

	/// <summary>
	/// Called by DORDANOR_MenuConfirm through SendMessage. It saves before quitting.
	/// </summary>
	public void ConfirmYes()
	{
		DORDANOR_DataManager.instance.Save();
		FigSync.instance.Save();

		Application.Quit();
	}
}
