/*
 * Declares, as nested classes of NetworkManager, the request bodies sent to the server and the
 * response bodies read back for battle-related calls: multi and solo quests, support and friend
 * lookups, lottery, naming, notices, registration, tutorials, PvP rankings and results, and two
 * real-time PvP families. Every request body derives from CommonRequestBodyData, and its
 * constructor calls SetCommonRequestBodyData with the manager and copies its arguments into public
 * fields, casting the two enum arguments to integers. Response bodies derive from Net.CommonData,
 * are marked Serializable and expose public fields. Several response constructors seed maps,
 * strings and nested objects with empty values. No type here holds state beyond its own fields.
 */
using UnityEngine;
using System.Collections.Generic;		// マルチ

using Net;

/// <summary>
/// 通信機能を提供するクラス.
/// </summary>
public partial class NetworkManager : SingleObject<NetworkManager>
{
	#region 結果
	/// <summary>
	/// Request body for reporting a finished multi-player stage as host. It has the same fields as
	/// ResultSoloRequestBodyData plus leave_player_ids.
	/// </summary>
	public class ResultMultiHostRequestBodyData : CommonRequestBodyData
	{
		public string hash;
		/// <summary>
		/// Arrays here and in the other bodies are held by reference, not copied. A caller that
		/// edits the array after construction therefore edits this body as well.
		/// </summary>
		public uint[] mission_sub_id_list;
		public uint get_coin;
		/// <summary>
		/// Player ids are ulong throughout this file, as are guest_player_id_list,
		/// support_player_id and opponent_player_id.
		/// </summary>
		public ulong[] leave_player_ids;
		public Net.ExcludeDropUnitData[] exclude_drop_units;
		public Net.ExcludeDropGemData[]  exclude_drop_gems;
	
		/// <summary>
		/// Seven positional arguments, most of them arrays of different element types. A swap
		/// between two arrays of the same type still compiles, so the argument order must follow
		/// hash, missions, coin, leavers, units, gems. Null arrays are stored as null; nothing here
		/// checks them.
		/// </summary>
		public ResultMultiHostRequestBodyData(NetworkManager _nm, string _hash, uint[] _mission_sub_id_list, uint _get_coin,
			ulong[] _leave_player_ids, Net.ExcludeDropUnitData[] _exclude_drop_units, Net.ExcludeDropGemData[] _exclude_drop_gems)
		{
			// Fills the inherited common fields from the manager first. Every request body in this
			// file makes this call, so a new body type should do the same.
			SetCommonRequestBodyData(_nm);
			hash					= _hash;
			mission_sub_id_list		= _mission_sub_id_list;
			get_coin				= _get_coin;
			leave_player_ids		= _leave_player_ids;
			exclude_drop_units		= _exclude_drop_units;
			exclude_drop_gems		= _exclude_drop_gems;
		}
	}

	/// <summary>
	/// マルチ:結果:ホストのレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResResultMultiHost : Net.CommonData
	{
		/// <summary>
		/// Maps here are keyed by string. This class has no constructor, so any map the response
		/// doesn't fill may be left null and should be checked before use.
		/// </summary>
		public Dictionary<string,MissionLimitedData>		u_mission_limited;			// 追加:期間限定ミッション+
		public Dictionary<string, MissionMeetingEventInfoData> mission_meeting_event_info;
		public Dictionary<string,MissionSubData>			u_mission_sub;			// 追加:ミッションサブ+
		public Dictionary<string, MissionSubEventInfoData>	mission_sub_event_info;
		public Dictionary<string, EventInfoData>			stage_event_info;		// ステージチャレンジイベント情報
		public Dictionary<string, EventInfoData>			drop_event_info;		// ユニットドロップイベント情報
		public ItemSaveInfoData								item_save_info;
		public string										box_hash;		// 電文含む宝箱ハッシュ
		public uint											box_count;		// 電文含む宝箱用取得個数
		public Dictionary<string, MissionDropCompleteData>	u_mission_drop_complete;		// ドロップコンプリートミッション情報
		public Dictionary<string, EventInfoData>			drop_luck_event_info;		// おみくじイベント情報
		public Dictionary<string, EventInfoData>			drop_complete_event_info;		// ドロップコンプリートイベント情報
		public Dictionary<string, EventInfoData>			jewel_limited_clear_reward_event_info;		// jewel限定:クリア報酬イベント情報
		public Dictionary<string, EventInfoData>			jewel_limited_host_reward_event_info;		// jewel限定:ホスト報酬イベント情報
		public Dictionary<string, EventInfoData>			jewel_limited_allclear_reward_event_info;	// jewel限定:全ステージクリア報酬イベント情報
	}
	#endregion

	#region 結果(ソロ)
	/// <summary>
	/// Solo counterpart of ResultMultiHostRequestBodyData: the same fields in the same order,
	/// without leave_player_ids.
	/// </summary>
	public class ResultSoloRequestBodyData : CommonRequestBodyData
	{
		public string hash;
		public uint[] mission_sub_id_list;
		public uint get_coin;
		public Net.ExcludeDropUnitData[] exclude_drop_units;
		public Net.ExcludeDropGemData[]  exclude_drop_gems;
	
		/// <summary>
		/// The arguments match the multi-host constructor with _leave_player_ids removed. Keep the
		/// two in step when adding a field to one of them.
		/// </summary>
		public ResultSoloRequestBodyData(NetworkManager _nm, string _hash, uint[] _mission_sub_id_list, uint _get_coin,
										 Net.ExcludeDropUnitData[] _exclude_drop_units, Net.ExcludeDropGemData[] _exclude_drop_gems)
		{
			SetCommonRequestBodyData(_nm);
			hash					= _hash;
			mission_sub_id_list		= _mission_sub_id_list;
			get_coin				= _get_coin;
			exclude_drop_units		= _exclude_drop_units;
			exclude_drop_gems		= _exclude_drop_gems;
		}
	}

