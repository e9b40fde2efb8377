/*
 * Groups delegates for a state machine: per-state enter, exit, execute and transition queries,
 * per-action and per-query callbacks with variable registration and UI hooks, and string-keyed
 * dictionaries for looking each up by name.
 */
using UnityEngine;
using System.Collections.Generic; //For Dictionaries

public class FigStateCaller {
		public Delegate_Query enterQuery;
		public Delegate_Query exitQuery;
		public Delegate_Execute execute;
		public Delegate_Enter	enter;
    	public Delegate_Exit exit;
}

public class FigStateAction {
    public FigStateActionType actionType;
    public Delegate_Action action;
    public Delegate_RegisterVars registerVars;
    public Delegate_UI UI;
}

public class FigStateQuery {
    public FigStateQueryType queryType;
    public Delegate_Query query;
    public Delegate_RegisterVars registerVars;
    public Delegate_UI UI;
}

public class FigStateCallerDictionary : Dictionary<string, FigStateCaller>
{}

public class FigStateActionDictionary : Dictionary<string, FigStateAction>
{}

public class FigStateQueryDictionary : Dictionary<string, FigStateQuery>
{}
