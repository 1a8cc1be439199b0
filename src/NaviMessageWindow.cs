/*
 * Fills a tutorial navigator box with the message, speaker name and portrait sprite taken from
 * tutorial data. It then stretches the window background and the name plate to fit the resulting
 * label sizes.
 */
using UnityEngine;

public class NaviMessageWindow : LanguageUtil {

	public const int NaviMessageWidthLabelCount = 8;		// ナビメッセージの最大文字数
	public const int NaviMessageLineHeight = 31;			// ナビメッセージの1行の文字の高さ
	public const int NaviMessageDefaultLineCount = 4;		// ナビメッセージのデフォルト行数
	public const int NaviMessageDefaultHeight = 126;		// ナビメッセージのデフォルト高さ
	public const int NaviWindowBgDefaultHeight = 230;		// ナビメッセージのウィンドウ背景のデフォルト高さ
	public const int NaviCharaNameBgDefaultWidht = 180;		// ナビキャラクター名の名前の背景のデフォルト幅
	public const int NaviCharaNameLabelWidth = 26;			// ナビキャラクター名の文字の1文字の幅
	public const int NaviCharaNameLabelDefault = 78;		// ナビキャラクター名のデフォルト文字数 ( NaviCharaNameLabelWidth * NaviCharaNameDefaultCount )
	public const int NaviCharaNameDefaultCount = 3;			// ナビキャラクター名のデフォルト文字数

	public Transform focusParent = null;
	public UILabel naviMessageLabel = null;
	public UISprite naviWindowBg = null;
	public UILabel charaNameLabel = null;
	public UISprite charaNameBg = null;
	public UISprite naviCharaImage = null;
	public Transform naviCharaParent = null;

	public void SetNaviMessage(TutorialManager _tm, TutorialData _tutorialData){
		// 言語情報
		string naviMessage = ed.GetLanguageData(_tutorialData.navigateLangId);
		string charaName = ed.GetLanguageData(_tutorialData.naviNameLangId);

		// キャラ画像
		naviMessageLabel.text = naviMessage;
		charaNameLabel.text = charaName;
		naviCharaImage.spriteName = _tutorialData.navigateImage;
		
		// ラベルに応じて高さ調整
		if(naviMessageLabel.height < NaviMessageDefaultHeight){
			naviWindowBg.height = NaviWindowBgDefaultHeight;
			naviCharaParent.localPosition = Vector3.zero;
		}else{
			naviWindowBg.height = NaviWindowBgDefaultHeight + (naviMessageLabel.height - NaviMessageDefaultHeight);
			naviCharaParent.localPosition = new Vector3(0, NaviMessageDefaultHeight - naviMessageLabel.height);
		}

		// ラベルに応じて幅調整
		if(charaNameLabel.width < NaviCharaNameLabelDefault){
			charaNameBg.width = NaviCharaNameBgDefaultWidht;
		}else{
			charaNameBg.width = NaviCharaNameBgDefaultWidht + (charaNameLabel.width - NaviCharaNameLabelDefault);
		}
	}

}
