/*
 * Each frame, shows the squad add and weapon buttons only when the selected list item has a
 * playerIndex other than -1. TextSet fills the back button label from GameTextTable.
 */
using UnityEngine;

public class UISquadListMenu : MonoBehaviour {
	
	public GameObject SquadAddBtn;
	public GameObject SquadDelBtn;
	public GameObject LineUpBtn;
	public GameObject WeaponBtn;
	
	public UILabel SquadBtnLbl;
	public UILabel txt_btnEquip;
	public UILabel txt_btnStatus;
	public UILabel txt_btnAdd;
	public UILabel txt_btnBack;
	
	public GameObject LobbySquadSlot;
	
	private bool reset;
	
	void Update () {
		// With nothing selected, both buttons keep whatever state they had before.
		if(MonoSingleton<UISquad_List>.instance.selectObject != null) {
				if(MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex != -1) {
				SquadAddBtn.SetActive(true);
				WeaponBtn.SetActive(true);
			}else
			{
				SquadAddBtn.SetActive(false);
				WeaponBtn.SetActive(false);
			}
		}
	}
	
	void OnEnable() {
	}
	
	private void TextSet() {
		txt_btnBack.text = CSVLoader<GameTextTable>.instance.GetData()[60060].desc;
	}
}
