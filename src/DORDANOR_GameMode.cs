/// <summary>
/// The game mode, saved as an int. Main is the HUD's name for Adventure (both post to
/// "DORDANOR_MAIN_Adv"), so it is the same value.
/// </summary>
public enum DORDANOR_GameMode
{
	Adventure = 0,
	Main = Adventure,
	TimeAttack = 1
}
