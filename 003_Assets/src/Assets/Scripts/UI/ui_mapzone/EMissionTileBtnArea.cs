// Zombie._CurMissionTileBtnArea 로 비교 (UI_MAPZONE_TEST.BTN_AREA 값)
public static class EMissionTileBtnArea
{
	public const UI_MAPZONE_TEST.BTN_AREA MISSION_BTN = UI_MAPZONE_TEST.BTN_AREA.MISSION_BTN;
}
