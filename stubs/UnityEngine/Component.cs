// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines, messages).
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject?.transform;
		public Camera camera => GetComponent<Camera>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		public T GetComponent<T>() => _gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
		public bool CompareTag(string t) => _gameObject.CompareTag(t);
		public void SendMessage(string methodName) => _gameObject.SendMessage(methodName);
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (_gameObject != null && _gameObject.activeInHierarchy && awoken) PlayerLoop.Invoke(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
		public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{

		/// <summary>
		/// Unlike Unity, which refuses with an error when the game object is inactive, this starts
		/// the routine and runs it to its first yield on an inactive object too; the frame loop
		/// then drops it at its next readiness check.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = PlayerLoop.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started"); return null; }
			var r = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			Coroutine c = StartCoroutine(r);
			if (c != null) c.methodName = methodName;
			return c;
		}
		public void StopCoroutine(string methodName) => PlayerLoop.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName);
		public void StopCoroutine(IEnumerator routine) => PlayerLoop.coroutines.RemoveAll(c => c.owner == this && c.root == routine);
		public void StopAllCoroutines() => PlayerLoop.coroutines.RemoveAll(c => c.owner == this);

		public static void print(object message) => Debug.Log(message);
	}
}
