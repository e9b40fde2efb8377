/*
 * Wrapping obstacle that, when touched by a collider tagged WojiraMouth, takes damageAmount from
 * the player's health and is destroyed; on camera it also plays a hit sound, debris and an
 * explosion.
 */
using UnityEngine;

public class DORDANOR_UndergroundRocks : DORDANOR_WrapTransform {

	public int damageAmount = 1;
	
	void OnTriggerEnter(Collider inCollider) {
		if (inCollider.tag != "WojiraMouth")
			return;
		
		DORDANOR_Player.instance.SubHealth(damageAmount);
		
		DestroyWithFX();
	}
	
	public override void DestroyFX ()
	{
		SoundManager.instance.PlaySFX("Worm - Hit");
    	FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(transform.position, 10, "RockExplode");
		MonoSingleton<DORDANOR_FXManager>.instance.Play("Explosion", transform.position);
	}
	
}
