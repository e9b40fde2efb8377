/*
 * Serializable array item holding three names: a save file ID, a component name and a field name.
 */
using UnityEngine;

[System.Serializable]
public class FigSaveField : FigEditableArrayItemBase {
	public string saveFileID = string.Empty;
	public string componentName = string.Empty;
	public string fieldName = string.Empty;
}
