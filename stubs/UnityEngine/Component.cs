// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines, Invoke, messages).
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject?.transform;
		public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
		public Camera camera => GetComponent<Camera>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		public Component GetComponent(Type type) => _gameObject.GetComponent(type);
		public T GetComponent<T>() => _gameObject.GetComponent<T>();
		public Component GetComponent(string type) => _gameObject.GetComponent(type);
		public Component[] GetComponents(Type type) => _gameObject.GetComponents(type);
		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
		public Component GetComponentInChildren(Type type) => _gameObject.GetComponentInChildren(type);
		public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => _gameObject.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInParent(Type type) => _gameObject.GetComponentInParent(type);
		public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
		public bool CompareTag(string t) => _gameObject.CompareTag(t);
		public void SendMessage(string methodName) => _gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => _gameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => _gameObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => _gameObject.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName) => _gameObject.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object value) => _gameObject.BroadcastMessage(methodName, value);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => _gameObject.BroadcastMessage(methodName, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => _gameObject.BroadcastMessage(methodName, value, options);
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
		public void StopCoroutine(Coroutine routine) => PlayerLoop.coroutines.Remove(routine);
		public void StopAllCoroutines() => PlayerLoop.coroutines.RemoveAll(c => c.owner == this);

		public void Invoke(string methodName, float time) => PlayerLoop.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => PlayerLoop.invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}
}
