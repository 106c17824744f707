using System;
using System.Globalization;

namespace Jalvalio.Utils
{
	public static class TimeUtils
	{
		public const string SERVER_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// 서버 시간 문자열(yyyy-MM-dd HH:mm:ss)을 DateTime으로. 읽을 수 없으면 현재 시간.
		/// </summary>
		public static DateTime getServerTimeToDate(string time) {
			DateTime date;
			return DateTime.TryParseExact(time, SERVER_TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : DateTime.Now;
		}

		/// <summary>
		/// 밀리초를 HH:mm:ss 로
		/// </summary>
		public static string getMillsToTime(long millis) {
			TimeSpan span = TimeSpan.FromMilliseconds(millis);
			return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
		}
	}
}
