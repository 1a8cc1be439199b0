/*
 * Remembers one mission by ID, with its clear flag held as a byte; both start at 0, and Initialize
 * resets them.
 */
using System;
using UnityEngine;

namespace Net
{
	[Serializable]
	// ミッション情報
	public class MissionData{
		public uint mission_id = 0;
		public byte clear_flag = 0;

		public MissionData()
		{
			Initialize();
		}

		//--------------------------------------------------------
		/// <summary>
		/// ミッション記憶情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			this.mission_id = 0;
			
			this.clear_flag = 0;
		}
	}
}
