/// <summary>
/// The signature of a query of the state machine: true when its transition should be taken.
/// </summary>
public delegate bool Delegate_Query(FSVDict inVars);
