using System;

/// <summary>
/// 時間関連
/// The server's clock comes with every response (CommonData.date); GetNow runs on from it (ServerTime).
/// </summary>
public static class TimeUtility
{
	private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	// 無期限の日時
	private static readonly DateTime STANDING_DATE = new DateTime(9999, 12, 31, 23, 59, 59);

	private static readonly ServerTime serverTime = new ServerTime();

	public static void SetServerTime(DateTime _serverTime)
	{
		// A response without a date leaves the last time in use.
		if (_serverTime == default(DateTime))
		{
			return;
		}
		serverTime.SetServerTime(_serverTime);
	}

	public static DateTime GetNow()
	{
		return serverTime.GetNow();
	}

	public static int GetNowTime()
	{
		return GetUnixTime(GetNow());
	}

	/// <summary>
	/// Seconds since 1970-01-01 00:00 of the date's clock time; no time zone is applied.
	/// </summary>
	public static int GetUnixTime(DateTime _dateTime)
	{
		return (int)(_dateTime - new DateTime(1970, 1, 1)).TotalSeconds;
	}

	public static DateTime GetDateTimeUTC(int _unixTime)
	{
		return UNIX_EPOCH.AddSeconds(_unixTime);
	}

	public static bool isValidTime(int _unixTime)
	{
		return 0 < _unixTime;
	}

	/// <summary>
	/// A date of the server's clock on the device's clock.
	/// </summary>
	public static DateTime CalcTimeDifference(DateTime _serverDate)
	{
		return _serverDate - (GetNow() - DateTime.Now);
	}

	public static DateTime GetStandingDate()
	{
		return STANDING_DATE;
	}

	public static bool IsStandingEvent(DateTime _endDate)
	{
		return STANDING_DATE <= _endDate.AddMilliseconds(-_endDate.Millisecond);
	}

	public static bool IsOpenDateTime(DateTime _openDate, DateTime _endDate)
	{
		DateTime now = GetNow();
		return _openDate <= now && now <= _endDate;
	}

	/// <summary>
	/// The time left until the friend's date: 0 passed, 1 minutes, 2 hours, 3 days.
	/// </summary>
	public static int FriendTimeType(DateTime _date)
	{
		TimeSpan span = _date - GetNow();
		if (span.TotalMinutes < 1.0) return 0;
		if (span.TotalHours < 1.0) return 1;
		if (span.TotalDays < 1.0) return 2;
		return 3;
	}

	/// <summary>
	/// The count of FriendTimeType's unit (minutes, hours or days) left until the date.
	/// </summary>
	public static int FriendTimeData(DateTime _date)
	{
		TimeSpan span = _date - GetNow();
		switch (FriendTimeType(_date))
		{
			case 1: return (int)span.TotalMinutes;
			case 2: return (int)span.TotalHours;
			case 3: return (int)span.TotalDays;
		}
		return 0;
	}

	/// <summary>
	/// The time since the date in its largest unit, through the day, hour and minute formats.
	/// </summary>
	public static string GetFixDate(DateTime _date, string _dayFormat, string _hourFormat, string _minuteFormat)
	{
		TimeSpan span = GetNow() - _date;
		if (1.0 <= span.TotalDays) return string.Format(_dayFormat, (int)span.TotalDays);
		if (1.0 <= span.TotalHours) return string.Format(_hourFormat, (int)span.TotalHours);
		return string.Format(_minuteFormat, Math.Max(0, (int)span.TotalMinutes));
	}

	/// <summary>
	/// As GetFixDate, and the last text for less than a minute.
	/// </summary>
	public static string GetDifferenceDate(DateTime _date, string _dayFormat, string _hourFormat, string _minuteFormat, string _nowText)
	{
		if ((GetNow() - _date).TotalMinutes < 1.0)
		{
			return _nowText;
		}
		return GetFixDate(_date, _dayFormat, _hourFormat, _minuteFormat);
	}
}
