using UnityEngine;

/// <summary>
/// A list row for choosing a language. SetData stores the menu id and the language value, shows the
/// display name, and sets whether the highlight frame is visible.
/// </summary>
public class SelectLanguageListItem : LanguageUtil {
    
    /**********************************/
    /* public val */
    /**********************************/
    public UILabel nameLabel;
    [HideInInspector] public int menuId;
    public UISprite frame;
    public UILabel.Language language;


    /**********************************/
    /* public func */
    /**********************************/
    public void SetData(int _menuId, UILabel.Language _language, string _name, bool _isSetFrame) {
        menuId = _menuId;
        language = _language;
        nameLabel.text = _name;
        SetFrame(_isSetFrame);
    }

    public void SetFrame(bool isSetFrame) {
        // Changes only the frame's enabled flag and leaves the stored data as it is.
        frame.enabled = isSetFrame;
    }

}
