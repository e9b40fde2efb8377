/*
 * Wrapping pickup that reacts only to a collider tagged WojiraMouth. On contact it plays a sound,
 * adds timeAmount to the spawner's bonus-mode timer and shows floating text. It is then destroyed,
 * with debris if it is on camera.
 */
using UnityEngine;

public class DORDANOR_TimeClock : DORDANOR_WrapTransform {

	public int timeAmount = 3000;
	
	void OnTriggerEnter(Collider inCollider) {
		// Time Clock
		if (inCollider.tag != "WojiraMouth")
			return;

		SoundManager.instance.PlaySFX("Menu - Carousel");
		DORDANOR_Spawner.instance.bonusModeTimer += timeAmount;
		
		// The text divides by 30 using integer division, so the default 3000 shows "+100 SECONDS"
		// and 3010 also shows 100.
		MonoSingleton<DORDANOR_HUDManager>.instance.FloatingText("+"+(timeAmount/30)+" SECONDS", transform.position);
		
		
		DestroyWithFX();
	}
	
	public override void DestroyFX ()
	{
    	FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(transform.position, 10, "TimeClockExplode");
	}
	
}
