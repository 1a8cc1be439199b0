/*
 * Runs a matchmaking VS screen through a one-way phase sequence: Initialize, Player, Ready, VS,
 * Wait, Finished. Initialize sets up the local player's panel and moves to Player. In Player,
 * Update waits each frame until both player panels report IsFinished, so SetOtherPlayer must also
 * be called for the opposing panel to start its own tweens. The screen then stays in Ready until
 * PlayVs plays the VS tweens, waits for them to stop, and counts down MaxWaitTime seconds before
 * Finished. Callers poll IsReady and IsFinished, while ChangeBattleWait is a separate layout
 * switch.
 */
using UnityEngine;
using System.Collections.Generic;
public class LeagueMatchingVS : MonoBehaviour
{
    public UISprite bgSprite;
    public LeagueMatchingVSPlayer myPlayer, otherPlayer;
    public Transform vsAnchor;
    public List<UITweener> vsTweens;
    enum Phase
    {
        None,
        Initialize,
        Player,
        Ready,
        VS,
        Wait,
        Finished,
    }
    /// <summary>
    /// Only NextPhase changes this; UpdatePhase reads it each frame to choose the work to do.
    /// </summary>
    Phase phase;
    const float MaxWaitTime = 1.0f;
    /// <summary>
    /// Seconds left in the Wait phase. It is reset to MaxWaitTime when Wait ends, so a later run
    /// starts again from the full second.
    /// </summary>
    float waitTime = MaxWaitTime;
    /// <summary>
    /// Guards StartUp so that the first of Start or Initialize hides the VS graphic.
    /// </summary>
    bool isStartUp;
    bool isBattleWait;
    void Awake()
    {
	}
    void Start ()
    {
        StartUp();
    }

    /// <summary>
    /// Returns true only on the first call, after hiding the VS anchor; later calls change nothing
    /// and return false.
    /// </summary>
    bool StartUp()
    {
        if (isStartUp)
            return false;
        DisableObject();
        isStartUp = true;
        return true;
    }
    
    public void Initialize(ExternalData.LeagueTeam leagueTeam)
    {
        phase = Phase.Initialize;
        // If Start already ran, StartUp returns false, so the VS anchor is hidden here; either way
        // a new run starts with the graphic hidden.
        if (!StartUp())
            DisableObject();
        myPlayer.Initialize(leagueTeam);
        NextPhase();
    }
    public void SetOtherPlayer(ExternalData.LeagueTeam leagueTeam)
    {
        otherPlayer.Initialize(leagueTeam);
    }
    public void PlayVs()
    {
        // Ignored outside Ready, so an early or repeated call cannot skip the player animation or
        // restart the VS tweens.
        if (phase != Phase.Ready)
            return;
        NextPhase();
    }
    public void ChangeBattleWait()
    {
        // Only sets the flag and moves the layout; the phase is left as is, so the sequence keeps
        // running underneath.
        isBattleWait = true;
        bgSprite.enabled = false;
        vsAnchor.gameObject.SetActive(false);
        {
            // The two panels are placed mirrored about the origin: the local one at (40, -440),
            // the opponent at (-40, 440), each keeping its z.
            Vector3 position = myPlayer.transform.localPosition;
            position.x = 40;
            position.y = -440;
            myPlayer.transform.localPosition = position;
        }
        {
            Vector3 position = otherPlayer.transform.localPosition;
            position.x = -40;
            position.y = 440;
            otherPlayer.transform.localPosition = position;
        }
    }
    void Update ()
    {
        UpdatePhase();
    }
    void OnDestroy () {}
    public bool IsReady()
    {
        return phase == Phase.Ready;
    }
    public bool IsFinished()
    {
        return phase == Phase.Finished;
    }
    public bool IsBattleWait()
    {
        return isBattleWait;
    }
    void NextPhase()
    {
        // Each call advances one step; in None and Finished the phase stays unchanged, so extra
        // calls there do nothing.
        switch (phase)
        {
            case Phase.None: break;
            case Phase.Initialize: phase = Phase.Player; break;
            case Phase.Player: phase = Phase.Ready; break;
            // Entering VS shows the anchor and restarts every tween from the beginning, so
            // UpdateVsTweens has running tweens to wait on.
            case Phase.Ready:
                PlayVsTweens();
                phase = Phase.VS;
                break;
            case Phase.VS:
                phase = Phase.Wait;
                break;
            case Phase.Wait:
                waitTime = MaxWaitTime;
                phase = Phase.Finished;
                break;
            case Phase.Finished: break;
        }
    }
    void UpdatePhase()
    {
        switch (phase)
        {
            case Phase.None: break;
            case Phase.Initialize: break;
            case Phase.Player: UpdatePlayers(); break;
            case Phase.Ready: break;
            case Phase.VS: UpdateVsTweens(); break;
            case Phase.Wait:
                // Example: at 60 frames per second (about 0.0167 s each), waitTime falls below
                // zero after about 60 frames, and NextPhase then moves to Finished.
                if ((waitTime -= Time.deltaTime) < 0)
                    NextPhase();
                break;
            case Phase.Finished: break;
        }
    }
    void DisableObject()
    {
        vsAnchor.gameObject.SetActive(false);
    }
    void UpdatePlayers()
    {
        if (!myPlayer.anchor.gameObject.activeSelf)
            myPlayer.anchor.gameObject.SetActive(true);
        if (otherPlayer.anchor.gameObject.activeSelf)
            otherPlayer.anchor.gameObject.SetActive(true);
        // Both panels must reach their own Finished phase before this screen moves to Ready.
        if (myPlayer.IsFinished() && otherPlayer.IsFinished())
            NextPhase();
    }
    void PlayVsTweens()
    {
        vsAnchor.gameObject.SetActive(true);
        foreach (var tween in vsTweens)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }
    void UpdateVsTweens()
    {
        // A tween that is still active and enabled keeps the phase in VS. An empty list counts as
        // finished, so the phase advances on the first update.
        bool isFinished = true;
        foreach (var tween in vsTweens)
        {
            if (tween.isActiveAndEnabled)
                isFinished = false;
        }
        if (isFinished)
            NextPhase();
    }
}
