/// <summary>
/// Base of the items of an array the inspector edits.
/// </summary>
[System.Serializable]
public class FigEditableArrayItemBase {
}
