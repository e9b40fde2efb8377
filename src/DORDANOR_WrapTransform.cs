/*
 * Base class for pumped world objects that move, die and wrap around a horizontally looping world.
 * Each PumpUpdate checks whether the object is in the camera viewport and ticks a death timer
 * counted in updates. It then moves the object in one of two modes: angle-steered with gravity, or
 * velocity eased toward xSpeed/ySpeed with bounce, walk animation and bobbing. Finally it adds
 * parallax from the camera's x motion and wraps x into the world. Objects with a non-empty
 * spawnPoolName return to PoolManager and are reset in OnSpawned; others are destroyed. Spawner
 * and actor counters are decremented on despawn or destroy and then cleared.
 */
using UnityEngine;

public class DORDANOR_WrapTransform : FigPumpObject {

	[System.NonSerialized]
	public DORDANOR_PlayerCamera cam;
	
	[System.NonSerialized]
	public DORDANOR_SpawnerObject spawnerObject;
	[System.NonSerialized] 
	public FigVar spawnFromActorVar;
	
	/// <summary>
	/// This is true between OnSpawned and despawning; Despawn checks it so a pooled object is
	/// handed back only once per spawn.
	/// </summary>
	bool spawned;
	
	public bool pauseMovement;
	
	/// <summary>
	/// Camera x from the previous update, used to measure how far the camera has moved.
	/// </summary>
	float lastCX = 0;
	
	
	[System.NonSerialized]
	public FigQualityLevel currentQuality;
	
	int lastCellXNum = -1;
	int lastCellYNum = -1;
	
	int lastCellLeftXNum = -1;
	int lastCellRightXNum = -1;
	
	int lastCellLeftXNum2 = -1;
	int lastCellRightXNum2 = -1;
	
	Vector3 lastPosition = Vector3.zero;
	
	[System.NonSerialized]
	public bool isOnCamera;
	
	/// <summary>
	/// A value of 1 means no parallax; otherwise the object shifts by the camera's x change divided
	/// by this.
	/// </summary>
	public float parallaxDivider = 1;
	
	public bool angleControlled;
	
	[System.NonSerialized]
	public float direction;
	
	/// <summary>
	/// This multiplies vX only in eased movement mode, mirroring horizontal motion.
	/// </summary>
	[System.NonSerialized]
	public float xDirection = 1;
	public float fireSpeed;
	
	public float speed;
	
	public float bounciness;
	public float bounceFriction;
	
	float bobSin;
	public float bobSpeed;
	public float bobHeight;
	
	[System.NonSerialized]
	public float xSpeed;
	[System.NonSerialized]
	public float ySpeed;
	/// <summary>
	/// Per-update step, scaled by speedPercent, that moves vX and vY toward xSpeed and ySpeed in
	/// eased mode.
	/// </summary>
	public float acceleration = 0.2f;
	
	public bool animateWalk;
	
	public float vX;
	public float vY;
	
	public float gravity;
	/// <summary>
	/// vY is floored at this value in angle mode, unless it is 0.
	/// </summary>
	public float gravityMax = -1;
	public float spin;
	
	/// <summary>
	/// Lifetime counted in speedPercent units per update; 0 disables timed death.
	/// </summary>
	public float deathTime;
	float deathTimer;
	
	/// <summary>
	/// The final stretch of the lifetime over which the object shrinks from its start scale to
	/// zero.
	/// </summary>
	public float deathScaleTime;
	
	[System.NonSerialized]
	public FigSprite sprite;
	
	public bool dieOnAnimFinish;
	
	public bool dieOffscreen;
	
	Vector3 startScale;
	
	public string spawnPoolName;
	
