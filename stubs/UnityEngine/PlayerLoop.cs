// Host code of the UnityEngine stand-in (not Unity API): the frame loop that the Player stand-in and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(float time, Action act)> delayed = new List<(float, Action)>();
		static readonly List<Behaviour> pendingStart = new List<Behaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string pendingLevel;

		public static Action<string> SceneLoader;
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static void Frame()
		{
			Time.frameCount++;
			foreach (Behaviour b in pendingStart.ToArray())
				if (b.destroyed) pendingStart.Remove(b);
				else if (b.isActiveAndEnabled) { pendingStart.Remove(b); b.started = true; Invoke(b, "Start", null); }
			// No FixedUpdate pass runs here, unlike Unity, which calls FixedUpdate before Update
			// at a fixed time step; code a script keeps in FixedUpdate never runs.
			ForEachBehaviour("Update");
			NavMeshAgent.StepAll();
			foreach (var d in delayed.ToArray()) if (d.time <= Time.time) { delayed.Remove(d); d.act(); }
			foreach (Coroutine c in coroutines.ToArray())
				if (coroutines.Contains(c) && Ready(c)) Step(c);
			ForEachBehaviour("LateUpdate");
			FlushDestroyed();
			if (pendingLevel != null) SwitchLevel();
			// Unlike Unity, which measures each frame's real duration, every frame lasts a fixed
			// 1/30 s of game time scaled by timeScale; at timeScale 0.5 time grows by about 0.0167
			// a frame, so WaitForSeconds(1) resumes after about 60 frames.
			Time.deltaTime = 1f / 30f * Time.timeScale;
			Time.time += Time.deltaTime;
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static bool RunUntil(Func<bool> done, double timeoutSeconds = 10)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!done())
			{
				if (sw.Elapsed.TotalSeconds > timeoutSeconds) return false;
				Frame();
				Thread.Sleep(1);
			}
			return true;
		}

		// True while a coroutine waits on an unfinished WWW (the Player waits for answers before the next command).
		public static bool Waiting => coroutines.Any(c => c.waitFor is WWW w && !w.isDone);

		/// <summary>
		/// Each call runs OnGUI once on every started, enabled behaviour of an active object,
		/// whereas Unity calls OnGUI by itself every frame and at least twice per frame (a layout
		/// and a repaint pass, plus one per input event).
		/// </summary>
		public static void DrawGUI() { GUIRecorder.Begin(); ForEachBehaviour("OnGUI"); GUIRecorder.End(); }

		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); delayed.Clear(); pendingStart.Clear(); destroyQueue.Clear(); Exceptions.Clear();
			pendingLevel = null;
			Application.loadedLevelName = "";
			Time.time = 0f; Time.frameCount = 0; Time.timeScale = 1f;
		}

		static void ForEachBehaviour(string message)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour b && !b.destroyed && b.enabled && b.started && go.activeInHierarchy) Invoke(b, message, null);
		}

		internal static void SwitchLevel()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
			Application.loadedLevelName = level;
			SceneLoader?.Invoke(level);
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy) Invoke(c, "OnLevelWasLoaded", Application.loadedLevel);
		}

		// A type by its (full or short) name in the loaded assemblies, then in all they reference (loaded once, on the first
		// miss), as a Unity build holds all of a game's scripts and plug-ins at once.
		public static Type FindType(string name) => Lookup(name) ?? (LoadReferenced() ? Lookup(name) : null);

		static bool referencesLoaded;
		static bool LoadReferenced()
		{
			if (referencesLoaded) return false;
			referencesLoaded = true;
			var seen = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.FullName));
			var todo = new Stack<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			while (todo.Count > 0)
				foreach (AssemblyName r in todo.Pop().GetReferencedAssemblies())
					if (seen.Add(r.FullName))
						try { todo.Push(Assembly.Load(r)); } catch (Exception) { }
			return true;
		}

		static Type Lookup(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				Type t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null) return t;
			}
			return null;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		internal static bool Invoke(Component target, string name, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
			try
			{
				object r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException e) { Exceptions.Add(e.InnerException); Debug.LogException(e.InnerException); }
			return true;
		}

		static object Convert(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return Enum.ToObject(type, value);
			try { return System.Convert.ChangeType(value, type); } catch { return type.IsValueType ? Activator.CreateInstance(type) : null; }
		}

		internal static void Awaken(Component c)
		{
			if (!(c is Behaviour b) || b.awoken) return;
			if (!objects.Contains(c.gameObject.transform.root.gameObject)) return;	// an asset (a loaded prefab) runs no scripts
			b.awoken = true;
			if (!(c is MonoBehaviour)) { b.started = true; return; }
			Invoke(b, "Awake", null);
			if (b.enabled && !b.destroyed) Invoke(b, "OnEnable", null);
			pendingStart.Add(b);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Transform t in go.transform.SelfAndDescendants().ToArray())
			{
				if (t != go.transform && !t.gameObject.activeSelf) continue;
				foreach (Component c in t.gameObject.components.ToArray())
				{
					if (!(c is MonoBehaviour b) || b.destroyed) continue;
					if (nowActive) { if (!b.awoken) Awaken(b); else if (b.enabled) Invoke(b, "OnEnable", null); }
					else if (b.awoken)
					{
						coroutines.RemoveAll(x => x.owner == b);
						if (b.enabled) Invoke(b, "OnDisable", null);
					}
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			if (c.owner == null || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); return false; }
			switch (c.waitFor)
			{
				case WaitForSeconds: return Time.time >= c.resumeAt;
				case WWW w: return w.isDone;
				case Coroutine other: return other.done;
				default: return Time.frameCount > c.yieldFrame;
			}
		}

		static void Step(Coroutine c)
		{
			while (true)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Exceptions.Add(e); Debug.LogException(e); more = false; c.stack.Clear(); }
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.waitFor = y;
				c.yieldFrame = Time.frameCount;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		internal static void Destroy(Object obj) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }

		static void FlushDestroyed()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToArray())
				{
					foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				go.transform.children.Clear();
				go.transform.SetParent(null, false);
			}
			else if (obj is Component comp)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				DestroyComponent(comp);
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b && b.awoken)
			{
				if (b.enabled && b.gameObject.activeInHierarchy) Invoke(b, "OnDisable", null);
				Invoke(b, "OnDestroy", null);
			}
			c.destroyed = true;
			coroutines.RemoveAll(x => x.owner == c);
		}

		// Like Unity's Instantiate: a copy's references into the original's hierarchy point into the copy, and the
		// copy has arrays and collections of its own (nothing stays shared with the original).
		static void Remap(Dictionary<Object, Object> map)
		{
			object To(object x) => x is Object u && map.TryGetValue(u, out Object r) ? r : x;
			// Every instance field from the concrete type down to Component is carried over,
			// private and dictionary fields included, where Unity's Instantiate copies only
			// serialized fields and leaves the others at their initial values.
			foreach (Object o in map.Values)
				if (o is Component && !(o is Transform))
					for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							object v = f.GetValue(o);
							if (v is Object) f.SetValue(o, To(v));
							else if (v is Array a)
							{
								Array b = (Array)a.Clone();
								for (int i = 0; i < b.Length; i++) b.SetValue(To(b.GetValue(i)), i);
								f.SetValue(o, b);
							}
							else if ((v is IList || v is IDictionary) && v.GetType().IsGenericType && v.GetType().GetConstructor(Type.EmptyTypes) != null)
							{
								object n = Activator.CreateInstance(v.GetType());
								if (v is IList l) foreach (object x in l) ((IList)n).Add(To(x));
								else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)n).Add(e.Key, To(e.Value));
								f.SetValue(o, n);
							}
						}
		}

		internal static Object Clone(Object original, Transform parent, Dictionary<Object, Object> map = null)
		{
			if (original is Component comp)
			{
				GameObject g = (GameObject)Clone(comp.gameObject, parent);
				return g.components[comp.gameObject.components.IndexOf(comp)];
			}
			if (!(original is GameObject src)) return original.ShallowCopy();
			bool top = map == null;
			map = map ?? new Dictionary<Object, Object>();
			GameObject copy = new GameObject(src.name + (parent == null ? "(Clone)" : "")) { tag = src.tag, layer = src.layer };
			map[src] = copy; map[src.transform] = copy.transform;
			copy.SetActive(false);
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = src.transform.localPosition;
			copy.transform.localRotation = src.transform.localRotation;
			copy.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)c.ShallowCopy();
				n._gameObject = copy; n.destroyed = false;
				if (n is Behaviour nb) { nb.awoken = false; nb.started = false; }
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children.ToArray()) Clone(child.gameObject, copy.transform, map);
			if (top) Remap(map);
			if (src.activeSelf) copy.SetActive(true);
			return copy;
		}
	}
}
