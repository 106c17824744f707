// Stand-in for UnityEngine.Input, Touch, TouchPhase, KeyCode: there is no keyboard, mouse or touch screen, so no input.
namespace UnityEngine
{
	/// <summary>
	/// Unity also has Moved and Stationary between Began and Ended, so Ended and Canceled carry
	/// other numbers here than in Unity.
	/// </summary>
	public enum TouchPhase { Began, Ended, Canceled }
	public enum KeyCode
	{
		Escape = 27, Alpha1 = 49, Alpha2, Alpha3, Alpha4, H = 104, I, O = 111, P, U = 117, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End, PageUp, PageDown, Numlock = 300
	}

	public struct Touch
	{
		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		static readonly Touch[] touches = new Touch[0];

		public static bool GetKey(KeyCode key) => false;
		public static bool GetKeyDown(KeyCode key) => false;
		public static bool GetKeyUp(KeyCode key) => false;
		public static bool GetMouseButtonDown(int button) => false;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static Vector3 mousePosition => Vector3.zero;
		public static Vector3 acceleration => Vector3.zero;
	}
}
