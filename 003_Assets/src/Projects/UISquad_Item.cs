using UnityEngine;

// 스쿼드 목록의 한 칸: 누르면 UISquad_List 의 선택이 된다
public class UISquad_Item : MonoBehaviour {

	public int playerIndex = -1;	// UserGameInfo.GetPlayer 번호, -1 = 빈 칸

	void OnClick() {
		MonoSingleton<UISquad_List>.instance.selectObject = gameObject;
	}
}
