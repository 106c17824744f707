/*
 * Lobby squad screen, reached through MonoSingleton. Init loads four slots from UserDataMgr into
 * the SquadInfo panels, reports each slotted character's state, and records the character in slot
 * 0 as the leader. Init runs from both Start and OnEnable, and OnDisable calls Reset. Two
 * selection indices (a slot and a character, with -1 meaning none) are set from outside.
 * ChangeSquad, ChangeLeader and ShowTempView read them, and ShowSquadSelect(false) clears them.
 */
using UnityEngine;

public class UI_LOBBY : MonoSingleton<UI_LOBBY> {
		public GameObject Squadset;
		public RenderTexture[] textureList;
		public GameObject _SquadSelect;
		public GameObject _SquadList;
		public GameObject[] SquadInfo = new GameObject [4];

		/// <summary>
		/// Index of the selected squad slot, 0..3, or -1 when no slot is selected.
		/// </summary>
		private int _SelSquadInfoNum = -1;
		/// <summary>
		/// Character index picked for the selected slot, or -1 when none is picked.
		/// </summary>
		private int _SelSquadNum = -1;
	
		public int SelSquadInfoNum{get{return _SelSquadInfoNum;}set{_SelSquadInfoNum = value;}}
		public int SelSquadNum{get{return _SelSquadNum;}set{_SelSquadNum = value;}}
		
		void Start () {
				Init();
		}
		
