/*
 * Purchase-failed screen: like the purchase-in-progress screen, its Show locks input and resets
 * the time scale to 1.
 */
using UnityEngine;
using System.Collections;

public class DORDANOR_MenuPurchasingFail : FigMenu {
	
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
	
	IEnumerator StayOnFailPurchaseScreen() {
		
		yield return new WaitForSeconds(1.0f);
		FigInputManager.instance.pauseInput = false;
		Hide();
		
	}
	
}
