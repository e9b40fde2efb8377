/*
 * Drives the in-game HUD singleton: a timed notification queue, the score and pending-bonus
 * labels, the human counter, the health bar with a red pain overlay, and a blue slow-motion tint.
 * Start wires the on-screen D-pad and A/B buttons from the platform's control object and lays out
 * the HUD for TV. Update then runs every frame: it rotates notifications, refreshes the score from
 * the player singleton while it exists and eases the slow-motion tint. Health, human count and
 * bonus time change only when other code calls their Update methods. SetCutsceneMode hides the HUD
 * and controls and parks the player, remembering whether it was active so the exit call can
 * restore it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DORDANOR_HUDManager : MonoSingleton<DORDANOR_HUDManager>
{
	/// <summary>
	/// Pending important messages, shown one at a time in order; index 0 is the next one.
	/// </summary>
	public List<string> 	notifications = new List<string>();

	public Camera cameraHUD;
	
	public GameObject painFaderObject;
	Material painFaderMat;
	public GameObject slowMoFaderObject;
	Material slowMoFaderMat;
	/// <summary>
	/// Tint strength stored as 1 minus the overlay alpha: 1 means no tint, and the floor of 0.7
	/// gives a blue overlay at alpha 0.3.
	/// </summary>
	float slowMoFade = 1f;
	
	public FigSpriteLabel labelCurrentScore;
	public FigSpriteLabel labelCurrentScoreAdd;
	public FigSprite spriteHumanCount;
	public FigSpriteLabel labelHumanCount;
	public FigSpriteLabel pauseButtonLabel;

	public Transform spriteTagMachinePrefab;
	public Transform spriteTagHumanPrefab;
	public Transform spriteTagBouncePrefab;
	public DORDANOR_FloatingText floatingTextPrefab;

	public GameObject player;
	public GameObject playerPool;

	public GameObject gameplayHUD;
	public GameObject mobileControls;
	
	public FigSpriteLabel labelMobileButtonA;
	public FigButton mobileButtonA;
	public FigSpriteLabel labelMobileButtonB;
	public FigButton mobileButtonB;
	public FigDPAD mobileDPAD;	
	
	public DORDANOR_MenuRetry 	menuRetry;
	public DORDANOR_MenuPowerUp 	menuUpgrade;

	public FigSpriteLabel labelNotification;

	public FigSprite spriteHealthBG;
	public FigSprite spriteHealthBar;
	/// <summary>
	/// Starts at -1 so the first UpdateHealthBar call with any other maximum plays the Bob tween.
	/// </summary>
	float lastHealthMax = -1;

	/// <summary>
	/// Seconds left for the notification on screen; Update counts it down only while it is
	/// positive.
	/// </summary>
	float cNotificationTimer = 0;

	public bool inCutscene;
	/// <summary>
	/// Set by SetCountMode; true in time attack or bonus mode, where the counter shows time and
	/// UpdateHumanCount leaves it alone.
	/// </summary>
	bool isBonus;
	
	public FigMenu endScreen;
	public FigMenu saleScreen;
	
	/// <summary>
	/// player.active as recorded when a cutscene starts; read when it ends.
	/// </summary>
	public bool	playerWasActive;

	public void Start()
	{
		painFaderMat = painFaderObject.renderer.material;
		slowMoFaderMat = slowMoFaderObject.renderer.material;

		mobileControls = FigPlatformManager.instance.cControls;
		
		// Buttons are found by child path, so a renamed child makes these lookups fail. The
		// keyboard layout mirrors the sides, with the D-pad on the right and A/B on the left.
		if(!FigPlatformManager.instance.isKeyboard)
		{
			mobileDPAD = mobileControls.transform.FindChild("LeftBottom").FindChild("DPad").GetComponent<FigDPAD>();
			mobileButtonA = mobileControls.transform.FindChild("RightBottom").FindChild("AButton").GetComponent<FigButton>();
			mobileButtonB = mobileControls.transform.FindChild("RightBottom").FindChild("BButton").GetComponent<FigButton>();
		}
		else
		{
			mobileDPAD = mobileControls.transform.FindChild("RightBottom").FindChild("DPad").GetComponent<FigDPAD>();
			mobileButtonA = mobileControls.transform.FindChild("LeftBottom").FindChild("AButton").GetComponent<FigButton>();
			mobileButtonB = mobileControls.transform.FindChild("LeftBottom").FindChild("BButton").GetComponent<FigButton>();
		}
		
		labelMobileButtonA = mobileButtonA.label;
		labelMobileButtonB = mobileButtonB.label;
		
		// Any other control mode leaves the D-pad as set up in the scene.
		if(DORDANOR_DataManager.instance.controlMode == DORDANOR_ControlMode.DPAD)
		{
			mobileDPAD.twoDirectionMode = false;
			mobileDPAD.UpdateVisuals();
		}
		else if(DORDANOR_DataManager.instance.controlMode == DORDANOR_ControlMode.TwoDirections)
		{
			mobileDPAD.twoDirectionMode = true;
			mobileDPAD.UpdateVisuals();
		}

		// On TV the pause label is blanked, and the score and counter move to fixed x positions
		// while keeping their y and z.
		if(FigPlatformManager.instance.isTV)
		{
			pauseButtonLabel.text = " ";
			labelCurrentScore.transform.localPosition = new Vector3(32f, labelCurrentScore.transform.localPosition.y, labelCurrentScore.transform.localPosition.z);
			labelCurrentScoreAdd.transform.localPosition = new Vector3(32f, labelCurrentScoreAdd.transform.localPosition.y, labelCurrentScoreAdd.transform.localPosition.z);
			spriteHumanCount.transform.localPosition = new Vector3(-88f, spriteHumanCount.transform.localPosition.y, spriteHumanCount.transform.localPosition.z);
			labelHumanCount.transform.localPosition = new Vector3(-38f, labelHumanCount.transform.localPosition.y, labelHumanCount.transform.localPosition.z);
		}
		
	}
	
	public void Update()
	{
		// Once the timer has run out, the next queued message is shown for 2 seconds; with nothing
		// queued the label is hidden.
		if(cNotificationTimer <= 0)
		{
			if(notifications.Count > 0)
			{
				labelNotification.active = true;
				labelNotification.text = notifications[0];
				labelNotification.GetComponent<FigTween>().PlayEvent("Bob");
				notifications.RemoveAt(0);
				
				cNotificationTimer = 2f;
			}
			else
			{
				labelNotification.active = false;
			}
		}
		else
		{
			cNotificationTimer -= Time.deltaTime;
		}

		// The score refresh needs the player singleton; the slow-motion tint runs regardless.
		if(DORDANOR_Player.instance != null)
		{
			UpdateScore();
		}

		UpdateSlowMo();
	}

	public void FloatingText(string inText, Vector3 inPosition)
	{
		// Each call creates a new instance, and nothing here destroys it; x and y are kept but z
		// is set to -10.
		DORDANOR_FloatingText floatingText = (DORDANOR_FloatingText) Instantiate(floatingTextPrefab);
		floatingText.label.text = inText;
		floatingText.transform.position = new Vector3(inPosition.x, inPosition.y, -10);
	}

	public void UpdateScore()
	{
		labelCurrentScore.text = DORDANOR_Player.instance.cScore.ToString();

		// While points are building up, the add label shows them. It adds a multiplier when more
		// than one was eaten in the air: a buildup of 50 with 3 eaten gives "+50X3".
		if(DORDANOR_Player.instance.scoreBuildup > 0)
		{
			labelCurrentScoreAdd.active = true;
			if( DORDANOR_Player.instance.numberEatenInAir > 1)
			{
				labelCurrentScoreAdd.text = "+"+DORDANOR_Player.instance.scoreBuildup+"X"+(DORDANOR_Player.instance.numberEatenInAir == 0? "1":DORDANOR_Player.instance.numberEatenInAir.ToString());
			}
			else
			{
				labelCurrentScoreAdd.text = "+"+DORDANOR_Player.instance.scoreBuildup;
			}
		}
		else
		{	
			// If the add label is still active, the buildup has just dropped to zero, so the Punch
			// tween plays once on that frame before the label is hidden.
			if(labelCurrentScoreAdd.active)
			{
				labelCurrentScore.GetComponent<FigTween>().PlayEvent("Punch");
			}
			
			labelCurrentScoreAdd.active = false;
		}
		
		// Submits the current score to the mode's leaderboard on every call, which through Update
		// means every frame; other modes submit nothing.
		if(DORDANOR_DataManager.instance.gameMode == DORDANOR_GameMode.Main)
		{
			FigSync.instance.SetLeaderboardScoreWithName("DORDANOR_MAIN_Adv", DORDANOR_Player.instance.cScore);
		}
		else if(DORDANOR_DataManager.instance.gameMode == DORDANOR_GameMode.TimeAttack)
		{
			FigSync.instance.SetLeaderboardScoreWithName("DORDANOR_MAIN_Time", DORDANOR_Player.instance.cScore);
		}
	}
	
	public void AddNotification(string inString, bool inImportant)
	{
		// Important messages are queued. If the queue was empty, the timer is zeroed so the next
		// Update shows this one at once, cutting short whatever is on screen.
		if(inImportant)
		{
			if(notifications.Count == 0)
			{
				cNotificationTimer = 0;
			}
			notifications.Add(inString);
		}
		else
		{
			//only display non-important message if no important message present
			if(notifications.Count == 0)
			{
				// A non-important message is never queued: it is shown at once for 2 seconds or
				// dropped. The check counts only queued messages, not the one already on screen.
				labelNotification.active = true;
				labelNotification.text = inString;
				labelNotification.GetComponent<FigTween>().PlayEvent("Bob");
				
				cNotificationTimer = 2f;
			}
		}
	}

	public void SetCutsceneMode(bool inMode)
	{
		Debug.Log("Set CS Mode: "+inMode);
		inCutscene = inMode;
		if(inMode)
		{
			HideGameplayHUD();

			HideControls();

			// Must be read before the player is deactivated. Two true calls in a row would record
			// false the second time, and leaving the cutscene would then not reactivate the
			// player.
			playerWasActive = player.active;

			if(playerWasActive)
			{
				player.active = false;
				playerPool.active = false;
			}
		}
		else
		{
			ShowGameplayHUD();

			ShowControls();

			if(playerWasActive)
			{
				player.active = true;
				playerPool.active = true;
				
				// Points the camera back at the player after the cutscene.
				DORDANOR_PlayerCamera.instance.targetObj = player.transform;
			}
		}
	}

	/// <summary>
	/// Routes the D-pad and both buttons to a single responder.
	/// </summary>
	public void AssignControlsTarget(FigInputResponder inResponder)
	{
		mobileButtonA.targetResponder = inResponder;
		mobileButtonB.targetResponder = inResponder;
		mobileDPAD.targetResponder = inResponder;
	}

	public void HideGameplayHUD()
	{
		gameplayHUD.active = false;
	}
	
	public void HideDPAD()
	{
		mobileDPAD.active = false;
	}
	
	public void HideButtonA()
	{
		mobileButtonA.active = false;
	}
	
	public void HideButtonB()
	{
		mobileButtonB.active = false;
	}

	public void ShowGameplayHUD()
	{
		gameplayHUD.active = true;
	}
	
	public void ShowDPAD()
	{
		mobileDPAD.active = true;
	}
	
	public void ShowButtonA()
	{
		mobileButtonA.active = true;
	}
	
	public void ShowButtonB()
	{
		mobileButtonB.active = true;
	}
	
	public void DisableButtonA()
	{
		mobileButtonA.DisableButton();
	}
	
	public void DisableButtonB()
	{
		mobileButtonB.DisableButton();
	}
	
	public void EnableButtonA()
	{
		mobileButtonA.EnableButton();
	}
	
	public void EnableButtonB()
	{
		mobileButtonB.EnableButton();
	}
	
	public void SetButtonALabel(string inString)
	{
		labelMobileButtonA.text = inString;
	}
	
	public void SetButtonBLabel(string inString)
	{
		labelMobileButtonB.text = inString;
	}
	
	public void ShowControls()
	{
		Debug.Log("Show controls");
		mobileControls.active = true;
	}
	
	public void HideControls()
	{
		mobileControls.active = false;
	}

	public void ShowRetryMenu()
	{
		menuRetry.Show();
	}
	
	public void ShowUpgradeMenuWithText(string inName, string inDescription, string inInstructions)
	{
		// Controls are hidden while the upgrade menu is up; this method does not show them again.
		HideControls();
		menuUpgrade.labelName.text = inName;
		menuUpgrade.labelDescription.text = inDescription;
		menuUpgrade.labelInstructions.text = inInstructions;
		menuUpgrade.Show();
	}

	public void SetCountMode()
	{

		// Boss mode hides the counter sprite and label before the icon is chosen below.
		if(DORDANOR_Spawner.instance.cBossMode)
		{
			spriteHumanCount.active = false;
			labelHumanCount.active = false;
		}
		
		// Time attack and bonus mode both switch to the clock icon and set isBonus, so
		// UpdateHumanCount stops overwriting the label that UpdateBonusTime writes.
		if(DORDANOR_DataManager.instance.gameMode == DORDANOR_GameMode.TimeAttack)
		{
			isBonus = true;
			spriteHumanCount.SetAnimWithName("Clock");
		}
		else if(DORDANOR_Spawner.instance.cBonusMode)
		{
			isBonus = true;
			spriteHumanCount.SetAnimWithName("Clock");
		}
		else
		{
			isBonus = false;
			spriteHumanCount.active = true;
			spriteHumanCount.SetAnimWithName("Human");
		}
	}
	
	public void UpdateHumanCount()
	{
		if(spriteHumanCount.active && !isBonus)
		{
			// Humans still needed before growing, padded to two digits: 10 needed with 3 current
			// gives "X07".
			int tCount = DORDANOR_Player.instance.humansBeforeGrow-DORDANOR_Player.instance.humansCurrent;
			labelHumanCount.text = "X"+tCount.ToString("D2");
			spriteHumanCount.GetComponent<FigTween>().PlayEvent("ShakeSprite");
		}
	}

	public void UpdateBonusTime()
	{
		labelHumanCount.text = DORDANOR_Spawner.instance.lastSetBonusModeTimer.ToString();
	}

	public void UpdateSlowMo()
	{
		// While slowed, the fade drops by deltaTime each frame down to 0.7, so the blue alpha
		// rises from 0 to 0.3 over 0.3 seconds. Afterwards it climbs back to 1 at the same rate,
		// and the overlay is switched off only once the fade is complete.
		if(FigGame.instance.slowMoMult < 1)
		{
			slowMoFaderObject.active = true;

			slowMoFade = Mathf.Max(0.7f, slowMoFade - Time.deltaTime);

			slowMoFaderMat.color = new Color(0,0,1,1-slowMoFade);
		}
		else
		{
			if(slowMoFade < 1)
			{
				slowMoFaderObject.active = true;
				slowMoFade = Mathf.Min(1f, slowMoFade + Time.deltaTime);
				
				slowMoFaderMat.color = new Color(0,0,1,1-slowMoFade);
			}
			else
			{
				slowMoFaderObject.active = false;
			}
		}
	}

	public void UpdateHealthBar()
	{
		// Bar widths scale with max health: a max of 100 gives a stretch of 5.
		float sprWidth = DORDANOR_Player.instance.healthMax/20f;
		
		// The percentage is floored at 0.01, so the bar keeps a sliver at zero or negative health.
		float cHealthPercent = Mathf.Max(0.01f, ((float)DORDANOR_Player.instance.health/(float)(DORDANOR_Player.instance.healthMax)));
		
		if(DORDANOR_Player.instance.healthMax != lastHealthMax)
		{
			spriteHealthBG.GetComponent<FigTween>().PlayEvent("Bob");
			lastHealthMax = DORDANOR_Player.instance.healthMax;
		}

		// With a max of 100, health 30 gives 0.3: a red bar and a pain overlay alpha of
		// (1-0.3/0.35)*0.5, about 0.07, rising to about 0.49 at the 0.01 floor. The bar is yellow
		// up to 0.5 and green above it.
		if(cHealthPercent <= 0.35f)
		{
			spriteHealthBar.color = new Color(1f, 0, 0, 1f);
			painFaderObject.active = true;
			painFaderMat.color = new Color(1f, 0, 0, (1-(cHealthPercent/0.35f))*0.5f);
			spriteHealthBG.GetComponent<FigTween>().PlayEvent("BobDying");
		}
		else if(cHealthPercent <= 0.5f)
		{
			painFaderObject.active = false;
			spriteHealthBar.color = new Color(1, 1, 0, 1f);
		}
		else
		{
			painFaderObject.active = false;
			spriteHealthBar.color = new Color(0, 1, 0, 1f);
			spriteHealthBar.dirtyColors = true;
			spriteHealthBar.Refresh();
		}
		
		spriteHealthBG.scale9Stretch = new Vector2(sprWidth, 1);
		// The fill is stretched at twice the background's scale with height 2, so at full health
		// with a max of 100 it is 10 against 5. It is placed at -16 times the background stretch,
		// which is -80 in that example.
		spriteHealthBar.scale9Stretch = new Vector2(cHealthPercent*sprWidth*2, 2);
		spriteHealthBar.transform.localPosition = new Vector3(-16*spriteHealthBG.scale9Stretch.x, 0, -5);
	}


}
