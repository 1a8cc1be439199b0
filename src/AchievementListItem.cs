using UnityEngine;

/// <summary>
/// 実績リストアイテムクラス.
/// </summary>
public class AchievementListItem : LanguageUtil
{
	/// <summary>
	/// Sprite, name and number for one achievement row; this class only holds the widgets and sets
	/// none of them.
	/// </summary>
	public UISprite Icon;							// アイコン.
	public UILabel NameLabel;						// 実績名.
	public UILabel NumberLabel;						// 実績番号.
}
