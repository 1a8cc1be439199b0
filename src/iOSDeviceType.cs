/// <summary>
/// iOS端末の画面サイズ種別
/// </summary>
public enum iOSDeviceType
{
	IPad,
	iPadPro3rd,
}
