/// <summary>
/// Runs two overlay pages, a network-error window and a yes/no dialog. Start waits for
/// SceneManager.isInitialize, turns off the systemMask collider, registers both pages and sets
/// sm.isPreCommonPage. Each page turns the mask on in its Start and off in its End. The window
/// buttons call OnClickErrorWindow, OnClickDialogYes and OnClickDialogNo, which run the stored
/// callbacks. The error page reads PreCommonManager.statusCode and AssetBundleCaching's error code
/// to choose its text.
/// </summary>
public class PreCommonPageManager : ManagerPageBase
{
	/// <summary>
	/// Button labels depend only on SystemConfig.isJapanRom; the OK label is the same in both
	/// languages.
	/// </summary>
	[System.Serializable]
	public class DataPageDialogWindow : CommonDialogSetting
    {
		public override string GetLanguageDataCommonButtonYes()
        {
            if (SystemConfig.isJapanRom)
                return "はい";
            else
                return "Yes.";
        }

        public override string GetLanguageDataCommonButtonNo()
        {
            if (SystemConfig.isJapanRom)
                return "いいえ";
            else
                return "No";
        }

        public override string GetLanguageDataCommonButtonOK()
        {
            if (SystemConfig.isJapanRom)
                return "OK";
            else
                return "OK";
        }
    }
	[System.Serializable]
	public class PageDialogWindow : PageBase
	{
		private PreCommonPageManager.DataPageDialogWindow pageDialogWindow  { get { return pcpm.dataPageDialogWindow;  } }

		public PageDialogWindow(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();

			// The window is created on the first Start and reused each time after that.
			if( pageDialogWindow.window == null )
			{
				pageDialogWindow.CreateWindow(pcpm.rootPageDialogWindow, pcpm.OnClickDialogYes, pcpm.OnClickDialogNo);
            }

			pcpm.dataPageCommon.SystemColliderEnable(true);
			pcpm.StartCoroutine(pageDialogWindow.UpdateUICoroutine());
        }

		public override void End()
        {
        	base.End();
        	pcpm.dataPageCommon.SystemColliderEnable(false);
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
			return TransitMode.PreCommon_DialogWindow == transitMode;
		}

    	/// <summary>
    	/// Both callbacks are wrapped so the back-key callback is cleared before the caller's code
    	/// runs. The back key is set to the same wrapped No action, so pressing back behaves like
    	/// No.
    	/// </summary>
    	public void Open(string _title, string _body, string yesButton, string noButton, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, bool _isCloseNowPage = false)
		{
			//登録したコールバックを消してから実行する
            System.Action<System.Action> _yesCallback2 = (System.Action dialog) =>
            {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
                _yesCallback(dialog);
			};
            System.Action<System.Action> _noCallback2 = (System.Action dialog) =>
            {
                SingleObject<SceneManager>.instance.ClearBackKeyCallback();
                _noCallback(dialog);
            };

            SingleObject<SceneManager>.instance.SetBackKeyCallback(_noCallback2);
            pageDialogWindow.SetState(_title, _body, yesButton, noButton, _yesCallback2, _noCallback2);

			//前のページを閉じる引数が指定されている場合は非表示にする
			if( _isCloseNowPage )
				mpb.sm.GetNowSceneCache().TransitPage(TransitMode.PreCommon_None);

			// The dialog is opened last, after its state and back-key action are set.
			mpb.TransitPage (TransitMode.PreCommon_DialogWindow);
		}

		public void Close()
		{
			mpb.TransitPage (TransitMode.PreCommon_None);
		}
	}

	[System.Serializable]
	public class DataPageNetworkError : CommonPageManager.DataPageDialogWindow
	{
		public System.Action retryCallback;
	}
	[System.Serializable]
	public class PageNetworkError : PageBase
	{
		private PreCommonPageManager.DataPageNetworkError pageNetworkError  { get { return pcpm.dataPageNetworkError;  } }

