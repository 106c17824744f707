/*
 * Shows the four squad slots held in UserDataMgr's user game info and lets the player put the
 * character selected in UISquad_List into one of them. OnRecvSlotInfo draws each slot's name,
 * level, portrait, experience bar, class icon and optional talisman pendant. SquadSelect switches
 * a selection mode, tracked by addCancel, on and off. ChangeSquad turns a clicked portrait into
 * slot 0–3, sends the slot request and leaves selection mode. The pendant backgrounds switch to
 * "on" only when all four slots carry the same talisman attribute.
 */
using UnityEngine;

public class UILobby_squadSlot : MonoSingleton<UILobby_squadSlot> {

	
	/// <summary>
	/// Each group of four fields runs in slot order: the field ending in 1 shows slot 0 and the one
	/// ending in 4 shows slot 3.
	/// </summary>
	public UILabel _Name1;
	public UILabel _Name2;
	public UILabel _Name3;
	public UILabel _Name4;
	
	public UILabel _Level1;
	public UILabel _Level2;
	public UILabel _Level3;
	public UILabel _Level4;
	
	public UISprite _Pic1;
	public UISprite _Pic2;
	public UISprite _Pic3;
	public UISprite _Pic4;
	
	/// <summary>
	/// Each pendant object must carry a UISprite, because OnRecvSlotInfo sets its spriteName
	/// through GetComponent&lt;UISprite&gt;().
	/// </summary>
	public GameObject _pandent1;
	public GameObject _pandent2;
	public GameObject _pandent3;
	public GameObject _pandent4;
	
	public UISprite _Class1;
	public UISprite _Class2;
	public UISprite _Class3;
	public UISprite _Class4;
	
	public UISprite _ExpBack1;
	public UISprite _ExpBack2;
	public UISprite _ExpBack3;
	public UISprite _ExpBack4;
	
	/// <summary>
	/// Each highlight must carry a TweenAlpha, which SquadSelect restarts whenever selection mode
	/// opens.
	/// </summary>
	public UISprite imgSel01;
	public UISprite imgSel02;
	public UISprite imgSel03;
	public UISprite imgSel04;
	
	public UISprite exp01;
	public UISprite exp02;
	public UISprite exp03;
	public UISprite exp04;
	
	public GameObject shadowIMG;
	
	public GameObject btnBack;
	/// <summary>
	/// btnAdd needs a BoxCollider; SquadSelect and ChangeSquad resize it when entering and leaving
	/// selection mode.
	/// </summary>
	public GameObject btnAdd;
	public GameObject btnEquip;
	
	/// <summary>
	/// Set in OnDisable so that OnEnable redraws the slots only on a re-enable. The first OnEnable
	/// runs before Start with this still false.
	/// </summary>
	private bool reset;
	/// <summary>
	/// True while selection mode is open, so the next SquadSelect call closes it instead of opening
	/// it again.
	/// </summary>
	private bool addCancel;
	// Use this for initialization
	void Start () {	
		// Only clears selection state; slot contents are drawn by OnRecvSlotInfo.
		ResetInfo();
	}
	
	void OnEnable() {
		if(reset == true) {
			OnRecvSlotInfo();
			reset = false;
		}
	}
	
	void OnDisable() {
		reset = true;	
	}
	
	/// <summary>
	/// Hides all four highlights and the shadow and disables the portrait colliders, so portraits
	/// ignore clicks outside selection mode.
	/// </summary>
	public void ResetInfo() {
		imgSel01.gameObject.SetActive(false);
		imgSel02.gameObject.SetActive(false);
		imgSel03.gameObject.SetActive(false);
		imgSel04.gameObject.SetActive(false);
		
		_Pic1.gameObject.transform.collider.enabled = false;
		_Pic2.gameObject.transform.collider.enabled = false;
		_Pic3.gameObject.transform.collider.enabled = false;
		_Pic4.gameObject.transform.collider.enabled = false;
		shadowIMG.SetActive(false);
		
		addCancel = false;
	}
	
	private void OnRecvCharacterALL() {
		OnRecvSlotInfo();
	}
	
