/*
 * Debug album page that shows enabled album units, 25 to a page. On the first Update after the
 * page turns on, PageModBook rebuilds the unit list and a matching list of registration flags from
 * the album data. setPage then rebuilds the 25 icon slots starting at iconNo and grays units that
 * are not registered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DebugAPIPageManager : ManagerPageBase
{

	[Serializable]
	public class DataPageModBookParam
	{
		public GameObject unitIconBasePrefab;
		public GameObject unitIconTextruePrefab;

		public GameObject unitIconPanel;
		public BoxCollider unitIconPanelCollider;
		public UILabel page;
		public UILabel pageMax;

		public Transform[] unitIconParent = new Transform[25];

		public UnitIconBase[] unitIconBase = new UnitIconBase[25];

		public int iconNo;
		public readonly int iconMax = 25;

		public List<Unit> units = new List<Unit>();

		/// <summary>
		/// Holds one entry per unit at the same index. Both flags hold the IsAlbumChara result, and
		/// setPage reads the second.
		/// </summary>
		public List<bool[]> registList = new List<bool[]> ();

		public void setPage(int startNo)
		{
			// Page numbers are 1-based and the total rounds up: 26 units give a total of 2, 50
			// give 2, and none gives 0. A startNo of 25 shows page 2.
			page.text = ((startNo / iconMax) + 1).ToString();
			pageMax.text = (units.Count / iconMax + ((units.Count % iconMax == 0)?0:1)).ToString();

			for (int j = 0; j < iconMax; j++)
			{
				if (unitIconBase[j] != null)
				{
					unitIconBase[j].DisableIcon();
				}

				// Every slot gets a new icon and texture each time, after the old icon is
				// disabled.
				unitIconBase[j] = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconParent[j]);
				unitIconBase[j].iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab, unitIconBase[j].transform );

				if (startNo + j >= units.Count)
				{
					// Slots past the last unit are shown empty.
					unitIconBase[j].SetEject(false, -1);
					continue;
				}
				unitIconBase[j].EditUnitData(units[startNo + j]);

				if (!registList [startNo + j] [1]) {
					unitIconBase [j].SetDisableColor (true);
				}
			
			}
		}
	}

	private class PageModBook : PageBase
	{
		DataPageModBookParam pageModBookParam { get { return (mpb as DebugAPIPageManager).dataPageModBookParam; } }

		public PageModBook (ManagerPageBase mpb, Transform root)
			: base (mpb, root)
		{
		}

		public override void Start ()
		{
			base.Start ();
		}

		public override void End ()
		{
			base.End ();
		}

		public override void Update ()
		{
			base.Update ();
			if (isOnChanged && isOn) {
				pageModBookParam.units.Clear ();
				pageModBookParam.registList.Clear ();
				foreach (var unit in mpb.ed.albumUnits.Values) {
					if (unit.enabled) {
						pageModBookParam.units.Add (unit);
						bool flag = mpb.ed.IsAlbumChara (unit.id);
						pageModBookParam.registList.Add (new bool[]{ flag, flag});
					}

				}
				pageModBookParam.setPage (pageModBookParam.iconNo);
			}
		}
        
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_ModBook == transitMode;
        }
    }
}
