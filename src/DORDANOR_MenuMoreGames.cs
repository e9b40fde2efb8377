/*
 * Shows the more-games screen and opens a store page when a game's button is released. Start sets
 * both banners the same way on every load. MenuButtonRelease picks the page from isXmas2 and from
 * the billing service that FigSync reports.
 */
using UnityEngine;

public class DORDANOR_MenuMoreGames : FigMenu {

	public GameObject xmas2Banner;
	public GameObject dordanorBanner;
	public bool isXmas2;
	
	public Transform backArrow;
	
	void Start ()
	{
		// On TV platforms the back arrow moves to a fixed local spot and keeps its depth.
		if(FigPlatformManager.instance.isTV) {
			backArrow.localPosition = new Vector3(48,-48, backArrow.localPosition.z);
		}
		
		// The banners are set this way whatever isXmas2 holds.
		xmas2Banner.SetActive(true);
		dordanorBanner.SetActive(false);
	}
	
	public override void ButtonHighlight(string inID, FigButton inButton) {
		
		SoundManager.instance.PlaySFX("Menu - Carousel");
		
	}
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		Debug.Log("Menu item: "+ inID);
		
		switch (inID){
		case "Option_DORDANOR":
			Debug.Log("DORDANOR!");
			
			// isXmas2 swaps which game's page the Option_DORDANOR button leads to. A billing
			// service with no matching branch opens nothing.
			if(isXmas2) {
				
				if(FigSync.instance.billingService == FigBillingService.Amazon) {
					
					Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.torsavia.megaworm");
					
				} else if(FigSync.instance.billingService == FigBillingService.Google) {
					
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.torsavia.megaworm");
					
				}
				
			} else {
				
				if(FigSync.instance.billingService == FigBillingService.Amazon) {
				
					Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.torsavia.smwxmas2");
				
				} else if(FigSync.instance.billingService == FigBillingService.Google) {
				
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.torsavia.smwxmas2");
				
				} else if(FigSync.instance.billingService == FigBillingService.Ouya) {
					
					Application.OpenURL("http://studio.example/supermegaworm-vs-santa");
					
				}
			}
			
			break;
		case "Option_RR":
			Debug.Log("RR!");
			
			// This makes the same choice by billing service as above, for the Option_RR button's
			// game.
			if(FigSync.instance.billingService == FigBillingService.Amazon) {
				
				Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.torsavia.recessriot");
				
			} else if(FigSync.instance.billingService == FigBillingService.Google) {
				
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.torsavia.recessriot");
				
			} else if(FigSync.instance.billingService == FigBillingService.Ouya) {
				
				Application.OpenURL("http://studio.example/recess-riot");
				
			}
			
			break;
		}
	}
}
