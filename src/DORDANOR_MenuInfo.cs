/*
 * Info menu: on Show it moves the back arrow for TV before the base Show runs. It then uses the
 * mobile highlight set with the first button highlighted, shows the social row and prints the
 * version. Button releases open the support email, the website or the social pages in the system
 * handler; Credits and More Games only log, and Back returns to the main menu.
 */
using UnityEngine;

public class DORDANOR_MenuInfo : FigMenu
{
	public FigSpriteLabel 	versionText;
	public FigMenu			mainMenu;

	public string verNum;
	public Transform backArrow;
	
	public GameObject socialNav;

	public FigMenuHighlight[] mobileSetButton;
	public FigMenuHighlight[] setTopButton;
	
	public override  void Show()
	{

		if(FigPlatformManager.instance.isTV)
		{
			backArrow.localPosition = new Vector3(48, -48, backArrow.localPosition.z);
		}

		base.Show();
		
		highlightButtons = mobileSetButton;
		// Needs at least one entry in mobileSetButton.
		highlightButtons[0].button.highlighted = true;

		socialNav.SetActive(true);
		
		versionText.text = "Ver."+verNum;
	}
	
	/// <summary>
	/// Highlighting only plays the carousel sound.
	/// </summary>
	public override  void ButtonHighlight(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - Carousel");
	}

	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - SelectItem");
		
		switch (inID)
		{
		case "Option_MoreGames":
			Debug.Log("More Games");
			
			break;
			
		case "Option_Credits":
			Debug.Log("Credits");
			
			break;
			
		case "Option_Support":
			Debug.Log("Support");

			Application.OpenURL("mailto:support@examplestudio.example?subject=Support&body=");

			break;

		case "Option_Website":
			Debug.Log("Webisite!");
			
			Application.OpenURL("http://examplestudio.example/");
			
			break;
			
		case "Option_Facebook":
			Debug.Log("Facebook");
			
			Application.OpenURL("https://www.facebook.com/pages/Example-Studio/000000000000000");
			
			break;
			
		case "Option_Twitter":
			Debug.Log("Twitter");
			
			Application.OpenURL("https://twitter.com/ExampleStudio");
			
			break;
		case "Option_Back":
			
			mainMenu.Show();
			
			Hide();
			
			break;
		}
	}
}
