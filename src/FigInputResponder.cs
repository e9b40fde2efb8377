using UnityEngine;

/// <summary>
/// Handlers default to doing nothing, so subclasses override only the callbacks they need.
/// </summary>
public class FigInputResponder : MonoBehaviour {
	// this is a base class for things that want to respond to input buttons / positions
	
	public virtual void InputMovement(Vector3 inInputMovement) { }
    public virtual void InputMovement(Vector3 inInputMovement, bool inActivated) { }
	
	public virtual void ButtonPress(string inID, FigButton inButton) { }
	public virtual void ButtonRelease(string inID, FigButton inButton) { }
    public virtual void ButtonHighlight(string inID, FigButton inButton) { }
}
