/*
 * Three scrolling debug menus, each pairing a list type derived from InfiniteScrollBase with a row
 * component, plus a simple label row (DebugSystemListItem). Initialize sorts the given data, wraps
 * each entry in a Menu and creates rows only for the first table.viewCount entries. Update then
 * calls UpdateList every frame. UpdateList does nothing until GetIdPos reports a new scroll index.
 * It then rebuilds the menus from a list under playerParamInfo and creates rows for the indices
 * near that position that have no row yet. A clicked row sends its menu id through a switch to a
 * DebugAPIPageManager method.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Row component that keeps a menu id next to its label; SetData stores the id and shows the title
/// text exactly as given.
/// </summary>
public class DebugSystemListItem : LanguageUtil
{
	[HideInInspector]
	public int menuId;

	[SerializeField] public UILabel label;

	public void SetData(int _menuId, string _title)
	{
		menuId = _menuId;
		label.text = _title;
	}
}
public class InfiniteScrollDebugAPITopList : InfiniteScrollBase
{
	/* initialize with viewNum = 3
	 * start: <0> <1> <2> -del
	 * do:    <0> <1> <2> -del <3> -add
	 *           <1> <2> <3> -add <4> -
	 * -del: 範囲外へ出たもの
	 * -add: 盤面に入る新規アイテム
	 */

	public List<InfiniteScrollDebugAPITopListItem.Menu> menus;

	public DebugAPIPageManager debugAPIPageManager;

	/// <summary>
	/// Prepares the list from the caller's data. Rows created here take their Menu from this list
	/// but their title from getdebugAPITopDataList at the same index, so both lists need to be in
	/// the same order.
	/// </summary>
	public void Initialize( List<MenuListItemData> _menuListItemDataList )
	{
		if ( null == listItemPrefab )
		{	return;	}

		ResetListItems(true);

		// listItemPrefabのアイテム数だけ、メニュー登録する
		max = _menuListItemDataList.Count;

		// List.Sort works in place, so the caller's list is reordered as well.
		_menuListItemDataList.Sort( new MenuListItemData.Comparer() );

		menus = new List<InfiniteScrollDebugAPITopListItem.Menu>();
		for ( int i = 0; i < max; ++i )
		{
			InfiniteScrollDebugAPITopListItem.Menu menu = new InfiniteScrollDebugAPITopListItem.Menu( _menuListItemDataList[i] );
			menus.Add(menu);
		}

		for (int i = 0; i < max; ++i)
		{
			if (i >= menus.Count)
			{
				break;
			}

			//	表示可能数内のアイテムを登録する
			var listData = menus[i];
			
			// Only the first viewCount entries get a row now; UpdateList creates the rest as
			// scrolling reaches them.
			if (i < table.viewCount)
			{
				SetItem(listData, i);
			}
		}

		offsetHeight = 50.0f; //からぶりはじめ.

		SetItemSizeParameter(max);
	}

	public override void Update()
	{
		base.Update();
		// With an empty list, UpdateList is not called at all.
		if(max < 1)
		{	return; }

		UpdateList(); //リストの読み込みと, アイテムのセットを更新.
	}

	/* 
	 * リストを見え方に合わせて更新.
	 * ID位置の更新, アイテム読み込み, アイテムセット, アイテム開放.
	 */
	public override void UpdateList()
	{
		int idPos = GetIdPos(false); //スクロールしてるかどうか
		// Work is done only when the scroll index changes, so a list that is standing still costs
		// nothing per frame.
		if(beforeIdPos == idPos) 
		{ 
			return;
		}
		
		beforeIdPos = idPos;

		var components = table.GetComponentsInChildren<InfiniteScrollDebugAPITopListItem>();

		// When the table already holds at least viewCount rows, the window is as wide as the row
		// count; otherwise it spans the whole data list.
		int currentNum = (table.viewCount <= components.Length) ? components.Length : mpb.ed.playerParamInfo.getdebugAPITopDataList.Count;

		// The window starts one row above the current index; for example, idPos 4 and currentNum 5
		// give i = 3 to 8, and the two checks below drop values under 0 or past max - 1.
		for (int i = idPos - 1; i < idPos + currentNum; i++)
		{
			if ( i < 0 )
			{	continue;	}
			if ( i > max - 1 )
			{	continue;	}

			// max is taken again from the data list here, so the bound check on the following
			// iterations uses the current count.
			max = mpb.ed.playerParamInfo.getdebugAPITopDataList.Count;
			menus = new List<InfiniteScrollDebugAPITopListItem.Menu>();
			
			for ( int j = 0; j < max; ++j)
			{
				InfiniteScrollDebugAPITopListItem.Menu menu = new InfiniteScrollDebugAPITopListItem.Menu( mpb.ed.playerParamInfo.getdebugAPITopDataList[j] );
				menus.Add(menu);
			}
			
			var listData = menus[i];

			// An index that already has a live row is skipped, so each position gets at most one
			// row per pass.
			bool flag = false;
			foreach (var component in components)
			{
				if (component.listNo == i)
				{
					flag = true;
					break;
				}
			}
			
			if (flag)
			{
				continue;
			}

			SetItem(listData, i);
		}

		// The scroll height is a fixed 125 per data entry; for example, 8 entries give 1000.
		table.totalHeight = (int)125 * mpb.ed.playerParamInfo.getdebugAPITopDataList.Count;
	}

	private void SetItem( InfiniteScrollDebugAPITopListItem.Menu _menu, int _listNo )
	{
		if ( null == listItemPrefab )
		{	return;	}

		// UIItemPrefabインスタンス化 & データ設定のプロセス
		var item = NGUITools.AddChild( table.gameObject, listItemPrefab );
		
		// Rows stack downward from -30; for example, with cellHeight 100 and cellPadiding 25,
		// listNo 2 sits at y = -30 - 250 = -280.
		Vector3 pos = new Vector3( 0.0f, -30.0f+_listNo * -(cellHeight+cellPadiding), 0.0f );
		item.transform.localPosition = pos;
		// The GameObject takes its list index as its name, such as "2".
		item.name = _listNo.ToString();
		
		var component = item.GetComponent<InfiniteScrollDebugAPITopListItem>();
		if (component == null || _menu == null)
		{
			// component取れなかったらitem消す.
			GameObject.DestroyObject(item);
			return;
		}

		component.listNo				= _listNo;
		component.menu					= _menu;
		component.mParentTrans			= table.transform;
		component.manager				= gameObject;
		component.scrollList			= this;
		component.UpdateTableItem		();
		
		// The title passed on is the langId field of the data entry, not a translated string.
		component.SetData( _menu.itemData.menuId, mpb.ed.playerParamInfo.getdebugAPITopDataList[_listNo].langId, ref debugAPIPageManager );
	}
}

