/*
 * Lays out drop icons in rows. Init removes the rows from the previous call, creates a new
 * horizontal UIGrid child for each run of icons, and spawns one icon for each entry with a
 * positive count.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitDropIconList : MonoBehaviour
{
	// =====定数・定義=====

	// =====パブリック=====
	public GameObject dropIconPrefab;
	public UIGrid uiGrid;

	// =====プライベート=====
	List<Transform> listParents = new List<Transform>();

	// =====ライフサイクル=====
	public void ClearGridData ()
	{
		for (int i = 0; i < listParents.Count; i++) {
			DestroyObject (listParents[i].gameObject);
		}
		listParents.Clear ();
	}

	public void Init (List<int> _rares, List<int> _count)
	{
		ClearGridData ();

		Transform parentTransform = null;
		UIGrid buf_grid = null;

		int idx = 0;
		for(int i = 0; i < _rares.Count; i++){
			if(_count[i] < 1){
				continue;
			}

			// A new row starts when i is a multiple of 5, counted over all entries including
			// skipped ones, so a row can hold fewer than five icons. For example, counts
			// {0,1,1,1,1,1} put four icons in the first row and one in the second.
			int j = i % 5;
			if(j == 0 || parentTransform == null){
				if(buf_grid){
					buf_grid.enabled = true;
				}

				// オブジェクト生成
				GameObject go_parent = new GameObject ("ParentList" + idx);
				parentTransform = go_parent.transform;
				parentTransform.parent = base.transform;
				parentTransform.localPosition = Vector3.zero;
				parentTransform.localScale = Vector3.one;
				listParents.Add (parentTransform);
				// グリット設定
				buf_grid = go_parent.AddComponent<UIGrid> ();
				buf_grid.arrangement = UIGrid.Arrangement.Horizontal;
				buf_grid.cellWidth = 100;
				buf_grid.cellHeight = 100;
				buf_grid.pivot = UIWidget.Pivot.Center;
			}

			UnitDropIconBase icon = ResourceManager.CreateObject<UnitDropIconBase> (dropIconPrefab, parentTransform);
			icon.Init (_rares[i], _count[i]);
		}

		// データが無ければ非表示になってそのままなのでグリッドが残っていたら再表示
		if(uiGrid){
			uiGrid.enabled = true;
		}
	}
}
