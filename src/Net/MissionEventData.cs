/*
 * Wraps an int array that Initialize always replaces with five zeros, so a new instance has a
 * data.Length of 5.
 */
using System;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// ミッションイベント情報
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class MissionEventData{
		public int[] data;

		public MissionEventData()
		{
			Initialize();
		}
		
		//--------------------------------------------------------
		/// <summary>
		/// ミッションイベント情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			data = new int[5];
		}
	}
}
