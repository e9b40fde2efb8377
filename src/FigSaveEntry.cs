using UnityEngine;

/// <summary>
/// One saved value: its key, type and either a single value or an array. Every type has its own
/// fields, so reading another type than was written gives that type's default.
/// </summary>
public class FigSaveEntry {
	public string name;
	public FigSaveEntryType entryType;
	public bool isArray;

	public bool boolValue;
	public string stringValue;
	public float floatValue;
	public int intValue;
	public long longValue;
	public Color colorValue;

	public bool[] boolValues;
	public string[] stringValues;
	public float[] floatValues;
	public int[] intValues;
	public long[] longValues;
	public Color[] colorValues;
}
