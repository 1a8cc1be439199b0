/*
 * Holds one multiplayer invitation mail. It stores the mail number, send time, sender player ID,
 * message and mission, plus the room ID, password and cluster name needed to join and the protect
 * and new flags.
 */
using System;
using UnityEngine;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// マルチメール情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class MailData{
		public UInt64 mail_no = 0;                   // メール番号
		public DateTime in_date = new DateTime();    // 送信日時
		public UInt64 partner_player_id = 0;         // 相手プレイヤーID
		public String message = string.Empty;        // お誘いメッセージ
		public UInt32 mission_id = 0;                // ミッションID
		public string room_id = string.Empty;		 // roomID
		public string room_pass = string.Empty;		 // roomPass
		public string cluster_name = string.Empty;	 // クラスタ名
		public byte protect_flag = 0;				 // 保護フラグ
		public byte new_flag = 0;				 	 // 新規フラグ

		public MailData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// マルチメール情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			// Every string returns to empty rather than null and the send time to the default
			// DateTime, which matches the field initializers.
			mail_no = 0;
			
			in_date = new DateTime();
			
			partner_player_id = 0;
			
			message = string.Empty;
			
			mission_id = 0;

			room_id = string.Empty;

			room_pass = string.Empty;

			cluster_name = string.Empty;

			protect_flag = 0;

			new_flag = 0;
		}
	}
}
