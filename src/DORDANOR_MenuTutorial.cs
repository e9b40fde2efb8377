/*
 * Runs the tutorial slides. Show hides the back sprite and gives the back button an ID that no
 * case here handles, so the button does nothing until the last slides. Releasing a slide shifts
 * the carousel. Reaching slide 05, or highlighting slide 06, makes the back sprite visible and
 * retargets the button to Menu_CallingMenu.
 */
using UnityEngine;

public class DORDANOR_MenuTutorial : FigMenu {
	
	public FigSpriteLabel titleText;
	
	public GameObject Fader;
	
	public GameObject backButton;
	public FigSprite backSprite;

	public FigSprite[] slides;
	public FigButton carousel;
	
	public int slideDir;
	
	public Transform backArrow;
	
	public override void Show () {
		
		if(FigPlatformManager.instance.isTV) {
			backArrow.localPosition = new Vector3(48,-48, backArrow.localPosition.z);
		}
		
		backSprite.color = new Color(255,255,255,0);
		
		backButton.GetComponent<FigButton>().gameID = "Option_";
		
		// Tablets shrink every slide to 70 percent.
		if(FigPlatformManager.instance.isTablet) {
			for (int i = 0; i < slides.Length; i++) {
				slides[i].scale = new Vector2(.7f,.7f);
			}
		}
		
		// base.Show runs only after the slides and back button are set up.
		base.Show();
		
		slideDir=1;
		
	}
	
	public override void  Hide () {
		
		
		
		base.Hide();
		
	}
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		switch (inID){
		// Screen 00 resets the direction to 1. Screens 01 to 05 shift by the current slideDir, and
		// screens 06 and 07 only log.
		case "Option_Screen00":
			Debug.Log("Screen01");
			slideDir = 1;
			carousel.ShiftCarousel(slideDir);
			break;
		case "Option_Screen01":
			Debug.Log("Screen01");
			carousel.ShiftCarousel(slideDir);
			break;
		case "Option_Screen02":
			Debug.Log("Screen02");
			carousel.ShiftCarousel(slideDir);
			break;
		case "Option_Screen03":
			Debug.Log("Screen03");
			carousel.ShiftCarousel(slideDir);	
			break;
		case "Option_Screen04":
			Debug.Log("Screen04");
			carousel.ShiftCarousel(slideDir);
			break;
		case "Option_Screen05":
			Debug.Log("Screen05");
			carousel.ShiftCarousel(slideDir);
			backSprite.color = new Color(255,255,255,255);
			backButton.GetComponent<FigButton>().gameID = "Menu_CallingMenu";
			break;
		case "Option_Screen06":
			Debug.Log("Screen06");
			break;
		case "Option_Screen07":
			Debug.Log("Screen07");
			break;
		case "Option_Back":
			Debug.Log("Back");
			OptionBack();
			break;
		}
	}
	
	/// <summary>
	/// Option_Back closes the tutorial through Hide.
	/// </summary>
	void OptionBack() {
			Hide();
	}
	
	
	
	public override void ButtonHighlight(string inID, FigButton inButton) {
		
		switch (inID)
		{
		case "Option_Screen00":
			
			break;
		case "Option_Screen01":
		
			break;
		case "Option_Screen02":
			
			break;
		case "Option_Screen03":
			
			break;
		case "Option_Screen04":
		
			break;
		case "Option_Screen05":
			
			break;
		case "Option_Screen06":
			
			backSprite.color = new Color(255,255,255,255);
			backButton.GetComponent<FigButton>().gameID = "Menu_CallingMenu";
			break;
		case "Option_Screen07":
			
			break;
		}
	}
}
