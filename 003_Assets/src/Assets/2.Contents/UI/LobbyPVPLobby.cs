/*
 * Handles the PVP lobby buttons over Photon. Making a room creates one named after the current
 * local time when connected; otherwise it sets the player name and connects. Joining asks Photon
 * for a random room. The back button, rewired on enable, returns to squad mode, leaves any room
 * and disconnects. A Photon disconnect shows a notice whose button calls OnConnectServer to
 * reconnect.
 */
using UnityEngine;

public class LobbyPVPLobby : MonoBehaviour
{
  public GameObject _backBtn;
  
  private void OnClickMakeRoom()
  {
    if(PhotonNetwork.connected)
    {
      string strDate = System.DateTime.Now.ToString();
      
      PhotonNetwork.CreateRoom(strDate, true, true, 4);
    }
    else
    {
      // When not connected, this click only connects, so a room is created only by a later click
      // once connected. The player name is the logged-in nickname, or else the device name.
      if(MonoSingleton<NordeRenProtocol>.instance.IsLogin)
      {
        PhotonNetwork.playerName = MonoSingleton<UserDataMgr>.instance.userInfo.userNickname;
      }
      else
      {
        PhotonNetwork.playerName = SystemInfo.deviceName;
      }
      
      //버전 적는 란
      PhotonNetwork.ConnectUsingSettings("1.0");
    }
  }
  
  private void OnClickJoinRoom()
  {
    PhotonNetwork.JoinRandomRoom();
  }
  
  private void OnClickSQUAD()
  {
    // The mode changes first. Then any joined room is left before disconnecting; when not
    // connected, nothing happens on the Photon side.
    MonoSingleton<LobbyScene>.instance.OnModeChange(LobbyScene.E_LOBBY_MODE.E_LOBBY_SQUAD);
    
    if(PhotonNetwork.connected)
    {
      if(PhotonNetwork.room != null)
      {
        PhotonNetwork.LeaveRoom();
      }
      
      PhotonNetwork.Disconnect();
    }
  }
  
  private void OnEnable()
  {
    _backBtn.SetActive(true);
    _backBtn.GetComponent<UIButtonMessage>().functionName = "OnClickSQUAD";
    _backBtn.GetComponent<UIButtonMessage>().target = gameObject;
  }
  
  private void OnConnectServer()
  {
    // Connects only when not already connected, so repeated notice clicks do not start a second
    // connection.
    if(!PhotonNetwork.connected)
    {
      if(MonoSingleton<NordeRenProtocol>.instance.IsLogin)
      {
        PhotonNetwork.playerName = MonoSingleton<UserDataMgr>.instance.userInfo.userNickname;
      }
      else
      {
        PhotonNetwork.playerName = SystemInfo.deviceName;
      }
      
      //버전 적는 란
      PhotonNetwork.ConnectUsingSettings("1.0");
    }
  }
  
  private void OnDisconnectedFromPhoton()
  {
    // The notice text is GameTextTable entry 70002, and its button sends OnConnectServer back to
    // this object.
    NoticeUI.instance.msgSelectBtn = CSVLoader<GameTextTable>.instance.GetData()[70002].desc;
    NoticeUI.instance._target = this.gameObject;
    NoticeUI.instance._functionName = "OnConnectServer";
  }
}
