/*
 * Filters mission co-op rooms in both directions using values encoded in room names. A host's room
 * name carries the rank and leader-level ranges it accepts, in the format GetFilterString builds,
 * and this player must fall inside them; this player's own ranges then filter the host's rank and
 * level. Mission, stage and stage type narrow the list further, with zero or -1 meaning any.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;
using ExitGames.Client.MultiplayCode;
using static PlayerParamInfo;

public class MultiMissionFilter
{
    /// <summary>
    /// When true, full rooms are left out.
    /// </summary>
    public bool isPassRoomFull;

    public ulong playerId;
    public uint charaId;

    public uint rankMin;
    public uint rankMax;

    public uint levelMin;
    public uint levelMax;
    public int stageId;
    public int stageType;
    public uint missionId;

    public MultiMissionFilter()
    {
        Init();
    }

    /// <summary>
    /// Default設定
    /// </summary>
    public void Init()
    {
        isPassRoomFull = true;
        playerId = 0;
        charaId = 0;
        rankMin = 0;
        rankMax = 0;
        levelMin = 0;
        levelMax = 0;
        stageId = 0;
        // -1 means any stage type in the filter below.
        stageType = -1;
        missionId = 0;
    }

    public string GetFilterString()
    {
        return GetFilterString(rankMin, rankMax, levelMin, levelMax);
    }

    public static string GetFilterString(uint rankMin,uint rankMax, uint levelMin , uint levelMax)
    {
        // Example: ranges 10 to 20 and 1 to 50 give "_n10_x20_i1_a50"; the same tags are read back
        // from host room names below.
        string returnString = "_n" + rankMin + "_x" + rankMax + "_i" + levelMin + "_a" + levelMax;
        return returnString;
    }

    public RoomInfo[] GetFilteredRoomArray(Dictionary<string, RoomInfo> sourceList,ExternalData ed)
    {
        return GetFilteredRoomArray(sourceList, isPassRoomFull, missionId, stageId, stageType, ed.getPlayerRank, rankMin, rankMax, ed.getCurrentTeamLeaderData.chara_level , levelMin, levelMax);
    }

    public static RoomInfo[] GetFilteredRoomArray(Dictionary<string, RoomInfo> sourceList, bool passRoomFull, uint missionId, int stageId, int stageType, uint ownRank, uint rankMin, uint rankMax, uint ownLeaderLevel , uint levelMin, uint levelMax)
    {
        // The array is sized for every source room and matches fill it from the front, so trailing
        // slots stay null; when nothing matches the method returns null instead.
        RoomInfo[] returnRoomArray = new RoomInfo[sourceList.Count];

        MultiplayManager.RoomInfoData tmpRoomInfoData = new MultiplayManager.RoomInfoData();
        int index = 0;
        foreach (RoomInfo source in sourceList.Values)
        {

            // ルーム情報を取得
            MultiplayManager.GetRoomInfoDataFromName(source.Name, tmpRoomInfoData);

            // ルームの人数が上限に達した部屋を含める場合はfalse
            if (passRoomFull == true)
            {
                if (source.PlayerCount >= source.MaxPlayers)
                {
                    continue;
                }
            }

            // ミッションID
            if (missionId != 0 && missionId != tmpRoomInfoData.missionId)
            {
                continue;
            }

            // ステージID
            if (stageId != 0 && stageId != tmpRoomInfoData.stageId)
            {
                continue;
            }

            // ステージの種類
            if (stageType != -1 && stageType != tmpRoomInfoData.stageType)
            {
                continue;
            }

            // 相手の自分に対するランクの範囲

            uint hostRankMin = 0;
            uint hostRankMax = 0;
            // A missing or unreadable host bound leaves that side open: the minimum becomes 0 and
            // the maximum uint.MaxValue.
            if (uint.TryParse(MultiplayManager.GetRoomInfoValue(source.Name, "_n"), out hostRankMin) == false)
            {
                hostRankMin = 0;
            }
            if (uint.TryParse(MultiplayManager.GetRoomInfoValue(source.Name, "_x"), out hostRankMax) == false)
            {
                hostRankMax = uint.MaxValue;
            }

            // 範囲チェック
            if (ownRank < hostRankMin || ownRank > hostRankMax )
            {
                continue;
            }


            // 自分の相手に対するランクの範囲チェック
            if (rankMin > 0 && rankMax > 0)
            {
                // This player's own range is applied only when both bounds are non-zero; a zero
                // bound switches it off.
                uint tmpRank = tmpRoomInfoData.player_rank;
                if (tmpRank < rankMin || tmpRank > rankMax)
                {
                    continue;
                }
            }

            // 相手の自分に対するリーダーレベルの視点　絞込み
            uint hostLeaderLevelMin = 0;
            uint hostLeaderLevelMax = 0;
            if (uint.TryParse(MultiplayManager.GetRoomInfoValue(source.Name, "_i"), out hostLeaderLevelMin) == false)
            {
                hostLeaderLevelMin = 0;
            }
            if (uint.TryParse(MultiplayManager.GetRoomInfoValue(source.Name, "_a"), out hostLeaderLevelMax) == false)
            {
                hostLeaderLevelMax = uint.MaxValue;
            }

            // 範囲チェック
            if (ownLeaderLevel < hostLeaderLevelMin || ownLeaderLevel > hostLeaderLevelMax)
            {
                continue;
            }

            // 自分の相手に対するリーダーレベルの絞り込み
            if (levelMin > 0 && levelMax > 0)
            {
                uint tmpLevel = tmpRoomInfoData.chara_level;
                if (tmpLevel < levelMin || tmpLevel > levelMax)
                {
                    continue;
                }
            }

            returnRoomArray[index++] = source;
        }

        if (index > 0)
        {
            return returnRoomArray;
        }
        return null;
    }

    /// <summary>
    /// Builds a range around value: min is value minus underRange but at least 1, and max is value
    /// plus overRrange, capped at uint.MaxValue without overflowing. Example: 100 with 10 and 20
    /// gives 90 to 120; 5 with 10 gives min 1; uint.MaxValue - 5 with 20 gives uint.MaxValue.
    /// </summary>
    public static void GetLimit(uint value, uint underRange, uint overRrange, out uint min, out uint max)
    {
        min = (value <= underRange) ? 1 : (value - underRange);
        max = (uint.MaxValue - value >= overRrange) ? (value + overRrange) : uint.MaxValue;
    }
}
