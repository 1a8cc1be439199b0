/*
 * Serves achievement master data and the player's achievement records, and keeps the timed
 * campaign tables for missions, growth and PvP. Master entries are loaded through rm into
 * achievementsDataList. The player's records sit in achievementData.u_achievement, nested by
 * achievement id string and then by date string, and u_achievementList flattens them. Records are
 * matched on achievement id plus daily_date, where daily entries carry a yyyy-MM-dd date and other
 * lookups here use "0000-00-00". Loading master data also rebuilds userInfo's list of unclaimed
 * achievements. Campaign setters add entries by id into dictionaries, the getOpen properties
 * filter those by IsOpenDateTime, and the Get methods merge the open entries by campaign type.
 */
#region
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Net;
#endregion

public partial class ExternalData : SingleObject<ExternalData>
{
    /// <summary>
    /// Loads the master entries before rebuilding the unclaimed list, because
    /// CreateNoReceiveAchievementList reads achievementsDataList to drop unknown ids and to split
    /// records by category.
    /// </summary>
    public void SetAchievementsData(UnityEngine.Object asset)
    {
        achievementsDataList = rm.LoadAchievementsData(asset);
        CreateNoReceiveAchievementList();
    }

    /// <summary>
    /// The rebuild and the finished call sit in the second callback, after the first callback has
    /// stored the loaded entries, so whoever waits on finished sees both the new master list and
    /// the new unclaimed list.
    /// </summary>
    public void SetAchievementsData(UnityEngine.Object asset, Action finished)
    {
        rm.LoadAchievementsData(asset, (datas) =>
        {
            achievementsDataList = datas;
        },
        () =>
        {
            CreateNoReceiveAchievementList();
            finished();
        });
    }

    public void SetAchievementsCategoryData(UnityEngine.Object asset)
    {
        achievementsCategoryDataList = rm.LoadAchievementsCategoryData(asset);
    }

    /// <summary>
    /// Returns getAchievementOpenDataCategoryList unchanged; SetStartAchievementRank filters this
    /// list for rank-limited entries.
    /// </summary>
    public List<AchievementMasterOpenData> getAchievementsDataList
    {
        get
        {
            return getAchievementOpenDataCategoryList;
        }
    }

    /// <summary>
    /// Matches on the key's achievement_id alone, ignoring daily_date, and yields null when no
    /// master entry has that id.
    /// </summary>
    public ShinobiAchievementsData GetAchievementsData(AchievementKeyData _achievement)
    {
        return achievementsDataList.Find(p => p.id == _achievement.achievement_id);
    }

    /// <summary>
    /// Linear filter that keeps master order; a category with no entries gives an empty list rather
    /// than null.
    /// </summary>
    public List<ShinobiAchievementsData> GetAchievementsDataList(int _achieveCategory)
    {
        List<ShinobiAchievementsData> list = new List<ShinobiAchievementsData>();
        foreach (var achievementData in achievementsDataList)
        {
            if (achievementData.category == _achieveCategory)
            {
                list.Add(achievementData);
            }
        }

        return list;
    }

    /// <summary>
    /// Returns [total, completed, completed and claimed] for the category, or null before any user
    /// records exist. A claimed entry is counted only if it is also complete. For example, 5 master
    /// entries of which 3 are achieved and 2 of those have send_flag 1 give [5, 3, 2].
    /// </summary>
    public int[] GetAchievementsComplete(int _achieveCategory)
    {
        if (achievementData.u_achievement == null)
        {
            return null;
        }
        int[] rateList = new int[3];

        bool isDaily = (_achieveCategory == (int)ShinobiAchievementsAsset.AchievementsCategory.Daily);
        // The yyyy-MM-dd form must equal the stored daily_date strings, because
        // FindIndexFromAchievementDataList compares dates by plain string equality.
        string today = TimeUtility.GetNow().ToString("yyyy-MM-dd");

        List<AchievementMasterOpenData> masterData = GetAchievementCategoryMasterOpenDataList(_achieveCategory);
        foreach (AchievementMasterOpenData data in masterData)
        {
            // Daily keys use today's date so only today's records count; every other category uses
            // the fixed placeholder date.
            AchievementKeyData targetKey = new AchievementKeyData((uint)data.id, isDaily ? today : "0000-00-00");
            bool isComp = IsCompleteAchievement(targetKey);
            bool isReceive = IsReceiveAchievement(targetKey);

            if (isComp)
            {
                if (isReceive)
                {
                    rateList[2]++;
                }
                rateList[1]++;
            }

            rateList[0]++;
        }

        return rateList;
    }

