/*
 * Turns a trigger touch by the object tagged WojiraMouth into one of three player reactions chosen
 * by bounceType; only Bounce uses bounceSpeed, and other tags do nothing.
 */
using UnityEngine;

public class DORDANOR_BounceCollider : MonoBehaviour
{
	public enum BounceType
	{
		HorizBump,
		Bounce,
		VertBump,
	}

	public BounceType bounceType;

	public float bounceSpeed;

	public void OnTriggerEnter( Collider inCollider)
	{
		if( inCollider.tag == "WojiraMouth")
		{
			switch( bounceType)
			{
			case BounceType.VertBump:
				DORDANOR_Player.instance.VertReverseBump();
				break;
			case BounceType.HorizBump:
				DORDANOR_Player.instance.AutoBumpHorizDeflect();
				break;
			case BounceType.Bounce:
				DORDANOR_Player.instance.BounceWithSpeed(bounceSpeed);
				break;
			}
		}
		
	}
}
