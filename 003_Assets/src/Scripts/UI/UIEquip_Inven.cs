using UnityEngine;

// 장비 화면 인벤토리: 지금 보이는 목록 (무기, 부품, 펜던트)
public class UIEquip_Inven : MonoSingleton<UIEquip_Inven> {

	public enum E_MODE_LIST {
		E_MODE_WEAPON,
		E_MODE_PARTS,
		E_MODE_PENDENT,
	}

	public E_MODE_LIST currentMode = E_MODE_LIST.E_MODE_WEAPON;
}
