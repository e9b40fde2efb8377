/// <summary>
/// One row of a menu's controller and keyboard navigation: a button, or a row of buttons that
/// MenuLeft and MenuRight move along.
/// </summary>
[System.Serializable]
public class FigMenuHighlight {
	public FigButton button;
	public FigButton[] horizButtons;
}
