/*
 * A missile that steers by its z rotation and leaves a random rocket trail. On first touching the
 * worm's mouth it damages the player and is destroyed with an explosion effect.
 */
using UnityEngine;

public class DORDANOR_GiantRobot_RockMissiles : DORDANOR_WrapTransform {
	
	public int damageAmount = 1;
	
	bool hitWorm = false;	

	float life = 0;
	

	public override void PumpUpdate (float deltaTime)
	{
		life += FigGame.instance.speedPercent;
		
		float radians = transform.eulerAngles.z * Mathf.Deg2Rad;
		// Velocity is recomputed from the heading on each pump, before base.PumpUpdate runs; for
		// example, z = 90 gives vX ≈ 0 and vY = speed.
		vX = Mathf.Cos(radians)* speed;
		vY = Mathf.Sin(radians) * speed;
		
		base.PumpUpdate(deltaTime);
		
		if((((int)life) % 3)==0)
		{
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
		// direction takes the y rotation, not the z angle used for velocity.
		direction = transform.eulerAngles.y;
		hitWorm = false;
	}
	
	void OnTriggerEnter(Collider inCollider)
	{
		// Damage is dealt once per spawn, by the worm's mouth.
		if(hitWorm || inCollider.tag != "WojiraMouth")
			return;
		
		hitWorm = true;
		
		DORDANOR_Player.instance.SubHealth(damageAmount);
		
		DestroyWithFX();
	}
	
	public override void DestroyFX ()
	{
    	MonoSingleton<DORDANOR_FXManager>.instance.Play("Explosion", this.transform.position, null, 1);
	}
}
