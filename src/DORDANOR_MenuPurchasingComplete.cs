/*
 * Handles a finished purchase. ProductPurchased unlocks the full game for the two known product
 * names, and Hide lifts the input lock that the purchase screens set.
 */
using UnityEngine;

public class DORDANOR_MenuPurchasingComplete : FigMenu {
	
	public GameObject loadingScreen;
	
	public override void Show ()
	{
		
		base.Show();
		
		Time.timeScale = 1;
		
		
	}
	
	public override void  Hide ()
	{
		
		base.Hide();
		
		FigInputManager.instance.pauseInput = false;
		
	}
	
	public override void ProductPurchased(string inName, float inPrice)
	{
		Debug.Log("SOLD! "+inName);
		
		// Input is locked before the name check, so an unknown product name leaves it locked until
		// Hide runs.
		FigInputManager.instance.pauseInput = true;
		
		switch(inName){
			
		case "smwxmas2_unlockfullgame":
		
			Debug.Log("Unlocked Full Game!");
			
			// Both products reset the level to 1 and clear demo mode, then save before the menu
			// scene loads.
			DORDANOR_DataManager.instance.level = 1;
			DORDANOR_DataManager.instance.isDemoMode = false;
			DORDANOR_DataManager.instance.Save();
		
			FigGame.paused = false;
			Application.LoadLevel("DORDANOR_Menu");
			Hide();
			
			break;
			
		case "dordanor_unlockfullgame":
		
			Debug.Log("Unlocked Full Game!");
			
			DORDANOR_DataManager.instance.level = 1;
			DORDANOR_DataManager.instance.isDemoMode = false;
			DORDANOR_DataManager.instance.Save();
		
			FigGame.paused = false;
			Application.LoadLevel("DORDANOR_Menu");
			Hide();
		
			
			break;
		}
	
	}
	
}
