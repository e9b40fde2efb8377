using UnityEngine;

/// <summary>
/// A creature of the world, moved by DORDANOR_WrapTransform and driven by a FigStateMachine, whose
/// actions and queries may be this class's methods Name_Action and Name_Query; GetVar reads their
/// variables while they run. A bite from the worm's mouth eats it and gives the worm its points;
/// spit, ice and freeze hits take its hp; tossFromPileDriver throws it into the air.
/// </summary>
public class DORDANOR_ActorBase : DORDANOR_WrapTransform
{
	public bool edible = true;
	public int scorePoints = 100;
	public int humanPoints = 1;
	public int healthPoints = 5;
	public int hp = 1;
	public float tossSpeed = 12f;
	public float tossGravity = -0.8f;
	public string debrisType = "Blood";

	[System.NonSerialized]
	public bool tossFromPileDriver;
	int damage;
	bool tossed;
	float groundY;
	float walkAcceleration;

	public FigVar GetVar(string inName)
	{
		return GetComponent<FigStateMachine>().GetVar(inName);
	}

	public void OnTriggerEnter(Collider inCollider)
	{
		switch (inCollider.tag)
		{
		case "WojiraMouth":
			if (edible)
				Eaten();
			break;
		case "WojiraSpit1":
		case "WojiraIce":
			Hurt(1);
			break;
		case "WojiraFreeze":
			Hurt(3);
			break;
		}
	}

	void Eaten()
	{
		DORDANOR_Player worm = DORDANOR_Player.instance;
		worm.AddScorePoints(scorePoints, false);
		worm.AddHumanPoints(humanPoints);
		worm.AddHealth(healthPoints);
		worm.AddMultiplier();
		if (FigQuadDebrisManager.instance != null)
			FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(transform.position, 10, debrisType);
		Remove();
	}

	void Hurt(int inDamage)
	{
		damage += inDamage;
		if (damage < hp)
			return;
		if (FigQuadDebrisManager.instance != null)
			FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(transform.position, 10, debrisType);
		Remove();
	}

	void Remove()
	{
		if (spawnPoolName != string.Empty)
			Despawn();
		else
			Destroy(gameObject);
	}

	/// <summary>
	/// Back from its pool with no hits from its last life: a hit that removed it was never seen by
	/// its state machine, which clears them only after it runs.
	/// </summary>
	public override void OnSpawned()
	{
		base.OnSpawned();
		damage = 0;
		DORDANOR_ActorBaseFSM fsm = GetComponent<DORDANOR_ActorBaseFSM>();
		if (fsm != null)
			fsm.PostFSMUpdate();
	}

	public override void PumpUpdate(float deltaTime)
	{
		if (tossFromPileDriver)
		{
			tossFromPileDriver = false;
			if (!tossed)
			{
				// In the air the speed follows gravity at once, not at the walking acceleration.
				tossed = true;
				groundY = transform.position.y;
				gravity = tossGravity;
				walkAcceleration = acceleration;
				acceleration = 1000f;
			}
			ySpeed = tossSpeed;
			vY = tossSpeed;
		}
		base.PumpUpdate(deltaTime);
		if (tossed && transform.position.y <= groundY && ySpeed < 0)
		{
			tossed = false;
			gravity = 0;
			acceleration = walkAcceleration;
			ySpeed = 0;
			vY = 0;
			transform.position = new Vector3(transform.position.x, groundY, transform.position.z);
		}
	}
}
