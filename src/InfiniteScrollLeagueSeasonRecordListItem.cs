/*
 * Row component for the season-record list and the record it displays. Awake builds the row's view
 * from leagueSeasonRecordItemPrefab and sets listNo to -1; the list then assigns record and calls
 * SetSeasonRecordItem. Update deactivates the row when it leaves the visible band around its
 * parent.
 */
using UnityEngine;
using System;

public class InfiniteScrollLeagueSeasonRecordListItem : InfiniteScrollItemBase
{
    public GameObject leagueSeasonRecordItemPrefab;
    protected LeagueSeasonRecordItem leagueSeasonRecordItem;

    [NonSerialized] public InfiniteScrollLeagueSeasonRecordList scrollList;
    [NonSerialized] public InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord record;

    public InfiniteScrollLeagueSeasonRecordListItem()
    {
    }

    public override void Awake()
    {
        base.Awake();
        // -1 is never a row number, so this object is picked as a fresh slot rather than as a
        // match.
        listNo = -1;
        leagueSeasonRecordItem = leagueSeasonRecordItemPrefab.Instantiate<LeagueSeasonRecordItem>(this.transform);
    }

    public override void Update()
    {    
        if (mParentTrans == null)
            return;
        if (scroller == null) {
            scroller = mParentTrans.GetComponent<EndlessScroller>();
        }
        // Band check: with cellHeight 80 and viewCount 4, the row hides above y 160 or below y
        // -320.
        Vector3 p = mParentTrans.localPosition + mTrans.localPosition;
        if ((p.y > scroller.cellHeight * 2f) ||
            p.y < (scroller.cellHeight * -scroller.viewCount)) {
            gameObject.SetActive(false);
        }
    }

    public void SetSeasonRecordItem()
    {
        if (record != null)
            leagueSeasonRecordItem.SetSeasonRecordItem(record);
    }

    [Serializable]
    public class LeagueSeasonRecord
    {
        public int listNo;
        public uint seasonId;
        public uint leagueId;
        public uint titleId;
        public uint titlePoint;
        public ulong rank;
        public uint rankPoint;
        public string titleText;
        /// <summary>
        /// Assigning the array copies the reference, so this holds the same array as the info.
        /// </summary>
        public Net.CharaData[] charas;

        public LeagueSeasonRecord(int listNo, ExternalData.LeagueRecordSeasonInfo info)
        {
            this.listNo = listNo;
            this.seasonId = info.seasonId;
            this.leagueId = info.leagueId;
            this.titleId = info.titleId;
            this.titlePoint = info.titlePoint;
            this.rank = info.rank;
            this.rankPoint = info.rankPoint;
            this.titleText = info.titleText;
            this.charas = info.charas;
        }
    }
}
