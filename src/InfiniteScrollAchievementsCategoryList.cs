/*
 * Builds the achievements category list as an infinite scroll. Initialize turns the rank records
 * into list entries, drops the Tutorial category, sorts by sortNo, creates rows only for the first
 * viewCount entries and sizes the scroll area for the full count. While max is at least 1, each
 * Update calls UpdateList, which creates rows for the entries near the current scroll position
 * that have no row yet and then hands off to the base list. UpdateItems rebuilds the whole list
 * from ed.achievementsCategoryDataList.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollAchievementsCategoryList : InfiniteScrollBase {

	public List<InfiniteScrollAchievementsCategoryListItem.AchievementsCategory> achievementsCategorys;

	/// <summary>
	/// リストの初期化.
	/// </summary>
	/// <param name="_categoryRankDataList">表示するリストのデータ.</param>
	public void Initialize(List<AchievementsCategoryRankData> _categoryRankDataList)
	{
		if (!listItemPrefab) return;

		// 基本的にアイテムは削除できないという前提でくみたてるのが良さそう
		SetUniversalClippingPanelMode(UniversalClippingPanel.Mode.Base);
		ResetListItems(false);
		// max counts every input record, Tutorial included, so it can exceed
		// achievementsCategorys.Count; UpdateList checks both bounds.
		this.max = _categoryRankDataList.Count;

		achievementsCategorys = new List<InfiniteScrollAchievementsCategoryListItem.AchievementsCategory>();
		for (int i = 0; i < max; i++)
		{
			var category = (ShinobiAchievementsAsset.AchievementsCategory)_categoryRankDataList[i].category;
			if (category == ShinobiAchievementsAsset.AchievementsCategory.Tutorial)
			{
				continue;
			}

			InfiniteScrollAchievementsCategoryListItem.AchievementsCategory item =
				new InfiniteScrollAchievementsCategoryListItem.AchievementsCategory(i, i, _categoryRankDataList[i]);
			achievementsCategorys.Add(item);
		}

		// 並び替え(サーバのマスタで一応ソートしてるはずだが一応
		achievementsCategorys.Sort( delegate(InfiniteScrollAchievementsCategoryListItem.AchievementsCategory a,
						   					 InfiniteScrollAchievementsCategoryListItem.AchievementsCategory b)
		{
			// Sorts ascending by sortNo: for sortNo 5 and 2 the result is 3, so the entry with 2
			// comes first.
			return (a.data.sortNo - b.data.sortNo);
		});

		for(int i = 0; i < achievementsCategorys.Count; i++)
		{
			// Only the first viewCount rows are created here; UpdateList creates the rest as the
			// list scrolls.
			if(i < table.viewCount)
			{
				SetItem(achievementsCategorys[i], i);
			}
		}

		SetItemSizeParameter(achievementsCategorys.Count);
		ed.achieveCategory = 0;
	}

	public override void Update()
	{
		base.Update();

		if (max < 1) return;
		UpdateList();
	}

    //------------------------------------
    public void UpdateItems()
	{
		this.Initialize(ed.achievementsCategoryDataList);
	}

	public override void UpdateList()
	{
		// スクロール位置のアイテムIDが変わっていない場合、リストの更新を行わない
		int a = GetIdPos(false); // 現在のスクロール位置のアイテムIDを取
		if(this.beforeIdPos == a) { return; } // リスト更新の必要が無ければ返す
		this.beforeIdPos = a;

		// この辺は共通で大丈夫そう
		InfiniteScrollAchievementsCategoryListItem[] items = 
			table.GetComponentsInChildren<InfiniteScrollAchievementsCategoryListItem>();
		// viewCount（最大生成数）とitems.Length（生成された数）の少ない方を使用
		// 要素生成した直後の要素数は必ずしもviewCount通り生成されているとは限らない為
		int count = (table.viewCount < items.Length) ? table.viewCount : items.Length;
		// Covers one row before the scroll position through count rows after it; with a = 4 and
		// count = 6, indices 3 to 9 are checked.
		for (int i = a - 1; i < a + count; i++)
		{
			// この辺も多分共通で大丈夫
			if (i < 0) continue;
			if (i > (max - 1)) continue;
			if (i >= achievementsCategorys.Count) continue;
			
			// List Dataの格納
			var achievements = achievementsCategorys[i];

			// 既にitem生成済みの場合は再生成しない
			bool already = false;
			// A row is made only if no existing row already carries this list number, so scrolling
			// back and forth does not create duplicate rows.
			foreach (var item in items)
			{
				if (item.listNo == i)
				{
					already = true;
				}
			}
			if (already) continue;

			SetItem(achievements, i);
		}

		base.UpdateList();
	}

	/// <summary>
	/// ゲームオブジェクトとスクリプトを生成してデータを格納.
	/// </summary>
	/// <param name="_achievementsCategory">格納するデータ.</param>
	/// <param name="_listNo">要素番.</param>	
	private void SetItem(InfiniteScrollAchievementsCategoryListItem.AchievementsCategory _achievementsCategory, int _listNo)
	{
		GameObject iconObj;	
		iconObj = NGUITools.AddChild(this.table.gameObject, listItemPrefab);

		// Rows stack downward from 0: with cellHeight 100 and cellPadiding 10, list number 3 sits
		// at y = -330.
		Vector3 pos = new Vector3(0, (_listNo * -(this.cellHeight + this.cellPadiding)), 0);
		iconObj.transform.localPosition = pos;
		iconObj.name = _listNo.ToString();

		InfiniteScrollAchievementsCategoryListItem item = 
			iconObj.GetComponent<InfiniteScrollAchievementsCategoryListItem>();

		// If the prefab has no item component or the entry is null, the new object is destroyed
		// and no row is made.
		if (item == null || (_achievementsCategory == null))
		{
			UnityEngine.Object.DestroyObject(iconObj);
			return;
		}
		else
		{
			// The row's fields are set before UpdateTableItem and SetData run.
			item.listNo = _listNo;
			item.achievementsCategory = _achievementsCategory;

			item.mParentTrans = this.table.transform; 
			item.manager = this.gameObject; 
			item.scrollList = this;
			
			item.UpdateTableItem();
			item.SetData();
		}
	}
}
