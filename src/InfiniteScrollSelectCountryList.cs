/*
 * Builds and scrolls a list of selectable countries. Initialize turns the used entries of a
 * country dictionary into Menu records sorted by English name. It creates rows only for the first
 * table.viewCount of them, then sizes the scroll area. Each frame, Update calls UpdateList, which
 * creates any row the scroll position brings into view that does not exist yet. Every row made by
 * SetItem is also kept in selectCountry, which FocusItem searches to preselect the user's current
 * country when none has been chosen yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InfiniteScrollSelectCountryList : InfiniteScrollBase
{
	public List<InfiniteScrollSelectCountryListItem.Menu> selectCountryMenus;
    private List<InfiniteScrollSelectCountryListItem> selectCountry;
	
	public void Initialize(Dictionary<string, CountryListAsset.CountryAssetData> _countryList )
    {
        if (listItemPrefab == null)
        {
            return;
        }
        ResetListItems();

        // max counts every dictionary entry, including those with isUse false that the loop below
        // skips, so the later loops also stop at the menu count.
        max = _countryList.Count;

        selectCountryMenus = new List<InfiniteScrollSelectCountryListItem.Menu>();
        selectCountry = new List<InfiniteScrollSelectCountryListItem>();

        int counter = 0;

        foreach (KeyValuePair<string,CountryListAsset.CountryAssetData> item in _countryList)
        {
            if (!item.Value.isUse)
                continue;
            // menuId and listNo come from the position among used entries in dictionary order,
            // taken before the sort, so they need not match the row index after sorting.
            InfiniteScrollSelectCountryListItem.Menu _menu = new InfiniteScrollSelectCountryListItem.Menu(counter, counter, item.Value, false);
            selectCountryMenus.Add(_menu);
            counter++;
        }    

        selectCountryMenus.Sort( (x,y) =>
         {
             return string.Compare(x.countryData.english , y.countryData.english);
         } );

        for (int i = 0; i < max; i++)
        {
            if (i >= selectCountryMenus.Count)
            {
                break;
            }
            var _menu = selectCountryMenus[i];
            if (i < table.viewCount)
            {
                SetItem(_menu, i);
            }
        }
        SetItemSizeParameter(max);
        // FocusItem runs here, so it only sees the rows created above for the initially visible
        // part of the list.
        FocusItem();
    }

    public void FocusItem()
    {
        //日本ROMの時は処理を飛ばす
        if (SystemConfig.isJapanRom)
            return;
        if (selectCountry.Any() == false)
            return;

        if (ed.userInfo.IsSelectCountry())
            return;
        
        var current_country = ed.userInfo.country_code;
        var item = selectCountry.Find(item1 => item1.item.countryCode.Equals(current_country));
        // When no created row matches the stored country code, the first created row is selected
        // instead, which is the alphabetically first used country.
        if (item == null)
            item = selectCountry[0];
        item.SelectCountryList();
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
	
	public void CountryListSelectFrame()
    {        
        var array = table.GetComponentsInChildren<InfiniteScrollSelectCountryListItem>();
        foreach (var item in array)
        {
            item.item.frame.enabled = false;
        }
    }
	
	public override void UpdateList()
    {
		int mid = GetIdPos(false);
		
		if (beforeIdPos == mid)
        {
			return;
		}
		
		beforeIdPos = mid;
		
		var array = table.GetComponentsInChildren<InfiniteScrollSelectCountryListItem>();
		int length = table.viewCount >= array.Length ? array.Length : table.viewCount;

		// Covers one row before mid and up to length rows from mid; for mid 5 and length 4 this
		// checks indices 4 through 8.
		for (int i = mid - 1; i < mid + length; i++)
        {
            if (i < 0)
            {
                continue;
            }

            if (i > max - 1 || i >= selectCountryMenus.Count)
            {
                continue;
            }

            InfiniteScrollSelectCountryListItem.Menu _menu = selectCountryMenus[i];

            bool flg = false;

            // A row already exists when any child item carries this listNo, and then no duplicate
            // is created.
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
		
	private void SetItem(InfiniteScrollSelectCountryListItem.Menu _menu, int _listNo)
    {
        if (listItemPrefab == null)
        {
            return;
        }

        GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // Rows stack downward from y = -30; with cellHeight 100 and cellPadiding 10, row 2 sits at
        // -30 - 2 * 110 = -250.
        Vector3 pos = new Vector3(0, -30 + (_listNo * -(cellHeight + cellPadiding)), 0);
        obj.transform.localPosition = pos;

        obj.name = _listNo.ToString();

        InfiniteScrollSelectCountryListItem msg = obj.GetComponent<InfiniteScrollSelectCountryListItem>();
		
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

        msg.SetData(_menu.menuId, _menu.countryData.code, _menu.countryData.price_code, _menu.countryData.english, _menu.isSetFrame);
        selectCountry.Add(msg);
    }
}
