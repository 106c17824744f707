/*
 * Drives the sample client for tests: the constructor starts a server on a free port, captures its
 * log and the console, opens login_sample and types the port into field 1 and the host into field
 * 2. Each helper acts through GUIRecorder and redraws, and every wait runs PlayerLoop frames with
 * a DrawGUI in each, failing with the rendered screen and the served log. Dispose restores the
 * console and log hook, resets the loop and stops the server.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Packet;
using UnityEngine;
using Xunit;

namespace Tests.Sample
{
	/// <summary>Drives the sample client (scene login_sample) like a person at the Player: clicks, typing, the screen, the console.</summary>
	public sealed class SampleClient : IDisposable
	{
		public readonly GameServer.Server Server = GameServer.Server.Start(0);
		readonly ConcurrentQueue<string> served = new ConcurrentQueue<string>();
		readonly StringWriter console = new StringWriter();
		readonly TextWriter stdout = System.Console.Out;

		public SampleClient()
		{
			PlayerLoop.Reset();
			// The log hook is static, so it is pointed at this instance's queue here and cleared
			// again in Dispose.
			GameServer.Server.Log = served.Enqueue;
			// Console output goes to a synchronized writer; the original writer is kept in stdout
			// to put back later.
			System.Console.SetOut(TextWriter.Synchronized(console));
			JalvalioConfig.setServerHost("127.0.0.1");
			JalvalioConfig.setServerPort(Server.Port);
			Player.Scene.Open("login_sample");
			PlayerLoop.DrawGUI();
			Type(1, Server.Port.ToString());
			Type(2, "127.0.0.1");
		}

		public string Screen => GUIRecorder.Render();
		public string Console => console.ToString();
		// Server log lines, e.g. "Event/bannerresult user=100001 error=0 rows=0".
		public string Served => string.Join("\n", served);

		public void Type(int field, string text) { Assert.True(GUIRecorder.Type(field, text), "no field " + field + " on\n" + Screen); PlayerLoop.DrawGUI(); }
		public void Toggle(int n) { Assert.True(GUIRecorder.Toggle(n), "no toggle " + n + " on\n" + Screen); PlayerLoop.DrawGUI(); }
		public void Click(string button) => Assert.True(GUIRecorder.Click(button), "no button " + button + " on\n" + Screen);
		public void Click(string button, string until) { Click(button); Until(until); }
		public void Until(string text) => Until(() => Screen.Contains(text), "'" + text + "' on the screen");
		public void UntilServed(string text) => Until(() => Served.Contains(text), "'" + text + "' served");
		public void Until(Func<bool> done, string what) =>
			Assert.True(PlayerLoop.RunUntil(() => { PlayerLoop.DrawGUI(); return done(); }), "waited for " + what + " on\n" + Screen + "\nserved:\n" + Served);
		// Clicks the first button called button drawn after the label containing row.
		public void ClickAfter(string row, string button)
		{
			var cs = GUIRecorder.Controls;
			int at = cs.FindIndex(x => x.kind == GUIRecorder.Kind.Label && x.text.Contains(row));
			// With no matching label at is -1, and the at >= 0 check leaves b null so the
			// assertion fails instead of searching from the first control.
			var b = cs.Skip(at + 1).FirstOrDefault(x => at >= 0 && x.kind == GUIRecorder.Kind.Button && x.text == button);
			Assert.True(b != null, "no " + button + " after " + row + " on\n" + Screen);
			Click(b.number.ToString());
		}

		public void Login(string loginid, string sample = "Jalvalio Sample")
		{
			Type(4, loginid);
			Click(sample, sample == "Jalvalio Sample" ? "새로운 메세지 갯수" : "고유ID");
		}

		public void Dispose()
		{
			System.Console.SetOut(stdout);
			GameServer.Server.Log = null;
			PlayerLoop.Reset();
			Server.Stop();
		}
	}
}
