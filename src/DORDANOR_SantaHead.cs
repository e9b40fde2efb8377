/*
 * A head projectile that flies along its z rotation, trailing Explosion2 effects. Spawning it
 * plays rocket and talk sounds with an explosion, and despawning it shows the end screen.
 */
using UnityEngine;

public class DORDANOR_SantaHead : DORDANOR_WrapTransform {
	
	public int damageAmount = 1;
	
	bool hitWorm = false;	

	float life = 0;
	
	
	public override void PumpUpdate (float deltaTime)
	{
		life += FigGame.instance.speedPercent;
		
		float radians = transform.eulerAngles.z * Mathf.Deg2Rad;
		vX = Mathf.Cos(radians)* speed;
		vY = Mathf.Sin(radians) * speed;
		
		base.PumpUpdate(deltaTime);
		
		// When life's integer part is a multiple of 3, Explosion2 plays whichever branch the
		// random roll picks.
		if((((int)life) % 3)==0)
		{
			if(Random.Range(1,100) < 50)
			{
				MonoSingleton<DORDANOR_FXManager>.instance.Play("Explosion2", this.transform.position,null,1);
			}
			else
			{
				MonoSingleton<DORDANOR_FXManager>.instance.Play("Explosion2", this.transform.position,null,1);
				
			}
		}
	}

	public override void OnSpawned ()
	{
		base.OnSpawned ();
		
		hitWorm = false;
		
		SoundManager.instance.PlaySFX("Obj - Rocket Idle", this.transform.position);
		SoundManager.instance.PlaySFX("Obj - Rocket Explosion", this.transform.position);
		
		
		MonoSingleton<DORDANOR_FXManager>.instance.Play("Explosion", this.transform.position,null,1);
		
		
		SoundManager.instance.PlaySFX("Giant Robot - Talk");
	}

	public override void Despawn ()
	{
		// The end screen is shown before the base despawn runs.
		MonoSingleton<DORDANOR_HUDManager>.instance.endScreen.Show();
		
		base.Despawn ();
	}	


	
}
