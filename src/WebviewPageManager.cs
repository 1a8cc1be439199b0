/*
 * Shows in-app web pages (news, event news, gasha details, jewel history or a given URL) as pages
 * of the screen flow, and keeps what is needed to show them again. Every opener first calls Open,
 * which records the kind, the transit mode and the scene transit current at that moment, marks the
 * view open and moves to the page, and only then asks the shared WebViewManager to load the URL.
 * CloseWebview clears that state, closes the view and leaves the page. IsRedrawWebview,
 * IsRedrawPage and OnRedrawWebview read the recorded state so callers can bring the view back
 * after moving away.
 */
using System;
using UnityEngine;

/// <summary> Webビュー画面のページ管理 (お知らせ・ガシャ詳細などの種類と、開閉・戻り時の再表示) </summary>
public class WebviewPageManager : ManagerPageBase
{
	/// <summary> Webビューの共通データ </summary>
	[Serializable]
	public class WebviewCommonData
	{
		/// <summary> ビューの仮想解像度 </summary>
		public VirtualResolution resolution;
		/// <summary> ビューを開いているか </summary>
		[HideInInspector]
		public bool isOpen;
		/// <summary> 開いているビューの種類 </summary>
		[HideInInspector]
		public WebviewType webviewType = WebviewType.None;

		public void ResetWebviewType()
		{
			webviewType = WebviewType.None;
		}
	}

	public Transform rootPageWebview;

	public WebviewCommonData wcd = new WebviewCommonData();

	/// <summary> 開いている種類 (読み込み完了時に設定) </summary>
	private WebviewType openType = WebviewType.None;

	/// <summary> 開いたビューの遷移 (戻った時に再表示する) </summary>
	private TransitMode redrawTransit = TransitMode.Transit_NONE;

	/// <summary> ビューを開いた時の画面 </summary>
	private TransitMode openedSceneTransit = TransitMode.Transit_NONE;

	/// <summary> 開いているのが画面のお知らせか </summary>
	private bool isAppeal;

	/// <summary> Webビューのページ </summary>
	private class PageWebview : PageBase
	{
		public PageWebview( ManagerPageBase mpb, Transform root ) : base( mpb, root ) {}

		public override bool isOnTransitMode( TransitMode transitMode )
		{
			// Webview pages are every TransitMode from Webview_Webview through
			// Webview_LeagueWebview_Redraw, so this depends on those members staying next to each
			// other in the enum.
			return TransitMode.Webview_Webview <= transitMode && transitMode <= TransitMode.Webview_LeagueWebview_Redraw;
		}
	}

	public static WebviewPageManager instance { get { return SingleObject< WebViewManager >.instance.wvpm; } }

	private WebViewManager wvm { get { return SingleObject< WebViewManager >.instance; } }

	/// <summary> ビューを開いているか </summary>
	public bool isOpenWebview { get { return wcd.isOpen; } }

	/// <summary> ページとしてビューを開いているか </summary>
	public bool isOpenTransitWebview { get { return wcd.isOpen && transitMode != TransitMode.Transit_NONE; } }

	/// <summary> 戻るボタンが画面遷移になるか (ビューを開いていなければ) </summary>
	public bool isTransitBackButtonWebview { get { return !isOpenTransitWebview; } }

	private void Start()
	{
		pages.AddPage( new PageWebview( this, rootPageWebview ) );
	}

	public void OpenCustumWebview( string _url )
	{
		// The URL is used as given, without the server address and player parameters that
		// OpenServerWebview adds.
		Open( WebviewType.Info, TransitMode.Webview_Webview );
		wvm.OpenWebView( _url, GameConfig.WEB_VIEW_WINDOW_WIDTH, GameConfig.WEB_VIEW_WINDOW_HEIGHT, 0, WebViewManager.getWebviewPositionY, wvm.w, wvm.h, new WebPageGDPRCallback() );
	}

