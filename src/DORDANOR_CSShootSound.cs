/*
 * Plays soundShoot when the sprite's Shoot animation reaches frame 2; frames of other animations
 * are ignored.
 */
using UnityEngine;

public class DORDANOR_CSShootSound : MonoBehaviour
{
	public FigSprite sprite;
	public string soundShoot = "Shotgun";
	
	void Start()
	{
		sprite.RegisterFrameDelegate(new FigSprite.delegateAnimFrame( AnimFrame ));
	}
	
	void AnimFrame(string inAnimSetName, string inAnimName, int inFrameNum)
	{
		switch( inAnimName)
		{
		case "Shoot":
			if( inFrameNum == 2)
			{
				SoundManager.instance.PlaySFX( soundShoot );
			}
			break;
		}
	}	
}
