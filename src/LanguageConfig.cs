/*
 * Holds only compile-time string constants, grouped into nested classes by screen, dialog or list
 * item, with no methods, fields or state, so nothing here runs and no call order applies. Most
 * values are identifiers made of a prefix such as common_name_, system_, ticker_ or ui_ followed
 * by a number rather than display text, and the class never resolves them itself.
 * SceneLabelContents and CommonTips repeat many member names with different values, the second set
 * described by its own comments as tip text, so the class named in a reference decides which value
 * it gets. A few members are composite format strings instead of identifiers, and the debug
 * members of SceneLabelContents hold Japanese phrases. Because every member is const, C# copies
 * each value into the code that uses it at compile time, so an edit here takes effect only once
 * that code is rebuilt.
 */
using UnityEngine;

//言語ラベル取得DIネーム定義クラス
public class LanguageConfig
{
	#region scene単位の定義

	/// <summary>
	/// Holds a single default-name constant; SceneOtherMenuLanguage below declares a member of the
	/// same name and the same value, but the two are separate constants, so editing one leaves the
	/// other as it was.
	/// </summary>
	public class SceneConnectLanguage
	{
		public const string UserDefaultName = "NARUTO";
	}

	public class SceneOtherMenuLanguage
	{
		public const string UserDefaultName = "NARUTO";
	}

	/// <summary>
	/// scene毎に区分けする場合に使用してください
	/// </summary>
	public class SceneLabelContents
	{

		#region OtherMenu系

		/// <summary>
		/// OtherMenu_Top and OtherMenu_GoToTitle both hold common_name_6, so any lookup by either
		/// name yields the same result; giving one of them its own key means editing only that
		/// member.
		/// </summary>
		public const string OtherMenu_Top = "common_name_6"; // その他トップページ/その他メニュー/設定/よくある質問
		public const string OtherMenu_JewelConfirm = "common_name_282"; // 忍宝石引継ぎ確認
		/// <summary>
		/// OtherMenu_Agreement_Top, OtherMenu_AgreementConfirm and OtherMenu_BithDayConfirm all
		/// carry common_name_286; because they are separate names, any one of them can be moved to
		/// another key without touching the other two.
		/// </summary>
		public const string OtherMenu_Agreement_Top = "common_name_286"; // 利用規約
		public const string OtherMenu_AgreementConfirm = "common_name_286"; // 利用規約確認
		public const string OtherMenu_BithDayConfirm = "common_name_286"; // 生年月日の登録確認
		/// <summary>
		/// OtherMenu_CopyRight holds common_name_285 while OtherMenu_RightsExpression further down
		/// holds system_571; their trailing comments describe the same page, yet the values differ,
		/// so callers must pick the member whose key they want.
		/// </summary>
		public const string OtherMenu_CopyRight = "common_name_285"; // 権利表記
		public const string OtherMenu_GoToTitle = "common_name_6"; // タイトルへ
		/// <summary>
		/// The three help levels, main topic, question list and answer, share common_name_281, so
		/// all three screens resolve to one heading.
		/// </summary>
		public const string OtherMenu_HelpMain = "common_name_281"; // よくある質問・メイン項目
		public const string OtherMenu_HelpSub = "common_name_281"; // よくある質問・質問項目
		public const string OtherMenu_HelpDescription = "common_name_281"; // よくある質問・説明
		public const string OtherMenu_Inherit_Top = "common_name_284"; // 引継ぎ
		public const string OtherMenu_LoginConfirm = "common_name_288"; // ログイン認証
		public const string OtherMenu_Rename = "common_name_283"; // 名前変更
		/// <summary>
		/// Keys are not kept in numeric order: OtherMenu_Setting uses common_name_35 between
		/// members in the common_name_28x range, so no value here can be inferred from its
		/// neighbours.
		/// </summary>
		public const string OtherMenu_Setting = "common_name_35"; // 設定
		/// <summary>
		/// The two entries from here use the system_ prefix instead of common_name_, so the prefix
		/// varies within one screen group and says nothing about which group a value belongs to.
		/// </summary>
		public const string OtherMenu_PrivacyPolicy = "system_570"; // プライバシーポリシー
		public const string OtherMenu_RightsExpression = "system_571"; // 権利表記

		#endregion

		#region Mix系

		/// <summary>
		/// All three Mix constants share common_name_11; the same key reappears as
		/// MissionEventTab_Reinforcement further down, and editing either leaves the other
		/// unchanged.
		/// </summary>
		public const string Mix_Top = "common_name_11"; // 覚醒トップ
		public const string Mix_RareConfirm = "common_name_11"; // 覚醒レア覚醒確認
		public const string Mix_FavoriteConfirm = "common_name_11"; // 覚醒お気に入り確認

		#endregion

		#region Evolve系

		/// <summary>
		/// Evolve_Top and Evolve_RareConfirm share common_name_13, which MissionEventTab_Awakening
		/// also holds.
		/// </summary>
		public const string Evolve_Top = "common_name_13"; // 進化トップ
		public const string Evolve_RareConfirm = "common_name_13"; // 進化レア覚醒確認

		#endregion

		#region ExceedLimit系

		/// <summary>
		/// Both limit-break constants hold common_name_539, the value also held by
		/// MissionEventTab_LimitBreaking, Unit_ExceedLimitSelect,
		/// EvolveMaterialBoard.Initialize_StartExceedLimit and SortAndFilter.Sort_ExLimit; changing
		/// these two moves none of the others.
		/// </summary>
		public const string ExceedLimit_Top = "common_name_539"; // 限界突破トップ
		public const string ExceedLimit_RareConfirm = "common_name_539"; // 限界突破レア覚醒確認

		#endregion

		#region ブレイジング進化進化系

		/// <summary>
		/// The blazing evolve top and rare confirm share common_name_752 and, unlike the Mix,
		/// Evolve and limit-break keys, that value is used nowhere else in this class.
		/// </summary>
		public const string BlazingEvolve_Top = "common_name_752"; // ブレイジング進化トップ
		public const string BlazingEvolve_RareConfirm = "common_name_752"; // ブレイジング進化レア覚醒確認

		#endregion

		#region FriendList系

		/// <summary>
		/// Friend_Top, Friend_Top_FirstMeeting and Friend_SortPanel share common_name_444, while
		/// the other Friend_Top_ tabs each carry a distinct key.
		/// </summary>
		public const string Friend_Top = "common_name_444"; // 契-あなたに渡す支援リスト編集-
		public const string Friend_Top_Support = "common_name_377"; // 友達一覧
		/// <summary>
		/// Friend_Top_Request's common_name_148 is the same value as
		/// PageBattleResultFirstmeeting.Friend_Request.
		/// </summary>
		public const string Friend_Top_Request = "common_name_148"; // 友達申請一覧
		public const string Friend_Top_Accept = "common_name_149"; // 友達申請承認一覧
		/// <summary>
		/// Friend_Top_MailBox holds common_name_146, the same as MailBox_Top below, so the
		/// friend-list mail tab and the mailbox screen resolve alike.
		/// </summary>
		public const string Friend_Top_MailBox = "common_name_146"; // メールBOX
		/// <summary>
		/// Its value common_name_508 is used by no other constant in this class.
		/// </summary>
		public const string Friend_Top_FriendInviteMailList = "common_name_508";
		public const string Friend_Top_FirstMeeting = "common_name_444"; // 出会い一覧
		public const string Friend_SortPanel = "common_name_444"; // 並び替えパネル
		public const string Friend_SearchFriend = "common_name_277"; // 忍ID検索
		/// <summary>
		/// Friend_MultiTop and Friend_HelperSetting use system_ keys, unlike the common_name_ keys
		/// around them.
		/// </summary>
		public const string Friend_MultiTop = "system_401"; // マルチ友達一覧
		public const string Friend_UserDetail = "common_name_457"; // 友達詳細
		public const string Friend_HelperSetting = "system_866"; // 共鳴スキル設定
		public const string Friend_Menu_Top = "common_name_5"; // 友達メニュー

		#endregion

		#region MailBox系

		/// <summary>
		/// MailBox_Top and MailBox_MailEdit hold adjacent keys, 146 and 147; the edit screen is the
		/// only mailbox heading with a key not shared with the friend tabs.
		/// </summary>
		public const string MailBox_Top = "common_name_146"; // メールボックス
		public const string MailBox_MailEdit = "common_name_147"; // メールボックス

		#endregion

		#region Location系

		/// <summary>
		/// Only Location_Top carries the Location_ prefix; Team_selection and FriendRecruitment sit
		/// in the same group without it, so finding every location heading means searching by group
		/// or value, not by prefix.
		/// </summary>
		public const string Location_Top = "common_name_10"; // マルチトップ
		public const string Team_selection = "common_name_383"; // マルチチーム選択
		public const string FriendRecruitment = "common_name_529"; // 進軍マルチフレンド申請

		#endregion

		#region Mission系

		/// <summary>
		/// The four story constants share common_name_48 across normal and hard, stage and mission,
		/// so neither difficulty nor view is told apart by this value.
		/// </summary>
		public const string Mission_Story_Stage_Normal = "common_name_48"; // ステージ（進軍場）-ストーリー-通常
		public const string Mission_Story_Mission_Normal = "common_name_48"; // ミッション（進軍場）-ストーリー-通常
		public const string Mission_Story_Stage_Hard = "common_name_48"; // ステージ（進軍場）-ストーリー-難易度
		public const string Mission_Story_Mission_Hard = "common_name_48"; // ミッション（進軍場）-ストーリー-難易度
		/// <summary>
		/// The regular event stage and mission share common_name_49.
		/// </summary>
		public const string Mission_Event_Stage = "common_name_49"; // ステージ（進軍場）-イベント-
		public const string Mission_Event_Mission = "common_name_49"; // ミッション（進軍場）-イベント-
		/// <summary>
		/// The trial event variants share system_719, a key separate from the regular event pair,
		/// and have no same-named members in CommonTips.
		/// </summary>
		public const string Mission_Event_Stage_Trial = "system_719"; // ステージ（進軍場）-イベント-体験版
		public const string Mission_Event_Mission_Trial = "system_719"; // ミッション（進軍場）-イベント-体験版
		public const string Mission_PlayMode = "common_name_458"; // プレイモード
		/// <summary>
		/// All four side-story constants share common_name_799 regardless of difficulty or view.
		/// </summary>
		public const string Mission_SideStory_Stage_Normal = "common_name_799"; // ステージ（進軍場）-サイドストーリー-通常
		public const string Mission_SideStory_Stage_Hard = "common_name_799"; // ステージ（進軍場）-サイドストーリー-難易度
		public const string Mission_SideStory_Mission_Normal = "common_name_799"; // ミッション（進軍場）-サイドストーリー-通常
		public const string Mission_SideStory_Mission_Hard = "common_name_799"; // ミッション（進軍場）-サイドストーリー-難易度

		#endregion

		#region MissionEventTab系

		/// <summary>
		/// MissionEventTab_Emergency, DecisiveBattle and GoldAcquisition have keys of their own,
		/// while the three material tabs below borrow keys from other groups.
		/// </summary>
		public const string MissionEventTab_Emergency = "common_name_608"; // 緊急任務
		public const string MissionEventTab_DecisiveBattle = "common_name_552"; // 決選任務
		/// <summary>
		/// The three material tabs reuse the headings of the growth screens: Reinforcement equals
		/// Mix_Top (common_name_11), Awakening equals Evolve_Top (common_name_13) and LimitBreaking
		/// equals ExceedLimit_Top (common_name_539).
		/// </summary>
		public const string MissionEventTab_Reinforcement = "common_name_11"; // 覚-覚醒材料集め-
		public const string MissionEventTab_Awakening = "common_name_13"; // 進-進化材料集め-
		public const string MissionEventTab_LimitBreaking = "common_name_539"; // 限-限界突破材料集め-
		public const string MissionEventTab_GoldAcquisition = "common_name_609"; // 金-金策任務-

		#endregion


		#region 本戦結果系

		/// <summary>
		/// Main and guest reward results share common_name_254; the first-meeting result uses
		/// common_name_256.
		/// </summary>
		public const string BattleResult_MainReward = "common_name_254"; // 本戦結果（報酬）
		public const string BattleResult_GuestReward = "common_name_254"; // 支援結果（報酬）
		public const string BattleResult_FirstMeeting = "common_name_256"; // 本戦結果（出会い）

		#endregion

		#region プレゼント系

		/// <summary>
		/// Every PresentBox constant in this class holds common_name_7, while the same four names
		/// in CommonTips all hold common_name_8.
		/// </summary>
		public const string PresentBox_Top = "common_name_7"; // プレゼントBOX
		public const string PresentBox_AllConfirm = "common_name_7"; // プレゼントBOX一括受取り確認
		public const string PresentBox_Confirm = "common_name_7"; // プレゼントBOX個別受取り確認
		public const string PresentBox_Error = "common_name_7"; // プレゼントBOX受取りエラー

		#endregion

		#region Unit系

