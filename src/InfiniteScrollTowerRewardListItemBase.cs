/*
 * Shared base for tower reward list rows: TowerRewardBase copies a reward's fields out of
 * TowerRewardInfo, Awake marks the row unassigned and creates its reward display from a prefab
 * under the row, and Update hides the row once it drifts outside the scroller's visible band.
 */
using System;
using UnityEngine;

public abstract class InfiniteScrollTowerRewardListItemBase : InfiniteScrollItemBase
{
    [Serializable]
    public class TowerRewardBase
    {
        public int listNo;
        public string name;
        public int jewel;
        public int coin;
        public int fp;
        public int gemNormal;
        public int gemRare;
        public int gemSpecial;
        public RewardCommon.Unit[] units;

        public uint g_ticket_id;
        public uint g_ticket_num;

        public uint gem_limited_id;
        public uint gem_limited_num;

        public uint lottery_id;
        public uint lottery_num;

        public TowerRewardBase(int listNo, ExternalData.TowerRewardInfo towerRewardInfo)
        {
            this.listNo = listNo;
            this.name = towerRewardInfo.rewardName;
            this.jewel = towerRewardInfo.reward.jewel;
            this.coin = towerRewardInfo.reward.coin;
            this.fp = towerRewardInfo.reward.fp;
            this.gemNormal = towerRewardInfo.reward.gemNormal;
            this.gemRare = towerRewardInfo.reward.gemRare;
            this.gemSpecial = towerRewardInfo.reward.gemSpecial;
            this.units = new RewardCommon.Unit[4];
            // Exactly four units are cloned, so the source units array needs at least four entries
            // or the constructor throws.
            for (int i = 0; i < 4; i++)
            {
                this.units[i] = towerRewardInfo.reward.units[i].Clone();
            }
            this.g_ticket_id = towerRewardInfo.reward.g_ticket_id;
            this.g_ticket_num = towerRewardInfo.reward.g_ticket_num;
            this.gem_limited_id = towerRewardInfo.reward.gem_limited_id;
            this.gem_limited_num = towerRewardInfo.reward.gem_limited_num;
            this.lottery_id = towerRewardInfo.reward.lottery_id;
            this.lottery_num = towerRewardInfo.reward.lottery_num;
        }
    }

    public GameObject towerRewardItemPrefab;
    protected TowerRewardItem towerRewardItem;

    public override void Awake()
	{
		base.Awake();
		// -1 keeps a fresh row from matching any reward list number of 0 or more in the lists'
		// UpdateList.
		this.listNo = -1;

        this.towerRewardItem = GameObjectExtension.Instantiate<TowerRewardItem>(this.towerRewardItemPrefab, transform);
	}

	public override void Update()
	{
        // Nothing happens until the list's SetItem has assigned mParentTrans.
        if (this.mParentTrans == null)
        {
            return;
        }

        if (this.scroller == null)
        {
            // The scroller is fetched from the parent once and then cached.
            this.scroller = this.mParentTrans.GetComponent<EndlessScroller>();
        }

        // With cellHeight 100 and viewCount 5 a row stays shown for y from -500 to 200; outside
        // that it is switched off, and since an inactive object gets no Update, the list's
        // UpdateList is what reactivates it.
        Vector3 pos = this.mParentTrans.localPosition + this.mTrans.localPosition;
        if (pos.y >  scroller.cellHeight * 2 ||
            pos.y < -scroller.cellHeight * (scroller.viewCount)) 
        {
            base.gameObject.SetActive(false);
        }

	}

    public abstract void SetRewardItem();
}
