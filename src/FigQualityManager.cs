using UnityEngine;

/// <summary>
/// The current quality level and the tunables for it: one FigVarList per level, in level order.
/// </summary>
public class FigQualityManager : MonoBehaviour {
	public static FigQualityManager instance;

	/// <summary>
	/// The levels under the name FigQualityManager.Quality, the same values as FigQualityLevel.
	/// </summary>
	public static class Quality {
		public const FigQualityLevel Low = FigQualityLevel.Low;
		public const FigQualityLevel Med = FigQualityLevel.Med;
		public const FigQualityLevel High = FigQualityLevel.High;
	}

	public FigQualityLevel currentQuality = FigQualityLevel.High;
	public FigVarList[] qualityValues;

	void Awake() {
		instance = this;
	}

	public FigVar GetVar(string inName) {
		return qualityValues[(int)currentQuality].GetVar(inName);
	}
}
