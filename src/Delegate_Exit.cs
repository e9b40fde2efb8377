/// <summary>
/// The signature of a state's exit call.
/// </summary>
public delegate void Delegate_Exit();
