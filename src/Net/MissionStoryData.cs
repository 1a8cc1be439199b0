/*
 * Holds two three-element int arrays, cur and next; Initialize always replaces both with new
 * arrays of three zeros.
 */
using System;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// ストーリー情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class MissionStoryData{
		public int[] cur;
		public int[] next;

		public MissionStoryData()
		{
			Initialize();
		}
		
		//--------------------------------------------------------
		/// <summary>
		/// ミッションストーリー情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			cur = new int[3];
			
			next = new int[3];
		}
	}
}
