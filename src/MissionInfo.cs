using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ミッション情報: its maps, sub-missions, rewards, drops and the stories played around it
/// </summary>
[System.Serializable]
public class MissionInfo
{
	/// <summary>
	/// The reward of clearing one map of the mission.
	/// </summary>
	[System.Serializable]
	public class MapClearReward
	{
		public uint mapId;
		public SubMissionReward mapClearRewards = new SubMissionReward();
	}

	public int publicID;
	public string title = string.Empty;
	public string langMissionTitleId = string.Empty;
	public int difficulty;
	public int stamina;
	public uint maxCoin;
	// MissionEnum.Rule flags
	public uint rule;
	// クリアは1回のみ
	public bool onlyOnce;
	public int mapCount;
	public List<uint> mapList = new List<uint>();
	public List<SubMissionInfo> subMission = new List<SubMissionInfo>();
	public List<MapClearReward> mapClearReward = new List<MapClearReward>();
	public SubMissionReward missionClearComplete = new SubMissionReward();
	public MissionDropCompleteInfo missionDropComplete = new MissionDropCompleteInfo();
	// ストーリーのイベントID (0: なし)
	public int prologueEventId;
	public int epilogueEventId;
	public int talkEventId;

	/// <summary>
	/// Bundle path of the packed mission data, "missiondatabin/mission".
	/// </summary>
	public static string GetPackingAssetBinPath()
	{
		return "MissionDataBin/" + GetPackingAssetName();
	}

	public static string GetPackingAssetName()
	{
		return "Mission";
	}

	public bool CheckRule(MissionEnum.Rule rule)
	{
		return (this.rule & (uint)rule) != 0;
	}

	/// <summary>
	/// maxCoin shared out over the maps; the remainder goes to the last map.
	/// </summary>
	public int[] DistributeMapCoins()
	{
		int count = Mathf.Max(1, mapList.Count);
		int[] coins = new int[count];
		for (int i = 0; i < count; ++i)
		{
			coins[i] = (int)maxCoin / count;
		}
		coins[count - 1] += (int)maxCoin % count;
		return coins;
	}

	/// <summary>
	/// The enemies of this map that carry a drop card: each enemy of the map's drop data is the unit id
	/// of a carrier in the map's enemy set, as a beaten carrier books its drop (excludeDrops).
	/// </summary>
	public DistributeMapEggs DistributeMapEggs(int mapIndex, uint mapId, EnemySetData[] enemySets, List<Net.DropUnitData> drops)
	{
		DistributeMapEggs result = new DistributeMapEggs();
		if (drops == null || enemySets == null || mapIndex < 0 || enemySets.Length <= mapIndex || enemySets[mapIndex] == null)
		{
			return result;
		}
		foreach (Net.DropUnitData drop in drops)
		{
			if (drop.map_id != mapId) continue;
			foreach (uint enemyNo in drop.enemy)
			{
				int waveIndex, index;
				if (FindEnemy(enemySets[mapIndex], (int)enemyNo, out waveIndex, out index))
				{
					result.eggs.Add(new DistributeEggs(waveIndex, index));
				}
			}
		}
		return result;
	}

	/// <summary>
	/// As DistributeMapEggs, with the rarity of each gem.
	/// </summary>
	public DistributeMapGems DistributeMapGems(int mapIndex, uint mapId, EnemySetData[] enemySets, List<Net.DropGemData> drops)
	{
		DistributeMapGems result = new DistributeMapGems();
		if (drops == null || enemySets == null || mapIndex < 0 || enemySets.Length <= mapIndex || enemySets[mapIndex] == null)
		{
			return result;
		}
		foreach (Net.DropGemData drop in drops)
		{
			if (drop.map_id != mapId) continue;
			for (int i = 0; i < drop.enemy.Length; ++i)
			{
				int waveIndex, index;
				if (FindEnemy(enemySets[mapIndex], (int)drop.enemy[i], out waveIndex, out index))
				{
					int rarity = i < drop.rarity.Length ? drop.rarity[i] : 0;
					result.gems.Add(new DistributeGems(waveIndex, index, rarity));
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The first wave entry of the set that brings out the enemy unit enemyId, and its first place.
	/// </summary>
	private static bool FindEnemy(EnemySetData enemySet, int enemyId, out int waveIndex, out int index)
	{
		waveIndex = enemySet.enemySet.FindIndex(wave => wave.enabled && !wave.isCommand() && wave.id == enemyId);
		index = waveIndex < 0 ? -1 : 0;
		return 0 <= waveIndex;
	}
}
