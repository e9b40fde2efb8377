using UnityEngine;

/// <summary>
/// A touchable button. Press and release (by touch, hotkey or Fire1 on the highlighted button) go to
/// targetResponder as ButtonPress and ButtonRelease with gameID; without a target, to the menu or
/// responder above it. A slider button sets sliderPercent from where it is touched or dragged along
/// its collider. A carousel button steps through carouselIDs: its gameID is the current page,
/// ShiftCarousel moves to another and highlights it, and it starts again at the first page when it
/// is switched on.
/// </summary>
public class FigButton : FigTouchable {
	public string gameID = string.Empty;
	public FigSpriteLabel label;
	public FigInputResponder targetResponder;
	public bool isSlider;
	public float sliderPercent;
	public string[] carouselIDs;
	public int carouselIndex;
	public bool buttonEnabled = true;

	FigInputResponder Target() {
		if(targetResponder != null) return targetResponder;
		for(Transform t = transform.parent; t != null; t = t.parent) {
			FigInputResponder r = t.GetComponent<FigInputResponder>();
			if(r != null) return r;
		}
		return null;
	}

	public override void OnEnable() {
		base.OnEnable();
		if(carouselIDs != null && carouselIDs.Length > 0) {
			carouselIndex = -1;
			ShiftCarousel(1);
		}
	}

	public override void TouchPress(Vector2 inPos) {
		if(!buttonEnabled) return;
		// Hotkeys and Accept press at (0, 0), which has no screen position: the slider keeps its value.
		if(isSlider && inPos != Vector2.zero) SetSliderFromScreen(inPos);
		FigInputResponder target = Target();
		if(target != null) target.ButtonPress(gameID, this);
	}

	/// <summary>
	/// Clears isDown first: a release that hides the button's menu unregisters the button, which
	/// would otherwise release it a second time.
	/// </summary>
	public override void TouchRelease() {
		isDown = false;
		if(!buttonEnabled) return;
		FigInputResponder target = Target();
		if(target != null) target.ButtonRelease(gameID, this);
	}

	public override void Accept() {
		TouchPress(Vector2.zero);
		TouchRelease();
	}

	public override void TouchDragStart(Vector2 inStartPos, Vector2 inPos) {
		TouchDrag(inPos);
	}

	/// <summary>
	/// Drags arrive in the input manager's 480x320 reference space.
	/// </summary>
	public override void TouchDrag(Vector2 inPos) {
		if(isSlider) SetSliderFromScreen(new Vector2(inPos.x / 480f * Screen.width, inPos.y / 320f * Screen.height));
	}

	public override void TouchDragRelease(Vector2 inPos) {
		TouchDrag(inPos);
		TouchRelease();
	}

	void SetSliderFromScreen(Vector2 inPos) {
		if(FigHUDCamera.camInstance == null || collider == null) return;
		Vector3 world = FigHUDCamera.camInstance.ScreenToWorldPoint(inPos);
		Bounds b = collider.bounds;
		sliderPercent = Mathf.Clamp01((world.x - b.min.x) / Mathf.Max(b.max.x - b.min.x, 0.0001f));
	}

	/// <summary>
	/// A disabled button ignores presses and releases.
	/// </summary>
	public void EnableButton() {
		buttonEnabled = true;
	}

	public void DisableButton() {
		buttonEnabled = false;
	}

	/// <summary>
	/// Moves to the page inDirection away, staying on the first or last page at the ends.
	/// </summary>
	public void ShiftCarousel(int inDirection) {
		if(carouselIDs == null || carouselIDs.Length == 0) return;
		carouselIndex = Mathf.Max(0, Mathf.Min(carouselIDs.Length - 1, carouselIndex + inDirection));
		gameID = carouselIDs[carouselIndex];
		FigInputResponder target = Target();
		if(target != null) target.ButtonHighlight(gameID, this);
	}
}