/// <summary>
/// Row component of the API top list; it holds its Menu and the manager it forwards clicks to.
/// </summary>
public class InfiniteScrollDebugAPITopListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140.0f;

	public DebugAPIPageManager debugAPIPageManager;

	[System.Serializable]
	public class Menu
	{
		public MenuListItemData	itemData;

		public Menu( MenuListItemData _itemData )
		{
			itemData = _itemData;
		}
	}

	private Transform m_transform;
	
	public InfiniteScrollDebugAPITopList scrollList;
	
	public GameObject				menuPrefab;
	
	public Menu						menu;

	public UnitMenuListItem			item;

	/// <summary>
	/// Unity runs Awake during the instantiation in SetItem, so item is already assigned by the
	/// time SetItem calls SetData.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		m_transform = transform;

		// メニューのPrefabを生成する

		GameObject menuObj = GameObject.Instantiate( menuPrefab ) as GameObject;
		Transform menuTrans = menuObj.transform;

		menuTrans.parent		= m_transform;
		menuTrans.localScale	= Vector3.one;
		menuTrans.localPosition	= Vector3.zero;

		item					= menuObj.GetComponent<UnitMenuListItem>();

	}

	/// <summary>
	/// Writes the id and title into the inner UnitMenuListItem and keeps the manager for later
	/// clicks.
	/// </summary>
	public void SetData( int _menuId, string _title, ref DebugAPIPageManager _debugAPIPageManager )
	{
		item.DebugListSetData( _menuId, _title );
		debugAPIPageManager = _debugAPIPageManager;
	}
	
	public override void Update()
	{
		base.Update();
	}

	public void OnClickSelectDebugAPITopMenu(int _menuId)
	{
		// 二重誤処理を防ぐ
		ed.ClearAllSelectCharaData();
		ed.ClearSelectCharaData();
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// Ids 0 to 7 each open one API page; any other id only plays the select sound.
		switch(_menuId)
		{
		case 0:
			debugAPIPageManager.OnClickFriendAPI();
			break;
		case 1:
			debugAPIPageManager.OnClickPlayerAPI();
			break;
		case 2:
			debugAPIPageManager.OnClickCharaAPI();
			break;
		case 3:
			debugAPIPageManager.OnClickMissionAPI();
			break;
		case 4:
			debugAPIPageManager.OnClickPvPAPI();
			break;
		case 5:
			debugAPIPageManager.OnClickRTPvP2API();
			break;
		case 6:
			debugAPIPageManager.OnClickSystemAPI();
			break;
		case 7:
			debugAPIPageManager.OnClickGashaAPI();
			break;
		}
	}
}

