/*
 * Provides the base for a pooled scroll row that forwards its bound data to an inner row
 * component. Awake sets listNo to -1, so UpdateList's listNo match never treats a fresh row as
 * holding entry 0. The list assigns mParentTrans, itemData and its other links before calling
 * SetItem, which needs the commonListItem that a subclass's Awake creates.
 */
using System;
using UnityEngine;

public class InfiniteScrollBattleCharaDetailListItemBase : InfiniteScrollItemBase
{
    public GameObject commonListItemPrefab;
    protected BattleCharaDetailListItemBase commonListItem;
    [NonSerialized] public InfiniteScrollBattleCharaDetailListBase scrollList;
    [NonSerialized] public BattleCharaDetailListItemDataBase itemData;

    [Serializable]
    public class BattleCharaDetailListItemDataBase
    {
        public int listNo;

        public BattleCharaDetailListItemDataBase(int listNo)
        {
            this.listNo = listNo;
        }
    }

    public override void Awake()
    {
        base.Awake();
        this.listNo = -1;
    }

    public override void Update()
    {
        if (this.mParentTrans == null) return;

        if (this.scroller == null) this.scroller = this.mParentTrans.GetComponent<EndlessScroller>();
        var _pos = this.mParentTrans.localPosition + this.mTrans.localPosition;

        if (_pos.y > this.scroller.cellHeight * 2f || _pos.y < this.scroller.cellHeight * -this.scroller.viewCount)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void SetItem()
    {
        // With no data bound, the inner row keeps whatever it last showed.
        if( itemData!=null )
        {
            commonListItem.SetItem(itemData);
        }
    }
}
