/*
 * Drives the league scene: once shared scene setup has finished, it registers the league sub-pages
 * with the page collection and fades into the starting page. It keeps a brigade (team formation)
 * roll list made of three list items that sit over per-team data. Each frame it drags a picked-up
 * character icon and clamps it inside the slots of the team on show. It flags special-rule
 * violations with a telop and with sprites on each unit. Update also watches season state in ed;
 * when the season changes or no league is selected, it stops multiplayer, deletes league save data
 * and sends the player home through a dialog. The other public methods are button handlers that
 * play a select sound, then move to a league screen or start ranked or private (friend) battle
 * matching.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Net;
using UnityEngine;
using ExitGames.Client.MultiplayCode;

public partial class LeaguePageManager : ManagerPageBase {

    // プライベート対戦のチーム選択を行った時の編成番号を保存
    public int editTeamNo;

    /// <summary>リーグシーズンが終了している時のフラグ</summary>
    public bool isLeagueClosedSeason = false;

    /// <summary>現在開催中のシーズンのリーグＩＤ</summary>
    private uint currentSeasonId = 0;

    public bool isStartBattleEffect = false;

    public bool isClickMatchingButton = false;

    // 戻る動作を停止するフラグ
    public bool isStopBackAction = false;

    #region 色々な注意喚起のテロップ.
    /// <summary>
    /// Instantiated once in Awake under commonTelopAnchor into commonTelop, which the violation
    /// methods start and stop, so prefab and anchor must both be assigned before Awake runs.
    /// </summary>
    public GameObject commonTelopPrefab;
    private CommonTelop commonTelop;
    public Transform commonTelopAnchor;
    #endregion 色々な注意喚起のテロップ.

    /// <summary>
    /// Filled in Awake with one LeagueBrigadeTeam per index, 0 up to ed.leagueTeamCount - 1.
    /// </summary>
    public List<LeagueBrigadeTeam> brigadeTeams = new List<LeagueBrigadeTeam>();
    /// <summary>
    /// Holds exactly three items created in Awake, whatever the team count; code below finds the
    /// item showing a team by comparing item.teamIndex.
    /// </summary>
    public List<LeagueBrigadeListItem> brigadeListItems = new List<LeagueBrigadeListItem>();
    /// <summary>
    /// Root transforms handed to the page constructors in Start; a page registered there with null
    /// has no root of its own.
    /// </summary>
    public Transform rootPageLeagueTop;
    public Transform rootPageLeagueBrigadeTeam;
    public Transform rootPageLeagueMatching;
    public Transform rootPageLeagueSelectReward;
    public Transform rootPageLeagueRewardLeague;
    public Transform rootPageLeagueRewardTitleOver;
    public Transform rootPageLeagueRewardTitleHeader;
    public Transform rootPageLeagueRewardTitle;
    public Transform rootPageLeagueRewardRankingOver;
    public Transform rootPageLeagueRewardRanking;
    public Transform rootPageLeagueRecordHeader;
    public Transform rootPageLeagueRecordMatching;
    public Transform rootPageLeagueFriendBattleRecordMatching;
    public Transform rootPageLeagueRecordSeason;
    public Transform rootPageLeagueSelectRanking;
    public Transform rootPageLeagueRankingPlateScroller;
    public Transform rootPageLeagueRankingTitleOver;
    public Transform rootPageLeagueRankingTitleHeader;
    public Transform rootPageLeagueRankingWorldOver;
    public Transform rootPageLeagueRankingScroller;
    public Transform rootPageLeagueTeamDetail;
    public Transform rootPageLeagueMask;
    public Transform rootPageLeagueSelectFriendBattle;
    public Transform rootPageLeagueMatchingFriendBattle;
    /// <summary>
    /// References are kept only for pages this manager calls directly or may need later; other
    /// pages are registered without a kept reference.
    /// </summary>
    private PageLeagueTop pageLeagueTop;
    private PageLeagueBrigadeTeam pageLeagueBrigadeTeam;
    private PageLeagueMatching pageLeagueMatching;
    private PageLeagueRewardLeague pageLeagueRewardLeague;
    private PageLeagueRewardTitleOver pageLeagueRewardTitleOver;
    private PageLeagueRewardTitleHeader pageLeagueRewardTitleHeader;
    private PageLeagueRewardTitle pageLeagueRewardTitle;
    private PageLeagueRewardRankingOver pageLeagueRewardRankingOver;
    private PageLeagueRewardRanking pageLeagueRewardRanking;
    private PageLeagueRecordHeader pageLeagueRecordHeader;
    private PageLeagueRecordMatching pageLeagueRecordMatching;
    private PageLeagueFriendBattleRecordMatching pageLeagueFriendBattleRecordMatching;
    private PageLeagueRecordSeason pageLeagueRecordSeason;
    private PageLeagueRankingPlateScroller pageLeagueRankingPlateScroller;
    private PageLeagueRankingTitleOver pageLeagueRankingTitleOver;
    private PageLeagueRankingTitleHeader pageLeagueRankingTitleHeader;
    private PageLeagueRankingWorldOver pageLeagueRankingWorldOver;
    private PageLeagueRankingScroller pageLeagueRankingScroller;
    private PageLeagueSelectFriendBattle pageLeagueSelectFriendBattle;
    private PageLeagueTeamDetail pageLeagueTeamDetail;
    private PageLeagueFriendRequestConfirm pageLeagueFriendRequestConfirm;
    private PageLeagueMatchingFriendBattle pageLeagueMatchingFriendBattle;

    public DataPageLeagueBrigadeTeam dataPageLeagueBrigadeTeam;
    public DataPageLeagueFriendBattleMatchingRecord dataPageLeagueFriendBattleMatchingRecord;
    public DataPageLeagueMask dataPageLeagueMask;
    public DataPageLeagueMatching dataPageLeagueMatching;
    public DataPageLeagueMatchingFriendBattle dataPageLeagueMatchingFriendBattle;
    public DataPageLeagueRankingPlateScroller dataPageLeagueRankingPlateScroller;
    public DataPageLeagueRankingScroller dataPageLeagueRankingScroller;
    public DataPageLeagueRankingTitleHeader dataPageLeagueRankingTitleHeader;
    public DataPageLeagueRankingTitleOver dataPageLeagueRankingTitleOver;
    public DataPageLeagueRecordHeader dataPageLeagueRecordHeader;
    public DataPageLeagueMatchingRecord dataPageLeagueMatchingRecord;
    public DataPageLeagueSeasonRecord dataPageLeagueSeasonRecord;
    public DataPageLeagueLeagueReward dataPageLeagueLeagueReward;
    public DataPageLeagueRankingReward dataPageLeagueRankingReward;
    public DataPageLeagueTitleReward dataPageLeagueTitleReward;
    public DataPageLeagueRewardTitleHeader dataPageLeagueRewardTitleHeader;
    public DataPageLeagueRewardTitleOver dataPageLeagueRewardTitleOver;
    public DataPageLeagueSelectFriendBattle dataPageLeagueSelectFriendBattle;
    public DataPageLeagueSelectRanking dataPageLeagueSelectRanking;
    public DataPageLeagueSelectReward dataPageLeagueSelectReward;
    public DataPageLeagueTeamDetail dataPageLeagueTeamDetail;
    public DataPageLeagueTop dataPageLeagueTop;

    InputManager _im;
    /// <summary>
    /// Resolves the InputManager singleton lazily, calling InputManager.Create when none exists
    /// yet, and caches whatever getInstance then returns.
    /// </summary>
    public InputManager im {
        get {
            if (_im == null) {
                _im = InputManager.getInstance;
                if (_im == null) {
                    InputManager.Create();
                    _im = InputManager.getInstance;
                }
            }

            return _im;
        }
    }

    /// <summary>
    /// Runs as a coroutine and yields one frame at a time until SceneManager.isInitializePreCommon
    /// is set, so no page is built before the shared scene state exists.
    /// </summary>
    IEnumerator Start()
    {
        while (!SceneManager.isInitializePreCommon)
        {
            yield return null;
        }

        pages.AddPage(pageLeagueTop = new PageLeagueTop(this, rootPageLeagueTop));
        pages.AddPage(pageLeagueBrigadeTeam = new PageLeagueBrigadeTeam(this, rootPageLeagueBrigadeTeam));
        pages.AddPage(new PageLeagueChangeTeamPosition(this, null));
        pages.AddPage(pageLeagueMatching = new PageLeagueMatching(this, rootPageLeagueMatching));
        pages.AddPage(new PageLeagueSelectReward(this, rootPageLeagueSelectReward));
        pages.AddPage(pageLeagueRewardLeague = new PageLeagueRewardLeague(this, rootPageLeagueRewardLeague));
        pages.AddPage(pageLeagueRewardTitleOver = new PageLeagueRewardTitleOver(this, rootPageLeagueRewardTitleOver));
        pages.AddPage(pageLeagueRewardTitleHeader = new PageLeagueRewardTitleHeader(this, rootPageLeagueRewardTitleHeader));
        pages.AddPage(pageLeagueRewardTitle = new PageLeagueRewardTitle(this, rootPageLeagueRewardTitle));
        pages.AddPage(pageLeagueRewardRankingOver = new PageLeagueRewardRankingOver(this, rootPageLeagueRewardRankingOver));
        pages.AddPage(pageLeagueRewardRanking = new PageLeagueRewardRanking(this, rootPageLeagueRewardRanking));
        pages.AddPage(pageLeagueRecordHeader = new PageLeagueRecordHeader(this, rootPageLeagueRecordHeader));
        pages.AddPage(pageLeagueRecordMatching = new PageLeagueRecordMatching(this, rootPageLeagueRecordMatching));
        pages.AddPage(pageLeagueFriendBattleRecordMatching = new PageLeagueFriendBattleRecordMatching(this, rootPageLeagueFriendBattleRecordMatching));
        pages.AddPage(pageLeagueRecordSeason = new PageLeagueRecordSeason(this, rootPageLeagueRecordSeason));
        pages.AddPage(new PageLeagueSelectRanking(this, rootPageLeagueSelectRanking));
        pages.AddPage(pageLeagueRankingPlateScroller = new PageLeagueRankingPlateScroller(this, rootPageLeagueRankingPlateScroller));
        pages.AddPage(new PageLeagueRankingTitleSelectLeague(this, null));
        pages.AddPage(new PageLeagueRankingTitleSelectTitle(this, null));
        pages.AddPage(pageLeagueRankingTitleOver = new PageLeagueRankingTitleOver(this, rootPageLeagueRankingTitleOver));
        pages.AddPage(pageLeagueRankingTitleHeader = new PageLeagueRankingTitleHeader(this, rootPageLeagueRankingTitleHeader));
        pages.AddPage(pageLeagueRankingWorldOver = new PageLeagueRankingWorldOver(this, rootPageLeagueRankingWorldOver));
        pages.AddPage(pageLeagueRankingScroller = new PageLeagueRankingScroller(this, rootPageLeagueRankingScroller));
        pages.AddPage(pageLeagueTeamDetail = new PageLeagueTeamDetail(this, rootPageLeagueTeamDetail));
        pages.AddPage(pageLeagueFriendRequestConfirm = new PageLeagueFriendRequestConfirm(this, null));
        pages.AddPage(new PageLeagueSelectFriendBattle(this, rootPageLeagueSelectFriendBattle));
        pages.AddPage(pageLeagueMatchingFriendBattle = new PageLeagueMatchingFriendBattle(this, rootPageLeagueMatchingFriendBattle));
        pages.AddPage(new PageLeagueMask(this, rootPageLeagueMask));
        // Set before StartPage so that OnEnable, which also calls StartPage, only does so once the
        // pages are registered.
        isStartDone = true;
        
        StartPage();
    }

    /// <summary>
    /// Runs before the Start coroutine, so the team data and list items exist by the time the pages
    /// are built; dataPageLeagueBrigadeTeam must be assigned in the inspector.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        SetParam(SceneList.SceneLeague);

        for (int teamIndex = 0; teamIndex < ed.leagueTeamCount; teamIndex++)
        {
            brigadeTeams.Add(new LeagueBrigadeTeam(teamIndex));
        }


        // Items sit side by side at x = index * itemSize; with an itemSize of 600 the three items
        // land at x = 0, 600 and 1200.
        for (int itemIndex = 0; itemIndex < 3; itemIndex++)
        {
            GameObject itemObject = (GameObject)Instantiate(dataPageLeagueBrigadeTeam.brigadeListItemPrefab);
            Transform t = itemObject.transform;
            t.parent = dataPageLeagueBrigadeTeam.brigadeListContents;
            t.localScale = Vector3.one;
            t.localPosition = new Vector3(((float)itemIndex) * dataPageLeagueBrigadeTeam.rollListAdviser.itemSize, 0);

            LeagueBrigadeListItem item = itemObject.GetComponent<LeagueBrigadeListItem>();
            // Each item gets a back reference to this manager.
            item.mpb = this;
            item.itemIndex = itemIndex;
            brigadeListItems.Add(item);
        }

        // Both flags are cleared here so that Update's one-shot season checks can fire again in
        // this scene.
        isLeagueClosedSeason = false;
        isStopBackAction = false;
        commonTelop = ResourceManager.CreateObject<CommonTelop>(commonTelopPrefab, commonTelopAnchor);
        // Moves the whole telop hierarchy onto the anchor's layer so that it is rendered by
        // whatever camera draws that layer.
        commonTelop.gameObject.SetLayerRecursively(commonTelopAnchor.gameObject.layer);
    }

    /// <summary>
    /// Restarts the page when the object is enabled again; on the first enable isStartDone is still
    /// false and the Start coroutine calls StartPage instead.
    /// </summary>
    void OnEnable()
    {
        if(SceneManager.isInitializeCommon && isStartDone)
        {
            StartPage();
        }
    }

    #region 色々な注意喚起のテロップ.
    /// <summary>
    /// Always stops the telop first, then either clears every violation sprite when the league
    /// title's special rules are not broken, or replays the telop and marks the offending units.
    /// </summary>
    public void CheckAndPlayViolateAnim()
    {
        commonTelop.Stop();

        //リーグタイトルに特別ルールがあるかどうか.
        if (ed.IsViolateSpecialRules() == false)
        {
            StopViolateAnim();
            return;
        }

        commonTelop.Play();
        PlayViolateSprite();
    }
    public void StopViolateAnim()
    {
        commonTelop.Stop();
        StopViolateSprite();
    }

    /// <summary>
    /// The return inside this loop leaves the whole method when any list item has no units yet, so
    /// existing sprites stay as they were until the units exist.
    /// </summary>
    public void PlayViolateSprite()
    {
        foreach (var item in brigadeListItems)
        {
            if (item.itemUnits.Length <= 0) return;
        }

        // Clears all sprites before marking, so units that no longer break a rule lose their mark.
        StopViolateSprite();

        //特別ルールの違反リストを作る.
        //チーム０〜チームＦまで全部見に行く必要があるので（ダイアログでも特別ルールの情報を表示する為）SetSameIdList().
        foreach (RTPvPChamp.TeamRuleController trc in ed.teamSpecialRuleList)
        {
            // Every team rule controller in ed.teamSpecialRuleList is refreshed, not just the
            // current one.
            trc.SetSameIdList();
        }

        // Any exception thrown while marking is swallowed; for example, fewer than six chara datas
        // raises an index error, and units already marked stay marked.
        try
        {
            int currentNinkaiTeamNo = ed.getCurrentNinkaiTeamNo;
            List<CharaData> charaDatas = ed.currentLeagueTeamCharaDatas;
            foreach (LeagueBrigadeListItem item in brigadeListItems)
            {
                // The team number is 1-based while teamIndex is 0-based, so current team 3 matches
                // the item whose teamIndex is 2.
                if (currentNinkaiTeamNo != item.teamIndex + 1) continue;

                // Exactly six slots per team; unit i is checked against chara data i of the
                // current league team.
                for (int i = 0; i < 6; ++i)
                {
                    item.itemUnits[i].StartViolateSprite(charaDatas[i]);
                }
            }
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Ends the violation sprite on every unit of all three items, whatever team each one shows.
    /// </summary>
    public void StopViolateSprite()
    {
        foreach (LeagueBrigadeListItem item in brigadeListItems)
        {
            foreach (var itemUnit in item.itemUnits)
            {
                itemUnit.EndViolateSprite();
            }
        }
    }
    #endregion 色々な注意喚起のテロップ.

    /// <summary>
    /// Runs the base update, then the icon drag, then two one-shot season checks that each end at
    /// the home scene.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // キャラクターのアイコンが装備スロットの上にある時
        UpdateSelectedUnitIcon();

        // シーズンが切り替わっている時にはクライアント側アナウンス
        currentSeasonId = ed.getOpenLeagueSeasonId;
        // Fires once, because isChangeLeagueSeason is set before anything else: the open season id
        // must differ from the selected one, the prelims must be over, and the selected season
        // must be Exhibition.
        if (!ed.isChangeLeagueSeason && currentSeasonId != ed.selectedSeasonId && ed.isEndPrelim && ed.selectedSeasonType == RTPvPChampSeasonData.SeasonType.Exhibition)
        {
            ed.isChangeLeagueSeason = true;
            if (SingleObject<CommonManager>.instance.isOpenCommonDialogForRTPvPChamp)
            {
                // When the RTPvPChamp common dialog is open, this returns with the flag already
                // set, so this branch does not run again and the rest of this frame's Update is
                // skipped.
                return;
            }
            // The update callback is cleared before the connection is stopped, and the manager is
            // then marked as failed.
            SingleObject<MultiplayManager>.instance.SetUpdateCallback(null);
            SingleObject<MultiplayManager>.instance.ConnectStop();
            SingleObject<MultiplayManager>.instance.isFailed = true;
            // リーグのセーブデータを削除
            ed.DeleteLeagueSaveData();
            if (SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.tpm.CheckOpenDescriptionDisplay())
            {
            }
            // Webview表示しているので閉じる
            if (SingleObject<WebViewManager>.isInstance && SingleObject<WebViewManager>.instance.wvpm.isOpenWebview)
            {
                SingleObject<WebViewManager>.instance.wvpm.CloseWebview();
            }
            // On confirm the dialog closes, any open league matching view closes, and the home
            // scene loads with the Home_Home transit.
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ReturnHomeForChangeSeason, (closeDialog) =>
            {
                closeDialog();

                // リーグマッチング表示中なら閉じる
                cm.CloseLeagueMatching();

                sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
            });
        }

        // リーグ攻略期間ではない時にはクライアント側アナウンス
        if (!isLeagueClosedSeason && !ed.isExistSelectedLeague)
        {
            // Set first so this block runs only once per scene instance; Awake resets it. It is
            // checked independently of the season-change branch above.
            isLeagueClosedSeason = true;
            SingleObject<MultiplayManager>.instance.SetUpdateCallback(null);
            SingleObject<MultiplayManager>.instance.ConnectStop();
            SingleObject<MultiplayManager>.instance.isFailed = true;
            // リーグのセーブデータを削除
            ed.DeleteLeagueSaveData();

            // The same home-scene sequence as the season change, but behind the FinishCycle
            // dialog.
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FinishCycle, (closeDialog) =>
            {
                closeDialog();

                // リーグマッチング表示中なら閉じる
                cm.CloseLeagueMatching();

                sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
            });
        }
    }

    /// <summary>
    /// Fades out, then goes to the page that CheckStartTransitMode picks from League_Top and
    /// ed.transitParam; isReady turns true only inside the fade callback, after that transit.
    /// </summary>
    void StartPage()
    {
        cm.SceneFadeOut(() =>
        {
            TransitPage(CheckStartTransitMode(TransitMode.League_Top, ed.transitParam));
            isReady = true;
        });
    }

    /// <summary>
    /// Toggles both the roll list collider and its UIScrollView, so the list neither takes taps nor
    /// scrolls while disabled.
    /// </summary>
    public void EnableRollList(bool _enabled)
    {
        dataPageLeagueBrigadeTeam.rollListAdviserCollider.enabled = _enabled;
        dataPageLeagueBrigadeTeam.rollListAdviser.scrollView.GetComponent<UIScrollView>().enabled = _enabled;
    }

    public void ResetAllItems()
    {
        dataPageLeagueBrigadeTeam.rollListAdviser.ResetAllItems();
    }

    /// <summary>キャラクターのアイコンが装備スロットの上にある時</summary>
    void UpdateSelectedUnitIcon()
    {
        // Only the first entry of ed.GetSelectUnitIconBases is moved or given a Rigidbody.
        if (0 < ed.GetSelectUnitIconBases.Count)
        {
            // 移動処理
            if (im.Action != InputManager.TouchAction.None && im.Action != InputManager.TouchAction.End) {
                // Adds the touch delta to the icon's local position with y negated, then clamps
                // the resulting world position to the current team's slots.
                if (ed.GetSelectUnitIconBases[0] != null)
                {
                    ed.GetSelectUnitIconBases[0].transform.localPosition += new Vector3(im.Move.x, -im.Move.y);
                    // Holds the world position after the move and before clipping.
                    var clampedPos = ed.GetSelectUnitIconBases[0].transform.position;
                    ed.GetSelectUnitIconBases[0].transform.position = ClipUnitIconPosition(clampedPos);
                }
            }
            
            // In both position-change modes the icon gets a gravity-free Rigidbody, added only
            // once because of the GetComponent check; Unity sends trigger and collision callbacks
            // only when a Rigidbody is involved.
            if (transitMode == TransitMode.League_ChangeTeamPosition || transitMode == TransitMode.League_ChangeTeamPositionLocked)
            {
                if (ed.GetSelectUnitIconBases[0] != null && !ed.GetSelectUnitIconBases[0].GetComponent<Rigidbody>())
                {
                    Rigidbody rigidbody = ed.GetSelectUnitIconBases[0].gameObject.AddComponent<Rigidbody>();
                    rigidbody.useGravity = false;
                }
            }
        }
    }

    /// <summary>
    /// Packs the bounds of the current team's unit anchors into a Vector4 as (minX, minY, maxX,
    /// maxY) and clamps x and y into it, leaving z alone. With anchors at x = -1..1 and y =
    /// -0.5..0.5, the point (2, 0) becomes (1, 0). The position is returned unchanged when no item
    /// shows the selected team.
    /// </summary>
    private Vector3 ClipUnitIconPosition(Vector3 position)
    {
        int selectingTeamIndex = dataPageLeagueBrigadeTeam.rollListAdviser.GetTeamIndex();
        foreach (LeagueBrigadeListItem item in brigadeListItems)
        {
            if (item.teamIndex != selectingTeamIndex) continue;

            // クランプする上下左右の座標
            Vector4 clampArea = new Vector4(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
            foreach (LeagueBrigadeListItemUnit itemUnit in item.itemUnits)
            {
                if (itemUnit.unitIconAnchor.transform.position.x < clampArea.x) clampArea.x = itemUnit.unitIconAnchor.transform.position.x;
                if (itemUnit.unitIconAnchor.transform.position.x > clampArea.z) clampArea.z = itemUnit.unitIconAnchor.transform.position.x;
                if (itemUnit.unitIconAnchor.transform.position.y < clampArea.y) clampArea.y = itemUnit.unitIconAnchor.transform.position.y;
                if (itemUnit.unitIconAnchor.transform.position.y > clampArea.w) clampArea.w = itemUnit.unitIconAnchor.transform.position.y;
            }

            position.x = Mathf.Clamp(position.x, clampArea.x, clampArea.z);
            position.y = Mathf.Clamp(position.y, clampArea.y, clampArea.w);
            break;
        }
        return position;
    }

    /// <summary>
    /// Returns false and shows the LeagueNonperiodic dialog when no league is selected. Otherwise
    /// it returns false only when a target mode was passed and the current scene is already going
    /// to it; the default Transit_NONE skips that second check.
    /// </summary>
    bool CheckLeagueOnButton(TransitMode transitMode = TransitMode.Transit_NONE)
    {
        if (!ed.isExistSelectedLeague)
        {
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueNonperiodic, (closeDialog) => { closeDialog(); });
            return false;
        }

        if (transitMode != TransitMode.Transit_NONE && sm.nowScene.to == (uint)transitMode)
        {
            return false;
        }

        return true;
    }

    /// <summary>タイトル情報画面をリーグIDを指定して開く</summary>
    /// <param name="leagueId"></param>
    public void ChangeRewardTitlePage(uint leagueId)
    {
        // Jumps the title reward page straight to the given league id.
        pageLeagueRewardTitle.ChangePage(leagueId);
    }

    /// <summary>
    /// Hides the update badge before opening the map item view for the selected league mission.
    /// </summary>
    public void OnClickLeagueTop_FieldEffectButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // ワールド効果アイテム更新取得済みフラグを更新
        dataPageLeagueTop.itemUpdateIcon.SetActive(false);
        cm.MapItemOpen(ed.selectedLeagueMissionId);
    }

    // バトルコインボタン押下
    public void OnClickLeagueTop_BattleCoinsButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // The shop scene loads only when the jewel shop list response status is OK; any other
        // status leaves the player here.
        nm.JewelShopList(res =>
        {
            if (NetworkManager.IsJewelShopResponseOk((StatusCode)res.status_code))
            {
                sm.LoadScene(SceneList.SceneNekobaa, TransitMode.Shop_LeagueCoinTop);
            }
        });
    }

    /// <summary>リーグ順位画面へ遷移</summary>
    public void OnClickLeagueTop_RankingButton()
    {
        // ボタンを開ききるまで無効
        if (!pageLeagueTop.IsOpendAccordion()) return;

        // The sound plays only after the accordion check passes, so taps made while it is still
        // opening stay silent.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.League_SelectRanking);
    }

    /// <summary>順位画面の称号ランキング: リーグの選択へ (その称号、称号ごとの順位へと続く)</summary>
    public void OnClickLeagueSelectRanking_TitleButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.League_RankingTitleSelectLeague);
    }

    public void OnClickLeagueTop_RecordButton()
    {
        // ボタンを開ききるまで無効
        if (!pageLeagueTop.IsOpendAccordion()) return;

        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        OpenLeagueRecordMatching();
    }

    public void OnClickLeagueTop_RewardButton()
    {
        // ボタンを開ききるまで無効
        if (!pageLeagueTop.IsOpendAccordion()) return;

        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.League_SelectReward);
    }

    /// <summary>報酬選択の称号報酬: リーグごとの称号の報酬へ (リーグのタブと矢印で切り替え)</summary>
    public void OnClickLeagueSelectReward_TitleButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.League_RewardTitle);
    }

    /// <summary>報酬選択のランキング報酬へ</summary>
    public void OnClickLeagueSelectReward_RankingButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.League_RewardRanking);
    }

    /// <summary>称号報酬の矢印: 次・前のリーグへ</summary>
    public void OnClickLeagueRewardTitle_RightButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // Plus and Minus step the title reward page to the next or previous league.
        pageLeagueRewardTitle.ChangePage(PageLeagueRewardTitle.LeagueIdOffset.Plus);
    }

    public void OnClickLeagueRewardTitle_LeftButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        pageLeagueRewardTitle.ChangePage(PageLeagueRewardTitle.LeagueIdOffset.Minus);
    }

    public void OnClickLeagueTop_BrigadeButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // The sound plays before this check, unlike the accordion-gated buttons; with no mode
        // passed, only league availability is checked.
        if (!CheckLeagueOnButton())
        {
            return;
        }

        // The flag is set on ed before the transit to the brigade page.
        ed.isMemberChangeConnectSkillAnimFlag = true;
        sm.TransitTo(TransitMode.League_BrigadeTeam);
    }

    public void OnClickLeagueBrigade_ChangePosition()
    {
        // Taps are ignored while the roll list's spring panel is enabled, and no sound plays for
        // them.
        if(dataPageLeagueBrigadeTeam.rollListAdviser.springPanel.enabled)
        {
            return;
        }
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // Toggles between formation and position change; locked variants of either mode lead to
        // the unlocked target. The roll list is disabled on entering position change and
        // re-enabled on return, through the callback passed to TransitTo. Any other mode does
        // nothing beyond the sound.
        switch (transitMode)
        {
            case TransitMode.League_BrigadeTeam:
            case TransitMode.League_BrigadeTeamLocked:
                sm.TransitTo(TransitMode.League_ChangeTeamPosition, () => { EnableRollList(false); });
                break;
            case TransitMode.League_ChangeTeamPosition:
            case TransitMode.League_ChangeTeamPositionLocked:
                sm.TransitTo(TransitMode.League_BrigadeTeam, () => { EnableRollList(true); });
                break;
        }
    }

    /// <summary>
    /// Uses the same spring-panel guard, then hands the change of all members to the UI manager.
    /// </summary>
    public void OnClickLeagueBrigade_SetAllUnits()
    {
        if (dataPageLeagueBrigadeTeam.rollListAdviser.springPanel.enabled)
        {
            return;
        }
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        um.OnClickUnitLeagueMemberAllChangeButton();
    }

    public void OnClickFriendBattle()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // The friend battle input id is cleared before entering the shared matching path with no
        // effect anchor and the friend flag set.
        ed.friendBattleInputId = string.Empty;
        OnClickMatching_Common(null, true);
    }

    /// <summary>マッチング開始ボタンタップ時</summary>
    public void OnClickMatching_MatchingButton(Transform effectUXAnchor = null)
    {
        // Ranked matching uses the same shared path with the friend flag off.
        OnClickMatching_Common(effectUXAnchor, false);
    }

    // プライベートマッチのホスト.
    public void OnClickMatching_FriendBattleHost()
    {
        // There are three host paths. With no valid id that was never reset, the id is reset and
        // saved, and host matching opens after a notice dialog. With no valid id already reset,
        // host matching opens directly. With a valid id the player chooses to re-enter the room or
        // delete it; declining the delete returns to League_Top.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        //編集されていない時
        if (!ed.IsValidFriendBattleId())
        {
            if (!ed.isResetedFriendBattleId())
            {
                ed.ResetFriendBattleId();
                ed.userInfo.Save();
                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueFriendBattleDeletedHostRoom, (yesDialog) =>
                {
                    // Each host path clears the password label before ToMatching and opens the
                    // connection after it.
                    dataPageLeagueMatchingFriendBattle.ResetPasswordLabel();
                    ToMatching(UIManager.FrienfBattleMatchingMode.Host);
                    yesDialog();

                    cm.ConnectOpen();
                }, false);
                return;
            }
            //プライベートIDなし時にタップで、次の合言葉入室に進む。
            else
            {
                dataPageLeagueMatchingFriendBattle.ResetPasswordLabel();
                ToMatching(UIManager.FrienfBattleMatchingMode.Host);
                // Only this path clears the back-key callback.
                sm.ClearBackKeyCallback();
                cm.ConnectOpen();
            }
        }
        else
        {
            cm.OpenCommonExDialog(CommonManager.CommonDialogType.LeagueWillEnterHostRoom, (closeDialogYes) =>
            {
                closeDialogYes();
                dataPageLeagueMatchingFriendBattle.ResetPasswordLabel();
                ToMatching(UIManager.FrienfBattleMatchingMode.Host);
                cm.ConnectOpen();
            }, (closeDialogNo) =>
            {
                closeDialogNo();
                cm.OpenCommonExDialog(CommonManager.CommonDialogType.LeagueWillDeleteHostRoom, (yesCloseDialog) => {
                    yesCloseDialog();
                    ed.ResetFriendBattleId();
                    ed.userInfo.Save();
                    dataPageLeagueMatchingFriendBattle.ResetPasswordLabel();
                    ToMatching(UIManager.FrienfBattleMatchingMode.Host);
                    cm.ConnectOpen();
                }, (noCloseDialog) => {
                    noCloseDialog();
                    sm.TransitTo(TransitMode.League_Top);
                }, false);
            });
        }
    }

    // プライベートマッチのゲスト.
    public void OnClickMatching_FriendBattleGuest()
    {
        // Opens the room ID input and, on submit, copies the entered id into ed and validates it.
        // A valid id stores um.GetOriginalPW() in um.originalPW and starts guest matching; an
        // invalid one shows the error dialog type set by the check, which only closes.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        cm.pageManager.OpenFriendBattleIDSetting(() => {
            ed.friendBattleInputId = cm.pageManager.dataPageRoomIDInputWindow.getInputRoomId;
            // Starts as None and is filled in by CheckValidateFriendBattleRoomID through its out
            // parameter.
            CommonManager.ConfirmDialogType err = CommonManager.ConfirmDialogType.None;
            bool checkValue = ed.CheckValidateFriendBattleRoomID(ed.friendBattleInputId, out err);
            if (checkValue)
            {
                um.originalPW = um.GetOriginalPW();
                ToMatching(UIManager.FrienfBattleMatchingMode.Guest);
            }
            else
            {
                cm.OpenConfirmDialog(err, (dialog) =>
                {
                    dialog();
                }); 
            }
        });
    }
}
