using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// One action or query of a state, by registered name, with the values set up for its variables.
/// </summary>
[System.Serializable]
public class FigStateMachineCall {
	public string name;
	public List<FigVar> vars = new List<FigVar>();
}

/// <summary>
/// Moves to toState when the query answers true.
/// </summary>
[System.Serializable]
public class FigStateMachineTransition : FigStateMachineCall {
	public string toState;
}

[System.Serializable]
public class FigStateMachineState {
	public string name;
	public List<FigStateMachineCall> enterActions = new List<FigStateMachineCall>();
	public List<FigStateMachineCall> updateActions = new List<FigStateMachineCall>();
	public List<FigStateMachineCall> exitActions = new List<FigStateMachineCall>();
	public List<FigStateMachineTransition> transitions = new List<FigStateMachineTransition>();
}

/// <summary>
/// Runs the states set up in the scene. Each frame (while the game is not paused) it runs the
/// current state's update actions, then takes the first transition whose query is true: the exit
/// actions of the old state, then the enter actions of the new one. Names are looked up among the
/// FigState's registered actions and queries, else as methods Name_Action / Name_Query (spaces
/// dropped) of the object's scripts, whose Name_Action_Vars / Name_Query_Vars give the variables
/// that GetVar reads while they run.
/// </summary>
public class FigStateMachine : MonoBehaviour {
	public string startState;
	public List<FigStateMachineState> states = new List<FigStateMachineState>();

	[System.NonSerialized]
	public FigStateMachineState currentState;
	[System.NonSerialized]
	public float currentStateTime;

	FigState figState;
	FSVDict currentVars = new FSVDict();
	string pendingState;
	bool updating;
	bool started;

	void Start() {
		figState = GetComponent<FigState>();
		if(figState != null) {
			figState.RegisterStates();
			figState.RegisterInjectIDs();
			figState.Init();
		}
		started = true;
		Restart();
	}

	/// <summary>
	/// A pooled object starts its states again each time it is spawned.
	/// </summary>
	void OnSpawned() {
		if(started) Restart();
	}

	void Restart() {
		currentState = null;
		ChangeState(string.IsNullOrEmpty(startState) && states.Count > 0 ? states[0].name : startState);
	}

	public FigStateMachineState GetState(string inName) {
		return states.Find(s => s.name == inName);
	}

	/// <summary>
	/// Moves to the named state; asked from inside an update, the move happens when the update ends.
	/// </summary>
	public void SetSubState(string inName) {
		ChangeState(inName);
	}

	void ChangeState(string inName) {
		if(updating) {
			pendingState = inName;
			return;
		}
		FigStateMachineState next = GetState(inName);
		if(next == null) {
			Debug.LogError("FigStateMachine: no state named " + inName + " on " + gameObject.name);
			return;
		}
		updating = true;
		if(currentState != null) RunActions(currentState.exitActions);
		currentState = next;
		SetStateTime(0);
		RunActions(currentState.enterActions);
		updating = false;
		FollowPending();
	}

	void FollowPending() {
		if(pendingState == null) return;
		string to = pendingState;
		pendingState = null;
		ChangeState(to);
	}

	void SetStateTime(float inTime) {
		currentStateTime = inTime;
		if(figState != null) figState.currentStateTime = inTime;
	}

	void Update() {
		if(FigGame.paused || currentState == null) return;
		SetStateTime(currentStateTime + Time.deltaTime);
		if(figState != null) figState.PreFSMUpdate();

		updating = true;
		RunActions(currentState.updateActions);
		string to = null;
		foreach(FigStateMachineTransition t in currentState.transitions) {
			if(pendingState == null && Query(t)) {
				to = t.toState;
				break;
			}
		}
		updating = false;

		if(pendingState == null && to != null) ChangeState(to);
		FollowPending();
		if(figState != null) figState.PostFSMUpdate();
	}

	public FigVar GetVar(string inName) {
		return currentVars[inName];
	}

	void RunActions(List<FigStateMachineCall> inCalls) {
		foreach(FigStateMachineCall call in inCalls) {
			FigStateAction a;
			if(figState != null && figState.actions.TryGetValue(call.name, out a)) {
				a.action(Vars(a.registerVars == null ? null : a.registerVars(), call));
			} else {
				Invoke(call, "_Action");
			}
		}
	}

	bool Query(FigStateMachineCall inCall) {
		FigStateQuery q;
		if(figState != null && figState.queries.TryGetValue(inCall.name, out q)) {
			return q.query(Vars(q.registerVars == null ? null : q.registerVars(), inCall));
		}
		object result = Invoke(inCall, "_Query");
		return result is bool && (bool)result;
	}

	FSVDict Vars(string[] inSpecs, FigStateMachineCall inCall) {
		currentVars = FSVDict.FromSpecs(inSpecs, inCall.vars);
		return currentVars;
	}

	object Invoke(FigStateMachineCall inCall, string inSuffix) {
		string method = inCall.name.Replace(" ", "") + inSuffix;
		foreach(MonoBehaviour script in GetComponents<MonoBehaviour>()) {
			MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if(m == null) continue;
			MethodInfo specs = script.GetType().GetMethod(method + "_Vars", System.Type.EmptyTypes);
			Vars(specs == null ? null : (string[])specs.Invoke(script, null), inCall);
			try {
				return m.Invoke(script, null);
			} catch(TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
		Debug.LogError("FigStateMachine: nothing named " + inCall.name + " on " + gameObject.name);
		return null;
	}
}
