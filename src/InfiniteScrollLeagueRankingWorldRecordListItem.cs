/*
 * Row component for the world-record list. Awake creates the row's view from
 * leagueRankingWorldRecordItemPrefab under itself, and the list later assigns record and calls
 * SetRankingWorldRecordItem to fill it. Each frame the row hides itself once it scrolls out of the
 * visible band. A click sends a ranking-log request for the record's season and switches screens
 * only on a successful response.
 */
using UnityEngine;
using System;

public class InfiniteScrollLeagueRankingWorldRecordListItem : InfiniteScrollItemBase
{
    public GameObject leagueRankingWorldRecordItemPrefab;
    protected LeagueRankingWorldRecordItem leagueRankingWorldRecordItem;

    [NonSerialized] public InfiniteScrollLeagueRankingWorldRecordList scrollList;
    [NonSerialized] public InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord record;

    public InfiniteScrollLeagueRankingWorldRecordListItem()
    {
    }

    public override void Awake()
    {
        base.Awake();
        // -1 matches no row number, so the list never treats a fresh object as already showing a
        // row.
        listNo = -1;
        leagueRankingWorldRecordItem = leagueRankingWorldRecordItemPrefab.Instantiate<LeagueRankingWorldRecordItem>(this.transform);
    }

    public override void Update()
    {    
        if (mParentTrans == null)
            return;
        if (scroller == null) {
            scroller = mParentTrans.GetComponent<EndlessScroller>();
        }
        // Position is measured from the parent's origin: with cellHeight 100 and viewCount 6, the
        // row hides above y 200 or below y -600.
        Vector3 p = mParentTrans.localPosition + mTrans.localPosition;
        if ((p.y > scroller.cellHeight * 2f) ||
            p.y < (scroller.cellHeight * -scroller.viewCount)) {
            gameObject.SetActive(false);
        }
    }

    public void SetRankingWorldRecordItem()
    {
        if (record != null)
            leagueRankingWorldRecordItem.SetRankingWorldRecordItem(record);
    }

    public void OnClickListItem()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // The title is stored before the request is sent, so it is already set when the success
        // callback transitions.
        this.ed.rankingWorldRecordTitle = this.record.title;
        this.ed.nm.RtPvPRRankingLog(delegate(Net.CommonData res) {
            if (NetworkManager.IsLeagueResponseOk((StatusCode) res.status_code, false, false))
                sm.TransitTo(TransitMode.League_RankingWorldRecordTotal, false, false);
        }, record.seasonId);
    }

    [Serializable]
    public class LeagueRankingWorldRecord
    {
        public int listNo;
        public uint seasonId;
        public string title;

        public LeagueRankingWorldRecord(int listNo, ExternalData.LeagueRankingWorldRecordInfo info)
        {
            this.listNo = listNo;
            this.seasonId = info.seasonId;
            this.title = info.title;
        }
    }
}
