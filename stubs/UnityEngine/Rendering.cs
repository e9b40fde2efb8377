// Stand-in for the Unity engine (UnityEngine): cameras, meshes, materials, textures and
// animations as data. Nothing is drawn; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera looking along +z; its projection maps the world to Screen pixels.</summary>
	public class Camera : Behaviour
	{
		/// <summary>
		/// Defaults to an orthographic camera of size 320, unlike Unity, whose new cameras are
		/// perspective with size 5.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 320;

		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).tag == "MainCamera" && ((Camera)o).enabled) return (Camera)o;
				return null;
			}
		}

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * halfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * halfWidth, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.rotation * Vector3.forward); }

		/// <summary>Hands each camera's frame to the image effects on it (OnRenderImage).</summary>
		internal static void RenderAll()
		{
			foreach (Object o in FindObjectsOfType(typeof(Camera)))
			{
				Camera cam = (Camera)o;
				if (!cam.enabled) continue;
				foreach (Component c in cam.gameObject.components.ToArray())
					if (c is MonoBehaviour && ((Behaviour)c).enabled && Engine.HasMethod(c, "OnRenderImage", 2))
						Engine.Send(c, "OnRenderImage", RenderTexture.GetTemporary(Screen.width, Screen.height), null);
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		public Material sharedMaterial { get { return shared; } set { shared = value; } }
		/// <summary>Like Unity, the first read gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get { if (shared != null && !shared.instanced) { shared = new Material(shared) { instanced = true }; } return shared; }
			set { shared = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Returns the shared mesh itself, unlike Unity, whose first read of mesh gives the filter
		/// its own copy of the shared mesh.
		/// </summary>
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public Color[] colors { get; set; }
		public int[] triangles { get; set; }
		public Bounds bounds { get; private set; }
		public int vertexCount { get { return vertices == null ? 0 : vertices.Length; } }
		public void Clear() { vertices = null; uv = null; colors = null; triangles = null; bounds = new Bounds(); }
		/// <summary>
		/// Does nothing: this stub keeps no normals.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds()
		{
			if (vertexCount == 0) { bounds = new Bounds(); return; }
			Vector3 lo = vertices[0], hi = vertices[0];
			foreach (Vector3 v in vertices)
			{
				lo = new Vector3(Mathf.Min(lo.x, v.x), Mathf.Min(lo.y, v.y), Mathf.Min(lo.z, v.z));
				hi = new Vector3(Mathf.Max(hi.x, v.x), Mathf.Max(hi.y, v.y), Mathf.Max(hi.z, v.z));
			}
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public class Shader : Object
	{
		public bool isSupported { get { return true; } }
		/// <summary>
		/// Always gives a new shader of that name, unlike Unity, which returns null when no such
		/// shader exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		internal bool instanced;
		Dictionary<string, Color> colorValues = new Dictionary<string, Color>();
		Dictionary<string, Vector4> vectorValues = new Dictionary<string, Vector4>();
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Material(Shader inShader) { shader = inShader; name = inShader == null ? "Material" : inShader.name; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; mainTexture = source.mainTexture;
			colorValues = new Dictionary<string, Color>(source.colorValues);
			vectorValues = new Dictionary<string, Vector4>(source.vectorValues);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color inColor) { colorValues[propertyName] = inColor; }
		public Color GetColor(string propertyName) { Color c; return colorValues.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetVector(string propertyName, Vector4 vector) { vectorValues[propertyName] = vector; }
		public Vector4 GetVector(string propertyName) { Vector4 v; vectorValues.TryGetValue(propertyName, out v); return v; }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
	}

	/// <summary>A blank placeholder image of a size: no art ships with the scripts.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int inWidth, int inHeight) { width = inWidth; height = inHeight; }
	}

	public class RenderTexture : Texture
	{
		public bool useMipMap { get; set; }
		/// <summary>
		/// Makes a new texture on every call, while Unity may hand back one from its pool of
		/// released textures.
		/// </summary>
		public static RenderTexture GetTemporary(int inWidth, int inHeight) { return new RenderTexture { width = inWidth, height = inHeight }; }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Graphics
	{
		/// <summary>Copies nothing, as there are no pixels; records that the pass ran.</summary>
		public static int blitCount;
		public static void Blit(Texture source, RenderTexture dest) { blitCount++; }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { blitCount++; }
	}

	public class TextAsset : Object
	{
		public string text { get; set; }
	}

	public class AudioSource : Behaviour { }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public object parameter;
	}

	/// <summary>A placeholder clip: a length, and events sent to the object at their times.</summary>
	public class AnimationClip : Object
	{
		public float length = 1;
		public List<AnimationEvent> events = new List<AnimationEvent>();
	}

	public class Animation : Behaviour
	{
		public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string playing;
		float playTime;

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
		public bool Play(string inName)
		{
			if (!clips.ContainsKey(inName)) return false;
			playing = inName;
			playTime = 0;
			return true;
		}
		/// <summary>
		/// Switches at once with no blend, unlike Unity, which fades over a default of 0.3 seconds.
		/// </summary>
		public void CrossFade(string inName) { Play(inName); }
		public bool IsPlaying(string inName) { return playing == inName; }

		internal void Tick(float dt)
		{
			if (playing == null) return;
			AnimationClip clip = clips[playing];
			float before = playTime;
			playTime += dt;
			foreach (AnimationEvent e in clip.events)
			{
				if (e.time < before || e.time >= playTime) continue;
				foreach (Component c in gameObject.components.ToArray())
					if (c is MonoBehaviour) { if (e.parameter == null) Engine.Send(c, e.functionName); else Engine.Send(c, e.functionName, e.parameter); }
			}
			if (playTime >= clip.length) playing = null;
		}
	}
}
