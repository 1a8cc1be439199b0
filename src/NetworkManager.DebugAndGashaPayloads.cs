/*
 * Declares the request bodies and response shapes for the client's server calls, grouped by area:
 * character growth and sale, team saves, friends, gasha draws, mail, mission continue, give-up,
 * rejoin and multiplayer results, plus a run of Add and Mod requests that set player values
 * directly. Every request class derives from CommonRequestBodyData. Each request constructor first
 * calls SetCommonRequestBodyData with the NetworkManager it is given, then stores its own
 * arguments in public fields unchanged. Every response class is marked [Serializable], derives
 * from Net.CommonData and only adds fields. The types are nested in the partial NetworkManager, so
 * outside code names them as NetworkManager.ResGrowth and so on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class NetworkManager : SingleObject<NetworkManager> {
	/// <summary>
	/// Response that adds only the item_save_info holdings block to the common data.
	/// </summary>
	[Serializable]
	public class ResExLimit : Net.CommonData {
		public Net.ItemSaveInfoData item_save_info;
	}

	/// <summary>
	/// Lists the growth materials twice, as a number array and as a string-keyed dictionary; the
	/// constructor stores both as given and does nothing to check that they describe the same
	/// characters.
	/// </summary>
	public class GrowthRequestBodyData : CommonRequestBodyData {
		public ulong base_chara_no;					// 進化元キャラ管理番号
		public ulong[] material_chara_no_list;		// 素材キャラ管理番号配列
		public Dictionary<string, Net.CharaMaterialData> material_chara_id_list;	// 素材リスト
		public uint consume_coin;					// 消費コイン
		public uint[] camp_growth_ids;              // 発動したキャンペーンリスト

		public GrowthRequestBodyData(NetworkManager _nm, ulong _base_chara_no, ulong[] _material_chara_no_list, Dictionary<string, Net.CharaMaterialData> _material_chara_id_list, uint _consume_coin, uint[] _camp_growth_ids) {
			// This call comes before the field assignments in every constructor in this file, and
			// the fields set after it belong to this class alone; leaving it out skips whatever
			// the base method fills in from the manager.
			this.SetCommonRequestBodyData(_nm);
			this.base_chara_no = _base_chara_no;
			// An array is a reference type, so the field holds the caller's own array, and any
			// change the caller makes to it after construction shows up in this body.
			this.material_chara_no_list = _material_chara_no_list;
			this.material_chara_id_list = _material_chara_id_list;
			this.consume_coin = _consume_coin;
            // A null or empty campaign list is stored as is; the constructor does no checking of
            // any argument.
            this.camp_growth_ids = _camp_growth_ids;
		}
	}

	/// <summary>
	/// Response to the growth request: updated holdings plus the correction flag.
	/// </summary>
	[Serializable]
	public class ResGrowth : Net.CommonData {
		public Net.ItemSaveInfoData item_save_info;			// 所持アイテム情報
		/// <summary>
		/// Declared uint rather than bool, so any value the server returns, not just 0 or 1, is
		/// kept as it arrives.
		/// </summary>
		public uint growth_correction_type;					// 育成補正適用フラグ
	}

	/// <summary>
	/// Works like the growth request: the characters being sold are named both by number array and
	/// by material dictionary, plus the coin total the client expects to gain.
	/// </summary>
	public class SaleRequestBodyData : CommonRequestBodyData {
		public ulong[] sale_chara_no_list;					// 売却対象キャラ管理番号配列
		public Dictionary<string, Net.CharaMaterialData> sale_chara_id_list;	// 売却素材リスト
		/// <summary>
		/// uint cannot hold a negative gain, so a coin total worked out as a negative int has to be
		/// dealt with before it is passed here.
		/// </summary>
		public uint get_coin;								// 獲得コイン

		public SaleRequestBodyData(NetworkManager _nm, ulong[] _sale_chara_no_list, Dictionary<string, Net.CharaMaterialData> _sale_chara_id_list, uint _get_coin) {
			this.SetCommonRequestBodyData(_nm);
			this.sale_chara_no_list = _sale_chara_no_list;
			this.sale_chara_id_list = _sale_chara_id_list;
			this.get_coin = _get_coin;
		}
	}

	/// <summary>
	/// Response to the sale request, carrying only the updated holdings.
	/// </summary>
	[Serializable]
	public class ResSale : Net.CommonData {
		public Net.ItemSaveInfoData item_save_info;				// 所持アイテム情報
	}

	/// <summary>
	/// Each team request wraps one string-keyed dictionary of team entries; this one uses the
	/// mission team data type.
	/// </summary>
	public class TeamMissionRequestBodyData : CommonRequestBodyData {
		public Dictionary<string, Net.CharaTeamMissionData> u_chara_team_mission;		// ミッションチーム

		public TeamMissionRequestBodyData(NetworkManager _nm, Dictionary<string, Net.CharaTeamMissionData> _u_chara_team_mission) {
			this.SetCommonRequestBodyData(_nm);
			this.u_chara_team_mission = _u_chara_team_mission;
		}
	}

	/// <summary>
	/// Same shape as the mission team request, with the PvP team data type.
	/// </summary>
	public class TeamPvPRequestBodyData : CommonRequestBodyData {
		public Dictionary<string, Net.CharaTeamPvPData> u_chara_team_pvp;				// PvPチーム

		public TeamPvPRequestBodyData(NetworkManager _nm, Dictionary<string, Net.CharaTeamPvPData> _u_chara_team_pvp) {
			this.SetCommonRequestBodyData(_nm);
			this.u_chara_team_pvp = _u_chara_team_pvp;
		}
	}

	/// <summary>
	/// Shares its value type, Net.CharaTeamLeagueData, with TeamLeague2RequestBodyData; only the
	/// field name differs, so choosing the wrong class puts the same data under the other name.
	/// </summary>
	public class TeamLeagueRequestBodyData : CommonRequestBodyData {
		public Dictionary<string, Net.CharaTeamLeagueData> u_chara_team_rtpvp;			// リーグ戦チーム

		public TeamLeagueRequestBodyData(NetworkManager _nm, Dictionary<string, Net.CharaTeamLeagueData> _u_chara_team_rtpvp) {
			this.SetCommonRequestBodyData(_nm);
			this.u_chara_team_rtpvp = _u_chara_team_rtpvp;
		}
	}

	/// <summary>
	/// Identical to TeamLeagueRequestBodyData except for the field name.
	/// </summary>
	public class TeamLeague2RequestBodyData : CommonRequestBodyData {
		public Dictionary<string, Net.CharaTeamLeagueData> u_chara_team_rtpvp2;			// リーグ戦チーム2

		public TeamLeague2RequestBodyData(NetworkManager _nm, Dictionary<string, Net.CharaTeamLeagueData> _u_chara_team_rtpvp2) {
			this.SetCommonRequestBodyData(_nm);
			this.u_chara_team_rtpvp2 = _u_chara_team_rtpvp2;
		}
	}

	/// <summary>
	/// Uses the Net.EventInfoData dictionary type, the same type that AddCharaRequestBodyData
	/// carries.
	/// </summary>
	public class AddBoxRequestBodyData : CommonRequestBodyData {
		public Dictionary<string, Net.EventInfoData> add_box_list;	// 追加BOXリスト

		public AddBoxRequestBodyData(NetworkManager _nm, Dictionary<string, Net.EventInfoData> _add_box_list) {
			this.SetCommonRequestBodyData(_nm);
			this.add_box_list = _add_box_list;
		}
	}

	/// <summary>
	/// Returns a box_hash and box_count pair, the same pair that the rare, event, free, step-up and
	/// tutorial gasha responses return.
	/// </summary>
	[Serializable]
	public class ResDebugAddBox : Net.CommonData {
		public string box_hash;	// BOXハッシュ値
		public uint box_count;		// BOX総数
	}

	/// <summary>
	/// Same shape as the box request, with a list of characters to add.
	/// </summary>
	public class AddCharaRequestBodyData : CommonRequestBodyData {
		public Dictionary<string, Net.EventInfoData> add_chara_list;	// 追加所持キャラリスト

		public AddCharaRequestBodyData(NetworkManager _nm, Dictionary<string, Net.EventInfoData> _add_chara_list) {
			this.SetCommonRequestBodyData(_nm);
			this.add_chara_list = _add_chara_list;
		}
	}

	/// <summary>
	/// Declares no fields of its own, so the body is only what SetCommonRequestBodyData supplies;
	/// the player delete, gasha reset and the friend and mail list requests are built the same way.
	/// </summary>
	public class AddFriendRequestRequestBodyData : CommonRequestBodyData {
		public AddFriendRequestRequestBodyData(NetworkManager _nm) {
			this.SetCommonRequestBodyData(_nm);
		}
	}

	/// <summary>
	/// Returns only the count of friends under acceptance.
	/// </summary>
	[Serializable]
	public class ResAddFriendRequest : Net.CommonData {
		public uint friend_accept_count;				// 承認中のフレンド総数
	}

	/// <summary>
	/// The experience to add is a uint, so zero is allowed and the largest amount is 4294967295.
	/// </summary>
	public class AddPlayerExpRequestBodyData : CommonRequestBodyData {
		public uint add_player_exp;							// 所持経験値加算

		public AddPlayerExpRequestBodyData(NetworkManager _nm, uint _add_player_exp) {
			this.SetCommonRequestBodyData(_nm);
			this.add_player_exp = _add_player_exp;
		}
	}

	/// <summary>
	/// Passes the friend point array through as given; its length and meaning per index are not
	/// checked here.
	/// </summary>
	public class AddSupportPassiveRequestBodyData : CommonRequestBodyData {
		public uint[] add_friend_point_list;				// フレンド交流ポイント配列

		public AddSupportPassiveRequestBodyData(NetworkManager _nm, uint[] _add_friend_point_list) {
			this.SetCommonRequestBodyData(_nm);
			this.add_friend_point_list = _add_friend_point_list;
		}
	}

	/// <summary>
	/// Carries no fields beyond the common body data.
	/// </summary>
	public class DelPlayerRequestBodyData : CommonRequestBodyData {
		public DelPlayerRequestBodyData(NetworkManager _nm) {
			this.SetCommonRequestBodyData(_nm);
		}
	}

	/// <summary>
	/// Carries full Net.CharaData entries, unlike AddCharaRequestBodyData, which uses
	/// Net.EventInfoData entries.
	/// </summary>
	public class ModCharaRequestBodyData : CommonRequestBodyData {
		public Dictionary<string, Net.CharaData> mod_chara_list;	// 変更所持キャラリスト

		public ModCharaRequestBodyData(NetworkManager _nm, Dictionary<string, Net.CharaData> _mod_chara_list) {
			this.SetCommonRequestBodyData(_nm);
			this.mod_chara_list = _mod_chara_list;
		}
	}

	/// <summary>
	/// Carries one string-keyed dictionary of book entries, stored as given.
	/// </summary>
	public class ModCharaBookRequestBodyData : CommonRequestBodyData {
		public Dictionary<string, Net.CharaBookData> add_mod_chara_book_list;	// 変更キャラ図鑑リスト

		public ModCharaBookRequestBodyData(NetworkManager _nm, Dictionary<string, Net.CharaBookData> _add_mod_chara_book_list) {
			this.SetCommonRequestBodyData(_nm);
			this.add_mod_chara_book_list = _add_mod_chara_book_list;
		}
	}

	/// <summary>
	/// Uses Net.CharaMaterialData, the same value type as the material dictionaries in the growth
	/// and sale requests.
	/// </summary>
	public class ModCharaMaterialRequestBodyData : CommonRequestBodyData {
		public Dictionary<string, Net.CharaMaterialData> mod_chara_material_list;	// 変更所持素材リスト

		public ModCharaMaterialRequestBodyData(NetworkManager _nm, Dictionary<string, Net.CharaMaterialData> _mod_chara_material_list) {
			this.SetCommonRequestBodyData(_nm);
			this.mod_chara_material_list = _mod_chara_material_list;
		}
	}

	/// <summary>
	/// Sends the flag as a plain bool.
	/// </summary>
	public class ModFirstPlayRequestBodyData : CommonRequestBodyData {
		public bool first_play_flag;						// 一度は遊んだかフラグ

		public ModFirstPlayRequestBodyData(NetworkManager _nm, bool _first_play_flag) {
			this.SetCommonRequestBodyData(_nm);
			this.first_play_flag = _first_play_flag;
		}
	}

	/// <summary>
	/// Sets the free gasha counter to the given uint.
	/// </summary>
	public class ModGashaFreeCounterRequestBodyData : CommonRequestBodyData {
		public uint counter;								// 無料カウンター

		public ModGashaFreeCounterRequestBodyData(NetworkManager _nm, uint _counter) {
			this.SetCommonRequestBodyData(_nm);
			this.counter = _counter;
		}
	}

	/// <summary>
	/// Sets the step-up count to the given uint.
	/// </summary>
	public class ModGashaStepUpCountRequestBodyData : CommonRequestBodyData {
		public uint stepup_count;							// ステップアップガチャ回数

		public ModGashaStepUpCountRequestBodyData(NetworkManager _nm, uint _stepup_count) {
			this.SetCommonRequestBodyData(_nm);
			this.stepup_count = _stepup_count;
		}
	}

	/// <summary>
	/// The ticket count here is a uint, while TicketRequestBodyData spends tickets with a ushort
	/// count; a count above 65535 can be set here but cannot be spent in one ticket request.
	/// </summary>
	public class ModGashaTicketRequestBodyData : CommonRequestBodyData {
		public uint g_ticket_id;							// 所持ガチャチケットのID
		public uint g_ticket_num;							// 所持ガチャチケット数

		public ModGashaTicketRequestBodyData(NetworkManager _nm, uint _g_ticket_id, uint _g_ticket_num) {
			this.SetCommonRequestBodyData(_nm);
			this.g_ticket_id = _g_ticket_id;
			this.g_ticket_num = _g_ticket_num;
		}
	}

	/// <summary>
	/// The item type and count are both plain uints; nothing in this class ties type to a known set
	/// of values.
	/// </summary>
	public class ModItemRequestBodyData : CommonRequestBodyData {
		public uint type;									// 所持アイテム種類
		public uint num;									// 所持アイテム数

		public ModItemRequestBodyData(NetworkManager _nm, uint _type, uint _num) {
			this.SetCommonRequestBodyData(_nm);
			this.type = _type;
			this.num = _num;
		}
	}

	/// <summary>
	/// The two login counts are set independently, and nothing stops a consecutive count larger
	/// than the total; for example total 3 with consecutive 5 is stored exactly as passed.
	/// </summary>
	public class ModLoginCountRequestBodyData : CommonRequestBodyData {
		public uint login_total_count;						// 累計ログイン日数
		public uint login_continuity_count;					// 連続ログイン日数

		public ModLoginCountRequestBodyData(NetworkManager _nm, uint _login_total_count, uint _login_continuity_count) {
			this.SetCommonRequestBodyData(_nm);
			this.login_total_count = _login_total_count;
			this.login_continuity_count = _login_continuity_count;
		}
	}

	/// <summary>
	/// Carries one string-keyed dictionary of mission entries.
	/// </summary>
	public class ModMissionRequestBodyData : CommonRequestBodyData {
		public Dictionary<string, Net.MissionData> add_mod_mission_list;	// 変更ミッションリスト

		public ModMissionRequestBodyData(NetworkManager _nm, Dictionary<string, Net.MissionData> _add_mod_mission_list) {
			this.SetCommonRequestBodyData(_nm);
			this.add_mod_mission_list = _add_mod_mission_list;
		}
	}

	/// <summary>
	/// Sets the rank to the given uint; zero is accepted.
	/// </summary>
	public class ModPlayerRankRequestBodyData : CommonRequestBodyData {
		public uint player_rank;							// プレイヤーランク

		public ModPlayerRankRequestBodyData(NetworkManager _nm, uint _player_rank) {
			this.SetCommonRequestBodyData(_nm);
			this.player_rank = _player_rank;
		}
	}

	/// <summary>
	/// Sets PvP energy to the given uint.
	/// </summary>
	public class ModPvPEnergyRequestBodyData : CommonRequestBodyData {
		public uint pvp_energy;								// 消費PvPエナジー数

		public ModPvPEnergyRequestBodyData(NetworkManager _nm, uint _pvp_energy) {
			this.SetCommonRequestBodyData(_nm);
			this.pvp_energy = _pvp_energy;
		}
	}

	/// <summary>
	/// pvp_id selects which PvP entry the point value applies to; both are plain uints.
	/// </summary>
	public class ModPvPPointRequestBodyData : CommonRequestBodyData {
		public uint pvp_id;									// PVP処理ID
		public uint pvp_point;								// 変更ポイント数

		public ModPvPPointRequestBodyData(NetworkManager _nm, uint _pvp_id, uint _pvp_point) {
			this.SetCommonRequestBodyData(_nm);
			this.pvp_id = _pvp_id;
			this.pvp_point = _pvp_point;
		}
	}

	/// <summary>
	/// The win and loss counts are set together with the PvP id and are not checked against each
	/// other.
	/// </summary>
	public class ModPvPWinLoseRequestBodyData : CommonRequestBodyData {
		public uint pvp_id;									// PVP処理ID
		public uint win_count;								// 勝利数
		public uint lose_count;								// 敗北数

		public ModPvPWinLoseRequestBodyData(NetworkManager _nm, uint _pvp_id, uint _win_count, uint _lose_count) {
			this.SetCommonRequestBodyData(_nm);
			this.pvp_id = _pvp_id;
			this.win_count = _win_count;
			this.lose_count = _lose_count;
		}
	}

	/// <summary>
	/// Nine uint values and one byte flag, all set in one call.
	/// </summary>
	public class ModRtPvPRequestBodyData : CommonRequestBodyData {
		public uint rtpvp_id;								// リーグ戦ID
		public uint win_count;								// 勝利数
		public uint lose_count;								// 敗北数
		public uint draw_count;								// 引分数
		public uint wins_count;								// 連勝数
		public uint title_pt;								// 称号ポイント
		public uint title_id;								// 称号ID
		public uint ranking_pt;								// ランキングポイント
		public uint loses_count;							// 連敗数
		public byte benefit_flag;							// ドロー戦特典フラグ

		/// <summary>
		/// The parameters follow the field order, and most are uint, so swapping two of them still
		/// compiles; for example title_pt is the sixth value and title_id the seventh.
		/// </summary>
		public ModRtPvPRequestBodyData(NetworkManager _nm, uint _rtpvp_id, uint _win_count, uint _lose_count, uint _draw_count,
									uint _wins_count, uint _title_pt, uint _title_id, uint _ranking_pt, uint _loses_count,
									byte _benefit_flag) {
			this.SetCommonRequestBodyData(_nm);
			this.rtpvp_id = _rtpvp_id;
			this.win_count = _win_count;
			this.lose_count = _lose_count;
			this.draw_count = _draw_count;
			this.wins_count = _wins_count;
			this.title_pt = _title_pt;
			this.title_id = _title_id;
			this.ranking_pt = _ranking_pt;
			this.loses_count = _loses_count;
			this.benefit_flag = _benefit_flag;
		}
	}

	/// <summary>
	/// Differs from ModRtPvPRequestBodyData in two ways: the five count fields are ushort, and
	/// loses_count comes right after wins_count instead of after ranking_pt.
	/// </summary>
	public class ModRtPvP2RequestBodyData : CommonRequestBodyData {
		public uint rtpvp2_id;								// リーグ戦2ID
		public ushort win_count;								// 勝利数
		public ushort lose_count;							// 敗北数
		public ushort draw_count;							// 引分数
		public ushort wins_count;							// 連勝数
		public ushort loses_count;							// 連敗数
		public uint title_pt;								// 称号ポイント
		public uint title_id;								// 称号ID
		public uint ranking_pt;								// ランキングポイント
		public byte rtpvp2_final_status;					// 公式戦終了ステータス

		/// <summary>
		/// The first value parameter is _rtpvp_id but it lands in rtpvp2_id. Because the counts are
		/// ushort, a uint variable passed in a count position fails to compile, while an integer
		/// literal that fits in 0 to 65535 still converts implicitly.
		/// </summary>
		public ModRtPvP2RequestBodyData(NetworkManager _nm, uint _rtpvp_id, ushort _win_count, ushort _lose_count, ushort _draw_count,
									ushort _wins_count, ushort _loses_count, uint _title_pt, uint _title_id, uint _ranking_pt,
									byte _rtpvp2_final_status) {
			this.SetCommonRequestBodyData(_nm);
			this.rtpvp2_id = _rtpvp_id;
			// A caller holding uint counts has to cast each one to ushort; in the default
			// unchecked context, 70000 cast to ushort becomes 4464 (70000 minus 65536).
			this.win_count = _win_count;
			this.lose_count = _lose_count;
			this.draw_count = _draw_count;
			this.wins_count = _wins_count;
			this.loses_count = _loses_count;
			this.title_pt = _title_pt;
			this.title_id = _title_id;
			this.ranking_pt = _ranking_pt;
			this.rtpvp2_final_status = _rtpvp2_final_status;
		}
	}

	/// <summary>
	/// Sends the flag as a single byte.
	/// </summary>
	public class ModShopiOSVerify511RequestBodyData : CommonRequestBodyData {
		public byte force_511_flag;							// 強制511フラグ

		public ModShopiOSVerify511RequestBodyData(NetworkManager _nm, byte _force_511_flag) {
			this.SetCommonRequestBodyData(_nm);
			this.force_511_flag = _force_511_flag;
		}
	}

	/// <summary>
	/// Sets stamina to the given uint.
	/// </summary>
	public class ModStaminaRequestBodyData : CommonRequestBodyData {
		public uint stamina;								// スタミナ値

		public ModStaminaRequestBodyData(NetworkManager _nm, uint _stamina) {
			this.SetCommonRequestBodyData(_nm);
			this.stamina = _stamina;
		}
	}

	/// <summary>
	/// Sets the tutorial id to the given uint.
	/// </summary>
	public class ModTutorialRequestBodyData : CommonRequestBodyData {
		public uint tutorial_id;							// チュートリアルID

		public ModTutorialRequestBodyData(NetworkManager _nm, uint _tutorial_id) {
			this.SetCommonRequestBodyData(_nm);
			this.tutorial_id = _tutorial_id;
		}
	}

	/// <summary>
	/// Carries no fields beyond the common body data.
	/// </summary>
	public class ResetGashaRequestBodyData : CommonRequestBodyData {
		public ResetGashaRequestBodyData(NetworkManager _nm) {
			this.SetCommonRequestBodyData(_nm);
		}
	}

	/// <summary>
	/// Names a single partner by player id; the delete and request bodies have the same shape.
	/// </summary>
	public class AcceptRequestBodyData : CommonRequestBodyData {
		public ulong partner_player_id;					// 対象のPLAYER_ID
		
		public AcceptRequestBodyData(NetworkManager _nm, ulong _partner_player_id) {
			this.SetCommonRequestBodyData(_nm);
			this.partner_player_id = _partner_player_id;
		}
	}
	
	/// <summary>
	/// Returns both friend counts, the same pair as ResDeny.
	/// </summary>
	[Serializable]
	public class ResAccept : Net.CommonData {
		public uint friend_new_count;						// 受信中の新着件数
		public uint friend_accept_count;					// 承認中のフレンド総数
	}
	
	/// <summary>
	/// Carries no fields beyond the common body data.
	/// </summary>
	public class AcceptListRequestBodyData : CommonRequestBodyData {
		public AcceptListRequestBodyData(NetworkManager _nm) {
			this.SetCommonRequestBodyData(_nm);
		}
	}
	
	/// <summary>
	/// The acceptance list is a string-keyed dictionary of friend entries.
	/// </summary>
	[Serializable]
	public class ResAcceptList : Net.CommonData {
		public Dictionary<string, Net.FriendData> accept_list;	// フレンド承認リスト
	}
	
	/// <summary>
	/// Takes a type code and an array of player ids, so one call can cover several players; a null
	/// or empty array is stored as given.
	/// </summary>
	public class CancelRequestBodyData : CommonRequestBodyData {
		public ushort cancel_type;						// キャンセル種別
		public ulong[] cancel_player_id_list;			// 対象のPLAYER_ID
		
		public CancelRequestBodyData(NetworkManager _nm, ushort _cancel_type, ulong[] _cancel_player_id_list) {
			this.SetCommonRequestBodyData(_nm);
			this.cancel_type = _cancel_type;
			this.cancel_player_id_list = _cancel_player_id_list;
		}
	}
	
	/// <summary>
	/// Adds nothing to Net.CommonData; the cancel reply carries only the common fields.
	/// </summary>
	[Serializable]
	public class ResCancel : Net.CommonData {
	}
	
	/// <summary>
	/// Carries a single partner player id.
	/// </summary>
	public class DeleteRequestBodyData : CommonRequestBodyData {
		public ulong partner_player_id;					// 対象のPLAYER_ID
		
		public DeleteRequestBodyData(NetworkManager _nm, ulong _partner_player_id) {
			this.SetCommonRequestBodyData(_nm);
			this.partner_player_id = _partner_player_id;
		}
	}
	
	/// <summary>
	/// Adds nothing to Net.CommonData.
	/// </summary>
	[Serializable]
	public class ResDelete : Net.CommonData {
	}

	/// <summary>
	/// Takes an array of player ids, unlike accept and delete, which each take one id.
	/// </summary>
	public class DenyRequestBodyData : CommonRequestBodyData {
		public ulong[] deny_player_id_list;				// 対象のPLAYER_ID
		
		public DenyRequestBodyData(NetworkManager _nm, ulong[] _deny_player_id_list) {
			this.SetCommonRequestBodyData(_nm);
			this.deny_player_id_list = _deny_player_id_list;
		}
	}
	
	/// <summary>
	/// Same two counts as ResAccept.
	/// </summary>
	[Serializable]
	public class ResDeny : Net.CommonData {
		public uint friend_new_count;						// 受信中の新着件数
		public uint friend_accept_count;					// 承認中のフレンド総数
	}
	
	/// <summary>
	/// The type code is a ushort and is stored as given.
	/// </summary>
	public class FavoriteRequestBodyData : CommonRequestBodyData {
		public ushort favorite_type;					// お気に入り種別 1:お気に入り登録
		public ulong partner_player_id;					// 対象のPLAYER_ID

		public FavoriteRequestBodyData(NetworkManager _nm, ushort _favorite_type, ulong _partner_player_id) {
			this.SetCommonRequestBodyData(_nm);
			this.favorite_type = _favorite_type;
			this.partner_player_id = _partner_player_id;
		}
	}

	/// <summary>
	/// Adds nothing to Net.CommonData.
	/// </summary>
	[Serializable]
	public class ResFavorite : Net.CommonData {
	}

	/// <summary>
	/// Carries no fields beyond the common body data.
	/// </summary>
	public class FriendListRequestBodyData : CommonRequestBodyData {
		public FriendListRequestBodyData(NetworkManager _nm) {
			this.SetCommonRequestBodyData(_nm);
		}
	}
	
	/// <summary>
	/// The friend list is a string-keyed dictionary of friend entries.
	/// </summary>
	[Serializable]
	public class ResFriendList : Net.CommonData {
		public Dictionary<string, Net.FriendData> friend_list;	// フレンドリスト
	}

	/// <summary>
	/// Carries a single partner player id.
	/// </summary>
	public class RequestRequestBodyData : CommonRequestBodyData {
		public ulong partner_player_id;					// 対象のPLAYER_ID
		
		public RequestRequestBodyData(NetworkManager _nm, ulong _partner_player_id) {
			this.SetCommonRequestBodyData(_nm);
			this.partner_player_id = _partner_player_id;
		}
	}
	
	/// <summary>
	/// Adds nothing to Net.CommonData.
	/// </summary>
	[Serializable]
	public class ResRequest : Net.CommonData {
	}
	
	/// <summary>
	/// Carries no fields beyond the common body data.
	/// </summary>
	public class RequestListRequestBodyData : CommonRequestBodyData {
		public RequestListRequestBodyData(NetworkManager _nm) {
			this.SetCommonRequestBodyData(_nm);
		}
	}
	
	/// <summary>
	/// The request list is a string-keyed dictionary of friend entries.
	/// </summary>
	[Serializable]
	public class ResRequestList : Net.CommonData {
		public Dictionary<string, Net.FriendData> request_list;	// フレンド申請リスト
	}
	
	/// <summary>
	/// Searches by public_id, a ulong kept separate from the partner_player_id that the other
	/// friend bodies use.
	/// </summary>
	public class SearchRequestBodyData : CommonRequestBodyData {
		public ulong public_id;							// FriendID
		
		public SearchRequestBodyData(NetworkManager _nm, ulong _public_id) {
			this.SetCommonRequestBodyData(_nm);
			this.public_id = _public_id;
		}
	}
	
	[Serializable]
	public class ResSearch : Net.CommonData {
		/// <summary>
		/// The null initializer equals the default for a reference field, so it does not change the
		/// starting value.
		/// </summary>
		public Net.FriendData search_result = null;		// 検索結果
	}

	/// <summary>
	/// Sends no draw count or stone cost, only the period id (ushort) and the guaranteed-slot id.
	/// </summary>
	public class FreeRequestBodyData : CommonRequestBodyData {
		public ushort gasha_free_id;					// ガチャ期間ID
		public uint gasha_rare_id;						// ガチャ確定枠ID

		public FreeRequestBodyData(NetworkManager _nm, ushort _gasha_free_id, uint _gasha_rare_id) {
			this.SetCommonRequestBodyData(_nm);
			this.gasha_free_id = _gasha_free_id;
			this.gasha_rare_id = _gasha_rare_id;
		}
	}

	/// <summary>
	/// Has every field of ResEvent plus u_gasha_free.
	/// </summary>
	[Serializable]
	public class ResFree : Net.CommonData {
		public Dictionary<string, Net.EventInfoData> gacha_event_info;		// ガチャ実行情報
		public Dictionary<string, Net.EventInfoData> gacha_bonus_event_info;		// ガチャボーナス実行情報
		public Dictionary<string, Net.EventInfoData> gacha_addtion_event_info;		// ガチャ排出キャラクター追加実行情報
		public Net.ItemSaveInfoData item_save_info;							// 所持アイテム情報
		public Dictionary<string, Net.GashaRareCounterEachData> u_gasha_rare_counter_each;		// 確定枠それぞれの進行状態情報
		public Dictionary<string, Net.GashaUserFreeData> u_gasha_free;						// ユーザーの無料ガチャクール補正進行
		public string box_hash;															// BOXハッシュ値
		public uint box_count;															// BOX総数
	}

	/// <summary>
	/// Same three fields as RareRequestBodyData and TutorialGashaRequestBodyData; the class chosen
	/// is the only difference between them.
	/// </summary>
	public class EventRequestBodyData : CommonRequestBodyData {
		public uint gasha_rare_id;						// ガチャ確定枠ID
		public uint gasha_count;						// ガチャ回数
		public uint consume_stone;						// 消費石

		public EventRequestBodyData(NetworkManager _nm, uint _gasha_rare_id, uint _gasha_count, uint _consume_stone) {
			this.SetCommonRequestBodyData(_nm);
			this.gasha_rare_id = _gasha_rare_id;
			this.gasha_count = _gasha_count;
			this.consume_stone = _consume_stone;
		}
	}

	/// <summary>
	/// Same fields as ResRare and ResTutorialGasha.
	/// </summary>
	[Serializable]
	public class ResEvent : Net.CommonData {
		public Dictionary<string, Net.EventInfoData> gacha_event_info;		// ガチャ実行情報
		public Dictionary<string, Net.EventInfoData> gacha_bonus_event_info;		// ガチャボーナス実行情報
		public Dictionary<string, Net.EventInfoData> gacha_addtion_event_info;		// ガチャ排出キャラクター追加実行情報
		public Net.ItemSaveInfoData item_save_info;							// 所持アイテム情報
		public Dictionary<string, Net.GashaRareCounterEachData> u_gasha_rare_counter_each;		// 確定枠それぞれの進行状態情報
		public string box_hash;															// BOXハッシュ値
		public uint box_count;															// BOX総数
	}

	/// <summary>
	/// Spends friend points instead of stones and uses a friend gasha id in place of the
	/// guaranteed-slot id.
	/// </summary>
	public class FriendRequestBodyData : CommonRequestBodyData {
		public uint gasha_friend_id;					// フレンドガチャID
		public uint gasha_count;						// ガチャ回数
		public uint consume_friend_point;				// 消費フレンド交流ポイント

		public FriendRequestBodyData(NetworkManager _nm, uint _gasha_friend_id, uint _gasha_count, uint _consume_friend_point) {
			this.SetCommonRequestBodyData(_nm);
			this.gasha_friend_id = _gasha_friend_id;
			this.gasha_count = _gasha_count;
			this.consume_friend_point = _consume_friend_point;
		}
	}

	/// <summary>
	/// Smaller than the stone-based gasha responses: only event info and holdings, with no bonus,
	/// counter or box fields.
	/// </summary>
	[Serializable]
	public class ResFriend : Net.CommonData {
		public Dictionary<string, Net.EventInfoData> gacha_event_info;		// ガチャ実行情報
		public Net.ItemSaveInfoData item_save_info;							// 所持アイテム情報
	}

	/// <summary>
	/// Same fields as the event and tutorial gasha requests.
	/// </summary>
	public class RareRequestBodyData : CommonRequestBodyData {
		public uint gasha_rare_id;						// ガチャ確定枠ID
		public uint gasha_count;						// ガチャ回数
		public uint consume_stone;						// 消費石

		public RareRequestBodyData(NetworkManager _nm, uint _gasha_rare_id, uint _gasha_count, uint _consume_stone) {
			this.SetCommonRequestBodyData(_nm);
			this.gasha_rare_id = _gasha_rare_id;
			this.gasha_count = _gasha_count;
			this.consume_stone = _consume_stone;
		}
	}

	/// <summary>
	/// Same fields as ResEvent.
	/// </summary>
	[Serializable]
	public class ResRare : Net.CommonData {
		public Dictionary<string, Net.EventInfoData> gacha_event_info;		// ガチャ実行情報
		public Dictionary<string, Net.EventInfoData> gacha_bonus_event_info;		// ガチャボーナス実行情報
		public Dictionary<string, Net.EventInfoData> gacha_addtion_event_info;		// ガチャ排出キャラクター追加実行情報
		public Net.ItemSaveInfoData item_save_info;							// 所持アイテム情報
		public Dictionary<string, Net.GashaRareCounterEachData> u_gasha_rare_counter_each;		// 確定枠それぞれの進行状態情報
		public string box_hash;															// BOXハッシュ値
		public uint box_count;															// BOX総数
	}

	/// <summary>
	/// Adds a ushort step-up period id in front of the three fields it shares with the rare
	/// request.
	/// </summary>
	public class StepupRequestBodyData : CommonRequestBodyData {
		public ushort gasha_stepup_id;					// ガチャ期間ID
		public uint gasha_rare_id;						// ガチャ確定枠ID
		public uint gasha_count;						// ガチャ回数
		public uint consume_stone;						// 消費石

		public StepupRequestBodyData(NetworkManager _nm, ushort _gasha_stepup_id, uint _gasha_rare_id, uint _gasha_count, uint _consume_stone) {
			this.SetCommonRequestBodyData(_nm);
			this.gasha_stepup_id = _gasha_stepup_id;
			this.gasha_rare_id = _gasha_rare_id;
			this.gasha_count = _gasha_count;
			this.consume_stone = _consume_stone;
		}
	}

	/// <summary>
	/// Has every field of ResEvent plus u_gasha_stepup.
	/// </summary>
	[Serializable]
	public class ResStepUp : Net.CommonData {
		public Dictionary<string, Net.EventInfoData> gacha_event_info;		// ガチャ実行情報
		public Dictionary<string, Net.EventInfoData> gacha_bonus_event_info;		// ガチャボーナス実行情報
		public Dictionary<string, Net.EventInfoData> gacha_addtion_event_info;		// ガチャ排出キャラクター追加実行情報
		public Net.ItemSaveInfoData item_save_info;							// 所持アイテム情報
		public Dictionary<string, Net.GashaRareCounterEachData> u_gasha_rare_counter_each;		// 確定枠それぞれの進行状態情報
		public Dictionary<string, Net.GashaUserStepupData> u_gasha_stepup;					//ガチャステップアップアイテムの状態
		public string box_hash;															// BOXハッシュ値
		public uint box_count;															// BOX総数
	}

	/// <summary>
	/// Identifies the gasha by a ushort period id and the ticket by a uint id.
	/// </summary>
	public class TicketRequestBodyData : CommonRequestBodyData {
		public ushort gasha_g_ticket_id;				// ガチャ期間ID
		public uint g_ticket_id;						// ガチャに使用するチケットのID
		/// <summary>
		/// The ushort count allows up to 65535 tickets per request; for example 10 fits, and a uint
		/// count has to be cast first.
		/// </summary>
		public ushort consume_g_ticket_num;				// ガチャに使用するチケットの枚数

		public TicketRequestBodyData(NetworkManager _nm, ushort _gasha_g_ticket_id, uint _g_ticket_id, ushort _consume_g_ticket_num) {
			this.SetCommonRequestBodyData(_nm);
			this.gasha_g_ticket_id = _gasha_g_ticket_id;
			this.g_ticket_id = _g_ticket_id;
			this.consume_g_ticket_num = _consume_g_ticket_num;
		}
	}

	/// <summary>
	/// Same two fields as ResFriend.
	/// </summary>
	[Serializable]
	public class ResTicket : Net.CommonData {
		public Dictionary<string, Net.EventInfoData> gacha_event_info;		// ガチャ実行情報
		public Net.ItemSaveInfoData item_save_info;							// 所持アイテム情報
	}

	/// <summary>
	/// Same fields as the rare and event requests.
	/// </summary>
	public class TutorialGashaRequestBodyData : CommonRequestBodyData {
		public uint gasha_rare_id;						// ガチャ確定枠ID
		public uint gasha_count;						// ガチャ回数
		public uint consume_stone;						// 消費石
		
		public TutorialGashaRequestBodyData(NetworkManager _nm, uint _gasha_rare_id, uint _gasha_count, uint _consume_stone) {
			this.SetCommonRequestBodyData(_nm);
			this.gasha_rare_id = _gasha_rare_id;
			this.gasha_count = _gasha_count;
			this.consume_stone = _consume_stone;
		}
	}
	
	/// <summary>
	/// Same fields as ResEvent.
	/// </summary>
	[Serializable]
	public class ResTutorialGasha : Net.CommonData {
		public Dictionary<string, Net.EventInfoData> gacha_event_info;		// ガチャ実行情報
		public Dictionary<string, Net.EventInfoData> gacha_bonus_event_info;		// ガチャボーナス実行情報
		public Dictionary<string, Net.EventInfoData> gacha_addtion_event_info;		// ガチャ排出キャラクター追加実行情報
		public Net.ItemSaveInfoData item_save_info;							// 所持アイテム情報
		public Dictionary<string, Net.GashaRareCounterEachData> u_gasha_rare_counter_each;		// 確定枠それぞれの進行状態情報
		public string box_hash;															// BOXハッシュ値
		public uint box_count;															// BOX総数
	}

	/// <summary>
	/// Takes an array of mail numbers, so one call can delete several mails.
	/// </summary>
	public class MailDeleteRequestBodyData : CommonRequestBodyData {
		public ulong[] delete_mail_no_list;				// 対象のメールNO配列

		public MailDeleteRequestBodyData(NetworkManager _nm, ulong[] _delete_mail_no_list) {
			this.SetCommonRequestBodyData(_nm);
			this.delete_mail_no_list = _delete_mail_no_list;
		}
	}

	/// <summary>
	/// Returns the mail hash and the new-mail count, the same pair as ResProtect.
	/// </summary>
	[Serializable]
	public class ResMailDelete : Net.CommonData {
		public string mail_hash;							// メールハッシュ値
		public ushort mail_new_count;						// 新着メール件数
	}

	/// <summary>
	/// Carries no fields beyond the common body data.
	/// </summary>
	public class MailListRequestBodyData : CommonRequestBodyData {
		public MailListRequestBodyData(NetworkManager _nm) {
			this.SetCommonRequestBodyData(_nm);
		}
	}

	/// <summary>
	/// mail_count is a uint while mail_new_count is a ushort, so the new-mail count stops at 65535.
	/// </summary>
	[Serializable]
	public class ResMailList : Net.CommonData {
		public uint mail_count;								// メール総数
		public Dictionary<string, Net.MailData> u_mail;					// メールリスト
		public Dictionary<string, Net.PlayerData> player_list;			// メール送信元プレイヤー情報
		/// <summary>
		/// These initializers equal the type defaults, null and 0, so they do not change the
		/// starting values.
		/// </summary>
		public string mail_hash = null;							// メールハッシュ値
		public ushort mail_new_count = 0;						// 新着メール件数
	}

	/// <summary>
	/// The protect flag is a uint rather than a bool, and one mail is handled per request.
	/// </summary>
	public class ProtectRequestBodyData : CommonRequestBodyData {
		public uint protect_type;							// 保護フラグ 0以外:保護する 0:保護しない
		public ulong mail_no;								// 対象のメールNO

		public ProtectRequestBodyData(NetworkManager _nm, uint _protect_type, ulong _mail_no) {
			this.SetCommonRequestBodyData(_nm);
			this.protect_type = _protect_type;
			this.mail_no = _mail_no;
		}
	}

	/// <summary>
	/// Same fields as ResMailDelete.
	/// </summary>
	[Serializable]
	public class ResProtect : Net.CommonData {
		public string mail_hash;							// メールハッシュ値
		public ushort mail_new_count;							// 新着メール件数
	}

	/// <summary>
	/// Holds a partner id, a message, a mission id and three room strings; every string is stored
	/// as given, null included.
	/// </summary>
	public class SendRequestBodyData : CommonRequestBodyData {
		public ulong partner_player_id;						// 対象のプレイヤーID
		public string message;								// メッセージ
		public uint mission_id;								// ミッションID
		public string room_id;								// ルームID
		public string room_pass;							// ルームパスワード
		public string cluster_name;							// クラスター名

		public SendRequestBodyData(NetworkManager _nm, ulong _partner_player_id, string _message, uint _mission_id, string _room_id, string _room_pass, string _cluster_name) {
			this.SetCommonRequestBodyData(_nm);
			this.partner_player_id = _partner_player_id;
			this.message = _message;
			this.mission_id = _mission_id;
			this.room_id = _room_id;
			this.room_pass = _room_pass;
			this.cluster_name = _cluster_name;
		}
	}

	/// <summary>
	/// mission_mode is a uint here but a ushort in GiveUpRequestBodyData, so a value shared between
	/// the two needs a cast.
	/// </summary>
	public class ContinueRequestBodyData : CommonRequestBodyData {
		public string hash;									// ゲームハッシュ値
        public uint mission_mode;                           // ノーコン(0) / ウェーブコンティニュー(1)

		public ContinueRequestBodyData(NetworkManager _nm, string _hash, uint _mission_mode) {
			this.SetCommonRequestBodyData(_nm);
			this.hash = _hash;
            this.mission_mode = _mission_mode;
		}
	}

	/// <summary>
	/// Returns only the player status block.
	/// </summary>
	[Serializable]
	public class ResContinue : Net.CommonData {
		public Net.PlayerStatusData u_status;						// ゲーム上所持限界情報
	}

	/// <summary>
	/// mission_mode is a ushort here; a uint mode taken from the continue request has to be cast.
	/// </summary>
	public class GiveUpRequestBodyData : CommonRequestBodyData {
		public ushort giveup_type;							// リタイヤ種別
		public string hash;									// ゲームハッシュ値
		public ushort mission_mode;							// ノーコン(0) / ウェーブコンティニュー(1)

		public GiveUpRequestBodyData(NetworkManager _nm, ushort _giveup_type, string _hash, ushort _mission_mode) {
			this.SetCommonRequestBodyData(_nm);
			this.giveup_type = _giveup_type;
			this.hash = _hash;
			this.mission_mode = _mission_mode;
		}
	}
	
	/// <summary>
	/// Adds nothing to Net.CommonData.
	/// </summary>
	[Serializable]
	public class ResGiveUp : Net.CommonData {
	}

	/// <summary>
	/// Carries only the game hash.
	/// </summary>
	public class RejoinRequestBodyData : CommonRequestBodyData {
		public string hash;									// ゲームハッシュ値

		public RejoinRequestBodyData(NetworkManager _nm, string _hash) {
			this.SetCommonRequestBodyData(_nm);
			this.hash = _hash;
		}
	}

	/// <summary>
	/// Takes the game hash plus three arrays: ids of guests who left and the unit and gem drops to
	/// exclude.
	/// </summary>
	public class ResultMultiGuestRequestBodyData : CommonRequestBodyData {
		/// <summary>
		/// The null initializer is always replaced in the constructor, since the only constructor
		/// assigns hash.
		/// </summary>
		public string hash = null;
		public ulong[] leave_player_ids;							// 離脱したゲストID配列
		/// <summary>
		/// Both exclusion arrays may be null or empty and are stored as given, with no checking.
		/// </summary>
		public Net.ExcludeDropUnitData[] exclude_drop_units;		// 除外して再振りするユニットID配列				
		public Net.ExcludeDropGemData[] exclude_drop_gems;			// 除外して再振りする宝石のリスト		

		public ResultMultiGuestRequestBodyData(NetworkManager _nm, string _hash, ulong[] _leave_player_ids, Net.ExcludeDropUnitData[] _exclude_drop_units, Net.ExcludeDropGemData[] _exclude_drop_gems) {
			this.SetCommonRequestBodyData(_nm);
			this.hash = _hash;
			this.leave_player_ids = _leave_player_ids;
			this.exclude_drop_units = _exclude_drop_units;
			this.exclude_drop_gems = _exclude_drop_gems;
		}
	}

	/// <summary>
	/// Besides holdings and the box pair, returns five string-keyed dictionaries of drop and reward
	/// event entries.
	/// </summary>
	[Serializable]
	public class ResResultMultiGuest : Net.CommonData {
		public Dictionary<string, Net.MissionMeetingEventInfoData> mission_meeting_event_info;	// ミッション出会い限定キャラドロップ履歴情報
		public Dictionary<string, Net.EventInfoData> drop_event_info;						// 確定ドロップ（巨塔報酬＋イベント報酬）実行情報
		public Net.ItemSaveInfoData item_save_info;											// 所持アイテム情報
		public string box_hash;															// BOXハッシュ値
		public uint box_count;															// BOX総数
        // 発動するドロップ運キャンペーン実施情報
        public Dictionary<string, Net.EventInfoData> drop_luck_event_info;

		public Dictionary<string, Net.EventInfoData> jewel_limited_clear_reward_event_info; // ジュエル期間限定クリア報酬確定ドロップ実行情報
		public Dictionary<string, Net.EventInfoData> jewel_limited_allclear_reward_event_info; // ジュエル期間限定全クリア報酬確定ドロップ実行情報
	}
}
