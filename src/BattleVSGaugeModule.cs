using UnityEngine;

/// <summary>
/// The boss and PvP life gauge: the life gauge with the target's attribute icon and, in PvP, the
/// opponent's name.
/// </summary>
public class BattleVSGaugeModule : LifeGaugeAnimator
{
	public UISprite attributeIcon;
	public UITexture attributeEffect;
	public UILabel playerNameLabel;

	/// <summary>
	/// Attributes 1 to 5 show their icon; any other hides it.
	/// </summary>
	public void SetAttribute(int attribute)
	{
		if (!attributeIcon)
		{
			return;
		}
		bool valid = attribute == Mathf.Clamp(attribute, (int)GameConfig.UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_SHIN, (int)GameConfig.UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_CHI);
		attributeIcon.enabled = valid;
		if (valid)
		{
			attributeIcon.spriteName = GameConfig.mainAttrIconLargeNameList[attribute];
		}
	}

	public void SetEffect(bool enable, float t)
	{
		if (attributeEffect)
		{
			attributeEffect.enabled = enable;
			attributeEffect.alpha = t;
		}
	}

	public void SetSkip()
	{
		Skip();
	}

	public void SetPvPMode(bool isPvP, string playerName = null)
	{
		if (playerNameLabel)
		{
			playerNameLabel.enabled = isPvP;
			playerNameLabel.text = isPvP ? playerName : string.Empty;
		}
	}
}
