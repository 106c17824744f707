/*
 * Drives one lobby squad slot panel, which switches between a normal view and a selected view and
 * fills both from user data and the CSV tables. Button handlers switch the same set of child
 * objects and forward to the UI_LOBBY singleton to show or hide squad selection. SetSquadInfo
 * stores the character id in _CurSquadNum, which SetSelectSquadInfo later reads for name and
 * class, so it has to run first; until then the field holds -1. Every experience bar is filled
 * with the fraction of progress between the current level's threshold and the next level's
 * threshold.
 */
using UnityEngine;

public class UI_LOBBY_SquadInfo : MonoBehaviour {

	/// <summary>
	/// Number of this panel. ShowSelectInfo copies it to UI_LOBBY.SelSquadInfoNum and also uses it
	/// as the slot number.
	/// </summary>
	public int _SquadInfoNum = -1;
	/// <summary>
	/// Character id from the last SetSquadInfo call, or -1 before any call.
	/// </summary>
	private int _CurSquadNum = -1;
	public int _SlotNum = -1;

	public UILabel _T_Name;
	public UILabel _T_Level;
	public UILabel _T_Class;
	public UISprite _S_Class;
	public UILabel _T_Skill;
	public UISprite _S_Exp;

	public UILabel _Sel_T_Name;
	public UILabel _Sel_T_Level;
	public UILabel _Sel_T_Class;
	public UISprite _Sel_S_Class;
	public UILabel _Sel_T_Skill;
	public UISprite _Sel_S_Exp;

	public GameObject _O_Leader;

	public UITexture charTex;
	
	public GameObject _NormalInfo;
	public GameObject _SelectInfo;
	public GameObject _Btn_Editor;
	public GameObject _Btn_Sel;
	public GameObject _SelectIndicate;
	
	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// Restores the normal view, asks the lobby to apply the squad change, and then hides squad
	/// selection.
	/// </summary>
	public void ChangeSquad() {
		_NormalInfo.SetActive (true);
		_SelectInfo.SetActive (false);
		_SelectIndicate.SetActive (false);
		_Btn_Editor.SetActive (true);
		_Btn_Sel.SetActive (false);
		MonoSingleton<UI_LOBBY>.instance.ChangeSquad ();
		MonoSingleton<UI_LOBBY>.instance.ShowSquadSelect (false);
	}

	/// <summary>
	/// Same view reset as ChangeSquad, but it only hides squad selection and applies no change.
	/// </summary>
	public void ReturnLobbyMain() {
		_NormalInfo.SetActive (true);
		_SelectInfo.SetActive (false);
		_SelectIndicate.SetActive (false);
		_Btn_Editor.SetActive (true);
		_Btn_Sel.SetActive (false);
		MonoSingleton<UI_LOBBY>.instance.ShowSquadSelect (false);
	}

	/// <summary>
	/// Same view reset as ChangeSquad and ReturnLobbyMain, without notifying the lobby.
	/// </summary>
	public void ResetInfo() {
		_NormalInfo.SetActive (true);
		_SelectInfo.SetActive (false);
		_SelectIndicate.SetActive (false);
		_Btn_Editor.SetActive (true);
		_Btn_Sel.SetActive (false);
	}

	/// <summary>
	/// Only the info panels and the indicator revert; the editor and select buttons keep their
	/// current state.
	/// </summary>
	public void SelectInfoCancel() {
		_NormalInfo.SetActive (true);
		_SelectInfo.SetActive (false);
		_SelectIndicate.SetActive (false);
	}

	/// <summary>
	/// Calls the lobby's ResetSelectSquadInfo before this panel switches to its select view. It
	/// then records this panel's number in the lobby and fills the select labels, using
	/// _SquadInfoNum as the slot.
	/// </summary>
	public void ShowSelectInfo()
    {
		MonoSingleton<UI_LOBBY>.instance.ResetSelectSquadInfo ();
		_NormalInfo.SetActive (false);
		_SelectInfo.SetActive (true);
		_SelectIndicate.SetActive (true);
		MonoSingleton<UI_LOBBY>.instance.SelSquadInfoNum = _SquadInfoNum;
		MonoSingleton<UI_LOBBY>.instance.DeleteToggleMark ();
		SetSelectSquadInfo (_SquadInfoNum);
	}

