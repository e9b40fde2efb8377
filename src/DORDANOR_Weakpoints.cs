/*
 * Hittable weak point on a robot, opened and closed from outside. Its collider starts shrunk to
 * zero and takes hits only while open and off cooldown. Each hit starts a hitDelay cooldown, tints
 * the sprite and removes HP. A hit arriving once HP is zero or less destroys it, and destruction
 * tells the robot to subtract a weak point.
 */
using UnityEngine;

public class DORDANOR_Weakpoints : MonoBehaviour {
	public GameObject robot;
	public int HP;
	
	public FigSprite sprite;
	
	public BoxCollider myColldier;
	
	public Vector3 colliderSize;
	
	public bool canBeHit;
	
	public bool isClosed;
	
	public float hitDelay;
	float hitTimer;
	
	public void Awake()
	{
		sprite = transform.GetComponent<FigSprite>();
		myColldier = GetComponent<BoxCollider>();
		
		// The authored collider size is saved so SetWeakpointOpen can restore it; until then the
		// box has zero size.
		colliderSize = myColldier.size;
		myColldier.size = new Vector3(0,0,0);
		
		sprite.SetAnimWithName("Start");	
		
		canBeHit = true;
	}
	
	public void Start () {
	
	}
	
	public void WeakPointSetAnim(string inAnim)
	{
		Debug.Log(inAnim);
		sprite.SetAnimWithName(inAnim);
	}
	
	public void SetWeakpointOpen()
	{
		isClosed = false;
		
		sprite.SetAnimWithName("Open");

		myColldier.active = true;
		
		myColldier.size = colliderSize;

	}
	
	public void SetWeakpointClose()
	{
		isClosed = true;
		
		sprite.SetAnimWithName("Close");
		
		myColldier.size = new Vector3(0,0,0);
		
	}
	
	
	public void SetWeakpointIdle()
	{
		sprite.SetAnimWithName("Start");
	}
	
	void OnDestroy()
	{
		// This runs on any destruction of the object, scene unload included, and it needs robot to
		// carry a DORDANOR_GiantRobot.
		robot.GetComponent<DORDANOR_GiantRobot>().SubtrackWeakpoint();
	}
	
	void OnTriggerEnter(Collider inCollider)
	{
		
		// Any collider tag counts as a hit; the tags only change the damage dealt and whether the
		// screen shakes.
		if (!isClosed && canBeHit) 
		{
			canBeHit = false;
			
			hitTimer = hitDelay;
			
			// The killing blow is the hit that arrives after HP reaches zero: with HP 2, two plain
			// hits bring it to 0 and a third destroys it. A freeze hit takes 3, so HP can go
			// negative.
			if(HP > 0) 
			{	if(inCollider.tag == "WojiraFreeze")
				{
					HP -= 3;
				}
				else
				{
					HP--;
				}
				// Every hit except one from the mouth shakes the screen.
				if(inCollider.tag != "WojiraMouth")
					DORDANOR_PlayerCamera.instance.ScreenShake (0.35f);
			
				MonoSingleton<DORDANOR_FXManager>.instance.Play("Explosion", transform.position);
				
				SoundManager.instance.PlaySFX("WeakPoint - Hit",transform.position);
			} 
			else 
			{
				SoundManager.instance.PlaySFX("WeakPoint - Explode",transform.position);
				MonoSingleton<DORDANOR_FXManager>.instance.Play("Explosion2", transform.position);
				
				Destroy(gameObject);
			}
		}
	}
	
	void Update()
	{
		// The cooldown counts down only while the weak point is open, so closing it mid-cooldown
		// freezes both the timer and the red tint.
		if (!canBeHit && !isClosed) {
			if (hitTimer <= 0) {
				canBeHit = true;
				sprite.color = new Color(255, 255, 255, 255);
			} else {
				sprite.color = new Color(255, 0, 0, 255);
				hitTimer -= Time.deltaTime;
			}
		}
	}
}
