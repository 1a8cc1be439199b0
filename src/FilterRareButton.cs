/*
 * Wraps a CommonButton as a rarity filter toggle. Initialize records the rarity, sizes the button
 * to 140 by 84 with empty text, picks a star sprite and passes the click callback to the button;
 * SetState switches the panel style.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class FilterRareButton : MonoBehaviour
{
	public UISprite starSprite;

	public CommonButton commonButton;

	public int rareValue { get; private set; }

	public GameConfig.RareType rareType { get; private set; }

	public void Initialize(CommonButton button, ExternalData.RareButtonInfo buttonInfo, System.Action callback)
	{
		this.rareValue = buttonInfo.rareValue;
		this.rareType = buttonInfo.rareType;
		this.commonButton = button;
		this.commonButton.Init();
		this.commonButton.label.text = string.Empty;
		this.commonButton.baseBg.width = 140;
		this.commonButton.baseBg.height = 84;
		this.commonButton.callback = callback;
		// Rare uses the rare name table and any other type uses the blazing table; a rarity value
		// missing from the chosen table hides the star sprite.
		Dictionary<int, string> dictionary = (this.rareType != GameConfig.RareType.Rare) ? GameConfig.filterBlazingTextNameList : GameConfig.filterRareTextNameList;
		if (dictionary.ContainsKey(this.rareValue))
		{
			this.starSprite.enabled = true;
			this.starSprite.spriteName = dictionary[this.rareValue];
		}
		else
		{
			this.starSprite.enabled = false;
		}
		foreach (Transform transform in this.commonButton.GetComponentsInChildren<Transform>())
		{
			transform.gameObject.layer = this.commonButton.gameObject.layer;
		}
	}

	public void SetState(bool isEnabled)
	{
		// Enabled gives panelOn with the light frame, disabled gives panelOff without it; passing
		// null keeps the current gray state.
		CommonButtonSetting.ButtonType buttonType = (!isEnabled) ? CommonButtonSetting.ButtonType.panelOff : CommonButtonSetting.ButtonType.panelOn;
		this.commonButton.setting.SetButtonType(buttonType, isEnabled, null);
	}
}