		/// <summary>
		/// Unit_Top, the sort and filter tabs and every Location, PvP, Tower and League member
		/// selection constant below share common_name_15; only the material, album and sell entries
		/// carry other keys.
		/// </summary>
		public const string Unit_Top = "common_name_15"; // 申し込み詳細（進軍場にいる）
		public const string Unit_Sort = "common_name_15"; // 並び替えタブ
		public const string Unit_TypeSort = "common_name_15"; // 属性ソートタブ
		public const string Unit_TypeFilter = "common_name_15"; // 属性フィルタタブ
		/// <summary>
		/// Unit_MixSelect and Unit_EvolveSelect both hold system_557, and Unit_MixAddMulti holds
		/// the next key, system_558.
		/// </summary>
		public const string Unit_MixSelect = "system_557"; // 選択対象選択（素材選択（覚醒）
		public const string Unit_MixAddMulti = "system_558"; // 選択対象追加（素材選択（覚醒））
		public const string Unit_Album_Top = "common_name_16"; // 図鑑
		public const string Unit_EvolveSelect = "system_557"; // 選択対象選択（素材選択（進化））
		public const string Unit_ExceedLimitSelect = "common_name_539"; // 選択対象選択（素材選択（限界突破））
		public const string Unit_LocationSelectOne = "common_name_15"; // メンバー選択（進軍場）（忍宝）;
		public const string Unit_LocationAddMulti = "common_name_15"; // メンバー追加（進軍場）（忍宝）;
		public const string Unit_PvPSelectOne = "common_name_15"; // メンバー選択（無幻城）（忍宝）;
		public const string Unit_PvPAddMulti = "common_name_15"; // メンバー追加（無幻城）（忍宝）;
		public const string Unit_TowerSelectOne = "common_name_15"; // メンバー選択（忍塔）（忍宝）;
		public const string Unit_TowerAddMulti = "common_name_15"; // メンバー追加（忍塔）（忍宝）;
		public const string Unit_TowerConfirmSelectOne = "common_name_15"; // メンバー確認（忍塔）（忍宝）;
		public const string Unit_TowerConfirmAddMulti = "common_name_15"; // メンバー確認（追加）（忍塔）（忍宝）;
		public const string Unit_LeagueSelectOne = "common_name_15"; // メンバー選択（忍界武闘場）（忍宝）;
		public const string Unit_LeagueAddMulti = "common_name_15"; // メンバー追加（忍界武闘場）（忍宝）;
		public const string Unit_LeagueConfirmSelectOne = "common_name_15"; // メンバー確認（忍界武闘場）（忍宝）;
		public const string Unit_LeagueConfirmAddMulti = "common_name_15"; // メンバー確認（追加）（忍界武闘場）（忍宝）;
		public const string Unit_Material = "system_771"; // 素材選択（強化）
		/// <summary>
		/// Unit_SellAddMulti and Unit_SellRareConfirm share common_name_14; CommonTips has a single
		/// Unit_Sell instead of these two names.
		/// </summary>
		public const string Unit_SellAddMulti = "common_name_14"; // 一括売却
		public const string Unit_SellRareConfirm = "common_name_14"; // 忍宝一括売却確認（レア）

		#endregion

		#region Unit・その他系

		/// <summary>
		/// This group mixes the unit menu heading with shop headings; Shop_AgeConfirm and
		/// Shop_JewellPurchase share common_name_40, and CommonTips.Shop_AgeConfirm holds that same
		/// common_name_40 rather than a ticker_ key.
		/// </summary>
		public const string UnitMenu_Top = "common_name_2"; // メモリートップ
		public const string Shop_MenuTop = "common_name_4"; // ショップメニュー
		public const string Shop_AgeConfirm = "common_name_40"; // 忍宝石購入年齢確認
		public const string Shop_JewellPurchase = "common_name_40"; // 忍宝石購入

		public const string Shop_StaminaRecovery = "common_name_41"; // スタミナ回復
		/// <summary>
		/// Shop_Nekobaa's common_name_540 is also NekobaShop.Title, and Shop_Trial's
		/// common_name_617 is also NekobaShop.TrialShopTitle.
		/// </summary>
		public const string Shop_Nekobaa = "common_name_540"; // ネコバアトップ
		public const string Shop_Trial = "common_name_617"; // 体験版利用メニュー
		public const string Shop_League = "common_name_751"; // 忍界武闘場利用メニュー
		public const string Shop_NekobaaLimited = "common_name_624"; // ネコバア期間限定トップ

		#endregion

		#region ガシャ系

		/// <summary>
		/// Gasha_TicketGashaConfirm's common_name_542 matches PageTicketGashaCobfirm.TicketGasha;
		/// Gasha_RareGashaConfirm and Gasha_EventGashaConfirm share common_name_36.
		/// </summary>
		public const string Gasha_Top = "common_name_3"; // ガシャメニュー
		public const string Gasha_FriendGashaConfirm = "common_name_37"; // 友枠ガシャ確認
		public const string Gasha_TicketGashaConfirm = "common_name_542"; // ガシャチケットガシャ確認
		public const string Gasha_RareGashaConfirm = "common_name_36"; // レアガシャ確認
		public const string Gasha_EventGashaConfirm = "common_name_36"; // イベントガシャ確認
		/// <summary>
		/// GashaResult_Result is the only system_ key in the gasha group.
		/// </summary>
		public const string GashaResult_Result = "system_426"; // ガシャ結果

		#endregion

		#region 忍界武闘場系
		/// <summary>
		/// The eleven constants from Arena_Top through Arena_GetReward all hold common_name_55;
		/// only Arena_Location differs, with common_name_496.
		/// </summary>
		public const string Arena_Top = "common_name_55"; // 忍界武闘場トップ
		public const string Arena_RewardFloor = "common_name_55"; // 無幻城報酬（各階）
		public const string Arena_RewardRanking = "common_name_55"; // 無幻城報酬（ランキング）
		public const string Arena_RankingGeneral = "common_name_55"; // 一般ランキング
		public const string Arena_RankingFriend = "common_name_55"; // 友達ランキング
		public const string Arena_RankingAround = "common_name_55"; // 周囲ランキング
		public const string Arena_RankingRecordList = "common_name_55"; // 対戦した忍リスト
		public const string Arena_RankingRecord = "common_name_55"; // 対戦結果
		public const string Arena_Confirm = "common_name_55"; // 対戦敵チーム確認
		public const string Arena_Result = "common_name_55"; // 対戦結果
		public const string Arena_GetReward = "common_name_55"; // 対戦結果の報酬受け取り
		public const string Arena_Location = "common_name_496"; // 忍界武闘場でのマルチの情報
		#endregion

		#region 忍塔系
		/// <summary>
		/// Tower constants use common_name_561 except the two team-building entries,
		/// Tower_BrigadeTeamTop and Tower_ChangeTeamPosition, which use common_name_563.
		/// </summary>
		public const string Tower_Top = "common_name_561"; // 忍塔トップ
		public const string Tower_Mission = "common_name_561"; // 忍塔ミッション
		public const string Tower_SelectStamina = "common_name_561"; // 忍塔スタミナ消費選択
		public const string Tower_RewardComplete = "common_name_561"; // 忍塔報酬（全階層クリア）
		public const string Tower_RewardMap = "common_name_561"; // 忍塔報酬（階層クリア）
		public const string Tower_RewardFirstClear = "common_name_561"; // 忍塔報酬（初回クリア）
        public const string Tower_BrigadeTeamTop = "common_name_563"; // 忍塔 忍旅団
        public const string Tower_ChangeTeamPosition = "common_name_563"; // 忍塔 メンバー編成
        public const string Tower_ConfirmTeam = "common_name_561"; // 忍塔 チーム確認
        public const string Tower_SelectTeam = "common_name_561"; // 忍塔 チーム選択
		#endregion

		#region 罠発見メニュー系
		/// <summary>
		/// Only Achievements_PageTopMenu has a key of its own, common_name_615; the list and
		/// confirmation entries hold common_name_561 and common_name_563, equal to the tower
		/// entries above, so the two groups are edited separately even though their values match.
		/// </summary>
		public const string Achievements_PageTopMenu = "common_name_615"; // 罠発見 トップ
		public const string Achievements_PageListNotAchieved = "common_name_561"; // 罠発見 一覧画面（未達成）
		public const string Achievements_PageListAchieved = "common_name_561"; // 罠発見 一覧画面（達成）
		public const string Achievements_PageApplyRewardConfirm = "common_name_561"; // 罠発見  報酬受け取り確認ダイアログ（期間内）
		public const string Achievements_PageRewardConfirm = "common_name_561"; // 罠発見 報酬受け取り確認ダイアログ（期間外）
		public const string Achievements_PageLockRewardConfirm = "common_name_563"; // 罠発見 報酬受け取り確認ダイアログ（ロック解除時）

		#endregion

		#region 忍界武闘場系
		/// <summary>
		/// League_ and Arena_ constants are separate sets with no value in common, so a change to
		/// one set never reaches the other.
		/// </summary>
		public const string League_Top = "common_name_633"; // 忍界武闘場トップ
		public const string League_BrigadeTeam = "common_name_741"; // 忍旅団編集
		public const string League_ChangeTeamPosition = "common_name_741"; // メンバー編成(武闘場)
		public const string League_SelectReward = "common_name_646"; // チーム編成 リワード確認
		/// <summary>
		/// League_RewardLeague, the three per-slot League_RankingWorldRecordTotal, Friend and My
		/// entries, League_TeamDetail, League_FriendDetail and League_FriendRequestConfirm all
		/// reuse League_Top's common_name_633.
		/// </summary>
		public const string League_RewardLeague = "common_name_633"; // 称号スコア別報酬リスト
		/// <summary>
		/// League_RewardTitle and League_RewardRanking hold different keys, 651 and 652, even
		/// though their trailing comments read alike.
		/// </summary>
		public const string League_RewardTitle = "common_name_651"; // 月間戦績ランキング下位報酬
		public const string League_RewardRanking = "common_name_652"; // 月間戦績ランキング下位報酬
		/// <summary>
		/// Both record views and League_FriendBattleRecordMatching share common_name_645.
		/// </summary>
		public const string League_RecordMatching = "common_name_645"; // マッチング履歴閲覧
		public const string League_RecordSeason = "common_name_645"; // 戦績履歴閲覧
		public const string League_SelectRanking = "system_848"; // 順位表バナー
		/// <summary>
		/// The four League_RankingTitle constants share common_name_672 here, while their
		/// CommonTips counterparts each get a separate key, system_810 through system_813.
		/// </summary>
		public const string League_RankingTitleSelectLeague = "common_name_672"; // 月間戦績他ランキング一覧
		public const string League_RankingTitleSelectTitle = "common_name_672"; // 月間戦績他ランキング一覧
		public const string League_RankingTitleTotal = "common_name_672"; // 月間戦績他ランキング一覧
		public const string League_RankingTitleMy = "common_name_672"; // 月間戦績他ランキング一覧
		/// <summary>
		/// The three League_RankingWorld constants share common_name_671, and
		/// League_RankingWorldRecord below holds that same key rather than the common_name_633 of
		/// the per-slot record entries declared between them.
		/// </summary>
		public const string League_RankingWorldTotal = "common_name_671"; // ご自身の武闘被ランキング順位
		public const string League_RankingWorldFriend = "common_name_671"; // ご自身の武闘被ランキング順位
		public const string League_RankingWorldMy = "common_name_671"; // ご自身の武闘被ランキング順位
		public const string League_RankingWorldRecordTotal = "common_name_633"; // 前月度ご自身の総合武闘被ランキング順位
		public const string League_RankingWorldRecordFriend = "common_name_633"; // 前月度ご自身の友枠武闘被ランキング順位
		public const string League_RankingWorldRecordMy = "common_name_633"; // 前月度ご自身の君枠武闘被ランキング順位
		public const string League_RankingWorldRecord = "common_name_671"; // ｰ世界武闘ﾗﾝｷﾝｸﾞｰ前月度ランキング順位(総合)、ｰ世界武闘ﾗﾝｷﾝｸﾞｰ前月度ランキング順位(救友枠)、ｰ世界武闘ﾗﾝｷﾝｸﾞｰ前月度ランキング順位(君枠)
		public const string League_TeamDetail = "common_name_633"; // 対戦タブ プレイヤー詳細
		public const string League_FriendDetail = "common_name_633"; // プレイヤー詳細ページ
		public const string League_FriendRequestConfirm = "common_name_633"; // 対戦リクエスト確認
		/// <summary>
		/// The friend battle entries use system_ keys: selection is system_905 and matching
		/// system_895, declared in reverse of numeric order.
		/// </summary>
		public const string League_SelectFriendBattle = "system_905"; // 友枠対戦 ボタンクリック
		public const string League_MatchingFriendBattle = "system_895"; // 友枠対戦 マッチング
		public const string League_FriendBattleRecordMatching = "common_name_645"; // 対戦リクエスト受け取り

		#endregion 

