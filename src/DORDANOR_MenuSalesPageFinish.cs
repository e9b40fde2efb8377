/*
 * Final sales screen: its buttons open the store or info page, or return to the menu scene. Hide
 * unpauses the game.
 */
using UnityEngine;

public class DORDANOR_MenuSalesPageFinish : FigMenu {
	
	public FigSpriteLabel titleText;
	public GameObject loadingScreen;
	
	public override void Show ()
	{
		
		base.Show();
		
		
		
	}
	
	public override void  Hide ()
	{
		
		base.Hide();
		FigGame.instance.UnpauseGame();
		
	}
	
	
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		
		SoundManager.instance.PlaySFX("Menu - SelectItem");
		
		switch (inID){
		case "Option_Buy":
			Debug.Log("Buy");
			
			Application.OpenURL("http://play.google.com/store/apps/details?id=com.torsavia.megaworm");
			
			break;
		case "Option_MoreInfo":
			Debug.Log("More Info");
			
			Application.OpenURL("http://studio.example/supermegaworm");
			
			break;
		case "Option_Exit":
			Debug.Log("Back");
			
				// The level resets to 1 and is saved only when a spawner instance exists;
				// otherwise the saved level is left as it was.
				if(DORDANOR_Spawner.instance != null) {
					DORDANOR_DataManager.instance.level = 1;
					DORDANOR_DataManager.instance.Save();
				}
				
				// The loading screen shows and the menu load starts before Hide unpauses the game.
				loadingScreen.active = true;
				Application.LoadLevel("DORDANOR_Menu");
				Hide();
			
			break;
		}
	}
	
	public override void ButtonHighlight(string inID, FigButton inButton) {
		
		SoundManager.instance.PlaySFX("Menu - Carousel");
		
	}
}
