using System;
using UnityEngine;
using ExitGames.Client.MultiplayCode;

/// <summary>
/// Keeps a network battle in step through MultiplayManager: sends this player's actions and
/// turn ends, and hands on what the other players send. After SendNext the battle waits
/// (isSync false) until every other player has sent its turn end too. ExitMulti turns it into
/// a local battle in which nothing is sent and nothing is waited for.
/// </summary>
public class BattleInfoConnecter
{
	/// <summary>
	/// One player's action: where it touched, the attack (0 is a normal attack) and its buddy
	/// change flag.
	/// </summary>
	public struct ConnectInfo
	{
		public string userId;
		public int turn;
		public float px;
		public float py;
		public byte action;
		public bool change;

		public void SetVector2(ref Vector2 point)
		{
			point.x = px;
			point.y = py;
		}
	}

	/// <summary>
	/// A player's turn end.
	/// </summary>
	public struct NextInfo
	{
		public string userId;
		public int turn;
	}

	private readonly Action<ConnectInfo> receiveInfo;
	private readonly Action receiveNext;
	private readonly Action receiveGiveUpCall;
	private readonly Action<int, int> receiveStamp;
	private readonly Action<int, Vector2> receivePoint;
	private bool isMulti = true;
	private bool isPause;
	private bool isWaitNext;
	private int nextCount;
	private int selectorIndex;

	public BattleInfoConnecter(Action<ConnectInfo> receiveInfo, Action receiveNext, Action receiveGiveUp, Action receiveGiveUpCall, Action receiveContinue, Action<int, int> receiveStamp, Action<int, Vector2> receivePoint)
	{
		this.receiveInfo = receiveInfo;
		this.receiveNext = receiveNext;
		this.receiveGiveUpCall = receiveGiveUpCall;
		this.receiveStamp = receiveStamp;
		this.receivePoint = receivePoint;
		manager.SetReceiveInfoCallback(ReceiveInfo, ReceiveNext, receiveGiveUp, receiveContinue, null, receiveGiveUpCall, ReceivePoint, ReceiveStamp);
	}

	private static MultiplayManager manager { get { return SingleObject<MultiplayManager>.instance; } }

	public bool isSync { get { return !isMulti || (!isPause && !isWaitNext); } }

	/// <summary>
	/// This player's place in the room order; 0 in a local battle.
	/// </summary>
	public int currentIndex
	{
		get
		{
			if (!isMulti)
			{
				return 0;
			}
			for (int i = 0; i < manager.PlayerCountInRoom; ++i)
			{
				if (manager.GetPlayerByIndex(i) == manager.LocalPlayer)
				{
					return i;
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// Records who chooses now and answers whether that is this player: the one whose id the play
	/// order (OrderedIds, set at the battle's start and sent to the guests) names for that buddy; a
	/// place of no player ("0") is the host's, as the order's rebuild gives a missing guest's place
	/// to the host (with no order yet, the player at that place in the room). In a local battle this
	/// player chooses for every buddy.
	/// </summary>
	public bool SetSelectorIndex(int index)
	{
		selectorIndex = index;
		if (!isMulti)
		{
			return true;
		}
		string[] order = manager.Client.OrderedIds;
		if (order == null || index >= order.Length)
		{
			return selectorIndex == currentIndex;
		}
		return order[index] == "0" ? manager.IsHost : order[index] == manager.LocalPlayer.UserId;
	}

	public void ExitMulti()
	{
		isMulti = false;
		isWaitNext = false;
	}

	public void SyncPause()
	{
		isPause = true;
	}

	public void SyncRestart()
	{
		isPause = false;
	}

	public void SendInfo(ConnectInfo info)
	{
		if (!isMulti)
		{
			receiveInfo(info);
			return;
		}
		manager.SendInfo(info);
		receiveInfo(info);
	}

	/// <summary>
	/// In a local battle the turn end goes on at once.
	/// </summary>
	public void SendNext()
	{
		if (!isMulti)
		{
			receiveNext();
			return;
		}
		if (isWaitNext)
		{
			return;
		}
		isWaitNext = true;
		NextInfo info = new NextInfo();
		info.turn = GameManager.instance.getTurn;
		manager.SendNext(info);
		DisconnectNextCheck();
	}

	/// <summary>
	/// The give-up ends the battle at once; in a network battle it is first sent to the room ("Gvu", which the other
	/// side keeps until this side leaves) and marked sent, so this side's disconnect check raises no dialog.
	/// </summary>
	public void SendGiveUp()
	{
		if (isMulti)
		{
			manager.SendGiveup();
			GameManager.instance.isSendGiveUp = true;
		}
		receiveGiveUpCall();
	}

	public void SendPoint(Vector2 point)
	{
		if (isMulti)
		{
			manager.SendPoint(point);
		}
	}

	public void SendStamp(int stampId)
	{
		if (isMulti)
		{
			manager.SendStamp(stampId);
		}
	}

	/// <summary>
	/// Ends the wait for turn ends when the players still in the room have all sent theirs,
	/// which may already be so after one has left.
	/// </summary>
	public void DisconnectNextCheck()
	{
		if (isWaitNext && Mathf.Max(0, manager.PlayerCountInRoom - 1) <= nextCount)
		{
			isWaitNext = false;
			nextCount = 0;
			receiveNext();
		}
	}

	/// <summary>
	/// Hands on one received event a frame while the battle runs.
	/// </summary>
	public void MultiUpdate(bool battle)
	{
		if (isMulti && battle && !isPause)
		{
			manager.PopCachedReceiveInfo();
		}
	}

	public void LeagueUpdate(bool battle)
	{
		MultiUpdate(battle);
	}

	private void ReceiveInfo(ConnectInfo info)
	{
		receiveInfo(info);
	}

	private void ReceiveNext(NextInfo info)
	{
		++nextCount;
		DisconnectNextCheck();
	}

	/// <summary>
	/// A player's stamp goes on with the player's place in the room order (as currentIndex gives this player's).
	/// </summary>
	private void ReceiveStamp(string userId, int stampId)
	{
		ForPlace(userId, i => receiveStamp(i, stampId));
	}

	/// <summary>
	/// A player's point goes on as its stamp does.
	/// </summary>
	private void ReceivePoint(string userId, Vector2 point)
	{
		ForPlace(userId, i => receivePoint(i, point));
	}

	/// <summary>
	/// The player's place in the room order, handed to received.
	/// </summary>
	private static void ForPlace(string userId, Action<int> received)
	{
		for (int i = 0; i < manager.PlayerCountInRoom; ++i)
		{
			if (manager.GetPlayerByIndex(i).UserId == userId)
			{
				received(i);
			}
		}
	}
}
