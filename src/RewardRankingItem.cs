/*
 * Shows one reward tier of the ranking: the placing range as text and up to four reward slots,
 * each an icon plus a name-and-amount label. Awake pre-creates two pools of four icons, unit icons
 * and present icons, both indexed by slot number. SetRewardItem first parks every pooled icon
 * under the disabled anchor. It then moves the ones it fills back under the icon anchor and
 * finally enables the grid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RewardRankingItem : LanguageUtil
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public GameObject unitPresentIconBasePrefab;

	public UIGrid grid;

	private List<UnitIconBase> unitIconBases = new List<UnitIconBase>();
	private List<PresentIconBase> presentIconBases = new List<PresentIconBase>();

	public Transform rewardIconAnchor;
	public Transform rewardDisableAnchor;

	public UILabel rankingValue;
    public GameObject[] rewardItemLabels;
    public UILabel[] rewardItemName;

	public void Awake()
	{

		for (int i = 0; i < 4; ++i)
		{
			UnitIconBase iconBase = ResourceManager.CreateObject<UnitIconBase>(this.unitIconBasePrefab, rewardIconAnchor);
			iconBase.iconTexture = ResourceManager.CreateObject<UITexture>(this.unitIconTexturePrefab, iconBase.transform);
			unitIconBases.Add(iconBase);
		}

		for (int i = 0; i < 4; ++i)
		{
			PresentIconBase iconBase = ResourceManager.CreateObject<PresentIconBase>(this.unitPresentIconBasePrefab, rewardIconAnchor);
			presentIconBases.Add(iconBase);
		}
	}

    /// <summary>
    /// The index is the slot number 0 to 3. The label reads the name, a space, a language string,
    /// then the amount with no space before it.
    /// </summary>
    public void SetRewardLabel(int _rewardCount, string _rewardName, int _rewardNum)
    {
        rewardItemLabels[_rewardCount].SetActive(true);
        rewardItemName[_rewardCount].text = _rewardName + " " + ed.GetLanguageData("common_name_463") + _rewardNum;
    }

	/// <summary>
	/// Deactivates every pooled icon and moves it out of the visible anchor, so slots SetRewardItem
	/// leaves unfilled stay hidden.
	/// </summary>
	public void ResetRewardIcon()
	{
		foreach( UnitIconBase iconBase in unitIconBases )
		{
			iconBase.gameObject.SetActive(false);
			iconBase.transform.parent = rewardDisableAnchor;
		}

		foreach (PresentIconBase iconBase in presentIconBases)
		{
			iconBase.gameObject.SetActive(false);
			iconBase.transform.parent = rewardDisableAnchor;
		}
	}

    /// <summary>
    /// The present and unit overloads draw on separate pools, so a slot shows whichever pool's icon
    /// was activated for it.
    /// </summary>
    public void SetRewardIcon(int rewardCount, UInt32 id, GameConfig.PresentItemType _type)
    {
        presentIconBases[rewardCount].gameObject.SetActive(true);
        presentIconBases[rewardCount].EditItemData( new PresentItemData( _type, id ) );
		presentIconBases[rewardCount].transform.parent = rewardIconAnchor;
	}

	public void SetRewardIcon(int rewardCount, RewardCommon.Unit rewardData)
	{
		unitIconBases[rewardCount].gameObject.SetActive(true);
		unitIconBases[rewardCount].EditUnitData(rewardData);
		unitIconBases[rewardCount].transform.parent = rewardIconAnchor;
	}

	public void SetRewardItem(InfiniteScrollRewardRankingListItem.RankingReward rankingReward)
	{
		ResetRewardIcon();

		int rankingStart = rankingReward.GetRankingStart(ed.playerParamInfo.usePvPGlobalRankingReward);
		int rankingEnd = rankingReward.GetRankingEnd(ed.playerParamInfo.usePvPGlobalRankingReward);
		// A range shows only when the end is at least 1 and differs from the start: start 4 and
		// end 10 give "4 〜 10", while start 1 and end 1, or an end of 0, give just the start.
		string rankingValueText = rankingEnd >= 1 && rankingStart != rankingEnd ? rankingStart + " 〜 " + rankingEnd : rankingStart.ToString();
		this.rankingValue.text = string.Format(ed.GetLanguageData("common_name_423"), rankingValueText );

		bool jewelIs = false;
		bool coinIs = false;
		bool fpIs = false;
		bool gemNormalIs = false;
		bool gemRareIs = false;
		bool gemsRareIs = false;
		bool unitIs = false;
		bool tambourineIs = false;
		bool lotteryIs = false;
		bool limitedGemIs = false;
		// rewardCount is the next free slot. setRewardUnitStartIndex is still 0 whenever the unit
		// branch is tested, so that test reads the first unit entry only.
		int rewardCount = 0;
		int setRewardUnitStartIndex = 0;

		for (int i = 0; i < 4; i++)
		{
			rewardItemLabels[i].SetActive(false);
		}

		// Each pass places the first category, in the order below, whose flag is still false and
		// whose amount is positive; a pass where none qualifies places nothing. Example: with two
		// valid units, jewel, coin and fp all set, pass 1 fills slots 0 and 1 with units, pass 2
		// the jewel and pass 3 the coin. Pass 4 stops at the slot cap, so fp is not shown.
		for (int i = 0; i < 4; ++i)
		{
			if ( rewardCount >= 4 ) break;

			if ( !unitIs && rankingReward.units[setRewardUnitStartIndex].unitId != 0)
			{
				foreach (RewardCommon.Unit units in rankingReward.units)
				{
					if ( rewardCount >= 4 ) break;

					// Entries with id 0, and units ed.GetUnit returns null for, are skipped
					// without using a slot.
					if (units.unitId == 0) continue;

					Unit userUnit = ed.GetUnit(units.unitId, GameConfig.BattleMode.Normal);

					if (userUnit != null)
					{
						SetRewardIcon(rewardCount, units);
                        SetRewardLabel(rewardCount, ed.GetLanguageData(userUnit.langId), units.unitNum);
						setRewardUnitStartIndex++;
						rewardCount++;
					}
				}
				// Set even when no unit was placed, so this branch never runs twice.
				unitIs = true;
			}
			else if (!tambourineIs && rankingReward.g_ticket_id > 0)
			{
				SetRewardIcon(rewardCount, rankingReward.g_ticket_id, GameConfig.PresentItemType.GashaTicket);
                SetRewardLabel(rewardCount, ed.GetGashaTicketName(rankingReward.g_ticket_id), (int)rankingReward.g_ticket_num);
				tambourineIs = true;
				rewardCount++;
			}
			else if (!lotteryIs && rankingReward.lottery_id > 0)
			{
				SetRewardIcon(rewardCount, rankingReward.lottery_id, GameConfig.PresentItemType.LotteryTicket);
                SetRewardLabel(rewardCount, ed.GetLotteryTicketName(rankingReward.lottery_id), (int)rankingReward.lottery_num);
				lotteryIs = true;
				rewardCount++;
			}
			else if (!jewelIs && rankingReward.jewel > 0)
			{
				SetRewardIcon(rewardCount, 2u, GameConfig.PresentItemType.Jewel);
                SetRewardLabel(rewardCount, ed.GetItemLanguage(2u, 0), (int)rankingReward.jewel);
				jewelIs = true;
				rewardCount++;
			}
			else if (!gemsRareIs && rankingReward.gemSpecial > 0)
			{
				SetRewardIcon(rewardCount, 5u, GameConfig.PresentItemType.Gem_Special);
                SetRewardLabel(rewardCount, ed.GetItemLanguage(5u, 0), (int)rankingReward.gemSpecial);
				gemsRareIs = true;
				rewardCount++;
			}
			else if (!gemRareIs && rankingReward.gemRare > 0)
			{
				SetRewardIcon(rewardCount, 4u, GameConfig.PresentItemType.Gem_Rare);
                SetRewardLabel(rewardCount, ed.GetItemLanguage(4u, 0), (int)rankingReward.gemRare);
				gemRareIs = true;
				rewardCount++;
			}
			else if (!gemNormalIs && rankingReward.gemNormal > 0)
			{
				SetRewardIcon(rewardCount, 3u, GameConfig.PresentItemType.Gem);
                SetRewardLabel(rewardCount, ed.GetItemLanguage(3u, 0), (int)rankingReward.gemNormal);
				gemNormalIs = true;
				rewardCount++;
			}
			else if (!limitedGemIs && rankingReward.gem_limited_id > 0)
			{
				SetRewardIcon(rewardCount, rankingReward.gem_limited_id, GameConfig.PresentItemType.Gem_Limited);
                // Unlike the fixed-id rewards above, both the icon id and the name lookup here
                // depend on gem_limited_id.
                SetRewardLabel(rewardCount, ed.GetItemLanguage(9u, rankingReward.gem_limited_id), (int)rankingReward.gem_limited_num);
				limitedGemIs = true;
				rewardCount++;
			}
			else if (!coinIs && rankingReward.coin > 0)
			{
				SetRewardIcon(rewardCount, 6u, GameConfig.PresentItemType.Coin);
                SetRewardLabel(rewardCount, ed.GetItemLanguage(6u, 0), (int)rankingReward.coin);
				coinIs = true;
				rewardCount++;
			}
			else if (!fpIs && rankingReward.fp > 0)
			{
				SetRewardIcon(rewardCount, 7u, GameConfig.PresentItemType.FriendPoint);
                SetRewardLabel(rewardCount, ed.GetItemLanguage(7u, 0), (int)rankingReward.fp);
				fpIs = true;
				rewardCount++;
			}
		}
		// Enabled only after every filled icon has been moved back under the icon anchor.
		this.grid.enabled = true;
	}
}
