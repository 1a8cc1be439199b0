/*
 * Local-notification categories; 0 is unnamed and Num sits one past the last category.
 */
namespace LocalNotificationDefine
{
	public enum NotificationCategory
	{
		None = -1,
		PvPEnagyMax = 1,
		Num = 2,
	}
}
