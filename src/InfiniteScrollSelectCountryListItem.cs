/*
 * Wraps one country row. Awake instantiates menuPrefab as a child and keeps its
 * SelectCountryListItem, and the list owner forwards data to it through SetData. Selecting a row
 * writes its country code into the user info and moves the highlight frame to it.
 */
using System;
using UnityEngine;

public class InfiniteScrollSelectCountryListItem : InfiniteScrollItemBase
{
	public const	float		LIST_ITEM_MARGIN			=100.0f;		//!< dp.リストアイテム同士の幅
	private	UnityEngine.Transform	m_transform;						//!< この部品の変形値
    private                 bool    isFrame;
	public	InfiniteScrollSelectCountryList	scrollList;
	public	GameObject	menuPrefab;
	public Menu	menu;
	public SelectCountryListItem item;

	[Serializable]
	public class Menu{
		public int listNo;
		public int menuId;
		public CountryListAsset.CountryAssetData countryData;
        public bool isSetFrame;

		public Menu(int _listNo, int _menuId, CountryListAsset.CountryAssetData _countryData, bool _isSetFrame){
			listNo = _listNo;
			menuId = _menuId;
			countryData = _countryData;
            isSetFrame = _isSetFrame;
		}
	}
    
	public override void Awake()
    {      
        base.Awake();
        this.m_transform = this.transform;
        GameObject instanceObject = UnityEngine.Object.Instantiate(menuPrefab) as GameObject;
        Transform itemTransform = instanceObject.transform;
        itemTransform.parent = this.m_transform;
        itemTransform.localScale = Vector3.one;
        itemTransform.localPosition = Vector3.zero;
    item = instanceObject.GetComponent<SelectCountryListItem>();

    }
    public void Start()
    {
        // Unity runs Start after SetItem has already called SetData, so the row is framed when its
        // country code equals the user's current one.
        var count = item.countryCode == ed.userInfo.country_code;
        item.SetFrame( count );
    }
    public void SetData( int _menuId, string _countryCode, string _currencyCode, string _countryName, bool _isSetFrame)
    {
        item.SetData( _menuId, _countryCode, _currencyCode, _countryName, _isSetFrame );
    }
    public override void Update() 
    {
        base.Update();
        if (isFrame == false)
            return;
        if(ed.userInfo.country_code != item.countryCode)
        {
            isFrame = !isFrame;
            item.SetFrame( isFrame );
        }
    }
   
    public void SelectCountryList()
    {
        // The code is stored first, then every row's frame is cleared, and only then is this row
        // framed; clearing afterwards would remove this row's frame too.
        ed.userInfo.country_code = item.countryCode;
        scrollList.CountryListSelectFrame();
        item.SetFrame(true); 
    }

    public void OnClickSelectCountryList()
    {
        SelectCountryList();
    }
}
