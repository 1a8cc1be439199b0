/*
 * Builds and drives the dialogs and overlays nested in CommonPageManager: frame, friend,
 * full-list, league-reset, drop-list, loading, confirm, stamp, network-error and help pages. Each
 * page class pairs with a serializable data class reached through cpm. A page is shown by calling
 * mpb.TransitPage with its TransitMode, and its isOnTransitMode decides whether it is active for
 * that mode. Most Open methods fill the dialog state, build the window lazily, register a back-key
 * handler and transit last. Most Close methods return to Common_In, which PageIn answers, and most
 * Start and End pairs switch the shared system collider on and off around the page's lifetime.
 */
using UnityEngine;
using System.Collections.Generic;

/**
* UIを管理する
* InfoとHelpのロードは別のマネージャーが持つ
* Pageの構築はついでにやる。
*/
public partial class CommonPageManager : ManagerPageBase
{
	//共通自作ダイアログクラス

	//フレーム枠
	public partial class PageFrameWindow : PageBase
	{
		/// <summary>
		/// Both callbacks are wrapped so the back-key handler is cleared before the caller's code
		/// runs. The No wrapper is registered as the back key, so pressing back acts like No. With
		/// _isCloseNowPage, the current scene's cached page is first sent to Transit_NONE, then the
		/// frame window is shown; the state is set before either transit.
		/// </summary>
		public void Open(string _title, string _body, string yesButton, string noButton, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, bool _isCloseNowPage = false, bool _useTitleBox = false)
		{
			System.Action<System.Action> ret_yesCallback = (dialog) => 
			{
				sm.ClearBackKeyCallback();
				_yesCallback(dialog);
			};

			System.Action<System.Action> ret_noCallback = (dialog) => 
			{
				sm.ClearBackKeyCallback();
				_noCallback(dialog);
			};

			sm.SetBackKeyCallback(ret_noCallback);
			pageFrameWindow.SetState(_title, _body, yesButton, noButton, ret_yesCallback, ret_noCallback, _useTitleBox);
			if (_isCloseNowPage)
			{
				mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
			}
			mpb.TransitPage(TransitMode.Common_FrameWindow);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}

	//フレンド登録や解除の共通ダイアログ

	[System.Serializable]
	public class DataPageFriendDialogWindow : CommonDialogSetting
	{
		/// <summary>
		/// Prefab for the single FriendListItem built on the first open; friendParent is also moved
		/// on each open to sit relative to the window height.
		/// </summary>
		public GameObject friendListItemPrefab;
		public Transform friendParent;
		/// <summary>
		/// Filled at runtime by OpenCommon, not in the inspector; once set it is reused, so later
		/// opens only refresh its data.
		/// </summary>
		[HideInInspector]
		public FriendListItem friendListItem;
	}

	[System.Serializable]
	public class PageFriendDialogWindow : PageBase
	{
		public PageFriendDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPageFriendDialogWindow pageFriendDialogWindow { get { return cpm.dataPageFriendDialogWindow; } }

