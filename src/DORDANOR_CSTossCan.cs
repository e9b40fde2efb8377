/*
 * When the ThrowCan animation reaches frame 5, plays the toss sound and throws a new can from a
 * fixed world point with a random leftward speed and spin.
 */
using UnityEngine;

public class DORDANOR_CSTossCan : MonoBehaviour
{
	public FigSprite sprite;
	public GameObject prefabCan;
	public string soundTossCan = "ThrowCan";
	
	void Start()
	{
		sprite.RegisterFrameDelegate(new FigSprite.delegateAnimFrame( AnimFrame ));
	}
	
	void AnimFrame(string inAnimSetName, string inAnimName, int inFrameNum)
	{
		switch( inAnimName)
		{
		case "ThrowCan":
			if( inFrameNum == 5)
			{
				SoundManager.instance.PlaySFX( soundTossCan );
				
				GameObject newCan = (GameObject)Instantiate( prefabCan, new Vector3(-14f, 25f, 0f), Quaternion.EulerAngles(new Vector3(0f, 0f, 50f)) );
				DORDANOR_WrapTransform trans = newCan.GetComponent<DORDANOR_WrapTransform>();
				// Random.value lies in 0 to 1, giving an x speed from -2 to -3.5 and a spin from
				// 15 to 45.
				trans.xSpeed = -2f -1.5f * Random.value;
				trans.ySpeed = 1.5f;
				trans.spin = 15f + 30f * Random.value;
			}
			break;
		}
	}	
}
