/*
 * Holds the page classes for a connecting indicator with an optional progress slider, a scrolling
 * agreement text page and an agreement confirmation dialog. It also holds a data class that
 * switches the shared mask colliders, header and footer input and the main UI camera, and the
 * button and slider handlers for many common dialogs. A page is opened by asking the manager to
 * transit to a TransitMode that its isOnTransitMode accepts, and closed by transiting back to
 * Common_In; Start and End then turn the system mask on and off. Most dialog handlers play a sound
 * effect and then call a stored callback, passing a continuation that reopens pageIn. Back-key
 * callbacks are registered with the SceneManager singleton on open and cleared when the action
 * runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
/**
 * @brief 共通ページを管理します
 * @note モーダルダイアログ系は、ダイアログのTransformルートにしておいて、PageOoxxx_In_Startに開くたびに削除する設定にすれば、基本的に安定して動くはずなのでそうする。
 * モーダルダイアログは1つのダイアログしか起動しないと片付けているので、2つ以上のダイアログを併用すると開くたびにコンストラクタが走るし、色々と困るので作らないこと。
 * 多分、必要になったら新しいマネージャーのインスタンスを起動するとか、そのようにして実装することになる。
 */
public partial class CommonPageManager : ManagerPageBase
{
	//----------------------------------Sub class------------------------------------


	[System.Serializable]
	public class DataCommonPageConnecting
	{
		/// <summary>
		/// Driven by CommonPageConnecting.Update: Init runs while the page state is OnStart, and
		/// End runs on a frame whose state is OffEnd when the previous frame's state was None.
		/// </summary>
		public Indicator		indicator;
		/// <summary>
		/// Shown and reset to 0 only when a progress callback is pending at Start, hidden again by
		/// End, and filled by SetProgress on every Update while a callback is active.
		/// </summary>
		public UISlider			slider;
	}

	[System.Serializable]
	public class CommonPageConnecting : PageBase
	{
		/// <summary>
		/// Progress snapshot returned by the callback once per frame; SetProgress turns current
		/// over max into a slider fraction.
		/// </summary>
		public class ProgressResult
		{
			public int current;
			public int max;
		}

		/// <summary>
		/// State from the previous Update, compared with the current state to detect the frame that
		/// enters OffEnd.
		/// </summary>
		_Stat				tempStat = _Stat.None;

		DataCommonPageConnecting pageConnecting{ get{ return cpm.dataCommonPageConnecting; } }

		/// <summary>
		/// Pending callback stored by SetProgressCallback; Start moves it into progressCallback and
		/// clears it, so a callback registered while the page is already open only takes effect at
		/// the next Start.
		/// </summary>
		System.Func<ProgressResult>		progressRequest;
		/// <summary>
		/// Active callback, polled once per Update while it is non-null; End clears it, so each
		/// registration lasts for one opening.
		/// </summary>
		System.Func<ProgressResult>		progressCallback;

		/// <summary>
		/// Smoothed value shown on the slider, eased toward toProgress on every call to
		/// SetProgress.
		/// </summary>
		float fromProgress = 0.0f;
		float toProgress = 0.0f;

		public CommonPageConnecting (ManagerPageBase mpb, Transform root)
			:base(mpb, root)
		{
		}

		/// <summary>
		/// Does nothing unless a callback is pending; if one is, it activates it, resets both
		/// progress values to zero and shows an empty slider.
		/// </summary>
		public override void Start()
		{
			if(null != progressRequest)
			{
				progressCallback = progressRequest;
				progressRequest = null;
				fromProgress = 0.0f;
				toProgress = 0.0f;

				if(cpm.dataCommonPageConnecting.slider)cpm.dataCommonPageConnecting.slider.gameObject.SetActive(true);

				if(cpm.dataCommonPageConnecting.slider)cpm.dataCommonPageConnecting.slider.value = 0;
			}

		}

		/// <summary>
		/// Hiding the slider and dropping the callback means the next opening shows progress only
		/// if SetProgressCallback is called again before it.
		/// </summary>
		public override void End()
		{
			if(cpm.dataCommonPageConnecting.slider)cpm.dataCommonPageConnecting.slider.gameObject.SetActive(false);
			progressCallback = null;
		}




