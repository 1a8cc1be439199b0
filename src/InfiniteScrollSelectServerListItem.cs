/*
 * Wraps one region row. Awake instantiates menuPrefab as a child and keeps its
 * SelectServerListItem. A click stores the row's region id as the user's region code and moves the
 * selection frame to this row.
 */
using System;
using UnityEngine;

public class InfiniteScrollSelectServerListItem : InfiniteScrollItemBase
{
	public const	float		LIST_ITEM_MARGIN			=100.0f;		//!< dp.リストアイテム同士の幅
	private	UnityEngine.Transform	m_transform;						//!< この部品の変形値

	public	InfiniteScrollSelectServerList	scrollList;

	public	GameObject	menuPrefab;
	public Menu	menu;
	public SelectServerListItem item;

	[Serializable]
	public class Menu{
		public int listNo;
		public string listTitle;
		public int regionId;
		public bool isSetFrame;

		public Menu(int _listNo, string _listTitle, int _regionId, bool _isSetFrame){
			listNo = _listNo;
			listTitle = _listTitle;
			regionId = _regionId;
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
        
        item = instanceObject.GetComponent<SelectServerListItem>();

    }

	public void SetData( int _menuId , string _title , bool _isSetFrame){
		item.SetData( _menuId , _title , _isSetFrame);
    }

	public override void Update(){
		base.Update();

		// Until Other_SelectState is true, every row clears all frames each frame, so no row stays
		// framed.
		if (!BootManager.DataPageSelectServer.Other_SelectState)
        {
			scrollList.SetListSelectFrame();
		}
	}

	public void OnClickSelectServerListItem()
	{
		am.SE_UI_play( AudioManager.SE_Type.SE_SELECT , SingleObject<ExternalData>.instance.getSEVolume, false);
		ed.userInfo.region_code = menu.regionId;
		// The flags are switched before this row is framed, so the rows' Update stops clearing
		// frames and this row's frame stays.
		scrollList.SetListSelectFrame();
		BootManager.DataPageSelectServer.Recommended_SelectState = false;
		BootManager.DataPageSelectServer.Other_SelectState = true;
		item.SetFrame(true);  
	}
}