	/// <summary>
	/// 結果(ソロ):レスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResResultSolo : CommonData
	{
		public Dictionary<string,MissionLimitedData>		u_mission_limited;		// 追加:期間限定ミッション+
		public Dictionary<string,MissionSubData>			u_mission_sub;		// 追加:ミッションサブ+
		public Dictionary<string, MissionSubEventInfoData>	mission_sub_event_info;
		public Dictionary<string, EventInfoData>			stage_event_info;		// ステージチャレンジイベント情報
		public Dictionary<string, EventInfoData>			drop_event_info;		// ユニットドロップイベント情報
		public Dictionary<string, EventInfoData>			mission_bonus_event_info;		// ミッションボーナスイベント情報
		/// <summary>
		/// The one numeric correction field in this response. It is uint, so it cannot carry a
		/// negative adjustment.
		/// </summary>
		public uint											sa_correction_jewel_rare;		// 宝石レアリティガチャSA補正数
		public Dictionary<string, MapEventInfoData>			rare_map_event_info;		// レアマップイベント情報
		public ItemSaveInfoData								item_save_info;
		public string										box_hash;		// 電文含む宝箱ハッシュ
		public uint											box_count;		// 電文含む宝箱用取得個数
		public Dictionary<string, MissionDropCompleteData>	u_mission_drop_complete;		// ドロップコンプリートミッション情報
		public Dictionary<string, EventInfoData>			drop_luck_event_info;		// おみくじイベント情報
		public Dictionary<string, EventInfoData>			drop_complete_event_info;		// ドロップコンプリートイベント情報
		public Dictionary<string, EventInfoData>			jewel_limited_clear_reward_event_info;	// jewel限定:クリア報酬イベント情報

		/// <summary>
		/// Only these three maps start empty. The other maps, item_save_info and box_hash stay at
		/// their null defaults unless something fills them, so readers are covered against null
		/// only for these three.
		/// </summary>
		public ResResultSolo()
		{
			mission_bonus_event_info			= new Dictionary<string, EventInfoData>();
			rare_map_event_info					= new Dictionary<string, MapEventInfoData>();
			jewel_limited_clear_reward_event_info= new Dictionary<string, EventInfoData>();
		}
	}
	#endregion

	#region マルチ(開始[Guest])
	/// <summary>
	/// マルチ:開始[Guest]のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResStartMultiGuest : Net.CommonData
	{
	}

	/// <summary>
	/// Sends nothing beyond the common fields. Its paired response ResStartMultiGuest likewise adds
	/// nothing to CommonData.
	/// </summary>
	public class StartMultiGuestRequestBodyData : CommonRequestBodyData
	{
		public StartMultiGuestRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}
	#endregion

	#region マルチ(開始[Host])
	/// <summary>
	/// マルチ:開始[Host]のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResStartMultiHost : Net.CommonData
	{
		/// <summary>
		/// Has the same first five fields as ResStartSolo. The host response adds
		/// guest_player_info_list, keyed by string.
		/// </summary>
		public Net.PlayerStatusData						u_status;
		public string									hash;
		public uint[]									enemy_sets;
		public Net.DropUnitData[]						drop_units;
		public Net.DropGemData[]						drop_gems;
		public Dictionary<string, GuestPlayerinfoData>	guest_player_info_list;
	}

	public class StartMultiHostRequestBodyData : CommonRequestBodyData
	{
		public uint		mission_id;
		/// <summary>
		/// ushort[] here and in StartSoloRequestBodyData, while PvPStartRequestBodyData sends its
		/// campaign ids as uint[].
		/// </summary>
		public ushort[] camp_mission_ids;
		public ulong[]	guest_player_id_list;
	
		/// <summary>
		/// The guest list is stored by reference. An empty array is kept as given, since the
		/// constructor does no filtering.
		/// </summary>
		public StartMultiHostRequestBodyData(NetworkManager _nm, uint _mission_id, ushort[] _camp_mission_ids, ulong[] _guest_player_id_list)
		{
			SetCommonRequestBodyData(_nm);
			mission_id				= _mission_id;
			camp_mission_ids		= _camp_mission_ids;
			guest_player_id_list	= _guest_player_id_list;
		}
	}
	#endregion

	#region ソロ(開始)
	/// <summary>
	/// ソロ:開始のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResStartSolo : Net.CommonData
	{
		public Net.PlayerStatusData		u_status;
		public string					hash;
		public uint[]					enemy_sets;
		public Net.DropUnitData[]		drop_units;
		public Net.DropGemData[]		drop_gems;
	}

	/// <summary>
	/// Besides the mission, describes one chosen support character through separate numeric fields
	/// rather than one nested object, with add_friend_point sent alongside.
	/// </summary>
	public class StartSoloRequestBodyData : CommonRequestBodyData
	{
		public uint		mission_id;
		public ushort[] camp_mission_ids;
		public ulong	support_player_id;
		public uint		support_chara_id;
		public uint		support_chara_level;
		public uint		support_skill_level;
		public uint		support_ability_count;
		public uint		support_luck;
		public uint		add_friend_point;
	
		/// <summary>
		/// Nine positional arguments, seven of them uint, so swapping two of the uint arguments
		/// compiles silently. The order must match the field order: mission, campaigns, player,
		/// chara, level, skill, ability count, luck, friend point.
		/// </summary>
		public StartSoloRequestBodyData(NetworkManager _nm, uint _mission_id, ushort[] _camp_mission_ids,
										ulong _support_player_id, uint _support_chara_id, uint _support_chara_level,
										uint _support_skill_level, uint _support_ability_count,
										uint _support_luck, uint _add_friend_point)
		{
			SetCommonRequestBodyData(_nm);
			mission_id				= _mission_id;
			camp_mission_ids		= _camp_mission_ids;
			support_player_id		= _support_player_id;
			support_chara_id		= _support_chara_id;
			support_chara_level		= _support_chara_level;
			support_skill_level		= _support_skill_level;
			support_ability_count	= _support_ability_count;
			support_luck			= _support_luck;
			add_friend_point		= _add_friend_point;
		}
	}
	#endregion
	
