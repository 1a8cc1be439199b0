/*
 * Shows one slot of a location deck: the unit icon, stats, a position label chosen by slot parity,
 * and for the friend slot either a disabled placeholder or the friend's unit. SetState resets the
 * slot and then either stops at the placeholder or passes the character to SetUnitIconData.
 * SetUnitIconData stores the unit and a cloned CharaData, which LocationListItem reads back for
 * tokkou, connect-skill and detail checks. SetTabItem switches between the parameter view and the
 * buddy or field skill text.
 */
using Net;
using UnityEngine;

public class LocationListItemUnit : ListItemUnitBase
{
	public UILabel JobValue;

	public UITexture FriendSprite;

	private Color32 AdvanceLabelColor = new Color32(186, 90, 67, 255);

	private Color32 RearLabelColor = new Color32(81, 103, 119, 255);

	public UILabel detailLabel;

	public Unit unit;

	public CharaData chara;

	public void SetState(int _index, CharaData _charaData, bool _isLongPress, bool _isFriend, int _teamNo)
	{
		this.CreateUnitIcon(_index);
		this.FriendSprite.enabled = false;
		this.ResetState();
		this.ResetDetail();
		// Odd locaionId values use common_name_114 with the advance colour and even values use
		// common_name_115 with the rear colour; slot 5 is odd.
		if (this.locaionId % 2 == 1)
		{
			this.JobValue.text = this.ed.GetLanguageData("common_name_114");
			this.JobValue.color = this.AdvanceLabelColor;
		}
		else
		{
			this.JobValue.text = this.ed.GetLanguageData("common_name_115");
			this.JobValue.color = this.RearLabelColor;
		}
		if (_isFriend)
		{
			this.unitIconBase.boxCollider.enabled = false;
			this.ParamterParent.SetActive(false);
			this.OtherParent.SetActive(false);
			uint to = this.ed.transitParam.to;
			// For these transit targets the friend slot shows only the placeholder, and no unit
			// data is set.
			if (to == 1500u || to == 1508u || to == 1511u || to == 1512u || to == 1510u || to == 1502u || to == 1503u || to == 1504u)
			{
				this.SetDisableFriendCharaData(true);
				return;
			}
			this.SetDisableFriendCharaData(false);
		}
		// The position-change flag passed on is the inverse of _isFriend, and _isLongPress carries
		// the caller's isChangePosition.
		this.SetUnitIconData(_charaData, _isLongPress, !_isFriend, _isFriend, _teamNo);
	}

	public void SetUnitIconData(CharaData _charaData, bool _isLongPress, bool _isChangePosition, bool _isFriend, int _teamNo)
	{
		if (_charaData != null)
		{
			// The unit counts as existing if IsExsistCharaData finds chara_no, or for a friend
			// slot when position changes are off.
			bool isExistUnit = this.ed.IsExsistCharaData(_charaData.chara_no) || (!_isChangePosition && _isFriend);
			bool isLongPress = _isLongPress;
			// Null data or a chara_id of 0 ejects the slot and clears unit and chara.
			if (_charaData.chara_id >= 1u)
			{
				this.unit = this.unitIconBase.EditUnitData(isExistUnit, isLongPress, _isChangePosition, _charaData, false, true, InfiniteScrollItemBase.SortType.Level, null, null, 1u, false, true, _teamNo);
				this.chara = _charaData.Clone;
				// A null result returns before the stats are filled, leaving chara set while unit
				// stays null.
				if (this.unit == null)
				{
					return;
				}
				CircleData circleData = this.ed.GetCircleData(this.unit.circleNormalId);
				uint chara_level = _charaData.chara_level;
				this.HpValue.text = UnitBase.GetHpWithPlusAndAbility(this.unit, chara_level, _charaData).ToString();
				this.AttackValue.text = UnitBase.GetAtkWithPlusAndAbility(this.unit, chara_level, _charaData).ToString();
				this.ReachValue.text = this.ed.GetLanguageData(circleData.langId);
				this.LuckValue.text = _charaData.luck.ToString();
				this.ed.SetUnitCost(this.CostValue, this.unit, _charaData);
				this.ChangeStatusColor(_charaData, this.unit);
				return;
			}
		}
		this.unitIconBase.SetEject(true, -1);
		this.unit = null;
		this.chara = null;
	}

	/// <summary>
	/// Passing true shows the friend sprite and disables the icon, clearing unit and chara so skill
	/// text and connect-skill checks see an empty slot. Passing false only restores parameter and
	/// detail visibility.
	/// </summary>
	public void SetDisableFriendCharaData(bool _friend)
	{
		this.ParamterParent.SetActive(!_friend);
		this.FriendSprite.enabled = _friend;
		this.DetailBg.enabled = !_friend;
		if (_friend && this.unitIconBase != null)
		{
			this.unitIconBase.DisableIcon();
			this.unit = null;
			this.chara = null;
		}
	}

	/// <summary>
	/// For the friend slot (locaionId 5) under the same transit targets as SetState, the slot stays
	/// a placeholder with OtherParent shown. In every other case, data is re-enabled and the chosen
	/// tab's view is shown.
	/// </summary>
	public void SetTabItem(ExternalData.TabItemTypeLocation _tabItemType)
	{
		bool flag = this.locaionId == 5;
		if (flag)
		{
			uint to = this.ed.transitParam.to;
			if (to == 1500u || to == 1508u || to == 1511u || to == 1512u || to == 1510u || to == 1502u || to == 1503u || to == 1504u)
			{
				this.SetDisableFriendCharaData(true);
				this.OtherParent.SetActive(true);
				return;
			}
		}
		this.SetDisableFriendCharaData(false);
		switch (_tabItemType)
		{
		case ExternalData.TabItemTypeLocation.Parameter:
			this.unitIconAnchor.SetActive(true);
			this.ParamterParent.SetActive(true);
			this.OtherParent.SetActive(false);
			break;
		case ExternalData.TabItemTypeLocation.BadySkill:
			this.unitIconAnchor.SetActive(false);
			this.ParamterParent.SetActive(false);
			this.OtherParent.SetActive(true);
			this.SetBuddyDetail();
			break;
		case ExternalData.TabItemTypeLocation.FieldSkill:
			this.unitIconAnchor.SetActive(false);
			this.ParamterParent.SetActive(false);
			this.OtherParent.SetActive(true);
			this.SetFieldDetail();
			break;
		}
	}

	public void ResetDetail()
	{
		this.detailLabel.text = string.Empty;
	}

	public void SetBuddyDetail()
	{
		// A null unit or an id of 0 clears the text instead of looking up a skill.
		if (this.unit != null && this.unit.id != 0u)
		{
			this.detailLabel.text = this.ed.GetBuddySkillInfoText(this.unit.buddySkillId);
			return;
		}
		this.ResetDetail();
	}

	public void SetFieldDetail()
	{
		if (this.unit != null && this.unit.id != 0u)
		{
			this.detailLabel.text = this.ed.GetFieldSkillInfoText(this.unit.fieldSkillId);
			return;
		}
		this.ResetDetail();
	}

	public void ChangeStatusColor(CharaData _charaData, Unit unit)
	{
		Color value = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		if (unit.GetMaxLevel(_charaData) == _charaData.chara_level)
		{
			this.HpValue.color = value;
			this.AttackValue.color = value;
		}
		else
		{
			this.HpValue.color = value;
			this.AttackValue.color = value;
		}
		if (_charaData.luck.ToString() == GameConfig.rareLuckValues[(int)unit.rare].ToString())
		{
			this.LuckValue.color = value;
		}
		else
		{
			this.LuckValue.color = value;
		}
	}
}
