/*
 * Fills one row of a mission list from a mission's data and switches which of the row's three
 * panels is shown. SetState is the entry point. It writes the labels, sub-mission lamps and
 * category tint, then calls SetDropComplete for the drop badges and SetMissionRule for the rule
 * icons, and stores the limited-play info that SetRemainTime later reads. SetRemainTime therefore
 * does nothing until SetState has stored non-null info and shown the lock banner. ModeChange does
 * not depend on the mission data and only toggles the Main, Sub and Reward panels with their alpha
 * tweens.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using CYSAREX;
using UnityEngine;

public class MissionListItem : LanguageUtil
{
    /// <summary>
    /// Widgets for one sub-mission lamp. SetState indexes SubMissionDataList by sub-mission
    /// position and sets both sprite names on each entry.
    /// </summary>
    [Serializable]
    public class SubMissionData
    {
        public UILabel missionTitle;
        public UISprite missionSprite;
        public UISprite missionBgSprite;
    }

    /// <summary>
    /// Widgets for the limited-play counter. SetState toggles the root object and the lock banner
    /// and writes the count, and SetRemainTime writes the reset countdown.
    /// </summary>
    [Serializable]
    public class LimitedTimes
    {
        public GameObject limitedTimes;

        public UILabel remainCount;

        public GameObject lockBanner;

        public UILabel remainResetTime;
    }

    /// <summary>
    /// Picks the panel that ModeChange enables; each value maps to one of MainPanel, SubPanel and
    /// RewardPanel.
    /// </summary>
    public enum MissionListViewMode
    {
        Main,
        Sub,
        Reward
    }

    public UILabel id;
    public UILabel stageLabel;
    public UILabel name;
    public UILabel stamina;
    public GameObject newMark;
    public GameObject clearMark;
    public GameObject beginnerMark;
    public GameObject TimeObject;
    public List<GameObject> bgs;
    public GameObject parfect;

    /// <summary>
    /// Indexed by the clamped mission difficulty. SetState disables every entry, and only Event and
    /// Trial stages then enable one.
    /// </summary>
    public List<UITexture> rankTextures = new List<UITexture>();

    public List<UILabel> campaigns = new List<UILabel>();

    public UIPanel MainPanel;
    public UIPanel SubPanel;
    public UIPanel RewardPanel;
    public TweenAlpha MainPanelAlpha;
    public TweenAlpha SubPanelAlpha;
    public TweenAlpha RewardPanelAlpha;
    public UILabel timeLavel;
    public UISprite itemBg;
    public UISprite itemFude;
    public UISprite itemAlpha;
    public UISprite itemCloud;

    /// <summary>
    /// Optional lamp sprites. SetState writes them only when this list is non-empty, while it
    /// writes SubMissionDataList on every sub-mission.
    /// </summary>
    public List<UISprite> SubMissionSprites;
    public List<UISprite> SubMissionBgSprites;
    public List<SubMissionData> SubMissionDataList;
    public GameObject staminaParent;
    public GameObject rankParent;

    public CommonMissionSpacialRewardItems missionSpacialRewardItems;

    public Transform dropNormalRoot;
    public Transform dropLuckRoot;
    public Transform dropBgRoot;
    public UISprite dropNormalCheckSprite;
    public UISprite dropLuckCheckSprite;
    public UILabel dropCompleteNormalLabel;
    public UILabel dropCompleteLuckLabel;
    public GameObject dropCompletePerfect;

    /// <summary>
    /// Pool of rule icons, created lazily on the first SetState call with three slots from the
    /// MissionRule prefab.
    /// </summary>
    public DataObjectPoolList<MissionRuleIcon> ruleList;
    public UIGrid ruleRoot;
    public LimitedTimes limitedTimes;
    /// <summary>
    /// Set by SetState on every call, to null as well; SetRemainTime reads it to decide whether to
    /// run at all.
    /// </summary>
    private ExternalData.LimitedMissionInfo limitedMissionInfo;

    public virtual void Start()
    {
    }

    /// <summary>
    /// Refreshes the daily reset countdown and unlocks the row once the reset time has passed. It
    /// returns early unless the lock banner is showing, SetState stored non-null info, and that
    /// info resets by day. The passed collider is re-enabled when the row unlocks.
    /// </summary>
    public void SetRemainTime(BoxCollider _collider, ExternalData.LimitedMissionInfo _limitedMissionInfo)
    {
        if (!limitedTimes.lockBanner.activeSelf || limitedMissionInfo == null)
        {
            return;
        } 
        if (limitedMissionInfo.resetType != ExternalData.LimitedMissionInfo.ResetType.Day)
        {
            return;
        }

        // The countdown is computed and shown only when CanResetUntilED holds; otherwise the label
        // is hidden and nothing else changes.
        if (_limitedMissionInfo.CanResetUntilED())
        {
            limitedTimes.remainResetTime.enabled = true;
            // CalculateTimeLimit is called before timeLimit is read. The text has two lines: a
            // heading string, then a format string filled with timeLimit's hours, minutes and
            // seconds.
            _limitedMissionInfo.CalculateTimeLimit();
            StringBuilder stringBuilder = CYSAREX.Utility.getBuilderInstance();
            stringBuilder.AppendLine(ed.GetLanguageData("system_934"));
            stringBuilder.Append(string.Format(ed.GetLanguageData("system_935"), _limitedMissionInfo.timeLimit.Hours, _limitedMissionInfo.timeLimit.Minutes, _limitedMissionInfo.timeLimit.Seconds));
            limitedTimes.remainResetTime.text = stringBuilder.ToString();
            // Past the reset time the banner is hidden, which also makes the guard at the top
            // return on later calls.
            if (_limitedMissionInfo.isOverResetTime() && _limitedMissionInfo != null)
            {
                _collider.enabled = true;
                limitedTimes.lockBanner.SetActive(false);
                StringBuilder countBuilder = CYSAREX.Utility.getBuilderInstance();
                countBuilder.Append(ed.GetLanguageData("system_940"));
                countBuilder.Append(" ");
                countBuilder.Append(ed.GetLanguageData("common_name_775"));
                // Here the count label is rebuilt with limitedCount as both format arguments,
                // while SetState passes count and limitedCount.
                limitedTimes.remainCount.text = string.Format(countBuilder.ToString(), _limitedMissionInfo.limitedCount, _limitedMissionInfo.limitedCount);
            }
        }
        else
        {
            limitedTimes.remainResetTime.enabled = false;
        }
    }

    private void End()
    {
    }

    /// <summary>
    /// Populates the whole row for one mission. A null _limitedMissionInfo hides the limited-play
    /// block, and every campaign label is hidden.
    /// </summary>
    public virtual void SetState(bool _new, bool _clear, uint _stageId, uint _publicStageId, uint _missionId, MissionInfo _missionInfo, ExternalData.LimitedMissionInfo _limitedMissionInfo = null, List<uint> _campaigns = null)
    {
        newMark.SetActive(_new);
        clearMark.SetActive(_clear);
        // The stage category drives the id format here and the tint, rank texture and rule icons
        // further down.
        GameConfig.StageCategory stageCategory = ed.GetStageCategoryId((int)_stageId);
        if (id != null)
        {
            // Side-story stages show the bare mission public id and replace the stage label text.
            // Other categories get a zero-padded stage-mission pair: public stage 3 and mission 7
            // give " 03-07".
            if (stageCategory == GameConfig.StageCategory.SideStory || stageCategory == GameConfig.StageCategory.SideStoryHard)
            {
                id.text = string.Format("{0}", _missionInfo.publicID);
                stageLabel.text = ed.GetLanguageData("common_name_797");
            }
            else
            {
                id.text = string.Format(" {0:D2}-{1:D2}", _publicStageId, _missionInfo.publicID);
            }
        }

        if (name != null)
        {
            name.text = ed.GetLanguageData(_missionInfo.langMissionTitleId);
        }

        if (stamina != null)
        {
            // During a half-stamina campaign the cost is halved and floored (15 becomes 7) and
            // wrapped in an NGUI color tag.
            if (ed.IsStaminaHalfCampaign(_stageId))
            {
                stamina.text = string.Format("[9DCCE0]{0}[-]", Mathf.FloorToInt(_missionInfo.stamina / 2f));
            }
            else
            {
                stamina.text = string.Format(" {0}", _missionInfo.stamina);
            }
        }

        missionSpacialRewardItems.Initialize(_missionId, _missionInfo);
        List<bool> clearedSubMissions = new List<bool>();
        // Each sub-mission gets a numbered lamp sprite plus an on or off background. For example,
        // a cleared first sub-mission gets "submission_lamp_number01_on".
        for (int i = 0; i < _missionInfo.subMission.Count; i++)
        {
            SubMissionInfo subMissionInfo = _missionInfo.subMission[i];
            bool isClear = ed.IsSubMissionClear(_missionId, subMissionInfo.id);
            string spriteName = string.Format("submission_lamp_number{0:D2}_{1}", i + 1, (isClear) ? "on" : "off");
            string bgSpriteName = string.Format("submission_lamp_bg_{0}", (isClear) ? "on" : "off");
            if (SubMissionSprites.Count > 0)
            {
                SubMissionSprites[i].spriteName = spriteName;
                SubMissionBgSprites[i].spriteName = bgSpriteName;
            }
            SubMissionDataList[i].missionSprite.spriteName = spriteName;
            SubMissionDataList[i].missionBgSprite.spriteName = bgSpriteName;
            if (isClear)
            {
                // Only cleared entries are added, so the list's count is the number of cleared
                // sub-missions.
                clearedSubMissions.Add(isClear);
            }
        }
        // The perfect mark shows when at least three sub-missions are cleared.
        parfect.SetActive(clearedSubMissions.Count >= 3);
        foreach (UILabel campaign in campaigns)
        {
            campaign.gameObject.SetActive(false);
        }
        // The time object is hidden and the id and stage labels are re-enabled here. The Event and
        // Trial branches below disable them, and categories outside the switch change nothing.
        TimeObject.SetActive(false);
        id.enabled = true;
        stageLabel.enabled = true;
        // Difficulty is clamped to the range 0 through the rank name count. A negative difficulty
        // gives 0, which also hides rankParent below.
        int rankIndex = Mathf.Clamp(_missionInfo.difficulty, 0, GameConfig.missionRankNameList.Count);
        for (int j = 0; j < rankTextures.Count; j++)
        {
            rankTextures[j].enabled = false;
        }
        // Each listed category sets its own tint on the four item sprites. Event and Trial also
        // hide the id and stage labels and enable the rank texture for the difficulty. Other
        // categories leave the tint unchanged.
        switch (stageCategory)
        {
        case GameConfig.StageCategory.Story:
        case GameConfig.StageCategory.SideStory:
            itemBg.color = new Color(0.45882353f, 0.5764706f, 0.27450982f);
            itemFude.color = new Color(0.8f, 0.93333334f, 0.6f);
            itemAlpha.color = new Color(0.13333334f, 0.26666668f, 0.06666667f);
            itemCloud.color = new Color(0.60784316f, 0.6901961f, 0.4117647f);
            break;
        case GameConfig.StageCategory.StoryHard:
        case GameConfig.StageCategory.SideStoryHard:
            itemBg.color = new Color(0.69803923f, 0.2901961f, 0.24313726f);
            itemFude.color = new Color(0.96862745f, 0.6156863f, 0.59607846f);
            itemAlpha.color = new Color(0.45882353f, 0.20784314f, 0.14901961f);
            itemCloud.color = new Color(0.8156863f, 0.48235294f, 0.45882353f);
            break;
        case GameConfig.StageCategory.Event:
            id.enabled = false;
            stageLabel.enabled = false;
            rankTextures[rankIndex].enabled = true;
            itemBg.color = new Color(0.8117647f, 0.68235296f, 0.14509805f);
            itemFude.color = new Color(1f, 0.9843137f, 0.6745098f);
            itemAlpha.color = new Color(0.65882355f, 0.4862745f, 0.08627451f);
            itemCloud.color = new Color(0.9098039f, 0.8666667f, 0.48235294f);
            break;
        case GameConfig.StageCategory.Trial:
            id.enabled = false;
            stageLabel.enabled = false;
            rankTextures[rankIndex].enabled = true;
            itemBg.color = new Color(0.34901962f, 0.57254905f, 0.5882353f);
            itemFude.color = new Color(0.6f, 0.81960785f, 0.93333334f);
            itemAlpha.color = new Color(0.06666667f, 0.24705882f, 0.26666668f);
            itemCloud.color = new Color(0.5803922f, 0.75686276f, 0.7764706f);
            break;
        }
        // The stamina block is hidden for zero-cost missions, and the rank block is hidden when
        // the clamped difficulty is 0.
        staminaParent.SetActive(_missionInfo.stamina > 0);
        rankParent.SetActive(rankIndex > 0);
        SetDropComplete(_missionId, _missionInfo);
        if (ruleList == null)
        {
            ruleList = new DataObjectPoolList<MissionRuleIcon>(ruleRoot.gameObject, "Prefabs/Mission/MissionRule", 3);
        }
        SetMissionRule(stageCategory, _stageId, _missionInfo);
        limitedMissionInfo = _limitedMissionInfo;
        if (_limitedMissionInfo == null)
        {
            limitedTimes.limitedTimes.SetActive(false);
        }
        else
        {
            limitedTimes.limitedTimes.SetActive(true);
            StringBuilder stringBuilder = CYSAREX.Utility.getBuilderInstance();
            stringBuilder.Append(ed.GetLanguageData("system_940"));
            stringBuilder.Append(" ");
            stringBuilder.Append(ed.GetLanguageData("common_name_775"));
            // The two language strings joined by a space act as one format string, filled with the
            // current count and the limit.
            limitedTimes.remainCount.text = string.Format(stringBuilder.ToString(), _limitedMissionInfo.count, _limitedMissionInfo.limitedCount);
            // When the mission can't be challenged, the lock banner shows. The countdown label is
            // enabled only for daily resets, and SetRemainTime then fills it.
            if (_limitedMissionInfo.CanChallenge())
            {
                limitedTimes.lockBanner.SetActive(false);
            }
            else
            {
                limitedTimes.lockBanner.SetActive(true);
                if (limitedMissionInfo.resetType == ExternalData.LimitedMissionInfo.ResetType.Day)
                {
                    limitedTimes.remainResetTime.enabled = true;
                }
                else
                {
                    limitedTimes.remainResetTime.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Shows how many of the mission's drop rewards have been obtained, with normal and luck drops
    /// counted separately, plus a perfect mark when every shown kind is complete. Normal progress
    /// is the number of true flags in the saved drop data against the number of non-zero drop
    /// units. Luck progress is 0 or 1 out of 1. A null missionDropComplete is replaced by a new
    /// default instance, and missing saved data counts as nothing obtained.
    /// </summary>
    private void SetDropComplete(uint missionId, MissionInfo missionInfo)
    {
        MissionDropCompleteInfo dropCompleteInfo = missionInfo.missionDropComplete ?? new MissionDropCompleteInfo();
        int normalClearCount = 0;
        int luckClearCount = 0;
        ExternalData.DropCompleteData dropCompleteData = ed.GetMissionDropCompleteData(missionId);
        if (dropCompleteData != null)
        {
            bool[] dropNormalFlagArray = dropCompleteData.GetDropNormalFlagArray();
            foreach (bool dropFlag in dropNormalFlagArray)
            {
                if (dropFlag)
                {
                    normalClearCount++;
                }
            }
            luckClearCount = ((!dropCompleteData.drop_luck_flag) ? 0 : 1);
        }
        int normalDropCount = 0;
        for (int j = 0; j < dropCompleteInfo.dropUnits.Length; j++)
        {
            if (dropCompleteInfo.dropUnits[j] != 0)
            {
                normalDropCount++;
            }
        }
        bool hasNormalDrop = normalDropCount > 0;
        bool hasLuckDrop = dropCompleteInfo.luckDropRewards.Count > 0;
        // Completion needs an exact count match. For example, units {5, 0, 9} give 2 drops, and
        // two true flags give 2/2 and a checked sprite.
        bool isNormalComplete = normalDropCount == normalClearCount;
        bool isLuckComplete = luckClearCount == 1;
        bool active = false;
        dropNormalRoot.gameObject.SetActive(hasNormalDrop);
        dropLuckRoot.gameObject.SetActive(hasLuckDrop);
        dropBgRoot.gameObject.SetActive(hasNormalDrop || hasLuckDrop);
        // When both kinds are present they sit side by side at x = -30 and x = 30, and a single
        // kind is centered at x = 0. With neither kind, active stays false and no perfect mark
        // shows.
        if (hasNormalDrop && hasLuckDrop)
        {
            dropNormalRoot.localPosition = new Vector3(-30f, -6f, 0f);
            dropLuckRoot.localPosition = new Vector3(30f, -6f, 0f);
            active = (isNormalComplete && isLuckComplete);
        }
        else if (hasNormalDrop && !hasLuckDrop)
        {
            dropNormalRoot.localPosition = new Vector3(0f, -6f, 0f);
            active = isNormalComplete;
        }
        else if (!hasNormalDrop && hasLuckDrop)
        {
            dropLuckRoot.localPosition = new Vector3(0f, -6f, 0f);
            active = isLuckComplete;
        }
        if (hasNormalDrop)
        {
            dropCompleteNormalLabel.text = string.Format("{0}/{1}", normalClearCount, normalDropCount);
            // MakePixelPerfect resizes the sprite to its new image after the name changes.
            dropNormalCheckSprite.spriteName = GameConfig.dropCompleteSpriteName[((!isNormalComplete) ? GameConfig.DropCompleteSpriteType.NormalMissionUncheck : GameConfig.DropCompleteSpriteType.NormalMissionCheck)];
            dropNormalCheckSprite.MakePixelPerfect();
        }
        if (hasLuckDrop)
        {
            dropCompleteLuckLabel.text = string.Format("{0}/1", luckClearCount);
            dropLuckCheckSprite.spriteName = GameConfig.dropCompleteSpriteName[((!isLuckComplete) ? GameConfig.DropCompleteSpriteType.LuckUncheck : GameConfig.DropCompleteSpriteType.LuckCheck)];
            dropLuckCheckSprite.MakePixelPerfect();
        }
        dropCompletePerfect.SetActive(active);
    }

    /// <summary>
    /// Rebuilds the rule icons. Every pooled icon is disabled, one is enabled per sprite name from
    /// GetMissionRuleSprite, and the grid is repositioned. With no rule sprites it returns right
    /// after disabling, so the grid is not repositioned.
    /// </summary>
    private void SetMissionRule(GameConfig.StageCategory category, uint stageId, MissionInfo missionInfo)
    {
        foreach (MissionRuleIcon ruleIcon in ruleList.ObjectPoolList)
        {
            ruleIcon.SetDisable();
        }
        ExternalData externalData = SingleObject<ExternalData>.instance;
        StageData stageData = externalData.GetStageData(category, (int)stageId);
        List<string> missionRuleSprite = GetMissionRuleSprite(stageData, missionInfo);
        if (!missionRuleSprite.Any())
        {
            return;
        }
        for (int i = 0; i < missionRuleSprite.Count; i++)
        {
            MissionRuleIcon missionRuleIcon = ruleList.FindSlot(i);
            if (missionRuleIcon == null)
            {
                missionRuleIcon = ruleList.FindEntityPool();
            }
            ruleList.FindEntityPool().SetEnable(missionRuleSprite[i]);
        }
        ruleRoot.Reposition();
    }

    /// <summary>
    /// Puts the stage's play-mode sprite first when one exists, followed by the mission's own rule
    /// sprites.
    /// </summary>
    private List<string> GetMissionRuleSprite(StageData stageData, MissionInfo missionInfo)
    {
        List<string> list = new List<string>();
        string playModeSpriteName = StageEnum.GetPlayModeSpriteName(stageData);
        if (!string.IsNullOrEmpty(playModeSpriteName))
        {
            list.Add(playModeSpriteName);
        }
        list.AddRange(MissionEnum.GetMissionRuleSpriteName(missionInfo).ToArray());
        return list;
    }

    /// <summary>
    /// Enables exactly one of the three panels and plays its alpha tween in reverse, while the
    /// other two tweens play forward. A value outside the three enum members changes nothing.
    /// </summary>
    public void ModeChange(MissionListViewMode mode)
    {
        switch (mode)
        {
        case MissionListViewMode.Main:
            MainPanel.enabled = true;
            MainPanelAlpha.PlayReverse();
            SubPanel.enabled = false;
            SubPanelAlpha.PlayForward();
            RewardPanel.enabled = false;
            RewardPanelAlpha.PlayForward();
            break;
        case MissionListViewMode.Sub:
            MainPanel.enabled = false;
            MainPanelAlpha.PlayForward();
            SubPanel.enabled = true;
            SubPanelAlpha.PlayReverse();
            RewardPanel.enabled = false;
            RewardPanelAlpha.PlayForward();
            break;
        case MissionListViewMode.Reward:
            MainPanel.enabled = false;
            MainPanelAlpha.PlayForward();
            SubPanel.enabled = false;
            SubPanelAlpha.PlayForward();
            RewardPanel.enabled = true;
            RewardPanelAlpha.PlayReverse();
            break;
        }
    }
}