		public override void Update()
		{
			base.Update();
			if(isOnChanged && isOn)
			{
			}


			if(isTweensOnChanged && !isTweensOn())
			{
			}

			// OnStart re-runs indicator.Init on every frame spent in that state. The tempStat
			// check limits End to a frame that goes from None to OffEnd, so it does not repeat
			// while the state stays OffEnd.
			switch(stat)
			{
				case _Stat.OnStart:
					cpm.dataCommonPageConnecting.indicator.Init();
					break;
				default:
					if(tempStat == _Stat.None && stat == _Stat.OffEnd)
					{
						cpm.dataCommonPageConnecting.indicator.End();
					}
					break;
			}

			// The callback must return a non-null result, because current and max are read from it
			// straight away.
			if(null != progressCallback)
			{
				ProgressResult result = progressCallback();
				SetProgress(result.current, result.max);
			}


			// Saved after the switch so that the next frame's OffEnd check compares against this
			// frame's state.
			tempStat = stat;
		}

			

		/// <summary>
		/// Only Common_Connecting activates this page, so Open shows it and Close, which transits
		/// to Common_In, hides it.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			if(TransitMode.Common_Connecting == transitMode)return true;
			return false;
		}


		public void Open()
		{
			mpb.TransitPage(TransitMode.Common_Connecting);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}

		/// <summary>
		/// Call before Open (or before the next Start); the callback is held as pending until Start
		/// picks it up.
		/// </summary>
		public void SetProgressCallback( System.Func<ProgressResult> callback )
		{
		    progressRequest = callback;
		}

