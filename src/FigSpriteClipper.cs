/*
 * Every frame, converts this object's collider bounds into a screen-space rectangle with myCam. It
 * then gives that rectangle, through the Fig/HUDClip shader's _ClipRect property, to the material
 * of each renderer two levels below buttonsGroup.
 */
using UnityEngine;

public class FigSpriteClipper : MonoBehaviour {
    public Camera myCam;
    public Transform buttonsGroup;
    public Vector4 clipBounds;
	
    public void UpdateClipping() {
        // clipBounds packs the rectangle as (minX, minY, maxX, maxY). It starts in world units and
        // is then overwritten in place with screen pixels from myCam.
        clipBounds = new Vector4(collider.bounds.min.x, collider.bounds.min.y, collider.bounds.max.x, collider.bounds.max.y);
        Vector2 vMin = myCam.WorldToScreenPoint(new Vector3(clipBounds.x, clipBounds.y, 0));
        Vector2 vMax = myCam.WorldToScreenPoint(new Vector3(clipBounds.z, clipBounds.w, 0));
        clipBounds.x = vMin.x;
        clipBounds.y = vMin.y;
        clipBounds.z = vMax.x;
        clipBounds.w = vMax.y;
        
        //All the buttons
        foreach (Transform c in buttonsGroup) {
            
            //Module Parts
            foreach(Transform d in c) {
                // Only grandchildren of buttonsGroup are visited, so direct children and deeper
                // descendants keep their own shaders.
                if (d.renderer != null) {
                    d.renderer.material.shader = Shader.Find("Fig/HUDClip");
                    d.renderer.material.SetVector("_ClipRect", clipBounds);
                }
            }
        }
	}

    // Use this for initialization
    public void Start() {
        UpdateClipping();
    }

    // Update is called once per frame
    public void Update() {
        UpdateClipping();
    }
}
