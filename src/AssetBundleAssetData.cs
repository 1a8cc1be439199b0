/// <summary>
/// アセットバンドルリストの1件
/// </summary>
[System.Serializable]
public class AssetBundleAssetData
{
	public string asset_path;
	public string asset_name;
	// Hash128 text
	public string hash;
	public int version;
	public uint crc;
	// unix time of the bundle
	public int utc;
	public long size;
	// downloads left to try again without asking
	public int auto_retry;

	public AssetBundleAssetData()
	{
	}

	public AssetBundleAssetData(string _asset_path, string _asset_name, string _hash, int _version, uint _crc, int _utc, long _size)
	{
		asset_path = _asset_path;
		asset_name = _asset_name;
		hash = _hash;
		version = _version;
		crc = _crc;
		utc = _utc;
		size = _size;
	}
}
