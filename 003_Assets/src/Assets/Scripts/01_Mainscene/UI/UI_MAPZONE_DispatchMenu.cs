using UnityEngine;
using System.Collections.Generic;

public class UI_MAPZONE_DispatchMenu : MonoBehaviour {

	private bool 		_IsShowTab;

	public GameObject[] _DispatchInfoObj;

	void Start ()
	{
		SetSlideEffect ();
	}
	
	void OnEnable ()
	{
		ResetDispatchInfoObj ();
		SetSlotInfo ();
	}
	
	//처음, UI_COMMON에 전달받았을때 실행됨
	public void OnRecvDispatchInfo ()
	{
		//서버로부터 정보를 요청함.
		MonoSingleton<NordeRenProtocol>.instance.SendUserDispatchInfo ();

		Debug.Log ("OnRecvDispatchInfo for UI_MAPZONE_DispatchMenu");
	}
	
	//서버로부터 임무가 취소 되었다는 응답을 받았을때 실행됨.
	public void OnRecvDispatchInfoReset ()
	{
		ResetDispatchInfoObj ();
		
		SetSlotInfo ();
	}
	
	//디스패치 정보 오브젝트들을 초기화함.
	public void ResetDispatchInfoObj ()
	{
		for (int i = 0; i < _DispatchInfoObj.Length; i++)
		{
			_DispatchInfoObj[i].SetActive (false);
		}
	}


	//슬롯 정보들을 보여줌.
	public void SetSlotInfo ()
	{
		//슬롯 정보에 표시해줄 오브젝트의 인덱스
		int Index = 0;
		//가지고 있는 디스패치 정보가 있을 때.
		if (MonoSingleton<UserDataMgr>.instance.dispatchInfo.Count > 0)
		{
			foreach (KeyValuePair<int, DispatchInfo> Iterator in MonoSingleton<UserDataMgr>.instance.dispatchInfo)
			{			
				//회원 정보 중, 출발 시각과 보낸 캐릭터의 아이디가 필요함.
				
				//캐릭터 아이디.
				int ChracID = Iterator.Value._SquadID;
				
				//캐릭터 아이디를 통해 변환
				string ChracIDString = Iterator.Value._SquadID.ToString ();
				
				//출발시간.
				long Time = Iterator.Value._CTime;
				
				//출발 캐릭터의 레벨.
				int Level = -1;

				for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo.Length; i++)
				{
					if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer (i)._charID == ChracID)
					{
						//출발한 캐릭터 아이디와 일치할 경우의 정보를 가지고 온다.
						Level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer (i)._level;
						break;
					}
				}

				//QuestResultInfo 정보.
				int _UID = Iterator.Value._UID;
				long _CTime = Iterator.Value._CTime;
				int _DTime = Iterator.Value._DTime;
				
				int _SquadID = Iterator.Value._SquadID;
				int _ResultID = Iterator.Value._ResultID;
				int quest_level = Iterator.Value._Level;
				
				
				//뷰에 영향을 주는 부분.
				//보고있는 게임오브젝트임.
				_DispatchInfoObj[Index].GetComponent<DispatchInfoObject> ().Init (_UID, _CTime, _DTime, _SquadID, _ResultID);
				
				_DispatchInfoObj[Index].GetComponent<DispatchInfoObject> ().SetDispatchInfoObject (ChracIDString, Level, Time, quest_level);
				
				//인덱스가 하나씩 증가해서 배열5번까지 커버함.
				Index++;
			}

		}
	}
	
	//탭을 토글로 작용시키는 부분
	public void SetSlideEffect ()
	{
		//토글하는것이기 때문에, 그대로 작동하는것이 유지됨.
		//그렇지 않는 부분은, UI_COMMON의 에니메이션을 작동할때마다 되야함.
		if (_IsShowTab)
		{
			ResetDispatchInfoObj ();
			
			SetSlotInfo ();
			
			//처음 상태.
			this.gameObject.GetComponent<SpringPosition> ().enabled = true;
			this.gameObject.GetComponent<SpringPosition> ().target.x = 0f;
			
			_IsShowTab = false;
		}
		
		else
		{
			ResetDispatchInfoObj ();
			
			SetSlotInfo ();
			
			//처음 상태.
			this.gameObject.GetComponent<SpringPosition> ().enabled = true;
			this.gameObject.GetComponent<SpringPosition> ().target.x = -393f;
			
			_IsShowTab = true;
		}
	}
}
