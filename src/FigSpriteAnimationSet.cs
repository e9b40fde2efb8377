/*
 * Holds serializable sprite animation data and steps its playback. Each animation is a list of
 * frames that point at a texture, a frame index, a hold time, offsets, and per-frame lists of
 * slave and action entries; a ScriptableObject groups these animations and refers to an atlas.
 * ProcessAnimation is called once per tick with an animation and the elapsed time. It advances the
 * playback state kept on the set itself (cFrame, frameTimer, loopTimes and direction), so a set
 * tracks one playback position whichever animation is passed in. Name lookups go through a
 * dictionary built on demand; UID lookups scan the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class FigSpriteAnimationSetAnimFrameAction : FigEditableListItem
{
	
	public string methodName;

}

[Serializable]
public class ListOfFigSpriteAnimationSetAnimFrameActions : FigEditableList<FigSpriteAnimationSetAnimFrameAction>
{
}

[Serializable]
public class FigSpriteAnimationSetAnimFrameSlave : FigEditableListItem
{
	
	public float rotation;
	public Vector3 offSet = Vector3.zero;

}

[Serializable]
public class ListOfFigSpriteAnimationSetAnimFrameSlave : FigEditableList<FigSpriteAnimationSetAnimFrameSlave>
{
}

[Serializable]
public class FigSpriteAnimationSetAnimFrame
{
	
	public string textureGUID = string.Empty;
	public FigSpriteTextureSettingsAsset textureSettings;
	public int textureFrame;
	
	/// <summary>
	/// ProcessAnimation takes the larger of this value and one frame interval, so the default -1
	/// shows the frame for one interval; a value of 0.5 at 12 fps holds it for 0.5 s instead of
	/// about 0.083 s.
	/// </summary>
	public float holdTime = -1f;

	public bool textureIsSheet = true;
	public Vector3 offset = Vector3.zero;
	public Vector3 localPos = Vector3.zero;

	public ListOfFigSpriteAnimationSetAnimFrameSlave slaveProps = new ListOfFigSpriteAnimationSetAnimFrameSlave();
	public ListOfFigSpriteAnimationSetAnimFrameActions actionProps = new ListOfFigSpriteAnimationSetAnimFrameActions();
	
	/// <summary>
	/// These editor fields are not written with the asset.
	/// </summary>
	[NonSerialized]
	public bool tempEditorImageNeedsRebuild = true;
	[NonSerialized]
	public Texture2D tempEditorImage = null;

}

[Serializable]
public class FigSpriteAnimationSetAnim : FigEditableListItem
{

	// Unique id
	public string uniqueID;

	// A set of FigSpriteAnimationSetAnimFrames
	public List<FigSpriteAnimationSetAnimFrame> frames = new List<FigSpriteAnimationSetAnimFrame>();
	// How frames is looped back
	public FigSpriteLoopType loopType;

	// -1 frameRate means using the default frame rate, otherwise it replaces it
	public float frameRate = -1.0f;

	// Variables for when spriteAnimSet is created in Unity Editor
	public float tempEditorZoom = 2.0f;

	public FigSpriteAnimationSetAnim()
	{

		// Each new animation gets a fresh GUID string, which GetAnimWithUID matches against.
		uniqueID = Guid.NewGuid().ToString();

	}

}

[Serializable]
public class ListOfSpriteAnimationSetAnims : FigEditableList<FigSpriteAnimationSetAnim>
{
}

[Serializable]
public class FigSpriteAnimationSet : ScriptableObject
{

	// Properties
	public string uniqueID;
	public FigSpriteAtlas atlas;

	public ListOfSpriteAnimationSetAnims animationList = new ListOfSpriteAnimationSetAnims();

	// Local varaibles
	private int lastFrame;
	/// <summary>
	/// This is a 1-based position in the current animation's frames; ProcessAnimation reads
	/// frames[cFrame - 1].
	/// </summary>
	public int cFrame = 1;
	private int cAnimDirection = 1;
	/// <summary>
	/// This counts completed cycles: a Loop wrap, a PingPong return to frame 1, or the end of a
	/// OneShot.
	/// </summary>
	private int loopTimes;
	[NonSerialized]
	public float frameTimer;
	private float frameRate = 12.0f;

	// Dictionary values
	private Dictionary<string, FigSpriteAnimationSetAnim> getAnimDict;

	// Flags
	public bool editorPlayMode;
	public float editorLastTime;

	// Editor flags
	public bool showAnimations = true;
	public bool showAnimProps = true;
	public bool showPreview = true;
	public bool showTextureProps = true;
	public int editorStartPlayFrame = 1;
	public bool editorNeedsTempImagesRebuilt = true;

	/// <summary>
	/// The timer counts down by deltaTime, and the method moves at most one frame per call when the
	/// timer reaches zero. A large deltaTime therefore does not skip frames; the timer is reset to
	/// a full interval rather than carrying over the excess.
	/// </summary>
	public void ProcessAnimation(FigSpriteAnimationSetAnim inAnim, float deltaTime)
	{

		// Dynamically determine the frame rate for this sprite

		if (inAnim == null || inAnim.frameRate <= 0.0f) {

			frameRate = 12.0f;

		} else {

			frameRate = inAnim.frameRate;

		}

		if (inAnim != null) {

			frameTimer -= deltaTime;

			if (frameTimer <= 0) {

				int maxFrames = inAnim.frames.Count;

				switch (inAnim.loopType) {
                                
                            case FigSpriteLoopType.Loop:

						if (cFrame < maxFrames) {

							cFrame++;

						} else {

							// With 4 frames the sequence runs 1,2,3,4,1,2 and so on, and loopTimes
							// increases on each wrap to 1.
							cFrame = 1;
							loopTimes++;

						}

						break;

                                case FigSpriteLoopType.PingPong:

						if (cAnimDirection == 1) {

							if (cFrame < maxFrames) {

								cFrame++;

							} else {

								// A one-frame animation bounces on its only frame.
								cFrame = Mathf.Max(cFrame - 1, 1);
								// With 4 frames the sequence runs 1,2,3,4,3,2,1,2 and so on,
								// turning at each end without repeating the end frame.
								cAnimDirection = -1;

							}

						} else if (cAnimDirection == -1) {

							if (cFrame > 1) {

								cFrame--;

							} else {

								// Reaching frame 1 while moving backward completes one cycle, so
								// loopTimes increases here.
								cFrame = Mathf.Min(cFrame + 1, maxFrames);
								cAnimDirection = 1;

								loopTimes++;

							}

						}

						break;
                                 
                            case FigSpriteLoopType.OneShot:

						if (cFrame < maxFrames) {

							cFrame++;

						} else {

							// A OneShot stays on its last frame, and loopTimes rises only from 0
							// to 1.
							if (loopTimes == 0) {

								loopTimes++;

							}

						}

						break;

						
				}

				FigSpriteAnimationSetAnimFrame aFrame = inAnim.frames[cFrame - 1];

				// At 12 fps the interval is 1/12, about 0.083 s, unless the new frame's holdTime
				// is longer.
				frameTimer = Mathf.Max(1.0f / frameRate, aFrame.holdTime);

			}

		}

		if (lastFrame != cFrame) {

			lastFrame = cFrame;

		}

	}

	// Helpers

	public List<string> GetAnimNames()
	{

		List<string> outNames = new List<string>();

		foreach (var o in animationList.list) {

			outNames.Add(o.name);

		}

		return outNames;

	}

	public FigSpriteAnimationSetAnim GetAnim(string inName)
	{

		// The cache is built from animationList on the first lookup and reused afterward.
		// Dictionary.Add throws if two animations share a name.
		if (getAnimDict == null) {

			getAnimDict = new Dictionary<string, FigSpriteAnimationSetAnim>();

			foreach (var o in animationList.list) {

				getAnimDict.Add(o.name, o);

			}

		}

		if (getAnimDict.ContainsKey(inName)) {

			return getAnimDict[inName];

		} else {

			return null;

		}

	}

	/// <summary>
	/// This method shares the same on-demand name cache as GetAnim.
	/// </summary>
	public bool HasAnimWithName(string inName) {

		if (getAnimDict == null) {

			getAnimDict = new Dictionary<string, FigSpriteAnimationSetAnim>();
			
			foreach (var o in animationList.list) {
				
				getAnimDict.Add(o.name, o);
				
			}
			
		}

		if (getAnimDict.ContainsKey(inName)) {

			return true;

		} else {

			return false;

		}

	}

	/// <summary>
	/// This is a linear scan that returns the first animation with a matching uniqueID, or null.
	/// </summary>
	public FigSpriteAnimationSetAnim GetAnimWithUID(string inUID)
	{

		foreach (var o in animationList.list) {

			if (o.uniqueID == inUID) {

				return o;

			}

		}

		return null;

	}

}