		public PageNetworkError(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
			if( pageNetworkError.window == null )
			{
				// The window gets a single click handler, which either retries or closes.
				pageNetworkError.CreateWindow(pcpm.rootPageNetworkError, pcpm.OnClickErrorWindow);
            }
          	pcpm.dataPageCommon.SystemColliderEnable(true);

			string title = string.Empty;
			string body  = string.Empty;
			// A no-space cache error takes priority over any network status code.
			if(UserCaching.AssetBundleCaching.errorCode == UserCaching.AssetBundleCaching.ErrorCode.NoSpace)
			{
				// Converts bytes to MB with integer division. For example, 5,000,000 bytes gives
				// 4, because 4.77 is truncated.
				int size = SingleObject<UserCaching.AssetBundleCaching>.instance.GetInstallSize() / 1024 / 1024;//MB
																								//限界まで書けるアプリなどないので実際には足らないケースが多い
				if(SystemConfig.isJapanRom)
				{
					title = "容量不足";
					body  = string.Format("端末の空き容量が不足しています\nこのアプリは最大{0}MBの空き容量が必要です\n不要なデータを削除して、\n空き容量を確保してください", size);
				}
				else
				{
					title = "Not enough free space.";
					body  = string.Format("There isn't enough free space on your device. This app requires a maximum of {0} MB free. Please delete any unnecessary data to free up more space.", size);
				}
			}
			else
			{
				switch((StatusCode)pcm.statusCode)
				{
					case StatusCode.RequiredNewestVersion:
						if(SystemConfig.isJapanRom)
						{
							title = "バージョンアップ";
							body  = "新しいバージョンの\nアプリに更新して下さい。";
						}
						else
						{
							title = "Failed to Connect";
							body  = "Cannot connect to server.\nPlease check your network.";
						}
						break;
					case StatusCode.ChangeAppleJudgeEnv:
						if(SystemConfig.isJapanRom)
						{
							title = "通信エラー";
							body  = "Apple審査環境に切り替えて下さい。";
						}
						else
						{
							title = "Failed to Connect";
							body  = "Please change to the Apple judge environment.";
						}
						break;
					case StatusCode.ServiceUnavailable:
						// During maintenance, the header and body come from the server response
						// instead of fixed text.
						if (pcpm.nm.isMaintenance)
						{
							var data = pcpm.nm.resData.dialog_message;
							title = data.header;
							body  = data.body;
						}
						else if (SystemConfig.isJapanRom)
                        {
                            title = "メンテナンス";
                            body  = "サービスメンテナンス中につき\n一時的に使用不可能です。";
                        }
                        else{
                            title = "Failed to Connect";
                            body  = "Cannot connect to server.\nPlease check your network.";
                        }
                        break;
                    default:
                        if(SystemConfig.isJapanRom)
                        {
                            title = "通信エラー";
                            body  = "サーバーと通信ができませんでした\n電波の良いところで再度お試しください";
                        }
                        else
                        {
                            title = "Failed to Connect";
                            body  = "Cannot connect to server.\nPlease check your network.";
                        }
                        break;
				}
			}
			// Reset here so the next error is not shown as a storage shortage again.
			UserCaching.AssetBundleCaching.errorCode = UserCaching.AssetBundleCaching.ErrorCode.None;

			// The window is shown only when the title is not empty; a maintenance message with an
			// empty header keeps it disabled.
			pageNetworkError.window.enabled = !string.IsNullOrEmpty(title);
			pageNetworkError.SetState(title, body, "OK");
			pageNetworkError.UpdateUI();
		}

    	public override void End()
        {
        	pcpm.dataPageCommon.SystemColliderEnable(false);
        }
		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.PreCommon_NetworkError;
        }

        public void Open(System.Action _retryCallback = null)
		{
			// A null argument still overwrites, so an earlier retry action is dropped.
			pageNetworkError.retryCallback = _retryCallback;
			mpb.TransitPage (TransitMode.PreCommon_NetworkError);
		}
	}
	
	[System.Serializable]
	public class DataPageCommon
	{
		public UnityEngine.BoxCollider systemMask;
		public System.Action callback;

		public void SystemColliderEnable(bool _isEnable)
		{
			systemMask.enabled = _isEnable;
		}
    }


    public DataPageDialogWindow dataPageDialogWindow;
	public DataPageNetworkError dataPageNetworkError;
    public UnityEngine.Transform rootPageNetworkError;
    public UnityEngine.Transform rootPageDialogWindow;

	public PageNetworkError pageNetworkError;
    public PageDialogWindow pageDialogWindow;

	public DataPageCommon dataPageCommon;

    private System.Collections.IEnumerator Start()
    {
        // Waits for SceneManager.isInitialize, a different flag from the isInitializeCommon used
        // elsewhere.
        while(!SceneManager.isInitialize) { yield return null; }

		// The mask is turned off before any page can start and turn it back on.
		dataPageCommon.SystemColliderEnable(false);

		// Each page is stored in its public field and registered in the same statement.
		pages.AddPage(pageNetworkError	  = new PageNetworkError(this, rootPageNetworkError));
        pages.AddPage(pageDialogWindow    = new PageDialogWindow(this, rootPageDialogWindow));

        sm.isPreCommonPage = true;//Play.cs で非表示にする必要があるフラグ
		isReady = true;

        yield break;
    }

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Unlike PageNetworkError.Open, a null callback keeps the retry action already stored. The
	/// callback is stored after the page change, which works because it is only read when the
	/// button is clicked.
	/// </summary>
	public void NextPage(TransitMode _mode, System.Action _retryCallback = null)
    {
        TransitPage(_mode);
		if(_retryCallback!=null)
			dataPageNetworkError.retryCallback = _retryCallback;
	}

	public void OpenNone()
    {
		TransitPage(TransitMode.PreCommon_None);
	}

	public void OnClickErrorWindow()
    {
		// Without a retry action, clicking only closes the overlay.
		if(dataPageNetworkError.retryCallback != null)
		{
			dataPageNetworkError.retryCallback();
		}
		else
		{
            OpenNone();
		}
    }

	/// <summary>
	/// The stored callback gets an action that closes the dialog. The dialog stays open until that
	/// action is invoked, and stays open if there is no callback.
	/// </summary>
	public void OnClickDialogYes()
	{
		if(dataPageDialogWindow.yesCallback!=null)
        {
			dataPageDialogWindow.yesCallback(() => 
			{
           	     TransitPage(TransitMode.PreCommon_None);
			});
		}
	}

	public void OnClickDialogNo()
	{
		if (dataPageDialogWindow.noCallback != null)
        {
			// Works the same way as OnClickDialogYes, using the No callback.
			dataPageDialogWindow.noCallback(() =>
			{
				TransitPage(TransitMode.PreCommon_None);
			});
		}
	}
}
