using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リーグのパラメータ: speed gauge, turn limit, sounds, items and item fields of a league battle
/// </summary>
[System.Serializable]
public class LeagueParamData
{
	/// <summary>
	/// ターン制限と思考時間
	/// </summary>
	[System.Serializable]
	public class Limit
	{
		// turns of a battle
		public int maxTurn;
		// the countdown shows from this many turns left
		public int countDown;
		// the turn counter warns from this many turns left
		public int warningTurn;
		// seconds to think in each turn; the last one holds for later turns
		public float[] timers = new float[0];

		public int GetLastTurn(int turn)
		{
			return Mathf.Max(0, maxTurn - turn);
		}

		public int GetWarningTurn()
		{
			return warningTurn;
		}

		public bool isTurnLimit(int turn)
		{
			return maxTurn <= turn;
		}

		public float GetTimer(int turn)
		{
			if (timers.Length < 1)
			{
				return 0f;
			}
			return timers[Mathf.Clamp(turn, 0, timers.Length - 1)];
		}
	}

	/// <summary>
	/// 効果音名
	/// </summary>
	[System.Serializable]
	public class Sound
	{
		public string SpeedMeterGoalSE_Player = string.Empty;
		public string SpeedMeterGoalSE_Enemy = string.Empty;
		public string SpeedMeterGoalSE_Item = string.Empty;
		public string RemainDownSE_From = string.Empty;
		public string RemainDownSE_To = string.Empty;

		public string GetGoalSE(bool isPlayer)
		{
			return isPlayer ? SpeedMeterGoalSE_Player : SpeedMeterGoalSE_Enemy;
		}
	}

	// milliseconds a turn of the speed gauge waits
	public int waitTurn;
	public int goalPoint;
	public int[] startPointList = new int[0];
	public Limit limit = new Limit();
	public Sound sound = new Sound();
	// HP (percent) below which the life gauge warns
	public int alertLife = -1;
	// seconds left at which the clock warns
	public int alertClock;
	public BattleItemLeagueData itemData = new BattleItemLeagueData();
	// the field gimmicks an item can set
	public List<Gimmick.Variable> itemFields = new List<Gimmick.Variable>();

	/// <summary>
	/// The gimmick ids of the item fields, for loading their sprites.
	/// </summary>
	public List<int> GetGimmickIds()
	{
		List<int> ids = new List<int>();
		foreach (Gimmick.Variable field in itemFields)
		{
			if (!ids.Contains(field.data.mapGimmickId))
			{
				ids.Add(field.data.mapGimmickId);
			}
		}
		return ids;
	}
}
