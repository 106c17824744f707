// 랜덤 미션 결과. 클리어는 E_MISSION_CELAR 로 보내고 E_CLEAR 로 보상하므로 같은 값
public enum E_RANDOMMISSION_CLEAR
{
	E_CLEAR = 0,
	E_MISSION_CELAR = E_CLEAR,
	E_MISSION_FAIL = 1,
}