	/// <summary>
	/// Repeats the same block for slots 0 to 3, then sets all four pendant backgrounds from
	/// OnTalismanSetEffet.
	/// </summary>
	private void OnRecvSlotInfo() {

		// The slot's character ID indexes CharTable directly; its name_Id then indexes
		// GameTextTable for the displayed name.
		int index = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._charID;
		int name = CSVLoader<CharTable>.instance.GetData()[index].name_Id;
		int level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._level;
		float exp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._exp;
		// ExpTable must hold an entry for level + 1 as well as for level, or the lookup fails for
		// the highest level.
		float nowexp = CSVLoader<ExpTable>.instance.GetData()[level].Exp;
		float maxexp = CSVLoader<ExpTable>.instance.GetData()[level + 1].Exp;
		// Fraction of the way from this level's threshold to the next one. With thresholds 100 and
		// 250 and exp 175, t = 75 / 150 = 0.5. If both thresholds are equal, the float division
		// gives Infinity or NaN rather than throwing.
		float t = (exp - nowexp) / (maxexp - nowexp); 
		int EquipTalisman = -1;
				
		// A talisman UID of -1 means the slot has no talisman, and EquipTalisman then stays -1.
		int item_uid  = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._talismanUID;
		
		if(item_uid != -1) {
			// Builds a temporary item UI object only to read its _ItemAttribute, then removes it
			// immediately so it is not left in the scene.
			GameObject objTalisIcon = MonoSingleton<Zombie>.instance.GetItemInfoUI(item_uid,Zombie.ITEM_UI_TYPE.TYPE_S);
			EquipTalisman = objTalisIcon.GetComponent<ItemInfoUI>()._ItemAttribute;
			Object.DestroyImmediate(objTalisIcon);
		}
		
		
		_Name1.text = CSVLoader<GameTextTable>.instance.GetData()[name].desc;	
		_Level1.text = "Lv" + level.ToString();
		// The portrait sprite name is built from the character ID, e.g. ID 103 gives "team_L_103".
		_Pic1.spriteName = "team_L_" + index.ToString();
		exp01.fillAmount = t;
		_Class1.spriteName = MonoSingleton<Zombie>.instance.GetJobSpriteName(index);
		
		// An attribute outside 1–5 still shows the pendant, but GetTalismanSpriteName returns an
		// empty sprite name for it.
		if(EquipTalisman != -1) {
			_pandent1.SetActive(true);
			_pandent1.GetComponent<UISprite>().spriteName = GetTalismanSpriteName(EquipTalisman);
		}else{
			_pandent1.SetActive(false);
		}
		
		index = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._charID;
		name = CSVLoader<CharTable>.instance.GetData()[index].name_Id;
		level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._level;
		exp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._exp;
		nowexp = CSVLoader<ExpTable>.instance.GetData()[level].Exp;
		maxexp = CSVLoader<ExpTable>.instance.GetData()[level + 1].Exp;
		t = (exp - nowexp) / (maxexp - nowexp); 
		EquipTalisman = -1;
				
		item_uid  = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._talismanUID;
		
		if(item_uid != -1) {
			GameObject objTalisIcon = MonoSingleton<Zombie>.instance.GetItemInfoUI(item_uid,Zombie.ITEM_UI_TYPE.TYPE_S);
			EquipTalisman = objTalisIcon.GetComponent<ItemInfoUI>()._ItemAttribute;
			Object.DestroyImmediate(objTalisIcon);
		}
		
		_Name2.text = CSVLoader<GameTextTable>.instance.GetData()[name].desc;	
		_Level2.text = "Lv" + level.ToString();
		_Pic2.spriteName = "team_L_" + index.ToString();
		exp02.fillAmount = t;
		_Class2.spriteName = MonoSingleton<Zombie>.instance.GetJobSpriteName(index);
				
		if(EquipTalisman != -1) {
			_pandent2.SetActive(true);
			_pandent2.GetComponent<UISprite>().spriteName = GetTalismanSpriteName(EquipTalisman);
		}else{
			_pandent2.SetActive(false);
		}
		
		index = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._charID;
		name = CSVLoader<CharTable>.instance.GetData()[index].name_Id;
		level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._level;
		exp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._exp;
		nowexp = CSVLoader<ExpTable>.instance.GetData()[level].Exp;
		maxexp = CSVLoader<ExpTable>.instance.GetData()[level + 1].Exp;
		t = (exp - nowexp) / (maxexp - nowexp); 
		EquipTalisman = -1;
				
		item_uid  = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._talismanUID;
		
		if(item_uid != -1) {
			GameObject objTalisIcon = MonoSingleton<Zombie>.instance.GetItemInfoUI(item_uid,Zombie.ITEM_UI_TYPE.TYPE_S);
			EquipTalisman = objTalisIcon.GetComponent<ItemInfoUI>()._ItemAttribute;
			Object.DestroyImmediate(objTalisIcon);
		}
		
		_Name3.text = CSVLoader<GameTextTable>.instance.GetData()[name].desc;	
		_Level3.text = "Lv" + level.ToString();
		_Pic3.spriteName = "team_L_" + index.ToString();
		exp03.fillAmount = t;
		_Class3.spriteName = MonoSingleton<Zombie>.instance.GetJobSpriteName(index);
		
		if(EquipTalisman != -1) {
			_pandent3.SetActive(true);
			_pandent3.GetComponent<UISprite>().spriteName = GetTalismanSpriteName(EquipTalisman);
		}else{
			_pandent3.SetActive(false);
		}
		
		index = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._charID;
		name = CSVLoader<CharTable>.instance.GetData()[index].name_Id;
		level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._level;
		exp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._exp;
		nowexp = CSVLoader<ExpTable>.instance.GetData()[level].Exp;
		maxexp = CSVLoader<ExpTable>.instance.GetData()[level + 1].Exp;
		t = (exp - nowexp) / (maxexp - nowexp); 
		EquipTalisman = -1;
				
		item_uid  = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._talismanUID;
		
		if(item_uid != -1) {
			GameObject objTalisIcon = MonoSingleton<Zombie>.instance.GetItemInfoUI(item_uid,Zombie.ITEM_UI_TYPE.TYPE_S);
			EquipTalisman = objTalisIcon.GetComponent<ItemInfoUI>()._ItemAttribute;
			Object.DestroyImmediate(objTalisIcon);
		}
		
		_Name4.text = CSVLoader<GameTextTable>.instance.GetData()[name].desc;	
		_Level4.text = "Lv" + level.ToString();
		_Pic4.spriteName = "team_L_" + index.ToString();
		exp04.fillAmount = t;
		_Class4.spriteName = MonoSingleton<Zombie>.instance.GetJobSpriteName(index);
		
		if(EquipTalisman != -1) {
			_pandent4.SetActive(true);
			_pandent4.GetComponent<UISprite>().spriteName = GetTalismanSpriteName(EquipTalisman);
		}else{
			_pandent4.SetActive(false);
		}
		
		
		// Asks OnTalismanSetEffet again, which re-creates and destroys each slot's talisman UI
		// object a second time.
		if(OnTalismanSetEffet() == true){
			_ExpBack1.GetComponent<UISprite>().spriteName = "team_L_pendant_on";
			_ExpBack2.GetComponent<UISprite>().spriteName = "team_L_pendant_on";
			_ExpBack3.GetComponent<UISprite>().spriteName = "team_L_pendant_on";
			_ExpBack4.GetComponent<UISprite>().spriteName = "team_L_pendant_on";
		}else{
			_ExpBack1.GetComponent<UISprite>().spriteName = "team_L_pendant_off";
			_ExpBack2.GetComponent<UISprite>().spriteName = "team_L_pendant_off";
			_ExpBack3.GetComponent<UISprite>().spriteName = "team_L_pendant_off";
			_ExpBack4.GetComponent<UISprite>().spriteName = "team_L_pendant_off";
		}
	}
	
