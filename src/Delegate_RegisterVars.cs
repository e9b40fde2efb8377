/// <summary>
/// The signature of the variable specs of an action or query, such as "*.FDelay": a type letter (S, F, I or B) then the name.
/// </summary>
public delegate string[] Delegate_RegisterVars();
