/*
 * Adds a description tag that lays out one unit icon per script argument in a UIGrid. It then
 * sizes the tag's widget and box collider to cover the grid. Destroy removes the icons again.
 */
using UnityEngine;
using System.Collections.Generic;

public class DescriptionUnitIconGrid : CommonDescriptionTagScript 
{
		public GameObject		unitIconBasePrefab;
		public GameObject		unitIconTextruePrefab;
		public Transform		unitIconParent;

		protected List<UnitIconBase> unitIconBases = new List<UnitIconBase>();


		public override void Create (params string[] scripts) {
				base.Create (scripts);
				if(null!=scripts) {

						// 各種リストアイコンを作成.
						foreach (var script in scripts) {
								UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconParent);
								unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab, unitIconBase.transform);
								// Each argument must be a numeric unit id, because uint.Parse
								// throws on anything else.
								unitIconBase.EditUnitData(uint.Parse(script));
								this.unitIconBases.Add(unitIconBase);
						}

						// グリッドの大きさ取得.
						UIGrid unitIconParentGrid = this.unitIconParent.GetComponent<UIGrid>();
						// Reposition lays the new children out before the size is worked out.
						unitIconParentGrid.Reposition();

						// This is a ceiling division that gives the row count. For example, 7
						// icons with maxPerLine 3 give 2 full rows plus 1, so 3 rows.
						int lineMax = scripts.Length / unitIconParentGrid.maxPerLine;
						lineMax += (scripts.Length % unitIconParentGrid.maxPerLine > 0) ? 1 : 0;

						// The width always spans a full row, even when there are fewer icons than
						// maxPerLine.
						_widget.width = (int)unitIconParentGrid.cellWidth * unitIconParentGrid.maxPerLine;
						_widget.height = (int)unitIconParentGrid.cellHeight * lineMax;

						BoxCollider bollider = base.gameObject.GetComponent<BoxCollider>();
						bollider.size = new Vector3(this._widget.width, this._widget.height);
				}
		}
		
		public override void Destroy ()
		{
				base.Destroy ();
				NGUITools.DestroyChildren(this.unitIconParent);
				this.unitIconBases.Clear();
		}
}
