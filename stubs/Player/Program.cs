// Stand-in for the Unity player: opens a scene, runs frames at 30 per second, prints what OnGUI draws and reads typed commands.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		const string Help = "commands: click <text|n> | type <n> <text> | toggle <n> | send <path> <method> [arg] | wait [seconds] | show | quit";

		public static int Main(string[] args)
		{
			if (args.Length == 0) { Console.WriteLine("usage: Player <scene>   (scenes: " + string.Join(", ", Scene.Names()) + ")"); return 1; }
			Console.WriteLine(Help);
			Scene.Open(args[0]);
			BlockingCollection<string> input = new BlockingCollection<string>();
			new Thread(() => { string l; while ((l = Console.ReadLine()) != null) input.Add(l); input.CompleteAdding(); }) { IsBackground = true }.Start();

			Stopwatch clock = Stopwatch.StartNew(), still = Stopwatch.StartNew();
			string shown = null;
			double busyUntil = 0;
			for (long frame = 0; !Application.Quitting; frame++)
			{
				PlayerLoop.Frame();
				PlayerLoop.DrawGUI();
				string picture = GUIRecorder.Render();
				if (picture != shown)
				{
					Console.WriteLine("---- " + Application.loadedLevelName + "  t=" + Time.time.ToString("0.0") + "s");
					Console.Write(picture);
					shown = picture;
					still.Restart();
				}
				// A command is taken once the picture has stood still for a moment (answers to the last one are in).
				bool settled = clock.Elapsed.TotalSeconds >= busyUntil && still.ElapsedMilliseconds >= 300 && !PlayerLoop.Waiting;
				if (settled && input.TryTake(out string command))
				{
					double wait = Run(command.Trim(), ref shown);
					if (wait < 0) break;
					busyUntil = clock.Elapsed.TotalSeconds + wait;
					still.Restart();
				}
				else if (settled && input.IsCompleted) break;
				int sleep = (int)((frame + 1) * 1000 / 30 - clock.ElapsedMilliseconds);
				if (sleep > 0) Thread.Sleep(sleep);
			}
			return 0;
		}

		// Runs one command; returns the seconds to wait before the next one (-1: quit).
		static double Run(string command, ref string shown)
		{
			Console.WriteLine("> " + command);
			string[] w = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string verb = w.Length > 0 ? w[0].ToLowerInvariant() : "", rest = w.Length > 1 ? w[1] : "";
			string[] a = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			int n = a.Length > 0 && int.TryParse(a[0], out int k) ? k : 0;
			switch (verb)
			{
				case "": return 0;
				case "quit": case "exit": return -1;
				case "show": shown = null; Console.Write(Scene.Show()); return 0;
				case "wait": return double.TryParse(rest, out double s) ? s : 1;
				case "click": if (!GUIRecorder.Click(rest)) Console.WriteLine("no button " + rest); return 0;
				case "type": if (!GUIRecorder.Type(n, a.Length > 1 ? a[1] : "")) Console.WriteLine("no text field " + a[0]); return 0;
				case "toggle": if (!GUIRecorder.Toggle(n)) Console.WriteLine("no toggle " + rest); return 0;
				case "send":
					string[] parts = rest.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
					GameObject go = parts.Length > 1 ? Scene.Find(parts[0]) : null;
					if (go == null) Console.WriteLine("no object " + rest);
					else go.SendMessage(parts[1], parts.Length > 2 ? parts[2] : null, SendMessageOptions.RequireReceiver);
					return 0;
				default: Console.WriteLine(Help); return 0;
			}
		}
	}
}
