/*
 * Describes a mission campaign that applies by subcategory rather than by stage, with an ID, a
 * kind, a rate, the subcategory list as one string, and open and close times. It is built either
 * empty or from a string-keyed dictionary read key by key through
 * HttpConnect.DeserializeObjectToKeyword.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	// ミッションキャンペーンサブカテゴリ情報
	public class MissionCampSubCategoryData
	{
		public uint camp_mission_subcategory_id = 0;            // クリア時ミッションキャンペーンサブカテゴリ影響ミッションのID
		public ushort camp_mission_type = 0;                    // ミッションキャンペーン影響「種類」
		public ushort correction = 0;                           // 獲得フレンドポイント増減率
		/// <summary>
		/// Kept as one raw string; nothing here splits it into subcategories.
		/// </summary>
		public string subcategory_list = string.Empty;          // クリア時ミッションキャンペーンサブカテゴリ影響のサブカテゴリリスト
		/// <summary>
		/// With no initializer, this field is default(DateTime), the same value that Initialize
		/// assigns.
		/// </summary>
		public DateTime op_date;                                // オープン日時
		public DateTime ed_date;                                // クローズ日時

		public MissionCampSubCategoryData()
		{
			Initialize();
		}

		public MissionCampSubCategoryData(object _value)
		{
			// dic is null when _value is not a Dictionary<string, object>. This path skips
			// Initialize and takes each field from its key.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;

			this.camp_mission_subcategory_id   = HttpConnect.DeserializeObjectToKeyword<UInt32>(dic, "camp_mission_subcategory_id");
			this.camp_mission_type   = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "camp_mission_type");
			this.correction          = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "correction");
			this.subcategory_list    = HttpConnect.DeserializeObjectToKeyword<String>(dic, "subcategory_list");
			this.op_date             = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "op_date");
			this.ed_date             = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "ed_date");
		}

		//--------------------------------------------------------
		/// <summary>
		/// ミッションキャンペーンサブカテゴリ情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			camp_mission_subcategory_id = 0;

			camp_mission_type = 0;

			correction = 0;
            
            subcategory_list = string.Empty;

			op_date = new DateTime();
			ed_date = new DateTime();
		}
	}
}
