using System;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// クジデータ
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class LotteryData{
		/// <summary>
		/// The count field is ushort, so it holds at most 65535.
		/// </summary>
		public uint lottery_id = 0;      // クジID
		public ushort count = 0;           // クジをひいた回数

		public LotteryData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// クジ保有状態
		/// </summary>
		/// <value><c>true</c> if count is greater than zero; otherwise, <c>false</c>.</value>
		//--------------------------------------------------------
		public bool isLottery{
			get{
				// A count of zero means the lottery is not held.
				return count > 0;
			}
		}

		//--------------------------------------------------------
		/// <summary>
		/// クジ情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			lottery_id = 0;
			
			count = 0; 
		}
	}
}
