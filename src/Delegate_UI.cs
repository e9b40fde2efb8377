/// <summary>
/// The signature of a method that lets an action or query edit its values in the state machine setup.
/// </summary>
public delegate void Delegate_UI();
