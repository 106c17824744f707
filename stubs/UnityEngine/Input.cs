// Stand-in for UnityEngine.Input, Touch, TouchPhase, KeyCode: no input unless the host (Player, tests) feeds it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode
	{
		Escape = 27, Alpha1 = 49, Alpha2, Alpha3, Alpha4, H = 104, I, O = 111, P, U = 117, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End, PageUp, PageDown, Numlock = 300
	}

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly Dictionary<object, (int frame, bool down)> events = new Dictionary<object, (int, bool)>();
		static Touch[] touches = new Touch[0];

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Happened(key, true);
		public static bool GetKeyUp(KeyCode key) => Happened(key, false);
		public static bool GetMouseButtonDown(int button) => Happened(button, true);
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		static bool Happened(object what, bool down) => events.TryGetValue(what, out var e) && e.down == down && e.frame == Time.frameCount;

		// Host API (not Unity): what is fed here is seen by the scripts during the next PlayerLoop.Frame().
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) held.Add(key); else held.Remove(key);
			events[key] = (Time.frameCount + 1, down);
		}
		public static void SetMouseButton(int button, bool down, Vector3 position) { mousePosition = position; events[button] = (Time.frameCount + 1, down); }
		public static void SetTouches(params Touch[] current) => touches = current ?? new Touch[0];
	}
}
