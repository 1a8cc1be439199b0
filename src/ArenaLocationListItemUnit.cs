/*
 * Fills one unit slot in the arena team list with the unit icon and HP, attack, reach, cost and
 * luck values derived from a character, and switches the row between its parameter view and its
 * other view per tab. SetState either shows a filled slot and remembers the unit and character, or
 * resets to an empty, ejected slot when no usable character is given.
 */
using UnityEngine;

public class ArenaLocationListItemUnit : ListItemUnitBase
{
	public Unit _unit;
	public Net.CharaData _chara;

	public void SetState(int _index, Net.CharaData _charaData, int _teamNo) {
		CreateUnitIcon(_index);

		// A null record or a chara_id below 1 counts as an empty slot, so state is cleared and the
		// icon is shown as ejected.
		if (_charaData == null || _charaData.chara_id < 1)
		{
			ResetState();
			this.unitIconBase.SetEject(true, -1);
			return;
		}

		var unit = unitIconBase.EditUnitData(true, true, true, _charaData, false, true, InfiniteScrollItemBase.SortType.Level, null, null, 1, false, true, _teamNo);
		// A null unit from EditUnitData is handled like an empty slot, because every value below
		// needs the unit.
		if (unit == null)
		{
			ResetState();
			this.unitIconBase.SetEject(true, -1);
			return;
		}
		uint lvl = _charaData.chara_level;
		// HP and attack are computed at the character's own level, including plus values and
		// abilities.
		HpValue.text = UnitBase.GetHpWithPlusAndAbility(unit, lvl, _charaData).ToString();
		AttackValue.text = UnitBase.GetAtkWithPlusAndAbility(unit, lvl, _charaData).ToString();
        CircleData circleData = this.ed.GetCircleData(unit.circleNormalId);
        // Reach is shown as the text found through the language id of the unit's normal circle.
        this.ReachValue.text = this.ed.GetLanguageData(circleData.langId);
        ed.SetUnitCost(CostValue, unit, _charaData);
        LuckValue.text = _charaData.luck.ToString();

		ChangeStatusColor(_charaData, unit);
		_unit = unit;
		_chara = _charaData;
	}

	public void SetTabItem(ExternalData.TabItemTypePvPLocation _tabItemType)
	{
		// Tab values other than these two leave visibility as it was.
		switch(_tabItemType)
		{
			case ExternalData.TabItemTypePvPLocation.Parameter:
				unitIconAnchor.SetActive(true);
				ParamterParent.SetActive(true);
				OtherParent.SetActive(false);
				break;
			case ExternalData.TabItemTypePvPLocation.FieldSkill:
				unitIconAnchor.SetActive(false);
				ParamterParent.SetActive(false);
				OtherParent.SetActive(true);
				break;
		}
	}

	public override void ResetState() {
		// Fresh empty objects rather than null, so _unit and _chara stay non-null after a reset.
		_unit = new Unit();
		_chara = new Net.CharaData();
		base.ResetState();
	}

	public void ChangeStatusColor(Net.CharaData _charaData, Unit unit) {
		Color32 white = new Color32(255, 255, 255, 255);
		if(unit.GetMaxLevel(_charaData) == _charaData.chara_level){
			HpValue.color = white;
			AttackValue.color = white;
		}else{
			HpValue.color = white;
			AttackValue.color = white;
		}
                
		if(_charaData.luck.ToString() == GameConfig.rareLuckValues[unit.rare].ToString()){
			LuckValue.color = white;
		}else{
			LuckValue.color = white;
		}
	}
}
