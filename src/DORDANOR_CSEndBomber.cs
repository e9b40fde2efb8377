/*
 * On start, switches the HUD to cutscene mode, stops music and has the camera follow this object,
 * zooming to 1.25.
 */
using UnityEngine;

public class DORDANOR_CSEndBomber : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		MonoSingleton<DORDANOR_HUDManager>.instance.SetCutsceneMode( true );
	
		SoundManager.instance.StopMusic();
		
		DORDANOR_PlayerCamera.instance.targetObj = transform;
		DORDANOR_PlayerCamera.instance.zoomToSpeed = 1f;
		DORDANOR_PlayerCamera.instance.zoomTo = 1.25f;
	}
}
