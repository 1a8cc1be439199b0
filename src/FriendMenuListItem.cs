/*
 * Fills one friend-menu row with its localized name, icon and an optional count badge. The menu-id
 * switch picks which counter from ed feeds the badge and what cap and suffix apply to it.
 */
using UnityEngine;

/**
 * フレンドメニューリストアイテム.
 */
public class FriendMenuListItem : LanguageUtil
{
	// メニュー番号
	[HideInInspector] public int menuId;

	// タイトル
	public UILabel name;

	// アイコン
	public UISprite icon;

	// カウントバッジ
	public GameObject countBadge;

	// カウント
	public UILabel count;

	/**
	 * 初期化.
	 */
	public void SetData(MenuListItemData _itemData)
	{
		// Only ids 0, 3 and 4 get a live count; every other id passes 0, which hides the badge.
		switch(_itemData.menuId)
		{
		// 応援やライフ系はここで数字を取る
		case 0:		SetData(_itemData, (int)ed.getFriendNewCount, 999); break;
		case 3:		SetData(_itemData, (int)ed.nm.mail_new_count, 60, "＋"); break;
		case 4:		SetData(_itemData, ed.getAcceptListCount, 50); break;
		default:	SetData(_itemData, 0); break;
		}
	}

	/**
	 * 初期化.
	 */
	public void SetData(MenuListItemData _itemData, int _count, int _maxCount = 0, string _symbol = "")
	{
		// メニュー番号
		menuId = _itemData.menuId;

		// 名前
		name.text = ed.GetLanguageData(ed.playerParamInfo.GetFriendMenuData(menuId).langId);

		// アイコン
		icon.spriteName = ed.playerParamInfo.GetFriendMenuData(menuId).getIconName;

		// カウント
		if(countBadge != null)
		{
			// A count of zero or below hides the badge and leaves the label text as it was.
			bool isActive = _count > 0;
			countBadge.SetActive(isActive);

			if(isActive)
			{
				// 数字が上限を超えてたら上限で表示する
				if(_count > _maxCount)
				{
					// Example: a mail count of 75 with cap 60 and suffix "＋" shows "60＋", while a
					// count equal to the cap is shown as the plain number.
					count.text = _maxCount.ToString() + _symbol;
				}
				else
				{
					count.text = _count.ToString();
				}
			}
		}
	}
}
