/*
 * Defines two login-bonus entries of the same shape: LoginBonusContinuityData for
 * consecutive-login rewards and LoginBonusTotalData for total-login rewards. Each pairs a login
 * count with a reward item package string and an open and close time. Each is built either empty
 * through Initialize or from a string-keyed dictionary read key by key through
 * HttpConnect.DeserializeObjectToKeyword.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Net
{
	[Serializable]
	// 連続ログインボーナス情報
	public class LoginBonusContinuityData{
		public ushort loginbonus_continuity_id = 0;     // 連続ログインボーナスのID
		public ushort login_count = 0;                  // ログイン回数
		/// <summary>
		/// The reward is kept as the raw package string; nothing here parses it.
		/// </summary>
		public string item_package = string.Empty;      // 報酬アイテムパッケージ
		public DateTime op_date = new DateTime();       // オープン日時
		public DateTime ed_date = new DateTime();       // クローズ日時

		public LoginBonusContinuityData()
		{
			Initialize();
		}
		
		public LoginBonusContinuityData(object _value)
		{
			// dic is null when _value is not a Dictionary<string, object>. This constructor does
			// not call Initialize, so each field keeps what its key's read returns.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			
			this.loginbonus_continuity_id    = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "loginbonus_continuity_id");
			this.login_count    = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "login_count");
			this.item_package   = HttpConnect.DeserializeObjectToKeyword<String>(dic, "item_package");
			this.op_date   = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "op_date");
			this.ed_date   = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "ed_date");
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(){
			loginbonus_continuity_id = 0;
			login_count = 0;
			item_package = string.Empty;
			op_date = new DateTime();
			ed_date = new DateTime();
		}
	}

	//--------------------------------------------------------
	/// <summary>
	/// トータルログインボーナス
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class LoginBonusTotalData
	{
		public ushort loginbonus_total_id = 0;          // トータルログインボーナスのID
		public ushort login_count = 0;                  // ログイン回数
		public string item_package = string.Empty;      // 報酬アイテムパッケージ
		public DateTime op_date = new DateTime();       // オープン日時
		public DateTime ed_date = new DateTime();       // クローズ日時
		
		public LoginBonusTotalData()
		{
			Initialize();
		}
		
		public LoginBonusTotalData(object _value)
		{
			// Reads the same way as the consecutive-login entry, with loginbonus_total_id as the
			// ID key.
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			
			this.loginbonus_total_id    = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "loginbonus_total_id");
			this.login_count    = HttpConnect.DeserializeObjectToKeyword<UInt16>(dic, "login_count");
			this.item_package   = HttpConnect.DeserializeObjectToKeyword<String>(dic, "item_package");
			this.op_date   = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "op_date");
			this.ed_date   = HttpConnect.DeserializeObjectToKeyword<DateTime>(dic, "ed_date");
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(){
			// Resets to the same values as the field initializers, so a reused entry matches a new
			// one.
			loginbonus_total_id = 0;
			login_count = 0;
			item_package = string.Empty;
			op_date = new DateTime();
			ed_date = new DateTime();
		}
	}
}
