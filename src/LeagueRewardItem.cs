/*
 * Builds one reward card for league, title or ranking rewards: a header, up to five reward icons
 * with text lines, and a window sized to its content. Awake creates five unit icons and five
 * present icons once. SetRewardItem parks all of them under the disabled anchor, then fills slots
 * 0 to 4 in a fixed priority order and moves each used icon to the enabled anchor. The reward type
 * decides whether the title point or subtitle block is shown, which shifts the anchors and grows
 * the window through SetWindowHeight. One frame badge object is shared and moved onto whichever
 * present icon shows a frame.
 */
using System.Collections.Generic;
using Net;
using UnityEngine;

public class LeagueRewardItem : LanguageUtil
{
    public GameObject unitIconBasePrefab;
    public GameObject unitIconTexturePrefab;
    public GameObject unitPresentIconBasePrefab;
    public GameObject leagueRankingFrameBadgePrefab;
    public LeagueRankingFrameBadge leagueRankingFrameBadge;

    public Transform rewardIconAnchor;
    public UIGrid grid;
    public Transform enabledRewardIconAnchor;
    public Transform disabledRewardIconAnchor;
    public Transform rewardLabelAnchor;
    public UILabel rewardValue;
    public GameObject[] rewardItemLabels;
    public UILabel[] rewardItemName;

    public Transform titlePointAnchor;
    public UILabel titlePointValue;
    public Transform subTitleAnchor;
    public UISprite windowFrame;
    public UISprite windowBg;
    public Transform leftParts;
    public Transform rightParts;
    /// <summary>
    /// Pooled icons indexed by reward slot. Each list holds five entries after Awake, and
    /// SetRewardItem fills each slot with either the unit icon or the present icon at that index,
    /// never both.
    /// </summary>
    List<UnitIconBase> unitIconBases = new List<UnitIconBase>();
    List<PresentIconBase> presentIconBases = new List<PresentIconBase>();

