/*
 * Popup that compares two characters side by side: the equipped one and a selected one. Each time
 * it is enabled, it clears every field and then fills both halves from UserDataMgr player records
 * and the CSV tables. Both numbers are player indices passed to GetPlayer and must be set before
 * activation. UI_LOBBY_SquadInfo.SetSelectCharIndex sets the equipped one.
 */
using UnityEngine;

public class UI_SQUAD_COMPAREINFO : MonoBehaviour {

	/// <summary>
	/// Player index for the equipped half, written by UI_LOBBY_SquadInfo.SetSelectCharIndex.
	/// </summary>
	public int _EquipCharNum;
	/// <summary>
	/// Player index for the selected half.
	/// </summary>
	public int _SelectCharNum;

	//equip
	public UISprite _EquipCharSprite;
	public UISprite _EquipCharClass;
	public UILabel _EquipSkill_txt;
	public UILabel _EquipLevel_txt;
	public UILabel _EquipClass_txt;
	public UISprite _EquipExp_tex;
	public UILabel _EquipName_txt;
	public UILabel _EquipHP_txt;
	public UILabel _EquipDEF_txt;
	public UILabel _EquipEVA_txt;
	public UILabel _EquipREC_txt;

	//Select
	public UISprite _SelectCharSprite;
	public UISprite _SelectCharClass;
	public UILabel _SelectSkill_txt;
	public UILabel _SelectLevel_txt;
	public UILabel _SelectClass_txt;
	public UISprite _SelectExp_tex;
	public UILabel _SelectName_txt;
	public UILabel _SelectHP_txt;
	public UILabel _SelectDEF_txt;
	public UILabel _SelectEVA_txt;
	public UILabel _SelectREC_txt;

	/// <summary>
	/// Init runs first, so a field the fill methods skip, such as skill text when there is no
	/// skill, shows empty rather than an old value.
	/// </summary>
	void OnEnable () {
		Init ();
		SetJoinInfo (_EquipCharNum);
		SetSelectInfo (_SelectCharNum);
	}

	/// <summary>
	/// Clears the text or sprite name of every label and sprite in both halves.
	/// </summary>
	public void Init() {
		//Equip
		_EquipCharSprite.spriteName = string.Empty;
		_EquipCharClass.spriteName = string.Empty;
		_EquipSkill_txt.text = string.Empty;
		_EquipLevel_txt.text = string.Empty;
		_EquipClass_txt.text = string.Empty;
		_EquipExp_tex.spriteName = string.Empty;
		_EquipName_txt.text = string.Empty;
		_EquipHP_txt.text = string.Empty;
		_EquipDEF_txt.text = string.Empty;
		_EquipEVA_txt.text = string.Empty;
		_EquipREC_txt.text = string.Empty;

		//Select
		_SelectCharSprite.spriteName = string.Empty;
		_SelectCharClass.spriteName = string.Empty;
		_SelectSkill_txt.text = string.Empty;
		_SelectLevel_txt.text = string.Empty;
		_SelectClass_txt.text = string.Empty;
		_SelectExp_tex.spriteName = string.Empty;
		_SelectName_txt.text = string.Empty;
		_SelectHP_txt.text = string.Empty;
		_SelectDEF_txt.text = string.Empty;
		_SelectEVA_txt.text = string.Empty;
		_SelectREC_txt.text = string.Empty;
	}

