/*
 * On destroy, shows the Hick2 FriendEaten bubble above RedNeck2, but only if that object was found
 * at start and a speech bubble manager exists.
 */
using UnityEngine;

public class DORDANOR_CSHick1SpeechTrigger : MonoBehaviour
{
	public GameObject hick2;
	

	// Use this for initialization
	void Start()
	{
		hick2 = GameObject.Find("RedNeck2");

		
	}
	
	void OnDestroy()
	{
		if( MonoSingleton<DORDANOR_SpeechBubbleManager>.instance == null)
		{
			return;
		}
		
		if( hick2 != null)
		{
			MonoSingleton<DORDANOR_SpeechBubbleManager>.instance.ShowSpeechBubble("Hick2", "FriendEaten", hick2.transform);
		}
	}
}
