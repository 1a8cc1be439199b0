/*
 * Runs team selection for a three-team tower battle. Awake builds three BattleTowerTeam objects
 * and three list items, placed itemSize apart on x. Start links the roll-list adviser and enters
 * Off. SelectTeam stores the per-team HP list and the callbacks, then enters On, which shows the
 * panels and lets the list scroll. Team numbers are 1-based and map to hps[teamNo - 1]. A team can
 * be chosen only while its HP is above zero. The decide button leads to End, which calls
 * endCallback with the team and drops back to Off. Boss-boost and defeat-all-teams windows are
 * passed on to BattlePageManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleTowerManager : MonoBehaviour
{
    private enum Phase
    {
        None = 0,
        Off,
        On,
        Pause,
        End,
    }
    /// <summary>
    /// Starts at None, so the first ChangePhase(Off) in Start is not skipped by the equality guard.
    /// </summary>
    private Phase phase;
    public List<BattleTowerTeam> battleTowerTeams = new List<BattleTowerTeam>();
    public List<BattleTowerListItem> battleTowerListItems = new List<BattleTowerListItem>();
    /// <summary>
    /// SetTeamRoots fills this with keys 1 to 3.
    /// </summary>
    public Dictionary<int, Transform> teamRoots = new Dictionary<int, Transform>();
    public BattleTowerRollListAdviser rollListAdviser;
    public BoxCollider rollListAdviserCollider;
    public Transform battleTowerListContents;
    public GameObject battleTowerListItemPrefab;
    /// <summary>
    /// 1-based team number. The adviser overwrites it whenever the centered item changes.
    /// </summary>
    private uint _currentTeamNo = 1;
    public Transform hiddenTeamRoot;
    public UIPanel bgPanel;
    public UIPanel frontPanel;
    public GameObject decideButtonRoot;
    public BoxCollider decideButtonCollider;
    public UITexture decideButtonTexture;
    public GameObject decideButtonTweenTexture;

    /// <summary>
    /// Indexed by teamNo - 1. Until SelectTeam sets it, it is null and no team is selectable.
    /// </summary>
    private List<int> hps;
    private System.Action<uint> changeCallback;
    private System.Action<uint> endCallback;
    private bool _isAutoSelected = false;

    #region - プロパティ -
    public bool isSelectingTeam
    {
        get
        {
            // Also true during End, which is the phase set while endCallback runs.
            return phase == Phase.On || phase == Phase.Pause || phase == Phase.End;
        }
    }
    public uint currentTeamNo
    {
        get
        {
            return _currentTeamNo;
        }
        set
        {
            _currentTeamNo = value;
        }
    }
    public bool isAutoSelected
    {
        get { return _isAutoSelected; }
        set { _isAutoSelected = value; }
    }

    public bool isSelectableTeam(uint teamNo)
    {
        // Example: with hps = {0, 5}, team 2 gives index 1 and returns true, team 1 returns false,
        // and team 3 gives index 2, which is past Count, so it returns false.
        if (hps == null) return false;
        int index = (int)teamNo - 1;
        return index < hps.Count ? hps[index] > 0 : false;
    }

    public bool isSelectTeam()
    {
        // Checks teams 1 to 3 and returns true as soon as any one of them has HP left.
        for (int i = 0; i < 3; i++)
        {
            uint teamNo = (uint)(i + 1);
            if (isSelectableTeam(teamNo)) return true;
        }
        return false;
    }

    #endregion
    void Start()
    {
        rollListAdviser.btm = this;
        rollListAdviser.Initialize((int)currentTeamNo);

        ChangePhase(Phase.Off);
    }

    void Awake()
    {
        // Assigned here as well as in Start, so the adviser can reach this manager before Start
        // runs.
        rollListAdviser.btm = this;

        // BattleTowerTeam生成
        for (int i = 0; i < 3; i++)
            battleTowerTeams.Add(new BattleTowerTeam(i));

        // RollListItem生成
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = Instantiate(battleTowerListItemPrefab) as GameObject;
            Transform tran = go.transform;
            tran.parent = battleTowerListContents;
            tran.localScale = Vector3.one;
            // Items sit side by side one itemSize apart: 0, itemSize and 2 * itemSize.
            tran.localPosition = new Vector3(i * rollListAdviser.itemSize, 0.0f);

            BattleTowerListItem r = go.GetComponent<BattleTowerListItem>();
            r.btm = this;
            // itemIndex 0 to 2 is what the adviser uses to wrap the list and choose which item
            // stays visible.
            r.itemIndex = i;
            battleTowerListItems.Add(r);
        }
    }

    void Update()
    {

    }

    #region public
    void ChangePhase(Phase _phase)
    {
        // Setting the current phase again does nothing, so no callbacks or UI changes repeat.
        if (phase == _phase) return;

        phase = _phase;
        
        switch (_phase)
        {
            case Phase.Off:
                EnableUI(false);
                EnableRollList(false);
                rollListAdviser.FixAllItems(true);
                break;
            case Phase.On:
            {
                // The phase is assigned before ChangeTeam runs, so ChangeTeam sees On and leaves
                // every item visible.
                ChangeTeam(currentTeamNo);
                EnableUI(true);
                EnableRollList(true);
                rollListAdviser.FixAllItems(false);
                break;
            }
            case Phase.Pause:
            {
                ChangeTeam(currentTeamNo);
                // Unlike On, this enables only the front panel component, the collider and the
                // scroll view. It does not activate the panel GameObjects.
                EnableSelectTeam(true);
                rollListAdviser.FixAllItems(false);
                break;
            }
            case Phase.End:
                rollListAdviser.FixAllItems(true);
                // endCallback runs before the switch to Off, which hides the UI and fixes the
                // items again.
                if (endCallback != null) endCallback(currentTeamNo);
                ChangePhase(Phase.Off);
                break;
        }
        
    }

    /// <summary>
    /// If the phase is already On, ChangePhase returns early. hps and the callbacks are still
    /// replaced, but ChangeTeam is not called again.
    /// </summary>
    public void SelectTeam(List<int> _hps, System.Action<uint> _changeCallback = null, System.Action<uint> _endCallback = null)
    {
        hps = _hps;
        SetSelectTeamCallback(_changeCallback, _endCallback);
        // 通常選択
        isAutoSelected = false;
        ChangePhase(Phase.On);
    }

    public void SetSelectTeamCallback(System.Action<uint> _changeCallback = null, System.Action<uint> _endCallback = null)
    {
        changeCallback = _changeCallback;
        endCallback = _endCallback;
    }

    public void Pause(bool _isPaused)
    {
        ChangePhase(Phase.Pause);
    }

    /// <summary>
    /// The decide button is live and white only for a selectable team, and grey with its tween
    /// hidden otherwise. Items are left unfixed in On and Pause and fixed in every other phase.
    /// changeCallback fires on every call, including the calls the adviser makes when the centered
    /// item changes.
    /// </summary>
    public void ChangeTeam(uint _teamNo)
    {
        // チーム選択ボタン処理
        if(isSelectableTeam(_teamNo))
        {
            decideButtonCollider.enabled = true;
            decideButtonTexture.color = Color.white;
            decideButtonTweenTexture.SetActive(true);
        }
        else
        {
            decideButtonCollider.enabled = false;
            decideButtonTexture.color = Color.gray;
            decideButtonTweenTexture.SetActive(false);
        }

        // Team 1 centers child 0.
        int index = (int)_teamNo - 1;
        rollListAdviser.SetCenterChild(index);
        switch (phase)
        {
            case Phase.On:
                rollListAdviser.FixAllItems(false);
                break;
            case Phase.Pause:
                rollListAdviser.FixAllItems(false);
                break;
            default:
                rollListAdviser.FixAllItems(true);
                break;
        }
        if (changeCallback != null)
            changeCallback(_teamNo);
    }

    public void EnableDecideButton(bool enabled)
    {
        decideButtonRoot.SetActive(enabled);
    }
    #endregion

    #region private
    void EnableUI(bool _enabled)
    {
        bgPanel.gameObject.SetActive(_enabled);
        frontPanel.gameObject.SetActive(_enabled);
    }

    void EnableRollList(bool _enabled)
    {
        rollListAdviserCollider.enabled = _enabled;
        rollListAdviser.scrollView.GetComponent<UIScrollView>().enabled = _enabled;
    }

    void EnableSelectTeam(bool _enabled)
    {
        frontPanel.enabled = _enabled;
        rollListAdviserCollider.enabled = _enabled;
        rollListAdviser.scrollView.GetComponent<UIScrollView>().enabled = _enabled;
    }

    public void SetTeamRoots(Transform _teamRoot1, Transform _teamRoot2, Transform _teamRoot3)
    {
        // Clear comes before Add, so repeated calls do not hit duplicate keys. Null roots are
        // still stored.
        teamRoots.Clear();
        teamRoots.Add(1, _teamRoot1);
        teamRoots.Add(2, _teamRoot2);
        teamRoots.Add(3, _teamRoot3);

        if (_teamRoot1 != null) _teamRoot1.parent = hiddenTeamRoot;
        if (_teamRoot2 != null) _teamRoot2.parent = hiddenTeamRoot;
        if (_teamRoot3 != null) _teamRoot3.parent = hiddenTeamRoot;

        // Puts the list back on the current team after the roots change.
        ResetAllItems();
    }

    public BossBoost GetBossBoost(int bossId)
    {
        // A boss id of 0 means no boss, so there is no boost.
        if (bossId == 0)
        {
            return null;
        }

        var data = SingleObject<ExternalData>.instance;
        if (data.bosses.ContainsKey(bossId))
        {
            var boss = data.bosses[bossId];
            // Returns a boost only for a known boss with boostEnabled set. All other cases return
            // null.
            if (boss.boostEnabled)
            {
                return boss.boost;
            }
        }
        return null;
    }

    public void OpenBossBoostWindow(int bossId)
    {
        if (bossId == 0)
        {
            return;
        }

        var sm = SingleObject<SceneManager>.instance;
        var battlePageManager = sm.GetPageManager<BattlePageManager>();
        if (battlePageManager != null)
        {
            // The boost passed here can be null when the boss is unknown or its boost is disabled.
            battlePageManager.OpenBossBoostWindow(GetBossBoost(bossId));
        }
    }

    public bool IsOpenBossBoostWindow()
    {
        var sm = SingleObject<SceneManager>.instance;
        var battlePageManager = sm.GetPageManager<BattlePageManager>();
        // Returns false when the scene has no BattlePageManager.
        return battlePageManager != null && battlePageManager.IsOpenBossBoostWindow();
    }

    public void OpenDefeatAllTeamsConfirmWindow()
    {
        var sm = SingleObject<SceneManager>.instance;
        var battlePageManager = sm.GetPageManager<BattlePageManager>();
        if(battlePageManager != null)
        {
            battlePageManager.OpenDefeatAllTeamsConfirmWindow();
        }
    }

    public bool IsOpenDefeatAllTeamsConfirmWindow()
    {
        var sm = SingleObject<SceneManager>.instance;
        var battlePageManager = sm.GetPageManager<BattlePageManager>();
        return battlePageManager != null && battlePageManager.IsOpenDefeatAllTeamsConfirmWindow();
    }

    public void ResetAllItems()
    {
        rollListAdviser.ResetAllItems();
    }

    public void OnClickBattleTower_LeftButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        int index = rollListAdviser.GetCenterItemIndex();
        // SetCenterChild wraps around, so moving left from child 0 centers the last child.
        rollListAdviser.SetCenterChild(index - 1);
    }

    public void OnClickBattleTower_RightButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        int index = rollListAdviser.GetCenterItemIndex();
        rollListAdviser.SetCenterChild(index + 1);
    }

    public void OnClickBattleTower_DecideButton()
    {
        // Clicks are ignored while the current team has no HP left.
        if (isSelectableTeam(currentTeamNo) == false) return;

        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        EnableDecideButton(false);
        int index = rollListAdviser.GetCenterItemIndex();
        // Centers again on the current center item before End fixes the items.
        rollListAdviser.SetCenterChild(index);
        ChangePhase(Phase.End);
    }
    #endregion
}