	// Use this for initialization
	public virtual void Start () {
		PumpRegister(UpdateType.Update, 100);
		
		currentQuality = FigQualityManager.instance.currentQuality;

		cam = DORDANOR_PlayerCamera.instance;
		// Parallax counts camera moves from here on, not from x 0.
		lastCX = cam.transform.position.x;
		
		if (sprite == null) {
			sprite = GetComponent<FigSprite>();
		}
	
		if (deathScaleTime > 0)
			startScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		
		deathTimer = deathTime;
		
		// The z rotation supplies the launch angle for fireSpeed and the steering angle for
		// angle-controlled motion.
		direction = transform.eulerAngles.z;
		if (fireSpeed != 0)
			SetVelocitiesFromAngleAndSpeed(direction, fireSpeed);
		
		if (sprite != null && dieOnAnimFinish) {
			// With dieOnAnimFinish set, finishing any animation calls Despawn, which does nothing
			// unless the object was pool-spawned.
			sprite.RegisterAnimFinishedDelegate(new FigSprite.delegateAnimFinished(DieFromAnimFinish));
		}
	}
	
	public virtual void Despawn ()
	{
		if (spawned) {
			spawned = false;
			PoolManager.Pools[spawnPoolName].Despawn(transform);
		}
	}
	
	public void DieFromAnimFinish(string inAnimSetName, string inAnimName) {
		Despawn();
	}
	
	
	public virtual void OnEMPHit() 
	{
		
	}
	
	public virtual void OnSpawned()
	{
		// A fresh spawn that uses a death shrink gets its scale reset to one, undoing the shrink
		// from its previous life.
		if (spawned == false)
		if (deathScaleTime > 0)
			transform.localScale = Vector3.one;
		
		spawned = true;
		// A reused object counts camera moves from its spawn, not from its last life.
		if (cam != null)
			lastCX = cam.transform.position.x;
		
		deathTimer = deathTime;
		
		direction = transform.eulerAngles.z;
		
		if (fireSpeed != 0)
			SetVelocitiesFromAngleAndSpeed(direction, fireSpeed);

		if (sprite != null) {
			// The reused object's sprite animation starts again from its first frame with its loop
			// count cleared.
			sprite.cFrame = 1;
			sprite.loopTimes = 0;
		}
	}
	
	public virtual void OnDespawned()
	{
		spawned = false;
		
		// Each counter is decremented and then cleared, so a later OnDestroy cannot decrement it a
		// second time.
		if (spawnerObject != null) {	
			spawnerObject.currentSpawnCount--;
			spawnerObject = null;
		}
		
		if (spawnFromActorVar != null) {
			spawnFromActorVar.intValue--;
			spawnFromActorVar = null;
		}
	}
	