/// <summary>
/// Same pattern as the API top list, but it reads getBeginnerArchivementList and colors each row's
/// line sprite by achievement progress.
/// </summary>
public class InfiniteScrollDebugBeginnerArchivementList : InfiniteScrollBase
{
	/* initialize with viewNum = 3
	 * start: <0> <1> <2> -del
	 * do:    <0> <1> <2> -del <3> -add
	 *           <1> <2> <3> -add <4> -
	 * -del: 範囲外へ出たもの
	 * -add: 盤面に入る新規アイテム
	 */

	public List<InfiniteScrollDebugBeginnerArchivementListItem.Menu> menus;

	public DebugAPIPageManager debugAPIPageManager;

	/// <summary>
	/// Static, so UpdateListFlag_Active affects every instance of this list.
	/// </summary>
	private static bool					isUpdateList		= false;// 強制アップデート用変数

	public void Initialize(List<MenuListItemData> _menuListItemDataList)
	{
		if(null == listItemPrefab)
		{
			return;
		}
		
		ResetListItems(true);
		
		// listItemPrefabのアイテム数だけ、メニュー登録する
		max = _menuListItemDataList.Count;
		
		_menuListItemDataList.Sort(new MenuListItemData.Comparer());
		
		menus = new List<InfiniteScrollDebugBeginnerArchivementListItem.Menu>();
		for(int i = 0; i < max; ++i)
		{
			InfiniteScrollDebugBeginnerArchivementListItem.Menu menu = new InfiniteScrollDebugBeginnerArchivementListItem.Menu(_menuListItemDataList[i]);
			menus.Add(menu);
		}
		
		for(int i = 0; i < max; ++i)
		{
			if(i >= menus.Count)
			{
				break;
			}
		
			//	表示可能数内のアイテムを登録する
			var listData = menus[i];
		
			if(i < table.viewCount)
			{
				SetItem(listData, i);
			}
		}
		
		offsetHeight = 50.0f; //からぶりはじめ.
		
		SetItemSizeParameter(max);
	}

	public override void Update()
	{
		base.Update();

		// A pending forced refresh runs UpdateList while the flag is still true, which bypasses
		// the unchanged-index check. The normal call after it then returns early unless the index
		// has moved.
		if(isUpdateList)
		{
			UpdateList();
			isUpdateList = false;
		}

		if(max < 1)
		{	return; }
		
		UpdateList(); //リストの読み込みと, アイテムのセットを更新.
	}
	
