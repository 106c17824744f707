// Stand-in for UnityEngine.Object: the base of every engine object (find, destroy, instantiate).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; } = "";
		public HideFlags hideFlags { get; set; }
		internal bool destroyed;

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = PlayerLoop.objects.Where(g => !g.destroyed && g.activeInHierarchy)
				.SelectMany(g => type.IsAssignableFrom(typeof(GameObject)) ? new Object[] { g } : g.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray())
				.ToArray();
			Object[] typed = (Object[])Array.CreateInstance(type, found.Length); // like Unity: the array's own type is type[]
			found.CopyTo(typed, 0);
			return typed;
		}
		/// <summary>
		/// Gives only active scene objects, the same as FindObjectsOfType, whereas Unity also
		/// returns loaded assets.
		/// </summary>
		public static Object[] FindObjectsOfTypeIncludingAssets(Type type) => FindObjectsOfType(type);
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (t > 0f) { PlayerLoop.delayed.Add((Time.time + t, () => Destroy(obj))); return; }
			PlayerLoop.Destroy(obj);
		}
		public static void DestroyImmediate(Object obj) { if (obj != null) PlayerLoop.DestroyNow(obj); }
		public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);

		public static Object Instantiate(Object original) => PlayerLoop.Clone(original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = PlayerLoop.Clone(original, null);
			Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object u ? this == u : base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();
		internal Object ShallowCopy() => (Object)MemberwiseClone();
		public override string ToString() => name + " (" + GetType().FullName + ")";
	}
}
