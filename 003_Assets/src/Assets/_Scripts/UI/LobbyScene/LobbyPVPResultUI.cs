/*
 * Fills a four-slot PVP result screen from the local user's squad slots, then decides whether the
 * per-user panel appears. Each enable refreshes portraits, levels and localized names from
 * UserDataMgr and the CSV tables, and the Zombie singleton's _updatePVPResult flag chooses between
 * OnRecvPVPGameResult and hiding _userInfo. On a Photon disconnect, NoticeUI is pointed at
 * OnConnectServer for reconnecting.
 */
using UnityEngine;



public class LobbyPVPResultUI : MonoBehaviour
{
	public GameObject _userInfo;
	public UILabel[] _playerName = new UILabel[4];
	public UILabel[] _playerLevel = new UILabel[4];
	public UISprite[] _playerPic = new UISprite[4];
	public UILabel[] _userName = new UILabel[4];
	public UITexture[] _userPic = new UITexture[4];

	private void OnClickOK()
	{
		MonoSingleton<LobbyScene>.instance.OnModeChange(LobbyScene.E_LOBBY_MODE.E_LOBBY_PVP);
	}

	/// <summary>
	/// Indexes 0 to 3 are used directly, so every array needs four assigned elements. For example,
	/// a slot 0 with _charID 5 and _level 12 gives sprite "char_5" and label "Lv.12".
	/// </summary>
	void OnEnable()
	{
        _playerPic[0].spriteName = "char_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._charID.ToString();
        _playerPic[1].spriteName = "char_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._charID.ToString();
        _playerPic[2].spriteName = "char_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._charID.ToString();
        _playerPic[3].spriteName = "char_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._charID.ToString();

        _playerLevel[0].text = "Lv." + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._level;
        _playerLevel[1].text = "Lv." + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._level;
        _playerLevel[2].text = "Lv." + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._level;
        _playerLevel[3].text = "Lv." + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._level;

        // A name takes two lookups: the character's CharTable row gives name_Id, which keys the
        // GameTextTable row whose desc is shown.
        int TextId = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._charID].name_Id;
        _playerName[0].text = CSVLoader<GameTextTable>.instance.GetData()[TextId].desc;

        TextId = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._charID].name_Id;
        _playerName[1].text = CSVLoader<GameTextTable>.instance.GetData()[TextId].desc;

        TextId = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._charID].name_Id;
        _playerName[2].text = CSVLoader<GameTextTable>.instance.GetData()[TextId].desc;

        TextId = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._charID].name_Id;
        _playerName[3].text = CSVLoader<GameTextTable>.instance.GetData()[TextId].desc;

        if (MonoSingleton<Zombie>.instance._updatePVPResult)
        {
            OnRecvPVPGameResult();
        }
        else
        {
            _userInfo.SetActive(false);
        }		
	}


	/// <summary>
	/// The panel itself is shown, but every name label and picture inside it stays hidden.
	/// </summary>
	void OnRecvPVPGameResult()
	{
		_userInfo.SetActive(true);
		for (int i = 0; i < 4; ++i)
		{
			_userName[i].gameObject.SetActive(false);
			_userPic[i].gameObject.SetActive(false);
		}			
	}


	/// <summary>
	/// Does nothing while connected. The Photon player name is the account nickname when logged in,
	/// else the device name.
	/// </summary>
	void OnConnectServer()
	{
		if (!PhotonNetwork.connected)
		{
			if(MonoSingleton<NordeRenProtocol>.instance.IsLogin)
			{
				PhotonNetwork.playerName = MonoSingleton<UserDataMgr>.instance.userInfo.userNickname;
			}
			else
			{
				PhotonNetwork.playerName = SystemInfo.deviceName;
			}
			
			PhotonNetwork.ConnectUsingSettings("1.0");
		}
	}

	/// <summary>
	/// NoticeUI gets text entry 70002 for its button plus this object and a method name, so
	/// OnConnectServer must keep that exact name.
	/// </summary>
	void OnDisconnectedFromPhoton()
	{
		NoticeUI.instance.msgSelectBtn = CSVLoader<GameTextTable>.instance.GetData()[70002].desc;
		NoticeUI.instance._target	 = gameObject;
		NoticeUI.instance._functionName = "OnConnectServer";
	}
}