	public void DestroyWithFX ()
	{
		// Effects play only if the object was in view on the last update.
		if (isOnCamera)
			DestroyFX();
			
		if (spawnPoolName != string.Empty)
		{	
			Despawn();
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public override void OnDestroy()
	{
		if (spawnerObject != null) {	
			spawnerObject.currentSpawnCount--;
			spawnerObject = null;
		}
		
		if (spawnFromActorVar != null) {
			spawnFromActorVar.intValue--;
			spawnFromActorVar = null;
		}
		base.OnDestroy();
	}
	
	public virtual void DestroyFX ()
	{
	
	}
	
	/// <summary>
	/// Converts degrees to velocity: an angle of 90 and a speed of 5 give vX near 0 and vY 5.
	/// </summary>
	public void SetVelocitiesFromAngleAndSpeed(float inAngle, float inSpeed)
	{
		float radAngle = inAngle * Mathf.Deg2Rad;
			
		vX = Mathf.Cos(radAngle) * inSpeed;
		vY = Mathf.Sin(radAngle) * inSpeed;
	}
	
	public override void PumpUpdate(float deltaTime) {
		// Viewport coordinates run 0..1 across the screen; the 0.1 margin on each side counts
		// objects just past an edge as on camera.
		Vector2 camPos = Camera.main.WorldToViewportPoint(transform.position);
		if (camPos.x >= -0.1f && camPos.x <= 1.1f && camPos.y >= -0.1f && camPos.y <= 1.1f) {
			isOnCamera = true;
		} else {
			isOnCamera = false;
		}
		
		// The rest of this update still runs after the despawn or destroy below.
		if (dieOffscreen && !isOnCamera) {
			if (spawned)
				Despawn();
			else
				Destroy(gameObject);
		}
	
		// Control when this object dies (or when it despawns)
		if (deathTime != 0)
		{
			// The timer ticks by speedPercent, not seconds, so at speedPercent 1 a deathTime of 60
			// lasts 60 updates.
			deathTimer -= FigGame.instance.speedPercent;
			
			if (deathScaleTime > 0 && deathTimer <= deathScaleTime)
				transform.localScale = Vector3.Lerp(startScale, Vector3.zero, 1-(deathTimer/deathScaleTime));
				
			if (deathTimer <= 0)
			{
				if (spawnPoolName != string.Empty)
				{	
					Despawn();
				}
				else
				{
					Destroy(gameObject);
				}
				// The timer is reset so a pooled object starts its next life with a full timer.
				deathTimer = deathTime;
			}
		}
		
		if (!pauseMovement && angleControlled) {
			
			// A positive speed re-derives velocity from direction every update, discarding the
			// gravity added last update; with speed 0, the velocity set from fireSpeed persists
			// and gravity bends it.
			if (speed > 0) {
				// Convert the direction in radians
				float rad = direction * Mathf.Deg2Rad;
				
				vX = Mathf.Cos(rad) * speed;
				vY = Mathf.Sin(rad) * speed;
			}
			
			// Apply gravity
			if (gravity != 0) {
				// Gravity adds to vY each update, and vY is then floored at gravityMax unless that
				// is 0.
				vY += gravity * FigGame.instance.speedPercent;
				
				if (gravityMax != 0 && vY < gravityMax)
					vY = gravityMax;
			}
			
			// The object is rotated to face the step it actually took, measured from its positions
			// before and after the move.
			lastPosition = transform.position;
			
			transform.position += new Vector3 (vX * FigGame.instance.speedPercent, vY *FigGame.instance.speedPercent, 0);
			
			float xDiff = transform.position.x - lastPosition.x;
			float yDiff = transform.position.y - lastPosition.y;
			
			float angle = Mathf.Atan2(yDiff, xDiff);
			
			transform.eulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg);
		} else if (!pauseMovement && !angleControlled) {


			// Control the movement acceleartion
			if (vX != xSpeed) {
				// Velocity steps by acceleration toward the target and snaps once within one step:
				// with vX 0, xSpeed 0.5 and acceleration 0.2, it goes to 0.2 and then snaps to 0.5
				// on the second update.
				if (vX < xSpeed)
					vX += acceleration * FigGame.instance.speedPercent;
				else
					vX -= acceleration * FigGame.instance.speedPercent;
				
				// Clamp it
				if (Mathf.Abs(vX - xSpeed) < acceleration * FigGame.instance.speedPercent)
					vX = xSpeed;
			}
			
	
			if (vY != ySpeed) {
				if (vY < ySpeed)
					vY += acceleration * FigGame.instance.speedPercent;
				else
					vY -= acceleration * FigGame.instance.speedPercent;
				
				// Clamp it
				if (Mathf.Abs(vY - ySpeed) < acceleration * FigGame.instance.speedPercent)
					vY = ySpeed;
			}
	
			if (spin != 0)
				transform.Rotate(0, 0, spin * FigGame.instance.speedPercent);

			// In this mode gravity changes the target ySpeed, so vY eases toward a growing pull
			// rather than changing directly.
			if (gravity != 0)
				ySpeed += gravity * FigGame.instance.speedPercent;

			if (animateWalk) {
				if (vX != 0) {
					// Moving right flips the sprite in x; moving left unflips it.
					if (vX > 0) {
						if (sprite.flippedX == false) {
							sprite.flippedX = true;
						}					
					} else {
						if (sprite.flippedX == true) {
							sprite.flippedX = false;
						}		
					}
					
					// Apply a new animation
					sprite.SetAnimWithName("Walking");
					
					// The walk animation speeds up with horizontal speed: a vX of 5 gives a
					// frame-rate multiplier of 1.
					sprite.frameRateMult = 0.5f + (Mathf.Abs(vX) / 10f);
				} else {
					sprite.SetAnimWithName("Idle");
				}
			}
			
			// Bounce off the ground
			if (bounciness > 0) {
				// The ground line is y = -sprite.scale.y / 2; an object below it is snapped back
				// onto it.
				if (transform.position.y < 0-(sprite.scale.y/2f)) {

					transform.position = new Vector3(transform.position.x, 0-(sprite.scale.y/2f), transform.position.z);
				
					// Reflect and damp: a vY of -4 with bounciness 0.5 becomes 2, and bounces of
					// 0.2 or less stop. The targets are then reset to the new velocity so easing
					// does not cancel the bounce.
					vY *= -1;
					vY *= bounciness;
					vX *= bounceFriction;
					
					if (Mathf.Abs(vY) <= 0.2f)
						vY = 0;
					
					// Any vY under 0.2, a stopped bounce included, also slows vX by 20%.
					if (vY < 0.2f)
						vX *= 0.8f;
					
					
					xSpeed = vX;
					ySpeed = vY;
					
					// Spin follows horizontal speed with the opposite sign, at twice its size.
					spin = xSpeed * -2;
					
					
				}
			}
			
			// Pause motion when we are at the ground
			if (transform.position.y < 0-(sprite.scale.y/2f) && Mathf.Abs(vY) <= 0.05f && Mathf.Abs(vX) <= 0.05f) {
				// Once the object is below the ground line with both speeds within 0.05, eased
				// movement stops; nothing in this class clears pauseMovement again.
				pauseMovement = true;
			}
	
			// Move the sprite
			transform.position += new Vector3(vX *xDirection * FigGame.instance.speedPercent, vY * FigGame.instance.speedPercent, 0);

			if (bobHeight != 0 && bobSpeed > 0) {
				// The bob phase is in degrees, advanced by bobSpeed each update and kept within
				// 0..360.
				bobSin += bobSpeed;
				
				if (bobSin > 360)
					bobSin -= 360;
				
				transform.position += new Vector3(0, Mathf.Sin(bobSin*Mathf.Deg2Rad)*bobHeight , 0);
			} 
		}
		
		float camX = cam.transform.position.x;			
		// A jump of 2000 or more in camera x means the camera wrapped across the world edge, so
		// adding or subtracting worldWidth recovers the small real move.
		float xChange = camX - lastCX;
		
		// Clamp the xchange so we dont see it flash
		if (xChange >= 2000f) xChange -= DORDANOR_PlayerCamera.worldWidth;
		if (xChange <= -2000f) xChange += DORDANOR_PlayerCamera.worldWidth;
		
		// With divider 4, a camera move of 8 shifts the object 2 along with the camera.
		if (parallaxDivider != 1f)
			transform.position += new Vector3(xChange/parallaxDivider,0,0);
		
		// Make sure we wrap with the divider in mind
		UpdateWrapMovement();
		
		
		// This is saved after wrapping, so the next update measures only the next camera move.
		lastCX = camX;
	}
	
	/// <summary>
	/// Puts x into 0..worldWidth, then moves objects near the far edge over to the camera's side.
	/// With the camera at x 560 or less, objects at 2000 or more shift left by worldWidth. With the
	/// camera at 2000 or more, objects at 500 or less shift right.
	/// </summary>
	public void UpdateWrapMovement() {
		float camX = cam.transform.position.x;

		// Not Moving into a leveled screen, we are wrapping the entire time
		
		// Clamp the sprites X
		while (transform.position.x > DORDANOR_PlayerCamera.worldWidth)
			transform.position -= new Vector3(DORDANOR_PlayerCamera.worldWidth, 0, 0);
		
		while (transform.position.x < 0)
			transform.position += new Vector3(DORDANOR_PlayerCamera.worldWidth, 0, 0);
			
		// Wrap where the camera is going
		if (camX <= 560)
		{
			if (transform.position.x >= 2000)
				transform.position -= new Vector3(DORDANOR_PlayerCamera.worldWidth, 0, 0);
		}
		
		if (camX >= 2000)
		{
			if (transform.position.x <= 500)
				transform.position += new Vector3(DORDANOR_PlayerCamera.worldWidth, 0, 0);
		}
	}
	
	void OnApplicationQuit() {
		spawned = false;
		isOnCamera = false;
		Destroy(gameObject);
	}
	
}
