/*
 * Pairs a mission ID with a sub-mission ID. The default constructor zeroes both through
 * Initialize, and the two-argument constructor sets them directly.
 */
using System;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// ミッションサブ情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class MissionSubData{
		public uint mission_id = 0;
		public uint mission_sub_id = 0;

		public MissionSubData()
		{
			Initialize();
		}

		public MissionSubData(uint _mission_id, uint _mission_sub_id){
			this.mission_id = _mission_id;
			this.mission_sub_id = _mission_sub_id;
		}
		
		//--------------------------------------------------------
		/// <summary>
		/// ミッションサブ情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			this.mission_id = 0;
			
			this.mission_sub_id = 0;
		}
	}
}
