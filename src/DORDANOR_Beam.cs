/*
 * Draws a beam that, while above y 0, widens each frame toward beamWidth and stretches along its
 * up axis to the first hit on layer 12, with a splash sprite placed at the hit point. Activate
 * resets the width and starts the optional sounds; Deactivate fades the looping sound. A trigger
 * tagged Player costs the player 1 health.
 */
using UnityEngine;

public class DORDANOR_Beam : MonoBehaviour
{
	public FigSprite spriteSplash;
	public FigSprite spriteFire;
	public float beamWidth = 2f;
	public float beamWidthSpeed = 0.5f;
	public string fireSound = string.Empty;
	public string loopSound = string.Empty;
	
	private AudioObject audioLoop;
	
	private FigSprite sprite;
	private float curWidth;
	
	public void Activate()
	{
        gameObject.active = true;
		sprite = GetComponent<FigSprite>();
		curWidth = 0f;
		sprite.scale = new Vector2(0f,0f);
		spriteSplash.active = false;
		
		if( spriteFire != null )
		{
			spriteFire.active = true;
		}
		
		if( fireSound != string.Empty)
		{
			SoundManager.instance.PlaySFX( fireSound, transform.position );
		}
		
		if(loopSound != string.Empty)
		{
			audioLoop = SoundManager.instance.PlaySFX(loopSound, 1f, transform);
		}
	}
	
	public void Deactivate()
	{
		if( audioLoop != null)
		{
			// Detached before the fade so that deactivating this object does not also switch the
			// sound off while it fades over 1.
			audioLoop.transform.parent = null;
			audioLoop.Stop( 1f);
			audioLoop = null;
		}
		
        gameObject.active = false;
	}
	
	void Update()
	{
		if( transform.position.y > 0)
		{
			// With speedPercent 1 and beamWidthSpeed 0.5, a beamWidth of 2 is reached after 4
			// frames.
			curWidth = Mathf.Min(curWidth + FigGame.instance.speedPercent * beamWidthSpeed, beamWidth );
			
			int mask = 1 << 12;
			
			RaycastHit hit;
			if( Physics.Raycast(transform.position, transform.up, out hit, Mathf.Infinity, mask) ) // 2^12 == Layer 12 Beam
			{
				float dist = Vector2.Distance(transform.position, hit.point);
				// A hit 160 away gives a length scale of 10.
				sprite.scale = new Vector2(curWidth, dist/16f);
				
				spriteSplash.active = true;
				spriteSplash.transform.rotation = Quaternion.identity;		
				spriteSplash.transform.position = new Vector3(hit.point.x, hit.point.y, spriteSplash.transform.position.z);
			}
			else
			{
				spriteSplash.active = false;
				sprite.scale = new Vector2(curWidth, 300f );
			}
		}
		else
		{
			curWidth = 0f;
			sprite.scale = new Vector2(0f,0f);
			spriteSplash.active = false;
		}
	}

	void OnTriggerEnter( Collider inCollision )
	{
		Debug.Log("ENTER " + inCollision.name);
		if(inCollision.tag == "Player")
		{
			DORDANOR_Player.instance.SubHealth( 1 );
		}
	}
}
