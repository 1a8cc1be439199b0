/*
 * Holds one solo mission session: the mission and campaign IDs, the support player and the friend
 * points from using them, a progress hash, and the enemy sets and time-over drops kept as strings.
 */
using System;
using UnityEngine;

namespace Net
{
	[Serializable]
	// 一人プレイ用ミッションセッション情報
	public class MissionSessionSoloData{
		public uint mission_id = 0;             //　ミッションID
		public uint mission_camp_id = 0;        //　ミッションキャンペーンID
		public ulong support_player_id = 0;     //　支援プレイヤーユーザーID
		public uint add_friend_point = 0;       //　支援を使ったときに獲得できるフレンドポイント
		public string hash = string.Empty;      //　ミッション進行に関するハッシュ値
		public string enemy_sets = string.Empty;        //　エネミーIDとそのセット数(緊急時はロードに使った情報)
		public string drop_units = string.Empty;        //　タイムオーバー時のドロップキャラユニット
		public string drop_gems = string.Empty;			//　タイムオーバー時のドロップキャラ素材

		public MissionSessionSoloData(){
			Initialize();
		}
		
		//--------------------------------------------------------
		/// <summary>
		/// 一人プレイ用ミッションセッション情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			this.mission_id = 0;
			
			this.mission_camp_id = 0;
			
			this.support_player_id = 0;
			
			this.add_friend_point = 0;
			
			// Each string returns to empty, not null, so readers can test Length without a null
			// check.
			this.hash = string.Empty;

            this.enemy_sets = string.Empty;

            this.drop_units = string.Empty;

            this.drop_gems = string.Empty;
		}
	}
}
