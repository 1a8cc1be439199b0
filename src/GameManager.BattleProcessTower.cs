using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// バトル処理：塔
	/// </summary>
	private partial class BattleProcessTower : BattleProcessSupport, IBattleProcessAccessor
	{
		private int boostWindowBossId;

		/// <summary>
		/// Each turn starts with the team picker: the wave ends in ChangeDeck, the picker waits in
		/// ChangeWait, and SelectDeck moves on through ChangeStart to TurnChange. A wiped team
		/// goes to TeamDefeat while another team still has HP, and to the all-teams confirmation
		/// otherwise.
		/// </summary>
		private void NextPhase()
		{
			switch (phase)
			{
				case Phase.Start:
					phase = isInterruptedSetUp ? Phase.ChangeDeck : Phase.RefreshWait;
					break;

				case Phase.RefreshWait:
					phase = Phase.WaveSetup;
					break;

				case Phase.WaveSetup:
					phase = Phase.WaveAttack;
					break;

				case Phase.WaveAttack:
					phase = Phase.WaveAtkEnd;
					break;

				case Phase.WaveAtkEnd:
					CheckDestroyToNextPhase(Phase.ChangeDeck);
					break;

				case Phase.ChangeDeck:
					phase = Phase.ChangeWait;
					break;

				case Phase.ChangeWait:
					phase = Phase.ChangeStart;
					break;

				case Phase.ChangeStart:
					phase = Phase.TurnChange;
					break;

				case Phase.TurnChange:
					CheckDestroyToNextPhase(Phase.Prepared);
					break;

				case Phase.Prepared:
					phase = currentBuddy.isFront && !currentBuddy.front.buff.isBind() ? Phase.Touch : Phase.Bind;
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

				case Phase.RefreshGameClear:
					phase = Phase.GameClear;
					break;

				case Phase.RefreshGameOver:
					phase = Phase.GameOverTowerSetup;
					for (int k = 0; k < deckHP.Length; ++k)
					{
						if (0 < deckHP[k].Value)
						{
							phase = Phase.TeamDefeat;
							break;
						}
					}
					break;

				case Phase.TeamDefeat:
					phase = Phase.ChangeDeck;
					break;

				case Phase.GameOverTowerSetup:
					phase = Phase.GameOverTower;
					break;

				case Phase.GameOverTower:
					phase = Phase.GameOver;
					break;

				case Phase.NextFloor:
					phase = Phase.Start;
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

		/// <summary>
		/// Shows the boost window once for each beaten tower boss and answers false while it is
		/// open, so the enemy turn and the next floor wait for it.
		/// </summary>
		private bool BossBoostGet()
		{
			if (_deadBossId != 0 && _deadBossId != boostWindowBossId)
			{
				boostWindowBossId = _deadBossId;
				btMng.OpenBossBoostWindow(_deadBossId);
			}
			return !btMng.IsOpenBossBoostWindow();
		}

		public void Report(BattleCompute.ComputeResult result)
		{
		}

		public void Destroy()
		{
		}
	}
}
