// The start's scene-building helpers: what the Unity editor would hold in a scene. Objects, labels,
// buttons and menus; art is a blank placeholder (one blank atlas frame per animation name).
using System.Collections.Generic;
using UnityEngine;

public static class Kit
{
	/// <summary>HUD objects sit here, away from the world, so HUD and world rays never meet.</summary>
	public static readonly Vector3 hudOrigin = new Vector3(100000, 100000, 0);

	/// <summary>
	/// Built lazily by MakeAtlas on the first AnimSet call and shared by every animation set built
	/// after that.
	/// </summary>
	static FigSpriteAtlas atlas;
	static FigSpriteTextureSettingsAsset settings;
	/// <summary>
	/// Cached by Font, so every label built through Label shares one font asset.
	/// </summary>
	static FigSpriteFontAsset font;

	/// <summary>A blank font: every printable character, 8 units wide, no art.</summary>
	public static FigSpriteFontAsset Font()
	{
		// After the first call the same asset is returned, so changes to it reach every label.
		if (font != null) return font;
		font = ScriptableObject.CreateInstance<FigSpriteFontAsset>();
		font.fontTexture = new Texture2D(256, 256);
		font.material = new Material(Shader.Find("Unlit/Transparent"));
		font.fontSize = font.fontLineHeight = 16;
		// Codes 32 through 126 are ASCII space through tilde, 95 characters; with xAdvance 8 a
		// five-character string such as "Start" spans 40 units.
		for (int c = 32; c < 127; ++c)
			font.charList.Add(new FigSpriteFontAssetChar { id = c, width = 8, height = 16, xAdvance = 8 });
		return font;
	}

