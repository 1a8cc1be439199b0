/*
 * Runtime stage list. The asset constructor clones each record, so edits do not reach the asset;
 * the indexer and Length read the list directly.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StageList
{
	public List<StageData> stageList = new List<StageData>();
	public StageList(){}

	public StageList( StageListAsset stageList )
	{
		foreach (StageDataAsset stage in stageList.stageList)
		{
			this.stageList.Add( stage.data.Clone());
		}
	}

	public StageData this[int index]
	{
		get { return stageList[index]; }
	}

	public int Length
	{
		get { return stageList.Count;}
	}	
}
