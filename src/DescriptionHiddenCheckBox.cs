/*
 * Adds a description tag with a label and a toggleable check box. Create takes the label text and
 * the starting state from its script arguments. Clicks flip the state, and Destroy records the
 * parent description as played when the box is left checked.
 */
using UnityEngine;
using System;

public class DescriptionHiddenCheckBox : CommonDescriptionTagScript 
{
	public	UILabel	_label;
	public	UISprite	_checkBox;

	private	bool	checkFlag = false;

	readonly string checkBoxOn = "common_btn_check_on";
	readonly string checkBoxOff = "common_btn_check_off";
	
	public override void Create (params string[] scripts) {
		base.Create (scripts);
		// scripts[0] is the label text. An optional scripts[1] equal to "on" (any case) starts the
		// box checked; anything else leaves it unchecked.
		if(null!=scripts) {
			_label.text = scripts[0];
			if(1<scripts.Length) {
				checkFlag = string.Equals(scripts[1], "on", StringComparison.OrdinalIgnoreCase);
			}
		}
		SetCheckBox(checkFlag);
	}
	
	public override void Destroy ()
	{
		base.Destroy ();

		// お知らせのタグ、かつ表示しない、の場合.
		if (checkFlag && this.parentDescription.id > 0) {
			ed.userInfo.SetPlayDescriptionNo(this.parentDescription.id);
		}
	}

	/// <summary>
	/// SetCheckBox keeps the flag and the sprite in step, so the flag should be changed only
	/// through this method.
	/// </summary>
	private void SetCheckBox(bool _check) {
		checkFlag = _check;
		_checkBox.spriteName = (!checkFlag) ? checkBoxOff : checkBoxOn;
	}
	
	/// <summary>
	/// NGUI calls this as its click message. It toggles the box and plays the select sound at the
	/// configured SE volume.
	/// </summary>
	private void OnClick() {
		SetCheckBox(!checkFlag);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}
	
}
