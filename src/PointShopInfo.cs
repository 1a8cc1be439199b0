/*
 * Shows a consumable point balance with its icon, background tint and an optional expiry time, and
 * tracks the on/off state of a row of attribute filter buttons. SetConsumePoint stores the point
 * type and the optional limited coin, then calls UpdateValue, which reads the balance and looks
 * through startup data for that coin's expiry. Every attribute button change goes through
 * SetAttributeButtonState, which updates isEnableAttributes and the button visuals together and
 * reports whether anything changed. The bulk, exclusive and toggle helpers add up those reports.
 */
using System.Linq;
using UnityEngine;
using Net;
using System;

public class PointShopInfo : MonoBehaviour
{
	[Serializable]
	public class AttributeButton
	{
		public UISprite body;
		public UISprite light;
	}

	public UILabel pointValue;
	public UISprite pointIcon;
	public UISprite pointBg;
	public UILabel timeLimit;

	public BannerNekobaaBase bannerNekobaaBase;

	public AttributeButton[] attributeButtons;

	[HideInInspector]
	public bool[] isEnableAttributes = Enumerable.Repeat(true, GameConfig.UNIT_ATTRIBUTE_MAX).ToArray();

	GameConfig.PresentItemType pointType;
	NekobaaPageManager.LimitedCoinData limitedCoinData;

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }

	public void SetConsumePoint(GameConfig.PresentItemType consumePointType, NekobaaPageManager.LimitedCoinData limited = null)
	{
		pointType = consumePointType;
		// A null limited coin maps to id 0 for the icon lookup, the same id that UpdateValue uses
		// for the balance.
		pointIcon.spriteName = GameConfig.GetPointItemIconName(consumePointType, limited == null ? 0 : limited.id);
		limitedCoinData = limited;

		// Only the two gem types set a tint; any other type keeps the colour pointBg already had.
		switch (consumePointType)
		{
			case GameConfig.PresentItemType.Gem:
				pointBg.color = new Color(0.74509805f, 0.13725491f, 0.03529412f);
				break;
			case GameConfig.PresentItemType.Gem_Special:
				pointBg.color = new Color(0.94509804f, 0.4392157f, 0.13333334f);
				break;
		}

		UpdateValue();
	}

	public void UpdateValue()
	{
		pointValue.text = limitedCoinData == null ? ed.getPlayerConsumePointMaxCap(pointType, 0u).ToString() : ed.getPlayerConsumePointMaxCap(pointType, limitedCoinData.id).ToString();
		DateTime? expireTime = null;
		if (timeLimit != null)
		{
			// If several entries share the id, the last one found wins. With no limited coin
			// nothing can match, so the label is cleared.
			foreach (var limit in SingleObject<NetworkManager>.instance.startUpData.m_jewel_limited_open.Values)
			{
				if (limitedCoinData != null && limit.jewel_limited_id == limitedCoinData.id)
				{
					expireTime = limit.expire_date;
				}
			}
			if (!expireTime.HasValue)
			{
				timeLimit.text = string.Empty;
			}
			else { timeLimit.text = string.Format(SingleObject<ExternalData>.instance.GetLanguageData("system_425"), TimeUtility.CalcTimeDifference(expireTime.Value).ToString(" yyyy/MM/dd\nHH:mm")); }
		}
	}

	public void InitAttributeButtons(bool[] attributeFilter)
	{
		for(int i = 0; i < GameConfig.UNIT_ATTRIBUTE_MAX; ++i)
		{
			SetAttributeButtonState(i, attributeFilter[i]);
		}
	}

	public bool SetAttributeButtonState(int num, bool isEnable)
	{
		// Visuals change only on a real change, so the return value tells callers whether this
		// call did anything; setting an already-enabled button to true returns false.
		if (isEnableAttributes[num] != isEnable)
		{
			isEnableAttributes[num] = isEnable;
			attributeButtons[num].body.color = isEnable ? Color.white : Color.gray;
			attributeButtons[num].light.enabled = isEnable;

			return true;
		}

		return false;
	}

	public bool EnableOnlyOneAttributeButtonState(UISprite attributeSprite)
	{
		int numOfOperatedAttribute = 0;
		// The button whose body is attributeSprite is enabled and every other one is disabled, and
		// the result is true if at least one button flipped. If no body matches, all buttons end
		// up disabled.
		for (int i = 0; i < attributeButtons.Length; ++i)
		{
			var isEnable = attributeButtons[i].body == attributeSprite;
			numOfOperatedAttribute += SetAttributeButtonState(i, isEnable) ? 1 : 0;
		}

		return numOfOperatedAttribute > 0;
	}

	public bool ToggleAttributeButtonState(int num)
	{
		return SetAttributeButtonState(num, !isEnableAttributes[num]);
	}

	public bool ToggleAttributeButtonState(UISprite attributeSprite)
	{
		// Matching is by reference on the body sprite. A match always flips state, so false means
		// no button uses that sprite.
		for(int i = 0; i < attributeButtons.Length; ++i)
		{
			if(attributeButtons[i].body == attributeSprite) { return ToggleAttributeButtonState(i); }
		}

		return false;
	}

	public bool SetAllAttributeButtonsState(bool isEnable)
	{
		int numOfOperatedAttribute = 0;
		for (int i = 0; i < attributeButtons.Length; ++i)
		{
			numOfOperatedAttribute += SetAttributeButtonState(i, isEnable) ? 1 : 0;
		}

		return numOfOperatedAttribute > 0;
	}
}
