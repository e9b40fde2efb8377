/// <summary>
/// Where a registered action may be used: anywhere, or only as a state's enter or update action.
/// </summary>
public enum FigStateActionType {
	Any,
	Enter,
	Update
}
