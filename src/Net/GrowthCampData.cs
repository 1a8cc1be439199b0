/*
 * Describes one character-growth campaign with an ID, a kind, a rate and its open and close times.
 * It is built either empty through Initialize or from a string-keyed dictionary whose keys match
 * the field names.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	// キャラ育成キャンペーン情報
	public class GrowthCampData
	{
		public uint camp_growth_id = 0;     // キャンペーンの育成効率を変更するためのID
		public ushort camp_growth_type = 0; // キャンペーンの育成効率の種類
		public ushort correction = 0;       // 育成効率増減率
		public DateTime op_date;            // オープン日時
		public DateTime ed_date;            // クローズ日時

		public GrowthCampData()
		{
			Initialize();
		}

		public GrowthCampData(object _value)
		{
			// When _value is not a Dictionary<string, object>, dic is null and is still passed to
			// each HttpConnect read. This constructor skips Initialize, so every field takes what
			// the read returns for its key.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;

			this.camp_growth_id    = HttpConnect.DeserializeObjectToKeyword<UInt32>(dic, "camp_growth_id");
			this.camp_growth_type    = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "camp_growth_type");
			this.correction   = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "correction");
			this.op_date   = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "op_date");
			this.ed_date   = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "ed_date");
		}

		//--------------------------------------------------------
		/// <summary>
		/// キャラ育成キャンペーン情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			camp_growth_id = 0;

			camp_growth_type = 0;

			correction = 0;

			op_date = new DateTime();
			ed_date = new DateTime();
		}
	}
}
