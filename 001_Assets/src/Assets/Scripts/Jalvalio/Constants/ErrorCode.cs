namespace Jalvalio.Constants
{
	/// <summary>
	/// 클라이언트 오류 코드 (서버 오류는 응답의 error)
	/// </summary>
	public static class ErrorCode
	{
		public const int ERROR_NETWORK = -1;
		public const int ERROR_PARSE = -2;
	}
}
