/*
 * Represents one character button in the lobby squad list, showing the character's sprite and
 * allowing or blocking selection from slot assignment and player state. reset rebuilds the item
 * from UserDataMgr. SetSelectSquad reports a toggled-on item to the UI_LOBBY singleton. The lock
 * and toggle helpers disable the collider and clear the check mark.
 */
using UnityEngine;

public class UI_LOBBY_SquadItem : MonoBehaviour {

	public GameObject _SelectTex;
	public UISprite _CharSprite;
	public UISprite _CheckSprite;
	public UIButton _CharButton;
	public GameObject _LockObject;

	/// <summary>
	/// Player index passed to UI_LOBBY.ShowTempView on selection; -1 when unset.
	/// </summary>
	public int _playerIndex = -1;
	public int playerIndex
    {
		get{return _playerIndex;}
		set{_playerIndex = value;}
	}
	private int _charID = -1;

	/// <summary>
	/// Character id this item stands for; reset does nothing while it is -1.
	/// </summary>
	private int _SquadItemNum = -1;
	public int SquadItemNum
    {
		get{return _SquadItemNum;}
		set{_SquadItemNum = value;}
	}

	void Start () {
	}

	void Update () {
	}

	public void reset()
	{
		if (_SquadItemNum != -1) {
			SetCharSprite(_SquadItemNum, false);
			_LockObject.SetActive(false);
			int tempCharNum = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetCharSlotNum(_SquadItemNum);
			// A character with no slot (-1) is selectable, while one already in a slot gets the
			// overlay and loses its collider.
			if(tempCharNum == -1)
				SetSelectedSquadItem();
			else
				SetNotSelectedSquadItem();
			// The matching player's state then overrides that choice: dispatched blocks the item
			// and standing allows it, while other states keep the slot-based result. The loop
			// stops at the first player whose character id matches.
			for (int i=0; i<MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerCount(); i++) {
				if(_SquadItemNum == MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._charID) {
					int tempState = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._state;
					switch((sPlayerInfo.E_STATE)tempState) {
					case sPlayerInfo.E_STATE.E_DISPATCH:
						SetNotSelectedSquadItem();
						break;
					case sPlayerInfo.E_STATE.E_STAND:
						SetSelectedSquadItem();
						break;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// All four button state sprites get the same name, so the image stays the same on hover, press
	/// and disable. IsVoid picks the _off variant.
	/// </summary>
	public void SetCharSprite(int num, bool IsVoid) {
		string tempSpriteName = string.Empty;
		if (!IsVoid) {
			tempSpriteName = GetCharSpriteName(num);
		} else {
			tempSpriteName = GetCharSpriteNameVoid(num);
		}
		_CharSprite.spriteName = tempSpriteName;
		_CharButton.GetComponent<UIButton>().normalSprite = tempSpriteName;
		_CharButton.GetComponent<UIButton>().hoverSprite = tempSpriteName;
		_CharButton.GetComponent<UIButton>().pressedSprite = tempSpriteName;
		_CharButton.GetComponent<UIButton>().disabledSprite = tempSpriteName;
	}

	/// <summary>
	/// Also clears the toggle and check mark, so a locked slot does not stay marked.
	/// </summary>
	public void SetLockSlot() {
		_LockObject.SetActive(true);
		gameObject.GetComponent<BoxCollider>().enabled = false;
		DeleteToggleMark();

	}

	public void DeleteToggleMark(){
		gameObject.GetComponent<UIToggle>().value = false;
		gameObject.GetComponent<UI_LOBBY_SquadItem>()._CheckSprite.alpha = 0f;
	}

	/// <summary>
	/// Maps ids 101 to 112 to their _on sprite name; any other id yields an empty name.
	/// </summary>
	private string GetCharSpriteName(int num) {
		string tempString=string.Empty;
		switch(num)
		{
		case 101:
			tempString= "101_char_on";
			break;
		case 102:
			tempString= "102_char_on";
			break;
		case 103:
			tempString= "103_char_on";
			break;
		case 104:
			tempString= "104_char_on";
			break;
		case 105:
			tempString= "105_char_on";
			break;
		case 106:
			tempString= "106_char_on";
			break;
		case 107:
			tempString= "107_char_on";
			break;
		case 108:
			tempString= "108_char_on";
			break;
		case 109:
			tempString= "109_char_on";
			break;
		case 110:
			tempString= "110_char_on";
			break;
		case 111:
			tempString= "111_char_on";
			break;
		case 112:
			tempString= "112_char_on";
			break;
		default:
			tempString= string.Empty;
			break;
		}
		return tempString;
	}

	/// <summary>
	/// Maps ids 101 to 112 to their _off sprite name; any other id yields an empty name.
	/// </summary>
	private string GetCharSpriteNameVoid(int num) {
		string tempString=string.Empty;
		switch(num)
		{
		case 101:
			tempString= "101_char_off";
			break;
		case 102:
			tempString= "102_char_off";
			break;
		case 103:
			tempString= "103_char_off";
			break;
		case 104:
			tempString= "104_char_off";
			break;
		case 105:
			tempString= "105_char_off";
			break;
		case 106:
			tempString= "106_char_off";
			break;
		case 107:
			tempString= "107_char_off";
			break;
		case 108:
			tempString= "108_char_off";
			break;
		case 109:
			tempString= "109_char_off";
			break;
		case 110:
			tempString= "110_char_off";
			break;
		case 111:
			tempString= "111_char_off";
			break;
		case 112:
			tempString= "112_char_off";
			break;
		default:
			tempString= string.Empty;
			break;
		}
		return tempString;
	}

	/// <summary>
	/// Does nothing unless this item's UIToggle is currently on.
	/// </summary>
	public void SetSelectSquad() {
		if (gameObject.GetComponent<UIToggle>().value) {
			MonoSingleton<UI_LOBBY>.instance.SelSquadNum = _SquadItemNum;
			MonoSingleton<UI_LOBBY>.instance.ShowTempView(_playerIndex);
		}
	}

	/// <summary>
	/// Shows the _SelectTex overlay and disables the collider, so the item can't be clicked.
	/// </summary>
	public void SetNotSelectedSquadItem() {
		_SelectTex.SetActive(true);
		gameObject.GetComponent<BoxCollider>().enabled = false;
	}

	public void SetSelectedSquadItem() {
		_SelectTex.SetActive(false);
		gameObject.GetComponent<BoxCollider>().enabled = true;
	}
}
