/// <summary>
/// リーグのサイクル情報: the seasons of one cycle and its preliminary settings (Japan / Global)
/// </summary>
[System.Serializable]
public class RTPvPChampCycleData
{
	public uint cycleId;
	// アカデミー・公開代表・予選のシーズンID
	public uint seasonId_e;
	public uint seasonId_p;
	public uint seasonId_f;
	public uint prelimTitleId;
	public uint prelimTitleId_Global;
	public uint prelimCount;
	public uint prelimCount_Global;
	public uint prelimViewCount;
	public uint prelimViewCount_Global;
}
