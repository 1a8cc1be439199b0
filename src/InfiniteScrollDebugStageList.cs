/*
 * Builds a debug scroll list of all Story stages, one row per StageData in the order
 * ed.GetStageDatas returns them. Initialize builds Menus titled with the two-digit stage id and
 * the localized name, then creates the first table.viewCount rows. Update calls UpdateList, which
 * acts only when GetIdPos changes and creates objects for nearby rows that are still missing.
 * SetItem creates, positions and configures each row, and a clicked row hands a stage id to the
 * mission list page.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollDebugStageList : InfiniteScrollBase
{
    public List<InfiniteScrollDebugStageListItem.Menu> menus;

    //スクリプトとくっつける
    public DebugAPIPageManager debugAPIPageManager;
    /// <summary>
    /// This is the stage count. UpdateList uses it as the scan length before rows fill the view,
    /// and as the content height in units of 125.
    /// </summary>
    public int stageNum;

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

        List<StageData> stages = ed.GetStageDatas(GameConfig.StageCategory.Story);

        stageNum = stages.Count;
        max = stages.Count;
        menus = new List<InfiniteScrollDebugStageListItem.Menu>();

        foreach (var stage in stages)
        {
            // For example, publicID 4 gives "STAGE 04" with the localized stage name on a second
            // line, which makes the row's name label taller.
            string strStageName = string.Format("STAGE {0:D2}\n{1}",stage.publicID, ed.GetLanguageData(stage.langStageNameId));
            MenuListItemData itemData = new MenuListItemData(stage.publicID, stage.publicID, MenuListItemData.RomType.All, strStageName, string.Empty);
            
            InfiniteScrollDebugStageListItem.Menu menu = new InfiniteScrollDebugStageListItem.Menu(itemData);
            menus.Add(menu);
        }

        //リストにデータを追加・削除
        for (int _listNo = 0; _listNo < max; _listNo++)
        {
            if (_listNo >= menus.Count)
            {
                break;
            }

            InfiniteScrollDebugStageListItem.Menu data = menus[_listNo];
            // Only rows below table.viewCount get objects here. UpdateList adds the others as the
            // list scrolls.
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

        // Nothing is rescanned until GetIdPos reports a new position.
        if (beforeIdPos == idPos)
        {
            return;
        }

        beforeIdPos = idPos;

        var items = table.GetComponentsInChildren<InfiniteScrollDebugStageListItem>();
        // When the row objects already reach viewCount, only that many rows are scanned. Otherwise
        // every stage is scanned: with 3 objects, viewCount 5, 10 stages and idPos 2, rows 1
        // through 11 are checked, and those past index 9 are skipped.
        var length = (table.viewCount <= items.Length) ? items.Length : stageNum;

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

            InfiniteScrollDebugStageListItem.Menu menu = menus[i];
            bool exist = false;
            // Existing objects are matched by listNo, so a row that is already shown is never
            // instantiated twice.
            foreach (InfiniteScrollDebugStageListItem item in items)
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

        // The content height is 125 per stage, so 10 stages give 1250.
        table.totalHeight = (125 * stageNum);
    }

    /// <summary>
    /// アイテムを設定
    /// </summary>
    /// <param name="_menu">メニュー</param>
    private void SetItem(InfiniteScrollDebugStageListItem.Menu _menu, int _listNo)
    {
        if (listItemPrefab == null)
        {
            return;
        }

        GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // If cellHeight plus cellPadiding is 125, row 2 sits at -30 + 2 * -125 = -280.
        Vector3 vec = new Vector3(-30.0f, -30.0f + (_listNo * -(cellHeight + cellPadiding)), 0.0f); ;
        obj.transform.localPosition = vec;
        obj.name = _listNo.ToString();

        //設定の取得
        InfiniteScrollDebugStageListItem conf = obj.GetComponent<InfiniteScrollDebugStageListItem>();

        if (conf == null ||
            _menu == null)
        {
            //リストアイテムに対するアクセスが拒否されたので、削除
            Object.DestroyObject(obj);
            return;
        }

        conf.listNo = _listNo;
        conf.menu = _menu;

        conf.mParentTrans = table.transform;
        conf.manager = this.gameObject;
        conf.scrollList = this;
        conf.UpdateTableItem();
        // The item keeps a copy of this list's page manager reference, which it uses when the row
        // is clicked.
        conf.SetData(_menu.itemData.menuId, _menu.itemData.langId, ref debugAPIPageManager);
    }

    /// <summary>
    /// リスト更新
    /// </summary>
    /// <param name="menuId">メニューID</param>
    /// <param name="flagId">フラグID</param>
    public void UpdateList(int menuId, int flagId)
    {
        //スクロールリスト内に存在するアイテムを全てチェック
        InfiniteScrollDebugStageListItem[] listItems = table.GetComponentsInChildren<InfiniteScrollDebugStageListItem>();
        bool exist = false;
        InfiniteScrollDebugStageListItem item = System.Array.Find(listItems, i => i.item.menuId == menuId);
    }


}
