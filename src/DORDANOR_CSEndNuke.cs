/*
 * Drives the end-cutscene nuke on top of the wrap-transform motion: at start the camera follows it
 * at zoom 2 and, if spawned above y 0, it falls. Once it reaches the ground, each update plays
 * periodic explosions and counts down transitionDelay, after which the ending starts and the nuke
 * is destroyed with effects. Touching the worm's mouth damages the player once per spawn.
 */
using UnityEngine;

// SCRIPT for nuke in end cutscene
public class DORDANOR_CSEndNuke : DORDANOR_WrapTransform
{	
	public DORDANOR_PlayerCamera playerCam;
    private Transform myTransform;
	public string landSound;
	public string landAnim;
	public string explodeSound;
    private FigSprite sprite;
	
	public bool isFalling;
	public bool isParachute;
	public bool explodeOnLand;
	
	public float CSin;
	public float transitionDelay;
    
    public int damageAmount = 1;
	
	private float life;
	bool hitWorm = false;

	public override void Start()
	{
		base.Start();
		
		playerCam = DORDANOR_PlayerCamera.instance;
		myTransform = transform;
		sprite = GetComponent<FigSprite>();
	
		playerCam.targetObj = transform;
		playerCam.zoomToSpeed = 1f;
		playerCam.zoomTo = 2f;
		
		SoundManager.instance.PlaySFX( "Wpn - Nuke", 1f, transform);
		
		// A nuke spawned at or below 0 never falls, so the ending is never started from here.
		if( myTransform.position.y > 0f)
		{
			isFalling = true;
			sprite.SetAnimWithName( "Fall" );
		}
	}

	public override void PumpUpdate( float deltaTime)
	{
		base.PumpUpdate( deltaTime );
		
		if( isFalling )
		{
			pauseMovement = false;
			
			if( myTransform.position.y <= 0f)
			{
				gravity = -0.1f;
				vY = -4f;
				
                life += FigGame.instance.speedPercent;
                // life grows by speedPercent, and an explosion fires when its whole part is a
                // multiple of 3: at 1 per update that is every third update, at 0.5 it is two
                // updates in every six.
                if((int)life % 3 == 0)
                {
                    MonoSingleton<DORDANOR_FXManager>.instance.Play("Explosion", transform.position, null, 1);
                    SoundManager.instance.PlaySFX("Vehicle - Explosion", transform.position);                    
                }
                                
				
				if(transitionDelay <= 0f)
				{
					DORDANOR_CutsceneControl.instance.StartEnding();
					DestroyWithFX();
				}
				else
				{
					// The countdown uses Time.deltaTime rather than the deltaTime passed to
					// PumpUpdate.
					transitionDelay -= Time.deltaTime;	
				}
			}
		}
	}
	
	public override void OnSpawned()
	{
		base.OnSpawned();
		// Cleared on each spawn so a reused nuke can damage the player again.
		hitWorm = false;
	}
	
	public override void DestroyFX() 
	{
		if( explodeSound != string.Empty)
		{
			SoundManager.instance.PlaySFX( explodeSound, transform.position);
		}
		else
		{
			SoundManager.instance.PlaySFX( "Obj - Rocket Explosion", transform.position);
		}
        MonoSingleton<DORDANOR_FXManager>.instance.Play("Explosion", transform.position, null, 1);
	}
	
    void OnTriggerEnter(Collider inCollider)
    {
		// Only the first touch of the worm's mouth deals damage; other colliders pass.
		if( hitWorm || inCollider.tag != "WojiraMouth")
		{
			return;
		}
		hitWorm = true;
		
        // Did I hit Wojira
        DORDANOR_Player.instance.SubHealth( damageAmount);
        DestroyWithFX();
    }
}
