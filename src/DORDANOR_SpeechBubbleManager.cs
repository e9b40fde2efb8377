using UnityEngine;

/// <summary>
/// Shows one speech bubble over an object. ShowSpeechBubble looks its text up in speechTexts under
/// "Speaker_Message" and hides it after showTime seconds; a cutscene bubble stays until
/// CSSpeechBubbleDeactivate.
/// </summary>
public class DORDANOR_SpeechBubbleManager : MonoSingleton<DORDANOR_SpeechBubbleManager>
{
	public GameObject bubble;
	public FigSpriteLabel bubbleLabel;
	public FigVarList speechTexts;
	public Vector3 offset = new Vector3(0, 40, -5);
	public float showTime = 3f;
	Transform target;

	public void ShowSpeechBubble(string inSpeaker, string inMessage, Transform inTarget)
	{
		string key = inSpeaker + "_" + inMessage;
		if (speechTexts == null || !speechTexts.VarExists(key))
		{
			Debug.LogError("No speech for " + key);
			return;
		}
		Show(speechTexts.GetVar(key).String(), inTarget);
		CancelInvoke();
		Invoke("CSSpeechBubbleDeactivate", showTime);
	}

	public void CSSpeechBubble(string inText, Transform inTarget)
	{
		CancelInvoke();
		Show(inText, inTarget);
	}

	public void CSSpeechBubbleDeactivate()
	{
		target = null;
		bubble.SetActive(false);
	}

	void Show(string inText, Transform inTarget)
	{
		target = inTarget;
		bubble.SetActive(true);
		bubbleLabel.text = inText;
		LateUpdate();
	}

	void LateUpdate()
	{
		if (target != null)
			bubble.transform.position = target.position + offset;
	}
}
