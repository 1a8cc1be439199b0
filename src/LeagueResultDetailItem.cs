/*
 * Shows one title and value row of a result breakdown, and replaces a null or empty value with a
 * plain dash.
 */
using UnityEngine;

public class LeagueResultDetailItem : LanguageUtil
{
	// 項目（勝利ボーナスなど）
	public UILabel titleLabel;
	// 値（100ptなど）
	public UILabel valueLabel;

	public void SetState(string title, string value)
	{
		titleLabel.text = title;

		if (!string.IsNullOrEmpty(value))
			valueLabel.text = value;
		else
		{
			valueLabel.effectStyle = UILabel.Effect.None;
			valueLabel.text = "[000000]-";
		}
	}
}
