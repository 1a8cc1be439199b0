/*
 * Links a gem package to a mission stage through a row ID of its own; each row is one mission that
 * conditions showing that package.
 */
using System;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// ジェムパッケージの提示条件になるミッションマスタ情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class JewelLimitedMissionStageMasterData
	{
		public uint jewel_limited_mission_stage_id = 0; // ジェムパッケージの提示条件になるミッションの管理ID
		public uint jewel_limited_id = 0;               // ジェムパッケージの提示条件になるミッションのジェムパッケージID
		public uint mission_stage_id = 0;               // ジェムパッケージの提示条件になるミッションのミッションID


		public JewelLimitedMissionStageMasterData()
		{
			Initialize();
		}
		
		//--------------------------------------------------------
		/// <summary>
		/// ジェムパッケージの提示条件になるミッションマスタ情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			// All three IDs return to 0, so a reset row points at no package and no mission.
			jewel_limited_mission_stage_id = 0;
			
			jewel_limited_id = 0;
			
			mission_stage_id = 0;
		}
	}
}
