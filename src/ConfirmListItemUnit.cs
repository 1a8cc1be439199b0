/*
 * Fills one slot of a confirmation row: the icon is created first, then null data or a chara_id
 * below 1 shows the slot ejected and clears unit, otherwise EditUnitData builds the unit from the
 * character data.
 */
using UnityEngine;
using Net;

public class ConfirmListItemUnit : ListItemUnitBase
{
	public Unit unit;

	public void SetState( int _index, CharaData _charaData, bool _isLongPress, ExternalData _ed )
	{
		CreateUnitIcon( _index );
		SetUnitIcon( _charaData, _isLongPress, true );
	}

	private void SetUnitIcon( CharaData _charaData, bool _isLongPress, bool _isChangePosition )
	{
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

		unit = unitIconBase.EditUnitData(isPossessed, isLongPress, _isChangePosition, _charaData, false);

		if( unit == null ){ return; }
	}
}
