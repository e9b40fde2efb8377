/// <summary>
/// The signature of a state's update call.
/// </summary>
public delegate void Delegate_Execute();
