/*
 * Thin component that forwards a list of stage entries to its attached scrolling list for sorting
 * and display.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfScrlTCharaStage : MonoBehaviour {
	public InfScrlTCharaStageList scrollList;
	public InfScrlTCharaStageList infScrlTCharaStageList { get { return scrollList; } }

	public void Initialize(List<ExternalData.TokkouStageInChara> _tokkouStage)
	{
		scrollList.Initialize(_tokkouStage);
	}
}
