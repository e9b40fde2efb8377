/*
 * Defines an atlas asset that holds a packed texture, per-source-texture frame data, a sprite list
 * and the animation sets that use it. The lookups are linear scans returning the first match by
 * name, GUID or UID.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class FigSpriteAtlasTexture 
{

	public string name = string.Empty;
	
	// Source texture
	public string sourceTexturePath = string.Empty;
	public string sourceTextureGUID = string.Empty;
	
	// Frame sizes
	public List<Vector2> frameOriginalSizes = new List<Vector2>();
	public List<Rect> frameTrimOffsetRects = new List<Rect>();
	public List<Rect> frameRects = new List<Rect>();

}

[System.Serializable]
public class FigSpriteAtlas : ScriptableObject 
{

	// Flags
	[HideInInspector]
	public bool isPacking;
	public bool needsRebuild;

	// Material override
	public Shader useShader;
	public Material material;
	public int materialLayer;

	// Atlas texture
	public Texture2D texture;

	// Different atlases in this
	public List<FigSpriteAtlasTexture> textures = new List<FigSpriteAtlasTexture>();
	
	// Atlas frames
	public List<FigSprite> sprites = new List<FigSprite>();
	
	// Animation sets
	public List<FigSpriteAnimationSet> spriteAnimationSets = new List<FigSpriteAnimationSet>();

	// Remapping
	public bool useRemap;

	// Snapping
	public bool useSnapping;
	public int snapValue;

	/// <summary>
	/// A miss here logs an error naming this atlas and returns null.
	/// </summary>
	public FigSpriteAtlasTexture GetAtlasTexture(string inName) 
	{

		foreach (var o in textures) {

			if (o.name == inName) {

				return o;

			}

		}

		Debug.LogError(name + " cannot find atlas texture " + inName);

		return null;

	}

	/// <summary>
	/// Unlike GetAtlasTexture, a miss here returns null without logging.
	/// </summary>
	public FigSpriteAtlasTexture GetAtlasTextureWithGUID(string inGUID) 
	{

		foreach (var o in textures) {

			if (o.sourceTextureGUID == inGUID) {

				return o;

			}

		}

		return null;

	}

	/// <summary>
	/// Names come out in spriteAnimationSets order, so index i matches index i in
	/// GetSpriteAnimationSetUIDs.
	/// </summary>
	public List<string> GetSpriteAnimationSetNames() 
	{

		List<string> outNames = new List<string>();

		foreach(var o in spriteAnimationSets) {

			outNames.Add(o.name);

		}

		return outNames;

	}

	public List<string> GetSpriteAnimationSetUIDs() 
	{
		
		List<string> outUIDs = new List<string>();
		
		foreach(var o in spriteAnimationSets) {
			
			outUIDs.Add(o.uniqueID);
			
		}
		
		return outUIDs;
		
	}

	/// <summary>
	/// A miss here logs an error and returns null.
	/// </summary>
	public FigSpriteAnimationSet GetSpriteAnimationSet(string inName) 
	{
		
		foreach(var o in spriteAnimationSets) {

			if(o.name == inName) {
				return o;
			}

		}

		Debug.LogError(name + " cannot find sprite asset " + inName);
		return null;
	}
	
	/// <summary>
	/// A miss here returns null without logging.
	/// </summary>
	public FigSpriteAnimationSet GetSpriteAnimationSetWithUID(string inUID) 
	{
		
		foreach(var o in spriteAnimationSets) {
			
			if(o.uniqueID == inUID) {
				return o;
			}
			
		}
		
		return null;
	}

}
