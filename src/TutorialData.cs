using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チュートリアルの1ステップ: its category (TutorialDataAsset.Categorys), the navigation text,
/// the mask, focus, touch area and cursor on screen, and the footer icons lit.
/// </summary>
[System.Serializable]
public class TutorialData
{
	/// <summary>
	/// An extra focus frame.
	/// </summary>
	[System.Serializable]
	public class FocusData
	{
		public float posX;
		public float posY;
		public float width;
		public float height;
		// TutorialDataAsset.FocusEmphasis
		public int emphasis;

		public Rect GetRect()
		{
			return new Rect(posX, posY, width, height);
		}
	}

	public int category;

	// ナビ
	public int naviEntry;
	public string navigateLangId = string.Empty;
	public string navigateImage = string.Empty;
	public string naviNameLangId = string.Empty;

	// マスク・フォーカス (0: off)
	public int isMask;
	public int isFocus;
	public int focusPivot;
	public float focusPosX;
	public float focusPosY;
	public float focusWidth;
	public float focusHeight;
	public float focusMaskAlpha;
	public List<FocusData> focusList = new List<FocusData>();

	// iPad Pro 3rd generation
	public int isFocus_iPadPro3rd;
	public float focusPosX_iPadPro3rd;
	public float focusPosY_iPadPro3rd;
	public float focusWidth_iPadPro3rd;
	public float focusHeight_iPadPro3rd;

	// カーソル
	public int isCursor;
	public int cursorPos;
	public float cursorFromX;
	public float cursorFromY;
	public float cursorToX;
	public float cursorToY;

	public List<bool> footerIcon = new List<bool>();
	// ホームのリールボタン
	public int reelButtonId;
}
