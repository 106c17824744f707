using UnityEngine;
using LitJson;

public class LobbyPVP : MonoBehaviour
{
  public enum E_LOBBY_MODE
  {
    E_LOBBY_LOBBY,
    E_LOBBY_ROOM
  };
  
  private E_LOBBY_MODE _emode;
  
  public E_LOBBY_MODE lobbyMode
  {
    get
    {
      return _emode;
    }
    set
    {
      _emode = value;
      
      ChangeMode(_emode);
    }
  }

  public GameObject[] _modeObject = new GameObject[2];
  
  private void Start()
  {
    if(PhotonNetwork.room == null)
    {
      lobbyMode = E_LOBBY_MODE.E_LOBBY_LOBBY;
    }
    else
    {
      lobbyMode = E_LOBBY_MODE.E_LOBBY_ROOM;
    }
  }
  
  private void ChangeMode(E_LOBBY_MODE eMode)
  {
    _modeObject[0].SetActive(false);
    _modeObject[1].SetActive(false);
    
    switch(eMode)
    {
      case E_LOBBY_MODE.E_LOBBY_LOBBY:
        _modeObject[0].SetActive(true);
        _modeObject[1].SetActive(false);
        break;
        
      case E_LOBBY_MODE.E_LOBBY_ROOM:
        _modeObject[0].SetActive(false);
        _modeObject[1].SetActive(true);
        break;
    }
  }

  // Called when a random room is failed to find
  void OnPhotonRandomJoinFailed()
  {
    string strDate = System.DateTime.Now.ToString();
    
    PhotonNetwork.CreateRoom(strDate, true, true, 4);
  }
  
  // Called when fail to create a room
  void OnPhotonCreateRoomFailed()
  {
    
  }
  
  // Called when player entered a room
  void OnJoinedRoom()
  {
    lobbyMode = E_LOBBY_MODE.E_LOBBY_ROOM;
  }
  
  // Called when player was left a room
  void OnLeftRoom()
  {
    lobbyMode = E_LOBBY_MODE.E_LOBBY_LOBBY;
  }
}
