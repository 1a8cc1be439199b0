/*
 * Mission support page that only passes Start, End and Update to the base page and is active only
 * in the Debug_MissionSupport mode.
 */
using UnityEngine;

public partial class DebugAPIPageManager : ManagerPageBase {

	private class PageMissionSupport : PageBase
	{
		public PageMissionSupport(ManagerPageBase mpb, Transform root)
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
            return TransitMode.Debug_MissionSupport == transitMode;
        }
    }
}
