/*
 * Shows league rewards by recycling a small pool of rows instead of creating one row per entry.
 * Initialize turns the dictionary into LeagueLeagueReward entries numbered in enumeration order,
 * creates up to viewCount hidden rows and fills the first window. UpdateList, run each frame from
 * Update, acts only when the scroll index changes. A row already holding an index is reactivated;
 * otherwise SetItem moves a pooled row to that index and rebinds it.
 */
using System.Collections.Generic;
using UnityEngine;
using Net;
using System;

public class InfiniteScrollLeagueLeagueRewardList : InfiniteScrollBase
{
  #region Field
  private List<InfiniteScrollLeagueLeagueRewardListItem> items;
  private List<InfiniteScrollLeagueLeagueRewardListItem.LeagueLeagueReward> leagueRewards;
  #endregion

  #region 初期化

  public void Initialize(Dictionary<uint, ExternalData.LeagueRewardInfo> rewards)
  {
    // A UnityException raised during setup is caught and ignored, leaving whatever was built so
    // far.
    try
    {
      ResetListItems(false);

      max = rewards.Count;

      leagueRewards = new List<InfiniteScrollLeagueLeagueRewardListItem.LeagueLeagueReward>();
      int i = 0;
      foreach (var info in rewards)
      {
        // The dictionary key becomes the reward's leagueId, and the running counter becomes its
        // listNo.
        var reward = new InfiniteScrollLeagueLeagueRewardListItem.LeagueLeagueReward(i++, info.Key, info.Value);
        leagueRewards.Add(reward);
      }

      items = new List<InfiniteScrollLeagueLeagueRewardListItem>();
      // Pool size is the smaller of the reward count and viewCount, less any prefab instance that
      // lacks the row component.
      for (int si = 0; si < max; si++)
      {
        if (si >= rewards.Count) { break; }
        if (si >= table.viewCount) { break; }

        var item = CreateItem(si);
        if (item != null)
        {
          items.Add(item);
        }
      }

      UpdateList();

      SetItemSizeParameter(max);
    }
    catch (UnityException)
    {
    }
  }
  #endregion

  #region Update
  public override void Update()
  {
    base.Update();
    if (max < 1) { return; }
    UpdateList();
  }
  #endregion
  #region CreateItem
  private InfiniteScrollLeagueLeagueRewardListItem CreateItem(int listNo)
  {
    GameObject go = NGUITools.AddChild(table.gameObject, listItemPrefab);
    Vector3 pos = new Vector3(0f, (float)listNo * -(cellHeight + cellPadiding), 0);
    go.transform.localPosition = pos;
    go.name = listNo.ToString();
    // Rows start inactive and stay hidden until SetItem binds data to them.
    go.SetActive(false);

    // 表示インスタンス取得.
    InfiniteScrollLeagueLeagueRewardListItem instScrollItem = go.GetComponent<InfiniteScrollLeagueLeagueRewardListItem>();
    if (instScrollItem == null)
    {
      DestroyObject(go);
      return null;
    }

    return instScrollItem;
  }
  #endregion
  #region SetItem
  /// <summary>
  /// Sets the item.
  /// </summary>
  private void SetItem(int listNo, InfiniteScrollLeagueLeagueRewardListItem.LeagueLeagueReward reward)
  {
    if (reward == null) { return; }
    // The pool slot comes from NTMath.RotateClamp with bounds 0 and viewCount-1, so one row object
    // is reused for several list indexes.
    int listNoMod = NTMath.RotateClamp(listNo, 0, table.viewCount - 1);

    // 表示インスタンス取得.
    InfiniteScrollLeagueLeagueRewardListItem last = items[listNoMod];

    Vector3 pos = new Vector3(0f, (float)listNo * -(cellHeight + cellPadiding), 0);
    last.gameObject.transform.localPosition = pos;
    last.name = listNo.ToString();

    last.listNo = listNo;
    last.reward = reward;
    last.mParentTrans = table.transform;
    last.manager = this.gameObject;
    last.scrollList = this;
    last.SetRewardItem();
    last.gameObject.SetActive(true);
  }
  #endregion


  #region UpdateList
  /// <summary>
  /// Updates the list.
  /// </summary>
  public override void UpdateList()
  {
    int idPos = GetIdPos(false);
    if (beforeIdPos == idPos) { return; }
    beforeIdPos = idPos;

    int v = table.viewCount > items.Count ? items.Count : table.viewCount;
    // The window covers idPos to idPos+v-1, with v capped by the pool size; out-of-range indexes
    // are skipped.
    for (int si = idPos; si < idPos + v; si++)
    {
      if (si < 0) { continue; }
      if (si >= max) { continue; }
      var reward = leagueRewards[si];

      bool spawn = false;
      InfiniteScrollLeagueLeagueRewardListItem eqItem = null;
      foreach (var child in items)
      {
        if (child.listNo == reward.listNo)
        {
          eqItem = child;
          spawn = true;
          break;
        }
      }
      if (spawn)
      {
        if (!eqItem.gameObject.activeSelf) { eqItem.gameObject.SetActive(true); }
      }
      else
      {
        SetItem(si, reward);
      }
    }
    base.UpdateList();
  }
  #endregion

}
