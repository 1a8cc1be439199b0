/*
 * Builds the vertically stacked rows of the monthly tokkou detail screen for one character.
 * Initialize calls SetTokkouItem to filter and sort the entries into itemDatas. For each entry it
 * picks a row prefab through GetListItemPrefab, creates a holder with CreateItem at an accumulated
 * Y offset, and passes the data to it. The final height then goes to the base class. SetTokkouItem
 * also adds one to max for every row it appends, so Initialize sets max again from the list count.
 * Update redraws only while max is at least 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 月次特効の詳細画面で使用する InfiniteScrollExBase のサブクラス
/// </summary>
public class InfScrlTCharaDetailList : InfiniteScrollExBase
{
    /// <summary>
    /// Applied to the scroll bar in CreateScrollBar after the base class has created it, replacing
    /// its local X position.
    /// </summary>
    public float scrollBarPositionX;
    /// <summary>
    /// Replaces only the X scale of the created scroll bar. Y and Z keep the base class values.
    /// </summary>
    public float scrollBarScaleX;
    /// <summary>
    /// The four row prefabs are placed into an array in Initialize in PrefabType order, so the
    /// array index returned by GetListItemPrefab selects one of them.
    /// </summary>
    public TCharaDetailListItem listItemPrefabCommon;
    public TCharaDetailListItemSkill listItemPrefabSkill;
    public TCharaDetailListItemReward listItemPrefabReward;
    public TCharaDetailListItemCSkill listItemPrefabCSkill;
    public Transform contents;
    /// <summary>
    /// Holders created in Initialize, one for each row whose clone carried an
    /// InfScrlTCharaDetailListItem component.
    /// </summary>
    private List<InfScrlTCharaDetailListItem> items;
    /// <summary>
    /// Filtered and sorted rows built by Initialize. Its Count becomes max.
    /// </summary>
    private List<InfScrlTCharaDetailListItem.TCharaDetailListItemData> itemDatas;

    /// <summary>
    /// プレハブの種別
    /// </summary>
    private enum PrefabType
    {
        /// <summary>
        /// These values are used as indices into the prefab array in Initialize, so the order
        /// Common, Skill, RewardPoint, CSKill must match that array.
        /// </summary>
        Common = 0,
        Skill,
        RewardPoint,      // 報酬，ミッション，進化メダル
        CSKill,
        MAX
    }

    /// <summary>
    /// itemData のリストを作成する
    /// </summary>
    public List<InfScrlTCharaDetailListItem.TCharaDetailListItemData> CreateItemDatas(
        params object[] values
    )
    {
        // Each argument is cast with as, so any value that is not a TokkouInfoWithDate becomes
        // null and is skipped in the loop below.
        var _tokkouInfo = new List<ExternalData.TokkouInfoWithDate>();
        var length = values.Length;
        for (var i = 0; i < length; i++)
        {
            _tokkouInfo.Add(values[i] as ExternalData.TokkouInfoWithDate);
        }

        var _itemDatas = new List<InfScrlTCharaDetailListItem.TCharaDetailListItemData>();
        if (_tokkouInfo != null)
        {
            foreach (var tokkou in _tokkouInfo)
            {
                if (tokkou == null) { continue; }
                // Appends that entry's rows to the shared result list, and also raises this.max by
                // the number of rows added.
                this.SetTokkouItem(tokkou, ref _itemDatas);
            }
        }

        return _itemDatas;
    }

    /// <summary>
    /// リストアイテム生成処理
    /// </summary>
    /// <param name="listNo">リスト番号付けに使う</param>
    protected InfScrlTCharaDetailListItem CreateItem(int listNo, float totalHeight)
    {
        // Clones listItemPrefab under the table. Y is negated so each later row sits lower, and
        // the GameObject is named after its index.
        var item = NGUITools.AddChild(this.table.gameObject, this.listItemPrefab);
        var pos = new Vector3(0.0f, totalHeight * -1.0f, 0.0f);
        item.transform.localPosition = pos;
        item.name = listNo.ToString();
        item.SetActive(true);

        var itemComp = item.GetComponent<InfScrlTCharaDetailListItem>();
        // When the clone lacks the holder component it is destroyed and null is returned.
        // Initialize then skips the row and does not advance the height after it.
        if (itemComp == null)
        {
            UnityEngine.Object.DestroyObject(item);
            return null;
        }
        return itemComp;
    }

    /// <summary>
    /// 初期設定
    /// </summary>
    /// <param name="tokkouDetail"></param>
    public void Initialize(ExternalData.TokkouInfoWithDate tokkouDetail)
    {
        // A UnityException thrown anywhere below is swallowed, leaving whatever rows were already
        // created.
        try
        {
            // resetContentPos = false
            this.ResetListItems(false);

            // 画面位置をトップに戻す
            this.table.MovePosition(0.0f);

            // データの作成
            this.itemDatas = new List<InfScrlTCharaDetailListItem.TCharaDetailListItemData>();
            this.SetTokkouItem(tokkouDetail, ref this.itemDatas);
            // Reassigned from the count because SetTokkouItem increments max on top of its
            // previous value.
            this.max = this.itemDatas.Count;
            this.items = new List<InfScrlTCharaDetailListItem>();

            // リストアイテム作成
            var totalHeight = 0.0f; // 次に生成するアイテムのY座標
            var widthTmp = 0.0f;    // 初期表示用
            // Array order must follow PrefabType so the index from GetListItemPrefab picks the
            // matching prefab.
            TCharaDetailListItemBase[] prefabs = { this.listItemPrefabCommon, this.listItemPrefabSkill, this.listItemPrefabReward, this.listItemPrefabCSkill };
            for (var i = 0; i < this.max; i++) {
                var _itemData = this.itemDatas[i];
                var _listItemPrefabType = 0;
                _listItemPrefabType = this.GetListItemPrefab(_itemData);

                // totalHeight moves by half of (height + padding) before and after each row, so at
                // creation it is the row's centre. With heights 100 and 60 and padding 10: row 0
                // is at 0, total becomes 55; row 1 adds 35 to reach 90, is placed there, and total
                // becomes 125.
                if (i != 0) {
                    totalHeight += ((prefabs[_listItemPrefabType].height + this.cellPadiding) * 0.5f);
                }

                if (i == 0) {
                    // Half the first row's height. The contents are shifted so that this row's top
                    // meets the panel top, less half of offsetHeight.
                    widthTmp = prefabs[_listItemPrefabType].height * 0.5f;
                    this.contents.localPosition = new Vector2(
                        this.contents.localPosition.x,
                        this.scrollPanel.height * 0.5f - widthTmp - this.offsetHeight * 0.5f
                    );
                }

                var item = this.CreateItem(i, totalHeight);
                if (item != null)
                {
                    this.items.Add(item);
                    item.CreateItem(prefabs[_listItemPrefabType]);
                    item.SetItem(_itemData, i);
                    totalHeight += ((prefabs[_listItemPrefabType].height + this.cellPadiding) * 0.5f);
                }

            }
            // Adds the first row's upper half, which the centre-based stepping left out. In the
            // example above, 125 + 50 = 175.
            totalHeight += widthTmp;
            this.UpdateList();

            // ドラッグ量リセット
            this.table.mDeltaScrollY = 0.0f;

            // アイテムの大きさなどのパラメーターを設定
            this.SetItemSizeParameter(totalHeight, this.max, widthTmp);
        }
        catch (UnityEngine.UnityException)
        {
            // Leaves the list in whatever partial state the failed step reached.
            return;
        }
    }

    /// <summary>
    /// 表示する特効の整理。
    /// </summary>
    /// <param name="_tokkouDetail">Tokkou detail.</param>
    public void SetTokkouItem(
        ExternalData.TokkouInfoWithDate _tokkouDetail,
        ref List<InfScrlTCharaDetailListItem.TCharaDetailListItemData> itemDatas
    )
    {
        // Walks status keys 0 to 11 as StatusTokkouType values.
        for (var i = 0; i < 12; i++)
        {
            var value = _tokkouDetail.param.GetStatusTokkouParam(
                ExternalData.TokkouType.Status, (ExternalData.StatusTokkouType)i
            );

            var flg = false;
            switch ((ExternalData.StatusTokkouType)i)
            {
            case ExternalData.StatusTokkouType.Skill:
            case ExternalData.StatusTokkouType.SSkill:
            case ExternalData.StatusTokkouType.FSKill:
            case ExternalData.StatusTokkouType.BSKill:
            case ExternalData.StatusTokkouType.CSkill1:
            case ExternalData.StatusTokkouType.CSkill2:
            case ExternalData.StatusTokkouType.CSkill3:
            case ExternalData.StatusTokkouType.CSkill4:
            case ExternalData.StatusTokkouType.CSkill5:
                // Skill-type keys appear for any nonzero value. All other status keys appear only
                // when the value exceeds 1000.
                flg = (value == 0);
                break;

            default:
                flg = (value <= 1000);
            break;
            }

            if (flg) { continue; }

            // SSkill rows are dropped when the unit has no sSkillId, even if they have a value.
            if (i == (int)ExternalData.StatusTokkouType.SSkill
                && _tokkouDetail.unit.sSkillId == 0)
            {
                continue;
            }

            if (CheckNotHavingConnectSkills(i, _tokkouDetail.unit))
            {
                continue;
            }

            // The data constructor derives listNo from sortOrder. That field drives the sort at
            // the end.
            itemDatas.Add(
                new InfScrlTCharaDetailListItem.TCharaDetailListItemData(
                    ExternalData.TokkouType.Status, i, value,
                    _tokkouDetail.unit, _tokkouDetail.stageCategory
                )
            );
            this.max++;
        }
        // Reward keys 0 to 3 share the same threshold: the value must exceed 1000.
        for (var i = 0; i < 4; i++)
        {
            var value = _tokkouDetail.param.GetRewardTokkouParam(
                ExternalData.TokkouType.Reward, (ExternalData.RewardTokkouType)i
            );
            if (value <= 1000) { continue; }

            itemDatas.Add(
                new InfScrlTCharaDetailListItem.TCharaDetailListItemData(
                    ExternalData.TokkouType.Reward, i, value,
                    _tokkouDetail.unit, _tokkouDetail.stageCategory
                )
            );
            this.max++;
        }
        // Point keys 0 to 2, with the same threshold above 1000.
        for (var i = 0; i < 3; i++)
        {
            var value = _tokkouDetail.param.GetPointTokkouParam(
                ExternalData.TokkouType.Point, (ExternalData.PointTokkouType)i
            );
            if (value <= 1000) { continue; }

            itemDatas.Add(
                new InfScrlTCharaDetailListItem.TCharaDetailListItemData(
                    ExternalData.TokkouType.Point, i, value,
                    _tokkouDetail.unit, _tokkouDetail.stageCategory
                )
            );
            this.max++;
        }

        // 表示順を選別
        itemDatas.Sort(
            (a, b) => { return a.listNo - b.listNo; }
        );
        // Rows are sorted ascending by listNo. Entries missing from sortOrder have listNo -1 and
        // so come first.
        return;
    }

    public override void Update()
    {
        base.Update();
        // Skips the redraw when the list has no rows.
        if (this.max < 1) { return; }

        // リストの表示状態
        this.UpdateList();
    }

    /// <summary>
    /// リスト更新
    /// </summary>
    public override void UpdateList()
    {
        base.UpdateList();
    }

    public override void CreateScrollBar()
    {
        base.CreateScrollBar();

        // No adjustment is made if the base class produced no scroll bar object.
        if (this.scrollBarObj == null) { return; }

        var pos = this.scrollBarObj.transform.localPosition;
        var scale = this.scrollBarObj.transform.localScale;
        pos.x = this.scrollBarPositionX;
        scale.x = this.scrollBarScaleX;
        this.scrollBarObj.transform.localPosition = pos;
        this.scrollBarObj.transform.localScale = scale;
    }

    /// <summary>
    /// CSkill1 to CSkill5 map to connectSkills indices 0 to 4. It returns true (skip the row) when
    /// that slot is 0, and false for every other key.
    /// </summary>
    private bool CheckNotHavingConnectSkills(int i, Unit unit)
    {
        switch ((ExternalData.StatusTokkouType)i)
        {
        case ExternalData.StatusTokkouType.CSkill1:
            return unit.connectSkills[0] == 0;

        case ExternalData.StatusTokkouType.CSkill2:
            return unit.connectSkills[1] == 0;

        case ExternalData.StatusTokkouType.CSkill3:
            return unit.connectSkills[2] == 0;

        case ExternalData.StatusTokkouType.CSkill4:
            return unit.connectSkills[3] == 0;

        case ExternalData.StatusTokkouType.CSkill5:
            return unit.connectSkills[4] == 0;
        }

        return false;
    }

    /// <summary>
    /// Returns an index into the prefab array. Status keys not listed below fall through to the
    /// final return, as do Reward and Point, so they all get the RewardPoint prefab.
    /// </summary>
    private int GetListItemPrefab(InfScrlTCharaDetailListItem.TCharaDetailListItemData _itemData)
    {
        var _tokkouType = _itemData.tokkouType;
        switch (_tokkouType) {
        case ExternalData.TokkouType.Status:
            var key = (ExternalData.StatusTokkouType)_itemData.key;
            switch (key) {
            case ExternalData.StatusTokkouType.Hp:
            case ExternalData.StatusTokkouType.Atk:
            case ExternalData.StatusTokkouType.Spd:
                return (int)PrefabType.Common;

            case ExternalData.StatusTokkouType.Skill:
            case ExternalData.StatusTokkouType.SSkill:
            case ExternalData.StatusTokkouType.FSKill:
            case ExternalData.StatusTokkouType.BSKill:
                return (int)PrefabType.Skill;

            case ExternalData.StatusTokkouType.CSkill1:
            case ExternalData.StatusTokkouType.CSkill2:
            case ExternalData.StatusTokkouType.CSkill3:
            case ExternalData.StatusTokkouType.CSkill4:
            case ExternalData.StatusTokkouType.CSkill5:
                return (int)PrefabType.CSKill;
            }
            break;

        case ExternalData.TokkouType.Reward:
        case ExternalData.TokkouType.Point:
            return (int)PrefabType.RewardPoint;
        }

        return (int)PrefabType.RewardPoint;
    }
}
