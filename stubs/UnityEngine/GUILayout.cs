// Stand-in for UnityEngine.GUILayout: records each control for the Player and returns its queued click or text.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static void Label(string text) => GUIRecorder.Record(GUIRecorder.Kind.Label, text, false, out _);
		public static void Label(string text, GUIStyle style) => Label(text);

		public static bool Button(string text) => GUIRecorder.Record(GUIRecorder.Kind.Button, text, false, out _);
		public static bool Button(GUIContent content) => Button(content.text);

		public static string TextField(string text) => GUIRecorder.Record(GUIRecorder.Kind.TextField, text, false, out string typed) ? typed : text;

		public static bool Toggle(bool value, string text) => GUIRecorder.Record(GUIRecorder.Kind.Toggle, text, value, out _) ? !value : value;

		public static void BeginHorizontal(GUIStyle style) => GUIRecorder.Horizontal(true);
		public static void EndHorizontal() => GUIRecorder.Horizontal(false);
		public static void BeginVertical(GUIStyle style) { }
		public static void EndVertical() { }
		/// <summary>
		/// Returns the position unchanged; Unity's scroll view returns the new position after the
		/// user scrolls.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;
		public static void EndScrollView() { }
	}
}