    /// <summary>
    /// Returns true as soon as one candidate key is neither marked seen nor claimed. Candidates are
    /// every master entry of the category plus the player's records in that category. The loop
    /// stops at the first hit, and an empty candidate list gives false.
    /// </summary>
    public bool ExistNewAchievementInCategory(int _achieveCategory)
    {
        bool result = false;

        bool isDaily = (_achieveCategory == (int)ShinobiAchievementsAsset.AchievementsCategory.Daily);

        List<AchievementMasterOpenData> masterData = GetAchievementCategoryMasterOpenDataList(_achieveCategory);

        List<AchievementData> achievementDataList = GetAchievementCategoryUAchievementList(_achieveCategory);

        List<AchievementKeyData> checkList = new List<AchievementKeyData>();

        masterData.ForEach(_data =>
                           {
                               checkList.Add(new AchievementKeyData((uint)_data.id, isDaily));
                           });

        // Daily records are all added, since each date is a separate entry. Non-daily records are
        // added only when no candidate with the same id exists yet, which keeps one key per id.
        achievementDataList.ForEach(_data =>
                                    {
                                        if (isDaily)
                                        {
                                            checkList.Add(new AchievementKeyData(_data.achievement_id, _data.daily_date));
                                        }
                                        else
                                        {
                                            AchievementKeyData addedCheckData = checkList.Find(_checkData => _checkData.achievement_id == _data.achievement_id);
                                            if (addedCheckData == null)
                                            {
                                                checkList.Add(new AchievementKeyData(_data.achievement_id, _data.daily_date));
                                            }
                                        }
                                    });

        foreach (AchievementKeyData check in checkList)
        {
            // Seen state for daily entries is tracked per date and id, and for all other
            // categories per id only.
            bool isSawAchievement = (!isDaily)
                                        ? userInfo.IsSawAchievements(check.achievement_id)
                                        : userInfo.IsSawDailyAchievements(check.daily_date, check.achievement_id);
            if (isSawAchievement)
            {
                continue;
            }

            // Claimed entries are skipped, so an achievement the player has already collected
            // never counts as new, even if it was never marked seen.
            if (IsReceiveAchievement(check))
            {
                continue;
            }

            result = true;
            if (result)
            {
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Rebuilds the flattened record list on each call and looks for an exact id plus date match.
    /// Any nonzero achieved_flag counts as complete. No records at all, or no match, gives false.
    /// </summary>
    public bool IsCompleteAchievement(AchievementKeyData checkAchievement)
    {
        if (achievementData.u_achievement == null)
        {
            return false;
        }

        var targetAchievementDataList = u_achievementList;

        int index = FindIndexFromAchievementDataList(targetAchievementDataList, checkAchievement);
        if (index >= 0 && targetAchievementDataList[index].achieved_flag != 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Counts as claimed only when send_flag equals exactly 1. GetNoReceiveAchievementList instead
    /// treats send_flag 0 as unclaimed.
    /// </summary>
    public bool IsReceiveAchievement(AchievementKeyData checkAchievement)
    {
        if (achievementData.u_achievement == null)
        {
            return false;
        }

        var targetAchievementDataList = u_achievementList;

        int index = FindIndexFromAchievementDataList(targetAchievementDataList, checkAchievement);
        if (index >= 0 && targetAchievementDataList[index].send_flag == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// For ordinary conditions the target is the entry's value1. For the drop-complete condition,
    /// value2 names a mission and the target is its number of drop units with a positive entry,
    /// plus one if it has any luck drop rewards. For example, dropUnits {3, 0, 1} with two luck
    /// rewards gives 2 + 1 = 3. A missing mission or missing drop data gives 0.
    /// </summary>
    public int GetTargetProgressNumber (int checkAchievementId)
    {
        ShinobiAchievementsData data = achievementsDataList.Find(p => p.id == checkAchievementId);
        if (data.state != dropCompTrialState) 
        {
            return data.value1;
        }

        int progressNumber = 0;

        MissionInfo missionInfo = GetMissionInfo((uint)data.value2);
        if (missionInfo?.missionDropComplete != null) 
        {
            MissionDropCompleteInfo missionDropComplete = missionInfo.missionDropComplete;
            for (int i = 0; i < missionDropComplete.dropUnits.Length; i++) 
            {
                if (missionDropComplete.dropUnits[i] > 0)
                { 
                    progressNumber++;
                }
            }

            if (missionDropComplete.luckDropRewards.Count > 0)
            { 
                progressNumber++;
            }
        }

        return progressNumber;
    }

    /// <summary>
    /// Records a start rank in userInfo for each released, rank-limited entry, keyed by
    /// achievementOpenId. GetStartAchievementRank later reads that value back to judge rank-limited
    /// entries.
    /// </summary>
    public void SetStartAchievementRank()
    {
        if (userInfo != null)
        {
            List<AchievementMasterOpenData> dataList = getAchievementsDataList.FindAll(p => p.isOverRank && p.isRelease);
            foreach (AchievementMasterOpenData data in dataList)
            {
                if (data != null)
                {
                    userInfo.SetStartAchievementRank(data.achievementOpenId);
                }
            }
        }
    }

    /// <summary>
    /// Yields 0 when no userInfo is loaded.
    /// </summary>
    public uint GetStartAchievementRank(uint _achievemnetId)
    {
        if (userInfo != null)
        {
            return userInfo.GetStartAchievementRank(_achievemnetId);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// ランク制限実績の判定
    /// </summary>
    /// <returns>特殊実績判定</returns>
    private SpecialRuleHitIsOverRankType CheckSpecialRuleHitIsOverRankAchievement(AchievementMasterOpenData _achievementMasterOpenData)
    {
        // エラー判定
        if (!_achievementMasterOpenData.isSettingData)
        {
            // This check comes first because the steps below read getSettingData.
            return SpecialRuleHitIsOverRankType.Error;
        }

        // Outcomes are tested in this order: None when the condition is not a rank limit, then NG,
        // then OK or PAS. For example, a required rank of 20 with a start rank of 15 moves on to
        // the follow-up check. There, a follow-up entry needing rank 30 gives OK at player rank 25
        // and PAS at player rank 30 or above.
        if (_achievementMasterOpenData.isOverRank)
        {
            // ランク制限項目が指定されているか？
            if (_achievementMasterOpenData.getSettingData.state != (int)ShinobiAchievementsAsset.AchievementCondition.LimitRank)
            {
                return SpecialRuleHitIsOverRankType.None;
            }

            // 開始時のランクよりも大きいか？
            if (_achievementMasterOpenData.getSettingData.value1 <= GetStartAchievementRank(_achievementMasterOpenData.achievementOpenId))
            {
                return SpecialRuleHitIsOverRankType.NG;
            }

            // これ以上(超過)ランク達成済みか
            ShinobiAchievementsData value = achievementsDataList.Find(p => p.id == _achievementMasterOpenData.openId);
            // The follow-up is the master entry whose id equals this entry's openId; when there is
            // none, the rank condition alone decides and the result is OK.
            if (value == null)
            {
                return SpecialRuleHitIsOverRankType.OK;
            }

            if (value.value1 <= getPlayerRank)
            {
                return SpecialRuleHitIsOverRankType.PAS;
            }
            else
            {
                return SpecialRuleHitIsOverRankType.OK;
            }
        }

        // Entries that are not rank-limited get None.
        return SpecialRuleHitIsOverRankType.None;
    }

    /// <summary>
    /// Tests only whether any record exists for the id, whatever its date or flags, by looking up
    /// the id's decimal string in the outer dictionary.
    /// </summary>
    public bool IsAchievementProg(uint checkAchievementId)
    {
        if (achievementData.u_achievement == null)
        {
            return false;
        }

        return achievementData.u_achievement.ContainsKey(checkAchievementId.ToString());
    }

    /// <summary>
    /// Uses the same condition as IsCompleteAchievement: an exact id plus date record with a
    /// nonzero achieved_flag.
    /// </summary>
    public bool IsClearAchievement(AchievementKeyData checkAchievement)
    {
        if (achievementData.u_achievement == null)
        {
            return false;
        }

        var targetAchievementDataList = u_achievementList;

        int index = FindIndexFromAchievementDataList(targetAchievementDataList, checkAchievement);
        if (index >= 0 && targetAchievementDataList[index].achieved_flag != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Collects the keys of records that are achieved (nonzero achieved_flag) but unclaimed
    /// (send_flag 0). It drops null records, ids missing from the master data, and Notice entries.
    /// Daily and Limited entries past their expire_date are dropped. Every other category is
    /// dropped unless its open window is currently active. No user records gives an empty list.
    /// </summary>
    public List<AchievementKeyData> GetNoReceiveAchievementList()
    {
        List<AchievementKeyData> receiveAchievementList = new List<AchievementKeyData>();

        if (achievementData.u_achievement == null)
        {
            return receiveAchievementList;
        }

        var achievementDataList = u_achievementList;

        foreach (var data in achievementDataList)
        {
            if (data == null)
            {
                continue;
            }

            AchievementKeyData updateAchievement = new AchievementKeyData(data.achievement_id, data.daily_date);

            // master から取得できない実績IDだった場合、data.send_flag == 0 がいつまでも取得状態になってしまうので確認処理を行う
            ShinobiAchievementsData shinobiAchievementsData = achievementsDataList.Find(res => res.id == data.achievement_id);
            if (shinobiAchievementsData == null)
            {
                continue;
            }

            if (shinobiAchievementsData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Notice) // 一時的なお知らせはプレゼント残数確認しない
            {
                continue;
            }

            if (shinobiAchievementsData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Daily ||
                shinobiAchievementsData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Limited)
            {
                DateTime expireDate;
                // An expire_date that cannot be parsed leaves the record eligible, so it is
                // treated as not expiring.
                if (!DateTime.TryParse(data.expire_date, out expireDate))
                {
                    // nop
                }
                else
                {
                    if (expireDate < TimeUtility.GetNow())
                    {
                        continue;
                    }
                }
            }
            else
            {
                // Only the first open entry with a matching id decides, because of the break. When
                // m_achievement_open is null, every record outside Daily and Limited is dropped.
                bool isFind = false;
                if (nm.startUpData.m_achievement_open != null)
                {
                    foreach (AchievementOpenData open in nm.startUpData.m_achievement_open.Values)
                    {
                        if (shinobiAchievementsData.id == open.achievement_id)
                        {
                            isFind = IsOpenDateTime(open.op_date, open.ed_date);
                            break;
                        }
                    }
                }

                if (!isFind)
                {
                    continue;
                }
            }

            if (data.achieved_flag != 0 && data.send_flag == 0)
            {
                receiveAchievementList.Add(updateAchievement);
            }
        }

        return receiveAchievementList;
    }

    /// <summary>
    /// The list is computed even without userInfo and then discarded. When userInfo exists, its old
    /// pending list is cleared before the new one is assigned.
    /// </summary>
    public void CreateNoReceiveAchievementList()
    {
        List<AchievementKeyData> receiveAchievementList = GetNoReceiveAchievementList();

        if (userInfo != null)
        {
            userInfo.ClearGetAchievements();
            userInfo.getAchievementList = receiveAchievementList;
        }
    }

    /// <summary>
    /// Looks up the category currently held in achieveCategory; an unknown category yields an empty
    /// id.
    /// </summary>
    public string getAchievementCategoryTitleId
    {
        get
        {
            AchievementsCategoryRankData _achievementsCategoryData = achievementsCategoryDataList.Find(res => res.category == achieveCategory);
            if (_achievementsCategoryData != null)
            {
                return _achievementsCategoryData.categoryLangID;
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// The first category row that matches wins; an empty string comes back when no row matches.
    /// </summary>
    public string GetAchievementDescriptionId(int category)
    {
        foreach (AchievementsCategoryRankData _categoryData in achievementsCategoryDataList)
        {
            if (_categoryData.category == category)
            {
                return _categoryData.startDescriptionTextId;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Walks the category's master entries in list order. count is the 1-based position of each
    /// entry, and max ends as the category size. Claimed entries are passed over. The first
    /// unclaimed entry that has no prerequisite (openId 0), or whose prerequisite is claimed,
    /// becomes the current one. Its state is 1 when IsBeginnerAchievement is false, and otherwise 3
    /// if complete or 2 if still in progress.
    /// </summary>
    public AchievementProgress getAchievementProgress(int category)
    {
        AchievementProgress target = new AchievementProgress(category);
        int count = 0;
        // Holds the position of the latest claimed entry seen before a current entry was chosen,
        // not a tally of claimed entries.
        int completeCount = 0;
        for (int i = 0; i < achievementsDataList.Count; i++)
        {
            if (achievementsDataList[i].category == category)
            {
                count++;
                target.max = count;

                // Once a current entry is chosen, later entries only raise max.
                if (target.state != 0)
                {
                    continue;
                }

                // Progress entries are matched with the non-daily placeholder date.
                AchievementKeyData key = new AchievementKeyData((uint)achievementsDataList[i].id, "0000-00-00");

                if (IsReceiveAchievement(key))
                {
                    completeCount = count;
                }
                else if (achievementsDataList[i].openId == 0)
                {
                    target.id = (uint)achievementsDataList[i].id;
                    target.now = count;
                    if (!IsBeginnerAchievement)
                    {
                        target.state = 1;
                    }
                    else if (IsCompleteAchievement(key))
                    {
                        target.state = 3;
                    }
                    else
                    {
                        target.state = 2;
                    }
                }
                else if (IsReceiveAchievement(new AchievementKeyData((uint)achievementsDataList[i].openId, "0000-00-00")))
                {
                    target.id = (uint)achievementsDataList[i].id;
                    target.now = count;
                    if (IsCompleteAchievement(key))
                    {
                        target.state = 3;
                    }
                    else
                    {
                        target.state = 2;
                    }
                }
            }
        }

        // Matches only when the last entry in the category was claimed before any entry became
        // current. For example, with 4 entries all claimed, completeCount is 4 and equals max, so
        // the result shows 4 of 4 with the reward taken. If the first 2 are claimed and the third
        // becomes current, completeCount stays at 2.
        if (completeCount == target.max)
        {
            target.now = completeCount;
            target.isGetReward = true;
            target.state = 3;
        }

        return target;
    }

    public bool IsNewBeginner()
    {
        if (userInfo != null)
        {
            return userInfo.IsNewBeginner();
        }
        return false;
    }

    public void ClearNewBeginner()
    {
        if (userInfo != null)
        {
            userInfo.ClearNewBeginner();
        }
    }

    /// <summary>
    /// Returns false during the tutorial, for an unknown category, or while the category's required
    /// rank is above the player's rank; otherwise the answer comes from userInfo's stored flag.
    /// </summary>
    public bool IsSawAchievementOpenRank(int _category)
    {
        if (isTutorialOpen)
        {
            return false;
        }

        AchievementsCategoryRankData _achievementsCategoryData = achievementsCategoryDataList.Find(data => data.category == _category);
        if (_achievementsCategoryData == null)
        {
            return false;
        }

        if ((uint)_achievementsCategoryData.rank > getPlayerRank)
        {
            return false;
        }

        return userInfo.IsSawAchievementOpenRank(_category);
    }

    /// <summary>
    /// Looks only at Limited entries that are not yet claimed. Character rewards must match _value
    /// exactly. For any other item type, a reward of that type with a nonzero value is enough, and
    /// _value is ignored.
    /// </summary>
    public bool IsExistTargetLimitedReward(GameConfig.PresentItemType _presentItemType, uint _value = 0)
    {
        List<AchievementMasterOpenData> masterDatas = getAchievementOpenDataList.FindAll(p => { return (p.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Limited); });
        foreach (var masterData in masterDatas)
        {
            AchievementKeyData achievementKeyData = new AchievementKeyData((uint)masterData.id, "0000-00-00");
            if (IsReceiveAchievement(achievementKeyData))
            {
                continue;
            }

            var rewardTypes = masterData.getSettingData.rewardData.GetRewardItemTypes();
            var finds = rewardTypes.FindAll(data => data.itemType == (int)_presentItemType);
            if (_presentItemType == GameConfig.PresentItemType.Charactor)
            {
                if (finds.Exists(data => data.value == _value))
                {
                    return true;
                }
            }
            else
            {
                if (finds.Exists(data => data.value != 0))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike IsExistTargetLimitedReward, every item type must match _value exactly here, and the
    /// default of 0 only matches rewards whose value is 0. The data is read through um.ed rather
    /// than this instance's own fields.
    /// </summary>
    public bool IsExistExpiredReceivableLimitedReward(GameConfig.PresentItemType _presentItemType, uint _value = 0)
    {
        var limitedList = um.ed.getExpiredReceivableAchevementList(ShinobiAchievementsAsset.AchievementsCategory.Limited);
        foreach (var data in limitedList)
        {
            var limitedData = um.ed.achievementsDataList.Find(p => { return p.id == data.achievement_id; });
            if (limitedData != null)
            {
                var rewardTypes = limitedData.rewardData.GetRewardItemTypes();
                // Rewards of _presentItemType whose value equals _value.
                var finds = rewardTypes.FindAll(data2 => data2.itemType == (int)_presentItemType);
                if (finds.Exists(data3 => data3.value == _value))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the beginner popup back to its initial state and asks UIManager to reset its
    /// end-of-home popup action, so the popup flow can run again.
    /// </summary>
    public void ResetBeginnerPopupState()
    {
        beginnerPopupState = AchievementPopupState.before;
        SingleObject<UIManager>.instance.ResetEndHomePopupAction();
    }

    /// <summary>
    /// Returns null when no record matches, when the record is not achieved, or when it is already
    /// claimed. An unparseable expire_date becomes 9999-12-31 23:59:59, so callers see a date far
    /// in the future instead of null.
    /// </summary>
    public DateTime? GetReceivingExpiryDate(AchievementKeyData achievement)
    {
        var targetAchievementDataList = u_achievementList;
        var targetIndex = FindIndexFromAchievementDataList(u_achievementList, achievement);

        if (targetIndex >= 0)
        {
            if (targetAchievementDataList[targetIndex].achieved_flag == 0 ||
                targetAchievementDataList[targetIndex].send_flag == 1)
            {
                return null;
            }

            DateTime expiryDate;
            // A record with an expire_date that cannot be parsed is treated as having no deadline.
            if (!DateTime.TryParse(targetAchievementDataList[targetIndex].expire_date, out expiryDate))
            {
                expiryDate = DateTime.Parse("9999-12-31 23:59:59");
            }
            return expiryDate;
        }

        return null;
    }

    /// <summary>
    /// Builds a new list on each access by walking every id key and then every date key. Reading it
    /// needs achievementData.u_achievement to be non-null, which is why the callers above check
    /// that first. Changing the returned list leaves the stored dictionaries as they were.
    /// </summary>
    public List<AchievementData> u_achievementList
    {
        get
        {
            List<AchievementData> u_achievementList = new List<AchievementData>();

            foreach (var key in achievementData.u_achievement.Keys)
            {
                foreach (string date in achievementData.u_achievement[key].Keys)
                {
                    u_achievementList.Add(achievementData.u_achievement[key][date]);
                }
            }

            return u_achievementList;
        }
    }

    /// <summary>
    /// Regroups keys into the same id-string then date nesting that u_achievement uses, for the
    /// reward request body. A null list gives an empty map, and duplicate id plus date keys keep
    /// the first. For example, (5, "0000-00-00") twice and (7, "0000-00-00") give two ids, each
    /// holding one date.
    /// </summary>
    public Dictionary<string, Dictionary<string, AchievementKeyData>> ConvertAchievementKeyListToDictionary(List<AchievementKeyData> list)
    {
        Dictionary<string, Dictionary<string, AchievementKeyData>> achievementKeyDataMap = new Dictionary<string, Dictionary<string, AchievementKeyData>>();
        if (list != null)
        {
            foreach (AchievementKeyData target in list)
            {
                string achievementId = target.achievement_id.ToString();
                Dictionary<string, AchievementKeyData> targetList;
                if (achievementKeyDataMap.ContainsKey(achievementId) == false)
                {
                    targetList = new Dictionary<string, AchievementKeyData> { { target.daily_date, target } };
                    achievementKeyDataMap.Add(achievementId, targetList);
                }
                else
                {
                    if (achievementKeyDataMap[achievementId].ContainsKey(target.daily_date))
                    {
                        continue;
                    }
                    achievementKeyDataMap[achievementId].Add(target.daily_date, target);
                }
            }
        }

        return achievementKeyDataMap;
    }

    /// <summary>
    /// Linear search for the first key with the same id and date string; returns -1 for a null list
    /// or no match.
    /// </summary>
    public int FindIndexFromAchievementKeyList(List<AchievementKeyData> list, AchievementKeyData target)
    {
        if (list == null)
        {
            return -1;
        }

        for (int index = 0; index < list.Count; index++)
        {
            AchievementKeyData i = list[index];
            if (i.achievement_id == target.achievement_id &&
                i.daily_date == target.daily_date)
            {
                return index;
            }
        }

        return -1;
    }

    /// <summary>
    /// Same matching rule as FindIndexFromAchievementKeyList, but over flattened AchievementData
    /// records, and used by every claimed and complete check in this class.
    /// </summary>
    public int FindIndexFromAchievementDataList(List<AchievementData> list, AchievementKeyData target)
    {
        if (list == null)
        {
            return -1;
        }

        for (int index = 0; index < list.Count; index++)
        {
            AchievementData i = list[index];
            if (i.achievement_id == target.achievement_id &&
                i.daily_date == target.daily_date)
            {
                return index;
            }
        }

        return -1;
    }

    /// <summary>
    /// Keeps records whose id maps to the given category; ids for which GetAchievementCategory
    /// returns null are left out.
    /// </summary>
    public List<AchievementData> GetAchievementCategoryUAchievementList(int _category)
    {
        List<AchievementData> achievementDataList = u_achievementList.FindAll(_data =>
        {
            ShinobiAchievementsAsset.AchievementsCategory? category = GetAchievementCategory(_data.achievement_id);
            if (category == null)
            {
                return false;
            }

            return ((int)category.Value == _category);
        });
        return achievementDataList;
    }

    /// <summary>
    /// Clears both the per-id and the per-date seen records, then saves, so every achievement can
    /// count as new again; nothing happens without userInfo.
    /// </summary>
    public void ResetSawAchievement()
    {
        if (userInfo != null)
        {
            userInfo.sawAchievements.Clear();
            userInfo.sawDailyAchievementKeyDataList.Clear();
            userInfo.Save();
        }
    }

    /// <summary>
    /// Sends a claim request for one achievement. The key comes from userInfo's pending list,
    /// except that Notice entries use the placeholder-date key. When no key is found, an empty map
    /// is sent. _callback runs only when NetworkManager.IsConflictResponseOk accepts the response
    /// status.
    /// </summary>
    public void GetClearAchievementReward(uint _achievementId, Action _callback)
    {
        ShinobiAchievementsData t = achievementsDataList.Find(data => data.id == _achievementId);
        List<AchievementKeyData> getList = new List<AchievementKeyData>();
        AchievementKeyData keyData = userInfo.FindGetAchievement((uint)t.id);
        if (t.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Notice)
        {
            keyData = new AchievementKeyData((uint)t.id, "0000-00-00");
        }

        if (keyData != null)
        {
            getList.Add(keyData);
        }

        Dictionary<string, Dictionary<string, AchievementKeyData>> bodyData = ConvertAchievementKeyListToDictionary(getList);

        nm.AchievementGet(bodyData, (getRes) =>
        {
            if (NetworkManager.IsConflictResponseOk((StatusCode) getRes.status_code))
                _callback?.Invoke();
        });
    }

    /// <summary>
    /// Uses the stageId field, not a parameter, and only the first currently open BGM entry in
    /// dictionary order. If that entry does not cover the stage, null is returned even when a later
    /// open entry might. Battle types other than Battle and Boss also give null.
    /// </summary>
    public string GetBGMOpen(GameConfig.BattleType _battleType)
    {
        if (nm.startUpData == null)
        {
            return null;
        }

        StageData _stage = GetStageData(stageId);
        if (_stage == null)
        {
            return null;
        }

        BGMOpenData openData = nm.startUpData.m_bgm_open.Values.FirstOrDefault(data => IsOpenDateTime(data.op_date, data.ed_date));

        if (openData == null)
        {
            return null;
        }

        if (!openData.IsOpenStage(stageId))
        {
            return null;
        }

        switch (_battleType)
        {
            case GameConfig.BattleType.Battle:
                return openData.file_name;
            case GameConfig.BattleType.Boss:
                return openData.boss_file_name;
        }

        return null;
    }

    /// <summary>
    /// The setters below never overwrite an existing id, so these dictionaries must be replaced
    /// before a reload, or the old entries and corrections would remain.
    /// </summary>
    private void ClearCampaignExternalData()
    {
        missionCampaignListData = new Dictionary<uint, MissionCampaignData>();
        missionSubCategoryCampaignListData = new Dictionary<uint, MissionCampaignData>();
        growthCampaignListData = new Dictionary<uint, GrowthCampaignData>();
        pvpCampaignListData = new Dictionary<uint, PvPCampaignData>();
        rtpvp2CampaignListData = new Dictionary<uint, RtPvP2CampaignData>();
    }

    /// <summary>
    /// A null input is ignored, and an id that is already stored keeps its first entry.
    /// </summary>
    public void SetMissionCampaignListData(Dictionary<string, MissionCampData> _m_camp_mission)
    {
        if (_m_camp_mission != null)
        {
            foreach (MissionCampData _mission in _m_camp_mission.Values)
            {
                if (!missionCampaignListData.ContainsKey(_mission.camp_mission_id))
                {
                    missionCampaignListData.Add(_mission.camp_mission_id, new MissionCampaignData(_mission));
                }
            }
        }
    }

    /// <summary>
    /// Same add-if-absent rule as SetMissionCampaignListData, keyed by subcategory id.
    /// </summary>
    public void SetMissionCampaignListSubcategoryData(Dictionary<string, MissionCampSubCategoryData> _m_camp_mission_subcategory)
    {
        if (_m_camp_mission_subcategory == null)
        {
            return;
        }

        foreach (MissionCampSubCategoryData _mission in _m_camp_mission_subcategory.Values)
        {
            if (!missionSubCategoryCampaignListData.ContainsKey(_mission.camp_mission_subcategory_id))
            {
                missionSubCategoryCampaignListData.Add(_mission.camp_mission_subcategory_id, new MissionCampaignData(_mission));
            }
        }
    }

    /// <summary>
    /// Builds a new dictionary holding only campaigns whose window is currently open, so each
    /// caller sees the state at the time of the call.
    /// </summary>
    private Dictionary<uint, MissionCampaignData> getOpenMissionCampaignListData
    {
        get
        {
            Dictionary<uint, MissionCampaignData> _openMissionCampaignListData = new Dictionary<uint, MissionCampaignData>();
            foreach (KeyValuePair<uint, MissionCampaignData> _open in missionCampaignListData)
            {
                if (IsOpenDateTime(_open.Value.op_date, _open.Value.ed_date))
                {
                    _openMissionCampaignListData.Add(_open.Key, _open.Value);
                }
            }

            return _openMissionCampaignListData;
        }
    }

    /// <summary>
    /// Same open-window filter as getOpenMissionCampaignListData, applied to subcategory campaigns.
    /// </summary>
    private Dictionary<uint, MissionCampaignData> getOpenMissionCampaignListSubCategoryData
    {
        get
        {
            Dictionary<uint, MissionCampaignData> _openMissionCampaignListSubCategory = new Dictionary<uint, MissionCampaignData>();
            foreach (KeyValuePair<uint, MissionCampaignData> _open in missionSubCategoryCampaignListData)
            {
                if (IsOpenDateTime(_open.Value.op_date, _open.Value.ed_date))
                {
                    _openMissionCampaignListSubCategory.Add(_open.Key, _open.Value);
                }
            }

            return _openMissionCampaignListSubCategory;
        }
    }

    /// <summary>
    /// Stage campaigns are merged first and subcategory campaigns second, and the first correction
    /// per type is kept, so a stage campaign wins over a subcategory campaign of the same type. For
    /// example, a stage StaminaHalf at 0.5 and a subcategory StaminaHalf at 0.8 leave 0.5. Stage
    /// and subcategory ids are compared as strings.
    /// </summary>
    public Dictionary<GameConfig.MissionCampaignType, float> GetMissionCampaigns(uint _stage_id)
    {
        Dictionary<GameConfig.MissionCampaignType, float> missionCampaigns = new Dictionary<GameConfig.MissionCampaignType, float>();

        foreach (MissionCampaignData _campaign in getOpenMissionCampaignListData.Values)
        {
            if (ArrayExtension.Containts(_campaign.missionList, _stage_id.ToString()))
            {
                GameConfig.MissionCampaignType campaignType = (GameConfig.MissionCampaignType)_campaign.campaignType;
                if (!missionCampaigns.ContainsKey(campaignType))
                {
                    missionCampaigns.Add(campaignType, _campaign.correction);
                }
            }
        }

        foreach (MissionCampaignData _campaign in getOpenMissionCampaignListSubCategoryData.Values)
        {
            // The stage lookup happens inside the loop; when the stage is unknown, every
            // subcategory campaign is skipped.
            StageData _stageData = GetStageData((int)_stage_id);
            if (_stageData == null)
            {
                continue;
            }

            if (_campaign == null)
            {
                continue;
            }

            if (_campaign.subcategory_list == null)
            {
                continue;
            }

            if (ArrayExtension.Containts(_campaign.subcategory_list, _stageData.subCategory.ToString()))
            {
                GameConfig.MissionCampaignType campaignType = (GameConfig.MissionCampaignType)_campaign.campaignType;
                if (!missionCampaigns.ContainsKey(campaignType))
                {
                    missionCampaigns.Add(campaignType, _campaign.correction);
                }
            }
        }

        return missionCampaigns;
    }

    /// <summary>
    /// スタミナ半減実施中か？
    /// </summary>
    public bool IsStaminaHalfCampaign(uint _stage_id)
    {
        // Only the presence of the campaign type matters here; its correction value is not read.
        Dictionary<GameConfig.MissionCampaignType, float> _missionCampaignsData = GetMissionCampaigns(_stage_id);
        foreach (var _campaign in _missionCampaignsData)
        {
            if (_campaign.Key == GameConfig.MissionCampaignType.StaminaHalfCampaign)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the friend point correction as stored, or 1f when no such campaign applies, so the
    /// result can serve as a multiplier either way.
    /// </summary>
    public float GetMissionFPCampaignValue(uint _stage_id)
    {
        Dictionary<GameConfig.MissionCampaignType, float> _missionCampaignsData = GetMissionCampaigns(_stage_id);
        foreach (var _campaign in _missionCampaignsData)
        {
            if (_campaign.Key == GameConfig.MissionCampaignType.FriendPointCampaign)
            {
                return _campaign.Value;
            }
        }

        return 1f;
    }

    /// <summary>
    /// A null input is ignored, and an id that is already stored keeps its first entry.
    /// </summary>
    public void SetGrowthCampaignListData(Dictionary<string, GrowthCampData> _m_camp_growth)
    {
        if (_m_camp_growth == null)
        {
            return;
        }

        foreach (GrowthCampData _growth in _m_camp_growth.Values)
        {
            if (!growthCampaignListData.ContainsKey(_growth.camp_growth_id))
            {
                growthCampaignListData.Add(_growth.camp_growth_id, new GrowthCampaignData(_growth));
            }
        }
    }

    /// <summary>
    /// Builds a new dictionary of the growth campaigns whose window is currently open.
    /// </summary>
    private Dictionary<uint, GrowthCampaignData> getOpenGrowthCampaignListData
    {
        get
        {
            Dictionary<uint, GrowthCampaignData> _openGrowthCampaignListData = new Dictionary<uint, GrowthCampaignData>();
            foreach (KeyValuePair<uint, GrowthCampaignData> _open in growthCampaignListData)
            {
                if (IsOpenDateTime(_open.Value.op_date, _open.Value.ed_date))
                {
                    _openGrowthCampaignListData.Add(_open.Key, _open.Value);
                }
            }

            return _openGrowthCampaignListData;
        }
    }

    public Dictionary<GameConfig.GrowthCampaignType, float> GetGrowthCampaigns()
    {
        Dictionary<GameConfig.GrowthCampaignType, float> growthCampaignTypeToCorrection = new Dictionary<GameConfig.GrowthCampaignType, float>();

        foreach (GrowthCampaignData _campaign in getOpenGrowthCampaignListData.Values)
        {
            // When two open growth campaigns share a type, the first one in dictionary order wins
            // and the rest are skipped, as with the PvP campaigns.
            if (!growthCampaignTypeToCorrection.ContainsKey((GameConfig.GrowthCampaignType)_campaign.campaignType))
            {
                growthCampaignTypeToCorrection.Add((GameConfig.GrowthCampaignType)_campaign.campaignType, _campaign.correction);
            }
        }

        return growthCampaignTypeToCorrection;
    }

    /// <summary>
    /// Divides the stored correction by 1000 in float arithmetic, so 1500 gives 1.5. The result is
    /// 1f when no growth campaign is open or the type is absent.
    /// </summary>
    public float getOpenGrowthCampaignValue(GameConfig.GrowthCampaignType _campaignType)
    {
        Dictionary<GameConfig.GrowthCampaignType, float> _growthCampaignData = GetGrowthCampaigns();
        if (_growthCampaignData.Count < 1)
        {
            return 1f;
        }

        if (_growthCampaignData.ContainsKey(_campaignType))
        {
            return _growthCampaignData[_campaignType] / 1000;
        }

        return 1f;
    }

    /// <summary>
    /// Describes only the first open campaign type in enumeration order, taking its label and
    /// colour from GameConfig.growthCampaignUIList; with no open campaign it returns null.
    /// </summary>
    public GrowthCampaignObject getOpenGrowthCampaignObjData()
    {
        Dictionary<GameConfig.GrowthCampaignType, float> _growthCampaignData = GetGrowthCampaigns();
        if (_growthCampaignData.Count < 1)
        {
            return null;
        }

        foreach (KeyValuePair<GameConfig.GrowthCampaignType, float> _campaign in _growthCampaignData)
        {
            GrowthCampaignObject _growthCampObj = new GrowthCampaignObject();
            _growthCampObj.label = GetLanguageData(GameConfig.growthCampaignUIList[_campaign.Key].text);
            _growthCampObj.color = GameConfig.growthCampaignUIList[_campaign.Key].fontColor;

            return _growthCampObj;
        }

        return null;
    }

    /// <summary>
    /// Ids are cast to uint for the key; a null input is ignored, and duplicate ids keep their
    /// first entry.
    /// </summary>
    public void SetPvPCampaignListData(Dictionary<string, PvPCampData> _m_camp_pvp)
    {
        if (_m_camp_pvp == null)
        {
            return;
        }

        foreach (PvPCampData _pvp in _m_camp_pvp.Values)
        {
            if (!pvpCampaignListData.ContainsKey((uint) _pvp.camp_pvp_id))
            {
                pvpCampaignListData.Add((uint) _pvp.camp_pvp_id, new PvPCampaignData(_pvp));
            }
        }
    }

    /// <summary>
    /// Same add-if-absent rule as SetPvPCampaignListData, for the RtPvP2 campaign table.
    /// </summary>
    public void SetRtPvP2CampaignListData(Dictionary<string, RtPvP2CampData> _m_camp_rtpvp2)
    {
        if (_m_camp_rtpvp2 == null)
        {
            return;
        }

        foreach (RtPvP2CampData _rtpvp2 in _m_camp_rtpvp2.Values)
        {
            if (!rtpvp2CampaignListData.ContainsKey((uint) _rtpvp2.camp_rtpvp2_id))
            {
                rtpvp2CampaignListData.Add((uint) _rtpvp2.camp_rtpvp2_id, new RtPvP2CampaignData(_rtpvp2));
            }
        }
    }
}
