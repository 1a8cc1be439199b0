/*
 * Serializable container for TtPData entries, starting as an empty list rather than null.
 */
using System.Collections.Generic;

/// <summary>
/// TtPデータ一覧
/// </summary>
[System.Serializable]
public class TtPDataList
{
	public List<TtPData> TtPDatas = new List<TtPData>();
}
