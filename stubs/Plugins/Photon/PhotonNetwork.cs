// Stand-in for Photon PUN 1.x PhotonNetwork: offline, one local room; callbacks go out as PUN's messages on later frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
	static PhotonHandler handler;
	static readonly Queue<Action> pending = new Queue<Action>();
	static bool mConnected, inLobby;
	static string mPlayerName = "";

	public static PhotonPlayer player { get; } = new PhotonPlayer(-1, "", true);
	static Room mRoom;
	public static Room room { get { Check(); return mRoom; } }
	public static bool connected { get { Check(); return mConnected; } }
	public static bool inRoom => connected && room != null;
	public static bool insideLobby => connected && inLobby;
	public static bool isMasterClient => inRoom;
	public static string playerName { get => mPlayerName; set { mPlayerName = value; player.name = value; } }

	// The handler object went with a PlayerLoop reset, and the connection with it.
	static void Check()
	{
		if (ReferenceEquals(handler, null) || handler != null) return;
		handler = null; mConnected = inLobby = false; mRoom = null; pending.Clear(); player.ID = -1;
	}

	static void Post(Action a)
	{
		if (handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		pending.Enqueue(a);
	}
	static void Post(string message, bool always = false) => Post(() => { if (always || mConnected) SendMonoMessage(message); });
	internal static void Dispatch() { for (int n = pending.Count; n > 0 && pending.Count > 0; n--) pending.Dequeue()(); }

	static void SendMonoMessage(string message)
	{
		var objects = new HashSet<GameObject>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour))) objects.Add(((Component)o).gameObject);
		foreach (GameObject go in objects) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		Check();
		if (mConnected) { Debug.LogWarning("ConnectUsingSettings() failed: already connected."); return false; }
		mConnected = inLobby = true;
		Post("OnConnectedToPhoton");
		Post("OnJoinedLobby");
		Post("OnReceivedRoomListUpdate");
		return true;
	}

	public static void Disconnect()
	{
		if (!connected) return;
		if (room != null) LeftRoom();
		mConnected = inLobby = false;
		Post("OnDisconnectedFromPhoton", true);
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		if (!connected || room != null) { Debug.LogError("CreateRoom failed: not connected, or already in a room."); return false; }
		mRoom = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, isVisible, isOpen, maxPlayers);
		inLobby = false;
		player.ID = 1;
		Post("OnCreatedRoom");
		Post("OnJoinedRoom");
		return true;
	}

	// The one local room exists only while this client is in it, so there is never a room to join.
	public static bool JoinRandomRoom()
	{
		if (!connected || room != null) { Debug.LogError("JoinRandomRoom failed: not connected, or already in a room."); return false; }
		Post("OnPhotonRandomJoinFailed");
		return true;
	}

	public static bool LeaveRoom()
	{
		if (!connected || room == null) { Debug.LogWarning("LeaveRoom: not in a room."); return false; }
		LeftRoom();
		Post(() => { if (mConnected && mRoom == null && !inLobby) { inLobby = true; SendMonoMessage("OnJoinedLobby"); } });
		return true;
	}

	static void LeftRoom()
	{
		mRoom = null;
		player.ID = -1;
		Post("OnLeftRoom", true);
	}
}

public class PhotonHandler : MonoBehaviour
{
	void Update() => PhotonNetwork.Dispatch();
}
