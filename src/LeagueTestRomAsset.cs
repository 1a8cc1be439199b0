/*
 * Path helpers and loaders for league data stored as prefabs under the Resources/LeagueData and
 * Resources/LeagueRankingData folders. Each data kind has a Resource name used with
 * Resources.Load, which has no Assets prefix and no extension. Each also has an editor Path built
 * from its Dir plus its file name and .prefab. The Load methods load the prefab and fetch its
 * component. For season and param data they return the component's own list or object. For league,
 * title and ranking data they return a new list of cloned entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeagueTestRomAsset
{

	public static string SeasonDataResource()
	{
		return "LeagueData/LeagueSeasonData";
	}

	public static string SeasonDataPath()
	{
		return SeasonDataDir() + SeasonDataName();
	}

	public static string SeasonDataDir()
	{
		return "Assets/Resources/LeagueData/";
	}

	public static string SeasonDataName()
	{
		return "LeagueSeasonData.prefab";
	}

	public static string LeagueDataResource()
	{
		return "LeagueData/LeagueLeague";
	}

	public static string LeagueDataPath()
	{
		return LeagueDataDir() + LeagueDataFile() + ".prefab";
	}

	public static string LeagueDataDir()
	{
		return "Assets/Resources/LeagueData/";
	}

	public static string LeagueDataFile()
	{
		return "LeagueLeague";
	}

	public static string TitleDataResource()
	{
		return "LeagueData/LeagueTitle";
	}

	public static string TitleDataPath()
	{
		return TitleDataDir() + TitleDataFile() + ".prefab";
	}

	public static string TitleDataDir()
	{
		return "Assets/Resources/LeagueData/";
	}

	public static string TitleDataFile()
	{
		return "LeagueTitle";
	}

	public static string RankingDataResource(uint id)
	{
		// The id is appended in decimal, so id 3 gives LeagueRankingData/LeagueRanking_3.
		return "LeagueRankingData/" + RankingDataFile() + id;
	}

	public static string RankingDataPath(uint id)
	{
		// For id 3 this gives Assets/Resources/LeagueRankingData/LeagueRanking_3.prefab.
		return RankingDataDir() + RankingDataFile() + id + ".prefab";
	}

	public static string RankingDataDir()
	{
		return "Assets/Resources/LeagueRankingData/";
	}

	public static string RankingDataFile()
	{
		return "LeagueRanking_";
	}

	public static string ParamDataResource()
	{
		return "LeagueData/LeagueParamData";
	}

	public static string ParamDataPath()
	{
		return ParamDataDir() + ParamDataName();
	}

	public static string ParamDataDir()
	{
		return "Assets/Resources/LeagueData/";
	}

	public static string ParamDataName()
	{
		return "LeagueParamData.prefab";
	}

	/// <summary>
	/// Returns null when the prefab or its LeagueSeasonDataAsset component is missing. Otherwise
	/// the result is the component's own field, not a copy, so changes to it alter the loaded data.
	/// </summary>
	public static List<LeagueSeasonData> LoadLeagueSeasonDatas()
	{
		GameObject gameObject = Resources.Load(SeasonDataResource()) as GameObject;
		if (gameObject != null)
		{
			LeagueSeasonDataAsset component = gameObject.GetComponent<LeagueSeasonDataAsset>();
			if (component != null)
			{
				return component.leagueSeasonDatas;
			}
		}

		return null;
	}

	/// <summary>
	/// There are no null checks here: the prefab and its LeagueLeagueAsset component must exist, or
	/// the calls below throw a NullReferenceException.
	/// </summary>
	public static List<LeagueLeagueData> LoadLeagueDatas()
	{
		GameObject gameObject = Resources.Load(LeagueDataResource()) as GameObject;
		LeagueLeagueAsset component = gameObject.GetComponent<LeagueLeagueAsset>();
		List<LeagueLeagueData> list = new List<LeagueLeagueData>();
		foreach (LeagueLeagueData leagueLeague in component.leagueLeagues)
		{
			// Entries pass through Clone into a new list, so adding or removing items leaves the
			// asset's list unchanged.
			list.Add(leagueLeague.Clone());
		}
		return list;
	}

	/// <summary>
	/// Follows the same pattern and precondition as LoadLeagueDatas, for LeagueTitleAsset.
	/// </summary>
	public static List<LeagueTitleData> LoadTitleDatas()
	{
		GameObject gameObject = Resources.Load(TitleDataResource()) as GameObject;
		LeagueTitleAsset component = gameObject.GetComponent<LeagueTitleAsset>();
		List<LeagueTitleData> list = new List<LeagueTitleData>();
		foreach (LeagueTitleData leagueTitle in component.leagueTitles)
		{
			list.Add(leagueTitle.Clone());
		}

		return list;
	}

	/// <summary>
	/// Loads the prefab for one ranking id through RankingDataResource(id); the same precondition
	/// as LoadLeagueDatas applies.
	/// </summary>
	public static List<LeagueRankingData> LoadRankingDatas(uint id)
	{
		GameObject gameObject = Resources.Load(RankingDataResource(id)) as GameObject;
		LeagueRankingAsset component = gameObject.GetComponent<LeagueRankingAsset>();
		List<LeagueRankingData> list = new List<LeagueRankingData>();
		foreach (LeagueRankingData leagueRanking in component.leagueRankings)
		{
			list.Add(leagueRanking.Clone());
		}
		return list;
	}

	/// <summary>
	/// Uses the null-returning pattern of LoadLeagueSeasonDatas; the result is the component's
	/// field itself.
	/// </summary>
	public static LeagueParamData LoadLeagueParamData()
	{
		GameObject gameObject = Resources.Load(ParamDataResource()) as GameObject;
		if (gameObject != null)
		{
			LeagueParamDataAsset component = gameObject.GetComponent<LeagueParamDataAsset>();
			if (component != null)
			{
				return component.leagueParamData;
			}
		}
		return null;
	}
}
