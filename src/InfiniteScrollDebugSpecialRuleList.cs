/*
 * Builds a debug scroll list with one row per entry in ed.specialRuleDatas, each titled with the
 * rule's localized name. Initialize builds the Menus and creates the first table.viewCount rows.
 * Update calls UpdateList, which works only when GetIdPos changes and creates objects for nearby
 * rows that have none. SetItem renumbers each Menu's menuId to its row index and copies the row's
 * line sprite into the Menu, so a Menu reflects the row it was last placed in.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollDebugSpecialRuleList : InfiniteScrollBase
{
    public List<InfiniteScrollDebugSpecialRuleListItem.Menu> menus;

    //スクリプトとくっつける
    public DebugAPIPageManager debugAPIPageManager;
    /// <summary>
    /// This is the rule count. UpdateList uses it as the scan length while rows do not yet fill the
    /// view, and to compute the content height.
    /// </summary>
    public int ruleNum;
    public const int SETTABLE_RULE_NUMBER = 3;


    public Color yesColor = new Color(120.0f / 255.0f, 180.0f / 255.0f, 0.0f / 255.0f);
    public Color noColor = new Color(130.0f / 255.0f, 130.0f / 255.0f, 130.0f / 255.0f);

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        //リストアイテムのプレハブが設定されていない場合はリターン
        if (listItemPrefab == null)
        {
            return;
        }

        ResetListItems(true);
        
        var rules = ed.specialRuleDatas;

        ruleNum = rules.Count;

        max = rules.Count;
        menus = new List<InfiniteScrollDebugSpecialRuleListItem.Menu>();

        foreach (var rule in rules)
        {
            
            // Both ids start as the rule id. SetItem overwrites menuId with the row index when the
            // row is placed.
            MenuListItemData itemData = new MenuListItemData((int)rule.rule.ruleId, (int)rule.rule.ruleId, MenuListItemData.RomType.All, ed.GetLanguageData(rule.rule.langID), string.Empty);

            InfiniteScrollDebugSpecialRuleListItem.Menu menu = new InfiniteScrollDebugSpecialRuleListItem.Menu(itemData);
            menus.Add(menu);
        }

        //リストにデータを追加・削除
        for (int _listNo = 0; _listNo < max; _listNo++)
        {
            if (_listNo >= menus.Count)
            {
                break;
            }

            InfiniteScrollDebugSpecialRuleListItem.Menu data = menus[_listNo];
            // Only the first table.viewCount rows get objects now. UpdateList adds the rest during
            // scrolling.
            if (_listNo < table.viewCount)
            {
                SetItem(data, _listNo);
            }
        }

        offsetHeight = 50.0f;
        SetItemSizeParameter(max);
    }

    /// 更新処理
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (max < 1)
        {
            return;
        }

        UpdateList();
    }

    /// リストを更新
    /// </summary>
    public override void UpdateList()
    {
        int idPos = GetIdPos(false);

        // Frames with an unchanged position return here, so no work is done each frame while the
        // list is still.
        if (beforeIdPos == idPos)
        {
            return;
        }

        beforeIdPos = idPos;

        var items = table.GetComponentsInChildren<InfiniteScrollDebugSpecialRuleListItem>();
        // With fewer row objects than viewCount, the scan covers ruleNum rows. For example, 2
        // objects, viewCount 5, 8 rules and idPos 0 scan rows -1 through 7, and -1 is skipped.
        var length = (table.viewCount <= items.Length) ? items.Length : ruleNum;

        max = menus.Count;

        for (int i = idPos - 1; i < (idPos + length); i++)
        {
            if (i < 0)
            {
                continue;
            }

            if (i > (max - 1))
            {
                continue;
            }

            InfiniteScrollDebugSpecialRuleListItem.Menu menu = menus[i];
            bool exist = false;
            // Any existing object with this listNo means the row is already shown, so no second
            // object is made.
            foreach (InfiniteScrollDebugSpecialRuleListItem item in items)
            {
                if (item.listNo == i)
                {
                    exist = true;
                }
            }

            if (exist)
            {
                continue;
            }

            SetItem(menu, i);
        }

        // The height is a fixed 125 per rule, so 8 rules give 1000.
        table.totalHeight = (125 * ruleNum);
    }

    /// <summary>
    /// アイテムを設定
    /// </summary>
    /// <param name="_menu">メニュー</param>
    private void SetItem(InfiniteScrollDebugSpecialRuleListItem.Menu _menu, int _listNo)
    {
        if (listItemPrefab == null)
        {
            return;
        }

        GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // Rows stack downward from y = -30, moving by cellHeight plus cellPadiding for each row.
        Vector3 vec = new Vector3(-30.0f, -30.0f + (_listNo * -(cellHeight + cellPadiding)), 0.0f); ;
        obj.transform.localPosition = vec;
        obj.name = _listNo.ToString();

        //設定の取得
        InfiniteScrollDebugSpecialRuleListItem conf = obj.GetComponent<InfiniteScrollDebugSpecialRuleListItem>();

        if (conf == null ||
            _menu == null)
        {
            //リストアイテムに対するアクセスが拒否されたので、削除
            Object.DestroyObject(obj);
            return;
        }

        conf.listNo = _listNo;
        // From here on, menuId is the row index. For example, the rule placed in row 2 reports 2
        // when clicked, not its rule id.
        _menu.itemData.menuId = _listNo;
        // The row's line sprite is copied into the Menu, so code holding the Menu can reach the
        // sprite of the row it sits in.
        _menu.line = conf.item.line;
        conf.menu = _menu;

        conf.mParentTrans = table.transform;
        conf.manager = this.gameObject;
        conf.scrollList = this;
        conf.UpdateTableItem();
        conf.SetData(_menu.itemData.menuId, _menu.itemData.langId, ref debugAPIPageManager);
    }

    public void OnClickSpecialFlagData(int menuId)
    {
    }


}