    public void Awake()
    {
        // Five matches the slot cap in SetRewardItem. rewardItemLabels and rewardItemName are
        // indexed by the same slots, so each needs at least five entries.
        for (int i = 0; i < 5; i++)
        {
            UnitIconBase unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, enabledRewardIconAnchor);
            unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
            unitIconBases.Add(unitIcon);
        }
        for (int i = 0; i < 5; i++)
        {
            PresentIconBase presentIcon = ResourceManager.CreateObject<PresentIconBase>(unitPresentIconBasePrefab, enabledRewardIconAnchor);
            presentIconBases.Add(presentIcon);
        }
    }


    /// <summary>
    /// Layout base values for SetWindowHeight: each shown reward adds REWARD_OFFSET, and the title
    /// point and subtitle blocks add their own heights.
    /// </summary>
    const int FRAME_BASE_HEIGHT = 240;
    const int BG_BASE_HEIGHT = 220;
    const float PARTS_POSITION = -8f;
    const int REWARD_OFFSET = 30;
    const int TITLE_POINT_HEIGHT = 70;
    const int SUBTITLE_HEIGHT = 80;
    public void SetLeagueRewardItem(InfiniteScrollLeagueLeagueRewardListItem.LeagueLeagueReward reward)
    {
        SetRewardItem(ExternalData.LeagueRewardInfo.RewardType.League, reward);
    }

    public void SetTitleRewardItem(InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward reward)
    {
        SetRewardItem(ExternalData.LeagueRewardInfo.RewardType.Title, reward);
    }

    public void SetRankingRewardItem(InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward reward)
    {
        SetRewardItem(ExternalData.LeagueRewardInfo.RewardType.Ranking, reward);
    }
    
    void SetRewardItem(ExternalData.LeagueRewardInfo.RewardType rewardType, InfiniteScrollLeagueRewardListItemBase.LeagueRewardBase reward)
    {
        // Every icon is hidden and parked first, so icons from a previous reward do not stay
        // visible when this item is reused.
        ResetRewardIcon();
        // Title rewards show the name as is; league and ranking rewards put it into a localized
        // format string.
        switch (rewardType)
        {
            case ExternalData.LeagueRewardInfo.RewardType.Title: rewardValue.text = reward.name; break;
            default: rewardValue.text = string.Format(ed.GetLanguageData("common_name_423"), reward.name); break;
        }
        bool jewelEnabled = false;
        bool coinEnabled = false;
        bool fpEnabled = false;
        bool gemNormalEnabled = false;
        bool gemRareEnabled = false;
        bool gemSpecialEnabled = false;
        bool unitsEnabled = false;
        bool gashaTicketEnabled = false;
        bool lotteryTicketEnabled = false;
        bool frameEnabled = false;
        // num is both the next free slot and the number of rewards shown, and it feeds the window
        // height and icon scale below.
        int num = 0;
        int unitCount = 0;
        for (int i = 0; i < 5; i++)
        {
            rewardItemLabels[i].SetActive(false);
        }
        // Each pass picks the first category in this order that is not yet shown and is present in
        // the reward: units, gasha ticket, lottery ticket, jewel, special, rare and normal gems,
        // coin, friend points, frame. The flags stop a category from being used twice, and num
        // caps the total at five. Example: a reward with two units, coins and a frame fills slots
        // 0 and 1 with units in the first pass, slot 2 with coins and slot 3 with the frame; the
        // last two passes match nothing.
        for (int i = 0; i < 5; i++)
        {
            if (num >= 5)
                break;
            // While units are not yet shown, unitCount is still 0, so this branch checks the first
            // unit entry. It then adds, in one pass, every unit with a non-zero id that GetUnit
            // resolves, up to the five-slot cap.
            if (!unitsEnabled && reward.units[unitCount].unitId != 0)
            {
                for (int j = 0; j < reward.units.Length; j++)
                {
                    if (num >= 5)
                        break;
                    var rewardUnit = reward.units[j];
                    if (rewardUnit.unitId == 0)
                        continue;
                    Unit unit = ed.GetUnit(rewardUnit.unitId);
                    if (unit != null)
                    {
                        SetRewardUnitIcon(num, rewardUnit);
                        SetRewardText(num, ed.GetLanguageData(unit.langId), rewardUnit.unitNum);
                        unitCount += 1;
                        num += 1;
                    }
                }
                unitsEnabled = true;
            }
            else if (!gashaTicketEnabled && reward.g_ticket_id > 0)
            {
                SetRewardPresentIcon(num, reward.g_ticket_id, GameConfig.PresentItemType.GashaTicket);
                SetRewardText(num, ed.GetGashaTicketName(reward.g_ticket_id), (int)reward.g_ticket_num);
                gashaTicketEnabled = true;
                num += 1;
            }
            else if (!lotteryTicketEnabled && reward.lottery_id > 0)
            {
                SetRewardPresentIcon(num, reward.lottery_id, GameConfig.PresentItemType.LotteryTicket);
                SetRewardText(num, ed.GetLotteryTicketName(reward.lottery_id), (int)reward.lottery_num);
                lotteryTicketEnabled = true;
                num += 1;
            }
            else if (!jewelEnabled && reward.jewel > 0)
            {
                // Each currency uses a fixed item id together with its PresentItemType for both
                // the icon and the localized name.
                SetRewardPresentIcon(num, 2, GameConfig.PresentItemType.Jewel);
                SetRewardText(num, ed.GetItemLanguage(2, 0), reward.jewel);
                jewelEnabled = true;
                num++;
            }
            else if (!gemSpecialEnabled && reward.gemSpecial > 0)
            {
                SetRewardPresentIcon(num, 5, GameConfig.PresentItemType.Gem_Special);
                SetRewardText(num, ed.GetItemLanguage(5, 0), reward.gemSpecial);
                gemSpecialEnabled = true;
                num++;
            }
            else if (!gemRareEnabled && reward.gemRare > 0)
            {
                SetRewardPresentIcon(num, 4, GameConfig.PresentItemType.Gem_Rare);
                SetRewardText(num, ed.GetItemLanguage(4, 0), reward.gemRare);
                gemRareEnabled = true;
                num++;
            }
            else if (!gemNormalEnabled && reward.gemNormal > 0)
            {
                SetRewardPresentIcon(num, 3, GameConfig.PresentItemType.Gem);
                SetRewardText(num, ed.GetItemLanguage(3, 0), reward.gemNormal);
                gemNormalEnabled = true;
                num++;
            }
            else if (!coinEnabled && reward.coin > 0)
            {
                SetRewardPresentIcon(num, 6, GameConfig.PresentItemType.Coin);
                SetRewardText(num, ed.GetItemLanguage(6, 0), reward.coin);
                coinEnabled = true;
                num++;
            }
            else if (!fpEnabled && reward.fp > 0)
            {
                SetRewardPresentIcon(num, 7, GameConfig.PresentItemType.FriendPoint);
                SetRewardText(num, ed.GetItemLanguage(7, 0), reward.fp);
                fpEnabled = true;
                num++;
            }
            else if (!frameEnabled && reward.frame_id > 0)
            {
                // Frames use the overload that also attaches the shared frame badge to this slot's
                // icon.
                SetRewardPresentIcon(num, reward.frame_id);
                uint leagueRankingFrameName = reward.frame_id;
                // A frame id missing from leagueRankingFrameNameList takes its name from the entry
                // under key 0; the count shown is always 1.
                if(!GameConfig.leagueRankingFrameNameList.ContainsKey(leagueRankingFrameName))
                    leagueRankingFrameName = 0;
                SetRewardText(num, ed.GetLanguageData(GameConfig.leagueRankingFrameNameList[leagueRankingFrameName]));
                frameEnabled = true;
                num++;
            }
        }
        bool titlePointEnabled = false;
        bool subTitleEnabled = false;
        switch (rewardType)
        {
            case ExternalData.LeagueRewardInfo.RewardType.League: break;
            case ExternalData.LeagueRewardInfo.RewardType.Title: titlePointEnabled = true; break;
            case ExternalData.LeagueRewardInfo.RewardType.Ranking: subTitleEnabled = true; break;
        }
        titlePointAnchor.gameObject.SetActive(titlePointEnabled);
        subTitleAnchor.gameObject.SetActive(subTitleEnabled);
        // Example: a Title reward moves the icon and subtitle anchors to y = -70 and the label
        // anchor to -70. A Ranking reward leaves both at 0 and moves the label anchor to -80. A
        // League reward leaves all three at 0.
        float titlePointOffsetY = (titlePointEnabled ? -TITLE_POINT_HEIGHT : 0);
        float subTitleOffsetY = (subTitleEnabled ? -SUBTITLE_HEIGHT : 0);
        rewardIconAnchor.localPosition = rewardIconAnchor.localPosition.SetY(titlePointOffsetY);
        subTitleAnchor.localPosition = subTitleAnchor.localPosition.SetY(titlePointOffsetY);
        rewardLabelAnchor.localPosition = rewardLabelAnchor.localPosition.SetY(titlePointOffsetY + subTitleOffsetY);
        SetWindowHeight(num, titlePointEnabled, subTitleEnabled);
        // Up to four rewards keep scale 1 and 150-wide cells; five rewards use 0.9 and 120. The
        // scale is set on all pooled icons, hidden ones included.
        float unitSize = num <= 4 ? 1f : 0.9f ;
        for(int index = 0; index < 5; index++)
        {
            unitIconBases[index].transform.localScale = Vector3.one * unitSize;
            presentIconBases[index].transform.localScale = Vector3.one * unitSize;
        }
        grid.cellWidth = num <= 4 ? 150 : 120;
        grid.enabled = true;
    }

    void ResetRewardIcon()
    {
        foreach (var unitIconBase in unitIconBases)
        {
            unitIconBase.gameObject.SetActive(false);
            unitIconBase.transform.parent = disabledRewardIconAnchor;
        }
        foreach (var presentIconBase in presentIconBases)
        {
            presentIconBase.gameObject.SetActive(false);
            presentIconBase.transform.parent = disabledRewardIconAnchor;
        }
        // The badge is null until the first frame reward creates it, unless it was assigned
        // beforehand.
        if (leagueRankingFrameBadge != null)
        {
            leagueRankingFrameBadge.gameObject.SetActive(false);
        }
    }

    void SetRewardUnitIcon(int index, RewardCommon.Unit rewardUnit)
    {
        unitIconBases[index].gameObject.SetActive(true);
        unitIconBases[index].EditUnitData(rewardUnit);
        // Moving the icon back from the disabled anchor makes it part of the shown rewards again.
        unitIconBases[index].transform.parent = enabledRewardIconAnchor;
    }

    void SetRewardPresentIcon(int index, uint id, GameConfig.PresentItemType type)
    {
        presentIconBases[index].gameObject.SetActive(true);
        presentIconBases[index].EditItemData(new PresentItemData(type, id));
        presentIconBases[index].transform.parent = enabledRewardIconAnchor;
    }
    
    void SetRewardPresentIcon(int index, uint _frameId)
    {
        presentIconBases[index].gameObject.SetActive(true);
        presentIconBases[index].EditItemData(_frameId);
        presentIconBases[index].transform.parent = enabledRewardIconAnchor;
        // The badge is created once, under the first frame icon. Later frame rewards reactivate it
        // and move it under the current slot's icon, keeping its local transform.
        if (leagueRankingFrameBadge == null)
        {
            leagueRankingFrameBadge = ResourceManager.CreateObject<LeagueRankingFrameBadge>(leagueRankingFrameBadgePrefab, presentIconBases[index].transform);
        }
        else
        { 
            leagueRankingFrameBadge.gameObject.SetActive(true);
            leagueRankingFrameBadge.transform.SetParent(presentIconBases[index].transform, false);
        } 
    }

    void SetRewardText(int index, string rewardName, int rewardNum)
    {
        rewardItemLabels[index].SetActive(true);
        // The line joins the name, a space, a localized text and the count, for example the unit
        // name followed by that text and 3.
        rewardItemName[index].text = rewardName + " " + ed.GetLanguageData("common_name_463") + rewardNum;
    }

    void SetRewardText(int index, string rewardName)
    {
        rewardItemLabels[index].SetActive(true);
        rewardItemName[index].text = rewardName + " " + ed.GetLanguageData("common_name_463") + 1;
    }

    /// <summary>
    /// Example: three rewards with the title point shown give an offset of 30*3 + 70 = 160. The
    /// frame becomes 400 high, the background 380, and both side parts move to y = -168.
    /// </summary>
    public void SetWindowHeight(int rewardNum, bool enabledTitlePoint, bool enabledSubTitle)
    {
        int offset = REWARD_OFFSET * rewardNum + (enabledTitlePoint ? TITLE_POINT_HEIGHT : 0) + (enabledSubTitle ? SUBTITLE_HEIGHT : 0);
        windowFrame.height = FRAME_BASE_HEIGHT + offset;
        windowBg.height = BG_BASE_HEIGHT + offset;
        leftParts.localPosition = leftParts.localPosition.SetY(PARTS_POSITION - offset);
        rightParts.localPosition = rightParts.localPosition.SetY(PARTS_POSITION - offset);
    }
}
