/*
 * A persistent handler for application lifecycle events. Going to the background or quitting saves
 * local data and the sync store, and backgrounding also pauses the game. Resuming or regaining
 * focus unpauses the game and re-enables input; losing focus only logs.
 */
using UnityEngine;

public class DORDANOR_MenuApplicationHandler : MonoBehaviour 
{
	public bool pauseInEditor = true;

	void Awake()
	{
		// Renames the object to the class name and keeps it across scene loads.
		gameObject.name = GetType().ToString();
		DontDestroyOnLoad(this);
	}

	public void OnApplicationPause(bool inPause)
	{
		Debug.Log("Game is background: " + inPause);
		
		if(inPause)
		{
			DORDANOR_DataManager.instance.Save();
			FigSync.instance.Save();
			
			if(!FigGame.paused)
			{
				Debug.Log ("Pausing Game!");
			}
			else
			{
				SoundManager.instance.PauseMusic();
			}

			FigGame.instance.PauseGame();
		}
		else
		{
			FigGame.instance.UnpauseGame();
			
			FigInputManager.instance.pauseInput = false;
			
			Debug.Log ("Unpausing Game!");
			Debug.Log ("Input is : " + FigInputManager.instance.pauseInput + " Game is: " +  FigGame.paused);
		}
	}
	
	public void OnApplicationFocus(bool focus)
	{
		Debug.Log("Game focus is: " + focus);
		
		if(focus)
		{
			FigGame.instance.UnpauseGame();
			
			FigInputManager.instance.pauseInput = false;
		}
		else
		{
			Debug.Log ("Input is : " + FigInputManager.instance.pauseInput + " Game is: " +  FigGame.paused);
		}		
	}
	
	public void OnApplicationQuit()
	{
		// save prefs/state
		DORDANOR_DataManager.instance.Save();
		FigSync.instance.Save();
		
		Debug.Log ("Game has quit!");
	}
}
