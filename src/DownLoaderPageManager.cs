/*
 * Runs the download scene. Once common setup is done, it registers eight pages and fades into the
 * first page. PageDownLoader can refetch the asset bundle lists, shows tip images, checks the
 * cache, asks the player to confirm the download size and caches bundles. After that it hands over
 * to PageDataLoader or returns to the title scene. PageDataLoader matches each listed bundle to a
 * loader callback, loads the bundles and the home banners, applies the data and then starts a
 * chain of callbacks. That chain runs through the special, normal and comeback login bonus pages,
 * the friend support bonus and the league or rejoin checks before the scene is left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Net;
using UnityEngine;

/// <summary>
/// The root transforms are passed to the page constructors in Start. The public data objects are
/// read back by the nested pages through dpm, so the inspector wiring here defines each page's
/// widgets.
/// </summary>
public class DownLoaderPageManager : ManagerPageBase {
	/// <summary>
	/// Each root becomes the root of the matching page. rootPageDownLoaderConfirm is also the
	/// parent for the confirm dialog window that PageDownLoaderConfirm builds.
	/// </summary>
	public Transform rootPageDownLoader;
	public Transform rootPageDataLoader;
	public Transform rootPageDownLoaderConfirm;
	public Transform rootPageDownLoaderLoginBonus;
	public Transform rootPageComebackLoginBonus;
	public Transform rootPageSpecialLoginBonus;
	public Transform rootPageDownLoaderBonusFriend;
	public Transform rootPageDownLoaderCheckRejoin;

	/// <summary>
	/// Assigned once in Start, at the same moment each page is added to pages. The manager's
	/// handlers call Open or ImageMove on these references.
	/// </summary>
	PageDownLoader pageDownLoader;
	PageDataLoader pageDataLoader;
	PageDownLoaderConfirm pageDownLoaderConfirm;
	PageDownLoaderLoginBonus pageDownLoaderLoginBonus;
	PageComebackLoginBonus pageComebackLoginBonus;
	PageSpecialLoginBonus pageSpecialLoginBonus;
	PageDownLoaderBonusFriend pageDownLoaderBonusFriend;
	PageDownLoaderCheckRejoin pageDownLoaderCheckRejoin;
	/// <summary>
	/// comebackInfoData holds the comeback bonus captured by GetComebackLoginBannerData until
	/// OpenLoginBonusComeback consumes it and sets it to null. comebackInfoData_tmp is the clone
	/// kept afterwards for the banner tap handler.
	/// </summary>
	LoginBonusComebackInfoData comebackInfoData;
	LoginBonusComebackInfoData comebackInfoData_tmp;
	/// <summary>
	/// presentInfoData follows the same capture-and-consume pattern for the special bonus.
	/// presentInfoData_tmp is the clone that OnClickLoginBonusPresentInfoBanner reads.
	/// </summary>
	PresentInfoData presentInfoData;
	PresentInfoData presentInfoData_tmp;

	/// <summary>
	/// Both this field and dataPageSpecialLoginBonus are DataSpecialLoginBonus.
	/// PageComebackLoginBonus swaps this one in, so the special and comeback pages build and lay
	/// out separate windows.
	/// </summary>
	public DataSpecialLoginBonus dataPageComebackLoginBonus;
	public DataPageDataLoader dataPageDataLoader;
	public DataPageDownLoader dataPageDownLoader;
	public DataPageDownLoaderBonusFriend dataPageDownLoaderBonusFriend;
	public DataPageDownLoaderConfirm dataPageDownLoaderConfirm;
	public DataPageDownLoaderLoginBonus dataPageDownLoaderLoginBonus;
	public DataSpecialLoginBonus dataPageSpecialLoginBonus;
	/// <summary>
	/// The PageDownLoaderLoginBonus constructor adds two list items to each list. Index 0 holds the
	/// next reward page and index 1 holds the current one. That page's End empties both lists
	/// again.
	/// </summary>
	public List<LoginBonusListItem> loginBonusContinuityListItems = new List<LoginBonusListItem>();
	public List<LoginBonusListItem> loginBonusTotalListItems = new List<LoginBonusListItem>();

	/// <summary>
	/// Runs as a coroutine and polls once per frame until common initialization has finished.
	/// Because of this wait, the page constructors run only after it, including the login bonus
	/// constructor, which reads nm.startUpData and builds its reward lists immediately.
	/// </summary>
	IEnumerator Start() {
		while (!SceneManager.isInitializeCommon) {
			yield return null;
		}
		pages.AddPage(pageDownLoader = new PageDownLoader(this, rootPageDownLoader));
		pages.AddPage(pageDataLoader = new PageDataLoader(this, rootPageDataLoader));
		pages.AddPage(
			pageDownLoaderConfirm = new PageDownLoaderConfirm(this, rootPageDownLoaderConfirm)
		);
		pages.AddPage(
			pageDownLoaderLoginBonus = new PageDownLoaderLoginBonus(this, rootPageDownLoaderLoginBonus)
		);
		pages.AddPage(
			pageSpecialLoginBonus = new PageSpecialLoginBonus(this, rootPageSpecialLoginBonus)
		);
		pages.AddPage(
			pageComebackLoginBonus = new PageComebackLoginBonus(this, rootPageComebackLoginBonus)
		);
		pages.AddPage(
			pageDownLoaderBonusFriend = new PageDownLoaderBonusFriend(this, rootPageDownLoaderBonusFriend)
		);
		pages.AddPage(
			pageDownLoaderCheckRejoin = new PageDownLoaderCheckRejoin(this, rootPageDownLoaderCheckRejoin)
		);

		// CheckStartTransitMode chooses the first page from the default DownLoader_DownLoader and
		// ed.transitParam. Both that transit and isReady are set inside the SceneFadeOut callback.
		cm.SceneFadeOut(delegate {
			TransitPage(CheckStartTransitMode(TransitMode.DownLoader_DownLoader, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// Registers this manager for SceneDownLoader after the base Awake has run.
	/// </summary>
	public override void Awake() {
		base.Awake();
		SetParam(SceneList.SceneDownLoader);
	}

	protected override void Update() {
		base.Update();
	}

	/// <summary>
	/// OK on the first-download confirm dialog. It records the first download through ed and then
	/// transits to the downloader page, which starts its loading phases.
	/// </summary>
	public void OnClickDownLoaderConfirmOk() {
		ed.SaveFirstDownload();
		sm.TransitTo(TransitMode.DownLoader_DownLoader, false);
	}

	/// <summary>
	/// Cancel plays the cancel sound and loads the title scene, so nothing is downloaded.
	/// </summary>
	public void OnClickDownLoaderConfirmCancel() {
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_CANCEL_AUDIO,
			SingleObject<ExternalData>.instance.getSEVolume,
			false
		);
		sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title);
	}


	/// <summary>
	/// Second step of the bonus chain, after the special bonus. If either the continuity flag or
	/// the total item flag is set, the normal login bonus page opens, and its OK handler
	/// OnClickLoginBonusOK resumes the chain at the comeback check. Otherwise the chain goes to
	/// that check at once.
	/// </summary>
	void CheckNormalLogin_ComebackLogin() {
		if (ed.isPlayerContinuityItem || ed.isPlayerTotalItem) {
			pageDownLoaderLoginBonus.Open();
		} else {
			CheckComebackOrSpecialLoginBonus();
		}
	}

	/// <summary>
	/// Opens the comeback bonus page when comeback data with rewards exists. Its OK then continues
	/// at CheckSupportBonus; without comeback data the chain falls through to that check directly.
	/// </summary>
	void CheckComebackOrSpecialLoginBonus() {
		GetComebackLoginBannerData(
			delegate(Texture2D texture) { OpenLoginBonusComeback(texture); },
			delegate { CheckSupportBonus(); }
		);
	}

	/// <summary>
	/// Entry point of the login bonus chain, called from PageDataLoader.Complete when no tutorial
	/// is running. A special bonus opens its page, and that page's OK continues at
	/// CheckNormalLogin_ComebackLogin; without a special bonus the chain continues there
	/// immediately.
	/// </summary>
	void CheckSpecialLoginBonus() {
		GetPresentLoginBannerData(
			delegate(Texture2D present_texture) { OpenLoginBonusPresentInfo(present_texture); },
			delegate { CheckNormalLogin_ComebackLogin(); }
		);
	}

	/// <summary>
	/// A support count above zero shows the friend bonus page, whose OK handler comes back to
	/// CheckRejoinPage. A count of zero skips that page.
	/// </summary>
	void CheckSupportBonus() {
		if (ed.getSupportCount > 0) {
			sm.TransitTo(TransitMode.DownLoader_BonusFriend, false);
		} else {
			CheckRejoinPage();
		}
	}

	/// <summary>
	/// Fallback exit used by the league paths. It runs the title reward check and then loads the
	/// home scene.
	/// </summary>
	public void CheckRtPvP2CheckTitleReward() {
		StartCheckTitleReward(delegate {
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
		});
	}

	//再参戦ページのチェック
	void CheckRejoinPage() {
		// Last step of the chain, chosen by the stored mission play mode. Solo, PvP and Tower run
		// the title reward check and then open the rejoin check page. League and FriendBattle
		// first settle a stored match result. Any other mode goes home after the title reward
		// check.
		switch (ed.GetMissionPlayMode()) {
			case ExternalData.MissionPlayMode.Solo:
				StartCheckTitleReward(
					delegate { sm.TransitTo(TransitMode.DownLoader_CheckRejoin, false); }
				);
				break;
			case ExternalData.MissionPlayMode.PvP:
				StartCheckTitleReward(
					delegate { sm.TransitTo(TransitMode.DownLoader_CheckRejoin, false); }
				);
				break;
			case ExternalData.MissionPlayMode.Tower:
				StartCheckTitleReward(
					delegate { sm.TransitTo(TransitMode.DownLoader_CheckRejoin, false); }
				);
				break;
			case ExternalData.MissionPlayMode.League:
				// A league result is settled only when the hash is non-empty, matches, and a
				// league is open. In every other case the player goes home through
				// CheckRtPvP2CheckTitleReward.
				if (
					!string.IsNullOrEmpty(ed.userInfo.hash)
					&& ed.userInfo.isMatchingHash
					&& ed.isExistOpenLeague
				) {
					// The dialog callback closes the dialog first and then deletes the stored
					// result before the title reward check. The break skips the result upload that
					// follows.
					if (ed.opponentPlayerData.seasonId != ed.getOpenLeagueSeasonId) {
						//非開放シーズンのデータがあれば対戦結果を破棄して通常ページ
						cm.OpenConfirmDialog(
							CommonManager.ConfirmDialogType.UpdateSeason_AppStart,
							delegate(System.Action dialog) {
								dialog();
								ed.DeleteLeagueResultData();
								CheckRtPvP2CheckTitleReward();
							},
							false
						);
						break;
					}
					// Without stored result data, the match is reported as a give-up with turn 0
					// and combo 0. A give-up always sends giveupType 2; any other result type
					// sends the stored giveupType. isRestart is true exactly for the give-up case.
					// Example: with no saved data the values are Giveup, 2, 0 and 0.
					bool isLeagueResultData = ed.isLeagueResultData;
					uint leagueResultType = isLeagueResultData ? ed.opponentPlayerData.leagueResultType : (uint)GameConfig.LeagueResultType.Giveup;
					uint giveupType = leagueResultType == (uint)GameConfig.LeagueResultType.Giveup
						? 2u
						: ed.opponentPlayerData.giveupType;
					uint turn = isLeagueResultData ? ed.opponentPlayerData.turn : 0;
					uint combo = isLeagueResultData ? ed.opponentPlayerData.combo : 0;
					bool isRestart = leagueResultType == (uint)GameConfig.LeagueResultType.Giveup; //result(0) or giveup(2)
					// leagueResultData must exist before ExecuteRTPvPResult runs, because its
					// callback writes the pre-match ranking values into this object.
					ed.leagueResultData = ed.GetLeagueResultData(
						(GameConfig.LeagueResultType)leagueResultType,
						isRestart
					);
					ExecuteRTPvPResult(leagueResultType, giveupType, turn, combo);
				} else {
					CheckRtPvP2CheckTitleReward();
				}
				break;
			case ExternalData.MissionPlayMode.FriendBattle:
				// Friend battles require only a non-empty, matching hash. No open-league or season
				// check is made.
				if (
					!string.IsNullOrEmpty(ed.userInfo.hash)
					&& ed.userInfo.isMatchingHash
				) {
					// Derives the result type, give-up type and restart flag the same way as the
					// league branch, but turn and combo are not sent for practice results.
					bool isLeagueResultData = ed.isLeagueResultData;
					uint leagueResultType = isLeagueResultData ? ed.opponentPlayerData.leagueResultType : (uint)GameConfig.LeagueResultType.Giveup;
					uint giveupType = leagueResultType == (uint)GameConfig.LeagueResultType.Giveup
						? 2u
						: ed.opponentPlayerData.giveupType;
					bool isRestart = leagueResultType == (uint)GameConfig.LeagueResultType.Giveup; //result(0) or giveup(2)
					ed.isFriendBattle = true;
					ed.leagueResultData = ed.GetLeagueResultData(
						(GameConfig.LeagueResultType)leagueResultType,
						isRestart
					);
					// Reports the interrupted practice result. On an accepted response,
					// myLeagueTeam is rebuilt from the selected season and title values plus one
					// character. The interrupt flag is then raised and the stored result deleted
					// before the opponent lookup. Responses that fail the check end the flow here.
					ed.nm.RtPvP2PracticeResult(ed.userInfo.hash, leagueResultType, giveupType, delegate(CommonData res) {//中断中の戦いは負けを選択する
						if (
							NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code, false, false)
						) {
							ed.myLeagueTeam = new ExternalData.LeagueTeam();
							ed.myLeagueTeam.seasonId = ed.selectedSeasonId;
							ed.myLeagueTeam.playerID = ed.getPlayerId;
							ed.myLeagueTeam.playerName = ed.getPlayerName;
							ed.myLeagueTeam.playerRank = ed.getPlayerRank;
							ed.myLeagueTeam.titlePoint = ed.selectedLeagueTitlePoint;
							ed.myLeagueTeam.titleId = ed.selectedLeagueTitleId;
							ed.myLeagueTeam.frameId = ed.getFrameInfoData.frame_id;
							ed.myLeagueTeam.teamCharacters = new CharaData[] {new CharaData()};
							// Copies only id and level from the first current league team entry,
							// so that list must have at least one element.
							ed.myLeagueTeam.teamCharacters[0].chara_id = ed.currentLeagueTeamCharaDatas[0].chara_id;
							ed.myLeagueTeam.teamCharacters[0].chara_level = ed.currentLeagueTeamCharaDatas[0].chara_level;
							ed.isExistFriendBattleInterruptData = true;
							ed.DeleteLeagueResultData();

							getOpponentAndToLeagueResult();
						}
					});
				} else {
					// Without a valid hash, the friend battle branch goes home after the title
					// reward check.
					StartCheckTitleReward(delegate {
											sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
									});
				}
				break;
			default:
				StartCheckTitleReward(delegate { sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home); });
				break;
		}
	}

	/// <summary>
	/// Uploads the league result together with the stored result info. If the response passes and
	/// rtpvp2Data is present, the pre-match ranking point, title point, ranking and title id are
	/// copied into leagueResultData. The stored result is then deleted and the opponent fetched. If
	/// rtpvp2Data is null, the player goes home through the title reward check.
	/// </summary>
	void ExecuteRTPvPResult(uint type, uint giveup, uint turn, uint combo) {
		ed.nm.RtPvP2Result(ed.userInfo.hash, type, giveup, turn, combo, ed.GetLeagueResultInfo(true),
										delegate(CommonData res) {
											if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code, false, false)) {
												if (ed.userInfo.rtpvp2Data != null) {
													ed.leagueResultData.preRankPoint = ed.userInfo.rtpvp2Data.ranking_pt;
													ed.leagueResultData.preTitlePoint = ed.userInfo.rtpvp2Data.title_pt;
													ed.leagueResultData.preRanking = ed.userInfo.rtpvp2Data.ranking;
													ed.leagueResultData.preTitleId = ed.userInfo.rtpvp2Data.title_id;

													ed.DeleteLeagueResultData();
													getOpponentAndToLeagueResult();
												} else {
													CheckRtPvP2CheckTitleReward();
												}
											}
									});
	}

	/// <summary>
	/// Calls the title reward check API. Only a response that passes IsConflictResponseOk updates
	/// the season matching point and then runs _callback. A null _callback is allowed.
	/// </summary>
	void StartCheckTitleReward(System.Action _callback) {
		ed.nm.RtPvP2CheckTitleReward(delegate(CommonData res_checktitlereward) {
			if (NetworkManager.IsConflictResponseOk((StatusCode)res_checktitlereward.status_code)) {
				ed.ChangeSeasonLeagueMatchingPoint();
				if (_callback != null) {
					_callback();
				}
			}
		});
	}

	/// <summary>
	/// Fills otherLeagueTeam and then loads the league result scene. A CPU opponent is searched
	/// first in the CPU list for the player's region. If that list is null or empty, or no id
	/// matches, the opponent is fetched as a player through Detail. Without opponent data the
	/// result scene loads directly.
	/// </summary>
	void getOpponentAndToLeagueResult() {
		if (ed.userInfo.opponentPlayerData.isExistPlayerData) {
			//相手情報取得
			if (ed.leagueCPUDataList != null) {
				int regionCode = ed.userInfo.region_code;
				List<RTPvPChampCPUData> cpuDataList = ed.leagueCPUDataList[regionCode];
				if (cpuDataList != null && cpuDataList.Count > 0) {
					ulong opponentId = ed.userInfo.opponentPlayerData.opponentId;
					RTPvPChampCPUData opponentData = cpuDataList.Find(
						data => data.id == opponentId
					);
					if (opponentData != null) {
						ed.otherLeagueTeam = new ExternalData.LeagueTeam();
						ed.otherLeagueTeam.playerID = opponentData.id;
						ed.otherLeagueTeam.playerName = opponentData.userName;
						ed.otherLeagueTeam.playerRank = opponentData.rank;
						ed.otherLeagueTeam.titleId = opponentData.titleId;
						ed.otherLeagueTeam.titlePoint = opponentData.titlePoint;
						ed.otherLeagueTeam.frameId = 0;
						// A CPU team gets six characters built from the parallel id, level and
						// luck arrays, so each array needs at least six entries. Their levels are
						// added onto totalLevel, e.g. levels 10 to 60 in steps of 10 add 210.
						// frameId is fixed at 0.
						CharaData[] chardata = new CharaData[6];
						for (int i = 0; i < 6; ++i) {
							chardata[i] = new CharaData(opponentData.chara_id[i]);
							chardata[i].chara_level = opponentData.chara_level[i];
							chardata[i].luck = opponentData.chara_luck[i];
							ed.otherLeagueTeam.totalLevel +=
								opponentData.chara_level[i];
						}
						ed.otherLeagueTeam.teamCharacters = chardata;
						toLeagueResult();
						// Returning here skips the player detail request below.
						return;
					}
				}
			}
			ulong[] ulongList = new ulong[] {
				ed.userInfo.opponentPlayerData.opponentId //プレイヤーid
			};
			// On OK, only the first player detail is used: the loop builds one team, with a single
			// character cloned from the stored opponent data, and then breaks. With an empty
			// detail list, otherLeagueTeam stays null when the result scene loads. Any other
			// status opens a conflict dialog that reboots to the boot scene.
			ed.nm.Detail(ulongList, delegate(CommonData detailRes) {
				StatusCode statusCode = (StatusCode)detailRes.status_code;
				switch (statusCode) {
					case StatusCode.OK:
						ed.otherLeagueTeam = null;
						foreach (PlayerData playerinfo in nm.detailData.player_detail_list.Values) {
							ed.otherLeagueTeam = new ExternalData.LeagueTeam();
							ed.otherLeagueTeam.teamCharacters = new CharaData[] {new CharaData()};
							CharaData selectUnit =
								ed.userInfo.opponentPlayerData.GetCharaData();
							ed.otherLeagueTeam.teamCharacters[0] = selectUnit.Clone;
							ed.otherLeagueTeam.playerID = playerinfo.player_id;
							ed.otherLeagueTeam.playerName = playerinfo.player_name;
							ed.otherLeagueTeam.playerRank = playerinfo.player_rank;
							ed.otherLeagueTeam.titlePoint = playerinfo.rtpvp2_title_pt;
							ed.otherLeagueTeam.titleId = playerinfo.rtpvp2_title_id;
							ed.otherLeagueTeam.frameId = playerinfo.rtpvp2_frame_id;
							break;
						}
						toLeagueResult();
						break;

					default:
						cm.OpenConfirmDialog(
							CommonManager.ConfirmDialogType.NetworkConflict,
							delegate(System.Action dialogYes) {
								dialogYes();
								sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
							}
						);
						break;
				}
			});
		} else {
			toLeagueResult();
		}
	}

	/// <summary>
	/// Chooses the transit mode for the result scene from the battle kind in leagueResultData.
	/// Friend and tutorial battles have their own modes; every other kind uses the player rank exp
	/// mode.
	/// </summary>
	public void toLeagueResult() {
		switch (ed.leagueResultData.battleKind) {
			case ExternalData.LeagueBattleKind.FriendBattle:
				sm.LoadScene(SceneList.SceneLeagueResult, TransitMode.LeagueResult_FriendBattle);
				break;
			case ExternalData.LeagueBattleKind.TutorialBattle:
				sm.LoadScene(SceneList.SceneLeagueResult, TransitMode.LeagueResult_TutorialBattle);
				break;
			default:
				sm.LoadScene(SceneList.SceneLeagueResult, TransitMode.LeagueResult_PlayerRankExp);
				break;
		}
	}

	//汎用バナーのロード関数
	public void loadPresentInfoBannerData(
		string _banner_url,
		System.Action<Texture2D> _succeed,
		System.Action _failed
	) {
		// Starts the HTTP download as a coroutine on this manager. Both callbacks are invoked
		// without a null check, so callers pass non-null actions.
		StartCoroutine(
			nm.hc.HttpDownLoad(_banner_url, delegate(Texture2D texture) { _succeed(texture); },
				delegate { _failed(); })
		);
	}

	//復帰報酬バナーチェック関数（本体）
	public void GetComebackLoginBannerData(
		System.Action<Texture2D> _succeed,
		System.Action _through
	) {
		// Comeback data counts as present only when it is non-null and has at least one event
		// entry. A banner URL triggers a download. Success opens the page with the texture.
		// Failure shows a network dialog whose callback reruns this whole method with the same
		// continuations, so the download is retried until it succeeds. An empty URL opens the page
		// without a banner.
		comebackInfoData = ed.getLoginBonusComebackInfoData;
		bool comebackData_valid = comebackInfoData != null && comebackInfoData.event_info.Count > 0;
		if (comebackData_valid) {
			if (!string.IsNullOrEmpty(comebackInfoData.img_url)) {
				loadPresentInfoBannerData(
					comebackInfoData.img_url,
					delegate(Texture2D texture) {
						// The reset runs after the comebackInfoData field captured the data, so
						// OpenLoginBonusComeback still reads the captured object.
						ed.ResetLoginBonusComebackInfoData();
						_succeed(texture);
					},
					delegate {
						cm.OpenConfirmDialog(
							CommonManager.ConfirmDialogType.NetworkConflict,
							delegate(System.Action dialog) {
								dialog();
								GetComebackLoginBannerData(_succeed, _through);
							}
						);
					}
				);
			} else {
				ed.ResetLoginBonusComebackInfoData();
				_succeed(null);
			}
		} else {
			// Every branch that continues the chain resets the stored comeback info through ed
			// first.
			ed.ResetLoginBonusComebackInfoData();
			_through();
		}
	}

	//スペシャルバナーチェック関数（本体）
	public void GetPresentLoginBannerData(
		System.Action<Texture2D> _succeed,
		System.Action _through
	) {
		// Same structure as GetComebackLoginBannerData, but for the special bonus data, reset
		// through ResetPresentLoginBonusInfoData. Its continuations are the special page and the
		// normal login check.
		presentInfoData = ed.getLoginBonusPresentInfoData;
		bool presentData_valid = presentInfoData != null && presentInfoData.event_info.Count > 0;
		if (presentData_valid) {
			if (!string.IsNullOrEmpty(presentInfoData.img_url)) {
				loadPresentInfoBannerData(
					presentInfoData.img_url,
					delegate(Texture2D texture) {
						ed.ResetPresentLoginBonusInfoData();
						_succeed(texture);
					},
					delegate {
						cm.OpenConfirmDialog(
							CommonManager.ConfirmDialogType.NetworkConflict,
							delegate(System.Action dialog) {
								dialog();
								GetPresentLoginBannerData(_succeed, _through);
							}
						);
					}
				);
			} else {
				ed.ResetPresentLoginBonusInfoData();
				_succeed(null);
			}
		} else {
			ed.ResetPresentLoginBonusInfoData();
			_through();
		}
	}

	/// <summary>
	/// OK on the normal login bonus page continues at the comeback check. It also raises the
	/// transit mask collider; the bonus pages lower it again in End, or once their own tweens
	/// finish.
	/// </summary>
	public void OnClickLoginBonusOK() {
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_SELECT,
			SingleObject<ExternalData>.instance.getSEVolume,
			false
		);
		CheckComebackOrSpecialLoginBonus();
		cm.SetTransitMaskCollider(true);
	}

	/// <summary>
	/// OK or back key on the comeback page, registered by OpenLoginBonusComeback, moves on to the
	/// friend support check.
	/// </summary>
	void OnClickLoginBonusComebackOK() {
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_SELECT,
			SingleObject<ExternalData>.instance.getSEVolume,
			false
		);
		CheckSupportBonus();
		cm.SetTransitMaskCollider(true);
	}

	/// <summary>
	/// Banner tap on the comeback page. It points the back key at the web view close handler, then
	/// opens the news entry from the clone kept by OpenLoginBonusComeback when that clone's news id
	/// is positive.
	/// </summary>
	public void OnClickLoginBonusComebackBanner() {
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_SELECT,
			SingleObject<ExternalData>.instance.getSEVolume,
			false
		);
		SingleObject<SceneManager>.instance.SetBackKeyCallback(
			SingleObject<WebViewManager>.instance.wvpm.OnClickWebviewClose
		);
		if (comebackInfoData_tmp != null && comebackInfoData_tmp.news_id > 0) {
			um.OnClickComebackBanner(comebackInfoData_tmp.news_id);
		}
	}

	/// <summary>
	/// OK or back key on the special page continues with the normal login bonus check.
	/// </summary>
	void OnClickLoginBonusPresentInfoOK() {
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_SELECT,
			SingleObject<ExternalData>.instance.getSEVolume,
			false
		);
		CheckNormalLogin_ComebackLogin();
		cm.SetTransitMaskCollider(true);
	}

	/// <summary>
	/// Banner tap on the special page. It opens the kept clone's news entry; unlike the comeback
	/// banner, it leaves the back key callback unchanged.
	/// </summary>
	public void OnClickLoginBonusPresentInfoBanner() {
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_SELECT,
			SingleObject<ExternalData>.instance.getSEVolume,
			false
		);
		if (presentInfoData_tmp != null && presentInfoData_tmp.news_id > 0) {
			um.OnClickComebackBanner(presentInfoData_tmp.news_id);
		}
	}

	/// <summary>
	/// Builds the special bonus page from presentInfoData and then consumes the data. A clone is
	/// kept for banner taps and the field is set to null, so a second call returns at once. Each
	/// event entry becomes one BoxData reward.
	/// </summary>
	void OpenLoginBonusPresentInfo(Texture2D _texture) {
		if (presentInfoData == null) {
			return;
		}
		SingleObject<SceneManager>.instance.SetBackKeyCallback(OnClickLoginBonusPresentInfoOK);
		List<BoxData> rewardList = new List<BoxData>();
		// 特別ログインボーナス処理
		foreach (EventInfoData data in presentInfoData.event_info.Values) {
			rewardList.Add(new BoxData(data));
		}
		// The header joins a localized label, an inline colour tag and the formatted login count.
		// It becomes empty when login_count is 0 or less.
		string headerString = ed.GetLanguageData("common_name_804") + "  [ffff00]"
			+ string.Format(
				ed.GetLanguageData("ui_other_0072"),
				presentInfoData.login_count
			);
		headerString = presentInfoData.login_count <= 0 ? string.Empty : headerString;
		// With a banner texture the title is that header. Without one, or with a destroyed
		// texture, which Unity's object bool treats as false, the message title is used.
		string title = !_texture ? presentInfoData.message_title : headerString;
		// The banner collider is enabled only for a positive news id, which is the id the banner
		// tap handler needs.
		pageSpecialLoginBonus.Open(
			ExternalData.PaymentItemType.SpecialLoginBonus,
			title,
			rewardList,
			_texture,
			presentInfoData.news_id > 0,
			OnClickLoginBonusPresentInfoOK
		);
		presentInfoData_tmp = presentInfoData.Clone;
		presentInfoData = null;
	}

	/// <summary>
	/// Comeback variant of the same consume-and-clone pattern. Its header always includes the login
	/// count, even when that count is 0, and it is used whether or not a banner texture exists.
	/// </summary>
	void OpenLoginBonusComeback(Texture2D _texture) {
		if (comebackInfoData == null) {
			return;
		}
		SingleObject<SceneManager>.instance.SetBackKeyCallback(OnClickLoginBonusComebackOK);
		List<BoxData> rewardList = new List<BoxData>();
		foreach (EventInfoData data in comebackInfoData.event_info.Values) {
			rewardList.Add(new BoxData(data));
		}
		string headerString = ed.GetLanguageData("common_name_551") + "  [ffff00]"
			+ string.Format(
				ed.GetLanguageData("ui_other_0072"),
				comebackInfoData.login_count
			);
		pageComebackLoginBonus.Open(
			ExternalData.PaymentItemType.ComebackLoginBonus,
			headerString,
			rewardList,
			_texture,
			comebackInfoData.news_id > 0,
			OnClickLoginBonusComebackOK
		);
		comebackInfoData_tmp = comebackInfoData.Clone;
		comebackInfoData = null;
	}

	/// <summary>
	/// OK on the friend bonus page continues to the rejoin and league checks.
	/// </summary>
	public void OnClickBonusFriendOK() {
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_SELECT,
			SingleObject<ExternalData>.instance.getSEVolume,
			false
		);
		CheckRejoinPage();
	}

	/// <summary>
	/// The arrows move the tip carousel one image left or right. ImageMove wraps the index at both
	/// ends.
	/// </summary>
	public void OnClickLeftArrow() {
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_SELECT,
			SingleObject<ExternalData>.instance.getSEVolume,
			false
		);
		pageDownLoader.ImageMove(-1);
	}

	public void OnClickRightArrow() {
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_SELECT,
			SingleObject<ExternalData>.instance.getSEVolume,
			false
		);
		pageDownLoader.ImageMove(1);
	}

	/// <summary>
	/// The comeback page reuses the special bonus page. It swaps in the comeback data object and
	/// answers to DownLoader_ComebackLoginBonus, so both pages exist side by side with separate
	/// windows and layouts.
	/// </summary>
	[Serializable]
	public class PageComebackLoginBonus : PageSpecialLoginBonus {
		public PageComebackLoginBonus(ManagerPageBase mpb, Transform root) : base(mpb, root) {
			// Replaces the special data object set by the base constructor.
			dataSpecialLoginBonus = dpm.dataPageComebackLoginBonus;
			pageRoot = root;
		}

		public override bool isNowTransit {
			get { return mpb.transitMode == TransitMode.DownLoader_ComebackLoginBonus; }
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.DownLoader_ComebackLoginBonus == transitMode;
		}
	}

	/// <summary>
	/// Inspector references for the data loader page. PageDataLoader.SetProgress writes
	/// progressText and processBar.
	/// </summary>
	[Serializable]
	public class DataPageDataLoader {
		public UILabel progressText;
		public UISlider processBar;
		public Transform fingeringAnchor;
		public GameObject fingeringPrefab;
	}

	/// <summary>
	/// Second loading page. It builds the load list, loads asset bundles and home banners in
	/// parallel, then applies the data. Normal order is DataloadList, Dataload, Banner, Complete; a
	/// banner failure detours through NetworkError and BannerRetry.
	/// </summary>
	class PageDataLoader : PageDownLoaderBase {
    /// <summary>
    /// Holds loading state across phases. Update reads its totals and remaining counts for the
    /// progress bar.
    /// </summary>
    readonly AssetBundleResource.ABRLoad load = new AssetBundleResource.ABRLoad();
		public PageDataLoader(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		DataPageDataLoader pageDataLoader {
			get { return dpm.dataPageDataLoader; }
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.DownLoader_DataLoader == transitMode;
		}

		public override void Start() {
			base.Start();
			// Cleared so that progress covers only asset bundles until StartDownloadBanner sets
			// the banner count.
			bannerMax = 0;
			ChangePhase(Phase.DataloadList);
		}

		public override void Update() {
			base.Update();
			// Progress is finished items over bundles plus banners. Example: 200 bundles with 50
			// remaining and 20 banners with 5 remaining give 220 - 50 - 5 = 165 of 220. Without a
			// BannerDownloader instance, no banners count as remaining.
			int max = load.assetBundleMax + bannerMax;
			int bannerRamainCount =
				!SingleObject<BannerDownloader>.isInstance ?
				0 : SingleObject<BannerDownloader>.instance.remainCount;
			int current = max - load.GetAssetBundleRemains() - bannerRamainCount;
			if (phase != Phase.Idle) {
				SetProgress(current, max);
			}
		}

		/// <summary>
		/// Runs a phase's entry work once. A repeated request for the current phase is ignored,
		/// which stops work from being started twice.
		/// </summary>
		protected override void ChangePhase(Phase phase) {
			if (this.phase == phase) {
				return;
			}
			this.phase = phase;
			switch (phase) {
				case Phase.DataloadList:
					CreateDataloadList();
					break;
				// Bundle loading and the banner download start together. UpdatePhase waits for the
				// bundles first and then for the banner callbacks.
				case Phase.Dataload:
					LoadAssetBundle();
					StartDownloadBanner();
					break;
				case Phase.Banner:
					break;
				case Phase.BannerRetry:
					RetryBannerDownload();
					break;
				case Phase.NetworkError:
					AssetBundleResource.ABRBase.OpenNetworkError();
					break;
				case Phase.Complete:
					Complete();
					break;
			}
		}

		/// <summary>
		/// Per-frame checks, called from PageDownLoaderBase.Update only while no tween is active.
		/// </summary>
		protected override void UpdatePhase() {
			switch (phase) {
				case Phase.DataloadList:
					//nop
					break;
				case Phase.Dataload:
          // load.Update returns true once the bundles are done; the Banner phase then waits for
          // the banner result flags.
          if (load.Update()) {
            ChangePhase(Phase.Banner);
          }
					break;
				case Phase.Banner:
					UpdateBannerDownload();
					break;
				case Phase.BannerRetry:
					//nop
					break;
				case Phase.NetworkError:
					// Stays in NetworkError until the shared error dialog closes, then resumes at
					// the stored return phase.
					if (!AssetBundleResource.ABRBase.IsOpenedNetworkError()) {
						ReturnPhase();
					}
					break;
				case Phase.Complete:
					//nop
					break;
			}
		}

		void LoadAssetBundle() {
      load.Load(loadParams);
		}

		/// <summary>
		/// After the first-time reload, language strings for local notifications are reloaded once
		/// and the flag is cleared. The cache list is saved and all data applied before the scene
		/// is left. Tutorial players go straight home; everyone else enters the login bonus chain.
		/// </summary>
		void Complete() {
			if (mpb.ed.IsReloadAssetBundleFirst) {
				mpb.ed.IsReloadAssetBundleFirst = false;
				SingleObject<LocalNotificationManager>.instance.ReloadLanguageString();
			}
			UserCaching.AssetBundleCaching.SaveCacheList(true);
			mpb.ed.rm.LoadConvertTextrues();
			mpb.ed.ApplyAllData();
			mpb.ed.UpdateUnitTypeFilters();
			mpb.ed.ResetUnitTypeFilters();
			if (mpb.ed.isNowTutorialPlay) {
				mpb.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			} else {
				dpm.CheckSpecialLoginBonus();
			}
		}

		#region BannerCache
		/// <summary>
		/// The banner callbacks only set flags, and UpdateBannerDownload reads them each frame in
		/// the Banner phase. isBannerStart keeps that check from acting before the download has
		/// begun.
		/// </summary>
		void StartDownloadBanner() {
			isBannerStart = true;
			isBannerDone = false;
			bannerMax = SingleObject<BannerDownloader>.instance.GetAllHomeBannerCount();
			SingleObject<BannerDownloader>.instance.LoadAllHomeBanners(
				delegate {
					isBannerDone = true;
					isBannerSucceed = true;
				},
				delegate {
					isBannerDone = true;
					isBannerSucceed = false;
				}
			);
		}

		/// <summary>
		/// Retries only when the last attempt ended in failure. Clearing isBannerDone makes
		/// UpdateBannerDownload wait for the new result. The phase then returns to Banner.
		/// </summary>
		void RetryBannerDownload() {
			if (isBannerDone && !isBannerSucceed) {
				isBannerDone = false;
				SingleObject<BannerDownloader>.instance.RetryDownload(0f);
			}
			ChangePhase(Phase.Banner);
		}

		/// <summary>
		/// Success ends at Complete. Failure opens the network error with BannerRetry as the return
		/// phase.
		/// </summary>
		void UpdateBannerDownload() {
			if (isBannerStart && isBannerDone) {
				if (isBannerSucceed) {
					ChangePhase(Phase.Complete);
				} else {
					ChangePhase(Phase.NetworkError, Phase.BannerRetry);
				}
			}
		}
		#endregion

		/// <summary>
		/// Smooths the bar toward current over max by moving 10% of the remaining distance each
		/// frame, e.g. from 0.2 toward 0.6 it shows 0.24. It snaps to the target once current
		/// reaches max. Until current equals max, the value is held between 0.001 and 0.999 and
		/// shown as a percent with one decimal. At the end it can reach 1 and shows a whole
		/// percent.
		/// </summary>
		public void SetProgress(int current, int max) {
			toProgress = 0f;
			if (max > 0) {
				toProgress = Mathf.Clamp01((float)current / (float)max);
			} else {
				// With max 0 the target is current clamped to 0..1. Current 0 then counts as
				// finished, and the bar sits at the 0.001 floor.
				toProgress = Mathf.Clamp01((float)current);
			}
			float progress;
			progress = fromProgress = Mathf.Lerp(fromProgress, toProgress, 0.1f);
			if (current >= max) {
				progress = fromProgress = toProgress;
			}
			bool finish = current == max;
			progress = Mathf.Clamp(progress, 0.001f, finish ? 1f : 0.999f);
			pageDataLoader.progressText.text = progress.ToString(finish ? "P0" : "P1");
			pageDataLoader.processBar.value = progress;
		}
	}

	/// <summary>
	/// images is filled at runtime by LoadImages, one root transform per tip image. The
	/// PageDownLoader constructor clears it.
	/// </summary>
	[Serializable]
	public class DataPageDownLoader {
		public UILabel progressText;
		public UISlider processBar;
		public LoadingRollListAdviser rollListAdviser;
		public Transform contents;
		[HideInInspector]
		public List<Transform> images = new List<Transform>();
	}

	/// <summary>
	/// First loading page. When the asset bundle reload flag is set, it first refetches the CRC
	/// data, the first asset bundle list and the main list. Each step sets its flag, so a retry
	/// after a network error resumes at the first unfinished step. It then loads tip images, checks
	/// the cache, asks for the download size to be confirmed and caches bundles while the tips
	/// rotate.
	/// </summary>
	class PageDownLoader : PageDownLoaderBase {
    /// <summary>
    /// Path fragment that marks audio bundles for TrimSwitchableAssetBundle; it is also the first
    /// entry of the audio word list.
    /// </summary>
    const string NAME_AUDIO = "criaudio";

		bool isCacheChecked = false;
		bool isLoadedImages = false;
		int imageCount;
		float changeImageTime;
    /// <summary>
    /// Reports bundle totals for the progress text, and its Update ends the Download phase.
    /// </summary>
    readonly AssetBundleResource.ABRCache cache = new AssetBundleResource.ABRCache();
    /// <summary>
    /// True means the step is already done. All three start true and are cleared only when
    /// IsReloadAssetBundleFirst is set in Start.
    /// </summary>
    bool isLoadABParams = true;
    bool isLoadABList = true;
    bool isLoadABListFirst = true;

		public PageDownLoader(ManagerPageBase mpb, Transform root) : base(mpb, root) {
			pageDownLoader.images.Clear();
		}

		DataPageDownLoader pageDownLoader {
			get { return dpm.dataPageDownLoader; }
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.DownLoader_DownLoader == transitMode;
		}

		public override void Start() {
			base.Start();
			isCacheChecked = false;
			isLoadedImages = false;
      // Clearing the three flags makes ReloadABList redo every list step before the tip images
      // load.
      if (mpb.ed.IsReloadAssetBundleFirst) {
        isLoadABParams = false;
        isLoadABList = false;
        isLoadABListFirst = false;
        ChangePhase(Phase.ReloadABList);
      } else {
		    ChangePhase(Phase.LoadImages);
      }
    }
    
    /// <summary>
    /// First step of ReloadABList. It fetches and applies the asset bundle CRC list, then moves to
    /// the first list. A null response or a failed request opens the network error with
    /// ReloadABList as the return phase. Each ConnectOpen is closed in whichever callback runs.
    /// </summary>
    void LoadMasterAssetBundleParam() {
      if (isLoadABParams) {
        LoadMasterAssetBundleListFirst();
      } else {
        cm.ConnectOpen();
        mpb.nm.GetAssetBundleCRC(
          delegate(NetworkManager.ResAssetBundleCRC res) {
            cm.ConnectClose();
            if (res != null) {
              AssetBundleResource.ABRManager.ApplyInAppGameAssetBundleList(res.assetBundleCache);
              isLoadABParams = true;
              LoadMasterAssetBundleListFirst();
            } else {
              ChangePhase(Phase.NetworkError, Phase.ReloadABList);
            }
          },
          delegate {
            cm.ConnectClose();
            ChangePhase(Phase.NetworkError, Phase.ReloadABList);
          }
        );
      }
    }

    /// <summary>
    /// Loads the first asset bundle list for the current language, removes audio entries that do
    /// not fit the current audio setting, and registers the list before the main list is loaded. A
    /// null text or a failed load returns to ReloadABList through the network error.
    /// </summary>
    void LoadMasterAssetBundleListFirst() {
      if (isLoadABListFirst) {
        LoadMasterAssetBundleList();
      } else {
        cm.ConnectOpen();			  string path = string.Format(
            GameConfig.ASSET_BUNDLE_FIRST_DATA_PATH,
            mpb.ed.language.ToString()
          );
			  string name = string.Format(
            GameConfig.ASSET_BUNDLE_FIRST_DATA_NAME,
            mpb.ed.language.ToString()
          );
        mpb.StartCoroutine(
          SingleObject<AssetBundleResource.ABRManager>.instance.LoadObfuscatedTextCoroutine(
            path, name, true, false, false,
            delegate(string text) {
              cm.ConnectClose();
              if (text != null) {
                string json = text;
                // The trimmed list is stored through nm first, because ed then reads
                // nm.asset_bundle_list_first for its boot language textures.
                AssetBundleAssetData[] array = StringUtil.Deserialize<AssetBundleAssetData[]>(json, true);
                mpb.nm.SetAssetConvertDataFirst(TrimSwitchableAssetBundle(array));
                mpb.ed.SetBootLanguageTextureList(mpb.nm.asset_bundle_list_first);
                isLoadABListFirst = true;
                LoadMasterAssetBundleList();
              } else {
                ChangePhase(Phase.NetworkError, Phase.ReloadABList);
              }
            },
            delegate(String failedName) {
              cm.ConnectClose();
              ChangePhase(Phase.NetworkError, Phase.ReloadABList);
            }
          )
        );
      }
    }

    /// <summary>
    /// Keeps every entry that IsSwitchableAssets rejects.
    /// </summary>
    List<AssetBundleAssetData> TrimSwitchableAssetBundle(AssetBundleAssetData[] assetBUndleDatas) {
      return assetBUndleDatas.Where(
          data => !IsSwitchableAssets(data.asset_path)
      ).ToList();
    }

    /// <summary>
    /// Only paths containing the audio fragment can be dropped. Such a path is dropped when
    /// IsContainedAssetBundlePath does not accept it against the list from GetCriAuditParams. As a
    /// side effect criAudioParams is replaced, and the first-list loader chain in DataloadListTask
    /// later matches against that list.
    /// </summary>
    bool IsSwitchableAssets(string asset_path) {
      if (asset_path.Contains(NAME_AUDIO)) {
        AssetBundleResource.ABRParams.criAudioParams = GetCriAuditParams();
        return !AssetBundleResource.ABRManager.IsContainedAssetBundlePath(
          asset_path, AssetBundleResource.ABRParams.criAudioParams
        );
      }
      return false;
    }

    /// <summary>
    /// Word list made of the audio fragment and the voice asset path from rm.
    /// </summary>
    List<string> GetCriAuditParams() {
      var criAudioParams = new List<string>();
      criAudioParams.Add(NAME_AUDIO);
      criAudioParams.Add(mpb.rm.GetVoiceAssetPath());
      return criAudioParams;
    }

    /// <summary>
    /// Last list step. It loads and registers the main asset bundle list and its language textures,
    /// then moves to LoadImages. If the flag is already set, it goes straight to LoadImages.
    /// </summary>
    void LoadMasterAssetBundleList() {
      if (isLoadABList) {
		    ChangePhase(Phase.LoadImages);
      } else {
		    cm.ConnectOpen();			  string path = string.Format(
            GameConfig.ASSET_BUNDLE_DATA_PATH,
            mpb.ed.language.ToString()
          );
			  string name = string.Format(
            GameConfig.ASSET_BUNDLE_DATA_NAME,
            mpb.ed.language.ToString()
          );
        mpb.StartCoroutine(
          SingleObject<AssetBundleResource.ABRManager>.instance.LoadObfuscatedTextCoroutine(
            path, name, true, false, false,
            delegate(string text) {
              cm.ConnectClose();
              if (text != null) {
                string json = text;
                mpb.nm.SetAssetConvertData(StringUtil.Deserialize<AssetBundleAssetData[]>(json, true));
                mpb.ed.SetDownloadLanguageTextureList(mpb.nm.asset_bundle_list);
                isLoadABList = true;
				        ChangePhase(Phase.LoadImages);
              } else {
                ChangePhase(Phase.NetworkError, Phase.ReloadABList);
              }
            },
            delegate(String failedName) {
              cm.ConnectClose();
              ChangePhase(Phase.NetworkError, Phase.ReloadABList);
            }
          )
        );
      }
    }

		/// <summary>
		/// Progress shows cached bundles over the total. Tip images are released once the page is
		/// off, its tweens have stopped and its panel still exists.
		/// </summary>
		public override void Update() {
			base.Update();
			int max = cache.assetBundleMax;
      int current = max - cache.GetAssetBundleRemains();
      if (IsDrawProgress()) {
        SetProgress(current, max);
      }
      if (!isOn && !isTweenActive() && isAlivePanel) {
        UnloadImages();
      }
		}

    /// <summary>
    /// The progress bar is left untouched while idle and during the list reload steps.
    /// </summary>
    bool IsDrawProgress() {
      return (phase != Phase.Idle) && (phase != Phase.ReloadABList);
    }

		/// <summary>
		/// Turning the page on starts its tweens only after the cache check has finished. The page
		/// therefore stays hidden during the check and appears when the download is accepted.
		/// Turning it off always applies.
		/// </summary>
		protected override void OnChange(bool isOn) {
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null) {
				if (!this.isOn || isCacheChecked) {
					foreach (Tween tween in tweens) {
						tween.isOn = this.isOn;
					}
				}
			}
		}

		/// <summary>
		/// Each phase's entry action runs once per change. Requesting the current phase again does
		/// nothing.
		/// </summary>
		protected override void ChangePhase(Phase phase) {
			if (this.phase == phase) {
				return;
			}
			this.phase = phase;
			switch (phase) {
				case Phase.Idle:
					break;
				case Phase.ReloadABList:
					LoadMasterAssetBundleParam();
					break;
				case Phase.LoadImages:
					LoadImages();
					break;
				case Phase.CheckCache:
					CheckCache();
					break;
				case Phase.Download:
					CacheAssetBundle();
					break;
				case Phase.NetworkError:
					AssetBundleResource.ABRBase.OpenNetworkError();
					break;
				case Phase.Complete:
					Complete();
					break;
			}
		}

		protected override void UpdatePhase() {
			switch (phase) {
				case Phase.Idle:
					break;
				case Phase.ReloadABList:
					break;
				case Phase.LoadImages:
          // The cache check starts only after the last tip texture callback has set
          // isLoadedImages.
          if (isLoadedImages) {
            ChangePhase(Phase.CheckCache);
          }
					break;
				case Phase.CheckCache:
					break;
				// The tips advance on their own while caching runs. cache.Update returning true
				// ends the phase.
				case Phase.Download:
					UpdateChangeImage();
					if (cache.Update()) {
						ChangePhase(Phase.Complete);
					}
					break;
				case Phase.NetworkError:
					if (!AssetBundleResource.ABRBase.IsOpenedNetworkError()) {
						ReturnPhase();
					}
					break;
				case Phase.Complete:
					break;
			}
		}

    /// <summary>
    /// Builds the download list. After a first-time reload, it starts with the first list minus the
    /// entries matched by trimFirstCacheParams. Then comes the main list, trimmed by language and
    /// tutorial state, using on-demand params for a full cache and cache params otherwise. A false
    /// result from cache.Cache goes straight to Complete; otherwise completion comes from
    /// cache.Update in UpdatePhase.
    /// </summary>
    void CacheAssetBundle() {
      var list = new List<AssetBundleAssetData>();
      if (mpb.ed.IsReloadAssetBundleFirst) {
        list.AddRange(TrimAssetBundleFirst(mpb.nm.asset_bundle_list_first));
      }
      list.AddRange(
        AssetBundleResource.ABRManager.TrimAssetBundle(
          mpb.nm.asset_bundle_list, mpb.ed.language.ToString(),
          mpb.ed.isFinishedTutorial,
          mpb.ed.isAllCache ?
            AssetBundleResource.ABRParams.onDemandParams :
            AssetBundleResource.ABRParams.cacheParams
        )
      );
      cache.Cache(
        list,
        delegate(bool result) {
          if (!result) {
            ChangePhase(Phase.Complete);
          }
        }
      );
    }

    /// <summary>
    /// Drops an entry when its path matches any word list in trimFirstCacheParams. The inner loop
    /// stops at the first match.
    /// </summary>
    List<AssetBundleAssetData> TrimAssetBundleFirst(
      List<AssetBundleAssetData> assetBundleDatas
    ) {
      var list = new List<AssetBundleAssetData>();
      foreach(AssetBundleAssetData assetBundleData in assetBundleDatas) {
        bool matched = false;
        foreach (List<string> words in AssetBundleResource.ABRParams.trimFirstCacheParams) {
          if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(assetBundleData.asset_path, words)) {
            matched = true;
            break;
          }
        }
        if (!matched) {
          list.Add(assetBundleData);
        }
      }
      return list;
    }

		/// <summary>
		/// Saves the cache list and, after a first-time reload, flags atlases for reload.
		/// Full-cache mode then returns to the title with the download-completed mode; otherwise
		/// the data loader starts.
		/// </summary>
		void Complete() {
			UserCaching.AssetBundleCaching.SaveCacheList(true);
			if (mpb.ed.IsReloadAssetBundleFirst) {
				UIAtlas.SetReloadAllInAppGameResource(true);
			}
			if (mpb.ed.isAllCache) {
				mpb.sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_DownloadCompleted);
			} else {
				mpb.sm.TransitTo(TransitMode.DownLoader_DataLoader, false);
			}
		}

		/// <summary>
		/// Same smoothing and clamping as PageDataLoader.SetProgress, but the text shows counts.
		/// Current is clamped to 0..max and max to at least 0, e.g. "120 / 480".
		/// </summary>
		public void SetProgress(int current, int max) {
			toProgress = 0f;
			if (max > 0) {
				toProgress = Mathf.Clamp01((float)current / (float)max);
			} else {
				toProgress = Mathf.Clamp01((float)current);
			}
			float progress;
			progress = fromProgress = Mathf.Lerp(fromProgress, toProgress, 0.1f);
			if (current >= max) {
				progress = fromProgress = toProgress;
			}
			bool finish = current == max;
			progress = Mathf.Clamp(progress, 0.001f, finish ? 1f : 0.999f);
			pageDownLoader.processBar.value = progress;
			pageDownLoader.progressText.text = string.Format(
				"{0} / {1}",
				Mathf.Clamp(current, 0, max),
				Mathf.Max(max, 0)
			);
		}

		#region Cache
		/// <summary>
		/// Checks the same trimmed main list that CacheAssetBundle uses. If everything is cached,
		/// the download is skipped: full-cache mode returns to the title, and otherwise the data
		/// loader starts. If not, a size dialog opens, using the first or second wording according
		/// to isDownload1st.
		/// </summary>
		void CheckCache() {
			cm.ConnectOpen();
			mpb.StartCoroutine(
				AssetBundleResource.ABRCache.IsAllCachedCoroutine(
					AssetBundleResource.ABRManager.TrimAssetBundle(
            mpb.nm.asset_bundle_list, mpb.ed.language.ToString(),
            mpb.ed.isFinishedTutorial,
            mpb.ed.isAllCache ?
              AssetBundleResource.ABRParams.onDemandParams :
              AssetBundleResource.ABRParams.cacheParams
          ),
					delegate(bool result, long downloadSize) {
						cm.ConnectClose();
						// Set before any branch so that OnChange(true) after the dialog can start
						// the page tweens.
						isCacheChecked = true;
						if (result) {
							if (mpb.ed.isAllCache) {
								mpb.sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_DownloadedAllCache);
							} else {
								mpb.sm.TransitTo(TransitMode.DownLoader_DataLoader, false);
							}
						} else {
							cm.OpenCommonDialog(
                mpb.ed.isDownload1st ?
                  CommonManager.CommonDialogType.DownloadSizeConfirm1st :
                  CommonManager.CommonDialogType.DownloadSizeConfirm2nd,
								delegate (System.Action dialogYes) {
									// Accepting saves the flag, shows the page and starts the
									// Download phase.
									dialogYes();
									mpb.ed.SaveDownload1st();
									OnChange(true);
									ChangePhase(Phase.Download);
								},
								delegate (System.Action dialogNo) {
									dialogNo();
                  // Refusing during a first-time reload clears IsReloadAssetBundleFirst and sets
                  // IsBootReloadInAppResource before rebooting to the boot scene.
                  if (mpb.ed.IsReloadAssetBundleFirst) {
                    mpb.ed.IsReloadAssetBundleFirst = false;
                    mpb.ed.IsBootReloadInAppResource = true;
                  }
									mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
								},
								Mathf.Max((float)(downloadSize / 1024L / 1024L), 0.1f).ToString("#0.0")
							);
						}
					}
				)
			);
		}
		#endregion

		#region Image
		/// <summary>
		/// Loads one texture material per tip title, with ids starting at 2100. Callbacks can
		/// finish in any order. Each callback places its image from its captured index rather than
		/// from arrival order. The callback that brings the count to the list size closes the
		/// connect indicator, marks the images loaded and centres the carousel on item 0.
		/// </summary>
		void LoadImages() {
			if (isLoadedImages) {
				return;
			}
			imageCount = 0;
			cm.ConnectOpen();
			for (int index = 0; index < GameConfig.downLoadTipsTitleList.Count; index++) {
				// Copy of the loop variable, so each callback keeps its own index.
				int currentIndex = index;
				mpb.StartCoroutine(
					SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonTextureMaterialCoroutine(
						AssetBundleResource.ABRManager.CommonTextureType.Downloader,
						2100 + index,
						delegate (Material imageMaterial) {
              var root = new GameObject("image_" + (currentIndex + 1));
              var rootTransform = root.transform;
              rootTransform.parent = pageDownLoader.contents;
              rootTransform.localScale = Vector3.one;
              // Images sit side by side 750 units apart, matching the 750 by 422 texture size set
              // below.
              rootTransform.localPosition = new Vector3(currentIndex * 750, 0);
              pageDownLoader.images.Add(rootTransform);
              var image = new GameObject("Image");
              image.transform.parent = rootTransform;
              image.transform.localPosition = Vector3.zero;
              image.transform.localScale = Vector3.one;
              UITexture texture = image.AddComponent<UITexture>();
              texture.mainTexture = imageMaterial.mainTexture;
              texture.material = imageMaterial;
              texture.width = 750;
              texture.height = 422;
              texture.depth = 20;
              if (++imageCount >= GameConfig.downLoadTipsTitleList.Count) {
                cm.ConnectClose();
                isLoadedImages = true;
                pageDownLoader.rollListAdviser.Initialize(0);
              }
						}
					)
				);
			}
		}

    /// <summary>
    /// Releases the shared tip materials and destroys every image under each root, always taking
    /// child 0 while children remain. The roots stay in images. Clearing isLoadedImages lets
    /// LoadImages run again.
    /// </summary>
    void UnloadImages() {
      SingleObject<AssetBundleResource.ABRManager>.instance.UnloadCommonTextureMaterial(
        AssetBundleResource.ABRManager.CommonTextureType.Downloader
      );
      foreach(Transform root in pageDownLoader.images) {
        while (root.childCount > 0) {
          Transform child = root.GetChild(0);
          SingleObject<AssetBundleResource.ABRManager>.instance.DestroyTextureObject(child);
        }
      }
      isLoadedImages = false;
    }

		/// <summary>
		/// Wraps around the carousel. With max 4, moving +1 from 3 gives 0, and moving -1 from 0
		/// gives 3.
		/// </summary>
		public void ImageMove(int _dir) {
			int index = pageDownLoader.rollListAdviser.target;
			index += _dir;
			if (index >= pageDownLoader.rollListAdviser.max) {
				index = 0;
			} else if (index < 0) {
				index = pageDownLoader.rollListAdviser.max - 1;
			}
			pageDownLoader.rollListAdviser.SetCenterChild(index);
		}

		/// <summary>
		/// Any touch restarts the timer. Without touches, the tips advance one image every 4
		/// seconds.
		/// </summary>
		void UpdateChangeImage() {
			if (Input.touchCount > 0) {
				changeImageTime = 0f;
			} else {
				changeImageTime += Time.deltaTime;
				if (changeImageTime >= 4f) {
					changeImageTime = 0f;
					ImageMove(1);
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Shared base of the two loading pages. It holds the phase state, the progress smoothing
	/// values, the banner flags and the load list, and each frame it drives the phase machine
	/// through the abstract ChangePhase and UpdatePhase.
	/// </summary>
	abstract class PageDownLoaderBase : PageBase {
    /// <summary>
    /// Real-time budget per frame for DataloadListTask before it yields.
    /// </summary>
    protected const float DATALOAD_LIST_TASK_PROC_TIME = 0.02f;

		protected Phase phase;
    /// <summary>
    /// Phase to resume after the network error dialog closes. Idle means there is none.
    /// </summary>
    protected Phase returnPhase;
		protected float fromProgress;
		protected float toProgress;
		protected bool isBannerStart;
		protected bool isBannerDone;
		protected bool isBannerSucceed;
		protected int bannerMax;
    readonly protected List<AssetBundleResource.LoadParam> loadParams = new List<AssetBundleResource.LoadParam>();

		public PageDownLoaderBase(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		/// <summary>
		/// Keeps the screen awake while a loading page runs. End restores the system setting.
		/// </summary>
		public override void Start() {
			base.Start();
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

		public override void End() {
			base.End();
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}

		/// <summary>
		/// Nothing advances while the page's tweens are running. The loading icon is refreshed in
		/// every working phase, and then the phase's per-frame check runs.
		/// </summary>
		public override void Update() {
			base.Update();
			if (isTweenActive()) {
				return;
			}
			switch (phase) {
				case Phase.LoadImages:
				case Phase.CheckCache:
				case Phase.Download:
				case Phase.DataloadList:
				case Phase.Dataload:
				case Phase.Banner:
				case Phase.BannerRetry:
				case Phase.NetworkError:
					cm.pageManager.pageLoading.SetDataloadIcon(0.1f);
					break;
			}
			UpdatePhase();
		}

		protected abstract void ChangePhase(Phase phase);
		protected abstract void UpdatePhase();

		/// <summary>
		/// Records where ReturnPhase should go. If the page is already in the requested phase,
		/// neither value changes, so an earlier return phase is kept.
		/// </summary>
		protected void ChangePhase(Phase phase, Phase returnPhase) {
      if (this.phase == phase) {
        return;
      }
      this.returnPhase = returnPhase;
      ChangePhase(phase);
    }

    /// <summary>
    /// Clears the stored phase before switching, so a later close of the error dialog cannot return
    /// a second time.
    /// </summary>
    protected void ReturnPhase() {
      if (returnPhase == Phase.Idle) {
        return;
      }
      Phase next = returnPhase;
      returnPhase = Phase.Idle;
      ChangePhase(next);
    }

    /// <summary>
    /// Clears the previous load state. After a first-time reload, the text image list and the
    /// cached sprite list are reset as well.
    /// </summary>
    protected void CreateDataloadList() {
      mpb.ed.ClearListInDownload();
      loadParams.Clear();
      if (mpb.ed.IsReloadAssetBundleFirst) {
				mpb.rm.ResetTextImageList();
				mpb.ed.ClearCacheSpriteList();
      }
      // The list is built over several frames by DataloadListTask, which ends by entering
      // Dataload.
      mpb.StartCoroutine(DataloadListTask());
    }

		IEnumerator DataloadListTask() {
			float limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;
			var assetBundleList = new List<AssetBundleAssetData>();
			foreach (AssetBundleAssetData assetData in mpb.nm.asset_bundle_list) {
				if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(assetData.asset_path, AssetBundleResource.ABRParams.arenaListParams)) {
					assetBundleList.Insert(0, assetData);
					continue;
				}
				if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(
					assetData.asset_path,
					AssetBundleResource.ABRParams.unitListBinParams
				)) {
					assetBundleList.Insert(0, assetData);
					continue;
				}
				if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(
						assetData.asset_path, AssetBundleResource.ABRParams.unitLeagueListBinParams
				)) {
					assetBundleList.Insert(0, assetData);
					continue;
				}
				if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(
					assetData.asset_path,
					AssetBundleResource.ABRParams.enemyUnitListBinParams
				)) {
					assetBundleList.Insert(0, assetData);
					continue;
				}
				if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(
					assetData.asset_path,
					AssetBundleResource.ABRParams.aiDataBinParams
				)) {
					assetBundleList.Insert(0, assetData);
					continue;
				}
				if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(
					assetData.asset_path,
					AssetBundleResource.ABRParams.missionDataListBinParams
				)) {
					assetBundleList.Insert(0, assetData);
					continue;
				}
				if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(
					assetData.asset_path,
					AssetBundleResource.ABRParams.achievementsDataParams
				)) {
					assetBundleList.Insert(0, assetData);
					continue;
				}
				assetBundleList.Add(assetData);
			}
			// After a first-time reload, entries of the first list are matched too, and their
			// loaders are queued ahead of the main list's loaders. This chain does not yield
			// between entries.
			if (mpb.ed.IsReloadAssetBundleFirst) {
				foreach (AssetBundleAssetData assetData in mpb.nm.asset_bundle_list_first) {
					if (
						AddLoadParam(
							true,
							assetData,
							AssetBundleResource.ABRParams.languageStringBinParams,
							delegate(
								ExternalData ed,
								UnityEngine.Object asset,
								System.Action finished,
								AssetBundleAssetData _assetData
							) {
								ed.SetLanguageString(asset, true);
								finished();
							}
						)
					) {
						continue;
					}
					if (
						AddLoadParam(
							true,
							assetData,
							AssetBundleResource.ABRParams.ngWordDataParams,
							delegate(
								ExternalData ed,
								UnityEngine.Object asset,
								System.Action finished,
								AssetBundleAssetData _assetData
							) {
								ed.NgWordData(asset);
								finished();
							}
						)
					) {
						continue;
					}
					if (
						AddLoadParam(
							true,
							assetData,
							AssetBundleResource.ABRParams.setRulesParams,
							delegate(
								ExternalData ed,
								UnityEngine.Object asset,
								System.Action finished,
								AssetBundleAssetData _assetData
							) {
								ed.SetRules(asset);
								finished();
							}
						)
					) {
						continue;
					}
					if (
						AddLoadParam(
							true,
							assetData,
							AssetBundleResource.ABRParams.setPlayerParamInfoParams,
							delegate(
								ExternalData ed,
								UnityEngine.Object asset,
								System.Action finished,
								AssetBundleAssetData _assetData
							) {
								ed.SetPlayerParamInfo(asset);
								finished();
							}
						)
					) {
						continue;
					}
					if (
						AddLoadParam(
							true,
							assetData,
							AssetBundleResource.ABRParams.commonTextureListParams,
							delegate(
								ExternalData ed,
								UnityEngine.Object asset,
								System.Action finished,
								AssetBundleAssetData _assetData
							) {
								ed.SetTextList(asset, ResourceManager.TextureNamesType.CommonTextures);
								finished();
							}
						)
					) {
						continue;
					}
					// criAudioParams is the list most recently set by IsSwitchableAssets while the
					// first list was trimmed.
					if (
						AddLoadParam(
							true,
							assetData,
              AssetBundleResource.ABRParams.criAudioParams,
							delegate(
								ExternalData ed,
								UnityEngine.Object asset,
								System.Action finished,
								AssetBundleAssetData _assetData
							) {
								ed.SetCriAudio(asset);
								finished();
							}
						)
					) {
						continue;
					}
					if (
						AddLoadParam(
							true,
							assetData,
							AssetBundleResource.ABRParams.atlasParams,
							delegate(
								ExternalData ed,
								UnityEngine.Object asset,
								System.Action finished,
								AssetBundleAssetData _assetData
							) {
								ed.CheckAtlasTextureCRC(asset);
								finished();
							}
						)
					) {
						continue;
					}
					if (
						AddLoadParam(
							true,
							assetData,
							AssetBundleResource.ABRParams.atlasSpriteListParams,
							delegate(
								ExternalData ed,
								UnityEngine.Object asset,
								System.Action finished,
								AssetBundleAssetData _assetData
							) {
								ed.SetAtlasSpriteList(asset);
								finished();
							}
						)
					) {
						continue;
					}
					if (
						AddLoadParam(
							true,
							assetData,
							AssetBundleResource.ABRParams.titleCallDataListParams,
							delegate(
								ExternalData ed,
								UnityEngine.Object asset,
								System.Action finished,
								AssetBundleAssetData _assetData
							) {
								ed.SetTitleCallDataList(asset);
								finished();
							}
						)
					) {
						continue;
					}
				}
			}
			// Each main-list entry is tried against the chain in order. AddLoadParam returns true
			// on the first list that matches and has a valid language, and continue skips the
			// rest. Each entry therefore gets at most one loader, and earlier lists win.
			foreach (
				AssetBundleAssetData data
				in mpb.nm.asset_bundle_list
			) {
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.unitListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							// Loaders that pass finished on, like this one, end when the setter
							// calls it. The others call finished right after a synchronous setter.
							ed.SetUnitList(asset, true, finished);
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.enemyUnitListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetEnemyUnitList(asset, true, finished);
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.skillListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetSkillList(asset, true);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.passiveSkillListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetPassiveSkillList(asset, true);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.buddySkillListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetBuddySkillList(asset, true);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.fieldSkillListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetFieldSkillList(asset, true);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.abilitySkillListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetAbilityList(asset, true);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.unitLeagueListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetUnitLeagueDataList(asset, true, finished);
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.unitTypeListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetUnitTypeList(asset, true);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.connectSkillBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetConnectSkillList(asset, true);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.evolutionAbilityTableParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetEvoAbilityTree(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.bossListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetBossList(asset);
							finished();
						}
					)
				) {
					continue;
				}
				// Stage banner entries are not loaded. AddLoadParam runs the callback at once with
				// a null asset, so only the path is recorded.
				if (
					AddLoadParam(
						false,
						data,
						AssetBundleResource.ABRParams.stageBannerStoryParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.AddStageBannerStoryPath(_assetData.asset_path);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						false,
						data,
						AssetBundleResource.ABRParams.stageBannerEventParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.AddStageBannerEventPath(_assetData.asset_path);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.multiStampParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetMultiStampTextrue(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.gimmickSymbolParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetGimmickSymbolTextrue(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.storyBgListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.StoryBg);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.storyCharaListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.StoryChara);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.storyPictureListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.StoryPicture);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.cardImageListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.Card);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.trimmingCardListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTrimmingCardData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.gashaTicketListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetGashaTicketData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.gashaCharaBgImageListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.UnitGashaBg);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.iconImageListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.Icon);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.thumbnailImageListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.Thumbnail);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.mapObjListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.MapObj);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.stageBannerStoryListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.StageBannerStory);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.stageBannerEventListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.StageBannerEvent);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.gimmickSymbolImageListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.GimmickSymbol);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.gashaCharaBgImageListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.UnitGashaBg);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.achievementTextureListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.AchievementsTextures);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.stageBannerGaidenImageListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.StageBannerGaiden);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.achievementsCharaIconListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.AchievementsCharaIcons);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.homeHelpData2Params,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetHelpData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.homeHelpTextureDataListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.HomeHelp);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.circleDataBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetCircleData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.ttpDataListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTtPData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.nguiEffectListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetNGUIEffectData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.aiDataBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							// The AI data setter receives finished and ends this load item itself.
							ed.SetAIData(asset, finished);
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.arenaListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetPvPListData(asset, finished);
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.arenaParamDataParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetPvPParamData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.ngWordParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.NgWordData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.matchBonusParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.MatchBonusData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.storyTextureDataListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetStoryTextureList(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.rankTableBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetRankTable(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.fileListUnitSpriteParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Sprite);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.fileListUnitAnimationParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Motion);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.fileListUnitTexturesParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Texture);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.fileListEffectParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Effect);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.fileListCutinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.CutIn);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.fileListBgParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Bg);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.fileListGimmickParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Gimmick);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.stageDataBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetStageInfo(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.missionDataListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetMissionInfos(asset, finished);
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.multiStampDataBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetMultiStampData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.gimmickDataBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetGimmickData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.descriptionDisplayBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetDescriptionDisplayData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.descriptionTextureListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTextList(asset, ResourceManager.TextureNamesType.Description);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.unitDropMissionListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetUnitDropMissionListData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.mapGimmickListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetMapGimmickListData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.missionRewardDataParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetMissionRewardData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.transitModeDataParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTransitModeData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.achievementsDataParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetAchievementsData(asset, finished);
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.achievementsCategoryRankParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetAchievementsCategoryData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.sroadMapClearRewardDataParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetSRoadMapClearRewardData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.achievementsCharaIconsParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetAchievementsCharaIconData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.gemLimitedListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetGemLimitedListData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.leagueRankingFrameParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLeagueRankingFrameData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.leagueCycleDataParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLeagueCycleData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.leagueLeagueDataParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLeagueLeagueData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.leagueParamDataParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLeagueParamData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.leagueRankingDataListParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLeagueRankingListData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.leagueItemParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLeagueItemListData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.leagueResultBonusParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLeagueresultBonusData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.leagueSeasonDataParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLeagueSeasonData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.leagueTitleParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLeagueTitleData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.leagueCPUBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLeagueCPUData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.leagueSpecialRuleParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLeagueSpecialRuleData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.leagueMatchingDataParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLeagueMatchingData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.tutorialDataParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetTutorialData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.pvpNaviCharaTexturesParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetPvPNaviCharaTexture(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.onDemandMissionDataListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetOnDemandMissionDataList(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.helperDataBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetHelperData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.beginnerSignDataBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetBeginnerSignData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.SpecialAttackDataBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetSpecialAttackData(asset);
							finished();
						}
					)
				) {
					continue;
				}
				if (
					AddLoadParam(
						true,
						data,
						AssetBundleResource.ABRParams.LotteryTicketListBinParams,
						delegate(
							ExternalData ed,
							UnityEngine.Object asset,
							System.Action finished,
							AssetBundleAssetData _assetData
						) {
							ed.SetLotteryTicketList(asset);
							finished();
						}
					)
				) {
					continue;
				}
        // After each main-list entry, yields a frame once the 0.02 s real-time budget is used up,
        // and then starts a fresh budget.
        if (Time.realtimeSinceStartup > limitTime) {
          yield return null;
          limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;
        }

			}
			// Dataload starts only after the whole list is built, so the loader sees every queued
			// parameter.
			ChangePhase(Phase.Dataload);
		}
		#region Dataload
    /// <summary>
    /// Returns true when the path matches words and is valid for the current language. With isLoad,
    /// the callback is queued for loading. Otherwise it runs now with ed, a null asset and an empty
    /// finished action. A path that matches words but not the language returns false, so later
    /// lists in the chain are still tried.
    /// </summary>
    bool AddLoadParam(
      bool isLoad,
      AssetBundleAssetData assetData,
      List<string> words,
      AssetBundleResource.LoadCallback callback
    ) {

			if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(assetData.asset_path, words)) {
				if (
					AssetBundleResource.ABRManager.IsValidLanguageAssetBundle(
						assetData.asset_path, mpb.ed.language.ToString()
					)
				) {
          if (isLoad) {
            loadParams.Add(new AssetBundleResource.LoadParam(assetData, callback));
          } else if (callback != null) {
            callback(mpb.ed, null, delegate {}, assetData);
          }
          return true;
				}
			}
      return false;
    }

		#endregion

		/// <summary>
		/// PageDownLoader uses ReloadABList through Download; PageDataLoader uses DataloadList
		/// through BannerRetry. Both use NetworkError and Complete. Idle also marks the absence of
		/// a return phase.
		/// </summary>
		protected enum Phase {
			Idle,
			ReloadABList,
			LoadImages,
			CheckCache,
			Download,
			DataloadList,
			Dataload,
			Banner,
			BannerRetry,
			NetworkError,
			Complete,
		}
	}

	[Serializable]
	public class DataPageDownLoaderBonusFriend {
		public UILabel friendNumLabel;
		public UILabel friendPointValue;
	}

	/// <summary>
	/// Friend support bonus page. Start fills the support count text and the friend point, cast to
	/// int.
	/// </summary>
	class PageDownLoaderBonusFriend : PageBase {
		public PageDownLoaderBonusFriend(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public override void Start() {
			base.Start();
			dpm.dataPageDownLoaderBonusFriend.friendNumLabel.text =
				string.Format(mpb.ed.GetLanguageData("ui_loginbonus_0006"), mpb.ed.getSupportCount);
			int point = (int)mpb.ed.getFriendPoint;
			dpm.dataPageDownLoaderBonusFriend.friendPointValue.text = point.ToString();
		}

		public override void End() {
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.DownLoader_BonusFriend == transitMode;
		}

		public void Open() {
			mpb.sm.TransitTo(TransitMode.DownLoader_BonusFriend, false);
		}
	}

	/// <summary>
	/// Rejoin check page. On the frame it turns on, it asks the server whether an interrupted Solo,
	/// PvP or Tower game can be resumed; otherwise it goes home.
	/// </summary>
	class PageDownLoaderCheckRejoin : PageBase {

		public PageDownLoaderCheckRejoin(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public override void Start() {
			base.Start();
		}

		public override void End() {
		}

		public override void Update() {
			base.Update();
			// isOnChanged together with isOn limits the check to the frame on which the page
			// becomes active.
			if (isOnChanged && isOn) {
				Rejoin();
			}
		}

		void Rejoin() {
			// Without an available milestone, and for League or any other mode, the player goes
			// home.
			bool isMilestone = mpb.ed.IsAvailableMilestone();
			if (isMilestone) {
        switch (mpb.ed.GetMissionPlayMode()) {
          case ExternalData.MissionPlayMode.Solo:
          Rejoin(NetworkManager.RejoinType.mission, confirmMissionDialogOpen);
          break;
					case ExternalData.MissionPlayMode.PvP:
            Rejoin(NetworkManager.RejoinType.pvp, confirmPvPDialogOpen);
            break;
          case ExternalData.MissionPlayMode.Tower:
            Rejoin(NetworkManager.RejoinType.sroad, confirmTowerDialogOpen);
            break;
          default:
            ToHome();
            break;
        }
			} else {
        ToHome();
      }
		}

    void ToHome() {
      mpb.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
    }

		/// <summary>
		/// Calls the rejoin API for the given type. A response that passes IsConflictResponseOk
		/// opens the mode's dialog, and a failed request goes home.
		/// </summary>
		void Rejoin(NetworkManager.RejoinType api, System.Action callback) {
			mpb.nm.Rejoin(mpb.ed.userInfo.hash, api,
										delegate(CommonData res) {
											if (
												NetworkManager.IsConflictResponseOk(
													(StatusCode)res.status_code
												)
											) {
												callback();
											}
									}, delegate(CommonData failedRes) {
											ToHome();
									});
		}

    public override bool isOnTransitMode(TransitMode transitMode) {
      return TransitMode.DownLoader_CheckRejoin == transitMode;
    }
    
    public void Open() {
		  mpb.sm.TransitTo(TransitMode.DownLoader_CheckRejoin, false);
    }

		void confirmMissionDialogOpen() {
			confirmDialogOpen(
				CommonManager.CommonDialogType.MissionRejoin,
				CommonManager.CommonDialogType.MissionRejoinConfirm
			);
		}

		void confirmPvPDialogOpen() {
			confirmDialogOpen(
				CommonManager.CommonDialogType.PvPRejoin,
				CommonManager.CommonDialogType.PvPRejoinConfirm
			);
		}

		void confirmTowerDialogOpen() {
			confirmDialogOpen(
				CommonManager.CommonDialogType.TowerRejoin,
				CommonManager.CommonDialogType.TowerRejoinConfirm
			);
		}

		/// <summary>
		/// First dialog. Yes marks the selected mission interrupted and loads the battle scene; no
		/// opens the reconfirm dialog. The two dialogs alternate until yes is chosen in one of
		/// them.
		/// </summary>
		void confirmDialogOpen(
			CommonManager.CommonDialogType _dialogType,
			CommonManager.CommonDialogType _confirmDialogType
		) {
			mpb.cm.OpenCommonDialog(
				_dialogType,
				delegate(System.Action closeDialogYes) {
					closeDialogYes();
					mpb.ed.userInfo.selectMissionData.SetInterrupted(true);
					mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
				},
				delegate(System.Action closeDialogNo) {
					closeDialogNo();
					reconfirmDialogOpen(_dialogType, _confirmDialogType);
				}
			);
		}

		/// <summary>
		/// Reconfirm dialog. Yes abandons the interrupted game according to its mode; no returns to
		/// the first dialog.
		/// </summary>
		void reconfirmDialogOpen(
			CommonManager.CommonDialogType _dialogType,
			CommonManager.CommonDialogType _confirmDialogType
		) {
			mpb.cm.OpenCustumDialog(
				_confirmDialogType,
				delegate(System.Action closeDialogYes) {
					closeDialogYes();
					var ed = mpb.ed;
					ExternalData.MissionPlayMode modeType = ed.GetMissionPlayMode();
					switch (modeType) {
						case ExternalData.MissionPlayMode.PvP:
							// PvP sends the stored damage values with a fixed 2u through Result
							// and goes home whatever the response.
							int damageTo = ed.damageTo;
							int damageFrom = ed.damageFrom;
							ed.nm.Result(
								ed.userInfo.hash,
								2u,
								damageTo,
								damageFrom,
								delegate(CommonData resultRes) {
									ToHome();
								}
							);
							break;
						case ExternalData.MissionPlayMode.Tower:
							// Tower loads the saved interruption, keeps the enemy sets, and sends
							// the give-up with a fixed type and the map index cast to ushort.
							Net.BattleInterruptedData interrupted = Net.BattleInterruptedData.Load();
							ed.interruptedEnemySets = ed.userInfo.enemySets;
							byte type = (byte)3;
							int towerMapIndex = interrupted.map.mapIndex;
							ed.nm.GiveUpSRoad(
								ed.userInfo.hash,
								interrupted.GetUsedTowerTeam(),
								interrupted.GetTowerAnalysis(),
								type,
								(ushort)towerMapIndex,
								delegate(CommonData res) {
									StatusCode statusCode = (StatusCode)res.status_code;
									switch (statusCode) {
										case StatusCode.OK:
											// On OK, the road result is filled from the saved data
											// with continuing denied, the saved data is destroyed
											// and the battle result scene loads. Any other status
											// reboots after a conflict dialog.
											ed.missionId = interrupted.map.missionId;
											ed.sroadResultData.beforeCharas =
												new List<CharaData>(interrupted.startUnits);
											ed.sroadResultData.clearMap = interrupted.map.mapIndex;
											ed.sroadResultData.maxHit = interrupted.maxCombo;
											ed.sroadResultData.denyContinue = true;
											Net.BattleInterruptedData.Destroy();
											SingleObject<SceneManager>.instance.LoadScene(
												SceneList.SceneBattleResult,
												TransitMode.BattleResult_MainRewardPrepare
											);
											break;
										default:
											cm.OpenConfirmDialog(
												CommonManager.ConfirmDialogType.NetworkConflict,
												delegate(System.Action dialogYes) {
													dialogYes();
													SingleObject<SceneManager>.instance.LoadScene(
														SceneList.SceneBoot,
														TransitMode.Boot_Top
													);
												}
											);
											break;
									}
								}
							);
							break;
						case ExternalData.MissionPlayMode.League:
							break;
						default:
							ToHome();
							break;
					}
				},
				delegate(System.Action closeDialogNo) {
					closeDialogNo();
					confirmDialogOpen(_dialogType, _confirmDialogType);
				}
			);
		}
	}

	#region DownloderConfirm
	/// <summary>
	/// Confirm dialog settings. CreateWindow builds the window around mainText, applies the bottom
	/// button offset, adds the yes and no buttons and returns the built window.
	/// </summary>
	[Serializable]
	public class DataPageDownLoaderConfirm : CommonDialogSetting {
		public UILabel mainText;

    public CommonDialogBase CreateWindow(
      Transform root,
      System.Action onYesClick,
      System.Action onNoClick,
      int buttonBottomOffset
    ) {
      CreateWindow(root, mainText).buttonOffsetY = buttonBottomOffset;
      CreateButton(onYesClick, onNoClick);
      return windowObject;
    }
  }

	/// <summary>
	/// First-download confirm page. Its dialog is built on the first Start only, while window is
	/// still null. OK and Cancel are wired to the manager, and the title, a three-line message and
	/// the button labels come from language data.
	/// </summary>
	class PageDownLoaderConfirm : PageBase {
		public PageDownLoaderConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		DataPageDownLoaderConfirm dataDownloaderConfirmDialogWindow {
			get { return dpm.dataPageDownLoaderConfirm; }
		}

		public override void Start() {
			base.Start();
			if (dataDownloaderConfirmDialogWindow.window == null) {
				dataDownloaderConfirmDialogWindow.CreateWindow(
					dpm.rootPageDownLoaderConfirm,
					dpm.OnClickDownLoaderConfirmOk,
					dpm.OnClickDownLoaderConfirmCancel,
					150
				);
				dataDownloaderConfirmDialogWindow.SetState(
					dpm.ed.GetLanguageData("ui_downloader_0006"),
					dpm.ed.GetLanguageData("ui_downloader_0008") + "\n" +
						dpm.ed.GetLanguageData("ui_downloader_0009") + "\n" +
						dpm.ed.GetLanguageData("ui_downloader_0010"),
					dpm.ed.GetLanguageData("ui_other_0053"),
					dpm.ed.GetLanguageData("ui_other_0052"),
					null,
					null,
					false
				);
				dataDownloaderConfirmDialogWindow.UpdateUI();
			}
		}

		public override void End() {
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.DownLoader_Confirm == transitMode;
		}

		public void Open() {
			mpb.sm.TransitTo(TransitMode.DownLoader_Confirm, false);
		}
	}
	#endregion

	/// <summary>
	/// Inspector references for the normal login bonus page. The two grid item lists gain one
	/// LoginBonusItem per reward slot in the PageDownLoaderLoginBonus constructor, and End and
	/// Update use them for the stamp animations.
	/// </summary>
	[Serializable]
	public class DataPageDownLoaderLoginBonus {
		public UILabel continuityDayValue;
		public UILabel totalDayValue;
		public UIGrid loginContinuityGrid;
		public UIGrid loginTotalGrid;
		public List<LoginBonusItem> loginContinuityGridItems;
		public List<LoginBonusItem> loginTotalGridItems;
		public GameObject loginBonusItemPrefab;
		public LoginBonusRollListAdviser loginBonusContinuityRollListAdviser;
		public BoxCollider loginBonusContinuityRollListAdviserCollider;
		public Transform loginBonusContinuityListContents;
		public LoginBonusRollListAdviser loginBonusTotalRollListAdviser;
		public BoxCollider loginBonusTotalRollListAdviserCollider;
		public Transform loginBonusTotalListContents;
		public GameObject loginBonusListItemPrefab;
		public GameObject loginBonusOKButton;
	}

	/// <summary>
	/// Normal login bonus page with a continuity track and a total track. Each track shows two
	/// pages of five rewards and can scroll from the current page to the next.
	/// </summary>
	class PageDownLoaderLoginBonus : PageBase {
		public PageDownLoaderLoginBonus(ManagerPageBase mpb, Transform root) : base(mpb, root) {
			// Nothing is built when there is no startUp data. In either case the OK button is
			// hidden until the timer in Update shows it.
			if (mpb.nm.startUpData != null) {
				int playerContinuityLoginCount = (int)mpb.ed.getPlayerContinuityLogin;
				int playerTotalLoginCount = (int)mpb.ed.getPlayerTotalLogin;
				// One more than the last continuity key in enumeration order, e.g. keys "1" to "7"
				// give 8. Labels at or above this value are wrapped back.
				int maxContinuity = int.Parse(mpb.nm.startUpData.m_loginbonus_continuity.Keys.ToList()[mpb.nm.startUpData.m_loginbonus_continuity.Keys.Count - 1]) + 1;
				string countText = mpb.ed.GetLanguageData("ui_other_0072");
				List<LoginBonusContinuityData>[] loginBonusContinuity = GetLoginBonusContinuityDatas(playerContinuityLoginCount, 5);
				List<LoginBonusTotalData>[] loginBonusTotal = GetLoginBonusTotalDatas(playerTotalLoginCount, 5);
				// i = 0 builds the list item at x = itemSize from datas[0], the next page. i = 1
				// builds the item at x = 0 from datas[1], the current page. Index 0 of each list
				// item collection is therefore the next page, which Update centres on.
				for (int i = 0; i < 2; i++) {
					LoginBonusListItem tempContinuityItem = ResourceManager.CreateObject<LoginBonusListItem>(
						dpm.dataPageDownLoaderLoginBonus.loginBonusListItemPrefab,
						dpm.dataPageDownLoaderLoginBonus.loginBonusContinuityListContents,
						new Vector3((1 - i) * dpm.dataPageDownLoaderLoginBonus.loginBonusContinuityRollListAdviser.itemSize, 0f),
						Vector3.one
					);
					dpm.loginBonusContinuityListItems.Add(tempContinuityItem);
					for (int d = 0; d < loginBonusContinuity[i].Count; d++) {
						LoginBonusContinuityData data = loginBonusContinuity[i][d];
						// selected marks today's reward, and permission marks rewards already
						// reached.
						bool selected = playerContinuityLoginCount == data.login_count;
						bool permission = playerContinuityLoginCount >= data.login_count;
						LoginBonusItem continuityItem = ResourceManager.CreateObject<LoginBonusItem>(
							dpm.dataPageDownLoaderLoginBonus.loginBonusItemPrefab,
							tempContinuityItem.loginBonusAnchors[d]
						);
						// Padded entries are relabelled. With maxContinuity 8, counts 8, 9 and 10
						// show as 1, 2 and 3.
						ushort login_count = data.login_count;
						if (login_count >= maxContinuity) {
							login_count -= (ushort)(maxContinuity - 1);
						}
						continuityItem.Initialize(
							selected,
							permission,
							string.Format(countText, login_count),
							data.item_package
						);
						dpm.dataPageDownLoaderLoginBonus.loginContinuityGridItems.Add(continuityItem);
					}
					dpm.dataPageDownLoaderLoginBonus.continuityDayValue.text = string.Format(countText, playerContinuityLoginCount);
					dpm.dataPageDownLoaderLoginBonus.loginContinuityGrid.enabled = true;

					LoginBonusListItem tempTotalItem = ResourceManager.CreateObject<LoginBonusListItem>(
						dpm.dataPageDownLoaderLoginBonus.loginBonusListItemPrefab,
						dpm.dataPageDownLoaderLoginBonus.loginBonusTotalListContents,
						new Vector3((1 - i) * dpm.dataPageDownLoaderLoginBonus.loginBonusTotalRollListAdviser.itemSize, 0f),
						Vector3.one
					);
					dpm.loginBonusTotalListItems.Add(tempTotalItem);
					for (int d = 0; d < loginBonusTotal[i].Count; d++) {
						LoginBonusTotalData data = loginBonusTotal[i][d];
						bool selected = playerTotalLoginCount == data.login_count;
						bool permission = playerTotalLoginCount >= data.login_count;
						LoginBonusItem totalItem = ResourceManager.CreateObject<LoginBonusItem>(
							dpm.dataPageDownLoaderLoginBonus.loginBonusItemPrefab,
							tempTotalItem.loginBonusAnchors[d]
						);
						totalItem.Initialize(
							selected,
							permission,
							string.Format(countText, data.login_count),
							data.item_package
						);
						dpm.dataPageDownLoaderLoginBonus.loginTotalGridItems.Add(totalItem);
					}
					dpm.dataPageDownLoaderLoginBonus.totalDayValue.text = string.Format(countText, mpb.ed.getPlayerTotalLogin);
					dpm.dataPageDownLoaderLoginBonus.loginTotalGrid.enabled = true;
				}
			}
			dpm.dataPageDownLoaderLoginBonus.loginBonusOKButton.SetActive(false);
		}

		/// <summary>
		/// The scroll flags are set by the two Get...Datas methods in the constructor, and Update
		/// turns them into delays. The times count down each frame.
		/// </summary>
		bool isChangeContinuityScroll;
		bool isChangeTotalScroll;
		float continuityScrollTime;
		float totalScrollTime;
		float okButtonTime;

		public override void Start() {
			base.Start();
		}

		/// <summary>
		/// Destroys the stamp animation objects and the list item components created in the
		/// constructor. It then empties the lists and lowers the transit mask collider.
		/// </summary>
		public override void End() {
			foreach (LoginBonusItem continuityItem in dpm.dataPageDownLoaderLoginBonus.loginContinuityGridItems) {
				foreach (GameObject animationObject in continuityItem.animationObjects) {
					if (animationObject) {
						UnityEngine.Object.DestroyObject(animationObject);
					}
				}
				continuityItem.animationObjects.Clear();
			}
			foreach (LoginBonusItem totalItem in dpm.dataPageDownLoaderLoginBonus.loginTotalGridItems) {
				foreach (GameObject animationObject in totalItem.animationObjects) {
					if (animationObject) {
						UnityEngine.Object.DestroyObject(animationObject);
					}
				}
				totalItem.animationObjects.Clear();
			}
			foreach (LoginBonusListItem continuityItem in dpm.loginBonusContinuityListItems) {
				UnityEngine.Object.DestroyObject(continuityItem);
			}
			dpm.loginBonusContinuityListItems.Clear();
			foreach (LoginBonusListItem totalItem in dpm.loginBonusTotalListItems) {
				UnityEngine.Object.DestroyObject(totalItem);
			}
			dpm.loginBonusTotalListItems.Clear();
			cm.SetTransitMaskCollider(false);
		}

		public override void Update() {
			// Runs once, on the frame the tweens stop. Today's items play their stamp animation,
			// and flagged tracks get scroll delays of 3.4 and 3.5 seconds. The OK button waits 1
			// second, or 4 seconds when either track will scroll.
			if (prevTween != isTweenActive() && !isTweenActive()) {
				foreach (LoginBonusItem continuityItem in dpm.dataPageDownLoaderLoginBonus.loginContinuityGridItems) {
					if (!continuityItem.isToday) {
						continue;
					}
					mpb.StartCoroutine(continuityItem.StampAnimation());
				}
				foreach (LoginBonusItem totalItem in dpm.dataPageDownLoaderLoginBonus.loginTotalGridItems) {
					if (!totalItem.isToday) {
						continue;
					}
					mpb.StartCoroutine(totalItem.StampAnimation());
				}
				if (isChangeContinuityScroll) {
					continuityScrollTime = 3.4f;
				}
				if (isChangeTotalScroll) {
					totalScrollTime = 3.5f;
				}
				okButtonTime = (!isChangeContinuityScroll && !isChangeTotalScroll) ? 1f : 4f;
			}
			base.Update();
			// 連続スクロール演出
			if (continuityScrollTime > 0f) {
				// When the countdown crosses zero, the track centres on list item 0, which holds
				// the next page.
				if ((continuityScrollTime -= Time.deltaTime) <= 0f) {
					if (dpm.loginBonusContinuityListItems.Count > 0) {
						dpm.dataPageDownLoaderLoginBonus.loginBonusContinuityRollListAdviser.centerOnChild.CenterOn(dpm.loginBonusContinuityListItems[0].transform);
					}
				}
			}
			// 累計スクロール演出
			if (totalScrollTime > 0f) {
				if ((totalScrollTime -= Time.deltaTime) <= 0f) {
					if (dpm.loginBonusTotalListItems.Count > 0) {
						dpm.dataPageDownLoaderLoginBonus.loginBonusTotalRollListAdviser.centerOnChild.CenterOn(dpm.loginBonusTotalListItems[0].transform);
					}
				}
			}
			// OKボタン表示
			if (okButtonTime > 0f) {
				// The OK button appears only after its delay, so it shows after any scroll has
				// started.
				if ((okButtonTime -= Time.deltaTime) <= 0f) {
					dpm.dataPageDownLoaderLoginBonus.loginBonusOKButton.SetActive(true);
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.DownLoader_LoginBonus == transitMode;
		}

		/// <summary>
		/// Registers OK as the back key action before opening.
		/// </summary>
		public void Open() {
			SingleObject<SceneManager>.instance.SetBackKeyCallback(dpm.OnClickLoginBonusOK);
			mpb.sm.TransitTo(TransitMode.DownLoader_LoginBonus, false);
		}

		// ログインボーナス 各ページ表示のための配列作成 //
		List<LoginBonusContinuityData>[] GetLoginBonusContinuityDatas(int day, int max) {
			// Works on a copy of the continuity map, so padding leaves startUpData unchanged. With
			// more than max entries, entries are appended until the count is a multiple of max,
			// reusing the first rewards under new counts. Example: keys 1 to 7 with max 5 add
			// entries 8, 9 and 10 carrying the rewards of the first three keys. A count that is
			// already a multiple of max gets a full extra page.
			Dictionary<string, LoginBonusContinuityData> map = new Dictionary<string, LoginBonusContinuityData>(mpb.nm.startUpData.m_loginbonus_continuity);
			List<string> keys = map.Keys.ToList();
			List<LoginBonusContinuityData>[] datas = new List<LoginBonusContinuityData>[2];
			datas[0] = new List<LoginBonusContinuityData>();
			datas[1] = new List<LoginBonusContinuityData>();
			isChangeContinuityScroll = false;
			if (keys.Count > max) {
				int count = int.Parse(keys[keys.Count - 1]) + 1;
				int plus = (max - keys.Count % max);
				for (int i = 0; i < plus; i++) {
					LoginBonusContinuityData temp = new LoginBonusContinuityData();
					LoginBonusContinuityData data = map[keys[i]];
					temp.loginbonus_continuity_id = data.loginbonus_continuity_id;
					temp.login_count = (ushort)(count + i);
					temp.item_package = data.item_package;
					temp.op_date = data.op_date;
					temp.ed_date = data.ed_date;
					map.Add((count + i).ToString(), temp);
				}
			}
			keys = map.Keys.ToList();
			// like counts the entries before the first one that reaches day, in enumeration order,
			// and temp2 rounds it down to a page start. Example: counts 1 to 10 with day 7 give
			// like 6 and temp2 5, so the current page shows counts 6 to 10.
			int like = 0;
			foreach (LoginBonusContinuityData data in map.Values) {
				if (data.login_count >= day) {
					break;
				}
				like++;
			}
			int temp2 = like - (like % Mathf.Max(max, 1));
			// f = 0 fills datas[1], the current page, and f = 1 fills datas[0], the next page.
			// Slots past the end are left out. The scroll flag is set only when the next page is
			// full and the current page's last count equals day. For example, day 5 with counts 1
			// to 10 shows 1 to 5 and then scrolls to 6 to 10.
			for (int f = 0; f < 2; f++) {
				for (int g = 0; g < max; g++) {
					if (temp2 + (f * max) + g >= keys.Count) {
						break;
					}
					LoginBonusContinuityData data = map[keys[temp2 + (f * max) + g]];
					datas[1 - f].Add(data);
					if (f == 1 && g == max - 1 && datas[0].Count > 0 && datas[f][g].login_count == day) {
						isChangeContinuityScroll = true;
					}
				}
			}
			return datas;
		}

		/// <summary>
		/// Same paging as the continuity version, but it reads the total map directly, with no
		/// padding or copying.
		/// </summary>
		List<LoginBonusTotalData>[] GetLoginBonusTotalDatas(int day, int max) {
			List<string> keys = mpb.nm.startUpData.m_loginbonus_total.Keys.ToList();
			List<LoginBonusTotalData>[] datas = new List<LoginBonusTotalData>[2];
			datas[0] = new List<LoginBonusTotalData>();
			datas[1] = new List<LoginBonusTotalData>();
			isChangeTotalScroll = false;
			int like = 0;
			foreach (LoginBonusTotalData data in mpb.nm.startUpData.m_loginbonus_total.Values) {
				if (data.login_count >= day) {
					break;
				}
				like++;
			}
			int temp = like - (like % Mathf.Max(max, 1));
			for (int f = 0; f < 2; f++) {
				for (int g = 0; g < max; g++) {
					if (temp + f * max + g >= keys.Count) {
						break;
					}
					LoginBonusTotalData data = mpb.nm.startUpData.m_loginbonus_total[keys[temp + (f * max) + g]];
					datas[1 - f].Add(data);
					if (f == 1 && g == max - 1 && datas[0].Count > 0 && datas[f][g].login_count == day) {
						isChangeTotalScroll = true;
					}
				}
			}
			return datas;
		}
	}

	/// <summary>
	/// Dialog settings shared by the special and comeback pages. Open fills okCallback,
	/// paymentItemType, rewardList and headerString before Start builds the window from them.
	/// </summary>
	[Serializable]
	public class DataSpecialLoginBonus : CommonDialogSetting {
		public System.Action okCallback;
		public ExternalData.PaymentItemType paymentItemType;
		public List<BoxData> rewardList;

		public PaymentItemDialog paymentItemDialog;
		public UITexture banner;
		public BoxCollider bannerCollider;
		[HideInInspector]
		public string headerString;
    public float presentMessageLabelHeight;
    public UILabel presentMessageLabel;
    public UILabel presentMessageLabel_LotteryTicket;
    public LotteryTicketPlayerCount lotteryTicketPlayerCount;

    public int headerHeight {
      get {
        return headerLabel.height;
      }
    }

    /// <summary>
    /// Lottery mode requires non-null data with isLottery set; the ticket name, held count and icon
    /// then come from the lottery master data. The lottery label is placed at the message label
    /// position offset by presentMessageLabelHeight minus _customHeight. Only one of the two labels
    /// is shown.
    /// </summary>
    public void SetLotteryTicketData(Net.LotteryData _lotteryData, float _customHeight) {
      bool isLotteryMode = _lotteryData != null && _lotteryData.isLottery;
      if (isLotteryMode) {
        if (_lotteryData != null) {
          LotteryTicketData lotteryTicketData = ed.GetLotteryTicketMasterData(_lotteryData.lottery_id);
          string ticketNameText = ed.GetLanguageData(lotteryTicketData.nameLangId);
          string ticketHaveText = string.Format(ed.GetLanguageData("system_1028"), ticketNameText);
          string iconName = GameConfig.GetPointItemIconName(GameConfig.PresentItemType.LotteryTicket, (uint)lotteryTicketData.iconName);
          if (lotteryTicketPlayerCount) {
            lotteryTicketPlayerCount.SetLotteryTicketData(ticketHaveText, _lotteryData.count, iconName);
          }
        }
      }
      if (presentMessageLabel && presentMessageLabel_LotteryTicket) {
        Vector3 position = presentMessageLabel.transform.localPosition;
        position.y += (presentMessageLabelHeight - _customHeight);
        presentMessageLabel_LotteryTicket.transform.localPosition = position;
        presentMessageLabel.gameObject.SetActive(!isLotteryMode);
        presentMessageLabel_LotteryTicket.gameObject.SetActive(isLotteryMode);
        if (lotteryTicketPlayerCount) {
          lotteryTicketPlayerCount.gameObject.SetActive(isLotteryMode);
        }
      }
      
    }

    /// <summary>
    /// Moves both header anchors down by the banner height plus margin, then reapplies the anchors.
    /// </summary>
    public void shiftHeaderPosition(int margin) {
      headerLabel.topAnchor.absolute -= banner.height + margin;
      headerLabel.bottomAnchor.absolute -= banner.height + margin;
      headerLabel.ResetAnchors();
      headerLabel.UpdateAnchors();
    }
	}

	/// <summary>
	/// Special login bonus page; PageComebackLoginBonus derives from it and changes only its data
	/// object and transit mode.
	/// </summary>
	[Serializable]
	public class PageSpecialLoginBonus : PageBase {
		/// <summary>
		/// Gap between banner and header, used by Start when a banner is shown.
		/// </summary>
		const int GAP_BETWEEN_BANNER_AND_HEADER_FIRST = 30;

		protected DataSpecialLoginBonus dataSpecialLoginBonus;
		protected Transform pageRoot;

		public PageSpecialLoginBonus(ManagerPageBase mpb, Transform root) : base(mpb, root) {
			dataSpecialLoginBonus = dpm.dataPageSpecialLoginBonus;
			pageRoot = root;
		}

		public virtual bool isNowTransit {
			get {
				return mpb.transitMode == TransitMode.DownLoader_SpecialLoginBonus;
			}
		}

		/// <summary>
		/// Plays the reward sound on every start. The window is built and laid out only while
		/// window is null, so the layout below is computed once per data object.
		/// </summary>
		public override void Start() {
			base.Start();
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SPACIAL_REWARD,
																										 SingleObject<ExternalData>.instance.getSEVolume,
																										 false);
			if (dataSpecialLoginBonus.window == null) {
				dataSpecialLoginBonus.CreateWindow(
					pageRoot,
					dataSpecialLoginBonus.okCallback,
					null,
					(UILabel)null
				);
				string header = dataSpecialLoginBonus.headerString;
				dataSpecialLoginBonus.SetState(
					header,
					string.Empty,
					null,
					null,
					false
				);
				dataSpecialLoginBonus.UpdateUI();
				PaymentItemDialog paymentItemDialog = dataSpecialLoginBonus.paymentItemDialog;
				paymentItemDialog.SetPaymentItemDialog(
					dataSpecialLoginBonus.paymentItemType,
					dataSpecialLoginBonus.rewardList,
					dpm.ed,
					dataSpecialLoginBonus.headerString
				);
				paymentItemDialog.gameObject.SetActive(true);
				dataSpecialLoginBonus.AddTweenAlpha(paymentItemDialog.IconGridObject);

        // Caption height comes from the bonus label's extra lines, (fontSize + spacingY) *
        // (lineCount - 1). Example: font 24, spacing 4 and three lines give a caption of 56.
        UILabel label = paymentItemDialog.BonusLabel;
        int height = (label.fontSize + label.spacingY);
        int numLines = label.lineCount;
        int captionHeight = height * (numLines - 1);
        // Sets the send-present label's top anchor to minus half the bonus label height, using
        // integer division.
        paymentItemDialog.sendPresentBoxLabel.topAnchor.absolute = label.height / 2 * -1;

        //画面のパーツのy軸をずらすための設定
        //x[選択文字のy位置] = 現在のパーツのレイアウト（header+grid+caption)
				int headerHeightValue = !string.IsNullOrEmpty(header) ? dataSpecialLoginBonus.headerHeight : 0;
				int x = headerHeightValue + captionHeight;
        if (mpb.nm.getLotteryTicketCount != null && mpb.nm.getLotteryTicketCount.isLottery) {
          if(dataSpecialLoginBonus.presentMessageLabel_LotteryTicket) {
            x += dataSpecialLoginBonus.presentMessageLabel_LotteryTicket.height;
          }
        }
        dataSpecialLoginBonus.windowBg.height += x;
				
				Vector3 windowPos = dataSpecialLoginBonus.windowBg.transform.localPosition;
				float windowPosY = windowPos.y;
				windowPos.y = 0f;
				dataSpecialLoginBonus.windowBg.transform.localPosition = windowPos;

        // The window moves to y 0 and the banner shifts by x / 2 minus the old window y. Example:
        // header 40 and caption 56 give x 96; with the window at y -20 the shift is 48 + 20 = 68.
        float shiftOffset = ((float)(x) * 0.5f) - windowPosY;
				Vector3 bannerPos = dataSpecialLoginBonus.banner.transform.localPosition;
				bannerPos.y += shiftOffset;
				dataSpecialLoginBonus.banner.transform.localPosition = bannerPos;

        dataSpecialLoginBonus.SetLotteryTicketData(mpb.nm.getLotteryTicketCount, shiftOffset);

        // With a banner shown, the header moves below it, and the item dialog follows the shift,
        // less the header height and the gap.
        if (dataSpecialLoginBonus.banner.enabled) {
          dataSpecialLoginBonus.shiftHeaderPosition(GAP_BETWEEN_BANNER_AND_HEADER_FIRST);
          dataSpecialLoginBonus.paymentItemDialog.transform.localPosition = new Vector3(
              dataSpecialLoginBonus.paymentItemDialog.transform.localPosition.x,
              dataSpecialLoginBonus.paymentItemDialog.transform.localPosition.y + shiftOffset - (headerHeightValue + GAP_BETWEEN_BANNER_AND_HEADER_FIRST),
              dataSpecialLoginBonus.paymentItemDialog.transform.localPosition.z);
        }
			}
		}

		/// <summary>
		/// Lowers the transit mask collider raised by the OK handlers.
		/// </summary>
		public override void End() {
			base.End();
			cm.SetTransitMaskCollider(false);
		}

		/// <summary>
		/// Lowers the mask collider once this page's own transit mode is current and its tweens
		/// have stopped. isNowTransit lets the comeback subclass check its own mode.
		/// </summary>
		public override void Update() {
			base.Update();
			if (isNowTransit && !isTweenActive() && cm.getTransitMaskCollider) {
				cm.SetTransitMaskCollider(false);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.DownLoader_SpecialLoginBonus == transitMode;
		}

		/// <summary>
		/// Stores the dialog inputs for Start and prepares the banner. A texture gets its own
		/// material and size, and the banner is clickable only when _canBannerClick is set; without
		/// a texture, the banner and its collider are off. The item dialog is hidden until Start
		/// shows it.
		/// </summary>
		public void Open(
			ExternalData.PaymentItemType _paymentItemType,
			string _headerString,
			List<BoxData> _rewardList,
			Texture2D _bannerTexture,
			bool _canBannerClick,
			System.Action _okCallback
		) {
			dataSpecialLoginBonus.paymentItemType = _paymentItemType;
			dataSpecialLoginBonus.headerString = _headerString;
			dataSpecialLoginBonus.okCallback = _okCallback;
			dataSpecialLoginBonus.rewardList = _rewardList;
			if (_bannerTexture != null) {
				dataSpecialLoginBonus.banner.mainTexture = _bannerTexture;
				dataSpecialLoginBonus.banner.material = ResourceManager.CreateMaterial(
					_bannerTexture
				);
				dataSpecialLoginBonus.banner.width = _bannerTexture.width;
				dataSpecialLoginBonus.banner.height = _bannerTexture.height;
				dataSpecialLoginBonus.banner.enabled = true;
				dataSpecialLoginBonus.bannerCollider.enabled = _canBannerClick;
			} else {
				dataSpecialLoginBonus.banner.enabled = false;
				dataSpecialLoginBonus.bannerCollider.enabled = false;
			}
			dataSpecialLoginBonus.paymentItemDialog.TitleSprite.enabled = false;
			dataSpecialLoginBonus.paymentItemDialog.InfoLabel.enabled = false;
			dataSpecialLoginBonus.paymentItemDialog.gameObject.SetActive(false);
			// The SpecialLoginBonus type transits to the special mode, and any other type to the
			// comeback mode. This is how PageComebackLoginBonus reaches its own page.
			TransitMode transitMode = _paymentItemType == ExternalData.PaymentItemType.SpecialLoginBonus ?
					TransitMode.DownLoader_SpecialLoginBonus :
					TransitMode.DownLoader_ComebackLoginBonus;
			mpb.sm.TransitTo(transitMode, false);
		}

		/// <summary>
		/// Unlike PageDownLoader, this page's tweens follow isOn in both directions.
		/// </summary>
		protected override void OnChange(bool isOn) {
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null) {
				foreach (Tween tween in tweens) {
					tween.isOn = this.isOn;
				}
			}
		}
	}
}
