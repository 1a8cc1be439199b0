/*
 * Builds the scrolling unit list, five units to a row, and recycles row objects as the user
 * scrolls. One of three Initialize overloads turns its source data into UnitListData entries and
 * calls CreateUnitList. CreateUnitList filters and sorts the entries, and may put an empty entry
 * at the front for the delete button. It then sizes the table and collider and fills the first
 * visible rows. Each frame, LateUpdate calls UpdateList, which builds rows near the scroll
 * position that are not yet cached. ResetSceneBack lays the rows out again from the current list,
 * starting at the scroll position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ガチャ封じ一覧のスクロールリストクラス
/// </summary>
public class InfiniteScrollUnitList : InfiniteScrollBase
{
	/// <summary>
	/// When null, CreateUnitList skips filtering and shows every entry.
	/// </summary>
	private UnitFilter filter = null;

	private InfiniteScrollItemBase.SortType sortType;
	private InfiniteScrollItemBase.SortOrder sortOrder;

	/// <summary>
	/// Children of the table, collected once by CorrectUnitList and reused by index whenever the
	/// first rows are rebuilt.
	/// </summary>
	private List<GameObject> listItems = new List<GameObject>();
	/// <summary>
	/// Holds the same list object as units at the end of Initialize, so it still refers to the
	/// pre-filter list after CreateUnitList replaces units.
	/// </summary>
	private List<InfiniteScrollItemUnitList.UnitListData> unitsOrign = null;
	/// <summary>
	/// Flat list of entries in display order; row n shows the entries at indices n*5 to n*5+4.
	/// </summary>
	public List<InfiniteScrollItemUnitList.UnitListData> units = null;
	/// <summary>
	/// Returns 1 when the transit target is one of the seven select-one modes, the same modes in
	/// which AddSystemIconUI can insert a leading entry, and 0 otherwise or when transitParam is
	/// null.
	/// </summary>
	public int addSystemIconIndex
	{
		get
		{
			int index = 0;
			if(ed.transitParam != null)
			{
				switch((TransitMode)(int)ed.transitParam.to)
				{
					case TransitMode.Unit_LocationSelectOne:
					case TransitMode.Unit_LocationSelectOne_Mission_Solo:
					case TransitMode.Unit_LocationSelectOne_Mission_Host:
					case TransitMode.Unit_LocationSelectOne_Mission_Guest:
					case TransitMode.Unit_PvPSelectOne:
					case TransitMode.Unit_TowerSelectOne:
					case TransitMode.Unit_LeagueSelectOne:		index += 1;	break;
				}
			}
			return index;
		}
	}

	/// <summary>
	/// Inserts an empty entry at index 0 only in the select-one modes and only when _isDeleteButton
	/// is true; it changes the given list itself and returns it.
	/// </summary>
	public List<InfiniteScrollItemUnitList.UnitListData> AddSystemIconUI(List<InfiniteScrollItemUnitList.UnitListData> _units, bool _isDeleteButton)
	{
		if(ed.transitParam != null)
		{
			switch((TransitMode)(int)ed.transitParam.to)
			{
				case TransitMode.Unit_LocationSelectOne:
				case TransitMode.Unit_LocationSelectOne_Mission_Solo:
				case TransitMode.Unit_LocationSelectOne_Mission_Host:
				case TransitMode.Unit_LocationSelectOne_Mission_Guest:
				case TransitMode.Unit_PvPSelectOne:
				case TransitMode.Unit_TowerSelectOne:
				case TransitMode.Unit_LeagueSelectOne:	if(_isDeleteButton) _units.Insert(0, new InfiniteScrollItemUnitList.UnitListData());	break;
			}
		}
		return _units;
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="_mpb">持ち主の ManagerPageBase クラス</param>
	/// <param name="_unitMax">ユーザの最大ユニット数</param>
	/// <param name="_unitList">一覧に表示する味方ユニットデータ</param>
	public void Initialize(ManagerPageBase _mpb, int _unitMax,
						   List<Net.CharaData> _unitList,
						   InfiniteScrollItemBase.SortType _type, InfiniteScrollItemBase.SortOrder _order, UnitFilter _filter)
	{
		mpb = _mpb;
		sortType = _type;
		sortOrder = _order;
		filter = _filter;

		// The mode, sort order and filter are already stored, but without a prefab no list is
		// built and units stays as it was.
		if(listItemPrefab == null) return;

		units = new List<InfiniteScrollItemUnitList.UnitListData>();
		for(int i=0; i<_unitList.Count; ++i)
		{
			var data = _unitList[i];
			var unit = ed.GetUnit(data.chara_id);
			units.Add(new InfiniteScrollItemUnitList.UnitListData(unit, data, 0, new DateTime(), 0));
		}
		// Entries built here get zero and default DateTime values for the last three constructor
		// arguments; the same happens in the other overloads.
		unitsOrign = units;
		CreateUnitList();
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="_mpb">持ち主の ManagerPageBase クラス</param>
	/// <param name="_unitMax">ユーザの最大ユニット数</param>
	/// <param name="_materialList">一覧に表示する素材ユニットデータ</param>
	public void Initialize(ManagerPageBase _mpb, int _unitMax,
						   List<Net.CharaMaterialData> _materialList,
						   InfiniteScrollItemBase.SortType _type, InfiniteScrollItemBase.SortOrder _order, UnitFilter _filter)
	{
		mpb = _mpb;
		sortType = _type;
		sortOrder = _order;
		filter = _filter;

		if(listItemPrefab == null) return;

		units = new List<InfiniteScrollItemUnitList.UnitListData>();
		for(int i=0; i<_materialList.Count; ++i)
		{
			var data = _materialList[i];
			var unit = ed.GetUnit(data.chara_id);
			units.Add(new InfiniteScrollItemUnitList.UnitListData(unit, data, 0, new DateTime(), 0));
		}
		unitsOrign = units;
		CreateUnitList();
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="_mpb">持ち主の ManagerPageBase クラス</param>
	/// <param name="_unitMax">ユーザの最大ユニット数</param>
	/// <param name="_unitList">一覧に表示するユニットデータ</param>
	public void Initialize(ManagerPageBase _mpb, int _unitMax,
						   Dictionary<uint, Unit> _unitList,
						   InfiniteScrollItemBase.SortType _type, InfiniteScrollItemBase.SortOrder _order, UnitFilter _filter)
	{
		mpb = _mpb;
		sortType = _type;
		sortOrder = _order;
		filter = _filter;

		if(listItemPrefab == null) return;

		units = new List<InfiniteScrollItemUnitList.UnitListData>();
		// Dictionary entries carry only Unit data, so each gets an empty CharaData.
		foreach(var data in _unitList.Values) units.Add(new InfiniteScrollItemUnitList.UnitListData(data, new Net.CharaData(), 0, new DateTime(), 0));
		unitsOrign = units;
		CreateUnitList();
	}

	public override void Update()
	{
		base.Update();
	}

	public void LateUpdate()
	{
		// max is at least 1 once CreateUnitList or ResetSceneBack has run, so this waits until the
		// list has been built.
		if(max < 1) return;
		UpdateList();
	}
	/// <summary>
	/// Returns the up to five entries of row _listNo; for example, with 12 entries row 2 holds
	/// indices 10 and 11. It returns an empty list when units is null.
	/// </summary>
	List<InfiniteScrollItemUnitList.UnitListData> GetScrollPositionUnits(int _listNo)
	{
		List<InfiniteScrollItemUnitList.UnitListData> units = new List<InfiniteScrollItemUnitList.UnitListData>();
		int baseUnits = _listNo * 5;
		for(int i=baseUnits; i < (baseUnits+5); ++i)
		{
			if(this.units==null || this.units.Count - 1 < i) break;
			units.Add(this.units[i]);
		}

		return units;
	}

	public override void UpdateList()
	{
		// Starts two rows above the current scroll row so rows just off the top are ready before
		// they come into view.
		var idPos = GetIdPos(false) - 2;
		beforeIdPos = idPos;

		//最大表示する数を求める
		var vc = table.viewCount >= units.Count ? units.Count : table.viewCount;
		// vc caps the row count by units.Count, which only matters for lists shorter than the
		// view.
		for(int j=idPos; j<(idPos+vc); ++j)
		{
			if(j < 0) continue;
			if(j > max-1) continue;

			if(IsCache(j)) continue;

			var di = getDeleteCacheListItem;
			// If no cached item can be reused, the rest of this pass is dropped; missing rows are
			// tried again next frame.
			if(di == null) return;
			var group = SetItem(GetScrollPositionUnits(j), j, getDeleteCacheListItem, sortType);
			AddCacheListItem(group);
		}
	}
	/// <summary>
	/// スクロールに表示するアイテムの作成処理
	/// </summary>
	/// <param name="_units">表示する味方ユニットデータ</param>
	/// <param name="_listNo">リストの番号</param>
	/// <param name="deleteItem">削除するアイテム</param>
	/// <returns>インフィニット・スクロール用の味方ユニットデータリストアイテム</returns>
	private InfiniteScrollItemUnitList SetItem(List<InfiniteScrollItemUnitList.UnitListData> _units, int _listNo, InfiniteScrollItemBase deleteItem, InfiniteScrollItemBase.SortType _type)
	{
		GameObject obj = null;
		// A reused item is moved and refilled, which saves creating a new object.
		if(deleteItem == null) obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		else obj = deleteItem.gameObject;

		//ポジションを設定
		var localPos = new Vector3(0, -80 + _listNo * -(cellHeight + cellPadiding), 0);
		obj.transform.localPosition = localPos;

		obj.name = _listNo.ToString();
		var group = obj.GetComponent<InfiniteScrollItemUnitList>();
		// On a missing component or missing data, the object is destroyed and null is returned to
		// the caller.
		if(group==null || _units == null)
		{
			DestroyObject(obj);
			return null;
		}
		group.listNo = _listNo;
		group.units = _units;
		group.mParentTrans = table.transform;
		group.manager = gameObject;
		group.scrollUnitList = this;
		group.sortType = _type;
		// The list fields are all set before these calls run.
		group.UpdateTableItem();
		group.UpdateIconBaseData();

		return group;
	}

	/// <summary>
	/// ユニット一覧を作成
	/// </summary>
	private void CreateUnitList()
	{
		//既存の出力情報を破棄
		DestroyUnitList();

		// Filtering runs before sorting and before the empty front entry is inserted, so that
		// entry is never filtered out.
		if(filter != null) units = InfiniteScrollItemUnitList.UnitListData.FilterList(units, filter);

		bool isDeleteButton = false;

		// The delete entry is offered only when something is selected, and in most modes only when
		// the selection is not the leader. Battle modes not listed here never show it.
		switch(ed.paramMode)
		{
			case GameConfig.BattleMode.Normal:
			case GameConfig.BattleMode.PvP:
			case GameConfig.BattleMode.Multi:
			case GameConfig.BattleMode.Tower:
			
			if(ed.transitParam != null)
			{
				switch((TransitMode)(int)ed.transitParam.to)
				{
					case TransitMode.Unit_TowerSelectOne:
					isDeleteButton = !ed.IsSelectCharaEmpty();
					break;
					
					case TransitMode.Unit_PvPSelectOne:
					isDeleteButton = !ed.IsSelectPvPLeaderChara() && !ed.IsSelectCharaEmpty();
					break;
					
					default:
					isDeleteButton = !ed.IsSelectLeaderChara() && !ed.IsSelectCharaEmpty();
					break;
				}
			}
			break;
			
			case GameConfig.BattleMode.League:
			if(ed.transitParam != null)
			{
				switch((TransitMode)(int)ed.transitParam.to)
				{
					case TransitMode.Unit_TowerSelectOne:
					isDeleteButton = !ed.IsSelectCharaEmpty();
					break;
					
					default:
					isDeleteButton = !ed.IsSelectLeagueLeaderChara() && !ed.IsSelectCharaEmpty();
					break;
				}
			}
			break;
		}
		
		units = AddSystemIconUI(InfiniteScrollItemUnitList.UnitListData.SortList(units, sortType, sortOrder), isDeleteButton);

		//MAX表示数求める
		var listMax = 0;
		// Row count from entry count: 12 entries give (12-1)/5 = 2, so max = 3; 0 or 1 entries
		// still give max = 1.
		if(units.Count-1 > 0) listMax =  (units.Count-1) / 5;//0から始まるので-1
		max = listMax + 1;

		//高さをContainerに設定
		totalHeight = (cellHeight * max) + (cellPadiding * (max - 1)) + (cellHeight / 2);

		var b = table.GetComponent<Collider>() as BoxCollider;
		b.size = new Vector3(cellWidth, totalHeight, 1f);
		// This puts the collider's top edge half a cell above the table origin; with totalHeight
		// 370 and cellHeight 100 the center is at -185 + 50 = -135.
		b.center = new Vector3(0f, totalHeight * -0.5f + (cellHeight * 0.5f), 0);

		table.totalHeight = totalHeight;

		table.cellHeight = cellHeight;
		contentsHeight = cellHeight +  cellPadiding;

		//出力する情報を作成
		var maxPosition = 0;
		var listItemsIndex = 0;
		// Only the first viewCount rows are built here; UpdateList fills in other rows as the view
		// scrolls.
		for(int i=0; i<table.viewCount; ++i)
		{
			maxPosition = i * 5;
			//アイテム
			List<InfiniteScrollItemUnitList.UnitListData> tempUnits = new List<InfiniteScrollItemUnitList.UnitListData>();
			for(int y=maxPosition; y<maxPosition+5; ++y)
			{
				// Rows past the end of units get fewer than five entries, or none.
				if(y >= units.Count) continue;
				var unit = units[y];
				tempUnits.Add(unit);
			}

			//ヒエラルキーがある時は差し替え目的で既存アイテムを格納
			InfiniteScrollItemBase deleteList = null;
			if(listItems.Count > listItemsIndex) deleteList = listItems[listItemsIndex].GetComponent<InfiniteScrollItemBase>();
			listItemsIndex++;

			//アイテム作成
			AddCacheListItem(SetItem(tempUnits, i, deleteList, sortType));
		}
		// Runs after the first build so listItems holds the created children for the next rebuild.
		CorrectUnitList();
		CreateScrollBar();

		// The slider is not set up again when coming back to the scene.
		if(sm.isSceneBack == false) SetSliderContents();
	}

	private void CorrectUnitList()
	{
		// Only fills listItems once; later calls keep the first set of children.
		if(listItems.Count > 0) return;
		foreach(Transform child in table.transform) listItems.Add(child.gameObject);
	}

	/// <summary>
	/// ユニットの一覧を破棄
	/// </summary>
	private void DestroyUnitList()
	{
		DestroyScrollBar();

		//バックした時リセット処理が重複するのでしない
		if(sm.isSceneBack == false) ResetSlideInPosition();
	}

	/// <summary>
	/// Refreshes icon data on the cached rows without rebuilding the list or its layout.
	/// </summary>
	public void UpdateListState()
	{
		foreach(var item in cacheListItems)
		{
			InfiniteScrollItemUnitList group = (InfiniteScrollItemUnitList)item;
			group.UpdateIconBaseData();
		}
	}
	/// <summary>
	/// Only stores the new sort settings, doing nothing if both match; the list is not re-sorted
	/// here, and UpdateList passes sortType to rows it builds later.
	/// </summary>
	public void ListSort(InfiniteScrollItemBase.SortType _type, InfiniteScrollItemBase.SortOrder _order)
	{
		if(sortType == _type && sortOrder == _order) return;
		sortType = _type;
		sortOrder = _order;
	}

	/// <summary>
	/// Only stores the filter, comparing by reference; the list is not filtered again here.
	/// </summary>
	public void ListFilter(UnitFilter _filter)
	{
		if(filter == _filter) return;
		filter = _filter;
	}

	/// <summary>
	/// シーンバック用に更新処理をかける処理
	/// </summary>
	public void ResetSceneBack()
	{
		// Unlike CreateUnitList, this does not filter, sort or insert the delete entry; it reuses
		// units as they are.
		DestroyUnitList();

		//MAX表示数求める
		var listMax = 0;
		if(units.Count-1 > 0) listMax =  (units.Count-1) / 5;//0から始まるので-1
		max = listMax + 1;

		//高さをContainerに設定
		totalHeight = (cellHeight * max) + (cellPadiding * (max - 1)) + (cellHeight / 2);

		var b = table.GetComponent<Collider>() as BoxCollider;
		b.size = new Vector3(cellWidth, totalHeight, 1f);
		b.center = new Vector3(0f, totalHeight * -0.5f + (cellHeight * 0.5f), 0);

		table.totalHeight = totalHeight;

		table.cellHeight = cellHeight;
		contentsHeight = cellHeight +  cellPadiding;

		//出力する情報を作成
		var maxPosition = 0;
		//描画開始idxからviewCountまでの表示分列
		var idPos = GetIdPos(false);
		var vc = table.viewCount >= units.Count ? units.Count : table.viewCount;
		var listItemsIndex = 0;
		for(int i=idPos; i<idPos+vc; ++i)
		{
			maxPosition = i * 5;
			//アイテム
			List<InfiniteScrollItemUnitList.UnitListData> tempUnits = new List<InfiniteScrollItemUnitList.UnitListData>();
			for(int y=maxPosition; y<maxPosition+5; ++y)
			{
				if(y >= units.Count) continue;
				var unit = units[y];
				tempUnits.Add(unit);
			}

			//ヒエラルキーがある時は差し替え目的で既存アイテムを格納
			InfiniteScrollItemBase deleteList = null;
			if(listItems.Count > listItemsIndex) deleteList = listItems[listItemsIndex].GetComponent<InfiniteScrollItemBase>();
			listItemsIndex++;

			//アイテム作成
			AddCacheListItem(SetItem(tempUnits, i, deleteList, sortType));
		}

		// The scene-back path does not call SetSliderContents.
		CorrectUnitList();
		//スクロールバー生成
		CreateScrollBar();
	}
}
