using UnityEngine;

/// <summary>
/// Follows targetObj, snapping or, with smoothFollow, easing toward it, and across the 2560 wide
/// world wrap at once. zoom eases toward zoomTo at zoomToSpeed a frame and sets the camera's
/// orthographic size (baseSize / zoom). ScreenShake adds a decaying random offset.
/// </summary>
public class DORDANOR_PlayerCamera : MonoBehaviour
{
	public const float worldWidth = 2560f;

	public static DORDANOR_PlayerCamera instance;

	public Transform targetObj;
	public bool smoothFollow = true;
	public float followSpeed = 0.15f;
	public Vector3 targetOffset;

	public float zoom = 1f;
	public float zoomTo = 1f;
	public float zoomToSpeed = 0.05f;
	public float baseSize = 160f;

	public float shakeDistance = 16f;
	public float shakeDecay = 0.85f;
	float shake;

	Camera cam;
	Vector3 center;

	void Awake()
	{
		instance = this;
		cam = GetComponent<Camera>();
		center = transform.position;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void ScreenShake(float inAmount)
	{
		shake = Mathf.Max(shake, inAmount);
	}

	void LateUpdate()
	{
		float step = FigGame.instance != null ? FigGame.instance.frameRateMult : 1f;

		if (targetObj != null)
		{
			Vector3 target = targetObj.position + targetOffset;
			// A target that wrapped around the world is followed at once, not across the world.
			if (target.x - center.x > worldWidth / 2)
				center.x += worldWidth;
			else if (center.x - target.x > worldWidth / 2)
				center.x -= worldWidth;

			float t = smoothFollow ? Mathf.Clamp01(followSpeed * step) : 1f;
			center.x += (target.x - center.x) * t;
			center.y += (target.y - center.y) * t;
		}

		zoom += (zoomTo - zoom) * Mathf.Clamp01(zoomToSpeed * step);
		if (cam != null)
			cam.orthographicSize = baseSize / Mathf.Max(zoom, 0.01f);

		Vector3 offset = Vector3.zero;
		if (shake > 0.01f)
		{
			offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * (shake * shakeDistance);
			shake *= Mathf.Max(0f, 1f - (1f - shakeDecay) * step);
		}
		else
		{
			shake = 0;
		}
		transform.position = center + offset;
	}
}
