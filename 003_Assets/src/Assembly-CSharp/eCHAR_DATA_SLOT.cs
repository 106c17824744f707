// UserGameInfo.GetSlot 번호
public enum eCHAR_DATA_SLOT
{
	ACTIVE = 0,		// 리더
}
