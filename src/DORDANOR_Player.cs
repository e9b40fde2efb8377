/*
 * Drives the player worm. Each PumpUpdate call steers and moves a head point that is either
 * underground, where throttle and friction set its speed, or airborne, where gravity and a
 * steer-limited velocity take over. Crossing SEALEVEL switches between the two and settles launch
 * boosts, pile-driver impacts and combo scoring. Tail segments are placed by walking back along a
 * buffer of recent head positions. The input overrides (ButtonPress, ButtonRelease, InputMovement)
 * only set flags, targets or abilities that the next PumpUpdate consumes. Start must run first
 * because it allocates the history and tail arrays that PumpUpdate indexes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using FirstN64;


[System.Serializable]
public class DORDANOR_Player : FigPumpObject
{
	
	
	/// <summary>
	/// Size of the head-position history buffer. The tail-placement loop in PumpUpdate walks at
	/// most 599 steps of it, which assumes 600 entries.
	/// </summary>
	private static int HISTORYMAX = 600;
	
	
	/// <summary>
	/// Set in OnEnable and cleared in OnDestroy, so other components reach the active worm through
	/// this field.
	/// </summary>
	public static DORDANOR_Player instance;
	public int maxPosHistory = 10;
	/// <summary>
	/// Transform positions of recent frames, newest at index 0, shifted one place every PumpUpdate.
	/// Its length is fixed in Start from maxPosHistory.
	/// </summary>
	public Vector3[] lastPosHistory;
	
	/// <summary>
	/// Zero on most frames. On a frame where the head wraps around the world, it holds the
	/// world-width offset that was applied.
	/// </summary>
	public float shiftX = 0;

	/// <summary>
	/// SubHealth sets this to 20. It counts down by the frame scale and drives the red-to-white
	/// tint of the head.
	/// </summary>
	private float hurtTimer;
	private bool beamActive;
	
	
	private AudioObject audioGroundLoop;
	public Rigidbody mouthRigidbody;
	public RigidBodyFollow mouthRigidbodyFollow;
	
	// User Input Movement
	private Vector3 inputMovement;
	
	public FigSprite headSprite;
	public FigSprite tailSegmentPrefab;
	public GameObject highlightSegmentPrefab;
	public GameObject trailPrefab;
	public GameObject spitFireballPrefab;
	public GameObject spitAcidPrefab;
	public GameObject spitFirePrefab;
	public GameObject iceSpikePrefab;
	
	public GameObject pileDriverFlameSprite;
	
	public TimeTrailRenderer tunnelRenderer;
	
	public bool foodDetected = false;
	
	/// <summary>
	/// Gem i is parented to tailSegments[i + 1], and PumpUpdate tops this list up to the data
	/// manager's tailGemsMax every frame.
	/// </summary>
	public List<DORDANOR_TailGem> tailGems = new List<DORDANOR_TailGem>();
	public GameObject tailGemPrefab;
	
	public DORDANOR_Beam freezeBeam;
	
	public float convertedDirection = 0;
	
	public bool godMode = false;
	public bool invincible = false;
	public bool useHighlights;	
	public bool pileDriverMode;
	private bool canEngagePileDriver = false;
	/// <summary>
	/// Starts at pileDriverSpeed when the meteor begins and grows by 10 per airborne frame while
	/// pileDriverMode is on.
	/// </summary>
	private float cPileDriverSpeed;
	
	/// <summary>
	/// Meteor needs speed of at least 8, a heading between 225 and 315 degrees, and posY at least
	/// 128 above SEALEVEL. The same test appears in ButtonPress and UpdateControlUI.
	/// </summary>
	private float pileDriverSpeed = 40;
	private float pileDriverEngageSpeed = 8;
	private float pileDriverEngageHeight = 128;
	
	
	
	
	
	[NonSerialized]
	public float visualScale = 1f;
	[NonSerialized]
	public int length = 5;
	[NonSerialized]
	public int lengthMax = 30;
	private float acceleration = .4f;
	private float groundFriction = .4f;
	private float topSpeed = 15;
	private float lowSpeed = 6;
	/// <summary>
	/// Lengths beyond this count no longer raise cLengthMult, so speed stops scaling with growth
	/// past 23 segments.
	/// </summary>
	private float topSegmentThatAffectsSpeed = 23;
	private float launchBoost = 3;
	
	private float dashTopSpeed = 14;
	[NonSerialized]
	public int humansBeforeGrow;
	[NonSerialized]
	public int humansCurrent;
	/// <summary>
	/// While dashCounter is at least dashDelay - dashLength (30), the underground speed range
	/// switches to the dash values.
	/// </summary>
	private int dashDelay = 45;
	private int dashLength = 15;
	private float dashAdd;
	private float dashDecrement;
	private float dashCounter;
	private float dashLowSpeed = 9;
	private float landTopSpeed = 20;
	
	/// <summary>
	/// In TAP mode turnSpeed grows by directionHeld * 5 per frame and is clamped to ±10 underground
	/// or ±4 in the air.
	/// </summary>
	private float turnAcceleration = 5;
	private float turnMax = 10;
	private float jumpTurnMax = 4;
	private float jumpTurnAcceleration = .2f;
	
	private int spitSpeed = 12;
	
	
	private float tweakRange = 75f;
	private int lengthMin = 0;
	/// <summary>
	/// Fraction of the length range used to scale speeds and spacing, from 0 up to 23/30 ≈ 0.77
	/// because of the cap above.
	/// </summary>
	public float cLengthMult = 0;
	
	private float segmentDistanceMax;
	private float segmentDistanceMaxStretch;
	
	/// <summary>
	/// Subtracted from ySpeed every airborne frame, scaled by the frame factor.
	/// </summary>
	private float gravity = .35f; 
	
	private float crustThickness = 15f;
	
	private int launchBoostPadding = 0;
	private float downwardForceMax = 3f;
	private float downwardForceAccel = .1f;
	
	private float downwardTopSpeed = 40;
	
	private float minBounceSpeed = 10;
	private float maxBounceSpeed = 35;
	
	/// <summary>
	/// Underground near the surface and heading roughly horizontally, the heading is jolted by 10
	/// to 20 degrees.
	/// </summary>
	private int choppiness = 20;
	private int choppinessHeight = 50;
	private int choppinessAngleRange = 20;
	
	private float startSegmentDistanceMax = 8f;
	private float segmentDistanceMaxStretchSpeed = 25f;
	private float startSegmentDistanceMaxStretch = 11f;
	
	private float minVisualScale = 1.5f;
	private float maxVisualScale = 3f;
	
	private float aftertouchMult = 1f;
	
	/// <summary>
	/// healthMax comes from healthMaxStart + healthPerSegment * length - 5. At length 5 that is 100
	/// + 20 - 5 = 115.
	/// </summary>
	public int healthMaxStart = 100;
	public int healthMax;
	
	public int health = 100;
	private int nextHealthMax;
	private int healthPerSegment = 4;
	
	/// <summary>
	/// Every 45 frame-units, health drops by 4 unless invincible is set. That steady drain is what
	/// eating must outpace.
	/// </summary>
	private int heartBeatSpeed = 45;
	private int heartBeatDamage = 4;
	private int heartBeatDamageSpace = 20;
	
	/// <summary>
	/// Landing speeds above 8 cause a screen shake. The excess is capped at 24 and normalised to
	/// the 0–1 range.
	/// </summary>
	private float screenShakeMinSpeed = 8;
	private float screenShakeMaxSpeed = 24;
	
	private int headSizeAgainstTail = 5;
	
	private bool pileDriverBurst = false;
	private float pileDriverAOEDist;
	
	
	private bool wormTime;
	
	private float localSpeedPercent;
	public float xSpeed;
	public float ySpeed;
	public float speed;
	public float turnSpeed;
	public float lastPosX;
	public float lastPosY;
	public float posX;
	public float posY;
	private float downwardForce;
	public float directionHeld;
	/// <summary>
	/// One sample per frame of head position, heading and distance from the previous sample, newest
	/// at index 0. The tail is laid along it by arc length.
	/// </summary>
	private Segment[] history;
	public FigSprite[] tailSegments;
	private GameObject[] highlightSegments;
	private float lastSpeedTotal;
	private int controlMode;
	private float cHeartBeatFrames;
	private float headTipX;
	private float headTipY;
	private bool empActive;
	private float empActiveTime;
	private bool empBurst;
	private int empSegments;
	private int empCharges;
	private int empOverCharges;
	private bool empWormTimeEarned;
	private bool empJumpEarned;
	public float slowMoTimer;
	private float lifeTime;
	private int iLifeTime;
	private int pacManSkip;
	private int biteHold;
	private float headShootHold;
	private float headBiteHold;
	private float headOpenHold;
	/// <summary>
	/// In degrees, with 0 pointing right and 90 pointing up. Airborne frames truncate it to an
	/// integer and wrap it into [0, 360). Underground it is only added to, so it can leave that
	/// range.
	/// </summary>
	public float direction = -90f;
	/// <summary>
	/// Target heading for DPAD mode, written by InputMovement and approached at up to turnMax
	/// degrees per frame.
	/// </summary>
	public float toDirection = 180f;
	/// <summary>
	/// Space slow-motion starts this far below SPACELEVEL.
	/// </summary>
	private float spaceLevelSlowMoOffset = 150f;
	public bool airborne = true;
	private float empActiveMaxTime = 5f;
	public float styleMaxBuildupForMult = 100f;
	
	/// <summary>
	/// Registers the instance in OnEnable rather than Start, so it is available as soon as the
	/// component is enabled.
	/// </summary>
	public void OnEnable()
	{
		instance = this;	
	}
	
	public void OnDestroy()
	{
		instance = null;
	}
	
	
	/// <summary>
	/// Only accumulates and refreshes the HUD. Growth happens later in PumpUpdate, once
	/// humansCurrent reaches humansBeforeGrow.
	/// </summary>
	public void AddHumanPoints(int inHumanPoints)
	{
		humansCurrent += inHumanPoints;
		DORDANOR_HUDManager.instance.UpdateHumanCount();
	}
	
	public void AddHealth(int inHealth, bool inBiteDown = true)
	{
		// Clamped to healthMax. For example, health 95 with healthMax 115 plus 40 gives 115.
		health = Mathf.Min(healthMax, health + inHealth);
		DORDANOR_HUDManager.instance.UpdateHealthBar();
		if (inBiteDown)
		{
			// Holds the Idle head frame for 3 frame-units. During that time the head animation
			// block in PumpUpdate will not switch to Open Mouth.
			headBiteHold = 3;
		}
	}
	
	/// <summary>
	/// Amounts of zero or less are ignored. Death is not handled here: the next PumpUpdate sees
	/// health at or below 0 and starts dying. The hurt flash starts only if the worm survives the
	/// hit.
	/// </summary>
	public void SubHealth(int inHealth)
	{
		if (inHealth <= 0)
		{
			return;	
		}
		health -= inHealth;
		DORDANOR_HUDManager.instance.UpdateHealthBar();
		if (health > 0)
		{
			hurtTimer = 20;
		}
	}
	
	public void AddStylePoints(int inPoints)
	{
	}
	
	/// <summary>
	/// Called at the end of every PumpUpdate. It repeats the tests ButtonPress uses, so each label
	/// names the ability a press would fire at that moment.
	/// </summary>
	public void UpdateControlUI()
	{
		DORDANOR_HUDManager.instance.ShowDPAD();
		DORDANOR_HUDManager.instance.ShowButtonA();
		DORDANOR_HUDManager.instance.ShowButtonB();
		
		// BUTTON A
		if (airborne)
		{
			if (((speed >= pileDriverEngageSpeed && direction >= 225 && direction <= 315) && posY >= SEALEVEL + pileDriverEngageHeight))
			{
				DORDANOR_HUDManager.instance.SetButtonALabel("Meteor");
				DORDANOR_HUDManager.instance.EnableButtonA();
			}
			else if (DORDANOR_DataManager.instance.spitFire || DORDANOR_DataManager.instance.spitFireball || DORDANOR_DataManager.instance.spitFireballX3 || DORDANOR_DataManager.instance.spitAcid)
			{
				DORDANOR_HUDManager.instance.SetButtonALabel("Spit");
				DORDANOR_HUDManager.instance.EnableButtonA();
			}
			else
			{
				DORDANOR_HUDManager.instance.SetButtonALabel(string.Empty);
			}
		}
		else
		{
			DORDANOR_HUDManager.instance.SetButtonALabel("Gas");
			DORDANOR_HUDManager.instance.EnableButtonA();
		}
		
		
		
		// BUTTON B
		if (DORDANOR_DataManager.instance.tailGemsMax > 0)
		{
			// In godMode both flags start true, so an ability label shows without any charged gem.
			bool overcharged = godMode;
			bool charged = godMode;
			// Scans from the last gem backwards and stops at the first one that is either
			// overcharged or charged. Only that gem decides between Beam and the charged
			// abilities.
			for (int i=tailGems.Count-1; i>=0; i--)
			{
				DORDANOR_TailGem tailGem = tailGems[i];
				if (tailGem.isOverCharged)
				{
					overcharged = true;
					break;
				}
				else if (!overcharged && tailGem.isCharged)
				{
					charged = true;
					break;
				}
			}
			if (overcharged && airborne && DORDANOR_DataManager.instance.freezeBeamEarned)
			{
				DORDANOR_HUDManager.instance.SetButtonBLabel("Beam");
				DORDANOR_HUDManager.instance.EnableButtonB();
			}
			else if (charged && airborne && DORDANOR_DataManager.instance.iceSpikeLevel > 0)
			{
				DORDANOR_HUDManager.instance.SetButtonBLabel("Ice");
				DORDANOR_HUDManager.instance.EnableButtonB();
			}
			else if (charged && DORDANOR_DataManager.instance.empLevel > 0)
			{
				DORDANOR_HUDManager.instance.SetButtonBLabel("EMP");
				DORDANOR_HUDManager.instance.EnableButtonB();
			}
			else
			{
				DORDANOR_HUDManager.instance.SetButtonBLabel(string.Empty);
				DORDANOR_HUDManager.instance.DisableButtonB();
			}
		}
		else
		{
			DORDANOR_HUDManager.instance.SetButtonBLabel(string.Empty);
			DORDANOR_HUDManager.instance.DisableButtonB();
		}
	}
	
	/// <summary>
	/// Spawns all lengthMax tail segments from the pool up front and only toggles their active
	/// state later. Segments at index length or above start hidden.
	/// </summary>
	private void Start ()
	{
		Debug.Log("INIT WORM");
		
		lastPosHistory = new Vector3[maxPosHistory];
		
		PumpRegister(UpdateType.Update);
		
		posX = transform.position.x;
		posY = transform.position.y;
		
		AdjustHealthMax();
		
		// Same formula as Rescale. Segment spacing, and with it the tail's total length on screen,
		// scales with it.
		visualScale = ((float)length / (float)lengthMax) * (maxVisualScale - minVisualScale) + minVisualScale;

		segmentDistanceMax = startSegmentDistanceMax * visualScale;
		segmentDistanceMaxStretch = startSegmentDistanceMaxStretch * visualScale;
		
		headSprite.transform.localScale = new Vector3(visualScale, visualScale, visualScale);
		
		tailSegments = new FigSprite[lengthMax];
		if (useHighlights)
		{
			highlightSegments = new GameObject[lengthMax];
		}
		for (int i=0; i<lengthMax; i++)
		{
			// Spawned 5 units behind the head in z.
			Transform seg = PoolManager.Pools["Wojira"].Spawn(tailSegmentPrefab.transform, transform.position + new Vector3(0, 0, 5), Quaternion.identity);
			tailSegments[i] = seg.GetComponent<FigSprite>();
			
			if (useHighlights)
			{
				Transform seg2 = PoolManager.Pools["Wojira"].Spawn(highlightSegmentPrefab.transform);
				highlightSegments[i] = seg2.gameObject;
			}
			
			tailSegments[i].transform.localScale = new Vector3(visualScale, visualScale, visualScale);
			
			
			
			if (i >= length)
			{
				tailSegments[i].active = false;
			}
		}
		
		// Every history entry starts at the spawn point with distance 0. The tail walk finds no
		// matching step until the head has travelled far enough, so segments stay put at first.
		history = new Segment[HISTORYMAX]; 
		for (int i=0; i<HISTORYMAX; i++)
		{
			history[i] = new Segment();
			history[i].xPos = posX;
			history[i].yPos = posY;
			history[i].distance = 0;
		}
		
		// Segment 0 is pinned to the head position every frame, so it stays hidden under the head
		// sprite.
		tailSegments[0].active = false;
		headSprite.renderer.sharedMaterial.SetColor("_Color", Color.white);
		DORDANOR_HUDManager.instance.UpdateHealthBar();		
		
		if (godMode)
		{
			topSpeed = 50;
		}
	}
	
	/// <summary>
	/// On A, gasDown is set for PumpUpdate's throttle logic and an airborne press fires either
	/// Meteor or Spit. On B, a last-to-first scan fires the freeze beam on any overcharged gem;
	/// otherwise the first charged gem from the end fires Ice (airborne) or EMP.
	/// </summary>
	public override void ButtonPress (string inID, FigButton inButton)
	{
		switch (inID)
		{
			case "A" :
				gasDown = 1;
				if (airborne)
				{
					if (speed >= pileDriverEngageSpeed && direction >= 225 && direction <= 315 && posY >= SEALEVEL + pileDriverEngageHeight)
					{
						PileDriver();
					}
					else
					{
						Spit();
					}
				}
				break;
			case "B" :
				if (tailGems.Count > 0)
				{
					bool performedFreeze = false;
					for (int i=tailGems.Count-1; i>=0; i--)
					{
						DORDANOR_TailGem tailGem = tailGems[i];
						if (tailGem.isOverCharged)
						{
							freezeBeam.Activate();
							headShootHold = 1f;
							headSprite.SetAnimWithName("Shoot");
							performedFreeze = true;
							break;
						}
					}
					
					if (!performedFreeze)
					{
						for (int i=tailGems.Count-1; i>=0; i--)
						{
							DORDANOR_TailGem tailGem = tailGems[i];
							if (tailGem.isCharged || godMode)
							{
								if (airborne && DORDANOR_DataManager.instance.iceSpikeLevel > 0)
								{
									ShootIceSpike();
								}
								else if (DORDANOR_DataManager.instance.empLevel > 0)
								{
									ShootEMP();
								}
								
								// In godMode the gem keeps its charge, so the ability can fire
								// repeatedly.
								if (!godMode)
								{
									tailGem.isCharged = false;
								}
								break;
							}
						}
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Releasing A ends the throttle. Releasing B stops the beam, so the beam only runs while B is
	/// held.
	/// </summary>
	public override void ButtonRelease (string inID, FigButton inButton)
	{
		switch (inID)
		{
			case "A" :
				gasDown = 0;
				break;
			case "B" :
				if (freezeBeam.gameObject.active)
				{
					freezeBeam.Deactivate();
				}
				break;
		}
	}
	
	private bool dPadActive;
	/// <summary>
	/// TAP mode stores the negated x input as a turn rate. Other modes treat z as an absolute
	/// target heading in degrees.
	/// </summary>
	public override void InputMovement (Vector3 inInputMovement, bool inActivated)
	{
		inputMovement = inInputMovement;
		dPadActive = inActivated;
		
		if (DORDANOR_DataManager.instance.controlMode == DORDANOR_ControlMode.TAP)
		{
			directionHeld = -inputMovement.x;
		}
		else
		{
			toDirection = inInputMovement.z;
		}
	}
	
	private bool gotToSpaceOnce;
	[NonSerialized]
	public bool inSpace = false;
	
	/// <summary>
	/// Counts a combo step while airborne, or while underground heading upward (45–135 degrees).
	/// The achievement checks run highest first, so one call unlocks at most one threshold.
	/// </summary>
	public void AddMultiplier()
	{
		if (airborne || !airborne && direction >= 45 && direction <= 135)
		{	
			numberEatenInAir += 1;
			if (numberEatenInAir >= 3)
			{
				DORDANOR_HUDManager.instance.AddNotification("COMBO X" + numberEatenInAir + "!!!", false);
				if (numberEatenInAir >= 20)
				{
					FigSync.instance.SetAchievementPercentWithName("DORDANOR_MAIN_ComboX20", 100f, false);
				}
				else if (numberEatenInAir >= 15)
				{
					FigSync.instance.SetAchievementPercentWithName("DORDANOR_MAIN_ComboX15", 100f, false);
				}
				else if (numberEatenInAir >= 10)
				{
					FigSync.instance.SetAchievementPercentWithName("DORDANOR_MAIN_ComboX10", 100f, false);
				}
				else if (numberEatenInAir >= 5)
				{
					FigSync.instance.SetAchievementPercentWithName("DORDANOR_MAIN_ComboX5", 100f, false);
				}
			}
		}
	}
	
	public void AddScorePoints(int inScorePoints, bool inShowsAsBonus)
	{
		// Because && binds tighter than ||, any airborne award goes into scoreBuildup, bonus or
		// not. That buildup is multiplied by the combo count on landing. Other awards are banked
		// at once and reset the combo.
		if (airborne || !airborne && direction >= 45 && direction <= 135 && !inShowsAsBonus)
		{
			scoreBuildup += inScorePoints;
		}
		else
		{
			cScore += inScorePoints;
			numberEatenInAir = 0;
		}
		
		if (inShowsAsBonus)
		{
			DORDANOR_HUDManager.instance.FloatingText("+" + inScorePoints + " BONUS!", transform.position);			
		}
	}
	
	private float bounceSpeed;
	
	private void Beam()
	{
		if (!beamActive)
		{
			beamActive = true;
		}
	}
	
	/// <summary>
	/// Mirrors the heading horizontally. For example, direction 30 at speed 10 gives x 8.66 → -8.66
	/// and y 5, and atan2 turns that into 150. The result is in (-180, 180].
	/// </summary>
	public void HorizReverseBump()
	{
		float xSpeed = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
		xSpeed *= -1;
		float ySpeed = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;
					
		// posX + xSpeed - posX is xSpeed, up to float rounding.
		float nps0x = posX + xSpeed - posX;
		float nps0y = posY + ySpeed - posY;

		float nextPointExpectedDirection0 = Mathf.Atan2(nps0y, nps0x);
		direction = nextPointExpectedDirection0 * Mathf.Rad2Deg;
		if (airborne)
		{
			this.xSpeed = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
			this.ySpeed = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;
		}
		
		SoundManager.instance.PlaySFX("Worm - Hit");
		horizFlip = true;
	}
	
	/// <summary>
	/// Mirrors the heading vertically and drops to lowSpeed. The vertFlip flag makes the next
	/// airborne PumpUpdate reverse and halve ySpeed.
	/// </summary>
	public void VertReverseBump()
	{
		float xSpeed = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
		float ySpeed = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;
		ySpeed *= -1;
		
		float nps0x = posX + xSpeed - posX;
		float nps0y = posY + ySpeed - posY;
		
		float nextPointExpectedDirection0 = Mathf.Atan2(nps0y, nps0x);
		direction = nextPointExpectedDirection0 * Mathf.Rad2Deg;
		speed = lowSpeed;
		if (airborne)
		{
			this.ySpeed *= 1f;
		}
		
		SoundManager.instance.PlaySFX("Worm - Hit");
		vertFlip = true;
	}
	
	/// <summary>
	/// A zero speed is ignored. Otherwise the heading turns to face back against the current
	/// horizontal motion. In the air, xSpeed is scaled by -inSpeed (6 with inSpeed 0.5 becomes -3)
	/// and vertical motion is cleared.
	/// </summary>
	public void HorizDeflectWithSpeed(float inSpeed)
	{
		if (inSpeed != 0)	
		{
			if (xSpeed > 0)
			{
				direction = 180;
				toDirection = 180;
			}
			else
			{
				direction = 0;
				toDirection = 0;
			}
			speed = lowSpeed;
			if (airborne)
			{
				this.xSpeed *= -inSpeed;
				ySpeed = 0;
			}
			horizFlip = true;
		}
	}
	
	/// <summary>
	/// Same as HorizDeflectWithSpeed with a factor of 1: pure horizontal reversal.
	/// </summary>
	public void AutoBumpHorizDeflect()
	{
		if (xSpeed > 0)
		{
			direction = 180;
			toDirection = 180;
		}
		else
		{
			direction = 0;
			toDirection = 0;
		}
		speed = lowSpeed;
		if (airborne)
		{
			this.xSpeed *= -1;
			ySpeed = 0;
		}
		horizFlip = true;
	}
	
	/// <summary>
	/// Stored for the next airborne PumpUpdate, which launches the worm upward at this speed. An
	/// underground frame clears it instead.
	/// </summary>
	public void BounceWithSpeed(float inSpeed)
	{
		bounceSpeed = inSpeed;
	}
	
	
	/// <summary>
	/// Does nothing if a meteor is already in progress. The dive and its impact are handled in
	/// PumpUpdate.
	/// </summary>
	public void PileDriver()
	{
		if (!pileDriverMode)
		{
			SoundManager.instance.PlaySFX("Worm - MeteorStrike");
			pileDriverMode = true;
			pileDriverFlameSprite.active = true;
			cPileDriverSpeed = pileDriverSpeed;
		}
	}
	
	/// <summary>
	/// Only the first unlocked spit type fires, in the order triple fireball, fireball, fire, acid.
	/// Projectiles start at the head tip computed in the previous PumpUpdate and travel at the
	/// worm's speed plus 12.
	/// </summary>
	public void Spit()
	{
		if (DORDANOR_DataManager.instance.spitFireballX3)
		{
			headShootHold = 5f;
			SoundManager.instance.PlaySFX("Worm - Fireball Spit");
			// Three fireballs fanned at -15, 0 and +15 degrees around the heading.
			for (int i=-1; i<=1; i++)
			{
				Transform spitTransform = PoolManager.Pools["Spit"].Spawn(spitFireballPrefab.transform, new Vector3(headTipX, headTipY, 0), Quaternion.Euler(0, 0, direction + 15 * i));
				DORDANOR_Projectile_Spit spit = spitTransform.gameObject.GetComponent<DORDANOR_Projectile_Spit>();
				spit.speed = speed + spitSpeed;
			}
		}
		else if (DORDANOR_DataManager.instance.spitFireball)
		{
			headShootHold = 5f;
			Transform spitTransform = PoolManager.Pools["Spit"].Spawn(spitFireballPrefab.transform, new Vector3(headTipX, headTipY, 0), 
				Quaternion.Euler(0, 0, direction));
			DORDANOR_Projectile_Spit spit = spitTransform.gameObject.GetComponent<DORDANOR_Projectile_Spit>();
			spit.speed = speed + spitSpeed;
			SoundManager.instance.PlaySFX("Worm - Fireball Spit");
		}
		else if (DORDANOR_DataManager.instance.spitFire)
		{
			headShootHold = 5f;
			Transform spitTransform = PoolManager.Pools["Spit"].Spawn(spitFirePrefab.transform, new Vector3(headTipX, headTipY, 0), 
				Quaternion.Euler(0, 0, direction));
			DORDANOR_Projectile_Spit spit = spitTransform.gameObject.GetComponent<DORDANOR_Projectile_Spit>();
			spit.speed = speed + spitSpeed;
			SoundManager.instance.PlaySFX("Worm - Fire Spit");
		}
		else if (DORDANOR_DataManager.instance.spitAcid)
		{
			headShootHold = 5f;
			Transform spitTransform = PoolManager.Pools["Spit"].Spawn(spitAcidPrefab.transform, new Vector3(headTipX, headTipY, 0), 
				Quaternion.Euler(0, 0, direction));
			DORDANOR_Projectile_Spit spit = spitTransform.gameObject.GetComponent<DORDANOR_Projectile_Spit>();
			spit.speed = speed + spitSpeed;
			SoundManager.instance.PlaySFX("Worm - Acid Spit");
		}
	}
	
	/// <summary>
	/// Fires 12 spikes at 30-degree steps, rotated by the heading. The 4 spikes on multiples of 90
	/// degrees move at 20 and the other 8 at 10. The caller consumes the gem charge.
	/// </summary>
	public void ShootIceSpike()
	{
		SoundManager.instance.PlaySFX("Worm - Ice Spit");
		for (int i=0; i<360; i+=30)
		{
			Transform ice = PoolManager.Pools["IceSpikes"].Spawn(iceSpikePrefab.transform, transform.position, Quaternion.Euler(0, 0, i + direction));
			DORDANOR_Projectile_IceSpike iceSpike = ice.gameObject.GetComponent<DORDANOR_Projectile_IceSpike>();
			if (i % 90 == 0)
			{
				iceSpike.speed = 20;
			}
			else
			{
				iceSpike.speed = 10;
			}
		}
	}
	
	public float empDist = 128;
	public Transform empSpriteGroup;
	private int actorsHitByEMP;
	/// <summary>
	/// Hits everything within empDist of the head. Critters with an actor component are flagged to
	/// be tossed and counted; other critters and bullets get OnEMPHit. The count decides, when
	/// empActiveTime runs out in PumpUpdate, whether slow-motion follows.
	/// </summary>
	public void ShootEMP()
	{
		// A bounce of 5 only takes effect if the worm is airborne on the next frame.
		BounceWithSpeed(5);
		foreach (Transform critterTrans in DORDANOR_Spawner.instance.critterGroup)
		{
			float distX = posX - critterTrans.position.x;
			// The cheap x-distance test skips the square root for anything clearly out of range.
			if (Mathf.Abs(distX) <= empDist)
			{
				float distY = posY - critterTrans.position.y;
				float dist = Mathf.Sqrt(distX * distX + distY * distY);
				if (dist <= empDist)
				{
					DORDANOR_ActorBase actor = critterTrans.GetComponent<DORDANOR_ActorBase>();
					
					if (actor != null)
					{
						actor.tossFromPileDriver = true;
						actorsHitByEMP += 1;
					}
					else
					{
						DORDANOR_WrapTransform wrap = critterTrans.GetComponent<DORDANOR_WrapTransform>();
						if (wrap != null)
						{
							wrap.OnEMPHit();
						}
					}
				}
			}
		}
		foreach (Transform bulletTrans in DORDANOR_Spawner.instance.bulletGroup)
		{
			float distX = posX - bulletTrans.position.x;
			if (Mathf.Abs(distX) <= empDist)
			{
				float distY = posY - bulletTrans.position.y;
				float dist = Mathf.Sqrt(distX * distX + distY * distY);
				if (dist <= empDist)
				{
					DORDANOR_WrapTransform wrap = bulletTrans.GetComponent<DORDANOR_WrapTransform>();
					if (wrap != null)
					{
						wrap.OnEMPHit();
					}
				}
			}
		}
		Instantiate(empSpriteGroup, transform.position, Quaternion.identity);
		empActive = true;
		empActiveTime = empActiveMaxTime;
		SoundManager.instance.PlaySFX("Worm - EMP");
	}
	
	
	
	
	/// <summary>
	/// Raises the cap with length and refills health completely. It also restarts the heartbeat
	/// interval, so growth grants a full beat before the next drain.
	/// </summary>
	public void AdjustHealthMax ()
	{
		healthMax = healthMaxStart + healthPerSegment * length - 5;
		health = healthMax;
		cHeartBeatFrames = 0;
		DORDANOR_HUDManager.instance.UpdateHealthBar();
	}
		
	
	/// <summary>
	/// Recomputes scale and segment spacing from length and applies them to the head and each
	/// visible segment. Any segment that is not fully opaque is restored to opaque white.
	/// </summary>
	public void Rescale()
	{
		visualScale = ((float)length / (float)lengthMax) * (maxVisualScale - minVisualScale) + minVisualScale;
		
		segmentDistanceMax = startSegmentDistanceMax * visualScale;
		segmentDistanceMaxStretch = startSegmentDistanceMaxStretch * visualScale;
		
		this.headSprite.transform.localScale = new Vector3(visualScale, visualScale, visualScale);
		for (int i=0; i<length; i++)
		{
			tailSegments[i].transform.localScale = new Vector3(visualScale, visualScale, visualScale);
			if (tailSegments[i].color.a != 1)
			{
				tailSegments[i].color = new Color(1f, 1f, 1f, 1f);
			}
		}
	}
	
	/// <summary>
	/// Charges the first uncharged gem from the front, but stops at any overcharged gem. If nothing
	/// was charged, all gems are overcharged to level 30 when the freeze beam is earned; otherwise
	/// 100 bonus points are awarded instead.
	/// </summary>
	public void IncreaseEMPCharges()
	{
		bool didChargeOne = false;
		for (int i=0; i<tailGems.Count; i++)
		{
			if (tailGems[i].isOverCharged)
			{
				break;
			}
			else if (!tailGems[i].isCharged)
			{
				tailGems[i].isCharged = true;
				didChargeOne = true;
				empCharges += 1;
				break;
			}
		}
		
		if (!didChargeOne)
		{
			
			if (DORDANOR_DataManager.instance.freezeBeamEarned)
			{
				for (int i=0; i<tailGems.Count; i++)
				{
					tailGems[i].isOverCharged = true;
					tailGems[i].chargeLevel = 30;
				}
			}
			else
			{
				AddScorePoints(100, true);
			}
		}
	}
	
	/// <summary>
	/// The gem is parented after being added, so the first gem lands on tailSegments[1]. This needs
	/// tailGems.Count to stay below lengthMax.
	/// </summary>
	public void IncreaseEMPSegments()
	{
		GameObject fuckingGem = (GameObject)(Instantiate(tailGemPrefab));
		tailGems.Add(fuckingGem.GetComponent<DORDANOR_TailGem>());
		fuckingGem.transform.parent = tailSegments[tailGems.Count].transform;
		fuckingGem.transform.localPosition = new Vector3(0, 0, -1f);
		fuckingGem.transform.localScale = Vector3.one;
	}
	
	private bool horizFlip = false;
	private bool vertFlip = false;
	
	private int gasDown = 0;
	private int lastGasDown = 0;
	
	private int multiplier;
	[NonSerialized]
	public int numberEatenInAir = 0;
	
	[NonSerialized]
	public int cScore = 0;
	[NonSerialized]
	public int scoreBuildup;
	[NonSerialized]
	public int styleBuildup;
	private float styleTimer;

	private bool startDying;
	private bool dying;
	private bool finishedDying;
	private int lastSegExplodeTime = 0;
	
	/// <summary>
	/// Surface height. Below it the worm is underground; at or above it (minus launchBoostPadding)
	/// it becomes airborne.
	/// </summary>
	private static int SEALEVEL;
	public static int SPACELEVEL = 1120; //672+448
	/// <summary>
	/// Floor of the world. Going below it pushes the head back up by one unit and bounces it
	/// vertically.
	/// </summary>
	private static int CORELEVEL = -768;
	// Update is called once per frame
	public override void PumpUpdate (float deltaTime)
	{	
		// Update
		for (int i=maxPosHistory-1; i>0; i--)
		{
			// Shifts the position history down one slot so index 0 can take this frame.
			lastPosHistory[i] = lastPosHistory[i-1];
		}
		lastPosHistory[0] = transform.position;
		// Determine Delta time
		float frm = 1f / Time.deltaTime;
		// sc equals 30 * Time.deltaTime, so it is 1 at 30 fps and 0.5 at 60 fps. Multiplied by
		// slowMoMult, it scales every per-frame quantity below.
		float sc = 30f / frm;
		
		// Take into account framerate
		sc *= FigGame.instance.slowMoMult;
		
		// empActiveTime counts down from 5. When it expires, slow-motion runs for 90 units if the
		// EMP hit any actor, or for 300 units if wormTime is set.
		if (empActive)
		{
			if (empActiveTime <= 0)
			{
				if (!wormTime)
				{
					if (actorsHitByEMP >= 1)
					{
						SoundManager.instance.PauseMusic();
						slowMoTimer = 90;
					}
				}
				else
				{
					SoundManager.instance.PauseMusic();
					slowMoTimer = 300;
				}
				actorsHitByEMP = 0;
				empActive = false;
			}
			else
			{
				empActiveTime -= sc;
				if (!inSpace)
				{
					SoundManager.instance.ResumeMusic();
				}
			}
		}
		
		// Slow Mo
		if (slowMoTimer > 0)
		{
			// slowMoMult first eases down to 0.3, and only then does the slow-motion timer start
			// counting.
			if (FigGame.instance.slowMoMult > .3f)
			{
				FigGame.instance.slowMoMult -= .05f * FigGame.instance.frameRateMult;
			}
			else
			{
				slowMoTimer -= FigGame.instance.frameRateMult;
			}
		}
		
		SoundManager.instance.SetSFXPitch(FigGame.instance.slowMoMult);
		
		
		// Space
		if (posY > SPACELEVEL - spaceLevelSlowMoOffset && FigGame.instance.slowMoMult > .3)
		{
			SoundManager.instance.PauseMusic();
			inSpace = true;
			FigGame.instance.slowMoMult -= (float)(0.1 * FigGame.instance.frameRateMult);
			
			if (!gotToSpaceOnce)
			{
				gotToSpaceOnce = true;
				FigSync.instance.SetAchievementPercentWithName("DORDANOR_MAIN_Space", 100f, false);
			}
		}
		
		// Once slow-motion is over and the worm is below the space band, slowMoMult recovers by
		// 0.1 per step and snaps to 1, which also ends wormTime.
		if (FigGame.instance.slowMoMult < 1 && slowMoTimer <= 0 && posY < SPACELEVEL - spaceLevelSlowMoOffset)
		{
			SoundManager.instance.ResumeMusic();
			inSpace = false;
			FigGame.instance.slowMoMult += 0.1f * FigGame.instance.frameRateMult;
			if (FigGame.instance.slowMoMult >= 1)
			{
				FigGame.instance.slowMoMult = 1;
				wormTime = false;
			}
		}
		
		
		
		lifeTime += sc;
		// While dying, lastSegExplodeTime counts real calls rather than scaled time. Every fourth
		// call pops one segment. With no segments left, the head is hidden, and four calls later
		// the retry menu opens. The early returns stop all movement.
		if (dying)
		{
			if (!startDying)
			{
				SoundManager.instance.PlaySFX("Worm - Death");
				startDying = true;
			}
			if (!finishedDying)
			{
				DORDANOR_HUDManager.instance.HideControls();
				lastSegExplodeTime--;
				if (lastSegExplodeTime <= 0)
				{
					if (length > 0)
					{
						// At full length, tailSegments[length] would be out of range, hence the
						// guard.
						if (length <= tailSegments.Length - 1)
						{
							tailSegments[length].active = false;
						}
						length -= 1;
						// After the decrement, tailSegments[length] is the last visible segment.
						// It explodes here and is hidden on the next pass.
						FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(tailSegments[length].transform.position, 80, "BloodWojira");
						SoundManager.instance.PlaySFX("Vehicle - Explosion", tailSegments[length].transform.position);
						DORDANOR_FXManager.instance.Play("BloodExplode", tailSegments[length].transform.position, null, 1);
						DORDANOR_FXManager.instance.Play("Explosion", tailSegments[length].transform.position, null, 1);
						lastSegExplodeTime = 4;
						return;
					}
					else
					{
						if (headSprite.active)
						{
							headSprite.active = false;
							lastSegExplodeTime = 4;
						}
						else
						{
							DORDANOR_HUDManager.instance.ShowRetryMenu();
							finishedDying = true;
						}
					}
				}
			}
			return;
		}
		
		while (tailGems.Count < DORDANOR_DataManager.instance.tailGemsMax)
		{
			IncreaseEMPSegments();
		}
		
		// While the beam is on, the highest-index overcharged gem drains by sc; 30 units lasts 30
		// frames at 30 fps. When drained it loses both charge flags, and once no overcharged gem
		// remains the beam shuts off.
		if (freezeBeam.gameObject.active)
		{
			bool overcharged = false;
			headShootHold = 1f;
			for (int i=tailGems.Count-1; i>=0; i--)
			{
				DORDANOR_TailGem tailGem = tailGems[i];
				if (tailGem.isOverCharged)
				{
					
					tailGem.chargeLevel -= sc;
					if (tailGem.chargeLevel <= 0)
					{
						tailGem.isOverCharged  = false;
						tailGem.isCharged = false;
					}
					overcharged = true;
					break;
				}
			}
			if (!overcharged)
			{
				freezeBeam.Deactivate();
			}
		}
		
		// Style Rating
		if (styleTimer > 0)
		{
			if (!airborne)
			{
				styleTimer = 0;
			}
			else
			{
				styleTimer -= sc;
			}
			if (styleTimer <= 0)
			{
				Debug.LogError("STYLE RATING FINISHED: " + styleBuildup);
				if (styleBuildup >= 1000)
				{
					DORDANOR_HUDManager.instance.AddNotification("S RATING", true);
				}
				else if (styleBuildup >= 500)
				{
					DORDANOR_HUDManager.instance.AddNotification("A RATING", true);
				}
				else if (styleBuildup >= 300)
				{
					DORDANOR_HUDManager.instance.AddNotification("B RATING", true);
				}
				else if (styleBuildup >= 150)
				{
					DORDANOR_HUDManager.instance.AddNotification("C RATING", true);
				}
				else if (styleBuildup >= 50)
				{
					DORDANOR_HUDManager.instance.AddNotification("D RATING", true);
				}
				styleBuildup = 0;
			}	
		}
		
		
		// Hurt
		if (hurtTimer > 0)
		{
			hurtTimer -= sc;
			if (hurtTimer < 0)
			{
				hurtTimer = 0;
			}
			
			// The tint is full red at 20, half-way at 10 and white at 0.
			Color con = Color.Lerp(Color.white, Color.red, hurtTimer / 20);
			headSprite.renderer.sharedMaterial.SetColor("_Color", con);
		}
		
		// Length mult
		
		float useLength = length;
		if (useLength > topSegmentThatAffectsSpeed)
		{
			useLength = topSegmentThatAffectsSpeed;
		}
		// For example, length 5 gives (5 - 0) / (30 - 0) ≈ 0.167.
		cLengthMult = (useLength - (lengthMin)) / (lengthMax - lengthMin);
		
		if (pileDriverBurst)
		{
			pileDriverBurst = false;
		}
		
		// Anim
		if (headShootHold > 0)
		{
			headSprite.SetAnimWithName("Shoot");
			headOpenHold = 0;
			headBiteHold = 0;
		}
		else if (headOpenHold > 0)
		{
			headSprite.SetAnimWithName("Open Mouth");
			if (foodDetected)
			{
				headOpenHold = 30;	
			}
			headShootHold = 0;
			headBiteHold = 0;
		}
		else if (headBiteHold > 0)
		{
			headSprite.SetAnimWithName("Idle");
			headOpenHold = 0;
			headShootHold = 0;
		}
		else
		{
			if (foodDetected)
			{
				headSprite.SetAnimWithName("Open Mouth");
				headOpenHold = 30;
			}
			else
			{
				headSprite.SetAnimWithName("Idle");
			}
		}
		
		headShootHold = Mathf.Max(0, headShootHold - sc);
		headOpenHold = Mathf.Max(0, headOpenHold - sc);
		headBiteHold = Mathf.Max(0, headBiteHold - sc);
		
		shiftX = 0;
		
		// Decrease pos to loop
		if (posX > DORDANOR_PlayerCamera.worldWidth)
		{
			for (int i=0; i<HISTORYMAX; i++)
			{
				// The history and tail move by the same world width as the head.
				history[i].xPos -= DORDANOR_PlayerCamera.worldWidth;
				// history has HISTORYMAX entries but tailSegments only lengthMax, so the same loop
				// guards the smaller array.
				if (i < lengthMax)
				{
					tailSegments[i].transform.position -= new Vector3(DORDANOR_PlayerCamera.worldWidth, 0, 0);
				}
			}
			posX = posX - DORDANOR_PlayerCamera.worldWidth;
			shiftX = -DORDANOR_PlayerCamera.worldWidth;
		}
		// Incrase pos to loop
		if (posX < 0)
		{
			
			for (int i=0; i<HISTORYMAX; i++)
			{
				// Mirror case, by the same width.
				history[i].xPos += DORDANOR_PlayerCamera.worldWidth;
				if (i < lengthMax)
				{
					tailSegments[i].transform.position += new Vector3(DORDANOR_PlayerCamera.worldWidth, 0, 0);
				}
			}
			posX = posX + DORDANOR_PlayerCamera.worldWidth;
			shiftX = DORDANOR_PlayerCamera.worldWidth;
		}
		
		cHeartBeatFrames += sc;

		// Death is detected here whether or not invincible is set; invincible only skips the
		// heartbeat drain. The heartbeat sound plays once health is 40 or lower.
		if (health <= 0)
		{
			health = 0;
			dying = true;
			finishedDying = false;
		}
		else if (!invincible && cHeartBeatFrames >= heartBeatSpeed)
		{
			cHeartBeatFrames =0;
			health -= heartBeatDamage;
			DORDANOR_HUDManager.instance.UpdateHealthBar();
			if (health <= 40 && health > 0)
			{
				SoundManager.instance.PlaySFX("Worm - Heartbeat");
			}
		}
		
		if (posY < CORELEVEL)
		{
			posY = CORELEVEL + 1;
			VertReverseBump();
		}
		
		// Bigger for humans.
		if (humansCurrent >= humansBeforeGrow)
		{
			humansCurrent -= humansBeforeGrow;
			if (length < lengthMax)
			{
				tailSegments[length].active = true;
				tailSegments[length].color = new Color(1f, 1f, 1f, 0);
				tailSegments[length].transform.localScale = new Vector3(.1f, .1f, .1f);
				length += 1;
				Rescale();
				AdjustHealthMax();
			}
			
			DORDANOR_Spawner.instance.IncreaseProgressionLevel();
		}
		
		lastPosX = posX;
		lastPosY = posY;
		
		///////////////
		// Direction
		//////////////
		if (directionHeld != 0)
		{
			turnSpeed += directionHeld * turnAcceleration;
		}
		else
		{
			turnSpeed = 0;
		}
		
		// Ground // Air
		if (!airborne)
		{
			if (turnSpeed > turnMax)
			{
				turnSpeed = turnMax;
			}
			if (turnSpeed < -turnMax)
			{
				turnSpeed = -turnMax;
			}
		}
		else
		{
			if (turnSpeed > jumpTurnMax)
			{
				turnSpeed = jumpTurnMax;
			}
			if (turnSpeed < -jumpTurnMax)
			{
				turnSpeed = -jumpTurnMax;
			}
		}
		
		// DPAD mode rotates the short way round, using DeltaAngle, by at most turnMax * sc. It
		// snaps when within one step. For example, 350 toward 10 moves +10 to 360, then the
		// remaining difference of 10 is within a step, so it snaps to 10.
		if (DORDANOR_DataManager.instance.controlMode == DORDANOR_ControlMode.TAP)
		{
			direction += turnSpeed * sc;
		}
		else if (dPadActive)
		{
			float diff = Mathf.DeltaAngle(direction, toDirection);
			if (Mathf.Abs(diff) > turnMax * sc)	
			{
				if (diff > 0)	
				{
	      			direction += turnMax * sc;
				}
				else if (diff < 0)
				{
					direction -= turnMax * sc;
				}
				diff = Mathf.DeltaAngle(direction, toDirection);
				if (Mathf.Abs(diff) <= turnMax * sc)			
				{
					direction = toDirection;
				}
			}
			else
			{
				direction = toDirection;
			}
			
		}
		
	
		// Only when underground within 50 of the surface and not rising. checkLeft means heading
		// near 0 and checkRight means heading near 180. The chop has magnitude 10 to 20, and 80%
		// of the time its sign turns the heading downward.
		if (!airborne && posY >= SEALEVEL - choppinessHeight && ySpeed <= 0)
		{
			bool checkRight = direction >= 180 - choppinessAngleRange && direction <= 180 + choppinessAngleRange;
			bool checkLeft = direction <= choppinessAngleRange && direction >= -choppinessAngleRange;
			if (checkLeft || checkRight)
			{
				int t = 0;
				if (checkLeft)
				{
					t = ((UnityEngine.Random.value >= 0.8f) ? 1 : -1);
				}
				else
				{
					t = ((UnityEngine.Random.value >= 0.8f) ? -1 : 1);
				}
				float chop = Mathf.Max(choppiness / 2, UnityEngine.Random.value * choppiness);
				chop *= t;
				direction += chop;
			}
		}
		
		///////////////
		// Speed Gas pedal
		//////////////
		float mod = acceleration * gasDown;
		// Surfacing. The boost scales with how vertical the heading is: 90 degrees gives |1 -
		// 0/90| * 3 = 3, 45 gives 1.5, and 0 gives 0. The cap matters for large unwrapped angles,
		// where the factor can exceed 1. The boost is added to the last underground velocity.
		if (!airborne && posY >= SEALEVEL - launchBoostPadding)
		{
			if (audioGroundLoop != null)
			{
				audioGroundLoop.Stop();
				audioGroundLoop = null;
			}
			SoundManager.instance.PlaySFX("Worm - Submerge");
			airborne = true;
			tunnelRenderer.AddFlatPoint(true);
			
			if (DORDANOR_SkinManager.instance.activeSkinItem.useSnow)
			{
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(headSprite.transform.position, 80, "Snow");
			}
			else
			{
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(headSprite.transform.position, 80, "Grass");
			}
			
			float cBoost = launchBoost * Mathf.Abs(1- Mathf.Abs(90 - Mathf.Abs(direction)) / 90);
			
			if (cBoost > launchBoost)
			{
				cBoost = launchBoost;
			}
			
			mod += cBoost;
			this.xSpeed += Mathf.Cos(direction * Mathf.Deg2Rad) * (mod);
			this.ySpeed += Mathf.Sin(direction * Mathf.Deg2Rad) * (mod);
		}
		else if (airborne && posY < SEALEVEL - launchBoostPadding)
		{
			if (audioGroundLoop != null)
			{
				audioGroundLoop.Stop();
				audioGroundLoop = null;
			}
			audioGroundLoop = SoundManager.instance.PlaySFX("Worm - Move Loop", .3f);
			

			if (pileDriverMode)
			{
				pileDriverMode = false;
				
				foreach (Transform critterTrans in DORDANOR_Spawner.instance.critterGroup)
				{
					float distX = posX - critterTrans.position.x;
					if (Mathf.Abs(distX) <= 128)
					{
						float distY = posY - critterTrans.position.y;
						float dist = Mathf.Sqrt(distX * distX + distY * distY);
						if (dist <= 128)
						{
							DORDANOR_ActorBase actor = critterTrans.GetComponent<DORDANOR_ActorBase>();
							if (actor != null)
							{
								actor.tossFromPileDriver = true;
							}
						}
					}
				}
				
				pileDriverFlameSprite.active = false;
				
				pileDriverBurst = true;
			}
			
			if (!wormTime)
			{
				if (numberEatenInAir > 0)
				{
					cScore += scoreBuildup * numberEatenInAir;
				}
				else
				{
					cScore += scoreBuildup;
				}
			}
			
			if (!wormTime)
			{
				numberEatenInAir = 0;
				multiplier = 1;
				scoreBuildup = 0;
			}
			
			airborne = false;
			
			if (freezeBeam.gameObject.active)
			{
				freezeBeam.Deactivate();
			}
			
			tunnelRenderer.AddFlatPoint(false);
			
			if (DORDANOR_SkinManager.instance.activeSkinItem.useSnow)
			{
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(headSprite.transform.position, 80, "Snow");
			}
			else
			{
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(headSprite.transform.position, 80, "Grass");
			}
			
			downwardForce = 0;
			if (speed > landTopSpeed * cLengthMult)
			{
				speed = landTopSpeed * cLengthMult;
			}
			
			float speedTotal = Mathf.Sqrt((xSpeed * xSpeed) + (ySpeed * ySpeed));
			
			SoundManager.instance.PlaySFX("Worm - Submerge");
			
			// For example, a landing at total speed 20 gives (20 - 8) / 24 = 0.5 shake.
			if (speedTotal > screenShakeMinSpeed)
			{
				speedTotal -= screenShakeMinSpeed;
				if (speedTotal > screenShakeMaxSpeed)
				{
					speedTotal = screenShakeMaxSpeed;	
				}
				DORDANOR_PlayerCamera.instance.ScreenShake(speedTotal / screenShakeMaxSpeed);
			}
		}
		else if (airborne)
		{
			// In the air, speed is derived from the velocity. Underground, the throttle adds to it
			// directly.
			speed = Mathf.Sqrt((xSpeed * xSpeed) + (ySpeed * ySpeed));
		}
		else if (!airborne)
		{
			speed += mod;
		}
		
		if (airborne)
		{
			// Downward Force
			if (direction >= 210 && direction <= 330)
			{
				downwardForce += downwardForceAccel;
				if (downwardForce > downwardForceMax)
				{
					downwardForce = downwardForceMax;
				}
				// Used with setting speed values
				this.ySpeed -= downwardForce * sc;
			}
			
			// Normal Gravity
			this.ySpeed += -1f * gravity * sc;
			
			if (this.ySpeed < (-1f * downwardTopSpeed))
			{
				this.ySpeed = (-1f * downwardTopSpeed);
			}
			
			
			
			// Calculate Speed
			float calculatedSpeed = Mathf.Sqrt((xSpeed * xSpeed) + (ySpeed * ySpeed));
			
			float nps2x = posX + xSpeed - posX;
			float nps2y = posY + ySpeed - posY;
			
			float nextPointExpectedDirection2 = Mathf.Atan2(nps2y, nps2x);
			
			///////
			// feathers
			float turnChange = turnSpeed * sc;
			float feather = Mathf.Abs(speed) / (downwardTopSpeed);
			if (feather > 1)
			{
				feather = 1;
			}
			feather = 1 - feather;
			if (feather < .5f)
			{
				feather = .5f;
			}
			turnChange *= feather;
			
			
			
			// DPAD steers at a fixed turnMax / 5 = 2 degrees per frame; TAP uses the held turn
			// rate.
			if (DORDANOR_DataManager.instance.controlMode == DORDANOR_ControlMode.DPAD)
			{
				turnChange = turnMax / 5;
			}
			else
			{
				turnChange = turnSpeed * sc;
			}
			
			// Angles in the upper half are mirrored into [-180, 0] so one set of rules covers both
			// halves. feather2 makes steering strongest when moving vertically (1 at ±90) and
			// weakest when moving horizontally (0.1). For a descending heading, turning further
			// toward straight down is cut to 35%.
			float newDirX = nextPointExpectedDirection2 * Mathf.Rad2Deg;
			bool mirrored = false;
			if (newDirX >= 0 && newDirX <= 180)
			{
				mirrored = true;
				newDirX *= -1;
			}
			float feather2;
			if (newDirX >= -90)
			{
				feather2 = Mathf.Abs(newDirX) / 90;
				feather2 += .1f;
				
				if (feather2 > 1)
				{
					feather2 = 1;
				}
				
				if (!mirrored && turnChange < 0)
				{
					turnChange *= .35f;
				}
			}
			else
			{
				feather2 = 1 - ((Mathf.Abs(newDirX) - 90) / 90);
				feather2 += .1f;
				if (feather2 > 1)
				{
					feather2 = 1;
				}
				
				if (!mirrored && turnChange > 0)
				{
					turnChange *= .35f;
				}
			}
			// For example, heading -45 with a TAP turn of 4 and sc 1: not damped, feather2 = 0.6,
			// giving 4 * 1.3 * 0.6 = 3.12 degrees.
			turnChange *= 1.3f;
			
			if (mirrored)
			{
				// Restores the original sign before the turn is applied, so turns act on the true
				// heading.
				newDirX *= -1;
			}
			if (posY > SPACELEVEL)
			{
				turnChange *= 1.2f;
			}
			turnChange *= feather2;
			///////
			
			if (DORDANOR_DataManager.instance.controlMode == DORDANOR_ControlMode.DPAD)
			{
				
				// direction here is still last frame's heading. The turn's sign follows the
				// shortest way to toDirection.
				if (dPadActive && direction != toDirection)	
				{
					float diff = Mathf.DeltaAngle(direction, toDirection);
					if (diff > 0)	
					{
						newDirX += turnChange;
					}
					else if (diff < 0)
					{
						newDirX -= turnChange;
					}
				}
			}
			else
			{
				newDirX += turnChange;
			}
			
			
			
			// The meteor forces a straight-down dive that speeds up by 10 per frame from 40: 50,
			// 60, 70 after three frames. This comes after the -40 clamp, so it is not limited by
			// it.
			if (pileDriverMode)
			{
				cPileDriverSpeed += 10;
				calculatedSpeed = cPileDriverSpeed;
				direction = 270;
				newDirX = 270;
			}
			
			this.xSpeed = Mathf.Cos(newDirX * Mathf.Deg2Rad) * calculatedSpeed;
			this.ySpeed = Mathf.Sin(newDirX * Mathf.Deg2Rad) * calculatedSpeed;
			
			
			// The bounce reverses and halves vertical speed, with a floor of 10 only when going
			// up. For example, -30 becomes 15, and -12 becomes 6, raised to 10.
			if (vertFlip)
			{
				vertFlip = false;
				this.ySpeed *= -1f;
				this.ySpeed *= 0.5f;
				// An upward bounce is at least minBounceSpeed; a downward one keeps its speed.
				if (this.ySpeed > 0 && this.ySpeed < minBounceSpeed)
				{
					this.ySpeed = minBounceSpeed;
				}
				downwardForce = 0;
			}
			
			// Reflects the heading into the upper half and clamps it to 45–135 degrees so the
			// bounce always rises steeply. For example, direction 300 reflects to 60.
			if (bounceSpeed > 0)
			{
				float ps0x = posX + Mathf.Cos(direction * Mathf.Deg2Rad) * speed - posX;
				float ps0y = posY + Mathf.Sin(direction * Mathf.Deg2Rad) * speed - posY;
				
				if (ps0y < 0)
				{
					ps0y *= -1;
				}
				
				float nextPointExpectedDirection0 = Mathf.Atan2(ps0y, ps0x);
				
				direction = nextPointExpectedDirection0 * Mathf.Rad2Deg;
				
				if (direction < 0)
				{
					if (direction < -135)
					{
						direction = -135;
					}
					if (direction > -45)
					{
						direction = -45;
					}
				}
				else
				{
					if (direction > 135)
					{
						direction = 135;
					}
					if (direction < 45)
					{
						direction = 45;
					}
				}
				
				
				speed = bounceSpeed;
				
			
			
				this.xSpeed = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
				this.ySpeed = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;
			
				this.downwardForce = 0;
				
				bounceSpeed = 0;
			}
		}
		
		// Underground frames drop any pending flip or bounce so they cannot fire later in the air.
		if (!airborne)
		{
			vertFlip = false;
			bounceSpeed = 0;
			// Apply friction
			float tn = (topSpeed - lowSpeed) * cLengthMult + lowSpeed;
			float ln = lowSpeed;
			if (dashCounter >= dashDelay - dashLength)
			{
				tn = (dashTopSpeed - dashLowSpeed) * cLengthMult + dashLowSpeed;
				ln = dashLowSpeed;	
			}
			
			// This line safely increases the speed up to the desired topspeed
			
			if (gasDown == 1 && lastGasDown == 0 && speed < tn)
			{
				speed += 2;
				if (speed > tn)
				{
					speed = tn;
				}
				SoundManager.instance.PlaySFX("Worm - Thrust", .5f);
			}
			
			if (gasDown == 0)
			{
				speed -= groundFriction;
				if (speed < ln)
				{
					speed = ln;
				}
			}
			
			// This line safely returns to the correct address when the user let's off the gas.
			if (speed > tn)
			{
				speed -= groundFriction;
				if (speed < tn)
				{
					speed = tn;
				}
			}
			
			
			this.xSpeed = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
			this.ySpeed = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;
		}
		
		// Kept for edge detection of the throttle press on the next frame.
		lastGasDown = gasDown;
		
		// DASH
		if (dashCounter > 0)
		{
			dashCounter -= sc;
			if (dashCounter < 0)
			{
				dashCounter = 0;
			}
		}
		
		
		posX += this.xSpeed * sc;
		posY += this.ySpeed * sc;
		
		float xSpeed1 = posX - lastPosX;
		float ySpeed1 = posY - lastPosY;
		
		// The heading is recomputed from the actual displacement. In the air it replaces
		// direction, and the int cast truncates toward zero: -30.7 becomes -30, then 330.
		float calculatedDirection = Mathf.Atan2(ySpeed1, xSpeed1);
		
		lastSpeedTotal = speed;
		// Calculate Speed
		
		// Calculate direction
		
		if(airborne)
		{
			direction = calculatedDirection * Mathf.Rad2Deg;
			direction = (((int)direction) + 360) % 360;		// Wraparound the degrees 
		}
		
	
		
		
		// Shift values back
		for (int i=HISTORYMAX-1; i>0; i--)
		{
			history[i].direction = history[i-1].direction;
			history[i].xPos = history[i-1].xPos;
			history[i].yPos = history[i-1].yPos;
			history[i].distance = history[i-1].distance;
		}
		
		// Set first values
		history[0].direction = direction;
		history[0].xPos = posX;
		history[0].yPos = posY;
		float histDistX = posX - history[1].xPos;
		float histDistY = posY - history[1].yPos;
		history[0].distance = Mathf.Sqrt(histDistX * histDistX + histDistY * histDistY);
		
		// Change actual transform
		transform.position = new Vector3(posX, posY, transform.position.z);
		// With this rotation offset, a direction of 90 gives zero z-rotation.
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, direction - 90);
		
		tailSegments[0].transform.position = new Vector3(posX, posY, transform.position.z);
		tailSegments[0].transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, direction - 90);
		
		
		// Loops over every segment, hidden ones included. Segments show closed above the surface
		// or while the throttle is held.
		for (int i=0; i<lengthMax; i++)
		{
			if (tailSegments[i].transform.position.y > SEALEVEL || gasDown == 1)
			{
				tailSegments[i].SetAnimWithName("Close");
			}
			else
			{
				tailSegments[i].SetAnimWithName("Open");
			}
			// Spacing stretches with speed. For example, speed 7.5 with cLengthMult 0.167 gives
			// 7.5 / 14.17 ≈ 0.53. At visualScale 1.75 the spacing is 14 + 0.53 * 5.25 ≈ 16.8, so
			// segment 1 targets 16.8 * 2 - 3.5 ≈ 30 along the trail.
			float segDistLerper = speed / (segmentDistanceMaxStretchSpeed * cLengthMult + 10);
			if (segDistLerper > 1)
			{
				segDistLerper = 1;
			}
			
			double segDist = segmentDistanceMax + segDistLerper * (segmentDistanceMaxStretch - segmentDistanceMax);
			double trueValue = (segDist) * i + segDist - (2 * visualScale);
			int historyIndex = 0;
			double histDistTotal = 0;
			double histDistLast = 0;
			// Walks the head history summing step lengths until the running total brackets this
			// segment's target arc distance; the bound of 599 keeps history[j] inside the
			// 600-entry buffer. If the trail is shorter than the target, historyIndex stays 0 and
			// the segment is left where it was.
			for (int j=1; j<599; j++)
			{
				histDistLast = histDistTotal;
				histDistTotal += history[j-1].distance;
				if (trueValue >= histDistLast && trueValue < histDistTotal)
				{
					historyIndex = j;
					break;
				}
			}
			if (historyIndex > 0)
			{
				// Interpolates between history entries historyIndex-1 and historyIndex by how far
				// the target falls into that step.
				double excessDist = trueValue - histDistLast;
				double percentageOfDistInSegment = excessDist / history[historyIndex-1].distance;
				
				float xPos = history[historyIndex-1].xPos - (float)(percentageOfDistInSegment * (history[historyIndex-1].xPos - history[historyIndex].xPos));
				float yPos = history[historyIndex-1].yPos - (float)(percentageOfDistInSegment * (history[historyIndex-1].yPos - history[historyIndex].yPos));
				// z grows by 1/lengthMax per index, so segments keep a fixed layering order.
				tailSegments[i].transform.position = new Vector3(xPos, yPos, tailSegments[0].transform.position.z + ((float)i / lengthMax));
				
				if (useHighlights)
				{
					// The highlight is placed at the segment's y reflected about y = 7.
					highlightSegments[i].transform.position = new Vector3(xPos, yPos * -1 + 14, tailSegments[i].transform.position.z);
				}
				
				// Each segment faces the one ahead of it, and segment 0 faces the head. The
				// transform is written only when the angle changes.
				if (i > 0)
				{
					float sp0x = tailSegments[i-1].transform.position.x - tailSegments[i].transform.position.x;
					float sp0y = tailSegments[i-1].transform.position.y - tailSegments[i].transform.position.y;
					
					float tpd0 = Mathf.Atan2(sp0y, sp0x);
					
					float tpdr0 = (tpd0 * Mathf.Rad2Deg) + 270;
					if (tailSegments[i].lastAngle != tpdr0)
					{
						tailSegments[i].transform.eulerAngles = new Vector3(0, 0, tpdr0);
						tailSegments[i].lastAngle = tpdr0;
					}
				}
				else
				{
					float sp0x = transform.position.x - tailSegments[i].transform.position.x;
					float sp0y = transform.position.y - tailSegments[i].transform.position.y;
					
					float tpd0 = Mathf.Atan2(sp0y, sp0x);
					
					float tpdr0 = (tpd0 * Mathf.Rad2Deg) + 270;
					if (tailSegments[i].lastAngle != tpdr0)
					{
						tailSegments[i].transform.eulerAngles = new Vector3(0, 0, tpdr0);
						tailSegments[i].lastAngle = tpdr0;
					}
				}
			}
		}
		
		// Spit spawns its projectiles from this point, 33 units ahead along the heading.
		headTipX = posX + Mathf.Cos(direction * Mathf.Deg2Rad) * 33;
		headTipY = posY + Mathf.Sin(direction * Mathf.Deg2Rad) * 33;
		
		iLifeTime = (int)lifeTime;
		
		// The tunnel trail's width follows the worm's scale, and it emits only while the head is
		// below the surface.
		tunnelRenderer.fullScale = 20 * visualScale;
		if (posY < SEALEVEL)
		{
			tunnelRenderer.emit = true;
		}
		else
		{
			tunnelRenderer.emit = false;
		}
		
		UpdateControlUI();
	}
	
	
}
