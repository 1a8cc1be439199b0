/*
 * Holds one gasha's display and ticket settings and turns its two fixed ticket slots into a sorted
 * list of GashaTicketSheet objects through GetSheets. Each sheet pairs a ticket ID with how many
 * of those tickets one draw consumes. isInfinity reads ed_date to tell an open-ended gasha from a
 * dated one. GashaTicketPossessData separately records how many tickets of one ID the player
 * holds.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// ガシャチケットシート
	/// </summary>
	//--------------------------------------------------------
	public class GashaTicketSheet
	{
		public uint type_g_ticket_id;          // チケットのID
		public ushort type_once_consume_num;   // 1回引くのに消費するチケットの枚数

		/// <summary>
		/// Keeps outside code from building a sheet without values, so callers must use the
		/// two-argument constructor.
		/// </summary>
		private GashaTicketSheet() { }

		public GashaTicketSheet(uint type_g_ticket_id, ushort type_once_consume_num)
		{
			this.type_g_ticket_id = type_g_ticket_id;
			this.type_once_consume_num = type_once_consume_num;
		}
	}

	[Serializable]
	// ガシャ情報
	public class GashaTicketOpenData
	{
		public ushort gasha_g_ticket_id = 0;                    // 引くために必要なチケットのID
		public uint gasha_type = 0;                             // ガシャのタイプ
		public ushort front_banner_id = 0;                      // 前面バナーのID
		public ushort top_banner_id = 0;                        // 上画面バナーのID
		public string banner_chara_ids = string.Empty;          // バナーキャラリスト
		public ushort news_id = 0;                              // ニュースのID
		public string name = string.Empty;                      // ガシャ名
		public string ticker = string.Empty;                    // テロップメッセージ
		public string detail_url = string.Empty;                // 確定時の飛び先URL
		public string confirm_message = string.Empty;           // 確認ポップアップのメッセージ
		public uint type1_g_ticket_id = 0;                      // 引くために必要なチケット1のID
		public ushort type1_once_consume_num = 0;               // 1回引くのに消費するチケット1の枚数
		public uint type2_g_ticket_id = 0;                      // 引くために必要なチケット2のID
		public ushort type2_once_consume_num = 0;               // 1回引くのに消費するチケット2の枚数
		public uint sort_no = 0;                                // ソートNO
		public DateTime op_date = new DateTime();               // オープン日時
		public DateTime ed_date = new DateTime();               // クローズ日時

		/// <summary>
		/// Initialize sets the same values as the field initializers, so an instance reset later
		/// matches a freshly built one.
		/// </summary>
		public GashaTicketOpenData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// ガシャ情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			gasha_g_ticket_id = 0;

			gasha_type = 0;

			front_banner_id = 0;

			top_banner_id = 0;

			banner_chara_ids = string.Empty;

			news_id = 0;

			name = string.Empty;

			ticker = string.Empty;

			detail_url = string.Empty;

			confirm_message = string.Empty;

			type1_g_ticket_id = 0;

			type1_once_consume_num = 0;

			type2_g_ticket_id = 0;

			type2_once_consume_num = 0;

			sort_no = 0;

			op_date = new DateTime();

			ed_date = new DateTime();
		}

		//--------------------------------------------------------
		/// <summary>
		/// ガシャチケットシートを取得
		/// </summary>
		/// <returns>The sheets.</returns>
		//--------------------------------------------------------
		public List<GashaTicketSheet> GetSheets()
		{
			List<GashaTicketSheet> return_data = new List<GashaTicketSheet>();

			// A slot is added only when both its ticket ID and its per-draw count are above zero,
			// so the list holds zero, one or two sheets.
			if(type1_g_ticket_id > 0 && type1_once_consume_num > 0)
			{
				return_data.Add(new GashaTicketSheet(type1_g_ticket_id, type1_once_consume_num));
			}

			if(type2_g_ticket_id > 0 && type2_once_consume_num > 0)
			{
				return_data.Add(new GashaTicketSheet(type2_g_ticket_id, type2_once_consume_num));
			}

			// 引き数が少ないチケットのほうをリストの上に持ってくるためソートしておく
			return_data.Sort((GashaTicketSheet x, GashaTicketSheet y) => {return x.type_once_consume_num == y.type_once_consume_num?
                (int)(x.type_g_ticket_id - y.type_g_ticket_id):
                x.type_once_consume_num - y.type_once_consume_num;});
			
			// The list has been sorted by per-draw count ascending, with ties broken by ticket ID.
			// For example, slot 1 (ID 10, 5 per draw) and slot 2 (ID 20, 1 per draw) come back as
			// [ID 20, ID 10].
			return return_data;
		}

		//--------------------------------------------------------
		/// <summary>
		/// 無期限か取得
		/// </summary>
		/// <returns><c>true</c> if this instance is infinity ed_date; otherwise, <c>false</c>.</returns>
		//--------------------------------------------------------
		public bool isInfinity
		{
			get
			{
				// DateTime.CompareTo returns 1 only when ed_date is later than 9999-12-31 00:00. A
				// close time of 9999-12-31 23:59:59 therefore counts as unlimited, while exactly
				// midnight of that day, or the default DateTime, does not.
				return this.ed_date.CompareTo(new DateTime(9999, 12, 31)) == 1;
			}
		}
	}

	[Serializable]
	// ガシャチケット情報
	public class GashaTicketPossessData
	{
		/// <summary>
		/// Pairs a ticket ID with the number held; this class has no Initialize, so both fields
		/// start at 0.
		/// </summary>
		public uint g_ticket_id;      // ガシャチケットのID
		public uint g_ticket_num;     // 枚数

		public GashaTicketPossessData(){}
	}
}
