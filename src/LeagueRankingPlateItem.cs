/*
 * Shows one plate in the ranking plate list and marks it when it is the selected one.
 */
using UnityEngine;

public class LeagueRankingPlateItem : LanguageUtil
{
    public GameObject leaguePlatePrefab;
    public Transform leaguePlateAnchor;
    public GameObject selectSprite;

    LeagueLeaguePlate leaguePlate;

    public void Awake()
    {
        leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(leaguePlatePrefab, leaguePlateAnchor);
    }
    
    public void SetRankingPlateItem(InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate rankingPlate)
    {
        // LargeLeague is the default; only the Title plate type switches to LargeTitle, so League
        // or any other value keeps the league plate.
        LeagueLeaguePlate.PlateType type = LeagueLeaguePlate.PlateType.LargeLeague;
        switch (ed.selectedRankingPlateType)
        {
            case ExternalData.LeagueRankingPlateType.League: break;
            case ExternalData.LeagueRankingPlateType.Title: type = LeagueLeaguePlate.PlateType.LargeTitle; break;
            
        }
        leaguePlate.SetLeaguePlate(type, rankingPlate.seasonId, rankingPlate.titleId);
        selectSprite.SetActive(rankingPlate.isSelected);
    }
}
