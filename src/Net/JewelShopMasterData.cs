/*
 * Master entry for one gem shop item, with the same package, sale, discount, sort and date fields
 * as the limited shop entry plus a shop_type. It is built either empty through Initialize or from
 * a string-keyed dictionary whose keys match the field names. Each field is read through
 * HttpConnect.DeserializeObjectToKeyword.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// ジェムショップマスター情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class JewelShopMasterData
	{
		public ushort jewel_shop_id = 0;          // ジェムショップのID
		/// <summary>
		/// Defaults to 1 rather than 0, both here and in Initialize; change both together so that a
		/// new entry and a reset entry agree.
		/// </summary>
		public ushort shop_type = 1;              // ショップのタイプ
		public string consume_item_package = string.Empty;  // 消費アイテムパッケージ
		public string get_item_package = string.Empty;      // 取得アイテムパッケージ
		public byte limited_time_flag = 0;                  // 限定販売対象フラグ
		public string new_withdraw_date = string.Empty;     // 最終販売終了日時
		public ushort get_count = 0;                        // 取得数
		public byte sale_flag = 0;                          // セール対象フラグ
		/// <summary>
		/// Holds another jewel_shop_id that this entry refers to for sales.
		/// </summary>
		public ushort sale_parent_jewel_shop_id = 0;        // セール親ジェムショップパックのID
		public ushort discount_rate = 0;                    // 割引き
		public uint sort_no = 0;                            // ソート
		public DateTime op_date = new DateTime();           // オープン日時
		public DateTime ed_date = new DateTime();           // クローズ日時

		public JewelShopMasterData()
		{
			Initialize();
		}
		
		public JewelShopMasterData(object _value)
		{
			// dic is null when _value is not a Dictionary<string, object>, and that null is handed
			// to each read unchanged.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			
			// Field initializers run before this body and Initialize is not called, so every field
			// ends up with what its key's read returns.
			this.jewel_shop_id    = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "jewel_shop_id");
			// This read overwrites the default of 1 with whatever the helper returns for the
			// shop_type key.
			this.shop_type        = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "shop_type");
			this.consume_item_package     = HttpConnect.DeserializeObjectToKeyword<String>(dic, "consume_item_package");
			this.get_item_package         = HttpConnect.DeserializeObjectToKeyword<String>(dic, "get_item_package");
			this.limited_time_flag        = HttpConnect.DeserializeObjectToKeyword<Byte>(dic, "limited_time_flag");
			this.new_withdraw_date        = HttpConnect.DeserializeObjectToKeyword<String>(dic, "new_withdraw_date");
			this.get_count                = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "get_count");
			this.sale_flag                = HttpConnect.DeserializeObjectToKeyword<Byte>(dic, "sale_flag");
			this.sale_parent_jewel_shop_id    = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "sale_parent_jewel_shop_id");
			this.discount_rate            = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "discount_rate");
			this.sort_no   = HttpConnect.DeserializeObjectToKeyword<UInt32>(dic, "sort_no");
			this.op_date   = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "op_date");
			this.ed_date   = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "ed_date");
		}

		//--------------------------------------------------------
		/// <summary>
		/// ジェムショップマスター情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			jewel_shop_id = 0;

			// Keeps the non-zero default of shop_type, so a reset entry is of type 1, not 0.
			shop_type = 1;

			consume_item_package = string.Empty;

			get_item_package = string.Empty;

			limited_time_flag = 0;

			new_withdraw_date = string.Empty;

			get_count = 0;

			sale_flag = 0;

			sale_parent_jewel_shop_id = 0;

			discount_rate = 0;

			sort_no = 0;

			op_date = new DateTime();

			ed_date = new DateTime();
		}
	}
}