	/// <summary>
	/// With a parent, the position is local to it; with a null parent the object sits at the scene
	/// root and the position is in world space. Deactivation comes last, after parenting and
	/// positioning.
	/// </summary>
	public static GameObject Obj(string inName, Transform inParent, float inX = 0, float inY = 0, bool inActive = true)
	{
		GameObject go = new GameObject(inName);
		if (inParent != null) go.transform.parent = inParent;
		go.transform.localPosition = new Vector3(inX, inY, 0);
		if (!inActive) go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Returns the new component, not its GameObject; callers reach the object through the
	/// component.
	/// </summary>
	public static T Add<T>(string inName, Transform inParent, float inX = 0, float inY = 0, bool inActive = true) where T : Component
	{
		return Obj(inName, inParent, inX, inY, inActive).AddComponent<T>();
	}

	public static FigSpriteLabel Label(string inName, Transform inParent, string inText, float inX = 0, float inY = 0)
	{
		FigSpriteLabel label = Obj(inName, inParent, inX, inY).AddComponent<FigSpriteLabel>();
		label.cFont = Font();
		label.text = inText;
		return label;
	}

	/// <summary>A button with a box collider of the given size and a label child named Label.</summary>
	public static FigButton Button(string inGameID, Transform inParent, float inX, float inY, string inText = null, float inW = 120, float inH = 40, FigInputLayer inLayer = FigInputLayer.Menu)
	{
		// The object, the button's gameID and the Label child's fallback text all take the same
		// string.
		GameObject go = Obj(inGameID, inParent, inX, inY);
		BoxCollider box = go.AddComponent<BoxCollider>();
		// The box is centred on the button and sized in its local units, with depth 10 along z.
		box.size = new Vector3(inW, inH, 10);
		FigButton b = go.AddComponent<FigButton>();
		b.gameID = inGameID;
		b.touchableInputLayer = inLayer;
		b.unityHotKey = string.Empty;
		// Only null falls back to the gameID; an empty string such as the unlock button's "" gives
		// a label with no text.
		b.label = Label("Label", go.transform, inText ?? inGameID);
		return b;
	}

	public static T Menu<T>(string inName, Transform inParent) where T : FigMenu
	{
		// Every menu starts inactive with an empty highlight list, which callers replace with
		// their own rows.
		T menu = Add<T>(inName, inParent, 0, 0, false);
		menu.highlightButtons = new FigMenuHighlight[0];
		return menu;
	}

	/// <summary>
	/// Needs at least one button, or indexing inButtons[0] throws. Row(yes, no) gives button yes
	/// and horizButtons [yes, no]; Row(play) gives button play and null horizButtons.
	/// </summary>
	public static FigMenuHighlight Row(params FigButton[] inButtons)
	{
		FigMenuHighlight h = new FigMenuHighlight();
		h.button = inButtons[0];
		h.horizButtons = inButtons.Length > 1 ? inButtons : null;
		return h;
	}

	/// <summary>
	/// Every animation frame refers to the single "blank" texture entry, which has one frame rect,
	/// a zero trim offset and an original size of 32 by 32.
	/// </summary>
	static void MakeAtlas()
	{
		settings = ScriptableObject.CreateInstance<FigSpriteTextureSettingsAsset>();
		atlas = ScriptableObject.CreateInstance<FigSpriteAtlas>();
		atlas.name = "Placeholder";
		atlas.texture = new Texture2D(64, 64);
		atlas.material = new Material(Shader.Find("Unlit/Transparent"));
		FigSpriteAtlasTexture tex = new FigSpriteAtlasTexture();
		tex.name = tex.sourceTextureGUID = "blank";
		tex.frameRects.Add(new Rect(0, 0, 0.5f, 0.5f));
		tex.frameTrimOffsetRects.Add(new Rect(0, 0, 0, 0));
		tex.frameOriginalSizes.Add(new Vector2(32, 32));
		atlas.textures.Add(tex);
	}

	/// <summary>A placeholder animation set: each name a blank animation; "Name:N" gives it N frames, "Name!" plays it once.</summary>
	public static FigSpriteAnimationSet AnimSet(params string[] inAnims)
	{
		if (atlas == null) MakeAtlas();
		FigSpriteAnimationSet set = ScriptableObject.CreateInstance<FigSpriteAnimationSet>();
		set.atlas = atlas;
		foreach (string spec in inAnims)
		{
			// Trace of "Walk:3!": trimming gives "Walk:3", the colon is at 4, so the animation
			// gets 3 frames, is named "Walk" and is OneShot because the untrimmed spec ends with
			// "!". "Idle" gives one looping frame. A colon at index 0 is not read as a count, and
			// a count that is not a number makes int.Parse throw.
			string name = spec.TrimEnd('!');
			int frames = 1;
			int colon = name.IndexOf(':');
			if (colon > 0) { frames = int.Parse(name.Substring(colon + 1)); name = name.Substring(0, colon); }
			FigSpriteAnimationSetAnim anim = new FigSpriteAnimationSetAnim();
			anim.name = name;
			anim.loopType = spec.EndsWith("!") ? FigSpriteLoopType.OneShot : FigSpriteLoopType.Loop;
			for (int i = 0; i < frames; ++i)
			{
				FigSpriteAnimationSetAnimFrame f = new FigSpriteAnimationSetAnimFrame();
				f.textureGUID = "blank";
				f.textureSettings = settings;
				anim.frames.Add(f);
			}
			set.animationList.list.Add(anim);
		}
		return set;
	}

	public static FigSprite Sprite(string inName, Transform inParent, float inX = 0, float inY = 0, params string[] inAnims)
	{
		FigSprite s = Add<FigSprite>(inName, inParent, inX, inY);
		// With no names given, the sprite gets a single looping "Idle" animation.
		SetAnims(s, inAnims.Length == 0 ? new[] { "Idle" } : inAnims);
		return s;
	}

	public static void SetAnims(FigSprite inSprite, params string[] inAnims)
	{
		inSprite.cAnimSet = AnimSet(inAnims);
		// The current animation becomes the first one named, so the list must not be empty.
		inSprite.cAnimUID = inSprite.cAnimSet.animationList.list[0].uniqueID;
	}
}
