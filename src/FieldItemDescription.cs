/*
 * Fills an item description panel from gimmick data: the title and body text come from language
 * lookups, and the symbol is drawn at depth 20.
 */
using UnityEngine;

public class FieldItemDescription : LanguageUtil
{
    public LeagueItemSymbol itemSymbol;
    public UILabel titleLabel;
    public UILabel label;

    public void SetData(GimmickData item, ExternalData.LeagueItemCategory category)
    {
        titleLabel.text = ed.GetLanguageData(item.titleLangId);
        label.text = ed.GetLanguageData(item.textLangId);
        itemSymbol.Initialize((uint)item.imageId, 20); 
    }
}
