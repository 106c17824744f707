// Zombie._CurMissionTileBtnArea 로 비교 (UI_MAPZONE_TEST.BTN_AREA 값)
public static class EMissionTileBtnArea
{
	// 지도 밖의 미션 버튼: 지도 구역이 없다 (UI_MAPZONE_MissionBrief.OnRescan 이 NONE_ 으로 하는 검사)
	public const UI_MAPZONE_TEST.BTN_AREA MISSION_BTN = UI_MAPZONE_TEST.BTN_AREA.NONE_;
}