	#region サポートリスト
	/// <summary>
	/// サポートリストのレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResSupportList : Net.CommonData
	{
		/// <summary>
		/// Keyed by string, with each value a FriendData. No constructor seeds it, so it may be
		/// null when absent.
		/// </summary>
		public Dictionary<string,FriendData> support_list;
	}

	public class SupportListRequestBodyData : CommonRequestBodyData
	{
		public SupportListRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}
	#endregion

	#region マルチ待機
	public class TapMultiRequestBodyData : CommonRequestBodyData
	{
		public ushort       scene;								// シーン指定
	
		/// <summary>
		/// Takes the typed TapMultiScene rather than a raw number, so callers can only pass defined
		/// enum members unless they cast.
		/// </summary>
		public TapMultiRequestBodyData(NetworkManager _nm, TapMultiScene _scene)
		{
			SetCommonRequestBodyData(_nm);
			// Sends the enum as its numeric value narrowed to ushort. An underlying value outside
			// 0..65535 would wrap rather than fail.
			scene = (ushort)_scene;
		}
	}
	#endregion

	#region フレンドステータス
	/// <summary>
	/// 詳細情報リクエストボディです.
	/// </summary>
	public class DetailRequestBodyData : CommonRequestBodyData
	{
		public ulong[] 	player_id_list;								// オリジナルのプレイヤーIDのリスト.

		/// <summary>
		/// 詳細情報リクエストボディを生成します.
		/// </summary>
		/// <returns>詳細情報リクエストボディ.</returns>
		/// <param name="_nm">通信モジュール.</param>
		/// <param name="_player_id_list">プレイヤーIDのリスト.</param>
		public DetailRequestBodyData(NetworkManager _nm, ulong[] _player_id_list)
		{
			SetCommonRequestBodyData(_nm);
			player_id_list = _player_id_list;
		}
	}

	/// <summary>
	/// 詳細情報レスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResDetail : Net.CommonData
	{
		public Dictionary<string,PlayerData> player_detail_list;		// プレイヤー詳細情報リストを受け取る.
	}
	#endregion
	
	#region  おみくじボタン表示
	/// <summary>
	/// Carries only the common fields.
	/// </summary>
	public class FirstPlayRequestBodyData : CommonRequestBodyData
	{
		public FirstPlayRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}
	#endregion
	
	#region おみくじ結果確認
	public class LotteryWinConfirmRequestBodyData : CommonRequestBodyData
	{
		public uint lottery_id;	// おみくじID

		public LotteryWinConfirmRequestBodyData(NetworkManager _nm, uint _lottery_id)
		{
			SetCommonRequestBodyData(_nm);
			lottery_id = _lottery_id;
		}
	}

	/// <summary>
	/// おみくじ結果確認レスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResLotteryWinConfirm : Net.CommonData
	{
	}
	#endregion
	
	#region 名前変更
	/// <summary>
	/// Same shape as RegistRequestBodyData, a single player_name string, but it is a separate type.
	/// </summary>
	public class NameRequestBodyData : CommonRequestBodyData
	{
		public string    player_name;    // 新規プレイヤー名
		
		public NameRequestBodyData(NetworkManager _nm, string _player_name)
		{
			SetCommonRequestBodyData(_nm);
			player_name = _player_name;
		}
	}
	#endregion
	
	#region お知らせフラグ
	public class NotificationRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// A List&lt;uint&gt; rather than an array. The list object is kept by reference, so ids
		/// added to it after construction also end up in this body.
		/// </summary>
		public List<uint>  notification_id_list;								// お知らせID
	
