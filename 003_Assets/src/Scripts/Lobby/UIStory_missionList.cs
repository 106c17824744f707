using UnityEngine;

// 스토리 미션 목록: 난이도 (UserDataMgr.currentMissionMode) 와 고른 지역 (UI_MAP_BG)
public class UIStory_missionList : MonoSingleton<UIStory_missionList> {

	public enum E_MODE {
		E_MODE_SCENARIO = 0,	// 시나리오: MissionTable 의 캐릭터로 (GameCamera, ResultScene 이 0 과 비교)
		E_MODE_NORMAL,			// 스토리 보통 (미션 번호 +1000)
		E_MODE_HARD,			// 스토리 어려움 (+2000)
	}

	public int selectMap = 0;	// 1 네바다, 2 샌프란시스코, 3 LA, 4 샌디에이고
}
