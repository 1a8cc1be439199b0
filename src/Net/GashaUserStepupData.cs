/*
 * Tracks the user's progress in one step-up gasha as an ID and a counter; both start at 0, and
 * Initialize returns them there so an instance can be reused.
 */
using System;

namespace Net
{
	[Serializable]
	// ユーザーガシャステップアップ情報
	public class GashaUserStepupData
	{
		public ushort gasha_stepup_id = 0;          // ガシャステップアップのID
		public ushort stepup_count = 0;             // カウンター

		public GashaUserStepupData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// ユーザーガシャステップアップ情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			gasha_stepup_id = 0;
			stepup_count = 0;
		}
	}
}