	//equip
	public void SetJoinInfo(int charindex) {
		int temp_charnum, temp_namenum, temp_level, temp_classtxtnum;
		float temp_exp, temp_prevexp, temp_nextexp, tempEXP;
		
		temp_charnum = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._charID;
		temp_namenum = CSVLoader<CharTable>.instance.GetData()[temp_charnum].name_Id;
		temp_level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._level;
		temp_classtxtnum = CSVLoader<CharTable>.instance.GetData()[temp_charnum].classtxt_id;
		temp_exp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._exp;
		temp_prevexp = CSVLoader<ExpTable>.instance.GetData()[temp_level].Exp;
		temp_nextexp = CSVLoader<ExpTable>.instance.GetData()[temp_level+1].Exp;
		// For example, exp 250 with thresholds 200 and 300 gives (250-200)/(300-200) = 0.5.
		tempEXP = (temp_exp-temp_prevexp)/(temp_nextexp-temp_prevexp);
		
		// Sprite name is built from the id, so 103 becomes 103_char_on, the same name
		// UI_LOBBY_SquadItem uses.
		_EquipCharSprite.spriteName = temp_charnum.ToString () + "_char_on";
		int tempSkillID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._skillID;
		// Skill text is set only for a positive skill id; otherwise it stays as Init cleared it.
		if (tempSkillID > 0) {
			int tempSkillLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._skillLevel;
			_EquipSkill_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[tempSkillID].nameID].desc;
		}
		_EquipName_txt.text = string.Format("{0} : {1}", CSVLoader<GameTextTable>.instance.GetData()[temp_classtxtnum].desc, CSVLoader<GameTextTable>.instance.GetData()[temp_namenum].desc);
		_EquipLevel_txt.text = "Lv" + temp_level.ToString();
		_EquipClass_txt.text = MonoSingleton<Zombie>.instance.GetJobTxTName(temp_charnum);
		_EquipCharClass.spriteName = MonoSingleton<Zombie>.instance.GetJobSpriteName(temp_charnum);
		_EquipExp_tex.fillAmount = tempEXP;
		_EquipHP_txt.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._hpPoint.ToString();
		_EquipDEF_txt.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._defensePoint.ToString();
		// The EVA and REC labels are filled from _attackPoint and _criticalPoint respectively.
		_EquipEVA_txt.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._attackPoint.ToString();
		_EquipREC_txt.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._criticalPoint.ToString();
	}

	//Select
	public void SetSelectInfo(int charindex) {
		int temp_charnum, temp_namenum, temp_level, temp_classtxtnum;
		float temp_exp, temp_prevexp, temp_nextexp, tempEXP;
		
		temp_charnum = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._charID;
		temp_namenum = CSVLoader<CharTable>.instance.GetData()[temp_charnum].name_Id;
		temp_level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._level;
		temp_classtxtnum = CSVLoader<CharTable>.instance.GetData()[temp_charnum].classtxt_id;
		temp_exp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._exp;
		temp_prevexp = CSVLoader<ExpTable>.instance.GetData()[temp_level].Exp;
		temp_nextexp = CSVLoader<ExpTable>.instance.GetData()[temp_level+1].Exp;
		tempEXP = (temp_exp-temp_prevexp)/(temp_nextexp-temp_prevexp);
		
		_SelectCharSprite.spriteName = temp_charnum.ToString () + "_char_on";
		int tempSkillID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._skillID;
		if (tempSkillID > 0) {
			int tempSkillLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._skillLevel;
			_SelectSkill_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[tempSkillID].nameID].desc;
		}
		_SelectName_txt.text = string.Format("{0} : {1}", CSVLoader<GameTextTable>.instance.GetData()[temp_classtxtnum].desc, CSVLoader<GameTextTable>.instance.GetData()[temp_namenum].desc);
		_SelectLevel_txt.text = "Lv" + temp_level.ToString();
		_SelectClass_txt.text = MonoSingleton<Zombie>.instance.GetJobTxTName(temp_charnum);
		_SelectCharClass.spriteName = MonoSingleton<Zombie>.instance.GetJobSpriteName(temp_charnum);
		_SelectExp_tex.fillAmount = tempEXP;
		_SelectHP_txt.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._hpPoint.ToString();
		_SelectDEF_txt.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._defensePoint.ToString();
		_SelectEVA_txt.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._attackPoint.ToString();
		_SelectREC_txt.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(charindex)._criticalPoint.ToString();
	}
}
