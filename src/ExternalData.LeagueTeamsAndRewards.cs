/*
 * Supplies the league-mode helpers of ExternalData: choosing a CPU opponent, building reward
 * tables, reading friend-battle counts, styling ranking labels, editing the six-slot league teams
 * and walking the ordered title list. Most team methods share
 * userInfo.playerData.u_chara_team_rtpvp2, a dictionary keyed by team number as a string; the
 * selected team is the entry whose main_team_flag is non-zero, and every team lookup goes through
 * GetLeagueTeamName so that out-of-range numbers are clamped. Slot editing relies on
 * selectCharaList being filled before ChangeLeagueTeamLocation or DeleteLeagueTeamLocation is
 * called. Title and reward lookups all resolve through GetLeagueTitleData and the league lists,
 * returning null, 0 or an empty dictionary when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using ExitGames.Client.MultiplayCode;
using Net;

/// <summary>
/// 外部データ格納
/// 各画面間で引き継ぐ必要のあるデータを保存しておく
/// </summary>
public partial class ExternalData : SingleObject<ExternalData>
{
	/// <summary>
	/// リーグ対戦相手CPUデータ
	/// </summary>
	public RTPvPChampCPUData getLeagueCPUData
    {
        get
        {
            // The CPU list is chosen by the player's region code, so each region has its own
            // opponent pool.
            var region = userInfo.region_code;
            List<RTPvPChampCPUData> list;
            if (leagueCPUDataList != null)
            {
                list = leagueCPUDataList[region];
                if (list != null && list.Count > 0)
                {
                    // Until the tutorial battle is complete, only practice entries are eligible;
                    // after that, only non-practice entries from the player's own league are.
                    if (!isCompleteLeagueTutorialBattle)
                    {
	                    // チュートリアル戦用
                        list = list.FindAll(data => data.isPractuceGame);
                        if (list.Count > 0)
                        {
                            // The tutorial pick rotates with the match count rather than being
                            // random, e.g. with 3 practice entries and 7 matches played, index 7 %
                            // 3 = 1 is used.
                            int index = (int)selectedLeagueTotalMatchCount % list.Count;
                            return list[index];
                        }
                    }
                    else
                    {
                        // The player's league comes from the title they currently hold, and each
                        // candidate's league comes from the candidate's titleId, so both sides are
                        // compared by league rather than by exact title.
                        var playerLeagueId = GetLeagueId(openLeagueTitleId);
                        //同リーグからランダム
                        list = list.FindAll(data =>
                        {
                            return GetLeagueId(data.titleId) == playerLeagueId && !data.isPractuceGame;
                        });
                        if (list.Count > 0)
                        {
                            // Next's upper bound is exclusive, so every index from 0 to Count - 1
                            // can be drawn.
                            int index = new System.Random().Next(0, list.Count);
                            return list[index];
                        }
                    }
                }
            }

            // Reached when the list is missing or empty, or when filtering leaves nothing; a fixed
            // opponent is built so callers never receive null from this getter.
            RTPvPChampCPUData cpuData = new RTPvPChampCPUData();
            cpuData.id = 4;
            cpuData.userName = "Naruto";
            cpuData.rank = 5;
            cpuData.chara_id[0] = 10013;
            cpuData.chara_level[0] = 1;
            return cpuData;
        }
    }

    /// <summary>
    /// LeagueCPUデータ取得
    /// </summary>
    public bool isTutorialCpuPlayer(ulong id)
    {
        var region = userInfo.region_code;
        if (leagueCPUDataList != null)
        {
            var list = leagueCPUDataList[region];
            if (list != null && list.Count > 0)
            {
                // True only when an entry is both a practice entry and has the given id; ordinary
                // CPU entries with the same id do not count.
                return list.Any((data) =>
                {
                    return data.isPractuceGame && data.id == id;
                });
            }
        }
        return false;
    }
	/// <summary>
	// 過去のLeagueチームについてマッチィングできるか判定
	//  戦績によるマイナスレートが低すぎないか判定する
	/// </summary>
	/// <returns><c>true</c> マッチングできる, <c>false</c> マッチングAI.</returns>
	public bool IsMatchingCPU(LeagueTeam leagueTeam)
    {
        // The league's limit comes from the league that owns the team's title; an unknown title or
        // league yields false.
        RTPvPChampLeagueListData leagueData = GetLeagueLeagueDataFromTitleId(leagueTeam.titleId);

        if (leagueData != null)
        {
            // A negative limit means matching is never allowed in that league.
            if (leagueData.losingStreak < 0)
            {
                return false;
            }

            // Only a losing run (zero or below) is counted; any positive streak is treated as 0.
            // For example, with a limit of 3, a streak of -2 gives -2 >= -3 and passes, while -4
            // fails.
            var winningStraeak = (leagueTeam.winningStreak <= 0) ? leagueTeam.winningStreak : 0;
            return winningStraeak >= -leagueData.losingStreak;
        }

        return false;
    }

    /// <summary>
    /// Shows the remaining time in the largest non-zero unit only, each with its own language key.
    /// </summary>
    public string GetLeagueRemainTime(DateTime edDate)
    {
        // The span's Days, Hours, Minutes and Seconds are components, not totals, so 1 day 5 hours
        // shows only the day count.
        TimeSpan span = edDate - TimeUtility.GetNow();
        int days = span.Days;
        string remain = string.Empty;

        int hours = span.Hours;
        int minutes = span.Minutes;
        int seconds = span.Seconds;
        // When the end time has already passed, every component is zero or negative, so control
        // falls through to the seconds branch.
        if (days > 0)
        {
            remain = string.Format(GetLanguageData("system_463"), days);
        }
        else if (hours > 0)
        {
            remain = string.Format(GetLanguageData("system_464"), hours);
        }
        else if (minutes > 0)
        {
            remain = string.Format(GetLanguageData("system_465"), minutes);
        }
        else
        {
            // Seconds are clamped at 0 so an expired span never shows a negative number.
            remain = string.Format(GetLanguageData("common_name_532"), Mathf.Max(0, seconds));
        }

        return remain;
    }

    /// <summary>
    /// リーグ報酬取得
    /// </summary>
    /// <returns>报酬列表/key:titleId value:報酬  左右の余剰キー注意</returns>
    public Dictionary<uint, LeagueRewardInfo> GetLeagueLeagueRewards(uint cycleId)
    {
        Dictionary<uint, LeagueRewardInfo> dic = new Dictionary<uint, LeagueRewardInfo>();
        if (leagueLeagueTitles.Count > 0)
        {
            foreach (var leagueId in leagueLeagueTitles.Keys)
            {
                var leagueData = GetLeagueLeagueDataFromLeagueId(leagueId);

                if (leagueData != null)
                {
                }
            }
        }

        return dic;
    }

    /// <summary>
    /// リーグ報酬取得
    /// </summary>
    /// <returns>报酬列表/key:titleId value:報酬  左右の余剰キー注意</returns>
    public Dictionary<uint, LeagueRewardInfo> GetLeagueTitleRewards(uint cycleId, uint leagueId)
    {
        // Returns an empty dictionary when there are no league titles at all or when leagueId is
        // not one of them.
        Dictionary<uint, LeagueRewardInfo> dic = new Dictionary<uint, LeagueRewardInfo>();

        if (leagueLeagueTitles.Count <= 0)
        {
            return dic;
        }

        if (!leagueLeagueTitles.ContainsKey(leagueId))
        {
            return dic;
        }

        // The reward table for the cycle is fetched once and searched per title below.
        List<RTPvPChampTitleRewardData> titleRewardDataList = GetLeagueTitleRewardDatas(cycleId);
        List<uint> titleIds = leagueLeagueTitles[leagueId];

        foreach (var titleId in titleIds)
        {
            var titleData = GetLeagueTitleData(titleId);

            if (titleData == null)
            {
                continue;
            }

            // A title id listed twice in the league is added only once, since Dictionary.Add would
            // throw on a duplicate key.
            if (dic.ContainsKey(titleData.titleId))
            {
                continue;
            }

            // Without a reward table no entry can be built, so every title is skipped and the
            // dictionary stays empty.
            if (titleRewardDataList == null)
            {
                continue;
            }

            // Only the first reward row with a matching titleId is used; later rows for the same
            // title are ignored.
            var titleRewardData = titleRewardDataList.FirstOrDefault(x => x.titleId == titleData.titleId);

            // Titles whose reward row has no rewards are left out, so the result can hold fewer
            // keys than the league has titles.
            if (titleRewardData != null && titleRewardData.rewards.Count > 0)
            {
                string con = GetLanguageData(titleData.titleLangId);
                // Only the first reward of the row is stored, together with the title's display
                // name and title points; the last argument is 0 because titles carry no frame.
                dic.Add(titleData.titleId, new LeagueRewardInfo(LeagueRewardInfo.RewardType.Title, con, titleRewardData.rewards[0], titleData.titlePoint, 0));
            }
        }

        return dic;
    }

    /// <summary>
    /// ランキングの報酬取得
    /// </summary>
    /// <returns>The ranking rewards.</returns>//key:順位 value:報酬
    public Dictionary<uint, LeagueRewardInfo> GetLeagueRankingRewards(uint cycleId)
    {
        // Keys are ranking ids and each value describes one rank band and its reward.
        List<RTPvPChampRankingData> rankingDataList = GetLeagueRankingDatas(cycleId);
        Dictionary<uint, LeagueRewardInfo> dic = new Dictionary<uint, LeagueRewardInfo>();

        if (rankingDataList != null)
        {
            foreach (var rankingData in rankingDataList)
            {
                // Duplicate ranking ids keep the first row, and rows without rewards are left out.
                if (!dic.ContainsKey(rankingData.rankingId) && rankingData.rewards.Count > 0)
                {
                    string con = "";

                    // A band covering one rank, e.g. 1–1, is shown as a single number; a band such
                    // as 4–10 uses the two-argument range text.
                    if (rankingData.rankingStart == rankingData.rankingEnd)
                    {
                        con = string.Format(GetLanguageData("{0}"), rankingData.rankingStart);
                    }
                    else
                    {
                        con = string.Format(GetLanguageData("system_842"), rankingData.rankingStart, rankingData.rankingEnd);
                    }

                    // As with titles, only the first reward is kept; title points are 0 and the
                    // ranking's frameId is passed through.
                    dic.Add(rankingData.rankingId, new LeagueRewardInfo(LeagueRewardInfo.RewardType.Ranking, con, rankingData.rewards[0], 0, rankingData.frameId));
                }
            }
        }

        return dic;
    }

    /// <summary>
    /// 指定の報酬種別が報酬リストに存在するか
    /// </summary>
    /// <param name="_presentItemType">存在確認したい報酬の報酬種別</param>
    /// <param name="_value">存在確認するキャラクターの場合のみ入れる</param>
    public bool IsExistTargetLeagueTitleReward(GameConfig.PresentItemType _presentItemType, uint _value = 0)
    {
        // A cycle id below 1 is taken as no open cycle, so nothing can be found.
        var openCycleId = getOpenLeagueCycleId;
        if (openCycleId < 1)
        {
            return false;
        }

        // Every league is checked, one title-reward table per league.
        var keys = GetLeagueLeagueIds();
        for (int loopKeyCount = 0; loopKeyCount < keys.Count; loopKeyCount++)
        {
            var titleRewards = GetLeagueTitleRewards(openCycleId, keys[loopKeyCount]);
            foreach (var titleReward in titleRewards)
            {
                // Each title entry holds only the first reward of its row, so only that reward's
                // item types are examined here.
                var rewardItemTypes = titleReward.Value.reward.GetRewardItemTypes();
                var targetReward = rewardItemTypes.FindAll(data => data.itemType == (uint)_presentItemType);
                var targetValueReward = targetReward.FindAll(data => data.value == _value);
                // The continue statements inside the switch move on to the next title reward in
                // the foreach.
                switch (_presentItemType)
                {
                    //キャラクターは同じキャラクター判定が必要
                    case GameConfig.PresentItemType.Charactor:
                        // For characters, the reward must be that exact character, matched by
                        // _value.
                        if (targetValueReward.Exists(data => data.value == _value))
                        {
                            return true;
                        }
                        else
                        {
                            continue;
                        }
                    default:
                        // For other types, _value is not compared; any reward of the type with a
                        // non-zero value counts.
                        if (targetReward.Exists(data => data.value != 0))
                        {
                            return true;
                        }
                        else
                        {
                            continue;
                        }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 指定の報酬種別が報酬リストに存在するか
    /// </summary>
    /// <param name="_presentItemType">存在確認したい報酬の報酬種別</param>
    /// <param name="_value">存在確認するキャラクターの場合のみ入れる</param>
    public bool IsExistTargetLeagueRankingReward(GameConfig.PresentItemType _presentItemType, uint _value = 0)
    {
        var openCycleId = getOpenLeagueCycleId;
        if (openCycleId < 1)
        {
            return false;
        }

        // Unlike the title check, every reward of every ranking row is examined, not only the
        // first.
        var rankingDatas = GetLeagueRankingDatas(openCycleId);

        foreach (var rankingData in rankingDatas)
        {
            foreach (var rankingReward in rankingData.rewards)
            {
                var rewardItemTypes = rankingReward.GetRewardItemTypes();
                var targetReward = rewardItemTypes.FindAll(data => data.itemType == (uint)_presentItemType);
                var targetValueReward = targetReward.FindAll(data => data.value == _value);
                // Same rule as the title check: characters must match _value, other types need any
                // non-zero value.
                switch (_presentItemType)
                {
                    //キャラクターは同じキャラクター判定が必要
                    case GameConfig.PresentItemType.Charactor:
                        if (targetValueReward.Exists(data => data.value == _value))
                        {
                            return true;
                        }
                        else
                        {
                            continue;
                        }
                    default:
                        if (targetReward.Exists(data => data.value != 0))
                        {
                            return true;
                        }
                        else
                        {
                            continue;
                        }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Win, lose and draw counts below all read the same practice record and report 0 when it is
    /// absent.
    /// </summary>
    public uint selectedLeagueFriendBattleWinCount
    {
        get
        {
            if (u_rtpvpPractice != null)
            {
                return u_rtpvpPractice.win_count;
            }
            else
            {
                return 0;
            }
        }
	}

	public uint selectedLeagueFriendBattleLoseCount
	{
        get
        {
            if (u_rtpvpPractice != null)
            {
                return u_rtpvpPractice.lose_count;
            }
            else
            {
                return 0;
            }
        }
    }

  	public uint selectedLeagueFriendBattleDrawCount
	{
		get
		{
            if (u_rtpvpPractice != null)
            {
                return u_rtpvpPractice.draw_count;
            }
            else
            {
                return 0;
            }
        }
    }

    public uint selectedLeagueFriendBattleTotalMatchCount
    {
		get
		{
			// The total is the sum of the three counts above, so it is 0 when no practice record
			// exists.
			return selectedLeagueFriendBattleWinCount + selectedLeagueFriendBattleLoseCount + selectedLeagueFriendBattleDrawCount;
		}
    }

	/// <summary>
	/// Ranks 1 to 3 get their own sprite names; rank 0 and anything above 3 share the default
	/// sprite.
	/// </summary>
	public string GetRankingSpriteName(System.UInt64 rank)
	{
		if (rank >= 1 && rank <= 3)
		{
			// Subtracting 1 maps ranks 1–3 onto cases 0–2.
			switch (rank - 1)
			{
				case 0:
					return "pvp_ranking_number_1st_bg";
				case 1:
					return "pvp_ranking_number_2nd_bg";
				case 2:
					return "pvp_ranking_number_3rd_bg";
			}
		}

		return "pvp_ranking_number_bg";
	}

	public void SetRankingTextColors(System.UInt64 rank, UILabel label)
	{
        // Each top-three rank uses white text with a gradient whose bottom colour differs by rank,
        // and a black effect colour.
        if (rank >= 1 && rank <= 3)
        {
            switch (rank - 1)
            {
                case 0:
                    {
                        label.color = Color.white;
                        label.applyGradient = true;
                        label.gradientTop = Color.white;
                        label.gradientBottom = new Color(1.0f, 0.85f, 0.0f);
                        label.effectColor = Color.black;
                    }

                    break;
                case 1:
                    {
                        label.color = Color.white;
                        label.applyGradient = true;
                        label.gradientTop = Color.white;
                        label.gradientBottom = new Color(0.75f, 0.75f, 0.75f);
                        label.effectColor = Color.black;
                    }

                    break;
                case 2:
                    {
                        label.color = Color.white;
                        label.applyGradient = true;
                        label.gradientTop = Color.white;
                        label.gradientBottom = new Color(0.65f, 0.16f, 0.16f);
                        label.effectColor = Color.black;
                    }

                    break;
            }
        }
        else
        {
            // Other ranks switch the gradient off and invert the colours, so a label reused from a
            // top-three row is reset.
            label.color = Color.black;
            label.applyGradient = false;
            label.effectColor = Color.white;
        }
    }

    public string GetLeagueRecordSeasonString(DateTime opDate, DateTime edDate)
    {
        // Both dates are formatted as yyyy/MM/dd and passed as the two arguments of the same key
        // used for ranking ranges.
        return string.Format(GetLanguageData("system_842"), opDate.ToString("yyyy/MM/dd"), edDate.ToString("yyyy/MM/dd"));
    }

    /// <summary>
    /// APIレスポンスのリーグ対戦履歴/現在データをUI表示用データに変換する
    /// </summary>
    public void ConvertLeagueRecordMatchingInfos()
    {
        // The list is cleared first so repeated calls rebuild it rather than append; entries
        // follow the dictionary's enumeration order.
        leagueRecordMatchingInfos.Clear();

        foreach (var data in logListCurrent.Values)
        {
            leagueRecordMatchingInfos.Add(new LeagueRecordMatchingInfo(data));
        }
    }

    /// <summary>
    /// APIレスポンスのリーグ対戦履歴/現在データをUI表示用データに変換する
    /// </summary>
    public void ConvertLeagueFriendBattleRecordMatchingInfos()
    {
        // Rebuilds the friend-battle list from scratch on each call.
        leagueFriendBattleRecordMatchingInfos.Clear();

        foreach (var data in logListFriendBattle.Values)
        {
			leagueFriendBattleRecordMatchingInfos.Add(new LeagueFriendBattleRecordMatchingInfo(data));
        }
    }

    /// <summary>
    /// APIレスポンスのリーグ対戦履歴/過去データをUI表示用データに変換する
    /// </summary>
    public void ConvertLeagueRecordSeasonInfos()
    {
        // Rebuilds the past-season list from scratch on each call.
        leagueRecordSeasonInfos.Clear();

        foreach (var data in logListPast.Values)
        {
            leagueRecordSeasonInfos.Add(new LeagueRecordSeasonInfo(data));
        }
    }

    /// <summary>
    /// APIレスポンスのリーグ対戦履歴/現在データをUI表示用データに変換する
    /// </summary>
    public void ConvertLeagueRankingWorldRecordInfos()
	{
		// Rebuilds the world-ranking list from scratch on each call.
		leagueRankingWorldRecordInfos.Clear();

		foreach (var data in rRankigLogList.Values)
		{
			leagueRankingWorldRecordInfos.Add(new LeagueRankingWorldRecordInfo(data));
		}
	}

    /// <summary>
	/// リーグチーム数を取得する.
    /// </summary>
    /// <value>The league team count.</value>
	public int leagueTeamCount
	{
		get
		{
            // The count is the number of team entries, and 0 when user or player data is not
            // loaded; GetLeagueTeamName clamps against this value.
            if (userInfo != null && userInfo.playerData != null)
            {
                return userInfo.playerData.u_chara_team_rtpvp2.Count;
            }
            else
            {
                return 0;
            }
        }
	}

	/// <summary>
	/// 選択されているリーグチーム番号を取得する.
	/// </summary>
	/// <value>The current league team no.</value>
	public int currentLeagueTeamNo
	{
		get
		{
            // Defaults to team 1 when no team carries the main flag.
            var num = 1;
            foreach (var team in userInfo.playerData.u_chara_team_rtpvp2)
            {
                if (team.Value.main_team_flag != 0)
                {
                    // The first flagged team in enumeration order wins; if its key is not numeric,
                    // TryParse leaves num at 0, which GetLeagueTeamName later clamps back to 1.
                    if (!int.TryParse(team.Key, out num))
                    {

                    }
                    return num;
                }
            }
		    return num;
		}
	}

    public string currentLeagueTeamName
    {
        get
        {
            return GetLeagueTeamName(currentLeagueTeamNo);
        }
    }

    public List<CharaData> currentLeagueTeamCharaDatas
    {
        get { return GetLeagueTeamCharaDatas(currentLeagueTeamNo); }
	}

	public List<System.UInt64> currentLeagueTeamCharaNos
	{
		get { return GetLeagueTeamCharaNos(currentLeagueTeamNo); }
	}

    /// <summary>
    /// Moves the main flag from the current team to the requested one and raises the member-change
    /// flags.
    /// </summary>
    public void SetCurrentLeagueTeamNo(int _teamNo)
    {
        if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_chara_team_rtpvp2 != null)
        {
            // Names are compared after clamping, so a request that resolves to the already
            // selected team changes nothing; an out-of-range number resolves to the nearest valid
            // team.
            if (currentLeagueTeamName != GetLeagueTeamName(_teamNo))
            {
                userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].main_team_flag = 0;
                // The old flag is cleared first, so at most one team stays flagged after this
                // call.
                userInfo.playerData.u_chara_team_rtpvp2[GetLeagueTeamName(_teamNo)].main_team_flag = 1;
                //　対戦メンバー変更フラグ
                isMemberChangeConnectSkillAnimFlag =
                    isMemberChange = true;
            }
        }        
    }


    public Unit[] getCurrentRtPvPTeamVanguards
    {
        get
        {
            // The result always has three entries, one for each vanguard slot.
            var listData = new Unit[3];

            try
            {
                var charaDatas = GetLeagueTeamCharaDatas(currentLeagueTeamNo);
                int count = 0;
                for (int i = 0; i < charaDatas.Count; i++)
                {
                    // Slots 0, 2 and 4 are the vanguard positions and map to array entries 0, 1
                    // and 2 in that order.
                    switch (i)
                    {
                        case 0:
                        case 2:
                        case 4:
                            if (charaDatas[i] != null && charaDatas[i].chara_id > 0)
                            {
                                listData[count] = GetUnit(charaDatas[i].chara_id, paramMode);
                            }
                            else
                            {
                                // An empty vanguard slot gets a blank Unit so the array keeps its
                                // three positions.
                                listData[count] = new Unit();
                            }
                        count++;
                            break;
                    }
                }
            }
            catch (UnityException)
            {
            }

            // Entries stay null if the team list is shorter than six or a UnityException stops the
            // loop.
            return listData;
        }
    }

    public List<CharaData> getCurrentRtPvPTeamVanguardList
    {
        get
        {
            // Unlike the array above, empty vanguard slots are skipped, so the list holds 0 to 3
            // clones and positions are not kept.
            var listData = new List<CharaData>();

            try
            {
                var charaDatas = GetLeagueTeamCharaDatas(currentLeagueTeamNo);
                for (int i = 0; i < charaDatas.Count; i++)
                {
                    switch (i)
                    {
                        case 0:
                        case 2:
                        case 4:
                            if (charaDatas[i] != null && charaDatas[i].chara_id > 0)
                            {
                                // Clones are returned, so callers can change them without touching
                                // the stored team data.
                                listData.Add(charaDatas[i].Clone);
                            }
                            break;
                    }
                }
            }
            catch (UnityException)
            {
            }

            return listData;
        }
    }


    /// <summary>
    /// リーグチーム名を取得する.
    /// </summary>
    /// <returns>The season identifier.</returns>
    /// <param name="_teamNo">Team no.</param>
    public string GetLeagueTeamName(int _teamNo)
	{
		// Casting to uint turns a negative number into a very large one, e.g. -1 becomes
		// 4294967295, which the clamp then lowers to the team count.
		return GetLeagueTeamName((uint)_teamNo);
	}

    /// <summary>
    /// リーグチーム名を取得する.
    /// </summary>
    /// <returns>The season identifier.</returns>
    /// <param name="_teamNo">Team no.</param>
    public string GetLeagueTeamName(uint _teamNo)
	{
		// The number is clamped into 1..leagueTeamCount and turned into the dictionary key, e.g.
		// with 3 teams, 5 gives "3" and 0 gives "1".
		return Mathf.Clamp(_teamNo, 1, leagueTeamCount).ToString();
	}

	/// <summary>
	/// リーグチームの所持キャラクターデータを取得する.
    /// コメント：最大数は６人
	/// </summary>
	/// <returns>The league team chara no.</returns>
	/// <param name="_teamNo">Team no.</param>
	public List<CharaData> GetLeagueTeamCharaDatas(int _teamNo)
    {
        // Each member number is looked up in userCharas by its string form; a number with no
        // matching character adds null, so slot positions are kept.
        List<CharaData> list = new List<CharaData>();
        try
        {
            // The clamped team name is used as the key.
            CharaTeamLeagueData team = userInfo.playerData.u_chara_team_rtpvp2[GetLeagueTeamName(_teamNo)];
            // 0番目はバンガードが入る
            if (userCharas.ContainsKey(team.member1_chara_no.ToString()))
            {
                list.Add(userCharas[team.member1_chara_no.ToString()]);
            }
            else
            {
                list.Add(null);
            }
            // 1番目はパートナーが入る
            if (userCharas.ContainsKey(team.member2_chara_no.ToString()))
            {
                list.Add(userCharas[team.member2_chara_no.ToString()]);
            }
            else
            {
                list.Add(null);
            }
            //　2番目はバンガードが入る
            if (userCharas.ContainsKey(team.member3_chara_no.ToString()))
            {
                list.Add(userCharas[team.member3_chara_no.ToString()]);
            }
            else
            {
                list.Add(null);
            }
            // 3番目はパートナーが入る
            if (userCharas.ContainsKey(team.member4_chara_no.ToString()))
            {
                list.Add(userCharas[team.member4_chara_no.ToString()]);
            }
            else
            {
                list.Add(null);
            }
            //　4番目はバンガードが入る
            if (userCharas.ContainsKey(team.member5_chara_no.ToString()))
            {
                list.Add(userCharas[team.member5_chara_no.ToString()]);
            }
            else
            {
                list.Add(null);
            }
            // 5番目はパートナーが入る
            if (userCharas.ContainsKey(team.member6_chara_no.ToString()))
            {
                list.Add(userCharas[team.member6_chara_no.ToString()]);
            }
            else
            {
                list.Add(null);
            }
        }
        catch (Exception)
        {
        }
        // If an exception occurs partway, the list returned holds only the slots read so far, so
        // callers indexing six slots must allow for that.
        return list;
	}

    public List<ulong> GetLeagueTeamCharaNos(int _teamNo)
    {
        var charaNos = new List<ulong>();
        var charaDatas = GetLeagueTeamCharaDatas(_teamNo);
        foreach(var data in charaDatas)
        {
            // Empty slots become 0, keeping the same six-slot order as GetLeagueTeamCharaDatas.
            charaNos.Add((data == null) ? 0 : data.chara_no);
        }
        return charaNos;
    }

	/// <summary>
	/// リーグチームのHPの合計を取得する.
	/// </summary>
	/// <returns>The league team hp.</returns>
	/// <param name="_teamNo">Team no.</param>
	public int GetLeagueTeamHP(int _teamNo)
	{
		try
		{
			List<CharaData> charaDatas = GetLeagueTeamCharaDatas(_teamNo);
			int totalHP = 0;

			foreach (CharaData charaData in charaDatas)
			{
				if (charaData != null)
				{
                    // Characters with id 0 are skipped as empty, along with null slots.
                    if (charaData.chara_id == 0)
                    {
                        continue;
                    }

                    // HP is always taken from the Normal battle mode at each character's own
                    // level, whatever mode is in use.
                    Unit charaUnit = GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal);

					totalHP += charaUnit.GetHp(charaData.chara_level);
				}
			}

			return totalHP;
		}
		catch (UnityException) { }

		// A UnityException while summing returns 0 instead of a partial total.
		return 0;
	}

    /// <summary>
    /// キャラ選択に渡すデータを準備
    /// </summary>
    /// <param name="_selectCharaData"></param>
    private SelectUICharaData GetLeagueSelectCharaData(SelectUICharaData _selectCharaData)
    {
        try
        {
            // Only a real character number is looked up; 0 is returned unchanged.
            if (_selectCharaData.chara_no > 0)
            {
                var charaNos = currentLeagueTeamCharaNos;
                // Scans all six slots of the current team; the location is the 1-based slot index,
                // e.g. a character in slot index 3 gets location 4.
                for (int i = 0; i < 6; i++)
                {
                    if (charaNos[i] == _selectCharaData.chara_no)
                    {
                        return new SelectUICharaData(_selectCharaData.chara_no, i + 1);
                    }
                }
            }
            return _selectCharaData;
        }
        catch (System.Exception)
        {
            // Any failure, such as a team list shorter than six, falls back to the original data.
            return _selectCharaData;
        }
    }

    //リーグ登録キャラ差し替え
    /// <summary>
    /// リーグチームのキャラクターデータをすべて選択状態にする.
    /// </summary>
    public void SelectLeagueTeamAllCharacterDatas()
	{
		// Existing selections are cleared first so the result holds only this team's characters.
		ClearAllSelectCharaData();

		List<CharaData> charaDatas = currentLeagueTeamCharaDatas;

		// Locations run 1 to 6 to match the member slots; the loop indexes six entries, so a
		// shorter list throws here.
		for (int i = 0; i < 6; i++)
		{
			int locationNo = i + 1;

			if (charaDatas[i] != null)
			{
				CharaData charaData = charaDatas[i];
				Unit charaUnit = GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal);

				// type3 is read from the Normal-mode unit and passed with the character's id,
				// number and location.
				AddSelectCharaData(charaData.chara_id, (uint)charaUnit.type3, charaData.chara_no, locationNo);
			}
		}
	}

	/// <summary>
	/// リーグチームのキャラクターデータを削除する.
	/// </summary>
	/// <param name="_charaNo">Chara no.</param>
	public void DeleteLeagueTeamCharaData(ulong _charaNo)
	{
		// Zero marks an empty slot, so it is never searched for.
		if (_charaNo < 1)
		{
			return;
		}

		// Slots are checked in order 1 to 6 and only the first match is cleared.
		if (_charaNo == userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member1_chara_no)
		{
            userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member1_chara_no = 0;
		}
		else if (_charaNo == userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member2_chara_no)
		{
            userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member2_chara_no = 0;
		}
		else if (_charaNo == userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member3_chara_no)
		{
            userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member3_chara_no = 0;
		}
		else if (_charaNo == userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member4_chara_no)
		{
            userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member4_chara_no = 0;
		}
		else if (_charaNo == userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member5_chara_no)
		{
            userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member5_chara_no = 0;
		}
		else if (_charaNo == userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member6_chara_no)
		{
            userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member6_chara_no = 0;
        }
	}
    /// <summary>
    /// Locations 1 to 6 map to member slots 1 to 6; any other value is ignored and nothing changes.
    /// </summary>
    public void SetLeagueTeamLocation(ulong _charaNo, int _locationId)
    {
		switch (_locationId)
		{
		case 1:
			userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member1_chara_no = _charaNo;
			break;
		case 2:
			userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member2_chara_no = _charaNo;
			break;
		case 3:
			userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member3_chara_no = _charaNo;
			break;
		case 4:
			userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member4_chara_no = _charaNo;
			break;
		case 5:
			userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member5_chara_no = _charaNo;
			break;
		case 6:
			userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName].member6_chara_no = _charaNo;
			break;
		}
    }

    /// <summary>
    /// リーグキャラ差し替え
    /// </summary>
	public void ChangeLeagueTeamLocation()
	{
		// Acts only when exactly two characters are selected; any other count does nothing.
		if (selectCharaList.Count == 2)
		{
			SelectUICharaData selectCharaDataA = selectCharaList[0];
			SelectUICharaData selectCharaDataB = selectCharaList[1];

			// ロケーションの変更の場合
            selectCharaDataB = GetLeagueSelectCharaData(selectCharaDataB);

			// The two characters trade places: A's character goes to B's location and B's to A's,
			// e.g. character 10 in slot 1 and character 20 in slot 4 end as 20 in slot 1 and 10 in
			// slot 4.
			SelectUICharaData newSelectCharaDataA = new SelectUICharaData(selectCharaDataB.chara_no, selectCharaDataA.location_id);
            SelectUICharaData newSelectCharaDataB = new SelectUICharaData(selectCharaDataA.chara_no, selectCharaDataB.location_id);
            
            // Both characters are removed before either is placed; if a placement came first, the
            // later delete would find and clear the newly placed copy.
            DeleteLeagueTeamCharaData(selectCharaDataA.chara_no);
            DeleteLeagueTeamCharaData(selectCharaDataB.chara_no);
            SetLeagueTeamLocation(newSelectCharaDataA.chara_no, newSelectCharaDataA.location_id);
            SetLeagueTeamLocation(newSelectCharaDataB.chara_no, newSelectCharaDataB.location_id);
		}
	}

    public void DeleteLeagueTeamLocation()
    {
        // Only the first selected character is removed.
        if (selectCharaList.Count > 0)
        {
            var selectCharaData = selectCharaList[0];
            DeleteLeagueTeamCharaData(selectCharaData.chara_no);
        }
    }

    /// <summary>
    /// 選択しているチーム番号のチーム情報（キャラ）を全て外す
    /// </summary>
	public void RemoveAllCurrentLeagueTeamCharaNos()
	{
		try
		{
            // The team object from the dictionary is changed directly, so all six slots of the
            // current team become empty; a UnityException is swallowed.
            var addTeam = userInfo.playerData.u_chara_team_rtpvp2[currentLeagueTeamName];
            addTeam.member1_chara_no = 0;
			addTeam.member2_chara_no = 0;
			addTeam.member3_chara_no = 0;
			addTeam.member4_chara_no = 0;
			addTeam.member5_chara_no = 0;
			addTeam.member6_chara_no = 0;
		}
		catch (UnityException) { }
    }

    //マルチプレイ
    /// <summary>
    /// ホストチームデータを取得する
    /// </summary>
    public LeagueTeam GetLeagueHostTeam()
    {
        // Depending on the host role, the local team or the opponent's team is returned;
        // GetLeagueGuestTeam returns the other one, so the two never return the same team.
        if (MultiplayManager.instance.IsHost)
        {
            return myLeagueTeam;
        }
        else
        {
            return otherLeagueTeam;
        }
    }

    /// <summary>
    /// ゲストチームデータを取得する
    /// </summary>
    public LeagueTeam GetLeagueGuestTeam()
    {
        if (MultiplayManager.instance.IsHost)
        {
            return otherLeagueTeam;
        }
        else
        {
            return myLeagueTeam;
        }
    }

    /// <summary>
    /// 見えないAIキャラクター分をプレイヤーが持っていなくてもキャラクターデータを足す.
    /// </summary>
    public CharaData[] CreateLeagueCPUOtherTeamData()
    {
        // getLeagueCPUData always returns an entry, the fixed opponent at worst, so the team below
        // is always rebuilt.
        var cpuData = getLeagueCPUData;

        if (cpuData != null)
        {
            // A new opponent team replaces any previous one, with the frame and winning streak
            // reset to 0 and the season taken from the open season.
            otherLeagueTeam = new LeagueTeam();

            otherLeagueTeam.playerID = cpuData.id;
            otherLeagueTeam.playerName = cpuData.userName;
            otherLeagueTeam.playerRank = cpuData.rank;
            otherLeagueTeam.titleId = cpuData.titleId;
            otherLeagueTeam.frameId = 0;
            otherLeagueTeam.titlePoint = cpuData.titlePoint;
            otherLeagueTeam.winningStreak = 0;
            otherLeagueTeam.seasonId = getOpenLeagueSeasonId;
            // All six slots are filled from the CPU entry's arrays, including characters the
            // player does not own, and their levels are summed into totalLevel.
            CharaData[] charaData = new CharaData[6];
            for (int i = 0; i < 6; i++)
            {
                charaData[i] = new CharaData(cpuData.chara_id[i]);
                charaData[i].chara_level = cpuData.chara_level[i];
                charaData[i].luck = cpuData.chara_luck[i];
                otherLeagueTeam.totalLevel += cpuData.chara_level[i];
            }

            otherLeagueTeam.teamCharacters = charaData;
        }

        // The array just stored on otherLeagueTeam is returned.
        return otherLeagueTeam.teamCharacters;
    }

    /// <summary>
    /// CPU相手マッチィング用
    /// </summary>
    public uint selectedLeagueMatchingGroup
    {
        get
        {
            // The matching-group thresholds are read in order, each value being the highest point
            // total for its group.
            var values = playerParamInfo.league.GetMatchingGroup();
            // When the points exceed every threshold, the last group is used; an empty list gives
            // 0.
            uint index = (uint)Mathf.Max(0, values.Length - 1);
            var point = selectedLeagueMatchingPoint;
            for (int i = 0; i < values.Length; i++)
            {
                // The first threshold at or above the points picks the group, e.g. with thresholds
                // 100, 200 and 300, 150 points gives group 1 and 400 gives group 2.
                if (point <= values[i])
                {
                    index = (uint)i;
                    break;
                }
            }

            return index + getMatcingIdOffset;
        }
    }

    public uint getMatcingIdOffset
    {
        // The offset is fixed at 0, so group numbers are the plain threshold indices.
        get { return 0; }
    }

    /// <summary>
    /// リーグシーズン情報を取得.
    /// </summary>
    /// <returns>The season identifier.</returns>
    /// <param name="_seasonId">Season identifier.</param>
    public RTPvPChampSeasonData GetSeasonData(uint _seasonId)
    {
        // Returns the first season with the id, or null when there is none.
        var seaonData = leagueSeasonDatas.FirstOrDefault(x => x.seasonId == _seasonId);
        return (seaonData != null) ? seaonData : null;
    }

    /// <summary>
    /// Moves offset steps along the ordered title list from titleId and returns the title reached,
    /// or titleId itself when the move cannot be made.
    /// </summary>
    public uint GetTitleId(uint seasonId, uint titleId, int offset, bool inLeague)
    {
        // An offset of 0 returns the same title without scanning.
        if (offset == 0)
        {
            return titleId;
        }

        uint id = titleId;

        int count = offset;
        uint currentLeageueId = 0;
        bool findCurrentTitleId = false;

        var titleIds = GetLeagueTitleIds();
        var titleLeagues = GetLeagueTitleLeagues();

        // A negative offset walks the list backwards, so the titles after titleId in the reversed
        // list are the earlier ones.
        if (offset < 0)
        {
            titleIds.Reverse();
        }

        // Titles before titleId are passed over; counting starts only once titleId has been found.
        for(int titleIdsCount = 0; titleIdsCount < titleIds.Count; titleIdsCount++)
        {
            var loopTitleId = titleIds[titleIdsCount];
            var loopLeagueId = titleLeagues[loopTitleId];
            if (!findCurrentTitleId)
            {
                if (loopTitleId == titleId)
                {
                    findCurrentTitleId = true;
                    currentLeageueId = loopLeagueId;
                    continue;
                }
            }
            else
            {
                // With inLeague set, crossing into another league stops the walk and the original
                // title is returned.
                if (inLeague && loopLeagueId != currentLeageueId)
                {
                    break;
                }

                // The count goes down once per title after titleId, e.g. titles 1 to 4 with offset
                // 2 from title 2 give 3 then 4; a negative count reaches 0 at once, so a negative
                // offset moves exactly one title.
                if (--count <= 0)
                {
                    id = loopTitleId;
                    break;
                }
            }
        }

        // If the list ends before the count reaches 0, id is still titleId.
        return id;
    }

    /// <summary>
    /// リーグ称号ID一覧取得
    /// </summary>
    /// <param name="seasonId">Season identifier.</param>
    /// <param name="titleId">Title identifier.</param>
    /// <param name="minusTitleRange">Minus title range.</param>
    /// <param name="plusTitleRange">Plus title range.</param>
    /// <param name="inLeague">If set to <c>true</c> in league.</param>
    public List<uint> GetTitleIds(uint seasonId, uint titleId, int minusTitleRange, int plusTitleRange, bool inLeague)
    {
        // Collects titleId plus up to |minusTitleRange| titles below it and |plusTitleRange| above
        // it, one step at a time.
        int absMinusTitleRange = System.Math.Abs(minusTitleRange);
        int absPlusTitleRange = System.Math.Abs(plusTitleRange);
        // Each range moves only when its sign matches its direction; otherwise its offset is 0,
        // GetTitleId returns the same id and the loop ends after one pass.
        int minusOffset = (minusTitleRange < 0) ? -1 : 0;
        int plusOffset = (plusTitleRange > 0) ? 1 : 0;
        List<uint> titleIds = new List<uint>();
        titleIds.Add(titleId);
        uint beforeId = titleId;

        // Each step starts from the previous result, so the walk moves one title at a time.
        for (; absMinusTitleRange > 0; --absMinusTitleRange)
        {
            var responseId = GetTitleId(seasonId, beforeId, minusOffset, inLeague);

            if (!titleIds.Contains(responseId))
            {
                titleIds.Add(responseId);
            }

            // No movement means the end of the list or, with inLeague, the league boundary was
            // reached, so further steps would add nothing.
            if (beforeId == responseId)
            {
                break;
            }

            beforeId = responseId;
        }

        beforeId = titleId;

        // The upward walk restarts from titleId, not from where the downward walk stopped.
        for (; absPlusTitleRange > 0; --absPlusTitleRange)
        {
            var responseId = GetTitleId(seasonId, beforeId, plusOffset, inLeague);

            if (!titleIds.Contains(responseId))
            {
                titleIds.Add(responseId);
            }

            if (beforeId == responseId)
            {
                break;
            }

            beforeId = responseId;
        }

        // The result is sorted in ascending numeric order, e.g. title 3 with ranges -2 and 1 over
        // titles 1 to 5 gives 1, 2, 3, 4.
        titleIds.Sort((a,b) => (int)a - (int)b);

        return titleIds;
    }

    /// <summary>
    /// リーグIDからリーグ情報取得
    /// </summary>
    /// <returns>The league champ league list data.</returns>
    /// <param name="leagueId">League identifier.</param>
    public RTPvPChampLeagueListData GetLeagueLeagueDataFromLeagueId(uint leagueId)
    {
        // Returns null when no league has the id.
        return GetLeagueLeagueDatas().FirstOrDefault(x => x.leagueId == leagueId);
    }

    public int GetLeagueTitleIndex(uint titleId)
    {
        // Gives the title's position in the ordered title list, or -1 when it is absent.
        return GetLeagueTitleIds().IndexOf(titleId);
    }

    /// <summary>
    /// 称号IDからリーグ情報取得
    /// </summary>
    /// <returns>The league champ league list data.</returns>
    /// <param name="titleId">Title identifier.</param>
    public RTPvPChampLeagueListData GetLeagueLeagueDataFromTitleId(uint titleId)
    {
        // An unknown title gives null without looking up any league.
        RTPvPChampTitleData titleData = GetLeagueTitleData(titleId);
        if (titleData != null)
        {
            return GetLeagueLeagueDataFromLeagueId(titleData.leagueId);
        }
        return null;
    }

    /// <summary>
    /// 称号データ取得
    /// </summary>
    /// <param name="titleId">Title identifier.</param>
    public RTPvPChampTitleData GetLeagueTitleData(uint titleId)
    {
        // Returns null both when no title list is loaded and when no title matches.
        var titleDatas = GetLeagueTitleDatas();
        if (titleDatas != null)
        {
            return titleDatas.Find(x => x.titleId == titleId);
        }
        return null;
    }

    public RTPvPChamp.ClientRuleData[] GetLeagueSpecialRuleData(List<uint> ruleIds)
    {
        // A missing rule table or id list gives null rather than an empty array.
        if (specialRuleDatas == null || ruleIds == null)
        {
            return null;
        }

        // Matching rules keep the order of specialRuleDatas, not the order of ruleIds.
        return specialRuleDatas.FindAll(x => ruleIds.Contains(x.rule.ruleId)).ToArray();
    }

    /// <summary>
    /// 称号IDからリーグIDを取得
    /// </summary>
    /// <returns>The league identifier.</returns>
    /// <param name="titleId">Title identifier.</param>
    public uint GetLeagueId(uint titleId)
    {
        // An unknown title gives league id 0.
        RTPvPChampTitleData titleData = GetLeagueTitleData(titleId);
        if (titleData != null)
        {
            return titleData.leagueId;
        }
        return 0;
    }
}
