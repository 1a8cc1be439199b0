/*
 * Implements one row of the mission check list. Awake instantiates menuPrefab beneath the row and
 * keeps its DebugCheckListItem. SetData labels the row and registers the list's UpdateCheckList as
 * the checkbox callback. A click plays the select sound and calls SwitchAll on the checkboxes.
 */
using UnityEngine;
using System;

public class InfiniteScrollDebugMissionCheckListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;
	public const string CHECKBOX_ICON_ON = "common_btn_check_on";
	public const string CHECKBOX_ICON_OFF = "common_btn_check_off";

	public DebugAPIPageManager debugAPIPageManager;
	private Transform m_transform;

	public InfiniteScrollDebugMissionCheckList scrollList;
	public GameObject menuPrefab;

	public Menu menu;
	public DebugCheckListItem checkList;

	[Serializable]
	public class Menu
	{
		// NOTE: Normal=StageId[0], Hard=StageId[1]
		public InfiniteScrollDebugMissionCheckListItem listItem;
		public MenuListItemData itemData;
		public int[] stageIds;
		public Menu(MenuListItemData _itemData, int[] _stageIds)
		{
			itemData = _itemData;
			stageIds = _stageIds;
		}
	}
	//===============================================
	//UnityMethod
	//===============================================
	public override void Awake()
	{
		base.Awake();
		m_transform = transform;

		// The child is placed at zero local position and unit scale so it lines up with this row.
		var menu = GameObject.Instantiate(menuPrefab) as GameObject;
		var t = menu.transform;
		t.parent = m_transform;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;

		checkList = menu.GetComponent<DebugCheckListItem>();
	}

	public void SetData(int _menuId, string _title, ref DebugAPIPageManager _debugAPIPageManager)
	{
		checkList.DebugListSetData(_menuId, _title);
		// scrollList must already be set when this runs, as SetItem does before calling SetData.
		checkList.SetUpdateCallback(new DebugCheckListItem.Delegate(scrollList.UpdateCheckList));
		debugAPIPageManager = _debugAPIPageManager;
	}

	public override void Update()
	{
		base.Update();
	}

	public void OnClickMission(int _listNo)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		checkList.SwitchAll();
	}
}