		#region Result武闘場系
		/// <summary>
		/// LeagueResult_Reward stands alone in its group and has no same-named member in
		/// CommonTips.
		/// </summary>
		public const string LeagueResult_Reward = "common_name_686"; // リザルト報酬
		#endregion 


		#region  デバッグ系

		/// <summary>
		/// The debug constants from here to the end of the class hold Japanese phrases, not
		/// prefix-and-number identifiers, so each value is already readable text; no two of these
		/// phrases are equal.
		/// </summary>
		public const string Debug_APITop = "デバックトップページ";
		public const string Debug_FriendAPI = "フレンド関連API";
		public const string Debug_PlayerAPI = "プレイヤー関連API";
		public const string Debug_CharaAPI = "キャラクター関連API";
		public const string Debug_MissionAPI = "ミッション関連API";
		public const string Debug_PvPAPI = "無幻城関連API";
		public const string Debug_NinkaiAPI = "忍界武闘場関連API";
		public const string Debug_RTPvP2API = "忍界頂上決戦関連API";
		public const string Debug_BannerAPI = "バナー関連API";
		public const string Debug_SystemAPI = "システム関連API";

		/// <summary>
		/// The debug input window titles that follow are grouped by blank lines: stamina and items,
		/// then the PvP values, then player state, then characters and other data; the grouping has
		/// no effect on any value.
		/// </summary>
		public const string Debug_StaminaInput = "スタミナ入力";
		public const string Debug_ModItemSelect = "所持数変更するアイテム選択";
		public const string Debug_ModItemInput = "アイテム所持数入力";

		public const string Debug_PvPEnergyInput = "無幻城用行動力入力";
		public const string Debug_ModPvPPointInput = "無幻城ポイント入力";
		public const string Debug_ModPvPWinLoseInput = "無幻城勝敗数入力";

		public const string Debug_PlayerRankInput = "忍ランク入力";
		public const string Debug_AddExpInput = "プレイヤー追加経験値入力";
		public const string Debug_TutorialInput = "チュートリアル進行入力";
		public const string Debug_ModLoginInput = "ログイン回数入力";
		public const string Debug_StoryDemo = "ストーリーデモ確認";
		public const string Debug_ModMissionSelect = "ミッション更新選択";
		public const string Debug_MissionSupport = "ミッション助っ人情報追加";
		public const string Debug_ModMissionIndividual = "ミッション個別更新";

		public const string Debug_AddChara = "キャラクター追加";
		public const string Debug_AddPresentBox = "プレゼント追加";
		public const string Debug_ModChara = "キャラクター更新";
		public const string Debug_ModBook = "図鑑更新";
		public const string Debug_ListExtending = "リスト拡張";
		public const string Debug_WinLoseInputWindow = "勝敗数更新";
		public const string Debug_TitlePointInputWindow = "称号ポイント数更新";
		public const string Debug_RankPointInputWindow = "ランクポイント数更新";
		public const string Debug_NekoBaaCoinInputWindow = "ネコバアコイン数更新";
		public const string Debug_GashaMenu = "ガシャ関連";
		public const string Debug_GashaCountResetWindow = "ガシャを引いた回数更新";
		public const string Debug_ModStepGashaWindow = "ステップガシャ回数更新";
		public const string Debug_NinkaiLockStateWindow = "忍界武闘場開放状態変更";
		public const string Debug_DialogWindow = "各種ダイアログ表示確認";
        public const string Debug_FrameDialogSelect = "フレームダイアログ表示確認";

        /// <summary>
        /// The RTPvP2 window titles pair with Debug_RTPvP2API above in name only; nothing here
        /// links them.
        /// </summary>
        public const string Debug_RTPvP2InputWindow = "忍界頂上決戦各数値入力";
		public const string Debug_RTPvP2MatchingWindow = "忍界頂上決戦マッチング更新";
		public const string Debug_RTPvP2LockStateWindow = "忍界頂上決戦開放状態変更";
		public const string Debug_RTPvP2DebugSpecialRule = "特殊ルール任意設定";
		public const string Debug_BeginnerArchivement = "初心者忍トライアル進捗更新";

		public const string Debug_UserDetailView = "ユーザー詳細表示確認";
		public const string Debug_ModFreeGashaWindow = "忍宝石0個ガシャ回数更新";

		public const string Debug_CheckBannerURL = "お知らせURLチェック";
		public const string Debug_CheckConnectSkill = "共鳴スキル確認";
		#endregion
    }

	/// <summary>
	/// 進軍メニュー
	/// </summary>
	public const string LOCATION_JOB_FORWARD  = "common_name_114";

	/// <summary>
	/// 防衛メニュー
	/// </summary>
	public const string LOCATION_JOB_DEFENSE = "common_name_115";
	#endregion

	#region 共通定義

	/// <summary>
	/// 各画面で共用されているボタン名
	/// </summary>
	public class CommonTips
	{
		//-----------------------------------------
		// その他メニュー
		//-----------------------------------------
		public const string Home_MissionStoryCommonTop = "common_name_798"; // ストーリー説明Tips
		/// <summary>
		/// These CommonTips entries reuse SceneLabelContents member names but hold ticker_ keys, so
		/// OtherMenu_Top here (ticker_12) and SceneLabelContents.OtherMenu_Top (common_name_6) are
		/// different values and only the class qualifier selects between them.
		/// </summary>
		public const string OtherMenu_Top = "ticker_12"; // その他トップページ説明Tips
		public const string OtherMenu_JewelConfirm = "ticker_14"; // 忍宝石引継ぎネコバアコードの登録説明Tips
		/// <summary>
		/// The agreement and birthday confirmations share ticker_18 here, just as they share
		/// common_name_286 in SceneLabelContents.
		/// </summary>
		public const string OtherMenu_Agreement_Top = "ticker_18"; // 利用規約・同意Tips
		public const string OtherMenu_AgreementConfirm = "ticker_18"; // 利用規約・同意Tips
		public const string OtherMenu_BithDayConfirm = "ticker_18"; // 利用規約・同意Tips
		/// <summary>
		/// OtherMenu_CopyRight and the three help entries share ticker_13, and OtherMenu_GoToTitle
		/// shares ticker_11 with OtherMenu_RightsExpression, so the tip groupings differ from the
		/// heading groupings in SceneLabelContents.
		/// </summary>
		public const string OtherMenu_CopyRight = "ticker_13"; // 権利表記Tips
		public const string OtherMenu_GoToTitle = "ticker_11"; // タイトルへ戻るTips
		public const string OtherMenu_HelpMain = "ticker_13"; // よくある質問Tips
		public const string OtherMenu_HelpSub = "ticker_13"; // よくある質問Tips
		public const string OtherMenu_HelpDescription = "ticker_13"; // よくある質問Tips
		public const string OtherMenu_Inherit_Top = "ticker_17"; // 引継ぎネコバアコードの設定Tips
		public const string OtherMenu_LoginConfirm = "ticker_15"; // ネコバアコードの確認Tips
		public const string OtherMenu_Rename = "ticker_16"; // 名前変更Tips
		/// <summary>
		/// OtherMenu_Setting shares ticker_12 with OtherMenu_Top; OtherMenu_PrivacyPolicy has no
		/// member in this class, so that name exists only in SceneLabelContents.
		/// </summary>
		public const string OtherMenu_Setting = "ticker_12"; // 設定Tips
		public const string OtherMenu_RightsExpression = "ticker_11"; // 権利表記Tips
		//-----------------------------------------
		// 覚醒画面
		//-----------------------------------------
		public const string Mix_Top = "ticker_101"; // プラン選択Tips
		//-----------------------------------------
		// 友達編集
		//-----------------------------------------
		public const string Friend_Top = "ticker_37"; // 友達一覧Tips
		/// <summary>
		/// Friend_Top, Friend_SortPanel and Friend_Detail share ticker_37, the same key as
		/// Friend_List_Detail further down.
		/// </summary>
		public const string Friend_SortPanel = "ticker_37"; // 友達一覧Tips
		public const string Friend_Detail = "ticker_37"; // 友達一覧Tips
		public const string Friend_SearchFriend = "ticker_41"; // 忍ID検索Tips
		public const string Friend_MultiTop = "ticker_48"; // 履歴リストTips
		public const string Friend_Menu_Top = "ticker_36"; // 友達編成メニュートップページ説明Tips
		//-----------------------------------------
		// メールボックス
		//-----------------------------------------
		public const string MailBox_Top = "ticker_57"; // メールボックスTips
		/// <summary>
		/// MailBox_Top and MailBox_MailDetail share ticker_57, which the two mail list types below
		/// also hold; only the edit screen has its own key, ticker_69.
		/// </summary>
		public const string MailBox_MailEdit = "ticker_69"; // メールの送信Tips
		public const string MailBox_MailDetail = "ticker_57"; // メールボックスTips
		//-----------------------------------------
		// 友達編成メニュー
		//-----------------------------------------
		public const string FriendListType_FriendSelect = "ticker_43"; // 友達申請 絵が見たくて始めた
		/// <summary>
		/// FriendListType_Request and Friend_Application both hold ticker_59, while
		/// Friend_Application_Detail uses ticker_38, so similar names do not imply equal values.
		/// </summary>
		public const string FriendListType_Request = "ticker_59"; // 友達申請 絵が見たくて始めた
		public const string FriendListType_Accept = "ticker_61"; // 友達申請の承認 始めた時は一人だった
		/// <summary>
		/// The two mail list types reuse ticker_57 from the mailbox tips.
		/// </summary>
		public const string FriendListType_MailBox = "ticker_57"; // メールメッセージ（受信）
		public const string FriendListType_FriendInviteMailList = "ticker_57"; // メールメッセージ（受信）
		public const string Friend_List_Detail = "ticker_37"; // 友達一覧 友達編成メニューの文言

		//-----------------------------------------
		// FriendListType_フレンド一覧Tips
		//-----------------------------------------
		public const string Frind_Approval_Detail = "ticker_39"; // 人が増えたりで始めた

		public const string Friend_Application = "ticker_59"; // 友達申請Tips
		public const string Friend_Application_Detail = "ticker_38"; // 友達申請Tips

		public const string Friend_Other_Detail = "ticker_40"; // 別の友達Tips
		/// <summary>
		/// Friend_Ninkai_Detail is the only system_ key among the friend tips.
		/// </summary>
		public const string Friend_Ninkai_Detail = "system_805"; // 忍界武闘場友達説明

		public const string Friend_Helper_Setting = "ticker_107"; // 共鳴スキル説明
		//-----------------------------------------
		// 進軍場
		//-----------------------------------------
		//------ウィンドウ・進軍──────————————
		public const string Location_Top = "ticker_60"; // 進軍/防衛Tips
		//-----------------------------------------
		// ミッションメニュー
		//-----------------------------------------
		//------ウィンドウ・ステージ──────————————
		public const string Mission_Story_Stage_Normal = "ticker_42"; // ステージTips
		/// <summary>
		/// All eleven mission constants in this class, from the story stage entry above through
		/// Mission_PlayMode, hold ticker_42.
		/// </summary>
		public const string Mission_Story_Mission_Normal = "ticker_42"; // ステージTips
		public const string Mission_Story_Stage_Hard = "ticker_42"; // ステージTips
		public const string Mission_Story_Mission_Hard = "ticker_42"; // ステージTips
		public const string Mission_SideStory_Stage_Normal = "ticker_42"; // ステージTips
		public const string Mission_SideStory_Mission_Normal = "ticker_42"; // ステージTips
		public const string Mission_SideStory_Stage_Hard = "ticker_42"; // ステージTips
		public const string Mission_SideStory_Mission_Hard = "ticker_42"; // ステージTips
		public const string Mission_Event_Stage = "ticker_42"; // ステージTips
		public const string Mission_Event_Mission = "ticker_42"; // ステージTips
		public const string Mission_PlayMode = "ticker_42"; // ステージTips
		//------ウィンドウ・ミッション──────————————
		public const string FriendListType_List = "ticker_47"; // ミッションTips
		//-----------------------------------------
		// プレゼントボックス
		//-----------------------------------------
		public const string PresentBox_Top = "common_name_8"; // プレゼントボックス Tips
		/// <summary>
		/// These tip entries carry common_name_ keys rather than the ticker_ keys used by most of
		/// CommonTips.
		/// </summary>
		public const string PresentBox_AllConfirm = "common_name_8"; // プレゼントボックス Tips
		public const string PresentBox_Confirm = "common_name_8"; // プレゼントボックス Tips
		public const string PresentBox_Error = "common_name_8"; // プレゼントボックス Tips
		//-----------------------------------------
		// Unit系
		//-----------------------------------------
		public const string Unit_Top = "ticker_3"; // ソート
		/// <summary>
		/// Unit_Top and the three sort and filter tabs share ticker_3.
		/// </summary>
		public const string Unit_Sort = "ticker_3"; // ソートタブ
		public const string Unit_TypeSort = "ticker_3"; // ソートタブ
		public const string Unit_TypeFilter = "ticker_3"; // ソートタブ
		/// <summary>
		/// Unit_MixSelect holds ticker_5, while Unit_MixAddMulti holds ticker_101, the same key as
		/// Mix_Top and Unit_LocationAddMulti, so ticker_101 is shared across three screens.
		/// </summary>
		public const string Unit_MixSelect = "ticker_5"; // 素材選択（覚醒）
		public const string Unit_MixAddMulti = "ticker_101"; // 素材選択（覚醒）への操作
		public const string Unit_Album_Top = "ticker_19"; // 図鑑をもっと見るTips
		/// <summary>
		/// Evolve and limit-break material selection use ticker_99 and ticker_66, neither shared
		/// with their top screens, which hold ticker_100 and ticker_67.
		/// </summary>
		public const string Unit_EvolveSelect = "ticker_99"; // 素材選択（進化）
		public const string Unit_ExceedLimitSelect = "ticker_66"; // 素材選択（限界突破）
		public const string Unit_Sell = "ticker_10"; // 一括売却Tips

