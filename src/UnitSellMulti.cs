/*
 * Shows the summary for selling several units: how many are selected out of the limit, and how
 * many coins the sale brings. It greys out both buttons when nothing is selected. The commit and
 * clear handlers play a sound and pass the action to the UI manager, and a clear calls SetState
 * again.
 */
using UnityEngine;


public class UnitSellMulti : MonoBehaviour
{
	public ExternalData ed{get{return SingleObject<ExternalData>.instance;}}
	public UIManager um{get{return SingleObject<UIManager>.instance;}}
	
	public UILabel		UnitSelectNumLabel;
	public UILabel		GetCoinLabel;
	public CommonButtonSetting CbsOkButton;
	public CommonButtonSetting clearButton;
	
	public void SetState()
	{
		var num = ed.GetSelectCharaCount();
		// Shows the selection as "count/limit", with the limit taken from
		// GameConfig.UNIT_MATERIAL_SELECT_MAX.
		UnitSelectNumLabel.text = num.ToString()+"/"+GameConfig.UNIT_MATERIAL_SELECT_MAX;
		GetCoinLabel.text = ed.getSellCoin.ToString();

		// With zero selected, both OK and clear are greyed out; with one or more, both are
		// enabled.
		if(num < 1)
		{
			CbsOkButton.ChangeGrayOutMode(true);
			clearButton.ChangeGrayOutMode(true);
		}
		else
		{
			CbsOkButton.ChangeGrayOutMode(false);
			clearButton.ChangeGrayOutMode(false);
		}
	}

	public void OnClickSellAddMultiCommit()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickSellAddMultiCommit();
	}
	
	public void OnClickSellAddMultiUnitsClear()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickSellAddMultiUnitsClear(
			delegate 
			{
				// Refreshes the count, coins and buttons after the selection is cleared.
				SetState();
			});
	}
}