	/* 
	 * リストを見え方に合わせて更新.
	 * ID位置の更新, アイテム読み込み, アイテムセット, アイテム開放.
	 */
	public override void UpdateList()
	{
		int idPos = GetIdPos(false); //スクロールしてるかどうか
		// The early return applies only when no forced refresh is pending.
		if(!isUpdateList && beforeIdPos == idPos) 
		{ 
			return;
		}

		beforeIdPos = idPos;
		
		var components = table.GetComponentsInChildren<InfiniteScrollDebugBeginnerArchivementListItem>();
		
		int currentNum = (table.viewCount <= components.Length) ? components.Length : mpb.ed.playerParamInfo.getBeginnerArchivementList.Count;
		
		for(int i = idPos - 1; i < idPos + currentNum; i++)
		{
			if(i < 0 )
			{	continue; }

			if(i > max - 1 )
			{	continue; }
		
			max = mpb.ed.playerParamInfo.getBeginnerArchivementList.Count;
			menus = new List<InfiniteScrollDebugBeginnerArchivementListItem.Menu>();
			
			for(int j = 0; j < max; ++j)
			{
				InfiniteScrollDebugBeginnerArchivementListItem.Menu menu = new InfiniteScrollDebugBeginnerArchivementListItem.Menu(mpb.ed.playerParamInfo.getBeginnerArchivementList[j]);

				// Links the sprite of the live row whose listNo matches data index j, if that row
				// exists.
				foreach(var row in components)
				{
					// Only data entries that currently have a live row get a sprite; the others
					// keep a null line and are not colored.
					if(row.listNo == j && row.item.line != null)
					{
						menu.line = row.item.line;
					}
				}

				if(menu.line != null)
				{
					// 現在挑戦中のメニュー
					if(menu.itemData.menuId == ed.getAchievementProgress(1).now - 1)
					{
						menu.line.color = new Color(120.0f/255.0f, 180.0f/255.0f, 0.0f/255.0f);
					}
					
					// クリア済み、もしくは全てクリアしている場合
					if(menu.itemData.menuId < ed.getAchievementProgress(1).now - 1 || ed.IsAchievementProg(1009))
					{
						menu.line.color = new Color(130.0f/255.0f, 130.0f/255.0f, 130.0f/255.0f);
					}
				}

				menus.Add(menu);
			}
			
			var listData = menus[i];
			
			bool flag = false;
			foreach(var component in components)
			{
				if(component.listNo == i)
				{
					flag = true;
					break;
				}
			}
			
			if(flag)
			{
				continue;
			}
			
			SetItem(listData, i);
		}
		
		// The height is 125 per entry of getBeginnerArchivementList, as in the API top list.
		table.totalHeight = (int)125 * mpb.ed.playerParamInfo.getBeginnerArchivementList.Count;
	}
	
	private void SetItem( InfiniteScrollDebugBeginnerArchivementListItem.Menu _menu, int _listNo )
	{
		if ( null == listItemPrefab )
		{	return;	}
		
		// UIItemPrefabインスタンス化 & データ設定のプロセス
		var item = NGUITools.AddChild( table.gameObject, listItemPrefab );
		
		Vector3 pos = new Vector3( 0.0f, -30.0f+_listNo * -(cellHeight+cellPadiding), 0.0f );
		item.transform.localPosition = pos;
		item.name = _listNo.ToString();
		
		var component = item.GetComponent<InfiniteScrollDebugBeginnerArchivementListItem>();
		if (component == null || _menu == null)
		{
			// component取れなかったらitem消す.
			GameObject.DestroyObject(item);
			return;
		}
		
		component.listNo				= _listNo;
		component.menu					= _menu;
		component.mParentTrans			= table.transform;
		component.manager				= gameObject;
		component.scrollList			= this;
		component.UpdateTableItem		();
		
		// As in the other lists, the title comes from the data list at _listNo, not from _menu.
		component.SetData( _menu.itemData.menuId, mpb.ed.playerParamInfo.getBeginnerArchivementList[_listNo].langId, ref debugAPIPageManager );
	}

	/// <summary>
	/// 現在のコースリスト更新フラグを有効にします.
	/// </summary>
	public static void UpdateListFlag_Active()
	{
		isUpdateList = true;
	}
}

