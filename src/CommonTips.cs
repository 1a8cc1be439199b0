/*
 * Shows a one-line scrolling hint whose text is picked from the current screen mode. SetTipsValue
 * maps a TransitMode to a text key looked up through ed.GetLanguageData, writes the result to the
 * tips label and calls ReStart when the text changes. ReStart measures the label and computes a
 * start point to the right and an end point past the left background piece. It derives the slide
 * time from speed and hands off to SlideStart, which sets up the UIOperator slide with itself as
 * the callback. Start must run first to fetch or add that operator, and the static TipsStringType,
 * shared by every instance, steers the Friend_Detail hint.
 */
using UnityEngine;

public class CommonTips : LanguageUtil 
{
    /// <summary>
    /// Background GameObject that SetActive shows and hides with the label; Start and ReStart both
    /// return early when it is missing.
    /// </summary>
    public UnityEngine.GameObject bg;
    /// <summary>
    /// Left background piece. Its local x position and its width fix where the scroll ends in
    /// ReStart, which reads it whenever tips and bg are set.
    /// </summary>
    public UISprite bgLeft;
    /// <summary>
    /// Right background piece. Only its width is read, to place the scroll's start point 50 units
    /// beyond it.
    /// </summary>
    public UISprite bgRight;
    /// <summary>
    /// Label holding the hint text. It carries the UIOperator that moves it, and every ReStart
    /// resizes its width to fit the text.
    /// </summary>
    public UILabel tips;
    /// <summary>
    /// Static, so a value set through one instance is seen by all. This class writes it only in the
    /// League_RecordMatching case (to 5) and reads it only in the Friend_Detail case, where each of
    /// 0 to 5 selects a key and any other value leaves the text empty.
    /// </summary>
    public static int TipsStringType;
    /// <summary>
    /// Operator on the tips label, fetched or added in Start. It stays null if Start returned early
    /// or has not run, which is why SetTipsValue checks it before use.
    /// </summary>
    private UIOperator uiOperator;

    /// <summary>
    /// Scroll rate. ReStart divides the travel distance by this to get the slide time, so a larger
    /// value scrolls faster; at 0 the float division yields an infinite time rather than an
    /// exception.
    /// </summary>
    public float speed = 96f;
    /// <summary>
    /// Slide endpoints built by ReStart from local positions and reused by every SlideStart call.
    /// SlideStart before any ReStart would slide between two zero vectors.
    /// </summary>
    private UnityEngine.Vector3 start = Vector3.zero, end = Vector3.zero;

    // Use this for initialization
    void Start() 
    {
        // Both references are required. If either is missing, the method returns before creating
        // the operator and before hiding, so uiOperator stays null.
        if (tips == null || bg == null) 
        {
            return;
        }
        uiOperator = tips.GetComponent<UIOperator>();
        // Adding the component when it is absent means every later slide call past this point has
        // an operator to work with.
        if (uiOperator == null)
        {
            uiOperator = tips.gameObject.AddComponent<UIOperator>();
        }
        // Hidden until the first SetTipsValue call, which shows it again before choosing text.
        this.SetActive(false);
    }

