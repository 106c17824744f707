/*
 * Keeps the multiplayer room roster in sync through Photon RPCs. Each client that joins broadcasts
 * its squad (four slot character IDs and the leader level), and existing members re-send theirs to
 * each newcomer, so every client fills roomUserInfo keyed by PhotonPlayer.ID. Each received RPC
 * updates the tables and is then relayed as an OnRecv* message through Zombie.SendProtocalMSG.
 * When the master client starts a game, every client copies the roster into multiRoomUserInfo,
 * clears dead flags and loads the game scene, and game over reopens the room.
 */
using UnityEngine;
using System.Collections.Generic;

// 멀티플레이 방 프로토콜 (Photon RPC). 방 유저 정보를 들고, 받은 RPC 는 OnRecv* 메시지로 모든 오브젝트에 알린다
public class PhotonProtocol : MonoSingleton<PhotonProtocol>
{
	public Dictionary<int, SurvivalPlayerInfo> roomUserInfo = new Dictionary<int, SurvivalPlayerInfo>();		// 방 유저 (키 = PhotonPlayer.ID)
	public Dictionary<int, MultiRoomUserInfo> multiRoomUserInfo = new Dictionary<int, MultiRoomUserInfo>();	// 게임을 시작한 유저

	PhotonView _view;

	public override void Init()
	{
		DontDestroyOnLoad(gameObject);
		_view = GetComponent<PhotonView>();
		// A PhotonView is added when missing, so _view is never null for later RPC calls.
		if (_view == null) _view = gameObject.AddComponent<PhotonView>();
	}

	// 내가 죽었나, 살아 있는 유저 수
	public bool IsDead
	{
		// Returns false while this client's own entry has not arrived yet.
		get { SurvivalPlayerInfo me; return roomUserInfo.TryGetValue(PhotonNetwork.player.ID, out me) && me._dead; }
	}

	public int AliveCount
	{
		get
		{
			int count = 0;
			foreach (SurvivalPlayerInfo user in roomUserInfo.Values)
				if (!user._dead) count++;
			return count;
		}
	}

	void RPC(string method, PhotonTargets target, params object[] parameters)
	{
		// Sends are dropped without notice when not connected or not in a room.
		if (PhotonNetwork.connected && PhotonNetwork.room != null)
			_view.RPC(method, target, parameters);
	}

	#region Photon callbacks
	void OnJoinedRoom()
	{
		// Both tables are emptied before announcing, so the roster is rebuilt only from
		// RecvUserInfo calls, including this client's own, because the target is All.
		roomUserInfo.Clear();
		multiRoomUserInfo.Clear();
		SendUserInfo(null);
	}

