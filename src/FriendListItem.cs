/*
 * Fills and drives one friend row built from NGUI labels and game objects. Awake instantiates the
 * unit icon, its texture and the league plate, and every later redraw reuses them. Each public Set
 * method stores the row's friendData and passes it into SetState (the dialog path goes through
 * SetStateDialogFriend). SetState hides the optional blocks, redraws the shared name, rank, icon
 * and plate, opens the block that ed.friendListType selects, and then picks the frame. The click
 * handlers read the stored friendData and either open a confirm window on the current scene's page
 * manager or send a network request and react to its status code, so a Set method must run before
 * any click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;
using ExitGames.Client.MultiplayCode;

public class FriendListItem : LanguageUtil
{

    /// <summary>
    /// 共通部分
    /// </summary>
    [Serializable]
    public class Common : LeagueRankingFrame
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        public GameObject objectParent;
        /// <summary>
        /// ユニット情報の親
        /// </summary>
        public GameObject unitIconParent;
        /// <summary>
        /// ランク表示の親
        /// </summary>
        public GameObject RankParent;
        /// <summary>
        /// 名前
        /// </summary>
        public UILabel nameValue;
        /// <summary>
        /// ランク
        /// </summary>
        public UILabel rankValue;
        /// <summary>
        /// 新着表示
        /// </summary>
        public GameObject newMark;
        /// <summary>
        /// VSマーク
        /// </summary>
        public GameObject vsMark;
        /// <summary>
        /// リーグプレート
        /// </summary>
        public GameObject leaguePlateParent;
        /// <summary>
        /// 協力スキル有効表示テキスト
        /// </summary>
        public GameObject cSkillNoticeTextObj;
    }
    /// <summary>
    /// Common derives from LeagueRankingFrame. The background and decoration members that
    /// SetFriendDataFrame switches (managementSupportBg, baseBg, rankBgLeft and the rest) and its
    /// SetFrame method come from that base, because Common declares none of them itself.
    /// </summary>
    public Common commonObj;
    
    /// <summary>
    /// フレンドポイント
    /// </summary>
    [Serializable]
    public class FriendPoint
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        public GameObject objectParent;
        /// <summary>
        /// フレンドポイント表示
        /// </summary>
        public UILabel friendPointValue;
    }
    /// <summary>
    /// Shown only in FriendSelect mode. Like each block below, it is first hidden by
    /// DisableAllFriendIconItem and then reopened only by the modes that use it.
    /// </summary>
    public FriendPoint friendPointObj;

    /// <summary>
    /// 時間
    /// </summary>
    [Serializable]
    public class Time
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        public GameObject objectParent;
        /// <summary>
        /// 時間表示
        /// </summary>
        public UILabel timeUnitValue;
    }
    /// <summary>
    /// Filled in FriendSelect mode with a language-table remark chosen from the friend's
    /// hidden_date, or left empty.
    /// </summary>
    public Time timeObj;

    /// <summary>
    /// 最終プレイ時間
    /// </summary>
    [Serializable]
    public class LastPlayTime
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        public GameObject objectParent;
        /// <summary>
        /// 最終プレイ時間
        /// </summary>
        public UILabel lastPlayTimeUnitValue;
    }
    /// <summary>
    /// Shown in List mode and in the dialog row, where SetStateDialogFriend shows it only when the
    /// access date is a valid time.
    /// </summary>
    public LastPlayTime lastPlayTimeObj;

    /// <summary>
    /// 手紙BOX
    /// </summary>
    [Serializable]
    public class MailBox
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        public GameObject objectParent;
        /// <summary>
        /// 文字情報
        /// </summary>
        public UILabel mailStringValue;
        /// <summary>
        /// ロックマーク
        /// </summary>
        public GameObject protectMark;
        /// <summary>
        /// 確認マーク
        /// </summary>
        public GameObject newMark;
    }
    /// <summary>
    /// Used only in MailBox mode. Its label holds a single line cut to 14 characters of message
    /// plus an ellipsis.
    /// </summary>
    public MailBox mailBox;

    /// <summary>
    /// リクエスト送信
    /// </summary>
    [Serializable]
    public class SendRequest
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        public GameObject objectParent;
        /// <summary>
        /// リクエスト時間
        /// </summary>
        public UILabel requestTimeUnitValueLabel;
    }
    public SendRequest sendRequestObj;

    /// <summary>
    /// リクエスト受信
    /// </summary>
    [Serializable]
    public class ReceiveRequest
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        public GameObject objectParent;
        /// <summary>
        /// リクエスト時間
        /// </summary>
        public UILabel receiveTimeUnitValueLabel;
    }
    public ReceiveRequest receiveRequestObj;

    /// <summary>
    /// 招待メール
    /// </summary>
    [Serializable]
    public class InvaitMail
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        public GameObject objectParent;
        /// <summary>
        /// 招待ボタン
        /// </summary>
        public CommonButtonSetting CbsInvailButton;
    }
    /// <summary>
    /// The invite button is grayed out for friends already recorded as invited on the selected
    /// mission, both when the row is drawn and after a successful send.
    /// </summary>
    public InvaitMail invaitMailObj;

    /// <summary>
    /// リザルト画面のフレンド申請
    /// </summary>
    [Serializable]
    public class ResultFriendRequest 
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        public GameObject objectParent;
        /// <summary>
        /// リザルト画面のフレンド申請ボタン
        /// </summary>
        public CommonButtonSetting CbsResultFriendRequestButton;
        /// <summary>
        /// リザルト画面のフレンド申請ボタンラベル
        /// </summary>
        public UILabel ResultFriendRequestButtonLabel;
    }
    /// <summary>
    /// Shared by the ResultFriendRequest, LeagueResultRequest and three league friend battle modes,
    /// which differ only in whether the button is visible and whether it is grayed out.
    /// </summary>
    public ResultFriendRequest resultFriendRequest;

    /// <summary>
    /// チーム詳細
    /// </summary>
    [Serializable]
    public class TeamDetail
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        public GameObject objectParent;
        /// <summary>
        /// チーム詳細ボタン
        /// </summary>
        public CommonButtonSetting CbsTeamDetailButton;
        /// <summary>
        /// チーム詳細ボタンラベル
        /// </summary>
        public UILabel TeamDetailButtonLabel;
    }
    /// <summary>
    /// Opened in LeagueRecordMatching outside friend-battle matching and in
    /// LeagueFriendBattleMatcing; hidden in every other mode.
    /// </summary>
    public TeamDetail teamDetail;
    
    /// <summary>
    /// Prefabs instantiated once in Awake; the texture prefab becomes the icon's iconTexture.
    /// </summary>
    public GameObject unitIconPrefab;
    public GameObject unitIconTexturePrefab;

    /// <summary>
    /// Created in Awake and redrawn by SetState and SetStateDialogFriend for each friend, so no Set
    /// method may run before Awake.
    /// </summary>
    public UnitIconBase unitIconBase
    {
        get;
        set;
    }

    /// <summary>
    /// Created in Awake; SetState feeds it the open season id and the friend's title id on every
    /// redraw.
    /// </summary>
    public LeagueLeaguePlate leaguePlate
    {
        get;
        set;
    }

    /// <summary>
    /// The friend this row shows, replaced by every Set method before drawing. The click handlers
    /// and SetResultFriendRequestState read it, so they need a Set call first.
    /// </summary>
    public FriendData friendData = null;

    public GameObject leaguePlatePrefab;

    /// <summary>
    /// Builds the row's children in order. The icon goes under unitIconParent, then its texture
    /// goes under the icon itself, so the icon must exist first. The league plate goes under
    /// leaguePlateParent. Unity calls Awake once per instance.
    /// </summary>
    public void Awake()
    {
        unitIconBase = ResourceManager.CreateObject<UnitIconBase>( unitIconPrefab, commonObj.unitIconParent.transform );
        unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>( unitIconTexturePrefab, unitIconBase.transform );
        leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>( leaguePlatePrefab, commonObj.leaguePlateParent.transform );
    }

    // フレンドリスト項目の情報更新
    public void SetFriendState( FriendData _friendData, params Unit[] _units )
    {
        // Picks the sort type handed to the unit icon from the screen being entered. Friend list
        // screens reuse the sort stored in the friend page's sort/filter state, request, accept
        // and listed league screens use Level, and any other screen uses None.
        InfiniteScrollItemBase.SortType sortType = InfiniteScrollItemBase.SortType.None;
        TransitMode transitTo = ( TransitMode )ed.transitParam.to;
        if ( transitTo == TransitMode.Friend_Top_Support_SortPanel ||
             transitTo == TransitMode.Friend_Top_Support_TypeSort ||
             transitTo == TransitMode.Friend_Top_Support_TypeFilter ||
             transitTo == TransitMode.Friend_Top_Invite_SortPanel ||
             transitTo == TransitMode.Friend_Top_Invite_TypeSort ||
             transitTo == TransitMode.Friend_Top_Invite_TypeFilter ||
             transitTo == TransitMode.Friend_SortPanel ||
             transitTo == TransitMode.Friend_TypeSort ||
             transitTo == TransitMode.Friend_TypeFilter ||
             transitTo == TransitMode.Friend_MultiTop ||
             transitTo == TransitMode.Friend_MultiTop_mode ||
             transitTo == TransitMode.Friend_Top ||
             transitTo == TransitMode.Friend_Top_Support ||
             transitTo == TransitMode.Friend_Top_FriendInviteMailList )
        {
            // This branch relies on the cached current scene object being castable to
            // FriendPageManager; its saved sortType is cast straight to the icon's enum.
            var nowManager = ( FriendPageManager )( object )sm.GetNowSceneCache();
            sortType = ( InfiniteScrollItemBase.SortType )nowManager.ed.sortFilterState.data.sortType;
        }
        else if ( transitTo == TransitMode.Friend_Top_Request ||
                  transitTo == TransitMode.Friend_Top_Accept ||
                  transitTo == TransitMode.League_RecordMatching ||
                  transitTo == TransitMode.League_FriendBattleRecordMatching ||
                  transitTo == TransitMode.League_TeamDetailFriendList ||
                  transitTo == TransitMode.League_TeamDetailFriendListFriendBattle ||
                  transitTo == TransitMode.League_MatchingFriendBattle ||
                  transitTo == TransitMode.League_TeamDetailFriendBattle ||
                  transitTo == TransitMode.LeagueResult_Reward ||
                  transitTo == TransitMode.LeagueResult_RewardDetail )
        {
            sortType = InfiniteScrollItemBase.SortType.Level;
        }
        else
        {
            sortType = InfiniteScrollItemBase.SortType.None;
        }
        friendData = _friendData;
        // The mail and charas arguments are null and isFriendConfirm is false, so SetState runs
        // its per-screen switch; the units go on to the cooperation skill check.
        SetState( friendData, null, sortType, false, null, _units );
    }
    public void SetDialogFriendState( FriendData _friendData )
    {
        // SetStateDialogFriend draws from both this field and the parameter, so the field is set
        // first.
        friendData = _friendData;
        SetStateDialogFriend( friendData );

    }
    // メールボックスのUI設定
    public void SetMailState( MailData _mailData )
    {
        // The partner's player record is looked up in the mail list by the partner id as a string,
        // and the row's FriendData is built from it rather than passed in.
        PlayerData data = ed.nm.mailListData.player_list[ _mailData.partner_player_id.ToString() ];
        friendData = new FriendData( data );
        // The mail goes to SetState for the MailBox branch. The list type is not set here, so
        // ed.friendListType must already be MailBox for the mail text to be drawn.
        SetState( friendData, _mailData, InfiniteScrollItemBase.SortType.Level, false, null, new Unit[] { } );
    }

    public void SetFriestMeetingRequestFriendState( FriendData _friendData )
    {
        friendData = _friendData;
        // Same path as the mail row but without mail: Level sort and an empty unit array for the
        // cooperation skill check.
        SetState( friendData, null, InfiniteScrollItemBase.SortType.Level, false, null, new Unit[] { } );
    }

    // フレーム変更用
    public void SetChangeFrameState( FriendData _friendData )
    {
        // Written before SetState because its switch reads ed.friendListType; the value stays
        // ChangeFrame for any later row drawn with that shared type.
        ed.friendListType = ExternalData.FriendListType.ChangeFrame;
        friendData = _friendData;
        SetState( friendData, null, InfiniteScrollItemBase.SortType.Level, false, null, new Unit[] { } );
    }

    /// <summary>
    /// update friend data.
    /// </summary>
    /// <param name="_friendData"></param>
    /// <param name="_sortType"></param>
    private void SetState(
        FriendData _friendData,
        MailData _mailData,
        InfiniteScrollItemBase.SortType _sortType,
        bool isFriendConfirm,
        CharaData[] _charas,
        params Unit[] _units
    )
    {
        // The icon data is built from the friend record. The league plate takes the open season id
        // and the friend's rtpvp2_title_id.
        CharaData charaData = new CharaData( _friendData );
        unitIconBase.EditUnitData( true, true, false, charaData, false, false, _sortType, friendData,null, 1, false, true, -1 );
        leaguePlate.SetLeaguePlate( ed.getOpenLeagueSeasonId, _friendData.rtpvp2_title_id );

        // Every optional block is hidden before the shared part is switched back on, so a row
        // redrawn in another mode keeps nothing from its previous mode. Rank and plate are not
        // touched there, hence the explicit SetActive(true) calls below.
        DisableAllFriendIconItem();

        commonObj.objectParent.SetActive( true );
        commonObj.RankParent.SetActive( true );
        commonObj.nameValue.text = _friendData.player_name;
        commonObj.rankValue.text = _friendData.player_rank.ToString();
        commonObj.leaguePlateParent.SetActive( true );

        // Skipped only for the dialog row, where SetStateDialogFriend passes true, so that row
        // shows no mode block and no skill notice.
        if ( !isFriendConfirm )
        {
            // The cooperation skill notice needs a positive friend point and a true
            // IsConnectSkillNoticed for the friend's chara_id. With add_friend_point at 0, the &&
            // short-circuits and the check is not made. _charas is null from every call in this
            // class.
            bool isDisplayFriendPt = _friendData.add_friend_point > 0;
            bool isDisplayCSkill = isDisplayFriendPt && CommonManager.IsConnectSkillNoticed( _charas, _units, charaData.chara_id );
            commonObj.cSkillNoticeTextObj.SetActive( isDisplayCSkill );

            // A matching case opens at most its own blocks; a list type with no case leaves only
            // the shared part visible.
            switch ( ed.friendListType )
            {
                case ExternalData.FriendListType.List:
                    lastPlayTimeObj.objectParent.SetActive( true );
                    lastPlayTimeObj.lastPlayTimeUnitValue.text = ed.GetLastTimeText( _friendData.last_access_date );
                    commonObj.newMark.SetActive( !ed.userInfo.IsNewFriend( _friendData.player_id ) );
                    break;
                case ExternalData.FriendListType.FriendSelect:
                    friendPointObj.objectParent.SetActive( true );
                    if ( ed.IsCampaignFPValue() )
                    {
                        // During a campaign the points are scaled and rounded up, then wrapped in
                        // NGUI colour tags that paint them yellow. For example, 7 points with a
                        // multiplier of 1.5 give 10.5, shown as 11.
                        friendPointObj.friendPointValue.text = "[FFFF00]" + Mathf.CeilToInt( _friendData.add_friend_point * ed.GetCampaignFPValue() ) + "[-]";
                    }
                    else
                    {
                        friendPointObj.friendPointValue.text = _friendData.add_friend_point.ToString();
                    }

                    timeObj.objectParent.SetActive( true );
                    int time;
                    string remarks;
                    string remarksText = string.Empty;
                    // Friends get a remark by the time type of hidden_date. Types 2 and 3 each
                    // format their own language entry with TimeUtility.FriendTimeData, and any
                    // other type leaves the label empty. Non-friends always get common_name_60.
                    if ( _friendData.IsFriend() )
                    {
                        time = TimeUtility.FriendTimeType( _friendData.hidden_date );
                        if ( time == 2 )
                        {
                            remarks =ed.GetLanguageData( "common_name_179" );
                            remarksText = string.Format( remarks, TimeUtility.FriendTimeData( _friendData.hidden_date ) );
                        }
                        else if ( time == 3 )
                        {
                            remarks = ed.GetLanguageData( "common_name_180" );
                            remarksText = string.Format( remarks, TimeUtility.FriendTimeData( _friendData.hidden_date ) );
                        }
                        else
                        {
                            remarksText = string.Empty;
                        }
                    }
                    else
                    {
                        remarksText = ed.GetLanguageData( "common_name_60" );
                    }
                    timeObj.timeUnitValue.text = remarksText;
                    break;
                case ExternalData.FriendListType.Request:
                    sendRequestObj.objectParent.SetActive( true );
                    sendRequestObj.requestTimeUnitValueLabel.text = ed.GetLastTimeText( _friendData.last_access_date );
                    break;
                case ExternalData.FriendListType.Accept:
                    receiveRequestObj.objectParent.SetActive( true );
                    receiveRequestObj.receiveTimeUnitValueLabel.text = ed.GetLastTimeText( _friendData.last_access_date );
                    break;
                case ExternalData.FriendListType.MailBox:
                    // Mail rows hide the rank but keep the league plate that was switched on
                    // above.
                    commonObj.RankParent.SetActive( false );
                    mailBox.objectParent.SetActive( true );
                    string mailMessage = string.Empty;
                    // Messages longer than 14 characters are cut. A 20-character message becomes
                    // its first 14 characters plus "...", 17 characters in all, while a message of
                    // exactly 14 is shown whole.
                    if ( ed.ConvertMailMessage( _mailData.message ).Length > 14 )
                    {
                        mailMessage = ed.ConvertMailMessage( _mailData.message ).Substring( 0, 14 ) + "...";
                    }
                    else
                    {
                        mailMessage = ed.ConvertMailMessage( _mailData.message );
                    }

                    // テキストを縦２行にしているがメールは縦１行表示なのでチェーンジライン除外をする
                    var change_key = new string[]
                    {
                        "\t", "\r", "\n",
                    };
                    // Tabs and line breaks are removed after cutting, so a cut message that
                    // contained them ends up shorter than 17 characters.
                    foreach ( var key in change_key )
                    {
                        mailMessage = mailMessage.Replace( key, string.Empty );
                    }

                    mailBox.mailStringValue.text = mailMessage;
                    // Only a protect_flag of exactly 1 shows the lock; any other value hides it.
                    if ( _mailData.protect_flag == 1 )
                    {
                        mailBox.protectMark.SetActive( true );
                    }
                    else
                    {
                        mailBox.protectMark.SetActive( false );
                    }
                    // The mail counts as unread until its mail_no appears in readedMails. The loop
                    // keeps running after a match, and duplicate entries change nothing.
                    bool isMailBoxUnreadState = true;
                    foreach ( ulong readMailNo in ed.userInfo.readedMails )
                    {
                        if ( readMailNo == _mailData.mail_no )
                        {
                            isMailBoxUnreadState = false;
                        }
                    }
                    mailBox.newMark.SetActive( isMailBoxUnreadState );
                    break;
                case ExternalData.FriendListType.FriendInviteMailList:
                    invaitMailObj.objectParent.SetActive( true );
                    // When no mission is selected or it has no invited list, the button's gray-out
                    // state is left as it was.
                    if ( ed.userInfo.selectMissionData != null && ( ed.userInfo.selectMissionData.invitedMailFriends != null ) )
                    {
                        invaitMailObj.CbsInvailButton.ChangeGrayOutMode( ed.userInfo.selectMissionData.invitedMailFriends.Contains( friendData.player_id ) );
                    }
                    break;
                case ExternalData.FriendListType.ResultFriendRequest:
                    resultFriendRequest.objectParent.SetActive( true );
                    SetResultFriendRequestState();
                    break;
                case ExternalData.FriendListType.LeagueRecordMatching:
                    {
                        // Friend-battle matching shows rank and plate. Every other record matching
                        // screen swaps them for the VS mark and the team detail block.
                        if ( ( TransitMode )ed.transitParam.to == TransitMode.League_MatchingFriendBattle )
                        {
                            commonObj.RankParent.SetActive( true );
                            commonObj.leaguePlateParent.SetActive( true );
                        }
                        else
                        {
                            commonObj.RankParent.SetActive( false );
                            commonObj.vsMark.SetActive( true );
                            commonObj.leaguePlateParent.SetActive( false );
                            teamDetail.objectParent.SetActive( true );
                        }
                        break;
                    }
                case ExternalData.FriendListType.LeagueTeamDetail:
                    commonObj.leaguePlateParent.SetActive( false );
                    break;
                case ExternalData.FriendListType.LeagueResultRequest:
                    commonObj.RankParent.SetActive( true );
                    commonObj.vsMark.SetActive( true );
                    commonObj.leaguePlateParent.SetActive( false );
                    resultFriendRequest.objectParent.SetActive( true );
                    // The request button is grayed out on the reward detail screen or once
                    // um.isFinishLeagueResultFriendRequest is set.
                    if ( ( TransitMode )ed.transitParam.to == TransitMode.LeagueResult_RewardDetail || um.isFinishLeagueResultFriendRequest )
                    {
                        resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode( true );
                    }
                    break;
                case ExternalData.FriendListType.ChangeFrame:
                    // The frame-change row hides the rank, name, new mark and plate, leaving the
                    // icon and the frame chosen at the end of SetState.
                    commonObj.RankParent.SetActive( false );
                    commonObj.nameValue.enabled = false;
                    commonObj.newMark.SetActive( false );
                    commonObj.leaguePlateParent.SetActive( false );
                    break;
                case ExternalData.FriendListType.LeagueFriendBattleMatcing:
                    {
                        commonObj.RankParent.SetActive( true );
                        commonObj.leaguePlateParent.SetActive( true );
                        teamDetail.objectParent.SetActive( true );
                        resultFriendRequest.objectParent.SetActive( false );
                        break;
                    }
                // Both friend battle result modes open the request block. This one hides its
                // button, while the friend request mode below shows the button and grays it per
                // um.isFinishLeagueResultFriendRequest.
                case ExternalData.FriendListType.LeagueFriendBattleResult:
                    {
                        commonObj.RankParent.SetActive( true );
                        commonObj.leaguePlateParent.SetActive( true );
                        teamDetail.objectParent.SetActive( false );
                        resultFriendRequest.objectParent.SetActive( true );
                        resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive( false );
                        break;
                    }
                case ExternalData.FriendListType.LeagueFriendBattleResultFriendRequest:
                    {
                        commonObj.RankParent.SetActive( true );
                        commonObj.leaguePlateParent.SetActive( true );
                        teamDetail.objectParent.SetActive( false );
                        resultFriendRequest.objectParent.SetActive( true );
                        resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive( true );
                        resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode( um.isFinishLeagueResultFriendRequest );
                        break;
                    }
            }
        }

        // Runs after the switch so it sees each mode's plate decision. With the plate active, the
        // name moves to x = -40; otherwise it moves to 0.
        commonObj.nameValue.transform.localPosition = commonObj.nameValue.transform.localPosition.SetX( commonObj.leaguePlateParent.activeSelf ? -40 : 0 );
        // The frame is chosen last and does not depend on the list mode.
        SetFriendDataFrame( _friendData );
    }

    private void SetStateDialogFriend( FriendData _friendData )
    {
        CharaData charaData = new CharaData( _friendData );
        unitIconBase.EditUnitData( true, true, false, charaData, false, false, InfiniteScrollItemBase.SortType.Level, null,null, 1, false, true, -1 );

        DisableAllFriendIconItem();

        commonObj.objectParent.SetActive( true );
        commonObj.nameValue.text = _friendData.player_name;
        commonObj.rankValue.text = _friendData.player_rank.ToString();

        // The dialog row is finished by the shared setup with isFriendConfirm true, so the
        // per-screen switch is skipped. It runs before the last-play-time block is set, because
        // DisableAllFriendIconItem inside it hides that block.
        SetState( friendData, null, InfiniteScrollItemBase.SortType.Level, true, null, new Unit[] { } );

        // The last-play block appears only when the access date converts to a valid Unix time.
        // Otherwise it stays hidden and its label keeps its old text.
        bool isLastPlayTime = TimeUtility.isValidTime( TimeUtility.GetUnixTime( _friendData.last_access_date ) );
    
        lastPlayTimeObj.objectParent.SetActive( isLastPlayTime );
        if ( isLastPlayTime )
        {
            lastPlayTimeObj.lastPlayTimeUnitValue.text = ed.GetLastTimeText( _friendData.last_access_date );
        }

    }

    /// <summary>
    /// フレンドの外枠をマネージメントサポート用の外枠にする
    /// </summary>
    /// <param name="_friendData"></param>
    private void SetFriendDataFrame( FriendData _friendData )
    {
        // Management support friends get the dedicated background, with the base, rank backgrounds
        // and decorations turned off. Other friends hide that background and let SetFrame pick the
        // frame from rtpvp2_frame_id.
        if ( _friendData.isManagementSupport )
        {
            commonObj.managementSupportBg.enabled = true;
            commonObj.baseBg.enabled = false;
            commonObj.rankBgLeft.enabled = false;
            commonObj.rankbgRight.enabled = false;
            commonObj.rankDecorationLeft.enabled = false;
            commonObj.rankDecorationRight.enabled = false;
        }
        else
        {
            commonObj.managementSupportBg.enabled = false;
            commonObj.SetFrame( _friendData.rtpvp2_frame_id );
        }
    }

    /// <summary>
    /// 全てのエレメントを非表示にする
    /// </summary>
    private void DisableAllFriendIconItem()
    {
        // Hides every mode block plus the skill notice and VS mark. The new mark, rank, plate and
        // name label are left for SetState to set.
        commonObj.objectParent.SetActive( false );
        friendPointObj.objectParent.SetActive( false );
        timeObj.objectParent.SetActive( false );
        lastPlayTimeObj.objectParent.SetActive( false );
        mailBox.objectParent.SetActive( false );
        sendRequestObj.objectParent.SetActive( false );
        receiveRequestObj.objectParent.SetActive( false );
        invaitMailObj.objectParent.SetActive( false );
        resultFriendRequest.objectParent.SetActive( false );
        teamDetail.objectParent.SetActive( false );
        commonObj.cSkillNoticeTextObj.SetActive( false );
        commonObj.vsMark.SetActive( false );
    }

    /// <summary>
    /// リザルト画面でのフレンド申請の状態を設定
    /// </summary>
    public void SetResultFriendRequestState()
    {
        // Reads friendData, so it needs a prior Set call. A player found by IsExsistFriendData
        // gets a grayed button labelled with common_name_58; anyone else gets an active button
        // labelled with common_name_148. It runs on draw and again after a successful
        // first-meeting request.
        if ( ed.IsExsistFriendData( friendData.player_id ) )
        {
            resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode( true );
            resultFriendRequest.ResultFriendRequestButtonLabel.text = ed.GetLanguageData( "common_name_58" );
        }
        else
        {
            resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode( false );
            resultFriendRequest.ResultFriendRequestButtonLabel.text = ed.GetLanguageData( "common_name_148" );
        }
    }

    public void OnClickRequestOK()
    {
        // Stores the row's player in ed.selectPlayerId and ed.selectFriendData, then opens the
        // request confirm window of the page manager matching the current scene name. Any other
        // scene falls back to the friend page. This handler passes true, where
        // OnClickRequestCancel passes false.
        SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
        ed.selectPlayerId = friendData.player_id;
        ed.selectFriendData = friendData;

        switch ( ed.transitParam.scene )
        {
            case "SceneBattleResult":
                sm.GetNowSceneCache().battleResultPageManager.OpenFriendRequestConfirmWindow( this, true );
                break;
            case "SceneLeague":
                sm.GetNowSceneCache().leaguePageManager.OpenFriendRequestConfirmWindow( this, true );
                break;
            case "SceneLeagueResult":
                sm.GetNowSceneCache().leagueResultPageManager.OpenFriendRequestConfirmWindow( this, true );
                break;
            default:
                sm.GetNowSceneCache().friendPageManager.OpenFriendRequestConfirmWindow( this, true );
                break;
        }
    }

    // 初回フレンド申請の確認
    public void OnClickFirstmeetingRequest()
    {
        SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
        ed.selectPlayerId = friendData.player_id;
        ed.selectFriendData = friendData;
    
        // Opens the friend dialog with a title, a message formatted with the player's name and two
        // button texts, all from the language table. The first callback sends the request; the
        // second only closes the dialog.
        cm.OpenCommonFriendDialog( friendData, ed.GetLanguageData( "system_134" ), string.Format( ed.GetLanguageData( "system_458" ), friendData.player_name ), ed.GetLanguageData( "ui_other_0053" ), ed.GetLanguageData( "ui_other_0052" ), ( friendDialogClose ) =>
        {
            // The dialog may hand back a null closer, so it is called only when present.
            if ( friendDialogClose != null )
            {
                friendDialogClose();
            }

            // The request is sent after the dialog closes, and each status code opens its own
            // confirm dialog.
            ed.nm.Request( friendData.player_id, ( res ) =>
            {
                switch ( ( StatusCode )res.status_code )
                {
                    case StatusCode.OK:
                        {
                            cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FriendRequestApply, ( closeDialog ) =>
                            {
                                // On success the friend is added to the cached request list, keyed
                                // by player id as a string, when that list is loaded. The result
                                // button is then re-evaluated.
                                if ( ed.nm.requestListData != null )
                                {
                                    ed.nm.requestListData.request_list.Add( friendData.player_id.ToString(), friendData );
                                }
        
                                closeDialog();
                                SetResultFriendRequestState();
                            }, friendData.player_name );
                            break;
                        }
                    case StatusCode.FullMyFriendList:
                        {
                            cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FullMyFriendList, ( closeDialog ) =>
                            {
                                closeDialog();
                            } );
                            break;
                        }
                    case StatusCode.FullMyFriendRequestList:
                        {
                            cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FullMyFriendRequestList, ( closeDialog ) =>
                            {
                                closeDialog();
                            } );
                            break;
                        }
                    case StatusCode.FullPartnerFriendList:
                        {
                            cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FullPartnerFriendList, ( closeDialog ) =>
                            {
                                closeDialog();
                            } );
                            break;
                        }
                    case StatusCode.FullPartnerFriendAcceptList:
                        {
                            cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FullPartnerFriendRequestList, ( closeDialog ) =>
                            {
                                closeDialog();
                            } );
                            break;
                        }
                    case StatusCode.AlreadyFriendRequest:
                        {
                            cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.Friend_Irreversible, ( closeDialog ) =>
                            {
                                closeDialog();
                            } );
                            break;
                        }
                    case StatusCode.AlreadyFriend:
                        {
                            cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FriendAlready, ( closeDialog ) =>
                            {
                                closeDialog();
                            } );
                            break;
                        }
                    default:
                        {
                            // Any status without a case shows NetworkConflict and, once it is
                            // dismissed, loads the boot scene with Boot_Top.
                            cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
                            {
                                dialogYes();
                                SingleObject<SceneManager>.instance.LoadScene( SceneList.SceneBoot, TransitMode.Boot_Top);
                            } );
                            break;
                        }
                }
            } );
        }, ( friendDialogClose ) =>
        {
            if ( friendDialogClose != null )
            {
                friendDialogClose();
            }
        }, false );
    }

    public void OnClickRequestCancel()
    {
        // Stores the same selection as OnClickRequestOK but always uses the friend page's window,
        // passing false.
        SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
        ed.selectPlayerId = friendData.player_id;
        ed.selectFriendData = friendData;
        sm.GetNowSceneCache().friendPageManager.OpenFriendRequestConfirmWindow( this, false );
    }

    public void OnClickAcceptOK()
    {
        // Unlike the request handlers, these leave ed.selectPlayerId and ed.selectFriendData
        // unchanged and hand the window this row. The cancel variant plays the cancel sound
        // instead of the select sound.
        SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
        sm.GetNowSceneCache().friendPageManager.OpenFriendAcceptConfirmWindow( this, true );
    }

    public void OnClickAcceptCanel()
    {
        SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
        sm.GetNowSceneCache().friendPageManager.OpenFriendAcceptConfirmWindow( this, false );
    }

    public void OnClickInvaitMail()
    {
        SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

        // The message sent is ed.playerParamInfo.sendMailId as text. The mission id comes from the
        // selected mission and the lobby id, password and region from MultiplayManager, so a
        // mission must be selected before this click.
        string setMessage = ed.playerParamInfo.sendMailId.ToString();
        uint missionId = (uint)ed.userInfo.selectMissionData.mission_id;
        string roomId = SingleObject<MultiplayManager>.instance.LobbyId;
        string roomPass = SingleObject<MultiplayManager>.instance.RoomPassword;
        ed.nm.Send( friendData.player_id, setMessage, missionId, roomId, roomPass, SingleObject<MultiplayManager>.instance.regionCode, ( res ) =>
        {
            switch ( ( StatusCode )res.status_code )
            {
                case StatusCode.OK:
                    {
                        // After the success dialog closes, the button is grayed and the friend is
                        // recorded as invited. The FriendInviteMailList branch of SetState reads
                        // that record when the row is redrawn.
                        cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FriendInvaitMailApply, ( closeDialogOK ) =>
                        {
                            closeDialogOK();
                            invaitMailObj.CbsInvailButton.ChangeGrayOutMode( true );
                            ed.userInfo.selectMissionData.SetInvitedFriend( friendData.player_id );
                        }, commonObj.nameValue.text );
                        break;
                    }
        
                // A message rejected for NG words sends the player to the mail edit scene once the
                // dialog closes.
                case StatusCode.ContainedNgwordMail:
                    {
                        cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FriendInvaitMailNGWord, ( closeDialogOK ) =>
                        {
                            closeDialogOK();
                            sm.LoadScene( SceneList.SceneMailBox, TransitMode.MailBox_MailEdit );
                        } );
                        break;
                    }
                default:
                    {
                        cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
                        {
                            dialogYes();
                            SingleObject<SceneManager>.instance.LoadScene( SceneList.SceneBoot, TransitMode.Boot_Top );
                        } );
                        break;
                    }
            }
        } );
    }

    /// <summary>
    /// チーム詳細表示
    /// </summary>
    public void OnClickTeamDetail()
    {
        SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

        // Only the league scene reacts; in any other scene the click just plays the sound. The
        // detail window opens only when IsConflictResponseOk accepts the status, and it receives
        // the current scene's target mode.
        switch ( ed.transitParam.scene )
        {
            case "SceneLeague":
                {
                    ed.nm.Detail( friendData.player_id, ( res ) =>
                    {
                        if ( NetworkManager.IsConflictResponseOk( ( StatusCode )res.status_code ) )
                        {
                            sm.GetNowSceneCache().leaguePageManager.OpenFriendListTeamDetailWindow( this, ( TransitMode )sm.nowScene.to );
                        }
                    } );
                    break;
                }
        }
    }
}
