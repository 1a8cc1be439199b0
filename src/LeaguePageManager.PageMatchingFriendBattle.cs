/*
 * Three league pages of the paged league menu, driven each frame by Update and the scene manager's
 * transit mode. The two ranking scrollers watch for a mode change, derive their list type from the
 * new mode, and then reopen or rebuild their infinite scroll lists. The friend battle page runs a
 * host and guest handshake over the multiplayer room: Initialize sets up the team items, and
 * UpdateMatching polls room state and sync keys. Both sides then play their matching animation,
 * send a practice-start request and sync "Rpg" or "Rpr", and SetupBattle writes the battle setup
 * and loads the battle scene. Every failure goes through OpenConnectOutDialog, which stops the
 * connection and returns to friend battle selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

using Net;

using AssetBundleResource;
using ExitGames.Client.MultiplayCode;

public partial class LeaguePageManager : ManagerPageBase
{
    /// <summary>
    /// Lists league plates, or the titles of one league, for the title ranking selection.
    /// rankingPlateType picks which list, and SetPage builds it from mpb.ed.leagueLeagueTitles.
    /// </summary>
    [Serializable]
    public class PageLeagueRankingPlateScroller : PageLeagueScrollBase
    {
        /// <summary>
        /// Starts as Transit_NONE, so the first Update whose scene mode differs from it counts as a
        /// change.
        /// </summary>
        private TransitMode transitMode;
        private ExternalData.LeagueRankingPlateType rankingPlateType;

        public PageLeagueRankingPlateScroller(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
            rankingPlateType = ExternalData.LeagueRankingPlateType.League;
            transitMode = TransitMode.Transit_NONE;
        }

        private DataPageLeagueRankingPlateScroller dataPageLeagueRankingPlateScroller { get { return lgpm.dataPageLeagueRankingPlateScroller; } }

        public override void Update()
        {
            base.Update();

            // Nothing here runs until the scene's transit mode changes. isOnMode is read from the
            // previous mode before it is replaced, and it decides between reopening the page
            // (moving within this page's modes) and rebuilding it.
            if (mpb.sm.nowScene.to != (uint)transitMode)
            {
                bool isOnMode = isOnTransitMode(transitMode);

                transitMode = (TransitMode)mpb.sm.nowScene.to;

                // While the page is off, the new mode is still stored. Entering from another page
                // therefore finds isOnMode false and rebuilds with ResetPage.
                if (isOn)
                {
                    switch (transitMode)
                    {
                        case TransitMode.League_RankingTitleSelectLeague:
                        // Any mode that is not the title selection falls back to the league plate
                        // list.
                        default:
                            rankingPlateType = ExternalData.LeagueRankingPlateType.League;
                            break;
                        case TransitMode.League_RankingTitleSelectTitle:
                            rankingPlateType = ExternalData.LeagueRankingPlateType.Title;
                            break;
                    }

                    // Example: going from the league selection to the title selection gives
                    // isOnMode true, so the page is reopened with the Title type.
                    if (isOnMode)
                    {
                        ReopenPage();
                    }
                    else
                    {
                        ResetPage();
                    }
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return
                transitMode == TransitMode.League_RankingTitleSelectLeague ||
                TransitMode.League_RankingTitleSelectTitle == transitMode;
        }

        protected override void SetPage()
        {
            List<ExternalData.LeagueRankingPlateInfo> rankingPlateInfoList = new List<ExternalData.LeagueRankingPlateInfo>();
            switch (rankingPlateType)
            {
                case ExternalData.LeagueRankingPlateType.League:
                    // Leagues without titles are skipped, and a league plate shows that league's
                    // first title.
                    foreach (uint leagueId in mpb.ed.leagueLeagueTitles.Keys)
                    {
                        if (mpb.ed.leagueLeagueTitles[leagueId].Count > 0)
                        {
                            var rankingPlateInfo = new ExternalData.LeagueRankingPlateInfo();

                            rankingPlateInfo.seasonId = mpb.ed.selectedSeasonId;
                            rankingPlateInfo.leagueId = leagueId;
                            rankingPlateInfo.titleId = mpb.ed.leagueLeagueTitles[leagueId][0];
                            // Dictionary keys are unique, so at most one league plate is marked
                            // selected.
                            rankingPlateInfo.isSelected = rankingPlateInfo.leagueId == mpb.ed.selectedLeagueLeagueId;

                            rankingPlateInfoList.Add(rankingPlateInfo);
                        }
                    }

                    //NOTE: OrderByをするとセクションヘッダーの位置が表示している位置からずれるため、OrderByを使用しない
                    rankingPlateInfoList.Reverse();
                    break;
                case ExternalData.LeagueRankingPlateType.Title:
                     // If the selected league has no title list, an empty list is passed to the
                     // scroller.
                     if (mpb.ed.leagueLeagueTitles.ContainsKey(mpb.ed.selectedTitleRankingLeagueId))
                     {
                         var titleIdList = mpb.ed.leagueLeagueTitles[mpb.ed.selectedTitleRankingLeagueId];

                         foreach (var titleId in titleIdList)
                         {
                             var rankingPlateInfo = new ExternalData.LeagueRankingPlateInfo();

                             rankingPlateInfo.seasonId = mpb.ed.selectedSeasonId;
                             rankingPlateInfo.leagueId = mpb.ed.selectedTitleRankingLeagueId;
                             rankingPlateInfo.titleId = titleId;
                             rankingPlateInfo.isSelected = rankingPlateInfo.titleId == mpb.ed.selectedLeagueTitleId;

                             rankingPlateInfoList.Add(rankingPlateInfo);
                         }

                         // Titles are also shown in reverse of their stored order: a list of 10,
                         // 20 and 30 appears as 30, 20, 10.
                         rankingPlateInfoList.Reverse();
                     }
                    break;
            }

            // The scroller is initialised on every SetPage, even with an empty list.
            dataPageLeagueRankingPlateScroller.scrollList.Initialize(rankingPlateInfoList);
        }
    }

    [Serializable]
    public class DataPageLeagueRankingPlateScroller
    {
        public InfiniteScrollLeagueRankingPlateList scrollList;
    }

    /// <summary>
    /// リーグ称号・世界ランキング
    /// </summary>
    [Serializable]
    public partial class PageLeagueRankingScroller : PageLeagueScrollBase
    {
        /// <summary>
        /// These are the last seen mode and the three settings derived from it. A mode that matches
        /// no case, such as a team detail mode, leaves all three settings and the label as they
        /// were.
        /// </summary>
        private TransitMode transitMode;
        private ExternalData.LeagueRankingType rankingType;
        private ExternalData.LeagueWorldRankingType worldRankingType;
        private ExternalData.LeagueRankingRecordType rankingRecordType;

        public PageLeagueRankingScroller(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        private DataPageLeagueRankingScroller dataPageLeagueRankingScroller { get { return lgpm.dataPageLeagueRankingScroller; } }

        public override void Update()
        {
            base.Update();

            if (mpb.sm.nowScene.to != (uint)transitMode)
            {
                bool isOnMode = isOnTransitMode(transitMode);
                // Moving into or out of a team detail mode keeps the scroll position and contents,
                // so returning from team detail keeps the list as it was.
                bool isOnTeamDetail = this.IsTeamDetail(transitMode) || this.IsTeamDetail((TransitMode)mpb.sm.nowScene.to);

                transitMode = (TransitMode)mpb.sm.nowScene.to;

                if (isOn)
                {
                    switch (transitMode)
                    {
                        // Each ranking mode sets rankingType together with the header label text.
                        case TransitMode.League_RankingTitleTotal:
                            rankingType = ExternalData.LeagueRankingType.TitleTotal;
                            dataPageLeagueRankingScroller.rankingLabel.text = mpb.ed.getMyTRankingTotalText;
                            break;
                        case TransitMode.League_RankingTitleMy:
                            rankingType = ExternalData.LeagueRankingType.TitleMy;
                            dataPageLeagueRankingScroller.rankingLabel.text = mpb.ed.getMyTRankingAroundText;
                            break;
                        case TransitMode.League_RankingWorldTotal:
                            rankingType = ExternalData.LeagueRankingType.WorldTotal;
                            dataPageLeagueRankingScroller.rankingLabel.text = mpb.ed.getMyRRankingTotalText;
                            break;
                        case TransitMode.League_RankingWorldRecordTotal:
                            rankingType = ExternalData.LeagueRankingType.WorldRecordTotal;
                            dataPageLeagueRankingScroller.rankingLabel.text = mpb.ed.getMyRRankingRecordTotalText;
                            break;
                        case TransitMode.League_RankingWorldFriend:
                        case TransitMode.League_RankingWorldRecordFriend:
                            rankingType = ExternalData.LeagueRankingType.WorldFriend;
                            // Friend and my-ranking views show no ranking text.
                            dataPageLeagueRankingScroller.rankingLabel.text = string.Empty;
                            break;
                        case TransitMode.League_RankingWorldMy:
                        case TransitMode.League_RankingWorldRecordMy:
                            rankingType = ExternalData.LeagueRankingType.WorldMy;
                            dataPageLeagueRankingScroller.rankingLabel.text = string.Empty;
                            break;
                    }

                    // worldRankingType splits the modes into the Title, World and Record groups,
                    // and the Total, Friend and My views of one group share its value.
                    switch (transitMode)
                    {
                        case TransitMode.League_RankingTitleTotal:
                        case TransitMode.League_RankingTitleMy:
                            worldRankingType = ExternalData.LeagueWorldRankingType.Title;
                            break;
                        case TransitMode.League_RankingWorldTotal:
                        case TransitMode.League_RankingWorldFriend:
                        case TransitMode.League_RankingWorldMy:
                            worldRankingType = ExternalData.LeagueWorldRankingType.World;
                            break;
                        case TransitMode.League_RankingWorldRecordTotal:
                        case TransitMode.League_RankingWorldRecordFriend:
                        case TransitMode.League_RankingWorldRecordMy:
                            worldRankingType = ExternalData.LeagueWorldRankingType.Record;
                            break;
                    }

                    switch (transitMode)
                    {
                        // The record toggle is On only for the world total view.
                        case TransitMode.League_RankingWorldTotal:
                            rankingRecordType = ExternalData.LeagueRankingRecordType.On;
                            break;
                        case TransitMode.League_RankingTitleTotal:
                        case TransitMode.League_RankingTitleMy:
                        case TransitMode.League_RankingWorldFriend:
                        case TransitMode.League_RankingWorldMy:
                        case TransitMode.League_RankingWorldRecordTotal:
                        case TransitMode.League_RankingWorldRecordFriend:
                        case TransitMode.League_RankingWorldRecordMy:
                            rankingRecordType = ExternalData.LeagueRankingRecordType.Off;
                            break;
                    }

                    if(!isOnTeamDetail)
                    {
                        // The scroll position is reset before both ReopenPage and ResetPage, so a
                        // reopened list also starts from the top.
                        dataPageLeagueRankingScroller.scrollList.ResetScrollPosition();

                        // Example: WorldTotal to WorldFriend gives isOnMode true and ReopenPage,
                        // while arriving from a mode outside isOnTransitMode gives ResetPage.
                        if (isOnMode)
                        {
                            ReopenPage();
                        }
                        else
                        {
                            ResetPage();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The team detail modes are listed too, so when the list is reopened after a team detail
        /// mode, isOnMode is true.
        /// </summary>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return
                transitMode == TransitMode.League_RankingTitleTotal ||
                transitMode == TransitMode.League_RankingTitleMy ||
                transitMode == TransitMode.League_RankingWorldTotal ||
                transitMode == TransitMode.League_RankingWorldFriend ||
                transitMode == TransitMode.League_RankingWorldMy ||
                transitMode == TransitMode.League_RankingWorldRecordTotal ||
                transitMode == TransitMode.League_RankingWorldRecordFriend ||
                transitMode == TransitMode.League_RankingWorldRecordMy ||
                transitMode == TransitMode.League_TeamDetailRankingTitleTotal ||
                transitMode == TransitMode.League_TeamDetailRankingTitleMy ||
                transitMode == TransitMode.League_TeamDetailRankingWorldTotal ||
                transitMode == TransitMode.League_TeamDetailRankingWorldFriend ||
                transitMode == TransitMode.League_TeamDetailRankingWorldMy ||
                transitMode == TransitMode.League_TeamDetailRankingWorldRecordTotal ||
                transitMode == TransitMode.League_TeamDetailRankingWorldRecordFriend ||
                transitMode == TransitMode.League_TeamDetailRankingWorldRecordMy;
        }
    }

    /// <summary>
    /// Scene references for the ranking page. Update writes rankingLabel and resets scrollList.
    /// </summary>
    [Serializable]
    public class DataPageLeagueRankingScroller
    {
        public GameObject nonPeriodicRoot;
        public UILabel nonPeriodicLabel;
        public InfiniteScrollLeagueRankingList scrollList;
        public UILabel rankingLabel;
        public UISprite nonPeriodicBG;
        public Transform rankingHeader;
        public Transform scrollContents;
        public EndlessScroller scroller;
        public UIPanel panel;
    }

    [Serializable]
    public class PageLeagueMatchingFriendBattle : PageBase
    {
        private string preRoomId = string.Empty;
        /// <summary>
        /// Start clears this flag, so every opening of the page runs Initialize again on its first
        /// Update while it is on.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Set when CheckConnectMulti fails. From then on Update skips UpdateMatching until
        /// Initialize clears the flag.
        /// </summary>
        private bool isDisconnect;
        /// <summary>
        /// Keeps StartOtherMatching to one call per match. StartBattle clears it when the match is
        /// dropped.
        /// </summary>
        private bool isOnOpponentEffect;
        private float matchingTime;
        /// <summary>
        /// Seconds since StartOtherMatching, counted up inside StartBattle.
        /// </summary>
        private float matchedTime;

        FriendListItem myTeamItem;
        FriendListItem otherTeamItem;

        public PageLeagueMatchingFriendBattle(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        private DataPageLeagueMatchingFriendBattle dataPageLeagueMatchingFriendBattle { get { return lgpm.dataPageLeagueMatchingFriendBattle; } }
        private MultiplayManager mm { get { return MultiplayManager.instance; } }

        public override void Start()
        {
            base.Start();
            isInitialized = false;
        }

        public override void End()
        {
            base.End();
            // This turns off the footer collider that StartMyMatching turns on.
            cm.pageManager.dataPageCommon.FooterColliderEnable(false);
        }

        public override void Update()
        {
            base.Update();

            if (isOn)
            {
                if (isInitialized == false)
                {
                    Initialize();
                }

                if (isInitialized && isDisconnect == false)
                {
                    // チュートリアル中の説明ページが開いている場合、説明ページを閉じておく
                    if (TutorialManager.isInstance && TutorialManager.instance.IsOpenDescriptionPage())
                    {
                        // A tutorial description page is closed on every frame it is found open,
                        // before matching is polled.
                        TutorialManager.instance.tpm.OnClickDescriptionEvent();
                    }

                    UpdateMatching();
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // The team detail mode counts as this page as well, so a guest there is still polled
            // and can be sent back by the "Rpg" branch.
            return transitMode == TransitMode.League_MatchingFriendBattle
                || TransitMode.League_TeamDetailFriendBattle == transitMode;
        }

        private void Initialize()
        {
            isInitialized = true;
            isDisconnect = false;
            isOnOpponentEffect = false;
            matchingTime = 0.0f;
            matchedTime = 0.0f;

            // Snapshot of the room id at open. The host saves userInfo later only when this id has
            // changed.
            preRoomId = mpb.ed.userInfo.friendBattleRoomId;

            mpb.ed.friendListType = ExternalData.FriendListType.LeagueFriendBattleMatcing;
            // The team items are created once and reused on later opens.
            if (myTeamItem == null)
            {
                myTeamItem = ResourceManager.CreateObject<FriendListItem>(dataPageLeagueMatchingFriendBattle.friendListItemPrefab, dataPageLeagueMatchingFriendBattle.myPlayerItemAnchor);
            }
            if (otherTeamItem == null)
            {
                otherTeamItem = ResourceManager.CreateObject<FriendListItem>(dataPageLeagueMatchingFriendBattle.friendListItemPrefab, dataPageLeagueMatchingFriendBattle.otherPlayerItemAnchor);
            }

            myTeamItem.gameObject.SetActive(true);
            // The opponent's item stays hidden until UpdateMatching finds an opponent with team
            // data.
            otherTeamItem.gameObject.SetActive(false);

            // The player's own team is shown from myLeagueTeam, and SetTeamItem needs at least one
            // character in it.
            SetTeamItem(myTeamItem, mpb.ed.myLeagueTeam);
            dataPageLeagueMatchingFriendBattle.kickButton.SetActive(false);

            // The start button starts grey and unclickable for the host and hidden for the guest.
            // The label and object switches below depend on the matching mode.
            SetStartButtonState(false);
            ChangeInfoByReadyBattleAndWaiting(false);

            SetWaitingStartObject();
            SetPassWordObject();

            // For the guest, back-key callbacks are cleared; the existing comment gives
            // disconnecting as the way out.
            if (mpb.um.friendBattleMatchingMode == UIManager.FrienfBattleMatchingMode.Guest)
            {
                // 戻るキー、アンドロイドの場合はデバイスの戻るボタンを無効にする　※キャンセルしたい場合は接続を通信を切る
                mpb.sm.ClearBackKeyCallback();
            }
        }

        private void UpdateMatching()
        {
            // マルチ通信に接続しているなら継続
            if (!mpb.um.CheckConnectMulti(() => { mpb.sm.TransitTo(TransitMode.League_SelectFriendBattle); })) { isDisconnect = true; return; }

            // 接続に失敗しているなら更新しない
            if (mm.isFailed) { return; }

            // 他プレイヤー未検出中の処理
            if (mpb.um.isInRoom == false && mm.PlayerCountInRoom <= 1)
            {
                // 対戦相手が居るのに検出→未検出の状態変化した場合
                if (otherTeamItem.gameObject.activeSelf)
                {
                    otherTeamItem.gameObject.SetActive(false);
                    dataPageLeagueMatchingFriendBattle.kickButton.SetActive(false);
                    SetStartButtonState(false);
                    ChangeInfoByReadyBattleAndWaiting(false);
                    SetWaitingStartObject();

                    matchingTime = 0.0f;

                    // 接続切りダイアログ
                    if (mm.IsHost == false)
                    {
                        CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.LeagueConnectOut;

                        // The dialog starts as LeagueConnectOut. With cause None it changes only
                        // while CurrentRoom is still set, and a Kicked cause also clears
                        // friendBattleInputId.
                        switch (mm.LastLeaveCause)
                        {
                            case MultiplayClient.LeaveCause.None:
                                if (mm.CurrentRoom != null)
                                {
                                    dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom;
                                }
                                break;
                            // A leave started by this client returns without opening any dialog.
                            case MultiplayClient.LeaveCause.MySelf:
                                // 本来は回線ダイアログの呼ばれる処理なので開かないようにすること
                                return;
                            case MultiplayClient.LeaveCause.Deleted:
                                dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom;
                                break;
                            case MultiplayClient.LeaveCause.Kicked:
                                dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleDisconnectedFromOpponent;
                                mpb.ed.friendBattleInputId = string.Empty;
                                break;
                        }

                        OpenConnectOutDialog(dialogType);
                    }
                }
                // 待機状態の処理
                else
                {
                    matchingTime += Time.deltaTime;

                    // Only the Entered state triggers any work while waiting.
                    switch (mm.CurrentPlayerState)
                    {
                        case MultiplayPlayer.ActionStateCode.Entered:
                            // ホストのキー部屋生成処理
                            if (mm.IsHost && dataPageLeagueMatchingFriendBattle.passLabel.text == string.Empty)
                            {
                                cm.ConnectClose();

                                // password
                                mpb.ed.friendBattleDisplayRoomId = mpb.um.GetDisplayPW();

                                dataPageLeagueMatchingFriendBattle.passLabel.text = mpb.ed.friendBattleDisplayRoomId;

                                // ホストの場合、対戦相手の検索キーが変わったタイミングでローカル情報を保存
                                if (preRoomId != mpb.ed.userInfo.friendBattleRoomId)
                                {
                                    mpb.ed.userInfo.Save();
                                    preRoomId = mpb.ed.userInfo.friendBattleRoomId;
                                }
                            }
                            break;
                    }
                }
                return;
            }
            // 他プレイヤー検出中の処理
            else if (mpb.um.isInRoom && !otherTeamItem.gameObject.activeSelf && mpb.ed.otherLeagueTeam != null)
            {
                // 対戦相手が居るのに未検出→検出の状態変化した場合
                otherTeamItem.gameObject.SetActive(true);
                SetTeamItem(otherTeamItem, mpb.ed.otherLeagueTeam);
                // Only the host can kick the opponent.
                dataPageLeagueMatchingFriendBattle.kickButton.SetActive(mm.IsHost);
                ChangeInfoByReadyBattleAndWaiting(true);
            }

            // The sync-key logic runs only in a lobby whose name contains "_FB", once the local
            // player has reached at least the Entered state; this depends on the declared order of
            // ActionStateCode.
            if (mm.CurrentPlayerState >= MultiplayPlayer.ActionStateCode.Entered
                && mm.Client.CurrentLobby.Name.IndexOf("_FB") >= 0)
            {
                // マッチング開始していない
                if (!mpb.ed.isMatched)
                {
                    // "Rph" turns on the host's start button. On "Rpg" the guest begins matching
                    // by itself, first returning from the team detail page to the matching page;
                    // the host starts only from the start button.
                    switch (mm.LocalPlayer.SyncKey)
                    {
                        // 編成画面中
                        case "Rph":
                            if (mm.IsHost)
                            {
                                SetStartButtonState(true);
                            }
                            break;
                        // 決定へ進んだ状態
                        case "Rpg":
                            // ホストはマッチング開始ボタン押下から
                            if (!mm.IsHost)
                            {
                                if (lgpm.transitMode == TransitMode.League_TeamDetailFriendBattle)
                                {
                                    mpb.sm.TransitTo(TransitMode.League_MatchingFriendBattle);
                                }
                                // StartCoroutine runs the coroutine up to its first yield at once,
                                // so StartMyMatching has already set isMatched before this frame's
                                // check ends.
                                mpb.StartCoroutine(StartGuestMatchingCoroutine());
                            }
                            break;
                    }
                }
                // マッチング開始している
                else if (!isOnOpponentEffect && cm.IsMatchingMyTeamFinished())
                {
                    StartOtherMatching();
                }
            }
        }

        public void OcClickStartButton()
        {
            // The start button is hidden first, and only SetStartButtonState shows it again.
            dataPageLeagueMatchingFriendBattle.startButtonSprite.gameObject.SetActive(false);
            mpb.StartCoroutine(OcClickStartButtonCoroutin());
        }

        /// <summary>
        /// The host's path is a short wait, the local matching animation, an opponent-team check
        /// and the start request, and SendBattleReady runs only on an OK league status.
        /// </summary>
        public IEnumerator OcClickStartButtonCoroutin()
        {
            if (mpb.ed.isMatched) { yield break; }
            
            //黄色ボタン押下直後にレスポンス取られ、格下チームが格上チームに勝つ現象がまれに起きたため、ウエイトを入れる
            yield return new WaitForSeconds(0.1f);

            StartMyMatching();

            // This waits for this client's matching animation to finish. If the opponent's team is
            // gone by then, the battle is not requested on the server.
            while (!cm.IsMatchingMyTeamFinished()) { yield return null; }
            if (mpb.ed.otherLeagueTeam == null)
            {
                OpenConnectOutDialog(CommonManager.ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom);
                yield break;
            }

            // The host's request carries the opponent id and the stored hash. When the request
            // fails, the hash is cleared and saved so that a stale value is not sent again.
            mpb.nm.RtPvP2PracticeStartHost(
                mpb.ed.selectedCycleId,
                mpb.ed.otherLeagueTeam.playerID,
                mpb.ed.userInfo.hash,
                (Net.CommonData res) =>
                {
                    // A response with a status that is not OK does nothing further here.
                    if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
                    {
                        SendBattleReady();
                    }
                },
                () =>
                {
                    mpb.ed.userInfo.hash = string.Empty;
                    mpb.ed.userInfo.Save();
                }
            );
        }

        /// <summary>
        /// The guest's path has no opponent-team check before the request, and no failure callback
        /// is passed.
        /// </summary>
        public IEnumerator StartGuestMatchingCoroutine()
        {
            // isMatched guards against starting twice, because UpdateMatching can see "Rpg" on
            // many frames before the coroutine sets the flag in StartMyMatching.
            if (mpb.ed.isMatched) { yield break; }
            StartMyMatching();
            while (!cm.IsMatchingMyTeamFinished()) { yield return null; }

            mpb.nm.RtPvP2PracticeStartGuest(
                mpb.ed.selectedCycleId,
                (Net.CommonData res) =>
                {
                    if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) { SendBattleReady(); }
                }
            );
        }

        public void StartMyMatching()
        {
            // The mask and the footer collider are enabled here. OpenConnectOutDialog and End undo
            // them.
            dataPageLeagueMatchingFriendBattle.maskBg.enabled = true;
            cm.pageManager.dataPageCommon.FooterColliderEnable(true);
            cm.OpenLeagueMatching();
            // isMatched is set after the matching UI opens. OpenConnectOutDialog reads it to
            // decide whether the matching UI and the mask have to be closed.
            mpb.ed.isMatched = true;
        }

        private void StartOtherMatching()
        {
            isOnOpponentEffect = true;
            matchedTime = 0.0f;
            mm.StandbyToBattle();
            // matchedTime is reset just before the opponent effect starts, so StartBattle counts
            // from this point.
            OnDemandManager.OnDemand(OnDemandManager.OnDemandType.ToLeagueMatching, () =>
            {
                cm.StartLeagueMatchingEffect(StartBattle);
            });
        }

        private void SendBattleReady()
        {
            // 相手がいるか判定
            if (mm.PlayerCountInRoom <= 1)
            {
                OpenConnectOutDialog(CommonManager.ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom);
                return;
            }

            mpb.ed.opponentPlayerData = mpb.ed.GetOpponentPlayerData();
            // The two sides send different keys: the host "Rpg" and the guest "Rpr".
            // UpdateMatching reacts to "Rpg" on the guest, and SetupBattle waits for "Rpr" or
            // "Bst".
            if (mm.IsHost)
            {
                MultiplayManager.instance.Client.SetRequestSyncSingle("Rpg", MultiplayPlayer.ActionStateCode.Prepare);
            }
            else
            {
                MultiplayManager.instance.Client.SetRequestSyncSingle("Rpr", MultiplayPlayer.ActionStateCode.Prepare);
            }
        }

        private void StartBattle()
        {
            var cause = CommonManager.ConfirmDialogType.None;

            // StartBattle is passed to StartLeagueMatchingEffect as a callback, and matchedTime
            // grows by one frame's delta on each call. Once it reaches
            // LeagueTimeoutAfterMatchingSec, the match ends with a connection-out dialog before
            // the opponent check is made.
            matchedTime += Time.deltaTime;

            // Timeout is checked before the player count, so it wins even when the opponent has
            // also left. Example: with a 5 s limit at 60 frames per second, the 300th call reaches
            // it.
            if (matchedTime >= mm.LeagueTimeoutAfterMatchingSec) { cause = CommonManager.ConfirmDialogType.LeagueConnectOut; }
            else if (mm.PlayerCountInRoom <= 1) { cause = CommonManager.ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom; }

            if (cause != CommonManager.ConfirmDialogType.None)
            {
                // isOnOpponentEffect is cleared so that a later pass through UpdateMatching can
                // start the opponent effect again.
                isOnOpponentEffect = false;
                OpenConnectOutDialog(cause);
                return;
            }

            // The room name is stored before the battle setup, which ends by clearing the
            // multiplayer callback and sync state.
            mpb.ed.lastFriendBattleRoomName = mm.CurrentRoom.Name;

            mpb.StartCoroutine(SetupBattle());
        }

        /// <summary>
        /// Sequence: open the connection, wait for the battle sync key, fill in the mission
        /// settings, collect one enemy set id per map, save the interrupted-battle data, close the
        /// connection, exchange the tokkou start time, then load the battle scene.
        /// </summary>
        private IEnumerator SetupBattle()
        {
            //オンメモリで保持しているデータをローカルに保存
            //これを行っていないと通信エラーが起こった際に全データを消す際再起動ではなくOKが押せない
            cm.ConnectOpen();
            
            // ゲスト側だけ処理が進まないので1回だけ更新
            yield return null;

            // The loop waits until the local sync key becomes "Rpr" or "Bst", and gives up if the
            // opponent leaves in the meantime.
            while(mm.LocalPlayer.SyncKey != "Rpr" &&
                  mm.LocalPlayer.SyncKey != "Bst")
            {
                // 相手がいなくなったら中止
                if (mm.PlayerCountInRoom <= 1)
                {
                    // The Result variant of the opponent-left dialog is used here. Its
                    // isConnectOpen check closes the connection opened at the top of this
                    // coroutine.
                    OpenConnectOutDialog(CommonManager.ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom);
                    yield break;
                }

                yield return null;
            }

            uint missionId = mpb.ed.selectedLeagueMissionId;
            MissionInfo missionInfo = mpb.ed.GetMissionInfo(missionId);

            mpb.ed.SetMissionPlayMode(ExternalData.MissionPlayMode.FriendBattle);
            mpb.ed.battleMode = GameConfig.BattleMode.League;
            mpb.ed.missionId = missionId;
            // Sub-mission progress is reset from the mission info for this battle.
            mpb.ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(missionInfo.subMission);
            mpb.ed.userInfo.ResetCurrentTeamLuck();

            int mapCount = missionInfo.mapList.Count;
            // One id per map, in mapList order: enemySetIds[i] belongs to mapList[i].
            uint[] enemySetIds = new uint[mapCount];
            // Maps load one after another. Only the first enemy set of each map is used, so a map
            // with an empty enemySetList would throw here. _index copies the loop variable for the
            // callback.
            for (int i = 0; i < mapCount; i++)
            {
                bool wait = true;
                uint mapId = missionInfo.mapList[i];
                int _index = i;
                // The yield waits for LoadMapInfo to end, and the wait loop then holds until the
                // callback has stored the id.
                yield return mpb.StartCoroutine(ABRManager.instance.LoadMapInfo(mapId, (mi) => {
                    MapInfo mapInfo = (MapInfo)mi;
                    enemySetIds[_index] = (uint)mapInfo.enemySetList[0].enemySetId;
                    wait = false;
                }) );
                while (wait)
                {
                    yield return null;
                }
            }
            mpb.ed.userInfo.enemySets = enemySetIds;
            mpb.ed.userInfo.Save();

            BattleInterruptedData interruptedData = BattleInterruptedData.Load();
            interruptedData.useInterruption = false;
            // The host's team is recorded as the units and the guest's team as the enemies,
            // whichever side this client is on, so both clients write the same setup.
            interruptedData.startUnits = mpb.ed.GetLeagueHostTeam().teamCharacters;
            interruptedData.startEnemies = mpb.ed.GetLeagueGuestTeam().teamCharacters;
            interruptedData.map.missionId = missionId;
            // The setup is stamped with the running project version before saving.
            interruptedData.version = ProjectManager.instance.versionInfo.Version;
            interruptedData.Save();

            // This closes the connection opened at the top of the coroutine, after every save
            // above.
            cm.ConnectClose();

            // ドットガデータ送信処理
            if (mm.IsHost == false)
            {
                // The guest polls each frame until the host's start time has been received. The
                // host sends it.
                while (mpb.um.isReceiveTokkouStartTime == false) { yield return null; }
            }
            else
            {
                mpb.um.SendTokkouStartTime();
            }

            // The update callback and sync state are cleared before the scene load, so the
            // matching handlers stop running in the battle scene.
            mm.SetUpdateCallback(null);
            mm.ClearSync();

            mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
        }

        public void StopMatching()
        {
            // A stop request during team initialisation is ignored.
            if (cm.IsMatchingTeamInitializing()) { return; }

            mm.SetUpdateCallback(null);
            // The connection is stopped while the matching UI is closed and the page goes back to
            // friend battle selection, without any dialog.
            mm.ConnectStop();
            // Setting isFailed stops UpdateMatching from running again after the connection is
            // stopped.
            mm.isFailed = true;
            cm.CloseLeagueMatching();
            mpb.sm.TransitTo(TransitMode.League_SelectFriendBattle);
        }

        private void OpenConnectOutDialog(CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.LeagueConnectOut)
        {
            // The error sound plays at the configured SE volume.
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MATCHING_NG, SingleObject<ExternalData>.instance.getSEVolume);
            // A connection that is still open is closed first, and matching is torn down before
            // the dialog appears. The matching UI is closed on OK only when it was actually
            // opened.
            if (mpb.sm.isConnectOpen) { cm.ConnectClose(); }
            mm.SetUpdateCallback(null);
            mm.ConnectStop();
            mm.isFailed = true;
            // Matching is already stopped when the dialog opens, but the page changes only after
            // the player closes it.
            cm.OpenConfirmDialog(dialogType, (closeDialog) => {
                closeDialog();
                // The matching UI and the mask are closed only when StartMyMatching ran, which is
                // what isMatched records.
                if (mpb.ed.isMatched)
                {
                    cm.CloseLeagueMatching();
                    dataPageLeagueMatchingFriendBattle.maskBg.enabled = false;
                }
                mpb.sm.TransitTo(TransitMode.League_SelectFriendBattle);
            });
        }

        private void SetStartButtonState(bool isEnable)
        {
            // ホストのみマッチング開始ボタン有効
            if (mpb.um.friendBattleMatchingMode == UIManager.FrienfBattleMatchingMode.Host)
            {
                dataPageLeagueMatchingFriendBattle.startButtonSprite.gameObject.SetActive(true);

                // 有効・無効で見た目変更
                Color Color = isEnable ? Color.white : Color.gray;
                dataPageLeagueMatchingFriendBattle.startButtonSprite.color = Color;
                dataPageLeagueMatchingFriendBattle.startButtonText.color = Color;

                dataPageLeagueMatchingFriendBattle.startButtonCollider.enabled = isEnable;
            }
            else
            {
                dataPageLeagueMatchingFriendBattle.startButtonSprite.gameObject.SetActive(false);
            }
        }

        private void SetTeamItem(FriendListItem teamItem, ExternalData.LeagueTeam teamData)
        {
            // teamCharacters[0] is read without a length check, so the team must hold at least one
            // character. The list always has six slots, and missing or null characters stay null.
            FriendData teamFriendData = new FriendData(teamData.playerName, teamData.teamCharacters[0]);
            teamFriendData.player_id = teamData.playerID;
            teamFriendData.player_rank = teamData.playerRank;
            teamFriendData.rtpvp2_title_id = teamData.titleId;
            teamFriendData.rtpvp2_frame_id = teamData.frameId;

            // Always six slots: a four-member team leaves slots 4 and 5 null, and characters
            // beyond the sixth are not copied.
            teamFriendData.charas = new Net.CharaData[6];
            for (int i = 0; i < 6; i++)
            {
                if (i < teamData.teamCharacters.Length && teamData.teamCharacters[i] != null)
                {
                    teamFriendData.charas[i] = teamData.teamCharacters[i];
                }
            }

            teamItem.SetFriendState(teamFriendData);
        }

        /// <summary>
        /// 通信対戦画面の更新処理
        /// </summary>
        private void ChangeInfoByReadyBattleAndWaiting(bool _exist2Players)
        {
            // Only the host sees the attention label.
            switch (mpb.um.friendBattleMatchingMode)
            {
                // パスワード入力前
                case UIManager.FrienfBattleMatchingMode.Host:
                    dataPageLeagueMatchingFriendBattle.AttentionLabel.SetActive(true);
                    break;
                // パスワード入力後
                case UIManager.FrienfBattleMatchingMode.Guest:
                default:
                    dataPageLeagueMatchingFriendBattle.AttentionLabel.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// 通信対戦画面の更新処理
        /// </summary>
        private void SetPassWordObject()
        {
            // Only the host sees the password object.
            switch (mpb.um.friendBattleMatchingMode)
            {
                // パスワード入力前
                case UIManager.FrienfBattleMatchingMode.Host:
                    dataPageLeagueMatchingFriendBattle.passwordObject.SetActive(true);
                    break;
                // パスワード入力後
                case UIManager.FrienfBattleMatchingMode.Guest:
                default:
                    dataPageLeagueMatchingFriendBattle.passwordObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// 通信対戦画面の更新処理
        /// </summary>
        private void SetWaitingStartObject()
        {
            // Only the guest sees the waiting object. For any mode other than Host and Guest, all
            // three objects stay hidden.
            switch (mpb.um.friendBattleMatchingMode)
            {
                // パスワード入力前
                case UIManager.FrienfBattleMatchingMode.Host:
                default:
                    dataPageLeagueMatchingFriendBattle.waitingStartObject.SetActive(false);
                    break;
                // パスワード入力後
                case UIManager.FrienfBattleMatchingMode.Guest:
                    dataPageLeagueMatchingFriendBattle.waitingStartObject.SetActive(true);
                    break;
            }
        }
    }
}
