/*
 * Ending sequence menu: Show records the final score and the beat-game achievement, resets the
 * saved level to 1, saves and syncs, then steps through timed pages with Invoke. The
 * congratulations text fades in first. After 6 seconds the final score appears with debris, after
 * 8 more only "Fin." remains, and 4 seconds later the full-screen exit button is enabled, 18
 * seconds in all.
 */
using UnityEngine;

public class DORDANOR_MenuEnd : FigMenu
{
	bool buttonPressed;
	
	public FigSpriteLabel 	endText1;
	public FigSpriteLabel 	endText2;
	public FigSpriteLabel 	endText3;
	public FigButton		bgButton;
	
	public GameObject loadingScreen;

	public GameObject debrisSpawner;

	void Start()
	{
		bgButton.gameObject.SetActive(false);
		debrisSpawner.gameObject.SetActive(false);

		endText1.text = "Conglaturation!!!";
		endText2.text = "You Destroyed the";
		endText3.text = "Human Infestion!";
	}
	
	public override void Show()
	{
		base.Show();

		FigGame.paused = false;
		
		SoundManager.instance.PlayMusic("BGM - Ending");

		buttonPressed = false;

		// The analytics event fires only when the plugin manager has analytics turned on.
		if(DORDANOR_PluginManager.instance.analytics)
		{
			Lumos.Event("Game Beat");
		}

		FigSync.instance.SetLeaderboardScoreWithName("DORDANOR_MAIN_Adv", DORDANOR_Player.instance.cScore);
		FigSync.instance.SetAchievementPercentWithName("DORDANOR_MAIN_BeatGame", 100f, false);

		endText1.GetComponent<FigTween>().PlayEvent("Fade");
		endText2.GetComponent<FigTween>().PlayEvent("Fade");
		endText3.GetComponent<FigTween>().PlayEvent("Fade");

		
		DORDANOR_DataManager.instance.level = 1;
		DORDANOR_DataManager.instance.Save();
		FigSync.instance.Save();
		FigSync.instance.Sync();

		// Pages are invoked by method name, so renaming Page2, Page3 or SetButtonOn breaks the
		// chain.
		Invoke("Page2", 6f);
	}

	void Page2()
	{
		debrisSpawner.gameObject.SetActive(true);
		endText1.text = string.Empty;
		endText2.text = "FINAL SCORE";
		endText3.text = DORDANOR_Player.instance.cScore.ToString();

		endText1.GetComponent<FigTween>().PlayEvent("Fade");
		endText2.GetComponent<FigTween>().PlayEvent("Fade");
		endText3.GetComponent<FigTween>().PlayEvent("Fade");
		
		Invoke("Page3", 8f);
	}

	void Page3()
	{
		endText1.gameObject.SetActive(false);
		endText2.text = "Fin.";
		endText2.GetComponent<FigTween>().PlayEvent("Fade");
		endText3.gameObject.SetActive(false);

		Invoke("SetButtonOn", 4f);
	}

	void SetButtonOn()
	{
		bgButton.gameObject.SetActive(true);
	}
	
	public override void Hide()
	{
		base.Hide();
	}
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - SelectItem");

		switch (inID)
		{
		case "Option_Exit":
			// Shows the loading screen before loading the menu scene.
			loadingScreen.SetActive(true);
			Application.LoadLevel("DORDANOR_Menu");
			Hide();
			break;
		}
	}
}
