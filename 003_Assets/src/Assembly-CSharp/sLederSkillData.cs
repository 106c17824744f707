// 배운 리더 스킬 하나 (UserGameInfo.leaderSkill, 키 = 서버 UID)
public class sLederSkillData
{
	/// <summary>
	/// Not the server UID; that UID is this entry's dictionary key.
	/// </summary>
	public int skillID;			// ReaderSkillTable 키
	public int skillLevel;
	public int use_char;		// 캐릭터 코드
}
