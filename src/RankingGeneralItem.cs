/*
 * Fills one row of the general ranking list. It sets labels for rank, name, points and win/loss
 * counts, a badge for the placing, the player's frame, and a leader unit icon taken from the team.
 * Awake builds that icon once per row object. SetItem must run before the confirmation button is
 * clicked, because the click reuses the ArenaPageManager and team that SetItem stores.
 */
using Net;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankingGeneralItem : LanguageUtil
{
	private ArenaPageManager apm;

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;

	public UITexture[] rankingTexture;
	public UILabel rankingValueLabel;
	public UISprite rankingSprite;

	public UILabel nameValueLabel;
	public UILabel rankValueLabel;
	public UILabel pointValueLabel;

	public UILabel recordWinValueLabel;
	public UILabel recordLoseValueLabel;

	public Transform leaderUnitAnchor;
	[System.NonSerialized]
	public UnitIconBase leaderUnitIcon;

	public GameObject DeckConfimationButton;

	public LeagueRankingFrame leagueRankingFrame;

	public Dictionary<string, PvPMemberCharaData> teamCharas;

	public void SetFrame(uint _frameId = 0)
	{
		leagueRankingFrame.SetFrame(_frameId);
	}
	
	public void Awake()
	{
		// Creates the leader icon and its texture child once; SetItem only re-edits this same
		// icon.
		UnitIconBase iconBase = GameObjectExtension.Instantiate<UnitIconBase>(this.unitIconBasePrefab, leaderUnitAnchor);
		iconBase.iconTexture = GameObjectExtension.Instantiate<UITexture>(this.unitIconTexturePrefab, iconBase.transform);
		leaderUnitIcon = iconBase;
	}

	public void SetItem(ArenaPageManager _apm, InfiniteScrollRankingGeneralListItem.GeneralRanking generalRanking, bool deck = true)
	{
		apm = _apm;
		teamCharas = generalRanking.teamCharas;
		this.rankValueLabel.text = generalRanking.rank.ToString();
		this.nameValueLabel.text = generalRanking.name;
		this.pointValueLabel.text = generalRanking.apt.ToString();
		this.recordWinValueLabel.text = generalRanking.wnum.ToString();
		this.recordLoseValueLabel.text = generalRanking.lnum.ToString();
		this.leaderUnitIcon.id = generalRanking.uid;

		// Hides all three top-place textures and the number label first, so a reused row keeps
		// nothing from its previous entry.
		for (int i = 0; i < 3; i++ )
		{
			this.rankingTexture[i].enabled = false;
		}
		this.rankingValueLabel.enabled = false;

		ulong generalRankingRank = generalRanking.ranking;
		// Placings 1 to 3 get their own background and texture: ranking 2 gives case 1, the second
		// background and rankingTexture[1]. Any other value, including 0, shows the generic
		// background with the formatted number.
		if (generalRankingRank >= 1 && generalRankingRank <= 3)
		{
			switch (generalRankingRank - 1)
			{
				case 0: this.rankingSprite.spriteName = "pvp_ranking_number_1st_bg";  this.rankingTexture[0].enabled = true; break;
				case 1: this.rankingSprite.spriteName = "pvp_ranking_number_2nd_bg"; this.rankingTexture[1].enabled = true; break;
				case 2: this.rankingSprite.spriteName = "pvp_ranking_number_3rd_bg";  this.rankingTexture[2].enabled = true; break;
			}
		}
		else
		{
			this.rankingSprite.spriteName = "pvp_ranking_number_bg";
			this.rankingValueLabel.text = string.Format(ed.GetLanguageData("common_name_423"), generalRanking.ranking );
			this.rankingValueLabel.enabled = true;
		}

		// Only the first value the dictionary enumerates becomes the leader icon; with an empty
		// team the icon keeps whatever it showed before.
		foreach (PvPMemberCharaData pdata in teamCharas.Values)
		{	
			this.leaderUnitIcon.EditUnitData(true, true, false, pdata ,false, false, InfiniteScrollItemBase.SortType.Level);
			break;
		}

		SetFrame(generalRanking.frame);
		this.DeckConfimationButton.SetActive(deck);
	}

	public void OnClickOpponentTeamConfimationButton()
	{
		apm.OpenOpponentTeamConfimation(teamCharas);
		// Stays in the record flavour of the confirm screen when the pending transition already
		// targets it, otherwise goes to the regular one.
		if (ed.transitParam.to == (uint)TransitMode.Arena_RecordOpponentTeamConfirm)
		{
			sm.TransitTo(TransitMode.Arena_RecordOpponentTeamConfirm, false, false);
		}
		else
		{
			sm.TransitTo(TransitMode.Arena_OpponentTeamConfirm, false, false);
		}
	}
}
