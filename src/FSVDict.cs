using System.Collections.Generic;

/// <summary>
/// The variables handed to one state machine action or query, by name.
/// </summary>
public class FSVDict : Dictionary<string, FigVar> {

	/// <summary>
	/// Builds the variables from specs such as "*.SDebugString", "FFall Speed" or "(S)AnimationName":
	/// an optional "*." prefix, the type letter S, F, I or B (bare or in brackets), then the name. A
	/// value set up for the name is used; else the type's default.
	/// </summary>
	public static FSVDict FromSpecs(string[] inSpecs, List<FigVar> inValues) {
		FSVDict dict = new FSVDict();
		if(inSpecs == null) return dict;
		foreach(string spec in inSpecs) {
			string s = spec.StartsWith("*.") ? spec.Substring(2) : spec;
			char type = s[0];
			string name = s.Substring(1);
			if(s.StartsWith("(") && s.Length > 3 && s[2] == ')') {
				type = s[1];
				name = s.Substring(3);
			}
			FigVar value = inValues == null ? null : inValues.Find(v => v.name == name);
			if(value == null) {
				value = new FigVar();
				value.name = name;
				value.varType = type == 'F' ? FigVarType.Float : type == 'I' ? FigVarType.Int : type == 'B' ? FigVarType.Bool : FigVarType.String;
			}
			dict[name] = value;
		}
		return dict;
	}
}