    // Update is called once per frame
    void Update() 
    {
    }
    /// <summary>
    /// Shows the ticker and picks its text from _mode; a mode with no case hides it again. The
    /// label is rewritten only when the text differs or the operator was stopped. With _restartFlag
    /// false, the text changes but the slide keeps its old endpoints. Example: Unit_Top and then
    /// Unit_Sort both give ticker_3, so the second call leaves text and scroll untouched.
    /// </summary>
    public void SetTipsValue(TransitMode _mode, bool _restartFlag = true)
    {
        // Shown before the switch, so modes that end with an empty string still leave the
        // background and a blank label visible.
        this.SetActive(true);
        // Cases that assign nothing, such as League_SelectReward and League_RewardLeague, keep
        // this empty value.
        string tipsStr = string.Empty;
        switch (_mode)
        {
            //ランキングタイトル編成
            case TransitMode.League_Top:
            case TransitMode.League_TopUnlock:
                // League_Top and League_TopUnlock both land here; stacking case labels so several
                // modes share one key is the pattern used throughout the switch.
                tipsStr = this.ed.GetLanguageData("system_800");
                break;
            case TransitMode.League_TopNotAchieved:
            case TransitMode.League_TopNotAchievedDescription:
                tipsStr = this.ed.GetLanguageData("ticker_117");
                break;
            case TransitMode.League_TopAchievementBeginner:
            case TransitMode.League_TopLocked:
                tipsStr = this.ed.GetLanguageData("ticker_118");
                break;
            case TransitMode.League_BrigadeTeam:
            case TransitMode.League_BrigadeTeamLocked:
            case TransitMode.League_ChangeTeamPosition:
            case TransitMode.League_ChangeTeamPositionLocked:
                tipsStr = this.ed.GetLanguageData("ticker_104");
                break;

            case TransitMode.League_SelectReward:
            case TransitMode.League_RewardLeague:
                break;
            case TransitMode.League_RewardTitle:
                tipsStr = this.ed.GetLanguageData("system_801");
                break;
            case TransitMode.League_RewardRanking:
                tipsStr = this.ed.GetLanguageData("system_802");
                break;

            case TransitMode.League_RecordMatching:
                tipsStr = this.ed.GetLanguageData("system_803");
                // Sets the shared TipsStringType to 5, so a later Friend_Detail call on any
                // instance shows system_805 until the value is changed again.
                CommonTips.TipsStringType = 5;
                break;
            case TransitMode.League_FriendBattleRecordMatching:
                tipsStr = this.ed.GetLanguageData("ticker_113");
                break;
            case TransitMode.League_RecordSeason:
                tipsStr = this.ed.GetLanguageData("system_804");
                break;
            
            //ランキング確認
            case TransitMode.League_RankingTitleSelectLeague:
                tipsStr = this.ed.GetLanguageData("system_810");
                break;
            case TransitMode.League_RankingTitleSelectTitle:
                tipsStr = this.ed.GetLanguageData("system_811");
                break;
            case TransitMode.League_RankingTitleTotal:
                tipsStr = this.ed.GetLanguageData("system_812");
                break;
            case TransitMode.League_RankingTitleMy:
                tipsStr = this.ed.GetLanguageData("system_813");
                break;
            case TransitMode.League_RankingWorldTotal:
                tipsStr = this.ed.GetLanguageData("system_806");
                break;
            case TransitMode.League_RankingWorldFriend:
                tipsStr = this.ed.GetLanguageData("system_808");
                break;
            case TransitMode.League_RankingWorldMy:
                tipsStr = this.ed.GetLanguageData("system_807");
                break;
            case TransitMode.League_RankingWorldRecordTotal:
            case TransitMode.League_RankingWorldRecordFriend:
            case TransitMode.League_RankingWorldRecordMy:
            case TransitMode.League_RankingWorldRecord:
            case TransitMode.League_TeamDetailRankingWorldRecordTotal:
            case TransitMode.League_TeamDetailRankingWorldRecordFriend:
            case TransitMode.League_TeamDetailRankingWorldRecordMy:
                tipsStr = this.ed.GetLanguageData("system_814");
                break;
            case TransitMode.League_MatchingFriendBattle:
                // The key depends on mm.IsHost at the moment of the call: true picks ticker_111
                // and false picks ticker_112. The text is not refreshed if that flag changes
                // later.
                tipsStr = this.ed.GetLanguageData(mm.IsHost ? "ticker_111" : "ticker_112");
                break;
            case TransitMode.League_TeamDetailFriendList:
            case TransitMode.League_FriendDetail:
            case TransitMode.League_FriendRequestConfirm:
            case TransitMode.League_SelectRanking:
            case TransitMode.League_SelectFriendBattle:
            case TransitMode.League_TeamDetailRankingTitleTotal:
            case TransitMode.League_TeamDetailRankingTitleMy:
            case TransitMode.League_TeamDetailRankingWorldTotal:
            case TransitMode.League_TeamDetailRankingWorldFriend:
            case TransitMode.League_TeamDetailRankingWorldMy:
            case TransitMode.League_TeamDetailFriendBattle:
                // These modes clear the text explicitly. The ticker stays visible but blank,
                // unlike unlisted modes, which fall to default and are hidden.
                tipsStr = string.Empty;
                break;

            case TransitMode.Unit_Top:
                tipsStr = this.ed.GetLanguageData("ticker_3");
                break;
            case TransitMode.Unit_Material:
                tipsStr = this.ed.GetLanguageData("ticker_98");
                break;
            // Unit_Sort, Unit_TypeSort, Unit_TypeFilter and Unit_Album_Top all reuse Unit_Top's
            // key, so moving among them keeps the scroll where it is because the text does not
            // change.
            case TransitMode.Unit_Sort:
                tipsStr = this.ed.GetLanguageData("ticker_3");
                break;
            case TransitMode.Unit_TypeSort:
                tipsStr = this.ed.GetLanguageData("ticker_3");
                break;
            case TransitMode.Unit_TypeFilter:
                tipsStr = this.ed.GetLanguageData("ticker_3");
                break;
            case TransitMode.Unit_MixSelect:
                tipsStr = this.ed.GetLanguageData("ticker_5");
                break;
            case TransitMode.Unit_MixAddMulti:
                tipsStr = this.ed.GetLanguageData("ticker_101");
                break;
            case TransitMode.Unit_Album_Top:
                tipsStr = this.ed.GetLanguageData("ticker_3");
                break;
            case TransitMode.Unit_EvolveSelect:
                tipsStr = this.ed.GetLanguageData("ticker_99");
                break;
            case TransitMode.Unit_ExceedLimitSelect:
                tipsStr = this.ed.GetLanguageData("ticker_66");
                break;
            case TransitMode.Unit_SellConfirm:
            // The sell confirm, sell multi-add and rare sell confirm screens share ticker_10.
            case TransitMode.Unit_SellAddMulti:
            case TransitMode.Unit_SellRareConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_10");
                break;
                
            case TransitMode.Unit_LocationSelectOne:
            case TransitMode.Unit_LocationSelectOne_Mission_Solo:
            case TransitMode.Unit_LocationSelectOne_Mission_Host:
            case TransitMode.Unit_LocationSelectOne_Mission_Guest:
            case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
            case TransitMode.Unit_TowerSelectOne:
            case TransitMode.Unit_TowerConfirmSelectOne:
                tipsStr = this.ed.GetLanguageData("ticker_2");
                break;
            case TransitMode.Unit_LocationAddMulti:
            case TransitMode.Unit_LocationAddMulti_Mission_Solo:
            case TransitMode.Unit_LocationAddMulti_Mission_Host:
            case TransitMode.Unit_LocationAddMulti_Mission_Guest:
            case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
            case TransitMode.Unit_TowerAddMulti:
            case TransitMode.Unit_TowerConfirmAddMulti:
                tipsStr = this.ed.GetLanguageData("ticker_62");
                break;
            case TransitMode.Unit_HelperSelect:
            case TransitMode.Unit_HelperSelect_Location:
                tipsStr = this.ed.GetLanguageData("ticker_107");
                break;

            case TransitMode.Unit_PvPSelectOne:
                tipsStr = this.ed.GetLanguageData("ticker_2");
                break;
            case TransitMode.Unit_PvPAddMulti:
                tipsStr = this.ed.GetLanguageData("ticker_62");
                break;
            
            case TransitMode.UnitMenu_Top:
                tipsStr = this.ed.GetLanguageData("ticker_1");
                break;

            case TransitMode.Unit_LeagueSelectOne:
            case TransitMode.Unit_LeagueConfirmSelectOne:
                tipsStr = this.ed.GetLanguageData("ticker_2");
                break;
            case TransitMode.Unit_LeagueAddMulti:
            case TransitMode.Unit_LeagueConfirmAddMulti:
                tipsStr = this.ed.GetLanguageData("ticker_62");
                break;

            // Each debug mode sets an empty string. This keeps the ticker shown but blank instead
            // of reaching the default branch that hides it.
            case TransitMode.Debug_APITop:
                tipsStr = "";
                break;
            case TransitMode.Debug_FriendAPI:
                tipsStr = "";
                break;
            case TransitMode.Debug_PlayerAPI:
                tipsStr = "";
                break;
            case TransitMode.Debug_CharaAPI:
                tipsStr = "";
                break;
            case TransitMode.Debug_MissionAPI:
                tipsStr = "";
                break;
            case TransitMode.Debug_PvPAPI:
                tipsStr = "";
                break;
            case TransitMode.Debug_RTPvP2API:
                tipsStr = "";
                break;
           
            case TransitMode.Debug_SystemAPI:
                tipsStr = "";
                break;
            case TransitMode.Debug_StaminaInput:
                tipsStr = "";
                break;
            case TransitMode.Debug_ModItemSelect:
                tipsStr = "";
                break;
            case TransitMode.Debug_ModItemInput:
                tipsStr = "";
                break;
            case TransitMode.Debug_PvPEnergyInput:
                tipsStr = "";
                break;
            case TransitMode.Debug_PlayerRankInput:
                tipsStr = "";
                break;
            case TransitMode.Debug_AddExpInput:
                tipsStr = "";
                break;
            case TransitMode.Debug_TutorialInput:
                tipsStr = "";
                break;
            case TransitMode.Debug_ModLoginInput:
                tipsStr = "";
                break;

            //デモ
            case TransitMode.Debug_StoryDemoStageSelect:
            case TransitMode.Debug_StoryDemoMissionSelect:
            case TransitMode.Debug_StoryDemoStorySelect:
                tipsStr = "";
                break;

            case TransitMode.Debug_ModMissionSelect:
                tipsStr = "";
                break;
            case TransitMode.Debug_MissionSupport:
                tipsStr = "";
                break;
            case TransitMode.Debug_ModMissionIndividual:
                tipsStr = "";
                break;


            case TransitMode.Debug_DialogWindow:
            case TransitMode.Debug_FrameDialogSelect:
            case TransitMode.Debug_RTPvP2RankTitleWinInputWindow:
            case TransitMode.Debug_RTPvP2MatchingGroupWindow:
            case TransitMode.Debug_RTPvP2LockStateWindow:
            case TransitMode.Debug_UserDetailView:
                tipsStr = "";
                break;

            case TransitMode.Shop_MenuTop:
                tipsStr = this.ed.GetLanguageData("ticker_30");
                break;
            case TransitMode.Shop_AgeConfirm:
            case TransitMode.Shop_AgeReconfirm:
                // common_name_40 is also used by Shop_ParentAgreePaymentConfirm and
                // Shop_AgeRegistryComplete further down.
                tipsStr = this.ed.GetLanguageData("common_name_40");
                break;
            case TransitMode.Shop_StaminaRecovery:
            case TransitMode.Shop_StaminaRecoveryJewelError:
                // string.Format fills the {0} placeholder of the looked-up text with 1. If the
                // text has no placeholder the argument is ignored; a placeholder index beyond the
                // given arguments throws a FormatException.
                tipsStr = string.Format(this.ed.GetLanguageData("ticker_32"), 1);
                break;
            case TransitMode.Shop_UnitListExtend:
            case TransitMode.Shop_UnitListExtendJewelError:
                // Two arguments fill {0} with 1 and {1} with 5. The friend list case below passes
                // the same pair to ticker_34.
                tipsStr = string.Format(this.ed.GetLanguageData("ticker_33"), 1, 5);
                break;
            case TransitMode.Shop_FriendListExtend:
            case TransitMode.Shop_FriendListExtendJewelError:
                tipsStr = string.Format(this.ed.GetLanguageData("ticker_34"), 1, 5);
                break;
            case TransitMode.Shop_RecoverArenaPoint:
            case TransitMode.Shop_RecoverArenaPointJewelError:
                tipsStr = string.Format(this.ed.GetLanguageData("ticker_35"), 1);
                break;
            case TransitMode.Shop_JewellPurchase:
                tipsStr = this.ed.GetLanguageData("ticker_31");
                break;
            case TransitMode.Shop_ParentAgreePaymentConfirm:
            case TransitMode.Shop_AgeRegistryComplete:
                tipsStr = this.ed.GetLanguageData("common_name_40");
                break;
            case TransitMode.Shop_NekobaaTop:
            case TransitMode.Shop_NekobaaBuyConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_73");
                break;
            case TransitMode.Shop_TrialCoinTop:
            case TransitMode.Shop_TrialCoinBuyConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_86");
                break;
            case TransitMode.Shop_LeagueCoinTop:
            case TransitMode.Shop_LeagueCoinBuyConfirm:
                // League coin screens reuse ticker_86, the same key as the trial coin screens
                // above.
                tipsStr = this.ed.GetLanguageData("ticker_86");
                break;
            case TransitMode.Shop_LimitedCoinFirst:
            case TransitMode.Shop_LimitedCoinSecond:
            case TransitMode.Shop_LimitedCoinThird:
            case TransitMode.Shop_LimitedCoinFourth:
            case TransitMode.Shop_LimitedCoinFifth:
            case TransitMode.Shop_LimitedCoinConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_97");
                break;

            case TransitMode.Friend_Top:
                tipsStr = this.ed.GetLanguageData("ticker_37"); ;
                break;
            case TransitMode.Friend_Top_Support:
                tipsStr = this.ed.GetLanguageData("ticker_43"); ;
                break;
            case TransitMode.Friend_Top_Request:
                tipsStr = this.ed.GetLanguageData("ticker_59"); ;
                break;
            case TransitMode.Friend_Top_Accept:
                tipsStr = this.ed.GetLanguageData("ticker_61"); ;
                break;
            case TransitMode.Friend_Top_MailBox:
                tipsStr = this.ed.GetLanguageData("ticker_57");
                break;
            case TransitMode.Friend_Top_FriendInviteMailList:
                tipsStr = this.ed.GetLanguageData("ticker_47");
                break;
            case TransitMode.Friend_Top_FirstMeeting:
                tipsStr = this.ed.GetLanguageData("ticker_47");
                break;
            case TransitMode.Friend_AcceptConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_39");
                break;
            case TransitMode.Friend_RequestConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_38");
                break;
           
            case TransitMode.Friend_SortPanel:
                tipsStr = this.ed.GetLanguageData("ticker_37");
                break;

            case TransitMode.Friend_Detail:
                // Branches on the shared TipsStringType. For example, after League_RecordMatching
                // it is 5 and the ticker shows system_805; a value outside 0 to 5 matches no
                // branch and leaves tipsStr empty.
                if (TipsStringType == 0)
                {
                    tipsStr = this.ed.GetLanguageData("ticker_37");
                }
                else if (TipsStringType == 1)
                {
                    tipsStr = this.ed.GetLanguageData("ticker_39");
                }
                else if (TipsStringType == 2)
                {
                    tipsStr = this.ed.GetLanguageData("ticker_59");
                }
                else if (TipsStringType == 3)
                {
                    tipsStr = this.ed.GetLanguageData("ticker_38");
                }
                else if (TipsStringType == 4)
                {
                    tipsStr = this.ed.GetLanguageData("ticker_40");
                }
                else if (TipsStringType == 5)
                {
                    tipsStr = this.ed.GetLanguageData("system_805");
                }
                break;
            
            case TransitMode.Friend_MailDeleteConfirm:
                
                tipsStr = this.ed.GetLanguageData("ticker_57");
                break;
            case TransitMode.Friend_AcceptDeleteConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_39");
                break;
            case TransitMode.Friend_RequestDeleteConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_38");
                break;
            case TransitMode.Friend_SearchFriend:
                tipsStr = this.ed.GetLanguageData("ticker_41");
                break;
            case TransitMode.Friend_MultiTop:
            case TransitMode.Friend_MultiTop_mode:
                tipsStr = this.ed.GetLanguageData("ticker_48");
                break;
            case TransitMode.Friend_HelperSetting:
            case TransitMode.Friend_HelperSetting_Location:
                tipsStr = this.ed.GetLanguageData("ticker_107");
                break;

            case TransitMode.OtherMenu_Top:
            case TransitMode.OtherMenu_Setting:
            case TransitMode.OtherMenu_RightsExpression:
                tipsStr = this.ed.GetLanguageData("ticker_12");
                break;
            case TransitMode.OtherMenu_JewelConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_14");
                break;
            case TransitMode.OtherMenu_Agreement_Top:
            case TransitMode.OtherMenu_AgreementConfirm:
            case TransitMode.OtherMenu_BithDayConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_18");
                break;
            case TransitMode.OtherMenu_CopyRight:
            case TransitMode.OtherMenu_HelpMain:
            case TransitMode.OtherMenu_HelpSub:
            case TransitMode.OtherMenu_HelpDescription:
                tipsStr = this.ed.GetLanguageData("ticker_13");
                break;
            case TransitMode.OtherMenu_Inherit_Top:
            case TransitMode.OtherMenu_InheritData:
                tipsStr = this.ed.GetLanguageData("ticker_17");
                break;
            case TransitMode.OtherMenu_GoToTitle:
                tipsStr = this.ed.GetLanguageData("ticker_11");
                break;
            case TransitMode.OtherMenu_LoginConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_15");
                break;
            case TransitMode.OtherMenu_Rename:
            case TransitMode.OtherMenu_RenameConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_16");
                break;

            case TransitMode.Location_Top:
            case TransitMode.Location_Top_mission_Solo_Setting:
            case TransitMode.Location_Top_mission_Host_Setting:
            case TransitMode.Location_Top_mission_Guest_Setting:
            case TransitMode.Location_Top_mission_Guest_mode_Setting:
            case TransitMode.Location_Top_ChangePosition:
            case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
                tipsStr = this.ed.GetLanguageData("ticker_60");
                break;
            case TransitMode.Location_Top_mission_Host_standby:
            case TransitMode.Location_Top_mission_Guest_standby:
            case TransitMode.Location_Top_mission_Guest_mode_standby:
                tipsStr = this.ed.GetLanguageData("ticker_64");
                break;
            case TransitMode.Location_SubMission:
            case TransitMode.Location_SubMission_Mission_Solo:
            case TransitMode.Location_SubMission_Mission_Host:
            case TransitMode.Location_SubMission_Mission_Guest:
            case TransitMode.Location_SubMission_Mission_Guest_mode:
                // Sub-mission screens use the same ticker_60 as the location top screens, so
                // switching between them keeps the scroll running.
                tipsStr = this.ed.GetLanguageData("ticker_60");
                break;

            case TransitMode.Arena_Top:
                tipsStr = this.ed.GetLanguageData("ticker_21");
                break;
            case TransitMode.Arena_RewardFloor:
                tipsStr = this.ed.GetLanguageData("ticker_26");
                break;
            case TransitMode.Arena_RewardRanking:
                tipsStr = this.ed.GetLanguageData("ticker_27");
                break;
            case TransitMode.Arena_RankingGeneral:
            case TransitMode.Arena_RankingFriend:
            case TransitMode.Arena_RankingAround:
            case TransitMode.Arena_OpponentTeamConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_26");
                break;
            case TransitMode.Arena_RankingRecordList:
            case TransitMode.Arena_RankingRecord:
                tipsStr = this.ed.GetLanguageData("ticker_27");
                break;

            case TransitMode.Arena_Confirm:
                tipsStr = this.ed.GetLanguageData("ticker_22");
                break;
            case TransitMode.Arena_ConfirmRecoverArenaPoint:
            case TransitMode.Arena_ConfirmRecoverArenaPointJewelError:

                // Builds the same formatted text as Shop_RecoverArenaPoint, with the same
                // argument.
                tipsStr = string.Format(this.ed.GetLanguageData("ticker_35"), 1);
                break;

            case TransitMode.Arena_ResultPrepare:
            case TransitMode.Arena_Result:
                tipsStr = this.ed.GetLanguageData("ticker_25");
                break;

            case TransitMode.Arena_Location:
            case TransitMode.Arena_Location_Top_ChangePosition:
                tipsStr = this.ed.GetLanguageData("ticker_28");
                break;

            case TransitMode.Tower_Top:
            case TransitMode.Tower_FirstTimeWarning:
            case TransitMode.Tower_ChangeBrigadeWarning:
            case TransitMode.Tower_EmptyBrigadeWarning:
            case TransitMode.Tower_SubMission:
            case TransitMode.Tower_Help:
                tipsStr = this.ed.GetLanguageData("ticker_79");
                break;

            case TransitMode.Tower_RewardComplete:
                tipsStr = this.ed.GetLanguageData("ticker_82");
                break;

            case TransitMode.Tower_RewardMap:
                tipsStr = this.ed.GetLanguageData("ticker_81");
                break;

            case TransitMode.Tower_RewardFirstClear:
                tipsStr = this.ed.GetLanguageData("ticker_87");
                break;

            case TransitMode.Tower_BrigadeTeamTop:
            case TransitMode.Tower_BrigadeTeamExit:
            case TransitMode.Tower_ChangeTeamPosition:
            case TransitMode.Tower_AutoBrigadeConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_83");
                break;

            case TransitMode.Tower_ConfirmTeam:
            case TransitMode.Tower_StaminaRecovery:
            case TransitMode.Tower_StaminaRecoveryJewelError:
                tipsStr = this.ed.GetLanguageData("ticker_80");
                break;

            case TransitMode.Evolve_Top:
            case TransitMode.Evolve_RareConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_100");
                break;

            case TransitMode.ExceedLimit_Top:
            case TransitMode.ExceedLimit_RareConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_67");
                break;

            case TransitMode.BlazingEvolve_Top:
            case TransitMode.BlazingEvolve_RareConfirm:
            case TransitMode.RevertEvolve_Top:
            case TransitMode.RevertEvolve_RareConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_108");
                break;
            case TransitMode.Mission_Story_Stage_Normal:
            case TransitMode.Mission_Story_Mission_Normal:
                tipsStr = this.ed.GetLanguageData("ticker_42");
                break;

            case TransitMode.Mission_Story_Stage_Hard:
            case TransitMode.Mission_Story_Mission_Hard:
                tipsStr = this.ed.GetLanguageData("ticker_42");
                break;

          
            case TransitMode.Mission_Event_Stage:
            case TransitMode.Mission_Event_Mission:
                tipsStr = this.ed.GetLanguageData("ticker_42");
                break;

            case TransitMode.Mission_Event_Stage_Trial:
            case TransitMode.Mission_Event_Mission_Trial:
                tipsStr = this.ed.GetLanguageData("ticker_42");
                break;

            case TransitMode.Mission_PlayMode:
                tipsStr = this.ed.GetLanguageData("ticker_42");
                break;
            // The SideStoryNormal labels have no statements of their own and fall through to the
            // SideStoryHard body, so all four modes show ticker_42.
            case TransitMode.Mission_Story_Stage_SideStoryNormal:
            case TransitMode.Mission_Story_Mission_SideStoryNormal:
            
            case TransitMode.Mission_Story_Stage_SideStoryHard:
            case TransitMode.Mission_Story_Mission_SideStoryHard:
                tipsStr = this.ed.GetLanguageData("ticker_42"); 
                break;

            case TransitMode.Achievements_PageTopMenu:
                tipsStr = this.ed.GetLanguageData("ticker_90");
                break;
            case TransitMode.Achievements_PageListNotAchieved:
            case TransitMode.Achievements_PageListAchieved:
            case TransitMode.Achievements_PageApplyRewardConfirm:
            case TransitMode.Achievements_PageRewardConfirm:
            case TransitMode.Achievements_PageLockRewardConfirm:
                // The text depends on ed.achieveCategory at call time and is resolved through
                // getAchievementsCategoryTips.
                tipsStr = this.getAchievementsCategoryTips;
                break;

            case TransitMode.MailBox_Top:
            case TransitMode.MailBox_MailDetail:
                tipsStr = this.ed.GetLanguageData("ticker_57");
                break;
            case TransitMode.MailBox_MailEdit:
            case TransitMode.MailBox_MailEdit_Mission_Host:
                tipsStr = this.ed.GetLanguageData("ticker_69");
                break;

            case TransitMode.PresentBox_Top:
            case TransitMode.PresentBox_AllConfirm:
            case TransitMode.PresentBox_Confirm:
            case TransitMode.PresentBox_Error:
                tipsStr = this.ed.GetLanguageData("ticker_63");
                break;

            case TransitMode.Gasha_Top:
            case TransitMode.Gasha_RareGashaConfirm:
            case TransitMode.Gasha_FriendGashaConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_4");
                break;
            case TransitMode.TicketGasha_Top:
            case TransitMode.Gasha_TicketGashaConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_72");
                break;

            case TransitMode.Mix_Top:
            case TransitMode.Mix_RareConfirm:
            case TransitMode.Mix_FavoriteConfirm:
                tipsStr = this.ed.GetLanguageData("ticker_101");
                break;

            case TransitMode.Friend_Menu_Top:
                tipsStr = this.ed.GetLanguageData("ticker_36");
                break;
            default: 
                // Any mode without a case lands here. With no operator, the method returns and the
                // ticker stays shown by the SetActive(true) call above.
                if (this.uiOperator == null)
                {
                    return;
                }
                // ReStart runs first, remeasuring the label and opening a slide. Marking the
                // operator Stop afterwards makes the next matched SetTipsValue call see wasStopped
                // and rewrite the text even when it is unchanged.
                this.ReStart();
                this.uiOperator.operation = UIOperator.eOperation.Stop;
                // Hiding comes last, so the label and background are turned off whatever ReStart
                // did.
                this.SetActive(false);
                return;
               
        }
        // Only an Idle or stopped operator is re-enabled; an operator that is already sliding keeps running.
        bool wasStopped = this.uiOperator != null && this.uiOperator.operation == UIOperator.eOperation.Stop;
        if(this.uiOperator != null && (this.uiOperator.operation == UIOperator.eOperation.Idle || wasStopped))
        {
            this.uiOperator.operation = UIOperator.eOperation.Enable;
        }
        // Checked after the operator update, so a missing label still lets the operator be
        // re-enabled before the method returns.
        if (!tips)
        {
            return;
        }
        // The text is replaced and the slide restarted only when the hint actually changes or the
        // slide was stopped, so moving between screens that share a hint does not jump the scroll
        // back to the start.
        if (tipsStr != tips.text || wasStopped)
        {
            tips.text = tipsStr;

            // With _restartFlag false the new text is shown but ReStart is skipped. The label then
            // keeps the width and slide endpoints measured for the previous text.
            if (_restartFlag)
            {
                this.ReStart();
            }
        }
        
    }

