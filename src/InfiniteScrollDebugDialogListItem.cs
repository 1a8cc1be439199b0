/*
 * Implements one row of the dialog debug list. Awake places menuPrefab under the row and keeps its
 * UnitMenuListItem, and SetData fills it. When clicked, OnClickDialogMenu plays the select sound
 * and picks a deferred action that opens the chosen dialog or window. Except for the frame
 * selection entry, it first asks the current scene to leave its page with Transit_NONE and only
 * then runs the action.
 */
using UnityEngine;
using System;

public class InfiniteScrollDebugDialogListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;
	public DebugAPIPageManager debugAPIPageManager;
	private Transform m_transform;

	public InfiniteScrollDebugDialogList scrollList;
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

	public void OnClickDialogMenu(int _menuId)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// The action is only built here and runs after the page transit request, so the dialog
		// opens once TransitPage has been called.
		Action action = null;
		bool isNoChangerTransit = false;

		switch(_menuId)
		{
			case (int)GameConfig.DialogIndex.Normal_MedalLottery:
				action = () => SingleObject<TutorialManager>.instance.DebugOpenLotteryWinDisplay(SingleObject<ExternalData>.instance.GetLotteryWinMessage(true));
				break;

			case (int)GameConfig.DialogIndex.SelectionFrameWindow:
				// Frame selection moves to its own debug scene, so the page transit below is
				// skipped for it.
				action = () => sm.TransitTo(TransitMode.Debug_FrameDialogSelect);
				isNoChangerTransit = true;
				break;

			case (int)GameConfig.DialogIndex.LeagueResetWindow:
				// When the window closes, its callback moves back to the Debug_DialogWindow scene.
				action = () => cm.OpenLeagueResetWindow(0, 3, () => sm.TransitTo(TransitMode.Debug_DialogWindow));
				break;

			case (int)GameConfig.DialogIndex.Seanson_Home:
				// The three season confirm dialogs share one pattern: the callback first closes
				// the dialog it receives and then returns to Debug_DialogWindow.
				action = () => cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ReturnHomeForChangeSeason, (closeDialog) =>
				{
					closeDialog();
					sm.TransitTo(TransitMode.Debug_DialogWindow);
				});
				break;

			case (int)GameConfig.DialogIndex.Seanson_Update:
				action = () => cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.UpdateSeason, (closeDialog) =>
				{
					closeDialog();
					sm.TransitTo(TransitMode.Debug_DialogWindow);
				});
				break;

			case (int)GameConfig.DialogIndex.Seanson_UpdateAppStart:
				action = () => cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.UpdateSeason_AppStart, (closeDialog) =>
				{
					closeDialog();
					sm.TransitTo(TransitMode.Debug_DialogWindow);
				});
				break;

			case (int)GameConfig.DialogIndex.League_ResetExplanWindow:
				// The three league description windows open through the tutorial popup manager and
				// register no return transition.
				action = () => sm.tm.tpm.OpenDescriptionWindow((int)TutorialPopupManager.ExplanWinPattern.SEASON_RESET);
				break;

			case (int)GameConfig.DialogIndex.League_SeasonResultYetWindow:
				action = () => sm.tm.tpm.OpenDescriptionWindow((int)TutorialPopupManager.ExplanWinPattern.SEASON_BETWEEN_SEASON);
				break;

			case (int)GameConfig.DialogIndex.League_SeasonReward:
				action = () => sm.tm.tpm.OpenDescriptionWindow((int)TutorialPopupManager.ExplanWinPattern.SEASON_REWARD);
				break;

			default:
				// Unlisted ids leave the page untouched: no transit and no dialog, only the sound.
				return;
		}

		if (!isNoChangerTransit)
		{
			sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);//シーン遷移する
		}
		// An id with no matching case has already returned, so action is set here.
		action();
	}

}
