// 리더와 스쿼드 상수
public static class ReaderDataTable
{
	public const int ZP_MAX_SQUAD = 4;		// 리더 + 스쿼드 3
}
