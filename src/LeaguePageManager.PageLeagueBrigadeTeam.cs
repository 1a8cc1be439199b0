/*
 * On Start, the page hands the page manager to the roll list adviser and initialises the adviser
 * with the current league team number. Any of four transit modes keeps the page on.
 */
using System;
using UnityEngine;

public partial class LeaguePageManager
{
	/// <summary>
	/// リーグ分隊ページ: the roll list of the league teams, shown also while positions are changed
	/// </summary>
	[Serializable]
	public class PageLeagueBrigadeTeam : PageBase
	{
		DataPageLeagueBrigadeTeam dataPageLeagueBrigadeTeam { get { return lgpm.dataPageLeagueBrigadeTeam; } }

		public PageLeagueBrigadeTeam(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			dataPageLeagueBrigadeTeam.rollListAdviser.mpb = mpb;
			dataPageLeagueBrigadeTeam.rollListAdviser.Initialize(mpb.ed.currentLeagueTeamNo);
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// The locked and position-change variants are matched as well as the plain mode.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.League_BrigadeTeam == transitMode
				|| TransitMode.League_BrigadeTeamLocked == transitMode
				|| TransitMode.League_ChangeTeamPosition == transitMode
				|| TransitMode.League_ChangeTeamPositionLocked == transitMode;
		}
	}
}
