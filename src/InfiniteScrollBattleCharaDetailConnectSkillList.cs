/*
 * Builds the connect-skill rows for a character detail scroll list and creates their row objects.
 * SetEmptyItemList supplies the placeholder data that the base Initialize uses. CreateItemDatas
 * turns one CharacterUnit's connect buffs into numbered row data, skips entries with id 0, and
 * shows warning text when no row is left. CreateItem instantiates one row prefab under the table
 * at its slot position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using BattleScript;

public class InfiniteScrollBattleCharaDetailConnectSkillList : InfiniteScrollBattleCharaDetailListBase
{
	public UILabel warningLabel;

	public override List<InfiniteScrollBattleCharaDetailListItemBase.BattleCharaDetailListItemDataBase> SetEmptyItemList(uint listCnt)
	{
		List<InfiniteScrollBattleCharaDetailListItemBase.BattleCharaDetailListItemDataBase> retList = new List<InfiniteScrollBattleCharaDetailListItemBase.BattleCharaDetailListItemDataBase>();
		for (int i = 0; i < listCnt; ++i)
		{
			// Placeholder rows carry only their index, so the skill id stays 0 and isTokkou stays
			// false.
			var _itemData = new InfiniteScrollBattleCharaDetailConnectSkillListItem.BattleCharaDetailConnectSkillListItemData(i);
			retList.Add(_itemData);
		}
		return retList;
	}

	public override List<InfiniteScrollBattleCharaDetailListItemBase.BattleCharaDetailListItemDataBase> CreateItemDatas(params object[] values)
	{
		// Only a single argument that is a CharacterUnit is accepted; null, a wrong type or extra
		// arguments return an empty list without touching warningLabel.
		CharacterUnit _unit = values != null ? (values.Length == 1 ? values[0] as CharacterUnit : null) : null;
		if (_unit == null)
		{
			return new List<InfiniteScrollBattleCharaDetailListItemBase.BattleCharaDetailListItemDataBase>();
		}

		uint connectCnt = (uint)_unit.connectBuff.Length;
		var connectSkills = new ConnectBuff[connectCnt];
		for (int i = 0; i < connectCnt; ++i)
		{
			connectSkills[i] = _unit.connectBuff[i];
		}

		// noCounter numbers only the kept rows. With buff ids 7, 0, 9 the rows get listNo 0 and 1,
		// while i is 0 and 2 for those rows.
		int noCounter = 0;
		var retList = new List<InfiniteScrollBattleCharaDetailListItemBase.BattleCharaDetailListItemDataBase>();
		if (connectSkills != null)
		{
			for (uint i = 0; i < connectCnt; ++i)
			{
				if (connectSkills[i].data.id == 0) continue;
				// The tokkou flag reads connectSkillIds at the buff's position i, not at the row
				// number noCounter.
				var _itemData = new InfiniteScrollBattleCharaDetailConnectSkillListItem.BattleCharaDetailConnectSkillListItemData(
					noCounter++,
					(uint)connectSkills[i].data.id,
					_unit.tokkouParam != null && _unit.tokkouParam.connectSkillIds[i] != 0
				);
				retList.Add(_itemData);
			}
		}
		// The warning text is set only when every buff had id 0 or there were none, and it is
		// cleared otherwise.
		warningLabel.text = retList.Count <= 0 ? ed.GetLanguageData("common_name_728") : string.Empty;
		return retList;
	}

	protected override InfiniteScrollBattleCharaDetailListItemBase CreateItem(int listNo)
	{
		GameObject _slideIn = NGUITools.AddChild(table.gameObject, this.listItemPrefab);
		// Rows stack downward at y = -n × (cellHeight + cellPadiding). For example, row 2 with
		// height 100 and padding 10 sits at -220.
		var _pos = new Vector3(0, listNo * -(this.cellHeight + this.cellPadiding), 0);
		_slideIn.transform.localPosition = _pos;
		_slideIn.name = listNo.ToString();
		_slideIn.SetActive(true);
		var component = _slideIn.GetComponent<InfiniteScrollBattleCharaDetailConnectSkillListItem>();
		// A prefab without the row component is destroyed and null is returned, and Initialize
		// skips null rows.
		if (component == null)
		{
			GameObject.DestroyObject(_slideIn);
			return null;
		}
		return component;
	}
}
