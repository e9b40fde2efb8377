/*
 * A reusable yes/no dialog: SetConfirmMenu sets the question and the caller before Show. No
 * re-shows the caller; Yes reactivates it and sends it a ConfirmYes message; either way the dialog
 * then hides.
 */
using UnityEngine;

public class DORDANOR_MenuConfirm : FigMenu
{
	public FigSpriteLabel 	confirmText;

	public FigMenu	pauseScreen;

	public GameObject loadingScreen;

	public override void Show()
	{
		base.Show();

	}

	public void SetConfirmMenu(string text, FigMenu inCallingMenu)
	{
		confirmText.text = text;
		callingMenu = inCallingMenu;
	}
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		switch (inID)
		{
		case "Option_No":
			callingMenu.Show();
			Hide();
			break;
			
		case "Option_Yes":
			callingMenu.active = true;
			callingMenu.gameObject.SendMessage("ConfirmYes");
			
			Hide();
			break;
		}
	}
}
