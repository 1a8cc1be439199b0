using System.Collections.Generic;

/// <summary>
/// カードのトリミング情報一覧
/// </summary>
[System.Serializable]
public class CardTrimmingController
{
	public List<DataCardTrimming> trimmingDatas = new List<DataCardTrimming>();

	/// <summary>
	/// The unit's trimming for the screen; a unit without one is shown as it is.
	/// </summary>
	public DataCardTrimming GetParam(uint unitId, TrimmingCardType type)
	{
		DataCardTrimming trimming = trimmingDatas.Find(data => data.unitId == unitId && data.type == type);
		if (trimming == null)
		{
			trimming = new DataCardTrimming();
			trimming.unitId = unitId;
			trimming.type = type;
		}
		return trimming;
	}
}
