/*
 * Holds one row of the tokkou detail list. CreateItem clones the chosen row prefab as a child, and
 * SetItem passes data to that clone. The nested TCharaDetailListItemData carries one tokkou entry.
 * Its display rank comes from the static sortOrder table.
 */
using System;
using UnityEngine;

/// <summary>
/// 月次特効の詳細画面で使用する InfiniteScrollItemBase のサブクラス
/// </summary>
public class InfScrlTCharaDetailListItem : InfiniteScrollItemBase
{
    /// <summary>
    /// Set by CreateItem. GetItemHeight and SetItem dereference it, so CreateItem must run first.
    /// </summary>
    protected TCharaDetailListItemBase listItem;

    [NonSerialized]
    public InfScrlTCharaDetailList scrollList;

    [Serializable]
    public class TCharaDetailListItemData
    {
        /// <summary>
        /// Row index in sortOrder, or -1 when the type and key pair is not listed.
        /// </summary>
        public int listNo;
        public ExternalData.TokkouType tokkouType;
        public int key;               // TokkouTypeに対応したenum (*TokkouType)
        public int value;
        public Unit unit;
        public GameConfig.StageCategory stageCategory;

        public TCharaDetailListItemData(
            ExternalData.TokkouType type, int _key, int _value,
            Unit _unit, GameConfig.StageCategory stageCategory
        )
        {
            // Computed from the type and key alone, before the fields are assigned.
            listNo = this.GetSortNo(type, _key);
            tokkouType = type;
            key = _key;
            value = _value;
            unit = _unit;
            this.stageCategory = stageCategory;
        }

        /// <summary>
        /// type to 表示位置開始順
        /// </summary>
        /// <param name="type"></param>
        /// <returns>表示位置</returns>
        private int GetSortNo(ExternalData.TokkouType type, int _key)
        {
            // Scans from the last row back and returns the first index whose type and key both
            // match. For example, Status with Hp returns 8. If a pair were listed twice, the later
            // row would win.
            for (var i = sortOrder.GetLength(0) - 1; i >= 0; i--)
            {
                if (sortOrder[i, 0] == (int)type && sortOrder[i, 1] == _key) { return i; }
            }
            // Rows whose pair is missing from the table sort ahead of all listed rows.
            return -1;
        }
    }

    /// <summary>
    /// Row position is the display rank. Each row pairs a TokkouType value with a key from that
    /// type's own enum.
    /// </summary>
    private static readonly int[,] sortOrder = new int[,]
    {
        { (int)ExternalData.TokkouType.Status, (int)ExternalData.StatusTokkouType.Skill },
        { (int)ExternalData.TokkouType.Status, (int)ExternalData.StatusTokkouType.SSkill },
        { (int)ExternalData.TokkouType.Reward, (int)ExternalData.RewardTokkouType.NekobaaCoin },
        { (int)ExternalData.TokkouType.Reward, (int)ExternalData.RewardTokkouType.LeagueCoin },
        { (int)ExternalData.TokkouType.Reward, (int)ExternalData.RewardTokkouType.TrialCoin },
        { (int)ExternalData.TokkouType.Point, (int)ExternalData.PointTokkouType.PVPPoint },
        { (int)ExternalData.TokkouType.Point, (int)ExternalData.PointTokkouType.TitlePoint },
        { (int)ExternalData.TokkouType.Point, (int)ExternalData.PointTokkouType.rankPoint },
        { (int)ExternalData.TokkouType.Status, (int)ExternalData.StatusTokkouType.Hp },
        { (int)ExternalData.TokkouType.Status, (int)ExternalData.StatusTokkouType.Atk },
        { (int)ExternalData.TokkouType.Status, (int)ExternalData.StatusTokkouType.Spd },
        { (int)ExternalData.TokkouType.Status, (int)ExternalData.StatusTokkouType.CSkill1 },
        { (int)ExternalData.TokkouType.Status, (int)ExternalData.StatusTokkouType.CSkill2 },
        { (int)ExternalData.TokkouType.Status, (int)ExternalData.StatusTokkouType.CSkill3 },
        { (int)ExternalData.TokkouType.Status, (int)ExternalData.StatusTokkouType.CSkill4 },
        { (int)ExternalData.TokkouType.Status, (int)ExternalData.StatusTokkouType.CSkill5 },
        { (int)ExternalData.TokkouType.Status, (int)ExternalData.StatusTokkouType.FSKill },
        { (int)ExternalData.TokkouType.Status, (int)ExternalData.StatusTokkouType.BSKill },
        { (int)ExternalData.TokkouType.Reward, (int)ExternalData.RewardTokkouType.RareMap }
    };

    public override void Awake()
    {
        base.Awake();

        // The row starts with no assigned number until data is set.
        this.listNo = -1;
    }

    public void CreateItem(TCharaDetailListItemBase prefab)
    {
        // The clone is parented to this holder's transform.
        this.listItem = GameObjectExtension.Instantiate<TCharaDetailListItemBase>(
            prefab.gameObject, this.transform
        );
    }

    public float GetItemHeight()
    {
        return this.listItem.height;
    }

    /// <summary>
    /// itemDataのセット
    /// </summary>
    public void SetItem(InfScrlTCharaDetailListItem.TCharaDetailListItemData itemData, int listNo)
    {
        // Null data is ignored, and the row keeps its previous content.
        if (itemData != null) { this.listItem.SetItem(itemData, listNo); }
    }
}
