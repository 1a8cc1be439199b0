/*
 * Builds and scrolls a list of selectable languages in dictionary order. Initialize records the
 * current language index in selectLanguage, wraps every entry in a Menu record, creates rows for
 * the first table.viewCount of them and sizes the scroll area. Update then calls UpdateList every
 * frame to create the rows the scroll position brings into view. Rows read selectLanguage in Start
 * to decide whether they are framed and write it when clicked, so it holds the chosen language as
 * an int of UILabel.Language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollSelectLanguageList : InfiniteScrollBase
{
	public List<InfiniteScrollSelectLanguageListItem.Menu> selectLanguageMenus;
	public bool							isChanged;
	public int							selectLanguage;

	public void Initialize( Dictionary<string, LanguageListAsset.LanguageAssetData> _languageList, int currentItem )
    {
        if (listItemPrefab == null)
        {
            return;
        }
		// Stored before any row is created so each new row's Start can compare its language
		// against it.
		selectLanguage = currentItem;
        ResetListItems();

        // No entry is filtered out, so max equals the number of menus built below.
        max = _languageList.Count;

        selectLanguageMenus = new List<InfiniteScrollSelectLanguageListItem.Menu>();

        int counter = 0;
		foreach (KeyValuePair<string,LanguageListAsset.LanguageAssetData> item in _languageList)
        {
			InfiniteScrollSelectLanguageListItem.Menu _menu = new InfiniteScrollSelectLanguageListItem.Menu(counter, counter, item.Value, false);
			selectLanguageMenus.Add(_menu);
            counter++;
        }    


        for (int i = 0; i < max; i++)
        {
            if (i >= selectLanguageMenus.Count)
            {
                break;
            }
			var _menu = selectLanguageMenus[i];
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
        var array = table.GetComponentsInChildren<InfiniteScrollSelectLanguageListItem>();
        foreach (var item in array)
        {
            // Clears the frame of every row currently under the table, before the clicked row
            // frames itself.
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

		var array = table.GetComponentsInChildren<InfiniteScrollSelectLanguageListItem>();
		int length = table.viewCount >= array.Length ? array.Length : table.viewCount;

		// Checks from one row above mid to length rows from it; for mid 0 the index -1 is skipped
		// by the next test.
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
			
			InfiniteScrollSelectLanguageListItem.Menu _menu = selectLanguageMenus[i];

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
		
	private void SetItem(InfiniteScrollSelectLanguageListItem.Menu _menu, int _listNo)
    {
        if (listItemPrefab == null)
        {
            return;
        }

        GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // Same layout as the other lists: row n sits at y = -30 - n * (cellHeight + cellPadiding).
        Vector3 pos = new Vector3(0, -30 + (_listNo * -(cellHeight + cellPadiding)), 0);
        obj.transform.localPosition = pos;

        obj.name = _listNo.ToString();

        InfiniteScrollSelectLanguageListItem msg = obj.GetComponent<InfiniteScrollSelectLanguageListItem>();
		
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

        msg.SetData(_menu.menuId, _menu.language, _menu.name, _menu.isSetFrame);
    }

}
