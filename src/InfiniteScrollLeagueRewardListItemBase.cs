/*
 * Shared base for reward list rows and the data they show. Awake instantiates the reward view
 * under the row and marks the row as unassigned. Update hides the row once it is outside the
 * visible band. Subclasses supply SetRewardItem to push their reward data into the view, and
 * LeagueRewardBase copies one LeagueRewardInfo into flat fields.
 */
using System;
using UnityEngine;

public abstract class InfiniteScrollLeagueRewardListItemBase : InfiniteScrollItemBase
{
    public GameObject leagueRewardItemPrefab;
    protected LeagueRewardItem leagueRewardItem;

    /// <summary>
    /// Called by the owning list right after it assigns the reward.
    /// </summary>
    public abstract void SetRewardItem();

    protected InfiniteScrollLeagueRewardListItemBase()
    {
    }

    public override void Awake()
    {
        base.Awake();
        // -1 keeps an unassigned row from matching any listNo the list searches for.
        listNo = -1;
        leagueRewardItem = leagueRewardItemPrefab.Instantiate<LeagueRewardItem>(this.transform);
    }

    public override void Update()
    {    
        if (mParentTrans == null)
            return;
        if (scroller == null) {
            scroller = mParentTrans.GetComponent<EndlessScroller>();
        }
        Vector3 p = mParentTrans.localPosition + mTrans.localPosition;
        // Hides the row when it is more than two cells above, or more than viewCount cells below,
        // the parent origin; cellHeight 100 and viewCount 5 give a band from -500 to 200.
        if ((p.y > scroller.cellHeight * 2f) ||
            p.y < (scroller.cellHeight * -scroller.viewCount)) {
            gameObject.SetActive(false);
        }
    }

    [Serializable]
    public class LeagueRewardBase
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
        public uint frame_id;
        public uint lottery_id;
        public uint lottery_num;

        public LeagueRewardBase(int listNo, ExternalData.LeagueRewardInfo leagueRewardInfo)
        {
            this.listNo = listNo;
            this.name = leagueRewardInfo.rewardName;
            this.jewel = leagueRewardInfo.reward.jewel;
            this.coin = leagueRewardInfo.reward.coin;
            this.fp = leagueRewardInfo.reward.fp;
            this.gemNormal = leagueRewardInfo.reward.gemNormal;
            this.gemRare = leagueRewardInfo.reward.gemRare;
            this.gemSpecial = leagueRewardInfo.reward.gemSpecial;
            // There are always four unit slots: a source with 2 units gives two clones and two
            // empty Units, and any units past the fourth are dropped.
            this.units = new RewardCommon.Unit[4];
            for (int index = 0; index < 4; ++index)
                this.units[index] = index >= leagueRewardInfo.reward.units.Length ? new RewardCommon.Unit() : leagueRewardInfo.reward.units[index].Clone();
            this.g_ticket_id = leagueRewardInfo.reward.g_ticket_id;
            this.g_ticket_num = leagueRewardInfo.reward.g_ticket_num;
            // frame_id comes from the info itself, not from its reward block.
            this.frame_id = leagueRewardInfo.frameId;
            this.lottery_id = leagueRewardInfo.reward.lottery_id;
            this.lottery_num = leagueRewardInfo.reward.lottery_num;
        }
    }
}
