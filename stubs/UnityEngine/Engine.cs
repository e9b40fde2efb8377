// Stand-in for the Unity engine (UnityEngine): the player loop that sends Unity's messages by
// name, runs Invoke and coroutines, copies objects for Instantiate and loads scenes through the
// builders that the start registers. Not the engine; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What Unity's player does between the scripts: Step() runs one frame; Build() creates objects as a
	/// scene load does (Awake and OnEnable once all of them exist and their fields are set).
	/// </summary>
	public static class Engine
	{
		/// <summary>
		/// Game time moves by this fixed step on every Step, however much real time passes. In
		/// Unity, Time.deltaTime follows the real length of each frame.
		/// </summary>
		public const float frameTime = 1f / 30f;
		public static List<GameObject> objects = new List<GameObject>();
		internal class Invocation { public MonoBehaviour target; public string method; public float time; }
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static List<Component> pendingAwake;
		static Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static List<Action> later = new List<Action>();

		/// <summary>Builders for Application.LoadLevel, by scene name; the start registers them.</summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingLevel;
		/// <summary>True: an exception in a script goes to the caller (tests). False: logged, as Unity does.</summary>
		public static bool rethrow = true;
		public static int errorCount;

		/// <summary>Destroys every object and forgets every timer: a fresh player, for the next run or test.</summary>
		public static void Reset()
		{
			bool wasRethrow = rethrow;
			rethrow = false;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) DestroyImmediate(go);
			rethrow = wasRethrow;
			objects.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear(); later.Clear(); Physics.Reset();
			pendingAwake = null; pendingLevel = null; errorCount = 0;
			Time.Reset(); Input.Reset(); Application.Reset(); Debug.history.Clear(); Random.seed = 1;
		}

		// ---- messages ----
		static MethodInfo Find(Type t, string method, int args)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methodCache.TryGetValue(t, out byName)) methodCache[t] = byName = new Dictionary<string, MethodInfo>();
			string key = method + "/" + args;
			MethodInfo m;
			if (byName.TryGetValue(key, out m)) return m;
			for (Type s = t; s != null && m == null; s = s.BaseType)
				foreach (MethodInfo c in s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (c.Name == method && c.GetParameters().Length == args) { m = c; break; }
			byName[key] = m;
			return m;
		}

		public static bool HasMethod(Component c, string method, int args) { return Find(c.GetType(), method, args) != null; }

		/// <summary>Calls the named method if the script has one; what it returns is handed back.</summary>
		public static object Send(Component c, string method, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), method, args.Length);
			if (m == null) return null;
			try
			{
				object r = m.Invoke(c, args);
				// Any message whose method returns an IEnumerator starts as a coroutine here,
				// Update and OnEnable included. Unity does this only for Start and certain event
				// messages such as collisions.
				if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
				return r;
			}
			catch (TargetInvocationException e) { Fail(e.InnerException); }
			return null;
		}

		static void Fail(Exception e)
		{
			errorCount++;
			if (rethrow) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
			Debug.LogError(e.ToString());
		}

		// ---- creation and activation ----
		/// <summary>
		/// Like Unity's serializer for objects of a scene: serialized strings, arrays, lists and
		/// serializable classes that are null become empty.
		/// </summary>
		internal static void InitSerialized(object o, int depth)
		{
			for (Type t = o.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f, false) || f.GetValue(o) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
					else if (depth < 7 && ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						object v = Activator.CreateInstance(ft);
						InitSerialized(v, depth + 1);
						f.SetValue(o, v);
					}
				}
		}

		internal static void Created(Component c)
		{
			if (pendingAwake != null) { pendingAwake.Add(c); return; }
			if (c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.destroyed || c.awoken) return;
			c.awoken = true;
			if (!(c is MonoBehaviour)) return;
			Send(c, "Awake");
			if (((Behaviour)c).enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
		}

		/// <summary>Runs inBuild as a scene load: every object it creates wakes once all exist.</summary>
		public static void Build(Action inBuild)
		{
			if (pendingAwake != null) { inBuild(); return; }
			List<Component> woken = pendingAwake = new List<Component>();
			try { inBuild(); }
			finally { pendingAwake = null; }
			foreach (Component c in woken)
				if (c.gameObject.activeInHierarchy) Wake(c);
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> all = new List<GameObject> { root };
			for (int i = 0; i < all.Count; ++i)
				foreach (Transform t in all[i].transform.children) all.Add(t.gameObject);
			return all;
		}

		/// <summary>Applies a change and sends OnEnable/OnDisable where activeInHierarchy changed.</summary>
		internal static void ChangeActive(GameObject root, Action change)
		{
			List<GameObject> tree = Subtree(root);
			bool[] before = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
			change();
			if (pendingAwake != null) return;
			for (int i = 0; i < tree.Count; ++i)
			{
				GameObject g = tree[i];
				bool now = g.activeInHierarchy;
				if (now == before[i] || g.destroyed) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (now && !c.awoken) Wake(c);
					else if (c is Behaviour && ((Behaviour)c).enabled && c.awoken) Send(c, now ? "OnEnable" : "OnDisable");
				}
				if (!now) coroutines.RemoveAll(co => co.owner.gameObject == g);
			}
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null) return;
			Component comp = obj as Component;
			// A Transform passed here is killed and removed like any other component. Unity
			// refuses to destroy a Transform and logs an error.
			if (comp != null)
			{
				Kill(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) { obj.destroyed = true; return; }
			List<GameObject> tree = Subtree(go);
			bool[] wasActive = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			for (int i = 0; i < tree.Count; ++i)
			{
				foreach (Component c in tree[i].components.ToArray()) Kill(c, wasActive[i]);
				tree[i].destroyed = true;
				objects.Remove(tree[i]);
			}
		}

		static void Kill(Component c, bool wasActive)
		{
			if (c.destroyed) return;
			if (c.awoken && c is MonoBehaviour)
			{
				if (wasActive && ((Behaviour)c).enabled) Send(c, "OnDisable");
				Send(c, "OnDestroy");
			}
			c.destroyed = true;
			invokes.RemoveAll(i => i.target == (object)c);
			coroutines.RemoveAll(co => co.owner == (object)c);
		}

		// ---- Invoke and coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { co.done = true; coroutines.Remove(co); Fail(e); return; }
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			object y = co.routine.Current;
			co.waitFor = null;
			co.waitUntil = 0;
			if (y is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) co.waitFor = (Coroutine)y;
			else if (y is IEnumerator) co.waitFor = StartCoroutine(co.owner, (IEnumerator)y);
		}

		// ---- the frame ----
		static IEnumerable<Behaviour> Live()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.enabled && b.awoken && !b.destroyed && go.activeInHierarchy) yield return b;
				}
			}
		}

		/// <summary>Runs inAction at the start of the next frame, as a native plugin's message arrives.</summary>
		public static void RunLater(Action inAction) { later.Add(inAction); }

		/// <summary>One frame at 30 per second of game time.</summary>
		public static void Step()
		{
			Action[] due = later.ToArray();
			later.Clear();
			foreach (Action a in due) a();
			Input.BeginFrame();
			Time.Advance(frameTime);
			RunStarts();
			// FixedUpdate runs exactly once per Step here, and physics advances by the frame's
			// delta. Unity runs FixedUpdate zero or more times a frame at its own fixed timestep.
			foreach (Behaviour b in Live()) if (b.started) Send(b, "FixedUpdate");
			Physics.Simulate(Time.deltaTime);
			RunStarts();
			foreach (Behaviour b in Live())
				if (b.started && b is MonoBehaviour) Send(b, "Update");
			foreach (Behaviour b in Live()) if (b is Animation) ((Animation)b).Tick(Time.deltaTime);
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.time > Time.time || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (!i.target.destroyed) Send(i.target, i.method);
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				// A yielded value that is not WaitForSeconds, a Coroutine or an IEnumerator leaves
				// waitUntil at 0, so the routine resumes on the next Step. In Unity,
				// WaitForEndOfFrame and WaitForFixedUpdate resume at other points of the frame.
				if (co.waitFor != null ? co.waitFor.done : Time.time >= co.waitUntil) Advance(co);
			}
			foreach (Behaviour b in Live()) if (b.started && b is MonoBehaviour) Send(b, "LateUpdate");
			Camera.RenderAll();
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
			{
				if (d.Value > Time.time) continue;
				destroyQueue.Remove(d);
				DestroyImmediate(d.Key);
			}
			if (pendingLevel != null) LoadNow();
		}

		/// <summary>Start for every live script that has not started, before any Update, including those a Start switches on.</summary>
		static void RunStarts()
		{
			for (bool again = true; again; )
			{
				again = false;
				foreach (Behaviour b in Live())
				{
					if (b.started) continue;
					b.started = again = true;
					if (b is MonoBehaviour) Send(b, "Start");
				}
			}
		}

		/// <summary>Sends an application message (OnApplicationPause, ...) to every live script.</summary>
		public static void Broadcast(string method, params object[] args)
		{
			foreach (Behaviour b in Live()) if (b is MonoBehaviour) Send(b, method, args);
		}

		static void LoadNow()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyImmediate(go);
			destroyQueue.RemoveAll(d => d.Key.destroyed);
			Application.loadedLevelName = level;
			Action build;
			// An unregistered scene name throws here, after the old objects have already been
			// destroyed. Unity instead logs an error and loads nothing.
			if (!scenes.TryGetValue(level, out build)) throw new InvalidOperationException("No scene named " + level);
			Build(build);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (original is ScriptableObject || !(original is GameObject || original is Component))
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>(), 0, true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject result = null;
			Build(delegate
			{
				result = CloneTree(source, null, map);
				result.name = source.name + "(Clone)";
				foreach (KeyValuePair<object, object> p in map)
					if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map, 0, false);
				if (position.HasValue) { result.transform.position = position.Value; result.transform.rotation = rotation; }
			});
			return original is GameObject ? result : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) { parent.children.Add(copy.transform); copy.transform.parentValue = parent; }
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = copy;
				copy.components.Add(n);
				map[c] = n;
				Created(n);
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static bool Serialized(FieldInfo f, bool all)
		{
			if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral || f.IsInitOnly) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return all || f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		// Unity copies what it serializes: public and [SerializeField] fields of scripts; the engine's own
		// components and assets whole.
		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth, bool all)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = all || t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f, engineType) && (engineType || Copyable(f.FieldType)))
						f.SetValue(to, Copy(f.GetValue(from), map, depth, engineType));
			}
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		static bool Copyable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Copy(object v, Dictionary<object, object> map, int depth, bool engineType)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			if (engineType && !(v is Array)) return v;
			if (depth > 7) return null;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; ++i) a.SetValue(Copy(a.GetValue(i), map, depth + 1, engineType), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Copy(e, map, depth + 1, engineType));
				return l;
			}
			object o = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
			CopyFields(v, o, map, depth + 1, false);
			return o;
		}
	}
}