	/// <summary>
	/// Returns true only when all four slots hold a talisman with the same attribute. It clears
	/// UserDataMgr's TalismanSetEffect list first, on every call.
	/// </summary>
	public bool OnTalismanSetEffet() {
		
		
		bool returnOn = false;
		
		MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.Clear();
				
		
		System.Collections.Generic.List<int> tlismanList = new System.Collections.Generic.List<int>();
		
		// Collects exactly four attributes, using -1 for any empty slot.
		for(int i = 0; i < 4; ++i) {
			
			int EquipTalisman = -1;
		
			int item_uid  = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._talismanUID;
			if(item_uid != -1) {
				GameObject objTalisIcon = MonoSingleton<Zombie>.instance.GetItemInfoUI(item_uid,Zombie.ITEM_UI_TYPE.TYPE_S);
				EquipTalisman = objTalisIcon.GetComponent<ItemInfoUI>()._ItemAttribute;
				Object.DestroyImmediate(objTalisIcon);
			}
			tlismanList.Add(EquipTalisman);
		}
		
		// The first three comparisons already force all four to match. For example, [2,2,2,2]
		// gives true, while [2,2,2,-1] and [-1,-1,-1,-1] give false.
		if(tlismanList[0] == tlismanList[1] &&
			tlismanList[1] == tlismanList[2] &&
			tlismanList[2] == tlismanList[3] &&
			tlismanList[3] == tlismanList[0]) {
			
				if(tlismanList[0]  != -1) {
					returnOn = true;
				}
		}else {
			returnOn = false;	
		}
			
			
		return returnOn;
	}
	
