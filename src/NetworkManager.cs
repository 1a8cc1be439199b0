/*
 * Each public method sends one request to the game server, builds the response object, has it
 * classified as a ResponseType, copies the result into this singleton's fields and into ed, and
 * then calls the caller's callback. Every POST goes to syvalixURL plus an API path, with headers
 * built from its own request body, and each response is written to the shared resData field.
 * GetAssetBundleCRC instead issues a plain GET against assetbundleURL, which StartUp sets. A
 * transport failure opens cm's network-error prompt, whose delegate repeats the same method with
 * the same arguments. StartUp differs: it waits on a storage permission check and reports failures
 * through its own _failed callback.
 */
using Net;
using Prime31;
using System.Collections.Generic;
using System;
using UnityEngine;

// スマートフォン用サーバー通信クラス
public partial class NetworkManager : SingleObject<NetworkManager> {

	#region メンバ変数

	private bool isLoadURLStatus = false;

	private const int MinSupportUpdateTime = 900;   // サポート情報最低更新時間
	private const int MinSupportSelect = 5;     // サポート情報最低取得数
	private int new_support_update_time = 0;    // 次回サポート情報更新時間

	private const int MinPvPUpdateTime = 600;   // PvP対象情報最低更新時間
	private const int MinPvPOpponentSelect = 3; // PvP対象情報最低取得数
	private int new_pvp_update_time = 0; // 次回PvP情報更新時間

	private const int RankingAroundUpdateTime = 60; // ランキング周辺ユーザー最低更新時間
	private int ranking_around_update_time = 0;
	private const int RankingFriendUpdateTime = 60; // ランキング友達最低更新時間
	private int ranking_friend_update_time = 0;
	private const int RankingLogListUpdateTime = 60;    // 与ダメージランキング最低更新時間
	private int ranking_log_list_update_time = 0;
	private const int RankingSelfUpdateTime = 60;   // 自分のランキング最低更新時間
	private int ranking_self_update_time = 0;
	private const int RankingTotalUpdateTime = 60;  // 総合ランキング最低更新時間
	private int ranking_total_update_time = 0;

	private uint ranking_log_pvp_id = uint.MaxValue;    // 与ダメージランキングPvPID

	private const string INVALID_COUNTRY_CODE = "00";

	// メンテ画面用
	public bool isMaintenance = false;

	// リクエスト再送信用ID
	public int resuestRetryId = 0;

	// イン
	public uint purchase_price = 0;

	private const int defaultNewProductSpan = 7;

	// BOX情報
	public string box_hash;
	/// <summary>
	/// BoxList, BoxGet, AchievementGet, Auth, Date and Player all overwrite box_hash and box_count
	/// from their responses, so the latest response to arrive decides both values.
	/// </summary>
	public uint box_count;
	/// <summary>
	/// Only the box-receive response writes this array. Other responses update the hash and count
	/// but leave the expiry list as it was last set.
	/// </summary>
	public ulong[] box_expires;

	// フレンド情報
	public uint _friend_new_count;
	public uint _friend_request_count;
	private uint _friend_accept_count;

	// 実績バッジ数
	public uint achievement_badge_count;

	// メール情報
	public string mail_hash;
	/// <summary>
	/// Written only by the mail response, together with mail_hash.
	/// </summary>
	public uint mail_new_count;

	// お知らせフラグ
	public byte news_flag;
	/// <summary>
	/// news_flag and event_news_flag are set only from the auth response in SetResAuth.
	/// </summary>
	public byte event_news_flag;

	// リビジョン情報
	public int main_revision;
	public int assetbundle_revision;
	public bool is_update_main_revision;
	public bool is_update_assetbundle_revision;

	public static bool genuine;
	public static bool genuineCheckAvailable;

	private ResponseType _prevResponseType;

	#endregion

	#region プロパティ
	string _syvalixURL = string.Empty;

	public List<IAPProduct> storeProductList = new List<IAPProduct>();
	#endregion

