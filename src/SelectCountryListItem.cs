/*
 * A list row for choosing a country. SetData stores the menu id and the country and currency
 * codes, shows the country name, and sets whether the highlight frame is visible.
 */
using UnityEngine;

public class SelectCountryListItem : LanguageUtil {
    
    /**********************************/
    /* public val */
    /**********************************/
    [HideInInspector] public int menuId;
    public UISprite frame;
    public string countryCode;
    public string currencyCode;
    public UILabel countryName;


    /**********************************/
    /* public func */
    /**********************************/
    public void SetData(int _menuId, string _countryCode, string _currencyCode, string _countryName, bool _isSetFrame) {
        menuId = _menuId;
        countryCode = _countryCode;
        currencyCode = _currencyCode;
        countryName.text = _countryName;
        SetFrame(_isSetFrame);
    }

    public void SetFrame(bool isSetFrame) {
        // Changes only the frame sprite's enabled flag, so a row can be highlighted or cleared
        // without resetting its data.
        frame.enabled = isSetFrame;
    }

}
