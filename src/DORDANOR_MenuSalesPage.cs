/*
 * Runs a paged sales screen. Show stops sound, hides the HUD if one exists, sets the paused flag
 * and briefly disables the slider button. Highlighting a page sets its title and text and swaps
 * its background. Releasing a page either slides the carousel on or opens the finish screen.
 */
using UnityEngine;

public class DORDANOR_MenuSalesPage : FigMenu {
	
	public FigSpriteLabel titleText;
	
	public FigSpriteLabel page0Text;
	public FigSpriteLabel page1Text;
	public FigSpriteLabel page2Text;
	public FigSpriteLabel page2bText;
	
	public GameObject xmas2BG0;
	public GameObject xmas2BG1;
	public GameObject xmas2BG2;
	
	public GameObject mainBG0;
	public GameObject mainBG1;
	public GameObject mainBG2;
	
	public FigMenu salesPageFinish;
	
	public FigButton sliderButton;
	
	public int slideDir;
	
	public bool endPage;

	
	public float buttonPressDelay;
	
	public override void Show ()
	{
		base.Show();
		
		Time.timeScale = 1;
		
		sliderButton.gameObject.SetActive(false);
		// The slider button returns after buttonPressDelay through SetButtonOn, so it cannot be
		// used straight away.
		Invoke("SetButtonOn",buttonPressDelay);
		
		// The HUD check lets this screen open in a scene without a HUD instance.
		if(MonoSingleton<DORDANOR_HUDManager>.instance != null) {
		MonoSingleton<DORDANOR_HUDManager>.instance.HideControls();
		MonoSingleton<DORDANOR_HUDManager>.instance.HideGameplayHUD();
		}
		
		SoundManager.instance.StopAll(1.5f);
		SoundManager.instance.StopMusic();
		FigGame.paused = true;
			
		endPage = false;
		slideDir = 1;
		
	}
	
	void SetButtonOn() {
		sliderButton.gameObject.SetActive(true);
	}
	
	public override void  Hide () {
		
		
		
		base.Hide();
		
	}
	
	
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		switch (inID){
		case "Option_Screen00":
			Debug.Log("Screen01");
			// slideDir is only ever 1 here, so each shift moves the carousel the same way.
			slideDir = 1;
			sliderButton.ShiftCarousel(slideDir);
			break;
		case "Option_Screen01":
			Debug.Log("Screen01");
			sliderButton.ShiftCarousel(slideDir);
			break;
		case "Option_Screen02":
			Debug.Log("Screen02");
			salesPageFinish.Show();
			Hide();
			break;
		}
	}
	
	public override void ButtonHighlight(string inID, FigButton inButton) {
		
		SoundManager.instance.PlaySFX("Menu - Carousel");
		
		switch (inID)
		{
			
		case "Option_Screen00":
			Debug.Log("Screen00");
			
			titleText.text = "THANK YOU FOR PLAYING";
			
			
			
			page0Text.text = "Full Version Includes:\n- 24 Action Packed Levels\n- 2 Game Modes\n- Extended Time Attack Mode\n- Leaderboards and Achievements";
			
			// Each page hides its alternate background and shows the main one.
			xmas2BG0.SetActive(false);
			mainBG0.SetActive(true);
			break;
		case "Option_Screen01":
			Debug.Log("Screen01");
			
			titleText.text = "SUPER MEGA WORM!";
			
			
			xmas2BG1.SetActive(false);
			mainBG1.SetActive(true);
			break;
		case "Option_Screen02":
			
			page2bText.active = false;
			
			titleText.text = "ALSO AVAILABLE ON";
			
			xmas2BG2.SetActive(false);
			mainBG2.SetActive(true);
			break;
		// Just highlighting the fourth page ends the flow, the same way that releasing the third
		// page does.
		case "Option_Screen03":
			endPage = true;
			salesPageFinish.Show();
			Hide();
			
			break;
		}
	}
}
