/*
 * Displays one character entry with stage limits as a row and opens its stage view when clicked.
 * The row data keeps the entry next to its row number. Awake creates the child list item under
 * this row, and SetItem passes the entry's unit and valid types to it.
 */
using System;
using UnityEngine;
using TokkouCharaWithStage = ExternalData.TokkouCharaWithStage;

public class InfScrlTCharaWithStageListItem : InfScrlTCharaListItemBase
{
    #region data

    [Serializable]
    public class TCharaWithStageListItemData : InfScrlTCharaListItemBase.TCharaListItemDataBase
    {
        /// <summary>特攻キャラ情報</summary>
        public TokkouCharaWithStage tokkouChara;

        public TCharaWithStageListItemData(int listNo, TokkouCharaWithStage _tokkouChara)
            : base(listNo)
        {
            tokkouChara = _tokkouChara;
        }

    }

    #endregion

    #region unityMethod

    public override void Awake()
    {
        base.Awake();
        listItem = listItemPrefab.Instantiate<TCharaListItem>(transform);
    }

    #endregion

    public override void SetItem()
    {
        if(itemData != null) {
            var data = itemData as TCharaWithStageListItemData;

            listItem.SetItem(data.tokkouChara.unit, data.tokkouChara.validTokkou);
        }
    }
    public void OnClickItem()
    {
        if(itemData != null) {
            // Plays the select sound at the configured volume, then passes the entry to cm.
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
            var data = itemData as TCharaWithStageListItemData;
            cm.OpenTokkouCharaStage(data.tokkouChara);
        }
    }

}
