/*
 * Defines a bitmap font asset with per-character glyph rectangles, computed UV corners and kerning
 * pairs. GetChar and GetKerning scan their lists linearly and return the first match or null.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class FigSpriteFontAssetKerning 
{

	public int first, second, amount;

}

[System.Serializable]
public class FigSpriteFontAssetChar 
{

	// From fnt.txt
	public int id, x, y, width, height, xOffset, yOffset, xAdvance, page;

	// Calculated
	public Vector2 uvTopLeft, uvBottomRight;

}

[System.Serializable]
public class FigSpriteFontAsset : ScriptableObject 
{

	public TextAsset fontDefinition;
	public Texture2D fontTexture;
	public Shader useShader;
	public Material material;

	public int fontSize, fontLineHeight;
	
	public List<FigSpriteFontAssetChar> charList = new List<FigSpriteFontAssetChar>();
	
	public List<FigSpriteFontAssetKerning> kerningList = new List<FigSpriteFontAssetKerning>();

	// Helpers

	public FigSpriteFontAssetChar GetChar(int inID) 
	{

		foreach (var o in charList) {

			if (o.id == inID) {

				return o;

			}

		}

		return null;

	}

	/// <summary>
	/// Only an entry with this exact first and second order matches; the reversed pair is a
	/// different entry.
	/// </summary>
	public FigSpriteFontAssetKerning GetKerning(int inFirstID, int inSecondID) 
	{
		
		foreach (var o in kerningList) {
			
			if (o.first == inFirstID && o.second == inSecondID) {
				
				return o;
				
			}
			
		}
		
		return null;
		
	}

}
