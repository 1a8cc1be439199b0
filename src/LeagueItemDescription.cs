/*
 * Shows a league item's text and sprite for the given item level, then resizes the sprite to its
 * native pixel size.
 */
using UnityEngine;

public class LeagueItemDescription : LanguageUtil
{
    public UISprite itemSymbol;
    public UILabel label;

    public void SetData(BattleItemLeagueData.ItemDetail item, uint _itemLevel)
    {
        label.text = item.GetString(_itemLevel);
        itemSymbol.spriteName = item.GetImageName(_itemLevel);
        itemSymbol.MakePixelPerfect();
    }
}