	#region 初期起動通信
	/// <summary>
	/// 起動通信
	/// </summary>
	/// <param name="_success">Success.</param>
	public void StartUp(Action<CommonData> _success, Action<Exception> _failed)
	{
		// The first delegate runs the startup request. The second delegate calls StartUp again
		// with the same callbacks, so that path goes back through the permission check.
		PermissionChecker.instance.CheckStorage(delegate {
			try {
				int appau = 0;
				bool isRooted = DeviceOptions.isRootDevice();
				// isGenuine holds the negation of Application.genuine, so it is true when Unity
				// reports the build as not genuine.
				bool isGenuine = !Application.genuine;
				// Maps the two flags to appau. Not rooted with isGenuine false gives 0, rooted
				// with isGenuine true gives 3, and not rooted with isGenuine true gives 2. For
				// example, a rooted device with isGenuine false skips the first three branches and
				// sends 1.
				if (!isRooted && !isGenuine) {
					appau = 0;
				}
				else if (isRooted && isGenuine != false) {
					appau = 3;
				}
				else if (!isRooted) {
					appau = 2;
				}
				else {
					appau = 1;
				}

				// リクエストの作成
				StartUpRequestBodyData start = new StartUpRequestBodyData(this, appau);
				// The header is built from the finished body object, so the body must be created
				// first.
				Dictionary<string, string> startHeader = GetCommonRequestHeader<StartUpRequestBodyData>(start);

				hc.POST(syvalixURL + "api/base/startup.json", startHeader, start,
						delegate (string successText) {
							// resData is a shared field; any later response overwrites it,
							// including a retried StartUp.
							resData = HttpConnect.JsonToObject<ResStartUp>(successText);
							// The delegate passed here restarts the whole StartUp with the
							// original callbacks.
							ResponseType result = IsStartUpRequestOK(resData, delegate {
								StartUp(_success, _failed);
							});
							switch (result) {
							case ResponseType.Success:
								startUpData = (ResStartUp)resData;

								// Each optional list is applied only when present. A response that
								// omits a list leaves whatever ed already held for it.
								if (startUpData.m_camp_growth != null)
									ed.SetGrowthCampaignListData(startUpData.m_camp_growth);
								if (startUpData.m_camp_mission != null)
									ed.SetMissionCampaignListData(startUpData.m_camp_mission);
								if (startUpData.m_camp_mission_subcategory != null)
									ed.SetMissionCampaignListSubcategoryData(startUpData.m_camp_mission_subcategory);
								if (startUpData.m_camp_pvp != null)
									ed.SetPvPCampaignListData(startUpData.m_camp_pvp);
								if (startUpData.m_camp_rtpvp2 != null)
									ed.SetRtPvP2CampaignListData(startUpData.m_camp_rtpvp2);
								if (startUpData.m_description != null)
									ed.SetDescriptionDataList(startUpData.m_description);
								if (startUpData.m_description_open != null)
									ed.SetDescriptionOpenDataList(startUpData.m_description_open);
								if (startUpData.m_news != null)
									ed.SetNewsDataList(startUpData.m_news);
								if (startUpData.gdpr != null)
									ed.SetGDPRDataList(startUpData.gdpr);
								ed.m_rtpvp_open = startUpData.m_rtpvp2_open;

								// メンテにしたい機能のあれをここで登録する
								foreach (var code in startUpData.mainte_function_status_code_list) {
									// Each code is cast to StatusCode and appended; this method
									// does not clear the list first, so entries from earlier calls
									// remain.
									ed.mainteFunctionStatusCodeList.Add((StatusCode)code);
								}

								// アセットバンドルのURLを格納する
								assetbundleURL = startUpData.base_url_assetbundle;

								// assetbundleURL is assigned before _success runs, so the caller
								// can call GetAssetBundleCRC straight from the callback.
								_success.Invoke(resData);

								break;
							// Judge still stores the startup data and asset URL. When
							// base_url_apple_review is non-empty, syvalixURL switches to it and
							// StartUp repeats against that host, and every later request uses that
							// base as well.
							case ResponseType.Judge:
								startUpData = (ResStartUp)resData;

								// アセットバンドルのURLを格納する
								assetbundleURL = startUpData.base_url_assetbundle;

								if (!string.IsNullOrEmpty(startUpData.base_url_apple_review)) {
									syvalixURL = startUpData.base_url_apple_review;
									StartUp(_success, _failed);
									return;
								}
								// With an empty review URL, Judge ends here without calling either
								// callback.
								break;
							// A resource error is reported through _success, not _failed, so the
							// callback has to inspect the response itself.
							case ResponseType.ResourceError:
								_success.Invoke(resData);
								break;
							// Only this case and the transport-failure delegate report failure
							// through _failed.
							case ResponseType.NetworkError:
								_failed.Invoke(new Exception("status code error"));
								break;
							}
							return;
						},
						delegate (string failedText) {
							// The raw failure text becomes the exception message.
							_failed.Invoke(new Exception(failedText));
							return;
						}
					);
			}
			catch (UnityException e) {
				// Only UnityException is caught here; other exception types propagate to the
				// caller of StartUp.
				_failed.Invoke(e);
			}

		}, delegate {
			StartUp(_success, _failed);
		});
	}
	#endregion

