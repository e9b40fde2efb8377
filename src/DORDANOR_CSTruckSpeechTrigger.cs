/*
 * Finds both hicks by name at start and plays the truck idle sound. On destroy, if a speech bubble
 * manager exists, it shows one TruckDestroyed bubble: for the first hick if found, otherwise for
 * the second.
 */
using UnityEngine;

public class DORDANOR_CSTruckSpeechTrigger : MonoBehaviour
{
	public GameObject hick1;
	public GameObject hick2;
	

	// Use this for initialization
	void Start()
	{
		hick1 = GameObject.Find("RedNeck1");
		hick2 = GameObject.Find("RedNeck2");

		SoundManager.instance.PlaySFX( "Truck - Idle", 1f, transform );
	}
	
	void OnDestroy()
	{
		if( MonoSingleton<DORDANOR_SpeechBubbleManager>.instance == null)
		{
			return;
		}
		
		if( hick1 != null)
		{
			MonoSingleton<DORDANOR_SpeechBubbleManager>.instance.ShowSpeechBubble("Hick1", "TruckDestroyed", hick1.transform);
		}
		else if( hick2 != null)
		{
			MonoSingleton<DORDANOR_SpeechBubbleManager>.instance.ShowSpeechBubble("Hick2", "TruckDestroyed", hick2.transform);
		}
	}
}
