/*
 * Fills one row of the league ranking list from a ranking entry: plate, rank text, colour and
 * sprite, name, counts, the first character's icon and the frame. Awake builds the plate and unit
 * icon under their anchors, so SetRankingItem must run after Awake. The entry is kept as
 * friendData so OnClickTeamDetail can request that player's details and then open the team detail
 * window through the current scene's cache.
 */
using UnityEngine;

public class LeagueRankingItem : LanguageUtil
{
    public GameObject leaguePlatePrefab;
    public Transform leaguePlateAnchor;

    public GameObject unitIconBasePrefab;
    public GameObject unitIconTexturePrefab;
    public Transform unitIconAnchor;
    
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel playerRankLabel;
    public UILabel rankPointString;
    public UILabel playerRankPointLabel;
    public UILabel titlePointLabel;
    public UILabel winLabel;
    public UILabel loseLabel;
    public UISprite rankSprite;
    public LeagueRankingFrame leagueRankingFrame;
    
    /// <summary>
    /// Not serialized, so it holds a value only after SetRankingItem sets it at runtime.
    /// </summary>
    [System.NonSerialized]
    public Net.FriendData friendData;
    
    LeagueLeaguePlate leaguePlate;
    UnitIconBase unitIcon;

    public void SetFrame( uint _frameId = 0 )
    {
        leagueRankingFrame.SetFrame(_frameId);
    }


    public void Awake()
    {
        leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(leaguePlatePrefab, leaguePlateAnchor);
        unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor);
        // The unit icon gets its texture as a child object created here.
        unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
    }
    
    public void SetRankingItem(InfiniteScrollLeagueRankingListItem.LeagueRanking ranking)
    {
        leaguePlate.SetLeaguePlate(ranking.seasonId, ranking.titleId);
        // The rank number is inserted into a localized format string.
        rankLabel.text = string.Format(ed.GetLanguageData("common_name_423"), ranking.rank.ToString());
        ed.SetRankingTextColors(ranking.rank, rankLabel);
        rankSprite.spriteName = ed.GetRankingSpriteName(ranking.rank);
        // Resizes the sprite to match the sprite name just chosen.
        rankSprite.MakePixelPerfect();
        nameLabel.text = ranking.playerName;
        playerRankLabel.text = ranking.playerRank.ToString();
        // Rank points are shown only for the Final season; otherwise the value and its caption are
        // hidden, and shown again when the Final season is selected.
        if (ed.selectedSeasonType != RTPvPChampSeasonData.SeasonType.Final)
        {
            playerRankPointLabel.gameObject.SetActive(false);
            rankPointString.gameObject.SetActive(false);
        }
        else
        {
            playerRankPointLabel.gameObject.SetActive(true);
            rankPointString.gameObject.SetActive(true);
            playerRankPointLabel.text = ranking.rankPoint.ToString();
        }
        titlePointLabel.text = ranking.titlePoint.ToString();
        winLabel.text = ranking.win.ToString();
        loseLabel.text = ranking.lose.ToString();
        // An empty charas list gives a default CharaData. Only a positive chara_id fills the unit
        // icon; any other value calls SetEject(false) instead.
        Net.CharaData charaData = (ranking.charas.Length <= 0) ? new Net.CharaData() : ranking.charas[0];
        if(charaData.chara_id > 0)
        {
            unitIcon.EditUnitData(false, false, false, charaData, false, false);
        }
        else
        {
            unitIcon.SetEject(false);
        }
        friendData = ranking.ToFriendData();
        SetFrame(ranking.frameId);
    }

    public void OnClickTeamDetail()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        const string SCENELEAGUE = "SceneLeague";
        // Only SceneLeague is handled; in any other scene the click only plays the sound.
        switch (ed.transitParam.scene)
        {
            case SCENELEAGUE:ed.nm.Detail(friendData.player_id, (Net.CommonData res) =>
                {
                    // The window opens only when the status passes IsConflictResponseOk; otherwise
                    // the callback returns without changes.
                    if (!NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
                        return;
                    sm.GetNowSceneCache().leaguePageManager.OpenRankingTeamDetailWindow(this, (TransitMode)sm.nowScene.to);
                });
                break;
            
        }
    }
}