    /// <summary>
    /// Maps ed.achieveCategory, cast to ShinobiAchievementsAsset.AchievementsCategory, to a ticker
    /// key. Any other value, including one with no named member, yields ticker_96.
    /// </summary>
    private string getAchievementsCategoryTips
    {
        get
        {
            switch ((ShinobiAchievementsAsset.AchievementsCategory)this.ed.achieveCategory)
            {
                case ShinobiAchievementsAsset.AchievementsCategory.RankC:
                    return this.ed.GetLanguageData("ticker_92");
                case ShinobiAchievementsAsset.AchievementsCategory.RankB:
                    return this.ed.GetLanguageData("ticker_93");
                case ShinobiAchievementsAsset.AchievementsCategory.RankA:
                    return this.ed.GetLanguageData("ticker_94");
                case ShinobiAchievementsAsset.AchievementsCategory.Limited:
                    return this.ed.GetLanguageData("ticker_95");
                case ShinobiAchievementsAsset.AchievementsCategory.Daily:
                    return this.ed.GetLanguageData("ticker_91");
                default:
                    return this.ed.GetLanguageData("ticker_96");
            }
        }
    }

    /// <summary>
    /// Remeasures the label for its current text, recomputes the slide endpoints and duration, and
    /// starts the slide again from the right. Returns with no change if tips or bg is missing;
    /// bgLeft, bgRight and uiOperator must also be set by the time it runs.
    /// </summary>
    public void ReStart()
    {
        if (!tips || !bg)
        {
            return;
        }
        // Widened first so the old, possibly narrower width does not limit the text while it is
        // measured.
        tips.width = 5000;
        float tipsWidth;
        tipsWidth = tips.printedSize.x;
        // The label is then narrowed to the measured width plus a 50-unit margin. The cast drops
        // the fraction, so 412.7 becomes 412 and the width 462.
        tips.width = (int)tipsWidth + 50;

        int bgWidth;
        Vector2 bgVector = bgLeft.transform.localPosition;
        bgWidth = bgRight.width;


        // The start x is bgRight's width plus 50, whatever bgRight's position. y keeps the label's
        // current local height, so the slide is horizontal.
        start = new Vector3(bgWidth + 50, tips.transform.localPosition.y, 0);
        // The end x is bgLeft's local x minus its width minus the text width. Example: bgLeft at x
        // -300 with width 20, text 400 wide and bgRight width 600 give start 650 and end -720.
        end = new Vector3(bgVector.x - bgLeft.width - tipsWidth, tips.transform.localPosition.y, 0);
        // Duration is distance over speed. In the example, 1370 / 96 ≈ 14.27, so longer text or a
        // wider gap lengthens the slide while the rate stays the same.
        uiOperator.animeTimeIn =   Vector3.Distance( start, end) / speed;
        this.SlideStart();
    }

