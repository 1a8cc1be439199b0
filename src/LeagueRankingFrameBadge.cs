/*
 * On click, opens the frame badge confirmation window, whose callback only closes it.
 */
using System;
using UnityEngine;

public class LeagueRankingFrameBadge : LanguageUtil
{
	public UISprite frameBadge;

	public void OnClickLeagueFrameBadge ()
	{
		cm.OpenConfirmFrameWindow (CommonManager.ConfirmFrameWindowType.FrameBadgeConfirm, (Action close) => {
			close.Invoke ();
		});
	}
}
