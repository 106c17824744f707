/*
 * Fills the squad slots each time the list is enabled. All slots are reset first. Then players are
 * walked in order, and each dispatched or standby character takes the next slot. Dispatched
 * characters get an off icon and cannot be picked. Standby characters get an on icon and can be
 * picked.
 */
using UnityEngine;

public class Dispatch_SquadList : MonoBehaviour {

	public GameObject[] _LToggle_DCharInfo;
	public GameObject[] _Toggle_CheckMark;

	void OnEnable ()
	{
		Init ();
	}

	public void Init ()
	{		
		// Index of the next free slot. It grows only for the two handled states.
		int DispatchStateCnt = 0;

		for (int i = 0; i < _LToggle_DCharInfo.Length; i++)
		{
			//초기화가한번 필요
			_LToggle_DCharInfo[i].GetComponent<DCharInfo> ().ResetCharInfo ();
		}

		if (MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo.Length > 0)
		{
			for (int i = 0, Value = MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo.Length; i < Value; i++)
			{			
				// Stops once every slot is used. Example: with 3 slots and states STAND, other,
				// DISPATCH, STAND, STAND, players 0, 2 and 3 fill the slots and player 4 is
				// skipped.
				if (DispatchStateCnt == _LToggle_DCharInfo.Length)
				{
					break;
				}

				else
				{
					//상태에 따른 활성화 여부를 결정함. 총 3가지 나눠짐
					int StateInfo = MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo[i]._state;
					int CharID = MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo[i]._charID;
					int CharLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo[i]._level;

					// Any other state takes no slot.
					switch ((sPlayerInfo.E_STATE)StateInfo) 
					{
						//아이콘을 끔, 토글 비활성화는 유지
						case sPlayerInfo.E_STATE.E_DISPATCH:
							// Turning the collider off stops clicks on the slot.
							_LToggle_DCharInfo[DispatchStateCnt].GetComponent<BoxCollider> ().enabled = false;
							_LToggle_DCharInfo[DispatchStateCnt].GetComponent<DCharInfo> ().Init (CharID, CharLevel, CharID.ToString () + "_char_off", false);
							DispatchStateCnt++;
							break;
						//아이콘을 켬, 토글을 활성화
						case sPlayerInfo.E_STATE.E_STAND:
							_LToggle_DCharInfo[DispatchStateCnt].GetComponent<BoxCollider> ().enabled = true;
							_LToggle_DCharInfo[DispatchStateCnt].GetComponent<DCharInfo> ().Init (CharID, CharLevel, CharID.ToString () + "_char_on", true);
							DispatchStateCnt++;
							break;
					}
				}	
			}		
		}
	}

	//스쿼드 리스트를 비활성화
	public void Clear ()
	{
		if (this.gameObject.activeSelf)
			this.gameObject.SetActive (false);
	}
}