	void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		// The reply goes only to the newcomer, since the newcomer's own broadcast already reaches
		// everyone else.
		SendUserInfo(newPlayer);
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		RemoveUser(otherPlayer);
	}

	void OnLeftRoom()
	{
		roomUserInfo.Clear();
		multiRoomUserInfo.Clear();
	}
	#endregion

	// 내 정보 (분대 캐릭터, 레벨) 를 모두에게 (또는 새로 들어온 유저에게)
	void SendUserInfo(PhotonPlayer target)
	{
		UserGameInfo info = MonoSingleton<UserDataMgr>.instance.userGameInfo;
		object[] param = new object[5];
		// A slot whose index is negative sends 0: with slots 0 and 2 filled, the values are [c0,
		// 0, c2, 0, leaderLevel].
		for (int i = 0; i < 4; i++)
			param[i] = info.GetSlotIndex(i) < 0 ? 0 : info.GetSlot(i)._charID;
		param[4] = info.GetSlotIndex(0) < 0 ? 0 : info.GetSlot(0)._level;
		if (target == null)
			RPC("RecvUserInfo", PhotonTargets.All, param);
		else if (PhotonNetwork.room != null)
			_view.RPC("RecvUserInfo", target, param);
	}

	[RPC]
	void RecvUserInfo(int char0, int char1, int char2, int char3, int level, PhotonMessageInfo info)
	{
		// A fresh object replaces any earlier entry for the sender, so ready or dead flags set on
		// the old entry are not carried over.
		SurvivalPlayerInfo user = ScriptableObject.CreateInstance<SurvivalPlayerInfo>();
		user._player = info.sender;
		user._charID = char0;
		user._charInfo = new int[] { char0, char1, char2, char3 };
		user._level = level;
		roomUserInfo[info.sender.ID] = user;
		Zombie.SendProtocalMSG("OnRecvRoomInfo");
	}

	void RemoveUser(PhotonPlayer player)
	{
		// The player leaves the roster but stays in multiRoomUserInfo, flagged as not connected.
		roomUserInfo.Remove(player.ID);
		MultiRoomUserInfo multi;
		if (multiRoomUserInfo.TryGetValue(player.ID, out multi))
			multi._IsConnect = false;
		Zombie.SendProtocalMSG("OnRecvRoomInfo");
		Zombie.SendProtocalMSG("OnRecvMultiRoomInfo", player.name);
	}

	public void SendPhotonPlayerDisconnected()
	{
		RPC("RecvPlayerDisconnected", PhotonTargets.Others);
	}

	[RPC]
	void RecvPlayerDisconnected(PhotonMessageInfo info)
	{
		RemoveUser(info.sender);
	}

	public void SendGameReady(bool bReady)
	{
		RPC("RecvGameReady", PhotonTargets.All, bReady);
	}

	[RPC]
	void RecvGameReady(bool bReady, PhotonMessageInfo info)
	{
		// Ready changes from senders not yet in the roster are ignored, but the room message is
		// still sent.
		if (roomUserInfo.ContainsKey(info.sender.ID))
			roomUserInfo[info.sender.ID]._ready = bReady;
		Zombie.SendProtocalMSG("OnRecvRoomInfo");
	}

	public void SendChangeMission(int mission)
	{
		RPC("RecvChangeMission", PhotonTargets.Others, mission);
	}

	[RPC]
	void RecvChangeMission(int mission)
	{
		Zombie.SendProtocalMSG("OnRecvMissionInfo", mission);
	}

	public void SendBanPlayer(int uid)
	{
		RPC("RecvBanPlayer", PhotonTargets.All, uid);
	}

	[RPC]
	void RecvBanPlayer(int uid)
	{
		Zombie.SendProtocalMSG("OnRecvBanPlayer", uid);
	}

	// 방장이 시작: 모두 같은 미션으로 멀티 게임 씬에 들어간다
	public void SendGameStart()
	{
		// Only the master client sends this call, so on other clients the method does nothing.
		if (PhotonNetwork.isMasterClient)
			RPC("RecvGameStart", PhotonTargets.All, MonoSingleton<Zombie>.instance.GetMission());
	}

	public void SendMultiStart()
	{
		SendGameStart();
	}

	[RPC]
	void RecvGameStart(int mission)
	{
		// Only the master closes the room, which keeps new players out while a game runs.
		if (PhotonNetwork.isMasterClient) PhotonNetwork.room.open = false;
		multiRoomUserInfo.Clear();
		// Each roster entry is copied into a new MultiRoomUserInfo, and the dead flag is reset for
		// the new game.
		foreach (KeyValuePair<int, SurvivalPlayerInfo> user in roomUserInfo)
		{
			user.Value._dead = false;
			MultiRoomUserInfo multi = ScriptableObject.CreateInstance<MultiRoomUserInfo>();
			multi._player = user.Value._player;
			multi._charID = user.Value._charID;
			multi._level = user.Value._level;
			multiRoomUserInfo[user.Key] = multi;
		}
		MonoSingleton<Zombie>.instance.SetMission(mission);
		MonoSingleton<Zombie>.instance.SetPlayMode(E_PLAY_MODE.E_PLAY_MULTIPLAY);
		LoadingScene.instance.nextScene = "game_Test";
		LoadingScene.instance.run(false);
	}

	public void SendCharDead(int charID)
	{
		RPC("RecvCharDead", PhotonTargets.All, charID);
	}

	[RPC]
	void RecvCharDead(int charID, PhotonMessageInfo info)
	{
		Zombie.SendProtocalMSG("OnRecvCharDead", info.sender.ID, charID);
	}

	public void SendCharRevival(int charID)
	{
		RPC("RecvCharRevival", PhotonTargets.All, charID);
	}

	[RPC]
	void RecvCharRevival(int charID, PhotonMessageInfo info)
	{
		Zombie.SendProtocalMSG("OnRecvCharRevival", info.sender.ID, charID);
	}

	// 공격 아이템: 대상은 효과를 받고 (OnRecvUseItem), 모두가 대상의 쿨타임을 본다 (OnRecvItemAttack)
	public void SendUseItem(int itemType, int senderID, int targetID)
	{
		RPC("RecvUseItem", PhotonTargets.All, itemType, senderID, targetID);
	}

	[RPC]
	void RecvUseItem(int itemType, int senderID, int targetID)
	{
		// Only the targeted client applies the item effect, while every client gets the attack
		// notice.
		if (PhotonNetwork.player.ID == targetID)
			Zombie.SendProtocalMSG("OnRecvUseItem", itemType);
		Zombie.SendProtocalMSG("OnRecvItemAttack", itemType, senderID, targetID, 0, 0, 0);
	}

	// 내 분대 전멸
	public void SendPlayerDead()
	{
		RPC("RecvPlayerDead", PhotonTargets.All);
	}

	[RPC]
	void RecvPlayerDead(PhotonMessageInfo info)
	{
		if (roomUserInfo.ContainsKey(info.sender.ID)) roomUserInfo[info.sender.ID]._dead = true;
		if (multiRoomUserInfo.ContainsKey(info.sender.ID)) multiRoomUserInfo[info.sender.ID]._dead = true;
		Zombie.SendProtocalMSG("OnRecvDeadUser", info.sender.name);
	}

	// 게임이 끝나면 방을 다시 연다
	public void SendGameOver()
	{
		RPC("RecvGameOver", PhotonTargets.All);
	}

	[RPC]
	void RecvGameOver()
	{
		// Only the master reopens the room, so other clients ignore this call.
		if (PhotonNetwork.isMasterClient) PhotonNetwork.room.open = true;
	}
}
