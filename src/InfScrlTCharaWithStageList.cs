/*
 * Fills a character list with entries that carry stage limits. CastData takes the list in its
 * first argument and sorts it in place by latest limit, then by character ID. It then numbers each
 * entry as row data in that order. CreateItemDatas instead builds row data from its arguments one
 * by one. CreateItem instantiates the row prefab and keeps it only if it has the stage row
 * component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TokkouCharaWithStage = ExternalData.TokkouCharaWithStage;

public class InfScrlTCharaWithStageList : InfScrlTCharaListBase
{
    #region private

    public override List<InfScrlTCharaListItemBase.TCharaListItemDataBase> CreateItemDatas(params object[] values)
    {
        List<TokkouCharaWithStage> _tokkouDatas = new List<TokkouCharaWithStage>();
        // Arguments that are not TokkouCharaWithStage become null here and are skipped below, and
        // numbering counts only kept entries: arguments X, 5, Y give rows 0 and 1.
        for(int i = 0; i < values.Length; i++) {
            _tokkouDatas.Add(values[i] as TokkouCharaWithStage);
        }

        int number = 0;
        List<InfScrlTCharaListItemBase.TCharaListItemDataBase> resultList = new List<InfScrlTCharaListItemBase.TCharaListItemDataBase>();
        if(_tokkouDatas != null) {
            foreach(var _tokkou in _tokkouDatas) {
                if(_tokkou == null) {
                    continue;
                }
                var data = new InfScrlTCharaWithStageListItem.TCharaWithStageListItemData(number++, _tokkou);
                resultList.Add(data);
            }
        }

        return resultList;
    }

    #endregion

    #region public

    public override bool CastData(params object[] data)
    {
        // Returns false with itemDatas untouched when no argument is given; otherwise the caller's
        // list is sorted in place.
        if(data == null || data.Length == 0) {
            return false;
        }

        var tokkouDatas = (data == null) ? new List<TokkouCharaWithStage>() : data[0] as List<TokkouCharaWithStage>;
        SortData(tokkouDatas);

        max = tokkouDatas.Count;
        itemDatas = new List<InfScrlTCharaListItemBase.TCharaListItemDataBase>();
        int num = 0;
        foreach(var _tokkou in tokkouDatas) {
            itemDatas.Add(new InfScrlTCharaWithStageListItem.TCharaWithStageListItemData(num++, _tokkou));
        }

        return true;
    }
    #endregion

    #region sort

    // 期限が近い->charaID順

    public void SortData(List<TokkouCharaWithStage> tokkouDatas)
    {
        // 期限が近い->日時で分割->charaIdでソート
        tokkouDatas.Sort(new TokkouCharaWithStage.LatestLimitSorter());

        // Groups start where the latest limit time changes, which needs LatestLimitSorter to leave
        // equal times adjacent; for example, times T1, T1, T2 give groups 0..1 and 2.
        List<DateTime> times = new List<DateTime>();
        List<int> indexList = new List<int>();
        int length = tokkouDatas.Count;

        // 時間で分割
        for(int i = 0; i < length; i++) {
            if(times.Contains(tokkouDatas[i].GetLatestLimitTokkokuTime())) {
                continue;
            }
            times.Add(tokkouDatas[i].GetLatestLimitTokkokuTime());
            indexList.Add(i);
        }
        // charaIdでソート
        int indexListCount = indexList.Count;
        for(int i = 0; i < indexListCount; i++) {
            int startIndex = indexList[i];
            int endIndex = (i != indexListCount - 1) ? indexList[i + 1] : length;
            int count = endIndex - startIndex;
            // Groups of one need no ID sort.
            if(count <= 1) {
                continue;
            }
            tokkouDatas.Sort(indexList[i], count, new TokkouCharaWithStage.CharaIDSorter());
        }
    }

    #endregion

    #region item

    protected override InfScrlTCharaListItemBase CreateItem(int listNo)
    {
        GameObject item = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // Rows stack downward by cell height plus padding for each row.
        Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
        item.transform.localPosition = pos;
        item.name = listNo.ToString();
        item.SetActive(true);

        var script = item.GetComponent<InfScrlTCharaWithStageListItem>();

        if(script == null) {
            DestroyObject(item);
            return null;
        }
        return script;
    }


    #endregion
}
