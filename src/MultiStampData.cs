/// <summary>
/// マルチスタンプデータ: a stamp the player may send from startRank on; enabled 0 hides it, and
/// stamps are listed by sortNo.
/// </summary>
public class MultiStampData
{
	public uint id;
	public int enabled;
	public uint imageId;
	public uint startRank;
	public int sortNo;
}
