using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Supplies the actions and queries that a FigStateMachine on the same object runs by name. The
/// machine calls RegisterStates, RegisterInjectIDs and Init once, then PreFSMUpdate and
/// PostFSMUpdate around each of its updates.
/// </summary>
public class FigState : MonoBehaviour {
	public FigStateActionDictionary actions = new FigStateActionDictionary();
	public FigStateQueryDictionary queries = new FigStateQueryDictionary();
	public List<string> injectIDs = new List<string>();
	/// <summary>
	/// Values the state machine setup gives to InternalInt.
	/// </summary>
	public List<FigVar> internalValues = new List<FigVar>();

	/// <summary>
	/// Seconds since the machine entered its current state.
	/// </summary>
	[System.NonSerialized]
	public float currentStateTime;

	public virtual void RegisterStates() { }
	public virtual void RegisterInjectIDs() { }
	public virtual void Init() { }
	public virtual void PreFSMUpdate() { }
	public virtual void PostFSMUpdate() { }

	public void RegisterQuery(string inName, Delegate_Query inQuery) {
		RegisterQuery(inName, inQuery, null);
	}

	public void RegisterQuery(string inName, Delegate_Query inQuery, Delegate_RegisterVars inVars) {
		FigStateQuery q = new FigStateQuery();
		q.queryType = FigStateQueryType.Query;
		q.query = inQuery;
		q.registerVars = inVars;
		queries[inName] = q;
	}

	public void RegisterAction(string inName, Delegate_Action inAction) {
		RegisterAction(inName, inAction, null, null);
	}

	public void RegisterAction(string inName, Delegate_Action inAction, Delegate_RegisterVars inVars) {
		RegisterAction(inName, inAction, inVars, null);
	}

	public void RegisterAction(string inName, Delegate_Action inAction, Delegate_RegisterVars inVars, Delegate_UI inUI) {
		AddAction(inName, FigStateActionType.Any, inAction, inVars, inUI);
	}

	public void RegisterEnterAction(string inName, Delegate_Action inAction, Delegate_RegisterVars inVars) {
		AddAction(inName, FigStateActionType.Enter, inAction, inVars, null);
	}

	public void RegisterUpdateAction(string inName, Delegate_Action inAction) {
		AddAction(inName, FigStateActionType.Update, inAction, null, null);
	}

	void AddAction(string inName, FigStateActionType inType, Delegate_Action inAction, Delegate_RegisterVars inVars, Delegate_UI inUI) {
		FigStateAction a = new FigStateAction();
		a.actionType = inType;
		a.action = inAction;
		a.registerVars = inVars;
		a.UI = inUI;
		actions[inName] = a;
	}

	public void RegisterInjectID(string inID) {
		if(!injectIDs.Contains(inID)) injectIDs.Add(inID);
	}

	/// <summary>
	/// The setup's value for inName, or inDefault when it has none.
	/// </summary>
	public int InternalInt(string inName, int inDefault) {
		FigVar v = internalValues.Find(x => x.name == inName);
		return v == null ? inDefault : v.Int();
	}
}
