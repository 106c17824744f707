using UnityEngine;

// 스쿼드/장비 화면의 캐릭터 목록 ("UI_Squad_List"): 칸마다 캐릭터 번호, 고른 칸 = selectObject
public class UISquad_List : MonoSingleton<UISquad_List> {

	public UISquad_Item[] _items = new UISquad_Item[0];
	public GameObject selectObject;

	void OnEnable() {
		OnRecvCharacterALL();
	}

	void OnRecvCharacterALL() {
		int count = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerCount();
		for (int i = 0; i < _items.Length; i++) {
			_items[i].playerIndex = (i < count) ? i : -1;
		}
		if (selectObject == null && _items.Length > 0) {
			selectObject = _items[0].gameObject;
		}
	}
}
