/*
 * Records how many times one gem shop item has been obtained; the ID and the count start at 0, and
 * Initialize puts them back there.
 */
using System;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// ジェムショップ購入情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class JewelShopData
	{
		public ushort jewel_shop_id = 0;      // ジェムショップのID
		public ushort get_count = 0;          // 取得数

		public JewelShopData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// ジェムショップ購入情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			jewel_shop_id = 0;
			get_count = 0;
		}
	}
}
