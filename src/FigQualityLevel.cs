/// <summary>
/// Graphics quality, lowest first, so a level compares with >= against a minimum.
/// </summary>
public enum FigQualityLevel {
	Low,
	Med,
	High
}
