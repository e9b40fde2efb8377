/// <summary>
/// An entry of a FigEditableList, known by its name.
/// </summary>
[System.Serializable]
public class FigEditableListItem {
	public string name = string.Empty;
}