	public void OpenRareGashaDetailWebview( uint _gashaId ) { Open( WebviewType.GashaDetail, TransitMode.Webview_GashaWebview ); OpenServerWebview( "webview/gasha/detail", "&gasha_rare_id=" + _gashaId ); }
	public void OpenFriendGashaDetailWebview( uint _gashaId ) { Open( WebviewType.GashaDetail, TransitMode.Webview_GashaWebview ); OpenServerWebview( "webview/gasha/detail", "&gasha_friend_id=" + _gashaId ); }
	public void OpenTicketGashaDetailWebview( uint _gashaId ) { Open( WebviewType.GashaDetail, TransitMode.Webview_GashaWebview ); OpenServerWebview( "webview/gasha/detail", "&gasha_g_ticket_id=" + _gashaId ); }
	public void OpenNewsDetailWebview( uint _newsId ) { Open( WebviewType.News, TransitMode.Webview_NewsWebview ); OpenServerWebview( "webview/news/detail", "&news_id=" + _newsId ); }
	/// <summary> 画面のお知らせ (見た回数を数え、閉じるとポップアップの次へ) </summary>
	public void OpenNewsAppealWebview( uint _newsId ) { ed.userInfo.SetPlayNewsNo( (int)_newsId ); isAppeal = true; OpenNewsDetailWebview( _newsId ); }
	public void OpenNewsEventWebview() { Open( WebviewType.News, TransitMode.Webview_NewsWebview ); OpenServerWebview( "webview/event" ); }
	public void OpenUseJewelHistoryWebview() { Open( WebviewType.Info, TransitMode.Webview_Webview ); OpenServerWebview( "webview/jewelhistory" ); }

	/// <summary> ゲームサーバーのページをプレイヤーの情報付きで開く (_query: ページの対象) </summary>
	private void OpenServerWebview( string _path, string _query = "" )
	{
		// For example, for a news detail with id 5 the URL is the server address, then
		// "webview/news/detail?", then the header parameters and then "&news_id=5", so every
		// _query must start with "&".
		wvm.OpenWebView( nm.syvalixURL + _path + "?" + nm.getWebviewHeaderParams + _query, GameConfig.WEB_VIEW_WINDOW_WIDTH, GameConfig.WEB_VIEW_WINDOW_HEIGHT, 0, WebViewManager.getWebviewPositionY, wvm.w, wvm.h, new WebPageGDPRCallback() );
	}

	public void OnClickNewsButton()
	{
		Open( WebviewType.News, TransitMode.Webview_NewsWebview );
		OpenServerWebview( "webview/news" );
	}

	public void OnClickEventNewsButton()
	{
		OpenNewsEventWebview();
	}

	/// <summary> 閉じるボタン・戻るキー </summary>
	public void OnClickWebviewClose()
	{
		SingleObject< AudioManager >.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, ed.getSEVolume );
		CloseWebview();
	}

	/// <summary> ビューを閉じる </summary>
	public void CloseWebview()
	{
		// The state is cleared before the view closes and the page changes, so code that runs
		// during that transit already sees isOpenWebview as false and no redraw pending.
		wcd.isOpen = false;
		redrawTransit = TransitMode.Transit_NONE;
		wvm.Close();
		TransitPage( TransitMode.Transit_NONE );
		if( isAppeal ){ isAppeal = false; SingleObject< UIManager >.instance.DequeuePOPUP_Action(); }
	}

	/// <summary> 読み込みが終わったビューの種類を確定する </summary>
	public void SetWebviewType()
	{
		// wcd.webviewType keeps its old value until this is called, because Open sets only
		// openType.
		wcd.webviewType = openType;
	}

	/// <summary> ビューを開いたまま別の画面へ移ったか (戻れば再表示する) </summary>
	public bool IsRedrawWebview()
	{
		// True while the view is open and the current transit target is not the scene recorded by
		// Open, meaning the view was left open behind another screen.
		return wcd.isOpen && (uint)openedSceneTransit != ed.transitParam.to;
	}

	/// <summary> 戻り先がビューを開いた画面か </summary>
	public bool IsRedrawPage( TransitMode _nextTransit )
	{
		return wcd.isOpen && _nextTransit == openedSceneTransit;
	}

	/// <summary> ビューを再表示する </summary>
	public bool OnRedrawWebview()
	{
		if( redrawTransit == TransitMode.Transit_NONE ){ return false; }
		// The member after the opening mode is used (for example, Webview_NewsWebview + 1), so
		// each opening mode must be followed by its redraw mode in TransitMode; false means there
		// is nothing to redraw.
		TransitPage( redrawTransit + 1 );
		return true;
	}

	private void Open( WebviewType _type, TransitMode _mode )
	{
		openType = _type;
		redrawTransit = _mode;
		openedSceneTransit = ed.transitParamTo;
		wcd.isOpen = true;
		TransitPage( _mode );
	}
}
