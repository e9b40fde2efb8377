/*
 * Starts the main menu scene: shows the menu, syncs if game services are signed in, applies the
 * saved volumes, plays menu music and clears any input lock.
 */
using UnityEngine;

public class DORDANOR_MenuStart : MonoBehaviour {
	
	public FigMenu mainMenu;
	

	void Start ()
	{
		mainMenu.Show();
		
		if(DORDANOR_PluginManager.instance.IsGameServiceAuthenicated()) {
			Debug.Log("Syncing Game Social");
			FigSync.instance.Sync();
		}
		
		SoundManager.instance.SetSFXVol(DORDANOR_DataManager.instance.sfxVol);
		SoundManager.instance.SetMusicVol(DORDANOR_DataManager.instance.musicVol);
		
		AudioController.PlayMusic("BGM - MainMenu - Main");
		
		FigInputManager.instance.pauseInput = false;
		
	}
	
	void CreateStars() {
		
		
	}
	
	public void Update ()
	{
		
	}
	
	
}
