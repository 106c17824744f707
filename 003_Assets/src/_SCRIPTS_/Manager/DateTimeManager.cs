using System;
using Jalvalio.Utils;
using UnityEngine;

// 시간 계산 (서버 시간 문자열, 두 시각의 차이, 초 <-> 분:초)
public class DateTimeManager : MonoSingleton<DateTimeManager>
{
	public struct ZDiffTime
	{
		public int Day;
		public int Hour;
		public int Minute;
		public int Second;
		public int Millisecond;
	}

	// 서버 시간 "yyyy-MM-dd HH:mm:ss" -> DateTime.Ticks
	public long NordeRenTimeToTick(string time)
	{
		return TimeUtils.getServerTimeToDate(time).Ticks;
	}

	// 두 시각의 차이 (순서 무관)
	public ZDiffTime GetTimeLag(DateTime from, DateTime to)
	{
		TimeSpan lag = (to - from).Duration();
		ZDiffTime diff;
		diff.Day = lag.Days;
		diff.Hour = lag.Hours;
		diff.Minute = lag.Minutes;
		diff.Second = lag.Seconds;
		diff.Millisecond = lag.Milliseconds;
		return diff;
	}

	// 차이 -> 초
	public float GetZDiffTimeToFloat(ZDiffTime diff)
	{
		return ((diff.Day * 24f + diff.Hour) * 60f + diff.Minute) * 60f + diff.Second + diff.Millisecond / 1000f;
	}

	// 초 -> 분 (나머지 초는 GetHeratTimerToSecond)
	public int GetHeratTimerToMinute(float seconds)
	{
		return (int)seconds / 60;
	}

	public int GetHeratTimerToSecond(float seconds)
	{
		return (int)seconds % 60;
	}
}
