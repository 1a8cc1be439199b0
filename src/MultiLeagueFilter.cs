/*
 * Chooses the matching range for a league random match and then picks joinable Photon rooms for
 * it. SetFilter must run first: it reads the team's matching data, picks a range list and a step
 * in it, and stores the season and the title ids covered by that range, which GetFilteredRoomList
 * then uses. Rooms are kept when not full, in the same season and with a listed title, capped in
 * count, stripped of opponents met within the release time, and sorted by trend point, highest
 * first.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;
using ExitGames.Client.MultiplayCode;
using static PlayerParamInfo;
using System.Linq;

// フィルター
// 適正なランダムルームを選択する
public class MultiLeagueFilter
{
    /// <summary>
    /// Upper bound on rooms gathered per search, whatever the size of the source list.
    /// </summary>
    public const int RoomInfoListMaxLength = 1000;
    private const int MaxTitleIdWidth = 999;

    public MultiLeagueFilter()
    {
        Initialize();
    }

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    /// <summary>
    /// 現在有効な選択条件・シーズンIDを取得
    /// </summary>
    public uint checkSeasonID
    {
        get;
        private set;
    }

    /// <summary>
    /// 現在有効な選択条件・称号IDリストを取得
    /// </summary>
    public List<uint> checkTitleIds
    {
        get;
        private set;
    }

    /// <summary>
    /// 初期化済みならtrue
    /// </summary>
    public bool isInitialized { get { return (checkTitleIds != null && checkTitleIds.Count == 0); } }
    /// <summary>
    /// 絞込み条件を初期化
    /// </summary>
    public void Initialize()
    {
        checkSeasonID = 0;
        checkTitleIds = new List<uint>();
    }

    /// <summary>
    /// ロビールームリスト取得時の絞込み条件を設定
    /// </summary>
    /// <param name="isSearch">検索対象がいるならTrue</param>
    public void SetFilter(ExternalData.LeagueTeam teamData, int createCount, int timeoutCount, bool isForceCPUBattle, out uint checkTitleId, out bool isSearch, out bool isCpu, out bool isFinished, out bool isCPUTimeOut)
    {
        // Only a zero or negative streak value is used, as its absolute value: -3 gives 3 and any
        // positive value gives 0.
        int winningStreak = teamData.winningStreak <= 0 ? System.Math.Abs(teamData.winningStreak) : 0;

        ExternalData.RtPvPChampMatchingRangeList chmrData = ed.getRtPvPChampMatchingData(teamData.titleId, winningStreak, ed.getTeamTrendPoint);
        PlayerParamInfo.LeagueMatchingRange matchingRange = new PlayerParamInfo.LeagueMatchingRange(0, 0);

        //isCPUが立っていればCPU戦（絶対に取れる機会を作るための仕様）
        bool isCpuBattle = chmrData.isCpuBattle;
        List<PlayerParamInfo.LeagueMatchingRange> matchingRangeList = new List<PlayerParamInfo.LeagueMatchingRange>();

        // CPU戦の検索範囲取得
        if (isCpuBattle)
        {
            matchingRangeList = chmrData.matchingRangeList_3;
        }
        else
        {
            // When the data does not call for a CPU battle, a non-zero timeout count switches to
            // the second range list.
            matchingRangeList = timeoutCount != 0 ? chmrData.matchingRangeList_2 : chmrData.matchingRangeList_1;
        }

        // createCount picks the step and is clamped to the last entry: with 3 ranges, createCount
        // 5 gives index 2 and isFinished true. An empty list gives -1, so isSearch is false and
        // the range stays (0, 0).
        int searchIndex = createCount < matchingRangeList.Count ? createCount : (matchingRangeList.Count - 1);
        if (searchIndex < 0)
        {
            isSearch = false;
        }
        else
        {
            matchingRange = matchingRangeList[searchIndex];
            isSearch = true;
        }
        isFinished = createCount >= matchingRangeList.Count;
        isCPUTimeOut = chmrData.isTimeOut;

        // 連勝により強制的にCPU対戦にする場合
        if (isForceCPUBattle == true)
        {
            // The forced flag changes only the reported isCpu; the range list was already chosen
            // above from the data's own flag.
            isCpuBattle = true;
        }
        isCpu = isCpuBattle;

        this.checkSeasonID = teamData.seasonId;
        checkTitleId = teamData.titleId;

        // Title ids are looked up for ed.selectedSeasonId, while the room season check uses
        // teamData.seasonId stored above.
        checkTitleIds = ed.GetTitleIds(ed.selectedSeasonId, checkTitleId, matchingRange.min, matchingRange.max, false);
    }

    /// <summary>
    /// 絞込み条件から選択できるルームリストを取得
    /// </summary>
    /// <param name="sourceList"></param>
    /// <returns></returns>
	public List<MultiplayManager.RoomInfoDataLeague> GetFilteredRoomList(Dictionary<string, RoomInfo> sourceList, int startNumber = 0)
    {
        // 一段階目　上限参加対戦者数　オーバー系判定
        int listLength = ((sourceList.Count >= MultiLeagueFilter.RoomInfoListMaxLength) ? MultiLeagueFilter.RoomInfoListMaxLength : sourceList.Count);

        // 作成されたルームを条件を元に絞り込み
        var filteredRoomList = GetFilteredRoomList(sourceList, this.checkSeasonID, checkTitleIds, listLength, startNumber);

        // 取得できるロビールームと、listLengthの差をチェック
        // 0からまだ選択可能なロビールームがある場合は、listLengthに満たない分を0から追加で検索付加してもう一度検索
        if (filteredRoomList.Count < listLength)
        {
            if (startNumber > 0)
            {
                // The wrap-around pass covers only the first startNumber entries in the
                // dictionary's enumeration order and asks only for the missing count. Each pass is
                // sorted on its own, so the result is two sorted runs, rooms from startNumber
                // onward first.
                filteredRoomList.AddRange(GetFilteredRoomList(sourceList.Take(startNumber).ToDictionary(kv => kv.Key, kv => kv.Value), this.checkSeasonID, checkTitleIds, listLength - filteredRoomList.Count, 0));
            }
        }
        
        return filteredRoomList;
    }

    /// <summary>
    /// 絞込み条件から選択できるルームリストを取得
    /// </summary>
    /// <returns></returns>
    public static List<MultiplayManager.RoomInfoDataLeague> GetFilteredRoomList(Dictionary<string, RoomInfo> sourceList, uint seasonId, List<uint> titleIds, int maxCount, int startNumber = 0)
    {
        // Entries before startNumber in enumeration order are skipped. One scratch object is
        // decoded into for each room and copied when the room is kept. The maxCount cap applies
        // before recently met opponents are removed, so the result can be shorter than maxCount.
        var roomList = new List<MultiplayManager.RoomInfoDataLeague>(maxCount);

        // 一時確保用のルーム情報
        var tmpRoomInfoData = new MultiplayManager.RoomInfoDataLeague();

        int idx = 0;
        foreach (RoomInfo source in sourceList.Values)
        {
            if (startNumber > 0 && idx < startNumber)
            {
                idx++;
                continue;
            }

            // ルームの人数が上限に達していないこと
            if (source.PlayerCount >= source.MaxPlayers)
            {
                continue;
            }

            // ルーム情報を取得
            MultiplayManager.GetRoomInfoDataFromNameLeague(source.Name, tmpRoomInfoData);

            // シーズンIDが違うなら除外
            if (seasonId != tmpRoomInfoData.seasonId)
            {
                continue;
            }

            bool isPassSeasonTitleMatch = true;

            // 称号IDが対象に含まれるか
            if (isPassSeasonTitleMatch && !titleIds.Contains(tmpRoomInfoData.titleId))
            {
                continue;
            }

            // 絞り込み完了
            // リストに格納
            roomList.Add(new MultiplayManager.RoomInfoDataLeague(tmpRoomInfoData));

            // 選択できるルーム数が最大に達した場合は終了
            if (roomList.Count >= maxCount)
            {
                break;
            }
        }

        // マッチング済みの対戦相手を除外
        // ﬂTV値のソート
        var filteredList = new List<MultiplayManager.RoomInfoDataLeague>(); ;
        foreach (var _room in roomList)
        {
            // 一定時間内に対戦済みの対戦相手なので除外する
            if (SingleObject<ExternalData>.instance.matchingOpponentPlayerList.ContainsKey(_room.player_id))
            {
                if (!IsOpponentPlayerMatchingTime(_room.player_id))
                {
                    continue;
                }
            }
            filteredList.Add(_room);
        }
        filteredList.Sort((a, b) => { return b.trendPoint - a.trendPoint; });
        
        return filteredList;
    }

    /// <summary>
    /// 指定した対戦相手が対戦してから一定時間を経過している場合はtrue
    /// </summary>
    /// <param name="_player_id"></param>
    /// <returns></returns>
    public static bool IsOpponentPlayerMatchingTime(ulong _player_id)
    {
        // 現在の時間
        int nowTime = TimeUtility.GetNowTime();
        // The player id must already be in the list, as the caller checks. Example: matched at
        // 1000 with a release time of 600, the player is refused while the current time is below
        // 1600 and allowed from 1600 on.
        int matchingTime = SingleObject<ExternalData>.instance.matchingOpponentPlayerList[_player_id];
        int diffTime = SingleObject<ExternalData>.instance.playerParamInfo.league.leagueMatchingOpponentTime_Release;

        if (matchingTime + diffTime > nowTime)
        {
            // マッチング間隔から現在の時間を減算してもプラスの場合は、リリース時間内なので対戦できない
            return false;
        }
        else
        {
            return true;
        }
    }
}
