/*
 * Describes one deck on the location page: its index, which view LocationListItem uses for it,
 * whether positions may change, and per-player data for multiplayer standby.
 */
using Net;
using System.Collections.Generic;

public class LocationDeck
{
	public enum DeckType
	{
		DeckMembersWithFriend,
		DeckMembersWithoutFriend,
		MultiStandby
	}

	public int deckIndex;

	public LocationDeck.DeckType deckType;

	public bool isChangePosition;

	public List<PlayerData> playerDatas;

	public int teamNo
	{
		get
		{
			return this.deckIndex + 1;
		}
	}

	public LocationDeck()
	{
	}

	public LocationDeck(int deckIndex)
	{
		this.deckIndex = deckIndex;
		this.deckType = LocationDeck.DeckType.DeckMembersWithFriend;
		this.isChangePosition = true;
		this.playerDatas = new List<PlayerData>();
		// Three empty entries, one for each player row that SetMultiTeamCharas reads.
		for (int i = 0; i < 3; i++)
		{
			this.playerDatas.Add(new PlayerData());
		}
	}
}
