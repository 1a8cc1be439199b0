/*
 * Routes button presses from many screens to scene loads and page transitions through the scene
 * manager. Before each jump it writes the chosen stage, mission, team or mode into the shared
 * external data, so the next scene can read it. Mission and league starts call the network manager
 * and load the next scene only when the returned status passes. Popups wait in a queue and open
 * one at a time: each popup's close path calls DequeuePOPUP_Action, and Update opens the first one
 * once the connecting indicator has closed. While a co-op mode is set, Update also keeps the
 * room's player list in step, and a callback registered with the multiplay manager drives league
 * matching from lobby to room to team exchange, leaving the public flags for screens to poll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ExitGames.Client.MultiplayCode;
using Prime31;

/// <summary> 画面をまたぐボタン操作と画面遷移の窓口 (メニュー選択、バナー、ミッション開始、ポップアップの順番待ち、マルチの状態) </summary>
public class UIManager : SingleObject< UIManager >
{
	/// <summary> 好敵手対戦での役割 </summary>
	public enum FrienfBattleMatchingMode
	{
		/// <summary>
		/// None is the value before a role is chosen; UpdateFriendBattleLobby treats every mode
		/// other than Host as a guest that searches for a room.
		/// </summary>
		None,
		Host,
		Guest,
	}

	/// <summary> 隊メニューの項目 (メニューID) </summary>
	public enum UnitMenuType
	{
		/// <summary>
		/// These values are the int menu IDs that OnClickSelectUnitMenu casts; an ID with no member
		/// matches no case, but the callback still runs.
		/// </summary>
		Location = 0,
		Mix = 1,
		Evolve = 2,
		ExceedLimit = 3,
		Sell = 4,
		CharaList = 5,
		Album = 6,
		Material = 7,
		TokkouChara = 8,
	}

	/// <summary> ショップメニューの項目 (メニューID) </summary>
	public enum ShopMenuType
	{
		/// <summary>
		/// IDs 6 and 7 have no member, so OnClickSelectShopMenu does nothing for them.
		/// </summary>
		JewelShop = 0,
		StaminaRecovery = 1,
		ArenaPointRecovery = 2,
		UnitListExtend = 3,
		FriendListExtend = 4,
		NekobaaShop = 5,
		LimitedCoinShop = 8,
	}

	///===========================================================================

	#region マルチ・リーグの状態

	public bool isInRoom;
	/// <summary>
	/// isMatchingFinished, isMatchingCpu and isCPUTimeOut are written through
	/// leaguefilter.SetFilter's out parameters on every lobby tick once the filter is initialized,
	/// and ConnectMultiLeague clears them before each new search.
	/// </summary>
	public bool isMatchingFinished;
	public bool isMatchingCpu;
	public bool isStartMatchingCpu;
	public bool isCPUTimeOut;
	/// <summary>
	/// Passed into leaguefilter.SetFilter on each lobby tick; nothing in this class sets it.
	/// </summary>
	public bool forceCPUBattle;
	/// <summary>
	/// Set true by SetupBattleOkMulti; this class never clears it.
	/// </summary>
	public bool isClickStandbyOk;
	/// <summary> 子が親の開始情報を受け取った (開始するまで) </summary>
	private bool isReceiveMissionDataGuest;
	/// <summary>
	/// Set by FailedJoinRoom when the room does not exist, and by the friend-battle lobby when no
	/// matching room is listed after the first tick; ConnectMultiLeague clears it.
	/// </summary>
	public bool notFountTargetRoom;
	public bool isChangePlayerList;
	public bool isInitializedPageFriendMulti;
	public bool isFinishLeagueResultFriendRequest;
	/// <summary>
	/// Stops the guest polling for the host's start time in UpdateLeagueRoom once the time has
	/// arrived; SendTokkouStartTime also sets it on the host.
	/// </summary>
	public bool isReceiveTokkouStartTime;
	/// <summary> 好敵手対戦の役割 </summary>
	public FrienfBattleMatchingMode friendBattleMatchingMode = FrienfBattleMatchingMode.None;
	/// <summary> 好敵手対戦の合言葉 (入力されたもの) </summary>
	public string originalPW = string.Empty;
	/// <summary> 部屋から外された時の画面 </summary>
	public TransitMode atKicked = TransitMode.Transit_NONE;
	/// <summary> リーグの部屋検索の条件 </summary>
	public MultiLeagueFilter leaguefilter = new MultiLeagueFilter();
	/// <summary> マッチングの回数 (1回目か) </summary>
	private bool isMatching1stTime = true;

	#endregion

	///===========================================================================

	#region ポップアップ

	/// <summary> ホームのポップアップを出し終えたか </summary>
	public bool isEndHomePopupAction { get; private set; }
	/// <summary> 順番待ちのポップアップ (出し終えたら次を呼ぶ) </summary>
	private Queue< Action > popupQueue = new Queue< Action >();
	/// <summary> 順番待ちを出し始めるところか </summary>
	private bool isStartPopup;

	#endregion

	/// <summary> 隊メニューのスクロールの作り直し (隊メニューが設定する) </summary>
	public Action ResetUnitMenuScroll;

	/// <summary> ホームのリールで最後に選んだボタン </summary>
	public int getHomeReelButtonIndex { get; set; }

	/// <summary>
	/// Each accessor fetches the singleton instance on every read, so no reference is held in a
	/// field.
	/// </summary>
	public ExternalData ed { get { return SingleObject< ExternalData >.instance; } }
	private SceneManager sm { get { return SingleObject< SceneManager >.instance; } }
	private CommonManager cm { get { return SingleObject< CommonManager >.instance; } }
	private NetworkManager nm { get { return SingleObject< NetworkManager >.instance; } }
	private PurchaseManager pm { get { return SingleObject< PurchaseManager >.instance; } }
	private MultiplayManager mm { get { return SingleObject< MultiplayManager >.instance; } }

	///===========================================================================

	#region 画面遷移

	/// <summary> 遷移情報のシーンへ (付加データがあればそのステージを選んで)。シーンが無ければ errorCallback </summary>
	public void LoadSceneFromTransitParam( TransitParam _param, bool isSetLod = false, Action sucessCallback = null, Action errorCallback = null )
	{
		// A null parameter or an empty scene name runs only errorCallback and loads nothing;
		// LoadSceneFromString passes null for empty text to reach this path.
		if( _param == null || string.IsNullOrEmpty( _param.scene ) )
		{
			if( errorCallback != null ){ errorCallback(); }
			return;
		}
		// ed.transitParam is what OnClickSelectChara later reads to know which selection page is
		// open.
		if( isSetLod ){ ed.transitParam = _param; }
		// A non-zero data value is used as a stage id and selected at index 0 with no callback,
		// before the scene load is requested.
		if( _param.data != 0 ){ SetSelectStageData( 0, ed.GetStageData( (int)_param.data ), null ); }
		sm.LoadScene( _param, false, false );
		// The success callback runs as soon as sm.LoadScene returns.
		if( sucessCallback != null ){ sucessCallback(); }
	}

	/// <summary> "...?scene=SceneX&amp;to=N" 形式の文字列のシーンへ </summary>
	public void LoadSceneFromString( string _text )
	{
		// Null or empty text short-circuits to null, so the error path runs without calling the
		// parser.
		LoadSceneFromTransitParam( string.IsNullOrEmpty( _text ) ? null : TransitParam.GetSceneJumpParam( _text ) );
	}

	/// <summary> バナー: 遷移先があればそのシーン、URLがあればブラウザ </summary>
	public void OnClickHomeBanner( Net.BannerData _data )
	{
		// A scene takes priority when both scene and URL are set; with neither set the click does
		// nothing.
		if( !string.IsNullOrEmpty( _data.scene ) ){ LoadSceneFromString( _data.scene ); }
		else if( !string.IsNullOrEmpty( _data.url ) ){ DescriptionClickURL.UrlWorkFromString( _data.url ); }
	}

	/// <summary> お知らせのバナー </summary>
	public void OnClickHomeBanner( ushort _newsId )
	{
		SingleObject< WebViewManager >.instance.wvpm.OpenNewsDetailWebview( _newsId );
	}

	/// <summary> 復帰・プレゼントのお知らせ </summary>
	public void OnClickComebackBanner( ushort _newsId )
	{
		OnClickHomeBanner( _newsId );
	}

	/// <summary> リーグへ: 開催中なら記録 (rtpvp2/top) とシーズンのリソースを取ってから </summary>
	public void OnClickLeague()
	{
		// A cycle id of 0 means no league is open, so the league top loads straight away without
		// the top request or resource download.
		uint cycleId = ed.getOpenLeagueCycleId;
		if( cycleId == 0 ){ sm.LoadScene( SceneList.SceneLeague, TransitMode.League_Top ); return; }
		// The league mission data is set before the request, so it is already in place when the
		// scene loads.
		ed.SetLeagueMissionData();
		nm.RtPvP2Top( cycleId, false, ( Net.CommonData res ) =>
		{
			// On a failing status the player stays on the current screen.
			if( !NetworkManager.IsLeagueResponseOk( (StatusCode)res.status_code ) ){ return; }
			// The season's resources load in a coroutine on this object, and the league scene
			// loads only from its completion callback.
			StartCoroutine( SingleObject< ResourceManager >.instance.LoadLeagueResources( cycleId, ed.selectedSeasonId,
				() => sm.LoadScene( SceneList.SceneLeague, TransitMode.League_Top ), null ) );
		} );
	}

	public void OnClickArena()
	{
		sm.LoadScene( SceneList.SceneArena, TransitMode.Arena_Top );
	}

	public void OnClickTower()
	{
		ed.SetTowerMissionData();
		sm.LoadScene( SceneList.SceneTower, TransitMode.Tower_Top );
	}

	public void OnClickFriendGasha()
	{
		sm.TransitTo( TransitMode.Gasha_FriendGashaConfirm );
	}

	/// <summary> その他メニュー (メニューID。12,13はヘルプ一覧、14,15はメニュー内のボタン。16,17の行き先は分からないので何もしない) </summary>
	public void OnClickSelectOtherMenu( int _menuId )
	{
		// IDs 16, 17 and any other ID without a case fall through the switch and do nothing.
		switch( _menuId )
		{
			case 0: sm.TransitTo( TransitMode.OtherMenu_Setting ); break;
			case 1: Application.OpenURL( ed.getSupportURL ); break;
			case 2: sm.TransitTo( TransitMode.OtherMenu_HelpMain ); break;
			case 3: sm.TransitTo( TransitMode.OtherMenu_JewelConfirm ); break;
			case 4: sm.TransitTo( TransitMode.OtherMenu_LoginConfirm ); break;
			case 5: sm.TransitTo( TransitMode.OtherMenu_Rename ); break;
			case 6: sm.TransitTo( TransitMode.OtherMenu_Inherit_Top ); break;
			case 7: sm.TransitTo( TransitMode.OtherMenu_Agreement_Top ); break;
			case 8: sm.TransitTo( TransitMode.OtherMenu_PrivacyPolicy ); break;
			case 9: sm.TransitTo( TransitMode.OtherMenu_CopyRight ); break;
			case 10: sm.TransitTo( TransitMode.OtherMenu_RightsExpression ); break;
			case 11:
				// The go-to-title page is entered first and the dialog opens over it; yes closes
				// the dialog and loads the title scene, no closes it and returns to the menu top.
				sm.TransitTo( TransitMode.OtherMenu_GoToTitle );
				cm.OpenCommonDialog( CommonManager.CommonDialogType.TitleConfirmationMove,
					( Action close ) => { close(); sm.LoadScene( SceneList.SceneTitle, TransitMode.Title_Title ); },
					( Action close ) => { close(); sm.TransitTo( TransitMode.OtherMenu_Top ); } );
				break;
			case 12: sm.TransitTo( TransitMode.OtherMenu_HelpSub ); break;
			case 13: sm.TransitTo( TransitMode.OtherMenu_HelpDescription ); break;
			// IDs 1, 14 and 18 leave the app for an external URL instead of changing page.
			case 14: Application.OpenURL( ed.agreementURL ); break;
			case 15: sm.TransitTo( TransitMode.OtherMenu_BithDayConfirm ); break;
			case 18: Application.OpenURL( ed.GetGDPRPrivacyOptionsURL() ); break;
		}
	}

	/// <summary> ショップメニュー </summary>
	public void OnClickSelectShopMenu( int _menuId )
	{
		// Any ID without a member in ShopMenuType is ignored.
		switch( (ShopMenuType)_menuId )
		{
			case ShopMenuType.JewelShop: sm.TransitTo( TransitMode.Shop_CheckJewellPurchase ); break;
			case ShopMenuType.StaminaRecovery: sm.TransitTo( TransitMode.Shop_StaminaRecovery ); break;
			case ShopMenuType.ArenaPointRecovery: sm.TransitTo( TransitMode.Shop_RecoverArenaPoint ); break;
			case ShopMenuType.UnitListExtend: sm.TransitTo( TransitMode.Shop_UnitListExtend ); break;
			case ShopMenuType.FriendListExtend: sm.TransitTo( TransitMode.Shop_FriendListExtend ); break;
			// The two coin shops load another scene; every other item changes page inside the
			// current scene.
			case ShopMenuType.NekobaaShop: sm.LoadScene( SceneList.SceneNekobaa, TransitMode.Shop_NekobaaTop ); break;
			case ShopMenuType.LimitedCoinShop: sm.LoadScene( SceneList.SceneNekobaa, TransitMode.Shop_LimitedCoinFirst ); break;
		}
	}

	/// <summary> 隊メニュー (処理の後に _callback(メニューID)) </summary>
	public void OnClickSelectUnitMenu( int _menuId, Action< int > _callback )
	{
		// Items 0 to 7 each load a scene; TokkouChara instead opens the list over the current
		// screen.
		switch( (UnitMenuType)_menuId )
		{
			case UnitMenuType.Location: sm.LoadScene( SceneList.SceneLocation, TransitMode.Location_Top ); break;
			case UnitMenuType.Mix: sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_MixSelect ); break;
			case UnitMenuType.Evolve: sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_EvolveSelect ); break;
			case UnitMenuType.ExceedLimit: sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_ExceedLimitSelect ); break;
			case UnitMenuType.Sell: sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_SellAddMulti ); break;
			case UnitMenuType.CharaList: sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_Top ); break;
			case UnitMenuType.Album: sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_Album_Top ); break;
			case UnitMenuType.Material: sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_Material ); break;
			// The stage's chara list is stored in ed.tokkouStageInChara first, so the list window
			// can read it when it opens.
			case UnitMenuType.TokkouChara: ed.tokkouStageInChara = ed.GetTokkouStageInChara(); cm.OpenTokkouCharaListWithStage(); break;
		}
		// The callback gets the raw ID after the load request, even for IDs that matched no case.
		if( _callback != null ){ _callback( _menuId ); }
	}

	/// <summary> フレンドメニュー </summary>
	public void OnClickSelectFriendMenu( int _menuId )
	{
		switch( _menuId )
		{
			// The list type is stored before loading so the friend scene knows which list to show;
			// cases 1 and 2 leave it as it was.
			case 0: ed.friendListType = ExternalData.FriendListType.List; sm.LoadScene( SceneList.SceneFriend, TransitMode.Friend_Top ); break;
			case 1: sm.LoadScene( SceneList.SceneFriend, TransitMode.Friend_HelperSetting ); break;
			case 2: sm.LoadScene( SceneList.SceneFriend, TransitMode.Friend_SearchFriend ); break;
			case 3: ed.friendListType = ExternalData.FriendListType.MailBox; sm.LoadScene( SceneList.SceneFriend, TransitMode.Friend_Top_MailBox ); break;
			case 4: ed.friendListType = ExternalData.FriendListType.Accept; sm.LoadScene( SceneList.SceneFriend, TransitMode.Friend_Top_Accept ); break;
			case 5: ed.friendListType = ExternalData.FriendListType.Request; sm.LoadScene( SceneList.SceneFriend, TransitMode.Friend_Top_Request ); break;
		}
	}

	/// <summary> ジュエル購入へ (年齢未登録なら年齢確認から) </summary>
	public void ToJewelPurchase()
	{
		// The current scene name is compared with the battle scene's string form, so a purchase
		// started in battle uses the battle variants of the pages.
		bool isBattle = sm.nowScene.scene == SceneList.SceneBattle.ToStringFromEnum();
		// A player who has not registered a birthday goes to the age check before the purchase
		// page.
		if( ed.getBirthdayCondition == ExternalData.BirthdayCondition.None )
		{
			sm.TransitTo( isBattle ? TransitMode.Battle_Shop_AgeConfirm : TransitMode.Shop_AgeConfirm );
		}
		else
		{
			sm.TransitTo( isBattle ? TransitMode.Battle_Shop_JewellPurchase : TransitMode.Shop_JewellPurchase );
		}
	}

	/// <summary> ジュエル不足の確認。はいでジュエル購入、いいえで _callback </summary>
	public void CheckJewellPurchaseDialog( CommonManager.CommonDialogType _type, Action _callback )
	{
		// Yes closes the dialog and loads the shop's purchase check, and _callback is not called;
		// no closes the dialog and then calls _callback.
		cm.OpenCommonDialog( _type, ( Action close ) => {
			close();
			sm.LoadScene( SceneList.SceneShop, TransitMode.Shop_CheckJewellPurchase );
		}, ( Action close ) => {
			close();
			if( _callback != null ){ _callback(); }
		} );
	}

	/// <summary> ジュエルの商品を買う (サーバーの確認、ストアの購入、サーバーの検証、消費) </summary>
	public void OnClickSelectPurchase( string _productId )
	{
		// The steps nest as callbacks: server check, then store purchase with the token from the
		// check, then server verification, then consumption; a non-OK status at the check or
		// verify step ends the chain with no further step.
		nm.AndroidCheck( _productId, 0, ( Net.CommonData checkRes ) => {
			if( (StatusCode)checkRes.status_code != StatusCode.OK ){ return; }
			pm.productManager.PurchaseAndroid( _productId, nm.androidCheckData.token, ( GooglePurchase purchase ) => {
				// A null purchase is treated as a cancel: the connecting indicator closes and the
				// cancel dialog opens.
				if( purchase == null )
				{
					cm.ConnectClose();
					cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.ShopPurchaseCancel, ( Action close ) => { close(); } );
					return;
				}
				nm.AndroidVerify( purchase.originalJson, purchase.signature, ( Net.CommonData verifyRes ) => {
					if( (StatusCode)verifyRes.status_code != StatusCode.OK ){ return; }
					// consumeProduct is called only after verification returns OK.
					GoogleIAB.consumeProduct( purchase.productId );
					cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.ShopPurchaseSuccess, ( Action close ) => { close(); } );
				} );
			} );
		} );
	}

	/// <summary> キャラ一覧が満杯なら満杯ダイアログを出してtrue (閉じたら _callback) </summary>
	public bool CheckCharaListFull( Action _callback = null )
	{
		// The list is full when the count reaches the max, e.g. 300 charas with a max of 300 opens
		// the dialog and returns true, while 299 returns false with no dialog.
		if( ed.userCharas.Count < ed.getCharaListMax ){ return false; }
		// The three actions are the sell, extend-list and mix buttons; _callback is handed to the
		// dialog to run when it closes.
		cm.OpenCharaListFullDialog(
			() => sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_SellAddMulti ),
			() => sm.LoadScene( SceneList.SceneShop, TransitMode.Shop_UnitListExtend ),
			() => sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_MixSelect ),
			_callback );
		return true;
	}

	/// <summary> スキルビューワー (詳細のユニット) </summary>
	public void OnClickStartSkillViewer()
	{
		// The viewer's unit and mode are stored before loading because the viewer scene reads them
		// from ed.
		ed.skillViewerUnitData = ed.getDetailUnitData;
		ed.skillViewerMode = TransitMode.SkillViewer_PageSkillView;
		sm.LoadScene( SceneList.SceneSkillViewer, TransitMode.SkillViewer_PageSkillView );
	}

	/// <summary> 奥義ビューワー (_unit が null なら詳細のユニット) </summary>
	public void OnClickStartSSkillViewer( Unit _unit )
	{
		ed.skillViewerUnitData = _unit ?? ed.getDetailUnitData;
		ed.skillViewerMode = TransitMode.SkillViewer_PageSSkillView;
		sm.LoadScene( SceneList.SceneSkillViewer, TransitMode.SkillViewer_PageSSkillView );
	}

	/// <summary> ステータス比較 (ミッション) </summary>
	public void OnClickMissionStatusButton( Net.CharaData[] _charas )
	{
		// Only the battle mode for the status comparison is stored.
		ed.paramMode = GameConfig.BattleMode.Normal;
	}

	/// <summary> ステータス比較 (リーグ) </summary>
	public void OnClickLeagueStatusButton( Net.CharaData[] _charas )
	{
		ed.paramMode = GameConfig.BattleMode.League;
	}

	/// <summary> ガシャ結果から抜ける (ガシャトップへ) </summary>
	public void ExitGashaEvent()
	{
		sm.LoadScene( SceneList.SceneGacha, TransitMode.Gasha_Top );
	}

	/// <summary> 特効キャラ一覧 (ステージ付き) を開き直す </summary>
	public void ReopenTokkouCharaListWithStage()
	{
		cm.OpenTokkouCharaListWithStage( false );
	}

	/// <summary> ユニット一覧を今の並びで作り直す </summary>
	public void RefreshUnitList( SceneList _scene )
	{
		// The page is rebuilt by transiting the cached page to its own current mode; if the scene
		// has no cached page, nothing happens.
		ManagerPageBase mpb = sm.GetSceneCache( _scene );
		if( mpb != null ){ mpb.TransitPage( mpb.transitMode ); }
	}

	/// <summary> 極限Lvの隊の一覧を作り直す </summary>
	public void RefreshUnitTowerList( SceneList _scene )
	{
		RefreshUnitList( _scene );
	}

	#endregion

	///===========================================================================

	#region ミッション

	/// <summary> ステージを選ぶ </summary>
	public void SetSelectStageData( int _index, StageData _stageData, Action _callback )
	{
		// Category, index, id and public id go into userInfo, and the mission label is built from
		// the "STAGE" language text followed by the stage's public id.
		ed.userInfo.stageTypeIndex = _stageData.category;
		ed.userInfo.stageIndex = _index;
		ed.userInfo.stageId = _stageData.id;
		ed.userInfo.stagePublicId = _stageData.publicID;
		ed.userInfo.selectMissionData.SetStageData( _stageData.id, _stageData.publicID, ed.GetLanguageData( "STAGE" ) + _stageData.publicID,
			ed.GetLanguageData( _stageData.langStageNameId ), ed.GetStageCategoryId( _stageData.id ) );
		if( _callback != null ){ _callback(); }
	}

	/// <summary> ミッションを選ぶ </summary>
	public void SetSelectMissionData( uint _missionId, Action _callback )
	{
		// The selection is stored and saved before the stamina check, so it stays in place even
		// when the player is sent to stamina recovery.
		MissionInfo missionInfo = ed.GetMissionInfo( _missionId );
		ed.userInfo.missionId = _missionId;
		ed.userInfo.selectMissionData.SetMissionData( (int)_missionId, ed.IsMissionClear( _missionId ), missionInfo.publicID,
			ed.GetLanguageData( missionInfo.langMissionTitleId ), ed.GetSubMissionProgress( _missionId ), false );
		ed.userInfo.Save();
		// スタミナが足りなければスタミナ回復へ
		if( ed.getSelectMissionStamina > ed.getStamina ){ sm.TransitTo( TransitMode.Mission_StaminaRecovery ); return; }
		// Reached only when the cost does not exceed the current stamina: a cost of 10 with
		// exactly 10 stamina passes, while 11 sends the player to recovery and skips the callback.
		if( _callback != null ){ _callback(); }
	}

	/// <summary> ソロを選ぶ (助っ人選択へ、選んだ助っ人で編成画面へ) </summary>
	public void OnClickSoloMode()
	{
		// Solo goes through the friend scene in support-select mode; the chosen helper is later
		// read from ed.userInfo.friendData.
		ed.SetMissionPlayMode( ExternalData.MissionPlayMode.Solo );
		ed.friendListType = ExternalData.FriendListType.FriendSelect;
		sm.LoadScene( SceneList.SceneFriend, TransitMode.Friend_Top_Support );
	}

	/// <summary>
	/// Unlike guest mode, host mode sets no connect caller.
	/// </summary>
	public void OnClickMultiMode()
	{
		ed.SetMissionPlayMode( ExternalData.MissionPlayMode.MultiHost );
		sm.LoadScene( SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting );
	}

	public void OnClickMultiGuestMode()
	{
		ed.SetMissionPlayMode( ExternalData.MissionPlayMode.MultiGuest );
		// SetupBattleOkMulti reads connectCaller to tell mail guests, who go to the mail's room,
		// from guests who search.
		mm.connectCaller = MultiplayManager.CallerType.SelectPlayMode;
		sm.LoadScene( SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_mode_Setting );
	}

	/// <summary> ソロでミッション開始 (編成の助っ人で startsolo、成功でバトルローダーへ) </summary>
	public void OnClickSelectMissionStageSolo()
	{
		// With no helper chosen, an empty FriendData is used, so its default field values are
		// sent.
		Net.FriendData support = ed.userInfo.friendData ?? new Net.FriendData();
		uint missionId = (uint)ed.userInfo.selectMissionData.mission_id;
		nm.StartSolo( missionId, new ushort[0], support.player_id, support.chara_id, support.chara_level, support.skill_level,
			support.ability_count, support.luck, 0u, ( res ) => {
				// A failing status leaves the player on the current screen.
				if( NetworkManager.IsMissionResponseOk( (StatusCode)res.status_code ) )
				{
					sm.LoadScene( SceneList.SceneBattleLoader, TransitMode.BattleLoader_PageTop );
				}
			} );
	}

	/// <summary> マルチ (親) でミッション開始 (部屋のゲストと startmultihost、成功でゲストにそれぞれの開始情報を送ってバトルローダーへ) </summary>
	public void OnClickSelectMissionStageMultiHost()
	{
		// Every player in the room except the local one is a guest; each UserId must be a decimal
		// number, because ulong.Parse throws on anything else.
		uint missionId = (uint)ed.userInfo.selectMissionData.mission_id;
		List<ulong> guests = new List<ulong>();
		foreach( ExitGames.Client.Photon.LoadBalancing.Player player in mm.CurrentRoom.Players.Values )
		{
			if( player != mm.LocalPlayer ){ guests.Add( ulong.Parse( ( (MultiplayPlayer)player ).UserId ) ); }
		}
		nm.StartMultiHost( missionId, new ushort[0], guests.ToArray(), ( res ) => {
			if( !NetworkManager.IsMissionResponseOk( (StatusCode)res.status_code ) ){ return; }
			// After an OK start the room moves to battle, and the host sends the serialized guest
			// info list with a random number from 1 to int.MaxValue minus 1; guests pick the list
			// up in UpdateMultiRoom and read their own entry in ReceiveGuestInfoList.
			mm.StandbyToBattle();
			mm.SendGuestInfoList( StringUtil.Serialize( ( (NetworkManager.ResStartMultiHost)res ).guest_player_info_list, false ), (uint)UnityEngine.Random.Range( 1, int.MaxValue ) );
			sm.LoadScene( SceneList.SceneBattleLoader, TransitMode.BattleLoader_PageTop );
		}, ( res ) => {} );
	}

	/// <summary> マルチ (子) でミッション開始 (成功で敵セットを置いてバトルローダーへ) </summary>
	public void OnClickSelectMissionStageMultiGuest()
	{
		// The flag is cleared before the request, so CheckReceiveMissionDataGuest reports only
		// data that arrives after this start.
		isReceiveMissionDataGuest = false;
		nm.StartMultiGuest( ( res ) => {
			if( !NetworkManager.IsMissionResponseOk( (StatusCode)res.status_code ) ){ return; }
			mm.StandbyToBattle();
			// The battle loader opens only after the coroutine has read every map's enemy set.
			StartCoroutine( LoadGuestBattle() );
		}, ( res ) => {} );
	}

	/// <summary> The guest's start carries no enemy sets (the battle reads ed.userInfo.enemySets, else the last solo
	/// start's): each map's first, as the league's battle setup takes them for a battle both devices play. The battle mode
	/// is co-op, set before the save as the host's start sets it (else the battle is a solo one and its result resultsolo). </summary>
	private System.Collections.IEnumerator LoadGuestBattle()
	{
		List<uint> mapList = ed.GetMissionInfo( (uint)ed.userInfo.selectMissionData.mission_id ).mapList;
		// One entry per map: a mission with 3 maps gets 3 enemy set ids, each the first set listed
		// in that map's info.
		uint[] enemySets = new uint[ mapList.Count ];
		for( int i = 0; i < mapList.Count; i++ )
		{
			// A for loop's variable is shared by every closure, so the copy fixes each callback to
			// its own slot.
			int index = i;
			// Each map must list at least one enemy set, because index 0 is read without a check.
			yield return StartCoroutine( AssetBundleResource.ABRManager.instance.LoadMapInfo( mapList[ i ], ( mi ) => { enemySets[ index ] = (uint)mi.enemySetList[ 0 ].enemySetId; } ) );
		}
		ed.userInfo.enemySets = enemySets;
		ed.battleMode = GameConfig.BattleMode.Multi;
		ed.userInfo.Save();
		sm.LoadScene( SceneList.SceneBattleLoader, TransitMode.BattleLoader_PageTop );
	}

	/// <summary> 極限Lvのバトル開始 </summary>
	public void StartTowerBattle()
	{
		// スタミナが足りなければスタミナ回復へ
		if( ed.getSelectMissionStamina > ed.getStamina ){ sm.TransitTo( TransitMode.Tower_StaminaRecovery ); return; }
		// On success this goes straight to the battle scene's main page, without the battle loader
		// that mission starts use; a failing status leaves the player on the tower page.
		nm.StartSRoad( ed.selectedTowerMissionId, ed.GetTowerTeamAllCharaNos(), ( res ) => {
			if( NetworkManager.IsMissionResponseOk( (StatusCode)res.status_code ) )
			{
				sm.LoadScene( SceneList.SceneBattle, TransitMode.Battle_Main );
			}
		} );
	}

	/// <summary> アリーナの対戦相手を選んでバトルへ </summary>
	public void OnClickArenaConfirm_StartBattleButton( Net.PvPOopponentData _opponentData )
	{
		sm.LoadScene( SceneList.SceneBattle, TransitMode.Battle_Main );
	}

	#endregion

	///===========================================================================

	#region キャラ選択

	/// <summary> ユニット選択: 助っ人選択ではそのユニットを助っ人にして戻り、1体選ぶ画面ではそのユニットで次の画面 (詳細・合成・進化・限界突破) へ、複数選ぶ画面では選択を切り替えて表示を更新 (選ばれたらtrue) </summary>
	public bool OnClickSelectChara( UnitIconBase _icon, int _index )
	{
		// In helper selection the icon's chara_no becomes the helper, and the parameterless
		// LoadScene takes the player back.
		if( ed.transitParam.to == (uint)TransitMode.Unit_HelperSelect || ed.transitParam.to == (uint)TransitMode.Unit_HelperSelect_Location )
		{
			ed.helperCharaNo = _icon.charaData.chara_no;
			sm.LoadScene();
			return true;
		}
		// The open selection page comes from ed.transitParam.to; next and to are worked out for
		// every mode but used only by the four single-pick modes.
		TransitMode mode = (TransitMode)ed.transitParam.to;
		Unit unit = ed.GetUnit( _icon.id );
		// Unit_Top leads to the unit detail, Unit_MixSelect to the mix scene, and every other
		// mode, ExceedLimitSelect included, to the evolve scene.
		SceneList next = mode == TransitMode.Unit_Top ? SceneList.SceneUnitDetail : mode == TransitMode.Unit_MixSelect ? SceneList.SceneMix : SceneList.SceneEvolve;
		// For evolve selection the page depends on the unit: Evolve_Top if normal evolution is
		// open, otherwise BlazingEvolve_Top if the second evolution is, otherwise
		// RevertEvolve_Top.
		TransitMode to = mode == TransitMode.Unit_Top ? TransitMode.UnitDetail_Status : mode == TransitMode.Unit_MixSelect ? TransitMode.Mix_Top
			: mode == TransitMode.Unit_ExceedLimitSelect ? TransitMode.ExceedLimit_Top : unit.IsEvoMixEnabled ? TransitMode.Evolve_Top
			: unit.IsEvo2MixEnabled ? TransitMode.BlazingEvolve_Top : TransitMode.RevertEvolve_Top;
		switch( mode )
		{
			case TransitMode.Unit_Top: case TransitMode.Unit_MixSelect: case TransitMode.Unit_EvolveSelect: case TransitMode.Unit_ExceedLimitSelect:
				// a stacked material has no chara_no: it goes by its id, as the home's sample unit does
				if( ed.GetPlayerCharaData( _icon.charaNo ) != null ){ ed.SetSelectCharaData( _icon.charaNo ); }
				else{ ed.SetSelectCharaData( _icon.id ); }
				sm.LoadScene( next, to );
				return true;
		}
		// The cast gives null when the current scene's page manager is not a UnitPageManager.
		UnitPageManager upm = sm.GetNowSceneCache() as UnitPageManager;
		if( mode == TransitMode.Unit_TowerAddMulti )
		{
			// 他の塔チームにいるユニットは確認してから (はいで選択に加わる)、ほかは空いている最初の位置 (1〜6) へ
			int teamNo = ed.GetTowerTeamContainsCharacter( _icon.charaNo );
			// The dialog opens only for a unit not yet picked that sits in a tower team other than
			// the current one: with team 2 open, a unit in team 3 needs confirmation, while one in
			// team 2 or in no team (0) is toggled directly; false means nothing was picked yet.
			if( !ed.IsExistSelectChara( _icon ) && teamNo != 0 && teamNo != ed.currentTowerTeamNo ){ upm.OpenTowerConfirmAddMulti( _icon, _index ); return false; }
			// _index is passed by reference, so the tower selection can change the slot.
			bool towerSelected = ed.SelectTowerTeamCharacterData( _icon, ref _index );
			upm.UpdateUnitTowerAddMulti();
			return towerSelected;
		}
		// A click toggles: true adds an icon that is not in the list, false removes one that is.
		bool selected = !ed.IsExistSelectChara( _icon );
		if( selected && ( mode == TransitMode.Unit_LeagueAddMulti || mode == TransitMode.Unit_LocationAddMulti ) )
		{
			// リーグチーム (1〜6)・ミッションチーム (1〜5) は空いている最初の位置へ
			_index = Enumerable.Range( 1, mode == TransitMode.Unit_LeagueAddMulti ? GameConfig.LEAGUE_BRIGADE_UNIT_MAX : GameConfig.LOCATION_UNIT_MAX ).FirstOrDefault( l => !ed.selectCharaList.Exists( c => c.location_id == l ) );
			// FirstOrDefault gives 0 when every slot from 1 to the max is taken, e.g. all six
			// league slots, so the pick is refused; with slots 1, 2 and 4 taken, the search gives
			// 3.
			if( _index == 0 ){ return false; }
		}
		// Removal goes by icon, so _index does not matter on that path.
		if( selected ){ ed.AddSelectCharaData( _icon, _index ); }
		else{ ed.RemoveSelectChara( _icon ); }
		// Only the page that matches the mode is refreshed; other modes refresh nothing here.
		if( mode == TransitMode.Unit_LeagueAddMulti ){ upm.UpdateUnitLeagueAddMulti(); }
		if( mode == TransitMode.Unit_LocationAddMulti ){ upm.UpdateUnitAddMulti(); }
		if( mode == TransitMode.Unit_MixAddMulti ){ upm.UpdateUnitMixAddMulti(); }
		if( mode == TransitMode.Unit_SellAddMulti ){ upm.UpdateUnitSellMulti(); }
		return selected;
	}

	/// <summary> 選んだキャラを現在のチームの位置 (1〜5 が member1〜5) に置いて戻る </summary>
	public void OnClickAddMultiCommit()
	{
		ed.RemoveAllCurrentTeamCharaNos();
		// Each location_id is turned into a team index: 1 to 4 become 0 to 3, and 5 stays 5.
		foreach( ExternalData.SelectUICharaData chara in ed.selectCharaList ){ ed.AddTeamCharaNo( chara.location_id == 5 ? 5 : chara.location_id - 1, chara.chara_no ); }
		sm.LoadScene();
	}
	public void OnClickPvPAddMultiCommit() { sm.LoadScene(); }
	public void OnClickMixAddMultiCommit() { sm.LoadScene(); }
	/// <summary> 選んだキャラを売る: レア3以上があれば警告、売却確認のあと売却し、売却画面へ戻る </summary>
	public void OnClickSellAddMultiCommit()
	{
		// The same title text is used by both the rare warning and the sell confirmation.
		UnitPageManager upm = sm.GetNowSceneCache() as UnitPageManager;
		string title = ed.GetLanguageData( "common_name_14" );
		// back returns to the sell page after a cancel, a failed sale or a successful one.
		Action back = () => sm.TransitTo( TransitMode.Unit_SellAddMulti );
		// Once the player confirms, the sale sends the selected chara numbers, material numbers
		// and the coin total shown.
		Action confirm = () => upm.pageSellConfirm.Open( ed.GetSelectRareMaterials(), title, ed.getSellCoin.ToString(), () =>
		{
			nm.Sale( ed.selectCharaNoList.ToArray(), ed.selectMaterialNoList, ed.getSellCoin, ( Net.CommonData res ) =>
			{
				// On a failing status the selection is left as it was, so the player returns to
				// the same picks.
				if( !NetworkManager.IsConflictResponseOk( (StatusCode)res.status_code ) ){ back(); return; }
				// The selection is cleared before the page is refreshed, so the icons and the sell
				// list show nothing picked.
				ed.ClearAllSelectCharaData();
				back();
				upm.pageTop.SetUnitIcons();
				upm.UpdateUnitSellMulti();
			} );
		}, back );
		// Any selected material at SR or above opens the rare warning first, and its OK leads into
		// the normal confirmation; with none, the confirmation opens directly.
		List< Net.CharaMaterialData > rares = ed.GetSelectRareMaterials( Rare.SR );
		if( rares.Count > 0 ){ upm.pageSellRareConfirm.Open( rares, title, string.Format( ed.GetLanguageData( "system_791" ), Rare.SR ), confirm, back ); }
		else{ confirm(); }
	}
	/// <summary> 選んだキャラを選択中の塔チームの位置 (1〜6) に置いて (他のチームからは外して) 保存し戻る </summary>
	public void OnClickTowerAddMultiCommit()
	{
		// The current team is emptied, then refilled from a list of TOWER_BRIGADE_UNIT_MAX zeros,
		// so slots with no pick stay 0.
		ed.RemoveAllTowerTeamCharaNos( ed.currentTowerTeamNo );
		List< ulong > charaNos = new List< ulong >( new ulong[ GameConfig.TOWER_BRIGADE_UNIT_MAX ] );
		// Each pick leaves whatever tower team held it and goes to index location_id minus 1, e.g.
		// location 1 fills index 0; location ids must therefore be between 1 and the max.
		ed.selectCharaList.ForEach( chara => { ed.RemoveTowerTeamCharaData( chara.chara_no ); charaNos[ chara.location_id - 1 ] = chara.chara_no; } );
		ed.SetTowerTeamCharaDatas( charaNos, ed.currentTowerTeamNo );
		sm.LoadScene();
	}
	/// <summary> 選んだキャラを選択中のリーグチームの位置に置いて戻る </summary>
	public void OnClickLeagueAddMultiCommit()
	{
		// The current league team is emptied first, so units that are no longer picked drop out of
		// it.
		ed.RemoveAllCurrentLeagueTeamCharaNos();
		foreach( ExternalData.SelectUICharaData chara in ed.selectCharaList ){ ed.SetLeagueTeamLocation( chara.chara_no, chara.location_id ); }
		sm.LoadScene();
	}

	/// <summary> 選択を全部外して _callback (表示の更新) </summary>
	public void OnClickAddMultiUnitsClear( Action _callback ) { ed.ClearAllSelectCharaData(); _callback(); }
	/// <summary>
	/// These clear handlers call _callback without a null check, so callers must pass one.
	/// </summary>
	public void OnClickMixAddMultiUnitsClear( Action _callback ) { ed.ClearAllSelectCharaData(); _callback(); }
	public void OnClickSellAddMultiUnitsClear( Action _callback ) { ed.ClearAllSelectCharaData(); _callback(); }
	public void OnClickAddMultiTowerUnitsClear( Action _callback ) { ed.ClearAllSelectCharaData(); _callback(); }
	public void OnClickAddMultiLeagueUnitsClear( Action _callback ) { ed.ClearAllSelectCharaData(); _callback(); }

	/// <summary> 隊をまとめて入れ替え (ユニット一覧へ) </summary>
	public void OnClickUnitMemberAllChangeButton() { ed.SetUnitAddMultiDeckMembers(); sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_LocationAddMulti ); }
	public void OnClickUnitTowerMemberAllChangeButton() { ed.SelectTowerTeamAllCharacterDatas(); sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_TowerAddMulti ); }
	public void OnClickUnitLeagueMemberAllChangeButton() { ed.SelectLeagueTeamAllCharacterDatas(); sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_LeagueAddMulti ); }

	/// <summary> プレゼントを受け取る (_receive を呼ぶ) </summary>
	public void OnClickSelectPresent( InfiniteScrollPresentBoxListItem _item, Action _receive )
	{
		_receive();
	}

	#endregion

	///===========================================================================

	#region ビギナー

	/// <summary> ビギナーアイコンを親の位置に置く (ランクが対象外なら置かない) </summary>
	public GameObject CreateBeginnerIcon( Transform _parent, Vector3 _position, uint _rank, CommonParameters _param, GameObject _prefab, GameConfig.ObjectLayer _layer )
	{
		// Nothing is created for a null prefab or for a rank at or above the limit: with a limit
		// of 30, rank 29 gets the icon and rank 30 does not.
		if( _prefab == null || _rank >= _param.beginnerMaxPlayerRank ){ return null; }
		// NGUITools.AddChild makes the icon a child of the parent; its local position and layer
		// are then set.
		GameObject icon = NGUITools.AddChild( _parent.gameObject, _prefab );
		icon.transform.localPosition = _position;
		icon.layer = (int)_layer;
		return icon;
	}

	/// <summary> ミッション一覧の行にビギナーアイコン </summary>
	public void CreateMissionListBeginnerIcon( int _stageId, uint _rank, GameObject _parent, List< BeginnerSignData > _signs, CommonParameters _param, InfiniteScrollEventMissionListItem.Mission _mission, GameObject _prefab )
	{
		// The icon goes at the row's origin on the main app layer.
		CreateBeginnerIcon( _parent.transform, Vector3.zero, _rank, _param, _prefab, GameConfig.ObjectLayer.AppMainLayer );
	}

	/// <summary> ステージ一覧の行にビギナーマーク </summary>
	public void CreateStageBeginnerMark( StageData _stageData, List< BeginnerSignData > _signs, CommonParameters _param, Transform _parent, uint _rank, GameObject _prefab )
	{
		CreateBeginnerIcon( _parent, Vector3.zero, _rank, _param, _prefab, GameConfig.ObjectLayer.AppMainLayer );
	}

	/// <summary> ビギナーアチーブメント (チュートリアルのカテゴリ) の一覧を開く </summary>
	public void OpenBeginnerAchievement()
	{
		// The achievement list is fetched first; the tutorial category is stored and the scene
		// loads only on an OK status.
		nm.AchievementList( res =>
		{
			if( !NetworkManager.IsConflictResponseOk( (StatusCode)res.status_code ) ){ return; }
			ed.achieveCategory = (int)ShinobiAchievementsAsset.AchievementsCategory.Tutorial;
			sm.LoadScene( SceneList.SceneAchievements, TransitMode.Achievements_PageListNotAchieved );
		} );
	}

	#endregion

	///===========================================================================

	#region ポップアップ

	/// <summary> シーンが変わる時に順番待ちを空にする </summary>
	public void InitializePOPUP()
	{
		// Pending actions are dropped without being run; the start flag is not touched.
		popupQueue.Clear();
	}

	/// <summary> ポップアップを順番待ちに入れる </summary>
	public void EnqueuePOPUP_Action( Action _open )
	{
		popupQueue.Enqueue( _open );
	}

	/// <summary> 今のポップアップを閉じて、次のを出す (無ければホームのポップアップは終わり) </summary>
	public void DequeuePOPUP_Action( Action _close = null )
	{
		if( _close != null ){ _close(); }
		// Each action opens one popup, and that popup's close path must call this method again for
		// the next one to open; an empty queue marks the home popups as done.
		if( popupQueue.Count > 0 ){ popupQueue.Dequeue()(); }
		else { isEndHomePopupAction = true; }
	}

	/// <summary> ホームのポップアップを順番待ちに入れて出し始める: お知らせ、毎日の説明 (閉じると一度の説明へ)、くじの当選 (閉じると説明へ。無ければ説明)、
	/// 期限の近いガシャチケット、期限の近い限定母石。どれも出す時に自分の条件を見る </summary>
	public void POPUP_StartQueues()
	{
		TutorialManager tm = SingleObject< TutorialManager >.instance;
		// The order of the enqueue calls is the order the popups appear.
		if( tm.tpm.IsOpenNowNewsWindow() ){ EnqueuePOPUP_Action( tm.tpm.OpenNowNewsWindow ); }
		EnqueuePOPUP_Action( tm.tpm.OpenNowDailyOnceDescriptionWindow );
		// A lottery win and the one-time description never queue together; the win takes priority.
		if( ed.getLotteryId > 0 ){ EnqueuePOPUP_Action( () => tm.OpenLotteryWinDisplay( ed.GetLotteryWinMessage() ) ); }
		else if( tm.tpm.IsOpenNowDescriptionWindow() ){ EnqueuePOPUP_Action( tm.tpm.OpenNowDescriptionWindow ); }
		// DequeuePOPUP_Action fits both dialog buttons, so either button closes the dialog through
		// its close argument and opens the next popup.
		if( ed.CheckCloseToExpireGashaTicket() ){ EnqueuePOPUP_Action( () => cm.OpenCommonDialog( CommonManager.CommonDialogType.DeadlineCloseTicketPop, DequeuePOPUP_Action, DequeuePOPUP_Action ) ); }
		bool isGemExpire = false;
		// The flags are combined with OR, so a single limited gem near expiry queues one dialog
		// for all of them.
		foreach( Net.JewelLimitedData gem in ed.userInfo.playerData.u_jewel_limited.Values ){ isGemExpire |= ed.CheckCloseToExpireGemLimited( gem.jewel_limited_id ); }
		if( isGemExpire ){ EnqueuePOPUP_Action( () => cm.OpenCommonDialog( CommonManager.CommonDialogType.DeadlineCloseGemLimited, DequeuePOPUP_Action, DequeuePOPUP_Action ) ); }
		// This only sets flags; Update opens the first popup later.
		StartQueues();
	}

	/// <summary> リーグトップのポップアップ: リーグのフレームが変わっていればその知らせ </summary>
	public void POPUP_StartLeagueQueues()
	{
		Net.RtPvP2FrameInfoData frame = ed.getFrameInfoData;
		// The frame window's close calls DequeuePOPUP_Action without a close action, so the window
		// is left to close itself.
		if( ed.userInfo.UpdateLeagueFrameId( frame ) ){ EnqueuePOPUP_Action( () => cm.OpenChangeFrameInfoWindow( frame, () => DequeuePOPUP_Action() ) ); }
		StartQueues();
	}

	public void POPUP_StartAchievementQueues() { StartQueues(); }

	/// <summary> 出し始めは通信中の表示が閉じてから (閉じる時に共通ダイアログも閉じるので) </summary>
	private void StartQueues()
	{
		// Calling this again before Update runs only sets the flag again, so the queue still
		// starts once.
		isEndHomePopupAction = false;
		isStartPopup = true;
	}

	public void ResetEndHomePopupAction()
	{
		isEndHomePopupAction = false;
	}

	#endregion

	///===========================================================================

	#region マルチ

	/// <summary> 協力プレイで部屋に入っているか (マルチの接続の状態から。リーグはマッチングの更新が決める)。部屋では参加情報を送り合う </summary>
	void Update()
	{
		// This runs every frame in every mode and opens the first queued popup on the first frame
		// the connecting indicator is closed.
		if( isStartPopup && !sm.isConnectOpen ){ isStartPopup = false; DequeuePOPUP_Action(); }
		ExternalData.MissionPlayMode mode = ed.GetMissionPlayMode();
		// Outside co-op modes isInRoom is not touched here, so for the league it stays under the
		// matching code.
		if( mode != ExternalData.MissionPlayMode.MultiHost && mode != ExternalData.MissionPlayMode.MultiGuest ){ return; }
		// The multiplay manager's instance is checked before its client and player state are read.
		isInRoom = SingleObject<MultiplayManager>.isInstance && mm.Client != null && mm.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered;
		if( isInRoom && mm.CurrentRoom != null ){ UpdateMultiRoom( mode == ExternalData.MissionPlayMode.MultiHost ); }
	}

	/// <summary> 協力プレイの部屋: 子は自分の参加情報 (名前・ランク・チームの2体) を送り、親のマルチプレイヤーリストを受け取る。
	/// 親は部屋にいるゲストの参加情報をリストにして (抜けたゲストは外す)、変わったら部屋に送る </summary>
	private void UpdateMultiRoom( bool _isHost )
	{
		if( !_isHost )
		{
			// A guest sends its join data only while its own DataJson is empty, so it goes out
			// once.
			if( string.IsNullOrEmpty( mm.LocalPlayer.DataJson ) ){ mm.SendDataJson( MultiplayManager.JsonDataKind.MultiPlayerList, ed.SerializeMultiJoinGuestData ); }
			MultiplayManager.JsonDataKind kind;
			// The host's data decides the action: a player list replaces ed.multi_player_list, and
			// a guest info list is passed to ReceiveGuestInfoList; other kinds are ignored.
			string json = mm.GetDataJsonFromHost( out kind );
			if( kind == MultiplayManager.JsonDataKind.MultiPlayerList ){ ed.multi_player_list = ed.DeserializeMultiPlayerList( json ); }
			if( kind == MultiplayManager.JsonDataKind.GuestInfoList ){ ReceiveGuestInfoList( json ); }
			return;
		}
		// The list is serialized before and after the update, and it is sent only when the two
		// strings differ.
		string before = ed.SerializeMultiPlayerList();
		List<string> inRoom = new List<string>();
		foreach( MultiplayPlayer player in mm.CurrentRoom.Players.Values )
		{
			// The local player and any data without a "{" are skipped; Substring drops whatever
			// comes before the first "{" so only the JSON is read.
			string json = player.ID == mm.LocalPlayer.ID ? null : player.DataJson;
			if( string.IsNullOrEmpty( json ) || json.IndexOf( "{" ) < 0 ){ continue; }
			inRoom.Add( player.UserId );
			ed.AddMultiGuestData( json.Substring( json.IndexOf( "{" ) ) );
		}
		// The keys are copied into a new list because entries are removed from the dictionary
		// while looping.
		foreach( string guestId in new List<string>( ed.multi_player_list.multi_guest.Keys ) )
		{
			// A guest that has left, or whose data has no JSON yet, is removed, e.g. when guest C
			// leaves a room of host A and guests B and C, C's entry goes and the shorter list is
			// sent.
			if( !inRoom.Contains( guestId ) ){ ed.RemoveMultiGuestData( guestId ); }
		}
		string after = ed.SerializeMultiPlayerList();
		if( after != before ){ mm.SendDataJson( MultiplayManager.JsonDataKind.MultiPlayerList, after ); }
	}

	/// <summary> 子: 親の開始 (startmultihost) で届いたゲスト情報リストから自分の開始情報 (hash とドロップ) を受け取る </summary>
	private void ReceiveGuestInfoList( string _json )
	{
		// The list is keyed by player id as a string; if it cannot be read or has no entry for
		// this player, the received flag stays false.
		Dictionary<string, Net.GuestPlayerinfoData> list = StringUtil.Deserialize<Dictionary<string, Net.GuestPlayerinfoData>>( _json, false );
		Net.GuestPlayerinfoData own;
		if( list == null || !list.TryGetValue( ed.getPlayerId.ToString(), out own ) ){ return; }
		ed.userInfo.hash = own.hash;
		// Drop lists are replaced only when present, so a missing list leaves the earlier data in
		// place.
		if( own.drop_units != null ){ ed.userInfo.dropUnitsData = new List<Net.DropUnitData>( own.drop_units ); }
		if( own.drop_gems != null ){ ed.userInfo.dropGemsData = new List<Net.DropGemData>( own.drop_gems ); }
		isReceiveMissionDataGuest = true;
	}

	/// <summary> マルチの接続が切れていれば (ゲームが止めたのでなく、マルチのスレッドが止まっていれば) _callback で抜けてfalse </summary>
	public bool CheckConnectMulti( Action _callback = null, bool _isDialog = true )
	{
		// True means no disconnect is reported: the manager failed, there is no client, or its
		// update thread is running; only a live client with a stopped thread runs the callback and
		// returns false.
		if( mm.isFailed || mm.Client == null || mm.Client.IsUpdateThreadActive ){ return true; }
		if( _callback != null ){ _callback(); }
		return false;
	}

	/// <summary> 部屋一覧を取れなければ _callback で抜けてfalse </summary>
	public bool CheckRoomList( Action _callback )
	{
		// True unless the manager has failed, and only that failure runs the callback.
		if( !mm.isFailed ){ return true; }
		if( _callback != null ){ _callback(); }
		return false;
	}

	/// <summary> 部屋IDでロビーにつなぐ </summary>
	public bool ConnectMultiGuest( string _roomId )
	{
		return mm.ConnectStart( _roomId );
	}

	/// <summary> リーグのロビーにつなぐ。つないだ後はマルチの更新 (UpdateMultiLeague) が部屋を探す・作る </summary>
	public void ConnectMultiLeague( string _lobbyId )
	{
		// Six matching flags are reset for the new search; isMatching1stTime and forceCPUBattle
		// keep their values.
		isInRoom = isMatchingFinished = isMatchingCpu = isCPUTimeOut = notFountTargetRoom = isReceiveTokkouStartTime = false;
		// The tick count restarts, so the friend-battle lobby waits for a fresh room list before
		// it reports a missing room.
		leagueLobbyTicks = 0;
		mm.ConnectStart( _lobbyId );
		// Matching starts in the guest phase, so existing rooms are searched before this player
		// hosts one.
		mm.ChangeLeagueMatchingPhase( MultiplayManager.MatchingPhase.PhaseGuest );
		mm.SetUpdateCallback( UpdateMultiLeague );
	}

	/// <summary> ロビーに入ってからの更新回数 (部屋一覧が届くのを1回待つ) </summary>
	private int leagueLobbyTicks;

	/// <summary>
	/// リーグのマッチング (マルチの更新で呼ばれる): ロビーでは、対戦なら絞込み条件 (MultiLeagueFilter) に合う部屋に入り、
	/// 無ければゲストの待ち時間の後に部屋を作って相手を待つ。好敵手対戦なら親は合言葉の部屋を作り、子は合言葉の部屋に入る
	/// (無ければ notFountTargetRoom)。部屋ではチームを送り合い、相手のチームが届いたら ed.otherLeagueTeam にして isInRoom、
	/// 子は親に "Rph" を送る。
	/// </summary>
	private void UpdateMultiLeague( MultiplayClient _client, object _param )
	{
		// After a failure every update does nothing.
		if( mm.isFailed ){ return; }
		switch( mm.CurrentPlayerState )
		{
			case MultiplayPlayer.ActionStateCode.InLobby:
				// Lobby work stops once a room is known or isInRoom is set.
				if( isInRoom || mm.CurrentRoom != null ){ return; }
				// Only lobby updates count as ticks.
				leagueLobbyTicks++;
				if( ed.isFriendBattle ){ UpdateFriendBattleLobby(); }
				else{ UpdateLeagueLobby(); }
				break;
			case MultiplayPlayer.ActionStateCode.Entered:
			// Prepare and Entered both run the room exchange.
			case MultiplayPlayer.ActionStateCode.Prepare:
				UpdateLeagueRoom();
				break;
		}
	}

	/// <summary> 対戦のロビー: 条件を決め、合う部屋があれば入り、無ければ待ち時間の後に部屋を作る </summary>
	private void UpdateLeagueLobby()
	{
		// The filter is recalculated only after initialization; the first two outputs are
		// discarded, and the level passed is 0 for the first matching and 1 after that.
		if( leaguefilter.isInitialized )
		{
			leaguefilter.SetFilter( ed.myLeagueTeam, mm.CreateRoomCount, isMatching1stTime ? 0 : 1, forceCPUBattle, out _, out _, out isMatchingCpu, out isMatchingFinished, out isCPUTimeOut );
		}
		foreach( MultiplayManager.RoomInfoDataLeague room in leaguefilter.GetFilteredRoomList( mm.RoomInfoList ) )
		{
			// The player's own rooms and rooms no longer listed are skipped, and the first
			// successful join ends the tick.
			if( room.player_id != ed.getPlayerId && mm.RoomInfoList.ContainsKey( room.roomName ) && mm.JoinRoom( mm.RoomInfoList[ room.roomName ], null ) ){ return; }
		}
		// Only a guest-phase search whose waiting time is over creates a room; switching to the
		// host phase makes that happen once.
		if( mm.leagueMatchingPhase != MultiplayManager.MatchingPhase.PhaseGuest || !mm.IsLeagueMatchingPhaseTime ){ return; }
		mm.ChangeLeagueMatchingPhase( MultiplayManager.MatchingPhase.PhaseHost );
		ExternalData.LeagueTeam team = ed.myLeagueTeam;
		// The leader is the first team member, or a default chara when the team is empty.
		Net.CharaData leader = team.teamCharacters != null && team.teamCharacters.Length > 0 && team.teamCharacters[0] != null ? team.teamCharacters[0] : new Net.CharaData();
		mm.CreateRoomForLeague( ed.getPlayerRank, leaguefilter.checkSeasonID, ed.GetLeagueId( team.titleId ), team.titleId, team.winningStreak,
			leader.chara_id, leader.chara_level, (int)leader.exlimit_count, team.totalLevel, (int)ed.selectedLeagueStageId, (int)GameConfig.StageCategory.RTPvPChamp,
			ed.selectedLeagueMissionId, ed.getTeamTrendPoint, leader.grade );
	}

	/// <summary> 好敵手対戦のロビー: 親は合言葉 (無ければ新しく作る) の部屋を作り、子は入力された合言葉の部屋に入る。
	/// 再戦のロビー ("_FR") では、親は前の対戦の部屋と同じ名前の部屋を作り、子はその部屋に入る </summary>
	private void UpdateFriendBattleLobby()
	{
		// A lobby counts as a rematch lobby when its id contains the rematch prefix anywhere.
		bool isRematch = mm.LobbyId.IndexOf( MultiplayManager.LEAGUE_FRIEND_REMATCH_LOBBY_PREFIX ) >= 0;
		if( isRematch && friendBattleMatchingMode == FrienfBattleMatchingMode.Host )
		{
			// In a rematch the host creates a room under the last battle's room name.
			mm.CreateRoomForLeagueFriendBattle( ed.lastFriendBattleRoomName, true );
			return;
		}
		ExternalData.LeagueTeam team = ed.myLeagueTeam;
		Net.CharaData leader = team.teamCharacters != null && team.teamCharacters.Length > 0 && team.teamCharacters[0] != null ? team.teamCharacters[0] : new Net.CharaData();
		if( friendBattleMatchingMode == FrienfBattleMatchingMode.Host )
		{
			// Int Random.Range excludes the upper bound, so a new id has seven digits, from
			// 1000000 to 9999999.
			if( !ed.IsValidFriendBattleId() ){ ed.SetFriendBattleId( UnityEngine.Random.Range( 1000000, 10000000 ).ToString() ); }
			mm.CreateRoomForLeagueFriendBattle( ed.getPlayerRank, ed.GetLeagueId( team.titleId ), team.titleId, leader.chara_id, leader.chara_level,
				(int)leader.exlimit_count, ed.userInfo.friendBattleRoomId, ed.getTeamTrendPoint, leader.grade );
			return;
		}
		foreach( KeyValuePair< string, ExitGames.Client.Photon.LoadBalancing.RoomInfo > room in mm.RoomInfoList )
		{
			// A rematch guest matches by room name; otherwise the room's friend battle id must
			// equal the id the player typed in.
			bool isTarget = isRematch ? room.Key == ed.lastFriendBattleRoomName : MultiplayManager.GetRoomInfoValue( room.Key, MultiplayManager.RoomInfoDataKey.FriendBattleId ) == ed.friendBattleInputId;
			// A miss on the first tick sets nothing, since the room list may not have arrived;
			// from the second tick a miss sets notFountTargetRoom, and nothing here clears it if
			// the room appears later.
			if( isTarget && mm.JoinRoom( room.Value, null ) ){ return; }
		}
		// 部屋一覧が届いてからも見つからない
		if( leagueLobbyTicks > 1 ){ notFountTargetRoom = true; }
	}

	/// <summary> 部屋: 相手が来たらチームを送り、相手のチームが届いたら対戦相手にする (子は親に "Rph")。その後、子は親の特効の開始時刻を受け取る </summary>
	private void UpdateLeagueRoom()
	{
		// After the match is made, the guest keeps polling each update until the host's start time
		// arrives.
		if( isInRoom && !mm.IsHost && !isReceiveTokkouStartTime ){ ReceiveTokkouStartTime(); }
		// Teams are exchanged only once both players are present, and only until a team has been
		// read.
		if( isInRoom || mm.PlayerCountInRoom < 2 ){ return; }
		// The player's own team goes out once, while its DataJson is empty.
		if( string.IsNullOrEmpty( mm.LocalPlayer.DataJson ) )
		{
			mm.SendDataJson( MultiplayManager.JsonDataKind.LeagueTeam, StringUtil.Serialize( ed.myLeagueTeam, true ) );
		}
		foreach( MultiplayPlayer player in mm.CurrentRoom.Players.Values )
		{
			string json = player.ID == mm.LocalPlayer.ID ? null : player.DataJson;
			if( string.IsNullOrEmpty( json ) || json.IndexOf( "{" ) < 0 ){ continue; }
			// The opponent's team is stored from the JSON after its first "{".
			ed.otherLeagueTeam = json.Substring( json.IndexOf( "{" ) ).JsonToObject< ExternalData.LeagueTeam >();
			isInRoom = true;
			// Only the guest asks for the host sync; the next update returns early because
			// isInRoom is now set.
			if( !mm.IsHost ){ mm.Client.SetRequestSyncSingle( MultiplayManager.SyncKeyString.LeagueHost ); }
		}
	}

	/// <summary> 部屋に入れなかった (一覧の更新を _callback) </summary>
	public void FailedJoinRoom( MultiplayClient.LeaveCause _cause, Action _callback = null )
	{
		isInRoom = false;
		// Only NotExist sets the flag, and any other cause clears it.
		notFountTargetRoom = ( _cause == MultiplayClient.LeaveCause.NotExist );
		if( _callback != null ){ _callback(); }
	}

	/// <summary> 部屋を作れなかった </summary>
	public void FailedCreateRoom()
	{
		isInRoom = false;
	}

	/// <summary> 子として待機画面へ移るか (部屋に入っていれば) </summary>
	public bool IsTransitToGuestStandby()
	{
		return isInRoom;
	}

	/// <summary> 子がミッション情報を受け取ったか </summary>
	public bool CheckReceiveMissionDataGuest()
	{
		// All three must hold: in a room, guest info received, and a selected mission id above 0.
		return isInRoom && isReceiveMissionDataGuest && ed.userInfo.selectMissionData.mission_id > 0;
	}

	/// <summary> 準備OK: ホストは部屋IDのロビーへつなぐ (部屋を作って待機画面へ移るのは編成画面)、メールからのゲストは
	/// メールの部屋IDのロビーへ (相手の部屋に入るのは編成画面)、ほかのゲストは探す部屋IDのロビーで部屋一覧へ </summary>
	public void SetupBattleOkMulti()
	{
		isClickStandbyOk = true;
		if( ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiHost )
		{
			RoomSettingData room = ed.userInfo.roomSetting;
			// A host with no room setting, or one not marked as a room, connects with an empty id.
			mm.ConnectStart( room != null && room.isRoom ? room.roomId : string.Empty );
			return;
		}
		if( mm.connectCaller == MultiplayManager.CallerType.Mail )
		{
			// A guest from mail connects to the mail's room and stays on this screen.
			mm.ConnectStart( ed.selectMailData.room_id );
			return;
		}
		mm.ConnectStart( ed.userInfo.searchRoomId );
		// The friend scene page depends on whether the player came from the guest mode setting
		// page.
		sm.LoadScene( SceneList.SceneFriend, ed.transitParam.to == (uint)TransitMode.Location_Top_mission_Guest_mode_Setting ? TransitMode.Friend_MultiTop_mode : TransitMode.Friend_MultiTop );
	}

	/// <summary> 子が本当の対戦相手か: 入った部屋の親が抜けていたら部屋を出て探し直す </summary>
	public void CheckGuestTrueOpponent()
	{
		// A guest alone in the room (one player or fewer) leaves it and clears isInRoom, so the
		// lobby search runs again.
		if( isInRoom && !mm.IsHost && mm.PlayerCountInRoom <= 1 )
		{
			isInRoom = false;
			mm.LeaveRoom();
		}
	}

	public bool IsMatching1stTime() { return isMatching1stTime; }
	public void SetMatching1stTime() { isMatching1stTime = true; }
	public void SetMatching2ndTime() { isMatching1stTime = false; }

	/// <summary> 表示用の合言葉 </summary>
	public string GetDisplayPW()
	{
		return ed.userInfo.friendBattleRoomId;
	}

	/// <summary> 入力された合言葉 </summary>
	public string GetOriginalPW()
	{
		return ed.userInfo.friendBattleRoomId;
	}

	/// <summary> 特効の開始時刻を合わせる: 親が今の時刻を部屋に送る (受け取り済みにする) </summary>
	public void SendTokkouStartTime()
	{
		// The host stamps the current time, sends it to the room, and marks it received just as
		// the guest does.
		ed.userInfo.specialAttackStartTime = TimeUtility.GetNow();
		mm.SendDataJson( MultiplayManager.JsonDataKind.LeagueTokkouStartTime, StringUtil.Serialize( new ExternalData.TokkouStartTime( ed.userInfo.specialAttackStartTime ), true ) );
		isReceiveTokkouStartTime = true;
	}

	/// <summary> 子: 親が送った特効の開始時刻を受け取る </summary>
	private void ReceiveTokkouStartTime()
	{
		MultiplayManager.JsonDataKind kind;
		string json = mm.GetDataJsonFromHost( out kind );
		// Data of any other kind is ignored, and the guest tries again on the next update.
		if( kind != MultiplayManager.JsonDataKind.LeagueTokkouStartTime ){ return; }
		ed.userInfo.specialAttackStartTime = json.JsonToObject< ExternalData.TokkouStartTime >().startTime;
		isReceiveTokkouStartTime = true;
	}

	#endregion
}