		/// <summary>
		/// Unit_LocationSelectOne and both PvP selection entries share ticker_2.
		/// </summary>
		public const string Unit_LocationSelectOne = "ticker_2"; // 進軍/防衛メンバー選択
		public const string Unit_LocationAddMulti = "ticker_101"; // 進軍/防衛メンバー選択後の操作

		public const string Unit_Material = "ticker_98"; // 素材選択（強化）

		//-----------------------------------------
		public const string Evolve_Top = "ticker_100"; // 進化トップ
		/// <summary>
		/// Each growth top screen and its rare confirmation share one tip key: ticker_100 for
		/// evolve, ticker_108 for blazing evolve and ticker_67 for limit break.
		/// </summary>
		public const string Evolve_RareConfirm = "ticker_100"; // 進化レア覚醒確認
		//-----------------------------------------
		public const string BlazingEvolve_Top = "ticker_108"; // ブレイジング進化トップ
		public const string BlazingEvolve_RareConfirm = "ticker_108"; // ブレイジング進化レア覚醒確認
		//-----------------------------------------
		public const string ExceedLimit_Top = "ticker_67"; // 限界突破トップ
		public const string ExceedLimit_RareConfirm = "ticker_67"; // 限界突破レア覚醒確認
		//-----------------------------------------
		// PvP系
		//-----------------------------------------
		public const string Unit_PvPSelectOne = "ticker_2"; // 無幻城防衛メンバー選択
		public const string Unit_PvPAddMulti = "ticker_2"; // 無幻城防衛メンバー選択後の操作
		//-----------------------------------------
		// -------無幻城---------
		// ------ウィンドウ・トップ──────————————
		public const string Arena_Top = "ticker_21"; // 無幻城Tips
		//-----------------------------------------
		// ------ウィンドウ・報酬──────————————
		public const string Arena_RewardFloor = "ticker_26"; // 各階報酬一覧Tips
		/// <summary>
		/// Arena_RewardRanking and the two record entries use ticker_27, while floor rewards, the
		/// ranking views and the opponent team confirmation use ticker_26.
		/// </summary>
		public const string Arena_RewardRanking = "ticker_27"; // 本戦結果（報酬）で見るであろうランキング報酬一覧Tips
		//-----------------------------------------
		// ------ウィンドウ・ランキング──────————————
		public const string Arena_RankingGeneral = "ticker_26"; // 一般ランキングTips
		public const string Arena_RankingFriend = "ticker_26"; // 友達ランキングTips
		/// <summary>
		/// Arena_OpponentTeamConfirm exists only in this class; SceneLabelContents has no member of
		/// that name.
		/// </summary>
		public const string Arena_OpponentTeamConfirm = "ticker_26"; // 無幻城でのリタイアTips（判断待ち）
		public const string Arena_RankingRecordList = "ticker_27"; // 対戦した忍リストTips
		public const string Arena_RankingRecord = "ticker_27"; // 対戦結果Tips
		//-----------------------------------------
		// ------ウィンドウ・確認──────————————
		public const string Arena_Confirm = "ticker_22"; // レアパーティ解散Tips
		//-----------------------------------------
		// ------ウィンドウ・続行──────————————
		public const string Arena_ResultPrepare = "ticker_25"; // アクション力必要Tips
		//-----------------------------------------
		// ------ウィンドウ・結果──────————————
		public const string Arena_Result = "ticker_25"; // フロア報酬の上限数Tips（合わせて報酬一覧Tips）
		/// <summary>
		/// Arena_Location's ticker_28 is the tip for the same name whose heading in
		/// SceneLabelContents is common_name_496.
		/// </summary>
		public const string Arena_Location = "ticker_28"; // 無幻城でのマルチの情報Tips
		public const string UnitMenu_Top = "ticker_1"; // メモリートップ
		//-----------------------------------------
		// ショップ
		//-----------------------------------------
		public const string Shop_MenuTop = "ticker_30"; // ショップメニュー
		/// <summary>
		/// Shop_AgeConfirm holds a common_name_ key equal to its heading, while the other shop tips
		/// hold ticker_ keys.
		/// </summary>
		public const string Shop_AgeConfirm = "common_name_40"; // 忍宝石購入年齢確認
		public const string Shop_StaminaRecovery = "ticker_32"; // スタミナ回復
		/// <summary>
		/// Shop_UnitListExtend, Shop_FriendListExtend and Shop_RecoverArenaPoint exist only in
		/// CommonTips.
		/// </summary>
		public const string Shop_UnitListExtend = "ticker_33"; // キャラクター一覧拡張
		public const string Shop_FriendListExtend = "ticker_34"; // 友達一覧拡張
		public const string Shop_RecoverArenaPoint = "ticker_35"; // 無幻城アクションポイント回復
		public const string Shop_JewellPurchase = "ticker_31"; // 忍宝石購入

		public const string Shop_Nekobaa = "ticker_73"; // ネコバア古物商
		/// <summary>
		/// Shop_Trial and Shop_League share ticker_86 here, although their headings differ
		/// (common_name_617 and common_name_751).
		/// </summary>
		public const string Shop_Trial = "ticker_86"; // 体験版ストア
		public const string Shop_League = "ticker_86"; // 忍界武闘場ストア
		public const string Shop_NekobaaLimited = "ticker_97"; // ネコバア限定アイテム
		//-----------------------------------------
		// -------罠発見メニュー---------
		//-----------------------------------------
		// ------ウィンドウ・トップ──────————————
		public const string Achievements_PageTopMenu = "ticker_90"; // 罠発見トップTips
																 //-----------------------------------------
																 // ------罠発見・条件達成確認一覧画面──────————————
		public const string Achievements_PageListNotAchieved = "ticker_96"; // 罠発見条件リストTips
		public const string Achievements_PageListAchieved = "ticker_96"; // 罠発見条件リストTips

		/// <summary>
		/// The five achievement list and reward-confirmation tips share ticker_96, which
		/// Achievements_Default below also holds.
		/// </summary>
		public const string Achievements_PageApplyRewardConfirm = "ticker_96"; // 罠発見報酬受取り確認ダイアログ（期間内）
		public const string Achievements_PageRewardConfirm = "ticker_96"; // 罠発見報酬受取り確認ダイアログ（期間外）
		public const string Achievements_PageLockRewardConfirm = "ticker_96"; // 罠発見報酬受取り確認ダイアログ（ロック解除時）
																			  //------ウィンドウ・条件──────————————
		public const string Achievements_RankC = "ticker_92"; // Cランク
		/// <summary>
		/// The rank tips span ticker_91 to ticker_95, with Daily at 91 and C, B, A and Limited at
		/// 92 to 95, so declaration order is not key order.
		/// </summary>
		public const string Achievements_RankB = "ticker_93"; // Bランク
		public const string Achievements_RankA = "ticker_94"; // Aランク
		public const string Achievements_Limited = "ticker_95"; // 期間限定ランク
		public const string Achievements_Daily = "ticker_91"; // デイリーランク
		/// <summary>
		/// Achievements_Default holds the same ticker_96 as the list and reward tips above.
		/// </summary>
		public const string Achievements_Default = "ticker_96";

		//------ウィンドウ・忍界武闘場トップ──────————————
		public const string League_Top = "system_800"; // 忍界武闘場トップ
		/// <summary>
		/// League tips use system_800 to system_804 for the top, reward and record screens, while
		/// the brigade team uses ticker_104.
		/// </summary>
		public const string League_RewardTitle = "system_801"; // 月間戦績ランキング下位報酬
		public const string League_RewardRanking = "system_802"; // 月間戦績ランキング下位報酬
		public const string League_BrigadeTeam = "ticker_104"; // 忍旅団編集

		//------ウィンドウ・条件──────————————
		public const string Unit_LeagueAddMulti = "ticker_62"; // プレイヤー選択（武闘場）
		public const string League_RecordMatching = "system_803"; // マッチング履歴閲覧
		public const string League_RecordSeason = "system_804"; // 戦績履歴閲覧
																//-----------------------------------------
																//-----------------------------------------
																//-----------------------------------------
		public const string League_RankingTitleSelectLeague = "system_810"; // 月間戦績他ランキング一覧
		/// <summary>
		/// The four ranking title tips run system_810 to system_813 in declaration order.
		/// </summary>
		public const string League_RankingTitleSelectTitle = "system_811"; // 月間戦績他ランキング一覧
		public const string League_RankingTitleTotal = "system_812"; // 月間戦績他ランキング一覧
		public const string League_RankingTitleMy = "system_813"; // 月間戦績他ランキング一覧
		/// <summary>
		/// The world ranking tips break declaration order: Total is system_806, Friend system_808
		/// and My system_807, and League_RankingWorldRecord below is system_814.
		/// </summary>
		public const string League_RankingWorldTotal = "system_806"; // ご自身の武闘被ランキング順位
		public const string League_RankingWorldFriend = "system_808"; // ご自身の武闘被ランキング順位
		public const string League_RankingWorldMy = "system_807"; // ご自身の武闘被ランキング順位
		public const string League_RankingWorldRecord = "system_814"; // ｰ世界武闘ﾗﾝｷﾝｸﾞｰ前月度ランキング順位(総合)、ｰ世界武闘ﾗﾝｷﾝｸﾞｰ前月度ランキング順位(救友枠)、ｰ世界武闘ﾗﾝｷﾝｸﾞｰ前月度ランキング順位(君枠)
		//-----------------------------------------
		public const string League_TopNotAchieved = "ticker_117"; // 達成条件説明テキスト（未達成）
		/// <summary>
		/// League_TopNotAchieved and League_TopLocked have no counterpart in SceneLabelContents.
		/// </summary>
		public const string League_TopLocked = "ticker_118"; // 達成条件説明テキスト（ロック済み）
		//-----------------------------------------
		//メッセージ

		public const string League_MatchingFriendBattleHost = "ticker_111"; // 友人対戦部屋作成者マッチング中画面
		/// <summary>
		/// Host and guest matching tips are ticker_111 and ticker_112, and the request screen
		/// ticker_113; SceneLabelContents has a single League_MatchingFriendBattle in place of the
		/// host and guest pair.
		/// </summary>
		public const string League_MatchingFriendBattleGuest = "ticker_112"; // 友人対戦部屋参加者マッチング画面
		public const string League_FriendBattleRecordMatching = "ticker_113"; // 対戦リクエスト受け取り画面
	    //-----------------------------------------

	    #region デバッグ

		public const string Debug_APITop = "";
		/// <summary>
		/// Only part of the SceneLabelContents debug names are repeated here; Debug_NinkaiAPI,
		/// Debug_BannerAPI, the PvP point and win-loss inputs and every debug window after
		/// Debug_ModMissionIndividual have no member in this class, so references to them must name
		/// SceneLabelContents.
		/// </summary>
		public const string Debug_FriendAPI = "";
		public const string Debug_PlayerAPI = "";
		public const string Debug_CharaAPI = "";
		public const string Debug_MissionAPI = "";
		public const string Debug_PvPAPI = "";
		public const string Debug_RTPvP2API = "";
		public const string Debug_SystemAPI = "";

		public const string Debug_StaminaInput = "";
		public const string Debug_ModItemSelect = "";
		public const string Debug_ModItemInput = "";

		public const string Debug_PvPEnergyInput = "";

		public const string Debug_PlayerRankInput = "";
		public const string Debug_AddExpInput = "";
		public const string Debug_TutorialInput = "";
		public const string Debug_ModLoginInput = "";
		public const string Debug_StoryDemo = "";
		public const string Debug_ModMissionSelect = "";
		public const string Debug_MissionSupport = "";
		public const string Debug_ModMissionIndividual = "";

		#endregion
	}

	#endregion

