/// <summary>
/// The signature of an action of the state machine, run with its variables.
/// </summary>
public delegate void Delegate_Action(FSVDict inVars);
