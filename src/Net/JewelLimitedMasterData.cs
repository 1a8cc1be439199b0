/*
 * Master entry for one gem package, holding its sort order, the times it opens and expires, and
 * the banner and news it links to.
 */
using System;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// ジェムパッケージマスタ情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class JewelLimitedMasterData
	{
		public ushort jewel_limited_id = 0;           // ジェムパッケージID
		public uint sort_no = 0;                      // ソートNO
		public DateTime op_date = new DateTime();     // オープン日時
		public DateTime expire_date = new DateTime(); // 有効期限
		public ushort banner_id = 0;                  // バナーID
		public ushort news_id = 0;                    // ニュースID

		public JewelLimitedMasterData()
		{
			Initialize ();
		}

		//--------------------------------------------------------
		/// <summary>
		/// ジェムパッケージマスタ情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			// Both dates return to the default DateTime rather than to a real time, which matches
			// the field initializers.
			jewel_limited_id = 0;

			sort_no = 0;

			op_date = new DateTime();

			expire_date = new DateTime();
            
			banner_id = 0;

			news_id = 0;
		}
	}
}
