// 게임 중 포인트 상점 아이템
public enum E_POINTSHOP_ITEM
{
	E_AED = 27,
	E_BOMB = 28,
	E_COIN_BOOSTER = 29,
	E_EXP_BOOSTER = 30,
}
