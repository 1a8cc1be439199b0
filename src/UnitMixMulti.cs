/*
 * Shows the summary for a multi-unit mix: the experience gained, the coin cost and the state of
 * the OK and clear buttons. The commit and clear handlers play a sound and pass the action to the
 * UI manager. After a clear, the callback runs SetState again.
 */
using UnityEngine;

using System;

public class UnitMixMulti : MonoBehaviour
{
	public ExternalData ed{get{return SingleObject<ExternalData>.instance;}}
	public UIManager um{get{return SingleObject<UIManager>.instance;}}
	public SceneManager sm{get{return SingleObject<SceneManager>.instance;}}
	public CommonManager cm{get{return SingleObject<CommonManager>.instance;}}
	
	public UILabel		expNum;
	public UILabel		coinNum;
	public CommonButtonSetting CbsOkButton;
	public CommonButtonSetting clearButton;
	
	public void SetState()
	{
		var cost = ed.getMixCost;

		expNum.text = ed.getMixAddExp.ToString();

		coinNum.text = cost.ToString();
		// The OK button is greyed out and the cost shown in red only when the cost is above the
		// player's coins; equal coins are enough.
		if(cost > ed.getPlayerCoin)
		{
			coinNum.color = Color.red;
			CbsOkButton.ChangeGrayOutMode(true);
		}
		else
		{
			coinNum.color = Color.white;
			CbsOkButton.ChangeGrayOutMode(false);
		}

		// The clear button is greyed out when no units are selected.
		clearButton.ChangeGrayOutMode(ed.selectCharaList.Count < 1);
	}

	public void OnClickMixAddMultiCommit()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickMixAddMultiCommit();
	}
	
	public void OnClickMixAddMultiUnitsClear()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickMixAddMultiUnitsClear(
			delegate 
			{
				// Refreshes the labels and buttons once the UI manager has cleared the selection.
				SetState();
			});
	}
}
