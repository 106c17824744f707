/*
 * Fills the lobby squad slots from the user's player list on start and on every enable. Each
 * player's slot gets its index and character ID and is reset. Every slot whose ID is still -1 then
 * shows a locked placeholder character. The class also stores a chosen squad number.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_LOBBY_SquadList : MonoBehaviour {

	public GameObject[] _SquadList = new GameObject[12];
	/// <summary>
	/// Stays -1 until SetSelectSquad stores a number.
	/// </summary>
	public int _SelectSquadNum = -1;

	private bool _IsReset;

	void Start () {
        OnRecvCharacterALL();
	}

	void Update () {
	}

	void OnEnable ()
	{
		OnRecvCharacterALL ();
	}

	void OnDisable()
	{
		_IsReset = true;
	}

	public void OnRecvCharacterALL() {

		List<int> SelectCharNum = new List<int> ();
		
		// Slot i is bound to player i, so the slot order follows the user's player order.
		for (int i=0; i<MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerCount(); i++) {
			int temp_charID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._charID;
			SelectCharNum.Add(temp_charID);
			_SquadList[i].GetComponent<UI_LOBBY_SquadItem>().playerIndex = i;
			_SquadList[i].GetComponent<UI_LOBBY_SquadItem>().SquadItemNum = temp_charID;
			_SquadList[i].GetComponent<UI_LOBBY_SquadItem>().reset();
			GameObject _tempObject = _SquadList[i].GetComponent<UI_LOBBY_SquadItem>().gameObject;
			_tempObject = _tempObject.GetComponent<UI_LOBBY_SquadPressingInfo>()._DescObject;
			_tempObject.GetComponent<UI_SQUAD_COMPAREINFO>()._SelectCharNum = i;
		}
		for (int i=0; i<_SquadList.Length; i++) {
			if(_SquadList[i].GetComponent<UI_LOBBY_SquadItem>().SquadItemNum == -1) {
				bool isFind = true;
				// Placeholders take the lowest unused ID from 101 upward. Each pick is added to
				// SelectCharNum, so if players hold 101 and 103, the empty slots get 102, then
				// 104.
				int temp_squnUm = 101;
				while(isFind) {
					if(SelectCharNum.Contains(temp_squnUm)) {
						temp_squnUm++;
					} else {
						isFind = false;
						_SquadList[i].GetComponent<UI_LOBBY_SquadItem>().SetCharSprite(temp_squnUm, true);
						_SquadList[i].GetComponent<UI_LOBBY_SquadItem>().SetLockSlot();
						SelectCharNum.Add(temp_squnUm);
					}
				}
			}
		}
	}

	public void SetSelectSquad(int squadnumber) {
		_SelectSquadNum = squadnumber;
	}

	public void SetChangeSquad() {
	}
}