		void Init()
		{
				Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		    
				for(int i=0;i<4;i++)
				{
						// Character index held by slot i, taken from the user's game data.
						int nCharIndex = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;  //캐릭터 인덱스
						SquadInfo[i].GetComponent<UI_LOBBY_SquadInfo>()._SlotNum = i;
						SquadInfo[i].GetComponent<UI_LOBBY_SquadInfo>().SetSquadInfo(i,nCharIndex, textureList);  //// 해당슬롯에 셋팅
				    
						// Any slot whose state is not 2 is sent state 2, the same state
						// ChangeSquad gives a newly slotted character.
						if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._state != 2)
						{
								MonoSingleton<NordeRenProtocol>.instance.SendStateInfoPerChar(nCharIndex,2);
						}
					    
						// Slot 0 is treated as the leader slot, and its character is published to
						// UI_COMMON.
						if(i == 0)
						{
								MonoSingleton<UI_COMMON>.instance._LeaderCharID = nCharIndex;
						}
				}
		}
		
		/// <summary>
		/// Unity calls OnEnable before Start on the first activation, so Init runs twice then; on
		/// later reactivations it runs only from here.
		/// </summary>
		void OnEnable()
		{
				Init ();
		}
		
		void OnDisable()
		{
				Reset ();
		}
		
		/// <summary>
		/// Clears all four slot panels and every toggle mark in the squad list; OnDisable calls it.
		/// </summary>
		public void Reset(){
				for(int i=0; i<4;i++)
				{
						SquadInfo[i].GetComponent<UI_LOBBY_SquadInfo>().ResetInfo ();
				}
		
				DeleteToggleMark();
		}
		
		public void DeleteToggleMark(){
				int nArrSize = _SquadList.GetComponent<UI_LOBBY_SquadList>()._SquadList.Length;
		
				for(int i=0;i<nArrSize; i++)
				{
						_SquadList.GetComponent<UI_LOBBY_SquadList>()._SquadList[i].GetComponent<UI_LOBBY_SquadItem>().DeleteToggleMark ();
				}
		}
		
		public void ShowSquadSelect(bool IsShow)
		{
				if(IsShow)
				{
						_SquadSelect.SetActive(true);
				}
				else
				{
						_SquadSelect.SetActive(false);
						_SelSquadInfoNum = -1;
						_SelSquadNum = -1;
				}
		}
		
		/// <summary>
		/// Repeats Init's refresh step for step: it fills the panels, reports states and sets the
		/// leader.
		/// </summary>
		void OnRecvSlotInfo(){
		    
				for(int i=0;i<4;i++)
				{
						int nCharIndex = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;  //캐릭터 인덱스
						SquadInfo[i].GetComponent<UI_LOBBY_SquadInfo>()._SlotNum = i;
						SquadInfo[i].GetComponent<UI_LOBBY_SquadInfo>().SetSquadInfo(i,nCharIndex, textureList);  //// 해당슬롯에 셋팅
				    
						if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._state != 2)
						{
								MonoSingleton<NordeRenProtocol>.instance.SendStateInfoPerChar(nCharIndex,2);
						}
					    
						if(i == 0)
						{
								MonoSingleton<UI_COMMON>.instance._LeaderCharID = nCharIndex;
						}
				}
		}
	
		//스쿼드 캐릭터 변경
		public void ChangeSquad()
		{
				int nSelCharIndx = _SelSquadNum;
				// Slot that already holds the chosen character, or -1 if that character is not in
				// the squad.
				int nCharSlotNum = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetCharSlotNum(nSelCharIndx);
				// The analytics event is logged only when the change targets slot 0.
				if(_SelSquadInfoNum == 0)
				{
						string KeyIndex = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<CharTable>.instance.GetData()[nSelCharIndx].name_Id].desc;
						MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent("Character","Leader",
						KeyIndex, 1);
						Debug.Log("googleAnalytics - MULTIZONE");
				}
				
				// If the character is not yet in the squad, the slot is reassigned, the outgoing
				// character is sent state 0 and the incoming one state 2.
				if(nCharSlotNum == -1)
				{
						MonoSingleton<NordeRenProtocol>.instance.SendUserSlot(_SelSquadInfoNum, nSelCharIndx);
						MonoSingleton<NordeRenProtocol>.instance.SendStateInfoPerChar(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_SelSquadInfoNum)._charID, 0);
						MonoSingleton<NordeRenProtocol>.instance.SendStateInfoPerChar(nSelCharIndx, 2);
				}
				else
				{
						// If the character already sits in another slot, the two slots swap. For
						// example, if slot 1 holds 7 and character 9 sits in slot 3, the call sent
						// is SendUserSlot(1, 9, 3, 7).
						int nPrevCharIndx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_SelSquadInfoNum)._charID;
						MonoSingleton<NordeRenProtocol>.instance.SendStateInfoPerChar(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_SelSquadInfoNum)._charID, 0);
						MonoSingleton<NordeRenProtocol>.instance.SendStateInfoPerChar(nSelCharIndx, 2);
						MonoSingleton<NordeRenProtocol>.instance.SendUserSlot(_SelSquadInfoNum, nSelCharIndx, nCharSlotNum, nPrevCharIndx);
				}
		}
	
		//대표 캐릭터 변경
		public void ChangeLeader()
		{
				// The selected slot's character becomes the candidate leader.
				int nSlotIndex = _SelSquadInfoNum;
				int nSelCharIndx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(nSlotIndex)._charID;
				if(nSlotIndex == -1)
				{
						MonoSingleton<NordeRenProtocol>.instance.SendUserSlot(0,nSelCharIndx);
				}
				else
				{
						// If that character is already in slot 0, the method returns before any
						// message or analytics is sent.
						if(nSelCharIndx == MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._charID)
				    {
						    return;
				    }
				    
						int nPrevCharIndx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._charID;  //대표 캐릭터 인덱스		    
						// Swaps slot 0 with the selected slot. If slot 2 holds 5 and slot 0 holds
						// 8, the call sent is SendUserSlot(0, 5, 2, 8).
						MonoSingleton<NordeRenProtocol>.instance.SendUserSlot(0, nSelCharIndx, nSlotIndex,nPrevCharIndx);
				}
				
				
				// Resolves the character's name text through CharTable and GameTextTable to use as
				// the analytics label.
				int nName_Id = CSVLoader<CharTable>.instance.GetData()[nSelCharIndx].name_Id;
				string KeyIndex = CSVLoader<GameTextTable>.instance.GetData()[nName_Id].desc;
						
						
				MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent("Character","Leader",
				KeyIndex, 1);
		    
				Debug.Log("googleAnalytics - Character_Leader_"+KeyIndex);
		}
			
		public void ShowTempView(int charindex)
		{
				// Previews a character in the selected slot without sending anything; a slot index
				// of -1 makes the SquadInfo lookup throw.
				SquadInfo[_SelSquadInfoNum].GetComponent<UI_LOBBY_SquadInfo>().SetTempSquadInfo(charindex, textureList);
		}
	
		public void SquadListReset()
		{
				// Reloads the character list through the UI_LOBBY_SquadList component on
				// _SquadSelect.
				_SquadSelect.GetComponent<UI_LOBBY_SquadList>().OnRecvCharacterALL();
		}
	
		/// <summary>
		/// Returns every slot panel to its normal view, then hides the selector, which also clears
		/// both selection indices.
		/// </summary>
		public void ResetSelectSquadInfo()
		{
				for(int i=0;i<4;i++)
				{
						SquadInfo[i].GetComponent<UI_LOBBY_SquadInfo>()._NormalInfo.SetActive(true);
						SquadInfo[i].GetComponent<UI_LOBBY_SquadInfo>()._SelectInfo.SetActive(false);
						SquadInfo[i].GetComponent<UI_LOBBY_SquadInfo>()._Btn_Editor.SetActive(true);
						SquadInfo[i].GetComponent<UI_LOBBY_SquadInfo>()._Btn_Sel.SetActive(false);
						SquadInfo[i].GetComponent<UI_LOBBY_SquadInfo>()._SelectIndicate.SetActive(false);
				}
				MonoSingleton<UI_LOBBY>.instance.ShowSquadSelect(false);
		}
	
		/// <summary>
		/// Sends the shared _ExpCount for slot 0; the three methods that follow differ only in the
		/// slot number.
		/// </summary>
		public void SetExpCharSlot0()
		{
				int nExpCount = MonoSingleton<Zombie>.instance._ExpCount;
				MonoSingleton<NordeRenProtocol>.instance.SendSetExpPerChar(0,nExpCount);
		}
    
		public void SetExpCharSlot1()
		{
				int nExpCount = MonoSingleton<Zombie>.instance._ExpCount;
				MonoSingleton<NordeRenProtocol>.instance.SendSetExpPerChar(1,nExpCount);
		}
    
		public void SetExpCharSlot2()
		{
				int nExpCount = MonoSingleton<Zombie>.instance._ExpCount;
				MonoSingleton<NordeRenProtocol>.instance.SendSetExpPerChar(2,nExpCount);
		}
    
		public void SetExpCharSlot3()
		{
				int nExpCount = MonoSingleton<Zombie>.instance._ExpCount;
				MonoSingleton<NordeRenProtocol>.instance.SendSetExpPerChar(3,nExpCount);
		}
}
