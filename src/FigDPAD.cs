using UnityEngine;

/// <summary>
/// The on-screen pad. A touch on it, or the Horizontal and Vertical axes, give targetResponder
/// InputMovement(x, y, angle in degrees in z) while held and once with false on letting go. The
/// 4-way pad gives the four directions; in twoDirectionMode only left and right.
/// </summary>
public class FigDPAD : FigTouchable {
	public FigInputResponder targetResponder;
	public bool twoDirectionMode;
	public GameObject fourWayVisual;
	public GameObject twoWayVisual;

	Vector2 touchPos;
	bool axisHeld;

	public void UpdateVisuals() {
		if(fourWayVisual != null) fourWayVisual.SetActive(!twoDirectionMode);
		if(twoWayVisual != null) twoWayVisual.SetActive(twoDirectionMode);
	}

	public override void TouchPress(Vector2 inPos) {
		touchPos = inPos;
		SendFromTouch();
	}

	public override void TouchMove(Vector2 inPos) {
		touchPos = inPos;
	}

	public override void TouchHold() {
		SendFromTouch();
	}

	public override void TouchRelease() {
		if(targetResponder != null) targetResponder.InputMovement(Vector3.zero, false);
	}

	void SendFromTouch() {
		Vector3 center = FigHUDCamera.camInstance.WorldToScreenPoint(transform.position);
		Send(new Vector2(touchPos.x - center.x, touchPos.y - center.y));
	}

	void Send(Vector2 inDirection) {
		if(targetResponder == null || inDirection.magnitude < 0.0001f) return;
		float angle;
		if(twoDirectionMode) {
			angle = inDirection.x < 0 ? 180 : 0;
		} else {
			angle = Mathf.Repeat(Mathf.Round(Mathf.Atan2(inDirection.y, inDirection.x) * Mathf.Rad2Deg / 90f) * 90f, 360);
		}
		float rad = angle * Mathf.Deg2Rad;
		targetResponder.InputMovement(new Vector3(Mathf.Round(Mathf.Cos(rad)), Mathf.Round(Mathf.Sin(rad)), angle), true);
	}

	void Update() {
		if(isDown || FigInputManager.instance == null) return;
		Vector2 axis = new Vector2(FigInputManager.GetAxis("Horizontal"), FigInputManager.GetAxis("Vertical"));
		if(axis.magnitude >= 0.2f) {
			axisHeld = true;
			Send(axis);
		} else if(axisHeld) {
			axisHeld = false;
			if(targetResponder != null) targetResponder.InputMovement(Vector3.zero, false);
		}
	}
}
