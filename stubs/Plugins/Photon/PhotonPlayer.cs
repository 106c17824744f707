// Stand-in for Photon PUN 1.x PhotonPlayer, RoomInfo and Room.
public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string name;
	public readonly bool isLocal;
	public bool isMasterClient => isLocal && PhotonNetwork.isMasterClient;

	public PhotonPlayer(int id, string name, bool isLocal) { ID = id; this.name = name; this.isLocal = isLocal; }
	public override string ToString() => "#" + ID + " '" + name + "'";
}

public class RoomInfo
{
	public string name { get; protected set; }
	public bool open, visible;
	public int maxPlayers;
}

public class Room : RoomInfo
{
	public Room(string name, bool visible, bool open, int maxPlayers) { this.name = name; this.visible = visible; this.open = open; this.maxPlayers = maxPlayers; }
}