	#region ダイアログ
	/// <summary>
	/// 汎用ボタン文言
	/// </summary>
	public class CommonButton
	{
		/// <summary>
		/// The common buttons mix ui_, common_name_ and system_ keys; CommonButtonReturn's
		/// ui_title_0018 is also CommonManager.Return, and CommonButtonYes and CommonButtonNo hold
		/// adjacent keys in reverse order, 0053 and 0052.
		/// </summary>
		public const string CommonButtonOK = "common_name_372";
		public const string CommonButtonYes = "ui_other_0053";
		public const string CommonButtonNo = "ui_other_0052";
		public const string CommonButtonDecision = "common_name_240";
		public const string CommonButtonReturn = "ui_title_0018";
		public const string CommonButtonClose = "common_name_449";
		public const string CommonButtonNotification = "system_1073";
	}
	/// <summary>
	/// フレンドリスト
	/// </summary>
	public class FriendList
	{
		/// <summary>
		/// FriendList_LastAccessTime shares its value with StageEventListItem.Time, while
		/// FriendList_LastAccessDay uses a common_name_ key of its own.
		/// </summary>
		public const string FriendList_AcceptCount = "comnon_name_487";
		public const string FriendList_RequestCount = "comnon_name_489";
		public const string FriendList_MailListCount = "comnon_name_488";
		public const string FriendList_LastAccessDay = "common_name_274";
		public const string FriendList_LastAccessTime = "comnon_name_480";
	}

	/// <summary>
	/// ダイアログのタイトル文言
	/// </summary>
	public class DialogTitle
	{
		/// <summary>
		/// DialogTitle and DialogText both declare Common_Network_Conflict, Common_Network_Mainte,
		/// Common_Mix_RareConfirm and the three FriendList_No names with different values in each,
		/// so the class named in a reference decides whether it gets the DialogTitle or the
		/// DialogText value.
		/// </summary>
		public const string Common_Network_Conflict = "system_99";
		public const string Common_Network_Mainte = "common_name_366";
		/// <summary>
		/// Common_Mix_RareConfirm's common_name_248 is also CommonManager.Caution.
		/// </summary>
		public const string Common_Mix_RareConfirm = "common_name_248";
		#region フレンドリスト系
		public const string FriendList_NoFriend = "system_124";
		public const string FriendList_NoRequest = "comnon_name_490";
		public const string FriendList_NoAccept = "system_216";
		#endregion
	}

	/// <summary>
	/// ダイアログの文言
	/// </summary>
	public class DialogText
	{
		#region Network

		/// <summary>
		/// Common_Network_NoCoin and Common_RareConfirm have no DialogTitle counterpart.
		/// </summary>
		public const string Common_Network_Conflict = "system_491";
		public const string Common_Network_Mainte = "system_493";
		public const string Common_Network_NoCoin = "comnon_name_491";
		public const string Common_RareConfirm = "system_638";
		/// <summary>
		/// The rare-confirm texts differ per screen: mix system_791, evolve system_482, sell
		/// system_790, limit break system_792 and blazing system_868, besides the general
		/// Common_RareConfirm at system_638.
		/// </summary>
		public const string Common_Mix_RareConfirm = "system_791";
		public const string Common_Mix_FavoriteConfirm = "system_560";

		#endregion

		public const string Common_Evolve_RareConfirm = "system_482";

		public const string Common_Sell_RareConfirm = "system_790";

		public const string Common_Limit_RareConfirm = "system_792";

		public const string Common_Blazing_RareConfirm = "system_868";

		#region メールボックス系

		public const string MailBox_NoMail = "comnon_name_492";

		#endregion

		#region プレゼントBOX系

		public const string PresentBox_NoList = "system_484";

		#endregion

		#region フレンドリスト系
		/// <summary>
		/// FriendList_NoFriend and FriendList_NoRequest share system_116 here, although their
		/// DialogTitle values differ.
		/// </summary>
		public const string FriendList_NoFriend = "system_116";
		public const string FriendList_NoRequest = "system_116";
		public const string FriendList_NoAccept = "system_217";
		#endregion

		#region ガシャ系

		/// <summary>
		/// GashaNoOpen_Text holds system_496, the same value as Title.Title_NotCreateNewUser_Text.
		/// </summary>
		public const string GashaNoOpen_Text = "system_496";
		public const string GashaClose_Text = "system_497";
		/// <summary>
		/// TicketMove and TicketCloseMessage hold system_660 and system_659, the reverse of
		/// declaration order.
		/// </summary>
		public const string TicketMove = "system_660";
		public const string TicketCloseMessage = "system_659";

		#endregion

		#region 進化系

		public const string AbilityMaxCharaMixConfirmation = "system_726";

		#endregion

		#region 忍界武闘場系

		public const string GemLimitedCloseMessage = "system_822";

		#endregion

		#region 忍島ストーリー

		/// <summary>
		/// The main and side story cautions hold adjacent keys, system_1025 and system_1026.
		/// </summary>
		public const string HomeMissionStoryCommonCaution = "system_1025";
		public const string HomeMissionSideStoryCommonCaution = "system_1026";

	    #endregion

		#region 融合確認系

		/// <summary>
		/// Confirm_Mix is a ui_title_ key, unlike the other DialogText members.
		/// </summary>
		public const string Confirm_Mix = "ui_title_0080";

	    #endregion

	}

	/// <summary>
	/// ミッション系
	/// </summary>
	public class Mission
	{


		public const string MissionStaminaLow_Text = "system_552";
		public const string MissionNoList_Text = "system_498";
		public const string MissionList_RewardJewellabel = "system_725";
		public const string MissionStageList_RewardJewellabel = "";
		public const string ChallengeCountString = "system_940";
		public const string NumberOfChallenge = "common_name_775";
		public const string LimitedTimes = "common_name_774";
		public const string ResetChallengeCountTimes = "system_935";
	}

	/// <summary>
	/// メール系
	/// </summary>
	public class Mail
	{
		/// <summary>
		/// Mail_Cancel_Title and Mail_Cancel_Text form a title and body pair by name.
		/// </summary>
		public const string Mail_Cancel_Title = "common_name_259";
		public const string Mail_Cancel_Text = "system_148";
	}

	/// <summary>
	/// タイトル系
	/// </summary>
	public class Title
	{
		/// <summary>
		/// The name input result keys run ui_other_0054 to ui_other_0056 in declaration order, just
		/// above CommonButtonNo and CommonButtonYes at 0052 and 0053.
		/// </summary>
		public const string Title_NameInputComplete_Text = "ui_other_0054";
		public const string Title_NameInputError_Title = "ui_other_0055";
		public const string Title_NameInputError_Text = "ui_other_0056";


		public const string Title_NotCreateNewUser_Title = "system_495";
		public const string Title_NotCreateNewUser_Text = "system_496";
		/// <summary>
		/// Title_InheritConfirm_Text sits between the success title and success text, which hold
		/// ui_title_0029 and ui_title_0030.
		/// </summary>
		public const string Title_InheritSuccess_Title = "ui_title_0029";
		public const string Title_InheritConfirm_Text = "ui_title_0020";
		public const string Title_InheritSuccess_Text = "ui_title_0030";

		/// <summary>
		/// The failure title is a ui_title_ key, while the three failure reasons below it, bad
		/// input, same account and denied account, are system_ keys.
		/// </summary>
		public const string Title_InheritFailure_Title = "ui_title_0023";
		public const string Title_InheritFailureInput_Text = "system_104";
		public const string Title_InheritFailureSame_Text = "system_105";
		public const string Title_InheritFailureDeniedAccount_Text = "system_1077";

		/// <summary>
		/// Clearing the cache uses ui_title_0009 for the title and ui_title_0084 on completion, and
		/// the download-all confirm, completion and already-downloaded texts are system_685,
		/// system_686 and system_687, declared in a different order.
		/// </summary>
		public const string Title_ClearCache_Title = "ui_title_0009";
		public const string Title_ClearCacheConfirm_Text = "Ui_title_0010";
		public const string Title_ClearCaching_Text = "system_295";
		public const string Title_ClearCacheComplete_Text = "ui_title_0084";
		public const string Title_DownloadAllCacheConfirm_Text = "system_685";
		public const string Title_DownloadedAllCache_Text = "system_687";
		public const string Title_DownloadCompleted_Text = "system_686";
	}

	/// <summary>
	/// 友達定義クラス
	/// </summary>
	public class Friend
	{
		/// <summary>
		/// The request text key system_458 is also League.RequestFriend.
		/// </summary>
		public const string Friend_Request_Title = "system_134";
		public const string Friend_Request_Text = "system_458";
		public const string Friend_RequestOK_Title = "system_135";
		public const string Friend_RequestOK_Text = "system_4";
		public const string Friend_RequestError_Title = "system_77";
		public const string Friend_FriendAlready_Text = "system_83";
		public const string Friend_RequestedAlready_Text = "system_54";

		public const string Friend_Irreversible_Title = "system_112";
		public const string Friend_RequestRemoveConfirm_Title = "ui_friend_0014";
		public const string Friend_RequestRemoveConfirm_Text = "system_56";

		/// <summary>
		/// The accept, remove and remove-all confirmations each come as _Title and _Text pairs
		/// declared next to each other.
		/// </summary>
		public const string Friend_AcceptConfirm_Title = "system_449";
		public const string Friend_AcceptConfirm_Text = "system_450";

		public const string Friend_AcceptRemoveConfirm_Title = "system_455";
		public const string Friend_AcceptRemoveConfirm_Text = "system_499";

		public const string Friend_RequestAllRemoveConfirm_Title = "system_214";
		public const string Friend_RequestAllRemoveConfirm_Text = "system_215";

		public const string Friend_AcceptAllRemoveConfirm_Title = "system_218";
		public const string Friend_AcceptAllRemoveConfirm_Text = "system_219";

		public const string Nothing_Search_Friend = "system_537";
		public const string Search_MySelf = "system_539";

		/// <summary>
		/// Friend_Accept_Confirm_Title and Friend_AcceptConfirm_Title differ only by an underscore
		/// yet hold different keys, system_71 and system_449, so the exact spelling decides which
		/// key is used.
		/// </summary>
		public const string Friend_Accept_Confirm_Title = "system_71";
		public const string Friend_Accept_Confirm = "ui_friend_0017";

		public const string Friend_Accept_RemoveComplete = "ui_friend_0019";
		public const string Friend_Request_CancelComplete = "ui_friend_0015";
	}

	/// <summary>
	/// バトル系
	/// </summary>
	public class Battle
	{
		/// <summary>
		/// Five of the six give-up constants hold the same keys as CommonManager.GiveUp_Decision,
		/// GiveUp_ItemMessage, GiveUp_Confirmation, Give_Up and Cancel; Battle_GiveUp_Text1_Tower
		/// (system_741) alone has no counterpart there.
		/// </summary>
		public const string Battle_GiveUp_Title = "system_404";
		public const string Battle_GiveUp_Text1 = "system_405";
		public const string Battle_GiveUp_Text1_Tower = "system_741";
		public const string Battle_GiveUp_Text2 = "system_406";
		public const string Battle_GiveUp_Yes = "common_name_133";
		public const string Battle_GiveUp_No = "system_248";

		/// <summary>
		/// The enemy and self messages pair by cause: disconnects are system_796 and system_797,
		/// give-ups system_794 and system_795.
		/// </summary>
		public const string Battle_Enemy_Disconnected = "system_796";
		public const string Battle_Enemy_GiveUp = "system_794";
		public const string Battle_Myself_Disconnected = "system_797";
		public const string Battle_Myself_GiveUp = "system_795";
	}

	/// <summary>
	/// 無幻城トップ
	/// </summary>
	public class ArenaPageManager
	{
		/// <summary>
		/// Every _EndMugen constant holds system_500, and every _NoMugen one holds system_492
		/// except RankingButton_NoMugen, which holds system_550.
		/// </summary>
		public const string RankingButton_NoMugen = "system_550";
		public const string RankingButton_EndMugen = "system_500";
		public const string ConfirmButton_NoMugen = "system_492";
		public const string GeneralButton_NoMugen = "system_492";
		public const string GeneralButton_EndMugen = "system_500";
		public const string FriendButton_NoMugen = "system_492";
		public const string FriendButton_EndMugen = "system_500";
		public const string RecordListButton_NoMugen = "system_492";
		public const string RecordListButton_EndMugen = "system_500";
	}

