// 랭킹 요청 종류 = RankInfoPacket 카테고리, 이름 = 응답 메시지
public enum E_NORDEREN_RANK_FUNC
{
	OnRecvRankInfo = 0,
	OnRecvFriendRankInfo = 1,
	OnRecvMyScoreInfo = 2,
	OnRecvMyRankInfo = 3,
	OnRecvBackMyScoreInfo = 102,
	OnRecvBackMyRankInfo = 103,
}
