using UnityEngine;
using System;
using System.Globalization;
using System.IO;

/// <summary>
/// 端末情報
/// The program runs as an Android-type handheld: asset bundles come from the "Android" folder.
/// </summary>
public static class DeviceOptions
{
	public enum DriveType
	{
		DataPath,
		PersistentDataPath,
	}

	public static DeviceType GetDeviceType()
	{
		return DeviceType.Handheld;
	}

	public static string GetPlatformDir()
	{
		return "Android";
	}

	/// <summary>
	/// The device's UTC offset, e.g. "+09:00".
	/// </summary>
	public static string GetTimeZoneData()
	{
		TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
		return (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString(@"hh\:mm");
	}

	public static string getPlatformUserId()
	{
		return string.Empty;
	}

	public static string getAdvertisingID()
	{
		return string.Empty;
	}

	public static string getLocalCurrencyCode()
	{
		return RegionInfo.CurrentRegion.ISOCurrencySymbol;
	}

	public static string getDeviceID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public static bool isRootDevice()
	{
		return false;
	}

	public static bool IsiOSTargetScreenSize(iOSDeviceType _type)
	{
		return false;
	}

	/// <summary>
	/// Free bytes on the drive that holds the path.
	/// </summary>
	public static long getDiskSize(DriveType _type)
	{
		string path = (_type == DriveType.DataPath) ? Application.dataPath : Application.persistentDataPath;
		return new DriveInfo(Path.GetFullPath(path)).AvailableFreeSpace;
	}
}