    /// <summary>
    /// Sets up a slide from start to end and opens it. Because SlideStart passes itself as the
    /// callback, each time UIOperator invokes it the same slide is set up and opened again, using
    /// the endpoints ReStart last computed.
    /// </summary>
    public void SlideStart()
    {
        this.uiOperator.Initialize(UIOperator.eAnime.Slide,
                                        start,
                                        end,
                                         this.SlideStart, null);
        this.uiOperator.Open();
    }

    /// <summary>
    /// Turns the label component and the background GameObject on or off together. Each is
    /// null-checked on its own, so one missing reference does not block the other; the bool casts
    /// use UnityEngine.Object's check, which also treats destroyed objects as missing.
    /// </summary>
    public void SetActive(bool _active)
    {
        if ((bool)tips)
        {
            // Only the label component is toggled, so its GameObject stays active.
            tips.enabled = _active;
        }
        if ((bool)bg)
        {
            this.bg.SetActive(_active);
        }
    }
    #region enum
    /// <summary>
    /// Members take the implicit values 0 to 5 in order, the same numbers the Friend_Detail case
    /// compares TipsStringType with.
    /// </summary>
    public enum TipsChange
    {
        Friend_List_Detail,
        Frind_Approval_Detail,
        Friend_Application,
        Friend_Application_Detail,
        Friend_Other_Detail,
        Friend_Ninkai_Detail,
    }
    #endregion
}
