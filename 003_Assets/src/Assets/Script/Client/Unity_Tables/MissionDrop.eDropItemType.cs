// sData.dropItemType[] 값 (MissionReward.E_TYPE_ITEM 와 같은 번호)
public partial class MissionDrop
{
	public enum eDropItemType
	{
		WEAPON = 2,
		PARTS = 3,
		PENDANT = 4,	// 부적
		ITEM = 5,		// 탄환 상자
	}
}
