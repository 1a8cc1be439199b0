/*
 * Stores one local notification's settings, which the second constructor copies and == compares by
 * value.
 */
using System;

namespace LocalNotificationDefine
{
	/// <summary>
	/// One local notification: its kind, text and time. Two params are equal when all four match.
	/// </summary>
	public class NotificationParams
	{
		public NotificationCategory category = NotificationCategory.None;
		public string title = string.Empty;
		public string message = string.Empty;
		public DateTime dateTime;

		public NotificationParams()
		{
		}

		public NotificationParams(NotificationParams _src)
		{
			category = _src.category;
			title = _src.title;
			message = _src.message;
			dateTime = _src.dateTime;
		}

		public static bool operator ==(NotificationParams _a, NotificationParams _b)
		{
			// ReferenceEquals avoids calling this operator recursively; two nulls compare equal,
			// and one null against a non-null compares unequal.
			if (ReferenceEquals(_a, _b)) return true;
			if (ReferenceEquals(_a, null) || ReferenceEquals(_b, null)) return false;
			// Strings compare by content, and DateTime == compares ticks only, so two times that
			// differ just in Kind count as equal.
			return _a.category == _b.category && _a.title == _b.title && _a.message == _b.message && _a.dateTime == _b.dateTime;
		}

		public static bool operator !=(NotificationParams _a, NotificationParams _b)
		{
			return !(_a == _b);
		}
	}
}
