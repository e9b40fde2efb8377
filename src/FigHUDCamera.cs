using UnityEngine;

/// <summary>
/// Marks the camera that draws the HUD; touch hit tests go through it.
/// </summary>
public class FigHUDCamera : MonoBehaviour {
	public static Camera camInstance;

	void Awake() {
		camInstance = GetComponent<Camera>();
	}
}
