/*
 * Fills one unit slot with a character's icon and stats: it builds the slot's icon, clears earlier
 * state, then either shows the slot as empty or builds the unit from the character data and writes
 * its HP, attack, reach, luck and cost labels and their colours.
 */
using UnityEngine;
using Net;

public class BrigadeListItemUnit : ListItemUnitBase
{
	public UILabel detailLabel;
	public Unit unit;

	/// <summary>
	/// Order matters: SetUnitIcon works through unitIconBase, so the icon must be created first,
	/// and the two resets clear what the previous character left before the new one is shown.
	/// </summary>
	public void SetState( int _index, CharaData _charaData, bool _isLongPress, int _teamNo )
	{
		CreateUnitIcon( _index );
		ResetState();
		ResetDetail();
		SetUnitIcon( _charaData, _isLongPress, true, _teamNo );
	}

	private void ResetDetail()
	{
		detailLabel.text = string.Empty;
	}
	
	private void SetUnitIcon( CharaData _charaData, bool _isLongPress, bool _isChangePosition, int _teamNo )
	{
		// Null data and a chara_id below 1 are both treated as an empty slot: the icon is ejected
		// and unit cleared, so later readers of unit see no character.
		if( _charaData == null )
		{
			unitIconBase.SetEject( true );
			unit = null;
			return;
		}

		if( _charaData.chara_id < 1 )
		{
			unitIconBase.SetEject( true );
			unit = null;
			return;
		}

		bool isPossessed = ed.IsExsistCharaData( _charaData.chara_no );
		bool isLongPress = _isLongPress;

		unit = unitIconBase.EditUnitData(isPossessed, isLongPress, _isChangePosition, _charaData, false, true, InfiniteScrollItemBase.SortType.Level, null, null, 1, false, true, _teamNo);

		if( unit == null ){ return; }

		CircleData circleData = ed.GetCircleData( unit.circleNormalId );
		uint lv = _charaData.chara_level;

		//表示値
		HpValue.text = UnitBase.GetHpWithPlusAndAbility( unit, lv, _charaData ).ToString();
		AttackValue.text = UnitBase.GetAtkWithPlusAndAbility( unit, lv, _charaData ).ToString();
		ReachValue.text = ed.GetLanguageData( circleData.langId );
		LuckValue.text = _charaData.luck.ToString();
		ed.SetUnitCost( CostValue, unit, _charaData );
		//ステータスの文字色を変更
		ChangeStatusColor ( _charaData, unit );
	}

	private void ChangeStatusColor ( CharaData _charaData, Unit _unit )
	{
		Color color = new Color32(255, 255, 255, 0xFF);
		if ( unit.GetMaxLevel( _charaData ) == _charaData.chara_level )
		{
			HpValue.color = color;
			AttackValue.color = color;
		}
		else
		{
			HpValue.color = color;
			AttackValue.color = color;
		}
		if ( _charaData.luck.ToString() == GameConfig.rareLuckValues[_unit.rare].ToString() )
		{
			LuckValue.color = color;
		}
		else
		{
			LuckValue.color = color;
		}
	}
}
