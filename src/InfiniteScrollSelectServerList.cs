/*
 * Builds and scrolls the list of server regions. Initialize wraps each RegionAssetData in order as
 * a Menu holding its index, region name and region id. It creates rows for the first
 * table.viewCount entries and sizes the scroll area. Update calls UpdateList every frame, which
 * creates rows for indices newly brought into view, each cloned from SelectServerListItemPrefabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollSelectServerList : InfiniteScrollBase
{
	public List<InfiniteScrollSelectServerListItem.Menu> menus;
	public GameObject SelectServerListItemPrefabs; 

	public void Initialize(List<RegionAssetData> _regionAssetList)
    {
		
		// max is set before the empty check, so an empty list also makes Update return early, and
		// the method returns before ResetListItems runs.
		max = _regionAssetList.Count;

		if (max < 1)
        {
			return;
		}

		ResetListItems();
        
		menus = new List<InfiniteScrollSelectServerListItem.Menu>();

		for (int i = 0; i < max; i++)
        {
			RegionAssetData _regionData = _regionAssetList[i];
			InfiniteScrollSelectServerListItem.Menu _menu = new InfiniteScrollSelectServerListItem.Menu( i , _regionData.regionName , _regionData.regionId , false);
			menus.Add( _menu );
			if (i < table.viewCount)
            {
				SetItem(_menu, i);
			}
		}
        SetItemSizeParameter(max);
    }

	public override void Update()
    {
		base.Update();

		if (max < 1)
        {
			return;
		}

		UpdateList();
	}

	public void SetListSelectFrame()
    {        
		var array = table.GetComponentsInChildren<InfiniteScrollSelectServerListItem>();
		foreach (var item in array)
        {
			item.item.frame.enabled = false;
		}
    }
	
	public override void UpdateList()
    {
		int mid = GetIdPos(false);
		
		if ( beforeIdPos == mid )
        {
			return;
		}
		
		beforeIdPos = mid;

		var array = table.GetComponentsInChildren<InfiniteScrollSelectServerListItem>();
		int length = table.viewCount >= array.Length ? array.Length : table.viewCount;

		// Same window as the other lists: indices from mid - 1 to mid + length - 1, skipping those
		// outside 0 to max - 1 and those already shown.
		for (int i = mid - 1; i < mid + length; i++)
        {
            if (i < 0)
            {
                continue;
            }

            if (i > max - 1)
            {
                continue;
            }

			InfiniteScrollSelectServerListItem.Menu _menu = menus[i];

            bool flg = false;

            foreach (var item in array)
            {
                if (item.listNo == i)
                {
                    flg = true;
                }
            }

            if (flg == true)
            {
                continue;
            }
            
            SetItem(_menu, i);
        }

		base.UpdateList();
    }
		
	private void SetItem(InfiniteScrollSelectServerListItem.Menu _menu, int _listNo)
    {
		GameObject obj = NGUITools.AddChild(table.gameObject, SelectServerListItemPrefabs);
        // Row n sits at y = -30 - n * (cellHeight + cellPadiding).
        Vector3 pos = new Vector3(0, -30 + (_listNo * -(cellHeight + cellPadiding)), 0);
        obj.transform.localPosition = pos;

        obj.name = _listNo.ToString();

        InfiniteScrollSelectServerListItem msg = obj.GetComponent<InfiniteScrollSelectServerListItem>();
		
        if (msg == null || _menu == null)
        {
            UnityEngine.Object.DestroyObject(obj);
            return;
        }

        msg.listNo = _listNo;
        msg.menu = _menu;
        msg.mParentTrans = this.table.transform;
        msg.manager = this.gameObject;
		msg.scrollList = this;

        msg.UpdateTableItem();

		// The menu's listNo, equal to its index in the region list, is passed as the menu id.
		msg.SetData( _menu.listNo , _menu.listTitle, _menu.isSetFrame);
    }
}
