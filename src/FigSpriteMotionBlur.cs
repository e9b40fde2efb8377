/*
 * Draws a trail of tinted ghost copies behind a moving sprite. Each LateUpdate pushes the current
 * pose onto a newest-first history whose time gaps are scaled by FigGame.instance.slowMoMult. Each
 * copy is then placed at an evenly spaced point back along that history, up to blurMaxTime, and
 * given the parent's current mesh. Blur switches on when the slow-motion multiplier falls to
 * blurEnableAtSlowMoValue or below, and blurDisableMult fades the trail in and out.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FigSpriteBlurItem {
	public GameObject gameObject;
	public Vector3 position;
	
	public Vector3[] meshVertices;
	public Color[] meshColors;
	public int[] meshTriangleIndices;
	public Vector2[] meshUVs;
	public MeshFilter meshFilter;
}

[System.Serializable]
public class FigSpriteBlurHistory {
	public float createTime;
	public Vector3 position;
	public Quaternion rotation;
	public float distanceToNext;
}

[AddComponentMenu("FigSprite/FigSpriteMotionBlur")]
public class FigSpriteMotionBlur : MonoBehaviour {
    
    public bool blurEnabled = true;
    /// <summary>
    /// Zero turns off automatic switching; otherwise blur is on whenever slowMoMult is at or below
    /// this value.
    /// </summary>
    public float blurEnableAtSlowMoValue = 0.9f;
    /// <summary>
    /// A 0–1 factor on trail length that moves 3 per second toward 1 while enabled and toward 0
    /// while disabled, so a full fade takes about a third of a second.
    /// </summary>
    float blurDisableMult = 1;
    
    public Vector3 blurOffset = new Vector3(0,0,0);
    public float blurMaxTime = 0.15f;
    
    public float blurStartAlpha = 1;

    public Color blurTint = new Color(0.75f, 0.75f, 1.0f, 1);
        
    /// <summary>
    /// Copies are created once in Start, and UpdateBlurObjects works from blurItems, so later
    /// changes to this count are not picked up.
    /// </summary>
    public int blurMaxObjects = 3;

    private List<FigSpriteBlurItem> blurItems = new List<FigSpriteBlurItem>();
	private LinkedList<FigSpriteBlurHistory> blurHistory = new LinkedList<FigSpriteBlurHistory>();
	
	MeshFilter meshFilter;
    float cSpeed;
	
	Vector3 lastPosition;

    /// <summary>
    /// Reactivates the copies that were hidden once the trail had fully faded. DisableBlur only
    /// clears the flag, leaving the copies visible while blurDisableMult runs down.
    /// </summary>
    public void EnableBlur()
    {
        if (!blurEnabled)
        {
            blurEnabled = true;
            foreach (FigSpriteBlurItem blurItem in blurItems)
            {
                blurItem.gameObject.active = true;
            }
        }
    }

    public void DisableBlur()
    {
        if (blurEnabled)
        {
            blurEnabled = false;
        }
    }
	
	private void UpdateBlurObjects(float inDeltaTime) {
		float totalHistoryTime = 0;
        for (LinkedListNode<FigSpriteBlurHistory> hNode = blurHistory.First; hNode != null; hNode = hNode.Next) {
            totalHistoryTime += hNode.Value.distanceToNext;
        }

        // Trail length is the recorded history capped at blurMaxTime, then scaled by the fade
        // factor.
        float totalBlurTime = (totalHistoryTime >= blurMaxTime) ? blurMaxTime : totalHistoryTime;

        totalBlurTime *= blurDisableMult;


		for (int i=0; i < blurItems.Count; i++) {
		
			// Copy i sits at fraction (i + 1) / count of the trail. With 3 copies and 0.15 s of
			// trail, the targets are 0.05, 0.10 and 0.15 s back.
			float percentage = ((float)(i+1)/(float)blurItems.Count);
			
			float targetTime = percentage * totalBlurTime;

			float c = 0;
            float last = 0;
			LinkedListNode<FigSpriteBlurHistory> hNode;
            for (hNode = blurHistory.First; hNode != null; hNode = hNode.Next) {
                last = c;
                c += hNode.Value.distanceToNext;

                // Stops at the first segment whose accumulated time reaches the target and lerps
                // between its newer and older poses, taking the older pose's rotation. If no
                // segment reaches the target, the copy keeps its pose from the last frame.
                if (hNode.Next != null && c >= targetTime) {

                    float localPercent = (c - last);
                    float dChange = 0;
                    if (localPercent > 0) {
                        dChange = (targetTime - last) / localPercent;
                    }
				    blurItems[i].gameObject.transform.position = Vector3.Lerp(hNode.Value.position, hNode.Next.Value.position, dChange) + blurOffset;
				    blurItems[i].gameObject.transform.rotation = hNode.Next.Value.rotation;
				    break;
				}
				
			}	
			
			blurItems[i].meshFilter.sharedMesh = meshFilter.sharedMesh;   // Make sure mesh is the same as the original each frame
		}
		
	}
	
	private void UpdateBlurHistory(float inDeltaTime) {
		// The newest pose goes first. Its gap is game time since the previous entry times
		// slowMoMult, so the trail measures slowed-down time.
		blurHistory.AddFirst(new FigSpriteBlurHistory {createTime=Time.time, position=transform.position, rotation=transform.rotation});
        if (blurHistory.First.Next != null)
        {
            blurHistory.First.Value.distanceToNext = (Time.time - blurHistory.First.Next.Value.createTime) * FigGame.instance.slowMoMult;
        }
		
		// History is capped at 500 entries by dropping the oldest.
		if (blurHistory.Count > 500) blurHistory.RemoveLast();
	}
	
	/// <summary>
	/// Replaces any existing copies with blurMaxObjects children that share the parent's material
	/// and mesh. Each copy is tinted through its own material, with alpha falling by index: for 3
	/// copies, 0.75, 0.5 and 0.25 times blurStartAlpha.
	/// </summary>
	private void SetupMotionBlurObjects() {
		foreach (FigSpriteBlurItem blurItem in blurItems) {
			Destroy(blurItem.gameObject);
		}
		
		blurItems.Clear();
		
		if (blurMaxObjects > 0) {
			for (int i=0; i < blurMaxObjects; i++) {
				FigSpriteBlurItem newObj = new FigSpriteBlurItem();
				newObj.gameObject = new GameObject(gameObject.name + " Blur");  
				newObj.gameObject.transform.parent = transform;
				newObj.gameObject.transform.localScale = Vector3.one;
				
				newObj.gameObject.AddComponent<MeshRenderer>();
				newObj.gameObject.renderer.sharedMaterial = renderer.sharedMaterial;
				
				MeshFilter mf = newObj.gameObject.AddComponent<MeshFilter>();
				newObj.meshFilter = mf;
				
				mf.sharedMesh = meshFilter.mesh;
				float percentageAlpha = 1-((float)(i+1)/(float)(blurMaxObjects+1));
                percentageAlpha *= blurStartAlpha;
				newObj.gameObject.renderer.material.SetColor("_Color", new Color(blurTint.r, blurTint.g, blurTint.b, percentageAlpha));
				
				blurItems.Add(newObj);
			}	
		}
	}
	
	public void LateUpdate() {
        if (blurEnableAtSlowMoValue != 0)
        {
            if (FigGame.instance.slowMoMult <= blurEnableAtSlowMoValue)
            {
                EnableBlur();
            }
            else
            {
                DisableBlur();
            }
        }

       cSpeed = Vector3.Distance(lastPosition, transform.position);

        if (blurEnabled) {
            
            blurDisableMult = Mathf.Min(1, blurDisableMult + Time.deltaTime * 3);

            UpdateBlurHistory(0);
            UpdateBlurObjects(0);
        }
        else {

            blurDisableMult = Mathf.Max(0, blurDisableMult - Time.deltaTime * 3);
            if (blurDisableMult > 0) {

                UpdateBlurHistory(0);
                UpdateBlurObjects(0);

            }
            else {

                // Once the fade reaches 0, history is dropped and the copies are hidden, only once
                // thanks to the Count check, so turning blur back on starts a fresh trail.
                if (blurHistory.Count != 0) {
                    blurHistory.Clear();
                    foreach (FigSpriteBlurItem blurItem in blurItems) {
                        blurItem.gameObject.active = false;
                    }
                }
            }	
        }

		lastPosition = transform.position;
	}
    private void Start() {
		
		meshFilter = GetComponent<MeshFilter>();
		
		// Copies are created only in play mode.
		if (Application.isPlaying) {
			SetupMotionBlurObjects();
		}
	}
}
