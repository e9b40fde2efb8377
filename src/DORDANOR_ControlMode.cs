/// <summary>
/// The control scheme, saved as an int. Button, the default of a fresh save, is the 4-way d-pad
/// (DPAD); TwoDirections is the HUD's name for the 2-way scheme the options screen sets as TwoWay.
/// </summary>
public enum DORDANOR_ControlMode
{
	DPAD = 0,
	Button = DPAD,
	TwoWay = 1,
	TwoDirections = TwoWay,
	TAP = 2
}
