/*
 * Fills one unit slot in a team card. SetState builds the icon, resets the base state and the
 * detail label, then loads the character. Missing data or a character id below 1 shows an empty
 * masked slot and clears unit. Otherwise the stat labels are filled from the Unit that
 * unitIconBase.EditUnitData returns. The violate methods show or hide a pulsing warning based on
 * the team special rules in ed.
 */
using UnityEngine;

public class LeagueBrigadeListItemUnit : ListItemUnitBase
{
	public UILabel detailLabel;
	public Unit unit;
	public GameObject violateSprite;
	public TweenAlpha violateTweenAlpha;
	public TweenScale violateTweenScale;

	public void SetState(int _index, Net.CharaData _charaData, bool _isLongPress, int teamNo)
	{
		// Order matters: the icon must exist before ResetState and SetUnitIcon use unitIconBase.
		CreateUnitIcon(_index);
		
		ResetState();
		
		ResetDetail();
		
		SetUnitIcon(_charaData, _isLongPress, true, teamNo);
	}
	
	public override void ResetState()
	{
		base.ResetState();
	}
	
	private void ResetDetail()
	{
		detailLabel.text = string.Empty;
	}
	
	private void SetUnitIcon(Net.CharaData _charaData, bool _isLongPress, bool _isChangePosition, int teamNo)
	{

		//マスクアイコン表示
		if (_charaData == null)
		{
			// Clearing unit here is what makes the list item skip special-effect and connect icons
			// for this slot.
			unitIconBase.SetEject(true, -1);
			unit = null;
			return;
		} else if (_charaData.chara_id < 1) {
			unitIconBase.SetEject(true, -1);
			unit = null;
			return;
		}
		
		// Whether ed still holds this character number; EditUnitData receives it as its first
		// argument.
		bool flag = ed.IsExsistCharaData(_charaData.chara_no);
		
		bool isHighlightMove = (_isLongPress ? true : false);
		
		unit = unitIconBase.EditUnitData(flag, isHighlightMove, _isChangePosition, _charaData, false, true, InfiniteScrollItemBase.SortType.Level, null, null, 1, false, true, teamNo);
		
		// If EditUnitData yields no unit, the stat labels are left unfilled.
		if (unit == null)
		{
			return;
		}
		
		CircleData circleData = ed.GetCircleData(unit.circleNormalId);
		
		uint lv = _charaData.chara_level;
		// Sets shared state in ed to league mode before the stat calculations; it stays set after
		// this method returns.
		ed.paramMode = GameConfig.BattleMode.League;
		
		HpValue.text = UnitBase.GetHpWithPlusAndAbility(unit, lv, _charaData).ToString();
		AttackValue.text = UnitBase.GetAtkWithPlusAndAbility(unit, lv, _charaData).ToString();
		ReachValue.text = ed.GetLanguageData(circleData.langId);
		LuckValue.text = _charaData.luck.ToString();
		speedValue.text = UnitBase.GetAgiWithPlusAndAbility(unit, lv, _charaData).ToString();
		
		ed.SetUnitCost(CostValue, unit, _charaData);
		
		ChangeStatusColor(_charaData, unit);

	}

	private void ChangeStatusColor(Net.CharaData _charaData, Unit _unit)
	{
		Color32 notObtained = new Color32(255, 255, 255, 255);
 
		if (unit.GetMaxLevel(_charaData) == _charaData.chara_level)
		{
			HpValue.color = notObtained;
			AttackValue.color = notObtained;
		}
		else
		{
			HpValue.color = notObtained;
			AttackValue.color =	notObtained;
		}

		if (_charaData.luck.ToString() == GameConfig.rareLuckValues[_unit.rare].ToString() )
		{
			LuckValue.color = notObtained;
		}
		else
		{
			LuckValue.color = notObtained;
		}

	}
	
	public void StartViolateSprite(Net.CharaData _charaData)
	{ 
		// When the data is empty, unit keeps whatever the last SetUnitIcon or StartViolateSprite
		// left, and the rule check below uses that.
		if(_charaData != null && _charaData.chara_id > 0)
		{
			unit = ed.GetUnit(_charaData.chara_id, GameConfig.BattleMode.Normal);
		}
		bool isActive = true;
		if(!isViolateSpecialRule)
		{
			isActive = false;
		}
		
		// With no violation, the sprite is hidden and both tweens are reset and disabled rather
		// than played.
		violateSprite.SetActive(isActive);
		violateTweenAlpha.ResetToBeginning();
		violateTweenAlpha.enabled = isActive;
		violateTweenAlpha.PlayForward();
		
		violateTweenScale.ResetToBeginning();
		violateTweenScale.enabled = isActive;
		violateTweenScale.PlayForward();
	}
	
	/// <summary>
	/// Hides the warning and rewinds both tweens without playing them.
	/// </summary>
	public void EndViolateSprite()
	{
		bool isActive = false;

		violateSprite.SetActive(isActive);
		
		violateTweenAlpha.ResetToBeginning();
		violateTweenAlpha.enabled = isActive;
		violateTweenScale.ResetToBeginning();
		violateTweenScale.enabled = isActive;

	}


	/// <summary>
	/// False on the team position change screen. Otherwise true as soon as any rule in
	/// ed.teamSpecialRuleList reports the current unit as a violation; an empty list gives false.
	/// </summary>
	bool isViolateSpecialRule{
		get{
			//編成許可
			if(ed.transitParamTo == TransitMode.League_ChangeTeamPosition)
			{
				return false;
			}
			
			bool isViolateFlag = false;
			
			foreach(var data in ed.teamSpecialRuleList)
			{
				if(data.IsViolateOnTeamBrigade(unit))
				{
					isViolateFlag = true;
					break;
				}
			}
			
			return isViolateFlag;
		}
	}

}
