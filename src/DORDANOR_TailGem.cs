/*
 * Pumped update that drives a tail gem's charged overlay sprite. The overlay is hidden when the
 * gem is neither charged nor overcharged. When overcharged, it plays "OverCharged" with an alpha
 * that tracks chargeLevel. When only charged, it plays "Charged" with an alpha that pulses between
 * about 0.5 and 1.
 */
using UnityEngine;

[System.Serializable]
public class DORDANOR_TailGem : FigPumpObject {
	
	public bool isCharged = true;
	public bool isOverCharged;
	
	public FigSprite spriteEmpty;
	public FigSprite spriteCharged;
	
	public float chargeLevel = 1;
	
	private float cSin;
	
	private float throbSpeed = 200f;
	
	private float alphaDir = 1;
	private float cAlpha = 0.5f;
	
	// Use this for initialization
	void Start () {
		PumpRegister(UpdateType.Update, 0);
	}

	public override void PumpUpdate (float deltaTime)
	{
		transform.localPosition = Vector3.zero;
	
		// The overlay is turned off only when neither flag is set; otherwise it is kept just in
		// front of the gem.
		if (!isCharged && !isOverCharged && spriteCharged.active) {
			spriteCharged.active = false;
		} else {
			spriteCharged.transform.localPosition = new Vector3(0, 0, -0.1f);
		}
		
		if (isOverCharged) {
			// Alpha is chargeLevel divided by 30, so a chargeLevel of 15 gives 0.5 and 30 gives
			// full opacity.
			cAlpha = chargeLevel/30f;
			alphaDir = 1f;
			spriteCharged.active = true;
			
			spriteCharged.color = new Color(1,1,1,cAlpha);
			spriteCharged.SetAnimWithName("OverCharged");
			
		}
		else if (isCharged) {
			
			spriteCharged.SetAnimWithName("Charged");
			 
			if (!spriteCharged.active) {
				spriteCharged.active = true;
				// Each time the overlay reappears, the pulse restarts at half alpha, rising.
				cAlpha = 0.5f;
				alphaDir = 1f;
			}
			
			// The direction flips at each end, so alpha climbs from 0.5 to 1 and falls back, by
			// one unit per unit of deltaTime.
			if (cAlpha >= 1)
				alphaDir = -1;
			else if (cAlpha <= 0.5f)
				alphaDir = 1;
			
			cAlpha += deltaTime * alphaDir;
			
			spriteCharged.color = new Color(1,1,1,cAlpha);

		}
		
		base.PumpUpdate(deltaTime);
	}
}
