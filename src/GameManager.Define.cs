using System;
using System.Collections;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// The battle processes step through these. Start is the default value, so a process that
	/// has not run yet is in Start.
	/// </summary>
	public enum Phase
	{
		Start,
		RefreshWait,
		WaveSetup,
		WaveAttack,
		WaveAtkEnd,
		TurnChange,
		Prepared,
		Touch,
		Action,
		Bind,
		TurnUpdate,
		EnemyPrepared,
		EnemySetUp,
		EnemyAction,
		EnemyEnd,
		Recovery,
		GiveUp,
		NextFloor,
		RefreshGameClear,
		GameClear,
		RefreshGameOver,
		GameOver,
		StepSetup,
		StepReady,
		StepUpdate,
		RefreshVSResult,
		VSResult,
		ChangeStart,
		ChangeWait,
		ChangeDeck,
		TeamDefeat,
		GameOverTowerSetup,
		GameOverTower,
	}

	/// <summary>
	/// Bit flags: a result collects several of them (a league timeout is Timeout | Draw, say) and
	/// IsResultMatch tests any bit. Win marks a CPU match, Lose a give-up seen from the side that
	/// won by disconnect.
	/// </summary>
	[Flags]
	public enum ResultCode
	{
		None = 0,
		Victory = 1 << 0,
		Defeat = 1 << 1,
		Draw = 1 << 2,
		GiveUp = 1 << 3,
		Timeout = 1 << 4,
		Disconnect = 1 << 5,
		EnemyDisconnect = 1 << 6,
		Win = 1 << 7,
		Lose = 1 << 8,
	}

	/// <summary>
	/// Work run each frame by AddTask: Setup once on the next reset, Update until isEnd, then
	/// Final once before it is dropped.
	/// </summary>
	public interface ITask
	{
		bool isEnd { get; }
		void Setup();
		void UpdateReset();
		void Update();
		void Final();
	}

	/// <summary>
	/// Objects left behind by the battle (AddLostData): LostUpdate runs each synced frame and
	/// Trash once when it answers true, or when the battle ends.
	/// </summary>
	public interface ILostData
	{
		bool LostUpdate();
		void Trash();
		void UpdateReset();
	}

	/// <summary>
	/// Builds the floor effects of a gimmick over several frames and hands them over through
	/// the callback.
	/// </summary>
	public delegate IEnumerator delegate_CreateMapGimmickEffect(Gimmick.Status status, Action<SpriteEffectController[]> callback);
}