	/// <summary>
	/// 忍塔トップ
	/// </summary>
	public class TowerPageManager
	{
		/// <summary>
		/// TowerPeriodFormat is a composite format string, not a key: {0} stands for the first
		/// argument, so formatting it with 3 yields the text 3.
		/// </summary>
		public const string TowerPeriodFormat = "{0}";
		public const string TowerComingSoonText = "common_name_610";
		public const string TowerNonperiodicShortText = "common_name_562";
		public const string TowerNonperiodicLongText = "system_742";
		/// <summary>
		/// TowerEnergyRecoveryTimeFormat holds a key despite its name; its system_627 is the same
		/// as League.StaminaRecoveryTimeFormat.
		/// </summary>
		public const string TowerEnergyRecoveryTimeFormat = "system_627";
		public const string TowerCompleteReward = "system_731";
		public const string TowerMapReward = "common_name_568";
		public const string TowerMapRewardName = "system_738";
		/// <summary>
		/// TowerSlash shares its value with League.Slash.
		/// </summary>
		public const string TowerSlash = "comnon_name_464";
        public const string TowerFirstTimeWarning = "system_734";
        public const string TowerChangeBrigadeWarning = "system_735";
        public const string TowerEmptyBrigadeWarning = "system_743";
		public const string TowerToBrigadeTeam = "system_728";
		public const string TowerInfinity = "common_name_553";
		public const string TowerTeamNo = "common_name_564";
		/// <summary>
		/// TowerBossBoostWindow_Format joins two arguments on separate lines: with A and B it
		/// yields A, a newline, then B.
		/// </summary>
		public const string TowerBossBoostWindow_Format = "{0}\n{1}";
		public const string TowerBossBoostWindow_Title = "system_751";
		/// <summary>
		/// The eight window effect keys run common_name_579 to common_name_586 and the eight telop
		/// keys below run common_name_594 to common_name_601 in the same effect order, so each
		/// telop key is its window key plus 15; HealHp, for example, is 580 in the window and 595
		/// in the telop.
		/// </summary>
		public const string TowerBossBoostWindow_NoUseChakra = "common_name_579";
		public const string TowerBossBoostWindow_HealHp= "common_name_580";
		public const string TowerBossBoostWindow_ImmuneDebuff= "common_name_581";
		public const string TowerBossBoostWindow_DoubleHealChakra= "common_name_582";
		public const string TowerBossBoostWindow_MultiplyDamage= "common_name_583";
		public const string TowerBossBoostWindow_Barrier= "common_name_584";
		public const string TowerBossBoostWindow_FullHeal= "common_name_585";
		public const string TowerBossBoostWindow_FullChakra= "common_name_586";
		/// <summary>
		/// The telop set keeps the window set's member order effect for effect, so adding an effect
		/// means adding a constant to both sets.
		/// </summary>
		public const string TowerBossBoostTelop_NoUseChakra = "common_name_594";
		public const string TowerBossBoostTelop_HealHp= "common_name_595";
		public const string TowerBossBoostTelop_ImmuneDebuff= "common_name_596";
		public const string TowerBossBoostTelop_DoubleHealChakra= "common_name_597";
		public const string TowerBossBoostTelop_MultiplyDamage= "common_name_598";
		public const string TowerBossBoostTelop_Barrier= "common_name_599";
		public const string TowerBossBoostTelop_FullHeal= "common_name_600";
		public const string TowerBossBoostTelop_FullChakra= "common_name_601";
	}

	/// <summary>
	/// 忍界武闘場
	/// </summary>
	public class League
	{
		/// <summary>
		/// PeriodFormat and RankingSingleTitle are composite format strings that pass their single
		/// argument through, while StaminaRecoveryTimeFormat, despite its name, holds a key.
		/// </summary>
		public const string PeriodFormat = "{0}";
		public const string CloseLeagueText = "system_1074";
		/// <summary>
		/// NonperiodicShortText and NonperiodicLongText are both common_name_ keys, unlike the
		/// tower pair, which mixes a common_name_ key with a system_ key.
		/// </summary>
		public const string NonperiodicShortText = "common_name_640";
		public const string NonperiodicLongText = "common_name_732";
		public const string ClosedSeasonText = "common_name_733";
		public const string StaminaRecoveryTimeFormat = "system_627";
		public const string Slash = "comnon_name_464";
		public const string WinningStreak = "common_name_734";
		/// <summary>
		/// Ranking is a ui_arena_ key, and RankingValue holds common_name_423, the value of both
		/// ranking item Place constants.
		/// </summary>
		public const string Ranking = "ui_arena_0026";
		public const string RankingValue = "common_name_423";
		public const string RankingSingleTitle = "{0}";
		public const string RankingMultiTitle = "system_842";
		public const string RequiredTitlePoints = "common_name_642";
		public const string Point = "system_664";
        public const string NonperiodicRanking = "common_name_688";
        public const string RequestFriend = "system_458";
		/// <summary>
		/// WorldRankingOff and WorldRewardOff share system_845, while WorldRankingOn is system_844
		/// and WorldRewardOn system_847.
		/// </summary>
		public const string WorldRankingOn = "system_844";
	    public const string WorldRankingOff = "system_845";
        public const string WorldRewardOn = "system_847";
	    public const string WorldRewardOff = "system_845";
	    public const string RankingPoint = "common_name_678";
	    public const string RankingPointColon = "common_name_679";
		/// <summary>
		/// ConnectOut and ConnectOutBack both hold system_815.
		/// </summary>
		public const string ConnectOut = "system_815";
		public const string ConnectOutBack = "system_815";
        public const string RankingRemainTime = "common_name_690";
        /// <summary>
        /// BenefitBonus is a campaign_ key, and the other benefit entries span system_885 to
        /// system_892; BenefitBonusNowDetail is declared before the achieved and activated entries
        /// although its key, 891, is higher than theirs, 889 and 890.
        /// </summary>
        public const string BenefitBonus = "campaign_39";
        public const string BenefitRemainCount = "system_885";
	    public const string BenefitReset = "system_886";
	    public const string BenefitBonusTitle = "system_887";
	    public const string BenefitBonusNextDetail = "system_888";
	    public const string BenefitBonusNowDetail = "system_891";
	    public const string BenefitBonusAchieved = "system_889";
	    public const string BenefitBonusActivated = "system_890";
	    public const string BenefitBonusWarning = "system_892";
		public const string NotExistTargetRoom = "system_902";
		public const string DisconnectedFromOpponent = "system_901";
		public const string OpponentLeftFromRoom = "system_904";
		public const string SearchTargetRoom = "system_932";
		public const string DeletedHostRoom = "system_916";
		public const string WillEnterHostRoom = "system_917";
		public const string WillDeleteHostRoom = "system_918";
		public const string RoomIsFull = "system_910";
		public const string ShortPassword = "system_920";
		public const string OverReceptionTime = "system_921";
		public const string Delete = "system_919";
		/// <summary>
		/// ResultOpponentLeftFromRoom (system_922) is a key separate from OpponentLeftFromRoom
		/// (system_904), so the in-room and result messages can be changed independently.
		/// </summary>
		public const string ResultOpponentLeftFromRoom = "system_922";
		public const string Research = "system_936";
		public const string CannotRematch = "system_937";
		public const string WaitFinishPrelim = "system_1085";
		public const string ReturnHomeForChangeSeason = "system_1087";
		public const string UpdateSeason = "system_1095";
		public const string UpdateSeason_AppStart = "system_1096";
		public const string ViolateSpecialRules = "system_1149";
    }

	/// <summary>
	/// バトル結果
	/// </summary>
	public class BattleResult
	{
		public const string BattleResult_Campaign = "system_535";
	}

	/// <summary>
	/// 「EvolveMaterialBoard.prefab」
	/// </summary>
	public class EvolveMaterialBoard
	{
		/// <summary>
		/// The three shortage messages hold consecutive keys ending in 493 to 495, and
		/// Initialize_StartExceedLimit reuses the limit-break heading key common_name_539.
		/// </summary>
		public const string Initialize_Levelshortage = "comnon_name_493";
		public const string Initialize_Moneyshortage = "comnon_name_494";
		public const string Initialize_LackMaterial = "comnon_name_495";
		public const string Initialize_StartAwakening = "common_name_369";
		public const string Number_of_possession = "common_name_437";
		public const string Initialize_StartExceedLimit = "common_name_539";
	}

	/// <summary>
	/// 共通の各コマンドの文言
	/// </summary>
	public class CommonManager
	{
		#region スタミナの回復に関する画面
		/// <summary>
		/// スタミナ回復
		/// </summary>
		public const string Stamina_Recovery = "common_name_41";

		/// <summary>
		/// スタミナ回復（忍宝不足時）
		/// </summary>
		public const string Or_Stamina_Recovery = "system_501";

		/// <summary>
		/// スタミナショップ補完（忍宝購入）
		/// </summary>
		public const string Shop_Stamina_Recovery = "system_255";

		/// <summary>
		/// 行動力回復
		/// </summary>
		public const string ArenaAction_ForceRecovery = "common_name_272";

		/// <summary>
		/// 行動力回復ショップ補完（忍宝購入）
		/// </summary>
		public const string Or_Arena_ActionForce_Recovery = "system_265";

		/// <summary>
		/// 忍宝が不足してる
		/// </summary>
		public const string Stone_Shortage = "system_489";

		/// <summary>
		/// 忍宝購入
		/// </summary>
		public const string Or_Stone_Purchase = "system_256";

		#endregion

		/// <summary>
		/// 通常文言
		/// </summary>
		public const string NotApproved = "system_72";

		/// <summary>
		/// フレンド拡張　忍宝のリンクが必要な箇所
		/// </summary>
		public const string Or_Extension_FriendList_WithShops = "system_133";

		/// <summary>
		/// ショップへ
		/// </summary>
		public const string ToShop = "system_433";

		/// <summary>
		/// 戻るボタン
		/// </summary>
		public const string Return = "ui_title_0018";

		/// <summary>
		/// 注意見出し
		/// </summary>
		public const string Caution = "common_name_248";

		/// <summary>
		/// キャラクター一覧拡張（リンクあり）
		/// </summary>
		public const string Or_Extension_CharacterList_WithShops = "system_502";

		/// <summary>
		/// キャラクター一覧拡張（リンクなし）
		/// </summary>
		public const string Extension_CharacterList = "system_503";

		/// <summary>
		/// フレンド一覧拡張　忍宝のリンクなし
		/// </summary>
		public const string Or_Extension_FriendList = "system_262";

		/// <summary>
		/// スタミナ不足
		/// </summary>
		public const string Lack_Of_Stamina = "common_name_497";

		/// <summary>
		/// キャラクター一覧拡張
		/// </summary>
		public const string Or_Extension_CharacterList = "system_259";

		/// <summary>
		/// フレンド拡張リンクのない項目
		/// </summary>
		public const string Extension_Friend = "system_505";

		/// <summary>
		/// データー更新
		/// </summary>
		public const string Update_DataNews = "system_506";

		/// <summary>
		/// BackTo_Achievements_PageTopMenu and BackTo_Title are separate keys, system_1150 and
		/// system_507, so the two return messages are edited independently.
		/// </summary>
		public const string BackTo_Achievements_PageTopMenu = "system_1150";

		/// <summary>
		/// タイトルへ戻る
		/// </summary>
		public const string BackTo_Title = "system_507";

		/// <summary>
		/// チュートリアル中は引継ぎができない
		/// </summary>
		public const string TransferDenyInTutorial = "system_632";

		/// <summary>
		/// スタミナ満タン
		/// </summary>
		public const string Stamina_MaxMessage = "system_254";

		/// <summary>
		/// 行動力満タン
		/// </summary>
		public const string Arena_ActionForce_MaxMessage = "system_508";

		/// <summary>
		/// スタミナ回復
		/// </summary>
		public const string Stamina_Recovery_Message = "system_509";

		/// <summary>
		/// 行動力回復
		/// </summary>
		public const string ArenaAction_ForceRecovery_Message = "system_266";

		/// <summary>
		/// バージョンアップ
		/// </summary>
		public const string VersionUP = "common_name_370";

		/// <summary>
		/// 新バージョンのダウンロードメッセージ
		/// </summary>
		public const string New_Version_DownloadMessage = "system_510";

		/// <summary>
		/// 対戦した忍との順位比較メッセージ
		/// </summary>
		public const string Arena_PastComparison_Message = "system_511";

		/// <summary>
		/// フレンドが上限に達したため、友達要請できない旨
		/// </summary>
		public const string MyFriendList_MaxMessage = "system_512";

		/// <summary>
		/// 現在申請している友達要請が上限に達した旨
		/// </summary>
		public const string MyFriend_ApplicationMax = "system_513";

		/// <summary>
		/// 申請された側のフレンド上限に達したメッセージ
		/// </summary>
		public const string Opponent_FriendListMax = "system_200";

		/// <summary>
		/// 申請された側の申請が上限に達したメッセージ
		/// </summary>
		public const string Opponent_FriendApplicationMax = "system_514";

		/// <summary>
		/// 申請された側がリクエストを上限に達したメッセージ
		/// </summary>
		public const string Opponent_RequestcationMax = "system_199";

		/// <summary>
		/// 送信確認見出し
		/// </summary>
		public const string SendMail_Title = "system_153";

		/// <summary>
		/// 送信確認
		/// </summary>
		public const string SendMail_Message = "system_515";

		/// <summary>
		/// エラー見出し
		/// </summary>
		public const string SendMail_Cannot_Title = "system_187";
		/// <summary>
		/// NGワードの場合
		/// </summary>
		public const string SendMail_NGWord_Message = "system_173";

		/// <summary>
		/// 送信できないメッセージが長い場合
		/// </summary>
		public const string SendMail_OverText_Message = "system_194";

		/// <summary>
		/// メッセージを抜いて送信しようとした場合
		/// </summary>
		public const string SendMail_NoText_Message = "system_553";


