using UnityEngine;
using Xunit;

namespace Tests.InGame
{
	public class MultiplayTests : BattleTest
	{
		[Fact]
		public void ARoomFormsOverPhotonTheHostStartsTheGameAndItsFallenUserIsOut()
		{
			Battle.Record(E_PLAY_MODE.E_PLAY_RANDOMMISSION, (103, 212), (101, 209), (102, 205), (104, 204));
			UserDataMgr.instance.userInfo.userNickname = "host";
			PhotonProtocol protocol = PhotonProtocol.instance;

			// The lobby's multiplayer button (UILobbySelectMode): connect, then make the room.
			PhotonNetwork.playerName = UserDataMgr.instance.userInfo.userNickname;
			PhotonNetwork.ConnectUsingSettings("1.0");
			Assert.True(Battle.Until(() => PhotonNetwork.insideLobby));
			PhotonNetwork.CreateRoom("room", true, true, 4);
			Assert.True(Battle.Until(() => protocol.roomUserInfo.Count == 1));

			SurvivalPlayerInfo me = protocol.roomUserInfo[PhotonNetwork.player.ID];
			Assert.Equal("host", me._player.name);
			Assert.Equal(103, me._charInfo[0]);
			Assert.False(me._ready);
			protocol.SendGameReady(true);
			Assert.True(me._ready);
			Assert.Equal(1, protocol.AliveCount);

			// The room screen (UI_Multi_Room_Dev.cs:398-401) starts only with a second player in the room, which the offline
			// Photon stand-in cannot have: the host's start is sent here as its button would.
			protocol.SendGameStart();
			Assert.False(PhotonNetwork.room.open);
			Assert.True(protocol.multiRoomUserInfo.ContainsKey(PhotonNetwork.player.ID));
			Assert.Equal(E_PLAY_MODE.E_PLAY_MULTIPLAY, Zombie.instance.GetPlayMode());
			Assert.True(Battle.Until(() => Application.loadedLevelName == "game_Test" && Battle.Leader != null));
			Assert.Equal(103, Battle.Leader.UID);

			protocol.SendPlayerDead();						// the squad falls: the user is out
			Assert.True(protocol.IsDead);
			Assert.Equal(0, protocol.AliveCount);
			Assert.Empty(PlayerLoop.Exceptions);				// an RPC's exception would be here
		}
	}
}
