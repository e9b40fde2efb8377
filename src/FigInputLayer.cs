/// <summary>
/// The touch layers of FigInputManager, tested in this order; the world touchable sits in the last.
/// </summary>
public enum FigInputLayer
{
	Popup,
	Menu,
	HUD,
	Controls,
	Game,
	World
}
