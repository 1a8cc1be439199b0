/*
 * Shows league title rewards in a recycled scrolling list. Initialize turns each dictionary entry
 * into a LeagueTitleReward, numbered in enumeration order with the key kept as titleId. It then
 * builds a pool of at most table.viewCount hidden row objects. After clearing the scroll position
 * and pending scroll delta it runs UpdateList, which Update repeats every frame to bind the rows
 * in the current scroll window to pooled objects. SetItem fills a pooled object when no object
 * already holds the row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InfiniteScrollLeagueTitleRewardList : InfiniteScrollBase
{
    List<InfiniteScrollLeagueTitleRewardListItem> items;
    /// <summary>
    /// Index i holds the reward with listNo i.
    /// </summary>
    List<InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward> titleRewards;

    public InfiniteScrollLeagueTitleRewardList()
    {
    }

    public void Initialize(Dictionary<uint, ExternalData.LeagueRewardInfo> rewards)
    {
        try {
            ResetListItems(false);
            max = rewards.Count;

            titleRewards = new List<InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward>();
            int i = 0;
            foreach (KeyValuePair<uint, ExternalData.LeagueRewardInfo> pair in rewards) {
                // The argument order differs from the ranking reward: the key comes before the
                // info and becomes titleId.
                var reward = new InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward(i, pair.Key, pair.Value);
                titleRewards.Add(reward);
                i++;
            }

            items = new List<InfiniteScrollLeagueTitleRewardListItem>();
            for (int index = 0; index < max; ++index) {
                if (index >= rewards.Count)
                    break;
                // The pool never exceeds viewCount objects.
                if (index >= table.viewCount)
                    break;
                var scrollItem = CreateItem(index);
                if (scrollItem != null)
                    items.Add(scrollItem);
            }
            ResetScrollPosition();
            // The pending vertical scroll delta is cleared along with the position before rows are
            // bound.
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

    private InfiniteScrollLeagueTitleRewardListItem CreateItem(int listNo)
    {
        GameObject gameObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // Row 2 with cellHeight 120 and cellPadiding 0 is placed at y = -240.
        Vector3 vector3 = new Vector3(0.0f, (float) listNo * -(cellHeight + cellPadiding), 0.0f);
        gameObject.transform.localPosition = vector3;
        gameObject.name = listNo.ToString();
        gameObject.SetActive(false);
        InfiniteScrollLeagueTitleRewardListItem component = gameObject.GetComponent<InfiniteScrollLeagueTitleRewardListItem>();
        if (component == null) {
            // A prefab lacking the row component yields null and no pool entry.
            UnityEngine.Object.DestroyObject(gameObject);
            return null;
        } else {
            return component;
        }
    }

    private void SetItem(int listNo, InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward reward)
    {
        if (reward == null)
            return;
        // RotateClamp reduces listNo into 0..viewCount-1 to pick which pooled object is rebound.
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
        // Returns early when the scroll row is unchanged since the last call.
        if (beforeIdPos == rowPos)
            return;
        beforeIdPos = rowPos;

        var maxItems = table.viewCount >= items.Count ? items.Count : table.viewCount;
        for (int i = rowPos; i < rowPos + maxItems; i++) {
            if (i < 0)
                continue;
            // Indices before the first reward or after the last one are skipped.
            if (i >= max)
                continue;
            //  新しくアイテムを表示
            var newItem = titleRewards[i];
            bool find = false;
            InfiniteScrollLeagueTitleRewardListItem item = null;
            // Looks for an object already bound to this row; unbound objects hold -1.
            foreach (var a in items) {
                if (a.listNo == newItem.listNo) {
                    item = a;
                    find = true;
                    break;
                }
            }
            if (find) {
                if (item.gameObject.activeSelf == false)
                    item.gameObject.SetActive(true);
            } else {
                // No object shows this row yet, so SetItem rebinds one from the pool.
                SetItem(i, newItem);
            }
        }
        base.UpdateList();
    }
}
