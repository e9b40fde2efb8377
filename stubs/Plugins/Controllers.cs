// Stand-ins for the MOGA gamepad plugin (MogaInput) and the iCade binding: no pad is connected
// unless a test connects one; MogaInput falls back to the engine's Input for the same name.
// Not the plugins; see README.
using System.Collections.Generic;
using UnityEngine;

public class MogaInput
{
	static Dictionary<string, int> buttons = new Dictionary<string, int>();
	static Dictionary<string, int> axes = new Dictionary<string, int>();
	/// <summary>The pad: 1 when connected; the codes held and the axis values (y down, as the pad reports).</summary>
	public static int controllerState;
	public static HashSet<int> padButtons = new HashSet<int>();
	public static Dictionary<int, float> padAxes = new Dictionary<int, float>();
	static HashSet<int> padBefore = new HashSet<int>();
	static int padFrame = -1;

	public static void RegisterInputButton(string name, int keyCode) { buttons[name] = keyCode; }
	public static void RegisterInputAxis(string name, int axis) { axes[name] = axis; }
	public static int GetControllerState() { return controllerState; }

	static bool PadHeld(string name) { int code; return controllerState == 1 && buttons.TryGetValue(name, out code) && padButtons.Contains(code); }

	public static bool GetButton(string name) { return PadHeld(name) || Input.GetButton(name); }

	public static bool GetButtonDown(string name)
	{
		if (padFrame != Time.frameCount) { padFrame = Time.frameCount; padBefore = new HashSet<int>(padButtons); }
		int code;
		bool padDown = PadHeld(name) && buttons.TryGetValue(name, out code) && !padBefore.Contains(code);
		return padDown || Input.GetButtonDown(name);
	}

	public static float GetAxis(string name)
	{
		int axis;
		if (!axes.TryGetValue(name, out axis)) return Input.GetAxis(name);
		float v;
		if (controllerState == 1 && padAxes.TryGetValue(axis, out v)) return v;
		// The pad reports y downward; the engine's axis points up.
		return axis == 1 ? -Input.GetAxis(name) : Input.GetAxis(name);
	}
}

public struct iCadeState
{
	public bool JoystickUp, JoystickDown, JoystickLeft, JoystickRight;
	public bool ButtonA, ButtonB, ButtonC, ButtonD, ButtonE, ButtonF, ButtonG, ButtonH;
}

public class iCadeBinding
{
	/// <summary>All released unless a test presses something.</summary>
	public static iCadeState state;
	public static bool active;
	public static void setActive(bool inActive) { active = inActive; }
	public static void updateState() { }
}
