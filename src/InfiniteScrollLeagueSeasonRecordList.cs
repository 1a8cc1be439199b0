/*
 * Shows league season records in a recycled scrolling list. Initialize wraps each season info in a
 * LeagueSeasonRecord whose listNo is its list position. It then creates up to table.viewCount
 * hidden row objects for reuse. UpdateList runs once at the end of setup and then every frame via
 * Update. It places the rows of the current scroll window on pooled objects, filling one through
 * SetItem whenever no object already holds that row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InfiniteScrollLeagueSeasonRecordList : InfiniteScrollBase
{
    /// <summary>
    /// Reusable row objects; at most viewCount exist, however many records there are.
    /// </summary>
    List<InfiniteScrollLeagueSeasonRecordListItem> items;
    List<InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord> leagueRecords;

    public InfiniteScrollLeagueSeasonRecordList()
    {
    }

    public void Initialize(List<ExternalData.LeagueRecordSeasonInfo> infos)
    {
        try {
            ResetListItems(false);
            // max bounds every row index used later; zero makes Update return early.
            max = infos.Count;

            leagueRecords = new List<InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord>();
            int i = 0;
            foreach (ExternalData.LeagueRecordSeasonInfo info in infos) {
                var record = new InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord(i, info);
                leagueRecords.Add(record);
                i++;
            }

            items = new List<InfiniteScrollLeagueSeasonRecordListItem>();
            for (int index = 0; index < max; ++index) {
                if (index >= infos.Count)
                    break;
                // With 20 seasons and viewCount 5, only rows 0 to 4 get objects here.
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

    private InfiniteScrollLeagueSeasonRecordListItem CreateItem(int listNo)
    {
        GameObject gameObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // Same spacing rule as SetItem: row n sits at y = -n × (cellHeight + cellPadiding).
        Vector3 vector3 = new Vector3(0.0f, (float) listNo * -(cellHeight + cellPadiding), 0.0f);
        gameObject.transform.localPosition = vector3;
        gameObject.name = listNo.ToString();
        gameObject.SetActive(false);
        InfiniteScrollLeagueSeasonRecordListItem component = gameObject.GetComponent<InfiniteScrollLeagueSeasonRecordListItem>();
        if (component == null) {
            UnityEngine.Object.DestroyObject(gameObject);
            return null;
        } else {
            return component;
        }
    }

    private void SetItem(int listNo, InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord record)
    {
        if (record == null)
            return;
        // The slot is chosen by RotateClamp into 0..viewCount-1, so this row takes over whichever
        // object that slot held.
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
        // The view is filled before activation, so the row is shown with its new data.
        item.SetSeasonRecordItem();
        item.gameObject.SetActive(true);
    }

    public override void UpdateList()
    {
        //更新の必要がなければ終了
        var rowPos = GetIdPos(false);
        // beforeIdPos records the last handled row, so repeated frames at one scroll row do no
        // work.
        if (beforeIdPos == rowPos)
            return;
        beforeIdPos = rowPos;

        // The window length is the smaller of the pool size and viewCount.
        var maxItems = table.viewCount >= items.Count ? items.Count : table.viewCount;
        for (int i = rowPos; i < rowPos + maxItems; i++) {
            if (i < 0)
                continue;
            if (i >= max)
                continue;
            //  新しくアイテムを表示
            var newItem = leagueRecords[i];
            bool find = false;
            InfiniteScrollLeagueSeasonRecordListItem item = null;
            foreach (var a in items) {
                // A pooled object already bound to this row is kept instead of being rebound.
                if (a.listNo == newItem.listNo) {
                    item = a;
                    find = true;
                    break;
                }
            }
            if (find) {
                // Reactivates a row that its own Update hid after it left the band.
                if (item.gameObject.activeSelf == false)
                    item.gameObject.SetActive(true);
            } else {
                SetItem(i, newItem);
            }
        }
        base.UpdateList();
    }
}