	/// <summary>
	/// Maps attribute 1–5 to a pendant sprite name; any other number returns string.Empty.
	/// </summary>
	private string GetTalismanSpriteName(int number) {
		string returnSprite = string.Empty;	
		
		switch(number) {
			case 1:
				returnSprite = "pendant_iron";
				break;
			case 2:
				returnSprite = "pendant_sapphire";
				break;
			case 3:
				returnSprite = "pendant_ruby";
				break;
			case 4:
				returnSprite = "pendant_topaz";
				break;
			case 5:
				returnSprite = "pendant_onyx";
				break;
		}
		return returnSprite;
	}
	
	
	/// <summary>
	/// The first call opens selection mode; the next call closes it through ResetInfo and restores
	/// btnAdd's normal collider.
	/// </summary>
	private void SquadSelect() {
		if(addCancel != true) {
			addCancel = true;
			imgSel01.gameObject.SetActive(true);
			imgSel02.gameObject.SetActive(true);
			imgSel03.gameObject.SetActive(true);
			imgSel04.gameObject.SetActive(true);
		
			// Restarts each highlight's alpha tween from its start, so it replays every time
			// selection mode opens.
			imgSel01.gameObject.GetComponent<TweenAlpha>().Reset();
			imgSel02.gameObject.GetComponent<TweenAlpha>().Reset();
			imgSel03.gameObject.GetComponent<TweenAlpha>().Reset();
			imgSel04.gameObject.GetComponent<TweenAlpha>().Reset();
			
			_Pic1.gameObject.transform.collider.enabled = true;
			_Pic2.gameObject.transform.collider.enabled = true;
			_Pic3.gameObject.transform.collider.enabled = true;
			_Pic4.gameObject.transform.collider.enabled = true;
			
			// Enlarges btnAdd's collider far past the button while selecting; both exit paths set
			// it back to 197 by 76 centred at (0, 0, -2).
			btnAdd.gameObject.GetComponent<BoxCollider>().center = new Vector3(-220f, 315f, -10f);
			btnAdd.gameObject.GetComponent<BoxCollider>().size = new Vector3(30000f, 1600f, 0f);
			
			shadowIMG.SetActive(true);
		}else {
			ResetInfo();
			
			addCancel = false;
			btnAdd.gameObject.GetComponent<BoxCollider>().center = new Vector3(0f,0f,-2f);
			btnAdd.gameObject.GetComponent<BoxCollider>().size = new Vector3(197f,76f,0f);
		}
	}
	
	/// <summary>
	/// obj is matched against the four portrait objects; any other object leaves slotIndex at -1.
	/// </summary>
	private void ChangeSquad(GameObject obj) {
		
		int slotIndex = -1;
		
		if(obj == _Pic1.gameObject) {
			slotIndex = 0;
		}else if(obj == _Pic2.gameObject) {
			slotIndex = 1;
		}else if(obj == _Pic3.gameObject) {
			slotIndex = 2;
		}else if(obj == _Pic4.gameObject) {
			slotIndex = 3;
		}
		// When obj is not a portrait, no request is sent, but the shadow, btnAdd collider and
		// addCancel below are still reset. Highlights and portrait colliders stay as they were.
		if(slotIndex != -1) {
			
			imgSel01.gameObject.SetActive(false);
			imgSel02.gameObject.SetActive(false);
			imgSel03.gameObject.SetActive(false);
			imgSel04.gameObject.SetActive(false);
			
			_Pic1.gameObject.transform.collider.enabled = false;
			_Pic2.gameObject.transform.collider.enabled = false;
			_Pic3.gameObject.transform.collider.enabled = false;
			_Pic4.gameObject.transform.collider.enabled = false;
			
			// The character to place comes from the playerIndex of UISquad_List's selected item,
			// so selectObject must be set with a UISquad_Item.
			int charID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex)._charID;
			int orgSlotIndex = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetCharSlotNum(charID);
			
			// -1 means the character is not in any slot yet, so only the target slot and the
			// character are sent.
			if(orgSlotIndex == - 1) {
				MonoSingleton<NordeRenProtocol>.instance.SendUserSlot(slotIndex,charID);
			}else {
				// The character already in the target slot is sent together with the moving
				// character's current slot.
				int targetCharID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(slotIndex)._charID;
				MonoSingleton<NordeRenProtocol>.instance.SendUserSlot(slotIndex, charID,orgSlotIndex,targetCharID);
			}

		}
		shadowIMG.SetActive(false);
		btnAdd.gameObject.GetComponent<BoxCollider>().center = new Vector3(0f,0f,-2f);
		btnAdd.gameObject.GetComponent<BoxCollider>().size = new Vector3(197f,76f,0f);
		
		addCancel = false;
	}
}