/// <summary>
/// Row component of the beginner achievement list; its Menu also carries the line sprite that the
/// list colors.
/// </summary>
public class InfiniteScrollDebugBeginnerArchivementListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140.0f;
	
	public DebugAPIPageManager debugAPIPageManager;
	
	[System.Serializable]
	public class Menu
	{
		public MenuListItemData	itemData;

		/// <summary>
		/// 現在挑戦中のビギナーアチーブメントの項目.
		/// </summary>
		public UISprite	line;
		
		public Menu( MenuListItemData _itemData )
		{
			itemData = _itemData;
		}
	}
	
	private Transform m_transform;
	
	public InfiniteScrollDebugBeginnerArchivementList scrollList;
	
	public GameObject				menuPrefab;
	
	public Menu						menu;

	public UnitMenuListItem			item;
	
	/// <summary>
	/// Falls back to the row index when no Menu has been assigned.
	/// </summary>
	public int MenuId
	{
		get{ return menu != null ? menu.itemData.menuId : listNo; }
	}

	public override void Awake()
	{
		base.Awake();
		
		m_transform = transform;
		
		// メニューのPrefabを生成する
		
		GameObject menuObj = GameObject.Instantiate( menuPrefab ) as GameObject;
		Transform menuTrans = menuObj.transform;
		
		menuTrans.parent		= m_transform;
		menuTrans.localScale	= Vector3.one;
		menuTrans.localPosition	= Vector3.zero;
		
		item					= menuObj.GetComponent<UnitMenuListItem>();

		if(item.line != null)
		{
			// Each new row starts with a white line; UpdateList applies the progress colors later.
			item.line.color = Color.white;// ラインカラー変更
		}

		menu.line = item.line;
	}
	
	public void SetData( int _menuId, string _title, ref DebugAPIPageManager _debugAPIPageManager )
	{
		item.DebugListSetData( _menuId, _title );
		debugAPIPageManager = _debugAPIPageManager;

		// Links the sprite again after the data is set, so the row's Menu refers to its current
		// line.
		menu.line = item.line;
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	public void OnClickSelectBeginnerArchivementMenu(int _menuId)
	{
		// 二重誤処理を防ぐ
		ed.ClearAllSelectCharaData();
		ed.ClearSelectCharaData();

		// クリア済みの項目はクリア出来ないように制限
		if(_menuId < ed.getAchievementProgress(1).now - 1 || ed.IsAchievementProg(1009))
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
			return;
		}
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		
		// Menu id n calls DebugBeginnerAchievementClear_(n+1) for n from 0 to 9; other ids do
		// nothing after the sound.
		switch(_menuId)
		{
		case 0:
			debugAPIPageManager.DebugBeginnerAchievementClear_1();
			break;
		case 1:
			debugAPIPageManager.DebugBeginnerAchievementClear_2();
			break;
		case 2:
			debugAPIPageManager.DebugBeginnerAchievementClear_3();
			break;
		case 3:
			debugAPIPageManager.DebugBeginnerAchievementClear_4();
			break;
		case 4:
			debugAPIPageManager.DebugBeginnerAchievementClear_5();
			break;
		case 5:
			debugAPIPageManager.DebugBeginnerAchievementClear_6();
			break;
		case 6:
			debugAPIPageManager.DebugBeginnerAchievementClear_7();
			break;
		case 7:
			debugAPIPageManager.DebugBeginnerAchievementClear_8();
			break;
		case 8:
			debugAPIPageManager.DebugBeginnerAchievementClear_9();
			break;
		case 9:
			debugAPIPageManager.DebugBeginnerAchievementClear_10();
			break;
		}
	}
}

/// <summary>
/// Same flow as the API top list, using InfiniteScrollDebugCharaListItem rows and
/// getdebugCharaDataList.
/// </summary>
public class InfiniteScrollDebugCharaList : InfiniteScrollBase
{
	/* initialize with viewNum = 3
	 * start: <0> <1> <2> -del
	 * do:    <0> <1> <2> -del <3> -add
	 *           <1> <2> <3> -add <4> -
	 * -del: 範囲外へ出たもの
	 * -add: 盤面に入る新規アイテム
	 */

	public List<InfiniteScrollDebugCharaListItem.Menu> menus;

	public DebugAPIPageManager debugAPIPageManager;

