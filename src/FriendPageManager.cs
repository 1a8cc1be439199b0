/*
 * Runs the friend scene as a set of PageBase pages, each built around a root Transform and reading
 * one of the serialized data blocks declared below. The pages cover the friend, support, request,
 * accept, mail and invite lists, a friend detail view, player-ID search, helper settings, a
 * multiplayer guest room list and several confirm windows. Button handlers play a sound, open a
 * dialog through cm, and on the StatusCode passed to an nm callback either update ed and move to
 * another TransitMode or, for most unexpected codes, load the boot scene. Each page names the
 * modes that show it in isOnTransitMode and does its one-time work in Update when isOnChanged and
 * isOn are both true, so every Open method stores its arguments before calling sm.TransitTo. List
 * refreshes detour through the Friend_Reload page with the target kept in
 * ed.reloadTransitNextPage, and ed.friendListType decides what PageFriendTop fetches when it comes
 * back on.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using Net;
using ExitGames.Client.Photon.LoadBalancing;
using ExitGames.Client.MultiplayCode;

/// <summary>
/// Holds the Inspector references for every page root and data block, builds the pages in Start and
/// exposes the handlers that buttons and the nested pages call; nested pages reach these members
/// back through fpm and mpb.
/// </summary>
public class FriendPageManager : ManagerPageBase
{
    /// <summary>
    /// Each root Transform is passed to exactly one page constructor in Start, so the page built
    /// for a mode uses the root wired here.
    /// </summary>
    public Transform rootPageFriendTop;
    public Transform rootPageFriendDetail;
    public Transform rootPageFriendReload;
    public Transform rootPageFriendMultiTop;
    public Transform rootPageSearchFriend;
    public Transform rootPageHelperSetting;
    public Transform rootPageFriendConfirm;
    public Transform rootPageFriendAcceptConfirm;
    public Transform rootPageFriendRequestConfirm;
    public Transform rootPageMailDeleteConfirm;
    public Transform rootPageAcceptDeleteConfirm;
    public Transform rootPageRequestDeleteConfirm;

    public GameObject PageFriendTop_Data;
    public GameObject PageFriendDetail_Data;

    /// <summary>
    /// References are kept only for the eight pages whose Open, PageReload or ResetFavorite methods
    /// are called later; the other four pages are registered in Start and become active only
    /// through their transit modes.
    /// </summary>
    PageFriendAcceptConfirm pageFriendAcceptConfirm;
    PageFriendConfirm pageFriendConfirm;
    PageFriendDetail pageFriendDetail;
    PageFriendReload pageFriendReload;
    PageFriendRequestConfirm pageFriendRequestConfirm;
    PageMailDeleteConfirm pageMailDeleteConfirm;
    PageAcceptDeleteConfirm pageAcceptDeleteConfirm;
    PageRequestDeleteConfirm pageRequestDeleteConfirm;

    /// <summary>
    /// Shared state for the detail view. PageFriendDetail writes friendDetailData and the accept
    /// and deny handlers read it; the two name fields and openConfirmDialog carry an accept or deny
    /// result across a list reload to PageFriendTop, which shows the result dialog.
    /// </summary>
    [Serializable]
    public class DataPageFriendDetail
    {
        public Transform leagueFriendDetailAnchor;
        public GameObject leagueFriendDetailPrefab;
        /// <summary>
        /// Null until the first PageFriendDetail.Start, which instantiates the prefab under the
        /// anchor and reuses it from then on; the request, remove and favorite handlers reach the
        /// detail's buttons through this instance, so they rely on the detail page having started
        /// at least once.
        /// </summary>
        public LeagueFriendDetail leagueFriendDetail;

        public UILabel UserNameLabel;
        public UILabel UserRankLabel;
        public UILabel UserIdLabel;
        public UILabel UserLastPlayTimeLabel;
        public UISprite UserFavoriteSprite;

        /// <summary>
        /// Set by PageFriendDetail.Open or, for league matching, by its Start;
        /// OnClickFriendAcceptOk and OnClickFriendAcceptCancel send requests for this friend, so it
        /// must hold the player shown before those buttons are used.
        /// </summary>
        public FriendData friendDetailData;

        public GameObject RequestButton;
        public GameObject RemoveButton;
        public CommonButtonSetting CbsRemoveButton;
        public GameObject RequestCancelButton;
        public GameObject ReceiveCancelButton;
        public GameObject ReceiveOkButton;

        /// <summary>
        /// A non-empty name makes PageFriendTop's Accept callback show FriendAcceptOk
        /// (acceptFriendName) or FriendAcceptCancel (rejectFriendName) with that name and then set
        /// the field to null; when both are set, acceptFriendName is handled first and
        /// rejectFriendName waits for the next arrival.
        /// </summary>
        public string acceptFriendName;
        public string rejectFriendName;
        /// <summary>
        /// Set together with a name by the detail accept or deny handlers; PageFriendTop.Update
        /// clears it and reloads the Accept list only after both names are empty and
        /// cm.isOpenCommonDialogOpen is false.
        /// </summary>
        public bool openConfirmDialog;

        /// <summary>
        /// Copied into the created LeagueFriendDetail's fpm field; no code in this class assigns
        /// it, so its value comes from the serialized data.
        /// </summary>
        public FriendPageManager friendPageManager;
    }
    public DataPageFriendDetail dataPageFriendDetail;

    /// <summary>
    /// Room list widgets and filter for PageFriendMultiTop; roomIdLabel shows the saved search room
    /// ID after each setup.
    /// </summary>
    [Serializable]
    public class DataPageFriendMultiTop
    {
        public InfiniteScrollMultiRoomList roomList;
        public UILabel roomIdLabel;

        MultiMissionFilter _roomFilter;

        /// <summary>
        /// Returns the stored filter or, while the backing field is null, a new MultiMissionFilter
        /// on every access; GetRoomList reads it once into a local, so the missionId it sets and
        /// the filtering call work on the same instance.
        /// </summary>
        public MultiMissionFilter roomFilter {
            get { return _roomFilter != null ? _roomFilter : new MultiMissionFilter(); }
        }
    }
    public DataPageFriendMultiTop dataPageFriendMultiTop;

    /// <summary>
    /// Widgets that PageFriendTop hides on every arrival and then re-enables per list type: the
    /// sort controls, the count label and value, and the single bulk button matching the list.
    /// </summary>
    [Serializable]
    public class DataPageFriendTop
    {
        public InfiniteScrollFriendList friendList;

        public GameObject SortObject;
        public UILabel SortLabel;
        public CommonButtonSetting SortButtonSetting;

        public GameObject FriendInfoObject;
        public UILabel FriendInfoLabel;
        public UILabel FriendInfoValue;

        public GameObject AllRequestCancelButton;
        public GameObject AllAcceptCancelButton;
        public GameObject AllMailDeleteButton;
    }
    public DataPageFriendTop dataPageFriendTop;

    /// <summary>
    /// Prefab and anchor from which PageHelperSetting creates its UnitDetailInfo on first use.
    /// </summary>
    [Serializable]
    public class DataPageHelperSetting
    {
        public Transform unitDetailInfoAnchor;
        public GameObject unitDetailInfoPrefab;
    }
    public DataPageHelperSetting dataPageHelperSetting;

    /// <summary>
    /// Input and labels for the search page; OnChangeSerchIdText rewrites uiInputFriendId.value on
    /// each edit, and PageSearchFriend shows sampleInputLabel only while the input is empty and
    /// unfocused.
    /// </summary>
    [Serializable]
    public class DataSearchFriend
    {
        public UIInput uiInputFriendId;
        public UILabel PlayerIdLabel;
        public UILabel sampleInputLabel;
    }
    public DataSearchFriend dataSearchFriend;

    // ******************************
    // 初期化処理
    // ******************************
    public override void Awake()
    {
        base.Awake();
        SetParam(SceneList.SceneFriend);
    }
    // 初期化処理
    IEnumerator Start()
    {
        // Start is a Unity coroutine that yields one frame at a time until
        // SceneManager.isInitializeCommon is true, so no page is built and no transit happens
        // before that flag is set.
        while (!SceneManager.isInitializeCommon) { yield return null; }

        // Registers all twelve pages in this order, each receiving this manager and its own root;
        // the assignments inside the calls keep the references the handlers use later.
        pages.AddPage(new PageFriendTop(this, rootPageFriendTop));
        pages.AddPage(pageFriendDetail = new PageFriendDetail(this, rootPageFriendDetail));
        pages.AddPage(pageFriendReload = new PageFriendReload(this, rootPageFriendReload));
        pages.AddPage(new PageFriendMultiTop(this, rootPageFriendMultiTop));
        pages.AddPage(new PageSearchFriend(this, rootPageSearchFriend));
        pages.AddPage(new PageHelperSetting(this, rootPageHelperSetting));
        pages.AddPage(pageFriendConfirm = new PageFriendConfirm(this, rootPageFriendConfirm));
        pages.AddPage(pageFriendAcceptConfirm = new PageFriendAcceptConfirm(this, rootPageFriendAcceptConfirm));
        pages.AddPage(pageFriendRequestConfirm = new PageFriendRequestConfirm(this, rootPageFriendRequestConfirm));
        pages.AddPage(pageMailDeleteConfirm = new PageMailDeleteConfirm(this, rootPageMailDeleteConfirm));
        pages.AddPage(pageAcceptDeleteConfirm = new PageAcceptDeleteConfirm(this, rootPageAcceptDeleteConfirm));
        pages.AddPage(pageRequestDeleteConfirm = new PageRequestDeleteConfirm(this, rootPageRequestDeleteConfirm));
        // Set before the fade because Unity calls OnEnable ahead of Start on first activation;
        // with the flag still false then, OnEnable does nothing the first time and repeats the
        // fade-and-transit only on later re-enables.
        isStartDone = true;

        cm.SceneFadeOut(() =>
        {
            // The first page is whatever CheckStartTransitMode returns for Friend_Top and
            // ed.transitParam; isReady is raised only after that transit, inside the fade
            // callback.
            this.TransitPage(CheckStartTransitMode(TransitMode.Friend_Top, ed.transitParam));

            this.isReady = true;
        });

        yield break;
    }

    // 有効化時の処理
    void OnEnable()
    {
        // Both conditions are required: pages exist only once Start has run, and the common layer
        // must be initialized; when they hold, the same fade, transit and isReady steps as Start
        // run again.
        if (SceneManager.isInitializeCommon && isStartDone)
        {
            cm.SceneFadeOut(() =>
            {
                this.TransitPage(CheckStartTransitMode(TransitMode.Friend_Top, ed.transitParam));

                this.isReady = true;
            });
        }
    }

    // ******************************
    // ページ遷移系
    // ******************************
    // フレンド詳細画面を開く
    public void OpenFriendDetail(FriendData _friendData, PageFriendDetail.From _from)
    {
        // Delegates to PageFriendDetail.Open, which maps _from to a caller, stores the friend and
        // transits to Friend_Detail.
        pageFriendDetail.Open(_friendData, _from);
    }

    // フレンドリスト画面をリロードする
    public void OpenReloadFriendList(TransitMode _nextTransit)
    {
        // PageReload stores _nextTransit in ed.reloadTransitNextPage and transits to
        // Friend_Reload; that page clears the friend list and then moves on to the stored mode.
        pageFriendReload.PageReload(_nextTransit);
    }

    /// <summary>
    /// Refreshes the guest room list. A disconnected player is reconnected through
    /// ConnectFriendMultiGuest; otherwise the multi page's init flag is cleared and the page
    /// reloads to the mode in ed.transitParam.to.
    /// </summary>
    public void OpenReloadRoom()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
            SingleObject<ExternalData>.instance.getSEVolume);

        if (SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Disconnect)
        {
            ConnectFriendMultiGuest();
        }
        else
        {
            // Clearing this flag makes PageFriendMultiTop.Update run its setup block again once
            // the reload brings that page back on.
            um.isInitializedPageFriendMulti = false;
            pageFriendReload.PageReload((TransitMode)ed.transitParam.to);
        }
    }

    /// <summary>
    /// Hands ConnectFriendMultiGuest to cm.pageManager.OpenRoomIDSetting as its callback, so the
    /// room ID entered there goes through the same validation and connect steps.
    /// </summary>
    public void OpenRoomIDSetting()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
            SingleObject<ExternalData>.instance.getSEVolume);

        cm.pageManager.OpenRoomIDSetting(ConnectFriendMultiGuest);
    }

    /// <summary>
    /// Reads the room ID from the input window, validates it and joins as a guest. The steps stop
    /// at the first failure: a short or wrongly coded ID opens its dialog and returns, and a false
    /// from um.ConnectMultiGuest leaves the page unchanged. PageFriendMultiTop.Update also calls
    /// this when the lobby differs from the saved ID, and it reads the input window in that case
    /// too.
    /// </summary>
    void ConnectFriendMultiGuest()
    {
        string serachRoomId = cm.pageManager.dataPageRoomIDInputWindow.getInputRoomId;

        RoomSettingData multiGuest = new RoomSettingData(true
            , serachRoomId
            , false
            , string.Empty
            , string.Empty
            );

        // None means no validation problem; only shortLength and wrongCode set a dialog type, so
        // every other ValidateResult falls through to the connect steps.
        CommonManager.ConfirmDialogType type = CommonManager.ConfirmDialogType.None;

        switch (multiGuest.validateRoomId)
        {
            case RoomSettingData.ValidateResult.shortLength:
                {
                    type = CommonManager.ConfirmDialogType.MultiShortRoomId;
                    break;
                }
            case RoomSettingData.ValidateResult.wrongCode:
                {
                    type = CommonManager.ConfirmDialogType.MultiWrongRoomId;
                    break;
                }
        }

        if (type != CommonManager.ConfirmDialogType.None)
        {
            SingleObject<CommonManager>.instance.OpenConfirmDialog(type, (close) =>
            {
                close();

            });

            return;
        }

        // Saved before connecting; PageFriendMultiTop.Update compares this saved ID with the lobby
        // ID and shows it in roomIdLabel.
        ed.userInfo.searchRoomId = serachRoomId;

        // ConnectStop runs before each um.ConnectMultiGuest, so every attempt begins after
        // stopping the previous one.
        SingleObject<MultiplayManager>.instance.ConnectStop();

        if (um.ConnectMultiGuest(ed.userInfo.searchRoomId))
        {
            // On a successful connect the init flag is cleared and the page reloads to
            // ed.transitParam.to, so the room list is rebuilt for the new room.
            um.isInitializedPageFriendMulti = false;
            pageFriendReload.PageReload((TransitMode)ed.transitParam.to);
        }
    }

    // ******************************
    // 検索画面
    // ******************************
    // 検索の「検索開始」ボタンを選択した時の反応
    public void OnClickSerchStartButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
                 SingleObject<ExternalData>.instance.getSEVolume);

        // A null or empty input shows NothingSearchFriend and returns; text that still fails
        // ulong.TryParse after comma removal passes both checks and ends the method with no
        // dialog.
        if ((dataSearchFriend.uiInputFriendId.value == null) || dataSearchFriend.uiInputFriendId.value.Equals(string.Empty))
        {
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NothingSearchFriend,
                (Action closeDialog) =>
            {
                closeDialog();
            });
            return;
        }

        // Parses straight into ed.searchId after ReplaceComma; for example "123,456,789" becomes
        // 123456789. On a failed parse TryParse writes 0 and nothing else happens.
        if (ulong.TryParse(ReplaceComma(dataSearchFriend.uiInputFriendId.value), out ed.searchId))
        {
            // 自分自身はNG
            if (ed.searchId == ed.getPublicId)
            {
                // Searching one's own public ID is refused with SearchMySelf before any request
                // goes out.
                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.SearchMySelf,
                    (Action closeDialog) =>
                {
                    closeDialog();
                });
                return;
            }

            // On OK the detail page opens for ed.searchFriend with caller SerchId and
            // CommonTips.TipsStringType is set to 4; NoDataPlayerId shows NothingSearchFriend; any
            // other code shows NetworkConflict and, once closed, loads the boot scene at Boot_Top.
            nm.Search((ulong)ed.searchId, (Net.CommonData res) =>
            {
                StatusCode statusCode = (StatusCode)res.status_code;

                switch (statusCode)
                {
                    case StatusCode.OK:
                        {
                            this.OpenFriendDetail(ed.searchFriend, PageFriendDetail.From.SerchId);

                            CommonTips.TipsStringType = 4;

                            break;
                        }
                    case StatusCode.NoDataPlayerId:
                        {
                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NothingSearchFriend,
                                (Action closeDialog) =>
                            {
                                closeDialog();
                            });
                            break;
                        }
                    default:
                        {
                            cm.OpenConfirmDialog(
                                CommonManager.ConfirmDialogType.NetworkConflict,
                                (closeDialog) =>
                                {
                                    closeDialog();
                                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, 
                                        TransitMode.Boot_Top,
                                        false,
                                    false,
                                    null);
                                });
                            break;
                        }
                }
            });
        }
    }

    // プレイヤーIDコピーボタン選択時
    public void OnClickIdCopyButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
            SingleObject<ExternalData>.instance.getSEVolume);

        // Copies the public ID as plain digits without grouping commas; any exception from
        // ClipboardHelper.SetClipBoard is caught and turned into the IdCopyError dialog instead of
        // the success dialog.
        try
        {
            ClipboardHelper.SetClipBoard(ed.getPublicId.ToString());

            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.IdCopySuccess,
                (Action closeDialog) =>
            {
                closeDialog();
            });
        }
        catch
        {
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.IdCopyError,
                (Action closeDialog) =>
            {
                closeDialog();
            });
        }
    }

    // 検索IDの入力欄の値が変わった時に呼ばれる
    public void OnChangeSerchIdText()
    {
        // PC版を考慮してPasteされたことを想定し数値で無い場合はクリアする
        string inputValue = dataSearchFriend.uiInputFriendId.value;
        // Edit handler that keeps the field to digits and regroups them with commas. An empty
        // value returns at once, and only the last character is tested, so pasted text passes when
        // it ends in a digit.
        int length = inputValue.Length;

        if (length <= 0)
        {
            return;
        }

        string lastString = dataSearchFriend.uiInputFriendId.value.Substring((length - 1), 1);
        int onlyNumber;

        // A non-digit last character is dropped and the method returns without regrouping; for
        // example "12a" becomes "12" and a lone "x" becomes empty.
        if (!int.TryParse(lastString, out onlyNumber))
        {
            if (length > 1)
            {
                dataSearchFriend.uiInputFriendId.value = inputValue.Substring(0, (length - 1));
            }
            else
            {
                dataSearchFriend.uiInputFriendId.value = string.Empty;
            }

            return;
        }

        // Existing commas are removed before regrouping so repeated edits do not add separators on
        // top of old ones.
        inputValue = ReplaceComma(inputValue);

        string resultValue = string.Empty;

        // Groups from the left in threes while four or more digits remain, then appends the rest.
        // Tracing "12345678": "123," leaves "45678", "456," leaves "78", result "123,456,78";
        // "1234" gives "123,4" and "123" stays "123".
        while (true)
        {
            if (inputValue.Length >= 4)
            {
                string tmp = inputValue.Substring(0, 3);
                resultValue = resultValue + tmp + ",";
                inputValue = inputValue.Substring(3);
            }
            else
            {
                resultValue += inputValue;

                break;
            }
        }

        // The regrouped text goes back into the input; OnClickSerchStartButton strips the commas
        // again before parsing, so the grouping never reaches the search value.
        dataSearchFriend.uiInputFriendId.value = resultValue;
    }

    // フレンド申請ボタン選択時
    public void OnClickFriendRequest(FriendData _friendData)
    {
        // Sets TipsStringType to 2, then asks for confirmation with the player's name formatted
        // into the message; only the OK callback sends nm.Request, and the cancel callback just
        // closes.
        CommonTips.TipsStringType = 2;

        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
        SingleObject<ExternalData>.instance.getSEVolume);
        cm.OpenCommonFriendDialog(_friendData, ed.GetLanguageData("system_134"), string.Format(ed.GetLanguageData("system_458"), _friendData.player_name), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"),
            (Action friendDialogClose) =>
            {
                // The close action is null-checked before it is called, as in the other friend
                // dialogs in this class.
                if (friendDialogClose != null)
                {
                    friendDialogClose();
                }

                nm.Request(_friendData.player_id, (Net.CommonData res) =>
                {
                    StatusCode statusCode = (StatusCode)res.status_code;

                    switch (statusCode)
                    {
                        case StatusCode.OK:
                            {
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply,
                                    close =>
                                    {
                                        close();

                                        // tempScene.scene is compared with the league result
                                        // scene's string name; only when they match is
                                        // um.isFinishLeagueResultFriendRequest set.
                                        if (sm.tempScene.scene == SceneList.SceneLeagueResult.ToStringFromEnum())
                                        {
                                            um.isFinishLeagueResultFriendRequest = true;
                                        }

                                        // League result and match lists stay on the detail view
                                        // and only gray out its request button; the invite mail
                                        // list transits to and reloads itself; every other list
                                        // type moves to Friend_Top and reloads the Request list.
                                        if ((ed.friendListType == ExternalData.FriendListType.LeagueResultRequest) ||
                                            (ed.friendListType == ExternalData.FriendListType.LeagueRecordMatching))
                                        {
                                            dataPageFriendDetail.leagueFriendDetail.cbsRequestButton.ChangeGrayOutMode(true);
                                        }
                                        else if (ed.friendListType == ExternalData.FriendListType.FriendInviteMailList)
                                        {
                                            TransitPage(TransitMode.Friend_Top_FriendInviteMailList);

                                            OpenReloadFriendList(TransitMode.Friend_Top_FriendInviteMailList);
                                        }
                                        else
                                        {
                                            TransitPage(TransitMode.Friend_Top);

                                            OpenReloadFriendList(TransitMode.Friend_Top_Request);
                                        }
                                    }, _friendData.player_name);
                                break;
                            }
                        // Each capacity or duplicate status opens its own dialog whose close does
                        // nothing more, so the player stays on the current page with nothing
                        // reloaded.
                        case StatusCode.FullMyFriendList:
                            {
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList,
                                     (Action closeDialog) =>
                                    {
                                        closeDialog();
                                    });
                                break;
                            }
                        case StatusCode.FullMyFriendRequestList:
                            {
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList,
                                     (Action closeDialog) =>
                                    {
                                        closeDialog();
                                    });
                                break;
                            }
                        case StatusCode.FullPartnerFriendAcceptList:
                            {
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList,
                                     (Action closeDialog) =>
                                    {
                                        closeDialog();
                                    });
                                break;
                            }
                        case StatusCode.FullPartnerFriendList:
                            {
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList,
                                     (Action closeDialog) =>
                                    {
                                        closeDialog();
                                    });
                                break;
                            }
                        case StatusCode.AlreadyFriendRequest:
                            {
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendWasAlreadyRequested,
                                     (Action closeDialog) =>
                                    {
                                        closeDialog();
                                    });
                                break;
                            }
                        case StatusCode.AlreadyFriend:
                            {
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready,
                                     (Action closeDialog) =>
                                     {
                                         closeDialog();
                                     });
                                break;
                            }
                        default:
                            {
                                // Unhandled codes end in NetworkConflict and a boot scene load at
                                // Boot_Top, the same fallback as the search handler.
                                cm.OpenConfirmDialog(
                                    CommonManager.ConfirmDialogType.NetworkConflict,
                                    (closeDialog) =>
                                    {
                                        closeDialog();
                                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                            TransitMode.Boot_Top,
                                            false,
                                        false,
                                        null);
                                    });
                                break;
                            }
                    }
                });
            },
            (Action close) =>
            {
                close();
            }
            );
    }

    // フレンド申請解除ボタン選択時
    public void OnClickFriendRequestCancel()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
         SingleObject<ExternalData>.instance.getSEVolume);
        // Cancels the request to ed.selectPlayerId, sent as a one-element array with 1 as the
        // first argument of nm.Cancel; the dialog shows ed.selectFriendData, so both selections
        // have to refer to the same player.
        List<ulong> ids = new List<ulong>();
        ids.Add(ed.selectPlayerId);

        FriendData _friendData = ed.selectFriendData;
        cm.OpenCommonFriendDialog(
           _friendData,
           ed.GetLanguageData("ui_friend_0014"),
           ed.GetLanguageData("system_56"),
           ed.GetLanguageData("ui_other_0053"),  // 承認
           ed.GetLanguageData("ui_other_0052"),  // キャンセル
           (Action friendDialogClose) =>
           {
               if (friendDialogClose != null)
               {
                   friendDialogClose();
               }

               nm.Cancel(1, ids.ToArray(), (Net.CommonData res) =>
               {
                   StatusCode statusCode = (StatusCode)res.status_code;
                   switch (statusCode)
                   {
                       case StatusCode.OK:
                           {
                               // The list type is set to Request before the transit and reload
                               // because PageFriendTop chooses its fetch from friendListType; the
                               // reload goes through sm.GetNowSceneCache().friendPageManager
                               // rather than this instance.
                               ed.friendListType = ExternalData.FriendListType.Request;
                               TransitPage(TransitMode.Friend_Top);

                               sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
                               break;
                           }
                       default:
                           {
                               cm.OpenConfirmDialog(
                                   CommonManager.ConfirmDialogType.NetworkConflict,
                                   (closeDialog) =>
                                   {
                                       closeDialog();
                                       SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                           TransitMode.Boot_Top,
                                           false,
                                       false,
                                       null);
                                   });
                               break;
                           }
                   }
               });
           },
           (Action friendDialogClose) =>
           {
               if (friendDialogClose != null)
               {
                   friendDialogClose();
               }
           });
    }

    // フレンド削除ボタン選択時
    public void OnClickFriendDelete()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
            SingleObject<ExternalData>.instance.getSEVolume);

        string title = ed.GetLanguageData("system_123");
        string talk = ed.GetLanguageData("system_59");
        // The dialog shows the friend looked up by ed.selectPlayerId, and nm.FriendDelete is sent
        // for that same ID.
        FriendData _friendData = ed.GetFriendData(ed.selectPlayerId);
        cm.OpenCommonFriendDialog(
           _friendData,
           title, 
           talk,
           ed.GetLanguageData("ui_other_0053"),  // 承認
           ed.GetLanguageData("ui_other_0052"),  // キャンセル
           (Action friendDialogClose) =>
           {
               if (friendDialogClose != null)
               {
                   friendDialogClose();
               }

               nm.FriendDelete(ed.selectPlayerId, (Net.CommonData res) =>
               {
                   StatusCode statusCode = (StatusCode)res.status_code;

                   switch (statusCode)
                   {
                       case StatusCode.OK:
                           {

                               // When ed._friendListType is List the whole friend scene reloads at
                               // Friend_Top; any other list stays on the league detail and swaps
                               // its buttons so remove is hidden and request is shown.
                               if (ed._friendListType == ExternalData.FriendListType.List)
                               {
                                   SceneManager.instance.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top, false, false, null);
                               }
                               else
                               {
                                   dataPageFriendDetail.leagueFriendDetail.removeButton.SetActive(false);
                                   dataPageFriendDetail.leagueFriendDetail.requestButton.SetActive(true);
                                   dataPageFriendDetail.leagueFriendDetail.userFavoriteSprite.gameObject.SetActive(false);       // フレンド状態／解除状態に関わらずお気に入りの星マークは非表示
                               }

                               break;
                           }
                       default:
                           {
                               cm.OpenConfirmDialog(
                                   CommonManager.ConfirmDialogType.NetworkConflict,
                                   (closeDialog) =>
                                   {
                                       closeDialog();
                                       SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                           TransitMode.Boot_Top,
                                           false,
                                       false,
                                       null);
                                   });
                               break;
                           }
                   }
               });
           },
           (Action friendDialogClose) =>
           {
               if (friendDialogClose != null)
               {
                   friendDialogClose();
               }
           });
    }

    // フレンドお気に入り切り替え
    public void OnClickFriendFavorite()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
            SingleObject<ExternalData>.instance.getSEVolume);

        // お気に入りへの切り替え
        FriendData friend = ed.GetFriendData(ed.selectPlayerId);

        // The value sent is picked from the current flag, 1 when it is 0 and 2 otherwise; the
        // local flag changes only after NetworkManager.IsConflictResponseOk accepts the response,
        // so a rejected call leaves the favorite mark as it was.
        ushort value = (friend.favorite_flag == 0) ? (ushort)1 : (ushort)2;
        nm.FriendFavorite(value, ed.selectPlayerId, (Net.CommonData res) =>
        {
            StatusCode statusCode = (StatusCode)res.status_code;

            if (NetworkManager.IsConflictResponseOk(statusCode))
            {
                // Turns 0 into 1 and any non-zero value into 0, writes the friend back with
                // ed.SetFriendData and redraws the detail's favorite button.
                friend.favorite_flag = (friend.favorite_flag == 0) ? ((byte)1) : ((byte)0);// お気に入り設定・解除
                ed.SetFriendData(friend);
                pageFriendDetail.ResetFavorite();
            }
        });
    }

    // 受信承認削除の「取消し」ボタンを選択した時
    public void OnClickFriendAcceptCancel()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO,
        SingleObject<ExternalData>.instance.getSEVolume);

        // Denies the request from the friend on the detail page; this handler plays
        // SE_CANCEL_AUDIO, while the other handlers here play SE_SELECT.
        FriendData friend = dataPageFriendDetail.friendDetailData;
        List<ulong> ids = new List<ulong>();
        ids.Add(friend.player_id);

        cm.OpenCommonFriendDialog(
            friend,
            ed.GetLanguageData("system_455"),
            ed.GetLanguageData("system_499"),
            ed.GetLanguageData("ui_other_0053"),
            ed.GetLanguageData("ui_other_0052"),
            // ＯＫを押した時　
            delegate (Action friendDialogClose)
            {
                if (friendDialogClose != null)
                {
                    friendDialogClose();
                }

                ed.nm.Deny(ids.ToArray(), (Net.CommonData res) =>
                {
                    StatusCode statusCode = (StatusCode)res.status_code;

                    switch (statusCode)
                    {
                        case StatusCode.OK:
                            {
                                // No result dialog opens here: the name and openConfirmDialog are
                                // stored and the Accept list reloads, and PageFriendTop's Accept
                                // callback then shows FriendAcceptCancel with this name and clears
                                // it.
                                dataPageFriendDetail.rejectFriendName = friend.player_name;
                                dataPageFriendDetail.openConfirmDialog = true;

                                // ダイアログを表示するためにヘッダーの位置と表示位置を変更
                                ed.friendListType = ExternalData.FriendListType.Accept;
                                sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);
                                break;
                            }
                        default:
                            {
                                cm.OpenConfirmDialog(
                                    CommonManager.ConfirmDialogType.NetworkConflict,
                                    (closeDialog) =>
                                    {
                                        closeDialog();
                                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                            TransitMode.Boot_Top,
                                            false,
                                        false,
                                        null);
                                    });
                                break;
                            }
                    }
                });
            },
            // キャンセルを押した時
            (Action friendDialogClose) =>
            {
                if (friendDialogClose != null)
                {
                    friendDialogClose();
                }
            });
    }

    // 受信承認削除の「OK」ボタンを選択した時
    public void OnClickFriendAcceptOk()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
            SingleObject<ExternalData>.instance.getSEVolume);

        // Accepts the request from the friend on the detail page; on success it stores the name
        // and reloads the Accept list, the same hand-off the deny handler uses.
        FriendData friend = dataPageFriendDetail.friendDetailData;

        cm.OpenCommonFriendDialog(
            friend,
            ed.GetLanguageData("system_449"),
            ed.GetLanguageData("system_450"),
            ed.GetLanguageData("ui_other_0053"),
            ed.GetLanguageData("ui_other_0052"),
            // ＯＫを押した時　
            delegate (Action friendDialogClose)
            {
                if (friendDialogClose != null)
                {
                    friendDialogClose();
                }
                ed.nm.Accept(friend.player_id, (Net.CommonData res) =>
                {
                    StatusCode statusCode = (StatusCode)res.status_code;

                    switch (statusCode)
                    {
                        case StatusCode.FullMyFriendList:    // 自分のフレンドリストがいっぱいの場合は購入画面へ
                            {
                                // A full friend list offers a purchase: Yes loads the shop scene
                                // at Shop_JewellPurchase, No sets the Accept type and returns to
                                // Friend_Top.
                                cm.OpenCommonDialog(CommonManager.CommonDialogType.FullMyFriendListPurchase,
                                    (Action closeDialogYes) =>
                                    {
                                        closeDialogYes();
                                        sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_JewellPurchase, false, false, null);
                                    },
                                    (Action closeDialogNo) =>
                                    {
                                        closeDialogNo();

                                        ed.friendListType = ExternalData.FriendListType.Accept;
                                        sm.GetNowSceneCache().TransitPage(TransitMode.Friend_Top);
                                    });
                                break;
                            }
                        case StatusCode.OK:
                            {
                                dataPageFriendDetail.acceptFriendName = friend.player_name;
                                dataPageFriendDetail.openConfirmDialog = true;

                                // ダイアログを表示するためにヘッダーの位置と表示位置を変更
                                ed.friendListType = ExternalData.FriendListType.Accept;
                                sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);
                                break;
                            }
                        // These two codes end the callback with no dialog and no transit, so the
                        // detail page stays as it is.
                        case StatusCode.FullMyFriendRequestList:
                        case StatusCode.FullPartnerFriendAcceptList:
                            {

                                break;
                            }

                        case StatusCode.FullPartnerFriendList:
                            {
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList,
                                    (Action closeDialog) =>
                                {
                                    closeDialog();
                                });
                                break;
                            }
                        default:
                            {
                                cm.OpenConfirmDialog(
                                    CommonManager.ConfirmDialogType.NetworkConflict,
                                    (closeDialog) =>
                                    {
                                        closeDialog();
                                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                            TransitMode.Boot_Top,
                                            false,
                                        false,
                                        null);
                                    });
                                break;
                            }
                    }
                });
            },
            // キャンセルを押した時
            (Action friendDialogClose) =>
            {
                if (friendDialogClose != null)
                {
                    friendDialogClose();
                }
            });
    }

    // お気に入りに追加するボタンを選択した時
    public void OnClickFriendFavoriteOnOK()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
         SingleObject<ExternalData>.instance.getSEVolume);

        // Sends nothing over the network; it switches friendListType to List and transits to
        // Friend_Top, where PageFriendTop refetches the friend list. OnClickFriendFavoriteOnOff
        // below runs the same steps.
        ed.friendListType = ExternalData.FriendListType.List;
        TransitPage(TransitMode.Friend_Top);
    }

    // お気に入りから削除するボタンを選択した時
    public void OnClickFriendFavoriteOnOff()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
        SingleObject<ExternalData>.instance.getSEVolume);

        ed.friendListType = ExternalData.FriendListType.List;
        TransitPage(TransitMode.Friend_Top);
    }

    // 一括受信削除の「取消し」ボタンを選択した時
    public void OnClickAcceptOK()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
           SingleObject<ExternalData>.instance.getSEVolume);
        // Sets the Accept list type and transits to Friend_Menu_Top; OnClickAcceptCancel below
        // performs exactly the same steps.
        ed.friendListType = ExternalData.FriendListType.Accept;
        this.TransitPage(TransitMode.Friend_Menu_Top);
    }

    // 一括受信削除の「OK」ボタンを選択した時
    public void OnClickAcceptCancel()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
            SingleObject<ExternalData>.instance.getSEVolume);
        ed.friendListType = ExternalData.FriendListType.Accept;
        this.TransitPage(TransitMode.Friend_Menu_Top);
    }

    // フレンド決定時ソートへ戻る
    public void OnClickSortButton()
    {
        // Registers SortEnterCallback with cm.OpenSortFilterWindow; the sort or filter is applied
        // in that callback, not here.
        cm.OpenSortFilterWindow(SortEnterCallback);
    }

    public void SortEnterCallback()
    {
        // Applies whatever ed.sortFilterState holds: sortOrFilter 0 is a sort that reorders the
        // list and relabels the type and order buttons, and any other value builds a UnitFilter
        // and filters the list instead.
        InfiniteScrollItemBase.SFState state = ed.sortFilterState;

        if (state.data.sortOrFilter == 0)   // ソート表示中
        {
            dataPageFriendTop.friendList.ListSort((InfiniteScrollItemBase.SortType)state.data.sortType, (InfiniteScrollItemBase.SortOrder)state.data.sortOrder);
            dataPageFriendTop.SortLabel.text = ed.GetLanguageData(ExternalData.sortTypeStrings[(InfiniteScrollItemBase.SortType)state.data.sortType].buttonString);
            dataPageFriendTop.SortButtonSetting.SetLabelText(ed.GetLanguageData(ExternalData.sortOrderStrings[(InfiniteScrollItemBase.SortOrder)state.data.sortOrder]));
        }
        else
        {                                   // フィルター表示中
            UnitFilter filter = state.getFilter();
            dataPageFriendTop.friendList.ListFilter(filter);
        }

        // Keep is called on the state in both branches, then ed.userInfo.Save persists the user
        // info, so the chosen sort or filter and the save happen together.
        state.Keep();

        // フレンド管理者情報のセーブ
        ed.userInfo.Save();
    }
    // 全受信削除ボタンを選択した時
    public void OnClickAllRequestCancelButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
            SingleObject<ExternalData>.instance.getSEVolume);

        // Plays the select sound, then opens the bulk request cancel confirm with
        // Friend_Top_Request as the mode its No path reloads.
        OpenRequestDeleteConfirmWindow();
    }

    // 全受信削除ボタンを選択した時
    public void OnClickAllAcceptCancelButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
            SingleObject<ExternalData>.instance.getSEVolume);

        // Plays the select sound, then opens the bulk deny confirm with Friend_Top_Accept as the
        // mode its No path reloads.
        OpenAcceptDeleteConfirmWindow();
    }

    // 全メールを削除するボタンを選択した時
    public void OnClickAllMailDeleteButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
            SingleObject<ExternalData>.instance.getSEVolume);

        // Plays the select sound, then opens the bulk mail delete confirm.
        OpenMailDeleteConfirmWindow();
    }

    // 支援キャラ選択ボタン選択時
    public void OnClickHelperSelect()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,
            SingleObject<ExternalData>.instance.getSEVolume);

        // The unit scene opens at Unit_HelperSelect when ed.transitParam.to equals Unit_Top, and
        // at Unit_HelperSelect_Location for any other value.
        if (ed.transitParam.to == (uint)TransitMode.Unit_Top)
        {
            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnit, TransitMode.Unit_HelperSelect,
                false, false, null);
        }
        else
        {
            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnit, TransitMode.Unit_HelperSelect_Location,
                false, false, null);
        }
    }

    // ******************************
    // ページ処理
    // ******************************
    // フレンド自身のパーソナルウィンドウを開く
    public void OpenFriendConfirmWindow(FriendListItem _friendListItem, bool _isOK)
    {
        // Stores isOK and transits to Friend_FriendConfirm; PageFriendTop also counts as on for
        // that mode while the list type is List.
        pageFriendConfirm.Open(_friendListItem, _isOK);
    }

    // フレンドの受信承認削除の削除ウィンドウを開く
    public void OpenFriendAcceptConfirmWindow(FriendListItem _friendListItem, bool _isOK)
    {
        // Stores the row and isOK; PageFriendAcceptConfirm then accepts (true) or denies (false)
        // that row's friend.
        pageFriendAcceptConfirm.Open(_friendListItem, _isOK);
    }

    // フレンドの受信承認削除の追加ウィンドウを開く
    public void OpenFriendRequestConfirmWindow(FriendListItem _friendListItem, bool _isOK)
    {
        // Stores the row and isOK; PageFriendRequestConfirm then sends a request (true) or cancels
        // one (false) for that row's friend.
        pageFriendRequestConfirm.Open(_friendListItem, _isOK);
    }

    // メール削除ウィンドウを開く
    public void OpenMailDeleteConfirmWindow()
    {
        // Transits to the mail delete confirm; its No path returns to Friend_Top_MailBox.
        pageMailDeleteConfirm.Open(TransitMode.MailBox_Top);
    }

    // リクエスト削除削除ウィンドウを開く
    public void OpenRequestDeleteConfirmWindow()
    {
        pageRequestDeleteConfirm.Open(TransitMode.Friend_Top_Request);
    }

    // アクセプト削除ウィンドウを開く
    public void OpenAcceptDeleteConfirmWindow()
    {
        pageAcceptDeleteConfirm.Open(TransitMode.Friend_Top_Accept);
    }

    // ページをリロードする
    public void ReloadFriendList(TransitMode _nextMode)
    {
        // Same effect as OpenReloadFriendList; the nested pages call this one through fpm.
        pageFriendReload.PageReload(_nextMode);
    }

    /// <summary>
    /// Removes every comma, for example "1,234,567" becomes "1234567"; a null str would throw a
    /// NullReferenceException from Replace, and both callers read the value before passing it.
    /// </summary>
    private static string ReplaceComma(string str)
    {
        return str.Replace(",", string.Empty);
    }

    /// <summary>
    /// Bulk deny of all received requests. Open stores the mode to return to and transits to
    /// Friend_AcceptDeleteConfirm, and Update shows the confirm dialog when the page comes on.
    /// </summary>
    [Serializable]
    public class PageAcceptDeleteConfirm : PageBase
    {
        /// <summary>
        /// Mode the No path reloads to; only Open assigns it.
        /// </summary>
        TransitMode beforeTransitMode;
        public PageAcceptDeleteConfirm(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }


        // ******************************
        // virtual
        // ******************************
        // 初期化処理
        public override void Start()
        {
            base.Start();
        }

        // 以下、個別処理
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // An empty ID list shows GameDataUpdate, whose OK loads the boot scene at Boot_Top
                // before closing the dialog, so no deny request is sent.
                List<ulong> ids = mpb.ed.getAcceptFriendIdList;
                if (ids.Count < 1)
                {
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate,
                        delegate (Action closeDialogOK)
                        {
                            mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                            closeDialogOK();
                        }
                    );
                    return;
                }

                cm.OpenCommonDialog(CommonManager.CommonDialogType.AcceptAllRemoveConfirm,
                    (Action closeDialogYes) =>
                    {
                        // Yes sends every ID in a single nm.Deny call; on OK the Accept list type
                        // is set and the Accept list reloads.
                        mpb.nm.Deny(ids.ToArray(), (Net.CommonData res) =>
                        {
                            StatusCode statusCode = (StatusCode)res.status_code;
                            switch (statusCode)
                            {
                                case StatusCode.OK:
                                    {

                                        mpb.ed.friendListType = ExternalData.FriendListType.Accept;
                                        mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);
                                        break;
                                    }
                                default:
                                    {
                                        cm.OpenConfirmDialog(
                                            CommonManager.ConfirmDialogType.NetworkConflict,
                                            (closeDialog) =>
                                            {
                                                closeDialog();
                                                SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                                    TransitMode.Boot_Top,
                                                    false,
                                                false,
                                                null);
                                            });
                                        break;
                                    }
                            }
                        });
                    },
                    (Action closeDialogNo) =>
                    {
                        closeDialogNo();

                        // No closes the dialog and reloads to beforeTransitMode, which
                        // OpenAcceptDeleteConfirmWindow sets to Friend_Top_Accept.
                        fpm.ReloadFriendList(beforeTransitMode);
                    });
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.Friend_AcceptDeleteConfirm == transitMode);
        }

        /// <summary>
        /// The return mode is stored before the transit so the No path can read it.
        /// </summary>
        public void Open( TransitMode _beforeTransitMode)
        {
            this.beforeTransitMode = _beforeTransitMode;
            mpb.sm.TransitTo(TransitMode.Friend_AcceptDeleteConfirm);
        }
    }

    /// <summary>
    /// Single accept or deny started from a list row. Open stores the row and isOK and transits to
    /// Friend_AcceptConfirm; Update then opens one of two friend dialogs for that row's friend.
    /// </summary>
    [Serializable]
    public class PageFriendAcceptConfirm : PageBase
    {
        bool isOK;
        FriendListItem friendListItem;
        public PageFriendAcceptConfirm(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }


        // ******************************
        // virtual
        // ******************************
        // 初期化処理
        public override void Start()
        {
            base.Start();
        }

        // 以下、個別処理
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // friendListItem must be set by Open before the page comes on; a null item would
                // throw here.
                FriendData friend = this.friendListItem.friendData;
                if (isOK)
                {
                    cm.OpenCommonFriendDialog(friend, mpb.ed.GetLanguageData("system_449"), mpb.ed.GetLanguageData("system_450"), mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"),
                        delegate(Action friendDialogClose)
                        {
                            if (friendDialogClose != null)
                            {
                                friendDialogClose();
                            }

                            // Results mirror OnClickFriendAcceptOk with differences: OK shows
                            // FriendAcceptOk at once with the name and reloads after it closes,
                            // the purchase path loads Shop_FriendListExtend, and
                            // FullPartnerFriendList reloads the friend scene at Friend_Top_Accept.
                            mpb.ed.nm.Accept(friend.player_id, (Net.CommonData res) =>
                            {
                            StatusCode statusCode = (StatusCode)res.status_code;

                            switch (statusCode)
                            {
                                case StatusCode.FullMyFriendList:    // 自分のフレンドリストがいっぱいの場合は購入画面へ
                                    {
                                        cm.OpenCommonDialog(CommonManager.CommonDialogType.FullMyFriendListPurchase,
                                                (Action closeDialogYes) =>
                                                {
                                                    closeDialogYes();
                                                    mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_FriendListExtend);
                                                },
                                                (Action closeDialogNo) =>
                                                {
                                                    closeDialogNo();

                                                    mpb.ed.friendListType = ExternalData.FriendListType.Accept;
                                                    mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);
                                                });
                                        break;
                                    }
                                case StatusCode.OK:
                                    {
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAcceptOk,
                                            (Action closeDialogOK) =>
                                            {
                                                closeDialogOK();

                                                mpb.ed.friendListType = ExternalData.FriendListType.Accept;
                                                mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);

                                            }, friend.player_name);
                                        break;
                                    }
                                case StatusCode.FullMyFriendRequestList:
                                case StatusCode.FullPartnerFriendAcceptList:
                                    {

                                        break;
                                    }

                                case StatusCode.FullPartnerFriendList:
                                    {
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList,
                                            (Action closeDialog) =>
                                            {
                                                SceneManager.instance.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_Accept);
                                                closeDialog();
                                            });
                                        break;
                                    }
                                default:
                                    {
                                        cm.OpenConfirmDialog(
                                            CommonManager.ConfirmDialogType.NetworkConflict,
                                            (closeDialog) =>
                                            {
                                                closeDialog();
                                                SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                                    TransitMode.Boot_Top,
                                                    false,
                                                false,
                                                null);
                                            });
                                        break;
                                    }
                            }
                            });
                        },
                        delegate(Action friendDialogClose)
                        {
                            if (friendDialogClose != null)
                            {
                                friendDialogClose();
                            }
                            // Cancelling either dialog reloads the Accept list instead of only
                            // closing, so the list page comes back on.
                            fpm.ReloadFriendList(TransitMode.Friend_Top_Accept);
                        }, false);
                }
                else
                {
                    // The single player ID goes into a list because nm.Deny takes an array, the
                    // same call the bulk deny uses.
                    List<ulong> ids = new List<ulong>();
                    ids.Add(friend.player_id);

                    cm.OpenCommonFriendDialog(friend, mpb.ed.GetLanguageData("system_455"), mpb.ed.GetLanguageData("system_499"), mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"),
                        delegate(Action friendDialogClose)
                        {
                            if (friendDialogClose != null)
                            {
                                friendDialogClose();
                            }

                            mpb.ed.nm.Deny(ids.ToArray(), (Net.CommonData res) =>
                            {
                            StatusCode statusCode = (StatusCode)res.status_code;

                            switch (statusCode)
                            {
                                case StatusCode.OK:
                                    {
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAcceptCancel,
                                    (Action closeDialogOK) =>
                                    {
                                        closeDialogOK();

                                        mpb.ed.friendListType = ExternalData.FriendListType.Accept;
                                        mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);

                                    }, friend.player_name);
                                        break;
                                    }
                                default:
                                    {
                                        cm.OpenConfirmDialog(
                                            CommonManager.ConfirmDialogType.NetworkConflict,
                                            (closeDialog) =>
                                            {
                                                closeDialog();
                                                SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                                    TransitMode.Boot_Top,
                                                    false,
                                                false,
                                                null);
                                            });
                                        break;
                                    }
                            }
                            });
                        },
                        delegate (Action friendDialogClose)
                        {
                            if (friendDialogClose != null)
                            {
                                friendDialogClose();
                            }
                            fpm.ReloadFriendList(TransitMode.Friend_Top_Accept);
                        }, false);
                }
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.Friend_AcceptConfirm == transitMode);
        }

        /// <summary>
        /// Both values are stored before the transit so Update can read them when the page comes
        /// on.
        /// </summary>
        public void Open(FriendListItem _friendListItem, bool _isOK)
        {
            this.isOK = _isOK;
            this.friendListItem = _friendListItem;
            mpb.sm.TransitTo(TransitMode.Friend_AcceptConfirm);
        }
    }

    /// <summary>
    /// Open records isOK and transits to Friend_FriendConfirm; PageFriendTop also counts as on for
    /// that mode while the list type is List.
    /// </summary>
    [Serializable]
    public class PageFriendConfirm : PageBase
    {
        bool isOK;
        public PageFriendConfirm(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }


        // ******************************
        // virtual
        // ******************************
        // 初期化処理
        public override void Start()
        {
            base.Start();
        }

        // 以下、個別処理
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                if (isOK)
                {

                }
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.Friend_FriendConfirm == transitMode);
        }
        public void Open(FriendListItem _friendListItem, bool _isOK)
        {
            this.isOK = _isOK;
            mpb.sm.TransitTo(TransitMode.Friend_FriendConfirm);
        }
    }

    /// <summary>
    /// Shows one player's details through a LeagueFriendDetail instance. Open maps the From value
    /// to a LeagueFriendDetail.Caller and stores the data before transiting, and Start reads both,
    /// creates the view once and fills it.
    /// </summary>
    [Serializable]
    public class PageFriendDetail : PageBase
    {
        /// <summary>
        /// Each value maps one-to-one to a LeagueFriendDetail.Caller in Open.
        /// </summary>
        public enum From
        {
            FriendList,		// フレンドリスト
            SerchId,		// 他者ID検索
            AcceptList,		// 受信リスト
            RequestList,	// 送信リスト
        }

        From from;
        /// <summary>
        /// Keeps its default value until Open or the league matching branch of Start assigns it.
        /// </summary>
        LeagueFriendDetail.Caller caller;

        public PageFriendDetail(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        /// <summary>
        /// Reads the manager's serialized detail block on each access, so this page and the outer
        /// handlers share one object.
        /// </summary>
        DataPageFriendDetail _dataPageFriendDetail { get { return fpm.dataPageFriendDetail; } }

        // 初期化処理
        public override void Start()
        {
            base.Start();

            // Only LeagueRecordMatching is special-cased. When the previous scene is not the
            // friend menu, the detail shows ed.selectFriendData with caller MatchingList and tips
            // type 5; in every LeagueRecordMatching case ed.searchFriend is then replaced with
            // ed.selectFriendData.
            switch (mpb.ed.friendListType)
            {
                case ExternalData.FriendListType.LeagueRecordMatching:
                    {
                        if (SingleObject<SceneManager>.instance.tempScene.scene.CompareTo(SceneList.SceneFriendMenu.ToStringFromEnum()) != 0)
                        {
                            _dataPageFriendDetail.friendDetailData = mpb.ed.selectFriendData;
                            caller = LeagueFriendDetail.Caller.MatchingList;
                            CommonTips.TipsStringType = 5;
                            cm.SetCommonTips();
                        }

                        // 検索用ペア情報をおき換える
                        mpb.ed.searchFriend = mpb.ed.selectFriendData;

                        break;
                    }
            }

            // The LeagueFriendDetail is instantiated once; later visits reuse it and only call
            // SetFriendDetail again.
            if (_dataPageFriendDetail.leagueFriendDetail == null)
            {
                _dataPageFriendDetail.leagueFriendDetail = ResourceManager.CreateObject<LeagueFriendDetail>(_dataPageFriendDetail.leagueFriendDetailPrefab, _dataPageFriendDetail.leagueFriendDetailAnchor);
                _dataPageFriendDetail.leagueFriendDetail.fpm = _dataPageFriendDetail.friendPageManager;
            }

            _dataPageFriendDetail.leagueFriendDetail.SetFriendDetail(_dataPageFriendDetail.friendDetailData, caller);
        }

        // 以下、個別処理
        public override void Update()
        {
            base.Update();

        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.Friend_Detail == transitMode);
        }

        // 個別のメソッド
        public void Open(FriendData friendData, PageFriendDetail.From from)
        {
            // This local shadows the field and is copied into this.caller after the switch; values
            // outside the enum fall back to FriendList.
            LeagueFriendDetail.Caller caller;
            switch (from)
            {
                case From.FriendList:
                    caller = LeagueFriendDetail.Caller.FriendList;
                    break;
                case From.SerchId:
                    caller = LeagueFriendDetail.Caller.SerchId;
                    break;
                case From.AcceptList:
                    caller = LeagueFriendDetail.Caller.AcceptList;
                    break;
                case From.RequestList:
                    caller = LeagueFriendDetail.Caller.RequestList;
                    break;
                default:
                    caller = LeagueFriendDetail.Caller.FriendList;
                    break;
            }
            _dataPageFriendDetail.friendDetailData = friendData;
            this.caller = caller;

            // Data and caller are stored before TransitTo, so Start finds both already in place.
            mpb.sm.TransitTo(TransitMode.Friend_Detail);
        }

        public void ResetFavorite()
        {
            // Redraws the favorite button after OnClickFriendFavorite has stored the new flag.
            _dataPageFriendDetail.leagueFriendDetail.ResetFavoriteButton();
        }
    }

    /// <summary>
    /// Guest room list for multiplayer. Update runs a setup block when the page comes on while
    /// um.isInitializedPageFriendMulti is false, then polls every frame through UpdateMulti until
    /// toExitPage is set.
    /// </summary>
    [Serializable]
    public class PageFriendMultiTop : PageBase
    {
        /// <summary>
        /// isInitList turns true once a room list has been built; before that the lobby states
        /// build one, afterwards they check the leave cause. startListNo is the index where the
        /// next page of rooms begins, -1 until first computed.
        /// </summary>
        private bool isInitList = false;
        private bool toExitPage = false;
        private int startListNo = -1;

        public PageFriendMultiTop(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        FriendPageManager.DataPageFriendMultiTop pageFriendMultiTop { get { return fpm.dataPageFriendMultiTop; } }

        // ******************************
        // virtual
        // ******************************
        // 初期化処理
        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();

            // Hides the room list's scroll bar when the page ends; SetScrollRoomList shows it
            // again only for a non-empty list.
            pageFriendMultiTop.roomList.SetActiveScrollBar(false);
        }

        // 以下、個別処理
        public override void Update()
        {
            base.Update();

            // The init flag lives in um, so OpenReloadRoom and ConnectFriendMultiGuest can force
            // this block to run again by clearing it.
            if (isOnChanged && isOn && (!fpm.um.isInitializedPageFriendMulti))
            {
                // Clears the failure flag and both local flags, then empties the list through
                // Initialize(null) before any rooms arrive.
                SingleObject<MultiplayManager>.instance.isFailed = false;
                fpm.um.isInitializedPageFriendMulti = true;
                isInitList = false;
                toExitPage = false;

                // Scroll Listの初期化の開始
                pageFriendMultiTop.roomList.Initialize(null);

                // マルチルームデータを再取得してRoomIdを更新する処理を追加(バグ対応)
                string searchRoomId = fpm.ed.userInfo.searchRoomId;
                // A null or empty saved ID shows as "-".
                pageFriendMultiTop.roomIdLabel.text = string.IsNullOrEmpty(searchRoomId)
                    ? "-" : searchRoomId;

                // A lobby ID that starts with "_" counts as no room: "_x" becomes empty, while
                // "abc" (IndexOf -1) or "a_b" (IndexOf 1) is used as is. When the result differs
                // from the saved search ID, the guest connection is made again.
                string connectRoomId = SingleObject<MultiplayManager>.instance.LobbyId.IndexOf("_") != 0
                    ? SingleObject<MultiplayManager>.instance.LobbyId : string.Empty;

                if (connectRoomId != searchRoomId)
                {
                    fpm.ConnectFriendMultiGuest();
                }
            }

            // Polling runs on every frame after setup until toExitPage is set or the init flag is
            // cleared again.
            if ((!toExitPage) && (fpm.um.isInitializedPageFriendMulti))
            {
                this.UpdateMulti();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (transitMode == TransitMode.Friend_MultiTop || TransitMode.Friend_MultiTop_mode == transitMode);
        }

        public void UpdateMulti()
        {
            // Room polling applies only while the transit target is one of the two guest room
            // lists. Any other target leaves the page idle.
            if (this.fpm.ed.transitParam.to == (uint)TransitMode.Friend_MultiTop_mode ||
                this.fpm.ed.transitParam.to == (uint)TransitMode.Friend_MultiTop)
            {

                // A false from um.CheckConnectMulti stops polling for this page until the next
                // setup; SetScrollRoomList is passed in as its callback.
                if (!this.mpb.um.CheckConnectMulti(() => this.SetScrollRoomList(), false))
                {
                    this.toExitPage = true;
                    return;
                }

                // While isFailed is set the frame is skipped; SetScrollRoomList shows an empty
                // list when the room check fails with isFailed set.
                if (SingleObject<MultiplayManager>.instance.isFailed)
                {
                    return;
                }

                // In Entering or InLobby the page stays: before the first list it builds one,
                // afterwards it reads and resets the leave cause, and only Deleted, WrongPass,
                // Full or NotExist go to um.FailedJoinRoom with SetScrollRoomList as the
                // follow-up.
                switch (SingleObject<MultiplayManager>.instance.CurrentPlayerState)
                {
                    case MultiplayPlayer.ActionStateCode.Entering:
                    case MultiplayPlayer.ActionStateCode.InLobby:
                    {
                        if (this.isInitList)
                        {
                            var cause = SingleObject<MultiplayManager>.instance.GetAndResetLeaveCause();

                            switch (cause)
                            {
                                case MultiplayClient.LeaveCause.Deleted:
                                case MultiplayClient.LeaveCause.WrongPass:
                                case MultiplayClient.LeaveCause.Full:
                                case MultiplayClient.LeaveCause.NotExist:
                                    this.mpb.um.FailedJoinRoom(cause, this.SetScrollRoomList);
                                    break;
                            }
                        }
                        else
                        {
                            this.SetScrollRoomList();
                        }
                    }
                    return;
                }

                // The play-mode room list goes to the play-mode guest standby, the other to the
                // plain guest standby (the reverse of SceneLabelContentsData's back targets).
                if (this.mpb.um.IsTransitToGuestStandby())
                {
                    // 探索画面へ遷移
                    TransitMode mode = this.fpm.ed.transitParam.to == (uint)TransitMode.Friend_MultiTop_mode 
                        ? TransitMode.Location_Top_mission_Guest_mode_standby : TransitMode.Location_Top_mission_Guest_standby;
                    // Reached only in other player states, and only once
                    // um.IsTransitToGuestStandby() is true, so the scene change waits until then.
                    this.mpb.sm.LoadScene(SceneList.SceneLocation, mode);
                }
            }
        }

        /// <summary>
        /// Rebuilds the list when um.CheckRoomList(null) passes. On failure the list is emptied
        /// only if isFailed is set; otherwise the old rows stay. A non-empty result shows the
        /// scroll bar from the top, and an empty one opens NoSearchMultiRoomList.
        /// </summary>
        private void SetScrollRoomList()
        {
            if (!mpb.um.CheckRoomList(null))
            {
                if (SingleObject<MultiplayManager>.instance.isFailed)
                {
                    pageFriendMultiTop.roomList.Initialize(new System.Collections.Generic.Dictionary<string, FriendData>());
                }
                return;
            }

            System.Collections.Generic.Dictionary<string, FriendData> friendList = this.GetRoomList();
            // Set even for an empty result, so later lobby frames check the leave cause instead of
            // building the list again.
            isInitList = true;
            pageFriendMultiTop.roomList.Initialize(friendList);

            if (friendList.Count != 0)
            {
                pageFriendMultiTop.roomList.SetActiveScrollBar(true);
                pageFriendMultiTop.roomList.ResetScrollPosition();
            }
            else
            {

                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoSearchMultiRoomList,
                        (Action closeDialogOK) =>
                        {
                            closeDialogOK();
                        });
                    return;
                }
        }

        /// <summary>
        /// 修正版のルーム一覧取得処理です
        /// </summary>
        /// <returns>表示するルームの一覧</returns>
        private System.Collections.Generic.Dictionary<string, FriendData> GetRoomList()
        {
            // Returns at most GameConfig.MULTI_ROOM_LIST_MAX rooms as FriendData, starting at
            // startListNo and wrapping. The first start spreads players across pages: with 35
            // rooms and a maximum of 10 there are 35 / 10 = 3 pages, so player ID 7 starts on page
            // 7 % 3 = 1, index 10. Fewer rooms than one page, or no room list, start at 0.
            if(this.startListNo == -1)
            {
                if(SingleObject<MultiplayManager>.instance.Client.RoomInfoList != null)
                {
                    ulong roomCount = (ulong)(SingleObject<MultiplayManager>.instance.Client.RoomInfoList.Count / GameConfig.MULTI_ROOM_LIST_MAX);
                    int divideIndex = roomCount == 0 ? 0 : (int)(this.fpm.ed.getPlayerId % (roomCount));
                    this.startListNo = divideIndex * GameConfig.MULTI_ROOM_LIST_MAX;
                }
                else
                {
                    this.startListNo = 0;
                }

            }
            // missionId limits rooms to the current mission only when the connection came from
            // SelectPlayMode; for any other caller it is set to 0.
            var filter = this.pageFriendMultiTop.roomFilter;

            if (SingleObject<MultiplayManager>.instance.connectCaller == MultiplayManager.CallerType.SelectPlayMode)
            {
                filter.missionId = this.fpm.ed.missionId;
            }
            else
            {
                filter.missionId = 0;
            }

            var rooms = filter.GetFilteredRoomArray(SingleObject<MultiplayManager>.instance.Client.RoomInfoList, this.fpm.ed);

            // A null filtered array returns an empty dictionary and leaves startListNo unchanged.
            if(rooms == null)
            {
                return new Dictionary<string, FriendData>();
            }

            var list = new System.Collections.Generic.Dictionary<string, FriendData>();
            int cachedStartNo = this.startListNo;

            // 終端を超えない終了番号を取得する
            int endListNo = this.startListNo;
            int roomListLength = SingleObject<MultiplayManager>.instance.Client.RoomInfoList.Count;
            // firstOverlapRoomNum is the loop step whose index becomes the next start, so
            // consecutive pages share MULTI_ROOM_LIST_OVERLAP rooms. With a maximum of 10, an
            // overlap of 2 and 35 rooms it is 8; with 5 rooms it is 5 - 2 = 3.
            int firstOverlapRoomNum = (roomListLength >= GameConfig.MULTI_ROOM_LIST_MAX ? GameConfig.MULTI_ROOM_LIST_MAX : roomListLength) - GameConfig.MULTI_ROOM_LIST_OVERLAP;

            for (int roomCount = 0; roomCount < GameConfig.MULTI_ROOM_LIST_MAX; roomCount++)
            {
                // Past the end of the room list, or at a null slot, the index wraps to 0.
                if (cachedStartNo >= roomListLength || rooms[cachedStartNo] == null)
                {
                    cachedStartNo = 0;
                }

                if(roomCount == firstOverlapRoomNum)
                {
                    endListNo = cachedStartNo;
                }

                var data = MultiplayManager.GetRoomInfoData(rooms[cachedStartNo]);
                var userPw = (data != null) ? data.player_id.ToString() : string.Empty;

                // Rooms whose data cannot be read, and repeated player_id keys, are skipped, so
                // the result can hold fewer than the maximum.
                if(data != null && !list.ContainsKey(userPw))
                { 
                    var friend = new FriendData();
                    friend.SetParamForRoom(data);
                    list[userPw] = friend;
                }

                // Stops once the index comes all the way back to the start, so a short list is not
                // walked twice.
                if (++cachedStartNo == this.startListNo)
                {
                    break;
                }
            }

            // Continuing the example, a start of 10 records index 18 at step 8, so the next call
            // starts at 18 and shows 18 and 19 again. If that step was never reached, through an
            // early stop or an overlap larger than the room count, endListNo still equals the
            // start and the next page begins at 0.
            if(endListNo != this.startListNo)
            {
                startListNo = endListNo;
            }
            else
            {
                startListNo = 0;
            }

            return list;
        }
    }

    /// <summary>
    /// Pass-through page: PageReload stores the target in ed.reloadTransitNextPage and transits to
    /// Friend_Reload, and when this page comes on it clears the friend list and transits to the
    /// stored target.
    /// </summary>
    [Serializable]
    public class PageFriendReload : PageBase
    {

        public PageFriendReload(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        DataPageFriendTop pageFriendTop { get { return fpm.dataPageFriendTop; } }

        // ******************************
        // virtual
        // ******************************
        // 初期化処理
        public override void Start()
        {
            base.Start();
        }

        // 以下、個別処理
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // フレンドリストをリセットする
                pageFriendTop.friendList.ResetListItems(false);

                // Friend_Reload is not among PageFriendTop's modes, so reloading to a list mode
                // takes the list page out of its modes and back in, and its arrival code fetches
                // the list again.
                mpb.sm.TransitTo(mpb.ed.reloadTransitNextPage);
            }

            if (isTweensOnChanged)
            {
                if (isTweensOn() == false)
                {
                }
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.Friend_Reload == transitMode);
        }
        public void PageReload(TransitMode _nextMode)
        {
            // Any transit to Friend_Reload that bypasses this method moves on to whatever target
            // was stored last.
            mpb.ed.reloadTransitNextPage = _nextMode;

            mpb.sm.TransitTo(TransitMode.Friend_Reload);
        }
    }

    /// <summary>
    /// Single send or cancel of a friend request from a list row. Open stores the row and isOK;
    /// Update opens a confirm dialog and, on OK, sends nm.Request when isOK is true or nm.Cancel
    /// with 1 when it is false.
    /// </summary>
    [Serializable]
    public class PageFriendRequestConfirm : PageBase
    {
        bool isOK;
        FriendListItem friendListItem;

        public PageFriendRequestConfirm(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }


        // ******************************
        // virtual
        // ******************************
        // 初期化処理
        public override void Start()
        {
            base.Start();
        }

        // 以下、個別処理
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                FriendData _friendData = this.friendListItem.friendData;
                string talk = string.Format(mpb.ed.GetLanguageData("system_458"), _friendData.player_name);
                // The row's resultFriendRequest button is grayed out after OK,
                // AlreadyFriendRequest or AlreadyFriend.
                FriendListItem.ResultFriendRequest resultFriendRequest = this.friendListItem.resultFriendRequest;

                if (isOK)
                {
                    cm.OpenCommonFriendDialog(_friendData, mpb.ed.GetLanguageData("system_134"), talk, mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"),
                        delegate (Action friendDialogClose)
                        {
                            List<ulong> ids = new List<ulong>();
                            ids.Add(_friendData.player_id);

                            if (friendDialogClose != null)
                            {
                                friendDialogClose();
                            }

                            mpb.ed.nm.Request(_friendData.player_id, (Net.CommonData res) =>
                            {
                                StatusCode statusCode = (StatusCode)res.status_code;
                                switch (statusCode)
                                {
                                    case StatusCode.OK:
                                        {
                                            resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply,
                                                delegate (Action closeDialog)
                                                {
                                                    closeDialog();

                                                    mpb.ed.friendListType = ExternalData.FriendListType.Request;

                                                    // After a successful request the list reloads only
                                                    // when ed.transitParam.scene is the friend scene;
                                                    // otherwise the dialog just closes.
                                                    if (mpb.ed.transitParam.scene == SceneList.SceneFriend.ToStringFromEnum())
                                                    {
                                                        mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
                                                    }
                                                }, _friendData.player_name);
                                            break;
                                        }
                                    case StatusCode.AlreadyFriendRequest:
                                        {
                                            resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlreadyRequest,
                                                (Action closeDialog) =>
                                                {
                                                    // The error dialogs share CloseConfirmDialog, so
                                                    // each of them returns to a freshly loaded Request
                                                    // list.
                                                    CloseConfirmDialog(closeDialog);
                                                }, string.Empty);
                                            break;
                                        }
                                    case StatusCode.AlreadyFriend:
                                        {
                                            resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready,
                                                (Action closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                }, string.Empty);
                                            break;
                                        }
                                    case StatusCode.FullMyFriendList:
                                        {
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList,
                                                 (Action closeDialog) =>
                                                 {
                                                     CloseConfirmDialog(closeDialog);
                                                 }, string.Empty);
                                            break;
                                        }
                                    case StatusCode.FullMyFriendRequestList:
                                        {
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList,
                                                 (Action closeDialog) =>
                                                 {
                                                     CloseConfirmDialog(closeDialog);
                                                 }, string.Empty);
                                            break;
                                        }
                                    case StatusCode.FullPartnerFriendList:
                                        {
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList,
                                                 (Action closeDialog) =>
                                                 {
                                                     CloseConfirmDialog(closeDialog);

                                                 }, string.Empty);
                                            break;
                                        }
                                    case StatusCode.FullPartnerFriendAcceptList:
                                        {
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList,
                                                 (Action closeDialog) =>
                                                 {
                                                     CloseConfirmDialog(closeDialog);

                                                 }, string.Empty);
                                            break;
                                        }
                                    default:
                                        {
                                            cm.OpenConfirmDialog(
                                                CommonManager.ConfirmDialogType.NetworkConflict,
                                                (closeDialog) =>
                                                {
                                                    closeDialog();
                                                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                                        TransitMode.Boot_Top,
                                                        false,
                                                    false,
                                                    null);
                                                });
                                            break;
                                        }
                                }
                            });
                        }, delegate(Action friendDialogClose)
                        {
                            if (friendDialogClose != null)
                            {
                                friendDialogClose();
                            }
                            // Cancelling reloads the Request list instead of only closing, so the
                            // list page comes back on.
                            fpm.ReloadFriendList(TransitMode.Friend_Top_Request);
                        }, false);
                }
                else
                {
                    cm.OpenCommonFriendDialog(_friendData, mpb.ed.GetLanguageData("ui_friend_0014"), mpb.ed.GetLanguageData("system_56"), mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"),
                        delegate (Action friendDialogClose)
                        {
                            List<ulong> ids = new List<ulong>();
                            ids.Add(_friendData.player_id);

                            if (friendDialogClose != null)
                            {
                                friendDialogClose();
                            }

                            mpb.ed.nm.Cancel(1, ids.ToArray(), (Net.CommonData res) =>

                            {
                                switch ((StatusCode)res.status_code)
                                {
                                    case StatusCode.OK:
                                        {
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestCancel,
                                                delegate (Action closeDialog)
                                                {
                                                    closeDialog();

                                                    mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                                    mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
                                                });
                                            break;
                                        }

                                    // AlreadyFriend shows Friend_Irreversible and then reloads the
                                    // Request list, the same as after OK.
                                    case StatusCode.AlreadyFriend:
                                        {
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Friend_Irreversible,
                                                delegate (Action closeDialog)
                                                {
                                                    closeDialog();

                                                    mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                                    mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
                                                });
                                            break;
                                        }

                                    default:
                                        {
                                            cm.OpenConfirmDialog(
                                                CommonManager.ConfirmDialogType.NetworkConflict,
                                                (closeDialog) =>
                                                {
                                                    closeDialog();
                                                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                                        TransitMode.Boot_Top,
                                                        false,
                                                    false,
                                                    null);
                                                });
                                            break;
                                        }
                                }
                            });

                        }// ボタン押した時の処理
                        , delegate(Action friendDialogClose)
                        {
                            if (friendDialogClose != null)
                            {
                                friendDialogClose();
                            }
                            fpm.ReloadFriendList(TransitMode.Friend_Top_Request);
                        }, false);
                }
            }
        }

        /// <summary>
        /// Closes the dialog, sets the Request type and reloads the Request list; each error code
        /// in Update's isOK branch ends here.
        /// </summary>
        private void CloseConfirmDialog(System.Action closeDialog)
        {
            closeDialog();
            mpb.ed.friendListType = ExternalData.FriendListType.Request;
            mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.Friend_RequestConfirm == transitMode);
        }

        public void Open(FriendListItem _friendListItem, bool _isOK)
        {
            this.isOK = _isOK;
            this.friendListItem = _friendListItem;

            mpb.sm.TransitTo(TransitMode.Friend_RequestConfirm);
        }
    }

    /// <summary>
    /// Shared list page for friends, support helpers, sent and received requests, mail and invite
    /// lists. On arrival it hides every optional widget, fetches the list chosen by
    /// ed.friendListType and fills friendList from the callback; later frames only watch for the
    /// accept or deny hand-off.
    /// </summary>
    [Serializable]
    public class PageFriendTop : PageBase
    {
        public PageFriendTop(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        DataPageFriendTop pageFriendTop { get { return fpm.dataPageFriendTop; } }

        // ******************************
        // virtual
        // ******************************
        // 初期化処理
        public override void Start()
        {
            base.Start();
        }

        // 以下、個別処理
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // フレンドリストをリセットする
                pageFriendTop.friendList.ResetListItems(false);
                // Everything optional starts hidden so widgets from an earlier list type never
                // stay visible; each case below turns on only its own.
                pageFriendTop.SortObject.SetActive(false);
                pageFriendTop.FriendInfoObject.SetActive(false);
                pageFriendTop.FriendInfoLabel.text = string.Empty;
                pageFriendTop.FriendInfoValue.text = string.Empty;
                pageFriendTop.AllAcceptCancelButton.SetActive(false);
                pageFriendTop.AllRequestCancelButton.SetActive(false);
                pageFriendTop.AllMailDeleteButton.SetActive(false);

                // Read once per arrival; the handlers set friendListType before reloading, so it
                // decides what is fetched.
                ExternalData.FriendListType usedListType = mpb.ed.friendListType;
                UnitFilter filter = null;

                // そのシーンごとのリストを取得する
                switch (usedListType)
                {
                    case ExternalData.FriendListType.List:      // 申請承認一覧の時
                        {
                            pageFriendTop.SortObject.SetActive(true);

                            // Sort and filter state are loaded per list type before the fetch, and
                            // the same filter instance reaches Initialize when the response
                            // arrives.
                            mpb.ed.LoadPrevSortState(usedListType);
                            filter = mpb.ed.sortFilterState.getFilter();

                            mpb.nm.FriendList((Net.CommonData res) =>
                         {
                             StatusCode statusCode = (StatusCode)res.status_code;
                             switch (statusCode)
                             {
                                 case StatusCode.OK:
                                     {
                                         pageFriendTop.FriendInfoObject.SetActive(true);
                                         // The count is coloured against ed.getFriendListMax; an
                                         // empty list shows FriendNoList and returns to the friend
                                         // menu scene.
                                         this.SetFriendInfoValue(fpm.nm.friendListData.friend_list.Count, (int)mpb.ed.getFriendListMax);
                                         pageFriendTop.FriendInfoValue.transform.localPosition = new Vector3(20f, 4.5f, 0f);
                                         if (fpm.nm.friendListData.friend_list.Count < 1)
                                         {
                                             cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendNoList,
                                             (Action closeDialog) =>
                                             {
                                                 closeDialog();
                                                 mpb.sm.LoadScene(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top);
                                             });
                                         }
                                         else
                                         {
                                             pageFriendTop.friendList.Initialize(
                                                 fpm.nm.friendListData.friend_list,
                                                 mpb.ed.sortFilterState.data.sortType,
                                                 mpb.ed.sortFilterState.data.sortOrder,
                                                 filter);
                                         }
                                         break;
                                     }
                                 default:
                                     {
                                         cm.OpenConfirmDialog(
                                             CommonManager.ConfirmDialogType.NetworkConflict,
                                             (closeDialog) =>
                                             {
                                                 closeDialog();
                                                 SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                                     TransitMode.Boot_Top,
                                                     false,
                                                 false,
                                                 null);
                                             });
                                         break;
                                     }
                             }
                         });
                            break;
                        }

                    case ExternalData.FriendListType.FriendSelect:      // サポートフレンドの取得
                        {
                            pageFriendTop.SortObject.SetActive(true);
                            pageFriendTop.FriendInfoObject.SetActive(false);
                            pageFriendTop.FriendInfoLabel.text = string.Empty;

                            mpb.ed.LoadPrevSortState(usedListType);
                            filter = mpb.ed.sortFilterState.getFilter();

                            // 探索FPの計算・
                            mpb.ed.ResetCampaignFPValue();  // チュートリアル終了後の計算に反映
                            // Campaign FP is reset in both branches but recomputed from
                            // userInfo.stageId only outside the tutorial.
                            if (!mpb.ed.isNowTutorialPlay)
                            {
                                mpb.ed.SetCampaignFPValue((uint)mpb.ed.userInfo.stageId);  // チュートリアル終了後の計算に反映

                                // A cached support list is used when present; otherwise
                                // nm.SupportList is requested and the list is filled only on a
                                // response IsConflictResponseOk accepts.
                                if (fpm.nm.supportListData != null)
                                {
                                    pageFriendTop.friendList.InitializeSupportList(
                                        fpm.nm.supportListData.support_list,
                                        mpb.ed.sortFilterState.data.sortType,
                                        mpb.ed.sortFilterState.data.sortOrder,
                                        mpb,
                                        filter);
                                }
                                else
                                {
                                    fpm.nm.SupportList((Net.CommonData res) =>
                                    {
                                        if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
                                        {
                                            pageFriendTop.friendList.InitializeSupportList(
                                            fpm.nm.supportListData.support_list,
                                            mpb.ed.sortFilterState.data.sortType,
                                            mpb.ed.sortFilterState.data.sortOrder,
                                            mpb,
                                            filter);
                                        }
                                    });
                                }
                            }
                            else
                            {
                                // During the tutorial a single support entry is built locally
                                // instead of fetched; the character ID and the title index (0 or
                                // 1) both depend on whether the selected mission_id equals 100001,
                                // and nothing is shown if ed.GetUnit returns no unit with a
                                // positive id.
                                uint charaId = (mpb.ed.userInfo.selectMissionData.mission_id == 100001) ? (uint)10496 : (uint)10023;    // テュートリアル：サポートキャラ
                                Unit unit = mpb.ed.GetUnit(charaId);
                                if (unit != null && unit.id > 0)
                                {
                                    FriendData supportFriend = new FriendData();
                                    supportFriend.player_name = mpb.ed.GetLanguageData(unit.langId);
                                    supportFriend.chara_id = charaId;

                                    // RtPvP用称号ID
                                    int index = (mpb.ed.userInfo.selectMissionData.mission_id == 100001) ? 0 : 1;
                                    supportFriend.rtpvp2_title_id = mpb.ed.playerParamInfo.tutorialSupportCharaTitleId[index];

                                    Dictionary<string, FriendData> list = new Dictionary<string, FriendData>();
                                    list.Add(supportFriend.player_id.ToString(), supportFriend);

                                    pageFriendTop.friendList.InitializeSupportList(
                                        list,
                                        mpb.ed.sortFilterState.data.sortType,
                                        mpb.ed.sortFilterState.data.sortOrder,
                                        mpb,
                                        filter);
                                }
                            }

                            // The footer is reset and forced only when a CommonManager instance
                            // exists and the scene uses the common header.
                            if (SingleObject<CommonManager>.isInstance && mpb.sm.IsUseCommonHeader())
                            {
                                cm.pageManager.dataPageCommon.footer.ResetFooter();
                                cm.pageManager.dataPageCommon.footer.ForceFooter();
                            }

                            break;
                        }

                    case ExternalData.FriendListType.Request:   // 申請の時
                        {
                            pageFriendTop.AllRequestCancelButton.SetActive(true);
                            // Request, Accept and MailBox lists place the count value at x 72.7,
                            // while the plain friend list uses x 20.
                            pageFriendTop.FriendInfoValue.transform.localPosition = new Vector3(72.7f, 4.5f, 0f);
                            mpb.nm.RequestList((Net.CommonData res) =>
                         {
                             StatusCode statusCode = (StatusCode)res.status_code;
                             switch (statusCode)
                             {
                                 case StatusCode.OK:
                                     {
                                         pageFriendTop.FriendInfoObject.SetActive(true);
                                         pageFriendTop.FriendInfoLabel.text = string.Format("{0}", mpb.ed.GetLanguageData("comnon_name_489"), fpm.nm.friend_request_count, 50);
                                         // Counted against 50, so the value turns red at 50 or
                                         // more; an empty list shows RequestNoList and returns to
                                         // the friend menu. This callback handles only OK.
                                         this.SetFriendInfoValue((int)fpm.nm.friend_request_count, 50);
                                         if (fpm.nm.friend_request_count < 1)
                                         {
                                             cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.RequestNoList,
                                             (Action closeDialog) =>
                                             {
                                                 closeDialog();
                                                 mpb.sm.LoadScene(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top);
                                             });
                                         }
                                         else
                                         {
                                             // The list gets a new Dictionary copied from the
                                             // response.
                                             pageFriendTop.friendList.Initialize(new Dictionary<string, FriendData>(fpm.nm.requestListData.request_list));
                                         }
                                         break;
                                     }
                             }
                         });
                            break;
                        }
                    case ExternalData.FriendListType.Accept:    // 受信の時
                        {
                            pageFriendTop.AllAcceptCancelButton.SetActive(true);
                            pageFriendTop.FriendInfoValue.transform.localPosition = new Vector3(72.7f, 4.5f, 0f);
                            mpb.nm.AcceptList((Net.CommonData res) =>
                            {
                                StatusCode statusCode = (StatusCode)res.status_code;
                                switch (statusCode)
                                {
                                    case StatusCode.OK:
                                        {
                                            pageFriendTop.FriendInfoObject.SetActive(true);
                                            pageFriendTop.FriendInfoLabel.text = string.Format("{0}", mpb.ed.GetLanguageData("comnon_name_487"), fpm.nm.acceptListData.accept_list.Count, 50);
                                            this.SetFriendInfoValue(fpm.nm.acceptListData.accept_list.Count, 50);
                                            // Receiving end of the detail accept or deny: a stored
                                            // name shows its result dialog and is cleared right
                                            // after the dialog opens, and closing that dialog
                                            // reloads Accept again. The list rows are drawn only
                                            // when neither name is set.
                                            if(!string.IsNullOrEmpty(fpm.dataPageFriendDetail.acceptFriendName))
                                            {
                                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAcceptOk, 
                                                    (Action closeDialogOK) => 
                                                    {
                                                        closeDialogOK();
                                                        fpm.friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);
                                                    }, fpm.dataPageFriendDetail.acceptFriendName);
                                                fpm.dataPageFriendDetail.acceptFriendName = null;
                                            }
                                            else if (!string.IsNullOrEmpty(fpm.dataPageFriendDetail.rejectFriendName))
                                            {
                                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAcceptCancel, 
                                                    (Action closeDialogOK) => 
                                                    {
                                                        closeDialogOK();
                                                        fpm.friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);
                                                    }, fpm.dataPageFriendDetail.rejectFriendName);
                                                fpm.dataPageFriendDetail.rejectFriendName = null;
                                            }
                                            else 
                                            {
                                                if (fpm.nm.acceptListData.accept_list.Count < 1)
                                                {
                                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.AcceptNoList,
                                                    (Action closeDialog) =>
                                                    {
                                                        closeDialog();
                                                        mpb.sm.LoadScene(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top);
                                                    });
                                                }
                                                else
                                                {
                                                    pageFriendTop.friendList.Initialize(new Dictionary<string, FriendData>(fpm.nm.acceptListData.accept_list));
                                                }
                                            }

                                            break;
                                        }
                                    default:
                                        {
                                            cm.OpenConfirmDialog(
                                                CommonManager.ConfirmDialogType.NetworkConflict,
                                                (closeDialog) =>
                                                {
                                                    closeDialog();
                                                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                                        TransitMode.Boot_Top,
                                                        false,
                                                    false,
                                                    null);
                                                });
                                            break;
                                        }
                                }
                            });
                            break;
                        }

                    case ExternalData.FriendListType.MailBox:
                        {
                            pageFriendTop.AllMailDeleteButton.SetActive(true);
                            pageFriendTop.FriendInfoValue.transform.localPosition = new Vector3(72.7f, 4.5f, 0f);
                            mpb.nm.MailList((Net.CommonData res) =>
                         {
                             StatusCode statusCode = (StatusCode)res.status_code;
                             switch (statusCode)
                             {
                                 case StatusCode.OK:
                                     {
                                         pageFriendTop.FriendInfoObject.SetActive(true);
                                         pageFriendTop.FriendInfoLabel.text = string.Format("{0}", mpb.ed.GetLanguageData("comnon_name_488"), fpm.nm.mailListData.u_mail.Count, mpb.ed.playerParamInfo.maxMailSolt);
                                         this.SetFriendInfoValue(fpm.nm.mailListData.u_mail.Count, mpb.ed.playerParamInfo.maxMailSolt);
                                         if (fpm.nm.mailListData.u_mail.Count < 1)
                                         {
                                             // With no mail left, every read mark is cleared.
                                             mpb.ed.userInfo.readedMails.Clear();
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendMailNoList,
                                            (Action closeDialog) =>
                                            {
                                                closeDialog();
                                                mpb.sm.LoadScene(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top);
                                            });
                                         }
                                         else
                                         {
                                        // 読み込み済みフラグが残っている場合はクリア(メールが見られた後にすぐにプレゼント取得した時)
                                        List<ulong> removeMails = new List<ulong>();
                                        bool existMail;
                                        // Drops read marks for mail no longer in the response; for
                                        // example marks {5, 9} with mails {5, 7} leave {5}.
                                        foreach (ulong readedMail in mpb.ed.userInfo.readedMails)
                                        {
                                            existMail = false;
                                            foreach (MailData mail in fpm.nm.mailListData.u_mail.Values)
                                            {
                                                if (mail.mail_no == readedMail)
                                                {
                                                    existMail = true;
                                                    break;
                                                }
                                            }
                                            if (existMail == false)
                                            {
                                                removeMails.Add(readedMail);
                                            }
                                        }
                                        foreach (ulong removeMail in removeMails)
                                        {
                                            mpb.ed.userInfo.readedMails.Remove(removeMail);
                                        }

                                        pageFriendTop.friendList.Initialize(fpm.nm.mailListData.u_mail);

                                        // 全て破棄後に取得可能なメールが残るかの判定を行う。
                                        int nonGrayOutCount = 0;
                                        // Counts mail that is protected or not yet read, and
                                        // passes true to ChangeGrayOutMode when that count equals
                                        // the total. Example: three mails with one unprotected
                                        // read mail give 2 of 3, so the button stays active.
                                        foreach (MailData mailData in fpm.nm.mailListData.u_mail.Values)
                                        {
                                            if ((mailData.protect_flag != 0) || !mpb.ed.userInfo.readedMails.Contains(mailData.mail_no))
                                            {
                                                nonGrayOutCount += 1;
                                            }
                                        }

                                        pageFriendTop.AllMailDeleteButton.GetComponentInChildren<CommonButtonSetting>().ChangeGrayOutMode(fpm.nm.mailListData.u_mail.Count == nonGrayOutCount);
                                         }
                                         break;
                                     }
                             }
                         });
                            break;
                        }
                    case ExternalData.FriendListType.FriendInviteMailList:   // 招待メールの時(フレンド)
                        {
                            pageFriendTop.SortObject.SetActive(true);

                            mpb.ed.LoadPrevSortState(usedListType);
                            filter = mpb.ed.sortFilterState.getFilter();

                            mpb.nm.FriendList((Net.CommonData res) =>
                         {
                             StatusCode statusCode = (StatusCode)res.status_code;
                             switch (statusCode)
                             {
                                 case StatusCode.OK:
                                     {
                                         // An empty invite list returns to the mail edit screen
                                         // rather than the friend menu.
                                         if (fpm.nm.friendListData.friend_list.Count < 1)
                                         {
                                             cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendNoList,
                                             (Action closeDialog) =>
                                             {
                                                 closeDialog();
                                                 mpb.sm.LoadScene(SceneList.SceneMailBox, TransitMode.MailBox_MailEdit);
                                             });
                                         }
                                         else
                                         {
                                             pageFriendTop.friendList.Initialize(
                                                 fpm.nm.friendListData.friend_list,
                                                 mpb.ed.sortFilterState.data.sortType,
                                                 mpb.ed.sortFilterState.data.sortOrder,
                                                 filter);
                                         }
                                         break;
                                     }
                                 default:
                                     {
                                         cm.OpenConfirmDialog(
                                             CommonManager.ConfirmDialogType.NetworkConflict,
                                             (closeDialog) =>
                                             {
                                                 closeDialog();
                                                 SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                                     TransitMode.Boot_Top,
                                                     false,
                                                 false,
                                                 null);
                                             });
                                         break;
                                     }
                             }
                         });
                            break;
                        }
                    case ExternalData.FriendListType.ResultFriendRequest:   // 成果一覧よりフレンド申請を行う(フレンド)
                        {
                            pageFriendTop.SortObject.SetActive(false);

                            mpb.ed.LoadPrevSortState(usedListType);
                            filter = mpb.ed.sortFilterState.getFilter();

                            // The friend list request is checked only for its status; the rows
                            // come from ed.getFirstMeetingPlayerList.
                            mpb.nm.FriendList((Net.CommonData res) =>
                         {
                             StatusCode statusCode = (StatusCode)res.status_code;
                             switch (statusCode)
                             {
                                 case StatusCode.OK:
                                     {
                                         pageFriendTop.friendList.Initialize(
                                             fpm.ed.getFirstMeetingPlayerList,
                                             mpb.ed.sortFilterState.data.sortType,
                                             mpb.ed.sortFilterState.data.sortOrder,
                                             filter);

                                         break;
                                     }
                                 default:
                                     {
                                         cm.OpenConfirmDialog(
                                             CommonManager.ConfirmDialogType.NetworkConflict,
                                             (closeDialog) =>
                                             {
                                                 closeDialog();
                                                 SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                                     TransitMode.Boot_Top,
                                                     false,
                                                 false,
                                                 null);
                                             });
                                         break;
                                     }
                             }
                         });
                            break;
                        }
                    // List types without a case here, such as LeagueResultRequest and
                    // LeagueRecordMatching, fetch nothing.
                    default:
                        {
                            break;
                        }
                }

                // ソートタイプによる保護
                if (!System.Enum.IsDefined(typeof(InfiniteScrollItemBase.SortType), mpb.ed.sortFilterState.data.sortType) || mpb.ed.sortFilterState.data.sortType == -1)
                {
                    // A sort type outside the enum or equal to -1 is reset to RankHighOrder and
                    // applied at once; this runs synchronously, before any fetch callback above
                    // has filled the list.
                    mpb.ed.sortFilterState.data.sortType = (int)InfiniteScrollItemBase.SortType.RankHighOrder;
                    pageFriendTop.friendList.ListSort((InfiniteScrollItemBase.SortType)mpb.ed.sortFilterState.data.sortType, (InfiniteScrollItemBase.SortOrder)mpb.ed.sortFilterState.data.sortOrder);
                }

                // The sort labels are refreshed from the stored sort type and order on every
                // arrival, whatever the list type.
                string sortButtonString = mpb.ed.GetLanguageData(ExternalData.sortTypeStrings[(InfiniteScrollItemBase.SortType)mpb.ed.sortFilterState.data.sortType].buttonString);
                pageFriendTop.SortLabel.text = string.IsNullOrEmpty(sortButtonString) ? string.Empty : mpb.ed.GetLanguageData(sortButtonString);
                pageFriendTop.SortButtonSetting.SetLabelText(mpb.ed.GetLanguageData(ExternalData.sortOrderStrings[(InfiniteScrollItemBase.SortOrder)mpb.ed.sortFilterState.data.sortOrder]));

                pageFriendTop.friendList.SetActiveScrollBar(true);
                pageFriendTop.friendList.ResetScrollPosition();
                return;
            }

            // Runs on frames after arrival: while the detail hand-off flag is set, no common
            // dialog is open and both names have been used, the flag is cleared and the Accept
            // list reloads.
            if (fpm.dataPageFriendDetail.openConfirmDialog && !cm.isOpenCommonDialogOpen
                && string.IsNullOrEmpty(fpm.dataPageFriendDetail.acceptFriendName)
                && string.IsNullOrEmpty(fpm.dataPageFriendDetail.rejectFriendName))
            {
                fpm.dataPageFriendDetail.openConfirmDialog = false;
                fpm.friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Besides its own list and sort modes, the page counts as on during a confirm or
            // bulk-delete mode only when friendListType matches that list, so the right list stays
            // on beneath the dialog.
            return (TransitMode.Friend_Top == transitMode
                || TransitMode.Friend_Top_Support == transitMode
                || TransitMode.Friend_Top_Request == transitMode
                || TransitMode.Friend_Top_Accept == transitMode
                || TransitMode.Friend_Top_MailBox == transitMode
                || TransitMode.Friend_Top_FriendInviteMailList == transitMode
                || TransitMode.Friend_Top_FirstMeeting == transitMode
                || TransitMode.Friend_SortPanel == transitMode
                || TransitMode.Friend_TypeSort == transitMode
                || TransitMode.Friend_TypeFilter == transitMode
                || TransitMode.Friend_Top_Invite_SortPanel == transitMode
                || TransitMode.Friend_Top_Invite_TypeSort == transitMode
                || TransitMode.Friend_Top_Invite_TypeFilter == transitMode
                || TransitMode.Friend_Top_Support_SortPanel == transitMode
                || TransitMode.Friend_Top_Support_TypeSort == transitMode
                || TransitMode.Friend_Top_Support_TypeFilter == transitMode
                || (TransitMode.Friend_FriendConfirm == transitMode && mpb.ed.friendListType == ExternalData.FriendListType.List)
                || (TransitMode.Friend_AcceptConfirm == transitMode && mpb.ed.friendListType == ExternalData.FriendListType.Accept)
                || (TransitMode.Friend_RequestConfirm == transitMode && mpb.ed.friendListType == ExternalData.FriendListType.Request)
                || (TransitMode.Friend_MailDeleteConfirm == transitMode && mpb.ed.friendListType == ExternalData.FriendListType.MailBox)
                || (TransitMode.Friend_RequestDeleteConfirm == transitMode && mpb.ed.friendListType == ExternalData.FriendListType.Request)
                || (TransitMode.Friend_AcceptDeleteConfirm == transitMode && mpb.ed.friendListType == ExternalData.FriendListType.Accept));
        }

        public override void End()
        {
            base.End();

            // Hides the scroll bar when the page ends; the next arrival shows it again.
            pageFriendTop.friendList.SetActiveScrollBar(false);
        }

        /// <summary>
        /// Writes "current / max" with the current count in white below max and in red at or above
        /// it; (3, 50) gives "[ffffff]3[-] / 50" and (50, 50) gives "[ff0000]50[-] / 50".
        /// </summary>
        private void SetFriendInfoValue(int current, int max)
        {
            string color = string.Format((current < max) ? "[ffffff]" : "[ff0000]");
            pageFriendTop.FriendInfoValue.text = string.Format("{0}{1}[-] / {2}", color, current, max);
        }
    }

    /// <summary>
    /// Shows the helper character in a UnitDetailInfo for both helper-setting modes.
    /// </summary>
    [Serializable]
    public class PageHelperSetting : PageBase
    {
        UnitDetailInfo unitDetailObject;
        public PageHelperSetting(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {

        }

        DataPageHelperSetting dataHelperSetting { get { return fpm.dataPageHelperSetting; } }

        // ******************************
        // virtual
        // ******************************
        // 初期化処理
        public override void Start()
        {
            base.Start();

            // When ed.isChangeHelperCharaNo is set, the new helper number is sent first and the
            // view is built only on an accepted response; otherwise it is built at once.
            if (mpb.ed.isChangeHelperCharaNo)
            {
                mpb.nm.CharaSupport(mpb.ed.helperCharaNo, (Net.CommonData res) =>
                {
                    if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
                    {
                        this.SetUpUnitDetail();
                    }
                });
            }
            else
            {
                this.SetUpUnitDetail();
            }
        }

        public void SetUpUnitDetail()
        {
            // Created once and then reinitialized from ed.getHelperCharaData on every call.
            if (unitDetailObject == null)
            {
                unitDetailObject = ResourceManager.CreateObject<UnitDetailInfo>(dataHelperSetting.unitDetailInfoPrefab, dataHelperSetting.unitDetailInfoAnchor);
            }
            unitDetailObject.Initialize(mpb.ed.getHelperCharaData, UnitDetailInfo.UnitDetailType.Normal);
        }

        // 以下、個別処理
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
            }
        }

        // 終了処理
        public override void End()
        {
            base.End();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (transitMode == TransitMode.Friend_HelperSetting || TransitMode.Friend_HelperSetting_Location == transitMode);
        }
    }

    /// <summary>
    /// Bulk mail delete: when the page comes on with deletable IDs it asks for confirmation,
    /// deletes them in one call, clears their read marks and saves, then goes back through
    /// Friend_Reload.
    /// </summary>
    [Serializable]
    public class PageMailDeleteConfirm : PageBase
    {
        public PageMailDeleteConfirm(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }


        // ******************************
        // virtual
        // ******************************
        // 初期化処理
        public override void Start()
        {
            base.Start();
        }

        // 以下、個別処理
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // 削除可能メールリスト数確認
                List<ulong> ids = mpb.ed.getAllDeleteMailList();
                // With no deletable IDs the method returns without a dialog, and the page stays in
                // Friend_MailDeleteConfirm.
                if (ids.Count <= 0)
                {
                    return;
                }

                cm.OpenCommonDialog(CommonManager.CommonDialogType.AllMailDeleteConfirm,
                    delegate (Action closeDialogYes)
                    {
                        mpb.ed.nm.MailDelete(ids.ToArray(), (Net.CommonData res) =>
                        {
                            StatusCode statusCode = (StatusCode)res.status_code;
                            switch (statusCode)
                            {
                                case StatusCode.OK:
                                    {
                                        mpb.ed.friendListType = ExternalData.FriendListType.MailBox;
                                        // Friend_Reload is entered through TransitPage rather than
                                        // PageReload, so the page it moves on to is the one last
                                        // stored in ed.reloadTransitNextPage.
                                        mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Friend_Reload);

                                        // 読み込み済みフラグを削除
                                        foreach (ulong id in ids)
                                        {
                                            mpb.ed.userInfo.readedMails.Remove(id);
                                        }
                                        mpb.ed.userInfo.Save();
                                        break;
                                    }
                                default:
                                    {
                                        cm.OpenConfirmDialog(
                                            CommonManager.ConfirmDialogType.NetworkConflict,
                                            (closeDialog) =>
                                            {
                                                closeDialog();
                                                SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                                    TransitMode.Boot_Top,
                                                    false,
                                                false,
                                                null);
                                            });
                                        break;
                                    }
                            }
                        });
                    },
                    delegate (Action closeDialogNo)
                    {
                        closeDialogNo();

                        // No returns straight to Friend_Top_MailBox without a reload.
                        mpb.sm.TransitTo(TransitMode.Friend_Top_MailBox);
                    });
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.Friend_MailDeleteConfirm == transitMode);
        }

        public void Open(TransitMode _beforeTransitMode)
        {
            mpb.sm.TransitTo(TransitMode.Friend_MailDeleteConfirm);
        }
    }

    /// <summary>
    /// Bulk cancel of all sent requests, shaped like PageAcceptDeleteConfirm: an empty ID list
    /// leads to boot through GameDataUpdate, Yes calls nm.Cancel with 2 and every ID, No reloads
    /// beforeTransitMode.
    /// </summary>
    [Serializable]
    public class PageRequestDeleteConfirm : PageBase
    {
        TransitMode beforeTransitMode;
        public PageRequestDeleteConfirm(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }


        // ******************************
        // virtual
        // ******************************
        // 初期化処理
        public override void Start()
        {
            base.Start();
        }

        // 以下、個別処理
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                List<ulong> ids = mpb.ed.getRequestFriendIdList;
                if (ids.Count < 1)
                {
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate,
                        delegate (Action closeDialogOK)
                        {
                            mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                            closeDialogOK();
                        }
                    );
                    return;
                }

                cm.OpenCommonDialog( CommonManager.CommonDialogType.RequestAllRemoveConfirm,
                    (Action closeDialogYes) =>
                    {
                        mpb.nm.Cancel(2, ids.ToArray(), (Net.CommonData res) =>
                        {
                            StatusCode statusCode = (StatusCode)res.status_code;

                            switch (statusCode)
                            {
                                // AlreadyFriend counts the same as OK here and reloads the Request
                                // list instead of showing an error.
                                case StatusCode.AlreadyFriend:
                                case StatusCode.OK:
                                    {
                                        mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                        mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
                                        break;
                                    }
                                default:
                                    {
                                        cm.OpenConfirmDialog(
                                            CommonManager.ConfirmDialogType.NetworkConflict,
                                            (closeDialog) =>
                                            {
                                                closeDialog();
                                                SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot,
                                                    TransitMode.Boot_Top,
                                                    false,
                                                false,
                                                null);
                                            });

                                        break;
                                    }
                            }
                        });
                    },
                    (Action closeDialogNo) =>
                    {
                        closeDialogNo();

                        fpm.ReloadFriendList(beforeTransitMode);
                    });
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.Friend_RequestDeleteConfirm == transitMode);
        }

        public void Open(TransitMode _beforeTransitMode)
        {
            this.beforeTransitMode = _beforeTransitMode;
            mpb.sm.TransitTo(TransitMode.Friend_RequestDeleteConfirm);
        }
    }

    /// <summary>
    /// Search page: Start clears the input and shows the player's own public ID and a hint label,
    /// and Update toggles the hint every frame.
    /// </summary>
    private class PageSearchFriend : PageBase
    {
        public PageSearchFriend(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        DataSearchFriend _dataSearchFriend { get { return fpm.dataSearchFriend; } }

        // 初期化処理
        public override void Start()
        {
            base.Start();

            // Start null-checks each widget before use; Update below reads them without checks.
            if (_dataSearchFriend != null && _dataSearchFriend.uiInputFriendId != null)
            {
                _dataSearchFriend.uiInputFriendId.value = string.Empty;
            }

            // プレイヤーIDをセットする
            if (_dataSearchFriend != null && _dataSearchFriend.PlayerIdLabel != null)
            {
                // "#,0" groups digits in threes from the right with the culture's group separator,
                // so 123456789 shows as 123,456,789 where that separator is a comma;
                // OnClickIdCopyButton copies the same ID without separators.
                _dataSearchFriend.PlayerIdLabel.text = string.Format("{0:#,0}", mpb.ed.getPublicId);
            }

            // プレイヤーIDを入力促進用白文字
            if (_dataSearchFriend != null && _dataSearchFriend.sampleInputLabel != null)
            {
                _dataSearchFriend.sampleInputLabel.text = mpb.ed.GetLanguageData("system_575");
                // The hint uses a fixed light grey of 0.8 per channel at font size 26.
                _dataSearchFriend.sampleInputLabel.color = new Color(0.8f, 0.8f, 0.8f);
                _dataSearchFriend.sampleInputLabel.fontSize = 26;
            }
        }

        // 更新処理
        public override void Update()
        {
            base.Update();

            // The hint shows only while the input's label text is empty and the field is not
            // selected, so it hides as soon as the field gets focus.
            if (_dataSearchFriend.uiInputFriendId.label.text.Length == 0 && !_dataSearchFriend.uiInputFriendId.isSelected)
            {
                _dataSearchFriend.sampleInputLabel.enabled = true;
            }
            else
            {
                _dataSearchFriend.sampleInputLabel.enabled = false;
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.Friend_SearchFriend == transitMode);
        }
    }
}
