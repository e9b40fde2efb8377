/*
 * Shows a power-up info screen. Show pauses music, hides controls, saves and sets the paused flag;
 * the UnpauseAndHide ID undoes those steps and closes the screen.
 */
using UnityEngine;

public class DORDANOR_MenuPowerUp : FigMenu {
	
	private bool buttonPressed;
	
	
	public FigSpriteLabel labelName;
	public FigSpriteLabel labelDescription;
	public FigSpriteLabel labelInstructions;
	
	public FigButton bgButton;
	
	public float buttonPressDelay;
	
	public override void Show ()
	{
		base.Show();		
		
		buttonPressed = false;
		
		// The background button stays off for buttonPressDelay seconds, so the screen cannot be
		// dismissed until then. SetButtonOn turns it back on.
		bgButton.gameObject.SetActive(false);
		Invoke("SetButtonOn",buttonPressDelay);
	
		// The paused check keeps a repeat Show from saving again.
		if(!FigGame.paused) {
			
			SoundManager.instance.PauseMusic();
			MonoSingleton<DORDANOR_HUDManager>.instance.HideControls();
			DORDANOR_DataManager.instance.Save();
			FigSync.instance.Save();
			FigGame.paused = true;
			
		}
		
	}
	
	void SetButtonOn() {
		bgButton.gameObject.SetActive(true);
	}
	
	public override void Hide () 	
	{
		base.Hide();
	}
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - SelectItem");
		
		switch (inID){
		case "Option_Achievements":
			break;
		case "PauseAndShow":
			Show();
			break;
		case "UnpauseAndHide":
			SoundManager.instance.ResumeMusic();
			
			MonoSingleton<DORDANOR_HUDManager>.instance.ShowControls();
			FigGame.instance.UnpauseGame();
			Hide();
			break;
		}
	}
}
