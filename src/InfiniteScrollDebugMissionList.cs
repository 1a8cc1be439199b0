/*
 * Builds a debug scroll list of the missions in one Story stage, and creates row objects only for
 * rows that come into view. SetStage stores a stage public id that Initialize then reads, so
 * SetStage must be called first. Initialize finds that stage, builds one Menu per mission id and
 * creates the first table.viewCount rows. Each Update calls UpdateList, which acts only when
 * GetIdPos changes and fills in nearby rows that have no object yet. SetItem is where each row
 * object is created, positioned and given its Menu, title and page manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollDebugMissionList : InfiniteScrollBase
{
    public List<InfiniteScrollDebugMissionListItem.Menu> menus;
    //スクリプトとくっつける
    public DebugAPIPageManager debugAPIPageManager;
    /// <summary>
    /// Public id of the Story stage to list. Initialize looks for the stage whose publicID equals
    /// this value, so it must already be set when Initialize runs.
    /// </summary>
    public int selectedStageId;
    public int missionNum;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        //リストアイテムのプレハブが設定されていない場合はリターン
        if(listItemPrefab == null)
        {
            return;
        }

        // Stageに含まれているミッションをpublicIdで引っ張ってくる
        ResetListItems(true);
        // Only Story stages are searched. The first one whose publicID matches selectedStageId
        // supplies the mission id list.
        StageData stage = ed.GetStageDatas(GameConfig.StageCategory.Story).Find(s => s.publicID == selectedStageId);

        // max and missionNum both take the mission count. UpdateList later resets max from
        // menus.Count, which holds the same number.
        max = missionNum = stage.missionList.Count;
        menus = new List<InfiniteScrollDebugMissionListItem.Menu>();
        
        foreach(uint missionId in stage.missionList) {
            MissionInfo mission = ed.GetMissionInfo(missionId);

            // The title has two lines. For example, stage 3 and mission publicID 7 give "STAGE
            // 03-07", then the localized mission title on the next line, so the item's SetData
            // makes the label taller.
            string strMissionPublicId = string.Format("STAGE {0:D2}-{1:D2}\n{2}", selectedStageId, mission.publicID, ed.GetLanguageData(mission.langMissionTitleId));
            MenuListItemData itemData = new MenuListItemData(mission.publicID, mission.publicID, MenuListItemData.RomType.All, strMissionPublicId, string.Empty);
            // The MissionInfo travels with the Menu so that a clicked row can pass it on to the
            // story list.
            InfiniteScrollDebugMissionListItem.Menu menu = new InfiniteScrollDebugMissionListItem.Menu(itemData, mission);
            menus.Add(menu);
        }
        
        //リストにデータを追加・削除
        for(int _listNo = 0; _listNo < max; _listNo++)
        {
            if (_listNo >= menus.Count)
            {
                break;
            }

            InfiniteScrollDebugMissionListItem.Menu data = menus[_listNo];
            // Only rows below table.viewCount get objects here. UpdateList creates the rest as the
            // view scrolls.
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

        // Caching the last position means that frames where the scroll position has not changed do
        // no scanning or instantiating.
        if (beforeIdPos == idPos)
        {
            return;
        }

        beforeIdPos = idPos;

        var items = table.GetComponentsInChildren<InfiniteScrollDebugMissionListItem>();
        // This is the number of rows to scan. It is the count of existing row objects once they
        // reach viewCount, and otherwise the full mission count. For example, with viewCount 5,
        // six row objects and idPos 4, rows 3 through 9 are checked.
        var length = (table.viewCount <= items.Length) ? items.Length : missionNum;

        max = menus.Count;

        // The scan starts one row before idPos. The two checks below drop indices under 0 or past
        // the last menu.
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

            InfiniteScrollDebugMissionListItem.Menu menu = menus[i];
            bool exist = false;
            // A row is skipped when any existing object already carries its listNo, so scrolling
            // back and forth never creates a second object for the same row.
            foreach (InfiniteScrollDebugMissionListItem item in items)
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

        // Content height is a fixed 125 per mission, so 12 missions give 1500.
        table.totalHeight = (125 * missionNum);
    }

    /// <summary>
    /// アイテムを設定
    /// </summary>
    /// <param name="_menu">メニュー</param>
    private void SetItem(InfiniteScrollDebugMissionListItem.Menu _menu, int _listNo)
    {
        if (listItemPrefab == null)
        { 
            return;
        }

        GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // Rows stack downward from y = -30. If cellHeight plus cellPadiding is 125, row 3 lands at
        // -30 + 3 * -125 = -405.
        Vector3 vec = new Vector3(-30.0f, -30.0f + (_listNo * -(cellHeight + cellPadiding)), 0.0f); ;
        obj.transform.localPosition = vec;
        obj.name = _listNo.ToString();

        //設定の取得
        InfiniteScrollDebugMissionListItem conf = obj.GetComponent<InfiniteScrollDebugMissionListItem>();

        // When the prefab has no item component, or there is no menu, the new object is destroyed
        // and no row appears for that index.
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
        // The item receives the menu id, the title text and this list's current page manager
        // reference. It needs that reference when the row is clicked.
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
        InfiniteScrollDebugMissionListItem[] listItems = table.GetComponentsInChildren<InfiniteScrollDebugMissionListItem>();
        bool exist = false;
        InfiniteScrollDebugMissionListItem item = System.Array.Find(listItems, i => i.item.menuId == menuId);
    }

    public void SetStage( int stageId)
    {
        this.selectedStageId = stageId;
    }
}
