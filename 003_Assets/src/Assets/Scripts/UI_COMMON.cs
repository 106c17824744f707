using UnityEngine;

// 로비 공용 윗줄 (UIPageMGR 의 "UI_COMMON" 페이지): 리더, 하트 충전 남은 시간, 아이템 배경, 파견 메뉴
public class UI_COMMON : MonoSingleton<UI_COMMON>
{
	public int _LeaderCharID = -1;			// 슬롯 0 캐릭터 (UI_LOBBY 가 정함)
	public float _CurRemainTime = 0.0f;		// 다음 하트까지 남은 초
	public GameObject _ItemBack;
	public UIToggle _TutorialToggle;
	public UI_MAPZONE_DispatchMenu _DispatchMenu;

	public void SetItemBack(bool isShow)
	{
		_ItemBack.SetActive(isShow);
	}

	public void SetTutorialTogleBack()
	{
		_TutorialToggle.value = false;
	}

	// 파견 정보가 바뀌었다: 파견 칸을 다시 채운다
	public void ResetDispatchMenu()
	{
		_DispatchMenu.OnRecvDispatchInfoReset();
	}
}
