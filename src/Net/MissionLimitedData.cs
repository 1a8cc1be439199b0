/*
 * Records one limited mission's clear count and when it was last updated; the count is held in a
 * byte, so it ranges from 0 to 255.
 */
using System;

namespace Net
{
	[Serializable]
	// 制限付きミッション情報
	public class MissionLimitedData
	{
		public ushort mission_limited_id = 0;   // 制限付きミッションマスタのID
		public byte count = 0;                  // クリア回数
		public DateTime up_date;                // 更新日時

		public MissionLimitedData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// 制限付きミッション情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			this.mission_limited_id = 0;

			this.count = 0;

			this.up_date = new DateTime();
		}
	}
}