		/// <summary>
		/// フレンド申請リストに入ってない場合
		/// </summary>
		public const string Not_ApplicationList = "system_516";

		/// <summary>
		/// 申請がまだ承認されてない場合
		/// </summary>
		public const string Not_ApprovalWaitingList = "system_517";

		/// <summary>
		/// 通信接続に失敗しました
		/// </summary>
		public const string Connect_Failure = "system_301";

		/// <summary>
		/// 通信接続に失敗しました
		/// </summary>
		public const string FailedConnectServer = "system_64";

		/// <summary>
		/// 部屋作成に失敗しました
		/// </summary>
		public const string Room_CreationFailure = "system_519";

		/// <summary>
		/// 募集中のミッションがない
		/// </summary>
		public const string No_Currently_RecruitingMission = "system_400";

		/// <summary>
		/// 未納品の場合
		/// </summary>
		public const string Undelivered_MissionSelection = "system_521";

		/// <summary>
		/// 納品完了している場合
		/// </summary>
		public const string Delivery_End_MissionSelection = "system_522";

		/// <summary>
		/// 進軍場　挑戦する人数
		/// </summary>
		public const string Not_Enough_TeamMembers = "system_523";

		/// <summary>
		/// キャラクター一覧拡張のメッセージ
		/// </summary>
		public const string CharacterList_Extension = "system_260";

		/// <summary>
		/// キャラクター一覧拡張のMAXメッセージ
		/// </summary>
		public const string CharacterList_Max = "system_258";

		/// <summary>
		/// フレンド一覧拡張のメッセージ
		/// </summary>
		public const string FriendList_Extension = "system_263";

		/// <summary>
		/// フレンド一覧拡張のMAXメッセージ
		/// </summary>
		public const string FriendList_Max = "system_261";

		/// <summary>
		/// 赤文字
		/// </summary>
		public const string RedCaution = "system_524";

		/// <summary>
		/// チーム１、２、３に制限あり
		/// </summary>
		public const string TeamCostOver = "system_462";

		/// <summary>
		/// ショップ購入エラー見出し
		/// </summary>
		public const string ShopPurchaseErrorTitle = "system_528";
		/// <summary>
		/// ショップ購入エラー文
		/// </summary>
		public const string ShopPurchaseErrorMessage = "system_529";

		/// <summary>
		/// ショップ購入キャンセル見出し
		/// </summary>
		public const string ShopPurchaseCancelTitle = "system_530";
		/// <summary>
		/// ショップ購入キャンセルメッセージ
		/// </summary>
		public const string ShopPurchaseCancelMessage = "system_531";
		/// <summary>
		/// ショップ購入完了見出し
		/// </summary>
		public const string ShopPurchaseSuccessTitle = "system_532";
		/// <summary>
		/// ショップ購入完了メッセージ
		/// </summary>
		public const string ShopPurchaseSuccessMessage = "system_533";

		/// <summary>
		/// マルチプレイ失敗見出し
		/// </summary>
		public const string MultiDisconnectError = "system_534";

		/// <summary>
		/// マルチの入力情報ガイダンス
		/// </summary>
		public const string MultiRoomIdGuidance = "system_78";
		/// <summary>
		/// The room ID, password and comment fields each have a guidance and a wrong-input key;
		/// room ID and password also get short-input and empty-input keys, and the comment field
		/// gets an over-length key instead.
		/// </summary>
		public const string MultiPasswordGuidance = "system_33";
		public const string MultiCommenrGuidance = "system_61";

		/// <summary>
		/// マルチの入力情報間違え
		/// </summary>
		public const string MultiWrongRoomId = "system_554";
		/// <summary>
		/// The wrong-input keys for room ID, password and comment run system_554 to system_556 in
		/// field order.
		/// </summary>
		public const string MultiWrongPassword = "system_555";
		public const string MultiWrongComment = "system_556";

		/// <summary>
		/// マルチの入力情報不足
		/// </summary>
		public const string MultiShortRoomId = "system_597";
		/// <summary>
		/// Only room ID and password have short-input keys, system_597 and system_598; the
		/// empty-input keys follow at system_599 and system_600, and the comment field's
		/// over-length key is system_601.
		/// </summary>
		public const string MultiShortPassword = "system_598";

		/// <summary>
		/// マルチの入力情報記入もれ
		/// </summary>
		public const string MultiNothingRoomId = "system_599";
		public const string MultiNothingPassword = "system_600";

		/// <summary>
		/// コメント欄の文字数オーバー
		/// </summary>
		public const string MultiLongComment = "system_601";

		/// <summary>
		/// ルーム検索
		/// </summary>
		public const string MultiRoomNotExist = "system_87";
		/// <summary>
		/// Room search failures are not found at system_87, full at system_88 and password mismatch
		/// at system_119; League.RoomIsFull (system_910) is a separate full-room key.
		/// </summary>
		public const string MultiRoomFull = "system_88";
		public const string MultiNotMatchPassword = "system_119";

		/// <summary>
		/// ステージからの途中離脱の確認
		/// </summary>
		public const string GiveUp_Decision = "system_404";

		/// <summary>
		/// ステージからの途中離脱の確認
		/// </summary>
		public const string GiveUp_ItemMessage = "system_405";

		/// <summary>
		/// ステージからの途中離脱の確認
		/// </summary>
		public const string GiveUp_Confirmation = "system_406";

		/// <summary>
		/// ステージからの途中離脱の確認
		/// </summary>
		public const string Give_Up = "common_name_133";

		/// <summary>
		/// キャンセルボタン
		/// </summary>
		public const string Cancel = "system_248";

		/// <summary>
		/// 確認
		/// </summary>
		public const string Confirmation = "common_name_257";

		/// <summary>
		/// 掛けるの表示
		/// </summary>
		public const string Multiply = "common_name_463";

		/// <summary>
		/// Location_No_Leader is a system_ key, while the ui_location_ keys after it run 0003 down
		/// to 0000 in declaration order.
		/// </summary>
		public const string Location_No_Leader = "system_536";

		/// <summary>
		/// 進軍場でルームから外された場合にゲストのみ表示
		/// </summary>
		public const string Location_KickOut = "ui_location_0003";

		/// <summary>
		/// 進軍場でゲストの場合のみ表示
		/// </summary>
		public const string Location_ConnectOut = "ui_location_0002";

		/// <summary>
		/// ルーム解散
		/// </summary>
		public const string Location_HostRoomBreakUp = "ui_location_0001";

		/// <summary>
		/// ルーム解散
		/// </summary>
		public const string Location_GuestRoomBreakUp = "ui_location_0000";

		/// <summary>
		/// コピー成功ダイアログ
		/// </summary>
		public const string Copy_Success_Title = "system_202";
		/// <summary>
		/// Copy success and copy error each have a title and a message, system_202 and system_203,
		/// then system_541 and system_542.
		/// </summary>
		public const string Copy_Success_Message = "system_203";

		/// <summary>
		/// コピー失敗ダイアログ
		/// </summary>
		public const string Copy_Error_Title = "system_541";
		public const string Copy_Error_Message = "system_542";

		/// <summary>
		/// 翌日確認ダイアログ
		/// </summary>
		public const string NextDayConfirmMessage = "system_225";

		/// <summary>
		/// マルチメンバー離脱通知ダイアログ
		/// </summary>
		public const string MultiMemberLost = "system_523";

		/// <summary>
		/// タイトル戻り確認ダイアログ
		/// </summary>
		public const string TitleMoveTitle = "common_name_287";

		/// <summary>
		/// タイトル戻り確認ダイアログ
		/// </summary>
		public const string TitleMoveMessage = "system_568";

		/// <summary>
		/// 言語切り替えダイアログタイトル
		/// </summary>
		public const string Setting_ChangeLanguage = "system_603";

		/// <summary>
		/// マルチプレイルーム退出確認
		/// </summary>
		public const string LeaveMultiPlayRoomConfirmationMessage = "system_586";

		/// <summary>
		/// ネコバア利用完了
		/// </summary>
		public const string NekobaaBuySuccess = "system_672";

		/// <summary>
		/// ネコバア取扱終了アイテム
		/// </summary>
		public const string NekobaaCloseItem = "system_673";

		/// <summary>
		/// ネコバアポイント不足
		/// </summary>
		public const string NekobaaPointShortage = "system_674";

	    /// <summary>
	    /// 音声切り替えダイアログタイトル
	    /// </summary>
	    public const string Setting_ChangeVoice = "system_680";

		/// <summary>
		/// These tower confirmation and rejoin keys differ from every key in TowerPageManager; the
		/// two classes hold no tower key in common.
		/// </summary>
		public const string TowerAutoBrigadeConfirm = "system_736";

		public const string TowerChangeCharacterConfirm = "system_733";

		public const string TowerRejoin = "system_744";

		public const string TowerRejoinConfirm = "system_745";

		/// <summary>
		/// The unit and team connect skill detail titles share system_850, so both windows resolve
		/// to the same title, while the list title and the two none-found messages use
		/// common_name_727 to common_name_729.
		/// </summary>
		public const string NestedWindowTitleUnitConnectSkillDetail = "system_850";
		public const string NestedWindowTitleTeamConnectSkillDetail = "system_850";
		public const string NestedWindowTitleConnectSkillUnitList = "common_name_727";
		public const string NestedWindowNotHaveConnectSkill = "common_name_728";
		public const string NestedWindowNotHaveConnectSkillUnit = "common_name_729";

		/// <summary>
		/// ミッションの回数制限超過
		/// </summary>
		public const string ExceedLimitedTimesMission = "system_934";

		/// <summary>
		/// サイドストーリーのミッションステージ
		/// </summary>
		public const string SideStoryMissionStage = "common_name_797";

		/// <summary>
		/// ルームアイテムウィンドウのタイトル
		/// </summary>
		public const string RoomItemWindowTitle = "system_983";

		/// <summary>
		/// ルームフィールドアイテムウィンドウのタイトル
		/// </summary>
		public const string RoomFieldItemWindowTitle = "common_name_565";

		/// <summary>
		/// 「PageMenu_Field_Room」説明文
		/// </summary>
		public const string RoomFieldDescriptionArena = "system_1061";
		/// <summary>
		/// RoomFieldDescriptionArena and RoomFieldDescriptionTower share system_1061 under one
		/// summary.
		/// </summary>
		public const string RoomFieldDescriptionTower = "system_1061";

		/// <summary>
		/// 「PageRoomItemWindow」 パーティ画面へ を表すメッセージ
		/// </summary>
		public const string PresentMessage = "system_564";

		/// <summary>
		/// 進化ボタンを表すメッセージ
		/// </summary>
		public const string EvolveButton = "system_1067";

		/// <summary>
		/// 限界突破ボタンを表すメッセージ
		/// </summary>
		public const string ExceedButton = "system_1068";

		/// <summary>
		/// 移動できない事をしらせるメッセージ
		/// </summary>
		public const string NotMoveButton = "system_1071";

		/// <summary>
		/// LuckOverCharaMixConfirmation (system_1163) is separate from
		/// DialogText.AbilityMaxCharaMixConfirmation (system_726), although both names describe a
		/// mix confirmation.
		/// </summary>
		public const string LuckOverCharaMixConfirmation = "system_1163";
	}

	/// <summary>
	/// ネコバアショップ
	/// </summary>
	public class NekobaShop
	{
		/// <summary>
		/// ネコバアのタイトル
		/// </summary>
		public const string Title = "common_name_540";

		/// <summary>
		/// 「交換」という文言
		/// </summary>
		public const string Trade = "system_666";

		/// <summary>
		/// 現在のポイント
		/// </summary>
		public const string NowPoint = "system_668";

		/// <summary>
		/// 使用するポイント
		/// </summary>
		public const string UsePoint = "system_667";

		/// <summary>
		/// 実際に取引された後に足されるポイント
		/// </summary>
		public const string GetPoint = "system_671";

		/// <summary>
		/// ポイント表記
		/// </summary>
		public const string PointCount = "system_664";

		/// <summary>
		/// 「アイテム所持数」
		/// </summary>
		public const string HaveItem = "system_670";

		/// <summary>
		/// 「個」
		/// </summary>
		public const string ItemCount = "common_name_269";

		/// <summary>
		/// ネコバアで商品にかかれている残り商品の文字
		/// </summary>
		public const string LeftItemCount = "system_663";

		/// <summary>
		/// 終了時間
		/// </summary>
		public const string EndTime = "system_425";

		/// <summary>
		/// 体験ショップ購入時に表示
		/// </summary>
		public const string TrialShopTitle = "common_name_617";
	}

    /// <summary>
    /// 友達編成メニュー
    /// </summary>
    public class FriendPageManager
	{
		/// <summary>
		/// The release message and its confirmation are separate keys, system_123 and system_59.
		/// </summary>
		public const string Friends_Release = "system_123";
		public const string FriendRelese_Confirmation = "system_59";
	}

