/*
 * On destroy, shows the Hick1 FriendEaten bubble above RedNeck1, but only if that object was found
 * at start and a speech bubble manager exists.
 */
using UnityEngine;

public class DORDANOR_CSHick2SpeechTrigger : MonoBehaviour
{
	public GameObject hick1;
	
	// Use this for initialization
	void Start()
	{
		hick1 = GameObject.Find("RedNeck1");
	}
	
	void OnDestroy()
	{
		if( MonoSingleton<DORDANOR_SpeechBubbleManager>.instance == null)
		{
			return;
		}
		
		if( hick1 != null)
		{
			MonoSingleton<DORDANOR_SpeechBubbleManager>.instance.ShowSpeechBubble("Hick1", "FriendEaten", hick1.transform);
		}
	}	
}
