/*
 * Shows one team's panel in the VS screen. Initialize hides the panel and fills the name, league
 * icon, league and title texts and the CPU marker from the team and the shared ExternalData. It
 * then shows the panel and plays its tweens. Update polls the tweens each frame and moves to
 * Finished once none is active and enabled, which is what IsFinished reports to the VS screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueMatchingVSPlayer : MonoBehaviour
{
    public GameObject leagueIconPrefab;
    public Transform leagueIconAnchor;
    public UILabel playerNameLabel;
    public UILabel leagueLabel;
    public UILabel titleLabel;
    public GameObject cpuTexture;
    public Transform anchor;
    public List<UITweener> tweens;
    public enum Phase
    {
        None,
        Initialize,
        Update,
        Finished,
    }
    Phase phase;
    /// <summary>
    /// Created once in Awake under leagueIconAnchor, so Initialize can run again without making a
    /// new icon.
    /// </summary>
    LeagueLeagueIcon leagueIcon;
    const int leagueIconSpriteDepth = 195;




    public Phase getPhase
    {
        get { return phase; }
    }
    public ExternalData ed
    {
        get { return SingleObject<ExternalData>.instance; }
    }

    void Awake()
    {
        leagueIcon = ResourceManager.CreateObject<LeagueLeagueIcon>(leagueIconPrefab, leagueIconAnchor);
        leagueIcon.SetDepth(leagueIconSpriteDepth);
    }
    void Start()
    {
        // Hides the panel until PlayTweens shows it.
        DisableObject();
    }

    public void Initialize(ExternalData.LeagueTeam leagueTeam)
    {
        phase = Phase.Initialize;
        DisableObject();
        playerNameLabel.text = leagueTeam.playerName;
        // The icon takes the season from the team and a league id looked up from the team's title
        // id.
        leagueIcon.SetLeagueIcon(leagueTeam.seasonId, ed.GetLeagueId(leagueTeam.titleId));
        leagueLabel.text = ed.GetLeagueLeagueText(leagueTeam.titleId);
        titleLabel.text = ed.GetLeagueTitleText(leagueTeam.titleId);
        // The CPU marker is shown only when ExternalData reports this player id as a tutorial CPU
        // player.
        cpuTexture.SetActive(ed.isTutorialCpuPlayer(leagueTeam.playerID));
        NextPhase();
    }
    void Update()
    {
        UpdatePhase();
    }

    public bool IsFinished()
    {
        return phase == Phase.Finished;
    }

    void NextPhase()
    {
        switch (phase)
        {
            case Phase.None: break;
            case Phase.Initialize:
                PlayTweens();
                phase = Phase.Update;
                break;
            case Phase.Update: phase = Phase.Finished; break;
            case Phase.Finished: break;
        }
    }
    void UpdatePhase()
    {
        switch (phase)
        {
            case Phase.None: break;
            case Phase.Initialize: break;
            case Phase.Update: UpdateTweens(); break;
            case Phase.Finished: break;
        }
    }
    void DisableObject()
    {
        anchor.gameObject.SetActive(false);
    }
    void PlayTweens()
    {
        anchor.gameObject.SetActive(true);
        // A null list is skipped here and in UpdateTweens; with no tweens the panel reaches
        // Finished on its first Update.
        if (tweens != null)
        {
            foreach (var tween in tweens)
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }
    }
    void UpdateTweens()
    {
        bool isFinished = true;
        if (tweens != null)
        {
            foreach (var tween in tweens)
            {
                if (tween.isActiveAndEnabled)
                    isFinished = false;
            }
        }
        if (isFinished)
            NextPhase();
    }
}
