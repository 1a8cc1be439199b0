/// <summary>
/// A singleton that fronts PreCommonPageManager for errors and confirmation dialogs. Create
/// instantiates it from a Resources prefab. OpenNetwokError stores the status code and then moves
/// the page manager to the network-error page, passing along a retry callback. The dialog methods
/// build the text for a CommonDialogType and open the page manager's dialog window with yes and no
/// callbacks.
/// </summary>
public class PreCommonManager : SingleObject<PreCommonManager>
{
	public PreCommonPageManager pageManager;
	public UICamera systemCamera;
	public VirtualResolution resolution;
	public enum CommonDialogType
	{
		DownloadSizeConfirm1st,
		DownloadSizeConfirm2nd,
	}

	public UnityEngine.GameObject SystemLayer = null;//Play.csで非表示にしないといけない

	/// <summary>
	/// Read by PageNetworkError.Start to choose the message. It is not serialized, so it is never
	/// saved with the prefab.
	/// </summary>
	[System.NonSerialized]public int statusCode;

	/// <summary>
	/// Looks up the ExternalData singleton on every access.
	/// </summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }


	protected void Awake()
	{
	}

	private System.Collections.IEnumerator Start()
	{
		yield break;
	}

	void Update()
	{
	}

	/// <summary>
	/// Loads the prefab from the Resources path, instantiates it, renames it and resets its scale
	/// and position.
	/// </summary>
	static public PreCommonManager Create()
	{
		PreCommonManager pcm = (UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Manager/PreCommonManager")) as UnityEngine.GameObject).GetComponent<PreCommonManager>();
		pcm.name = "PreCommonManager";

        UnityEngine.Transform trans = pcm.gameObject.transform;
		trans.localScale = UnityEngine.Vector3.one;
		trans.localPosition = UnityEngine.Vector3.zero;
		return pcm;
	}


	//================================================================================
	// ネットワークエラー系
	//================================================================================
	public void OpenNetwokError(int _statusCode, System.Action _retryCallBack)
	{
		// Stored before the page change, because the error page reads it when it starts.
		this.statusCode = _statusCode;
		pageManager.NextPage(TransitMode.PreCommon_NetworkError, _retryCallBack);
    }
	public void CloseNetwokError()
	{
		// Closing means moving to PreCommon_None, the mode with no page shown.
		pageManager.TransitPage(TransitMode.PreCommon_None);
    }

	//================================================================================
	// ダイアログウィンドウ系
	//================================================================================
	public void OpenCustumDialog(PreCommonManager.CommonDialogType _dialogType, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, params object[] values)
    {
		// Both this and OpenCommonDialog pass their arguments unchanged to OpenCommonExDialog.
		OpenCommonExDialog(_dialogType, _yesCallback, _noCallback, values);
	}

    public void OpenCommonDialog(PreCommonManager.CommonDialogType _dialogType, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, params object[] values)
    {
		OpenCommonExDialog(_dialogType, _yesCallback, _noCallback, values);
	}

	public void OpenCommonExDialog(PreCommonManager.CommonDialogType _dialogType, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, params object[] values)
	{
		string title = string.Empty;
		string body = string.Empty;
		string yes = string.Empty;
		string no = string.Empty;

		// Both known types leave the title empty and take the Yes/No labels from
		// dataPageDialogWindow. Any other value returns without opening anything.
		switch (_dialogType)
		{
			case CommonDialogType.DownloadSizeConfirm1st:
				title = string.Empty;
				// The extra values are passed through to build the body text.
				body  = ed.GetPreCommonDownloadSizeConfirm1stLanguage(values);
				yes = pageManager.dataPageDialogWindow.GetLanguageDataCommonButtonYes();
				no = pageManager.dataPageDialogWindow.GetLanguageDataCommonButtonNo();
				break;

			case CommonDialogType.DownloadSizeConfirm2nd:
				title = string.Empty;
				body  = ed.GetPreCommonDownloadSizeConfirm2ndLanguage(values);
				yes = pageManager.dataPageDialogWindow.GetLanguageDataCommonButtonYes();
				no = pageManager.dataPageDialogWindow.GetLanguageDataCommonButtonNo();
				break;

			default:
				return;
		}
		// Uses Open's default, so the page currently shown is not closed first.
		pageManager.pageDialogWindow.Open(title, body, yes, no, _yesCallback, _noCallback);

	}

}
