/*
 * Defines two arena records. LeagueSeasonRecordData sums up one season with wins, losses, title
 * values, coins and the party. LeagueBattleRecordData describes one past match with its result,
 * the opponent's name and title, and the party. Each can be built empty through Initialize or
 * filled in one call by its full constructor.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	//--------------------------------------------------------
	/// <summary>
	/// 闘技場シーズン記録
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class LeagueSeasonRecordData
	{
		public uint win_count = 0;                             // 勝利数
		public uint lose_count = 0;                            // 敗北数
		public string season_name = string.Empty;              // シーズン名
		public uint player_title = 0;						   // プレイヤー戦績数
		public uint title_point = 0;						   // プレイヤー戦績X数分
		public uint league_coin = 0;
		/// <summary>
		/// Starts null, not empty, so code reading the party must check for null.
		/// </summary>
		public Dictionary<string, CharaData> u_chara = null;   // パーティキャラ情報
		
		public LeagueSeasonRecordData()
		{
			Initialize();
		}

		public LeagueSeasonRecordData(uint _win_count, uint _lose_count, string _season_name, uint _player_title, uint _title_point, uint _league_coin, Dictionary<string, CharaData> _u_chara)
		{
			win_count = _win_count;
			lose_count = _lose_count;
			season_name = _season_name;
			player_title = _player_title;
			title_point = _title_point;
			league_coin = _league_coin;
			// The dictionary reference is stored as passed, so the record and the caller share one
			// party table.
			u_chara = _u_chara;
		}
		
		//--------------------------------------------------------
		/// <summary>
		/// 闘技場シーズン記録情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			win_count = 0;
			lose_count = 0;
			season_name = string.Empty;
			player_title = 0;
			title_point = 0;
			league_coin = 0;
			// Drops the party reference back to null instead of clearing the dictionary, so a
			// table shared with the caller is left unchanged.
			u_chara = null;
		}
	}
	
	//--------------------------------------------------------
	/// <summary>
	/// 闘技場戦歴記録
	/// </summary>
	//--------------------------------------------------------
	[Serializable]
	public class LeagueBattleRecordData
	{
		/// <summary>
		/// Win and loss are two separate flags; Initialize clears both, so a new record is neither
		/// a win nor a loss.
		/// </summary>
		public bool is_win = false;                            // 勝利か
		public bool is_lose = false;                           // 敗北か
		public string player_name = string.Empty;              // プレイヤー名
		public uint player_title = 0;							// 選択中のプレイヤー戦績
		public Dictionary<string, CharaData> u_chara = null;   // パーティキャラ情報

		public LeagueBattleRecordData()
		{
			Initialize();
		}

		public LeagueBattleRecordData(bool _is_win, bool _is_lose, string _player_name, uint _player_title, Dictionary<string, CharaData> _u_chara)
		{
			is_win = _is_win;
			is_lose = _is_lose;
			player_name = _player_name;
			player_title = _player_title;
			// Stores the caller's dictionary itself, not a copy.
			u_chara = _u_chara;
		}
		//--------------------------------------------------------
		/// <summary>
		/// 闘技場戦歴記録情報を初期化
		/// </summary>
		//--------------------------------------------------------
		public void Initialize()
		{
			is_win = false;
			is_lose = false;
			player_name = string.Empty;
			player_title = 0;
			u_chara = null;
		}
	}
}
