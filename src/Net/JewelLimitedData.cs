/*
 * Records how many of one gem package have been sold, keyed by jewel_limited_id; both values start
 * at 0, and Initialize resets them for reuse.
 */
using System;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// ジェムパッケージ購入情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class JewelLimitedData
	{
		public uint jewel_limited_id = 0;      // ジェムパッケージのID
		public uint num = 0;                // 販売数

		public JewelLimitedData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// ジェムパッケージ購入情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			jewel_limited_id = 0;
			num = 0;
		}
	}
}
