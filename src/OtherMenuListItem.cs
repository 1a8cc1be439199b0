/*
 * Name label and icon for an other-menu row. SetData stores the menu id and looks up that id's
 * other-menu data twice: once for the language text shown as the name and once for the icon sprite
 * name.
 */
using UnityEngine;

public class OtherMenuListItem : LanguageUtil
{
    [HideInInspector]
    public int menuId;
    public UILabel name;
    public UISprite icon;

    public void SetData(MenuListItemData _itemData)
    {
        menuId                  = _itemData.menuId;

        //タイトル（Fromテーブル）
        this.name.text          = ed.GetLanguageData(
                                        ed.playerParamInfo
                                          .GetOtherMenuData(menuId).langId
                                        );
        this.icon.spriteName    = ed.playerParamInfo
                                      .GetOtherMenuData(menuId)
                                      .getIconName;
    }
}
