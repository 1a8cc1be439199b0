/*
 * Holds the plain serializable records the client keeps for server data: characters, players,
 * news, shop products, leagues, real-time PvP and its campaigns and logs, plus a family of
 * point-breakdown classes for battle results. Nearly every class sets its fields to zero, empty
 * strings or DateTime.MinValue from its constructor through an Initialize method, so a new
 * instance and a reset one look the same. PvPData and PvPCampData can also be filled from a
 * loosely typed dictionary through HttpConnect.DeserializeObjectToKeyword. PlayerData and the PvP
 * member types extend CharaUnitData and clear their own fields in an InitializeInternal override.
 * The bonus-point classes instead chain InitializeInternal calls through their constructors.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Net
{
	// ---------------------------------------------------------
	// ServerParamCreator検索用タグ
	//		#stc#
	//		#s2c#
	// ---------------------------------------------------------

	// #stc# [OpponentCharaListData (クラス名)] _ST (stc定義)
	//			#s2c# ST (enum定義)

		[System.Serializable]
		public class OpponentCharaListData 
		{
			public ulong				chara_no  = 0;				// キャラナンバー
			public uint					chara_id  = 0;				// キャラID
			public uint					chara_level  = 0;			// 育成まで込めたキャラレベル
			public uint					skill_level  = 0;			// スキルレベル
			public uint					ability_count  = 0;			// 付与付加能力数
			
			
			public OpponentCharaListData()
			{
				Initialize();
			}
			
			/// <summary>
			/// Assigns the same defaults as the field initializers, so calling it on a reused
			/// instance returns it to the state a new one starts in.
			/// </summary>
			public void Initialize()
			{
				chara_no = 0;	
				chara_id = 0;	
				chara_level = 0;	
				skill_level = 0;	
				ability_count = 0;	
			}
		}

	// #stc# [PvPData (クラス名)] _PV (stc定義)
	//			#s2c# PV (enum定義)

		[System.Serializable]
		public class PvPData 
		{
			public uint				pvp_id  = 0;				// リーグナビダイアログ番号
			/// <summary>
			/// These two dates have no initializer, but a DateTime field defaults to
			/// DateTime.MinValue, which is the value Initialize assigns as well.
			/// </summary>
			public DateTime			op_date;					// 開始時間
			public DateTime			ed_date;					// 終了時間
			
			
			public PvPData()
			{
				Initialize();
			}
			/// <summary>
			/// Builds the record from an untyped server value without calling Initialize. The as
			/// cast yields null instead of throwing when the value is not a Dictionary&lt;string,
			/// object&gt;, and that null is passed to each DeserializeObjectToKeyword call, so a
			/// value of the wrong shape is handled by that helper. Each key is read on its own into
			/// a field of the type given by the generic argument.
			/// </summary>
			public PvPData(object _value)
			{
				Dictionary<string, object>		dictionary_work = _value as Dictionary<string, object>;

				pvp_id = HttpConnect.DeserializeObjectToKeyword<uint>( dictionary_work, "pvp_id" );	
				op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dictionary_work, "op_date" );
				ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dictionary_work, "ed_date" );
            }
            
			public void Initialize()
			{
				pvp_id = 0;	
				// new DateTime() equals DateTime.MinValue, so a cleared date sorts before any real
				// start or end time.
				op_date = new DateTime();
				ed_date = new DateTime();
			}
		}

	// #stc# [MultiJoinPlayerData (クラス名)] _MH _MG (stc定義)

		[System.Serializable]
		public class MultiJoinPlayerData 
		{
			public ulong				player_id  = 0;				// プレイヤーID
			public string				player_name  = string.Empty;// プレイヤー名
			public uint					player_rank  = 0;			// プレイヤーのランク
			
			/// <summary>
			/// The rtpvp_ and rtpvp2_ groups hold the same five kinds of value for two separate
			/// real-time PvP modes. PlayerData declares matching fields, and its
			/// MultiJoinPlayerData constructor copies all ten across.
			/// </summary>
			public uint rtpvp_title_pt = 0;		// RTPVP保有ポイント数
			public uint rtpvp_title_id = 0;		// RTPVP保有ID
			public uint rtpvp_ranking_pt = 0;	// RTPVPランキングポイント数
			public uint rtpvp_ranking = 0;		// RTPVPランキング順位	
			public uint rtpvp_frame_id = 0;		// RTPVPフレームID
			
			public uint rtpvp2_title_pt = 0;	// RTPVP2保有ポイント数
			public uint rtpvp2_title_id = 0;	// RTPVP2保有ID
			public uint rtpvp2_ranking_pt = 0;	// RTPVP2ランキングポイント数
			public uint rtpvp2_ranking = 0;		// RTPVP2ランキング順位	
			public uint rtpvp2_frame_id = 0;	// RTPVP2フレームID

			/// <summary>
			/// Stays null only until the constructor's Initialize call replaces it with an empty
			/// list. The PlayerData converting constructor does not carry this list over.
			/// </summary>
			public List<CharaData>		u_chara_multi = null;		// キャラクター情報

			public MultiJoinPlayerData()
			{
				Initialize();
			}

			public void Initialize()
			{
				player_id = 0;	
				player_name = string.Empty;	
				player_rank = 0;	

				rtpvp_title_pt = 0; // RTPVP保有ポイント数
				rtpvp_title_id = 0; // RTPVP保有ID
				rtpvp_ranking_pt = 0; // RTPVPランキングポイント数
				rtpvp_ranking = 0; // RTPVPランキング順位
				rtpvp_frame_id = 0; // RTPVPフレームID
				
				rtpvp2_title_pt = 0; // RTPVP2保有ポイント数
				rtpvp2_title_id = 0; // RTPVP2保有ID
				rtpvp2_ranking_pt = 0; // RTPVP2ランキングポイント数
				rtpvp2_ranking = 0; // RTPVP2ランキング順位
				rtpvp2_frame_id = 0; // RTPVP2フレームID

				// A new list is made on every reset, so a reference taken before the reset still
				// sees the old entries.
				u_chara_multi = new List<CharaData>();
			}
		}

	// #stc# [MultiPlayerListData (クラス名)] _MPL (stc定義)

		[System.Serializable]
		public class MultiPlayerListData 
		{
			public MultiJoinPlayerData				multi_host  = null;			// ホストの情報
			/// <summary>
			/// Guests live in a string-keyed dictionary, separate from the single host entry.
			/// </summary>
			public Dictionary<string, MultiJoinPlayerData>	multi_guest  = null;// ゲストの情報
			
			public MultiPlayerListData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				// Both parts get fresh objects on every reset, so neither is null after
				// construction, and references held elsewhere keep the old host and guest data.
				multi_host = new MultiJoinPlayerData();
				multi_guest = new Dictionary<string, MultiJoinPlayerData>();
			}
		}

	// #stc# [NewsData (クラス名)] _NW (stc定義)
	//			#s2c# NW (enum定義)

		[System.Serializable]
		public class NewsData 
		{
			public ushort				news_id = 0;				// ニュースID
			public ushort				page_id = 0;				// ページ毎の表示
			public ushort				count = 0;					// 元イベントの回数
			public uint					sort_no = 0;				// ソートNo
			public DateTime				op_date = new DateTime();	// 開始時間
			public DateTime				ed_date = new DateTime();	// 終了時間
			
			
			public NewsData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				news_id			= 0;
				page_id			= 0;
				count		= 0;
				sort_no = 0;
				// The two dates are cleared to DateTime.MinValue, the same value their field
				// initializers give.
				op_date			= new DateTime();
				ed_date			= new DateTime();
			}
		}

	// #stc# [PlayerData (クラス名)] _PD (stc定義)

		[System.Serializable]
		public class PlayerData : CharaUnitData
		{
			public ulong				player_id  = 0;				// プレイヤーID
			public string				player_name  = string.Empty;// プレイヤー名
			public ulong				public_id  = 0;				// 公開ID
			public uint					player_rank  = 0;			// プレイヤーランク
			public DateTime				last_access_date;			// 最終アクセス日時
			public DateTime				last_login_date;			// 最終ログイン日時
			public DateTime				in_date;					// 登録日時
			public ushort				growth_count  = 0;			// 育成回数
			public uint rtpvp_title_pt = 0;		// RTPVP保有ポイント数
			public uint rtpvp_title_id = 0;		// RTPVP保有ID
			public uint rtpvp_ranking_pt = 0;	// RTPVPランキングポイント数
			public uint rtpvp_ranking = 0;		// RTPVPランキング順位
			public uint rtpvp_frame_id = 0;		// RTPVPフレームID
			public uint rtpvp2_title_pt = 0;	// RTPVP2保有ポイント数
			public uint rtpvp2_title_id = 0;	// RTPVP2保有ID
			public uint rtpvp2_ranking_pt = 0;	// RTPVP2ランキングポイント数
			public uint rtpvp2_ranking = 0;		// RTPVP2ランキング順位
			public uint rtpvp2_frame_id = 0;	// RTPVP2フレームID

			/// <summary>
			/// 初期設定用のデータ作成
			/// </summary>
			public PlayerData() : base()
			{
			}

			/// <summary>
			/// RTPVP用の初期設定用のデータ作成
			/// </summary>
			/// <param name="_joinPlayerData"></param>
			public PlayerData( MultiJoinPlayerData _joinPlayerData ) : base()
			{
				// Copies identity, rank and both rtpvp groups from the join record. This body runs
				// after base(), so it overwrites anything the CharaUnitData constructor assigns to
				// these fields. A null argument throws NullReferenceException on this line, before
				// any field is set.
				player_id = _joinPlayerData.player_id;
				player_name = _joinPlayerData.player_name;
				// The join record has no public id, dates or growth count, so these are forced to
				// zero or DateTime.MinValue. For example, a join record with player_rank 12 yields
				// player_rank 12 but public_id 0.
				public_id = 0;
				player_rank = _joinPlayerData.player_rank;
				last_access_date = new DateTime();
				last_login_date = new DateTime();
				in_date = new DateTime();
				growth_count = 0;
				rtpvp_title_pt = _joinPlayerData.rtpvp_title_pt;
				rtpvp_title_id = _joinPlayerData.rtpvp_title_id;
				rtpvp_ranking_pt = _joinPlayerData.rtpvp_ranking_pt;
				rtpvp_ranking = _joinPlayerData.rtpvp_ranking;
				rtpvp_frame_id = _joinPlayerData.rtpvp_frame_id;
				rtpvp2_title_pt = _joinPlayerData.rtpvp2_title_pt;
				rtpvp2_title_id = _joinPlayerData.rtpvp2_title_id;
				rtpvp2_ranking_pt = _joinPlayerData.rtpvp2_ranking_pt;
				rtpvp2_ranking = _joinPlayerData.rtpvp2_ranking;
				rtpvp2_frame_id = _joinPlayerData.rtpvp2_frame_id;
			}

			/// <summary>
			/// ユーザ初回登録用のデータ作成
			/// </summary>
			/// <param name="_player_name"></param>
			public PlayerData( string _player_name ) : base()
			{
				// Only the given name is kept. Every number is zero and every date
				// DateTime.MinValue, and a null name is stored as it is.
				player_id			= 0;
				player_name			= _player_name;
				public_id			= 0;
				player_rank			= 0;
				last_access_date	= new DateTime();
				last_login_date		= new DateTime();
				in_date				= new DateTime();
				growth_count		= 0;
				rtpvp_title_pt		= 0;	// RTPVP保有ポイント数
				rtpvp_title_id		= 0;	// RTPVP保有ID
				rtpvp_ranking_pt	= 0;	// RTPVPランキングポイント数
				rtpvp_ranking		= 0;	// RTPVPランキング順位
				rtpvp_frame_id		= 0;	// RTPVPフレームID
				rtpvp2_title_pt		= 0;	// RTPVP2保有ポイント数
				rtpvp2_title_id		= 0;	// RTPVP2保有ID
				rtpvp2_ranking_pt	= 0;	// RTPVP2ランキングポイント数
				rtpvp2_ranking		= 0;	// RTPVP2ランキング順位
				rtpvp2_frame_id		= 0;	// RTPVP2フレームID
			}
			
			// 継承クラスで派生する項目があれば・・
			protected override void InitializeInternal()
			{
				// The CharaUnitData reset hook, limited to the fields PlayerData adds. It gives
				// the same values as the name constructor except for an empty name.
				// PvPOopponentData calls it before clearing its own fields.
				player_id			= 0;
				player_name			= string.Empty;
				public_id			= 0;
				player_rank			= 0;
				last_access_date	= new DateTime();
				last_login_date		= new DateTime();
				in_date				= new DateTime();
				growth_count		= 0;
				rtpvp_title_pt		= 0;	// RTPVP保有ポイント数
				rtpvp_title_id		= 0;	// RTPVP保有ID
				rtpvp_ranking_pt	= 0;	// RTPVPランキングポイント数
				rtpvp_ranking		= 0;	// RTPVPランキング順位
				rtpvp_frame_id		= 0;	// RTPVPフレームID
				rtpvp2_title_pt		= 0;	// RTPVP2保有ポイント数
				rtpvp2_title_id		= 0;	// RTPVP2保有ID
				rtpvp2_ranking_pt	= 0;	// RTPVP2ランキングポイント数
				rtpvp2_ranking		= 0;	// RTPVP2ランキング順位
				rtpvp2_frame_id		= 0;	// RTPVP2フレームID
			}
		};

	// #stc# [PlayerNotificationData (クラス名)] _PN (stc定義)

		[System.Serializable]
		public class PlayerNotificationData 
		{
			/// <summary>
			/// The id is 64-bit, like player_id, while the two texts reset to empty strings rather
			/// than null.
			/// </summary>
			public ulong				notification_id  = 0;				// 通知番号
			public string				message_title  = string.Empty;// お知らせタイトル
			public string				message_detail  = string.Empty;// お知らせ本文
			
			public PlayerNotificationData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				notification_id = 0;	
				message_title = string.Empty;	
				message_detail = string.Empty;	
			}
		}

	// #stc# [PlayerPvPData (クラス名)] _PP (stc定義)

		[System.Serializable]
		public class PlayerPvPData 
		{
			public uint				pvp_id  = 0;				// リーグナビダイアログ番号
			public uint				pvp_point  = 0;				// 保有ポイント数
			/// <summary>
			/// The win and lose tallies are uint here. The real-time tallies in RtPvPData are
			/// ushort and stop at 65535.
			/// </summary>
			public uint				win_count  = 0;				// 勝利数
			public uint				lose_count  = 0;			// 負け数
			
			public PlayerPvPData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				pvp_id = 0;	
				pvp_point = 0;	
				win_count = 0;	
				lose_count = 0;	
			}
		}

	// #stc# [PlayerRankData (クラス名)] _PK (stc定義)
		
		[System.Serializable]
		public class PlayerRankData 
		{
			public uint					player_rank  = 0;			// プレイヤーランク
			public uint					player_exp  = 0;			// プレイヤー累積経験値
			public uint					stamina_max  = 0;			// スタミナ上限
			/// <summary>
			/// All four values reset to 0, so a new record gives a zero stamina and cost cap until
			/// the server fills it.
			/// </summary>
			public uint					team_cost_max  = 0;			// チーム編成総コスト上限値
			
			
			public PlayerRankData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				player_rank = 0;	
				player_exp = 0;	
				stamina_max = 0;	
				team_cost_max = 0;	
			}
		}

	// #stc# [PlayerRtPvP2Data (クラス名)] _PU (stc定義)

		[System.Serializable]
		public class PlayerRtPvP2Data 
		{
		    public uint rtpvp2_id = 0;    // リアルタイムPVP2リーグID
		    /// <summary>
		    /// A single byte flag next to a uint counter; Initialize clears both together with the
		    /// league id.
		    /// </summary>
		    public byte final_status = 0; // エリート入り状態
		    public uint final_count = 0;  // エリート入り回数
			
			public PlayerRtPvP2Data()
			{
				Initialize();
			}
			
			public void Initialize()
			{
			    rtpvp2_id = 0;
			    final_status = 0;
			    final_count = 0;
			}
		}

	// #stc# [PlayerStatusData (クラス名)] _PS (stc定義)
		
		[System.Serializable]
		public class PlayerStatusData 
		{
			public uint					player_exp  = 0;					// プレイヤー累積経験値
			public uint					player_rank  = 0;					// プレイヤーランク
			/// <summary>
			/// The recovery fields count remaining seconds rather than holding timestamps, so they
			/// describe the moment the response was made and grow stale as time passes.
			/// </summary>
			public uint					stamina_recovery_time  = 0;			// スタミナ回復時間残り秒(バトルモード)
			public uint					stamina  = 0;						// 現在のスタミナ(バトルモード)
			public uint					stamina_next_recovery_time  = 0;	// 次スタミナ回復時間残り秒(バトルモード)
			public uint					stamina_over  = 0;					// スタミナ超過回復時間液晶表示用
			public uint					pvp_energy_recovery_time  = 0;		// PVPエネルギー回復時間残り秒
			public uint					pvp_energy  = 0;					// 現在のPVPエネルギー
			public uint					pvp_energy_next_recovery_time  = 0;	// 次PVPエネルギー回復時間残り秒
			public uint					pvp_energy_over  = 0;				// PVPエネルギー超過回復時間液晶表示用
			/// <summary>
			/// There is no combined stone field. A total is stone_purchase plus stone_free; for
			/// example 30 paid and 120 free give 150.
			/// </summary>
			public uint					stone_purchase  = 0;				// 課金石
			public uint					stone_free  = 0;					// 無料石
			public uint					jewel_normal  = 0;					// 通常宝石
			public uint					jewel_rare  = 0;					// レア宝石
			public uint					jewel_special  = 0;					// 特殊宝石
			public uint					coin  = 0;							// コイン
			public uint					friend_point  = 0;					// フレンドポイント
			public uint					chara_list_max  = 0;				// キャラクター所有数上限
			public uint					friend_list_max  = 0;				// フレンド数上限
			public uint					league_energy_recovery_time  = 0;		// リーグエネルギー回復時間残り秒
			public uint					league_energy  = 0;					// 現在のリーグエネルギー
			public uint					league_energy_next_recovery_time  = 0;	// 次リーグエネルギー回復時間残り秒
			public uint					league_energy_over  = 0;				// リーグエネルギー超過回復時間液晶表示用
			public uint					frame_id  = 0;						// フレームID

			public PlayerStatusData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				player_exp = 0;	
				player_rank = 0;	
				stamina_recovery_time = 0;	
				stamina = 0;	
				stamina_next_recovery_time = 0;	
				stamina_over = 0;	
				pvp_energy_recovery_time = 0;	
				pvp_energy = 0;	
				pvp_energy_next_recovery_time = 0;	
				pvp_energy_over = 0;	
				stone_purchase = 0;	
				stone_free = 0;	
				jewel_normal = 0;	
				jewel_rare = 0;	
				jewel_special = 0;	
				coin = 0;	
				friend_point = 0;	
				chara_list_max = 0;	
				friend_list_max = 0;	
				league_energy_recovery_time = 0;	
				league_energy = 0;	
				league_energy_next_recovery_time = 0;	
				league_energy_over = 0;	
			}
		}

	// #stc# [PresentInfoData (クラス名)] _PI (stc定義)

		[System.Serializable]
		public class PresentInfoData
		{
			public string					message_title  = string.Empty;	// お知らせタイトル
			public string					img_url  = string.Empty;		// 画像URL
			public ushort					news_id  = 0;					// ニュースID
			public ushort					login_count = 0;				// ログイン回数
			/// <summary>
			/// Initialize always replaces this with an empty dictionary, so it is not null after
			/// construction.
			/// </summary>
			public Dictionary<string, EventInfoData>	event_info  = null;	// イベント関連パラメータ

			public PresentInfoData()
			{
				Initialize();
			}
			
			/// <summary>
			/// Virtual and called from the constructor. A derived override therefore runs before
			/// the derived constructor body and sees only that class's field initializers.
			/// </summary>
			public virtual void Initialize()
			{
				message_title = string.Empty;	
				img_url = string.Empty;	
				news_id = 0;	
				login_count = 0;	
				event_info = new Dictionary<string, EventInfoData>();
			}
			
			/// <summary>
			/// MemberwiseClone makes a shallow copy. Strings and numbers are copied, but event_info
			/// is the same dictionary object, so adding or removing entries through the clone also
			/// changes the original. Because this is a property, every read makes a new copy.
			/// </summary>
			public PresentInfoData Clone { get { return MemberwiseClone() as PresentInfoData; } }
		}

	// #stc# [ProductBonusData (クラス名)] _PF (stc定義)

		[System.Serializable]
		public class ProductBonusData 
		{

			public uint				u_product_bonus  = 0;				// プロダクトボーナスマスタINDEX番号
			/// <summary>
			/// get_count is uint here but ushort in ProductBonusMasterData, so a comparison between
			/// the two widens the master value.
			/// </summary>
			public uint				get_count  = 0;				// 販売回数
			
			public ProductBonusData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				u_product_bonus = 0;	
				get_count = 0;	
			}
		}

	// #stc# [ProductBonusMasterData (クラス名)] _PC (stc定義)

		[System.Serializable]
		public class ProductBonusMasterData 
		{
			/// <summary>
			/// product_id has the same ushort type as ProductData.product_id and
			/// ProductSaleData.product_id, so the three records can be matched on it directly.
			/// </summary>
			public ushort				product_bonus_id  = 0;				// プロダクトボーナスID
			public ushort				product_id  = 0;				// プロダクトID
			public string				item_package  = string.Empty;// 付与アイテムID
			public string				body  = string.Empty;// 説明
			public ushort				get_count  = 0;				// 販売可能回数
			public byte					limit_hidden_flag  = 0;				// 完売後の表示非表示フラグ
			public DateTime				op_date = new DateTime();					// 表示開始日時
			public DateTime				ed_date = new DateTime();					// 表示終了日時
			
			public ProductBonusMasterData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				product_bonus_id = 0;	
				product_id = 0;	
				item_package = string.Empty;	
				body = string.Empty;	
				get_count = 0;	
				limit_hidden_flag = 0;	
				// The display window dates fall back to DateTime.MinValue on reset, matching their
				// initializers.
				op_date = new DateTime();	
				ed_date = new DateTime();	
			}
		}

	// #stc# [ProductData (クラス名)] _PE (stc定義)

		[System.Serializable]
		public class ProductData 
		{
			public ushort				product_id  = 0;				// プロダクトID
			/// <summary>
			/// The string platform_product_id sits beside the numeric product_id. The other product
			/// records refer to products only by the numeric one.
			/// </summary>
			public string				platform_product_id  = string.Empty;// プラットフォームプロダクトID
			public string				name  = string.Empty;// 商品名
			public ushort				num  = 0;				// 付与宝石数
			public ushort				icon_id  = 0;				// アイコンID
			public uint					sort_no  = 0;				// ソートNo
			public byte					sale_flag  = 0;				// 別商品との連動フラグ
			/// <summary>
			/// Same ushort type as product_id, so it can be compared directly against another
			/// ProductData.product_id. It is 0 after reset.
			/// </summary>
			public ushort				sale_parent_product_id  = 0;// 連動した商品IDの親商品ID
			public ushort				sale_get_count  = 0;// 購入可能回数
			public DateTime				op_date = new DateTime();					// 表示開始日時
			public DateTime				ed_date = new DateTime();					// 表示終了日時
			
			public ProductData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				product_id = 0;	
				platform_product_id = string.Empty;	
				name = string.Empty;	
				num = 0;	
				icon_id = 0;	
				sort_no = 0;	
				sale_flag = 0;	
				sale_parent_product_id = 0;	
				sale_get_count = 0;	
				op_date = new DateTime();	
				ed_date = new DateTime();	
			}
		}

	// #stc# [ProductSaleData (クラス名)] _PH (stc定義)

		[System.Serializable]
		public class ProductSaleData 
		{
			public ushort				product_id  = 0;				// プロダクトID
			/// <summary>
			/// ushort, so a purchase count above 65535 cannot be stored here.
			/// </summary>
			public ushort				get_count  = 0;				// 購入回数

			public ProductSaleData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				product_id = 0;	
				get_count = 0;	
			}
		}

	// #stc# [PvPCampData (クラス名)] _PA (stc定義)

		[System.Serializable]
		public class PvPCampData
		{
			public ushort					camp_pvp_id  = 0;			// キャンペーンPVP ID
			public ushort					camp_pvp_type  = 0;			// キャンペーンPVPタイプ
			public ushort					correction  = 0;			// 補正値
			public DateTime					op_date = new DateTime();	// キャンペーン開始日時
			public DateTime					ed_date = new DateTime();	// キャンペーン終了日時

			public PvPCampData()
			{
				Initialize();
			}
			/// <summary>
			/// Same pattern as the PvPData dictionary constructor. A value that is not a dictionary
			/// becomes null through the as cast. Each of the five keys is read separately with its
			/// own target type, and Initialize is not called first.
			/// </summary>
			public PvPCampData(object _value)
			{
				Dictionary<string, object>		dictionary_work = _value as Dictionary<string, object>;

				camp_pvp_id = HttpConnect.DeserializeObjectToKeyword<ushort>( dictionary_work, "camp_pvp_id" );	
				camp_pvp_type = HttpConnect.DeserializeObjectToKeyword<ushort>( dictionary_work, "camp_pvp_type" );	
				correction = HttpConnect.DeserializeObjectToKeyword<ushort>( dictionary_work, "correction" );
				op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dictionary_work, "op_date" );
				ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>( dictionary_work, "ed_date" );
			}
			
			public void Initialize()
			{
				camp_pvp_id = 0;	
				camp_pvp_type = 0;	
				correction = 0;	
				op_date = new DateTime();
				ed_date = new DateTime();
			}
		}

	// #stc# [PvPFloorEventInfo (クラス名)] _FE (stc定義)

		[System.Serializable]
		public class PvPFloorEventInfo
		{
			public uint					pvp_floor_id  = 0;		// フロアID
			/// <summary>
			/// A string-keyed EventInfoData map like PresentInfoData.event_info. Initialize creates
			/// it empty.
			/// </summary>
			public Dictionary<string, EventInfoData>	info  = null;	// イベント関連パラメータ配列

			public PvPFloorEventInfo()
			{
				Initialize();
			}

			public void Initialize()
			{
				pvp_floor_id = 0;	
				info = new Dictionary<string, EventInfoData>();
			}
		}

	// #stc# [PvPLogListData (クラス名)] _PL (stc定義)

		[System.Serializable]
		public class PvPLogListData 
		{
			public uint					pvp_id  = 0;				// リーグナビダイアログ番号
			/// <summary>
			/// times is ushort while pvp_id is uint, so the tally holds 0 to 65535.
			/// </summary>
			public ushort				times  = 0;				// 回数
			
			public PvPLogListData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				pvp_id = 0;	
				times = 0;	
			}
		}

	// #stc# [PvPMemberCharaData (クラス名)] _PH (stc定義)

		[System.Serializable]
		public class PvPMemberCharaData : CharaUnitData
		{
			public ulong				member_no  = 0;			// チームメンバーNo

			/// <summary>
			/// The body is empty. The inherited character fields get whatever values the
			/// CharaUnitData constructor gives them.
			/// </summary>
			public PvPMemberCharaData()
			{
            }
			
			/// <summary>
			/// Clears only member_no and leaves the inherited character fields to CharaUnitData.
			/// </summary>
			protected override void InitializeInternal()
			{
				member_no = 0;	
			}
		}

	// #stc# [PvPOopponentCharaData (クラス名)] _PR (stc定義)

		[System.Serializable]
		public class PvPOopponentCharaData : CharaUnitData
		{
			public ulong				chara_no  = 0;				// キャラナンバー

			public PvPOopponentCharaData()
			{
            }

			/// <summary>
			/// Clears only chara_no, the one field this subclass adds.
			/// </summary>
			protected override void InitializeInternal()
			{
				chara_no = 0;	
			}
		}

	// #stc - #s2c [PvPOopponentData (クラス名)] -

		[System.Serializable]
		public class PvPOopponentData : PlayerData
		{
			public uint					pvp_point  = 0;				// 保有ポイント数
			public uint					win_count  = 0;				// 勝利数
			public uint					lose_count  = 0;			// 負け数
			/// <summary>
			/// ranking is ulong here, wider than the uint rtpvp_ranking inherited from PlayerData.
			/// </summary>
			public ulong				ranking  = 0;				// リーグランキング順位

			public PvPOopponentData() : base()
			{
            }
            
			/// <summary>
			/// Runs PlayerData's reset first, which clears the player fields and both rtpvp groups.
			/// It then assigns the player identity fields the same defaults again and clears the
			/// four league fields added here. After a reset, for example, rtpvp_ranking is 0
			/// through the base call and ranking is 0 through this method.
			/// </summary>
			protected override void InitializeInternal()
			{
				base.InitializeInternal();
				player_id			= 0;
				player_name			= string.Empty;
				public_id			= 0;
				player_rank			= 0;
				last_access_date	= new DateTime();
				last_login_date		= new DateTime();
				in_date				= new DateTime();
				growth_count		= 0;

				pvp_point = 0;	
				win_count = 0;	
				lose_count = 0;	
				ranking = 0;	
			}
		}

	// #stc# [PvPRankingData (クラス名)] _PV (stc定義)

		[System.Serializable]
		public class PvPRankingData 
		{
			public uint					pvp_point  = 0;				// 保有ポイント数
			public uint					win_count  = 0;				// 勝利数
			public uint					lose_count  = 0;			// 負け数
			public ulong				ranking  = 0;				// リーグランキング順位
			public string				player_name  = string.Empty;// プレイヤー名
			public uint					player_rank  = 0;				// プレイヤーランク
			public uint					rtpvp_frame_id  = 0;			// リアルタイムPVPフレームID
			public uint					rtpvp2_frame_id  = 0;			// リアルタイムPVP2フレームID
			/// <summary>
			/// String-keyed guest members.
			/// </summary>
			public Dictionary<string, PvPMemberCharaData>	u_chara  = null; // *Guest*メンバー
			
			public PvPRankingData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				pvp_point = 0;	
				win_count = 0;	
				lose_count = 0;	
				ranking = 0;	
				player_name = string.Empty;	
				player_rank = 0;	
				// u_chara is set to null rather than an empty dictionary, so code reading a new or
				// reset record has to check for null before enumerating it.
				u_chara = null;	
				rtpvp_frame_id = 0;	
			}
		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public abstract class BonusPtBaseData
		{
            public uint				base_pt  = 0;				// 自分側入手ポイント
            public uint				total_pt  = 0;				// 合計入手ポイント

			/// <summary>
			/// The base constructor does not call this hook. Each derived constructor calls it
			/// itself, and because the call is virtual it reaches the most-derived override.
			/// </summary>
			protected abstract void InitializeInternal();

			public BonusPtBaseData()
			{
				Initialize();
			}
			/// <summary>
			/// Private, so base_pt and total_pt are cleared only during construction. None of the
			/// InitializeInternal overrides below assign them.
			/// </summary>
			private void Initialize()
			{
				base_pt		= 0;
				total_pt	= 0;
			}
		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class JewelSpecialBaseData : BonusPtBaseData
		{
			public ushort				camp_b  = 0;				// キャンペーン補正

			public JewelSpecialBaseData() : base()
			{
				// This call dispatches to the most-derived override. For a JewelSpecialWinData it
				// runs JewelSpecialWinData.InitializeInternal here, and that class's constructor
				// runs it a second time. This class's own override, which clears camp_b, is then
				// not run, and camp_b keeps its initializer value 0.
				InitializeInternal();
			}

			protected override void InitializeInternal()
			{
				camp_b = 0;
			}
		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class JewelSpecialDrawData : JewelSpecialBaseData
		{
			public JewelSpecialDrawData() : base()
			{
				// The override is empty, so this call and the one in JewelSpecialBaseData's
				// constructor do nothing, and camp_b stays at its initializer value.
				InitializeInternal();
			}

			protected override void InitializeInternal()
			{
			}


		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class JewelSpecialLoseData : JewelSpecialBaseData
		{
			public JewelSpecialLoseData() : base()
			{
				// Empty override as with the draw variant, so both constructor-level calls leave
				// the fields at their initializers.
				InitializeInternal();
			}

			protected override void InitializeInternal()
			{
			}
		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class JewelSpecialWinData : JewelSpecialBaseData
		{
			public uint					league_b  = 0;				// リーグランク差分補正
			public uint					wins_b  = 0;				// 連勝補正
			public uint					opponent_b  = 0;			// 対戦相手の何分のN

			public JewelSpecialWinData() : base()
			{
				// This is the second run of this override, because JewelSpecialBaseData's
				// constructor already dispatched to it. Both runs set the three fields to 0, so
				// the repeat changes nothing.
				InitializeInternal();
			}

			protected override void InitializeInternal()
			{
				league_b = 0;	
				wins_b = 0;	
				opponent_b = 0;	
			}
		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class RankPtBaseData : BonusPtBaseData
		{
			public ushort				camp_b  = 0;				// キャンペーン補正

			public RankPtBaseData() : base()
			{
				// Dispatches to the most-derived override. RankPtDrawData and RankPtWinData do not
				// call base there, so for them camp_b is set only by its field initializer.
				InitializeInternal();
			}

			protected override void InitializeInternal()
			{
				camp_b = 0;	
			}
		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class RankPtDrawData : RankPtBaseData
		{
			public uint					cattack_b  = 0;				// CAトップ与ダメージ補正
			public uint					luck_b  = 0;				// ラックトップ補正

			public RankPtDrawData() : base()
			{
				// Trace for new RankPtDrawData(): BonusPtBaseData zeros base_pt and total_pt, then
				// RankPtBaseData's constructor calls this class's InitializeInternal, then this
				// line calls it again. cattack_b and luck_b are cleared twice, and camp_b only by
				// its initializer.
				InitializeInternal();
			}

			protected override void InitializeInternal()
			{
				cattack_b = 0;	
				luck_b = 0;	
			}


		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class RankPtLoseData : BonusPtBaseData
		{
			/// <summary>
			/// Derives straight from BonusPtBaseData rather than RankPtBaseData, so it has no
			/// camp_b, and its override has nothing to clear.
			/// </summary>
			public RankPtLoseData() : base()
			{
				InitializeInternal();
			}

			protected override void InitializeInternal()
			{
			}
		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class RankPtWinData : RankPtBaseData
		{
			public uint					cattack_b  = 0;				// CAトップ与ダメージ補正
			public uint					wins_b  = 0;				// 勝利数を元に
			public uint					turn_b  = 0;				// 秒数（ターン数）補正
			public uint					luck_b  = 0;				// ラックトップ補正

			public RankPtWinData() : base()
			{
				// As with the draw variant, RankPtBaseData's constructor has already run this
				// override once, so the four fields are zeroed twice.
				InitializeInternal();
			}

			protected override void InitializeInternal()
			{
				cattack_b = 0;	
				wins_b = 0;	
				turn_b = 0;	
				luck_b = 0;	
			}
		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class DrawResultInfoData 
		{
			public TitlePtDrawData		title_pt  = null;				// 称号ポイント関連
			public RankPtDrawData		ranking_pt  = null;				// ランキングポイント関連
			public JewelSpecialDrawData			jewel_special  = null;		// 特殊宝石関連
			
			public DrawResultInfoData()
			{
				Initialize();
			}
			
			/// <summary>
			/// Each call replaces the three parts with new objects rather than clearing them, so
			/// references held elsewhere keep their old values.
			/// </summary>
			public void Initialize()
			{
				title_pt = new TitlePtDrawData();	
				ranking_pt = new RankPtDrawData();	
				jewel_special = new JewelSpecialDrawData();	
			}
		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class LoseResultInfoData 
		{
			public RankPtLoseData		ranking_pt  = null;		// ランキングポイント関連
			public JewelSpecialLoseData			jewel_special  = null;		// 特殊宝石関連
			
			public LoseResultInfoData()
			{
				Initialize();
			}
			
			/// <summary>
			/// There is no title_pt part here, unlike the draw and win results. Both parts are
			/// replaced by new objects on each call.
			/// </summary>
			public void Initialize()
			{
				ranking_pt = new RankPtLoseData();	
				jewel_special = new JewelSpecialLoseData();	
			}

		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class WinResultInfoData 
		{
			public TitlePtWinData		title_pt  = null;				// 称号ポイント関連
			public RankPtWinData		ranking_pt  = null;				// ランキングポイント関連
			public JewelSpecialWinData			jewel_special  = null;		// 特殊宝石関連
			
			public WinResultInfoData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				// Each of these constructors runs its class's InitializeInternal twice, as traced
				// for the draw types.
				title_pt = new TitlePtWinData();	
				ranking_pt = new RankPtWinData();	
				jewel_special = new JewelSpecialWinData();	
			}
		}

	// #stc# [RtPvPCampData (クラス名)] _CR (stc定義)

		[System.Serializable]
		public class RtPvPCampData
		{
			public ushort					camp_rtpvp_id  = 0;				// キャンペーンID
			public ushort					camp_rtpvp_type  = 0;			// キャンペーン種別
			public ushort					correction  = 0;			// 補正値=100で1倍
			/// <summary>
			/// weeks and hours are kept as plain strings, and nothing in this class parses them.
			/// </summary>
			public string					weeks  = string.Empty;		// 曜日(キャンペーン)
            public string					hours  = string.Empty;      // 時間(キャンペーン)
			public DateTime					op_date = new DateTime();	// キャンペーン開始日時
			public DateTime					ed_date = new DateTime();	// キャンペーン終了日時
			
			public RtPvPCampData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				camp_rtpvp_id = 0;
				camp_rtpvp_type = 0;
				correction = 0;
				weeks = string.Empty;
				hours = string.Empty;
                op_date = new DateTime();
				ed_date = new DateTime();
			}
		}

	// #stc# [RtPvPData (クラス名)] _RD (stc定義)

		[System.Serializable]
		public class RtPvPData 
		{
			public uint					rtpvp_id  = 0;				// リアルタイムPVPリーグID
			public ushort				win_count  = 0;				// 対人勝利回数
			public ushort				lose_count  = 0;			// 対人負け回数
			public ushort				draw_count  = 0;			// 対人引き分け回数
			/// <summary>
			/// wins_count and loses_count are ushort like the totals, so each holds at most 65535.
			/// </summary>
			public ushort				wins_count  = 0;			// 対人連勝回数
			public ushort				loses_count  = 0;			// 対人連敗回数
			public uint					title_pt  = 0;				// 保有ポイント
			public uint					title_id  = 0;				// 到達最上位称号ID
			public uint					ranking_pt  = 0;			// ポイント
			public uint					ranking  = 0;				// 順位
			public byte					upgrade_flag  = 0;			// 相変更フラグ
			/// <summary>
			/// These two counts are strings reset to "0" rather than empty, so parsing them as
			/// numbers after a reset gives 0.
			/// </summary>
			public string				benefit_remaining_count = "0";	// 体験版残り挑戦回数
			public string				benefit_play_count = "0";	// 体験版挑戦回数
			public ushort				benefit_correction  = 0;	// 体験版補正値
			
			public RtPvPData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
			    rtpvp_id = 0;
			    win_count = 0;
			    lose_count = 0;
			    draw_count = 0;
			    wins_count = 0;
			    loses_count = 0;
			    title_pt = 0;
			    title_id = 0;
			    ranking_pt = 0;
			    ranking = 0;
			    upgrade_flag = 0;
			    benefit_remaining_count = "0";	
			    benefit_play_count = "0";	
			    benefit_correction = 0;
			}

			/// <summary>
			/// A MemberwiseClone shallow copy. Every field is a number or an immutable string, so
			/// the copy can be changed without affecting the original.
			/// </summary>
			public RtPvPData Clone()
			{
				return MemberwiseClone() as RtPvPData;
			}
		}

	// #stc# [RtPvPLogCurrentData (クラス名)] _RC (stc定義)

		[System.Serializable]
		public class RtPvPLogCurrentData 
		{
			public uint					seq  = 0;					// シーケンス番号
			public ulong				player_id  = 0;				// 対戦相手プレイヤー
			public string				player_name  = string.Empty;// 対戦相手プレイヤー名
			/// <summary>
			/// opponent_info stays a raw string here. This class has no converter for it, unlike
			/// RtPvP2LogCurrentData.
			/// </summary>
			public string				opponent_info  = string.Empty;	// 対戦相手情報
			public uint					frame_id  = 0;				// 対戦相手フレームID
			public ushort				result  = 0;				// 結果
			
			public RtPvPLogCurrentData()
			{
				Initialize();
			}
			
			/// <summary>
			/// Private, so the record can be cleared only while it is constructed.
			/// </summary>
			private void Initialize()
			{
				seq = 0;	
				player_id = 0;	
				player_name = string.Empty;	
				opponent_info = string.Empty;	
				frame_id = 0;	
				result = 0;	
			}
		}

	// #stc# [RtPvPLogPastData (クラス名)] _RP (stc定義)

		[System.Serializable]
		public class RtPvPLogPastData 
		{
			public uint					rtpvp_id  = 0;				// 状態変更日時
			public DateTime				op_date = new DateTime();					// 記録作成日
			public DateTime				ed_date = new DateTime();					// 記録削除
			public ulong				ranking  = 0;				// 順位
			/// <summary>
			/// self_info stays a raw string. RtPvP2LogPastData adds a getSelfInfo converter for a
			/// field of the same name, and this class has none.
			/// </summary>
			public string				self_info  = string.Empty;	// 当時パーティ情報
			
			public RtPvPLogPastData()
			{
				Initialize();
			}
						
			private void Initialize()
			{
				rtpvp_id = 0;	
				op_date = new DateTime();	
				ed_date = new DateTime();	
				self_info = string.Empty;	
			}
		}

	// #stc# [RtPvPOpenData (クラス名)] _SD (stc定義)

		[System.Serializable]
		public class RtPvPOpenData 
		{
			public uint					rtpvp_id  = 0;				// リーグナビダイアログ番号
			public ushort				news_id  = 0;				// ニュースID
			public DateTime				op_date = new DateTime();					// 開始時間
			public DateTime				ed_date = new DateTime();					// 終了時間
			
			public RtPvPOpenData()
			{
				Initialize();
			}
			
			private void Initialize()
			{
				// The league id, news id and both dates all return to their initializer defaults.
				rtpvp_id = 0;	
				news_id = 0;	
				op_date = new DateTime();	
				ed_date = new DateTime();	
			}
		}

	// #stc# [RtPvPPlayerInfoData (クラス名)] _ID (stc定義)

		[System.Serializable]
		public class RtPvPPlayerInfoData 
		{
			public ushort				format_version  = 0;		// データフォーマットバージョン
			public uint					rank  = 0;				// プレイヤーランク
			public uint					title_pt  = 0;				// 保有ポイント
			public uint					title_id  = 0;				// 保有称号ID
			public uint					ranking_pt  = 0;			// ポイント
			public uint					ranking  = 0;				// 順位
			public uint					frame_id  = 0;				// フレームID
			/// <summary>
			/// Created as an empty list by the private Initialize, so it is not null on a new
			/// instance.
			/// </summary>
			public List<CharaData>		charas_list  = null;		// キャラ情報
			public RtPvPPlayerInfoData()
			{
				Initialize();
			}
			
			private void Initialize()
			{
				format_version = 0;	
				rank = 0;	
				title_pt = 0;	
				title_id = 0;	
				ranking_pt = 0;	
				ranking = 0;	
				frame_id = 0;	
				charas_list = new List<CharaData>();	
			}
		}

	// #stc# [RtPvPPracticeData (クラス名)] _RX (stc定義)

		[System.Serializable]
		public class RtPvPPracticeData 
		{
			public uint					win_count  = 0;				// 対人勝利回数
			public uint					lose_count  = 0;			// 対人負け回数
            public uint					draw_count  = 0;           // 対人引き分け回数

			
			public RtPvPPracticeData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
				win_count = 0;	
				lose_count = 0;	
				draw_count = 0;	
			}

			/// <summary>
			/// A shallow copy, but the three counts are value types, so the clone is fully
			/// independent.
			/// </summary>
			public RtPvPPracticeData Clone()
			{
				return MemberwiseClone() as RtPvPPracticeData;
			}
		}

	// #stc# [RtPvPRankingData (クラス名)] _RR (stc定義)

		[System.Serializable]
		public class RtPvPRankingData 
		{
			public ushort				win_count  = 0;				// 勝利回数
			public ushort				lose_count  = 0;			// 負け回数
			public ushort				draw_count  = 0;			// 引き分け回数
			public uint					ranking  = 0;				// 順位
			public string				player_name  = string.Empty;// プレイヤー名
			/// <summary>
			/// The real-time PvP details stay an unparsed string, which resets to empty.
			/// </summary>
			public string				rtpvp_info  = string.Empty;	// リアルタイムPVP情報
			public uint					frame_id  = 0;				// リアルタイムPVPフレームID
			
			public RtPvPRankingData()
			{
				Initialize();
			}
			
			private void Initialize()
			{
				win_count = 0;	
				lose_count = 0;	
				draw_count = 0;	
				ranking = 0;	
				player_name = string.Empty;	
				rtpvp_info = string.Empty;	
				frame_id = 0;
			}
		}
		
	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class TitlePtBaseData : BonusPtBaseData
		{
			public uint				league_b  = 0;				// リーグランク差分補正

			public TitlePtBaseData() : base()
			{
				InitializeInternal();
			}

			protected override void InitializeInternal()
			{
				league_b = 0;	
			}
		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class TitlePtDrawData : TitlePtBaseData
		{
			public uint					cattack_b  = 0;				// CAトップ与ダメージ補正
			public uint					opponent_b  = 0;			// 対戦相手の何分のN
			public ushort				camp_b  = 0;				// キャンペーン補正
			public uint					luck_b  = 0;				// ラックトップ補正

			public TitlePtDrawData() : base()
			{
				InitializeInternal();
			}

			protected override void InitializeInternal()
			{
				cattack_b = 0;	
				opponent_b = 0;	
				camp_b = 0;	
				luck_b = 0;	
			}
		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class TitlePtLoseData : TitlePtBaseData
		{
			public TitlePtLoseData() : base()
			{
				InitializeInternal();
			}

			protected override void InitializeInternal()
			{
			}
		}

	/// <summary>
	/// 不要になる予定
	/// </summary>
		[System.Serializable]
		public class TitlePtWinData : TitlePtBaseData
		{
			public uint					cattack_b  = 0;				// CAトップ与ダメージ補正
			public uint					wins_b  = 0;				// 勝利数を元に
			public uint					turn_b  = 0;				// 秒数（ターン数）補正
			public uint					opponent_b  = 0;			// 対戦相手の何分のN
			public ushort				camp_b  = 0;				// キャンペーン補正
			public uint					luck_b  = 0;				// ラックトップ補正

			public TitlePtWinData() : base()
			{
				InitializeInternal();
			}

			protected override void InitializeInternal()
			{
				cattack_b = 0;	
				wins_b = 0;	
				turn_b = 0;	
				opponent_b = 0;	
				camp_b = 0;	
				luck_b = 0;

			}

		}

	// #stc# [RtPvP2CampData (クラス名)] _R2 (stc定義)

		[System.Serializable]
		public class RtPvP2CampData
		{
			public ushort camp_rtpvp2_id = 0;		// キャンペーンID
			public ushort camp_rtpvp2_type = 0;		// キャンペーン種別
			public ushort correction = 0;			// 補正値=100で1倍
			public string weeks = string.Empty;		// 曜日(キャンペーン)
            public string hours = string.Empty;      // 時間(キャンペーン)
			public DateTime op_date	= new DateTime();	// キャンペーン開始日時
			public DateTime ed_date	= new DateTime();	// キャンペーン終了日時
			
			public RtPvP2CampData()
			{
				Initialize();
			}
			
			/// <summary>
			/// Resets all seven fields to the same values as their initializers, including empty
			/// weeks and hours strings.
			/// </summary>
			public void Initialize() {
			    camp_rtpvp2_id = 0;
                camp_rtpvp2_type = 0;
                correction = 0;
                weeks = string.Empty;
                hours = string.Empty;
                op_date = new DateTime();
                ed_date = new DateTime();
			}
		}

	// #stc# [RtPvP2Data (クラス名)] _R2 (stc定義)

		[System.Serializable]
		public class RtPvP2Data 
		{
			public uint rtpvp2_id = 0;		// リアルタイムPVP2リーグID
			public ushort win_count = 0;	// 対人勝利回数
			public ushort lose_count = 0;	// 対人負け回数
			public ushort draw_count = 0;	// 対人引き分け回数
			public ushort wins_count = 0;	// 対人連勝回数
			public ushort loses_count = 0;	// 対人連敗回数
			public uint title_pt = 0;		// 保有ポイント
			public uint title_id = 0;		// 到達最上位称号ID
			public uint ranking_pt = 0;		// ポイント
			public uint ranking = 0;		// 順位
			
			/// <summary>
			/// The elite-tier values sit beside the per-league tallies and are cleared with them by
			/// Initialize.
			/// </summary>
			public uint total_win_count = 0;	// エリート階層トータル勝利
			public uint final_count = 0;	// エリート落ち回数
			public byte final_status = 0;	// エリート落ち状態
			
			public RtPvP2Data()
			{
				Initialize();
			}
			
			public void Initialize()
			{
			    rtpvp2_id = 0;
			    win_count = 0;
			    lose_count = 0;
			    draw_count = 0;
			    wins_count = 0;
			    loses_count = 0;
			    title_pt = 0;
			    title_id = 0;
			    ranking_pt = 0;
			    ranking = 0;
			    total_win_count	= 0;
			    final_count = 0;
			    final_status = 0;
			}

			/// <summary>
			/// Shallow copy of numbers only, so the clone is independent of the original.
			/// </summary>
			public RtPvP2Data Clone() {
				return MemberwiseClone() as RtPvP2Data;
			}
		}

	// #stc# [RtPvP2FrameInfoData (クラス名)] _R3 (stc定義)

		[System.Serializable]
		public class RtPvP2FrameInfoData 
		{
		    public uint rtpvp2_id = 0;
		    /// <summary>
		    /// ranking is a signed long here, unlike the uint ranking in RtPvP2LightData.
		    /// </summary>
		    public long ranking = 0;
		    public uint frame_id = 0;
			
			public RtPvP2FrameInfoData()
			{
				Initialize();
			}
			
			/// <summary>
			/// Builds a record that carries only a frame id, with the league id and ranking at 0.
			/// For example, new RtPvP2FrameInfoData(5) gives rtpvp2_id 0, ranking 0 and frame_id 5.
			/// </summary>
			public RtPvP2FrameInfoData(uint _rtpvp2_frame_id)
			{
				rtpvp2_id = 0;
				ranking = 0;
				frame_id = _rtpvp2_frame_id;
			}
			
			public void Initialize()
			{
			    rtpvp2_id = 0;
			    ranking = 0;
			    frame_id = 0;
		    }

			/// <summary>
			/// MemberwiseClone copies the three numeric fields, so the copy is independent.
			/// </summary>
			public RtPvP2FrameInfoData Clone() {
				return MemberwiseClone() as RtPvP2FrameInfoData;
			}
		}

	// #stc# [RtPvP2LightData (クラス名)] _R4 (stc定義)

		[System.Serializable]
		public class RtPvP2LightData
		{
		    public uint rtpvp2_id = 0;
			public uint ranking = 0;
			public uint final_count = 0;
			
			public RtPvP2LightData()
			{
				Initialize();
			}
			
			public void Initialize()
			{
			    rtpvp2_id = 0;
				ranking = 0;
				final_count = 0;
		    }

			/// <summary>
			/// Shallow copy of three numbers, so changes to the clone do not reach the original.
			/// </summary>
			public RtPvP2LightData Clone() {
				return MemberwiseClone() as RtPvP2LightData;
			}
		}

	// #stc# [RtPvP2LogCurrentData (クラス名)] _R5 (stc定義)

		[System.Serializable]
		public class RtPvP2LogCurrentData 
		{
			public uint seq = 0;						// シーケンス番号
			public ulong player_id = 0;					// 対戦相手プレイヤー
			public string player_name = string.Empty;	// 対戦相手プレイヤー名
			public string opponent_info = string.Empty;	// 対戦相手情報
			public uint frame_id = 0;					// 対戦相手フレームID
			public ushort result = 0;					// 結果

			/// <summary>
			/// Each read calls ExternalData.GetConvertRtPvPPlayerInfo on the current opponent_info
			/// string. Nothing is cached in this class, so a later change to opponent_info shows on
			/// the next read, and repeated reads repeat the conversion. The result for the empty
			/// string set at construction depends on that converter.
			/// </summary>
			public RtPvP2PlayerInfoData getOpponentInfo {
				get {
					return ExternalData.GetConvertRtPvPPlayerInfo( opponent_info ) ;
				}
			}

			public RtPvP2LogCurrentData()
			{
				Initialize();
			}
			
			/// <summary>
			/// Private, so these fields are reset only during construction.
			/// </summary>
			private void Initialize()
			{
			    seq = 0;
			    player_id = 0;
			    player_name = string.Empty;
			    opponent_info = string.Empty;
			    frame_id = 0;
			    result = 0;
			}
		}

	// #stc# [RtPvP2LogPastData (クラス名)] _R6 (stc定義)

		[System.Serializable]
		public class RtPvP2LogPastData 
		{
		    public uint rtpvp_id = 0;				// 状態変更日時
		    public DateTime op_date = new DateTime();	// 記録作成日
		    public DateTime ed_date = new DateTime();	// 記録削除
		    public ulong ranking = 0;		// 順位
		    public string self_info = string.Empty;	// 当時パーティ情報
			
			/// <summary>
			/// Converts self_info on every read, with no caching, in the same way as
			/// getOpponentInfo in RtPvP2LogCurrentData.
			/// </summary>
			public RtPvP2PlayerInfoData getSelfInfo {
				get {
					return ExternalData.GetConvertRtPvPPlayerInfo( self_info ) ;
				}
			}

            public RtPvP2LogPastData()
			{
				Initialize();
			}
						
			private void Initialize()
			{
			    rtpvp_id = 0;
			    op_date = new DateTime();
			    ed_date = new DateTime();
			    self_info = string.Empty;
			}
		}

}
