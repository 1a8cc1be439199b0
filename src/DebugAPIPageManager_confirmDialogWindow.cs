/*
 * Confirm dialog page that turns on the collider of the common transparent filter object in Start
 * and turns it off in End. The two calls must stay paired, or the collider stays active after the
 * dialog closes.
 */
using UnityEngine;
using System;

public partial class DebugAPIPageManager : ManagerPageBase {
    [Serializable]
    public class PageConfirmDialogWindow : PageBase
    {
        public PageConfirmDialogWindow(ManagerPageBase mpb, Transform root)
            : base(mpb, root) { }
        public override void Start()
        {
            base.Start();
            //フィルター用の透明オブジェクトのColliderをアクティブにする
            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
        }

        public override void End()
        {
            base.End();
            //フィルター用の透明オブジェクトのColliderを非アクティブにする
            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
        }

        public override void Update()
        {
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_ConfirmDialogWindow == transitMode;
        }
    }
}
