/*
 * Builds and owns the game's shared overlay pages (page-in and page-out states, connecting and
 * loading indicators, network error, and many dialogs) and routes their button events. Start waits
 * for SceneManager to finish initializing. It then registers every page with its prefab root in
 * the inherited pages collection and opens either the page-in or the page-out state depending on
 * the loaded scene. Only after that does it set isReady. Most button handlers read a callback
 * stored on a per-page data object, play a sound, and invoke the callback with pageIn.Open so the
 * callee decides when the overlay closes. Room settings are validated in order (ID, password,
 * comment) and saved only after the checks pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class CommonPageManager : ManagerPageBase {

	/// <summary>共通ページ接続中</summary>
	public DataCommonPageConnecting dataCommonPageConnecting;
	
	/// <summary>プレハブ</summary>
	public Transform rootPageIn;                //ページIN
	/// <summary>
	/// Each root Transform is passed, together with this manager, to the constructor of the
	/// matching page in Start; the pairing is by position in the registration block, not by type.
	/// </summary>
	public Transform rootPageOut;               //ページOUT
	public Transform rootPageConnecting;        //接続中
	public Transform rootPageLoading;				//読み込み中
	public Transform rootPageNetworkError;          //ネットワークエラー
	public Transform rootPageDialogWindow;          //共通ダイアログ
	public Transform rootPageCustumDialogWindow;          //汎用ダイアログ
	public Transform rootPageFriendDialogWindow;          //フレンドバトル用確認ダイアログ
	public Transform rootPageLeagueResetDialogWindow;     //リーグリセットバトル用確認ダイアログ
	public Transform rootPageConfirmDialogWindow;   //共通確認ダイアログ
	public Transform rootPageRoomSettingWindow;     //ルーム設定ダイアログ
	public Transform rootPageRoomIDInputWindow;     //ルームID入力ダイアログ
	public Transform rootPageMixRareConfirm;        //C+レアミックス確認ダイアログ
	public Transform rootPageMixFavoriteConfirm;    //Nミックス確認ダイアログ
	public Transform rootPageCharaListConfirm;      //2キャラ一覧承認確認ダイアログ
	public Transform rootPageAgreement;             //ＡＰＰ規約
	public Transform rootPagePaymentItem;           //課金アイテム購入確認ダイアログ
	public Transform rootPageOtherMenuSetting;      //[その他]設定ページ
	public Transform rootPageCharaListFullDialogWindow; //2キャラ一覧満杯の時の確認ダイアログ
	public Transform rootPageFrameWindow;       //枠選択ダイアログ
	public Transform rootPageConfirmFrameWindow;//枠ネコ＋！の時に選択ダイアログ
	public Transform rootPageAgreementConfirm;   //ＡＰＰ規約（規約一覧で確認用）
	public Transform rootPageCommonScrollWindow; //共通スクロール＿シス確
	public Transform rootPageMultiStamp;        //マルチ[バトル]画面用スタンプページ
	public Transform rootPageOtherMenuHelpDescription;        //[その他][ヘルプ]の説明ページ
	public Transform rootPageRoomGimmickWindow;		//ルームギミック
	public Transform rootPageRoomItemWindow;		//ルームアイテム
	public Transform rootPageRoomRandomItemWindow;	//ルームランダムアイテム
	public Transform rootPageFieldItemWindow;		//フィールドアイテム
	public Transform rootPageNested1Window;     //プレイヤー詳細
	public Transform rootPageNested2Window;     //プレイヤー詳細の詳細
	public Transform rootPageCommonLeagueMatching; //リーグバトルのマッチ画面
	public Transform rootPageChangeFrameInfoWindow;     //枠情報
	public Transform rootPageCharaNextStepWindow;       //ネクストステップ
	public Transform rootPageCommonSortFilterWindow;    // ソート＆フィルター

	/// <summary>
	/// These three roots and the one below follow the same pattern as the roots above; each needs a
	/// matching AddPage call in Start, or its page field stays unset.
	/// </summary>
	public Transform rootPageTokkouCharaListWindow; //C＋＿シス確_レア度☆4 はやてLキャラ一覧
	public Transform rootPageTokkouCharaDetailWindow; //C＋＿シス確_レア度☆4 はやてLキャラ詳細
	public Transform rootPageTokkouCharaStageWindow; //C＋＿シス確_レア度☆4 はやてLキャラ詳細_関連ステージ一覧

	public Transform rootPageLimitedNekobaaDropWindow; //C＋＿シス確_レア度☆4 一部ドロップ対象化メッセージ

	/// <summary>ローカルフラグラベルプレハブ</summary>
	public GameObject localFlagLabelPrefab;

	/// <summary>マルチタイムラベルプレハブ</summary>
	public GameObject multiTimeLabelPrefab;

	/// <summary>ページ管理</summary>
	public PageIn pageIn;                   //ページIN
	/// <summary>
	/// The page fields are assigned inside the AddPage calls in Start. Click handlers call Open and
	/// other methods on them directly, so those handlers must only run after Start has completed
	/// registration.
	/// </summary>
	public PageOut pageOut;                 //ページOUT
	public CommonPageConnecting pageConnecting;     //接続中
	public PageLoading pageLoading;					//読み込み中
	public PageNetworkError pageNetworkError;       //ネットワークエラー
	public PageCustumDialogWindow pageCustumDialogWindow;       //汎用ダイアログ
	public PageDialogWindow pageDialogWindow;       //共通ダイアログ
	public PageFriendDialogWindow pageFriendDialogWindow;       //フレンドバトル用確認ダイアログ
	public PageConfirmDialogWindow pageConfirmDialogWindow;     //共通確認ダイアログ
	public PageRoomSettingWindow pageRoomSettingWindow; //ルーム設定ダイアログ
	public PageRoomIDInputWindow pageRoomIDInputWindow; //ルームID入力ダイアログ
	public PageMixRareConfirm pageMixRareConfirm; 		//C+レアミックス確認ダイアログ
	public PageMixFavoriteConfirm pageMixFavoriteConfirm;//Nミックス確認ダイアログ
	public PageCharaListConfirm pageCharaListConfirm; 	//2キャラ一覧承認確認ダイアログ
	public PageAgreement 	pageAgreement; 				//ＡＰＰ規約
	public PagePaymentItem  pagePaymentItem; 			//課金アイテム購入確認ダイアログ
	public PageOtherMenuSetting pageOtherMenuSetting; 	//[その他]設定ページ
	public PageCharaListFullDialogWindow pageCharaListFullDialogWindow; //2キャラ一覧満杯の時の確認ダイアログ
	public PageFrameWindow  	pageFrameWindow;   		//枠選択ダイアログ
	public PageConfirmFrameWindow  	pageConfirmFrameWindow;//枠ネコ＋！の時に選択ダイアログ
	public PageAgreementConfirm pageAgreementConfirm; 	//ＡＰＰ規約（規約一覧で確認用）
	public PageCommonScrollWindow pageCommonScrollWindow; //共通スクロール＿シス確
	public PageMultiStamp pageMultiStamp;           //マルチ用スタンプページ
	public PageOtherMenuHelpDescription pageOtherMenuHelpDescription;           //[その他][ヘルプ]説明ページ
	public PageRoomGimmickWindow pageRoomGimmickWindow;	//ルームギミック
	public PageRoomItemWindow pageRoomItemWindow;	//ルームアイテム
	public PageRoomRandomItemWindow pageRoomRandomItemWindow;	//ルームランダムアイテム
	public PageFieldItemWindow pageFieldItemWindow;	//フィールドアイテム
	public PageNested1Window pageNested1Window;      //プレイヤー詳細
	public PageNested2Window pageNested2Window;      //プレイヤー詳細の詳細
	public PageCommonLeagueMatching pageCommonLeagueMatching;	//リーグマッチ

	public PageLeagueResetDialogWindow pageLeagueResetDialogWindow;       //リーグリセットバトル用確認ダイアログ
	public PageChangeFrameInfoWindow pageChangeFrameInfoWindow;             //枠情報
	public PageCharaNextStepWindow pageCharaNextStepWindow;                 // ネクストステップ
	public PageCommonSortFilterWindow pageCommonSortFilterWindow;           // ソート＆フィルター

	public PageTokkouCharaList pageTokkouCharaListWindow;               //C＋＿シス確_レア度☆4 はやてLキャラ一覧
	public PageTokkouCharaDetail pageTokkouCharaDetailWindow;           //C＋＿シス確_レア度☆4 はやてLキャラ詳細
	public PageTokkouCharaStage pageTokkouCharaStageWindow;             //C＋＿シス確_レア度☆4 はやてLキャラ詳細_関連ステージ一覧

	public PageLimitedNekobaaDropWindow pageLimitedNekobaaDropWindow;   //C＋＿シス確_レア度☆4 一部ドロップ対象化メッセージ


	//----------------------------------------------------------
	//  フィールド
	//----------------------------------------------------------

	//----------------------------------------------------------
	//  ライフサイクル
	//----------------------------------------------------------
	System.Action retryAction = null;

	InputManager im;

	/// <summary>ページデータ</summary>
	public DataPageCommon dataPageCommon;
	/// <summary>
	/// The click handlers read their callbacks, input fields and flags from these data objects.
	/// Each one must be assigned before its matching button can be pressed, or the handler throws a
	/// NullReferenceException.
	/// </summary>
	public DataPageAgreement dataPageAgreement;
	public DataPageAgreementConfirm dataPageAgreementConfirm;
	public DataPageChangeFrameInfoWindow dataPageChangeFrameInfoWindow;
	public DataPageCharaListConfirm dataPageCharaListConfirm;
	public DataPageCharaNextStepWindow dataPageCharaNextStepWindow;
	public DataPageCommonLeagueMatching dataPageCommonLeagueMatching;
	public DataPageNested1Window dataPageNested1Window;
	public DataPageNested2Window dataPageNested2Window;
	public DataPageScrollWindow dataPageCommonScrollWindow;
	public DataPageCommonSortFilterWindow dataPageCommonSortFilterWindow;
	public DataPageConfirmDialogWindow dataPageConfirmDialogWindow;
	public DataPageConfirmFrameWindow dataPageConfirmFrameWindow;
	public DataPageCustumDialogWindow dataPageCustumDialogWindow;
	public DataPageDialogWindow dataPageDialogWindow;
	public DataPageFieldItemWindow dataPageFieldItemWindow;
	public DataPageFrameWindow dataPageFrameWindow;
	public DataPageFriendDialogWindow dataPageFriendDialogWindow;
	public DataPageCharaListFullDialogWindow dataPageCharaListFullDialogWindow;
	public DataPageLeagueResetDialogWindow dataPageLeagueResetDialogWindow;
	public DataPageLimitedNekobaaDropWindow dataPageLimitedNekobaaDropWindow;
	public DataPageMixFavoriteConfirm dataPageMixFavoriteConfirm;
	public DataPageMixRareConfirm dataPageMixRareConfirm;
	public DataPageMultiStamp dataPageMultiStamp;
	public DataPageNetworkError dataPageNetworkError;
	public DataDescription dataDescription;
	public DataPageOtherMenuSetting dataPageOtherMenuSetting;
	public DataPagePaymentItem dataPagePaymentItem;
	public DataPageRoomGimmickWindow dataPageRoomGimmickWindow;
	public DataPageRoomIDInputWindow dataPageRoomIDInputWindow;
	public DataPageRoomItemWindow dataPageRoomItemWindow;
	public DataPageRoomRandomItemWindow dataPageRoomRandomItemWindow;
	public DataPageRoomSettingWindow dataPageRoomSettingWindow;
	public DataPageTokkouCharaDetail dataPageTokkouCharaDetail;
	public DataPageTokkouCharaList dataPageTokkouCharaList;
	public DataPageTokkouCharaStage dataPageTokkouCharaStage;

	/// <summary>
	/// 共通ページを使うシーンかどうか
	/// </summary>
	public static bool isCommonEnable {
		// Static, so it can be queried without an instance. It is true for every scene except the
		// five listed. For example, in "SceneTitle" it returns false, so Start opens pageOut; any
		// unlisted scene name returns true and Start opens pageIn.
		get {
			switch( Application.loadedLevelName ) {
			case "SceneBoot":
			case "SceneConnect":
			case "SceneDownLoader":
			case "SceneTitle":
			case "SceneBattle":
				return false;
			}
			return true;
		}
	}
	
	//----------------------------------------------------------
	//  MonoBehaviourメソッド
	//----------------------------------------------------------
	//初期化
	IEnumerator Start() {
		//初期化待つ
		while (SceneManager.isInitialize == false) yield return null;
		// Start runs as a coroutine and re-checks once per frame until SceneManager reports
		// initialization, so nothing below runs before that. Before any page exists, the system
		// collider is disabled and the tutorial event is removed.
		dataPageCommon.SystemColliderEnable(false);
		dataPageCommon.RemoveTutorialEvent();

		//ページ登録
        pages.AddPage( pageIn = new PageIn (this, rootPageIn) );    //ページIN
        // Each call constructs a page, stores it in its public field through the assignment
        // expression, and registers it with the inherited pages collection in one step. Adding a
        // page means adding a root field, a page field and a line here.
        pages.AddPage( pageOut = new PageOut (this, rootPageOut) ); //ページOUT
		pages.AddPage( pageConnecting = new CommonPageConnecting(this, rootPageConnecting));        //接続中
		pages.AddPage( pageLoading = new PageLoading(this, rootPageLoading));							//読み込み中
		pages.AddPage( pageNetworkError = new PageNetworkError (this, rootPageNetworkError) );      //ネットワークエラー
		pages.AddPage( pageCustumDialogWindow = new PageCustumDialogWindow (this, rootPageCustumDialogWindow) );      //汎用ダイアログ
		pages.AddPage( pageDialogWindow = new PageDialogWindow (this, rootPageDialogWindow) );      //共通ダイアログ
		pages.AddPage( pageFriendDialogWindow = new PageFriendDialogWindow (this, rootPageFriendDialogWindow) );      //フレンドバトル用確認ダイアログ
		pages.AddPage( pageConfirmDialogWindow = new PageConfirmDialogWindow (this, rootPageConfirmDialogWindow) ); //共通確認ダイアログ
		pages.AddPage( pageRoomSettingWindow = new PageRoomSettingWindow (this, rootPageRoomSettingWindow) ); //ルーム設定ダイアログ
		pages.AddPage( pageRoomIDInputWindow = new PageRoomIDInputWindow (this, rootPageRoomIDInputWindow) ); //ルームID入力ダイアログ
		pages.AddPage( pageMixRareConfirm = new PageMixRareConfirm (this, rootPageMixRareConfirm) ); 		//C+レアミックス確認ダイアログ
		pages.AddPage( pageMixFavoriteConfirm = new PageMixFavoriteConfirm (this, rootPageMixFavoriteConfirm) ); //Nミックス確認ダイアログ
		pages.AddPage( pageCharaListConfirm = new PageCharaListConfirm (this, rootPageCharaListConfirm) ); 	//2キャラ一覧承認確認ダイアログ
		pages.AddPage( pageAgreement = new PageAgreement (this, rootPageAgreement) ); 				//ＡＰＰ規約
		pages.AddPage( pagePaymentItem = new PagePaymentItem (this, rootPagePaymentItem) ); 			//課金アイテム購入確認ダイアログ
		pages.AddPage( pageOtherMenuSetting = new PageOtherMenuSetting (this, rootPageOtherMenuSetting) ); 	//[その他]設定ページ
		pages.AddPage( pageCharaListFullDialogWindow = new PageCharaListFullDialogWindow (this, rootPageCharaListFullDialogWindow) ); //2キャラ一覧満杯の時の確認ダイアログ
		pages.AddPage( pageFrameWindow = new PageFrameWindow (this, rootPageFrameWindow) );  		//枠選択ダイアログ
		pages.AddPage( pageConfirmFrameWindow = new PageConfirmFrameWindow (this, rootPageConfirmFrameWindow) );  //枠ネコ＋！の時に選択ダイアログ
		pages.AddPage( pageAgreementConfirm = new PageAgreementConfirm (this, rootPageAgreementConfirm) ); 	//ＡＰＰ規約（規約一覧で確認用）
		pages.AddPage( pageCommonScrollWindow = new PageCommonScrollWindow (this, rootPageCommonScrollWindow) ); //共通スクロール＿シス確
		pages.AddPage( pageMultiStamp =new PageMultiStamp (this, rootPageMultiStamp) );    //マルチ用スタンプページ
		pages.AddPage (pageOtherMenuHelpDescription = new PageOtherMenuHelpDescription (this, rootPageOtherMenuHelpDescription));      //[その他][ヘルプ]説明ページ
		pages.AddPage (pageRoomGimmickWindow = new PageRoomGimmickWindow (this, rootPageRoomGimmickWindow));	//ルームギミック
		pages.AddPage (pageRoomItemWindow = new PageRoomItemWindow (this, rootPageRoomItemWindow));	//ルームアイテム
		pages.AddPage (pageRoomRandomItemWindow = new PageRoomRandomItemWindow (this, rootPageRoomRandomItemWindow));	//ルームランダムアイテム
		pages.AddPage (pageFieldItemWindow = new PageFieldItemWindow (this, rootPageFieldItemWindow));	//フィールドアイテム
		pages.AddPage (pageNested1Window = new PageNested1Window (this, rootPageNested1Window));      //プレイヤー詳細
		pages.AddPage( pageNested2Window = new PageNested2Window (this, rootPageNested2Window) );      //プレイヤー詳細の詳細
		pages.AddPage( pageCommonLeagueMatching = new PageCommonLeagueMatching (this, rootPageCommonLeagueMatching) ); //リーグバトルのマッチ画面
		pages.AddPage( pageLeagueResetDialogWindow = new PageLeagueResetDialogWindow (this, rootPageLeagueResetDialogWindow) );      //リーグリセットバトル用確認ダイアログ
		pages.AddPage( pageChangeFrameInfoWindow = new PageChangeFrameInfoWindow(this, rootPageChangeFrameInfoWindow));     //枠情報
		pages.AddPage( pageCharaNextStepWindow = new PageCharaNextStepWindow(this, rootPageCharaNextStepWindow));       // ネクストステップ
		pages.AddPage( pageCommonSortFilterWindow = new PageCommonSortFilterWindow(this, rootPageCommonSortFilterWindow));  // ソート＆フィルター

		pages.AddPage( pageTokkouCharaListWindow = new PageTokkouCharaList(this, rootPageTokkouCharaListWindow));       //C＋＿シス確_レア度☆4 はやてLキャラ一覧
		pages.AddPage( pageTokkouCharaDetailWindow = new PageTokkouCharaDetail(this, rootPageTokkouCharaDetailWindow)); //C＋＿シス確_レア度☆4 はやてLキャラ詳細
		pages.AddPage( pageTokkouCharaStageWindow = new PageTokkouCharaStage(this, rootPageTokkouCharaStageWindow));    //C＋＿シス確_レア度☆4 はやてLキャラ詳細_関連ステージ一覧

		pages.AddPage( pageLimitedNekobaaDropWindow = new PageLimitedNekobaaDropWindow(this,rootPageLimitedNekobaaDropWindow));    //C＋＿シス確_レア度☆4 一部ドロップ対象化メッセージ

		//ページＯＵＴから
		if( isCommonEnable ) {
			// Only one of the two states is opened at startup, chosen by the current scene through
			// isCommonEnable.
			pageIn.Open();
		}
		else {
			pageOut.Open();
		}

		// These flags are set last, after every page is constructed and the initial state is
		// opened. A true isReady therefore implies that all page fields are populated.
		sm.isCommonPage = true;
		isReady = true;
	}
	
	//アップデート
	protected override void Update() {
		// Base update runs first, so the inherited page handling is processed before the pause
		// handling below.
		base.Update();

		// The null guard skips this when no GameManager instance exists. Otherwise it passes
		// whether the stamp page root is currently active, plus a callback that resets the battle
		// multi-stamp interval.
		if( GameManager.instance != null )
			GameManager.instance.OnUpdateUnderPause(rootPageMultiStamp.gameObject.activeSelf, () => { cm.battleMultiStamp.ResetMultiStampInterval(); });
	}
	
	//----------------------------------------------------------
	//  本処理
	//----------------------------------------------------------
	/// <summary>
	/// 次のページ
	/// </summary>
	public void NextPage( TransitMode _mode,  Action _retryCallback = null ){
		//通信エラーのメッセージを送れるようにする
		if( _retryCallback != null ) {
			// With a retry callback, the network error page is opened with it before the
			// transition. With null, only the transition happens.
			pageNetworkError.Open( _retryCallback );
		}
		
		//指定されたシーンに移動
		TransitPage( _mode );
	}

	//----------------------------------------------------------
	//  ボターンを押した時
	//----------------------------------------------------------
	//共通ダイアログのボタンが押された時
	public void OnClickErrorWindow(){
		//再接続コールバックを呼び出し
		if( dataPageNetworkError.retryCallback != null ) {
			// With a stored retry callback the button retries. Without one it falls back to
			// opening the page-out state.
			dataPageNetworkError.retryCallback();
		} else {
			pageOut.Open();
		}
	}

	//共通確認ダイアログのボタンが押された時
	public void OnClickConfirmDialogYes(){		//共通確認ダイアログのYESボタンが押された時

		//YES時の処理を呼ぶ
		if( dataPageConfirmDialogWindow.yesCallback != null ) {
			// The sound and the callback run only when a yes callback is stored, so a dialog
			// opened without one leaves this button silent and inert. The callback receives
			// pageIn.Open as the action that closes the overlay.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageConfirmDialogWindow.yesCallback( pageIn.Open );
		}
	}

	//共通確認ダイアログのボタンが押された時
	public void OnClickFriendDialogYes() {     //共通確認ダイアログのYESボタンが押された時

		//YES時の処理を呼ぶ
		if (dataPageFriendDialogWindow.yesCallback != null) {
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
			// After the yes callback runs, the scene's back-key callback is cleared so the back
			// key no longer triggers this dialog's handling.
			dataPageFriendDialogWindow.yesCallback (pageIn.Open);
			//ClearBackKeyCallbackメソッドでバックキーコールバック動作の解除
			sm.ClearBackKeyCallback();
		}
	}

	//共通確認ダイアログのボタンが押された時
	public void OnClickFriendDialogNo() {       //共通確認ダイアログのNOボタンが押された時

		//NO時の処理を呼ぶ
		if (dataPageFriendDialogWindow.noCallback != null)
		{
			// The No path plays the cancel sound, passes pageIn.Open like the yes path, and also
			// clears the back-key callback, but only when a no callback is stored.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageFriendDialogWindow.noCallback (pageIn.Open);
			//ClearBackKeyCallbackメソッドでバックキーコールバック動作の解除
			SingleObject<SceneManager>.instance.ClearBackKeyCallback();
		}
	}

	//共通確認ダイアログのボタンが押された時
	public void OnClickCustumDialogYes(){		//共通確認ダイアログのYESボタンが押された時
		
		//YES時の処理を呼ぶ
		if( dataPageCustumDialogWindow.yesCallback != null ) {
			// The custom dialog follows the common yes pattern: a select sound, then the callback
			// with pageIn.Open, with no back-key clearing.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageCustumDialogWindow.yesCallback( pageIn.Open );
		}
	}
	
	//共通確認ダイアログのボタンが押された時
	public void OnClickCustumDialogNo(){		 //共通確認ダイアログのNOボタンが押された時

		//No時の処理を呼ぶ
		if( dataPageCustumDialogWindow.noCallback != null ) {
			// If no no-callback is stored, pressing No does nothing, and the dialog stays open
			// unless something else closes it.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageCustumDialogWindow.noCallback( pageIn.Open);
		}
	}

	//共通ダイアログYESが押された時
	public void OnClickDialogYes(){
		
		//YESの処理を呼ぶ
		if( dataPageDialogWindow.yesCallback != null ) {
			// Reads from dataPageDialogWindow, separate from the confirm and custom dialog data,
			// so each dialog keeps its own pair of callbacks.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageDialogWindow.yesCallback( pageIn.Open );
		}
	}

	//共通ダイアログNOが押された時
	public void OnClickDialogNo(){

		//NOの処理を呼ぶ
		if( dataPageDialogWindow.noCallback != null ) {
			// Same guard as the yes path; the cancel sound distinguishes the two buttons.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageDialogWindow.noCallback( pageIn.Open );
		}
	}
	//枠選択兼ダイアログYESが押された時
	public void OnClickFrameWindowYes()
	{
		
		//YESの処理を呼ぶ
		if( dataPageFrameWindow.yesCallback != null ) {
			// The frame selection dialog uses its own data object's yes callback, again receiving
			// pageIn.Open.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageFrameWindow.yesCallback( pageIn.Open );
		}
	}
	
	//枠選択兼ダイアログNOが押された時
	public void OnClickFrameWindowNo()
	{
		
		//NOの処理を呼ぶ
		if( dataPageFrameWindow.noCallback != null ) {
			// Mirrors the yes handler with the cancel sound and the stored no callback.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageFrameWindow.noCallback( pageIn.Open );
		}
	}

	//枠ネコ＋！の時に選択兼ダイアログYESが押された時
	public void OnClickFrameConfirmWindowYes()
	{
		
		//YESの処理を呼ぶ
		if( dataPageConfirmFrameWindow.yesCallback != null ) {
			// Only a yes handler exists here for the frame confirm dialog; it has the same guard
			// and passes pageIn.Open.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageConfirmFrameWindow.yesCallback( pageIn.Open );
		}
	}
	//Application共通規約確認画面
	//共通確認ダイアログのボタンが押された時
	public void OnClickAgreementConfirm(){		//共通確認ダイアログのYESボタンが押された時
		//YES時の処理を呼ぶ
		if( dataPageAgreementConfirm.yesCallback != null ) {

			// This handler plays SE_CANCEL_AUDIO on its yes path, unlike the confirm and custom
			// dialog yes handlers above, which play SE_SELECT.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageAgreementConfirm.yesCallback( pageIn.Open );

			// The system collider is disabled only after the callback has run, and only when a
			// callback was stored.
			dataPageCommon.SystemColliderEnable(false);
		}
	}

	//Application規約書一覧ボタンを押される時
	//クオーテーション
	public void OnClickAgreementQuotientButton(){		//Appは規約の規約一覧確認ボタンYESボタンが押された時
		// The sound plays unconditionally here. The agreement page opens with the quotient data,
		// and the second argument is a lambda that opens the agreement confirm page with empty
		// text and a null callback.
		am.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		cm.AgreementOpen( 
		                       ed.GetQuotientData(),
		                       () => {
			//共通内容
			cm.AgreementConfirmOpen( string.Empty, null );
		}
		);
	}

	//資金決済法
	public void OnClickAgreementSettlementButton(){		//Appは規約の資金決済法ボタンYESボタンが押された時
		am.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		// Identical to the quotient button except that the agreement page gets the settlement
		// data.
		cm.AgreementOpen( 
		                       ed.GetSettlementData(),
		                       () => {
			//共通内容
			cm.AgreementConfirmOpen( string.Empty, null );
		}
		);
	}
	
	//アプリケーション内報酬情報表記
	public void OnClickAgreementAppCurrencyButton(){		//Appは規約のアプリケーション内報酬情報表記ボタンYESボタンが押された時
		am.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		// Identical to the two buttons above except that it passes the currency data.
		cm.AgreementOpen( 
		                       ed.GetCurrencyData(),
		                       () => {
			//共通内容
			cm.AgreementConfirmOpen( string.Empty, null );
		}
		);
	}

	//Applicationの規約内容OKボタン
	//共通規約ダイアログのOKボタンが押された場合
	public void OnClickAgreementOk(){
		//OKの処理を呼ぶ
		if( dataPageAgreement.Callback != null ) {
			// Unlike the dialog handlers, this callback takes no arguments, so no close action is
			// passed; closing is left to the callback itself.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageAgreement.Callback();
		}
	}

	//共通スクロール＿シス確
	//共通確認ダイアログのボタンが押された時
	public void OnClickCommonScrollWindow(){		//共通確認ダイアログのYESボタンが押された時
		
		//YES時の処理を呼ぶ
		if( dataPageCommonScrollWindow.yesCallback != null ) {
			// Follows the same sequence as the agreement confirm handler: cancel sound, callback
			// with pageIn.Open, then the system collider is disabled, all inside the null check.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageCommonScrollWindow.yesCallback( pageIn.Open );
			dataPageCommon.SystemColliderEnable(false);
		}
	}

	//ルーム設定ボタン
	public void OnClickRoomSetting() {
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		// Opens the room settings page directly, with no stored callback to check.
		pageRoomSettingWindow.Open();
	}
	//ルームIDをＯＮ
	public void OnClickRoomIdOn() {
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		// The select sound plays before the state changes; the false variant below is identical
		// apart from the argument.
		pageRoomSettingWindow.SetRommIdState( true );
	}
	//ルームIDをＯＦＦ
	public void OnClickRoomIdOff() {
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageRoomSettingWindow.SetRommIdState( false );
	}
	//ルームID変更
	public void OnChangeRoomId() {
		// The disable label shows the helper's result only while the room ID is enabled; when the
		// ID is off, the label is forced on. For example, with the ID on and the helper returning
		// false, the label hides; with the ID off, it shows regardless.
		bool isDisable = dataPageRoomSettingWindow.SetIdDisabeleLabel();
		dataPageRoomSettingWindow.roomIdDisableLabel.enabled = 
			( dataPageRoomSettingWindow.isRoomIdEnabele == true ) ? isDisable : true;
	}
	//パスワードＯＮ
	public void OnClickPasswordOn() {
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageRoomSettingWindow.SetPasswordState( true );
	}
	//パスワードＯＦＦ
	public void OnClickPasswordOff() {
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		pageRoomSettingWindow.SetPasswordState( false );
	}
	//ルームパスワード変更
	public void OnChangeRoomPassword() {
		// The password's disable label is forced on if either the room ID or the password is off.
		// The input label is then shown exactly when the disable label is hidden. For example,
		// with ID on, password on and the helper returning false, the disable label is off and the
		// input label is on; with the ID off, the disable label is on and the input label is off.
		bool isDisable = dataPageRoomSettingWindow.SetPasswordDisabeleLabel();
		isDisable = ( dataPageRoomSettingWindow.isRoomIdEnabele == true ) ? isDisable : true;
		dataPageRoomSettingWindow.passwordDisableLabel.enabled = 
			( dataPageRoomSettingWindow.isPasswordEnabele == true ) ? isDisable : true;
		dataPageRoomSettingWindow.passwordInput.label.enabled = ( dataPageRoomSettingWindow.passwordDisableLabel.enabled == false ) ? true : false;  
	}
	//ルームコメント変更
	public void OnChangeRoomComment() {
		// The placeholder label is shown only while the comment input's value equals an empty
		// string.
		dataPageRoomSettingWindow.commentDisableLabel.enabled = ( dataPageRoomSettingWindow.commentInput.value == string.Empty );
	}
	//ルーム設定 OK
	public void OnClickRoomSettingOK() {
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		// The settings are captured once into localRoomSetting, and all validation and saving
		// below read this snapshot rather than the live inputs.
		pageRoomSettingWindow.localRoomSetting = dataPageRoomSettingWindow.GetSettingData();
		// None means no error found so far. Each later check runs only while dt is still None, so
		// the first failure wins. For example, a too-short ID plus an empty password shows only
		// MultiShortRoomId.
		CommonManager.ConfirmDialogType dt = CommonManager.ConfirmDialogType.None;
		//ＩＤ入力時のチェック
		if( dataPageRoomSettingWindow.isRoomIdEnabele == true  ) { 
			// Only three validation results map to dialogs; any other result leaves dt at None and
			// passes the ID check.
			switch ( pageRoomSettingWindow.localRoomSetting.validateRoomId ) {
			case RoomSettingData.ValidateResult.nothing:
				dt = CommonManager.ConfirmDialogType.MultiNothingRoomId;
				break;
			case RoomSettingData.ValidateResult.shortLength:
				dt = CommonManager.ConfirmDialogType.MultiShortRoomId;
				break;
			case RoomSettingData.ValidateResult.wrongCode:
				dt = CommonManager.ConfirmDialogType.MultiWrongRoomId;
				break;
			}
		}
		//ちゃんと入力されている場合、パスワードをチェック
		if( dt == CommonManager.ConfirmDialogType.None
		   && dataPageRoomSettingWindow.isPasswordEnabele == true ) { 
			// The password is checked only when it is enabled and the ID passed; an NG word is
			// reported with the same dialog as a wrong code.
			switch ( pageRoomSettingWindow.localRoomSetting.validatePassword ) {
			case RoomSettingData.ValidateResult.nothing:
				dt = CommonManager.ConfirmDialogType.MultiNothingPassword;
				break;
			case RoomSettingData.ValidateResult.shortLength:
				dt = CommonManager.ConfirmDialogType.MultiShortPassword;
				break;
			case RoomSettingData.ValidateResult.wrongCode:
			case RoomSettingData.ValidateResult.ngWord :
				dt = CommonManager.ConfirmDialogType.MultiWrongPassword;
				break;
			}
		}
		//ちゃんと入力されている場合、コメントをチェック
		if( dt == CommonManager.ConfirmDialogType.None ) {
			// The comment is always checked, regardless of the ID and password flags; only too
			// long and NG word produce errors here.
			switch ( pageRoomSettingWindow.localRoomSetting.validateComment ) {
			case RoomSettingData.ValidateResult.longLength:
				dt = CommonManager.ConfirmDialogType.MultiLongComment;
				break;
			case RoomSettingData.ValidateResult.ngWord :
				dt = CommonManager.ConfirmDialogType.MultiWrongComment;
				break;
			}
		}
		//確認ダイアログ表示
		if( dt != CommonManager.ConfirmDialogType.None ) {
			// On a validation error nothing is saved: the confirm dialog closes itself and then
			// reopens the room settings page so the input can be corrected.
			SingleObject<CommonManager>.instance.OpenConfirmDialog(  dt, (System.Action closeDialog) => {
				//共通内容
				closeDialog.Invoke();
				pageRoomSettingWindow.Open();
			});
		}
		else {
			//コメントは入ってなかったらＮＧワード無いでおｋ
			if( string.IsNullOrEmpty( pageRoomSettingWindow.localRoomSetting.comment ) ) {
				//データを保存してページを閉じる
                ed.userInfo.roomSetting = pageRoomSettingWindow.localRoomSetting;
				// An empty comment needs no server NG-word check, so the snapshot is stored and
				// saved, the page-in state opens, and the back-key callback is cleared
				// immediately.
				ed.userInfo.Save();
				pageIn.Open();
				//					ClearBackKeyCallbackメソッドでバックキーコールバック動作の解除
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
			}
			//入ってたらＣＨＥＣＫ
			else {
				// A non-empty comment is sent to the server NG-word check, and nothing is saved
				// until the response arrives in the callback below.
				nm.NgWord(
					pageRoomSettingWindow.localRoomSetting.comment,
					(Net.CommonData res) => { 
						// The page-in state opens and the back-key callback is cleared for every
						// response, before the status is examined.
						pageIn.Open();
						//ClearBackKeyCallbackメソッドでバックキーコールバック動作の解除
						SingleObject<SceneManager>.instance.ClearBackKeyCallback();
						// OK saves the snapshot. ContainedNgword reuses the wrong-password dialog
						// and reopens the settings without saving. Any other status shows the
						// network conflict dialog, after which the boot scene is loaded with
						// Boot_Top.
						switch( (StatusCode)res.status_code ) {
						case StatusCode.OK:
		        			ed.userInfo.roomSetting = pageRoomSettingWindow.localRoomSetting;
							ed.userInfo.Save();
							break;
						case StatusCode.ContainedNgword:
							//一応「パスワード」のコメントポップアップを常用。
							SingleObject<CommonManager>.instance.OpenConfirmDialog(  CommonManager.ConfirmDialogType.MultiWrongPassword, (System.Action closeDialog) => {
								//共通内容
								closeDialog.Invoke();
								pageRoomSettingWindow.Open();
							});
							break;
						default:
							cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict , (System.Action closeDialog) => {
								//共通内容
								closeDialog();
								SingleObject<SceneManager>.instance.LoadScene( SceneList.SceneBoot, TransitMode.Boot_Top);
							});
							break;
						}
					}
				);
			}
		}
	}

	/// <summary>
	/// ルームID入力の表示
	/// </summary>
	/// <param name="_callback"></param>
	public void OpenRoomIDSetting( System.Action _callback ){
		//ルームID入力のダイアログを開く
		pageRoomIDInputWindow.Open(
			ed.GetLanguageData( "system_403" ), 
			ed.userInfo.searchRoomId,
			string.Format(ed.GetLanguageData("system_78"), 5),
			UIInput.Validation.Integer,
			5, 
			(System.Action closeWindow) => {
				//ページを閉じる
				closeWindow();
				//コールバックを呼ぶ
				_callback();
			},
			(System.Action closeWindow) => {
				//ページを閉じる
				closeWindow();
			}
		);
	}
	/// <summary>
	/// ルームパスワード入力の表示
	/// </summary>
	/// <param name="_callback"></param>
	public void OpenRoomPasswordSetting( System.Action _callback ){
		//パスワード入力のダイアログを開く
		pageRoomIDInputWindow.Open(
			ed.GetLanguageData( "system_402" ), 
			ed.userInfo.inputRoomPassword,
			string.Format(ed.GetLanguageData("system_33"), 5),
			UIInput.Validation.Alphanumeric,
			5, 
			(System.Action closeWindow) => {
				//ページを閉じる
				closeWindow();
				//コールバックを呼ぶ
				_callback();
			},
			(System.Action closeWindow) => {
				//ページを閉じる
				closeWindow();
			}
		);
	}
	/// <summary>
	/// フレンドバトルID入力の表示
	/// </summary>
	/// <param name="_callback"></param>
	public void OpenFriendBattleIDSetting( System.Action _callback ){
		// Shares the room ID input window with the room ID dialog (5, Integer) and the password
		// dialog (5, Alphanumeric) above, but uses 7 with Integer validation. The same number
		// fills the hint text's placeholder and is passed as the fifth argument. The yes action
		// closes the window and then calls _callback without a null check, so _callback must be
		// non-null; the other action only closes the window.
		pageRoomIDInputWindow.Open(
			ed.GetLanguageData( "system_903" ),
			ed.friendBattleInputId,
			string.Format(ed.GetLanguageData("system_78"), 7),
			UIInput.Validation.Integer,
			7, 
			(System.Action closeWindow) => {
				//ページを閉じる
				closeWindow();
				//コールバックを呼ぶ
				_callback();
			},
			(System.Action closeWindow) => {
				//ページを閉じる
				closeWindow();
			}
		);
	}
	/// <summary>
	/// ルームパスワード入力変更
	/// </summary>
	public void OnChangeRoomIdInput() {
		// Re-evaluated on every input change; the helper's return value alone decides whether the
		// disable label shows.
		dataPageRoomIDInputWindow.disableLabel.enabled = dataPageRoomIDInputWindow.SetIdDisabeleLabel();
	}
	/// <summary>
	/// ルームパスワード入力 OK
	/// </summary>
	public void OnClickRoomIDInputOK() {
		//YESの処理を呼ぶ
		if( dataPageRoomIDInputWindow.yesCallback != null ) {
			// Because one window serves the room ID, password and friend battle ID entries, the
			// stored yes callback is what determines which flow continues. Nothing happens when no
			// callback is stored.
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
			dataPageRoomIDInputWindow.yesCallback( pageIn.Open );
		}
	}
}