		/// <summary>
		/// Each call eases the slider 10% of the way toward the target fraction and snaps to the
		/// target once current reaches max. Example: current 30, max 60 gives toProgress 0.5, and
		/// fromProgress goes 0 → 0.05 → 0.095 over two frames.
		/// </summary>
		private void		SetProgress( int current, int max )
		{
			toProgress = 0;
			if( max > 0 )
			{
				toProgress = Mathf.Clamp01((float)current/(float)max);
			}
			else
			{
				// With max zero or negative the integer current is clamped directly, so 0 or a
				// negative value gives 0 and any value of 1 or more gives 1.
				toProgress = Mathf.Clamp01((float)current);
			}
			// Lerp with 0.1 covers a tenth of the remaining gap per call, and it runs once per
			// frame, so the speed depends on frame rate. Example: from 0.2 toward 0.5 gives 0.23.
			float progress = fromProgress = Mathf.Lerp( fromProgress, toProgress, 0.1f );
			// Without this snap the eased value would only approach the target. For example,
			// current 60 and max 60 sets the slider to exactly 1; with max 0, any current of 0 or
			// more also snaps.
			if( current >= max )
			{
				progress = fromProgress = toProgress;
			}
				
			pageConnecting.slider.value = progress;
		}
	}


	//---------------------


	[System.Serializable]
	public class DataPageCommon
	{
		public BoxCollider	transitMask;

		/// <summary>
		/// The mask collider and its sprite are switched together by the System* methods, except
		/// SystemColliderNekobaaTabEnable, which leaves the sprite untouched.
		/// </summary>
		public BoxCollider	systemMask;
		public UISprite		maskSprite;

		public CommonHeader			header;
		public CommonFooter			footer;

		public UILabel		multiDebugLabel;

		/// <summary>
		/// Enables the mask and its sprite and turns the current scene's main UI camera off while
		/// the mask is on. Footer icons are left as they are.
		/// </summary>
		public void SystemColliderEnableDetailStatus(bool _isEnable)
		{
			// All steps share one try block, so an exception, for example from an unassigned
			// field, silently skips the remaining steps, such as the camera switch.
			try
			{
				systemMask.enabled = _isEnable;
				maskSprite.enabled = _isEnable;

				var obj = SingleObject<SceneManager>.instance.GetNowSceneCache();
				if(obj != null)
				{
					obj.SetEnableMainUICamera(! _isEnable);
				}
			}
			catch(Exception)
			{
				//何もしない。
			}
		}

		/// <summary>
		/// Same mask switch, but footer icons are toggled opposite to the flag, and the main UI
		/// camera is left alone.
		/// </summary>
		public void SystemConnectColliderEnable(bool _isEnable)
		{
			try
			{
				systemMask.enabled = _isEnable;
				maskSprite.enabled = _isEnable;
				footer.SetIconEnabled(! _isEnable);
			}
			catch(Exception)
			{
				//何もしない。
			}
		}

		/// <summary>
		/// Covers mask, sprite, footer icons and camera together; the agreement pages call it with
		/// true in Start and false in End.
		/// </summary>
		public void SystemColliderEnable(bool _isEnable)
		{
			try
			{
				systemMask.enabled = _isEnable;
				maskSprite.enabled = _isEnable;
				footer.SetIconEnabled(! _isEnable);

				var obj = SingleObject<SceneManager>.instance.GetNowSceneCache();
				if(obj != null)
				{
					obj.SetEnableMainUICamera(! _isEnable);
				}
			}
			catch(Exception)
			{
				//何もしない。
			}
		}

        /// <summary>
        /// Blocks input with the collider but without showing the mask sprite, while also disabling
        /// footer icons and the main UI camera.
        /// </summary>
        public void SystemColliderNekobaaTabEnable( bool _isEnable )
		{
			try
			{
				systemMask.enabled = _isEnable;
				footer.SetIconEnabled(! _isEnable);

				var obj = SingleObject<SceneManager>.instance.GetNowSceneCache();
				if(null != obj)
				{
					obj.SetEnableMainUICamera(! _isEnable);
				}
			}
			catch(Exception)
			{
				//何もしない。
			}
		}

		/// <summary>
		/// Switches only the transit mask collider, with the main UI camera toggled opposite to it.
		/// </summary>
		public void SetTransitMaskCollider(bool _isEnable)
		{
			try
			{
				transitMask.enabled = _isEnable;

				var obj = SingleObject<SceneManager>.instance.GetNowSceneCache();
				if(obj != null)
				{
					obj.SetEnableMainUICamera(! _isEnable);
				}
			}
			catch(Exception)
			{
				//何もしない。
			}
		}

		/// <summary>
		/// A true flag means "block": footer icons and the header collider are disabled and the
		/// main UI camera is turned off.
		/// </summary>
		public void		FooterColliderEnable(bool _isEnable)
		{
			try
			{
				FooterColliderEnableWithoutUICamera(_isEnable);

				ManagerPageBase page = SingleObject<SceneManager>.instance.GetNowSceneCache();
				if(page != null)
				{
					page.SetEnableMainUICamera(! _isEnable);
				}
			}
			catch(Exception)
			{
				//何もしない。
			}
		}
        /// <summary>
        /// The flag goes to the icon and jewel color setters as is, and in inverted form to the
        /// footer icon and header collider enables.
        /// </summary>
        public void FooterColliderEnableWithoutUICamera(bool _isEnable)
        {
			try
			{
				footer.SetIconColor(_isEnable);
				footer.SetIconEnabled(! _isEnable);
				header.headerCollider.enabled = ! _isEnable;
                header.SetJewelColor( _isEnable );
			}
			catch(Exception)
			{
				//何もしない。
			}
        }
            
		/// <summary>
		/// Same collider switches as FooterColliderEnableWithoutUICamera, without the color or
		/// camera changes.
		/// </summary>
		public void		SetFooterColliderOnly(bool _isEnable)
		{
			try
			{
				footer.SetIconEnabled(! _isEnable);
				header.headerCollider.enabled = ! _isEnable;
			}
			catch(Exception)
			{
				//何もしない。
			}
		}

		/// <summary>
		/// Removes only the TutorialEventButton component from each footer object and keeps the
		/// objects. This method has no try block, so errors reach the caller.
		/// </summary>
		public void		RemoveTutorialEvent()
		{
			foreach (var item in footer.footerObjects)
			{
				var evbtn = item.gameObject.GetComponent<TutorialEventButton>();
				if (evbtn != null)
				{
					UnityEngine.Object.DestroyObject(evbtn);
				}
			}
		}
			

		/// <summary>
		/// Must be run as a coroutine. It blocks input invisibly for 0.5 seconds of scaled game
		/// time and then lifts the block.
		/// </summary>
		public IEnumerator	WaitCollider()
		{
			SystemColliderNekobaaTabEnable( true );
			yield return new WaitForSeconds(0.5f);
            SystemColliderNekobaaTabEnable( false );
		}
	}


	//

	[System.Serializable]
	public class DataPageAgreement
	{
		public GameObject rootParent;
		public UIScrollView uiScrollView;
		/// <summary>
		/// Copied into AgreementLabel at Start, so set it before the page opens; Open does this.
		/// </summary>
		public string text;
		/// <summary>
		/// Holds the wrapped action built by Open, the same one registered as the back-key
		/// callback.
		/// </summary>
		public System.Action Callback;
		public UILabel AgreementLabel;

		public DataPageAgreement() 
		{
		}
	}

	/**
	 * @brief 同意フォームのページを管理します
	 */
	[System.Serializable]
	public class PageAgreement : PageBase
	{
		//-----Constructor------

		public PageAgreement(ManagerPageBase mpb, Transform root)
			:base(mpb, root)
		{
		}
	

		DataPageAgreement pageAgreement{ get{ return cpm.dataPageAgreement; } }


		public override void Start()
		{
			base.Start();

			// The label text must be set before the height checks below, because the label height
			// depends on the text.
			pageAgreement.AgreementLabel.text = pageAgreement.text;

			// Position and clip offset are reset together on every opening, moved by 333 and
			// offset by -333. Each opening starts from the same scroll state, whatever scroll
			// position the last one left.
			pageAgreement.rootParent.transform.localPosition = new Vector3(0,333,0);
			pageAgreement.rootParent.transform.GetComponent<UIPanel>().clipOffset = new Vector2(0, -333);

			BoxCollider box = pageAgreement.AgreementLabel.transform.GetComponent<BoxCollider>();
			// baseClipRegion.w is the panel's clip height. A label shorter than the panel loses
			// its drag collider, so there is nothing to scroll.
			if(pageAgreement.AgreementLabel.height < pageAgreement.rootParent.transform.GetComponent<UIPanel>().baseClipRegion.w)
			{
				Destroy(box);
			}
			else
			{
				// Sizes the collider to the label height with its center half that height down.
				// Example: a label 800 high gives center y -400 and size y 800.
				box.center = new Vector3(0, -pageAgreement.AgreementLabel.height / 2,0);
				box.size = new Vector3(box.size.x, pageAgreement.AgreementLabel.height);
			}
			// Runs after the text and collider are set, so the reset uses the final content
			// bounds.
			ResetScrollView();

			// Raises the system mask and footer and camera block for as long as the agreement is
			// shown; End lowers it.
			cpm.dataPageCommon.SystemColliderEnable(true);

		}
			
		/// <summary>
		/// Resets the scroll view to its start and disables any SpringPanel, so a spring animation
		/// still running cannot move the view after the reset.
		/// </summary>
		public void ResetScrollView()
		{
			UIScrollView scrollView = pageAgreement.uiScrollView;
			scrollView.ResetPosition();

			var spring = scrollView.gameObject.GetComponent<SpringPanel>();
			if(spring)
			{
				spring.enabled = false;
			}
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}




		public override void Update()
		{
			base.Update();
			if(isOnChanged && isOn)
			{
			}


			if(isTweensOnChanged && !isTweensOn())
			{
			}
		}


		public override bool isOnTransitMode(TransitMode transitMode)
		{
			if(TransitMode.Common_Agreement == transitMode) return true;
			return false;
		}

		/// <summary>
		/// Wraps the OK callback so that running it first clears the back-key callback, then calls
		/// _okCallback, which must be non-null. The same wrapper is registered as the back-key
		/// action and stored in Callback, so both paths behave the same.
		/// </summary>
		public void Open(string _text,System.Action _okCallback)
		{
			//戻るボタンを押したら動作
			System.Action call = ()=>
			{
				//戻るボタンを押したらコールバックをクリアする(これを押した時点で消えているはず。消えているはずのフォームだと更新が走らないので暫定)
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_okCallback();
				
			}; 
			//オリジナルのコールバックをセットする。
			SingleObject<SceneManager>.instance.SetBackKeyCallback(call);
			// Stored text is applied in Start, which runs on the transition below.
			pageAgreement.text = _text;
			pageAgreement.Callback = call;
			ResetScrollView();
			mpb.TransitPage(TransitMode.Common_Agreement);

		}



	}



	//-------------------------------------------------------------------------




	[System.Serializable]
	public class DataPageAgreementConfirm : CommonDialogSetting
	{
		public UILabel titleLabel;
	}


	[System.Serializable]
	public class PageAgreementConfirm : PageBase
	{
		//-----Constructor------

		public PageAgreementConfirm(ManagerPageBase mpb, Transform root)
			:base(mpb, root)
		{
		}
		/// <summary>
		/// Settings object shared with CommonDialogSetting; it holds the window, its state and the
		/// title label.
		/// </summary>
		DataPageAgreementConfirm pageAgreementConfirm{ get{ return cpm.dataPageAgreementConfirm; } }

		public override void Start()
		{
			base.Start();

			// The window is created on the first opening only and reused afterwards, with
			// OnClickAgreementConfirm as its button handler.
			if(pageAgreementConfirm.window == null)
			{
				pageAgreementConfirm.CreateWindow(cpm.rootPageAgreementConfirm,cpm.OnClickAgreementConfirm,null,null);
			}

			// Applies the state that Open set through SetState just before this transition.
			pageAgreementConfirm.UpdateUI();

			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}




		public override void Update()
		{
			base.Update();
			if(isOnChanged && isOn)
			{
			}


			if(isTweensOnChanged && !isTweensOn())
			{
			}
		}


		public override bool isOnTransitMode(TransitMode transitMode)
		{
			if(TransitMode.Common_AgreementConfirm == transitMode) return true;
			return false;
		}

		/// <summary>
		/// The wrapped callback receives an Action from the dialog and clears the back-key callback
		/// before passing that Action on. With an empty titleString, the title from SetState stays
		/// in place.
		/// </summary>
		public void Open(Action<Action> _okCallback, string titleString = "", bool _isCloseNowPage = false)
		{
			//戻るボタンを押したら動作
			Action<Action> call = (Action dialog)=>
			{
				//戻るボタンを押したらコールバックをクリアする(これを押した時点で消えているはず。消えているはずのフォームだと更新が走らないので暫定)
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_okCallback(dialog);
			}; 
			//オリジナルのコールバックをセットする。
			SingleObject<SceneManager>.instance.SetBackKeyCallback(call);

			//Open後毎回更新
			pageAgreementConfirm.SetState(String.Empty, string.Empty, cm.ed.GetLanguageData("ui_title_0018"), call);
			// Overrides the title after SetState, so a custom title wins over the language-data
			// one.
			if (titleString != string.Empty)
			{
				pageAgreementConfirm.titleLabel.text = titleString;
			}

			//ポップアップ表示中に現在のページアニメーションを停止
			if (_isCloseNowPage)
			{
				// Puts the current scene's page into Transit_NONE before the dialog opens.
				mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
			}

			mpb.TransitPage(TransitMode.Common_AgreementConfirm);
		}

		public void Close()
		{
			// Common_In is not accepted by this page's isOnTransitMode, so transiting there closes
			// the dialog.
			mpb.TransitPage(TransitMode.Common_In);
		}

	}


	//-------------------------------------------------------------------------


	[System.Serializable]
	public class DataPageChangeFrameInfoWindow : CommonDialogSetting
	{
		public UILabel		messageText;
		public GameObject	friendListitemPrefab;
		public Transform	friendListitemAnchor;
	}


	[System.Serializable]
	public partial class PageChangeFrameInfoWindow : PageBase
	{
		FriendListItem friendItem;
	}


	//--------------------------------------イベント------------------------------------
	public void OnClickRoomIDInputNo()
	{
		// Without a noCallback nothing happens, not even the sound. The callback gets a
		// continuation that reopens pageIn.
		if(null != dataPageRoomIDInputWindow.noCallback)
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );

			dataPageRoomIDInputWindow.noCallback(()=>pageIn.Open());
		}
	}

	/// <summary>
	/// Unlike the other handlers, the callback takes no continuation, and pageIn.Open runs after it
	/// whether or not a callback was set.
	/// </summary>
	public void OnClickPaymentItemOk()
	{
		if(null != dataPagePaymentItem.okCallback)
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

			dataPagePaymentItem.okCallback();
		}
		pageIn.Open();
	}

	public void OnClickMixRareConfirmOk()
	{
		if(null != dataPageMixRareConfirm.yesCallback)
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

			dataPageMixRareConfirm.yesCallback(()=>pageIn.Open());


			// Footer icons are disabled after the yes callback returns, through the CommonManager
			// singleton's page manager.
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconEnabled(false);
		}
	}

	public void OnClickMixRareConfirmNo()
	{
		if(null != dataPageMixRareConfirm.noCallback)
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );

			dataPageMixRareConfirm.noCallback(()=>pageIn.Open());
		}
	}
		
	/// <summary>
	/// Runs only when a yes callback is set, and passes it the pageIn-reopening continuation.
	/// </summary>
	public void OnClickMixFavoriteConfirm()
	{
		if(null != dataPageMixFavoriteConfirm.yesCallback)
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );

			dataPageMixFavoriteConfirm.yesCallback(()=>pageIn.Open());

		}
	}

	/// <summary>
	/// Same pattern as the other confirm handlers: sound and callback only when the callback
	/// exists.
	/// </summary>
	public void OnClickCharaListConfirmOk()
	{
		if(null != dataPageCharaListConfirm.yesCallback)
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

			dataPageCharaListConfirm.yesCallback(()=>pageIn.Open());
		}
	}

	public void OnClickCharaListConfirmNo()
	{
		if(null != dataPageCharaListConfirm.noCallback)
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );

			dataPageCharaListConfirm.noCallback(()=>pageIn.Open());
		}
	}

	//--- その他メニュー設定起動用 ---
	public void OpenMenuSettingDialog( bool _isLanguage, bool _isPushEnabele, System.Action _callback )
	{
		// Forwards the language and push flags and a callback; OnClickSettingOkButton calls that
		// callback when the dialog is confirmed.
		pageOtherMenuSetting.Open( _isLanguage, _isPushEnabele, _callback );
	}

	public void CloseMenuSettingDialog()
	{
		pageOtherMenuSetting.Close();
	}
		
	//--- 以下その他メニューイベント ---
	public void OnValueChangeBgmSlider()
	{
		// The slider value is saved first and then read back through the getter. The audio engine
		// is updated only when it is initialized; otherwise the value is only saved.
		float value = dataPageOtherMenuSetting.BgmSlider.value;
		ed.setBgmVolume = value;
		if( CriAudioManager.IsInitialized() )
		{
			SingleObject<CriAudioManager>.instance.SetVolume( CriAudioManager.AudioCategory.BGM, ed.getBgmVolume );
		}
	}

	public void OnValueChangeSeSlider()
	{
		// Same save-then-apply order as the BGM slider, for the SE category.
		float value = dataPageOtherMenuSetting.SeSlider.value;
		ed.setSEVolume = value;
		if( CriAudioManager.IsInitialized() )
		{
			SingleObject<CriAudioManager>.instance.SetVolume( CriAudioManager.AudioCategory.SE, ed.getSEVolume );
		}
	}

	public void OnValueChangeVoiceSlider()
	{
		// Same save-then-apply order as the BGM slider, for the VOICE category.
		float value = dataPageOtherMenuSetting.VoiceSlider.value;
		ed.setVoiceVolume = value;
        if( CriAudioManager.IsInitialized() )
        {
            SingleObject<CriAudioManager>.instance.SetVolume( CriAudioManager.AudioCategory.VOICE, ed.getVoiceVolume );
        }
	}

	public void OnClickCloseOtherMenuHelpDescription()
	{
		// Does nothing unless the SystemTextManager singleton exists.
		if(SingleObject<SystemTextManager>.isInstance)
		{
			//戻るボタンを押したらコールバックをクリアする(これを押した時点で消えているはず。消えているはずのフォームだと更新が走らないので暫定)
			SingleObject<SceneManager>.instance.ClearBackKeyCallback();

			// With a help transit parameter set, the matching scene is loaded; otherwise the
			// dialog is closed, and only that path plays the cancel sound.
			if( stm.stpm.helpTransitParam != null )
			{
				sm.LoadScene( stm.stpm.helpTransitParam, false, false );
			}
			else
			{
				SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
				sm.cm.CloseDialog();
			}
		}

	}

	public void OpenMultiStampMenu()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		// Plays the select sound, then hands the request to GameManager.
		GameManager.instance.OpenMultiStampMenu();
	}

	//--- その他メニュー機能ボタン ---

	/**
	 * @brief その他メニューから、シリアルなどの設定ページに飛びます。
	 */
	public void OnClickSettingSystemButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageOtherMenuSetting.SetSystemWindow();
	}

	/**
	 * @brief その他メニューから、プルダウンで地域語を選択します。
	 */
	public void OnClickSettingLanguageButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageOtherMenuSetting.SetLanguageWindow();
	}

	/**
	 * @brief その他メニューから、声優ボイスの再生選択をできるプルダウンを開きます
	 */
	public void OnClickSettingVoiceButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageOtherMenuSetting.SetVoiceWindow();
	}

	/**
	 * @brief 通知オン
	 */
	public void OnClickSettingPushOnButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageOtherMenuSetting.SetPushState(true);
	}

	/**
	 * @brief 通知オフ
	 */
	public void OnClickSettingPushOffButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageOtherMenuSetting.SetPushState(false);
	}

	/**
	 * @brief ストーリー自動再生のオン
	 */
	public void OnClickSettingStoryPlayOnButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageOtherMenuSetting.SetStoryState(true);
	}

	/**
	 * @brief ストーリー自動再生のオフ
	 */
	public void OnClickSettingStoryPlayOffButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageOtherMenuSetting.SetStoryState(false);
	}

	/**
	 * @brief 対人戦通知オン
	 */
	public void OnClickSettingPVPNoticeOnButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageOtherMenuSetting.SetPVPNoticeState(true);
	}

	/**
	 * @brief 対人戦通知オフ
	 */
	public void OnClickSettingPVPNoticeOffButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageOtherMenuSetting.SetPVPNoticeState(false);
	}

	public void OnClickSettingOkButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		// Marked before anything else, so code that reads isOkClick while the dialog closes sees a
		// confirmed close.
		pageOtherMenuSetting.isOkClick = true;

		// The push service is called only when the push setting changed, and the stored
		// userInfo.isPush value picks on or off.
		if( pageOtherMenuSetting.IsChangePushSetting() )
		{
			if( ed.userInfo.isPush )
			{
				SingleObject<GrowthPushManager>.instance.SetPushNotificationOn();
			}
			else
			{
				SingleObject<GrowthPushManager>.instance.SetPushNotificationOff();
			}
		}

		// The callback from OpenMenuSettingDialog runs before the dialog closes.
		if( null != pageOtherMenuSetting.callback )
		{
			pageOtherMenuSetting.callback();
		}

		cm.CloseDialog();
	}

	/// <summary>
	/// Reloads the current settings, reapplies the volumes from them, then transits back to the
	/// settings page.
	/// </summary>
	private void returnSettingDialog()
	{
		pageOtherMenuSetting.GetCurrentValue();
		pageOtherMenuSetting.UpdateVolumeToCurrentValue();
		TransitPage( TransitMode.Common_OtherMenu_Setting );
	}

	public void OnClickOpenMultiStampMenu()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		// Toggles between open and closed based on the CommonManager flag.
		if( !cm.isOpenMultiStampMenu )
		{
			cm.OpenMultiStampMenu();
		}else{
			cm.CloseMultiStampMenu();
		}
	}
		
	/**
	 * @brief CommonDialog(大型)のNested1WindowでOKが押されたときのイベント
	 */
	public void OnClickNested1WindowButton()
	{
		// Sound and callback only when a yes callback is set; the callback gets the continuation
		// that reopens pageIn.
		if(dataPageNested1Window.yesCallback != null)
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
	
			dataPageNested1Window.yesCallback(()=>pageIn.Open());
		}
	
	}

	/**
	 * @brief CommonDialog(小型)のNested2WindowでOKが押されたときのイベント
	 */
	public void OnClickNested2WindowButton()
	{
		// Same pattern as OnClickNested1WindowButton, for the second nested window.
		if(dataPageNested2Window.yesCallback != null)
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

			dataPageNested2Window.yesCallback(()=>pageIn.Open());
		}
	}

	/**
	 * @brief リーグ対人戦の探しなおしのイベント
	 */
	public void OnClickLeagueMatchingCancel()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );

		// The cancel sound plays even when no handler is set.
		if( dataPageCommonLeagueMatching.cancelHandler != null )
		{
			dataPageCommonLeagueMatching.cancelHandler();
		}
	}

	public void OnClickLeagueResetDialogOK()
	{
		if( dataPageLeagueResetDialogWindow.yesCallback != null )
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

			dataPageLeagueResetDialogWindow.yesCallback(()=>pageIn.Open());
			// The back-key callback is cleared only after the yes callback has run, and only when
			// one was set.
			sm.ClearBackKeyCallback();
		}
	}

	/**
	 * @brief ChangeFrameInfoUIのOKが押されたときのイベント
	 */
	public void OnClickChangeFrameInfoOk()
	{
		if(dataPageChangeFrameInfoWindow.yesCallback != null)
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

			dataPageChangeFrameInfoWindow.yesCallback(()=>pageIn.Open());
			// Same order as the league reset handler: callback first, then the back-key clear.
			sm.ClearBackKeyCallback();
		}
	}
		
	public void OnClickSelectSort()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageCommonSortFilterWindow.OpenSortPanel(true);
	}

	public void OnClickSelectfilter()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageCommonSortFilterWindow.OpenFilterPanel(true);
	}
		
	public void OnClickSortFilterDecision()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		// Closes the sort and filter window with true, then clears the back-key callback.
		cm.CloseSortFilterWindow(true);
		sm.ClearBackKeyCallback();
	}

	public void OnClickSortOrderUp()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		// Sort order is set directly on the sort and filter page; the panel stays open.
		pageCommonSortFilterWindow.SetSortOrder(InfiniteScrollItemBase.SortOrder.up);
	}

	public void OnClickSortOrderDown()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageCommonSortFilterWindow.SetSortOrder(InfiniteScrollItemBase.SortOrder.down);
	}

	public void OnClickSelectAllFilters()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		// Selects all filter buttons; OnClickReleaseAllFilters below clears them with false.
		pageCommonSortFilterWindow.SetEnableAllFilterButtons(true);
	}

	public void OnClickReleaseAllFilters()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageCommonSortFilterWindow.SetEnableAllFilterButtons(false);
	}
		
	public void OnClickTokkouCharaBackButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		// Plays the select sound, then closes the list window.
		pageTokkouCharaListWindow.Close();
	}

	public void OnCLickTokkouCharaDtailBackButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		pageTokkouCharaDetailWindow.Close();
	}

	public void OnClickTokkouCharaStageBackButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		pageTokkouCharaStageWindow.Close();
	}

	public void OnClickTokkouCharaDetailRightArrow()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		// Wraps to the first entry past the end. Example: with 3 entries, 2 → 3 → 0.
		// tokkouCharaInStage must be non-empty, or the index below is out of range.
		pageTokkouCharaDetailWindow.listNo++;
		if(pageTokkouCharaDetailWindow.listNo >= ed.tokkouCharaInStage.Count)
		{
			pageTokkouCharaDetailWindow.listNo = 0;
		}
		pageTokkouCharaDetailWindow.Initialize(ed.tokkouCharaInStage[pageTokkouCharaDetailWindow.listNo]);
	}

	public void OnClickTokkouCharaDetailLeftArrow()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		// Wraps to the last entry below zero. Example: with 3 entries, 0 → -1 → 2.
		pageTokkouCharaDetailWindow.listNo--;
		if(pageTokkouCharaDetailWindow.listNo < 0)
		{
			pageTokkouCharaDetailWindow.listNo = ed.tokkouCharaInStage.Count - 1;
		}
		pageTokkouCharaDetailWindow.Initialize(ed.tokkouCharaInStage[pageTokkouCharaDetailWindow.listNo]);
	}
		
	/// <summary>
	/// Transits to Common_In first, then destroys the three icons; icons that are null are skipped.
	/// </summary>
	public void CharaNextStepWindowClose()
	{
		TransitPage(TransitMode.Common_In);
		DestroyIcon(dataPageCharaNextStepWindow.unitIcon);
		DestroyIcon(dataPageCharaNextStepWindow.nowUnitIcon);
		DestroyIcon(dataPageCharaNextStepWindow.nextUnitIcon);
	}

	public void OnClickCharaNextStepYesButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		// Maps the window type to a scene and start mode: mix types go to the mix scene, evolve
		// types to their evolve modes, and any unlisted type goes home. The window is closed after
		// the load request.
		switch(dataPageCharaNextStepWindow.nextStepWindowType)
		{
			case NextStepWindowType.ExceedLimitMix: case NextStepWindowType.EvolveMix:
				sm.LoadScene( SceneList.SceneMix, TransitMode.Mix_Top, false, false, null);
				break;

			case NextStepWindowType.Evolve:
				sm.LoadScene( SceneList.SceneEvolve, TransitMode.Evolve_Top, false, false, null);
				break;

			case NextStepWindowType.Evolve2: case NextStepWindowType.Evolve2Exceed:
				sm.LoadScene( SceneList.SceneEvolve, TransitMode.BlazingEvolve_Top, false, false, null);
				break;

			case NextStepWindowType.Deg: case NextStepWindowType.DegExceed:
				sm.LoadScene( SceneList.SceneEvolve, TransitMode.RevertEvolve_Top, false, false, null );
				break;

			case NextStepWindowType.ExceedLimit:
				sm.LoadScene( SceneList.SceneEvolve, TransitMode.ExceedLimit_Top, false, false, null );
				break;

			default:
				sm.LoadScene( SceneList.SceneHome, TransitMode.Home_Home, false, false, null );
				break;
		}

		CharaNextStepWindowClose();
	}

	//Next2回目の場合のイベント
	public void		OnClickCharaNextStepSecondYesButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

		// On the second step only Evolve2Exceed and DegExceed go on to ExceedLimit_Top; every
		// other type returns home.
		switch(dataPageCharaNextStepWindow.nextStepWindowType)
		{
			case NextStepWindowType.Evolve2Exceed: case NextStepWindowType.DegExceed:
				sm.LoadScene( SceneList.SceneEvolve, TransitMode.ExceedLimit_Top, false, false, null );
				break;

			default:
				sm.LoadScene( SceneList.SceneHome, TransitMode.Home_Home, false, false, null );
				break;
		}

		CharaNextStepWindowClose();
	}

	public void OnClickCharaNextStepNoButton()
	{
		// Closes the window without loading a scene.
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
		CharaNextStepWindowClose();
	}

	/// <summary>
	/// Destroys the icon's whole GameObject, not just the component, and skips null references,
	/// including already destroyed Unity objects.
	/// </summary>
	public void DestroyIcon(UnitIconBase unitIconBase)
	{
		if(unitIconBase != null)
		{
			UnityEngine.Object.DestroyObject(unitIconBase.gameObject);
		}
	}
	/**
	 * @brief 限定ネコバアコシチュルーレット結果ウィンドウの閉じるボタンイベント
	 */
	public void		OnClickLimitedNekobaaDropCloseButton()
	{
		// Closes the result window directly, with no sound effect.
		pageLimitedNekobaaDropWindow.Close();
	}
}
