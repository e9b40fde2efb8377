/*
 * A projectile pushed once by a physics impulse at spawn that leaves a random rocket trail. On
 * first touching the worm's mouth it damages the player, explodes and destroys itself.
 */
using UnityEngine;

public class DORDANOR_GiantRobot_BouncyMines : DORDANOR_WrapTransform {
	
	public int damageAmount = 1;
	
	bool hitWorm = false;	

	float life = 0;
	public override void PumpUpdate (float deltaTime)
	{
		life += FigGame.instance.speedPercent;
		base.PumpUpdate(deltaTime);
		
		// With speedPercent 0.5, life's integer part runs 0,1,1,2,2,3,3, so trail debris appears
		// on frames where it is a multiple of 3.
		if((((int)life) % 3)==0)
		{
			// Range(1,100) returns 1 to 99, so RocketTrail1 takes 49 of the 99 values.
			if(Random.Range(1,100) < 50)
			{
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(this.transform.position,1,"RocketTrail1");
			}
			else
			{
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(this.transform.position,1,"RocketTrail2");
			}
		}
	}

	public override void OnSpawned ()
	{
		base.OnSpawned ();
		
		hitWorm = false;
		
		GetComponent<Rigidbody>().AddForce(transform.right*speed, ForceMode.Impulse);
	}
	
	void OnTriggerEnter(Collider inCollider)
	{
		// Only the first contact with the worm's mouth per spawn hurts the player. OnSpawned clears
		// the flag.
		if(hitWorm || inCollider.tag != "WojiraMouth")
			return;
		
		hitWorm = true;
		
		DORDANOR_Player.instance.SubHealth(damageAmount);
		
		SoundManager.instance.PlaySFX("Obj - Rocket Explosion", this.transform.position);
		
		MonoSingleton<DORDANOR_FXManager>.instance.Play("Explosion", this.transform.position,null,1);
		
		DestroyWithFX();
	}
	
}