		public override void Start()
		{
			base.Start();
			// Enabled while this dialog is on and disabled again in End.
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
			if (isOnChanged && isOn)
			{
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_FriendDialogWindow == transitMode;
		}

		/// <summary>
		/// Returns a new handler on each read. It ignores its dialog argument and calls
		/// OnClickFriendDialogNo on the CommonManager's page manager, so the back key acts as No
		/// for both Open overloads.
		/// </summary>
		private static System.Action<System.Action> frw { get { return (dialog) => { SingleObject<CommonManager>.instance.pageManager.OnClickFriendDialogNo(); }; } }

		/// <summary>
		/// Shared tail of both Open overloads; it expects SetState to have run already. The window
		/// is built once with cpm's yes and no handlers and then reused.
		/// </summary>
		private void OpenCommon(Net.FriendData _friendData, bool _isCloseNowPage)
		{
			if (pageFriendDialogWindow.window == null)
			{
				pageFriendDialogWindow.CreateWindow(cpm.rootPageFriendDialogWindow, new System.Action(cpm.OnClickFriendDialogYes), new System.Action(cpm.OnClickFriendDialogNo));
			}

			if (pageFriendDialogWindow.friendListItem == null)
			{
				pageFriendDialogWindow.friendListItem = ResourceManager.CreateObject<FriendListItem>(pageFriendDialogWindow.friendListItemPrefab, pageFriendDialogWindow.friendParent);
				// Scaled to 85% on x and y, with z left at 1, only when first created.
				pageFriendDialogWindow.friendListItem.transform.localScale = new Vector3(0.85f, 0.85f, 1);
			}

			pageFriendDialogWindow.friendListItem.SetDialogFriendState(_friendData);

			if (_isCloseNowPage)
			{
				mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
			}
			// UpdateUI runs before the layout below because both positions are derived from
			// windowBg.height.
			pageFriendDialogWindow.UpdateUI();
			
			Vector3 vec = pageFriendDialogWindow.friendParent.transform.localPosition;
			// With a background height of 700, y becomes 700 / 2 - 270 = 80.
			vec.y = (pageFriendDialogWindow.windowBg.height / 2) - 270;
			pageFriendDialogWindow.friendParent.transform.localPosition = vec;
			
			Vector3 vec2 = pageFriendDialogWindow.window.bodyLabel.transform.localPosition;
			// Keeps the body label 100 below the item; in the example above it lands at 80 - 100 =
			// -20.
			vec2.y = pageFriendDialogWindow.friendParent.transform.localPosition.y - 100;
			pageFriendDialogWindow.window.bodyLabel.transform.localPosition = vec2;

			SingleObject<SceneManager>.instance.SetBackKeyCallback(frw);
			mpb.TransitPage(TransitMode.Common_FriendDialogWindow);
		}


		/**
		* @returnな、ないnullじゃぞ
		*/
		public void Open(Net.FriendData _friendData, string _title, string _body, string yesButton, System.Action<System.Action> _yesCallback, bool _isCloseNowPage = false)
		{
			// One-button form: SetState gets no No text or callback, and the yes callback is
			// passed through as given.
			pageFriendDialogWindow.SetState(_title, _body, yesButton, _yesCallback);
			OpenCommon(_friendData, _isCloseNowPage);
		}

		/**
		* Yesボタンいるし、Noな。
		*/
		public void Open(Net.FriendData _friendData, string _title, string _body, string yesButton, string noButton, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, bool _isCloseNowPage = false)
		{
			// Two-button form: the callbacks go to SetState as given, without the back-key
			// clearing wrapper that PageFrameWindow.Open adds.
			pageFriendDialogWindow.SetState(_title, _body, yesButton, noButton, _yesCallback, _noCallback);
			OpenCommon(_friendData, _isCloseNowPage);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}

	//装備やサポートガチャ時に装備や


	[System.Serializable]
	public class DataPageCharaListFullDialogWindow : CommonDialogSetting
	{
		/// <summary>
		/// Needs CreateWindow to have set windowObject; otherwise it returns without building.
		/// Buttons are made only while the window has none and a prefab is set, so a second call
		/// leaves the first set in place. Three orange buttons share one row, and the green one
		/// sits below them at buttonOffsetY.
		/// </summary>
		public void CreateButtons(System.Action onDelClick, System.Action onExtClick, System.Action onMixClick, System.Action onConfirm)
		{
			if (windowObject == null)
			{
				return;
			}
			if (windowObject.buttons.Length == 0 && windowObject.buttonPrefab != null)
			{
				// ボタン
				CommonButton[] buttons = windowObject.CreateButton(4);
                // Horizontal spacing is the first button's width plus a gap of 16; with a width of
                // 200, the outer buttons sit at -216 and +216 around the centre one.
                int buttonOffset = buttons[0].baseBg.width + 16;
                // Row height above the bottom: with buttonOffsetY 40 and a button height of 80,
                // this is 40 + 80 + 80 / 4 = 140, which leaves the green button's row beneath.
                int originHeight = windowObject.buttonOffsetY + buttons[0].originalHeight + buttons[0].originalHeight / 4;

                buttons[0].callback = onDelClick;
                buttons[0].setting.SetButtonType(CommonButtonSetting.ButtonType.orange);
                buttons[0].label.text = ed.GetLanguageData("common_name_14");
                SetAnchorPoint(buttons[0].baseBg, windowBg.transform, buttons[0].originalWidth, buttons[0].originalHeight, verticalPoint.bottom, -buttonOffset, originHeight);
                
                buttons[1].callback = onExtClick;
                buttons[1].setting.SetButtonType(CommonButtonSetting.ButtonType.orange);
                buttons[1].label.text = ed.GetLanguageData("common_name_517");
                SetAnchorPoint(buttons[1].baseBg, windowBg.transform, buttons[1].originalWidth, buttons[1].originalHeight, verticalPoint.bottom, 0, originHeight);

                buttons[2].callback = onMixClick;
                buttons[2].setting.SetButtonType(CommonButtonSetting.ButtonType.orange);
                buttons[2].label.text = ed.GetLanguageData("common_name_11");
                SetAnchorPoint(buttons[2].baseBg, windowBg.transform, buttons[2].originalWidth, buttons[2].originalHeight, verticalPoint.bottom, buttonOffset, originHeight);

                buttons[3].callback = onConfirm;
                buttons[3].setting.SetButtonType(CommonButtonSetting.ButtonType.green);
                buttons[3].label.text = ed.GetLanguageData("common_name_257");
                SetAnchorPoint(buttons[3].baseBg, windowBg.transform, buttons[3].originalWidth, buttons[3].originalHeight, verticalPoint.bottom, 0, windowObject.buttonOffsetY);
            }
        }

        public void SetBodyPosition()
        {
            // Anchors the body to the top, three header font sizes down; a header font size of 30
            // puts it 90 below the top.
            SetAnchorPoint(bodyLabel, windowBg.transform, bodyLabel.width, bodyLabel.height, verticalPoint.top, 0, (int)headerLabel.fontSize * 3);
        }

		/// <summary>
		/// Only the header and body text are set here; the button labels come from CreateButtons.
		/// </summary>
		public void SetState()
		{
			headerText = ed.GetLanguageData("system_486");
            bodyText = ed.GetLanguageData("system_488");
        }

        /// <summary>
        /// Hides rather than overrides the base method, so this version runs only when called
        /// through a DataPageCharaListFullDialogWindow reference, as the page class does. It reads
        /// buttons[0], so CreateButtons must have created the buttons first.
        /// </summary>
        public new void UpdateUI()
        {
            base.UpdateUI();

            int buttonHeight = windowObject.buttons[0].baseBg.height;
            // Grows both backgrounds by one button height on top of whatever base.UpdateUI left,
            // and moves the body up by half of it. With buttons 80 high, the backgrounds grow by
            // 80 and the body moves up 40.
            windowBg.height += buttonHeight;
            originalBg.height += buttonHeight;

            Vector3 messageVec = bodyLabel.transform.localPosition;
            messageVec.y += buttonHeight / 2;
            bodyLabel.transform.localPosition = messageVec;

            // When getCharaListAddLimit is 0 or below, the second button (the onExtClick one) is
            // grayed out; at 1 or more it stays active.
            bool isSupport = ed.getCharaListAddLimit >= 1 ? false : true;
            window.buttons[1].setting.ChangeGrayOutMode(isSupport);
        }
    }

	[System.Serializable]
	public class PageCharaListFullDialogWindow : PageBase
	{
        /// <summary>
        /// Set by each Open and read at click time by the handlers below, so handlers bound once in
        /// Start still reach the latest callbacks.
        /// </summary>
        private System.Action onDelCallback;
        private System.Action onExtCallback;
        private System.Action onMixCallback;
        private System.Action onConfirmCallback;

        public PageCharaListFullDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPageCharaListFullDialogWindow charaListFullDialogWindow { get { return cpm.dataPageCharaListFullDialogWindow; } }

		public override void Start()
		{
			base.Start();
			// The window and buttons are built only on the first Start. The Confirm button reads
			// onConfirmCallback when clicked, so the handler from the latest Open is used.
			if (charaListFullDialogWindow.window == null)
			{
                charaListFullDialogWindow.CreateWindow(cpm.rootPageCharaListFullDialogWindow);
                charaListFullDialogWindow.CreateButtons(onClickFulldialogDel, onClickFulldialogExt, onClickFulldialogMix, () => { if (onConfirmCallback != null) onConfirmCallback(); });
			}
			// UpdateUI runs on every Start after the buttons exist, so the layout and the gray-out
			// state of the second button are refreshed each time the page starts.
			charaListFullDialogWindow.UpdateUI();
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
			if (isOnChanged && isOn)
			{
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_CharaListFullDialogWindow == transitMode;
		}

        /**
        * @returnな、ないやで
        */
        public void Open(System.Action delCallback, System.Action extCallback, System.Action mixCallback, System.Action _okCallback)
        {
            // The wrapper clears the back-key handler and then runs _okCallback unchecked, so
            // _okCallback must not be null. The same wrapper is both the back-key action and the
            // Confirm action, so back behaves like Confirm.
            System.Action ret_okCallback = () => 
            {
                SingleObject<SceneManager>.instance.ClearBackKeyCallback();
                _okCallback();
            };

            SingleObject<SceneManager>.instance.SetBackKeyCallback(ret_okCallback);
            onDelCallback = delCallback;
            onExtCallback = extCallback;
            onMixCallback = mixCallback;
            onConfirmCallback = ret_okCallback;

			// Loads the header and body text before the transit that shows the page.
			charaListFullDialogWindow.SetState();
			mpb.TransitPage(TransitMode.Common_CharaListFullDialogWindow);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}

        /// <summary>
        /// Each of the three button handlers clears the back key first. It plays the select sound
        /// and runs its callback only when one was given, then always returns to Common_In through
        /// pageIn, even when the callback was null.
        /// </summary>
        public void onClickFulldialogDel()
        {
            SingleObject<SceneManager>.instance.ClearBackKeyCallback();
            if (onDelCallback != null)
            {
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

                onDelCallback();
            }
            cpm.pageIn.Open();
        }
        public void onClickFulldialogExt()
        {
            SingleObject<SceneManager>.instance.ClearBackKeyCallback();
            if (onExtCallback != null)
            {
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

                onExtCallback();
            }
            cpm.pageIn.Open();
        }
        public void onClickFulldialogMix()
        {
            SingleObject<SceneManager>.instance.ClearBackKeyCallback();
            if (onMixCallback != null)
            {
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

                onMixCallback();
            }
            cpm.pageIn.Open();
        }
    }

	public class PageIn : PageBase
	{
		public PageIn(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPageCommon dataPageCommon { get { return cm.pageManager.dataPageCommon; } }

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
			// Stops the header's stamina animation whenever this page turns off.
			dataPageCommon.header.staminaInfo.StopAnimetion();
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Active for any mode whose numeric value is above 999, such as 1000. It is also
			// active for every mode while mpb.sm.IsUseCommonHeader() returns true.
			return ( int ) transitMode > 999 || mpb.sm.IsUseCommonHeader();
		}

		public void Open()
		{
            mpb.TransitPage(TransitMode.Common_In);
		}
	}

#region LeagueReset
	[System.Serializable]
	public class DataPageLeagueResetDialogWindow : CommonDialogSetting
	{
		public UILabel messageText;
		public GameObject leaguePlatePrefab;
		public Transform leaguePlateAnchor;
	}

	[System.Serializable]
	public class PageLeagueResetDialogWindow : PageBase
	{
		/// <summary>
		/// Built once on the first open and reused; each open only updates its season and title.
		/// </summary>
		LeagueLeaguePlate leaguePlate;
		public PageLeagueResetDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPageLeagueResetDialogWindow pageLeagueResetDialogWindow { get { return cpm.dataPageLeagueResetDialogWindow; } }

		public override void Start()
		{
			base.Start();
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
			if (isOnChanged && isOn)
			{
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_LeagueResetDialogWindow == transitMode;
		}

		/// <summary>
		/// One handler shared by all instances. It ignores its argument and calls
		/// OnClickLeagueResetDialogOK, so the back key acts as the OK button.
		/// </summary>
		private static System.Action<System.Action> frz = (dialog) => { SingleObject<CommonManager>.instance.pageManager.OnClickLeagueResetDialogOK(); };

		private void OpenCommon(uint _seasonId, uint _titleId, bool _isCloseNowPage)
		{
			if( pageLeagueResetDialogWindow.window == null )
			{
				// Built once with only an OK handler (No is null), plus the data class's
				// messageText.
				pageLeagueResetDialogWindow.CreateWindow(cpm.rootPageLeagueResetDialogWindow, new System.Action(cpm.OnClickLeagueResetDialogOK), null, pageLeagueResetDialogWindow.messageText);
			}
			
			if (leaguePlate == null)
			{
				leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(pageLeagueResetDialogWindow.leaguePlatePrefab, pageLeagueResetDialogWindow.leaguePlateAnchor);
			}

			leaguePlate.SetLeaguePlate(_seasonId, _titleId);

			if (_isCloseNowPage)
			{
				mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
			}
			pageLeagueResetDialogWindow.UpdateUI();

			SingleObject<SceneManager>.instance.SetBackKeyCallback(frz);
			mpb.TransitPage(TransitMode.Common_LeagueResetDialogWindow);
		}


		public void Open(uint _seasonId, uint _titleId, System.Action callback)
		{
			// Title, body and the single button text come from language keys. The button callback
			// runs the dialog action first and then the caller's callback, which must be non-null.
			pageLeagueResetDialogWindow.SetState(
				mpb.ed.GetLanguageData("system_875"),
				mpb.ed.GetLanguageData("system_876"),
				mpb.ed.GetLanguageData("common_name_449"),
				((dialog) => {
					dialog();
					callback();
				})
			, true);

			// Passes false, so the page under the dialog is not sent to Transit_NONE.
			OpenCommon(_seasonId, _titleId, false);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
#endregion //LeagueReset

	[System.Serializable]
	public class DataPageLimitedNekobaaDropWindow
	{
		public InfiniteScrollLimitedNekobaaList scrollList;
	}

	public class PageLimitedNekobaaDropWindow : PageBase
	{
		/// <summary>
		/// Held between Open and Close. Close runs it once and nulls it, so a second Close does not
		/// repeat it.
		/// </summary>
		private System.Action closeCallback = null;
		public PageLimitedNekobaaDropWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		private DataPageLimitedNekobaaDropWindow dataPageWindow { get { return cpm.dataPageLimitedNekobaaDropWindow; } }

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);

			// The back-key handler is registered on Start, not in Open. It runs the dialog action
			// and then Close, which also clears this handler.
			mpb.sm.SetBackKeyCallback(
				(dialog) => {
					dialog();
					Close();
				}
			);

			dataPageWindow.scrollList.Initialize(mpb);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_LimitedNekobaaDropWIndow == transitMode;
		}

		public void Close()
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

			if(closeCallback != null)
			{
				closeCallback();
				closeCallback = null;
			}
			mpb.TransitPage(TransitMode.Common_In);
			mpb.sm.ClearBackKeyCallback();
		}

		public void Open(System.Action closeCallback)
		{
			// Opening plays the special-reward sound, while closing plays the select sound.
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SPACIAL_REWARD, SingleObject<ExternalData>.instance.getSEVolume);
			this.closeCallback = closeCallback;
			mpb.TransitPage(TransitMode.Common_LimitedNekobaaDropWIndow);
		}
	}

	/**
	* @breif グローバルローディング画面。UserCach側で使用中
	*/
	[System.Serializable]
	public class PageLoading : PageBase
	{
        /// <summary>
        /// Seconds left during which the page stays active; 0 means off.
        /// </summary>
        private float duration = 0.0f;

        public PageLoading(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
            // Reset so that a later isOnTransitMode check does not turn the page back on with
            // leftover time.
            duration = 0.0f;
        }

		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// Ignores transitMode. Each call subtracts the frame's deltaTime and returns true while
		/// time remained before the subtraction. With 0.5 set at 60 fps and one call per frame, the
		/// page stays on for about 30 calls; more calls per frame drain it faster.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
            if(duration > 0.0f)
            {
                duration -= Time.deltaTime;
                return true;
            }
            
			return false;
		}

		/// <summary>
		/// Both setters replace the remaining time rather than adding to it.
		/// </summary>
		public void SetDownloadIcon(float time)
		{
            duration = time;
        }

		public void SetDataloadIcon(float time)
		{
            duration = time;
		}
	}