		/// <summary>
		/// A null list is stored as null; the constructor does not replace it with an empty one.
		/// </summary>
		public NotificationRequestBodyData(NetworkManager _nm, List<uint> _notification_id_list)
		{
			SetCommonRequestBodyData(_nm);
			notification_id_list = _notification_id_list;
		}
	}
	#endregion
	
	#region プレイヤー登録
	public class RegistRequestBodyData : CommonRequestBodyData
	{
		public string    player_name;    // プレイヤー名
		
		public RegistRequestBodyData(NetworkManager _nm, string _player_name)
		{
			SetCommonRequestBodyData(_nm);
			player_name = _player_name;
		}
	}
	#endregion
	
	#region チュートリアル
	/// <summary>
	/// チュートリアルクリアのリクエストボディです.
	/// </summary>
	public class TutorialRequestBodyData : CommonRequestBodyData
	{
		public uint tutorial_id;								// チュートリアルID

		/// <summary>
		/// チュートリアルクリアのリクエストボディを生成します.
		/// </summary>
		/// <returns>チュートリアルクリアのリクエストボディ.</returns>
		/// <param name="_nm">通信モジュール.</param>
		/// <param name="_tutorial_id">チュートリアルID.</param>
		public TutorialRequestBodyData(NetworkManager _nm, uint _tutorial_id)
		{
			SetCommonRequestBodyData(_nm);
			tutorial_id = _tutorial_id;
		}
	}
	#endregion
	
	#region PvP相手リスト取得
	/// <summary>
	/// Takes no PvP id; only the common fields go out.
	/// </summary>
	public class OpponentListRequestBodyData : CommonRequestBodyData
	{
		public OpponentListRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}

	/// <summary>
	/// PvP相手リスト取得のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResOpponentList : Net.CommonData
	{
		public uint		ranking;									// 対象PvPの自分の順位
		public Dictionary<string,PvPOopponentData> opponent_list;	// 相手データのリスト
	}
	#endregion
	
	#region PvP開始
	/// <summary>
	/// Identifies the match by setting id and opponent. Campaign ids travel as uint[], unlike the
	/// ushort[] used for missions.
	/// </summary>
	public class PvPStartRequestBodyData : CommonRequestBodyData
	{
		public uint pvp_id;				// PvPsetting_idが入る.
		public ulong opponent_player_id;				// PvP相手のプレイヤーID
		public uint[] camp_pvp_ids;				// キャンペーンID
		
		public PvPStartRequestBodyData(NetworkManager _nm, uint _pvp_id, ulong _opponent_player_id,
										uint[] _camp_pvp_ids)
		{
			SetCommonRequestBodyData(_nm);
			pvp_id					= _pvp_id;
			opponent_player_id		= _opponent_player_id;
			camp_pvp_ids			= _camp_pvp_ids;
		}
	}

	/// <summary>
	/// PvP開始のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResPvPStart : Net.CommonData
	{
		public Net.PlayerStatusData u_status;	// 消費スタミナ情報
		public string hash;	// Hash値
		public Dictionary<string,PvPOopponentCharaData> opponent_chara_list;	// 相手キャラ編成リスト
	}
	#endregion
	
	#region ランキング周辺
	/// <summary>
	/// The around, friend, log and total ranking bodies share one shape: the common fields plus a
	/// single pvp_id.
	/// </summary>
	public class RankingAroundRequestBodyData : CommonRequestBodyData
	{
		public uint pvp_id;    // 取得するランキングのマスターID
	
		public RankingAroundRequestBodyData(NetworkManager _nm, uint _pvp_id)
		{
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
		}
	}
	#endregion
	
	#region ランキング(フレンド)
	public class RankingFriendRequestBodyData : CommonRequestBodyData
	{
		public uint pvp_id;    // 取得するランキングのマスターID
		
		public RankingFriendRequestBodyData(NetworkManager _nm, uint _pvp_id)
		{
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
		}
	}

	/// <summary>
	/// ランキング(フレンド)のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRankingFriend : Net.CommonData
	{
		/// <summary>
		/// Same map type as ResRankingLog and ResRankingTotal, so code that renders one ranking
		/// list can take any of the three.
		/// </summary>
		public Dictionary<string,PvPRankingData> ranking_list;
	}
	#endregion
	
	#region ランキングログ
	public class RankingLogRequestBodyData : CommonRequestBodyData
	{
		public uint pvp_id;    // 取得するランキングのマスターID
		
		public RankingLogRequestBodyData(NetworkManager _nm, uint _pvp_id)
		{
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
		}
	}

	/// <summary>
	/// ランキングのレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRankingLog : Net.CommonData
	{
		public Dictionary<string,PvPRankingData> ranking_list;
	}
	#endregion
	
	#region バトルログリスト
	/// <summary>
	/// Takes no pvp_id, unlike the other ranking bodies; the response lists entries keyed by
	/// string.
	/// </summary>
	public class RankingLogListRequestBodyData : CommonRequestBodyData
	{
		public RankingLogListRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}

	/// <summary>
	/// バトルログリストのレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRankingLogList : Net.CommonData
	{
		/// <summary>
		/// Keyed by string, with PvPLogListData values. No constructor seeds it.
		/// </summary>
		public Dictionary<string,PvPLogListData> m_pvp;
	}
	#endregion
	
	#region ランキング(自分)
	public class RankingSelfRequestBodyData : CommonRequestBodyData
	{
		public uint pvp_id;    // 取得するランキングのマスターID
		
		public RankingSelfRequestBodyData(NetworkManager _nm, uint _pvp_id)
		{
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
		}
	}

	/// <summary>
	/// ランキング(自分)のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRankingSelf : Net.CommonData
	{
		/// <summary>
		/// The only field of this response, a uint rank with no accompanying list.
		/// </summary>
		public uint ranking;	// 対象PvPの自分の順位
	}
	#endregion
	
	#region ランキング(全体)
	public class RankingTotalRequestBodyData : CommonRequestBodyData
	{
		public uint pvp_id;    // 取得するランキングのマスターID
		
		public RankingTotalRequestBodyData(NetworkManager _nm, uint _pvp_id)
		{
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
		}
	}

	/// <summary>
	/// ランキング(全体)のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRankingTotal : Net.CommonData
	{
		public Dictionary<string,PvPRankingData> ranking_list;
	}
	#endregion
	
	#region PvP結果報告
	public class PvPResultRequestBodyData : CommonRequestBodyData
	{
		public string hash;   // Hash値
		/// <summary>
		/// An unsigned outcome code. Its numbering is not defined in this file.
		/// </summary>
		public uint win_lose;	// 勝敗
		/// <summary>
		/// damage_to and damage_from are signed int, unlike the uint counters elsewhere, so
		/// negative values pass through unchanged.
		/// </summary>
		public int damage_to;   // 相手へのダメージ量
		public int damage_from;   // 相手からのダメージ量
		
		/// <summary>
		/// The two int damage arguments sit next to each other, so passing them in the wrong order
		/// compiles. The order is dealt, then received.
		/// </summary>
		public PvPResultRequestBodyData(NetworkManager _nm, string _hash, uint _win_lose, int _damage_to, int _damage_from)
		{
			SetCommonRequestBodyData(_nm);
			hash			= _hash;
			win_lose		= _win_lose;
			damage_to		= _damage_to;
			damage_from		= _damage_from;
		}
	}

	/// <summary>
	/// PvP結果報告のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResPvPResult : Net.CommonData
	{
		public uint	sa_correction_pvp_point;	// PvPポイント取得量SA補正量
		public uint	get_pvp_point;   // 取得PvPポイント
		public Dictionary<string,PvPFloorEventInfo> pvp_floor_event_info;   // PvPフロアイベント情報
		/// <summary>
		/// Keyed by string like the other maps. This class has no constructor, so unfilled maps may
		/// stay null.
		/// </summary>
		public Dictionary<string,PlayerPvPData> u_pvp;	// PvP情報
		public uint ranking;   // 対象PvPの自分の順位
		public string box_hash;	// 電文含む宝箱ハッシュ
		public uint   box_count;	// 電文含む宝箱用取得個数
	}
	#endregion

	#region RtPvPタイトル報酬確認
	/// <summary>
	/// Sends only the common fields.
	/// </summary>
	public class RtPvPCheckTitleRewardRequestBodyData : CommonRequestBodyData
	{
		public RtPvPCheckTitleRewardRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}
	
	/// <summary>
	/// Its constructor defaults box_hash to empty and box_count to 0, so an instance built there
	/// reads as no box rather than a null hash.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPCheckTitleReward : Net.CommonData
	{
		public string box_hash;	// 電文含む宝箱ハッシュ
		/// <summary>
		/// ushort here and in ResRtPvP2CheckTitleReward, while ResResultSolo, ResResultMultiHost
		/// and ResPvPResult use uint for box_count.
		/// </summary>
		public ushort box_count;	// 電文含む宝箱用取得個数

		public ResRtPvPCheckTitleReward ()
		{
			box_hash = string.Empty;
			box_count = 0;
		}
	}
	#endregion
	
	#region RtPvPログ(直近)
	/// <summary>
	/// The RtPvP bodies from here on keep the common-fields-plus-ids shape, even where the class
	/// name drops the word Request.
	/// </summary>
	public class RtPvPLogCurrentBodyData : CommonRequestBodyData
	{
		public uint rtpvp_id;
		
		public RtPvPLogCurrentBodyData(NetworkManager _nm, uint _rtpvp_id)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp_id = _rtpvp_id;
		}
	}

	/// <summary>
	/// RtPvPログ(直近)のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPLogCurrent : Net.CommonData
	{
		public Dictionary<string,RtPvPLogCurrentData> log_list;
		
		/// <summary>
		/// Starts the map empty, so code holding an instance built here can enumerate it without a
		/// null check.
		/// </summary>
		public ResRtPvPLogCurrent ()
		{
			this.log_list = new Dictionary<string, RtPvPLogCurrentData>();
		}
	}
	#endregion
	
	#region RtPvPログ(過去)
	public class RtPvPLogPastBodyData : CommonRequestBodyData
	{
		public RtPvPLogPastBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}

	/// <summary>
	/// RtPvPログ(過去)のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPLogPast : Net.CommonData
	{
		public Dictionary<string,RtPvPLogPastData> log_list;

		/// <summary>
		/// Same empty-map default as ResRtPvPLogCurrent, with past-log values.
		/// </summary>
		public ResRtPvPLogPast ()
		{
			this.log_list = new Dictionary<string, RtPvPLogPastData>();
		}
	}
	#endregion
	
	#region RtPvP練習ログ(直近)
	/// <summary>
	/// Takes no rtpvp id, unlike RtPvP2PracticeLogCurrentBodyData, which sends rtpvp2_id.
	/// </summary>
	public class RtPvPPracticeLogCurrentBodyData : CommonRequestBodyData
	{
		public RtPvPPracticeLogCurrentBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}

	/// <summary>
	/// RtPvP練習ログ(直近)のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPPracticeLogCurrent : Net.CommonData
	{
		public uint	win_count;		// 勝数
		public uint	lose_count;		// 負数
		public uint	draw_count;		// 引分数
		public Dictionary<string,RtPvPLogCurrentData> log_list;

		/// <summary>
		/// All three counters start at 0 and the log map starts empty. With no data the totals read
		/// as zero wins, losses and draws.
		/// </summary>
		public ResRtPvPPracticeLogCurrent ()
		{
			this.win_count = 0;
			this.lose_count = 0;
			this.draw_count = 0;
			this.log_list = new Dictionary<string, RtPvPLogCurrentData> ();
		}
	}
	#endregion
	
	#region 練習報告
	public class RtPvPPracticeResultRequestBodyData : CommonRequestBodyData
	{
		public string hash;   // Hash値
		/// <summary>
		/// result and giveup_type are plain uint codes. This practice report has no turn, cattack
		/// or result_info fields, unlike RtPvPResultRequestBodyData.
		/// </summary>
		public uint result;	// 勝敗
		public uint giveup_type;   // Giveup方法
		
		public RtPvPPracticeResultRequestBodyData(NetworkManager _nm, string _hash, uint _result, uint _giveup_type)
		{
			SetCommonRequestBodyData(_nm);
			hash		= _hash;
			result		= _result;
			giveup_type	= _giveup_type;
		}
	}

	/// <summary>
	/// 練習報告のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPPracticeResult : Net.CommonData
	{
	}
	#endregion
	
	#region RtPvP練習開始[Guest]
	/// <summary>
	/// Sends only the common fields; its response adds nothing to CommonData.
	/// </summary>
	public class RtPvPPracticeStartGuestRequestBodyData : CommonRequestBodyData
	{
		public RtPvPPracticeStartGuestRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}

	/// <summary>
	/// RtPvP練習開始[Guest]のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPPracticeStartGuest : Net.CommonData
	{
	}
	#endregion
	
	#region RtPvP練習開始[Host]
	/// <summary>
	/// The host side sends the opponent id and a hash, while the guest side sends no extra fields.
	/// </summary>
	public class RtPvPPracticeStartHostRequestBodyData : CommonRequestBodyData
	{
		public ulong opponent_player_id;
		public string hash;		// 追加:Hash値.

		public RtPvPPracticeStartHostRequestBodyData(NetworkManager _nm, ulong _opponent_player_id, string _hash)
		{
			SetCommonRequestBodyData(_nm);
			opponent_player_id	= _opponent_player_id;
			hash				= _hash;			// 追加:Hash値.
		}
	}

	/// <summary>
	/// rtPvP練習開始[Host]のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPPracticeStartHost : Net.CommonData
	{
	}
	#endregion

	#region RtPvPランキング周辺
	/// <summary>
	/// Each RRanking body sends only rtpvp_id; the TRanking bodies further down add title_id.
	/// </summary>
	public class RtPvPRRankingAroundBodyData : CommonRequestBodyData
	{
		public uint rtpvp_id;
	
		public RtPvPRRankingAroundBodyData(NetworkManager _nm, uint _rtpvp_id)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp_id = _rtpvp_id;
		}
	}

	/// <summary>
	/// RtPvPランキング周辺のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPRRankingAround : Net.CommonData
	{
		public Dictionary<string,RtPvPRankingData> ranking_list;

		/// <summary>
		/// The around, friend, log and total RRanking responses all seed ranking_list as an empty
		/// RtPvPRankingData map.
		/// </summary>
		public ResRtPvPRRankingAround ()
		{
			this.ranking_list = new Dictionary<string, RtPvPRankingData>();
		}
	}
	#endregion
	
	#region RtPvPランキング(フレンド)
	public class RtPvPRRankingFriendBodyData : CommonRequestBodyData
	{
		public uint rtpvp_id;
		
		public RtPvPRRankingFriendBodyData(NetworkManager _nm, uint _rtpvp_id)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp_id = _rtpvp_id;
		}
	}

	/// <summary>
	/// RtPvPランキング(フレンド)のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPRRankingFriend : Net.CommonData
	{
		public Dictionary<string,RtPvPRankingData> ranking_list;

		public ResRtPvPRRankingFriend ()
		{
			this.ranking_list = new Dictionary<string, RtPvPRankingData>();
		}
	}
	#endregion
	
	#region RtPvPランキングログ
	public class RtPvPRRankingLogBodyData : CommonRequestBodyData
	{
		public uint rtpvp_id;
		
		public RtPvPRRankingLogBodyData(NetworkManager _nm, uint _rtpvp_id)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp_id = _rtpvp_id;
		}
	}

	/// <summary>
	/// RtPvPランキングログのレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPRRankingLog : Net.CommonData
	{
		public Dictionary<string,RtPvPRankingData> ranking_list;

		public ResRtPvPRRankingLog ()
		{
			this.ranking_list = new Dictionary<string, RtPvPRankingData>();
		}
	}
	#endregion
	#region RtPvPランキングログリスト
	/// <summary>
	/// Sends only the common fields, with no rtpvp id.
	/// </summary>
	public class RtPvPRankingLogListBodyData : CommonRequestBodyData
	{

		public RtPvPRankingLogListBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}

	/// <summary>
	/// RtPvPランキングログリストのレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPRankingLogList : Net.CommonData
	{
		/// <summary>
		/// Although this is an RtPvP list, its values are RtPvP2OpenData. The map starts empty
		/// through the constructor.
		/// </summary>
		public Dictionary<string,RtPvP2OpenData> m_rtpvp_list;

		public ResRtPvPRankingLogList ()
		{
			this.m_rtpvp_list= new Dictionary<string, RtPvP2OpenData>();
		}
	}
	#endregion
	
	#region RtPvPランキング(全体)
	public class RtPvPRRankingTotalBodyData : CommonRequestBodyData
	{
		public uint rtpvp_id;
		
		public RtPvPRRankingTotalBodyData(NetworkManager _nm, uint _rtpvp_id)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp_id = _rtpvp_id;
		}
	}

	/// <summary>
	/// RtPvPランキング(全体)のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPRRankingTotal : Net.CommonData
	{
		public Dictionary<string,RtPvPRankingData> ranking_list;

		public ResRtPvPRRankingTotal ()
		{
			this.ranking_list = new Dictionary<string, RtPvPRankingData>();
		}
	}
	#endregion
	
	#region RtPvP結果報告
	/// <summary>
	/// The fullest result report in this file: hash, outcome code, give-up type, turn, chain count
	/// and a free-form result string.
	/// </summary>
	public class RtPvPResultRequestBodyData : CommonRequestBodyData
	{
		public string hash;   // Hash値
		public uint result;	// 勝敗
		public uint giveup_type;   // Giveup方法
		public uint turn;	// 何ターン後の確定か
		public uint cattack;	// チェインアタック数
		public string result_info;	// 結果用文字列
		
		/// <summary>
		/// Seven positional arguments with four uint in a row, so the order must match hash,
		/// result, giveup_type, turn, cattack, result_info. A swap between the uint values compiles
		/// silently.
		/// </summary>
		public RtPvPResultRequestBodyData(NetworkManager _nm, string _hash, uint _result, uint _giveup_type, uint _turn, uint _cattack, string _result_info)
		{
			SetCommonRequestBodyData(_nm);
			hash		= _hash;
			result		= _result;
			giveup_type	= _giveup_type;
			turn		= _turn;
			cattack		= _cattack;
			result_info	= _result_info;
		}
	}

	/// <summary>
	/// PvP結果報告のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPResult : Net.CommonData
	{
		public WinResultInfoData win_result_info;	// 勝利
		public DrawResultInfoData draw_result_info;	// 引分
		public LoseResultInfoData lose_result_info;	// 敗北
		public uint sa_correction_title_pt;	// 称号ポイント取得量SA補正量
		public uint sa_correction_ranking_pt;	// ランキングポイント取得量SA補正量
		/// <summary>
		/// The values are RtPvP2Data even though this is the RtPvP result, while ResRtPvPTop holds
		/// RtPvPData.
		/// </summary>
		public Dictionary<string,RtPvP2Data> u_rtpvp;	// プレイヤーDIVリーグ情報リスト
		public byte rtpvp_cpu_flag;	// cpu戦フラグ
		public uint sa_correction_jewel_special;	// 宝石スペシャルガチャ補正数
		public Net.PlayerStatusData u_status;	// スタミナ情報


		/// <summary>
		/// Creates fresh outcome objects, the u_rtpvp map and u_status, and sets
		/// sa_correction_jewel_special to 0. The other uint corrections and rtpvp_cpu_flag keep
		/// their default of 0, so all three outcome objects are non-null on an instance built here.
		/// </summary>
		public ResRtPvPResult ()
		{
			this.win_result_info = new WinResultInfoData();
			this.draw_result_info = new DrawResultInfoData();
			this.lose_result_info = new LoseResultInfoData();
			this.u_rtpvp = new Dictionary<string, RtPvP2Data>();
			this.u_status = new PlayerStatusData();
			this.sa_correction_jewel_special = 0U;
		}
	}
	#endregion
	
	#region RtPvP開始[Guest]
	/// <summary>
	/// The guest start sends rtpvp_id, unlike the practice guest start, which sends only the common
	/// fields.
	/// </summary>
	public class RtPvPStartGuestRequestBodyData : CommonRequestBodyData
	{
		public uint rtpvp_id;
		
		public RtPvPStartGuestRequestBodyData(NetworkManager _nm, uint _rtpvp_id)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp_id = _rtpvp_id;
		}
	}

	/// <summary>
	/// RtPvP開始[Guest]のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPStartGuest : Net.CommonData
	{
	}
	#endregion

	#region RtPvP開始[Host]
	/// <summary>
	/// The host start adds opponent_player_id and hash to the same rtpvp_id the guest sends.
	/// </summary>
	public class RtPvPStartHostRequestBodyData : CommonRequestBodyData
	{
		public uint rtpvp_id;
		public ulong opponent_player_id;
		public string hash;		// 追加:Hash値.
		
		public RtPvPStartHostRequestBodyData(NetworkManager _nm, uint _rtpvp_id, ulong _opponent_player_id, string _hash)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp_id			= _rtpvp_id;
			opponent_player_id	= _opponent_player_id;
			hash				= _hash;			// 追加:Hash値.
		}
	}

	/// <summary>
	/// rtPvP開始[Host]のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPStartHost : Net.CommonData
	{
	}
	#endregion

	#region RtPvP称号ランキング周辺
	/// <summary>
	/// Adds title_id to rtpvp_id, so one season's ranking can be narrowed to a single title.
	/// </summary>
	public class RtPvPTRankingAroundBodyData : CommonRequestBodyData
	{
		public uint rtpvp_id;
		public uint title_id;
		
		public RtPvPTRankingAroundBodyData(NetworkManager _nm, uint _rtpvp_id, uint _title_id)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp_id = _rtpvp_id;
			title_id = _title_id;
		}
	}

	/// <summary>
	/// RtPvP称号ランキング周辺のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPTRankingAround : Net.CommonData
	{
		public Dictionary<string,RtPvPRankingData> ranking_list;

		/// <summary>
		/// Seeds ranking_list empty, as the RRanking responses do.
		/// </summary>
		public ResRtPvPTRankingAround ()
		{
			this.ranking_list = new Dictionary<string, RtPvPRankingData>();
		}
	}
	#endregion
	
	#region RtPvP称号ランキング(全体)
	/// <summary>
	/// Same two ids as RtPvPTRankingAroundBodyData; only the response type distinguishes around
	/// from total.
	/// </summary>
	public class RtPvPTRankingTotalBodyData : CommonRequestBodyData
	{
		public uint rtpvp_id;
		public uint title_id;
		
		public RtPvPTRankingTotalBodyData(NetworkManager _nm, uint _rtpvp_id, uint _title_id)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp_id = _rtpvp_id;
			title_id = _title_id;
		}
	}

	/// <summary>
	/// RtPvP称号ランキング(全体)のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPTRankingTotal : Net.CommonData
	{
		public Dictionary<string,RtPvPRankingData> ranking_list;

		public ResRtPvPTRankingTotal ()
		{
			this.ranking_list = new Dictionary<string, RtPvPRankingData>();
		}
	}
	#endregion
	
	#region RtPvP開催情報
	public class RtPvPTopRequestBodyData : CommonRequestBodyData
	{
		public uint rtpvp_id;
		
		public RtPvPTopRequestBodyData(NetworkManager _nm, uint _rtpvp_id)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp_id = _rtpvp_id;
		}
	}

	/// <summary>
	/// RtPvP開催情報のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvPTop : Net.CommonData
	{
		/// <summary>
		/// A byte flag that starts at 0 in the constructor. u_rtpvp here holds RtPvPData, not the
		/// RtPvP2Data used in ResRtPvPResult.
		/// </summary>
		public byte	demoted_flag;
		public Dictionary<string,RtPvPData> u_rtpvp;

		public ResRtPvPTop ()
		{
			this.demoted_flag = 0;
			this.u_rtpvp = new Dictionary<string, RtPvPData>();
		}
	}
	#endregion
	
	#region RtPvP2タイトル報酬確認
	/// <summary>
	/// Sends only the common fields, like RtPvPCheckTitleRewardRequestBodyData.
	/// </summary>
	public class RtPvP2CheckTitleRewardRequestBodyData : CommonRequestBodyData
	{
		public RtPvP2CheckTitleRewardRequestBodyData(NetworkManager _nm)
		{
			SetCommonRequestBodyData(_nm);
		}
	}
	
	/// <summary>
	/// Same defaults as ResRtPvPCheckTitleReward: an empty hash and a box_count of 0, held as
	/// ushort.
	/// </summary>
	[System.Serializable]
	public class ResRtPvP2CheckTitleReward : Net.CommonData
	{
		public string box_hash;	// 電文含む宝箱ハッシュ
		public ushort box_count;	// 電文含む宝箱用取得個数

		public ResRtPvP2CheckTitleReward ()
		{
			box_hash = string.Empty;
			box_count = 0;
		}
	}
	#endregion
	
	#region RtPvP2ログ(直近)
	public class RtPvP2LogCurrentBodyData : CommonRequestBodyData
	{
		public uint rtpvp2_id;
		
		public RtPvP2LogCurrentBodyData(NetworkManager _nm, uint _rtpvp2_id)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp2_id = _rtpvp2_id;
		}
	}

	/// <summary>
	/// RtPvP2ログ(直近)のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvP2LogCurrent : Net.CommonData
	{
		public Dictionary<string,RtPvP2LogCurrentData> log_list;
		
		/// <summary>
		/// Starts the map empty, with RtPvP2LogCurrentData values.
		/// </summary>
		public ResRtPvP2LogCurrent ()
		{
			this.log_list = new Dictionary<string, RtPvP2LogCurrentData>();
		}
	}
	#endregion
	
	#region RtPvP2マッチング
	public class RtPvP2MatchingRequestBodyData : CommonRequestBodyData
	{
		public uint rtpvp2_id;
		public uint season_id;
		/// <summary>
		/// Holds an RtPvP2MatchingStatus converted to a byte.
		/// </summary>
		public byte result;	// マッチング状態
		
		/// <summary>
		/// Takes the typed status enum, so the byte is produced only here.
		/// </summary>
		public RtPvP2MatchingRequestBodyData(NetworkManager _nm, uint _rtpvp2_id,uint _season_id, RtPvP2MatchingStatus _result)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp2_id = _rtpvp2_id;
			season_id = _season_id;
			// The enum is narrowed to byte, so an underlying value above 255 would arrive
			// truncated.
			result = (byte)_result;
		}
	}
	#endregion
	
	#region RtPvP2練習ログ(直近)
	public class RtPvP2PracticeLogCurrentBodyData : CommonRequestBodyData
	{
		public uint rtpvp2_id;
		
		public RtPvP2PracticeLogCurrentBodyData(NetworkManager _nm, uint _rtpvp2_id)
		{
			// rtpvp2_id is assigned before SetCommonRequestBodyData here, the reverse of most
			// constructors in this file.
			rtpvp2_id = _rtpvp2_id;
			SetCommonRequestBodyData(_nm);
		}
	}

	/// <summary>
	/// RtPvP2練習ログ(直近)のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvP2PracticeLogCurrent : Net.CommonData
	{
		public uint	win_count;		// 勝数
		public uint	lose_count;		// 負数
		public uint	draw_count;		// 引分数
		public Dictionary<string,RtPvP2LogCurrentData> log_list;
		
		/// <summary>
		/// Counters start at 0 and the log map starts empty, like ResRtPvPPracticeLogCurrent but
		/// with RtPvP2 log values.
		/// </summary>
		public ResRtPvP2PracticeLogCurrent ()
		{
			this.win_count = 0;
			this.lose_count = 0;
			this.draw_count = 0;
			this.log_list = new Dictionary<string, RtPvP2LogCurrentData> ();
		}
	}
	#endregion
	
	#region RtPvP2練習報告
	/// <summary>
	/// Same fields as RtPvPPracticeResultRequestBodyData: hash, result code and give-up type.
	/// </summary>
	public class RtPvP2PracticeResultRequestBodyData : CommonRequestBodyData
	{
		public string hash;   // Hash値
		public uint result;	// 勝敗
		public uint giveup_type;   // Giveup方法
		
		public RtPvP2PracticeResultRequestBodyData(NetworkManager _nm, string _hash, uint _result, uint _giveup_type)
		{
			SetCommonRequestBodyData(_nm);
			hash		= _hash;
			result		= _result;
			giveup_type	= _giveup_type;
		}
	}

	/// <summary>
	/// RtPvP2練習報告のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvP2PracticeResult : Net.CommonData
	{
	}
	#endregion
	
	#region RtPvP2練習開始[Guest]
	public class RtPvP2PracticeStartGuestRequestBodyData : CommonRequestBodyData
	{
		public uint rtpvp2_id;
		
		public RtPvP2PracticeStartGuestRequestBodyData(NetworkManager _nm, uint _rtpvp2_id)
		{
			// As in RtPvP2PracticeLogCurrentBodyData, the own field is set before the common
			// fields are filled.
			rtpvp2_id = _rtpvp2_id;
			SetCommonRequestBodyData(_nm);
		}
	}

	/// <summary>
	/// RtPvP2練習開始[Guest]のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvP2PracticeStartGuest : Net.CommonData
	{
	}
	#endregion
	
	#region RtPvP2練習開始[Host]
	/// <summary>
	/// The host start sends rtpvp2_id, opponent id and hash, while the guest start sends only
	/// rtpvp2_id.
	/// </summary>
	public class RtPvP2PracticeStartHostRequestBodyData : CommonRequestBodyData
	{
		public uint rtpvp2_id;
		public ulong opponent_player_id;
		public string hash;		// 追加:Hash値.
		
		/// <summary>
		/// Takes the manager, then the id, opponent and hash in field order. Its response
		/// ResRtPvP2PracticeStartHost adds nothing to CommonData.
		/// </summary>
		public RtPvP2PracticeStartHostRequestBodyData(NetworkManager _nm, uint _rtpvp2_id, ulong _opponent_player_id, string _hash)
		{
			SetCommonRequestBodyData(_nm);
			rtpvp2_id			= _rtpvp2_id;
			opponent_player_id	= _opponent_player_id;
			hash				= _hash;			// 追加:Hash値.
		}
	}

	/// <summary>
	/// RtPvP2練習開始[Host]のレスポンスBODYです.
	/// </summary>
	[System.Serializable]
	public class ResRtPvP2PracticeStartHost : Net.CommonData
	{
	}
	#endregion
}
