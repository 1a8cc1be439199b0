/*
 * Defines request and response body types for server calls. These cover real-time PvP2 rankings,
 * results, start and top data, Sロード start, give-up and result, Android and iOS purchase check and
 * verify, jewel shops, product checks, PvP energy, shop lists, stamina, and friend code input and
 * publishing, plus a few enums. Every request body derives from CommonRequestBodyData, and its
 * constructor first calls an overload of SetCommonRequestBodyData to fill the shared device, app,
 * region and player fields from the NetworkManager before it sets its own fields. Response types
 * derive from Net.CommonData and are Serializable. Some of their constructors create empty
 * dictionaries and objects, so a new instance has those fields non-null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using System.Security.Cryptography;
using Net;
using System.Linq;
using Prime31;

public partial class NetworkManager : SingleObject<NetworkManager> {
	#region Internal structures

	#region RtPvP2ランキング情報セット(合計)

	/// <summary>
	/// RtPvP2ランキング情報セット(合計)リクエストBodyデータ.
	/// </summary>
	public class RtPvP2RRankingTotalBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// The only field specific to this request; every other field comes from the common body.
		/// </summary>
		public uint rtpvp2_id;								// リアルタイムランクバトルマスタID

		public RtPvP2RRankingTotalBodyData(NetworkManager _nm, uint _rtpvp2_id)
		{
			// Fills the shared fields and, as a side effect, sets the manager's resuestRetryId
			// when it is still below 1.
			SetCommonRequestBodyData(_nm);

			this.rtpvp2_id = _rtpvp2_id;
		}
	}

	/// <summary>
	/// RtPvP2ランキング情報セット(合計)レスポンスBodyデータ.
	/// </summary>
	[Serializable]
	public class ResRtPvP2RRankingTotal : Net.CommonData
	{
		public Dictionary<string, RtPvP2RankingData> ranking_list;	// ランキング

		/// <summary>
		/// A new instance starts with an empty ranking map rather than null.
		/// </summary>
		public ResRtPvP2RRankingTotal()
		{
			ranking_list = new Dictionary<string, RtPvP2RankingData>();
		}
	}

	#endregion // RtPvP2ランキング情報セット(合計)

	#region RtPvP2結果出力

	/// <summary>
	/// RtPvP2結果出力リクエストBodyデータ.
	/// </summary>
	public class RtPvP2ResultRequestBodyData : CommonRequestBodyData
	{
		public string hash;													// バトル開始時に発行されるハッシュ
		public uint result;													// 勝敗
		public uint giveup_type;											// 投了したかどうか
		public uint turn;													// 経過ターン数
		public uint cattack;												// 吹き飛ばし回数
		/// <summary>
		/// Passed through as the caller's string with no processing here.
		/// </summary>
		public string result_info;											// result_info

		public RtPvP2ResultRequestBodyData(NetworkManager _nm,
			string _hash, uint _result, uint _giveup_type, uint _turn, uint _cattack, string _result_info)
		{
			SetCommonRequestBodyData(_nm);

			this.hash = _hash;
			this.result = _result;
			this.giveup_type = _giveup_type;
			this.turn = _turn;
			this.cattack = _cattack;
			this.result_info = _result_info;
		}
	}

	/// <summary>
	/// RtPvP2結果出力レスポンスBodyデータ.
	/// </summary>
	[Serializable]
	public class ResRtPvP2Result : Net.CommonData
	{
		public WinResultInfoData win_result_info;							// プレイヤー側の 勝ち報酬情報
		public DrawResultInfoData draw_result_info;							// プレイヤー側の 引き分け報酬情報
		public LoseResultInfoData lose_result_info;							// プレイヤー側の 負け報酬情報
		public uint sa_correction_title_pt;									// ソシャゲ法 補正後 ウルトラタイトルｐｔ
		public uint sa_correction_ranking_pt;								// ソシャゲ法 補正後 ウルトラ戦ランキングｐｔ
		public Dictionary<string, RtPvP2Data> u_rtpvp2;						// RtPvP2記録
		public uint sa_correction_jewel_special;							// ソシャゲ法 補正後 スペシャルジュエル
		public PlayerStatusData u_status;									// プレイヤーステータス

		/// <summary>
		/// All three result info objects, the record map and the status are created up front, so
		/// each is non-null on a new instance whichever outcome the response carries.
		/// </summary>
		public ResRtPvP2Result()
		{
			win_result_info = new WinResultInfoData();
			draw_result_info = new DrawResultInfoData();
			lose_result_info = new LoseResultInfoData();
			u_rtpvp2 = new Dictionary<string, RtPvP2Data>();
			u_status = new PlayerStatusData();

			sa_correction_jewel_special = 0;
		}
	}

	#endregion // RtPvP2結果出力

	#region RtPvP2開始ゲスト

	/// <summary>
	/// RtPvP2開始ゲストリクエストBodyデータ.
	/// </summary>
	public class RtPvP2StartGuestRequestBodyData : CommonRequestBodyData
	{
		public uint rtpvp2_id;					// リアルタイムPvPマスタID
		public uint season_id;					// リアルタイムPvPマスタのシーズンID - ルームマッチ時は0

		public RtPvP2StartGuestRequestBodyData
		(
			  NetworkManager	_nm
			, uint				_rtpvp2_id
			, uint				_season_id
		)
		{
			SetCommonRequestBodyData(_nm);

			this.rtpvp2_id = _rtpvp2_id;
			this.season_id = _season_id;
		}
	}

	/// <summary>
	/// RtPvP2開始ゲストレスポンスBodyデータ.
	/// </summary>
	[Serializable]
	public class ResRtPvP2StartGuest : Net.CommonData
	{
		/// <summary>
		/// Empty body: the response carries only what Net.CommonData declares.
		/// </summary>
		public ResRtPvP2StartGuest()
		{
		}
	}

	#endregion // RtPvP2開始ゲスト

	#region RtPvP2開始ホスト

	/// <summary>
	/// RtPvP2開始ホストリクエストBodyデータ.
	/// </summary>
	public class RtPvP2StartHostRequestBodyData : CommonRequestBodyData
	{
		public uint rtpvp2_id;					// リアルタイムPvPマスタID
		public uint season_id;					// リアルタイムPvPマスタのシーズンID - ルームマッチ時は0
		public ulong opponent_player_id;		// ホストID
		public string hash;						// ハッシュ

		public RtPvP2StartHostRequestBodyData
		(
			  NetworkManager	_nm
			, uint				_rtpvp2_id
			, uint				_season_id
			, ulong				_opponent_player_id
			, string			_hash
		)
		{
			SetCommonRequestBodyData(_nm);

			this.rtpvp2_id = _rtpvp2_id;
			this.season_id = _season_id;
			this.opponent_player_id = _opponent_player_id;
			this.hash = _hash;
		}
	}

	/// <summary>
	/// RtPvP2開始ホストレスポンスBodyデータ.
	/// </summary>
	[Serializable]
	public class ResRtPvP2StartHost : Net.CommonData
	{
		/// <summary>
		/// Empty body, like the guest start response.
		/// </summary>
		public ResRtPvP2StartHost()
		{
		}
	}

	#endregion // RtPvP2開始ホスト

	#region RtPvP2周辺ランキング情報セット(称号期間)

	/// <summary>
	/// RtPvP2周辺ランキング情報セット(称号期間)リクエストBodyデータ.
	/// </summary>
	public class RtPvP2TRankingAroundBodyData : CommonRequestBodyData
	{
		public uint rtpvp2_id;								// リアルタイムランクバトルマスタID
		/// <summary>
		/// Together with rtpvp2_id, this selects which title period the ranking is taken from.
		/// </summary>
		public uint title_id;								// 称号ID

		public RtPvP2TRankingAroundBodyData(NetworkManager _nm, uint _rtpvp2_id, uint _title_id)
		{
			SetCommonRequestBodyData(_nm);

			this.rtpvp2_id = _rtpvp2_id;
			this.title_id = _title_id;
		}
	}

	/// <summary>
	/// RtPvP2周辺ランキング情報セット(称号期間)レスポンスBodyデータ.
	/// </summary>
	[Serializable]
	public class ResRtPvP2TRankingAround : Net.CommonData
	{
		public Dictionary<string, RtPvP2RankingData> ranking_list;	// ランキング

		public ResRtPvP2TRankingAround()
		{
			ranking_list = new Dictionary<string, RtPvP2RankingData>();
		}
	}

	#endregion // RtPvP2周辺ランキング情報セット(称号期間)

	#region RtPvP2ランキング情報セット(称号期間全体).

	/// <summary>
	/// RtPvP2ランキング情報セット(称号期間全体)リクエストBodyデータ.
	/// </summary>
	public class RtPvP2TRankingTotalBodyData : CommonRequestBodyData
	{
		public uint rtpvp2_id;								// リアルタイムランクバトルマスタID
		public uint title_id;								// 称号ID

		public RtPvP2TRankingTotalBodyData(NetworkManager _nm, uint _rtpvp2_id, uint _title_id)
		{
			SetCommonRequestBodyData(_nm);

			this.rtpvp2_id = _rtpvp2_id;
			this.title_id = _title_id;
		}
	}

	/// <summary>
	/// RtPvP2ランキング情報セット(称号期間全体)レスポンスBodyデータ.
	/// </summary>
	[Serializable]
	public class ResRtPvP2TRankingTotal : Net.CommonData
	{
		public Dictionary<string, RtPvP2RankingData> ranking_list;	// ランキング

		/// <summary>
		/// Same shape as the other ranking responses: a string-keyed map that starts empty.
		/// </summary>
		public ResRtPvP2TRankingTotal()
		{
			ranking_list = new Dictionary<string, RtPvP2RankingData>();
		}
	}

	#endregion // RtPvP2ランキング情報セット(称号期間全体).

	#region RtPvP2トップ情報セット

	/// <summary>
	/// RtPvP2トップ情報セットリクエストBodyデータ.
	/// </summary>
	public class RtPvP2TopRequestBodyData : CommonRequestBodyData 
	{
		/// <summary>
		/// The field is declared after the constructor; in C# the declaration order does not change
		/// what is sent.
		/// </summary>
		public RtPvP2TopRequestBodyData(NetworkManager _nm, uint _rtpvp2_id)
		{
			SetCommonRequestBodyData(_nm);

			this.rtpvp2_id = _rtpvp2_id;
		}

		public uint rtpvp2_id;								// リアルタイム対戦マスタID
	}

	/// <summary>
	/// RtPvP2トップ情報セットレスポンスBodyデータ.
	/// </summary>
	[Serializable]
	public class ResRtPvP2Top : Net.CommonData
	{
		public Dictionary<string, RtPvP2Data> u_rtpvp2;		// リアルタイム対戦プレイデータ

		public ResRtPvP2Top()
		{
			u_rtpvp2 = new Dictionary<string, RtPvP2Data>();
		}
	}

	#endregion // RtPvP2トップ情報セット

	#region RtPvP2トップ情報セット(簡易)

	/// <summary>
	/// RtPvP2トップ情報セット(簡易)リクエストBodyデータ.
	/// </summary>
	public class RtPvP2TopLightRequestBodyData : CommonRequestBodyData
	{
		public RtPvP2TopLightRequestBodyData(NetworkManager _nm, uint _rtpvp2_id)
		{
			SetCommonRequestBodyData(_nm);

			this.rtpvp2_id = _rtpvp2_id;
		}

		public uint rtpvp2_id;								// リアルタイム対戦マスタID
	}

	/// <summary>
	/// RtPvP2トップ情報セット(簡易)レスポンスBodyデータ.
	/// </summary>
	[Serializable]
	public class ResRtPvP2TopLight : Net.CommonData
	{
		public Dictionary<string, RtPvP2LightData> u_rtpvp2_light;		// PvP2軽量版データ

		/// <summary>
		/// The light variant returns RtPvP2LightData entries under their own key instead of full
		/// RtPvP2Data.
		/// </summary>
		public ResRtPvP2TopLight()
		{
			u_rtpvp2_light = new Dictionary<string, RtPvP2LightData>();
		}
	}

	#endregion // RtPvP2トップ情報セット(簡易)

	// 撤退
	#region GiveUp Sロード

	public class GiveUpSRoadRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// giveup_type and clear_map arrive as ushort but are stored in int fields; the widening
		/// conversion keeps every value from 0 to 65535 unchanged.
		/// </summary>
		public GiveUpSRoadRequestBodyData(NetworkManager _nm, string _hash, string _team_order, string _analysis, ushort _giveup_type, ushort _clear_map)
		{
			SetCommonRequestBodyData(_nm);

			this.hash = _hash;
			this.team_order = _team_order;
			this.analysis = _analysis;
			this.giveup_type = _giveup_type;
			this.clear_map = _clear_map;
		}
		public string hash;
		public string team_order;
		public string analysis;
		public int giveup_type;
		public int clear_map;
	}

	/// <summary>
	/// There is no constructor, so on a new instance every dictionary and item_save_info is null,
	/// unlike the RtPvP2 responses above.
	/// </summary>
	[Serializable]
	public class ResGiveUpSRoad : Net.CommonData
	{
		public Dictionary<string, Net.SRoadData> u_sroad;

		public Dictionary<string, Net.MapEventInfoData> map_event_info;
		public Dictionary<string, Net.MapEventInfoData> rare_map_event_info;
		public Dictionary<string, Net.MapEventInfoData> map_first_event_info;
		public uint sa_correction_jewel_normal;

		public Net.ItemSaveInfoData item_save_info;
	}

	#endregion

	// 結果出力
	#region 結果出力 Sロード

	public class ResultSRoadRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// The mission_sub_id_list array is stored by reference, not copied, so later changes the
		/// caller makes to it show in this body.
		/// </summary>
		public ResultSRoadRequestBodyData(NetworkManager _nm,
			string _hash,
			string _team_order,
			string _analysis,
			uint[] _mission_sub_id_list,
			uint _get_coin,
			uint _hit_count
			)
		{
			SetCommonRequestBodyData(_nm);

			hash = _hash;
			team_order = _team_order;
			analysis = _analysis;
			mission_sub_id_list = _mission_sub_id_list;
			get_coin = _get_coin;
			hit_count = _hit_count;
		}

		public string hash;
		public string team_order;
		public string analysis;
		public uint[] mission_sub_id_list;
		public uint get_coin;
		public uint hit_count;
	}

	/// <summary>
	/// The box and bonus fields sit beside the Sロード records; like the give-up response, nothing
	/// here is created ahead of time.
	/// </summary>
	[Serializable]
	public class ResResultSRoad : Net.CommonData
	{
		public Dictionary<string, Net.SRoadData> u_sroad;
		public Dictionary<string, Net.MissionSubData> u_mission_sub;
		public Dictionary<string, Net.MissionSubEventInfoData> mission_sub_event_info;
		public Dictionary<string, Net.EventInfoData> mission_event_info;
		public Dictionary<string, Net.EventInfoData> drop_event_info;
		public Net.ItemSaveInfoData item_save_info;

		public string box_hash;                       // ボックスハッシュ
		public uint box_count;                        // ボックス個数
		public Dictionary<string, Net.EventInfoData> mission_bonus_event_info;   // ミッションボーナス情報
		public Dictionary<string, Net.EventInfoData> hit_bonus_event_info;       // ヒットボーナス情報
        public Dictionary<string, Net.MapEventInfoData> map_event_info;
        public Dictionary<string, Net.MapEventInfoData> rare_map_event_info;
		public Dictionary<string, Net.MapEventInfoData> map_first_event_info;
		public uint sa_correction_jewel_normal;
	}


	#endregion

	#region Sロード開始

	public class StartSRoadRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// The team is passed as one string in team_chara_nos rather than as an array.
		/// </summary>
		public StartSRoadRequestBodyData(NetworkManager _nm, uint _mission_id,string _team_chara_nos)
		{
			SetCommonRequestBodyData(_nm);

			this.mission_id = _mission_id;
			this.team_chara_nos = _team_chara_nos;
		}

		public uint mission_id;
		public string team_chara_nos;
	}

	[Serializable]
	public class ResStartSRoad : Net.CommonData
	{
		/// <summary>
		/// Returns the updated status, a hash, and the enemy set ids for the run.
		/// </summary>
		public Net.PlayerStatusData u_status;
		public string hash;
		public uint[] enemy_sets;
	}

	#endregion Sロード開始

	#region アンドロイド

	#region ** チェック

	public class AndroidCheckRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Carries the store product id and the product limit id as given; no product list is
		/// attached at the check step.
		/// </summary>
		public AndroidCheckRequestBodyData(NetworkManager _nm, string _platform_product_id, ushort _product_limit_id)
		{
			SetCommonRequestBodyData(_nm);

			this.platform_product_id = _platform_product_id;
			this.product_limit_id = _product_limit_id;
		}

		public string platform_product_id;
		public ushort product_limit_id;
	}

	[Serializable]
	public class ResAndroidCheck : Net.CommonData
	{
		/// <summary>
		/// The check step returns a single token string.
		/// </summary>
		public string token;
	}
	#endregion

	#region ** 検証

	public class AndroidVerifyRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Stores the purchase data and signature as given, then attaches a snapshot of the
		/// manager's product list.
		/// </summary>
		public AndroidVerifyRequestBodyData(NetworkManager _nm, string _purchase_data, string _signature)
		{
			SetCommonRequestBodyData(_nm);

			this.purchase_data = _purchase_data;
			this.signature = _signature;

			//Net送信用にリストをIAPProductNetFormatに変換して送信する
			List<IAPProductNetFormat> list = new List<IAPProductNetFormat>();
			// Each product in _nm.storeProductList becomes one IAPProductNetFormat in the same
			// order, so three products give a three-entry array and an empty list gives an empty
			// array; the list must not be null, since foreach over null throws.
			foreach (var p in _nm.storeProductList)
			{
				list.Add(new IAPProductNetFormat(p));
			}
			// ToArray makes a new array, so products added to storeProductList after construction
			// are not sent.
			iap_product = list.ToArray();
		}

		public string purchase_data;
		public string signature;

		public IAPProductNetFormat[] iap_product;	//課金情報配列
	}

	[Serializable]
	public class ResAndroidVerify : Net.CommonData
	{
		/// <summary>
		/// Only the Android verify response has purchase_token; ResIosVerify has the price and the
		/// rest but no token.
		/// </summary>
		public string purchase_token;		// 購入トークン
		public uint purchase_price;			// 購入価格

		public Net.PlayerStatusData u_status;

		public Dictionary<string, Net.ProductBonusData> u_product_bonus;	// 商品ボーナス
		public Dictionary<string, Net.ProductSaleData> u_product_sale;		// 商品売上
		public string box_hash;
		public uint box_count;
	}

	#endregion
	#endregion

	#region iOS

	#region ** チェック

	/// <summary>
	/// Same fields as the Android check request.
	/// </summary>
	public class IosCheckRequestBodyData : CommonRequestBodyData
	{
		public IosCheckRequestBodyData(NetworkManager _nm, string _platform_product_id, ushort _product_limit_id)
		{
			SetCommonRequestBodyData(_nm);

			this.platform_product_id = _platform_product_id;
			this.product_limit_id = _product_limit_id;
		}

		public string platform_product_id;
		public ushort product_limit_id;
	}
	#endregion

	#region ** 検証

	public class IosVerifyRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Sends the receipt string instead of purchase data and signature, and builds iap_product
		/// from storeProductList the same way as the Android verify body.
		/// </summary>
		public IosVerifyRequestBodyData(NetworkManager _nm, string _receipt)
		{
			SetCommonRequestBodyData(_nm);

			this.receipt = _receipt;

			//Net送信用にリストをIAPProductNetFormatに変換して送信する
			List<IAPProductNetFormat> list = new List<IAPProductNetFormat>();
			foreach (var p in _nm.storeProductList)
			{
				list.Add(new IAPProductNetFormat(p));
			}
			iap_product = list.ToArray();
		}

		public string receipt;

		public IAPProductNetFormat[] iap_product;	//課金情報配列
	}

	[Serializable]
	public class ResIosVerify : Net.CommonData
	{
		/// <summary>
		/// Apart from the missing purchase_token, this mirrors ResAndroidVerify field for field.
		/// </summary>
		public uint purchase_price;			// 購入価格

		public Net.PlayerStatusData u_status;

		public Dictionary<string, Net.ProductBonusData> u_product_bonus;	// 商品ボーナス
		public Dictionary<string, Net.ProductSaleData> u_product_sale;		// 商品売上
		public string box_hash;
		public uint box_count;
	}
	#endregion
	#endregion


	#region ジュエルショップ

	public class JewelShopRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Identifies the jewel shop entry to act on.
		/// </summary>
		public JewelShopRequestBodyData(NetworkManager _nm, uint _jewel_shop_id)
		{
			SetCommonRequestBodyData(_nm);

			this.jewel_shop_id = _jewel_shop_id;
		}

		public uint jewel_shop_id;
	}

	[Serializable]
	public class ResJewelShop : Net.CommonData
	{
		public Dictionary<string, Net.EventInfoData> get_event_info;
		public Net.PlayerStatusData u_status;
		public Dictionary<string, Net.JewelShopData> u_jewel_shop;
		public string box_hash;
		public uint box_count;
	}

	#endregion

	#region 使用ジュエルの数によりショップのアイテム数を上昇させる
	public class JewelShopLimitedRequestBodyData : CommonRequestBodyData
	{
		public JewelShopLimitedRequestBodyData(NetworkManager _nm, uint _jewel_shop_id)
		{
			SetCommonRequestBodyData(_nm);

			// The constructor parameter is named _jewel_shop_id, but its value is sent as
			// jewel_shop_limited_id.
			this.jewel_shop_limited_id = _jewel_shop_id;
		}
		public uint jewel_shop_limited_id;
	}

	[Serializable]
	public class ResJewelShopLimited : Net.CommonData
	{
		/// <summary>
		/// Returns event info, the limited jewel records and the box fields together.
		/// </summary>
		public Dictionary<string, Net.EventInfoData> get_event_info;
		public Dictionary<string, Net.JewelLimitedData> u_jewel_limited;
		public Dictionary<string, Net.JewelShopLimitedData> u_jewel_shop_limited;
		public string box_hash;
		public uint box_count;
	}

	/// <summary>
	/// Carries only the common fields.
	/// </summary>
	public class JewelShopLimitedListRequestBodyData : CommonRequestBodyData
	{
		public JewelShopLimitedListRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}

	[Serializable]
	public class ResJewelShopLimitedList : Net.CommonData
	{
		/// <summary>
		/// Returns master maps and user maps for both limited jewels and limited shop items in one
		/// response.
		/// </summary>
		public Dictionary<string, Net.JewelLimitedMasterData> m_jewel_limited_open;
		public Dictionary<string, Net.JewelShopLimitedMasterData> m_jewel_shop_limited;
		public Dictionary<string, Net.JewelLimitedData> u_jewel_limited;
		public Dictionary<string, Net.JewelShopLimitedData> u_jewel_shop_limited;
	}
	#endregion

	#region ジュエルショップ

	public class JewelShopListRequestBodyData : CommonRequestBodyData
	{
		public JewelShopListRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}

	[Serializable]
	public class ResJewelShopList : Net.CommonData
	{
		public Dictionary<string, Net.JewelShopMasterData> m_jewel_shop;
	}

	#endregion

	#region 商品解除チェック
	/// <summary>
	/// Carries only the common fields; the response holds the two flags plus the product, limit and
	/// bonus maps.
	/// </summary>
	public class ProductcheckRequestBodyData : CommonRequestBodyData
	{
		public ProductcheckRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}

	[Serializable]
	public class ResProductcheck : Net.CommonData
	{
		/// <summary>
		/// Both flags are single bytes.
		/// </summary>
		public byte product_limit_lift_flag;
		public byte birthday_reset_flag;
		public Dictionary<string, Net.ProductLimitData> m_product_limit;
		public Dictionary<string, Net.ProductData> m_product;
		public Dictionary<string, Net.ProductBonusMasterData> m_product_bonus;
		public Dictionary<string, Net.ProductSaleData> u_product_sale;
		public Dictionary<string, Net.ProductBonusData> u_product_bonus;
	}
	#endregion

	#region PvPエナジー取得
	/// <summary>
	/// Carries only the common fields and returns the refreshed player status.
	/// </summary>
	public class PvPEnergyRequestBodyData : CommonRequestBodyData
	{
		public PvPEnergyRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}

	[Serializable]
	public class ResPvPEnergy : Net.CommonData
	{
		public Net.PlayerStatusData u_status;
	}
	#endregion // PvPエナジー


	#region ショップキャラリスト(キャラ購入/金銀交換)
/// <summary>
/// Same pattern as the other list requests here: common fields only, with the player status in
/// reply.
/// </summary>
public class ShopCharaListRequestBodyData : CommonRequestBodyData  
	{
		public ShopCharaListRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}  
	}

	[Serializable]
	public class ResShopCharaList : Net.CommonData
	{
		public Net.PlayerStatusData u_status;
	}
	#endregion // ショップキャラリスト(キャラ購入/金銀交換)

	#region ショップフレンドリスト(適正フレンド取得/フレンド検索)
	public class ShopFriendListRequestBodyData : CommonRequestBodyData  
	{
		public ShopFriendListRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}  
	}

	[Serializable]
	public class ResShopFriendList : Net.CommonData
	{
		public Net.PlayerStatusData u_status;
	}
	#endregion // ショップフレンドリスト(適正フレンド取得/フレンド検索)


	#region スタミナ更新
	/// <summary>
	/// Carries only the common fields; the response returns only u_status.
	/// </summary>
	public class StaminaRequestBodyData : CommonRequestBodyData
	{
		public StaminaRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}

	[Serializable]
	public class ResStamina : Net.CommonData
	{
		public Net.PlayerStatusData u_status;
	}
	#endregion // スタミナ更新


	#region フレンドコード入力
	public class InputRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Unlike every other body here, the country is not taken from userInfo.country_code.
		/// </summary>
		public InputRequestBodyData(NetworkManager _nm, ulong _public_id, string _transfer_code)
		{
			// 国情報は無効値で送る
			SetCommonRequestBodyData(_nm, INVALID_COUNTRY_CODE);

			this.public_id = _public_id; 
			this.transfer_code = _transfer_code;
		}
		public ulong public_id;
		public string transfer_code;
	}

	[Serializable]
	public class ResInput : Net.CommonData
	{
		/// <summary>
		/// The response returns a country string.
		/// </summary>
		public string country;
	}
	#endregion // フレンドコード入力




	#region フレンドコード発行
	public class PublishRequestBodyData : CommonRequestBodyData
	{
		public PublishRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}

	[Serializable]
	public class ResPublish : Net.CommonData
	{
		/// <summary>
		/// The republish and expiry times arrive as DateTime fields beside the transfer code.
		/// </summary>
		public DateTime republish_date;
		public string transfer_code;
		public DateTime expired;
	}
	#endregion // フレンドコード


	/// <summary>
	/// A plain holder of a count and a detail string, with no request logic.
	/// </summary>
	public class PurchaseBonusCount
	{
		public int bonusCount;
		public string bonusDetail;
	}

	/// <summary>
	/// These fields are filled only by SetCommonRequestBodyData; the parameterless constructor
	/// leaves them at their defaults, so each derived constructor calls it first.
	/// </summary>
	public class CommonRequestBodyData
	{
		public int platform;
		public string platform_version;
		public string model;
		public int sim;
		public string uuid;
		public string platform_user_id;
		public string ad_id;
		public int request_id;
		public string app_version;
		public string app_auth_key;
		public int main_revision;
		public int assetbundle_revision;
		public int region;
		public int app_package_id;
		public string timezone;
		public string country;
		public string currency;
		public string language;
		public ulong player_id;
		public string ssid;

		//---------------------------------
		public CommonRequestBodyData() { }
		/// <summary>
		/// The one-argument overload uses the country code stored in the user info; the
		/// two-argument one lets a caller send a different value.
		/// </summary>
		public void SetCommonRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm, _nm.ed.userInfo.country_code);
		}
		public void SetCommonRequestBodyData(NetworkManager _nm, string country_code)
		{
			// 先行消化
			_nm.resuestRetryId = (_nm.resuestRetryId >= 1) ? _nm.resuestRetryId : TimeUtility.GetUnixTime(DateTime.UtcNow);

			platform = (int)DeviceOptions.GetDeviceType();
			platform_version = SystemInfo.operatingSystem;
			model = SystemInfo.deviceModel;
			// sim is always sent as 0.
			sim = 0;
			uuid = consumekey;
			platform_user_id = DeviceOptions.getPlatformUserId();
			ad_id = DeviceOptions.getAdvertisingID();
			request_id = _nm.resuestRetryId;
			app_version = VersionInfo.Load().Version;
			// The auth key is derived from the same version string that is sent as app_version.
			app_auth_key = GetAppAuthKey(VersionInfo.Load().Version);
			main_revision = _nm.main_revision;
			assetbundle_revision = _nm.assetbundle_revision;
			region = _nm.ed.userInfo.region_code;
			app_package_id = SystemConfig.getRomId;
			timezone = DeviceOptions.GetTimeZoneData();

			country = country_code;
			currency = DeviceOptions.getLocalCurrencyCode();
			// The language is sent as the enum member's name through ToString.
			language = _nm.ed.language.ToString();
			player_id = _nm.ed.getPlayerId;
			ssid = _nm.ed.getSSId;
		}
	}

	#endregion

	#region Enum
	/// <summary>
	/// No explicit values, so mission, pvp and sroad are 0, 1 and 2.
	/// </summary>
	public enum RejoinType
	{
		mission,			// ミッション
		pvp,				// PvP
		sroad,			// Sロード
	}

	/// <summary>
	/// リアルタイムPvP2マッチングステータス.
	/// サーバー側が送ってくるステータス
	/// リクエスト側は送らない
	/// </summary>
	public enum RtPvP2MatchingStatus : byte
	{
		/// <summary>
		/// The explicit byte values 1, 3, 4 and 6 must match the numbers the server sends; casting
		/// any other number still succeeds but matches no member.
		/// </summary>
		SearchStart = 1,			// 検索開始
		Cancel = 3,					// キャンセル
		SearchCancel = 4,			// 検索キャンセル
		Failed = 6,					// 失敗
	}
	#endregion

	/// <summary>
	/// Values start at 1, so default(TapMultiScene), which is 0, matches no member.
	/// </summary>
	public enum TapMultiScene {
		home_guest_start = 1,			// ホーム画面受諾後のマルチ起動。ゲスト待機へ
		mission_host_start = 2,			// ミッション画面招待後。ホスト側起動
		mission_guest_start = 3,		// ミッション画面受諾後。ゲスト側起動
		mail_guest_start = 4,			// メール上の招待のを受けたので、ゲスト側起動
	}
}
