/*
 * A list row for choosing a server. SetData stores the menu id, shows the title, and sets whether
 * the highlight frame is visible.
 */
using UnityEngine;

public class SelectServerListItem : LanguageUtil {
    
    /**********************************/
    /* public val */
    /**********************************/
    [HideInInspector] public int menuId;
    public UILabel label;
    public UISprite frame;


    /**********************************/
    /* public func */
    /**********************************/
    public void SetData(int _menuId, string _title, bool _isSetFrame) {
        menuId = _menuId;
        label.text = _title;
        SetFrame(_isSetFrame);
    }

    public void SetFrame(bool isSetFrame) {
        // Changes only the frame's enabled flag and leaves the label and id untouched.
        frame.enabled = isSetFrame;
    }

}
