/*
 * Fades the alpha of this object's FigSprite between 0 and blackAlpha. FadeIn and FadeOut set a
 * signed rate per second that Update applies each frame, clamping at either end, stopping there,
 * and deactivating the object at 0.
 */
using UnityEngine;

public class FigScreenFader : MonoBehaviour
{
	private FigSprite sprite;
	[HideInInspector]
	public float cFadeSpeed;
	
	public float fadeInSpeed = 0.2f;
	public float fadeOutSpeed = 0.2f;
	public float blackAlpha = 1.0f;

	void Start()
	{
		sprite = GetComponent<FigSprite>();
		if (sprite.color.a > 0)
		{
			Vector4 c = sprite.color;
			Vector4 c2 = new Vector4(c.x, c.y, c.z, 0);
			sprite.color = c2;
		}
	}
	
	public void InstantOn()
	{
		if (sprite == null)
		{
			// Runs Start by hand because InstantOn can be called before Unity has run Start and
			// cached the sprite.
			Start();
		}
		gameObject.SetActiveRecursively(true);
		Vector4 c = sprite.color;
		Vector4 c2 = new Vector4(c.x, c.y, c.z, blackAlpha);
		
		sprite.color = c2;
		cFadeSpeed = 0;
	}
	
	
	public void InstantOff()
	{
		gameObject.SetActiveRecursively(false);
		cFadeSpeed = 0;
	}
	
	public void FadeIn()
	{
		gameObject.SetActiveRecursively(true);
		cFadeSpeed = fadeInSpeed;
	}
	
	public void FadeOut()
	{
		gameObject.SetActiveRecursively(true);
		cFadeSpeed = -fadeOutSpeed;
	}
	
	void Update()
	{
		if (cFadeSpeed != 0)
		{
			Vector4 c = sprite.color;
			// With fadeInSpeed 0.2 and blackAlpha 1, a fade up from 0 takes 5 seconds.
			Vector4 c2 = new Vector4(c.x, c.y, c.z, c.w + (cFadeSpeed * Time.deltaTime));

			if (c2.w > blackAlpha)
			{
				c2.w = blackAlpha;
			}
			
			if (c2.w <= 0)
			{
				c2.w = 0;
			}
			
			sprite.color = c2;
			
			if (c2.w >= blackAlpha || c2.w <= 0)
			{
				cFadeSpeed = 0;
				if (c2.w <= 0)
				{
					gameObject.SetActiveRecursively(false);
				}
			}
		}
	}
}
