/*
 * Wraps one language row. Awake instantiates menuPrefab as a child and keeps its
 * SelectLanguageListItem, and SetData forwards the row data to it. A click makes this row's
 * language the list's selectLanguage and moves the frame to it.
 */
using System;
using UnityEngine;

public class InfiniteScrollSelectLanguageListItem : InfiniteScrollItemBase
{
	public const	float		LIST_ITEM_MARGIN			=100.0f;		//!< dp.リストアイテム同士の幅
	private	UnityEngine.Transform	m_transform;						//!< この部品の変形値

	public	InfiniteScrollSelectLanguageList	scrollList;

	public	GameObject	menuPrefab;
	public Menu	menu;
	public SelectLanguageListItem item;

	[Serializable]
	public class Menu{
		public int listNo;
		public int menuId;
		public UILabel.Language	language;
		public string name;
		public bool isSetFrame;

		public Menu(int _listNo, int _menuId, LanguageListAsset.LanguageAssetData _languageData , bool _isSetFrame){
			listNo = _listNo;
			menuId = _menuId;
			// Enum.Parse throws when the asset's code is not a UILabel.Language member name, so
			// every code must match one exactly.
			language = (UILabel.Language)System.Enum.Parse( typeof( UILabel.Language ) , _languageData.code);
			name = _languageData.english;
            isSetFrame = _isSetFrame;
		}
	}

	public override void Awake(){
        
        base.Awake();
        this.m_transform = this.transform;
        
        GameObject instanceObject = UnityEngine.Object.Instantiate(menuPrefab) as GameObject;
        Transform itemTransform = instanceObject.transform;
        itemTransform.parent = this.m_transform;
        itemTransform.localScale = Vector3.one;
        itemTransform.localPosition = Vector3.zero;
        
		item = instanceObject.GetComponent<SelectLanguageListItem>();

    }

	public void Start(){
		// Frames the row whose language, as an int, equals the list's selectLanguage set in
		// Initialize or by a click.
		var count = (int)item.language == scrollList.selectLanguage;
		item.SetFrame( count );
	}
    
	public void SetData( int _menuId ,UILabel.Language _language , string _name , bool _isSetFrame){
		item.SetData( _menuId , _language , _name, _isSetFrame);
    }

	public override void Update(){
		base.Update();
	}

	public void OnClickSelectLanguageList(){
		// Frames are cleared on all rows before this one is set, so only one row ends up framed.
		scrollList.SetListSelectFrame();
		scrollList.selectLanguage = (int)item.language;
		item.SetFrame(true);  
	}
}
