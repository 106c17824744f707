// Stand-in for Unity's immediate-mode GUI (GUI, GUISkin, GUIStyle, GUIContent) and the recorder the Player reads it through.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text, tooltip;
		public GUIContent(string text) : this(text, "") { }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	public class GUIStyle
	{
		public string name = "";
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle { name = "box" }, label = new GUIStyle { name = "label" },
			textArea = new GUIStyle { name = "textarea" };
	}

	public static class GUI
	{
		/// <summary>
		/// Usable outside OnGUI in this stub; Unity throws an ArgumentException there.
		/// </summary>
		public static GUISkin skin { get; set; } = new GUISkin();
	}

	// Host API (not Unity's): what the last OnGUI pass drew, and the clicks/typing for the next one.
	public static class GUIRecorder
	{
		public enum Kind { Label, Button, TextField, Toggle }
		public sealed class Control { public Kind kind; public string text; public bool on; public int number, line; }

		// Controls drawn by the last completed DrawGUI; interactive ones carry number 1, 2, ... in draw order.
		public static List<Control> Controls { get; private set; } = new List<Control>();
		static List<Control> drawing;
		static readonly Dictionary<int, (Kind kind, string text)> input = new Dictionary<int, (Kind, string)>();
		static int line, horizontal;

		public static void Begin() { drawing = new List<Control>(); line = 0; horizontal = 0; }
		public static void End() { if (drawing != null) Controls = drawing; drawing = null; input.Clear(); }

		static Control Find(int n, Kind kind) => Controls.FirstOrDefault(c => c.number == n && c.kind == kind);
		// Queue a click on button n (or the first button whose text is text); false when there is none.
		public static bool Click(string text)
		{
			Control c = int.TryParse(text, out int n) ? Find(n, Kind.Button) : null;
			c ??= Controls.FirstOrDefault(b => b.kind == Kind.Button && b.text == text)
				?? Controls.FirstOrDefault(b => b.kind == Kind.Button && b.text.Trim().ToLowerInvariant() == text.Trim().ToLowerInvariant());
			if (c != null) input[c.number] = (Kind.Button, null);
			return c != null;
		}
		public static bool Type(int n, string text) { if (Find(n, Kind.TextField) == null) return false; input[n] = (Kind.TextField, text); return true; }
		public static bool Toggle(int n) { if (Find(n, Kind.Toggle) == null) return false; input[n] = (Kind.Toggle, null); return true; }

		internal static void Horizontal(bool begin) { if (begin && horizontal++ == 0) line++; if (!begin && horizontal > 0) horizontal--; }
		// Records a control; true when input was queued for it.
		internal static bool Record(Kind kind, string text, bool on, out string typed)
		{
			typed = null;
			if (drawing == null) return false;
			if (horizontal == 0) line++;
			Control c = new Control { kind = kind, text = text ?? "", on = on, line = line };
			drawing.Add(c);
			if (kind == Kind.Label) return false;
			c.number = drawing.Count(d => d.kind != Kind.Label);
			if (!input.TryGetValue(c.number, out var i) || i.kind != kind) return false;
			input.Remove(c.number);
			typed = i.text;
			return true;
		}

		// The last picture as text: one line per row, controls of a horizontal group side by side.
		public static string Render()
		{
			StringBuilder sb = new StringBuilder();
			foreach (var row in Controls.GroupBy(c => c.line))
				sb.AppendLine(string.Join("  ", row.Select(c => c.kind switch
				{
					Kind.Button => "[" + c.number + " " + c.text + "]",
					Kind.TextField => c.number + ":\"" + c.text + "\"",
					Kind.Toggle => c.number + ":(" + (c.on ? "x" : " ") + ") " + c.text,
					_ => c.text
				})));
			return sb.ToString();
		}
	}
}