	[System.Serializable]
	public class DataPageMixFavoriteConfirm : DataPageCharaListConfirm
	{
		/// <summary>
		/// Adds one icon, with its own texture, under grid for each id in list order; an empty list
		/// adds nothing. Ids are matched as decimal strings against ed.userCharas. A match gets a
		/// fresh CharaData that carries only chara_id, so its other fields stay at their defaults.
		/// </summary>
		protected void CreateIconForGrid(List<ulong> _charaList)
		{
			for (int i = 0; i < _charaList.Count; i++)
			{
				UnitIconBase unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, grid.transform);

				unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);

				string uniqid = _charaList[i].ToString();
				if (ed.userCharas.ContainsKey(uniqid))
				{
					Net.CharaData charaData = new Net.CharaData();
					charaData.chara_id = ed.userCharas[uniqid].chara_id;
					unitIcon.EditUnitData(true
						, true
						, false
						, charaData
						, false
						, false
						, InfiniteScrollItemBase.SortType.None
						, null
						, null
						, 1
						, false
						, true
						, -1);
				}
				else {
					// いない
					unitIcon.SetEject(false, -1);
				}
			}
		}
	}

	public class PageMixFavoriteConfirm : PageBase
	{
		public PageMixFavoriteConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public DataPageMixFavoriteConfirm pageMixFavoriteConfirm{
			get{ return cpm.dataPageMixFavoriteConfirm; }
		}

