/*
 * Fills one unit menu row from MenuListItemData: the localized label, the icon and, for one menu
 * type, a badge with the new character count. The menu type also chooses the icon offset and
 * colours, and the Mix menu also gets a campaign item.
 */
using UnityEngine;

public class UnitMenuListItem : LanguageUtil
{
	[HideInInspector] public int menuId;
	public UILabel name;
	public GameObject countBatch;
	public UILabel count;
	public UISprite icon;
	public UISprite art1;
	public UISprite art2;
	public UISprite art3;
	public UISprite line;

	public GameObject campaignObject;
	CampaignItemController campaignController;
	public void SetData(MenuListItemData _itemData)
	{
		menuId = _itemData.menuId;

		name.text = ed.GetLanguageData(_itemData.langId);
		icon.spriteName = _itemData.getIconName;

		if(countBatch) 
		{
			// The badge is shown only on the TokkouChara entry when the new character count is
			// above zero; it is skipped if no badge object is assigned.
			bool active = (ed.getNewCharaCount>0 && menuId == (int)UIManager.UnitMenuType.TokkouChara);
			countBatch.SetActive(active);
			if(active) count.text = ed.getNewCharaCount.ToString();
		}

		switch((UIManager.UnitMenuType)menuId)
		{
			case UIManager.UnitMenuType.TokkouChara:
			{
				// The TokkouChara icon sits 11 units higher and uses its own colour set; every
				// other type is centered and uses the default colours.
				icon.transform.localPosition = new Vector2(0f, 11f);

				art1.color = new Color32(0x2e, 0x00, 0x00, 0xff);
				art3.color = art2.color = new Color32(0xc7, 0x30, 0xff, 0xff);
				line.color = new Color32(0x96, 0x24, 0xc6, 0xff);
			}
				break;
			default:
			{
				icon.transform.localPosition = new Vector2(0f, 0f);
				
				art1.color = new Color32(0x4b, 0x00, 0x00, 0xff);
				art3.color = art2.color = new Color32(0xe5, 0x34, 0x00, 0xd6);
				line.color = new Color32(0xc7, 0x00, 0x10, 0xff);
			}
				break;
		}
		switch((UIManager.UnitMenuType)menuId)
		{
			case UIManager.UnitMenuType.Mix:
				{
					// campaignController is passed by ref, so CreateCampainItem can store the item
					// it creates in this field.
					cm.campaignUIManager.CreateCampainItem(ref campaignController
					                                       , CampaignUIManager.CampaignType.Growth
					                                       , campaignObject.transform );
				}
				break;
		}
	}

	/// <summary>
	/// デバッグ用リスト作成
	/// </summary>
	/// <param name="_title">メニュータイトル</param>
	public void DebugListSetData(int _menuId, string _title)
	{
		// Sets only the id and label; _title is used as a language key, not as display text.
		menuId = _menuId;
		name.text = ed.GetLanguageData(_title);
	}
}
