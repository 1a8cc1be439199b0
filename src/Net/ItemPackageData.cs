/*
 * Carries one reward package and exposes it through IPresentItemData. ItemType casts the raw type
 * number to GameConfig.PresentItemType, and SeqId uses that type to pick which stored ID stands
 * for the item. The per-character arrays start empty rather than null, so Length can be read on a
 * new instance.
 */
using System;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// アイテムパッケージ情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class ItemPackageData :IPresentItemData
	{
		public UInt32 type;        // 種類(スクラッチ画像を特定するため)
		public UInt32 num;         // 数
		public UInt32[] chara_id;  // キャラID

		public UInt32[] chara_level;      // キャラ取得レベル
		public UInt32[] ability_count;    // この時点で取得したAbilityItemテーブル参照用リスト
		public UInt32[] luck;             // 幸運玉
		public UInt32[] plus_s;           // +S
		public UInt32[] plus_a;           // +A
		public UInt32[] plus_d;           // +D
		public UInt32[] plus_sp;          // +SP
		public UInt32[] skill_level;      // スキルレベル
		public UInt32[] weight;           // 重量（素材にできなくなる時間を出すために取得）
		public UInt16[] exlimit_count;    // 取得時点のEXリミットブレイク回数

		public byte pflag = 0;            // 報酬時点のオリジナルpicture有無

		public UInt32 g_ticket_id;
		public UInt32 id;
		public UInt16[] grade;            // レアリティ
		
		public ItemPackageData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// アイテムパッケージ情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			type = 0;
			num = 0;
			chara_id = new UInt32[0];
			chara_level = new UInt32[0];
			ability_count = new UInt32[0];
			luck = new UInt32[0];
			plus_s = new UInt32[0];
			plus_a = new UInt32[0];
			plus_d = new UInt32[0];
			plus_sp = new UInt32[0];
			skill_level = new UInt32[0];
			weight = new UInt32[0];
			exlimit_count = new UInt16[0];
			pflag = 0;
			g_ticket_id = 0;
			id = 0;
			grade = new UInt16[0];
		}


		#region IPresentItemData
		/// <summary>
		/// Gasha tickets report g_ticket_id, limited gems and lottery tickets report id, and every
		/// other type reports 0. For example, a type that casts to GashaTicket with g_ticket_id 7
		/// yields 7.
		/// </summary>
		public UInt32 SeqId {
			get {
				switch(ItemType) {
					case GameConfig.PresentItemType.GashaTicket:
						return g_ticket_id;
					case GameConfig.PresentItemType.Gem_Limited:
					case GameConfig.PresentItemType.LotteryTicket:
						return id;
		  			default:
		  				return 0;
		  		}
		  	}
		}

		/// <summary>
		/// A type number with no named enum member still casts to an enum value, and SeqId sends it
		/// to its default case, which returns 0.
		/// </summary>
		public GameConfig.PresentItemType ItemType { get { return (GameConfig.PresentItemType)type; } }
		public UInt32 Num { get { return num; } }
		#endregion
	}
}
