/*
 * Bundles the player status, the list of sold characters, and string-keyed character, material,
 * book and ticket tables into one save record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// アイテムセーブ用クラス
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class ItemSaveInfoData
	{
		public PlayerStatusData u_status;									// プレイヤーステータス情報
		public UInt64[] delete_chara_no_list;								// えらんで売るで売却したキャラリスト
		public Dictionary<string, CharaData> u_chara;						// キャラ情報
		public Dictionary<string, CharaMaterialData> u_chara_material;		// エクスチェンジキャラマテリアル情報
		public Dictionary<string, CharaBookData> u_chara_book;				// キャラ図鑑情報
		public Dictionary<string, GashaTicketPossessData> u_g_ticket;		// ユーザーガシャチケット情報

		public ItemSaveInfoData()
		{
			Initialize ();
		}

		//--------------------------------------------------------
		/// <summary>
		/// セーブ用アイテム情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			// Only delete_chara_no_list is reset to an empty array. The status and all four
			// dictionaries become null, so readers must check them before use.
			this.u_status					= null;
			this.delete_chara_no_list		= new UInt64[0];
			this.u_chara					= null;
			this.u_chara_material			= null;
			this.u_chara_book				= null;
			this.u_g_ticket					= null;
		}
	}
}
