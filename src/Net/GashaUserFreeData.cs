/*
 * Records how many times the user has drawn one free gasha entry; the constructor and Initialize
 * both set the ID and the counter to 0.
 */
namespace Net
{
	// ガシャ無料の項目
	public class GashaUserFreeData
	{
		public ushort gasha_free_id = 0;                // ガシャ無料項目のID
		public ushort counter = 0;                      // ガシャを引いた回数

		public GashaUserFreeData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// ユーザーガシャ無料情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			gasha_free_id = 0;
			counter = 0;
		}
	}
}
