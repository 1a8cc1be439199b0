/*
 * Holds the user's view of one limited mission: its limited-mission ID, the mission ID, a reset
 * type, the allowed attempt count, and open and close times.
 */
using System;

namespace Net
{
	[Serializable]
	// 制限付きミッションユーザー情報
	public class MissionLimitedUserData
	{
		public ushort mission_limited_id = 0;       // 制限付きミッションID
		public uint mission_id = 0;                 // ミッションID
		public byte reset_type = 0;                 // リセットタイプ
		/// <summary>
		/// A signed int, unlike the unsigned IDs, so it can hold negative values.
		/// </summary>
		public int limited_count = 0;               // 挑戦可能回数
		public DateTime op_date;                    // オープン日時
		public DateTime ed_date;                    // クローズ日時

		public MissionLimitedUserData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// 制限付きミッションユーザー情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			this.mission_limited_id = 0;

			this.mission_id = 0;

			this.reset_type = 0;

			this.limited_count = 0;

			op_date = new DateTime();
			ed_date = new DateTime();
		}
	}
}
