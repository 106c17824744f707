// 스테이지 클리어 비트 (UserGameInfo.missionList 값에 OR)
public enum E_MISSION_CLEAR
{
	E_CLEAR = 1,
}
