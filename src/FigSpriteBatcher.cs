/*
 * FigBatchedSprite carries one sprite's rotation, position, scale, color, flip flags, mesh arrays
 * and animation set and animation names. FigSpriteBatcher is an edit-mode component that requires
 * a MeshFilter and a MeshRenderer and declares no members.
 */
using UnityEngine;

[System.Serializable]
public class FigBatchedSprite 
{

    public Quaternion rotation = Quaternion.identity;
    public Vector3 position = Vector3.zero;
    public Vector3 scale = Vector3.one;
    public Color color = Color.white;

    public bool flippedX;
    public bool flippedY;

    public Vector3[] meshVertices;
    public Color[] meshColors;
    public Vector2[] meshUVs;
    public int[] meshIndices;

    // Name
    public string name = string.Empty;
    public string animSetName = string.Empty;
    public string animName = string.Empty;


}

[ExecuteInEditMode]
[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]
public class FigSpriteBatcher : MonoBehaviour 
{


	
}
