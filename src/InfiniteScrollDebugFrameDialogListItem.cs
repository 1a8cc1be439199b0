/*
 * Implements one row of the frame preview list. Awake instantiates menuPrefab beneath it and keeps
 * its UnitMenuListItem for SetData. OnClickItem leaves the current page and opens the frame info
 * window for the given frame number.
 */
using UnityEngine;
using System;

public class InfiniteScrollDebugFrameDialogListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;
	public const string CHECKBOX_ICON_ON = "common_btn_check_on";
	public const string CHECKBOX_ICON_OFF = "common_btn_check_off";

	public DebugAPIPageManager debugAPIPageManager;
	private Transform m_transform;

	public InfiniteScrollDebugFrameDialogList scrollList;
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

	public void OnClickItem(int _listNo)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);//シーン遷移する

		// The player's frame id is changed only for the duration of the OpenChangeFrameInfoWindow
		// call. Code that reads it during that call sees _listNo, and later readers see the saved
		// value again.
		var tmpFrameId = ed.userInfo.playerData.rtpvp2_frame_id;
		ed.userInfo.playerData.rtpvp2_frame_id = (uint) _listNo;

		// The same number fills both frame_id and ranking.
		var data = new Net.RtPvP2FrameInfoData
		{
			frame_id = (uint)_listNo,
			ranking = (uint)_listNo
		};
		// When the window closes, the scene returns to Debug_FrameDialogSelect.
		cm.OpenChangeFrameInfoWindow(data, () => sm.TransitTo(TransitMode.Debug_FrameDialogSelect));

		ed.userInfo.playerData.rtpvp2_frame_id = tmpFrameId;
	}
}
