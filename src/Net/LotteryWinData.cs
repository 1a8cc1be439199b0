/*
 * Records one lottery win as the lottery ID, the reward table ID and a count; all three start at
 * 0, set by the constructor through Initialize.
 */
using System;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// クジ当選情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class LotteryWinData{
		public uint lottery_id;      // クジID
		public uint reward_id;          // 報酬テーブルID
		public ushort num;              // 数

		public LotteryWinData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// クジ当選情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			lottery_id = 0;

			reward_id = 0;

			num = 0;
		}
	}
}
