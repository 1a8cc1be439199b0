/*
 * Has the same shape as the regular shop purchase record but for a limited gem shop entry: an ID
 * and how many were obtained, both reset to 0.
 */
using System;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// ジェム限定パック購入情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class JewelShopLimitedData
	{
		public ushort jewel_shop_limited_id = 0;      // ジェムショップ（限定）のID
		public ushort get_count = 0;                  // 取得数

		public JewelShopLimitedData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// ジェム限定パック購入情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			jewel_shop_limited_id = 0;
			get_count = 0;
		}
	}
}
