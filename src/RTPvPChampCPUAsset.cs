using System.Collections.Generic;

/// <summary>
/// リーグCPU対戦相手のデータ
/// </summary>
public class RTPvPChampCPUAsset
{
	/// <summary>
	/// The CPU opponents of each region code.
	/// </summary>
	[System.Serializable]
	public class RTPvPChampCPUList : Dictionary<int, List<RTPvPChampCPUData>>
	{
	}
}
