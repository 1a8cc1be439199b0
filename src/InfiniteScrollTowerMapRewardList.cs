/*
 * Shows per-map tower rewards in a scrolling list that reuses a pool of at most table.viewCount
 * rows. Initialize numbers the dictionary entries 0, 1, 2 in enumeration order, derives a map
 * number from each key, builds the pool and fills it. Every Update then calls UpdateList, which
 * refills rows only when the first visible index changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollTowerMapRewardList : InfiniteScrollBase
{
    private List<InfiniteScrollTowerMapRewardListItem> items;
    private List<InfiniteScrollTowerMapRewardListItem.TowerMapReward> mapRewards;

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
            this.mapRewards = new List<InfiniteScrollTowerMapRewardListItem.TowerMapReward>();
            int listNo = 0;
            foreach (KeyValuePair<int, ExternalData.TowerRewardInfo> r in rewards)
            {
                // Keys are zero-based here, so key 0 becomes map 1, while listNo counts entries
                // separately, keeping rewards indexed 0 to max-1 even if keys skip values.
                int mapNo = r.Key + 1;
                InfiniteScrollTowerMapRewardListItem.TowerMapReward l;
                l = new InfiniteScrollTowerMapRewardListItem.TowerMapReward(listNo++, mapNo, r.Value);
                this.mapRewards.Add(l);
            }


            //listアイテムの初期化
            this.items = new List<InfiniteScrollTowerMapRewardListItem>();
            // Row creation stops at viewCount; e.g. 3 rewards with viewCount 6 yields only three
            // rows.
            for( int i = 0; i < max; i++ )
            {
                if( i >= rewards.Count ){ break; }

                if (i >= table.viewCount)
                {
                    break;
                }

				InfiniteScrollTowerMapRewardListItem listItem = CreateItem( i );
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

    public override void Update()
    {
        base.Update();
        if (this.max < 1)
        {
            return;
        }
        this.UpdateList();
    }

    private InfiniteScrollTowerMapRewardListItem CreateItem(int listNo)
    {
        //アイテムオブジェクトを生成
        GameObject obj = (GameObject)NGUITools.AddChild(this.table.gameObject, listItemPrefab);
        // Rows stack downward by one cell plus padding: listNo 2 with cellHeight 80 and padding 8
        // sits at y -176.
        Vector3 position = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
        obj.transform.localPosition = position;
        obj.name = listNo.ToString();
        // New rows start hidden and only appear once SetItem fills and activates them.
        obj.SetActive(false);

        InfiniteScrollTowerMapRewardListItem itemScript = obj.GetComponent<InfiniteScrollTowerMapRewardListItem>();
        if (itemScript == null)
        {
            DestroyObject(obj);
            return null;
        }

        return itemScript;
    }

    private void SetItem(int listNo, InfiniteScrollTowerMapRewardListItem.TowerMapReward reward)
    {
        if (reward == null)
        {
            return;
        }
        // Picks the pooled row for listNo from slots 0 to viewCount-1 via NTMath.RotateClamp, then
        // moves and renames that row to listNo's place.
        int absListNo = NTMath.RotateClamp(listNo, 0, this.table.viewCount - 1);
        InfiniteScrollTowerMapRewardListItem scrollItem = this.items[absListNo];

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
        // A negative first index stops the update before beforeIdPos is recorded, so the next
        // frame tries again.
        int idPos = this.GetIdPos(true);
        if( idPos < 0 ) { return; }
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

            InfiniteScrollTowerMapRewardListItem.TowerMapReward reward = this.mapRewards[i];
            bool bHit = false;
            InfiniteScrollTowerMapRewardListItem rewardItem = null;
            //まず、リストに同じ番号があるか確認する
            foreach (InfiniteScrollTowerMapRewardListItem item in this.items)
            {
                // A row already holding this reward's listNo keeps its content and is only
                // reactivated, since rows switch themselves off once scrolled out of range;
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

            this.SetItem(i, reward);
        }

        base.UpdateList();
    }
}
