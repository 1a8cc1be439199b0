using System;
using System.Collections.Generic;
using Net;

/// <summary>
/// アリーナのページ管理: the arena screens; the rankings open an opponent's team from here.
/// </summary>
public class ArenaPageManager : ManagerPageBase
{
	/// <summary>
	/// The team the opponent confirmation shows.
	/// </summary>
	[NonSerialized]
	public Dictionary<string, PvPMemberCharaData> opponentTeam = new Dictionary<string, PvPMemberCharaData>();

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneArena);
	}

	public void OpenOpponentTeamConfimation(Dictionary<string, PvPMemberCharaData> teamCharas)
	{
		opponentTeam = teamCharas;
		sm.TransitTo(TransitMode.Arena_OpponentTeamConfirm);
	}

	/// <summary>
	/// After a member swap the shown pages are set up again, so the team shows its new order.
	/// </summary>
	public void SetDeckMemberSingle()
	{
		foreach (PageBase page in pages)
		{
			if (page.isOnTransitMode(transitMode))
			{
				page.Start();
			}
		}
	}
}
