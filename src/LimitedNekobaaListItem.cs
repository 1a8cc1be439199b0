/*
 * Fills one limited gem drop row: a localized title chosen by the drop type, a gem icon without a
 * count, the gem's name, and a count label. It reads only the item data passed to SetItem, and a
 * null argument leaves the labels as they were.
 */
using Net;
using UnityEngine;

public class LimitedNekobaaListItem : LanguageUtil
{
	public UILabel title;

	public PresentIconBase presentIconBase;

	public UILabel body;

	public UILabel num;

	public void Awake()
	{
	}

	public void SetItem(InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData dataBase)
	{
		if (dataBase == null)
		{
			return;
		}
		string key = string.Empty;
		// listNo holds the DropType value, so 0, 1 and 2 select the three title keys.
		switch ((InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData.DropType)dataBase.listNo)
		{
		case InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData.DropType.MissionSuccess:
			key = "system_1151";
			break;
		case InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData.DropType.MyselfHost:
			key = "system_1152";
			break;
		case InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData.DropType.AllTogether:
			key = "system_1153";
			break;
		}
		title.text = ed.GetLanguageData(key);
		// The icon is set without a number because the count is shown separately in the num label.
		presentIconBase.EditItemDataExceptNum(new PresentItemData(GameConfig.PresentItemType.Gem_Limited, dataBase.eventInfoData.id));
		body.text = ed.GetGemLimitedName(dataBase.eventInfoData.id);
		// Prefixes the count with "x"; a count of 3 shows as "x3".
		num.text = "x" + dataBase.eventInfoData.num;
	}
}
