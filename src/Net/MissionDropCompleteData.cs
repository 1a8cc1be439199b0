/*
 * Keeps per-mission reward flags for three normal drops, a luck drop and a complete drop.
 * GetOnChanged compares two snapshots and reports which flags turned on between them. Clone makes
 * a copy that can serve as the old side of that comparison.
 */
using System;

namespace Net
{
	[Serializable]
	// ミッション報酬獲得記憶・演出情報
	public class MissionDropCompleteData{
		public uint mission_id = 0;
		public byte drop_normal_1_flag = 0;
		public byte drop_normal_2_flag = 0;
		public byte drop_normal_3_flag = 0;
		public byte drop_luck_flag = 0;
		public byte drop_complete_flag = 0;

		public MissionDropCompleteData(){
			Initialize ();
		}

		/// <summary>
		/// Sets the mission ID and clears every flag, giving the same state as Initialize but with
		/// an ID.
		/// </summary>
		public MissionDropCompleteData(uint _mission_id){
			this.mission_id = _mission_id;
			this.drop_normal_1_flag = 0;
			this.drop_normal_2_flag = 0;
			this.drop_normal_3_flag = 0;
			this.drop_luck_flag = 0;
			this.drop_complete_flag = 0;
		}
		
		//--------------------------------------------------------
		/// <summary>
		/// ミッションドロップフラグ情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			this.mission_id = 0;

			this.drop_normal_1_flag = 0;

			this.drop_normal_2_flag = 0;

			this.drop_normal_3_flag = 0;

			this.drop_luck_flag = 0;

			this.drop_complete_flag = 0;
		}


		//--------------------------------------------------------
		/// <summary>
		/// 自身のクローンのクラスを返します
		/// </summary>
		/// <returns>The clone.</returns>
		//--------------------------------------------------------
		public MissionDropCompleteData Clone(){
			// All fields are value types, so this shallow copy is fully independent of the source.
			MissionDropCompleteData clone
			= this.MemberwiseClone() as MissionDropCompleteData;

			return clone;
		}

		//--------------------------------------------------------
		/// <summary>
		/// 指定されている二つのインスタンスの差分を返す
		/// </summary>
		/// <returns>The on changed.</returns>
		/// <param name="_old">Old.</param>
		/// <param name="_new">New.</param>
		//--------------------------------------------------------
		public static MissionDropCompleteData GetOnChanged(MissionDropCompleteData _old, MissionDropCompleteData _new){

			// Both arguments are read without a null check, so each must be non-null; the result
			// takes its mission_id from _new.
			MissionDropCompleteData data = new MissionDropCompleteData ();

			// ドロップしたかどうかのフラグは、前回より次が1で前回が0かで判定。
			//前回も1、もしくは次が0ならば排除。

			data.mission_id = _new.mission_id;

			// new & (new ^ old) keeps only the bits that are set in new and clear in old. For
			// example, new 1 and old 0 give 1, new 1 and old 1 give 0, and new 0 gives 0. For
			// wider values, new 3 and old 1 give 2.
			data.drop_normal_1_flag = (byte)(_new.drop_normal_1_flag & ( _new.drop_normal_1_flag ^ _old.drop_normal_1_flag));

			data.drop_normal_2_flag = (byte)(_new.drop_normal_2_flag & ( _new.drop_normal_2_flag ^ _old.drop_normal_2_flag));
			
			data.drop_normal_3_flag = (byte)(_new.drop_normal_3_flag & ( _new.drop_normal_3_flag ^ _old.drop_normal_3_flag));
			
			data.drop_luck_flag = (byte)(_new.drop_luck_flag & ( _new.drop_luck_flag ^ _old.drop_luck_flag));
			
			data.drop_complete_flag = (byte)(_new.drop_complete_flag & ( _new.drop_complete_flag ^ _old.drop_complete_flag));

			return data;
		}
	}
}
