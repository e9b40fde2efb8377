using System.Collections.Generic;

/// <summary>
/// A list that the inspector edits; concrete subclasses give Unity's serializer a non-generic type.
/// </summary>
[System.Serializable]
public class FigEditableList<T> {
	public List<T> list = new List<T>();
}
