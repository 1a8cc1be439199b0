/*
 * List page for choosing special rules. Open switches to the Debug_RTPvP2SpecialRule mode, and on
 * the first Update after the page turns on, the scroll list is rebuilt, its scroll bar shown and
 * its position reset.
 */
using UnityEngine;
using System;

public partial class DebugAPIPageManager : ManagerPageBase {

    [Serializable]
    public class DataPageDebugSpecialRule
    {
        public InfiniteScrollDebugSpecialRuleList list;   // アイテム表示用のスクロールリスト
    }

    class PageDebugSpecialRule : PageBase
	{
		DataPageDebugSpecialRule pageUnitMenu { get { return dapim.dataPageDebugSpecialRule; } }

		public PageDebugSpecialRule(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }

        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.Debug_RTPvP2SpecialRule, false, false);
        }

        public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
            base.End();
            // The scroll bar is hidden on End and shown again at the next opening.
            pageUnitMenu.list.SetActiveScrollBar(false);
        }

		public override void Update()
		{
			base.Update ();
			if (isOnChanged && isOn) {
                // The table can be dragged only when the tutorial is not open.
                pageUnitMenu.list.table.SetMoving(!mpb.ed.isTutorialOpen);
                pageUnitMenu.list.Initialize();
                pageUnitMenu.list.SetActiveScrollBar(true);
                pageUnitMenu.list.ResetScrollPosition();
            }
        }

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Debug_RTPvP2SpecialRule == transitMode;
		}
	}
}
