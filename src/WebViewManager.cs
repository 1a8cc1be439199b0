using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Webビューの管理。表示する端末のビューは無いので、開いたURLとそのページの文をログに出し、読み込みの結果をコールバックに伝える
/// </summary>
public class WebViewManager : SingleObject< WebViewManager >
{
	/// <summary> Webビューのページ管理 </summary>
	public WebviewPageManager wvpm;

	/// <summary> GDPRのページを読み終えたか </summary>
	[HideInInspector]
	public bool isLoadGDPR;

	/// <summary> 前回読み込んだURL </summary>
	[HideInInspector]
	public string previousURL = string.Empty;

	/// <summary> 戻り時に再表示するURL </summary>
	private string redrawURL = string.Empty;

	/// <summary> 表示中か </summary>
	private bool isVisible;

	/// <summary> 開いたページの履歴 </summary>
	private List< string > history = new List< string >();

	/// <summary> 今のビューのコールバック </summary>
	private WebPageGDPRCallback callback;

	/// <summary> ヘッダー分のビューの縦位置 </summary>
	public static int getWebviewPositionY { get { return 0; } }

	/// <summary> 画面の幅 </summary>
	public int w { get { return Screen.width; } }

	/// <summary> 画面の高さ </summary>
	public int h { get { return Screen.height; } }

	/// <summary> URLを開く (読み込み開始・完了をコールバックに伝える) </summary>
	public void OpenWebView( string _url, int _areaW, int _areaH, int _x, int _y, int _screenW, int _screenH, WebPageGDPRCallback _callback )
	{
		callback = _callback;
		history.Clear();
		Load( _url );
	}

	/// <summary> 履歴を1つ戻る。戻れなければfalse </summary>
	public bool IsBackWebPage( int _areaW, int _areaH, int _x, int _y, int _screenW, int _screenH )
	{
		if( history.Count < 2 ){ return false; }
		history.RemoveAt( history.Count - 1 );
		string url = history[ history.Count - 1 ];
		history.RemoveAt( history.Count - 1 );
		Load( url );
		return true;
	}

	/// <summary> 開いたページを履歴に積む </summary>
	public void cacheWebviewPage( string _url )
	{
		history.Add( _url );
	}

	public void SetRedrawURL( string _url )
	{
		redrawURL = _url;
	}

	public void SetVisiblity( bool _isVisible )
	{
		isVisible = _isVisible;
	}

	/// <summary> ビューを閉じる </summary>
	public void Close()
	{
		isVisible = false;
		history.Clear();
		callback = null;
	}

	private void Load( string _url )
	{
		if( callback == null ){ return; }
		Debug.Log( "WebView: " + _url );
		callback.onLoadStart( _url );
		// 端末のビューの代わりにページを取得し、その文をログに出す
		WWW page = new WWW( _url );
		Debug.Log( "WebView page: " + ( page.error ?? page.text ) );
		if( page.error != null ){ callback.onLoadFail( _url ); return; }
		callback.onLoadFinish( _url );
	}
}
