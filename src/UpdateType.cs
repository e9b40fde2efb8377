/// <summary>
/// When FigGame pumps a registered FigPumpObject.
/// </summary>
public enum UpdateType
{
	Update
}
