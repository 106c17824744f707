/// <summary>
/// Groups lobby enum constants. The point-item numbers match E_POINTSHOP_ITEM, and TYPE_QUALITY
/// gives QualitySettings levels.
/// </summary>
public static class DefineStorage
{
	// 포인트 상점 번호 (E_POINTSHOP_ITEM)
	public enum TYPE_POINTITEM
	{
		NONE = 0,
		AED = 27,
		BOMB = 28,
		MONEY = 29,
		EXP = 30,
	}

	// 초
	public enum COUNTTIME
	{
		COUNT0, COUNT1, COUNT2, COUNT3, COUNT4, COUNT5, COUNT6, COUNT7, COUNT8, COUNT9, COUNT10,
	}

	public enum TYPE_CHAR
	{
		CHAR_MIN = 101,
	}

	// QualitySettings 단계
	public enum TYPE_QUALITY
	{
		LOW = 0,
		HIGH = 5,
	}
}
