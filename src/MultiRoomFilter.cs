/*
 * Holds the criteria for searching multiplayer rooms and applies them to a room dictionary. Init
 * sets "no filter" defaults: zeros everywhere, stageType -1, and full rooms hidden.
 * GetFilterString writes a room's own rank and level limits as tagged text. GetFilteredRoomArray
 * reads those tags back out of each room name with GetRoomInfoValue. GetLimit derives a min and
 * max around a value.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon.LoadBalancing;

public class MultiRoomFilter
{
	public bool isPassRoomFull;

	public ulong playerId;

	public uint charaId;

	/// <summary>
	/// フレンドの指定ランク
	/// </summary>
	public uint rankMin;

	public uint rankMax;

	/// <summary>
	/// フレンドの指定レベル
	/// </summary>
	public uint levelMin;

	public uint levelMax;

	/// <summary>
	/// 挑戦先のステージID
	/// </summary>
	public int stageId;

	/// <summary>
	/// 挑戦先のステージカテゴリー
	/// </summary>
	public int stageType;

	/// <summary>
	/// 挑戦先のミッションID
	/// </summary>
	public uint missionId;

	public MultiRoomFilter()
	{
		this.Init();
	}

	public void Init()
	{
		this.isPassRoomFull = true;

		this.playerId = 0;
		this.charaId = 0;

		this.rankMin = 0;
		this.rankMax = 0;

		this.levelMin = 0;
		this.levelMax = 0;

		this.stageId = 0;
		// -1 means any stage type, because 0 is a valid category value. The other ids use 0 for
		// "any".
		this.stageType = -1;
		this.missionId = 0;
	}

	public string GetFilterString()
	{
		return GetFilterString(this.rankMin, this.rankMax, this.levelMin, this.levelMax);
	}

	public static string GetFilterString(
		uint rankMin,
		uint rankMax,
		uint levelMin,
		uint levelMax
		)
	{
		// For example, rank 10..20 and level 1..99 gives "_n10_x20_i1_a99". The tags match the
		// keys read back in GetFilteredRoomArray.
		string result = "_n" + rankMin + "_x" + rankMax + "_i" + levelMin + "_a" + levelMax;
		return result;
	}

	public RoomInfo[] GetFilteredRoomArray(Dictionary<string, RoomInfo> sourceList, ExternalData ed)
	{
		return GetFilteredRoomArray(
			sourceList,
			isPassRoomFull,
			missionId,
			stageId,
			stageType,
			ed.getPlayerRank,
			rankMin,
			rankMax,
			ed.getCurrentTeamLeaderData.chara_level,
			levelMin,
			levelMax
		);
	}

	public static RoomInfo[] GetFilteredRoomArray(
		Dictionary<string, RoomInfo> sourceList,
		bool passRoomFull,
		uint missionId,
		int stageId,
		int stageType,
		uint ownRank,
		uint rankMin,
		uint rankMax,
		uint ownLeaderLevel,
		uint levelMin,
		uint levelMax
	)
	{
		// Sized for every room. Matches fill from index 0 and the remaining slots stay null.
		RoomInfo[] result = new RoomInfo[sourceList.Count];
		// One RoomInfoData is reused and refilled from each room name in turn.
		var roomInfo = new MultiplayManager.RoomInfoData();

		int i = 0;
		foreach (var roomData in sourceList.Values)
		{
			MultiplayManager.GetRoomInfoDataFromName(roomData.Name, roomInfo);

			//満室のルームは表示しない
			if (passRoomFull && roomData.PlayerCount >= roomData.MaxPlayers)
			{
				continue;
			}
			//クエスト指定があれば指定外は表示しない
			if (missionId != 0 && missionId != roomInfo.missionId)
			{
				continue;
			}
			//クエスト指定があれば指定外は表示しない
			if (stageId != 0 && stageId != roomInfo.stageId)
			{
				continue;
			}
			//クエスト指定があれば指定外は表示しない
			if (stageType != -1 && stageType != roomInfo.stageType)
			{
				continue;
			}

			//自プレイヤーランクと指定ランクを合わせて判定
			uint roomOwnRankMin;
			if (!uint.TryParse(MultiplayManager.GetRoomInfoValue(roomData.Name, "_n"), out roomOwnRankMin))
			{
				// A missing or unparsable tag leaves that side unbounded: 0 for the minimum and
				// uint.MaxValue for the maximum.
				roomOwnRankMin = 0;
			}

			uint roomOwnRankMax;
			if (!uint.TryParse(MultiplayManager.GetRoomInfoValue(roomData.Name, "_x"), out roomOwnRankMax))
			{
				roomOwnRankMax = uint.MaxValue;
			}

			//限定ランク=フィルター&部屋 と自分のランクが不調なら表示しない
			if (ownRank < roomOwnRankMin || ownRank > roomOwnRankMax)
			{
				continue;
			}

			//指定ランクの指定があり、対象外なら表示しない
			if (rankMin > 0 && rankMax > 0)
			{
				uint roomPlayerRank = roomInfo.player_rank;
				if (roomPlayerRank < rankMin || roomPlayerRank > rankMax)
				{
					continue;
				}
			}

			//自分のリーダーレベルと指定レベルを合わせて判定
			uint roomOwnLevelMin;
			if (!uint.TryParse(MultiplayManager.GetRoomInfoValue(roomData.Name, "_i"), out roomOwnLevelMin))
			{
				roomOwnLevelMin = 0;
			}

			uint roomOwnLevelMax;
			if (!uint.TryParse(MultiplayManager.GetRoomInfoValue(roomData.Name, "_a"), out roomOwnLevelMax))
			{
				roomOwnLevelMax = uint.MaxValue;
			}

			//限定レベル=フィルター&部屋 と自分のリーダーレベルが不調なら表示しない
			if (ownLeaderLevel < roomOwnLevelMin || ownLeaderLevel > roomOwnLevelMax)
			{
				continue;
			}

			//指定レベルの指定があり、対象外なら表示しない
			if (levelMin > 0 && levelMax > 0)
			{
				uint roomPlayerLevel = roomInfo.chara_level;
				if (roomPlayerLevel < levelMin || roomPlayerLevel > levelMax)
				{
					continue;
				}
			}

			result[i] = roomData;
			i++;
		}

		if (i > 0)
		{
			return result;
		}
		// Returns null rather than an empty array when no room passes.
		return null;
	}

	public static void GetLimit(
		uint value,
		uint underRange,
		uint overRrange,
		out uint min,
		out uint max)
	{
		// The minimum never drops below 1. Value 5 with underRange 10 gives 1, and value 50 gives
		// 40. The maximum saturates at uint.MaxValue instead of wrapping around on overflow.
		min = value <= underRange ? 1 : value - underRange;
		max = uint.MaxValue - value >= overRrange ? value + overRrange : uint.MaxValue;
	}
}
