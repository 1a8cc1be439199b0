/*
 * Shows a present item icon for a description. SetItemData creates the icon and fills it.
 * GetUIWidget returns its sprite, or null before SetItemData.
 */
using UnityEngine;

public class DescriptionItemIcon : LanguageUtil
{
	public GameObject		presentItemIconPrefab;
	public Transform		presentItemIconParent;
	public UILabel			presentItemIconLabel;

	private PresentIconBase presentItemIconBase;

	public void SetItemData(GameConfig.PresentItemType _itemType, uint _itemId, uint _num) {
		presentItemIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemIconPrefab, presentItemIconParent);
		presentItemIconBase.EditItemData(_itemType, _itemId, _num);
	}

	//	Getter method.
	public UIWidget GetUIWidget() {

		if (presentItemIconBase == null) {
			return null;
		}
		return presentItemIconBase.ItemSprite;
	}
}
