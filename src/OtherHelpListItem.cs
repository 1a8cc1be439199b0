/*
 * Label holder for a help row: stores the given id and shows the title text as passed.
 */
using UnityEngine;

public class OtherHelpListItem : LanguageUtil
{
    [HideInInspector]
    public int menuId;
    public UILabel label;

    public void SetData(int _menuId , string _title)
    {
        menuId     = _menuId;
        
        this.label.text = _title;
    }
}
