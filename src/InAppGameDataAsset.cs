/// <summary>
/// アプリ内初回バトルのデータのアセット
/// </summary>
public static class InAppGameDataAsset
{
	/// <summary>
	/// "inappgamedatabin/inappgamedata.bytes"
	/// </summary>
	public static string GetAssetBundlePath()
	{
		// The path is built from GetAssetBundleName, so changing the file name changes both
		// results.
		return "inappgamedatabin/" + GetAssetBundleName();
	}

	public static string GetAssetBundleName()
	{
		return "inappgamedata.bytes";
	}
}
