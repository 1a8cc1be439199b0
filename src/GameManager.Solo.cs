/*
 * Holds the solo battle's phase table. NextPhase moves the shared phase field one step around the
 * turn cycle: wave setup and attack, turn change, player touch or bind, turn update, enemy setup,
 * action and end, then refresh back to wave setup. Recovery also returns to RefreshWait, while
 * GameClear stays where it is. Report and Destroy do nothing.
 */
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// バトル処理：ソロ
	/// </summary>
	private partial class BattleProcessSolo : BattleProcessSupport, IBattleProcessAccessor
	{
		private void NextPhase()
		{
			switch (phase)
			{
				case Phase.Start:
					// A setup restored from interrupted data goes straight to TurnChange. A fresh
					// start first passes through RefreshWait and the wave phases.
					phase = isInterruptedSetUp ? Phase.TurnChange : Phase.RefreshWait;
					break;

				case Phase.WaveSetup:
					phase = Phase.WaveAttack;
					break;

				case Phase.WaveAttack:
					phase = Phase.WaveAtkEnd;
					break;

				case Phase.WaveAtkEnd:
					CheckDestroyToNextPhase(Phase.TurnChange);
					break;

				case Phase.TurnChange:
					CheckDestroyToNextPhase(Phase.Prepared);
					break;

				case Phase.Prepared:
					// The player gets input only when the current buddy has a front unit that is
					// not bound. Otherwise the turn takes the Bind path, which joins Action again
					// at TurnUpdate.
					if (currentBuddy.isFront && !currentBuddy.front.buff.isBind())
					{
						phase = Phase.Touch;
					}
					else
					{
						phase = Phase.Bind;
					}
					break;

				case Phase.Touch:
					phase = Phase.Action;
					break;

				case Phase.Action:
				case Phase.Bind:
					phase = Phase.TurnUpdate;
					break;

				case Phase.TurnUpdate:
					CheckDestroyToNextPhase(Phase.EnemyPrepared);
					break;

				case Phase.EnemyPrepared:
					phase = Phase.EnemySetUp;
					break;

				case Phase.EnemySetUp:
					phase = Phase.EnemyAction;
					break;

				case Phase.EnemyAction:
					phase = Phase.EnemyEnd;
					break;

				case Phase.EnemyEnd:
					CheckDestroyToNextPhase(Phase.RefreshWait);
					break;

				case Phase.RefreshWait:
					phase = Phase.WaveSetup;
					break;

				case Phase.RefreshGameClear:
					phase = Phase.GameClear;
					break;

				case Phase.RefreshGameOver:
					phase = Phase.GameOver;
					break;

				case Phase.NextFloor:
					phase = Phase.Start;
					break;

				case Phase.GameClear:
					break;

				case Phase.GiveUp:
				case Phase.GameOver:
					phase = Phase.Recovery;
					break;

				case Phase.Recovery:
					phase = Phase.RefreshWait;
					break;
			}
		}

		public void Report(BattleCompute.ComputeResult result)
		{
		}

		public void Destroy()
		{
		}
	}
}
