/*
 * Master entry for one limited gem shop item, covering the packages it consumes and grants, sale
 * and limited-time flags, a parent entry for sales, a discount rate, a sort order, and open and
 * close times. It is built either empty through Initialize or from a string-keyed dictionary. The
 * dictionary is read one field at a time through HttpConnect.DeserializeObjectToKeyword, with each
 * key equal to the field name.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// ジェムショップ（限定）マスタ情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class JewelShopLimitedMasterData
	{
		public ushort jewel_shop_limited_id = 0;        // ジェムショップ（限定）ID
		public ushort jewel_limited_id = 0;             // ジェムパック（限定）ID
		public string consume_item_package = string.Empty;  // 消費アイテムパッケージ
		public string get_item_package = string.Empty;  // 取得アイテムパッケージ
		public byte limited_time_flag = 0;              // 限定販売対象フラグ
		/// <summary>
		/// Unlike op_date and ed_date, this end time stays a string and is not parsed here.
		/// </summary>
		public string new_withdraw_date = string.Empty; // 最終販売終了日時
		public ushort get_count = 0;                    // 取得数
		public byte sale_flag = 0;                      // セール対象フラグ
		/// <summary>
		/// Holds another jewel_shop_limited_id, which lets one entry refer to another for sales.
		/// </summary>
		public ushort sale_parent_jewel_shop_limited_id = 0;    // セール親ジェムショップ（限定）ID
		public ushort discount_rate = 0;                // 割引率
		public uint sort_no = 0;                        // ソートNO
		public DateTime op_date = new DateTime();       // オープン日時
		public DateTime ed_date = new DateTime();       // クローズ日時

		public JewelShopLimitedMasterData()
		{
			Initialize();
		}

		public JewelShopLimitedMasterData(object _value)
		{
			// dic is null when _value is not a Dictionary<string, object>, and it is passed to
			// every read as it is.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;

			// Field initializers have already run before this body, so each read replaces a
			// default value; Initialize is not called on this path.
			this.jewel_shop_limited_id    = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "jewel_shop_limited_id");
			this.jewel_limited_id         = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "jewel_limited_id");
			this.consume_item_package     = HttpConnect.DeserializeObjectToKeyword<String>(dic, "consume_item_package");
			this.get_item_package         = HttpConnect.DeserializeObjectToKeyword<String>(dic, "get_item_package");
			this.limited_time_flag        = HttpConnect.DeserializeObjectToKeyword<Byte>(dic, "limited_time_flag");
			this.new_withdraw_date        = HttpConnect.DeserializeObjectToKeyword<String>(dic, "new_withdraw_date");
			this.get_count                = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "get_count");
			this.sale_flag                = HttpConnect.DeserializeObjectToKeyword<Byte>(dic, "sale_flag");
			this.sale_parent_jewel_shop_limited_id   = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "sale_parent_jewel_shop_limited_id");
			this.discount_rate            = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "discount_rate");
			this.sort_no   = HttpConnect.DeserializeObjectToKeyword<UInt32>(dic, "sort_no");
			this.op_date   = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "op_date");
			this.ed_date   = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "ed_date");
		}

		//--------------------------------------------------------
		/// <summary>
		/// ジェムショップ（限定）マスタ情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			// Resets to the same values as the field initializers, so a reused object matches a
			// newly built one.
			jewel_shop_limited_id = 0;

			jewel_limited_id = 0;

			consume_item_package = string.Empty;

			get_item_package = string.Empty;

			limited_time_flag = 0;

			new_withdraw_date = string.Empty;

			get_count = 0;
            
			sale_flag = 0;

			sale_parent_jewel_shop_limited_id = 0;

			discount_rate = 0;

			sort_no = 0;

			op_date = new DateTime();

			ed_date = new DateTime();
		}
	}
}
