/*
 * Supplies a FigState base with named queries and actions that state data calls by string, each
 * with an optional list of variable specs read back from an FSVDict. OnTriggerEnter collects
 * contact tags, the mouth and spit queries read them, and PostFSMUpdate empties them, so a contact
 * counts only for the next update. SubHP lowers HP and sets the dead flag that Dead_Query reports.
 * Init caches the sprite and wrap transform that SetAnim and SetMoveSpeed use, so it has to run
 * before those actions.
 */
using UnityEngine;
using System.Collections.Generic;

public class DORDANOR_ActorBaseFSM : FigState
{
	public DORDANOR_WrapTransform wrapTrans;
	public FigSprite sprite;
	public bool dead = false;
	public GameObject bloodExplodePrefab;
	public GameObject bloodSplatPrefab;
	public int HP = 1;

	/// <summary>
	/// Holds the tag of every trigger entered since the last PostFSMUpdate; a tag can appear twice,
	/// which the Contains checks ignore.
	/// </summary>
	private List<string> collisionTagsThisFrame = new List<string>();
	
    public override void RegisterStates()
    {
        // State data finds each query or action by the string given here; a var-spec delegate,
        // where given, declares the keys the callback later reads.
        RegisterQuery("Dead", new Delegate_Query(Dead_Query));
        RegisterQuery("Hit Ground", new Delegate_Query(HitGround_Query));
        RegisterQuery("Collide Mouth", new Delegate_Query(CollideMouth_Query));
        RegisterQuery("Collide Spit 1", new Delegate_Query(CollideSpit1_Query));
        RegisterQuery("Timer", new Delegate_Query(Timer_Query), new Delegate_RegisterVars(Timer_Vars));
        
        RegisterAction("Die Instant Explode", new Delegate_Action(Die_InstantExplode_Enter));
        RegisterAction("Blood Particles", new Delegate_Action(BloodParticles));
        RegisterAction("Sub HP", new Delegate_Action(SubHP), new Delegate_RegisterVars(SubHP_Vars), new Delegate_UI(SubHP_UI));
        RegisterAction("Give Wojira Points", new Delegate_Action(GiveWojiraPoints), new Delegate_RegisterVars(GiveWojiraPoints_Vars));
        RegisterAction("Set SubState", new Delegate_Action(SetSubState), new Delegate_RegisterVars(SetSubState_Vars));
        RegisterAction("Debug Log", new Delegate_Action(Log), new Delegate_RegisterVars(Log_Vars));
        RegisterAction("Set Animation", new Delegate_Action(SetAnim), new Delegate_RegisterVars(SetAnim_Vars));
        RegisterAction("Set Move Speed", new Delegate_Action(SetMoveSpeed), new Delegate_RegisterVars(SetMoveSpeed_Vars));

        RegisterEnterAction("Fall Enter", new Delegate_Action(Fall_Enter), new Delegate_RegisterVars(Fall_Enter_Vars));
        RegisterUpdateAction("Fall", new Delegate_Action(Fall_Update));
        
        
    }

    public override void RegisterInjectIDs()
    {
        RegisterInjectID("Base");
        RegisterInjectID("AnimalLand");
        RegisterInjectID("AnimalLandRunner");
        RegisterInjectID("AnimalAir");
        RegisterInjectID("Airplane");
        RegisterInjectID("Helicopter");
        RegisterInjectID("HumanStandard");
        RegisterInjectID("HumanSoldier");
    }

	void OnTriggerEnter( Collider inCollider )
	{
		Debug.Log( inCollider.name + "(" + inCollider.tag + ") COLLIDE WITH " + gameObject.name + "(" + gameObject.tag + ")");
		
		collisionTagsThisFrame.Add( inCollider.tag );
	}
	
    public override void Init()
    {
		sprite = gameObject.GetComponent<FigSprite>();
		wrapTrans = gameObject.GetComponent<DORDANOR_WrapTransform>();
    }

    public override void PreFSMUpdate()
    {
    }


    public override void PostFSMUpdate()
    {
		// Emptied after the state machine runs, so collision queries only see tags gathered since
		// the previous update.
		collisionTagsThisFrame.Clear();
    }

	
    // Inject Function
    public string[] Log_Vars()
    {
        // In each spec the letter after the prefix matches the accessor used on the key that
        // follows it: SDebugString is read as DebugString with String(), FDelay as Delay with
        // Float().
        string[] aVarArray = {"*.SDebugString"};
        return aVarArray;
    }

    public void Log( FSVDict inVars = null )
    {
        Debug.Log(inVars["DebugString"].String());
    }


    // Inject Function
    public string[] SetSubState_Vars()
    {
        string[] aVarArray = { "*.SSubStateName" };
        return aVarArray;
    }

    public void SetSubState(FSVDict inVars = null)
    {
        gameObject.GetComponent<FigStateMachine>().SetSubState( inVars["SubStateName"].String() );
    }
    
