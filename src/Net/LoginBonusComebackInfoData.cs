/*
 * Holds a returning-player login bonus on top of PresentInfoData. It adds a reset of login_count
 * after the base reset, plus a Clone property.
 */
using System;
using UnityEngine;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// おかえりログインボーナス情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class LoginBonusComebackInfoData :PresentInfoData
	{
		public LoginBonusComebackInfoData()
		{
			Initialize();
		}
		
		//--------------------------------------------------------
		/// <summary>
		/// おかえりログインボーナス情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public override void Initialize()
		{
			base.Initialize();
			this.login_count = 0;
		}

		//--------------------------------------------------------
		/// <summary>
		/// おかえりログインボーナス情報のコピー
		/// </summary>
		/// <value>The clone.</value>
		//--------------------------------------------------------
		public LoginBonusComebackInfoData Clone{
			get{
				// MemberwiseClone makes a shallow copy: value fields are copied, while reference
				// fields still point at the same objects. Each read of Clone makes a new copy.
				LoginBonusComebackInfoData data = this.MemberwiseClone() as LoginBonusComebackInfoData;
				return data;
			}
		}
	}
}
