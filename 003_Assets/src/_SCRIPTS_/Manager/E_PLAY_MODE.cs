// 플레이 모드. 번호 = item_drop 줄 (NPCController.ItemDropp)
public enum E_PLAY_MODE
{
	E_PLAY_NONE = 0,
	E_PLAY_RANDOMMISSION = 1,
	E_PLAY_SURVIVAL = 2,
	E_PLAY_MULTIPLAY = 3,
}
