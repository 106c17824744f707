using System;
using System.Reflection;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Packet;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>How the tests log in and send to the server stand-in: the game's start (the title scene), or a request of
	/// their own through the game's JalvalioManager (setup, another player's moves).</summary>
	static class Session
	{
		/// <summary>Opens the title scene, the Kakao stand-in signing kakaoId in, with the game's settings pointed at the server.</summary>
		public static void Title(GameServer.Server server, string kakaoId, Action<string> loader)
		{
			PlayerLoop.Reset();
			PlayerLoop.SceneLoader = loader;
			KakaoNativeExtension.Instance.userId = kakaoId;
			Application.LoadLevel("title");
			PlayerLoop.Frame();		// the title's objects are awake; GameTitleScene starts on the next frame
			// The port is set after the title's objects are awake and before GameTitleScene starts
			// on the next frame, so the first login goes to this server. Only the port is changed;
			// the host must already be the loopback.
			var config = (VGConfig)typeof(NordeRenProtocol).GetField("_VGConfig", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(NordeRenProtocol.instance);
			Assert.Equal("127.0.0.1", config.ip);
			config.port = server.Port.ToString();
		}

		/// <summary>Sends a packet under a session (null: the one it holds) and waits for the answer.</summary>
		public static T Send<T>(T packet, string auth) where T : BasePacket
		{
			bool done = false;
			if (auth != null) packet.setAuthId(auth);
			// The callback is set before the request is queued so that the answer cannot arrive
			// unseen.
			packet.setmCallbackResult(p => done = true);
			JalvalioManager.Instance().addRequest(packet);
			Assert.True(PlayerLoop.RunUntil(() => done));
			// Any error code other than 0 fails the test.
			Assert.Equal(0, packet.getError());
			return packet;
		}

		/// <summary>Logs an account in (the server makes it on its first login); gives its session.</summary>
		public static string SignIn(string loginid)
		{
			var p = new LoginPacket();
			p.setAuthtype(LoginPacket.TYPE_RALREVIK);
			p.setLoginid(loginid);
			// The password is the login id, so a later SignIn with the same id reaches the same
			// account.
			p.setLoginps(loginid);
			return Send(p, null).getAuthID();
		}
	}
}
