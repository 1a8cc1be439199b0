/*
 * Shows a random item's title on a single line, its description, and its sprite at native pixel
 * size.
 */
using UnityEngine;

public class RandomItemDescription : LanguageUtil
{
    public UISprite itemSymbol;
    public UILabel titleLabel;
    public UILabel label;

    public void SetData(BattleItemLeagueData.ExTypeContains item)
    {
        string titleLangId = ed.GetLanguageData(item.titleLangId);
        // Strips real carriage returns and line feeds, plus the literal two-character escapes
        // backslash-n and backslash-r, so a title stored with an escaped break becomes one line.
        titleLabel.text = titleLangId.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("\\n", string.Empty).Replace("\\r", string.Empty);
        label.text = ed.GetLanguageData(item.langId);
        itemSymbol.spriteName = item.image;
        itemSymbol.MakePixelPerfect();
    }
}
