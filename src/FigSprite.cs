/*
 * Draws a sprite from a texture atlas as a mesh, either one quad or a 3x3 nine-slice grid, and
 * steps it through frame animations. UpdateParamaters resolves the atlas, animation, frame, frame
 * rect, trim margins and material. UpdateVertices turns these into positioned vertices, UpdateUVs
 * maps the atlas rect onto them, and UpdateTriangles and UpdateColors finish the mesh. SetFrame,
 * SetAnim and ProcessAnimation each call UpdateParamaters first, because the other two read the
 * rects and atlas size it stores. Unless neverAnimates is set, Start registers the component with
 * FigGame, whose PumpUpdate calls advance frames, position slave objects and re-snap to the grid.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("FigSprite/FigSprite")]

public class FigSprite : FigSpriteBase {
	
	[NonSerialized]
	public bool editorPlayMode; 
	
	[NonSerialized]
	public float editorLastTime;
	
	[NonSerialized]
	public bool editorNeedsTempImagesRebuilt = true;
	
	[NonSerialized]
	public int editorStartPlayFrame = 1;
	
	/// <summary>
	/// These show* flags are NonSerialized, so Unity does not keep them with the component and they
	/// come back as these defaults each time it is loaded.
	/// </summary>
	[NonSerialized]
	public bool showTextureProps = true;
	
	[NonSerialized]
	public bool showPreview = true;
	
	[NonSerialized]
	public bool showSlaveProps = true;
	
	[NonSerialized]
	public bool showUtilities = true;
	
	[NonSerialized]
	public bool showSpriteSheetProps = true;
	
	[NonSerialized]
	public bool showAnimations = true;
	
	[NonSerialized]
	public bool showAnimProps = true;

	[NonSerialized]
	public bool showLocalProps = true;
	
	[NonSerialized]
	public bool showDefaultInspector;
	
	[NonSerialized]
	public float lastAngle;
	
	float cSpriteSpeed;
	/// <summary>
	/// UpdateParamaters sets this to the texture GUID of the animation frame it last resolved.
	/// </summary>
	string lastTextureGUID = string.Empty;
	Vector3 startLocalPos;

	/// <summary>
	/// PumpUpdate re-snaps only while this is true and ignoreSnapToGrid is false.
	/// </summary>
	bool snapToGrid;
	public bool ignoreSnapToGrid;
	
	/// <summary>
	/// Start sets this from whether a FigSpriteMotionBlur component is present. When it is true,
	/// every mesh write first re-reads mesh from meshFilter.sharedMesh.
	/// </summary>
	public bool useMotionBlur;
	/// <summary>
	/// World position at the last snap, so snapping reruns only after the object has moved.
	/// </summary>
	Vector3 lastPosition;
	
	void Start(){
		// A sprite with neither an animation set nor a single texture returns here, before it is
		// registered for updates and before startPaused is applied.
		if(cAnimSet == null && isSingleTexture == false){
			return;
		}
		// OnDestroy unregisters under the same neverAnimates test, so the two calls stay paired
		// only while that flag keeps its value.
		if(!neverAnimates){
			FigGame.RegisterPump(UpdateType.Update, this, 100);
		}
		
		useMotionBlur = (GetComponent<FigSpriteMotionBlur>() != null);
		
		startLocalPos = transform.localPosition;
		if(cAnimSet != null){
			// Reapplies the current animation with a reset while keeping cFrame. This sets
			// frameRate, the frame timer, the nine-slice settings and paused from the animation
			// data. It reads cAnim.name, so cAnim must be non-null by now.
			SetAnimWithName(cAnim.name, true, cFrame);
		}
		
		UpdateSnap();
		
		// This must come after SetAnimWithName, which sets paused from the frame count;
		// startPaused then has the last word.
		this.paused = this.startPaused;
	}
	
	//Texture Properties
	[NonSerialized]
	public bool	isScale9;
	/// <summary>
	/// Cap sizes are in atlas texture pixels. UpdateUVs divides them by the atlas size, and
	/// UpdateVertices multiplies them by scale. UpdateParamaters and SetAnim refill them from the
	/// frame's texture settings.
	/// </summary>
	[NonSerialized]
	public float scale9LeftCapSize;
	[NonSerialized]
	public float	scale9TopCapSize;
	
	/// <summary>
	/// UpdateParamaters recomputes this on every call: it is true only when there is no animation
	/// set but singleTextureAtlas is assigned.
	/// </summary>
	[NonSerialized]
	public bool isSingleTexture;
	public FigSpriteAtlas 				singleTextureAtlas;
	public string 						singleTextureGUID;
	public FigSpriteTextureSettingsAsset singleTextureSettings;
	/// <summary>
	/// Zero-based index into the atlas texture's frameRects, unlike cFrame, which is one-based.
	/// </summary>
	public int							singleTextureFrame;
	
	//Slave Objects
	public ListOfFigSpriteSlaveObjects slaves = new ListOfFigSpriteSlaveObjects();
	
	//Current Atlases
	FigSpriteAtlas 				cAtlas;

		
	//Current Atlas Texture
	FigSpriteAtlasTexture		cAtlasTex;
	
	/// <summary>
	/// UpdateSize multiplies this rect's width and height by the atlas size in pixels, so the rect
	/// holds fractions of the atlas, the same units as UVs. The trim rect below is read as four
	/// per-side margins, not as a position and size.
	/// </summary>
	Rect						cFrameAtlasRect;
	int							cAtlasTexWidth;
	int							cAtlasTexHeight;
	
	//Current Offset Rect
	Rect						cTrimOffsetRect;
	
	//Scale 9 Stretch
	[SerializeField]
	protected Vector2			scale9Stretch_ = new Vector2(1.0f, 1.0f);
	
	/// <summary>
	/// The setter does nothing when the value is unchanged. Otherwise it flags the vertices and
	/// refreshes. The stretch is applied only while isScale9 is true.
	/// </summary>
	public Vector2	scale9Stretch {
		get { return scale9Stretch_;}
		set {
			if(scale9Stretch_ != value){
				scale9Stretch_ = value;
				dirtyVertices = true;
				Refresh(false);
			}
		}
	}
	
	//Trim Offset
	[SerializeField]
	private bool				useTrimOffset_ = true;
	
	/// <summary>
	/// When false, UpdateVertices leaves the margin rect at zero, so a trimmed frame is placed as
	/// if its cut margins were not there.
	/// </summary>
	public bool	useTrimOffset {
		get {return useTrimOffset_;}
		set {
			if(useTrimOffset_ != value){
				useTrimOffset_ = value;
				dirtyVertices = true;
				Refresh(false);
			}
		}
	}

	/// <summary>
	/// Only resets counters and does not rebuild. The next ProcessAnimation sees lastFrame differ
	/// from cFrame and rebuilds then, and loopTimes 0 lets a OneShot report finishing again.
	/// </summary>
	public void OnSpawned(){
		cFrame = 1;
		loopTimes = 0;
	}


	//Animations
	public FigSpriteAnimationSet 	cAnimSet;
	/// <summary>
	/// SetAnim compares against this to skip reapplying the same animation. UpdateParamaters looks
	/// up cAnim from it on every call.
	/// </summary>
	public string					cAnimUID;
	FigSpriteAnimationSetAnim 		cAnim;
	FigSpriteAnimationSetAnimFrame	cAnimSetFrame;
	public bool						neverAnimates;
	public bool						startPaused;
	/// <summary>
	/// Counts completed loops. For OneShot it stops at 1 because of the loopTimes == 0 guard, and
	/// SetAnim returns true only when it equals 1.
	/// </summary>
	public int						loopTimes;

	/// <summary>
	/// One-based: the frame data is read as frames[cFrame-1].
	/// </summary>
	public int cFrame = 1;
	
	//Animation Speed
	int lastFrame;
	Vector3 frameStartLocalPos;
	/// <summary>
	/// Frames per second. A value of zero or less falls back to 12. The frame time is
	/// 1/(frameRate*frameRateMult), unless holdTime is longer.
	/// </summary>
	public float frameRate;
	public float frameRateMult = 1.0f; 
	/// <summary>
	/// Seconds left before the next frame step. It counts down by deltaTime.
	/// </summary>
	float frameTimer;	
	/// <summary>
	/// +1 or -1. Only PingPong reads or changes it.
	/// </summary>
	int cAnimDirection = 1;
	
	//Flip X and Y
	[SerializeField]
	protected bool flippedX_;
	/// <summary>
	/// A flip mirrors the trim margins and swaps the UV edges, so both vertices and UVs are
	/// flagged.
	/// </summary>
	public bool flippedX {
		get {return flippedX_;}
		set {
			if(flippedX_ != value){
				flippedX_ = value;
				dirtyVertices = true;
				dirtyUVs = true;
				Refresh(false);
			}
		}
	}
	[SerializeField]
	protected bool flippedY_;
	public bool flippedY {
		get {return flippedY_;}
		set {
			if(flippedY_ != value){
				flippedY_ = value;
				dirtyVertices = true;
				dirtyUVs = true;
				Refresh(false);
			}
		}
	}

	//Delegates
	public delegate void delegateAnimFinished ( string inAnimSetName, string inAnimName );
	public delegate void delegateAnimFrame ( string inAnimSetName, string inAnimName, int inAnimFrameNum );

	/// <summary>
	/// Called when an animation completes a loop or bounce, or when a OneShot reaches its end. It
	/// receives the set's name and the animation's name.
	/// </summary>
	public FigSprite.delegateAnimFinished AnimFinished;
	public FigSprite.delegateAnimFrame AnimFrame;
	
	public void ClearAnimFinishedDelegate(){
		AnimFinished = null;
	}
	
	public void RegisterAnimFinishedDelegate(FigSprite.delegateAnimFinished inAnimFinished){
		// Wraps the given delegate and assigns it, so it replaces any earlier registration instead
		// of adding to it. RegisterFrameDelegate below works the same way.
		AnimFinished = new FigSprite.delegateAnimFinished(inAnimFinished);
	}
	
	public void ClearAnimFrameDelegate(){
		AnimFrame = null;
	}
	
	public void RegisterFrameDelegate(FigSprite.delegateAnimFrame inAnimFrame){
		AnimFrame = new FigSprite.delegateAnimFrame(inAnimFrame);
	}
	
	/// <summary>
	/// Rebuilds the mesh at once. Setting lastFrame at the end stops ProcessAnimation from
	/// rebuilding again. A frame of 0 or past the last frame is reset to 1 inside UpdateParamaters,
	/// and AnimFrame then reports 1.
	/// </summary>
	public void SetFrame(int inFrame){
		if(cFrame == inFrame){
			return;
		}
		cFrame = inFrame;
		UpdateParamaters();
		UpdateVertices();
		UpdateUVs();
		
		// Reads cAnimSet.name and cAnim.name, so both must be set whenever a frame delegate is
		// registered.
		if (this.AnimFrame != null){
			AnimFrame(cAnimSet.name, cAnim.name, cFrame);
		}
		lastFrame = cFrame;
	}
	
	//[u] Update Animation Frames
	public void ProcessAnimation(float deltaTime){
		// The fallback runs even while paused or without an animation.
		if(frameRate <= 0.0f){	
			frameRate = 12.0f;
		}
		if(cAnim != null && paused == false){	
			//Animation Speed
			frameTimer -= deltaTime;
			
			// At most one frame step happens per call, because the timer is reset rather than
			// carried over. With a 0.1 s frame and a deltaTime of 0.5 s, the animation still moves
			// only one frame.
			if(frameTimer <= 0.0f){
				int maxFrames = cAnim.frames.Count;
				switch(cAnim.loopType){
				// Loop wraps from the last frame to frame 1 and counts a loop there. With 3 frames
				// it plays 1,2,3,1,2,3, and AnimFinished fires on each return to 1.
				case FigSpriteLoopType.Loop:
					if(cFrame < maxFrames){
						cFrame += 1;
					}else{
						cFrame = 1;
						++loopTimes;
						if (this.AnimFinished != null){
							this.AnimFinished(cAnimSet.name, cAnim.name);
						}
					}
					break;
				// With 3 frames, PingPong plays 1,2,3,2,1,2,3. The loop is counted as it leaves
				// frame 1 upward, so each end frame is shown only once per bounce.
				case FigSpriteLoopType.PingPong:
					if(cAnimDirection == 1){
						if(cFrame < maxFrames){
							cFrame += 1;
						}else{
							// A one-frame animation bounces on its only frame.
							cFrame = Mathf.Max(cFrame - 1, 1);
							cAnimDirection = -1;
						}
					}else if(cAnimDirection == -1){
						if(cFrame > 1){
							cFrame -= 1;
						}else{
							// Mathf.Min keeps a one-frame animation on frame 1 instead of stepping
							// to frame 2.
							cFrame = Mathf.Min(cFrame + 1, maxFrames);
							cAnimDirection = 1;
							++loopTimes;
							if (this.AnimFinished != null){
								this.AnimFinished(cAnimSet.name, cAnim.name);
							}
						}
					}
					break;
				// OneShot stays on the last frame. The timer keeps being reset, but the frame no
				// longer changes, and AnimFinished fires only the first time.
				case FigSpriteLoopType.OneShot:
					if(cFrame < maxFrames){
						cFrame += 1;
					}else if (loopTimes == 0){
						++loopTimes;
						if (this.AnimFinished != null){
							this.AnimFinished(cAnimSet.name, cAnim.name);
						}
					}
					break;
				}
				
				//Reset Timer
				FigSpriteAnimationSetAnimFrame cAnimFrame = cAnim.frames[cFrame-1];
				// Example: at frameRate 12 and mult 1, the step is 1/12 ≈ 0.083 s. A holdTime of
				// 0.2 on the new frame makes that frame last 0.2 s.
				frameTimer = Mathf.Max(1.0f/(frameRate*frameRateMult), cAnimFrame.holdTime);
			}
		}

		//Recompile Verts
		if(lastFrame != cFrame){
			UpdateParamaters();
			UpdateVertices();
			UpdateUVs();
			if (this.AnimFrame != null){
				AnimFrame(cAnimSet.name, cAnim.name, cFrame);
			}
			lastFrame = cFrame;
		}
	}

	void UpdateSnap(){
		
		// Example: snapSize 2 and x = 5.3 give nX = round(2.65)*2 = 6 and xS = -0.7. snapOffset.x
		// becomes 0.7, which moves the drawn vertices onto the grid line at 6.
		float nX = Mathf.Round(transform.position.x / snapSize) * snapSize;
		float nY = Mathf.Round(transform.position.y / snapSize) * snapSize;
		
		float xS = transform.position.x - nX;
		float yS = transform.position.y - nY;
		// Vertices are rebuilt only when the offset actually changes.
		if(snapOffset.x != -xS || snapOffset.y != -yS){
			snapOffset.x = -xS;
			snapOffset.y = -yS;
			UpdateVertices();
		}
	}
	
	public override void PumpUpdate(float deltaTime){
		// The animation steps first, so the slaves below read the new cFrame's slave data within
		// the same update.
		ProcessAnimation(deltaTime);
		UpdateSlavesForCurrentFrame();

		if(snapToGrid && ignoreSnapToGrid == false && lastPosition != transform.position){
			UpdateSnap();
			lastPosition = transform.position;
		}
	}

	void OnDestroy() {
		if(neverAnimates == false){
			FigGame.UnregisterPump(UpdateType.Update, this);
		}
	}

	/// <summary>
	/// Builds once, so the mesh exists in editor views without rebuilding on every gizmo draw. The
	/// flag is set before Build runs.
	/// </summary>
	public void OnDrawGizmos(){
		if(builtFromGizmo == false){
			builtFromGizmo = true;
			this.Build();
		}
	}
	
	//Slave Objects
	public FigSpriteSlaveObject GetSlaveWithName(string inName){
		// Linear search that returns the first slave whose name matches, or null.
		foreach(FigSpriteSlaveObject aSlave in slaves.list){
			if(aSlave.name == inName){
				return aSlave;
			}
		}
		return null;
	}
	public void SetSlaveDisabled(string inName, bool inDisabled){
		// inName must name an existing slave: a null lookup result is dereferenced on the next
		// line. SwapSlaveObject has the same requirement.
		FigSpriteSlaveObject aSlave = this.GetSlaveWithName(inName);
		aSlave.disabled = inDisabled;
	}
	public void SwapSlaveObject(string inName, GameObject inObject){
		FigSpriteSlaveObject aSlave = this.GetSlaveWithName(inName);
		aSlave.slaveObject = inObject;
	}
	
	/// <summary>
	/// Each slave is enabled for the current frame when it is not disabled and either uses its own
	/// fixed offset or finds slave data named after it in the frame. Enabled slaves are activated,
	/// flipped, placed and rotated. Any other slave object is deactivated.
	/// </summary>
	public void UpdateSlavesForCurrentFrame(){
		if(slaves != null){
			foreach(FigSpriteSlaveObject aSlave in slaves.list){
				bool isEnabledForFrame = false;
				// Reads the current frame for each slave, so cAnim must be set whenever the list
				// has entries.
				FigSpriteAnimationSetAnimFrame aAnimProps = cAnim.frames[cFrame-1];
				// && binds before ||, so this reads: (frame-driven, the frame has slave data, and
				// not disabled) or (fixed offset and not disabled).
				if(aSlave.offsetFromFrames && aAnimProps.slaveProps != null && aSlave.disabled == false || aSlave.offsetFromFrames == false && aSlave.disabled == false){
					FigSpriteAnimationSetAnimFrameSlave aSlaveProps = null;
					if(aSlave.offsetFromFrames){
						foreach(FigSpriteAnimationSetAnimFrameSlave aProps in aAnimProps.slaveProps.list){
							if(aSlave.name == aProps.name){
								aSlaveProps = aProps;
								break;
							}
						}
					}
					// A frame-driven slave with no entry of its own name in this frame stays
					// disabled and is hidden at the end of the loop.
					if(aSlave.offsetFromFrames && aSlaveProps != null || aSlave.offsetFromFrames == false){
						isEnabledForFrame = true;
					}
					
					if(isEnabledForFrame){
						bool isFlipped = false;
						if(aSlave.slaveObject != null){
							if(aSlave.slaveObject.active == false){
								aSlave.slaveObject.SetActiveRecursively(true);
							}
							
							// The FigSprite lookup is cached on the slave entry, so GetComponent
							// runs only while no sprite has been found.
							if(aSlave.slaveSprite == null){
								aSlave.slaveSprite = aSlave.slaveObject.GetComponent<FigSprite>();
							}
							if(aSlave.slaveSprite != null){
								// Flips are copied before GetOppositeAnchor runs, so the anchor
								// below follows the slave's updated flip state.
								if(aSlave.flipsWithMasterX == true){
									aSlave.slaveSprite.flippedX = this.flippedX_;
								}
								if(aSlave.flipsWithMasterY == true){
									aSlave.slaveSprite.flippedY = this.flippedY_;
								}
								
								Vector3 offSet;
								if(aSlave.offsetFromFrames == true){
									// Offsets are scaled by this sprite's scale_. Only x and y are
									// scaled; z passes through.
									offSet = new Vector3(aSlaveProps.offSet.x * scale_.x, aSlaveProps.offSet.y * scale_.y, aSlaveProps.offSet.z);
								}else{
									offSet = new Vector3(aSlave.offSet.x * scale_.x, aSlave.offSet.y * scale_.y, aSlave.offSet.z);
								}
								
								// Flooring before the sign flip keeps the mirrored offset the same
								// size on both sides. For example, 5.3 floors to 5 and flips to
								// -5, whereas flipping first would floor -5.3 to -6.
								offSet.x = Mathf.Floor(offSet.x);
								offSet.y = Mathf.Floor(offSet.y);
								
								// isFlipped tracks only the X flip, which is all the rotation code
								// below uses.
								if(flippedX_){
									offSet.x *= -1;
									isFlipped = true;
								}
								if(flippedY_){
									offSet.y *= -1;
								} 
								
								aSlave.slaveSprite.anchor = GetOppositeAnchor(aSlave.anchor, aSlave.slaveSprite.flippedX, aSlave.slaveSprite.flippedY);

								// Snaps the local offset to multiples of snapSize. For example, 13
								// with snapSize 4 becomes round(3.25)*4 = 12.
								if(snapSize > 0){
									offSet.x = Mathf.Round(offSet.x/snapSize) * snapSize;
									offSet.y = Mathf.Round(offSet.y/snapSize) * snapSize;
								}
								aSlave.slaveObject.transform.localPosition = offSet;
							}
							// The angle is from the target to the slave (slave minus target), so
							// the slave's +X points away from the target. For example, a slave at
							// (0,0) with a target at (1,0) gives atan2(0,-1) = 180°. An X flip
							// adds another 180°.
							if(aSlave.lookAt != null){
								float angle = Mathf.Atan2(aSlave.slaveObject.transform.position.y - aSlave.lookAt.position.y, 
								                          aSlave.slaveObject.transform.position.x - aSlave.lookAt.position.x) 
									* Mathf.Rad2Deg;
								if(isFlipped == true){
									angle += 180;
								}
								
								aSlave.slaveObject.transform.localEulerAngles = new Vector3(
									aSlave.slaveObject.transform.localEulerAngles.x, 
									aSlave.slaveObject.transform.localEulerAngles.y, 
									angle);
							}else if(aSlave.controlRotation == true && aSlave.offsetFromFrames == true){
								// aSlaveProps is non-null here: with offsetFromFrames true, a
								// slave is enabled only after a matching entry was found.
								// Mirroring across X negates the angle.
								float rot = aSlaveProps.rotation;
								if(isFlipped == true){
									rot *= -1;
								}
								aSlave.slaveObject.transform.localEulerAngles = new Vector3(
									aSlave.slaveObject.transform.localEulerAngles.x, 
									aSlave.slaveObject.transform.localEulerAngles.y, 
									rot);
							}
						}
					}
				}
				
				// This runs for every slave not enabled this frame, including disabled ones, and
				// hides its object with all of its children.
				if(isEnabledForFrame == false && aSlave.slaveObject != null && aSlave.slaveObject.active == true){
					aSlave.slaveObject.SetActiveRecursively(false);
				}
			}
		}
	}
	
	/// <summary>
	/// The three tables are indexed by the anchor's integer value. They give mirrored anchors only
	/// while the enum runs 0 to 8 in row order from TOPLEFT to BOTTOMRIGHT. For example, CENTERLEFT
	/// (3) with an X flip gives CENTERRIGHT. With no flip, the anchor is returned unchanged.
	/// </summary>
	public FigSpriteAnchor GetOppositeAnchor(FigSpriteAnchor inAnchor, bool inX, bool inY){
		FigSpriteAnchor[] xInvert = new FigSpriteAnchor[9]{
			FigSpriteAnchor.TOPRIGHT,		FigSpriteAnchor.TOPCENTER,		FigSpriteAnchor.TOPLEFT,
			FigSpriteAnchor.CENTERRIGHT, 	FigSpriteAnchor.CENTERCENTER,	FigSpriteAnchor.CENTERLEFT,
			FigSpriteAnchor.BOTTOMRIGHT,	FigSpriteAnchor.BOTTOMCENTER,	FigSpriteAnchor.BOTTOMLEFT,
		};
		FigSpriteAnchor[] yInvert = new FigSpriteAnchor[9]{
			FigSpriteAnchor.BOTTOMLEFT,		FigSpriteAnchor.BOTTOMCENTER,	FigSpriteAnchor.BOTTOMRIGHT,
			FigSpriteAnchor.CENTERLEFT, 	FigSpriteAnchor.CENTERCENTER,	FigSpriteAnchor.CENTERRIGHT,
			FigSpriteAnchor.TOPLEFT,		FigSpriteAnchor.TOPCENTER,		FigSpriteAnchor.TOPRIGHT,
		};
		FigSpriteAnchor[] xyInvert = new FigSpriteAnchor[9]{
			FigSpriteAnchor.BOTTOMRIGHT,	FigSpriteAnchor.BOTTOMCENTER,	FigSpriteAnchor.BOTTOMLEFT,
			FigSpriteAnchor.CENTERRIGHT, 	FigSpriteAnchor.CENTERCENTER,	FigSpriteAnchor.CENTERLEFT,
			FigSpriteAnchor.TOPRIGHT,		FigSpriteAnchor.TOPCENTER,		FigSpriteAnchor.TOPLEFT,
		};
				
		if(inX && !inY){
			return xInvert[(int)inAnchor];
		}else if(!inX && inY){
			return yInvert[(int)inAnchor];
		}else if(inX && inY){
			return xyInvert[(int)inAnchor];
		}else{
			return inAnchor;
		}
	}
	
	public void SetAnimSetWithName(string inAnimSetName, string inAnimName, bool inReset = false, int inFrame = 1){
		// Looks up the set in cAtlas, which only UpdateParamaters assigns, so that must have run
		// first. On a failed lookup, cAnimSet has already been overwritten with null when the
		// error is logged.
		this.cAnimSet = this.cAtlas.GetSpriteAnimationSet(inAnimSetName);
		if(this.cAnimSet == null){
			Debug.LogError("SetAnimSetWithName failed with asset " + inAnimSetName + " on " + this.gameObject.name);
			return;
		}
		SetAnimWithName(inAnimName, inReset, inFrame);
	}
	public bool HasAnimWithName(string inName){
		if(this.cAnimSet == null){
			return false;
		}
		return this.cAnimSet.HasAnimWithName(inName);
	}
	/// <summary>
	/// Returns false when there is no set or no animation of that name. Otherwise it passes on
	/// SetAnim's result.
	/// </summary>
	public bool SetAnimWithName(string inName, bool inReset = false, int inFrame = 1){
		if(cAnimSet == null){
			return false;
		}
		FigSpriteAnimationSetAnim aAnim = cAnimSet.GetAnim(inName);
		if(aAnim == null){
			Debug.Log("Error with SetAnimWithName " + inName + " on " + this.gameObject.name + ", no AnimProps found");
			return false;
		}
		return SetAnim(aAnim, inReset, inFrame);
	}
	
	public bool SetAnimWithUID(string inUID, bool inReset = false, int inFrame = 1){
		if(cAnimSet == null){
			return false;
		}
		FigSpriteAnimationSetAnim aAnim = cAnimSet.GetAnimWithUID(inUID);
		if(aAnim == null){
			Debug.Log("Error with SetAnimWithUID " + inUID + " on " + this.gameObject.name + ", no AnimProps found");
			return false;
		}
		return SetAnim(aAnim, inReset, inFrame);
	}
	
	public bool SetAnim(FigSpriteAnimationSetAnim inAnim, bool inReset = false, int inFrame = 1){
		// Reapplying the animation already playing does nothing unless inReset is true. The call
		// still returns whether loopTimes is 1, so a caller can poll it each update to learn when
		// a OneShot has ended.
		if(inAnim.uniqueID != cAnimUID || inReset == true){
			//Set Anim Props
			cAnim = inAnim;
			cAnim.name = inAnim.name;
			cAnimUID = inAnim.uniqueID;
			cFrame = inFrame;
			loopTimes = 0;
			
			//Frame Rate
			frameRate = cAnim.frameRate;
			if(frameRate <= 0.0f){
				frameRate = 12.0f;
			}
			frameRateMult = 1.0f;
			
			//Frame Settings
			FigSpriteAnimationSetAnimFrame cAnimProps = cAnim.frames[inFrame-1];
			// inFrame is one-based and is not range-checked before this index.
			isScale9 = cAnimProps.textureSettings.isScale9;
			scale9LeftCapSize = cAnimProps.textureSettings.scale9LeftCapSize;
			scale9TopCapSize = cAnimProps.textureSettings.scale9TopCapSize;
			// Restarts the timer for the chosen frame, using the longer of the frame-rate step and
			// the frame's holdTime.
			frameTimer = Mathf.Max(1.0f/(frameRate*frameRateMult), cAnimProps.holdTime);
			
			int maxFrames = cAnim.frames.Count;
			// An animation of one frame (or none) is paused, and any longer one is unpaused,
			// overriding an earlier Pause call.
			if(maxFrames <= 1){
				paused = true;
			}else{
				paused = false;
			}
			
			UpdateParamaters();
			UpdateVertices();
			UpdateUVs();
		}
		if(loopTimes == 1){
			return true;
		}else{
			return false;
		}
	}
	
	public void Pause(){
		paused  = true;
	}
	public void Unpause(){
		paused  = false;
	}

	/// <summary>
	/// Frame size in pixels after scale_, written by UpdateSize. For example, a rect width of 0.25
	/// on a 512-pixel atlas with scale_.x 2 gives 256.
	/// </summary>
	[NonSerialized]
	public Vector2				size = Vector2.one;
	public override void UpdateUVs(){
		float left 	= cFrameAtlasRect.x;
		float right = cFrameAtlasRect.x + cFrameAtlasRect.width;
		float bottom= cFrameAtlasRect.y + cFrameAtlasRect.height;
		float top 	= cFrameAtlasRect.y;
		// Converts the cap sizes from pixels to UV units. For example, a 16-pixel cap on a
		// 512-pixel atlas is 0.03125.
		float uvCapTop = scale9TopCapSize/cAtlasTexHeight;
		float uvCapLeft = scale9LeftCapSize/cAtlasTexWidth;
		
		// After the swap, top holds y+height, the higher V edge. This matches UpdateVertices,
		// where "bottom" holds the higher Y edge.
		float bt = top;
		top = bottom;
		bottom = bt;
		
		if(isScale9 == false){
			// Pulls each edge of a plain quad slightly inward, so the sampled area stays inside
			// the frame rect. Nine-slice UVs are not inset.
			const float in_t = 0.0001f;
			left 	+= in_t;
			right 	-= in_t;
			top 	-= in_t;
			bottom 	+= in_t;
		}
		
		// Swapping the edges and negating the cap keeps top-uvCapTop moving inward. Unflipped, top
		// 0.5 and cap 0.03 give 0.47. Flipped, top 0.25 and cap -0.03 give 0.28.
		if(flippedY_){
			bt = top;
			top = bottom;
			bottom = bt;
			uvCapTop *= -1;
		}
		if(flippedX_){
			float lt = left;
			left = right;
			right = lt;
			uvCapLeft *= -1;
		}
		
		// The UV order matches meshVertices index for index: left edge pair, then right edge pair,
		// with the higher edge first in each.
		if(isScale9 == false){
			meshUVs = new Vector2[4];
			meshUVs[0] = new Vector2(left, top);
			meshUVs[1] = new Vector2(left, bottom);
			meshUVs[2] = new Vector2(right, top);
			meshUVs[3] = new Vector2(right, bottom);
		}else{
			// Three bands of eight UVs, each laid out as left edge, left cap, right cap, right
			// edge, with an upper and lower point at each. Band boundaries repeat the same
			// coordinates, so the bands share no vertices.
			meshUVs = new Vector2[24];
			
			meshUVs[0] = new Vector2(left, top);
			meshUVs[1] = new Vector2(left, top-uvCapTop);
			meshUVs[2] = new Vector2(left+uvCapLeft, top);
			meshUVs[3] = new Vector2(left+uvCapLeft, top-uvCapTop);
			
			meshUVs[4] = new Vector2(right-uvCapLeft, top);
			meshUVs[5] = new Vector2(right-uvCapLeft, top-uvCapTop);
			meshUVs[6] = new Vector2(right, top);
			meshUVs[7] = new Vector2(right, top-uvCapTop);
			
			meshUVs[8] = new Vector2(left, top-uvCapTop);
			meshUVs[9] = new Vector2(left, bottom+uvCapTop);
			meshUVs[10] = new Vector2(left+uvCapLeft, top-uvCapTop);
			meshUVs[11] = new Vector2(left+uvCapLeft, bottom+uvCapTop);
			
			meshUVs[12] = new Vector2(right-uvCapLeft, top-uvCapTop);
			meshUVs[13] = new Vector2(right-uvCapLeft, bottom+uvCapTop);
			meshUVs[14] = new Vector2(right, top-uvCapTop);
			meshUVs[15] = new Vector2(right, bottom+uvCapTop);

			meshUVs[16] = new Vector2(left, bottom+uvCapTop);
			meshUVs[17] = new Vector2(left, bottom);
			meshUVs[18] = new Vector2(left+uvCapLeft, bottom+uvCapTop);
			meshUVs[19] = new Vector2(left+uvCapLeft, bottom);
			
			meshUVs[20] = new Vector2(right-uvCapLeft, bottom+uvCapTop);
			meshUVs[21] = new Vector2(right-uvCapLeft, bottom);
			meshUVs[22] = new Vector2(right, bottom+uvCapTop);
			meshUVs[23] = new Vector2(right, bottom);
		}

		// With motion blur, the mesh is re-read from the filter before writing, as in
		// UpdateTriangles, UpdateColors and UpdateVertices.
		if(useMotionBlur == true){
			mesh = meshFilter.sharedMesh;
		}
		mesh.uv = meshUVs;
	}
	
	public void SetError(){
		// Replaces the mesh with a quad spanning -1 to 1 on both axes, with full 0 to 1 UVs.
		meshFilter = gameObject.GetComponent<MeshFilter>();
		mesh.Clear();
		//Red MeshError
		meshVertices = new Vector3[4];
		meshVertices[0] = new Vector3(-1, 1, 0);
		meshVertices[1] = new Vector3(-1, -1, 0);
		meshVertices[2] = new Vector3(1, 1, 0);
		meshVertices[3] = new Vector3(1, -1, 0);
		mesh.vertices = meshVertices;
		
		meshUVs = new Vector2[4];
		meshUVs[0] = new Vector2(0, 0);
		meshUVs[1] = new Vector2(0, 1);
		meshUVs[2] = new Vector2(1, 0);
		meshUVs[3] = new Vector2(1, 1);
		mesh.uv = meshUVs;
		
		meshTriangleIndices = new int[6];
		meshTriangleIndices[0] = 0;
		meshTriangleIndices[1] = 2;
		meshTriangleIndices[2] = 3;
		meshTriangleIndices[3] = 0;
		meshTriangleIndices[4] = 3;
		meshTriangleIndices[5] = 1;
		mesh.triangles = meshTriangleIndices;
		
		mesh.RecalculateNormals();

		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		// Clearing the material leaves the renderer with no atlas texture until a later successful
		// UpdateParamaters assigns one.
		meshRenderer.sharedMaterial = null;
	}
	
	/// <summary>
	/// Resolves everything in order: the atlas source, the atlas and its texture, then the frame
	/// data and its rects. Every failure logs an error, calls SetError and returns, so the
	/// material, rects and frame fields keep whatever they held before.
	/// </summary>
	public override void UpdateParamaters(){
		isSingleTexture = false;
		if(cAnimSet == null){
			if(singleTextureAtlas != null){
				isSingleTexture = true;
			}else{
				Debug.LogError("Sprite: "+gameObject.name+" has no atlas or animation set!");
				SetError();
				return;
			}
		}
		
		if(isSingleTexture == false){
			cAtlas = cAnimSet.atlas;
		}else{
			cAtlas = singleTextureAtlas;
		}
		
		if(cAtlas == null){
			Debug.LogError("Sprite: "+gameObject.name+" has no atlas!");
			SetError();
			return;
		}
		
		if(cAtlas.texture == null){
			Debug.LogError("Sprite: "+gameObject.name+" has no atlas texture!");
			SetError();
			return;
		}
		Texture2D tex = cAtlas.texture;
		cAtlasTexWidth = tex.width;
		cAtlasTexHeight = tex.height;
		
		//Update Atlas Texture
		if(isSingleTexture == false){
			// cAnim is looked up from cAnimUID on every call. A missing UID falls back to the
			// set's first animation and adopts that animation's UID.
			cAnim = cAnimSet.GetAnimWithUID(cAnimUID);
			if(cAnim == null && cAnimSet.animationList.list.Count > 0){
				cAnim = cAnimSet.animationList.list[0];
				cAnimUID = cAnim.uniqueID;
			}
			if(cAnim == null){
				Debug.LogError("Sprite: "+gameObject.name+" set to missing animation!");
				SetError();
				return;
			}
			// A cFrame of 0 or past the last frame is reset to 1.
			if(cFrame > cAnim.frames.Count || cFrame == 0){
				cFrame = 1;
			}
			cAnimSetFrame = cAnim.frames[cFrame-1];
			
			if(cAnimSetFrame.textureGUID == string.Empty){
				Debug.LogError("Sprite: "+gameObject.name+" current frame has no texture set!");
				SetError();
				return;
			}
			
			isScale9 = cAnimSetFrame.textureSettings.isScale9;
			scale9LeftCapSize = cAnimSetFrame.textureSettings.scale9LeftCapSize;
			scale9TopCapSize = cAnimSetFrame.textureSettings.scale9TopCapSize;
		
			// textureFrame picks the frame rect and the trim rect at the same index.
			cAtlasTex = cAtlas.GetAtlasTextureWithGUID(cAnimSetFrame.textureGUID);
			cFrameAtlasRect = cAtlasTex.frameRects[cAnimSetFrame.textureFrame];
			cTrimOffsetRect = cAtlasTex.frameTrimOffsetRects[cAnimSetFrame.textureFrame];
			
			lastTextureGUID = cAnimSetFrame.textureGUID;
		}else{
			if(singleTextureGUID == string.Empty){
				Debug.LogError("Sprite: "+gameObject.name+" current frame has no texture set!");
				SetError();
				return;
			}
			
			// Without settings the sprite is drawn as a plain quad. The cap sizes keep their old
			// values but go unread.
			if(singleTextureSettings == null){
				isScale9 = false;
			}else{
				isScale9 = singleTextureSettings.isScale9;
				scale9LeftCapSize = singleTextureSettings.scale9LeftCapSize;
				scale9TopCapSize = singleTextureSettings.scale9TopCapSize;
			}

			cAtlasTex = cAtlas.GetAtlasTextureWithGUID(singleTextureGUID);
			if(cAtlasTex == null){
				Debug.LogError(this.gameObject.name + " has no atlas texture entry!  Please rebuild atlas: " + cAtlas.name);
				SetError();
				return;
			}
			// An index past the last rect is logged and the field itself is rewritten to 0.
			if(cAtlasTex.frameRects.Count-1 < singleTextureFrame){
				Debug.LogError(this.gameObject.name + " set to invalid texture frame! Resetting to 0!");
				singleTextureFrame = 0;
			}
			cFrameAtlasRect = cAtlasTex.frameRects[singleTextureFrame];
			cTrimOffsetRect = cAtlasTex.frameTrimOffsetRects[singleTextureFrame];
		}
		
		// Calls Awake again to look up the renderer, then checks once more before giving up.
		if(meshRenderer == null){
			Awake();
		}
		if(meshRenderer == null){
			Debug.LogError("No meshRenderer found on " + this.gameObject.name);
			SetError();
			return;
		}
		// The atlas material is assigned on every successful call.
		meshRenderer.sharedMaterial = cAtlas.material;
	}
	
	public override void UpdateSize(){
		size = new Vector2(cFrameAtlasRect.width * cAtlasTexWidth * scale_.x, cFrameAtlasRect.height * cAtlasTexHeight * scale_.y);
	}
	
	/// <summary>
	/// Starts from a rect spanning 0 to size, where "bottom" is the higher Y edge and "top" the
	/// lower. It then shifts the rect by anchor and trim margins, stretches it, adds anchorOffset_
	/// and writes the mesh.
	/// </summary>
	public override void UpdateVertices(bool inResizeCollider = false){
		this.UpdateSize();
		
		float left = 0;
		float right = size.x;
		float bottom = size.y;
		float top = 0;
		
		Vector3 offset = Vector3.zero;
		Rect offsetRect = new Rect(0, 0, 0, 0);
		// The margin rect's x and width are the left and right margins; y and height are the
		// margins on the two vertical sides.
		if(useTrimOffset_ == true){
			offsetRect.x = cTrimOffsetRect.x;
			offsetRect.y = cTrimOffsetRect.y;
			offsetRect.width = cTrimOffsetRect.width;
			offsetRect.height = cTrimOffsetRect.height;
		}
		
		// A flip swaps the opposite margins, so the trimmed content mirrors its place in the full
		// frame.
		if(flippedX_){
			float aw = offsetRect.x;
			offsetRect.x = offsetRect.width;
			offsetRect.width = aw;
		}
		if(flippedY_){
			float ah = offsetRect.y;
			offsetRect.y = offsetRect.height;
			offsetRect.height = ah;
		}
		
		// size already includes scale_, so the margins are scaled to match.
		offsetRect.x *= scale_.x;
		offsetRect.y *= scale_.y;
		offsetRect.width *= scale_.x;
		offsetRect.height *= scale_.y;
		
		//Anchoring
		switch(anchor){
		case FigSpriteAnchor.TOPLEFT:
			left 	+= offsetRect.x;	right 	+= offsetRect.x;
			bottom 	-= (size.y + offsetRect.height);	top 	-= (size.y + offsetRect.height);
			break;
		case FigSpriteAnchor.TOPCENTER:
			left 	-= ((size.x - offsetRect.x + offsetRect.width)/2.0f);	right 	-= ((size.x - offsetRect.x + offsetRect.width)/2.0f);
			bottom 	-= (size.y + offsetRect.height);						top 	-= (size.y + offsetRect.height);
			break;
		case FigSpriteAnchor.TOPRIGHT:
			left 	-= (size.x + offsetRect.width);		right 	-= (size.x + offsetRect.width);
			bottom 	-= (size.y + offsetRect.height);	top 	-= (size.y + offsetRect.height);
			break;
		case FigSpriteAnchor.CENTERLEFT:
			left 	+= offsetRect.x;						right 	+= offsetRect.x;
			bottom 	-= ((size.y - offsetRect.y + offsetRect.height)/2.0f);	top 	-= ((size.y - offsetRect.y + offsetRect.height)/2.0f);
			break;
		// Example: size (64,32) with left margin 4 and right margin 2 shifts by (64-4+2)/2 = 31,
		// giving left -31 and right 33. The content sits where it did in the untrimmed 70-pixel
		// frame centered on zero.
		case FigSpriteAnchor.CENTERCENTER:
			left 	-= ((size.x - offsetRect.x + offsetRect.width)/2.0f);	right 	-= ((size.x - offsetRect.x + offsetRect.width)/2.0f);
			bottom 	-= ((size.y - offsetRect.y + offsetRect.height)/2.0f);	top 	-= ((size.y - offsetRect.y + offsetRect.height)/2.0f);
			break;
		case FigSpriteAnchor.CENTERRIGHT:
			left 	-= (size.x + offsetRect.width);			right 	-= (size.x + offsetRect.width);
			bottom 	-= ((size.y - offsetRect.y + offsetRect.height)/2.0f);	top 	-= ((size.y - offsetRect.y + offsetRect.height)/2.0f);
			break;
		case FigSpriteAnchor.BOTTOMLEFT:	
			left 	+= offsetRect.x;							right 	+= offsetRect.x;
			bottom 	+= offsetRect.y;							top 	+= offsetRect.y;
			break;
		case FigSpriteAnchor.BOTTOMCENTER:	
			left 	-= ((size.x - offsetRect.x + offsetRect.width)/2.0f);	right 	-= ((size.x - offsetRect.x + offsetRect.width)/2.0f);
			bottom 	+= offsetRect.y;						top 	+= offsetRect.y;
			break;
		case FigSpriteAnchor.BOTTOMRIGHT:	
			left 	-= (size.x + offsetRect.width);			right 	-= (size.x + offsetRect.width);
			bottom 	+= offsetRect.y;						top 	+= offsetRect.y;
			break;
		}
		
		//Scale9 Stretch
		if(isScale9 == true){
			// Applied after anchoring, so the stretch scales about the anchor point. The caps
			// added below keep their pixel size, so only the middle grows.
			left 	*= scale9Stretch.x;
			right 	*= scale9Stretch.x;
			bottom 	*= scale9Stretch.y;
			top 	*= scale9Stretch.y;
		}
		
		//Add the offset
		left 	+= offset.x + anchorOffset_.x;
		// anchorOffset_ is added after stretching, so it is never stretched.
		right 	+= offset.x + anchorOffset_.x;
		bottom 	+= offset.y + anchorOffset_.y;
		top 	+= offset.y + anchorOffset_.y;
		
		if(inResizeCollider || useDynamicCollider){
			if(collider != null){
				// The collider must be a BoxCollider, or this cast throws. Its size is the vertex
				// extent and its center is the rect midpoint, with z kept.
				BoxCollider box = (BoxCollider)collider;
				box.size = new Vector3(right - left, bottom - top, box.size.z);
				box.center = new Vector3(right - (box.size.x / 2.0f), bottom - (box.size.y / 2.0f), box.center.z);
			}
		}
		
		// The old length is compared below to detect a switch between the 4-vertex and 24-vertex
		// layouts.
		int lastVertLength = meshVertices.Length;
		if(isScale9 == false){
			meshVertices = new Vector3[4];
			meshVertices[0] = new Vector3(left, bottom, 0);
			meshVertices[1] = new Vector3(left, top, 0);
			meshVertices[2] = new Vector3(right, bottom, 0);
			meshVertices[3] = new Vector3(right, top, 0);
		}else{
			meshVertices = new Vector3[24];
			/* How to index the arrays, like a boss!
			 * 
			 * 	0 |----
			 * 
			 *  8 |----0
			 * 	  |----
			 * 
			 * 16 |----8
			 * 	0 |----
			 * 
			 * 1 &  9& 17 are on the same line.
			 * 
			 * 2|--4|--6
			 * 3|--5|--7
			 * 
			 * 10|--12|--14
			 * 11|--13|--15
			 * 
			 * 18|--20|--22
			 * 19|--21|--23
			 * 
			 */
			//Top Row
			meshVertices[0] = new Vector3(left, bottom, 0);									//TL
			// Caps are measured inward from the stretched edges by a fixed scaled amount. The
			// corners keep their size at any scale9Stretch.
			meshVertices[1] = new Vector3(left, bottom - scale9TopCapSize*scale.y, 0);		//TL Cap
			meshVertices[2] = new Vector3(left + scale9LeftCapSize*scale.x, bottom, 0);		//TML
			meshVertices[3] = new Vector3(left + scale9LeftCapSize*scale.x, bottom - scale9TopCapSize*scale.y, 0); //TML Cap
			meshVertices[4] = new Vector3(right - scale9LeftCapSize*scale.x, bottom);			//TMR
			meshVertices[5] = new Vector3(right - scale9LeftCapSize*scale.x, bottom - scale9TopCapSize*scale.y); //TMR Cap
			meshVertices[6] = new Vector3(right, bottom);										//TR
			meshVertices[7] = new Vector3(right, bottom - scale9TopCapSize*scale.y);			//TR Cap
			
			//Middle Row
			meshVertices[8] = new Vector3(left, bottom - scale9TopCapSize*scale.y, 0);		//ML
			meshVertices[9] = new Vector3(left, top + scale9TopCapSize*scale.y, 0);			//ML Cap
			meshVertices[10] = new Vector3(left + scale9LeftCapSize*scale.x, bottom - scale9TopCapSize*scale.y, 0); //MML
			meshVertices[11] = new Vector3(left + scale9LeftCapSize*scale.x, top + scale9TopCapSize*scale.y, 0); //MML Cap
			meshVertices[12] = new Vector3(right - scale9LeftCapSize*scale.x, bottom - scale9TopCapSize*scale.y); //MMR
			meshVertices[13] = new Vector3(right - scale9LeftCapSize*scale.x, top + scale9TopCapSize*scale.y); //MMR Cap
			meshVertices[14] = new Vector3(right, bottom - scale9TopCapSize*scale.y);			//MR
			meshVertices[15] = new Vector3(right, top + scale9TopCapSize*scale.y);			//MR Cap
			
			//Bottom Row
			meshVertices[16] = new Vector3(left, top + scale9TopCapSize*scale.y, 0);			//BL
			meshVertices[17] = new Vector3(left, top, 0);									//BL Cap
			meshVertices[18] = new Vector3(left + scale9LeftCapSize*scale.x, top + scale9TopCapSize*scale.y, 0); //BML
			meshVertices[19] = new Vector3(left + scale9LeftCapSize*scale.x, top, 0); //BML Cap
			meshVertices[20] = new Vector3(right - scale9LeftCapSize*scale.x, top + scale9TopCapSize*scale.y); //BMR
			meshVertices[21] = new Vector3(right - scale9LeftCapSize*scale.x, top); //BMR Cap
			meshVertices[22] = new Vector3(right, top + scale9TopCapSize*scale.y);			//BR
			meshVertices[23] = new Vector3(right, top);										//BR Cap
		}
		
		// Full rebuild when the layout changes. mesh.Clear drops triangles, UVs and colors, so all
		// of them are resent. For nine-slice, 54/6 is 9 and 24/4 is 6, so this test is true on
		// every call and nine-slice sprites always take this path.
		if(dirtyTriangles == true || meshVertices.Length != lastVertLength || (meshTriangleIndices.Length/6) != (meshVertices.Length/4)){
			mesh.Clear();
			mesh.vertices = meshVertices;
			
			UpdateTriangles();
			
			// The dirty flags are cleared before the rebuild calls that resend the UVs and colors.
			dirtyTriangles = false;
			dirtyUVs = false;
			dirtyColors = false;
			UpdateUVs();
			UpdateColors();
		}else{
			// Same layout as before: only positions are written, and the existing UVs, triangles
			// and colors are kept.
			if(useMotionBlur == true){
				mesh = meshFilter.sharedMesh;
			}
			mesh.vertices = meshVertices;
		}
		
		// Normals and bounds are recomputed after every vertex write, so culling sees the new
		// extent.
		mesh.RecalculateNormals();
		
		mesh.RecalculateBounds();
	}
	
	public override void UpdateTriangles(){
		// The plain quad uses triangles 0-2-3 and 0-3-1.
		if(isScale9 == false){
			meshTriangleIndices = new int[6];
			meshTriangleIndices[0] = 0;
			meshTriangleIndices[1] = 2;
			meshTriangleIndices[2] = 3;
			meshTriangleIndices[3] = 0;
			meshTriangleIndices[4] = 3;
			meshTriangleIndices[5] = 1;
		}else{
			// Each band of eight vertices starting at b (0, 8, 16) forms three quads at a = b, b+2
			// and b+4. Each quad is a, a+2, a+3 and a, a+3, a+1, the same winding as the plain
			// quad. Nine quads of six indices each make 54.
			meshTriangleIndices = new int[54];
			//Tri 1
			meshTriangleIndices[0] = 0;
			meshTriangleIndices[1] = 2;
			meshTriangleIndices[2] = 3;
			//Tri 2
			meshTriangleIndices[3] = 0;
			meshTriangleIndices[4] = 3;
			meshTriangleIndices[5] = 1;
			
			//Tri 1a
			meshTriangleIndices[6] = 2;
			meshTriangleIndices[7] = 4;
			meshTriangleIndices[8] = 5;
			//Tri 1b
			meshTriangleIndices[9] = 2;
			meshTriangleIndices[10] = 5;
			meshTriangleIndices[11] = 3;
			//Tri 2a
			meshTriangleIndices[12] = 4;
			meshTriangleIndices[13] = 6;
			meshTriangleIndices[14] = 7;
			//Tri 2b
			meshTriangleIndices[15] = 4;
			meshTriangleIndices[16] = 7;
			meshTriangleIndices[17] = 5;
			
			//Tri 1
			meshTriangleIndices[18] = 8;
			meshTriangleIndices[19] = 10;
			meshTriangleIndices[20] = 11;
			//Tri 2
			meshTriangleIndices[21] = 8;
			meshTriangleIndices[22] = 11;
			meshTriangleIndices[23] = 9;
			
			//Tri 1a
			meshTriangleIndices[24] = 10;
			meshTriangleIndices[25] = 12;
			meshTriangleIndices[26] = 13;
			//Tri 1b
			meshTriangleIndices[27] = 10;
			meshTriangleIndices[28] = 13;
			meshTriangleIndices[29] = 11;
			//Tri 2a
			meshTriangleIndices[30] = 12;
			meshTriangleIndices[31] = 14;
			meshTriangleIndices[32] = 15;
			//Tri 2b
			meshTriangleIndices[33] = 12;
			meshTriangleIndices[34] = 15;
			meshTriangleIndices[35] = 13;
			
			//Tri 1
			meshTriangleIndices[36] = 16;
			meshTriangleIndices[37] = 18;
			meshTriangleIndices[38] = 19;
			//Tri 2
			meshTriangleIndices[39] = 16;
			meshTriangleIndices[40] = 19;
			meshTriangleIndices[41] = 17;
			
			//Tri 1a
			meshTriangleIndices[42] = 18;
			meshTriangleIndices[43] = 20;
			meshTriangleIndices[44] = 21;
			//Tri 1b
			meshTriangleIndices[45] = 18;
			meshTriangleIndices[46] = 21;
			meshTriangleIndices[47] = 19;
			//Tri 2a
			meshTriangleIndices[48] = 20;
			meshTriangleIndices[49] = 22;
			meshTriangleIndices[50] = 23;
			//Tri 2b
			meshTriangleIndices[51] = 20;
			meshTriangleIndices[52] = 23;
			meshTriangleIndices[53] = 21;
		}
		
		if(useMotionBlur == true){
			mesh = meshFilter.sharedMesh;
		}
		mesh.triangles = meshTriangleIndices;
	}

	public override void UpdateColors(){
		// One color per vertex, sized from the mesh's current vertex count, so this must run after
		// the vertices are assigned, as the rebuild path does.
		meshColors = new Color[mesh.vertexCount];
		
		for (int i = 0; i < mesh.vertexCount; i++){
			meshColors[i] = color_;
		}

		if(useMotionBlur == true){
			mesh = meshFilter.sharedMesh;
		}
		
		mesh.colors = meshColors;
	}
	
	public void Build(){
		this.Refresh(true);
	}

	public void RemapColors(){
	}
}
