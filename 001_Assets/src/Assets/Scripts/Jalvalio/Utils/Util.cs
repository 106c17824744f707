/*
 * Turns loosely typed values into strings and numbers, giving an empty string or 0 where other
 * code would throw.
 */
using System;

namespace Jalvalio.Utils
{
	public static class Util
	{
		public static string parseString(object val) {
			return val == null ? string.Empty : val.ToString();
		}

		public static int parseInt(object val) {
			if (val is int) return (int)val;
			// The long is cast with no range check, so 4294967297 wraps to 1.
			if (val is long) return (int)(long)val;
			int result;
			// Any other value goes through ToString and Trim, so " 42 " gives 42, while "4.2" or
			// null gives 0.
			return int.TryParse(parseString(val).Trim(), out result) ? result : 0;
		}

		public static long parseLong(object val) {
			if (val is long) return (long)val;
			if (val is int) return (int)val;
			long result;
			return long.TryParse(parseString(val).Trim(), out result) ? result : 0;
		}

		public static bool isNullOrEmpty(string val) {
			return string.IsNullOrEmpty(val);
		}
	}
}
