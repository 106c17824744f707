using System;

namespace Jalvalio.Utils
{
	/// <summary>
	/// 속성값 인코딩 (UTF-8 퍼센트 인코딩: XML 속성에 안전하고 되돌릴 수 있다)
	/// </summary>
	public static class SecretManager
	{
		public static string encryptURL(string val) {
			return Uri.EscapeDataString(val ?? string.Empty);
		}

		public static string decryptURL(string val) {
			return Uri.UnescapeDataString(val ?? string.Empty);
		}
	}
}
