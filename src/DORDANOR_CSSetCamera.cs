/*
 * Sequencer event that points the player camera at the affected object and sets its smooth-follow
 * flag; if both zoom values are set, it also ramps the camera's zoom from zoom to zoomTo over the
 * event. Each step is skipped when no camera instance exists.
 */
using UnityEngine;

[USequencerEvent("FigCutscene/Player Camera")]
public class DORDANOR_CSSetCamera : USEventBase
{
	public bool hudCutsceneMode;
	
	/// <summary>
	/// A value of -1 in either zoom field turns the zoom ramp off.
	/// </summary>
	public float zoom = -1;
	public float zoomTo = -1;
	
	public bool smoothFollow = true;
	
	public override void FireEvent()
	{
		if (DORDANOR_PlayerCamera.instance != null) {
			DORDANOR_PlayerCamera.instance.smoothFollow = smoothFollow;
			DORDANOR_PlayerCamera.instance.targetObj = AffectedObject.transform;
		}
	}

	public override void ProcessEvent(float deltaTime)
	{
		float timePercent = deltaTime / Duration;
		
		if (zoom != -1 && zoomTo != -1 && DORDANOR_PlayerCamera.instance != null) {
			// Linear ramp: zoom 2, zoomTo 4 and fraction 0.25 give 2.5, which is written to both
			// the camera's zoom and its zoomTo.
			DORDANOR_PlayerCamera.instance.zoom = zoom + ((zoomTo - zoom) * timePercent);
			DORDANOR_PlayerCamera.instance.zoomTo = DORDANOR_PlayerCamera.instance.zoom;
		}
	}

	public override void EndEvent()
	{
		if (zoom != -1 && zoomTo != -1 && DORDANOR_PlayerCamera.instance != null) {
			DORDANOR_PlayerCamera.instance.zoom = zoomTo;
			DORDANOR_PlayerCamera.instance.zoomTo = DORDANOR_PlayerCamera.instance.zoom;
		}
	}
}
