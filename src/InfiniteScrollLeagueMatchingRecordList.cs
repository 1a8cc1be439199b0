/*
 * Shows league matching records using a recycled pool of rows. Initialize wraps each info in a
 * LeagueMatchingRecord whose listNo is its position in the input, creates at most viewCount hidden
 * rows and fills the first window. Each frame Update calls UpdateList, which returns early unless
 * GetIdPos changed. For each index in the window it reactivates a row already bound to that index,
 * or lets SetItem rebind a pooled row and move it to y = -listNo*(cellHeight+cellPadiding).
 */
using System.Collections.Generic;
using UnityEngine;
using Net;
using System;

public class InfiniteScrollLeagueMatchingRecordList : InfiniteScrollBase
{
  #region Field
  private List<InfiniteScrollLeagueMatchingRecordListItem> items;
  private List<InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord> leagueRecords;
  #endregion

  #region Init

  public void Initialize(List<ExternalData.LeagueRecordMatchingInfo> infos)
  {
    // Only UnityException is swallowed here; other exceptions still propagate.
    try
    {
      ResetListItems(false);

      leagueRecords = new List<InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord>();
      int i = 0;
      foreach (var info in infos)
      {
        var record = new InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord(i++, info);
        leagueRecords.Add(record);
      }
      // max equals the record count, which bounds every index UpdateList reads from leagueRecords.
      max = infos.Count;

      items = new List<InfiniteScrollLeagueMatchingRecordListItem>();
      for (int si = 0; si < max; si++)
      {
        if (si >= infos.Count) { break; }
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
  private InfiniteScrollLeagueMatchingRecordListItem CreateItem(int listNo)
  {
    GameObject go = NGUITools.AddChild(table.gameObject, listItemPrefab);
    Vector3 pos = new Vector3(0f, (float)listNo * -(cellHeight + cellPadiding), 0);
    go.transform.localPosition = pos;
    go.name = listNo.ToString();
    // Hidden at creation; SetItem activates the row once a record is bound.
    go.SetActive(false);

    // 表示インスタンス取得.
    InfiniteScrollLeagueMatchingRecordListItem instScrollItem = go.GetComponent<InfiniteScrollLeagueMatchingRecordListItem>();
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
  private void SetItem(int listNo, InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord record)
  {
    if (record == null) { return; }
    // Row objects are shared: the pool index from NTMath.RotateClamp over 0..viewCount-1 picks
    // which row is moved and overwritten.
    int listNoMod = NTMath.RotateClamp(listNo, 0, table.viewCount - 1);

    // 表示インスタンス取得.
    InfiniteScrollLeagueMatchingRecordListItem last = items[listNoMod];

    // For example, list index 12 with cellHeight 80 and cellPadiding 10 is placed at y = -1080.
    Vector3 pos = new Vector3(0f, (float)listNo * -(cellHeight + cellPadiding), 0);
    last.gameObject.transform.localPosition = pos;
    last.name = listNo.ToString();

    last.listNo = listNo;
    last.record = record;
    last.mParentTrans = table.transform;
    last.manager = this.gameObject;
    last.scrollList = this;
    last.SetMatchingRecordItem();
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
    for (int si = idPos; si < idPos + v; si++)
    {
      if (si < 0) { continue; }
      if (si >= max) { continue; }
      var record = leagueRecords[si];

      bool spawn = false;
      InfiniteScrollLeagueMatchingRecordListItem eqItem = null;
      foreach (var child in items)
      {
        // A row counts as bound when its listNo equals the record's; if none matches, SetItem
        // reassigns the pool slot for this index.
        if (child.listNo == record.listNo)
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
        SetItem(si, record);
      }
    }
    base.UpdateList();
  }
  #endregion

}
