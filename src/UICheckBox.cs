/*
 * Shows an on or off checkbox sprite and remembers the checked state. Each CheckBoxType selects,
 * by its ordinal, an entry in the parallel on and off name arrays, so both arrays need one entry
 * per type in enum order. Awake applies defaultCheckFlag unless isAwakeInit is false, in which
 * case the owner calls Init.
 */
using UnityEngine;

public class UICheckBox : MonoBehaviour
{
	public enum CheckBoxType
	{
		Common_Btn_Check,		// 共通ボタン
		Drop_Check,				// ドロップ時使用
		GDPR_Check,				// GDPR同意チェックボックス
	}

	static string[]		checkBoxOnSpriteNames	= new string[]
	{ 
		"common_btn_check_on",		// 共通ボタン
		"drop_check_normal_on",		// ドロップ時使用
		"common_badge_check_on",	// GDPR同意ボタン
	};

	static string[]		checkBoxOffSpriteNames	= new string[]
	{ 
		"common_btn_check_off",		// 共通ボタン
		"drop_check_normal_off",	// ドロップ時使用
		"common_badge_check_off",	// GDPR同意ボタン
	};

	// 使用チェックボックスフレーム
	public UISprite		_checkBox;

	// CheckBoxType
	public CheckBoxType	_checkBoxType;

	// 自身で将来出来る選択肢
	public bool isAwakeInit = true;	// trueはAwake時に初期化する
	public bool defaultCheckFlag = true;
	private bool checkFlag = true;

	void Awake ()
	{
		if( !isAwakeInit ) { return; }

		Init();
	}

	public void Init()
	{
		// チェック初期化
		SetCheckBox (defaultCheckFlag);
	}

	public void SetCheckBox(bool _check)
	{
		checkFlag = _check;
		UpdateSprite (_check);
	}

	/// <summary>
	/// Changes only the sprite; CheckFlag keeps whatever SetCheckBox last stored.
	/// </summary>
	public void UpdateSprite(bool _check)
	{
		_checkBox.spriteName = _check ? GetSpriteNameOn (_checkBoxType) : GetSpriteNameOff (_checkBoxType);
	}

	public static string GetSpriteNameOn(CheckBoxType type)
	{
		return checkBoxOnSpriteNames [(int)type];
	}
	public static string GetSpriteNameOff(CheckBoxType type)
	{
		return checkBoxOffSpriteNames [(int)type];
	}

	/// <summary>
	/// Draw and Hide toggle only the sprite's rendering; the stored flag is unchanged.
	/// </summary>
	public void Draw()
	{
		_checkBox.enabled = true;
	}

	public void Hide()
	{
		_checkBox.enabled = false;
	}

	public bool CheckFlag{ get { return checkFlag; } }
}
