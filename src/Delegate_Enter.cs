/// <summary>
/// The signature of a state's enter call.
/// </summary>
public delegate void Delegate_Enter();
