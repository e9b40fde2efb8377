/*
 * Keeps one object alive across scene loads to react when the app goes to the background: outside
 * cutscenes it saves game and sync data, syncs, and shows the pause menu, or only pauses music if
 * the game is already paused; in a cutscene it pauses the game instead. On return it unpauses
 * unless the game was paused outside a cutscene, and quitting saves both stores.
 */
using UnityEngine;

public class DORDANOR_ApplicationHandler : MonoBehaviour
{
    public FigMenu pauseMenu;
    public bool pauseInEditor = true;

    private void Awake()
    {
        // Renames the object to its class name, DORDANOR_ApplicationHandler.
        gameObject.name = GetType().ToString();
        DontDestroyOnLoad(this);
    }

    public void OnApplicationPause(bool inPause)
    {
        if( pauseInEditor)
        {
            Debug.Log("Game is background: " + inPause);
            
            // NOTE:  It seems on Android through Unity, the focus message doesn't arrive.
            //        Yet TOUCHING the screen out of focus, will call an OnUnapplicationPause(false) before the next application focus
            if( inPause)
            {
                if( MonoSingleton<DORDANOR_HUDManager>.instance.inCutscene == false )
                {
                    DORDANOR_DataManager.instance.Save();
                    FigSync.instance.Save();
                    FigSync.instance.Sync();
                    
                    if ( FigGame.paused == false)
                    {
                        pauseMenu.Show();
                    }
                    else
                    {
                        SoundManager.instance.PauseMusic();
                    }                
                }
                else
                {
                    FigGame.instance.PauseGame();                
                }
            }
            else
            {
                if( FigGame.paused == false || MonoSingleton<DORDANOR_HUDManager>.instance.inCutscene == true)
                {
                    FigGame.instance.UnpauseGame();
                }
            }
        }
        else
        {
            // With pauseInEditor off nothing is saved or shown, and the same unpause rule runs for
            // both pausing and resuming.
            if( FigGame.paused == false || MonoSingleton<DORDANOR_HUDManager>.instance.inCutscene == true)
            {
                FigGame.instance.UnpauseGame();
            }            
        }
    }

    public void OnApplicationFocus(bool focus)
    {
        Debug.Log("Game focus is: " + focus);
    }
	
	public void OnApplicationQuit()
	{
		DORDANOR_DataManager.instance.Save();
        FigSync.instance.Save();
        
        Debug.Log("Game has quit!");
	}
}