	public void Initialize( List<MenuListItemData> _menuListItemDataList )
	{
		if ( null == listItemPrefab )
		{	return;	}

		ResetListItems(true);

		// listItemPrefabのアイテム数だけ、メニュー登録する
		max = _menuListItemDataList.Count;

		_menuListItemDataList.Sort( new MenuListItemData.Comparer() );

		menus = new List<InfiniteScrollDebugCharaListItem.Menu>();
		for ( int i = 0; i < max; ++i )
		{
			InfiniteScrollDebugCharaListItem.Menu menu = new InfiniteScrollDebugCharaListItem.Menu( _menuListItemDataList[i] );
			menus.Add(menu);
		}

		for (int i = 0; i < max; ++i)
		{
			if (i >= menus.Count)
			{
				break;
			}

			//	表示可能数内のアイテムを登録する
			var listData = menus[i];
			
			if (i < table.viewCount)
			{
				SetItem(listData, i);
			}
		}

		offsetHeight = 50.0f; //からぶりはじめ.

		SetItemSizeParameter(max);
	}

	public override void Update()
	{
		base.Update();
		if(max < 1)
		{	return; }

		UpdateList(); //リストの読み込みと, アイテムのセットを更新.
	}

	/* 
	 * リストを見え方に合わせて更新.
	 * ID位置の更新, アイテム読み込み, アイテムセット, アイテム開放.
	 */
	public override void UpdateList()
	{
		int idPos = GetIdPos(false); //スクロールしてるかどうか
		if(beforeIdPos == idPos) 
		{ 
			return;
		}
		
		beforeIdPos = idPos;

		var components = table.GetComponentsInChildren<InfiniteScrollDebugCharaListItem>();

		// The window width is chosen as in the API top list, but it counts getdebugCharaDataList.
		int currentNum = (table.viewCount <= components.Length) ? components.Length : mpb.ed.playerParamInfo.getdebugCharaDataList.Count;

		for (int i = idPos - 1; i < idPos + currentNum; i++)
		{
			if ( i < 0 )
			{	continue;	}
			if ( i > max - 1 )
			{	continue;	}

			max = mpb.ed.playerParamInfo.getdebugCharaDataList.Count;
			menus = new List<InfiniteScrollDebugCharaListItem.Menu>();
			
			for ( int j = 0; j < max; ++j)
			{
				InfiniteScrollDebugCharaListItem.Menu menu = new InfiniteScrollDebugCharaListItem.Menu( mpb.ed.playerParamInfo.getdebugCharaDataList[j] );
				menus.Add(menu);
			}
			
			var listData = menus[i];

			bool flag = false;
			foreach (var component in components)
			{
				if (component.listNo == i)
				{
					flag = true;
					break;
				}
			}
			
			if (flag)
			{
				continue;
			}

			SetItem(listData, i);
		}

		table.totalHeight = (int)125 * mpb.ed.playerParamInfo.getdebugCharaDataList.Count;
	}

	private void SetItem( InfiniteScrollDebugCharaListItem.Menu _menu, int _listNo )
	{
		if ( null == listItemPrefab )
		{	return;	}

		// UIItemPrefabインスタンス化 & データ設定のプロセス
		var item = NGUITools.AddChild( table.gameObject, listItemPrefab );
		
		Vector3 pos = new Vector3( 0.0f, -30.0f+_listNo * -(cellHeight+cellPadiding), 0.0f );
		item.transform.localPosition = pos;
		item.name = _listNo.ToString();
		
		var component = item.GetComponent<InfiniteScrollDebugCharaListItem>();
		if (component == null || _menu == null)
		{
			// component取れなかったらitem消す.
			GameObject.DestroyObject(item);
			return;
		}

		component.listNo				= _listNo;
		component.menu					= _menu;
		component.mParentTrans			= table.transform;
		component.manager				= gameObject;
		component.scrollList			= this;
		component.UpdateTableItem		();
		
		// The title is the langId of getdebugCharaDataList at _listNo, so that list must be in the
		// same order as the one passed to Initialize.
		component.SetData( _menu.itemData.menuId, mpb.ed.playerParamInfo.getdebugCharaDataList[_listNo].langId, ref debugAPIPageManager );
	}
}