	/// <summary>
	/// フレンドガシャ確認
	/// </summary>
	public class PageFriendGashaConfirm
	{
		/// <summary>
		/// PageFriendGashaConfirm and PageTicketGashaCobfirm both declare FP, Individual,
		/// Gasha_NumberOfTimes, Days_Left and FriendPoint_Shortage with different values, except
		/// Days_Left, which both hold as system_463; the class in a reference decides the key.
		/// </summary>
		public const string FP = "common_name_80";
		public const string Individual = "comnon_name_469";
		public const string Gasha_NumberOfTimes = "system_615";
		public const string Days_Left = "system_463";
		public const string Friend_Gacha_Description = "system_268";
		public const string FriendPoint_Shortage = "system_270";
		public const string Rea_Gacha_Description = "system_267";
	}

	/// <summary>
	/// チケットガシャ確認
	/// </summary>
	public class PageTicketGashaCobfirm
	{
		/// <summary>
		/// In the ticket class, FP and Individual both hold system_653.
		/// </summary>
		public const string FP = "system_653";
		public const string Individual = "system_653";
		public const string Gasha_NumberOfTimes = "comnon_name_473";
		public const string Days_Left = "system_463";
		/// <summary>
		/// The gold and silver descriptions share system_655, and TicketUse and AddTicketUse share
		/// system_656; Gold and Silver are common_name_543 and 544, while SilverTicket and
		/// GoldTicket are 548 and 547, declared silver first.
		/// </summary>
		public const string TicketGacha_Gold_Description = "system_655";
		public const string TicketGacha_Silver_Description = "system_655";
		public const string FriendPoint_Shortage = "system_654";
		public const string Gold = "common_name_543";
		public const string Silver = "common_name_544";
		public const string SilverTicket = "common_name_548";
		public const string GoldTicket = "common_name_547";
		public const string TicketGasha = "common_name_542";
		public const string TicketUse = "system_656";
		public const string Change = "system_657";
		public const string AddTicketUse = "system_656";
		/// <summary>
		/// ExpirationTicketMessage's system_661 is also PagePresentBoxError.Gift_Expire.
		/// </summary>
		public const string ExpirationTicketMessage = "system_661";
		/// <summary>
		/// GashaTicket's common_name_545 is also ExternalDataLanguage.Gasha_Ticket.
		/// </summary>
		public const string GashaTicket = "common_name_545";
	}

	/// <summary>
	/// イベント一覧項目
	/// </summary>
	public class StageEventListItem
	{
		/// <summary>
		/// Day, Minute and Second are common_name_498, 511 and 531, while RemainTime uses other
		/// keys for its day, minute and second, so the two classes are not interchangeable.
		/// </summary>
		public const string Day = "common_name_498";
		public const string Time = "comnon_name_480";
		public const string Minute = "common_name_511";
		public const string Second = "common_name_531";
	}

	/// <summary>
	/// その他メニュー
	/// </summary>
	public class OtherMenuPageManager
	{
		/// <summary>
		/// Subject and TextCode hold adjacent keys, system_480 and system_481.
		/// </summary>
		public const string Subject = "system_480";
		public const string TextCode = "system_481";
	}

	/// <summary>
	/// プレゼント項目
	/// </summary>
	public class PresentItem
	{
		/// <summary>
		/// PresentItem's day and minute keys differ from StageEventListItem's, its Minute (512)
		/// sitting one above the event list's (511), so each list must name its own class.
		/// </summary>
		public const string Past_Day = "common_name_500";
		public const string Past_Time = "comnon_name_483";
		public const string Minute = "common_name_512";
		public const string Day_More_Before = "common_name_510";
	}

	/// <summary>
	/// UI Manager
	/// </summary>
	public class UIManager
	{
		public const string Character_Dismissal = "system_817";
		public const string Character_Dismissal_Confirmation = "system_818";
	}

	/// <summary>
	/// 残り時間
	/// </summary>
	public class RemainTime
	{
		/// <summary>
		/// The plain units are system_463 to system_465 plus common_name_532 for seconds; the
		/// grayed-out units are system_721 to system_724 in the same day, hour, minute, second
		/// order, so switching a display to grayed out means switching all four members.
		/// </summary>
		public const string Day = "system_463";
		public const string Hour = "system_464";
		public const string Minites = "system_465";
		public const string Second = "common_name_532";

		public const string GrayoutDay = "system_721";
		public const string GrayoutHour = "system_722";
		public const string GrayoutMinites = "system_723";
		public const string GrayoutSecond = "system_724";
	}

	/// <summary>
	/// 無幻城対戦結果
	/// </summary>
	public class PageArenaResult
	{
		/// <summary>
		/// Stone and Friend_Point match ExternalDataLanguage.Stone and Friend_Point, common_name_73
		/// and common_name_79.
		/// </summary>
		public const string Stone = "common_name_73";
		public const string Friend_Point = "common_name_79";
	}

	/// <summary>
	/// ランキング表示項目（友達）
	/// </summary>
	public class RankingFriendItem
	{
		/// <summary>
		/// RankingFriendItem.Place and RankingGeneralItem.Place both hold common_name_423, as does
		/// League.RankingValue.
		/// </summary>
		public const string Place = "common_name_423";
	}

	/// <summary>
	/// ランキング表示項目（一般）
	/// </summary>
	public class RankingGeneralItem
	{
		public const string Place = "common_name_423";
	}

	/// <summary>
	/// 報酬表示項目（フロア）
	/// </summary>
	public class RewardFloorItem
	{
		/// <summary>
		/// RewardFloorItem repeats keys held elsewhere: Multiply equals CommonManager.Multiply,
		/// Money and Stone equal ExternalDataLanguage's, and FP equals PageFriendGashaConfirm.FP;
		/// only PT, common_name_379, appears nowhere else.
		/// </summary>
		public const string Multiply = "common_name_463";
		public const string Money = "common_name_72";
		public const string Stone = "common_name_73";
		public const string FP = "common_name_80";
		public const string PT = "common_name_379";
	}

	/// <summary>
	/// 報酬結果（救援）
	/// </summary>
	public class PageBattleResultGuestReward
	{
		/// <summary>
		/// The guest reward, main reward and location top STAGE constants hold one shared value,
		/// yet each can be changed alone without touching the other two.
		/// </summary>
		public const string STAGE = "comnon_name_481";
	}

	/// <summary>
	/// 報酬結果（戦況）
	/// </summary>
	public class PageBattleResultMainReward
	{
		public const string STAGE = "comnon_name_481";
	}

	/// <summary>
	/// 「BattleModeSliderButton.prefab」
	/// </summary>
	public class MissonModeSliderButton
	{
		/// <summary>
		/// Normal and hard are adjacent keys, common_name_375 and common_name_376; the member hard
		/// is lower-case, so references must match that spelling.
		/// </summary>
		public const string Normal = "common_name_375";
		public const string hard = "common_name_376";
	}

	/// <summary>
	/// 「PageRareGashaConfirm.prefab」
	/// </summary>
	public class PageRareGashaConfirm
	{
		public const string Stone_Shortage_Purchase = "system_269";
	}

	/// <summary>
	/// 「PageLocationTop.prefab」
	/// </summary>
	public class PageLocationTop
	{
		public const string STAGE = "comnon_name_481";
	}

	/// <summary>
	/// 「PagePresentBoxError.prefab」
	/// </summary>
	public class PagePresentBoxError
	{
		/// <summary>
		/// Gift_Receipt_No equals ExternalDataPlayer.Not_Receive_present, system_272.
		/// </summary>
		public const string Gift_Receipt_No = "system_272";
		public const string Gift_Expire = "system_661";
	}

	/// <summary>
	/// 外部データランゲージ
	/// </summary>
	public class ExternalDataLanguage
	{
		/// <summary>
		/// Gem_Normal, Gem_Rare, Gem_Special and Gem_Limited are common_name_555, 616, 750 and 625,
		/// so their numeric order is not their declaration order.
		/// </summary>
		public const string Money = "common_name_72";
		public const string Friend_Point = "common_name_79";
		public const string Stone = "common_name_73";
		public const string Gasha_Ticket = "common_name_545";
		public const string Gem_Normal = "common_name_555";
		public const string Gem_Rare = "common_name_616";
		public const string Gem_Special = "common_name_750";
		public const string Gem_Limited = "common_name_625";
		public const string Lottery_Ticket = "common_name_802";
	}


	/// <summary>
	/// ひとめ忍結果（出会い）
	/// </summary>
	public class PageBattleResultFirstmeeting
	{
		public const string Friend = "common_name_58";
		/// <summary>
		/// Friend_Request equals SceneLabelContents.Friend_Top_Request, common_name_148.
		/// </summary>
		public const string Friend_Request = "common_name_148";
	}

	/// <summary>
	/// ナビメッセージウィンドウ
	/// </summary>
	public class NaviMessageWindow
	{
		public const string Navi_Chara = "";	// ナビメッセージに登場するキャラ
	}

	/// <summary>
	/// 外部からのプレイヤーデータ名
	/// </summary>
	public class ExternalDataPlayer
	{
		/// <summary>
		/// The other present errors run system_274 to system_277 in declaration order, after
		/// Not_Receive_present at system_272.
		/// </summary>
		public const string Not_Receive_present = "system_272";
		public const string Present_Limit = "system_274";
		public const string Present_NotEnough = "system_275";
		public const string Present_NotReceive = "system_276";
		public const string Present_Limited = "system_277";
	}

	/// <summary>
	/// インゲーム購入ダイヤログ
	/// </summary>
	public class PurchaseManager
	{
		/// <summary>
		/// The year and month labels hold adjacent keys, and the two completion messages follow at
		/// system_239 and system_240.
		/// </summary>
		public const string Birthday_Year = "comnon_name_470";
		public const string Birthday_Month = "comnon_name_471";
		public const string Birthday_CompleteMessage1 = "system_239";
		public const string Birthday_CompleteMessage2 = "system_240";
	}

	/// <summary>
	/// フレンド忍ID検索
	/// </summary>
	public class PageSerchFriend
	{
		public const string InputDescription = "system_575";
	}

	/// <summary>
	/// ネットワーク通信エラー
	/// </summary>
	public class NetworkConflict
	{
		/// <summary>
		/// The four network error keys are consecutive, system_609 to system_612, in declaration
		/// order.
		/// </summary>
		public const string BadRequest = "system_609";
		public const string Unauthorized = "system_610";
		public const string Forbidden = "system_611";
		public const string SuspendedAccount = "system_612";
	}

	/// <summary>
	/// キャンペーンリザルト
	/// </summary>
	public class CampaignResult
	{
		/// <summary>
		/// CampaignBonus and League.BenefitBonus are the only campaign_ keys in this class.
		/// </summary>
		public const string CampaignBonus = "campaign_30";
	}

	/// <summary>
	/// シンプルリストのソートとフィルター
	/// </summary>
	public class SortAndFilter
	{
		/// <summary>
		/// The sort keys after the two order keys are not in numeric order, and
		/// Sort_TokkouCharacter is the only system_ key among them.
		/// </summary>
		public const string SortOrder_Up = "common_name_381";
		public const string SortOrder_Down = "common_name_382";
		public const string Sort_Attribute = "common_name_95";
		public const string Sort_Level = "common_name_84";
		public const string Sort_Hp = "common_name_92";
		public const string Sort_Attack = "common_name_93";
		public const string Sort_Reach = "common_name_94";
		public const string Sort_Rare = "common_name_242";
		public const string Sort_Cost = "common_name_89";
		public const string Sort_GetTime = "common_name_243";
		public const string Sort_MixCount = "common_name_244";
		public const string Sort_Luck = "common_name_431";
		public const string Sort_Plus = "common_name_501";
		public const string Sort_Favorite = "common_name_245";
		public const string Sort_SubAttribute = "common_name_246";
		public const string Sort_Type = "common_name_104";
		public const string Sort_SubType = "common_name_247";
		public const string Sort_RegNo = "common_name_258";
		public const string Sort_LastPlay = "common_name_396";
		public const string Sort_ExLimit = "common_name_539";
		public const string Sort_Affiliation = "common_name_631";
		public const string Sort_Speed = "common_name_635";
		/// <summary>
		/// Sort_CharNo (common_name_453) and Sort_ListNo (common_name_452) run in reverse of
		/// declaration order.
		/// </summary>
		public const string Sort_CharNo = "common_name_453";
		public const string Sort_ListNo = "common_name_452";
		public const string Sort_TokkouCharacter = "system_1044";
		public const string Sort_Tokkou = "common_name_783";
    }

	/// <summary>
	/// 特攻
	/// </summary>
	public class Tokkou
	{
		/// <summary>
		/// The Tokkou messages use system_972, 973, 975, 976 and 977, declared out of numeric
		/// order.
		/// </summary>
		public const string NotExistTokkouChara = "system_976";
		public const string ExpiredTokkou = "system_977";
		public const string NotReleaseThisMission = "system_972";
		public const string NotOpenMission = "system_973";
		public const string ExpiredTokkouAndEnter = "system_975";
	}

	#endregion
}
