/*
 * Asset holding a texture's frame layout and nine-slice cap sizes; it has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class FigSpriteTextureSettingsAsset : ScriptableObject {
    public int frameWidth;
    public bool isSpriteSheet = true;
    public int totalTextureFrames = 1;
    
    // Scale 9
    public bool isScale9;
    public float scale9LeftCapSize;
    public float scale9TopCapSize;
}
