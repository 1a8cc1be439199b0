/*
 * Page for choosing which list to extend. It only passes Start, End and Update to the base page
 * and is active in the Debug_ListExtendSelect mode.
 */
using UnityEngine;
using Net;

public partial class DebugAPIPageManager : ManagerPageBase {
    private class PageExtendListSelect : PageBase
    {
        public PageExtendListSelect(ManagerPageBase mpb, Transform root)
            : base(mpb, root) { }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_ListExtendSelect == transitMode;
        }
    }
}
