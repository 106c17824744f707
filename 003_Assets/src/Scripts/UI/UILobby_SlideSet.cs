/*
 * Drives the lobby's slide-out talisman panel. Toggling springs the panel between two x positions,
 * swaps the arrow button's sprites and rebuilds the contents. For each of four squad slots it
 * shows the character portrait; when a talisman is equipped it places the item icon, fills the
 * name, attribute and bonus labels and records the slot's attribute number. A set effect is shown
 * only when all four numbers match. TextSet loads the localized strings whenever the object is
 * enabled, and the rebuild formats labels with them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILobby_SlideSetEffect : MonoBehaviour {
	
	/// <summary>
	/// True while the panel is out; SetSlideEffect flips it after choosing the target position.
	/// </summary>
	bool _IsShowTab = false;
	public GameObject _Btn_Arrow;
	
	public UISprite[] _CharPic;
	public UILabel[] _TalismanName;
	public UILabel[] _TalismanAttribute;
	public UILabel[] _TalismanBonus;
	public GameObject[] _TalismanSet;
	public GameObject[] _ItemPos;
	public GameObject[] _EquipItem;
	
	/// <summary>
	/// Scratch list of the four slots' attribute numbers (-1 for an empty slot), filled and then
	/// cleared within each rebuild.
	/// </summary>
	List<int> _TalismanRankList = new List<int>();
	public UILabel _SetEffectLog;


	#region UICtrl_Copy_12_69~73&133

	public UILabel 	txt_pendantTitle,
					txt_setEffectLog;

	void OnEnable()
	{
		TextSet();
	}
	#endregion
	
	/// <summary>
	/// When the panel is shown, it slides to x -865 and gets the 'open' arrow sprites; otherwise it
	/// slides to x -353 with the 'close' sprites. Enabling SpringPosition moves the panel toward
	/// the new target.
	/// </summary>
	void SetSlideEffect()
	{
		if (_IsShowTab)
		{
			gameObject.GetComponent<SpringPosition>().enabled = true;
			gameObject.GetComponent<SpringPosition>().target.x = -865;
			_Btn_Arrow.GetComponent<UIImageButton>().normalSprite = "page_open_off";
			_Btn_Arrow.GetComponent<UIImageButton>().hoverSprite = "page_open_on";
			_Btn_Arrow.GetComponent<UIImageButton>().pressedSprite = "page_open_on";
			_IsShowTab = false;
		}
		else
		{
			gameObject.GetComponent<SpringPosition>().enabled = true;
			gameObject.GetComponent<SpringPosition>().target.x = -353;
			_Btn_Arrow.GetComponent<UIImageButton>().normalSprite = "page_close_off";
			_Btn_Arrow.GetComponent<UIImageButton>().hoverSprite = "page_close_on";
			_Btn_Arrow.GetComponent<UIImageButton>().pressedSprite = "page_close_on";
			_IsShowTab = true;
		}
		StartSlideShow();
	}
	#region NickName + Effect Number
	void StartSlideShow()
	{
		for (int i = 0; i < 4; ++i)
		{
			//Pic Set
			int _CharID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;
			_CharPic[i].spriteName = GetPicSpriteName(_CharID);
			
			
			int _TalismanNumber = -1;
			int _TalismanID = -1;
			int _TalismanUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._talismanUID;

			
			// An equipped talisman hides the slot's placeholder and supplies an item icon object
			// whose attribute and ID drive the labels below.
			if (_TalismanUID != -1)
			{
				_TalismanSet[i].SetActive(false);
				
				var ItemGameObject = MonoSingleton<Zombie>.instance.GetItemInfoUI(_TalismanUID, Zombie.ITEM_UI_TYPE.TYPE_S);
				
				_TalismanNumber = ItemGameObject.GetComponent<ItemInfoUI>()._ItemAttribute;
				
				_TalismanID = ItemGameObject.GetComponent<ItemInfoUI>()._ItemID;
				
				// The icon's own UIPanel is removed so that, once reparented, its widgets fall
				// under the enclosing panel.
				Destroy(ItemGameObject.transform.GetComponent<UIPanel>());
				
				// Assigning parent keeps the world transform, so the local position, rotation and
				// scale are reset to sit exactly on the slot anchor.
				ItemGameObject.transform.parent = _ItemPos[i].transform;
				ItemGameObject.transform.localPosition = Vector3.zero;
				ItemGameObject.transform.localRotation = Quaternion.identity;
				ItemGameObject.transform.localScale = Vector3.one;
			}
			
			
			if (_TalismanNumber != -1)
			{
				
				// The name text comes from the talisman stat table's nameID looked up in the game
				// text table; the bracketed prefix is an NGUI color tag.
				_TalismanName[i].text = string.Format("[fcff00]{0}",CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<TalismanStatTable>.instance.GetData()[_TalismanID].nameID].desc.ToString());
				//Att Set
				_TalismanAttribute[i].text = string.Format("{0} {1}",txt_attribute, GetTalismanAttName(_TalismanNumber));
				
				_EquipItem[i].SetActive(true);
				_EquipItem[i].GetComponent<UISprite>().spriteName = GetTalismanSpriteName(_TalismanNumber);
				
				//Bonus Set
				_TalismanBonus[i].text = string.Format("{0} {1}",txt_setBonus, GetTalismanSetBonus(_TalismanNumber));
			}
			else 
			{
				// Empty slots use a different color tag and the placeholder texts loaded by
				// TextSet.
				_TalismanName[i].text = string.Format("[6d6d6d]{0}",txt_Empty);
				//Att Set
					_TalismanAttribute[i].text = string.Format("[6d6d6d]{0} {1}",txt_attribute, txt_None);
				
				_EquipItem[i].SetActive(false);
				
				//Bonus Set
				_TalismanBonus[i].text = string.Format("[6d6d6d]{0}",txt_None);
			}
			
			// Values are appended in slot order, so indexes 0 to 3 match slots 0 to 3 only because
			// the list is cleared at the end of every rebuild.
			_TalismanRankList.Add(_TalismanNumber);
		}
		
		//Check
		if (_TalismanRankList[0] == _TalismanRankList[1] 
		    && 
		    _TalismanRankList[1] == _TalismanRankList[2] 
		    && 
		    _TalismanRankList[2] == _TalismanRankList[3]
		    &&
		    _TalismanRankList[3] == _TalismanRankList[0])
		{
			// When all four match, e.g. four attribute-3 talismans, the log shows 'HP + 1'. Four
			// empty slots also match at -1, and GetTalismanSetBonus returns an empty string for
			// -1, so only the color tag is written.
			_SetEffectLog.text = string.Format("[fcff00]{0}",GetTalismanSetBonus(_TalismanRankList[0]));
		}
		else 
		{
			_SetEffectLog.text = string.Format("[6d6d6d]{0}",txt_notEffect);
		}
		
		//List Clear
		_TalismanRankList.Clear();
	}
	
	
	/// <summary>
	/// Portrait sprite for a character, e.g. charID 12 gives 'skill_12'.
	/// </summary>
	string GetPicSpriteName(int charID)
	{
		string retString = string.Empty;
		
		retString = string.Format("skill_{0}", charID.ToString());
		
		return retString;
	}
	
	/// <summary>
	/// Attribute numbers 1 to 5 map to names and any other number gives an empty string; the sprite
	/// and bonus lookups below use the same numbering.
	/// </summary>
	string GetTalismanAttName(int number)
	{
		string retString = string.Empty;
		
		switch (number)
		{
		case 1: retString = "Iron";
			break;
		case 2: retString = "Sapphire";
			break;
		case 3: retString = "Ruby";
			break;
		case 4: retString = "Topaz";
			break;
		case 5: retString = "Onyx";
			break;
		}
		
		return retString;
	}
	
	
	string GetTalismanSpriteName(int number)
	{
		string retString = string.Empty;
		
		switch (number)
		{
		case 1: retString = "big_iron";
			break;
		case 2: retString = "big_sapphire";
			break;
		case 3: retString = "big_ruby";
			break;
		case 4: retString = "big_topaz";
			break;
		case 5: retString = "big_onyx";
			break;
		}
		
		return retString;
	}
	
	
	/// <summary>
	/// Bonus text for an attribute, shown per slot and as the set effect when all four slots match.
	/// </summary>
	string GetTalismanSetBonus(int number)
	{
		string retString = string.Empty;
		
		switch (number)
		{
		case 1: retString = "CBT + 1";
			break;
		case 2: retString = "CBT + 2";
			break;
		case 3: retString = "HP + 1";
			break;
		case 4: retString = "MRK + 2";
			break;
		case 5: retString = "Skill CoolTime 5% decrease";
			break;
		}
		
		return retString;
	}
	#endregion
	#region UICtrl_Copy_12_69~73&133
	string txt_None, txt_Empty, txt_notEffect,txt_attribute, txt_setBonus;
	
	/// <summary>
	/// Loads the panel title and label texts from the game text table by fixed IDs; the txt_ fields
	/// must be filled before StartSlideShow formats its labels.
	/// </summary>
	void TextSet()
	{
		txt_pendantTitle.text = CSVLoader<GameTextTable>.instance.GetData()[60069].desc;
		txt_setEffectLog.text = CSVLoader<GameTextTable>.instance.GetData()[60073].desc;

		txt_None = CSVLoader<GameTextTable>.instance.GetData()[60072].desc;
		txt_Empty = CSVLoader<GameTextTable>.instance.GetData()[60070].desc;
		txt_notEffect = CSVLoader<GameTextTable>.instance.GetData()[60073].desc;
		txt_attribute = CSVLoader<GameTextTable>.instance.GetData()[60071].desc;
		txt_setBonus = CSVLoader<GameTextTable>.instance.GetData()[60133].desc;
	}
	#endregion
}