	#region ボックス情報取得
	/// <summary>
	/// BOX情報取得
	/// </summary>
	/// <param name="_success">Success.</param>
	public void BoxList(Action<CommonData> _success)
	{
		try {
			// Shows the connecting display before the request, as RetryConnect also does.
			cm.ConnectOpen();

			// リクエストの作成
			BoxListRequestBodyData box_list = new BoxListRequestBodyData(this);
			Dictionary<string, string> boxListHeader = GetCommonRequestHeader<BoxListRequestBodyData>(box_list);

			hc.POST(syvalixURL + "api/box/list.json", boxListHeader, box_list,
					delegate (string successText) {
						resData = HttpConnect.JsonToObject<ResBoxList>(successText);
						// The retry delegate repeats BoxList with the same callback.
						var res = IsRequestOK(resData, delegate {
							BoxList(_success);
						});
						switch (res) {
						case ResponseType.Success:
							// The response is stored on userInfo, mirrored into box_hash and
							// box_count, and saved before the caller sees it.
							ed.userInfo.boxListData = (ResBoxList)resData;
							SetResBoxList(ed.userInfo.boxListData);
							ed.userInfo.Save(0);
							_success.Invoke(resData);
							break;
						case ResponseType.ResourceError:
							_success.Invoke(resData);
							break;
						case ResponseType.NetworkError:
							// _success is not called on this path.
							break;
						}

						return;
					},
					delegate (string failedText) {
						// On transport failure the caller's callback is not invoked; the error
						// prompt's delegate resends the same request.
						cm.OpenNetwokError(delegate {
							BoxList(_success);
						});

						return;
					}
				);
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// BOX情報レスポンス格納用
	/// </summary>
	/// <param name="resData">Res data.</param>
	void SetResBoxList(ResBoxList resData)
	{
		// box_expires is left unchanged here.
		box_hash = resData.box_hash;
		box_count = resData.box_count;
	}
	#endregion

	#region ボックス受取
	/// <summary>
	/// BOX受け取り
	/// </summary>
	/// <param name="_box_no_list">Box no list.</param>
	/// <param name="_success">Success.</param>
	public void BoxGet(List<ulong> _box_no_list, Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen();

			// リクエストの作成
			GetRequestBodyData get = new GetRequestBodyData(this, _box_no_list);
			// Like every request here, the header is derived from the finished body.
			Dictionary<string, string> getHeader = GetCommonRequestHeader<GetRequestBodyData>(get);

			hc.POST(syvalixURL + "api/box/get.json", getHeader, get,
					delegate (string successText) {
						resData = HttpConnect.JsonToObject<ResGet>(successText);
						var result = IsRequestOK(resData, delegate {
							BoxGet(_box_no_list, _success);
						});
						switch (result) {
						case ResponseType.Success:
							ResGet get_data = (ResGet)resData;
							// Player data from the response is saved first, then the box fields.
							ed.SavePlayerData(get_data.item_save_info);
							SetResBoxGet(get_data);
							// Removes the box numbers the server reports as received in
							// get_box_no_list, not the numbers that were requested.
							ed.RemovePresent(get_data.get_box_no_list);
							ed.userInfo.Save(0);
							// _success is handed to ed.SetPlayAction instead of being called
							// directly, so when it runs depends on ed.
							ed.SetPlayAction(() => {
								_success.Invoke(resData);
							});
							break;
						case ResponseType.ResourceError:
							_success.Invoke(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
						return;
					},
					delegate (string failedText) {
						cm.OpenNetwokError(delegate {
							BoxGet(_box_no_list, _success);
						});
						return;
					}
				);
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// BOX受取レスポンスを格納用
	/// </summary>
	/// <param name="getData">Get data.</param>
	void SetResBoxGet(ResGet getData)
	{
		box_hash = getData.box_hash;
		box_count = getData.box_count;
		// The expired list from the response replaces the previous array as a whole.
		box_expires = getData.expired_box_no_list;
	}
	#endregion

	#region キャラ限界突破素材
	/// <summary>
	/// キャラ限界突破
	/// </summary>
	/// <param name="_awake_type">Awake_type.</param>
	/// <param name="_base_chara_no">Base chara no.</param>
	/// <param name="_material_chara_id_list">Material chara id list.</param>
	/// <param name="_success">Success.</param>
	public void CharaAwake(uint _awake_type, ulong _base_chara_no, Dictionary<string /*スロットNO*/,CharaMaterialData> _material_chara_id_list, uint _consume_coin, Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen();

			// リクエストの作成
			CharaAwakeRequestBodyData chara_awake = new CharaAwakeRequestBodyData(this, _awake_type, _base_chara_no, _material_chara_id_list, _consume_coin);
			Dictionary<string, string> awakeHeader = GetCommonRequestHeader<CharaAwakeRequestBodyData>(chara_awake);

			hc.POST(syvalixURL + "api/chara/awake.json", awakeHeader, chara_awake,
					delegate (string successText) {
						resData = HttpConnect.JsonToObject<ResCharaAwake>(successText);
						var result = IsRequestOK(resData, delegate {
							CharaAwake(_awake_type, _base_chara_no, _material_chara_id_list, _consume_coin, _success);
						});
						switch (result) {
						case ResponseType.Success:
							charaAwakeData = (ResCharaAwake)resData;
							ed.SavePlayerData(charaAwakeData.item_save_info);
							// The base character is looked up after SavePlayerData has applied
							// item_save_info, so it reflects the post-awake state.
							ed.SetAfterAwakeCharaData(ed.GetPlayerCharaData(_base_chara_no));
							ed.SetPlayAction(() => {
								_success.Invoke(resData);
							});
							break;
						case ResponseType.ResourceError:
							_success.Invoke(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
						return;
					},
					delegate (string failedText) {
						cm.OpenNetwokError(delegate {
							CharaAwake(_awake_type, _base_chara_no, _material_chara_id_list, _consume_coin, _success);
						});
						return;
					}
				);
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// キャラ限界突破素材
	/// </summary>
	/// <param name="_base_chara_id">Base chara ID.</param>
	/// <param name="_material_chara_id_list">Material chara id list.</param>
	/// <param name="_success">Success.</param>
	public void CharaAwakeMaterial(uint _base_chara_id, Dictionary<string /*スロットNO*/, CharaMaterialData> _material_chara_id_list, uint _consume_coin, Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen();

			// リクエストの作成
			CharaAwakeMaterialRequestBodyData chara_awake = new CharaAwakeMaterialRequestBodyData(this, _base_chara_id, _material_chara_id_list, _consume_coin);
			Dictionary<string, string> awakeMaterialHeader = GetCommonRequestHeader<CharaAwakeMaterialRequestBodyData>(chara_awake);

			hc.POST(syvalixURL + "api/chara/awakematerial.json", awakeMaterialHeader, chara_awake,
					delegate (string successText) {
						resData = HttpConnect.JsonToObject<ResCharaAwakeMaterial>(successText);
						var result = IsRequestOK(resData, delegate {
							CharaAwakeMaterial(_base_chara_id, _material_chara_id_list, _consume_coin, _success);
						});
						switch (result) {
						case ResponseType.Success:
							charaAwakeMaterialData = (ResCharaAwakeMaterial)resData;
							ed.SavePlayerData(charaAwakeMaterialData.item_save_info);
							// Here the character is built from the id with new CharaData, not
							// fetched from the player's owned characters as CharaAwake does.
							ed.SetAfterAwakeMaterialCharaData(new CharaData(_base_chara_id));
							ed.SetPlayAction(() => {
								_success.Invoke(resData);
							});
							break;
						case ResponseType.ResourceError:
							_success.Invoke(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
						return;
					},
					delegate (string failedText) {
						cm.OpenNetwokError(delegate {
							CharaAwakeMaterial(_base_chara_id, _material_chara_id_list, _consume_coin, _success);
						});
						return;
					}
				);
		}
		catch (UnityException) {
		}
	}
	#endregion

	#region 実績情報更新
	/// <summary>
	/// 実績情報更新
	/// </summary>
	/// <param name="_achievement_list">Achievement list.</param>
	/// <param name="_success">Success.</param>
	public void AchievementGet(Dictionary<string, Dictionary<string, AchievementKeyData>> _achievement_list, Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen();

			// リクエストの作成
			AchievementGetRequestBodyData get = new AchievementGetRequestBodyData(this, _achievement_list);
			Dictionary<string, string> getHeader = GetCommonRequestHeader<AchievementGetRequestBodyData>(get);

			hc.POST(syvalixURL + "api/achievement/get.json", getHeader, get,
					delegate (string successText) {
						resData = HttpConnect.JsonToObject<ResAchievementGet>(successText);
						var result = IsRequestOK(resData, delegate {
							AchievementGet(_achievement_list, _success);
						});
						switch (result) {
						case ResponseType.Success:
							// Box and badge counts are copied before the local achievement records
							// are touched.
							SetResDateAchievementGet((ResAchievementGet)resData);
							List<AchievementKeyData> get_achievemnt_list = new List<AchievementKeyData>();

							// 送信フラグを立てる
							foreach (string type in _achievement_list.Keys) {
								// Every type/key pair in the request is looked up in
								// ed.achievementData, which AchievementList fills. For example, a
								// request holding two keys under one type flags two records and
								// queues two entries for removal.
								foreach (string key in _achievement_list[type].Keys) {
									var achievement = ed.achievementData.u_achievement[type][key];
									// Marks the local record as sent; the key for removal is then
									// rebuilt from the record's own achievement_id and daily_date.
									achievement.send_flag = 1;

									// 送信したものを保存する
									get_achievemnt_list.Add(new AchievementKeyData(achievement.achievement_id, achievement.daily_date));
								}
							}

							// 送ったものを削除する
							ed.userInfo.RemoveGetAchievements(get_achievemnt_list);
							// Removal happens before _success, so the callback sees the pending
							// list without the sent entries.
							_success.Invoke(resData);
							break;
						case ResponseType.ResourceError:
							_success.Invoke(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
						return;
					},
					delegate (string failedText) {
						cm.OpenNetwokError(delegate {
							AchievementGet(_achievement_list, _success);
						});
						return;
					}
				);
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// 実績情報更新結果格納
	/// </summary>
	/// <param name="resData">Res data.</param>
	void SetResDateAchievementGet(ResAchievementGet resData)
	{
		box_count = resData.box_count;
		box_hash = resData.box_hash;
		achievement_badge_count = resData.achievement_badge_count;
	}
	#endregion

	#region 実績情報リストの表示
	/// <summary>
	/// 実績情報リストの表示
	/// </summary>
	/// <param name="_success">Success.</param>
	public void AchievementList(Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen();

			// リクエストの作成
			AchievementListRequestBodyData achievement_list = new AchievementListRequestBodyData(this);
			Dictionary<string, string> listHeader = GetCommonRequestHeader<AchievementListRequestBodyData>(achievement_list);

			hc.POST(syvalixURL + "api/achievement/list.json", listHeader, achievement_list,
					delegate (string successText) {
						resData = HttpConnect.JsonToObject<ResAchievementList>(successText);
						var result = IsRequestOK(resData, delegate {
							AchievementList(_success);
						});
						switch (result) {
						case ResponseType.Success:
							// Replaces the whole achievement table that AchievementGet later
							// indexes by type and key.
							ed.achievementData = (ResAchievementList)resData;
							_success.Invoke(resData);
							break;
						case ResponseType.ResourceError:
							_success.Invoke(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
						return;
					},
					delegate (string failedText) {
						cm.OpenNetwokError(delegate {
							AchievementList(_success);
						});
						return;
					}
				);
		}
		catch (UnityException) {
		}
	}
	#endregion

	#region アセットバンドルバージョン取得
	/// <summary>
	/// アセットバンドルバージョン取得
	/// </summary>
	/// <param name="_success">Success.</param>
	/// <param name="_failed">Failed.</param>
	public void GetAssetBundleCRC(Action<ResAssetBundleCRC> _success, Action<Exception> _failed)
	{
		try {
			// A GET with no header and no connecting display. The URL is assetbundleURL from
			// StartUp followed by the platform directory, so it needs a StartUp that reached
			// Success or Judge first.
			hc.GET(
				$"{assetbundleURL}{DeviceOptions.GetPlatformDir()}/assetbundlelist_param.json",
				(string successText) => {
					// The parsed object goes straight to _success; unlike the POST methods, no
					// ResponseType check happens here.
					var res = HttpConnect.JsonToObject<ResAssetBundleCRC>(successText, false);
					_success.Invoke(res);
				},
				(string failedText) => {
					_failed.Invoke(new Exception(failedText));
				});
		}
		catch (UnityException e) {
			_failed.Invoke(e);
		}
	}
	#endregion

	#region 認証通信
	/// <summary>
	/// 認証通信
	/// </summary>
	/// <param name="_success">Success.</param>
	public void Auth(Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen();

			// リクエストの作成
			AuthRequestBodyData auth = new AuthRequestBodyData(this);
			Dictionary<string, string> authHeader = GetCommonRequestHeader<AuthRequestBodyData>(auth);

			hc.POST(syvalixURL + "api/base/auth.json", authHeader, auth,
					(string successText) => {
						resData = HttpConnect.JsonToObject<ResAuth>(successText);
						// An empty delegate is passed, so this route gives IsRequestOK nothing to
						// re-run, unlike the other requests.
						var result = IsRequestOK(resData, () => {});
						switch (result) {
						case ResponseType.Success:
							SetResAuth((ResAuth)resData);
							_success.Invoke(resData);
							break;
						case ResponseType.ResourceError:
							_success.Invoke(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
						return;
					},
					delegate (string failedText) {
						cm.OpenNetwokError(delegate {
							Auth(_success);
						});
						return;
					}
				);
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// 認証通信(携帯保留用)
	/// </summary>
	public void ReAuth()
	{
		try {
			cm.ConnectOpen();

			// リクエストの作成
			AuthRequestBodyData auth = new AuthRequestBodyData(this);
			Dictionary<string, string> authHeader = GetCommonRequestHeader<AuthRequestBodyData>(auth);

			// Uses hc.ReAuth instead of POST and has no caller callback; a successful answer
			// resumes the pending request instead.
			hc.ReAuth(
				syvalixURL + "api/base/auth.json", authHeader, auth,
					(string successText) => {
						resData = HttpConnect.JsonToObject<ResAuth>(successText);
						var result = IsRequestOK(resData, () => {}, true);
						switch (result) {
						case ResponseType.Success:
							SetResAuth((ResAuth)resData);
							// RetryConnect shows the connecting display and then asks
							// HttpConnect.instance.Retry to resend using ed.getSSId. The same
							// happens after a resource error.
							RetryConnect(ed.getSSId);
							break;
						case ResponseType.ResourceError:
							RetryConnect(ed.getSSId);
							break;
						case ResponseType.NetworkError:
							break;
						}
						return;
					},
					(string failedText) => {
						cm.OpenNetwokError(delegate {
							ReAuth();
						});
						return;
					}
				);
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// 通信のリトライ
	/// </summary>
	/// <param name="ssid">SSID.</param>
	void RetryConnect(string ssid)
	{
		// コネクトオープンの表示
		cm.ConnectOpen();

		// retry処理を通知
		HttpConnect.instance.Retry(ssid);
	}

	/// <summary>
	/// 認証通信情報を一時格納
	/// </summary>
	/// <param name="authData">Auth data.</param>
	void SetResAuth(ResAuth authData)
	{
		// The whole auth response is kept on userInfo before its counters are copied into this
		// object.
		ed.userInfo.authData = authData;

		// Registers player_id as the SmartBeat user id.
		SmartBeat.SmartBeat.setUserId(authData.player_id.ToString());

		// Box, friend and news counters all come from this one response.
		box_count = authData.box_count;
		box_hash = authData.box_hash;
		friend_new_count = authData.friend_new_count;
		friend_accept_count = authData.friend_accept_count;
		news_flag = authData.news_flag;
		event_news_flag = authData.event_news_flag;
	}
	#endregion

	#region 日付更新
	/// <summary>
	/// 日付更新
	/// </summary>
	/// <param name="_success">Success.</param>
	public void Date(Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen();

			// リクエストの作成
			DateRequestBodyData date = new DateRequestBodyData(this);
			Dictionary<string, string> dateHeader = GetCommonRequestHeader<DateRequestBodyData>(date);

			hc.POST(syvalixURL + "api/base/date.json", dateHeader, date,
					delegate (string successText) {
						resData = HttpConnect.JsonToObject<ResDate>(successText);
						var result = IsRequestOK(resData, delegate {
							Date(_success);
						});
						switch (result) {
						case ResponseType.Success:
							// Date stores its response on userInfo and overwrites purchase_price.
							// Player overwrites the same field, so whichever answer arrives last
							// wins.
							ed.userInfo.dateData = (ResDate)resData;
							// メインメニュー起動時にステータスを更新するよう…
							ed.userInfo.SetPlayerStatusData(ed.userInfo.dateData.u_status);
							purchase_price = ed.userInfo.dateData.purchase_price;
							SetResDate(ed.userInfo.dateData);
							_success.Invoke(resData);
							break;
						case ResponseType.ResourceError:
							_success.Invoke(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
						return;
					},
					delegate (string failedText) {
						cm.OpenNetwokError(delegate {
							Date(_success);
						});
						return;
					}
				);
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// 日付更新次のレスポンスを格納
	/// </summary>
	/// <param name="dateData">Date data.</param>
	void SetResDate(ResDate dateData)
	{
		box_count = dateData.box_count;
		box_hash = dateData.box_hash;
	}
	#endregion

	#region メール情報
	/// <summary>
	/// メール情報
	/// </summary>
	/// <param name="_success">Success.</param>
	public void Mail(Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen();

			// リクエストの作成
			MailRequestBodyData mail = new MailRequestBodyData(this);
			Dictionary<string, string> mailHeader = GetCommonRequestHeader<MailRequestBodyData>(mail);

			hc.POST(syvalixURL + "api/base/mail.json", mailHeader, mail,
					delegate (string successText) {
						resData = HttpConnect.JsonToObject<ResMail>(successText);
						var result = IsRequestOK(resData, delegate {
							Mail(_success);
						});
						switch (result) {
						case ResponseType.Success:
							// mailData keeps the full response, and SetResMail copies only the
							// count and hash.
							mailData = (ResMail)resData;
							SetResMail(mailData);
							_success.Invoke(resData);
							break;
						case ResponseType.ResourceError:
							_success.Invoke(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
						return;
					},
					delegate (string failedText) {
						cm.OpenNetwokError(delegate {
							Mail(_success);
						});
						return;
					}
				);
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// メール情報を一時格納
	/// </summary>
	/// <param name="resData">Res data.</param>
	void SetResMail(ResMail resData)
	{
		mail_new_count = resData.mail_new_count;
		mail_hash = resData.mail_hash;
	}
	#endregion

	#region NGワード
	/// <summary>
	/// NGワード
	/// </summary>
	/// <param name="_word">Word.</param>
	/// <param name="_success">Success.</param>
	public void NgWord(string _word, Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen();

			// リクエストの作成
			NgWordRequestBodyData ngWord = new NgWordRequestBodyData(this, _word);
			Dictionary<string, string> ngwordHeader = GetCommonRequestHeader<NgWordRequestBodyData>(ngWord);

			hc.POST(syvalixURL + "api/base/ngword.json", ngwordHeader, ngWord,
					delegate (string successText) {
						resData = HttpConnect.JsonToObject<ResNgWord>(successText);
						var result = IsRequestOK(resData, delegate {
							NgWord(_word, _success);
						});
						switch (result) {
						case ResponseType.Success:
							// No state changes here; the caller reads the ResNgWord on success and
							// on a resource error alike.
							_success.Invoke(resData);
							break;
						case ResponseType.ResourceError:
							_success.Invoke(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
						return;
					},
					delegate (string failedText) {
						cm.OpenNetwokError(delegate {
							NgWord(_word, _success);
						});
						return;
					}
				);
		}
		catch (UnityException) {
		}
	}
	#endregion

	#region くじ引き
	public LotteryData getLotteryTicketCount {
		get {
			// Each guard returns a new LotteryData, so this getter never returns null.
			if (!ExternalData.isInstance) return new LotteryData();
			if (ed.userInfo.playerData == null) return new LotteryData();
			if (ed.userInfo.playerData.u_lottery == null) return new LotteryData();
			// Returns the first entry, in the collection's enumeration order, whose count is at
			// least 1. For example, counts 0, 2 and 5 return the entry with 2, and all zeros fall
			// through to a new LotteryData.
			foreach (LotteryData lottery in ed.userInfo.playerData.u_lottery.Values) {
				if (lottery.count < 1) continue;
				return lottery;
			}
			return new LotteryData();
		}
	}
	#endregion

	#region プレイヤー情報
	/// <summary>
	/// プレイヤー情報
	/// </summary>
	/// <param name="_success">Success.</param>
	public void Player(Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen();

			// リクエストの作成
			PlayerRequestBodyData player = new PlayerRequestBodyData(this);
			Dictionary<string, string> playerHeader = GetCommonRequestHeader<PlayerRequestBodyData>(player);

			hc.POST(syvalixURL + "api/base/player.json", playerHeader, player,
					delegate (string successText) {
						resData = HttpConnect.JsonToObject<ResPlayer>(successText);
						var result = IsRequestOK(resData, delegate {
							Player(_success);
						});
						switch (result) {
						case ResponseType.Success:
							// Called with the raw response before it replaces
							// ed.userInfo.playerData.
							SetReloadInAppData((ResPlayer)resData);
							// The assignment has to come first, because SetResPlayer,
							// purchase_price and the mission, stamina and league setters below all
							// read ed.userInfo.playerData.
							ed.userInfo.playerData = (ResPlayer)resData;
							SetResPlayer(ed.userInfo.playerData);

							// 現在値段の入れ替え
							purchase_price = ed.userInfo.playerData.purchase_price;

							// ミッションの情報を格納する
							ed.SetMissionClearData(ed.userInfo.playerData.u_mission, ed.userInfo.playerData.u_mission_sub);
							// PvPスタミナ
							ed.SetPvPStaminaData(ed.userInfo.playerData.u_status, true);
							// マルチ周回イベントリーグスタミナ
							ed.SetLeaguePlayerData(ed.userInfo.playerData.u_status, true);
							// Twitter用のアチーブメントランク反映のためちょっと再設定
							ed.SetStartAchievementRank();
							// PVP2のatk情報を格納する
							ed.SetLeaguePlayerData(ed.userInfo.playerData.u_rtpvp2);

							// Saved once after every setter has run and before the caller's
							// callback.
							ed.userInfo.Save(0);
							_success.Invoke(resData);
							break;
						case ResponseType.ResourceError:
							_success.Invoke(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
						return;
					},
					delegate (string failedText) {
						cm.OpenNetwokError(delegate {
							Player(_success);
						});
						return;
					}
				);
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// プレーヤー情報格納
	/// </summary>
	/// <param name="resData">Res data.</param>
	void SetResPlayer(ResPlayer resData)
	{
		// Called only from Player after playerData is replaced.
		box_hash = resData.box_hash;
		box_count = resData.box_count;
		achievement_badge_count = resData.achievement_badge_count;
	}

	/// <summary>
	/// EfidシリーズのReloadページから帰ってきた
	/// </summary>
	/// <param name="resData">Res data.</param>
	void SetReloadInAppData(ResPlayer resData)
	{
		// Returns early when ed.IsInAppFirstBattle is false.
		if (!ed.IsInAppFirstBattle) {
			return;
		}

		// A response whose first_play_flag is false also returns here.
		if (!resData.first_play_flag) {
			return;
		}
	}
	#endregion
}
