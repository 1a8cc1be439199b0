/*
 * Handles clicks on description links. The URL is taken from under the click on a label, or set
 * earlier with SetUrlText for textures and buttons. UrlWorkFromString routes it to the browser, a
 * web view page, a scene load or closing the tutorial pages, and UrlWorks then plays a cancel or
 * select sound.
 */
using UnityEngine;

public class DescriptionClickURL : MonoBehaviour {

	string _urlText = string.Empty;
	string _closeLink = string.Empty;
	UILabel _label;
	UITexture _texture;
	CommonButtonSetting _button;

	private void Start()
	{
		_label = GetComponent<UILabel>();
		_texture = GetComponent<UITexture>();
		_button = GetComponent<CommonButtonSetting>();
	}

	private void OnClick()
	{
		if(_label != null)
		{
			// Picks the link under the last UI touch point, so which link fires depends on where
			// on the label the click landed.
			_urlText = _label.GetUrlAtPosition(UICamera.lastWorldPosition);
			UrlWorks();
		}
		if(_texture != null || _button != null)
		{
			UrlWorks();
		}
	}

	public void SetUrlText(string _url)
	{
		_urlText = _url;
	}

	public void UrlWorks()
	{
		if(!string.IsNullOrEmpty(_urlText))
		{
			TutorialPageManager _manager = SingleObject<TutorialManager>.instance.tpm;

			// The pending close link is read and then cleared on the manager before dispatch, so
			// it is used for one click only.
			_closeLink = _manager != null ? _manager.GetCloseLinkString() : string.Empty;
			if(_manager != null)
			{
				_manager.ResetCloseLink();
			}

			UrlWorkFromString(_urlText , _closeLink);

			// Only the exact text "close" plays the cancel sound, while the dispatch above matches
			// "close" anywhere in the text.
			switch(_urlText)
			{
				case "close":
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);
					break;
				default:
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
					break;
			}
		}
	}

	public static void UrlWorkFromString(string _urlText , string _closeLink = null , bool isClose = false)
	{
		TutorialPageManager _manager = SingleObject<TutorialManager>.instance.tpm;

		// Checks run in order, so text containing "http" opens the browser even if it also
		// contains "close" or "scene=".
		if(_urlText.Contains("http"))
		{
			//クリックされた
			//ブラウザを開く。
			Application.OpenURL(_urlText);
		}
		else if (_urlText.Contains("webview/event") && !_urlText.Contains("detail"))
		{
			SingleObject<WebViewManager>.instance.wvpm.OnClickEventNewsButton();
		}
		else if (_urlText.Contains("webview/news") && !_urlText.Contains("detail"))
		{
			SingleObject<WebViewManager>.instance.wvpm.OnClickNewsButton();
		}
		else if(_urlText.Contains("scene="))
		{
			if(_manager != null && !isClose)
			{
				_manager.AllClose();
			}
			SingleObject<UIManager>.instance.LoadSceneFromString(_urlText);
		}
		else if(_urlText.Contains("close"))
		{
			if(_manager != null && !isClose)
			{
				_manager.AllClose();
			}
			//Null許さぬ。
			if(!string.IsNullOrEmpty(_closeLink))
			{
				// The follow-up call passes no close link, so a close link that itself contains
				// "close" stops after this one extra step.
				UrlWorkFromString(_closeLink);
			}
		}
		else
		{
			SingleObject<WebViewManager>.instance.wvpm.OpenCustumWebview (_urlText);
		}
	}
}
