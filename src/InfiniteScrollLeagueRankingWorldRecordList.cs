/*
 * Shows league world-record seasons in a recycled scrolling list. Initialize wraps each info in a
 * LeagueRankingWorldRecord numbered by its position in the list. It then makes a pool of at most
 * table.viewCount hidden row objects. UpdateList runs at the end of setup and then from Update
 * each frame, mapping the rows inside the current scroll window onto pooled objects and refilling
 * one through SetItem when no object already holds that row. Unlike the reward lists, setup does
 * not reset the scroll position before the first UpdateList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InfiniteScrollLeagueRankingWorldRecordList : InfiniteScrollBase
{
    List<InfiniteScrollLeagueRankingWorldRecordListItem> items;
    /// <summary>
    /// Record i has listNo i, so the list index and the row number agree.
    /// </summary>
    List<InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord> leagueRecords;

    public InfiniteScrollLeagueRankingWorldRecordList()
    {
    }

    public void Initialize(List<ExternalData.LeagueRankingWorldRecordInfo> infos)
    {
        try {
            ResetListItems(false);
            // An empty list leaves max at 0, and Update then does no list work.
            max = infos.Count;

            leagueRecords = new List<InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord>();
            int i = 0;
            foreach (ExternalData.LeagueRankingWorldRecordInfo info in infos) {
                var record = new InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord(i, info);
                leagueRecords.Add(record);
                i++;
            }

            items = new List<InfiniteScrollLeagueRankingWorldRecordListItem>();
            for (int index = 0; index < max; ++index) {
                if (index >= infos.Count)
                    break;
                // Pool size is min(info count, viewCount): 3 records with viewCount 6 make three
                // objects.
                if (index >= table.viewCount)
                    break;
                var scrollItem = CreateItem(index);
                if (scrollItem != null)
                    items.Add(scrollItem);
            }
            UpdateList();
            SetItemSizeParameter(max);
        }
        catch (UnityException e) {
        }
    }

    public override void Update()
    {
        base.Update();
        if (max < 1)
            return;
        UpdateList();
    }

    private InfiniteScrollLeagueRankingWorldRecordListItem CreateItem(int listNo)
    {
        GameObject gameObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // Row offset grows downward by cellHeight plus cellPadiding, so row 0 sits at y = 0.
        Vector3 vector3 = new Vector3(0.0f, (float) listNo * -(cellHeight + cellPadiding), 0.0f);
        gameObject.transform.localPosition = vector3;
        gameObject.name = listNo.ToString();
        gameObject.SetActive(false);
        InfiniteScrollLeagueRankingWorldRecordListItem component = gameObject.GetComponent<InfiniteScrollLeagueRankingWorldRecordListItem>();
        // Without the expected component the object is destroyed and null is returned, so no pool
        // entry is added for it.
        if (component == null) {
            UnityEngine.Object.DestroyObject(gameObject);
            return null;
        } else {
            return component;
        }
    }

    private void SetItem(int listNo, InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord record)
    {
        if (record == null)
            return;
        // The pool slot is listNo reduced by RotateClamp into 0..viewCount-1; the row it held
        // before is overwritten.
        int id = NTMath.RotateClamp(listNo, 0, table.viewCount - 1);
        var item = items[id];
        Vector3 vector3 = new Vector3(0.0f, (float) listNo * -(this.cellHeight + this.cellPadiding), 0.0f);
        item.gameObject.transform.localPosition = vector3;
        item.gameObject.name = listNo.ToString();
        item.listNo = listNo;
        item.record = record;
        item.mParentTrans = table.transform;
        item.manager = gameObject;
        item.scrollList = this;
        // Data is pushed to the view before the object is activated.
        item.SetRankingWorldRecordItem();
        item.gameObject.SetActive(true);
    }

    public override void UpdateList()
    {
        //更新の必要がなければ終了
        var rowPos = GetIdPos(false);
        // Skipping when the row position is unchanged avoids rescanning the pool every frame.
        if (beforeIdPos == rowPos)
            return;
        beforeIdPos = rowPos;

        var maxItems = table.viewCount >= items.Count ? items.Count : table.viewCount;
        for (int i = rowPos; i < rowPos + maxItems; i++) {
            if (i < 0)
                continue;
            // Rows past the last record are skipped near the end of the list.
            if (i >= max)
                continue;
            //  新しくアイテムを表示
            var newItem = leagueRecords[i];
            bool find = false;
            InfiniteScrollLeagueRankingWorldRecordListItem item = null;
            // Linear search for an object whose listNo already equals this row; unset objects
            // carry -1 from Awake.
            foreach (var a in items) {
                if (a.listNo == newItem.listNo) {
                    item = a;
                    find = true;
                    break;
                }
            }
            if (find) {
                // Objects scrolled out of view deactivate themselves, so a match may need
                // reactivating.
                if (item.gameObject.activeSelf == false)
                    item.gameObject.SetActive(true);
            } else {
                SetItem(i, newItem);
            }
        }
        base.UpdateList();
    }
}
