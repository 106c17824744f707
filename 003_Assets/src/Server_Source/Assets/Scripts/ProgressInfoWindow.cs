using UnityEngine;

// 게임 중 미션 진행 창 (MissionResultUI 가 만든다): 큰 창 (처치) 또는 작은 창 (찾기), 진행 수 "지금/목표"
public class ProgressInfoWindow : MonoBehaviour
{
	public enum MISSION_INFO_TYPE
	{
		LARGE,
		SMALL,
	}

	public GameObject _LargeWindow;
	public GameObject _SmallWindow;

	public UISprite _L_MissionIcon;
	public UILabel _L_TitleName;
	public UISprite _L_ZombieInfoSprite;
	public UILabel _L_Progress;

	public UISprite _S_Missionicon;
	public UILabel _S_TitleName;
	public UILabel _S_Progress;

	private MISSION_INFO_TYPE _type = MISSION_INFO_TYPE.SMALL;

	public void ShowWindow(MISSION_INFO_TYPE type)
	{
		_type = type;
		_LargeWindow.SetActive(type == MISSION_INFO_TYPE.LARGE);
		_SmallWindow.SetActive(type == MISSION_INFO_TYPE.SMALL);
	}

	public void UpdateProgress(int cur, int max)
	{
		UILabel label = (_type == MISSION_INFO_TYPE.LARGE) ? _L_Progress : _S_Progress;
		label.text = string.Format("{0}/{1}", cur, max);
	}
}
