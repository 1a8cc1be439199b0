/*
 * Dialog window page with no behaviour of its own beyond the base page. It is active only in the
 * Debug_DialogWindow mode, and its on-open branch is empty.
 */
using UnityEngine;

/// <summary>
/// ダイアログウインドウ
/// </summary>
public partial class DebugAPIPageManager : ManagerPageBase {
	
	private class PageDialogWindow : PageBase
	{
		public PageDialogWindow(ManagerPageBase mpb, Transform root)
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
            if (isOnChanged && isOn) {
            }
        }
        
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_DialogWindow == transitMode;
        }
    }
}
