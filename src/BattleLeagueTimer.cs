/*
 * Component holding two BattleNetworkTimer references, clock and turn, for other code to assign.
 */
using UnityEngine;

public class BattleLeagueTimer : MonoBehaviour 
{

	public BattleNetworkTimer clock = null;
	public BattleNetworkTimer turn = null;

}
