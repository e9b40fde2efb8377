/// <summary>
/// The kind of value a FigVar holds; the typed getters read their own field whatever this says.
/// </summary>
public enum FigVarType
{
	Float,
	Int,
	String,
	Bool,
	Prefab
}
