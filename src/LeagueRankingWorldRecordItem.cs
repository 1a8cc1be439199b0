/*
 * Shows a world record entry by copying its title into the label.
 */
using UnityEngine;

public class LeagueRankingWorldRecordItem : LanguageUtil
{
    
    public UILabel titleLabel;

    public void SetRankingWorldRecordItem(InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord record)
    {
        titleLabel.text = record.title;
    }
}
