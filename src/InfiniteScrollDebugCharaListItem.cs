/*
 * Implements one row of the character debug list. Awake instantiates menuPrefab as a child and
 * keeps its UnitMenuListItem, and SetData fills that view and stores the manager. The click
 * handler clears character selections, plays the select sound and routes the menu id to the
 * matching DebugAPIPageManager action.
 */
using UnityEngine;
using System;

public class InfiniteScrollDebugCharaListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;
	public DebugAPIPageManager debugAPIPageManager;
	private Transform m_transform;

	public InfiniteScrollDebugCharaList scrollList;
	public GameObject menuPrefab;

	public Menu menu;
	public UnitMenuListItem item;

	[Serializable]
	public class Menu
	{
		public MenuListItemData itemData;
		public Menu(MenuListItemData _itemData)
		{
			itemData = _itemData;
		}
	}
	//===============================================
	//UnityMethod
	//===============================================
	public override void Awake()
	{
		base.Awake();
		m_transform = transform;

		// The child gets unit scale and zero local position so it lines up with this row. Awake
		// runs on instantiation, before SetItem calls SetData, so item is ready by then.
		var menu = GameObject.Instantiate(menuPrefab) as GameObject;
		var t = menu.transform;
		t.parent = m_transform;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;

		item = menu.GetComponent<UnitMenuListItem>();
	}

	public void SetData(int _menuId, string _title, ref DebugAPIPageManager _debugAPIPageManager)
	{
		item.DebugListSetData(_menuId, _title);
		debugAPIPageManager = _debugAPIPageManager;
	}

	public override void Update()
	{
		base.Update();
	}

	public void OnClickSelectDebugCharaMenu(int _menuId)
	{
		// Both selection stores are cleared before any action runs, even for ids that match no
		// case.
		ed.ClearAllSelectCharaData();
		ed.ClearSelectCharaData();
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// Each listed id maps to exactly one manager call; any other id gets only the cleared
		// selection and the sound.
		switch (_menuId)
		{
			case (int)GameConfig.UnitMenu.ALL_CHARA:
				debugAPIPageManager.OnClickAddChara();
				return;
			case (int)GameConfig.UnitMenu.RET_CHARA:
				debugAPIPageManager.OnClickAddExLimitChara();
				return;
			case (int)GameConfig.UnitMenu.ALL_CHARA_ONE_PIECE:
				debugAPIPageManager.OnClickAddCharaAll();
				return;
			case (int)GameConfig.UnitMenu.ALL_CHARA_ONE_PIECE_TOKKOU_MAX:
				debugAPIPageManager.OnClickAddCharaAllOnMaxValue();
				return;
			case (int)GameConfig.UnitMenu.ONE_CHARA_TOKKOU_MAX:
				debugAPIPageManager.OnClickAddCharaTokkou();
				return;
			case (int)GameConfig.UnitMenu.ONE_CHARA_CHARA_LV_RANDOM:
				debugAPIPageManager.OnClickSellCharaList();
				return;
			case (int)GameConfig.UnitMenu.MOD_CHARA: //キャラ編集メニュー
				debugAPIPageManager.OnClickModChara();
				return;
			case (int)GameConfig.UnitMenu.MOD_CHARA_BOOK: //キャラ編集メニュー
				debugAPIPageManager.OnClickModCharaBook();
				return;
		}
		return;
	}
}
