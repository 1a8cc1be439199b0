/*
 * Displays one dated info entry as a row and opens its detail when clicked. The row data pairs the
 * entry with its row number. SetItem passes the entry's unit and its valid type to the child list
 * item created in Awake.
 */
using System;
using UnityEngine;
using TokkouInfoWithDate = ExternalData.TokkouInfoWithDate;

/// <summary>
/// 特攻情報キャラ一覧リストアイテム
/// </summary>
public class InfScrlTCharaWithDetailListItem : InfScrlTCharaListItemBase
{
	#region data

	[Serializable]
	public class TCharaWithDetailListItemData : InfScrlTCharaListItemBase.TCharaListItemDataBase
	{
		public TokkouInfoWithDate tokkouInfo;

		public TCharaWithDetailListItemData(int listNo, TokkouInfoWithDate _tokkouInfo)
			: base(listNo)
		{
			tokkouInfo = _tokkouInfo;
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
			var data = itemData as TCharaWithDetailListItemData;
			listItem.SetItem(data.tokkouInfo.unit, data.tokkouInfo.param.GetValidTokkouType());
		}
	}
	public void OnClickItem()
	{
		if(itemData != null) {
			// Plays the select sound at the configured volume, then hands the entry and its row
			// number to cm.
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
			var data = itemData as TCharaWithDetailListItemData;
            cm.OpenTokkouCharaDetail(data.tokkouInfo, data.listNo);
		}
	}
}
