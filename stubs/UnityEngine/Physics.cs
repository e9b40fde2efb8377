// Stand-in for the Unity engine (UnityEngine): box colliders, triggers, rigidbodies and ray casts,
// as far as the scripts use them. Not the engine; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		/// <summary>The rigidbody on this object or the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>();
				return null;
			}
		}
		/// <summary>The collider's box in world space.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public BoxCollider() { size = Vector3.one; }
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				Vector3 r = transform.rotation * s;
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(r.x), Mathf.Abs(r.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float d = 2 * radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
				return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d));
			}
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;
		/// <summary>
		/// Changes velocity at once and scales Force and Acceleration by Time.deltaTime, unlike
		/// Unity, which applies the force at the next physics step using the fixed time step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			bool perMass = mode == ForceMode.Force || mode == ForceMode.Impulse;
			bool perFrame = mode == ForceMode.Force || mode == ForceMode.Acceleration;
			velocity += force * ((perMass ? 1 / mass : 1) * (perFrame ? Time.deltaTime : 1));
		}
	}

	public class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<long> touching = new HashSet<long>();
		internal static void Reset() { touching.Clear(); }

		static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				// A box shrunk to nothing touches nothing.
				if (c.enabled && (c.bounds.size.x > 0 || c.bounds.size.y > 0)) list.Add(c);
			}
			return list;
		}

		static long Key(Collider a, Collider b)
		{
			long x = a.GetHashCode(), y = b.GetHashCode();
			return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
		}

		/// <summary>
		/// Moves rigidbodies, then sends OnTriggerEnter to both sides of each new overlap of a trigger,
		/// where one side has a rigidbody (as Unity asks).
		/// </summary>
		internal static void Simulate(float dt)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody rb = (Rigidbody)o;
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
			}
			List<Collider> all = Live();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < all.Count; ++i)
				for (int j = i + 1; j < all.Count; ++j)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.bounds.Intersects(b.bounds)) continue;
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					long k = Key(a, b);
					now.Add(k);
					if (touching.Contains(k)) continue;
					Tell(a, b);
					Tell(b, a);
				}
			touching = now;
		}

		static void Tell(Collider self, Collider other)
		{
			if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy) return;
			// Only enabled, awoken scripts hear OnTriggerEnter here, while Unity also sends
			// trigger messages to disabled MonoBehaviours; no OnTriggerStay or OnTriggerExit is
			// ever sent.
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour && ((Behaviour)c).enabled && c.awoken) Engine.Send(c, "OnTriggerEnter", other);
		}

		static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			Ray ray = new Ray(origin, direction);
			foreach (Collider c in Live())
			{
				if (!InMask(c, layerMask)) continue;
				// Tests the collider's axis-aligned world box rather than its shape, unlike Unity.
				float t = c.bounds.IntersectRay(ray);
				if (t < 0 || t > distance || t >= best) continue;
				best = t;
				hitInfo = new RaycastHit { point = origin + ray.direction * t, distance = t, collider = c };
			}
			return best != float.MaxValue;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Live())
			{
				float t = c.bounds.IntersectRay(ray);
				if (t >= 0 && t <= distance) hits.Add(new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c });
			}
			return hits.ToArray();
		}
	}
}
