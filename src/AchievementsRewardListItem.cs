/*
 * Fills and maintains one row of an achievement reward list. SetData stores the reward, then sets
 * the formatted title, a percentage bar, the new mark, the completion stamp, one reward icon via
 * SetRewardItem, and whether the time labels show. LateUpdate reads that stored reward, so it
 * relies on SetData having run whenever timeLabel is active. Each frame it rewrites the remaining
 * time and, once the end date has passed, calls close. Reward icon objects are created on the
 * first SetData and reused afterwards; later calls only switch their parents on and off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;


public class AchievementsRewardListItem : LanguageUtil {
    #region Constant

    /// <summary>
    /// Compared with the master category: daily entries use dated progress and dated keys, and both
    /// daily and milestone entries can show a timer.
    /// </summary>
    private const int DAILY_CATEGORY = 5;
    private const int MILESTONE_CATEGORY = 9;
    /// <summary>
    /// Compared with ed.transitParam.to; timers can appear only when the two are equal.
    /// </summary>
    private const uint TRANSIT_ACHIEVEMENTS = 3602u;

    #endregion


    #region Variable
    private InfiniteScrollAchievementsRewardListItem.AchievementsReward achievementsReward;
    /// <summary>
    /// -1 marks the background width as not yet captured; SetData records it once so it can be
    /// restored after being shrunk to 100.
    /// </summary>
    private int defaultProgressBgWidth = -1;
    #endregion

    #region Public
    public GameObject debugLabelPrefab = null;

    public UILabel achievementsTitle;

    public UILabel progressLabel;
    public UISprite progressSprite;
    public UISprite progressBar;
    public UISprite progressBg;
    public UILabel timeLabel;
    public UILabel expirationDateLabel;
    public GameObject presentItemPrefab = null;
    public GameObject unitIconBasePrefab = null;
    public GameObject unitIconTexturePrefab = null;
    public UISprite stamp;
    public GameObject newMark;

    public Transform presentUnitIconParent = null;
    public Transform presentItemIconParent = null;

    private PresentIconBase bonusItemIconBase = null;
    private UnitIconBase bonusUnitIconBase = null;

    #endregion


    #region Virtual

    /// <summary>
    /// Created only when missing, so repeated SetData calls reuse the same icons; the unit icon
    /// gets its texture object as a child.
    /// </summary>
    private void CreateRewardIcon()
    {
        if (bonusUnitIconBase == null)
        {
            bonusUnitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, presentUnitIconParent);
            bonusUnitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, bonusUnitIconBase.transform);
        }

        if (bonusItemIconBase == null)
        {
            bonusItemIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemPrefab, presentItemIconParent);
        }
    }


    public void SetData(InfiniteScrollAchievementsRewardListItem.AchievementsReward _achievementsReward)
    {
        try {
            // Stored for LateUpdate, UpdateTimeText and IsCloseDateTime.
            achievementsReward = _achievementsReward;

            string titleText = ed.GetLanguageData(achievementsReward.achievementsData.languageTitleId);
            // The language text acts as a format string, with value1 and value2 filling its {0}
            // and {1} slots.
            achievementsTitle.text = string.Format(titleText, achievementsReward.achievementsData.value1, achievementsReward.achievementsData.value2);

            CreateRewardIcon();

            // 達成済みかを判定.
            float perProgress = 0;

            int fixedProgress = 0;
            int targetProgress = 0;

            bool isTargetCheck = false;



            List<AchievementData> achievementList = ed.u_achievementList;

            // First user entry with this id; with none, progress stays 0.
            AchievementData achievementData = achievementList.Find(data => ((long)data.achievement_id) == _achievementsReward.achievementsData.id);

            if (achievementData != null)
            {
                // Daily entries count only when ExistsProgress is set and an entry matches both id
                // and daily_date; other categories take the counter of the first id match.
                if (_achievementsReward.achievementsData.category == DAILY_CATEGORY)
                {
                    if (_achievementsReward.ExistsProgress) {
                        AchievementData achievementData2 = achievementList.Find(data => ((long)data.achievement_id) == _achievementsReward.achievementsData.id && data.daily_date == _achievementsReward.achievementKeyData.daily_date);
                        if (achievementData2 != null) {
                            fixedProgress = (int)achievementData2.counter;
                        }
                    }
                }
                else
                {
                    fixedProgress = (int)achievementData.counter;
                }
            }
            targetProgress = ed.GetTargetProgressNumber(_achievementsReward.achievementsData.id);
            // Clamping caps over-counted progress at the target and raises negatives to 0.
            fixedProgress = Mathf.Clamp(fixedProgress, 0, targetProgress);
            perProgress = (float)fixedProgress / targetProgress;

            // Truncates to whole percent: 7 of 9 is 0.777..., floored to 0.77 and shown as 77%.
            // Only a count equal to the target reaches 1 and the completed text.
            perProgress = Mathf.Floor(perProgress * 100f) / 100f;

            if (perProgress >= 1f)
            {
                isTargetCheck = true;

                progressLabel.color = Color.yellow;
                progressLabel.text = ed.GetLanguageData("system_576");
            }
            else
            {
                progressLabel.text = string.Format("{0}%", (perProgress * 100f));
            }
            
            // The fill sprite is scaled on x by the truncated fraction, so its length matches the
            // shown percentage.
            progressSprite.transform.localScale = new Vector3(perProgress, 1f);

            // 新規判定用.
            bool isNew = false;
            // The received check and new-mark lookup use the dated key for daily entries, and the
            // master id with a fixed date string for the rest. Received rewards never show the new
            // mark.
            if (!ed.IsReceiveAchievement(
                _achievementsReward.achievementsData.category == DAILY_CATEGORY ?
                    new Net.AchievementKeyData(_achievementsReward.achievementKeyData.achievement_id, _achievementsReward.achievementKeyData.daily_date) :
                    new Net.AchievementKeyData((uint)_achievementsReward.achievementsData.id, "0000-00-00")
                ))
            {
                if (_achievementsReward.achievementsData.category == DAILY_CATEGORY)
                {
                    isNew = !ed.userInfo.IsSawDailyAchievements(
                        new Net.AchievementKeyData(_achievementsReward.achievementKeyData.achievement_id, _achievementsReward.achievementKeyData.daily_date).daily_date,
                        new Net.AchievementKeyData(_achievementsReward.achievementKeyData.achievement_id, _achievementsReward.achievementKeyData.daily_date).achievement_id
                        );
                }
                else
                {
                    isNew = !ed.userInfo.IsSawAchievements(
                        new Net.AchievementKeyData((uint)_achievementsReward.achievementsData.id, "0000-00-00").achievement_id
                        );
                }
            }

            newMark.SetActive(isNew);

            // Stampを表示
            stamp.enabled = isTargetCheck;

            if (_achievementsReward.achievementsData.rewardData != null)
            {
                SetRewardItem(_achievementsReward.achievementsData);
            }

            // 時間表示するフラグ
            bool isOverTimer = false;
            bool isShowTimer = false;

            if (_achievementsReward.achievementsData.category == MILESTONE_CATEGORY ||
                _achievementsReward.achievementsData.category == DAILY_CATEGORY)
            {
                isOverTimer = true;
            }

            // Captured on the first call only and restored on every call, since a completed timed
            // row shrinks it to 100 and the row can be filled again.
            if (defaultProgressBgWidth < 0) defaultProgressBgWidth = progressBg.width;
            progressBar.enabled = true;
            progressSprite.enabled = true;
            progressBg.width = defaultProgressBgWidth;

            // Timers show only for daily or milestone rows under a matching transit target; a
            // completed one also swaps the bar for the expiration label over a 100-wide
            // background.
            if (ed.transitParam.to == TRANSIT_ACHIEVEMENTS)
            {
                if (isOverTimer)
                {
                    isShowTimer = true;
                    if (isTargetCheck)
                    {
                        progressBar.enabled = false;
                        progressSprite.enabled = false;
                        progressBg.width = 100;
                    }
                }
            }

            timeLabel.gameObject.SetActive(isShowTimer);
            // The expiration label needs both the timer and a full progress count.
            expirationDateLabel.gameObject.SetActive(isShowTimer && isTargetCheck);
        }
        catch (UnityException) {
        }
    }



    // 残り時間の更新.
    private void UpdateTimeText()
    {
        // Counts down to edDate by default; a completed entry with progress switches to its
        // receiving expiry date when one exists.
        DateTime edDate = achievementsReward.edDate;

        bool isCompleteAchievementsReward = false;
        if (achievementsReward.ExistsProgress)
        {
            isCompleteAchievementsReward = ed.IsCompleteAchievement(achievementsReward.achievementKeyData);
            if (isCompleteAchievementsReward)
            {
                AchievementKeyData achievementKeyData = new AchievementKeyData(achievementsReward.achievementKeyData.achievement_id, achievementsReward.achievementKeyData.daily_date);

                DateTime? receivingExpiryDate = ed.GetReceivingExpiryDate(achievementKeyData);
                if (receivingExpiryDate != null)
                {
                    edDate = (DateTime)receivingExpiryDate;
                }
            }
        }

        // An incomplete daily entry counts down instead to 23:59:59 of the current day, taken from
        // TimeUtility.GetNow.
        if (achievementsReward.achievementsData.category == DAILY_CATEGORY && !isCompleteAchievementsReward)
        {
            DateTime resetDt = new DateTime(TimeUtility.GetNow().Year, TimeUtility.GetNow().Month, TimeUtility.GetNow().Day, 23, 59, 59);
            edDate = resetDt;
        }

        timeLabel.text = ed.GetRemainTime(edDate);
    }

    /// <summary>
    /// Picks the end date like UpdateTimeText but without the daily end-of-day override, so an
    /// incomplete daily row closes by edDate, not midnight.
    /// </summary>
    private bool IsCloseDateTime()
    {
        DateTime edDate = achievementsReward.edDate;
        if (achievementsReward.ExistsProgress)
        {
            bool isCompleteAchievementsReward = ed.IsCompleteAchievement(achievementsReward.achievementKeyData);
            if (isCompleteAchievementsReward)
            {
                AchievementKeyData achievementKeyData = new AchievementKeyData(achievementsReward.achievementKeyData.achievement_id, achievementsReward.achievementKeyData.daily_date);

                DateTime? receivingExpiryDate = ed.GetReceivingExpiryDate(achievementKeyData);
                if (receivingExpiryDate != null)
                {
                    edDate = (DateTime)receivingExpiryDate;
                }
            }
        }
        return ed.IsCloseDateTime(edDate);
    }

    /// <summary>
    /// m_achievement_openからAchievementOpenDataを取得.
    /// </summary>
    private AchievementOpenData GetOpenDataFromMaster(ShinobiAchievementsData data)
    {
        // A null open table gives null without iterating.
        if (ed.nm.startUpData.m_achievement_open == null)
        {
            return null;
        }

        // Returns the first entry whose achievement_id matches, or null.
        foreach (AchievementOpenData t in ed.nm.startUpData.m_achievement_open.Values)
        {
            if (t.achievement_id == data.id)
            {
                return t;
            }
        }

        return null;
    }


    private void close()
    {
        // LateUpdate calls this every frame after the end date, right after UpdateTimeText writes
        // the text, so the label stays empty.
        timeLabel.text = string.Empty;

        ManagerPageBase pageBase = sm.GetSceneCache(SceneList.SceneAchievements);
        if (pageBase != null)
        {
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void LateUpdate()
    {
        // Only rows whose timer label SetData switched on do any per-frame work.
        if (!timeLabel.gameObject.activeSelf) return;
        UpdateTimeText();

        bool isClose = IsCloseDateTime();
        if (!isClose) return;

        close();
    }


    /// <summary>
    /// アイテムアイコンのデータを設定.
    /// </summary>
    public void SetRewardItem(ShinobiAchievementsData _achievementsData)
    {
        // Both icon parents are hidden first; an unhandled type or an empty amount leaves the row
        // with no icon.
        DisableItemIcon();

        ShinobiAchievementsReward rewardData = _achievementsData.rewardData;

        // pickUpType chooses the single reward shown, even when rewardData holds several kinds.
        switch ((GameConfig.PresentItemType)_achievementsData.pickUpType)
        {
            case GameConfig.PresentItemType.Charactor:
                if (rewardData.units != null && rewardData.units.Length > 0) {
                    // A unit shows only when the first unit's id is positive and equals
                    // pickUpUnitId; CharaData is built from that first unit alone.
                    if (rewardData.units[0].unitId > 0 && rewardData.units[0].unitId == _achievementsData.pickUpUnitId) {
                        CharaData chara = new CharaData();
                        chara.chara_id = rewardData.units[0].unitId;
                        chara.chara_level = rewardData.units[0].unitLv;
                        chara.ability_count = (uint)rewardData.units[0].ability;
                        chara.plus_a = (uint)rewardData.units[0].plus_a;
                        chara.plus_d = (uint)rewardData.units[0].plus_d;
                        chara.plus_s = (uint)rewardData.units[0].plus_s;
                        chara.luck = (uint)rewardData.units[0].luck;

                        SetUnitIcon(
                            true
                            );

                        bonusUnitIconBase.EditUnitData(
                            true,
                            true,
                            false,
                            chara,
                            false,
                            false,
                            InfiniteScrollItemBase.SortType.None,
                            null,
                            null,
                            1
                            );
                    }
                }
                break;
            case GameConfig.PresentItemType.Jewel:
                // Amount types need only a positive amount and pass just the type to the icon.
                if (rewardData.jewel > 0)
                {
                    SetItemIcon(
                        true
                        );

                    bonusItemIconBase.EditItemData(
                        GameConfig.PresentItemType.Jewel
                        );
                }
                break;
            // ジェム(ノーマル).
            case GameConfig.PresentItemType.Gem:
                if (rewardData.gemNormal > 0)
                {
                    SetItemIcon(
                        true
                        );

                    bonusItemIconBase.EditItemData(
                        global::GameConfig.PresentItemType.Gem
                        );
                }
                break;
            case GameConfig.PresentItemType.Gem_Rare:
                if (rewardData.gemRare > 0)
                {
                    SetItemIcon(
                        true
                        );

                    bonusItemIconBase.EditItemData(
                        global::GameConfig.PresentItemType.Gem_Rare
                        );
                }
                break;
            case GameConfig.PresentItemType.Gem_Special:
                if (rewardData.gemSpecial > 0)
                {
                    SetItemIcon(
                        true
                        );

                    bonusItemIconBase.EditItemData(
                        global::GameConfig.PresentItemType.Gem_Special
                        );
                }
                break;
            case GameConfig.PresentItemType.Coin:
                if (rewardData.coin > 0)
                {
                    SetItemIcon(
                        true
                        );

                    bonusItemIconBase.EditItemData(
                        global::GameConfig.PresentItemType.Coin
                        );
                }
                break;
            case GameConfig.PresentItemType.FriendPoint:
                if (rewardData.fp > 0)
                {
                    SetItemIcon(
                        true
                        );

                    bonusItemIconBase.EditItemData(
                        global::GameConfig.PresentItemType.FriendPoint
                        );
                }
                break;
            case GameConfig.PresentItemType.GashaTicket:
                // Ticket-style types pass their id along with the type, and a zero id shows
                // nothing.
                if (rewardData.g_ticket_id > 0)
                {
                    SetItemIcon(
                        true
                        );

                    bonusItemIconBase.EditItemData(
                        new PresentItemData(
                            global::GameConfig.PresentItemType.GashaTicket,
                            rewardData.g_ticket_id
                            )
                        );
                }
                break;
            case GameConfig.PresentItemType.Gem_Limited:
                if (rewardData.gem_limited_id > 0)
                {
                    SetItemIcon(
                        true
                    );

                    bonusItemIconBase.EditItemData(
                        new PresentItemData(
                            global::GameConfig.PresentItemType.Gem_Limited,
                            rewardData.gem_limited_id)
                        );
                }
                break;
            case GameConfig.PresentItemType.LotteryTicket:
                if (rewardData.lottery_id > 0)
                {
                    SetItemIcon(
                        true
                    );

                    bonusItemIconBase.EditItemData(
                        new PresentItemData(
                            global::GameConfig.PresentItemType.LotteryTicket,
                            rewardData.lottery_id)
                        );
                }
                break;
        }

    }

    private void SetUnitIcon(bool _enabled)
    {
        presentUnitIconParent.gameObject.SetActive(_enabled);
    }

    private void SetItemIcon(bool _enabled)
    {
        presentItemIconParent.gameObject.SetActive(_enabled);
    }

    private void DisableItemIcon()
    {
        SetUnitIcon(false);
        SetItemIcon(false);
    }

    #endregion


    #region Function
    #endregion


    #region Event
    #endregion


    #region Classes
    #endregion
}
