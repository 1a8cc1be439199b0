/*
 * Sends the player and PvP requests to the game server and keeps the replies on this manager. Each
 * public request method builds its body object, derives the common header from it and POSTs to a
 * path under syvalixURL. The success callback parses the JSON into the shared resData field, lets
 * IsRequestOK classify it, stores what it needs and hands the reply to _success. The Check methods
 * compare stored time stamps or ids so callers can skip a refetch. The Update helpers stamp them
 * after fetches, and PvPStart zeroes them so the next checks ask for fresh data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Net;

#pragma warning disable 0414
#pragma warning disable 0169

public partial class NetworkManager : SingleObject<NetworkManager> {

	//-----------------------------------------------------------
	//	Post
	//-----------------------------------------------------------
	//////////////////////////////////////////
	//
	// 相手の詳しい情報を得る
	//
	/// <summary>
	/// 相手の詳しい情報を得る
	/// </summary>
	public void Detail(
		ulong _playerId, Action<Net.CommonData> _success
	) {
		List<ulong> target_player_id_list = new List<ulong>();
		// A single id is wrapped in a one-item array so both overloads share one request path.
		target_player_id_list.Add(_playerId);
		Detail(target_player_id_list.ToArray(), _success);
	}

	/// <summary>
	/// 複数のユーザー情報を取得する
	/// </summary>
	public void Detail(
		ulong[] _playerIdList, Action<Net.CommonData> _success
	) {
		// Only a UnityException raised while this block runs is caught, and it is dropped without
		// calling _success.
		try {
			// Each call opens the connecting display first; every request below follows the same
			// pattern, re-sending itself with the same arguments from the error dialog when the
			// transport fails.
			cm.ConnectOpen(null);
			// The body is built from this manager and the id array, and both retry paths reuse
			// that same array unchanged.
			var data = new DetailRequestBodyData(this, _playerIdList);
			// The header is derived from the finished body object, so it can only be built after
			// the body exists.
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/player/detail.json", header, data, delegate(string successText) {
				// Every request in this class writes its parsed reply into the shared resData
				// field; the switch below and _success both read that field.
				resData = HttpConnect.JsonToObject<ResDetail>(successText);
				// The delegate given to IsRequestOK re-sends the same request with the original
				// arguments.
				ResponseType resType = IsRequestOK(resData, delegate() {
					Detail(_playerIdList, _success);
				} );
				// A result that matches none of these cases, such as the GameDataUpdate value that
				// Result handles, runs no branch, so neither detailData nor _success is touched.
				switch(resType) {
					case ResponseType.Success: {
						// resData was parsed as ResDetail just above, so this cast returns that
						// object rather than null.
						var res = resData as ResDetail;
						// detailData holds only the last successful response, so a later call with
						// other ids replaces it.
						detailData = res;
						// detailData is assigned before the callback runs, so _success can read it
						// from the manager as well as from its argument.
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						// A ResourceError reply is still handed to the caller, while NetworkError
						// ends without calling _success.
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				// The failure text is ignored; the error dialog's retry calls Detail again with
				// the same array and callback, which reopens the connecting display.
				cm.OpenNetwokError( delegate() {
					Detail(_playerIdList, _success);
				} );
			} );
		}catch (UnityException e){}
	}


	//////////////////////////////////////////
	//
	// 初回チュートリアル終了
	//
	/// <summary>
	/// 初回チュートリアル終了
	/// </summary>
	public void FirstPlay(
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			// The body is built from the manager alone, since this request carries no arguments of
			// its own.
			var data = new FirstPlayRequestBodyData(this);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/player/firstplay.json", header, data, delegate(string successText) {
				// The reply is parsed only as the common response type, because no extra fields
				// are read from it.
				resData = HttpConnect.JsonToObject<CommonData>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					FirstPlay(_success);
				} );
				switch(resType) {
					case ResponseType.Success: {
						// Finishing the first tutorial discards any saved interrupted battle
						// before the first-play flag is set.
						BattleInterruptedData.Destroy();
						// first_play_flag is changed in memory only; nothing in this branch saves
						// userInfo.
						ed.userInfo.playerData.first_play_flag = true;
						ed.SetInAppFirstBattleClear();
						// The master asset bundle list is reverted only after the flags above are
						// set, so it sees the cleared first-battle state.
						SingleObject<InAppGameManager>.instance.RevertMasterAssetBundleList();
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						// On ResourceError none of the success-branch steps run, so the saved
						// interrupted battle and both first-play flags stay as they were, while
						// the caller still gets the reply.
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					FirstPlay(_success);
				} );
			} );
		}catch (UnityException e){}
	} // end of FirstPlay


	//////////////////////////////////////////
	//
	// くじ当選書類を受け取る
	//
	/// <summary>
	/// くじ当選書類を受け取る
	/// </summary>
	public void LotteryWinConfirm(
		uint _lottery_id,
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			var data = new LotteryWinConfirmRequestBodyData(this, _lottery_id);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/player/lotterywinconfirm.json", header, data, delegate(string successText) {
				// Nothing from the reply is kept on the manager; the caller receives it through
				// _success and has to cast it to ResLotteryWinConfirm itself.
				resData = HttpConnect.JsonToObject<ResLotteryWinConfirm>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					LotteryWinConfirm(_lottery_id, _success);
				} );
				switch(resType) {
					case ResponseType.Success: {
						var res = resData as ResLotteryWinConfirm;
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					LotteryWinConfirm(_lottery_id, _success);
				} );
			} );
		}catch (UnityException e){}
	}


	//////////////////////////////////////////
	//
	// お名前入力を行う(お名前登録API)
	//
	/// <summary>
	/// お名前入力を行う(お名前登録API)
	/// </summary>
	public void Name(
		string _playerName, Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			// The name goes into the body unchanged, and both retry paths resend the same string.
			var data = new NameRequestBodyData(this, _playerName);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/player/name.json", header, data, delegate(string successText) {
				// Name, Regist and Tutorial share this shape: a plain common reply, no cached
				// state, and _success on Success or ResourceError.
				resData = HttpConnect.JsonToObject<CommonData>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					Name(_playerName, _success);
				} );
				switch(resType) {
					case ResponseType.Success: {
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					Name(_playerName, _success);
				} );
			} );
		}catch (UnityException e){}
	}


	/// <summary>
	/// お知らせを既読する
	/// </summary>
	public void Notification(
		List<uint> _notification_id_list,
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			// The retry delegates capture the list object itself, so any change the caller makes
			// to it before a retry is what gets sent.
			var data = new NotificationRequestBodyData(this, _notification_id_list);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/player/notification.json", header, data, delegate(string successText) {
				resData = HttpConnect.JsonToObject<CommonData>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					Notification(_notification_id_list, _success);
				} );
				switch(resType) {
					case ResponseType.Success: {
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					Notification(_notification_id_list, _success);
				} );
			} );
		}catch (UnityException e){}
	}


	//////////////////////////////////////////
	//
	// はじめましてを行う(アカウント作成API)
	//
	/// <summary>
	///  はじめましてを行う(アカウント作成API)
	/// </summary>
	public void Regist(
		string _playerName, Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			var data = new RegistRequestBodyData(this, _playerName);
			var header = GetCommonRequestHeader(data);
			// Regist has the same flow as Name and differs only in the endpoint and the body type.
			hc.POST(syvalixURL + "api/player/regist.json", header, data, delegate(string successText) {
				resData = HttpConnect.JsonToObject<CommonData>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					Regist(_playerName, _success);
				} );
				switch(resType) {
					case ResponseType.Success: {
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					Regist(_playerName, _success);
				} );
			} );
		}catch (UnityException e){}
	}


	//////////////////////////////////////////
	//
	// チュートリアル中の敵を倒した時通信する処理
	//
	public void Tutorial(
		uint _tutorial_id,
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			// No tutorial progress is recorded locally; any effect of _tutorial_id is left to the
			// server and to the caller's _success.
			var data = new TutorialRequestBodyData(this, _tutorial_id);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/player/tutorial.json", header, data, delegate(string successText) {
				resData = HttpConnect.JsonToObject<CommonData>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					Tutorial(_tutorial_id, _success);
				} );
				switch(resType) {
					case ResponseType.Success: {
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					Tutorial(_tutorial_id, _success);
				} );
			} );
		}catch (UnityException e){}
	}


	//////////////////////////////////////////
	//
	// 対戦相手リスト取得
	//
	private void ResetUpdatePvPOpponentListTime() {
		// Zero makes the next CheckUpdatePvPOpponentList return true; PvPStart calls this once a
		// battle begins.
		new_pvp_update_time = 0;
	}
	private void UpdatePvPOpponentListTime() {
		// The stamp is taken only when an opponent list is accepted, so failed fetches leave the
		// age test unchanged.
		new_pvp_update_time = TimeUtility.GetNowTime();
	}
	/// <summary>
	/// The tests run in order: no list, then a short list, then age. With 2 opponents it returns
	/// true even right after a fetch.
	/// </summary>
	public bool CheckUpdatePvPOpponentList() {
		// A null list means no fetch has succeeded yet; fewer than 3 opponents also forces a new
		// fetch whatever the timer says.
		if ( opponentListData == null ) {
			return true;
		} else if (opponentListData.opponent_list.Count < 3 ) {
			// 敵、パーティーメンバーが減ってたらリスト取得
			return true;
		}

		// 10分以上経ってる場合は対戦リストを更新する
		int new_time = TimeUtility.GetNowTime();
		// new_pvp_update_time is 0 after a reset, so the span equals the current time and exceeds
		// MinPvPUpdateTime, which forces a refresh on the next check.
		int span = new_time - new_pvp_update_time;
		// The comparison is strict: with a stamp of 1000, a check at exactly 1000 plus
		// MinPvPUpdateTime returns false, and one unit later it returns true.
		if ( span > MinPvPUpdateTime) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// PvP対戦相手リスト
	/// </summary>
	public void OpponentList(
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			// The opponent list request sends no arguments beyond what the manager supplies.
			var data = new OpponentListRequestBodyData(this);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/pvp/opponentlist.json", header, data, delegate(string successText) {
				resData = HttpConnect.JsonToObject<ResOpponentList>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					OpponentList(_success);
				} );
				switch(resType) {
					case ResponseType.Success: {
						var res = resData as ResOpponentList;
						// 更新タイムをリセットする
						UpdatePvPOpponentListTime();
						// The whole cached list is replaced, so a short list from the server makes
						// CheckUpdatePvPOpponentList ask again on the next check.
						opponentListData = res;
						// The ranking sent with the opponent list overwrites the saved one and is
						// persisted at once.
						ed.userInfo.SavePvPRanking(opponentListData.ranking);
						// Save runs before _success, so the new ranking is already stored when the
						// caller continues.
						ed.userInfo.Save();
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					OpponentList(_success);
				} );
			} );
		}catch (UnityException e){}
	}


	//////////////////////////////////////////
	//
	// PvP対戦開始
	//
	public void PvPStart(
		uint _pvp_id, ulong _opponent_player_id, uint[] _camp_pvp_ids,
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			// The body carries the pvp id, the opponent and the camp id array, and retries reuse
			// the same array.
			var data = new PvPStartRequestBodyData(this, _pvp_id, _opponent_player_id, _camp_pvp_ids);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/pvp/start.json", header, data, delegate(string successText) 
			{
				// The reply is kept only if it classifies as Success; other outcomes leave
				// pvpStartData, the hash and the timers untouched.
				resData = HttpConnect.JsonToObject<ResPvPStart>(successText);
				// The retry delegate here is empty, unlike most calls, so IsRequestOK has nothing
				// to resend; only a transport failure, through OpenNetwokError, calls PvPStart
				// again.
				ResponseType resType = IsRequestOK(resData, delegate()
				{
				} );
				switch(resType) {
					case ResponseType.Success: {
						var res = resData as ResPvPStart;
						// リセット時間を更新
						ResetUpdatePvPOpponentListTime();

						// リセット時間を更新
						ResetRankingTotalUpdateTime();
						// With every stamp at zero, each Check method sees a span equal to the
						// current time, so the opponent list and the around, friend, self and
						// total rankings are refetched next time whenever that exceeds the window.
						// The log list stamp and ranking_log_pvp_id are not reset here.
						ResetRankingFriendUpdateTime();
						ResetRankingAroundUpdateTime();
						ResetRankingSelfUpdateTime();

						// pvpStartData is cached before its u_status and hash are copied out, and
						// it stays until the next successful PvPStart.
						pvpStartData = res;
						// The stamina status in the start reply is applied to the local data
						// before anything is saved.
						ed.SetPvPStaminaData(pvpStartData.u_status);
						// The hash returned here is the battle's key; Result sends a hash back,
						// and ClearMissionHash runs on every server reply to the result, including
						// errors.
						ed.userInfo.hash = pvpStartData.hash;
						SetAPIFinishDate(resData);
						// missionId is set to 1 for every PvP battle before userInfo is saved.
						ed.missionId = 1;
						// One Save persists the hash and missionId together, after
						// SetAPIFinishDate has seen the reply.
						ed.userInfo.Save();

						// 中断解決情報の保存
						BattleInterruptedData dat = BattleInterruptedData.Load ();
						// The record is loaded, overwritten and saved each time, so
						// useInterruption starts false for every new battle whatever the previous
						// record held.
						dat.useInterruption = false;
						dat.enemyPlayerName = ed.PvPOopponentData.player_name;
						// The saved starting team is the current PvP team with the friend
						// character added, while the enemies come from the chosen opponent's team.
						dat.startUnits = ed.getCurrentPvPTeamAddFriendCharaDatas;
						dat.startEnemies = ed.getPvPOpponentTeam;
						// The running app version is written into the record alongside the teams.
						dat.version = SingleObject<ProjectManager>.instance.versionInfo.Version;
						dat.Save ();
						// _success runs only after the interruption record is saved.
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					// The retry passes the same pvp id, opponent, camp array and callback, so a
					// resend repeats the same battle start request.
					PvPStart(_pvp_id, _opponent_player_id, _camp_pvp_ids, _success);
				} );
			} );
		}catch (UnityException e){}
	}


	//////////////////////////////////////////
	//
	// その部分のランキングを取得
	//
	private void ResetRankingAroundUpdateTime() {
		// PvPStart zeroes this, so the next CheckRankingAroundUpdateTime returns true.
		ranking_around_update_time = 0;
	}
	private void UpdateRankingAroundUpdateTime() {
		ranking_around_update_time = TimeUtility.GetNowTime();
	}
	public bool CheckRankingAroundUpdateTime() {
		// 1分以上経ってる場合は更新する
		int new_time = TimeUtility.GetNowTime();
		int span = new_time - ranking_around_update_time;
		// 60 is in the same unit as TimeUtility.GetNowTime; with a stamp of 1000 a check at 1060
		// returns false and at 1061 returns true.
		if ( span > 60 ) {
			return true;
		}
		return false;
	}
	public void RankingAround(
		uint _pvp_id,
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			var data = new RankingAroundRequestBodyData(this, _pvp_id);
			var header = GetCommonRequestHeader(data);
			// The callback stamps the around-ranking time before parsing, so any reply, even an
			// error, starts a new 60-unit wait; the friend and total rankings stamp only on
			// Success.
			hc.POST(syvalixURL + "api/pvp/rankingaround.json", header, data, delegate(string successText) {
				// 更新タイムをリセットする
				UpdateRankingAroundUpdateTime();

				// The around ranking is parsed into ResRankingTotal, the same type the total
				// ranking uses.
				resData = HttpConnect.JsonToObject<ResRankingTotal>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					RankingAround(_pvp_id, _success);
				} );
				switch(resType) {
					case ResponseType.Success: {
						var res = resData as ResRankingTotal;
						// rankingAroundData and rankingTotalData are separate fields, so this
						// reply never replaces the total ranking.
						rankingAroundData = res;
						break;
					}
					case ResponseType.ResourceError: {
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
				// _success is called for every response type here except NetworkError, and
				// rankingAroundData is replaced only on success.
				if (resType != ResponseType.NetworkError) {
					_success(resData);
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					RankingAround(_pvp_id, _success);
				} );
			} );
		}catch (UnityException e){}
	}

	//////////////////////////////////////////
	//
	// フレンドのランキングを取得
	//
	private void ResetRankingFriendUpdateTime() {
		// PvPStart zeroes this, which makes the next friend ranking check return true.
		ranking_friend_update_time = 0;
	}
	private void UpdateRankingFriendUpdateTime() {
		ranking_friend_update_time = TimeUtility.GetNowTime();
	}
	public bool CheckRankingFriendUpdateTime() {
		// 1分以上経ってる場合は更新する
		int new_time = TimeUtility.GetNowTime();
		int span = new_time - ranking_friend_update_time;
		if ( span > 60 ) {
			return true;
		}
		return false;
	}
	public void RankingFriend(
		uint _pvp_id,
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			var data = new RankingFriendRequestBodyData(this, _pvp_id);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/pvp/rankingfriend.json", header, data, delegate(string successText) {
				resData = HttpConnect.JsonToObject<ResRankingFriend>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					RankingFriend(_pvp_id, _success);
				} );
				switch(resType) {
					// Only this branch stamps the friend ranking time, so after a ResourceError
					// the next CheckRankingFriendUpdateTime still measures from the older stamp
					// and may request again at once.
					case ResponseType.Success: {
						// 更新タイムをリセットする
						UpdateRankingFriendUpdateTime();
						var res = resData as ResRankingFriend;
						// rankingFriendData keeps the previous reply until a new one succeeds.
						rankingFriendData = res;
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					RankingFriend(_pvp_id, _success);
				} );
			} );
		}catch (UnityException e){}
	}

	//////////////////////////////////////////
	//
	// ログ仕込みランキング
	//
	private void UpdateRankingLog(uint pvp_id) {
		// ranking_log_pvp_id names the pvp id whose log is held in rankingLogData.
		ranking_log_pvp_id = pvp_id;
	}
	public bool CheckRankingLog( uint pvp_id ) {
		// This is not time based: the log is refetched only when a different pvp_id is asked for,
		// and ranking_log_pvp_id changes only after a successful fetch.
		if ( pvp_id != ranking_log_pvp_id ) {
			// After a successful RankingLog(5), CheckRankingLog(5) returns false and
			// CheckRankingLog(6) returns true until RankingLog(6) succeeds.
			return true;
		}
		return false;
	}

	public void RankingLog(
		uint _pvp_id,
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			var data = new RankingLogRequestBodyData(this, _pvp_id);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/pvp/rankinglog.json", header, data, delegate(string successText) {
				resData = HttpConnect.JsonToObject<ResRankingLog>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					RankingLog(_pvp_id, _success);
				} );
				switch(resType) {
					case ResponseType.Success: {
						var res = resData as ResRankingLog;
						rankingLogData = res;
						// The id is recorded together with the data, so ranking_log_pvp_id and
						// rankingLogData stay in step.
						UpdateRankingLog(_pvp_id);
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					RankingLog(_pvp_id, _success);
				} );
			} );
		}catch (UnityException e){}
	}

	//////////////////////////////////////////
	//
	// 仕込みログ一覧取得
	//
	private void ResetRankingLogListUpdateTime() {
		// Resets the log list stamp to zero so that the next CheckRankingLogListUpdateTime returns
		// true.
		ranking_log_list_update_time = 0;
	}
	private void UpdateRankingLogListUpdateTime() {
		ranking_log_list_update_time = TimeUtility.GetNowTime();
	}
	public bool CheckRankingLogListUpdateTime() {
		// 1分以上経ってる場合は更新する
		int new_time = TimeUtility.GetNowTime();
		int span = new_time - ranking_log_list_update_time;
		if ( span > 60 ) {
			return true;
		}
		return false;
	}
	public void RankingLogList(
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			var data = new RankingLogListRequestBodyData(this);
			var header = GetCommonRequestHeader(data);
			// As in RankingAround, the stamp is set before parsing, so an error reply also holds
			// off the next log list fetch for the 60-unit window.
			hc.POST(syvalixURL + "api/pvp/rankingloglist.json", header, data, delegate(string successText) {
				// 更新タイムをリセットする
				UpdateRankingLogListUpdateTime();

				resData = HttpConnect.JsonToObject<ResRankingLogList>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					RankingLogList(_success);
				} );
				switch(resType) {
					case ResponseType.Success: {
						var res = resData as ResRankingLogList;
						// The cached log list is replaced only on Success.
						rankingLogListData = res;
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					RankingLogList(_success);
				} );
			} );
		}catch (UnityException e){}
	}

	//////////////////////////////////////////
	//
	// 自分自身のランキングを取得
	//
	private void ResetRankingSelfUpdateTime() {
		// PvPStart zeroes this, so the self ranking is asked for again after a battle starts.
		ranking_self_update_time = 0;
	}
	private void UpdateRankingSelfUpdateTime() {
		ranking_self_update_time = TimeUtility.GetNowTime();
	}
	public bool CheckRankingSelfUpdateTime() {
		// 1分以上経ってる場合は更新する
		int new_time = TimeUtility.GetNowTime();
		int span = new_time - ranking_self_update_time;
		if ( span > 60 ) {
			return true;
		}
		return false;
	}
	public void RankingSelf(
		uint _pvp_id,
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			var data = new RankingSelfRequestBodyData(this, _pvp_id);
			var header = GetCommonRequestHeader(data);
			// Here too the stamp comes first in the success callback, so every reply, including
			// ResourceError, restarts the window.
			hc.POST(syvalixURL + "api/pvp/rankingself.json", header, data, delegate(string successText) {
				// 更新タイムをリセットする
				UpdateRankingSelfUpdateTime();

				resData = HttpConnect.JsonToObject<ResRankingSelf>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					RankingSelf(_pvp_id, _success);
				} );
				switch(resType) {
					case ResponseType.Success: {
						var res = resData as ResRankingSelf;
						rankingSelfData = res;
						// The player's own rank from this reply is saved to userInfo the same way
						// OpponentList and Result save theirs, so the latest of these replies sets
						// the stored ranking.
						ed.userInfo.SavePvPRanking(rankingSelfData.ranking);
						ed.userInfo.Save();
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					RankingSelf(_pvp_id, _success);
				} );
			} );
		}catch (UnityException e){}
	}

	//////////////////////////////////////////
	//
	// 総合ランキングを取得
	//
	private void ResetRankingTotalUpdateTime() {
		// PvPStart zeroes this; otherwise the total ranking stamp is set only when a total ranking
		// reply succeeds.
		ranking_total_update_time = 0;
	}
	private void UpdateRankingTotalUpdateTime() {
		ranking_total_update_time = TimeUtility.GetNowTime();
	}
	public bool CheckRankingTotalUpdateTime() {
		// 1分以上経ってる場合は更新する
		int new_time = TimeUtility.GetNowTime();
		int span = new_time - ranking_total_update_time;
		if ( span > 60 ) {
			return true;
		}
		return false;
	}
	public void RankingTotal(
		uint _pvp_id,
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			var data = new RankingTotalRequestBodyData(this, _pvp_id);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/pvp/rankingtotal.json", header, data, delegate(string successText) {
				resData = HttpConnect.JsonToObject<ResRankingTotal>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
					RankingTotal(_pvp_id, _success);
				} );
				switch(resType) {
					// The total ranking stamp moves only on Success, so a ResourceError reply
					// leaves the next check free to request again.
					case ResponseType.Success: {
						// 更新タイムをリセットする
						UpdateRankingTotalUpdateTime();
						var res = resData as ResRankingTotal;
						rankingTotalData = res;
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					RankingTotal(_pvp_id, _success);
				} );
			} );
		}catch (UnityException e){}
	}

	//////////////////////////////////////////
	//
	// PvP結果送信
	//
	public void Result(
		string _hash, uint _win_lose, int _damage_to, int _damage_from,
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			// The caller passes in the hash sent here; it is not read from userInfo.
			var data = new PvPResultRequestBodyData(this, _hash, _win_lose, _damage_to, _damage_from);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/pvp/result.json", header, data, delegate(string successText) {
				resData = HttpConnect.JsonToObject<ResPvPResult>(successText);
				// Unlike PvPStart, the result request gets a real retry, which resends the same
				// hash, outcome and damage values.
				ResponseType resType = IsRequestOK(resData, delegate() {
					Result(_hash, _win_lose, _damage_to, _damage_from, _success);
				} );
				switch(resType) {
					case ResponseType.Success: {
						// pvpResultData is set before the box data and player data are updated
						// from it.
						pvpResultData = resData as ResPvPResult;
						// Box data is set in its own step so that it is applied even if later
						// handling of the result fails.
						SetResPvPResult(pvpResultData);

						// The player's PvP data and rank are updated from the reply, with ranking
						// cast to int for this call.
						ed.UpdatePvPPlayerData(pvpResultData.u_pvp, (int)pvpResultData.ranking);

						// リザルト用のデータ作成
						uint pvpId = ed.getOpenPvPId;
						// For a pvpId of 12 the key is "12", since uint ToString adds no
						// separators or padding.
						string pvpIdTxt = pvpId.ToString();
						ArenaList openPvPData = ed.GetPvPListData(pvpId);
						int floorMax = (openPvPData == null || openPvPData.arenaData == null) ? 0 : openPvPData.arenaData.floorMax;
						// The per-arena record is looked up by the id's decimal string; when the
						// response has no entry for it, a fresh PlayerPvPData stands in, and a
						// missing arena or arenaData gives floorMax 0 instead of throwing.
						ed.pvpResultData = new ExternalData.PvPResultData(_win_lose, pvpResultData.get_pvp_point, new List<CharaData>(ed.getCurrentPvPTeamCharaDatas), pvpResultData.u_pvp.ContainsKey(pvpIdTxt)? pvpResultData.u_pvp[pvpIdTxt] : new PlayerPvPData(), floorMax,
													pvpResultData.pvp_floor_event_info, pvpResultData.sa_correction_pvp_point
													);
						ed.userInfo.SavePvPRanking(pvpResultData.ranking);
						// The mission hash is cleared only after the ranking is saved; the
						// ResourceError branch clears it too before handing the response on.
						ed.userInfo.ClearMissionHash(true);
						// ed.pvpResultData is already filled when _success runs.
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						// A ResourceError reply leaves the box, ranking and result data unchanged.
						ed.userInfo.ClearMissionHash(true);
						_success(resData);
						break;
					}
					// GameDataUpdate and NetworkError clear the stored mission hash but never call
					// _success, so the caller must not wait on the callback for these outcomes.
					case ResponseType.GameDataUpdate:
					case ResponseType.NetworkError: {
						ed.userInfo.ClearMissionHash(true);
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					Result(_hash, _win_lose, _damage_to, _damage_from, _success);
				} );
			} );
		}catch (UnityException e){}
	} // end of PvPResult

	/// <summary>
	/// PvPボックスを設定(他の報告とセットにしてしまうと、他の報告が失敗してもセットされてしまう為、独立させる)
	/// </summary>
	private void SetResPvPResult(ResPvPResult resData) {
		// Both box fields are overwritten together from this reply.
		box_hash = resData.box_hash;
		box_count = resData.box_count;
	}


	/// <summary>
	/// 対戦報酬取得
	/// </summary>
	public void RtPvPCheckTitleReward(
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			// The body carries no arguments beyond what the manager supplies.
			var data = new RtPvPCheckTitleRewardRequestBodyData(this);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/rtpvp/checktitlereward.json", header, data, delegate(string successText) {
				// The reply is parsed as ResRtPvPCheckTitleReward, and SetEvent reads the box
				// fields from it.
				resData = HttpConnect.JsonToObject<ResRtPvPCheckTitleReward>(successText);
				// This and the two RtPvPLog calls pass an empty retry delegate, so only the
				// transport-failure dialog re-sends them.
				ResponseType resType = IsRequestOK(resData, delegate() {
				} );
				switch(resType) {
					case ResponseType.Success: {
						var res = resData as ResRtPvPCheckTitleReward;
						// SetEvent writes the same box fields as SetResPvPResult, so whichever
						// response arrives last decides box_hash and box_count.
						SetEvent(res);
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					RtPvPCheckTitleReward(_success);
				} );
			} );
		}catch (UnityException e){}
	}

	private void SetEvent(ResRtPvPCheckTitleReward resData) {
		box_hash = resData.box_hash;
		box_count = resData.box_count;
	}


	/// <summary>
	/// ★カテゴリ☆ログ取得(RT)
	/// </summary>
	public void RtPvPLogCurrent(
		uint _rtpvp_id,
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			// Only the rtpvp id goes into the body, and retries from the error dialog send the
			// same id.
			var data = new RtPvPLogCurrentBodyData(this, _rtpvp_id);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/rtpvp/logcurrent.json", header, data, delegate(string successText) {
				// Nothing from this reply is cached; the caller reads it through _success.
				resData = HttpConnect.JsonToObject<ResRtPvPLogCurrent>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
				} );
				switch(resType) {
					case ResponseType.Success: {
						var res = resData as ResRtPvPLogCurrent;
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					RtPvPLogCurrent(_rtpvp_id, _success);
				} );
			} );
		}catch (UnityException e){}
	}


	/// <summary>
	/// ★カテゴリ☆過去ログ取得(RT)
	/// </summary>
	public void RtPvPLogPast(
		Action<Net.CommonData> _success
	) {
		try {
			cm.ConnectOpen(null);
			// The past log request takes no id, unlike RtPvPLogCurrent.
			var data = new RtPvPLogPastBodyData(this);
			var header = GetCommonRequestHeader(data);
			hc.POST(syvalixURL + "api/rtpvp/logpast.json", header, data, delegate(string successText) {
				// As with the current log, the reply is only passed on to _success.
				resData = HttpConnect.JsonToObject<ResRtPvPLogPast>(successText);
				ResponseType resType = IsRequestOK(resData, delegate() {
				} );
				switch(resType) {
					case ResponseType.Success: {
						var res = resData as ResRtPvPLogPast;
						_success(resData);
						break;
					}
					case ResponseType.ResourceError: {
						_success(resData);
						break;
					}
					case ResponseType.NetworkError: {
						break;
					}
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError( delegate() {
					RtPvPLogPast(_success);
				} );
			} );
		}catch (UnityException e){}
	}
}
