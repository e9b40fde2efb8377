/*
 * Runs the options screen. Show loads the saved control mode and volumes into the label and
 * sliders, each button release changes one setting in DORDANOR_DataManager, and Hide saves them.
 * When a gameplay HUD exists, the control toggle also updates the on-screen DPad so the change
 * applies without reloading.
 */
using UnityEngine;

public class DORDANOR_MenuOptions : FigMenu {
	
	public FigSpriteLabel musicText;
	public FigSpriteLabel sfxText;
	public FigSpriteLabel debugText;
	public GameObject debugObject;
	
	public FigButton MusicSlider;
	public FigButton SFXSlider;
	
	public FigSpriteLabel controlText;
	
	public GameObject restoreButton;
	
	public Transform backArrow;
	
	//General
	public GameObject Fader;
	
	public FigMenuHighlight[] lockSetButton;
	public FigMenuHighlight[] unlockSetButton;
		
	public override void Show () 	
	{
	
		if(FigPlatformManager.instance.isTV) {
			backArrow.localPosition = new Vector3(48,-48, backArrow.localPosition.z);
		}
		
		base.Show();
	
		restoreButton.SetActive(false);
		// Every Show uses the unlock set for highlighting, whatever was assigned before.
		highlightButtons = unlockSetButton;
		
		// A control mode other than these two leaves the label text as it was.
		if (DORDANOR_DataManager.instance.controlMode == DORDANOR_ControlMode.DPAD)
			controlText.text = "Control: 4-Way";
		else if (DORDANOR_DataManager.instance.controlMode == DORDANOR_ControlMode.TwoWay)
			controlText.text = "Control: 2-Way";
		
		MusicSlider.sliderPercent = DORDANOR_DataManager.instance.musicVol;
		SFXSlider.sliderPercent = DORDANOR_DataManager.instance.sfxVol;

	}
	
	public override void Hide () {	
	
		base.Hide();
		
		// Volume, control and debug changes are written here, when the screen closes.
		DORDANOR_DataManager.instance.Save();
		
	}
	
	public override void ButtonHighlight(string inID, FigButton inButton) {
		
		SoundManager.instance.PlaySFX("Menu - Carousel");
		
	}
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		switch (inID){
		case "Option_Control":
			
			SoundManager.instance.PlaySFX("Menu - SelectItem", transform.position);
			
			FigDPAD controls = null;
			
			// Without a HUD instance, controls stays null and only the saved mode and the label
			// change. Keyboard platforms take the DPad from the right-bottom group; all others
			// take it from the left-bottom group.
			if(MonoSingleton<DORDANOR_HUDManager>.instance != null) {
				if(!FigPlatformManager.instance.isKeyboard)
					controls = MonoSingleton<DORDANOR_HUDManager>.instance.mobileControls.transform.FindChild("LeftBottom").FindChild("DPad").GetComponent<FigDPAD>();
				else
					controls = MonoSingleton<DORDANOR_HUDManager>.instance.mobileControls.transform.FindChild("RightBottom").FindChild("DPad").GetComponent<FigDPAD>();
			}
			
			//Change the control scheme
			if(DORDANOR_DataManager.instance.controlMode == DORDANOR_ControlMode.DPAD) 
			{
					// DPAD mode flips to TwoWay and the else branch flips it back, so each press
					// alternates the two.
					controlText.text = "Control: 2-Way";
					DORDANOR_DataManager.instance.controlMode = DORDANOR_ControlMode.TwoWay;
					
					if(controls != null) {
						controls.twoDirectionMode = true;
						controls.UpdateVisuals();
					}
			
			}else if (DORDANOR_DataManager.instance.controlMode == DORDANOR_ControlMode.TwoWay) {
					
					controlText.text = "Control: 4-Way";
					DORDANOR_DataManager.instance.controlMode = DORDANOR_ControlMode.DPAD;
					
					if(controls != null) {
						controls.twoDirectionMode = false;
						controls.UpdateVisuals();
					}
		
			}
			
			break;
		case "Option_Music":
			//set music v
			DORDANOR_DataManager.instance.musicVol = SoundManager.instance.SetMusicVol(inButton.sliderPercent);
			break;
		case "Option_Sfx":
			//set sound v
			DORDANOR_DataManager.instance.sfxVol = SoundManager.instance.SetSFXVol(inButton.sliderPercent);
			// The select sound plays after the new level is set, so it is heard at that level.
			SoundManager.instance.PlaySFX("Menu - SelectItem", transform.position);
			break;
			
		case "Option_Restore":
			FigSync.instance.RestorePurchases();
			break;
		case "Option_Debug":
			//Toggle debug object
			if(DORDANOR_DataManager.instance.debugStats) {
				debugObject.SetActiveRecursively(false);
				DORDANOR_DataManager.instance.debugStats = false;
			} else {
				debugObject.SetActiveRecursively(true);
				DORDANOR_DataManager.instance.debugStats = true;
			}
			break;
		case "Option_Back":
			
			break;
		}
	}
}
