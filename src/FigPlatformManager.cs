using UnityEngine;

/// <summary>
/// What the device is: TV, tablet, keyboard, or a controller in use (set every frame by
/// FigInputManager), and the on-screen controls object for this platform.
/// </summary>
public class FigPlatformManager : MonoBehaviour {
	public static FigPlatformManager instance;

	public bool isTV;
	public bool isTablet;
	public bool isKeyboard;
	public bool isController;
	/// <summary>
	/// The mobile controls, with children LeftBottom and RightBottom holding the DPad and buttons.
	/// </summary>
	public GameObject cControls;

	void Awake() {
		instance = this;
	}
}
