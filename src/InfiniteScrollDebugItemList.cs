/*
 * Sizes the scroll list from the item components under its table and sets scrollbar depths to 200.
 */
using UnityEngine;

public class InfiniteScrollDebugItemList : InfiniteScrollBase
{
	public void InitializeItemList()
	{
		int countNum = base.table.GetComponentsInChildren<InfiniteScrollItemBase>().Length;
		base.SetItemSizeParameter(countNum);
		this.ScrollBarClass.bar.depth = 200;
		this.ScrollBarClass.knob.depth = 200;
	}
}
