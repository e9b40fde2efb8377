/// <summary>
/// The kind of a registered query.
/// </summary>
public enum FigStateQueryType {
	Query
}
