/*
 * Purchase-in-progress screen: on Show it locks input and resets the time scale to 1.
 */
using UnityEngine;

public class DORDANOR_MenuPurchasing : FigMenu {
	
	public override void Show ()
	{
		
		base.Show();
		
		FigInputManager.instance.pauseInput = true;
		Time.timeScale = 1;

	}
	
	public override void  Hide ()
	{
		
		base.Hide();
		
	}
	
}
