/*
 * Shows one league tab on the title reward page. SetLeagueTab stores the page manager and league
 * id and shows the league icon. SelectLeagueTab raises the tab and swaps its background sprite
 * when its league is selected. A click asks the stored manager to switch the title reward page to
 * this league.
 */
using UnityEngine;

public class LeagueRewardTitleLeagueTab : MonoBehaviour {
    public Transform leagueTabAnchor;
    public UISprite bgSprite;
    public GameObject leagueIconPrefab;
    public Transform leagueIconAnchor;

    LeaguePageManager leaguePageManager;
    uint leagueId;
    LeagueLeagueIcon leagueIcon;
    ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    const float SELECTED_OFFSET = 10f;
    void Awake()
    {
    }

    /// <summary>
    /// The icon is created only on the first call. Later calls update the manager, the id and the
    /// icon's league.
    /// </summary>
    public void SetLeagueTab(LeaguePageManager manager, uint seasonId, uint leagueId)
    {
        leaguePageManager = manager;
        this.leagueId = leagueId;
        if (leagueIcon == null)
        {
            leagueIcon = ResourceManager.CreateObject<LeagueLeagueIcon>(leagueIconPrefab, leagueIconAnchor);
        }
        leagueIcon.SetLeagueIcon(seasonId, leagueId);
    }

    public void SelectLeagueTab(bool isSelected)
    {
        if (isSelected)
        {
            // The position is set absolutely, so a selected tab sits at y = 10 with x and z reset
            // to zero.
            leagueTabAnchor.localPosition = new Vector3(0, SELECTED_OFFSET, 0);
            bgSprite.spriteName = "ninkai_tab_on";
        }
        else
        {
            leagueTabAnchor.localPosition = Vector3.zero;
            bgSprite.spriteName = "ninkai_tab_off";
        }
    }

    public void SelectLeagueTab(uint leagueId)
    {
        // Compares the given id with the one stored by SetLeagueTab, so calling this on every tab
        // with the chosen id leaves only tabs with that id selected.
        SelectLeagueTab(this.leagueId == leagueId);
    }
    public void OnClickLeagueTab()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Before SetLeagueTab runs the manager is null, so the click only plays the sound.
        if(leaguePageManager != null)
        {
            leaguePageManager.ChangeRewardTitlePage(leagueId);
        }
    }
}
