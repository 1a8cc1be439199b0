/*
 * Shows league ranking rewards in a recycled scrolling list. Initialize turns each dictionary
 * entry into a LeagueRankingReward, numbered in enumeration order with the key kept as rankingId.
 * It then creates at most table.viewCount hidden row objects from listItemPrefab as a pool.
 * UpdateList runs once at setup and then every frame from Update. It binds the rows in the current
 * scroll window to pooled objects, moving and filling one through SetItem when no object already
 * shows that row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InfiniteScrollLeagueRankingRewardList : InfiniteScrollBase
{
    /// <summary>
    /// Pooled row objects, no more than table.viewCount of them; each one is reused for many rows.
    /// </summary>
    List<InfiniteScrollLeagueRankingRewardListItem> items;
    /// <summary>
    /// One entry per reward, indexed by its listNo, so leagueRewards[i] is row i.
    /// </summary>
    List<InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward> leagueRewards;

    public InfiniteScrollLeagueRankingRewardList()
    {
    }

    public void Initialize(Dictionary<uint, ExternalData.LeagueRewardInfo> rewards)
    {
        try {
            ResetListItems(false);
            // max is the row count; an empty dictionary leaves it at 0 and Update then skips all
            // list work.
            max = rewards.Count;

            leagueRewards = new List<InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward>();
            int i = 0;
            foreach (KeyValuePair<uint, ExternalData.LeagueRewardInfo> pair in rewards) {
                var reward = new InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward(i, pair.Value, pair.Key);
                leagueRewards.Add(reward);
                i++;
            }

            items = new List<InfiniteScrollLeagueRankingRewardListItem>();
            for (int index = 0; index < max; ++index) {
                if (index >= rewards.Count)
                    break;
                // Only enough objects for one window are made: with 50 rewards and viewCount 6,
                // six are created.
                if (index >= table.viewCount)
                    break;
                var scrollItem = CreateItem(index);
                if (scrollItem != null)
                    items.Add(scrollItem);
            }
            // Scroll position and pending scroll delta are cleared before the first UpdateList
            // binds rows.
            ResetScrollPosition();
            table.mDeltaScrollY = 0.0f;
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

    private InfiniteScrollLeagueRankingRewardListItem CreateItem(int listNo)
    {
        GameObject gameObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // Rows stack downward: with cellHeight 100 and cellPadiding 10, row 3 sits at y = -330.
        Vector3 vector3 = new Vector3(0.0f, (float) listNo * -(cellHeight + cellPadiding), 0.0f);
        gameObject.transform.localPosition = vector3;
        gameObject.name = listNo.ToString();
        // Kept hidden until SetItem gives it data.
        gameObject.SetActive(false);
        InfiniteScrollLeagueRankingRewardListItem component = gameObject.GetComponent<InfiniteScrollLeagueRankingRewardListItem>();
        // A prefab without the item component is destroyed and skipped, so items can hold fewer
        // objects than planned.
        if (component == null) {
            UnityEngine.Object.DestroyObject(gameObject);
            return null;
        } else {
            return component;
        }
    }

    private void SetItem(int listNo, InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward reward)
    {
        if (reward == null)
            return;
        // The pooled slot comes from listNo reduced by RotateClamp into 0..viewCount-1, so this
        // row replaces whatever that slot showed before.
        int id = NTMath.RotateClamp(listNo, 0, table.viewCount - 1);
        var item = items[id];
        Vector3 vector3 = new Vector3(0.0f, (float) listNo * -(this.cellHeight + this.cellPadiding), 0.0f);
        item.gameObject.transform.localPosition = vector3;
        item.gameObject.name = listNo.ToString();
        item.listNo = listNo;
        item.reward = reward;
        item.mParentTrans = table.transform;
        item.manager = gameObject;
        item.scrollList = this;
        item.SetRewardItem();
        item.gameObject.SetActive(true);
    }

    public override void UpdateList()
    {
        //更新の必要がなければ終了
        var rowPos = GetIdPos(false);
        // Nothing changes while the scroll row stays the same, which keeps the per-frame call
        // cheap.
        if (beforeIdPos == rowPos)
            return;
        beforeIdPos = rowPos;

        // The window spans as many rows as there are pooled objects, capped at viewCount.
        var maxItems = table.viewCount >= items.Count ? items.Count : table.viewCount;
        for (int i = rowPos; i < rowPos + maxItems; i++) {
            if (i < 0)
                continue;
            if (i >= max)
                continue;
            //  新しくアイテムを表示
            var newItem = leagueRewards[i];
            bool find = false;
            InfiniteScrollLeagueRankingRewardListItem item = null;
            // An object already showing this row is reused; Awake sets listNo to -1, so unassigned
            // objects never match.
            foreach (var a in items) {
                if (a.listNo == newItem.listNo) {
                    item = a;
                    find = true;
                    break;
                }
            }
            if (find) {
                // The item's own Update hides it once it leaves the visible band, so it is shown
                // again here.
                if (item.gameObject.activeSelf == false)
                    item.gameObject.SetActive(true);
            } else {
                SetItem(i, newItem);
            }
        }
        base.UpdateList();
    }
}