    // Inject Function
    public string[] Timer_Vars()
    {
        string[] aVarArray = { "*.FDelay" };
        return aVarArray;
    }

    public bool Timer_Query(FSVDict inVars = null)
    {
        // currentStateTime comes from the base state; with Delay 2 the query stays false until the
        // current state has run for 2, then stays true.
        return (currentStateTime >= inVars["Delay"].Float());
    }
	
    // Inject Function
    public string[] GiveWojiraPoints_Vars()
    {
        string[] aVarArray = { "*.IScore", "*.IFood", "IHuman"} ;
        return aVarArray;
    }

    public void GiveWojiraPoints( FSVDict inVars = null)
    {
		Debug.Log( "Giving Wojira Points:");
		Debug.Log( "-- Score: " + inVars["Score"].ValueAsString() );
		Debug.Log( "-- Food: " + inVars["Food"].ValueAsString());
		Debug.Log( "-- Human: " + inVars["Human"].ValueAsString());

    }
	
    public bool CollideMouth_Query(FSVDict inVars = null)
    {
		return collisionTagsThisFrame.Contains( "WojiraMouth");
    }
    public bool CollideSpit1_Query(FSVDict inVars = null)
    {
		return collisionTagsThisFrame.Contains( "WojiraSpit1");
    }

    // Inject Function
    public string[] SetAnim_Vars()
    {
        string [] aVarArray = {"*.SAnimName", "*.BReset"};
        return aVarArray;
    }

    public void SetAnim(FSVDict inVars = null )
    {
		sprite.SetAnimWithName( inVars["AnimName"].String(), inVars["Reset"].Bool());
    }

    // Inject Function
    public string[] SetMoveSpeed_Vars()
    {
        string [] aVarArray = {"*.FXSpeed", "*.FYSpeed"};
        return aVarArray;
    }

    public void SetMoveSpeed( FSVDict inVars = null )
    {
		wrapTrans.xSpeed = inVars["XSpeed"].Float();
		wrapTrans.ySpeed = inVars["YSpeed"].Float();
		
		// Only the horizontal speed picks the animation: XSpeed 0 with YSpeed 3 still plays Idle,
		// and either choice replaces any animation set earlier.
		if( wrapTrans.xSpeed != 0f)
		{
			sprite.SetAnimWithName("Walking");
		}
		else
		{
			sprite.SetAnimWithName("Idle");
		}
    }
	
    public void MoveAnimUpdate( FSVDict inVars = null )
    {
    }

    public void MoveAnimExit( FSVDict inVars = null )
    {
    }
	
    public string[] Fall_Enter_Vars()
    {
        string [] aVarArray = {"FFall Speed"};
        return aVarArray;
    }

    public void Fall_Enter( FSVDict inVars = null )
    {
    }

    public void Fall_Update(FSVDict inVars = null)
    {
		Debug.Log("Fall");	
    }

    public bool Dead_Query(FSVDict inVars = null)
    {
        return dead;
    }

    public void SubHP_UI()
    {
        // Called for this action's UI; HP becomes whatever InternalInt returns for "HP" when given
        // the current value.
        HP = InternalInt("HP", HP);
    }

    public string[] SubHP_Vars()
    {
        string[] aVarArray = { "*.IHPAmount" };
        return aVarArray;
    }

    public void SubHP(FSVDict inVars)
    {
        // HP is not clamped: with HP 1 and HPAmount 3 it becomes -2 and dead is set; a negative
        // amount raises HP, and within this class only Die_InstantExplode_Enter clears dead.
        HP -= inVars["HPAmount"].Int();
        if (HP <= 0)
        {
            dead = true;
        }
    }

    public bool HitGround_Query(FSVDict inVars = null)
    {
        // Ground is y 0, so an actor at or below zero counts as landed.
        return (transform.position.y <= 0);
    }

    public void Die_InstantExplode_Enter(FSVDict inVars = null)
    {
      	Debug.Log("INSTANT EXPLODE DEATH");	
		
        // dead is cleared before Destroy, which Unity carries out after the current update rather
        // than at once.
        dead = false;
        Destroy(gameObject);
    }
	
	public void BloodParticles( FSVDict inVars = null)
	{
		// Adds 80 blood debris quads at the actor, then spawns from the BloodFX pool an explosion
		// shifted by -5 on z and a splat at height -3 that keeps the actor's x and z.
		FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(transform.position, 80, "Blood");
		
		PoolManager.Pools["BloodFX"].Spawn( bloodExplodePrefab.transform, transform.position + new Vector3( 0f, 0f, -5f), Quaternion.identity );
		
		PoolManager.Pools["BloodFX"].Spawn( bloodSplatPrefab.transform, new Vector3( transform.position.x, -3f, transform.position.z), Quaternion.identity );
	}
}
