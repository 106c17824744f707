// UserGameInfo.playGameData 번호 (AchievementTable.gameDataID 와 같은 번호, MainLogic.GetKillCount)
public enum PLAYGAME_LOG
{
	ENEMY_KILL = 11,
	NPC_Kaboom_Kill = 44,
	NPC_OnehandHammer_Kill = 45,
	NPC_Guardian_Kill = 49,
	NPC_Infected_Kill = 52,
	NPC_JumpingZombie_Kill = 53,
}
