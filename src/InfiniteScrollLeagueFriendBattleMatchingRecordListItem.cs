/*
 * Represents one row of a league friend battle matching record list and the record data it shows.
 * LeagueFriendBattleMatchingRecord is filled either from a matching info entry or from an
 * opponent's FriendData, and can be turned back into FriendData. Once the owning list assigns
 * record and calls SetMatchingRecordItem, the row passes the record to its
 * LeagueFriendBattleMatchingRecordItem child. Update hides the row when it scrolls out of range,
 * and a click fetches the player's details over the network and opens the friend detail screen
 * with them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;

public class InfiniteScrollLeagueFriendBattleMatchingRecordListItem : InfiniteScrollItemBase
{
  #region Member
  public GameObject leagueMatchingRecordItemPrefab;
  protected LeagueFriendBattleMatchingRecordItem leagueMatchingRecordItem; public LeagueFriendBattleMatchingRecordItem getLeagueMatchingRecordItem { get { return leagueMatchingRecordItem; } }

  [NonSerialized]
  public InfiniteScrollLeagueFriendBattleMatchingRecordList scrollList;
  [NonSerialized]
  public LeagueFriendBattleMatchingRecord record;
  #endregion

  #region DataClass

  [Serializable]
  public class LeagueFriendBattleMatchingRecord
  {
    public int listNo;
    public UInt64 playerId;				//エラー落ちしないようにとりあえずuint.
    public uint playerRank;				//プレイヤーレベル
    public string playerName;			//プレイヤー名
    public UInt64 publicId;				//フレンドID.
    public uint seasonId;         //最後に登録したシーズンID
    public uint leagueId;        //最後に登録したリーグID

    public uint titleId;				    //称号ID.強敵APP
    public uint titlePoint;				//称号ポイント.強敵APP
    public uint rank;						    //ランク.強敵APP
    public uint rankPoint;				  //ランクポイント.強敵APP
    public uint rankFrame;				  //ランクフレームID.強敵APP

    public CharaData[] charas;
    public ExternalData.LeagueFriendBattleRecordMatchingInfo.Result result;
    public DateTime lastAccessDate;

    public LeagueFriendBattleMatchingRecord(int listNo, ExternalData.LeagueFriendBattleRecordMatchingInfo info)
    {
      var tmp = new List<CharaData>();
      // Always produces exactly six slots: entries missing from info.charas are filled with a
      // fresh CharaData, so two incoming characters give slots 0–1 from info and slots 2–5 empty.
      for (int ci = 0; ci < 6; ci++)
      {
        var chara = new CharaData();
        if (ci < info.charas.Length)
        {
          chara = info.charas[ci];
        }
        tmp.Add(chara);
      }

      this.listNo = listNo;
      this.playerId = info.playerId;
      this.playerRank = info.playerRank;
      this.playerName = info.playerName;
      this.publicId = info.public_id;
      this.seasonId = info.seasonId;
      this.leagueId = info.leagueId;

      this.titleId = info.titleId;
      this.titlePoint = info.titlePoint;
      this.rank = info.rank;
      this.rankPoint = info.rankPoint;
      this.rankFrame = info.rankFrame;

      this.charas = new CharaData[6];
      // Each slot takes the value of the source's Clone property rather than the source reference
      // itself.
      this.charas[0] = tmp[0].Clone;
      this.charas[1] = tmp[1].Clone;
      this.charas[2] = tmp[2].Clone;
      this.charas[3] = tmp[3].Clone;
      this.charas[4] = tmp[4].Clone;
      this.charas[5] = tmp[5].Clone;

      this.result = info.result;
      this.lastAccessDate = info.lastAccessDate;
    }

    /// <summary>
    /// Builds a record from an opponent's FriendData: listNo, seasonId and leagueId are zero, title
    /// and rank values come from the rtpvp2 fields, and the int result is cast straight to the
    /// Result enum.
    /// </summary>
    public LeagueFriendBattleMatchingRecord(FriendData opponentData, int result)
    {
      var tmp = new List<CharaData>();
      for (int ci = 0; ci < 6; ci++)
      {
        var chara = new CharaData();
        if (ci < opponentData.charas.Length)
        {
          chara = opponentData.charas[ci];
        }
        tmp.Add(chara);
      }

      this.listNo = 0;
      this.playerId = opponentData.player_id;
      this.playerRank = opponentData.player_rank;
      this.playerName = opponentData.player_name;
      this.publicId = opponentData.public_id;
      this.seasonId = 0;
      this.leagueId = 0;

      this.titleId = opponentData.rtpvp2_title_id;
      this.titlePoint = opponentData.rtpvp2_title_pt;
      this.rank = opponentData.rtpvp2_ranking;
      this.rankPoint = opponentData.rtpvp2_ranking_pt;
      this.rankFrame = opponentData.rtpvp2_frame_id;

      // Only slot 0 carries the opponent's character id and level; slots 1–5 are new CharaData
      // with id and level zero.
      this.charas = new CharaData[6];
      this.charas[0] = new CharaData();
      this.charas[1] = new CharaData();
      this.charas[2] = new CharaData();
      this.charas[3] = new CharaData();
      this.charas[4] = new CharaData();
      this.charas[5] = new CharaData();
      this.charas[0].chara_id = opponentData.chara_id;
      this.charas[1].chara_id = 0;
      this.charas[2].chara_id = 0;
      this.charas[3].chara_id = 0;
      this.charas[4].chara_id = 0;
      this.charas[5].chara_id = 0;
      this.charas[0].chara_level = opponentData.chara_level;
      this.charas[1].chara_level = 0;
      this.charas[2].chara_level = 0;
      this.charas[3].chara_level = 0;
      this.charas[4].chara_level = 0;
      this.charas[5].chara_level = 0;

      this.result = (ExternalData.LeagueFriendBattleRecordMatchingInfo.Result)result;
      this.lastAccessDate = opponentData.last_access_date;
    }

    private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    public FriendData ToFriendData()
    {
      FriendData resultFriend = new FriendData();
      // The favorite flag is read from ExternalData's own friend data for the same playerId, not
      // from this record.
      resultFriend.SetParamForLeagueRecord(this.playerId, this.playerRank, this.playerName, this.publicId, this.lastAccessDate, this.seasonId, this.leagueId, this.titleId, this.rank, this.rankPoint, this.rankFrame, this.charas, ed.GetFriendData(this.playerId).favorite_flag);
      return resultFriend;
    }
  }
  #endregion

  #region Init

  public override void Awake()
  {
    // After base initialisation listNo is set to -1, matching no list index until the list assigns
    // one, and the record display child is created under this row.
    base.Awake();

    // 初期化.
    listNo = -1;

    // Create Matching Record Item Instance.
    leagueMatchingRecordItem = GameObjectExtension.Instantiate<LeagueFriendBattleMatchingRecordItem>(leagueMatchingRecordItemPrefab, this.transform);
  }

  #endregion

  public override void Update()
  {
    // Without a parent transform from the list there is no position to test, so the row is left as
    // it is.
    if (this.mParentTrans == null) { return; }

    if (scroller == null)
    {
      // The EndlessScroller on the parent is fetched once and cached for later frames.
      scroller = mParentTrans.GetComponent<EndlessScroller>();
    }

    // Position relative to the view is the parent's local offset plus the row's own; with
    // cellHeight 100 and viewCount 5 the row stays for y between -500 and 200 and is deactivated
    // outside that range. It never reactivates itself.
    Vector3 pos = this.mParentTrans.localPosition + mTrans.localPosition;

    // 表示領域内に映るリストアイテムを表示する.
    if (pos.y > (scroller.cellHeight * 2) || pos.y < (scroller.cellHeight * -scroller.viewCount))
    {
      //非表示.
      this.gameObject.SetActive(false);
    }
  }

  #region Instance

  /// <summary>
  /// マッチング記録アイテムセット.
  /// </summary>
  public void SetMatchingRecordItem()
  {
    // Does nothing until the list has assigned a record.
    if (record != null)
    {
      leagueMatchingRecordItem.SetMatchingRecordItem(record);
    }
  }

  #endregion


  #region Callback
  /// <summary>
  /// クリック.
  /// </summary>
  public void OnClickFriendListItem()
  {
    SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    // The scene change is deferred into this delegate so it runs only after the detail request
    // succeeds and resultOpponentFriendData has been replaced; it then copies that data into
    // selectFriendData.
    System.Action callResultFriendDetail = delegate ()
    {
      ed.selectPlayerId = this.record.playerId;
      ed.selectFriendData = ed.resultOpponentFriendData;
      ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
      sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Detail, false, false, null);
    };
    ed.nm.Detail(this.record.playerId, delegate (CommonData detailRes)
    {
      if (NetworkManager.IsConflictResponseOk((StatusCode)detailRes.status_code))
      {
        PlayerData resultPlayer;
        // The detail list is keyed by the player id as a string; the PlayerData found is wrapped
        // in a new FriendData before the delegate reads it.
        ed.nm.detailData.player_detail_list.TryGetValue(this.record.playerId.ToString(), out resultPlayer);
        ed.resultOpponentFriendData = new FriendData(resultPlayer);
        callResultFriendDetail();
      }
    });
  }
  #endregion
}
