/// <summary>
/// What a FigTweenAction does to its transform or sprite.
/// </summary>
public enum FigTweenActionType
{
	Bob,
	Shake,
	Punch,
	PositionTo,
	AlphaTo,
	ColorTo,
	Spin
}
