/*
 * Serializable record of one league title: id, name and language ids, league id, title points and
 * penalty settings. Clone copies every field, all of which are uints or immutable strings.
 */
using System;

[Serializable]
public class LeagueTitleData
{

	public uint titleId;

	public string title = string.Empty;

	public string titleLangId = string.Empty;

	public string detailLangId = string.Empty;

	public uint leagueId;

	public uint titlePoint;

	public uint penaltyCount;

	public uint penaltyTitleId;

	public LeagueTitleData Clone()
	{
		LeagueTitleData result = (LeagueTitleData)MemberwiseClone();
		return result;
	}
}
