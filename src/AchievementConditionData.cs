/*
 * Serializable record for one achievement condition, kept in lists by AchievementConditionTable
 * and looked up there by state.
 */
using System;

[Serializable]
public class AchievementConditionData
{
    /// <summary>
    /// Category of the condition's target, stored in designationCategory; defaults to Non.
    /// </summary>
    public enum DesignationCategory
    {
        Non,                //カテゴリなし

        Stage,              // S冒険
        Mission,            // ミッション
        Character,          // キャラ
        CharaRare,          // キャラレアリティ

        ArenaBattle,        // アリーナーバトル
        ArenaFloor,         // アリーナーフロア

        LeagueBattle,       // リーグバトル
        LeagueLeague,       // リーグリーグ
        LeagueTitle,        // リーグタイトル

        SubCategory,        // サブカテゴリ

        Map,                // マップ?

        LeagueSeasonTitle,  // リーグシーズン称号
        LeagueSeasonLeague, // リーグシーズンリーグ
        LeagueSeasonBattle, // リーグバトル
    }

    public int      id;
    public int      state;
    public string   stateName;
    public bool     isCounter;
    public bool     isActive;

    public int      categoryBit;

    public DesignationCategory      designationCategory;

    /// <summary>
    /// Defaults give an active condition with no category and no counter.
    /// </summary>
    public  AchievementConditionData()
    {
        id = 0;
        state = 0;
        stateName = string.Empty;
        isCounter = false;

        isActive = true;
        designationCategory = DesignationCategory.Non;
        categoryBit = 0;
    }

    /// <summary>
    /// データ複製
    /// </summary>
    /// <returns></returns>
    public AchievementConditionData Clone()
    {
        // MemberwiseClone copies each field, and all fields are value types or strings, so the
        // copy shares nothing mutable with the original.
        var newData = (AchievementConditionData)this.MemberwiseClone();

        return newData;
    }

}
