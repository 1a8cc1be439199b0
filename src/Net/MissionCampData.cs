/*
 * Describes one mission campaign with an ID, a kind, a rate, the affected mission stage IDs as one
 * string, and open and close times. It is built either empty or from a string-keyed dictionary
 * whose keys match the field names.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	// ミッションキャンペーン情報
	public class MissionCampData
	{
		public uint camp_mission_id = 0;                    // クリア時ミッションキャンペーン影響ミッションのID
		public ushort camp_mission_type = 0;                // ミッションキャンペーン影響「種類」
		public ushort correction = 0;                       // 獲得フレンドポイント増減率
		/// <summary>
		/// The stage IDs stay in one string; nothing here splits them.
		/// </summary>
		public string mission_stage_id_list = string.Empty; // クリア時ミッションキャンペーン影響ミッションIDリスト
		/// <summary>
		/// With no initializer, this field is default(DateTime), the same value that Initialize
		/// assigns.
		/// </summary>
		public DateTime op_date;                            // オープン日時
		public DateTime ed_date;                            // クローズ日時

		public MissionCampData()
		{
			Initialize();
		}

		public MissionCampData(object _value)
		{
			// dic is null when _value is not a Dictionary<string, object>. Initialize is skipped,
			// so each field, dates included, takes the result of its key's read.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;

			this.camp_mission_id     = HttpConnect.DeserializeObjectToKeyword<UInt32>(dic, "camp_mission_id");
			this.camp_mission_type   = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "camp_mission_type");
			this.correction          = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "correction");
			this.mission_stage_id_list= HttpConnect.DeserializeObjectToKeyword<String>(dic, "mission_stage_id_list");
			this.op_date             = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "op_date");
			this.ed_date             = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "ed_date");
		}

		//--------------------------------------------------------
		/// <summary>
		/// ミッションキャンペーン情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			camp_mission_id = 0;

			camp_mission_type = 0;

			correction = 0;
            
            mission_stage_id_list = string.Empty;

			op_date = new DateTime();
			ed_date = new DateTime();
		}
	}
}