	/// <summary>
	/// Swaps the editor button for the select button, opens the lobby's squad list freshly reset,
	/// and marks this panel as the one being edited.
	/// </summary>
	public void ShowEditorInfo() {
		_Btn_Editor.SetActive (false);
		_Btn_Sel.SetActive (true);
		MonoSingleton<UI_LOBBY>.instance.ShowSquadSelect (true);
		MonoSingleton<UI_LOBBY>.instance.SquadListReset ();
		MonoSingleton<UI_LOBBY>.instance.SelSquadInfoNum = _SquadInfoNum;
	}

	/// <summary>
	/// Fills the normal view. Name and class text ids come from CharTable by charID, while level,
	/// experience and skill come from the user's slot. textureList is indexed by charID - 101, so
	/// id 101 uses element 0 and id 105 uses element 4.
	/// </summary>
	public void SetSquadInfo(int slotNum, int charID, RenderTexture[] textureList)
    {
		_CurSquadNum = charID;
		int temp_charname = CSVLoader<CharTable>.instance.GetData () [charID].name_Id;
		int temp_level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(slotNum)._level;
		int temp_classtxt = CSVLoader<CharTable>.instance.GetData () [charID].classtxt_id;
		float temp_exp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(slotNum)._exp;
		float temp_prevEXP = CSVLoader<ExpTable>.instance.GetData () [temp_level].Exp;
		float temp_nextEXP = CSVLoader<ExpTable>.instance.GetData () [temp_level+1].Exp;
		// Progress within the level: for example, exp 150 with thresholds 100 and 200 gives
		// (150-100)/(200-100) = 0.5 for the bar.
		float temp_CalcEXP = (temp_exp-temp_prevEXP)/(temp_nextEXP-temp_prevEXP);
		
		_T_Name.text = string.Format ("{0} : {1}", CSVLoader<GameTextTable>.instance.GetData () [temp_classtxt].desc, CSVLoader<GameTextTable>.instance.GetData () [temp_charname].desc);
		_T_Level.text = "Lv" + temp_level.ToString ();
		_T_Class.text = MonoSingleton<Zombie>.instance.GetJobTxTName (charID);
		_S_Class.spriteName = MonoSingleton<Zombie>.instance.GetJobSpriteName(charID);
		_S_Exp.fillAmount = temp_CalcEXP;
		charTex.mainTexture = textureList[charID-101];
		int tempSkillID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(slotNum)._skillID;
		// Skill text is written only when the skill id is positive; otherwise the label keeps
		// whatever text it had.
		if (tempSkillID > 0) {
			int tempSkillLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(slotNum)._skillLevel;
			_T_Skill.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[tempSkillID].nameID].desc;
		}
	}

	/// <summary>
	/// Does the same lookups as SetSquadInfo but starts from a player index through GetPlayer
	/// instead of a slot. It writes into the select-view labels and leaves _CurSquadNum untouched.
	/// </summary>
	public void SetTempSquadInfo(int charindex, RenderTexture[] textureList) {

		int temp_charID;
		int temp_charname, temp_level, temp_classtxt;
		float temp_exp, temp_prevEXP, temp_nextEXP, temp_CalcEXP;
		
		temp_charID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer (charindex)._charID;
		temp_charname = CSVLoader<CharTable>.instance.GetData () [temp_charID].name_Id;
		temp_level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._level;
		temp_classtxt = CSVLoader<CharTable>.instance.GetData () [temp_charID].classtxt_id;
		temp_exp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._exp;
		temp_prevEXP = CSVLoader<ExpTable>.instance.GetData () [temp_level].Exp;
		temp_nextEXP = CSVLoader<ExpTable>.instance.GetData () [temp_level + 1].Exp;
		temp_CalcEXP = (temp_exp - temp_prevEXP) / (temp_nextEXP - temp_prevEXP);

		charTex.mainTexture = textureList[temp_charID-101];
		int tempSkillID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._skillID;
		if (tempSkillID > 0) {
			int tempSkillLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._skillLevel;
			_Sel_T_Skill.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[tempSkillID].nameID].desc;
		}
		_Sel_T_Name.text = string.Format ("{0} : {1}", CSVLoader<GameTextTable>.instance.GetData () [temp_classtxt].desc, CSVLoader<GameTextTable>.instance.GetData () [temp_charname].desc);
		_Sel_T_Level.text = "Lv" + temp_level.ToString ();
		_Sel_T_Class.text = MonoSingleton<Zombie>.instance.GetJobTxTName (temp_charID);
		_Sel_S_Class.spriteName = MonoSingleton<Zombie>.instance.GetJobSpriteName(temp_charID);
		_Sel_S_Exp.fillAmount = temp_CalcEXP;
	}

	/// <summary>
	/// Fills the select view with name and class for _CurSquadNum, and with level, experience and
	/// skill from the given slot. It then passes the slot number on to every comparison panel.
	/// </summary>
	public void SetSelectSquadInfo(int slotnum) {

		int temp_charname, temp_level, temp_classtxt;
		float temp_exp, temp_prevEXP, temp_nextEXP, temp_CalcEXP;

		temp_charname = CSVLoader<CharTable>.instance.GetData () [_CurSquadNum].name_Id;
		temp_level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(slotnum)._level;
		temp_classtxt = CSVLoader<CharTable>.instance.GetData () [_CurSquadNum].classtxt_id;
		temp_exp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(slotnum)._exp;
		temp_prevEXP = CSVLoader<ExpTable>.instance.GetData () [temp_level].Exp;
		temp_nextEXP = CSVLoader<ExpTable>.instance.GetData () [temp_level + 1].Exp;
		temp_CalcEXP = (temp_exp - temp_prevEXP) / (temp_nextEXP - temp_prevEXP);
		
		_Sel_T_Name.text = string.Format ("{0} : {1}", CSVLoader<GameTextTable>.instance.GetData () [temp_classtxt].desc, CSVLoader<GameTextTable>.instance.GetData () [temp_charname].desc);
		_Sel_T_Level.text = "Lv" + temp_level.ToString ();
		_Sel_T_Class.text = MonoSingleton<Zombie>.instance.GetJobTxTName (_CurSquadNum);
		_Sel_S_Class.spriteName = MonoSingleton<Zombie>.instance.GetJobSpriteName(_CurSquadNum);
		_Sel_S_Exp.fillAmount = temp_CalcEXP;
		int tempSkillID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(slotnum)._skillID;
		if (tempSkillID > 0) {
			int tempSkillLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(slotnum)._skillLevel;
			_Sel_T_Skill.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[tempSkillID].nameID].desc;
		}

		SetSelectCharIndex (slotnum);
	}

	/// <summary>
	/// Walks every item in the lobby's squad list and stores charindex as _EquipCharNum on the
	/// description object that each item's UI_LOBBY_SquadPressingInfo references.
	/// UI_SQUAD_COMPAREINFO reads that value when it is enabled.
	/// </summary>
	public void SetSelectCharIndex(int charindex) {
		int temp_leleCount = MonoSingleton<UI_LOBBY>.instance._SquadList.GetComponent<UI_LOBBY_SquadList>()._SquadList.Length;
		for (int i = 0; i < temp_leleCount; i++) {
			GameObject temp_CompareObeject = MonoSingleton<UI_LOBBY>.instance._SquadList.GetComponent<UI_LOBBY_SquadList>()._SquadList[i].GetComponent<UI_LOBBY_SquadItem> ().gameObject;
			temp_CompareObeject = temp_CompareObeject.GetComponent<UI_LOBBY_SquadPressingInfo>()._DescObject;
			temp_CompareObeject.GetComponent<UI_SQUAD_COMPAREINFO>()._EquipCharNum = charindex;
		}
	}
}
