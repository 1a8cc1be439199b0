/*
 * Shows tower completion rewards in a scrolling list that reuses a small pool of row objects.
 * Initialize wraps each dictionary entry as a reward whose listNo is its dictionary key, creates
 * at most table.viewCount rows, then fills them. Every Update afterwards calls UpdateList, which,
 * whenever the first visible index changes, hands the rewards in the visible window to pooled rows
 * and moves those rows into place.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollTowerCompleteRewardList : InfiniteScrollBase
{
    private List<InfiniteScrollTowerCompleteRewardListItem> items;
    private List<InfiniteScrollTowerCompleteRewardListItem.TowerCompleteReward> completeRewards;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(Dictionary<int, ExternalData.TowerRewardInfo> rewards)
    {
        // A UnityException anywhere in setup ends Initialize without reaching the caller, leaving
        // whatever part was already built.
        try
        {
            ResetListItems();

            this.max = rewards.Count;

            //listアイテムの作成
            this.completeRewards = new List<InfiniteScrollTowerCompleteRewardListItem.TowerCompleteReward>();
            foreach (KeyValuePair<int, ExternalData.TowerRewardInfo> r in rewards)
            {
                InfiniteScrollTowerCompleteRewardListItem.TowerCompleteReward l;
                l = new InfiniteScrollTowerCompleteRewardListItem.TowerCompleteReward(r.Key, r.Value);
                this.completeRewards.Add(l);
            }


            //listアイテムの初期化
            this.items = new List<InfiniteScrollTowerCompleteRewardListItem>();
            // Only viewCount rows exist however many rewards there are; with 20 rewards and
            // viewCount 6, six rows are made and reused as the list scrolls.
            for( int i = 0; i < max; i++ )
            {
                if( i >= rewards.Count ){ break; }

                if (i >= table.viewCount)
                {
                    break;
                }

				InfiniteScrollTowerCompleteRewardListItem listItem = CreateItem( i );
				if(listItem != null)
				{
							this.items.Add(listItem);
				}

            }


            this.UpdateList();
            this.SetItemSizeParameter(this.max);
        }
        catch (UnityException)
        {
        }
    }

    /// <summary>
    /// Nothing is refreshed while the list is empty (max below 1).
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (this.max < 1)
        {
            return;
        }
        this.UpdateList();
    }

    private InfiniteScrollTowerCompleteRewardListItem CreateItem(int listNo)
    {
        //アイテムオブジェクトを生成
        GameObject obj = (GameObject)NGUITools.AddChild(this.table.gameObject, listItemPrefab);
        // Rows stack downward by one cell plus padding: listNo 3 with cellHeight 100 and padding
        // 10 sits at y -330.
        Vector3 position = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
        obj.transform.localPosition = position;
        obj.name = listNo.ToString();

        InfiniteScrollTowerCompleteRewardListItem itemScript = obj.GetComponent<InfiniteScrollTowerCompleteRewardListItem>();
        // A prefab without the row component is destroyed and yields null, which Initialize leaves
        // out of items.
        if (itemScript == null)
        {
            DestroyObject(obj);
            return null;
        }

        return itemScript;
    }

    private void SetItem(int listNo, InfiniteScrollTowerCompleteRewardListItem.TowerCompleteReward reward)
    {
        if (reward == null)
        {
            return;
        }
        // Picks the pooled row for listNo from slots 0 to viewCount-1 via NTMath.RotateClamp, then
        // moves and renames that row to listNo's place.
        int absListNo = NTMath.RotateClamp(listNo, 0, this.table.viewCount - 1);
        InfiniteScrollTowerCompleteRewardListItem scrollItem = this.items[absListNo];

         //アイテムオブジェクトの作成
        Vector3 position = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
        scrollItem.gameObject.transform.localPosition = position;
        scrollItem.gameObject.name = listNo.ToString();

        scrollItem.listNo = listNo;
        scrollItem.reward = reward;

        scrollItem.mParentTrans = this.table.transform;
        scrollItem.manager = base.gameObject;
        scrollItem.scrollList = this;
        scrollItem.UpdateTableItem();
        scrollItem.SetRewardItem();
        scrollItem.gameObject.SetActive(true);
    }

    /// <summary>
    /// リストを更新
    /// </summary>
    public override void UpdateList()
    {
        // Work is done only when GetIdPos reports a new first index, so a list that is not moving
        // costs one comparison per frame.
        int idPos = this.GetIdPos(false);
        if (this.beforeIdPos == idPos)
        {
            return;
        }
        this.beforeIdPos = idPos;

        // リストの更新
        int limit = this.table.viewCount >= this.items.Count ? this.items.Count : this.table.viewCount;
        for (int i = idPos; i < idPos + limit; i++)
        {
            if (i < 0)
            {
                continue;
            }
            if (i >= this.max)
            {
                continue;
            }

            InfiniteScrollTowerCompleteRewardListItem.TowerCompleteReward reward = this.completeRewards[i];
            bool bHit = false;
            InfiniteScrollTowerCompleteRewardListItem rewardItem = null;
            //まず、リストに同じ番号があるか確認する
            foreach (InfiniteScrollTowerCompleteRewardListItem item in this.items)
            {
                // A row whose listNo already equals the reward's listNo keeps its content and is
                // only reactivated, since rows switch themselves off once scrolled out of range;
                // otherwise SetItem refills a pooled row.
                if (item.listNo == reward.listNo)
                {
                    rewardItem = item;
                    bHit = true;
                    break;
                }
            }

            //リストに番号があったら変更せずにスキップ
            if (bHit)
            {
                if (!rewardItem.gameObject.activeSelf)
                {
                    rewardItem.gameObject.SetActive(true);
                }
                continue;
            }

            //なかったら初期化
            this.SetItem(i, reward);
        }

        base.UpdateList();
    }
}
