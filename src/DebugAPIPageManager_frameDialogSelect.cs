/*
 * Frame dialog selection page. On the first Update after it turns on, the scroll list is rebuilt,
 * its scroll bar shown and its position reset, and End hides the scroll bar again.
 */
using UnityEngine;
using System;

public partial class DebugAPIPageManager : ManagerPageBase {

    [Serializable]
    public class DataPageFrameDialogSelect
    {
        public InfiniteScrollDebugFrameDialogList list;   // アイテム表示用のスクロールリスト
    }

    class PageFrameDialogSelect : PageBase
	{
		DataPageFrameDialogSelect pageUnitMenu { get { return dapim.dataPageFrameDialogSelect; } }

		public PageFrameDialogSelect(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }

        public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
            pageUnitMenu.list.SetActiveScrollBar(false);
        }

		public override void Update()
		{
			base.Update ();
			if (isOnChanged && isOn) {
                // Dragging is disabled while the tutorial is open.
                pageUnitMenu.list.table.SetMoving(!mpb.ed.isTutorialOpen);
                pageUnitMenu.list.Initialize();
                pageUnitMenu.list.SetActiveScrollBar(true);
                pageUnitMenu.list.ResetScrollPosition();
            }
        }

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Debug_FrameDialogSelect == transitMode;
		}
	}
}
