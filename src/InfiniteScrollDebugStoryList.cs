/*
 * Builds a debug scroll list of the story events attached to one mission: prologue, boss talk and
 * epilogue, each shown only if its id is above zero. SetMission stores the MissionInfo that
 * Initialize reads, so it must be called first. Initialize builds up to three Menus, numbered 0, 1
 * and 2 in that order, keeps each event id in storyId, and creates the first table.viewCount rows.
 * Update calls UpdateList, which acts only when GetIdPos changes and fills in missing rows near
 * the new position. SetItem creates and configures each row object.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollDebugStoryList : InfiniteScrollBase
{
    public List<InfiniteScrollDebugStoryListItem.Menu> menus;

    //スクリプトとくっつける
    public DebugAPIPageManager debugAPIPageManager;
    /// <summary>
    /// Set through SetMission by the mission list. Initialize reads its prologue, talk and epilogue
    /// event ids.
    /// </summary>
    public MissionInfo selectedMissionInfo;
    /// <summary>
    /// The count of event ids above zero, from 0 to 3. It serves as max, the scan length and the
    /// height factor.
    /// </summary>
    public int storyNum;

    /// <summary>
    /// Pairs a fixed label with an event id before the Menus are built.
    /// </summary>
    private class ListData
    {
        public string text;
        public uint dataId;

        public ListData( string text, uint dataId)
        {
            this.text = text;
            this.dataId = dataId;
        }
    }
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

        storyNum = 0;
        var sList = new List<ListData>();
        // An id of zero or below means the mission has no such event, so no row is added for it.
        if( selectedMissionInfo.prologueEventId > 0 )
        {
            sList.Add(new ListData("バトル開始前", (uint)selectedMissionInfo.prologueEventId));
            storyNum++;
        }

        if (selectedMissionInfo.talkEventId > 0)
        {
            sList.Add(new ListData("ボスバトル前", (uint)selectedMissionInfo.talkEventId));
            storyNum++;
        }

        if (selectedMissionInfo.epilogueEventId > 0)
        {
            sList.Add(new ListData("バトル終了後", (uint)selectedMissionInfo.epilogueEventId));
            storyNum++;
        }

        // For example, with prologue 0, talk 12 and epilogue 30, two rows are made, with menuIds 0
        // and 1 and storyIds 12 and 30.
        max = storyNum;
        menus = new List<InfiniteScrollDebugStoryListItem.Menu>();

        int i = 0;
        foreach (var story in sList)
        {
            string svStoryDataID = ("ID: " + story.dataId);
            // The row text is the label, a newline, then "～ID: " followed by the event id and "…",
            // so every row has two lines.
            string strStageSelectText = story.text + "\n～" + svStoryDataID + "…";
            // menuId is the row's position in the list, not the event id; the event id is kept in
            // storyId.
            MenuListItemData itemData = new MenuListItemData(i, i, MenuListItemData.RomType.All, strStageSelectText, string.Empty);
            var menu = new InfiniteScrollDebugStoryListItem.Menu(itemData);
            menu.storyId = story.dataId;
            menus.Add(menu);
            i++;
        }

        //リストにデータを追加・削除
        for (int _listNo = 0; _listNo < max; _listNo++)
        {
            if (_listNo >= menus.Count)
            {
                break;
            }

            InfiniteScrollDebugStoryListItem.Menu data = menus[_listNo];
            // Only rows below table.viewCount get objects here. UpdateList adds the others later.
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

        // An unchanged position means no scan this frame.
        if (beforeIdPos == idPos)
        {
            return;
        }

        beforeIdPos = idPos;

        var items = table.GetComponentsInChildren<InfiniteScrollDebugStoryListItem>();
        // With at most three events, this length usually covers the whole list. For example, 1
        // object, viewCount 5 and storyNum 3 scan rows -1 through 2, and -1 is skipped.
        var length = (table.viewCount <= items.Length) ? items.Length : storyNum;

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

            InfiniteScrollDebugStoryListItem.Menu menu = menus[i];
            bool exist = false;
            // Existing objects are matched by listNo, so each event row has at most one object.
            foreach (InfiniteScrollDebugStoryListItem item in items)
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

        // The content height is 125 per event, so three events give 375.
        table.totalHeight = (125 * storyNum);
    }

    /// <summary>
    /// アイテムを設定
    /// </summary>
    /// <param name="_menu">メニュー</param>
    private void SetItem(InfiniteScrollDebugStoryListItem.Menu _menu, int _listNo)
    {
        if (listItemPrefab == null)
        {
            return;
        }

        GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // If cellHeight plus cellPadiding is 125, row 1 sits at -30 + 1 * -125 = -155.
        Vector3 vec = new Vector3(-30.0f, -30.0f + (_listNo * -(cellHeight + cellPadiding)), 0.0f); ;
        obj.transform.localPosition = vec;
        obj.name = _listNo.ToString();

        //設定の取得
        InfiniteScrollDebugStoryListItem conf = obj.GetComponent<InfiniteScrollDebugStoryListItem>();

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
        // The item keeps a copy of this list's page manager reference, which it uses to play the
        // event.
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
        InfiniteScrollDebugStoryListItem[] listItems = table.GetComponentsInChildren<InfiniteScrollDebugStoryListItem>();
        bool exist = false;
        InfiniteScrollDebugStoryListItem item = System.Array.Find(listItems, i => i.item.menuId == menuId);
    }

    public void SetMission(MissionInfo missionInfo)
    {
        // Initialize reads this field, so it must be set before Initialize runs.
        this.selectedMissionInfo = missionInfo;
    }


}
