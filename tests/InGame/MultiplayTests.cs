using System;
using UnityEngine;
using Xunit;

namespace Tests.InGame
{
	public class MultiplayTests : BattleTest
	{
		readonly GameServer.Server server = GameServer.Server.Start(0);

		public override void Dispose()
		{
			base.Dispose();
			server.Stop();
		}

		const string Room = "UI_MULTIZONE";
		/// <summary>
		/// A missing path makes Find give null, so the SendMessage fails the test at that click.
		/// </summary>
		static void Click(string path) => Player.Scene.Find(path).SendMessage("OnClick");
		/// <summary>
		/// This gives null while the path is missing, so a wait can poll a page that is not built
		/// yet.
		/// </summary>
		static T At<T>(string path) where T : Component => Player.Scene.Find(path)?.GetComponent<T>();

		// The lobby's PVP button: Photon connects, UIPageMGR joins a random room (none offline) or makes one, and shows its page.
		static void JoinARoom()
		{
			Click("UI_LOBBY/Squad/Modes/OnClickPVP");
			// The player's own name is shown behind a colour tag, and the wait matches the whole
			// label text.
			Assert.True(Battle.Until(() => At<UILabel>(Room + "/Player0/Name")?.text == "[FCFF00]" + UserDataMgr.instance.userInfo.userNickname));
		}

		[Fact]
		public void ThePvpButtonJoinsARoomTheHostStartsTheGameAndItsFallenUserIsOut()
		{
			Battle.LogIn(server, "host-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			PhotonProtocol protocol = PhotonProtocol.instance;

			JoinARoom();
			Assert.Equal("Lv.1", At<UILabel>(Room + "/Player0/Level").text);
			Assert.Equal("user_host", At<UISprite>(Room + "/Player0/State").spriteName);	// the one who made the room
			Assert.Null(Player.Scene.Find(Room + "/Player1"));
			Click(Room + "/startBtn");						// the start waits for a second player, which the offline
			PlayerLoop.Frames(5);							// Photon stand-in cannot have: the room stays open
			Assert.True(PhotonNetwork.room.open);
			Click("UI_COMMON/Lobby");						// out of the room: the lobby, and no reconnect question
			PlayerLoop.Frames(5);
			Assert.False(PhotonNetwork.connected);
			Assert.NotNull(Player.Scene.Find("UI_LOBBY/Squad/Modes"));
			Assert.Null(Player.Scene.Find("NoticeUI(Clone)"));

			// Back in: the host's start as its button gives it once a second player is ready, on the random mission's map 1
			// (the room page chooses no mission, and the lobby has cleared the last one).
			JoinARoom();
			Zombie.instance.SetCurrentMissionInfo(Zombie.RANDOMMISSION_TYPE.ESCAPE, Zombie.MISSION_LEVEL.EASY_, 1, 1);
			UI_MULTIZONE.instance.OnClickGameStart();
			// Starting closes the room at once, so this is checked without waiting.
			Assert.False(PhotonNetwork.room.open);
			// The local player's entry must be in the room's user info before the game scene
			// loads.
			Assert.True(protocol.multiRoomUserInfo.ContainsKey(PhotonNetwork.player.ID));
			Assert.Equal(E_PLAY_MODE.E_PLAY_MULTIPLAY, Zombie.instance.GetPlayMode());
			Assert.True(Battle.Until(() => Application.loadedLevelName == "game_Test" && Battle.Leader != null));
			Assert.Equal(UserDataMgr.instance.userGameInfo.GetSlot(0)._charID, Battle.Leader.UID);

			protocol.SendPlayerDead();						// the squad falls: the user is out
			Assert.True(protocol.IsDead);
			Assert.Equal(0, protocol.AliveCount);
			Assert.Empty(PlayerLoop.Exceptions);				// an RPC's exception would be here
		}
	}
}
