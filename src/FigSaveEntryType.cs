/// <summary>
/// The type of a FigSave entry; the save file writes the same words as type tags.
/// </summary>
public enum FigSaveEntryType
{
	BOOL,
	STRING,
	FLOAT,
	INT,
	LONG,
	COLOR
}
