using System;
using UnityEngine;

/// <summary>
/// ユニット詳細のステータス表示: the unit detail's level, stats and cost (BaseUnitDetail) with the
/// experience gauge.
/// </summary>
public class UnitDetailStatus : BaseUnitDetail
{
	// 最大レベルの文字色
	public static readonly Color levelMax_Color = new Color(1f, 0.85f, 0.2f);

	public UnitExp expGauge;

	public UILabel cost
	{
		get { return CostLabel; }
	}

	public void Initialize(Net.CharaData charaData, Action callback)
	{
		Initialize(charaData);
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Shows the level text as if the character were at the given level.
	/// </summary>
	public void SetParamFromLevel(Net.CharaData charaData, uint level)
	{
		Net.CharaData leveled = charaData.Clone;
		leveled.chara_level = level;
		SetParamFromLevel(ed.GetUnit(leveled.chara_id), leveled);
	}
}
