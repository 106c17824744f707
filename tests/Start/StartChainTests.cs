using System;
using System.Collections.Generic;
using Jalvalio;
using Jalvalio.Packet;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
	/// <summary>The program's start through the real classes: title scene (Kakao stand-in) → login → PatchScene → (admin) → _lobby,
	/// against the server stand-in in-process; the game's settings are pointed at the test server's port.</summary>
	public class StartChainTests : IDisposable
	{
		readonly GameServer.Server server = GameServer.Server.Start(0);
		readonly List<string> levels = new List<string>();
		readonly string kakaoUser = KakaoNativeExtension.Instance.userId;

		public StartChainTests() => PlayerLoop.Reset();

		public void Dispose()
		{
			PlayerLoop.Reset();
			server.Stop();
			KakaoNativeExtension.Instance.userId = kakaoUser;
		}

		static UserGameInfo User => UserDataMgr.instance.userGameInfo;
		static AdminInfo Admin => UserDataMgr.instance.userInfo;

		void OpenTitle(string kakaoId)
		{
			levels.Clear();
			Session.Title(server, kakaoId, name => { levels.Add(name); Player.Scene.Load(name); });
		}

		// In the lobby, with the answers up to the mission time (asked for after the characters, items, slots and heart time).
		static bool Loaded() => Application.loadedLevelName == "_lobby" && User.missionTimeUID != 0;

		[Fact]
		public void NewUserNamesHimselfExistingUserGoesStraightToTheLobbyAndAnExpiredSessionLogsInAgain()
		{
			string id = "start-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			OpenTitle(id);
			Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "admin"));
			GameObject.Find("Input").SendMessage("OnInput", "Alice");
			GameObject.Find("NickNameNext").SendMessage("OnClick");
			Assert.True(PlayerLoop.RunUntil(Loaded));
			Assert.Equal(new[] { "title", "PatchScene", "admin", "_lobby" }, levels);
			Assert.Equal("Alice", Admin.userNickname);
			Assert.Equal(4, User.GetPlayerCount());				// the new account's squad, in its four slots
			Assert.Equal(101, User.GetPlayer(User.GetSlotIndex(0))._charID);
			Assert.Equal(4, User.itemInfo.Count);				// their weapons
			Assert.Equal(100, User.bucks);						// the first login's starter pack
			Assert.Equal(5, User.cannedFood);
			Assert.NotEqual(0, User.HeratTimeUID);
			Assert.Equal(new[] { 60, 25, 10, 5 }, Zombie.instance.arrRankProbability);	// the game text's box chances (text 1001)

			OpenTitle(id);
			Assert.True(PlayerLoop.RunUntil(Loaded));
			Assert.Equal(new[] { "title", "PatchScene", "_lobby" }, levels);
			Assert.Equal("Alice", Admin.userNickname);
			Assert.Equal(4, User.GetPlayerCount());

			// the server ends the session: the next packet is answered 10003, the game logs in again (JSON 10020) and goes on
			string old = Admin.userAuthID;
			EndSession();
			NordeRenProtocol.instance.SendUserDataInfo();
			Assert.True(PlayerLoop.RunUntil(() => Admin.userAuthID != old));
			User.bucks = 0;
			NordeRenProtocol.instance.SendUserDataInfo();
			Assert.True(PlayerLoop.RunUntil(() => User.bucks == 100));
		}

		static void EndSession() => Session.Send(new LogoutPacket(), Admin.userAuthID);

		[Fact]
		public void JsonCommandRefusedForAnEndedSessionIsSentAgainAfterTheNewLoginAndLandsInTheAccount()
		{
			OpenTitle("json-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "admin"));
			NordeRenProtocol.instance.SendUserCharInfo();
			Assert.True(PlayerLoop.RunUntil(() => User.GetPlayerCount() == 4));
			sPlayerInfo swat = User.GetPlayer(User.GetPlayerIndex(101));
			string old = Admin.userAuthID;
			EndSession();

			NordeRenProtocol.instance.AddReqMSG(string.Format("{{\"Command\":10008, \"UserID\":\"{0}\", \"UID\":{1}, \"STATPOINT\":0, \"SKILLLEVEL\":1, "
				+ "\"HEALTH\":3, \"ATTACK\":0, \"DEFENCE\":0, \"CRITICAL\":0, \"SPEED\":0, \"ABOX\":0}}", Admin.userID, swat._uid));
			Assert.True(PlayerLoop.RunUntil(() => swat._hpPoint == 3));		// answered 10003, logged in again (10020), sent again
			Assert.NotEqual(old, Admin.userAuthID);

			swat._hpPoint = 0;													// the Jalvalio side of the same account has it
			NordeRenProtocol.instance.SendUserCharInfo();
			Assert.True(PlayerLoop.RunUntil(() => swat._hpPoint == 3));
		}

		[Fact]
		public void VProtocolTakesAReplyByItsCodeAndRefusesErrorsAndUnknownCodes()
		{
			NordeRenProtocol net = NordeRenProtocol.instance;
			Assert.False(net.protocol("{\"ERROR_CODE\":0}"));
			Assert.False(net.protocol("{\"REQCODE\":10020, \"ERROR_CODE\":10003}"));
			Assert.False(net.IsLogin);
			Assert.True(net.protocol("{\"REQCODE\":10020, \"ERROR_CODE\":0, \"ID\":\"u1\", \"AUTH\":\"a1\"}"));
			Assert.True(net.IsLogin);
			Assert.Equal("a1", Admin.userAuthID);
			Assert.True(net.protocol("{\"REQCODE\":10030, \"ERROR_CODE\":0, \"ENERGY\":7}"));
			Assert.Equal(7, User.energy);
			Assert.True(net.protocol("{\"REQCODE\":10002, \"ERROR_CODE\":0, \"NICKNAME\":\"Bob\"}"));
			Assert.Equal("Bob", Admin.userNickname);
			Assert.False(net.protocol("{\"REQCODE\":10099, \"ERROR_CODE\":0}"));
		}

		[Fact]
		public void DateTimeManagerMeasuresALagEitherWayAndReadsTheServerClock()
		{
			DateTimeManager dt = DateTimeManager.instance;
			var a = new DateTime(2026, 12, 10, 18, 0, 0);
			DateTime b = a.AddDays(1).AddHours(2).AddMinutes(3).AddSeconds(4).AddMilliseconds(500);
			DateTimeManager.ZDiffTime lag = dt.GetTimeLag(b, a);
			Assert.Equal((1, 2, 3, 4, 500), (lag.Day, lag.Hour, lag.Minute, lag.Second, lag.Millisecond));
			Assert.Equal(93784.5f, dt.GetZDiffTimeToFloat(dt.GetTimeLag(a, b)));
			Assert.Equal(a.Ticks, dt.NordeRenTimeToTick(GameServer.Backend.T(a)));
			Assert.Equal((2, 5), (dt.GetHeratTimerToMinute(125f), dt.GetHeratTimerToSecond(125f)));
		}
	}
}
