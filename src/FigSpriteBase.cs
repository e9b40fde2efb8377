using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof (MeshFilter))]
[RequireComponent(typeof (MeshRenderer))]
public class FigSpriteBase : FigPumpObject 
{

	// Flags
	public bool dirtyBuild;
	public bool dirtyParamaters;
	public bool dirtySize;
	public bool dirtyFullMesh;
	public bool dirtyVertices;
	public bool dirtyTriangles;
	public bool dirtyUVs;
	public bool dirtyColors;

	// Mesh components
	protected MeshFilter meshFilter;
	protected MeshRenderer meshRenderer;
	
	// Build
	public bool useDynamicCollider;
	protected bool firstBuild;
	protected Mesh mesh;

	public Vector3[] meshVertices;
	public Color[] meshColors;
	public int[] meshTriangleIndices;
	public Vector2[] meshUVs;

	// Snapping
	public Vector2 snapOffset = Vector2.zero;
	public int snapSize = 4;

	// Properties
	[SerializeField]
	protected FigSpriteAnchor anchor_ = FigSpriteAnchor.CENTERCENTER;

	[SerializeField]
	protected Vector3 anchorOffset_ = Vector3.zero;

	[SerializeField]
	protected Vector2 scale_ = Vector2.one;

	[SerializeField]
	protected Color color_ = Color.white;

	// Gizmos
	protected bool builtFromGizmo;

	// Example: instance.Refresh();
	public void Refresh(bool inForceAll = false) 
	{

		// Components can be missing when Refresh runs before Awake, for example from a property
		// setter in the editor, so they are fetched first.
		if (meshRenderer == null || mesh == null || meshFilter == null) {

			Awake();

		}

		if (inForceAll) {

			dirtyParamaters = true;

		}

		// A full rebuild marks every mesh part dirty so the steps below all run.
		if (dirtyFullMesh || inForceAll) {

			dirtyFullMesh = false;

			dirtySize = true;
			dirtyVertices = true;
			dirtyTriangles = true;
			dirtyUVs = true;
			dirtyColors = true;

		}

		if (dirtyParamaters) {

			UpdateParamaters();
			dirtyParamaters = false;

		}

		if (dirtySize) {

			UpdateSize();

			dirtySize = false;

		}

		if (dirtyVertices) {

			UpdateVertices();

			dirtyVertices = false;

		}

		// After the vertices, so the indices never point past them.
		if (dirtyTriangles) {

			UpdateTriangles();

			dirtyTriangles = false;

		}

		if (dirtyUVs) {

			UpdateUVs();

			dirtyUVs = false;

		}

		if (dirtyColors) {

			UpdateColors();

			dirtyColors = false;

		}

	}

	/// <summary>
	/// Builds the mesh once, the first time gizmos are drawn, so the sprite shows in the editor
	/// scene view.
	/// </summary>
	public void OnDrawGizmos() 
	{
		
		if (!builtFromGizmo) {

			builtFromGizmo = true;

			Refresh();

		}

	}
	
	/// <summary>
	/// Changing the anchor moves the vertices, so only they are rebuilt, and only when the value
	/// actually differs.
	/// </summary>
	public FigSpriteAnchor anchor {

		get { 

			return anchor_; 

		}

		set {

			if (anchor_ != value) {
				
				// Assign
				anchor_ = value;
				
				dirtyVertices = true;

				Refresh();
				
			}
			
		}
		
	}

	public Vector3 anchorOffset {

		get { 

			return anchorOffset_; 

		}

		set {
			
			if (anchorOffset_ != value) {
				
				// Assign
				anchorOffset_ = value;
				
				dirtyVertices = true;

				Refresh();
			}
			
		}
		
	}
	
	public Vector2 scale {

		get { 

			return scale_; 

		}

		set {

			if (scale_ != value) {
				
				// Assign
				scale_ = value;
				
				dirtyVertices = true;
				
				Refresh();
			}
			
		}
		
	}
	
	public Color color {

		get { 

			return color_; 

		}

		set {

			if (color_ != value) {
				
				// Assign
				color_ = value;
				
				dirtyColors = true;
				
				Refresh();
			}
			
		}
		
	}
	
	/// <summary>
	/// Each instance gets its own new Mesh on sharedMesh, so sprites never share or overwrite each
	/// other's geometry. Awake then forces a full rebuild.
	/// </summary>
	public void Awake() 
	{
		
		// Find our mesh components, ready for rendering
		meshFilter = GetComponent<MeshFilter>();

		meshFilter.sharedMesh = new Mesh();

		mesh = meshFilter.sharedMesh;
		
		meshRenderer = GetComponent<MeshRenderer>();
		
		// Clean the render mesh
		mesh.Clear();

		// Force all
		Refresh(true);
		
	}

	/// <summary>
	/// Called when the sprites potential material, coordinates, dimensions and colors have changed
	/// </summary>
	public virtual void UpdateParamaters() 
	{

		

	}
	
	/// <summary>
	/// Called when the sprites dimensions have changed
	/// </summary>
	public virtual void UpdateSize() 
	{
		
		

	}
	
	/// <summary>
	/// Called when the sprite vertices have changed
	/// </summary>
	public virtual void UpdateVertices(bool inResizeCollider = false) 
	{
		


	}
	
	/// <summary>
	/// Called when the sprites triangle indexes have changed
	/// </summary>
	public virtual void UpdateTriangles() 
	{
		

	}
	
	/// <summary>
	/// Called when the sprites uv coordinates have changed
	/// </summary>
	public virtual void UpdateUVs()
	{
		
		

	}
	
	/// <summary>
	/// Called when the sprites vertex colors have changed
	/// </summary>
	public virtual void UpdateColors()
	{
		

	}
		
}
