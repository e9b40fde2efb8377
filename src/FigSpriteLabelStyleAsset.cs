/*
 * Shared label settings. A FigSpriteLabel with this as cStyle reads its font, spacing, shadow and
 * colours from here and multiplies this scale into its own.
 */
using UnityEngine;

[System.Serializable]
public class FigSpriteLabelStyleAsset : ScriptableObject {
    public FigSpriteFontAsset cFont;
    public float tracking;
    public bool useKerning;
    public bool useGradient;
    public bool useShadow;
    public Vector2 scale = Vector2.one;
    public Color color = Color.white;
    public bool showStyles = true;
    public Color color2 = Color.white;
    public Color shadowColor = Color.black;
    public Vector2 shadowOffset = Vector2.one;
}
