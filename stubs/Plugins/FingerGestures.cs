// Stand-in for the FingerGestures plugin: raises its finger events for finger 0 from the engine
// stand-in's pointer (Input.mousePosition / GetMouseButton). Not the plugin; see README.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
	public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
	public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;
	public static event FingerMoveEventHandler OnFingerMove;
	public static event FingerDragBeginEventHandler OnFingerDragBegin;
	public static event FingerDragMoveEventHandler OnFingerDragMove;
	public static event FingerDragEndEventHandler OnFingerDragEnd;

	/// <summary>Pixels a finger moves before the touch becomes a drag.</summary>
	public float dragThreshold = 5;
	Vector2 startPos, lastPos;
	float downTime;
	bool dragging;

	/// <summary>
	/// Only the left mouse button, as finger 0, is followed; the plugin tracks each touch finger
	/// separately.
	/// </summary>
	void Update()
	{
		Vector2 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			startPos = lastPos = pos;
			downTime = Time.realtimeSinceStartup;
			dragging = false;
			if (OnFingerDown != null) OnFingerDown(0, pos);
		}
		else if (Input.GetMouseButton(0))
		{
			if (pos == lastPos) return;
			Vector2 delta = pos - lastPos;
			lastPos = pos;
			if (OnFingerMove != null) OnFingerMove(0, pos);
			if (!dragging && Vector2.Distance(pos, startPos) >= dragThreshold)
			{
				dragging = true;
				if (OnFingerDragBegin != null) OnFingerDragBegin(0, pos, startPos);
			}
			else if (dragging && OnFingerDragMove != null) OnFingerDragMove(0, pos, delta);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			if (dragging && OnFingerDragEnd != null) OnFingerDragEnd(0, pos);
			dragging = false;
			if (OnFingerUp != null) OnFingerUp(0, pos, Time.realtimeSinceStartup - downTime);
		}
	}
}
