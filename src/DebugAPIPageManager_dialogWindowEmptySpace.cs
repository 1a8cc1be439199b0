/*
 * Empty-space dialog page that runs the manager's pending openMethod once when it starts and then
 * clears it. End also clears it, so a callback set before opening runs at most once and a stale
 * one is dropped.
 */
using UnityEngine;
using System;

/// <summary>
/// ダイアログウインドウ
/// </summary>
public partial class DebugAPIPageManager : ManagerPageBase {
	
	[Serializable]
	private class PageDialogWindowEmptySpace : PageBase
	{
		public PageDialogWindowEmptySpace(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }

		public override void Start()
		{
			base.Start();
            if (dapm.openMethod != null)
            {
                dapm.openMethod.Invoke();
                dapm.openMethod = null;
            }
        }

		public override void End()
		{
			base.End();
            dapm.openMethod = null;
		}

		public override void Update()
		{
			base.Update();
		}
        
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_DialogWindowEmptySpace == transitMode;
        }
    }
}
