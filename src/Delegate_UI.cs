/// <summary>
/// The signature of lets an action edit the state's values in the state machine setup.
/// </summary>
public delegate void Delegate_UI();