		public override void Start()
		{
			base.Start();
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
			if (isOnChanged && isOn)
			{
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_MixFavoriteConfirm == transitMode;
		}

		public void Open(List<ulong> _charas, string _title, string _body, System.Action<System.Action> _okCallback)
		{
			// Single-button confirm: the OK wrapper clears the back key before the caller's code
			// and is also the back-key action, so back behaves like OK.
			System.Action<System.Action> ret_okCallback = (dialog) => 
			{
				sm.ClearBackKeyCallback();
				_okCallback(dialog);
			};

			sm.SetBackKeyCallback(ret_okCallback);

			if (pageMixFavoriteConfirm.window == null)
			{
				// Built once with only an OK handler.
				pageMixFavoriteConfirm.CreateWindow(cpm.rootPageMixFavoriteConfirm, new System.Action(cpm.OnClickMixFavoriteConfirm), null);
			}
		
			// The button text is passed as null.
			pageMixFavoriteConfirm.SetState(_title, _body, null, ret_okCallback);
			pageMixFavoriteConfirm.Initialize(_charas, pageMixFavoriteConfirm.windowBg);
			pageMixFavoriteConfirm.UpdateUI();
			mpb.TransitPage(TransitMode.Common_MixFavoriteConfirm);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}

	[System.Serializable]
	public class DataPageMixRareConfirm : DataPageCharaListConfirm
	{
		/// <summary>
		/// Hides the base CreateWindow so it also returns the window object that the base call
		/// stored.
		/// </summary>
		public new CommonDialogBase CreateWindow(Transform root, System.Action onYesClick, System.Action onNoClick = null)
		{
			base.CreateWindow(root, onYesClick, onNoClick);

			return windowObject;
		}
	}


	public class PageMixRareConfirm : PageBase
	{
		public PageMixRareConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public DataPageMixRareConfirm pageMixRareConfirm{ get{ return cpm.dataPageMixRareConfirm; } }

		public override void Start()
		{
			base.Start();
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
			if (isOnChanged && isOn)
			{
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_MixRareConfirm == transitMode;
		}

	    public void Open(List<Net.CharaMaterialData> _charas, string _title, string _body, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback)
        {
            System.Action<System.Action> ret_yesCallback = (dialog) =>
            {
                sm.ClearBackKeyCallback();
                _yesCallback(dialog);
            };

            System.Action<System.Action> ret_noCallback = (dialog) =>
            {
                sm.ClearBackKeyCallback();
                _noCallback(dialog);
            };

            // The back key maps to the No wrapper, as in PageFrameWindow.Open.
            sm.SetBackKeyCallback(ret_noCallback);

            if (pageMixRareConfirm.window == null)
            {
                pageMixRareConfirm.CreateWindow(cpm.rootPageMixRareConfirm, new System.Action(cpm.OnClickMixRareConfirmOk), new System.Action(cpm.OnClickMixRareConfirmNo));
            }

            // Both button texts are null, and each wrapper clears the back key before the caller's
            // callback.
            pageMixRareConfirm.SetState(_title, _body, null, null, ret_yesCallback, ret_noCallback);

            pageMixRareConfirm.Initialize(_charas, pageMixRareConfirm.windowBg);
            pageMixRareConfirm.UpdateUI();
            mpb.TransitPage(TransitMode.Common_MixRareConfirm);
        }

        public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}

	[System.Serializable]
	public class DataPageMultiStamp
	{
		public UIEventTrigger multiStampMenuCloseTrigger;
		/// <summary>
		/// Looked up once from multiStampMenuCloseTrigger and cached for later calls.
		/// </summary>
		private BoxCollider collider;
		public void SetActiveMenuCloseTrigger(bool _active)
		{
			if(collider == null)
			{
				collider = multiStampMenuCloseTrigger.GetComponent<BoxCollider>();
			}
			collider.enabled = _active;
		}
	}

	public class PageMultiStamp : PageBase
	{
		public PageMultiStamp(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPageMultiStamp dataMultiStamp { get { return cpm.dataPageMultiStamp; } }

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
                // Initializes the battle stamp UI only on the update where the page turns on.
                cm.battleMultiStamp.Initialize();
			}
			if( GameManager.instance )
			{
				// On each update, when a GameManager instance exists, the close trigger's collider
				// is enabled only while that manager's menu window is closed.
				dataMultiStamp.SetActiveMenuCloseTrigger(!GameManager.instance.isOpenMenuWindow);
			}
			
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_MultiStamp == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Common_MultiStamp);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}

	[System.Serializable]
	public class DataPageNetworkError : CommonDialogSetting
	{
		public System.Action retryCallback;
	}

	[System.Serializable]
	public class PageNetworkError : PageBase
	{
		public PageNetworkError(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		/// <summary>
		/// Accessor for the ExternalData singleton, used here for the language texts in Start.
		/// </summary>
		public ExternalData ed
		{
			get { return SingleObject<ExternalData>.instance; }
		}

		private DataPageNetworkError pageNetworkError { get { return cpm.dataPageNetworkError; } }

		public override void Start()
		{
			base.Start();

			if (pageNetworkError.window == null)
			{
				pageNetworkError.CreateWindow(cpm.rootPageNetworkError, new System.Action(cpm.OnClickErrorWindow));
			}

			// Chooses the message on each Start from the static caching error code: NoSpace gets
			// the install-size message, and any other code gets the generic one.
			if (UserCaching.AssetBundleCaching.errorCode == UserCaching.AssetBundleCaching.ErrorCode.NoSpace)
			{
				// Size in whole MiB: 157286400 bytes / 1024 / 1024 = 150, so sizes under 1 MiB
				// show as 0.
				int bytes = SingleObject<UserCaching.AssetBundleCaching>.instance.GetInstallSize() / 1024 /1024;
				pageNetworkError.SetState(ed.GetLanguageData("ui_title_0073"), string.Format(ed.GetLanguageData("ui_title_0074"), bytes), string.Empty);
			}
			else
			{
				pageNetworkError.SetState(ed.GetLanguageData("system_99"), ed.GetLanguageData("system_64"), string.Empty);
			}

			pageNetworkError.UpdateUI();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			//　単体でこの画面だけの起動の可能性があるので、UsercachingとTutorial側で特別コールしてもらう。
			//　他はここを経由する仕組みに産業的にはなってる。
			if(SingleObject<TutorialManager>.isInstance)
			{
				// In that case the method returns early, and the collider stays enabled.
				if(SingleObject<TutorialManager>.instance.IsOpenDescriptionPage())
				{
					return;
				}
			}
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_NetworkError;
		}

		public void Open(System.Action _retryCallback = null)
		{
			// Stored on the data class even when null, replacing any earlier callback; Retry below
			// does not call it.
			pageNetworkError.retryCallback = _retryCallback;
			mpb.TransitPage(TransitMode.Common_NetworkError);
		}

		public void Retry()
		{
			// Moves to the Common_Connecting page rather than calling retryCallback itself.
			mpb.TransitPage(TransitMode.Common_Connecting);
		}
	}

	[System.Serializable]
	public class DataDescription
	{
		public GameObject rootParent;
		public UILabel title;
		public GameObject descriptionLabelPrehab;
		public GameObject helpTexturePrehab;

	}

	[System.Serializable]
	public partial class PageOtherMenuHelpDescription : PageBase
	{
		private List<HelpDescriptionObject> HelpDescriptionObjectList = new List<HelpDescriptionObject>();
		private List<string> parseText = new List<string>();
		private List<string> textureNameList = new List<string>();

		public PageOtherMenuHelpDescription(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataDescription dataDescription { get { return cpm.dataDescription; } }

		public override void Start()
		{
			base.Start();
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
			if (isOnChanged && isOn)
			{
                // ポーズ
                PauseTweens(true);

                GlobalCoroutine.Go(LoadDisplayData(() =>
                {
                    SetDisplayData();

                    // ポーズ解除
                    PauseTweens(false);
                }));
			}
			if (isTweensOnChanged && !isTweensOn())
			{
                // Once the closing tweens finish, the children built under rootParent are
                // destroyed and the help textures are cleared, so each open starts empty.
                NGUITools.DestroyChildren(dataDescription.rootParent.transform);
				mpb.rm.ClearHelpTextureList();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_OtherMenu_HelpDescription == transitMode;
		}

		public void Open(System.Action _okCallback)
		{
			System.Action ret_okCallback = () => 
			{
				sm.ClearBackKeyCallback();
				_okCallback();
			};
			// The back key runs the wrapped OK action, which clears itself before the caller's
			// code runs.
			sm.SetBackKeyCallback(ret_okCallback);
			mpb.TransitPage(TransitMode.Common_OtherMenu_HelpDescription);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}

		/// <summary>
		/// Replaces the base OnChange without calling it: it sets isOn, resets prevTween and pushes
		/// the new state to every tween. The null check lets it run when no tweens are set.
		/// </summary>
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			this.prevTween = false;
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}
}
