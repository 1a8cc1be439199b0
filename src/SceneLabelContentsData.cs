/*
 * Maps a TransitMode to the header label a screen shows: a title key or literal text, a color, the
 * scene and mode the back action leads to, and an optional help target. getData holds the fixed
 * table and builds a new SceneLabelContentsAsset on every call. GetData is the entry point: it
 * runs that table, then adjusts the result from per-mode page data, the current stage type and
 * character-detail settings. Some entries take their title, color or back destination from static
 * properties that read the ExternalData singleton, so the selected mission, achievement category
 * or ranking title must be set before a label is requested. Unlisted modes yield null.
 */
using UnityEngine;
using System;

/// <summary>
/// 画面ごとのシーンラベル(タイトル・色・戻り先・ヘルプ)を返すデータ
/// </summary>
public class SceneLabelContentsData
{
	/// <summary>
	/// Holds no fields, so one instance can serve any number of GetData calls; all varying input
	/// comes from the ExternalData singleton at call time.
	/// </summary>
	public SceneLabelContentsData()
	{
	}

	/// <summary>
	/// 遷移モードに対応するラベルデータを作成する
	/// </summary>
	/// <param name="mode">遷移モード</param>
	protected SceneLabelContentsAsset getData(TransitMode mode)
	{
		switch(mode)
		{
			#region デバッグ
			// Debug screens use literal Japanese titles instead of text keys, and the short
			// overload with no color. Every debug entry except Debug_APITop returns into
			// SceneDebugAPI, and Debug_APITop leads to Home_Home. Following the back targets from
			// any debug mode therefore ends at Debug_APITop and then at Home.
			case TransitMode.Debug_APITop:
				return new SceneLabelContentsAsset("デバックトップページ", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.Debug_FriendAPI:
				return new SceneLabelContentsAsset("フレンド関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop), null);
			case TransitMode.Debug_PlayerAPI:
				return new SceneLabelContentsAsset("プレイヤー関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop), null);
			case TransitMode.Debug_CharaAPI:
				return new SceneLabelContentsAsset("キャラクター関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop), null);
			case TransitMode.Debug_MissionAPI:
				return new SceneLabelContentsAsset("ミッション関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop), null);
			case TransitMode.Debug_PvPAPI:
				return new SceneLabelContentsAsset("無幻城関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop), null);
			case TransitMode.Debug_NinkaiAPI:
				return new SceneLabelContentsAsset("忍界武闘場関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop), null);
			case TransitMode.Debug_RTPvP2API:
				return new SceneLabelContentsAsset("忍界頂上決戦関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop), null);
			case TransitMode.Debug_BannerAPI:
				return new SceneLabelContentsAsset("バナー関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop), null);
			case TransitMode.Debug_SystemAPI:
				return new SceneLabelContentsAsset("システム関連API", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop), null);
			case TransitMode.Debug_StaminaInput:
				// Second-level input screens point to the API page they were opened from rather
				// than to the top. For example, Debug_StaminaInput goes to Debug_PlayerAPI, then
				// Debug_APITop, then Home_Home.
				return new SceneLabelContentsAsset("スタミナ入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PlayerAPI), null);
			case TransitMode.Debug_ModItemSelect:
				return new SceneLabelContentsAsset("所持数変更するアイテム選択", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PlayerAPI), null);
			case TransitMode.Debug_ModItemInput:
				// Item count input sits one level deeper, under the item selection list. Its chain
				// is therefore ModItemInput → ModItemSelect → PlayerAPI → APITop, three steps
				// before Home.
				return new SceneLabelContentsAsset("アイテム所持数入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_ModItemSelect), null);
			case TransitMode.Debug_PvPEnergyInput:
				return new SceneLabelContentsAsset("無幻城用行動力入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PvPAPI), null);
			case TransitMode.Debug_ModPvPPointInput:
				return new SceneLabelContentsAsset("無幻城ポイント入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PvPAPI), null);
			case TransitMode.Debug_ModPvPWinLoseInput:
				return new SceneLabelContentsAsset("無幻城勝敗数入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PvPAPI), null);
			case TransitMode.Debug_PlayerRankInput:
				return new SceneLabelContentsAsset("忍ランク入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PlayerAPI), null);
			case TransitMode.Debug_NekoBaaCoinInputWindow:
				// Although placed among the player inputs, this window also backs up to
				// Debug_ModItemSelect, not to Debug_PlayerAPI.
				return new SceneLabelContentsAsset("ネコバアコイン数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_ModItemSelect), null);
			case TransitMode.Debug_AddExpInput:
				return new SceneLabelContentsAsset("プレイヤー追加経験値入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PlayerAPI), null);
			// Two modes share one entry, so the selection step and the in-progress step show the
			// same title and return to the same page.
			case TransitMode.Debug_ListExtendSelect:
			case TransitMode.Debug_ListExtending:
				return new SceneLabelContentsAsset("リスト拡張", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_PlayerAPI), null);
			case TransitMode.Debug_TutorialInput:
				return new SceneLabelContentsAsset("チュートリアル進行入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_SystemAPI), null);
			case TransitMode.Debug_ModLoginInput:
				return new SceneLabelContentsAsset("ログイン回数入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_SystemAPI), null);
			case TransitMode.Debug_StoryDemoStageSelect:
				return new SceneLabelContentsAsset("ストーリーデモ確認", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_MissionAPI), null);
			// The three story-demo steps share one title, and each backs up one step: StorySelect
			// → MissionSelect → StageSelect → Debug_MissionAPI.
			case TransitMode.Debug_StoryDemoMissionSelect:
				return new SceneLabelContentsAsset("ストーリーデモ確認", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_StoryDemoStageSelect), null);
			case TransitMode.Debug_StoryDemoStorySelect:
				return new SceneLabelContentsAsset("ストーリーデモ確認", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_StoryDemoMissionSelect), null);
			case TransitMode.Debug_ModMissionSelect:
				return new SceneLabelContentsAsset("ミッション更新選択", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_MissionAPI), null);
			case TransitMode.Debug_MissionSupport:
				return new SceneLabelContentsAsset("ミッション助っ人情報追加", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_MissionAPI), null);
			case TransitMode.Debug_ModMissionIndividual:
				return new SceneLabelContentsAsset("ミッション個別更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_MissionAPI), null);
			case TransitMode.Debug_WinLoseInputWindow:
				return new SceneLabelContentsAsset("勝敗数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_NinkaiAPI), null);
			case TransitMode.Debug_TitlePointInputWindow:
				return new SceneLabelContentsAsset("称号ポイント数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_NinkaiAPI), null);
			case TransitMode.Debug_RankPointInputWindow:
				return new SceneLabelContentsAsset("ランクポイント数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_NinkaiAPI), null);
			case TransitMode.Debug_NinkaiLockStateWindow:
				return new SceneLabelContentsAsset("忍界武闘場開放状態変更", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_NinkaiAPI), null);
			case TransitMode.Debug_AddChara:
			case TransitMode.Debug_AddExLimitChara:
				return new SceneLabelContentsAsset("キャラクター追加", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_CharaAPI), null);
			case TransitMode.Debug_ModChara:
				return new SceneLabelContentsAsset("キャラクター更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_CharaAPI), null);
			case TransitMode.Debug_ModBook:
				return new SceneLabelContentsAsset("図鑑更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_CharaAPI), null);
			// Debug_GashaAPI is a first-level page that returns straight to Debug_APITop; the
			// gasha count windows below hang off it.
			case TransitMode.Debug_GashaAPI:
				return new SceneLabelContentsAsset("ガシャ関連", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_APITop), null);
			case TransitMode.Debug_GashaCountResetWindow:
				return new SceneLabelContentsAsset("ガシャを引いた回数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_GashaAPI), null);
			case TransitMode.Debug_ModStepGashaWindow:
				return new SceneLabelContentsAsset("ステップガシャ回数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_GashaAPI), null);
			case TransitMode.Debug_DialogWindow:
				return new SceneLabelContentsAsset("各種ダイアログ表示確認", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_SystemAPI), null);
			case TransitMode.Debug_FrameDialogSelect:
				return new SceneLabelContentsAsset("フレームダイアログ表示確認", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_DialogWindow), null);
			case TransitMode.Debug_RTPvP2RankTitleWinInputWindow:
				return new SceneLabelContentsAsset("忍界頂上決戦各数値入力", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_RTPvP2API), null);
			case TransitMode.Debug_RTPvP2MatchingGroupWindow:
				return new SceneLabelContentsAsset("忍界頂上決戦マッチング更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_RTPvP2API), null);
			case TransitMode.Debug_RTPvP2LockStateWindow:
				return new SceneLabelContentsAsset("忍界頂上決戦開放状態変更", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_RTPvP2API), null);
			case TransitMode.Debug_RTPvP2SpecialRule:
				return new SceneLabelContentsAsset("特殊ルール任意設定", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_RTPvP2API), null);
			case TransitMode.Debug_BeginnerAchievementUpdate:
				return new SceneLabelContentsAsset("初心者忍トライアル進捗更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_SystemAPI), null);
			case TransitMode.Debug_UserDetailView:
				return new SceneLabelContentsAsset("ユーザー詳細表示確認", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_SystemAPI), null);
			// This entry has the same title as Debug_DialogWindow but is nested under it, so back
			// leads to the dialog page rather than to Debug_SystemAPI.
			case TransitMode.Debug_DialogWindowEmptySpace:
				return new SceneLabelContentsAsset("各種ダイアログ表示確認", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_DialogWindow), null);
			case TransitMode.Debug_ModFreeGashaWindow:
				return new SceneLabelContentsAsset("忍宝石0個ガシャ回数更新", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_GashaAPI), null);
			case TransitMode.Debug_CheckBannerURL:
				return new SceneLabelContentsAsset("お知らせURLチェック", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_BannerAPI), null);
			case TransitMode.Debug_CheckConnectSkill:
				return new SceneLabelContentsAsset("共鳴スキル確認", new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_CharaAPI), null);
			#endregion

			#region リーグ
			// Every league entry passes an explicit color, either Normal or White. League_Top
			// leads Home, and most league pages return to League_Top or to the list they were
			// opened from. Because the destination is fixed per mode, each ranking list has its
			// own paired TeamDetail mode further down.
			case TransitMode.League_Top:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.League_BrigadeTeam:
			case TransitMode.League_BrigadeTeamLocked:
				// Locked and unlocked brigade screens share one label. Both change-position modes
				// back up one level to League_BrigadeTeam instead of League_Top.
				return new SceneLabelContentsAsset("common_name_741", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top), null);
			case TransitMode.League_ChangeTeamPosition:
			case TransitMode.League_ChangeTeamPositionLocked:
				return new SceneLabelContentsAsset("common_name_741", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_BrigadeTeam), null);
			// The two selector pages, SelectReward and SelectRanking, use LabelColor.White. The
			// lists opened from them use Normal.
			case TransitMode.League_SelectReward:
				return new SceneLabelContentsAsset("common_name_646", SceneLabelContentsAsset.LabelColor.White, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top), null);
			case TransitMode.League_RewardLeague:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top), null);
			case TransitMode.League_RewardTitle:
				return new SceneLabelContentsAsset("common_name_651", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_SelectReward), null);
			case TransitMode.League_RewardRanking:
				return new SceneLabelContentsAsset("common_name_652", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_SelectReward), null);
			case TransitMode.League_RecordMatching:
			case TransitMode.League_RecordSeason:
			case TransitMode.League_FriendBattleRecordMatching:
				return new SceneLabelContentsAsset("common_name_645", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top), null);
			case TransitMode.League_SelectRanking:
				return new SceneLabelContentsAsset("system_848", SceneLabelContentsAsset.LabelColor.White, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top), null);
			case TransitMode.League_RankingTitleSelectLeague:
				return new SceneLabelContentsAsset("common_name_672", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_SelectRanking), null);
			case TransitMode.League_RankingTitleSelectTitle:
				return new SceneLabelContentsAsset("common_name_672", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingTitleSelectLeague), null);
			case TransitMode.League_RankingTitleTotal:
			case TransitMode.League_RankingTitleMy:
				return new SceneLabelContentsAsset("common_name_672", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingTitleSelectTitle), null);
			case TransitMode.League_RankingWorldTotal:
			case TransitMode.League_RankingWorldFriend:
			case TransitMode.League_RankingWorldMy:
				return new SceneLabelContentsAsset("common_name_671", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_SelectRanking), null);
			// The title comes from getLeagueRankingWorldRecordTotalLanguage, which is evaluated
			// while this case runs. The ranking title stored in ExternalData at that moment
			// therefore decides the label text.
			case TransitMode.League_RankingWorldRecordTotal:
				return new SceneLabelContentsAsset(getLeagueRankingWorldRecordTotalLanguage, SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldRecord), null);
			case TransitMode.League_RankingWorldRecordFriend:
			case TransitMode.League_RankingWorldRecordMy:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldRecord), null);
			// League_RankingWorldRecord backs up to League_RankingWorldTotal, and its Total,
			// Friend and My sub-pages back up to it. World Record is thus nested one level under
			// the world ranking.
			case TransitMode.League_RankingWorldRecord:
				return new SceneLabelContentsAsset("common_name_671", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldTotal), null);
			// Team detail, friend detail and friend request opened from match records all return
			// to League_RecordMatching. The friend-battle variant below exists so it can return to
			// League_FriendBattleRecordMatching instead.
			case TransitMode.League_TeamDetailFriendList:
			case TransitMode.League_FriendDetail:
			case TransitMode.League_FriendRequestConfirm:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RecordMatching), null);
			case TransitMode.League_TeamDetailFriendListFriendBattle:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_FriendBattleRecordMatching), null);
			// There is one TeamDetail mode per ranking list. For example,
			// League_TeamDetailRankingWorldFriend returns to League_RankingWorldFriend. Adding a
			// ranking list needs a matching TeamDetail case here to keep back navigation on that
			// list.
			case TransitMode.League_TeamDetailRankingTitleTotal:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingTitleTotal), null);
			case TransitMode.League_TeamDetailRankingTitleMy:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingTitleMy), null);
			case TransitMode.League_TeamDetailRankingWorldTotal:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldTotal), null);
			case TransitMode.League_TeamDetailRankingWorldFriend:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldFriend), null);
			case TransitMode.League_TeamDetailRankingWorldMy:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldMy), null);
			case TransitMode.League_TeamDetailRankingWorldRecordTotal:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldRecordTotal), null);
			case TransitMode.League_TeamDetailRankingWorldRecordFriend:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldRecordFriend), null);
			case TransitMode.League_TeamDetailRankingWorldRecordMy:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_RankingWorldRecordMy), null);
			// The friend battle flow runs SelectFriendBattle → MatchingFriendBattle →
			// TeamDetailFriendBattle, each backing up one step, and SelectFriendBattle returns to
			// League_Top.
			case TransitMode.League_SelectFriendBattle:
				return new SceneLabelContentsAsset("system_905", SceneLabelContentsAsset.LabelColor.White, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top), null);
			case TransitMode.League_MatchingFriendBattle:
				return new SceneLabelContentsAsset("system_895", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_SelectFriendBattle), null);
			case TransitMode.League_TeamDetailFriendBattle:
				return new SceneLabelContentsAsset("system_895", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_MatchingFriendBattle), null);
			// The four gate states of the league top share one label and go Home like League_Top.
			// The description page for the not-achieved state returns to League_TopNotAchieved.
			case TransitMode.League_TopNotAchieved:
			case TransitMode.League_TopAchievementBeginner:
			case TransitMode.League_TopLocked:
			case TransitMode.League_TopUnlock:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.League_TopNotAchievedDescription:
				return new SceneLabelContentsAsset("common_name_633", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneLeague, TransitMode.League_TopNotAchieved), null);
			#endregion

			#region フレンド
			// Friend entries all use the three-argument overload without a color argument, so
			// their color is whatever that constructor sets. Friend_Top returns to the friend
			// menu, while the support list returns to Mission_PlayMode in SceneMission.
			case TransitMode.Friend_Top:
				return new SceneLabelContentsAsset("common_name_444", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top), null);
			case TransitMode.Friend_Top_Support:
				return new SceneLabelContentsAsset("common_name_377", new TransitParam(SceneList.SceneMission, TransitMode.Mission_PlayMode), null);
			case TransitMode.Friend_Top_Request:
				return new SceneLabelContentsAsset("common_name_148", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top), null);
			case TransitMode.Friend_Top_Accept:
				return new SceneLabelContentsAsset("common_name_149", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top), null);
			case TransitMode.Friend_Top_MailBox:
			case TransitMode.Friend_MailDeleteConfirm:
				return new SceneLabelContentsAsset("common_name_146", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top), null);
			// The invite list returns to SceneMailBox/MailBox_MailEdit, and that mode in turn
			// returns to Location_Top_mission_Host_standby.
			case TransitMode.Friend_Top_FriendInviteMailList:
				return new SceneLabelContentsAsset("common_name_508", new TransitParam(SceneList.SceneMailBox, TransitMode.MailBox_MailEdit), null);
			// This mode shows Friend_Top's title but returns Home directly instead of to the
			// friend menu.
			case TransitMode.Friend_Top_FirstMeeting:
				return new SceneLabelContentsAsset("common_name_444", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			// Sort and filter panels carry the title of the list they overlay and return to that
			// list. The plain panels go to Friend_Top, the Invite panels to the invite list, and
			// the Support panels to Friend_Top_Support.
			case TransitMode.Friend_SortPanel:
			case TransitMode.Friend_TypeSort:
			case TransitMode.Friend_TypeFilter:
				return new SceneLabelContentsAsset("common_name_444", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_Top), null);
			case TransitMode.Friend_Top_Invite_SortPanel:
			case TransitMode.Friend_Top_Invite_TypeSort:
			case TransitMode.Friend_Top_Invite_TypeFilter:
				return new SceneLabelContentsAsset("common_name_508", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_Top_FriendInviteMailList), null);
			case TransitMode.Friend_Top_Support_SortPanel:
			case TransitMode.Friend_Top_Support_TypeSort:
			case TransitMode.Friend_Top_Support_TypeFilter:
				return new SceneLabelContentsAsset("common_name_377", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_Top_Support), null);
			case TransitMode.Friend_SearchFriend:
				return new SceneLabelContentsAsset("common_name_277", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top), null);
			// Guest room lists return to guest setup in SceneLocation. The _mode variant goes to
			// the matching _mode setup, which keeps the two guest paths separate all the way back.
			case TransitMode.Friend_MultiTop:
				return new SceneLabelContentsAsset("system_401", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting), null);
			case TransitMode.Friend_MultiTop_mode:
				return new SceneLabelContentsAsset("system_401", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_mode_Setting), null);
			// This entry is built with the parameterless TransitParam, unlike its neighbours,
			// which name a scene and mode.
			case TransitMode.Friend_Detail:
				return new SceneLabelContentsAsset("common_name_457", new TransitParam(), null);
			case TransitMode.Friend_FriendConfirm:
				return new SceneLabelContentsAsset("common_name_444", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Top), null);
			case TransitMode.Friend_RequestConfirm:
			case TransitMode.Friend_RequestDeleteConfirm:
				return new SceneLabelContentsAsset("common_name_148", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Top_Request), null);
			case TransitMode.Friend_AcceptConfirm:
			case TransitMode.Friend_AcceptDeleteConfirm:
				return new SceneLabelContentsAsset("common_name_149", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Top_Accept), null);
			// Helper setting exists in two modes so back can lead either to the friend menu or to
			// Location_Top. Unit_HelperSelect and Unit_HelperSelect_Location below each return to
			// their respective one.
			case TransitMode.Friend_HelperSetting:
				return new SceneLabelContentsAsset("system_866", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top), null);
			case TransitMode.Friend_HelperSetting_Location:
				return new SceneLabelContentsAsset("system_866", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top), null);
			case TransitMode.Friend_Menu_Top:
				return new SceneLabelContentsAsset("common_name_5", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			#endregion

			#region ユニット
			// Unit_Top returns to UnitMenu_Top, which itself returns Home.
			case TransitMode.Unit_Top:
				return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top), null);
			// The sort and filter panels use the two-flag overload with a parameterless
			// TransitParam instead of a named destination.
			case TransitMode.Unit_Sort:
			case TransitMode.Unit_TypeSort:
			case TransitMode.Unit_TypeFilter:
				return new SceneLabelContentsAsset("common_name_15", true, false, new TransitParam(), null);
			// The help targets given here are defaults. GetData replaces them when the mode's page
			// data has help type 1 or 2. The pair (3, 6) reaches the same two-int TransitParamHelp
			// constructor that GetData calls with (mainId, subId). By value, 3 equals
			// SelectHelpMain_ID.Character, while several SelectHelpSub_ID members equal 6.
			case TransitMode.Unit_MixSelect:
				return new SceneLabelContentsAsset("system_557", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top), new TransitParamHelp(3, 6));
			case TransitMode.Unit_MixAddMulti:
				return new SceneLabelContentsAsset("system_558", new TransitParam(SceneList.SceneMix, TransitMode.Mix_Top), new TransitParamHelp(3, 6));
			case TransitMode.Unit_EvolveSelect:
				// By value, (4, 1) equals SelectHelpMain_ID.Team with SelectHelpSub_ID.Evolve, and
				// the (4, 8) on the next entry equals Team with LimitBreaking. The evolve region
				// below reuses these pairs, so each select screen and its top screen share one
				// help target.
				return new SceneLabelContentsAsset("system_557", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top), new TransitParamHelp(4, 1));
			case TransitMode.Unit_ExceedLimitSelect:
				return new SceneLabelContentsAsset("common_name_539", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top), new TransitParamHelp(4, 8));
			case TransitMode.Unit_Album_Top:
				return new SceneLabelContentsAsset("common_name_16", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top), null);
			// Unit pickers come in pairs for each formation context, and each pair returns to the
			// setup screen of that context. The contexts are location top, solo, host, guest,
			// guest _mode, arena location, tower brigade and league brigade.
			case TransitMode.Unit_LocationSelectOne:
			case TransitMode.Unit_LocationAddMulti:
				return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top), null);
			case TransitMode.Unit_LocationSelectOne_Mission_Solo:
			case TransitMode.Unit_LocationAddMulti_Mission_Solo:
				return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting), null);
			case TransitMode.Unit_LocationSelectOne_Mission_Host:
			case TransitMode.Unit_LocationAddMulti_Mission_Host:
				return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting), null);
			case TransitMode.Unit_LocationSelectOne_Mission_Guest:
			case TransitMode.Unit_LocationAddMulti_Mission_Guest:
				return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting), null);
			case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
			case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
				return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_mode_Setting), null);
			case TransitMode.Unit_PvPSelectOne:
			case TransitMode.Unit_PvPAddMulti:
				return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneArena, TransitMode.Arena_Location), null);
			// The Confirm variants of the tower pickers share the return of the non-confirm ones;
			// the league pickers below follow the same pattern.
			case TransitMode.Unit_TowerSelectOne:
			case TransitMode.Unit_TowerAddMulti:
			case TransitMode.Unit_TowerConfirmSelectOne:
			case TransitMode.Unit_TowerConfirmAddMulti:
				return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneTower, TransitMode.Tower_BrigadeTeamTop), null);
			case TransitMode.Unit_Material:
				return new SceneLabelContentsAsset("system_771", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top), null);
			case TransitMode.Unit_LeagueSelectOne:
			case TransitMode.Unit_LeagueAddMulti:
			case TransitMode.Unit_LeagueConfirmSelectOne:
			case TransitMode.Unit_LeagueConfirmAddMulti:
				return new SceneLabelContentsAsset("common_name_15", new TransitParam(SceneList.SceneLeague, TransitMode.League_BrigadeTeam), null);
			case TransitMode.Unit_HelperSelect:
				return new SceneLabelContentsAsset("system_866", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_HelperSetting), null);
			case TransitMode.Unit_HelperSelect_Location:
				return new SceneLabelContentsAsset("system_866", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_HelperSetting_Location), null);
			// UnitMenu_Top is the menu that the other unit screens return to, and it goes Home.
			case TransitMode.UnitMenu_Top:
				return new SceneLabelContentsAsset("common_name_2", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			// The sell list returns to the unit menu. Both sell confirmations return to the sell
			// list in SceneUnit, one step back.
			case TransitMode.Unit_SellAddMulti:
				return new SceneLabelContentsAsset("common_name_14", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top), null);
			case TransitMode.Unit_SellRareConfirm:
			case TransitMode.Unit_SellConfirm:
				return new SceneLabelContentsAsset("common_name_14", new TransitParam(SceneList.SceneUnit, TransitMode.Unit_SellAddMulti), null);
			#endregion

			#region ショップ
			// Every shop entry passes LabelColor.Normal. Screens opened from the menu return to
			// Shop_MenuTop, and each jewel-error screen returns to the purchase screen it belongs
			// to. For example, Shop_UnitListExtendJewelError → Shop_UnitListExtend → Shop_MenuTop
			// → Home_Home.
			case TransitMode.Shop_MenuTop:
				return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			// Age confirmation and jewel purchase share one key. Re-confirm and age error return
			// to Shop_AgeConfirm, one step back in the age flow, rather than to the menu.
			case TransitMode.Shop_AgeConfirm:
			case TransitMode.Shop_AgeRegistryComplete:
			case TransitMode.Shop_CheckJewellPurchase:
			case TransitMode.Shop_JewellPurchase:
				return new SceneLabelContentsAsset("common_name_40", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop), null);
			case TransitMode.Shop_AgeReconfirm:
			case TransitMode.Shop_AgeError:
				return new SceneLabelContentsAsset("common_name_40", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_AgeConfirm), null);
			case TransitMode.Shop_StaminaRecovery:
			case TransitMode.Shop_UnitListExtend:
			case TransitMode.Shop_FriendListExtend:
			case TransitMode.Shop_RecoverArenaPoint:
				return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop), null);
			case TransitMode.Shop_StaminaRecoveryJewelError:
				return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_StaminaRecovery), null);
			case TransitMode.Shop_UnitListExtendJewelError:
				return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_UnitListExtend), null);
			case TransitMode.Shop_FriendListExtendJewelError:
				return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_FriendListExtend), null);
			case TransitMode.Shop_RecoverArenaPointJewelError:
				return new SceneLabelContentsAsset("common_name_4", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_RecoverArenaPoint), null);
			case TransitMode.Shop_NekobaaTop:
			case TransitMode.Shop_NekobaaBuyConfirm:
				return new SceneLabelContentsAsset("common_name_540", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop), null);
			case TransitMode.Shop_TrialCoinTop:
			case TransitMode.Shop_TrialCoinBuyConfirm:
				return new SceneLabelContentsAsset("common_name_617", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop), null);
			case TransitMode.Shop_LeagueCoinTop:
			case TransitMode.Shop_LeagueCoinBuyConfirm:
				return new SceneLabelContentsAsset("common_name_751", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop), null);
			// The five limited-coin pages and their confirm share one label, and all of them
			// return to the menu top.
			case TransitMode.Shop_LimitedCoinFirst:
			case TransitMode.Shop_LimitedCoinSecond:
			case TransitMode.Shop_LimitedCoinThird:
			case TransitMode.Shop_LimitedCoinFourth:
			case TransitMode.Shop_LimitedCoinFifth:
			case TransitMode.Shop_LimitedCoinConfirm:
				return new SceneLabelContentsAsset("common_name_624", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop, TransitMode.Shop_MenuTop), null);
			#endregion

			#region その他メニュー
			// Other-menu sub-pages return to OtherMenu_Top. Nested pages return one level up:
			// rename confirm to rename, inherit data to inherit top, birthday confirm to the
			// agreement top, help sub to help main, and help description to help sub.
			case TransitMode.OtherMenu_Top:
				return new SceneLabelContentsAsset("common_name_6", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.OtherMenu_JewelConfirm:
				return new SceneLabelContentsAsset("common_name_282", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top), null);
			case TransitMode.OtherMenu_Agreement_Top:
			case TransitMode.OtherMenu_AgreementConfirm:
				return new SceneLabelContentsAsset("common_name_286", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top), null);
			case TransitMode.OtherMenu_BithDayConfirm:
				return new SceneLabelContentsAsset("common_name_286", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Agreement_Top), null);
			case TransitMode.OtherMenu_CopyRight:
				return new SceneLabelContentsAsset("common_name_285", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top), null);
			case TransitMode.OtherMenu_GoToTitle:
				return new SceneLabelContentsAsset("common_name_6", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top), null);
			case TransitMode.OtherMenu_HelpMain:
				return new SceneLabelContentsAsset("common_name_281", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top), null);
			case TransitMode.OtherMenu_Inherit_Top:
				return new SceneLabelContentsAsset("common_name_284", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top), null);
			case TransitMode.OtherMenu_LoginConfirm:
				return new SceneLabelContentsAsset("common_name_288", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top), null);
			case TransitMode.OtherMenu_Rename:
				return new SceneLabelContentsAsset("common_name_283", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top), null);
			case TransitMode.OtherMenu_Setting:
				return new SceneLabelContentsAsset("common_name_35", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top), null);
			case TransitMode.OtherMenu_RenameConfirm:
				return new SceneLabelContentsAsset("common_name_283", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Rename), null);
			case TransitMode.OtherMenu_InheritData:
				return new SceneLabelContentsAsset("common_name_284", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Inherit_Top), null);
			case TransitMode.OtherMenu_HelpSub:
				return new SceneLabelContentsAsset("common_name_281", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_HelpMain), null);
			case TransitMode.OtherMenu_PrivacyPolicy:
				return new SceneLabelContentsAsset("system_570", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top), null);
			case TransitMode.OtherMenu_RightsExpression:
				return new SceneLabelContentsAsset("system_571", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top), null);
			// This is the only entry that builds its help target with the five-argument
			// TransitParamHelp, which names SceneOtherMenu and OtherMenu_HelpSub. GetData can
			// still replace it from page data.
			case TransitMode.OtherMenu_HelpDescription:
				return new SceneLabelContentsAsset("common_name_281", new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_HelpSub), new TransitParamHelp(SceneList.SceneOtherMenu, TransitMode.OtherMenu_HelpSub, -1, -1, 0));
			#endregion

			#region 編成
			// Formation setup is split by mission role: plain, solo, host, guest and guest _mode.
			// Back targets differ by role. Solo goes to Friend_Top_Support, host and guest _mode
			// go to Mission_PlayMode, and guest goes to Home_Home. Each standby screen returns to
			// its own setup or room list.
			case TransitMode.Location_Top:
				return new SceneLabelContentsAsset("common_name_10", new TransitParam(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top), null);
			case TransitMode.Location_Top_mission_Solo_Setting:
				return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_Top_Support), null);
			case TransitMode.Location_Top_mission_Host_Setting:
			case TransitMode.Location_Top_mission_Guest_mode_Setting:
				return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneMission, TransitMode.Mission_PlayMode), null);
			case TransitMode.Location_Top_mission_Guest_Setting:
				return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.Location_Top_mission_Host_standby:
				return new SceneLabelContentsAsset("common_name_529", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting), null);
			case TransitMode.Location_Top_mission_Guest_standby:
				return new SceneLabelContentsAsset("common_name_529", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_MultiTop), null);
			case TransitMode.Location_Top_mission_Guest_mode_standby:
				return new SceneLabelContentsAsset("common_name_529", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_MultiTop_mode), null);
			// ChangePosition and SubMission screens return to the setup of the same role, so a new
			// variant must keep its role suffix to land in the right place.
			case TransitMode.Location_Top_ChangePosition:
				return new SceneLabelContentsAsset("common_name_10", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top), null);
			case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
			case TransitMode.Location_SubMission_Mission_Solo:
				return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting), null);
			case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
				return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting), null);
			case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
				return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting), null);
			case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
				return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_mode_Setting), null);
			case TransitMode.Location_SubMission:
				return new SceneLabelContentsAsset("common_name_383", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top), null);
			// Unlike solo, the host and guest SubMission variants return to the standby screen of
			// their role, not to the setup screen.
			case TransitMode.Location_SubMission_Mission_Host:
				return new SceneLabelContentsAsset("common_name_529", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_standby), null);
			case TransitMode.Location_SubMission_Mission_Guest:
				return new SceneLabelContentsAsset("common_name_529", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_standby), null);
			case TransitMode.Location_SubMission_Mission_Guest_mode:
				return new SceneLabelContentsAsset("common_name_529", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_mode_standby), null);
			// Room break-up, kick-out and disconnect use the title-less overload and carry only
			// the back target: host setup, guest setup, or Home.
			case TransitMode.Location_HostRoomBreakUp:
				return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting), null);
			case TransitMode.Location_GuestRoomBreakUp:
			case TransitMode.Location_Kickout:
				return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting), null);
			case TransitMode.Location_ConnectOut:
				return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			#endregion

			#region タワー
			// Tower_Top and its three warnings go Home, and the other tower pages return to
			// Tower_Top. Tower_BrigadeTeamTop returns to Tower_BrigadeTeamExit, which returns to
			// Tower_Top, so backing out of team formation passes through the exit step.
			case TransitMode.Tower_Top:
			case TransitMode.Tower_FirstTimeWarning:
			case TransitMode.Tower_ChangeBrigadeWarning:
			case TransitMode.Tower_EmptyBrigadeWarning:
				return new SceneLabelContentsAsset("common_name_561", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.Tower_RewardComplete:
			case TransitMode.Tower_RewardMap:
			case TransitMode.Tower_RewardFirstClear:
			case TransitMode.Tower_ConfirmTeam:
			case TransitMode.Tower_SubMission:
			case TransitMode.Tower_Help:
				return new SceneLabelContentsAsset("common_name_561", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_Top), null);
			case TransitMode.Tower_BrigadeTeamTop:
				return new SceneLabelContentsAsset("common_name_563", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_BrigadeTeamExit), null);
			case TransitMode.Tower_BrigadeTeamExit:
			case TransitMode.Tower_AutoBrigadeConfirm:
				return new SceneLabelContentsAsset("common_name_563", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_Top), null);
			case TransitMode.Tower_ChangeTeamPosition:
				return new SceneLabelContentsAsset("common_name_563", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_BrigadeTeamTop), null);
			// Tower_SelectTeam uses the four-argument flag overload with no TransitParam at all.
			case TransitMode.Tower_SelectTeam:
				return new SceneLabelContentsAsset("common_name_561", false, true, null);
			// Tower stamina recovery returns to Tower_ConfirmTeam. Its jewel error shares that
			// destination instead of backing up to the recovery screen.
			case TransitMode.Tower_StaminaRecovery:
			case TransitMode.Tower_StaminaRecoveryJewelError:
				return new SceneLabelContentsAsset("common_name_561", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneTower, TransitMode.Tower_ConfirmTeam), null);
			#endregion

			#region アリーナ
			// Every arena entry uses LabelColor.Violet. Arena_Top goes Home, and the listed
			// sub-pages return to Arena_Top.
			case TransitMode.Arena_Top:
				return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.Arena_RewardFloor:
			case TransitMode.Arena_RewardRanking:
			case TransitMode.Arena_RankingGeneral:
			case TransitMode.Arena_RankingFriend:
			case TransitMode.Arena_RankingAround:
			case TransitMode.Arena_RankingRecordList:
			case TransitMode.Arena_Confirm:
			case TransitMode.Arena_ConfirmRecoverArenaPoint:
			case TransitMode.Arena_ConfirmRecoverArenaPointJewelError:
				return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_Top), null);
			// This entry uses the overload with a leading bool before the title key, passed as
			// false.
			case TransitMode.Arena_Result:
				return new SceneLabelContentsAsset(false, "common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_Top), null);
			case TransitMode.Arena_Location:
				return new SceneLabelContentsAsset("common_name_496", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_Top), null);
			case TransitMode.Arena_Location_Top_ChangePosition:
				return new SceneLabelContentsAsset("common_name_496", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_Location), null);
			// Detail pages return to the list they came from: a record goes to the record list, an
			// opponent team to the general ranking, and a record's opponent team to that record.
			case TransitMode.Arena_RankingRecord:
				return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_RankingRecordList), null);
			case TransitMode.Arena_OpponentTeamConfirm:
				return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_RankingGeneral), null);
			case TransitMode.Arena_RecordOpponentTeamConfirm:
				return new SceneLabelContentsAsset("common_name_55", SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena, TransitMode.Arena_RankingRecord), null);
			#endregion

			#region ミッション
			// Stage lists go Home, and each mission list returns to its stage list. The colors per
			// mode are Blue for normal and side stories, Red for hard, and Yellow for event and
			// trial.
			case TransitMode.Mission_Story_Stage_Normal:
				return new SceneLabelContentsAsset("common_name_48", SceneLabelContentsAsset.LabelColor.Blue, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.Mission_Story_Mission_Normal:
				return new SceneLabelContentsAsset("common_name_48", SceneLabelContentsAsset.LabelColor.Blue, new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal), null);
			case TransitMode.Mission_Story_Stage_SideStoryNormal:
			case TransitMode.Mission_Story_Stage_SideStoryHard:
				return new SceneLabelContentsAsset("common_name_799", SceneLabelContentsAsset.LabelColor.Blue, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.Mission_Story_Mission_SideStoryNormal:
				return new SceneLabelContentsAsset("common_name_799", SceneLabelContentsAsset.LabelColor.Blue, new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Stage_SideStoryNormal), null);
			case TransitMode.Mission_Story_Mission_SideStoryHard:
				return new SceneLabelContentsAsset("common_name_799", SceneLabelContentsAsset.LabelColor.Blue, new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Stage_SideStoryHard), null);
			case TransitMode.Mission_Story_Stage_Hard:
				return new SceneLabelContentsAsset("common_name_48", SceneLabelContentsAsset.LabelColor.Red, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.Mission_Story_Mission_Hard:
				return new SceneLabelContentsAsset("common_name_48", SceneLabelContentsAsset.LabelColor.Red, new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Hard), null);
			case TransitMode.Mission_Event_Stage:
				return new SceneLabelContentsAsset("common_name_49", SceneLabelContentsAsset.LabelColor.Yellow, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.Mission_Event_Mission:
				return new SceneLabelContentsAsset("common_name_49", SceneLabelContentsAsset.LabelColor.Yellow, new TransitParam(SceneList.SceneMission, TransitMode.Mission_Event_Stage), null);
			case TransitMode.Mission_Event_Stage_Trial:
				return new SceneLabelContentsAsset("system_719", SceneLabelContentsAsset.LabelColor.Yellow, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.Mission_Event_Mission_Trial:
				return new SceneLabelContentsAsset("system_719", SceneLabelContentsAsset.LabelColor.Yellow, new TransitParam(SceneList.SceneMission, TransitMode.Mission_Event_Stage_Trial), null);
			// Title and color come from getMissionPlayModeBackLanguage and
			// getMissionPlayModeBackColor, which are read when this case runs, so
			// userInfo.selectMissionData must already be set. The jewel error backs up to
			// Mission_StaminaRecovery.
			case TransitMode.Mission_StaminaRecovery:
				return new SceneLabelContentsAsset(getMissionPlayModeBackLanguage, getMissionPlayModeBackColor, new TransitParam(SceneList.SceneMission, TransitMode.Mission_PlayMode), null);
			case TransitMode.Mission_StaminaRecoveryJewelError:
				return new SceneLabelContentsAsset(getMissionPlayModeBackLanguage, getMissionPlayModeBackColor, new TransitParam(SceneList.SceneMission, TransitMode.Mission_StaminaRecovery), null);
			// The back target comes from getMissionPlayModeBackTransit. For example, a Story
			// mission returns to Mission_Story_Mission_Normal, and an unmapped category returns to
			// Home_Home.
			case TransitMode.Mission_PlayMode:
				return new SceneLabelContentsAsset("common_name_458", SceneLabelContentsAsset.LabelColor.White, getMissionPlayModeBackTransit, null);
			#endregion

			#region バトルリザルト
			// Main and guest reward use the four-argument flag form with no TransitParam. Their
			// sub-screens use the five-argument flag form and return to BattleResult_MainReward;
			// the one exception is payment drop-complete, which returns to the guest reward
			// screen.
			case TransitMode.BattleResult_MainReward:
			case TransitMode.BattleResult_GuestReward:
				return new SceneLabelContentsAsset("common_name_254", false, true, null);
			case TransitMode.BattleResult_StaminaRecovery:
			case TransitMode.BattleResult_PaymentItemReward:
			case TransitMode.BattleResult_PaymentItem:
			case TransitMode.BattleResult_GetCharaExp:
			case TransitMode.BattleResult_TrialReward:
			case TransitMode.BattleResult_TowerFirstClearReward:
			case TransitMode.BattleResult_TowerMapReward:
			case TransitMode.BattleResult_TowerRareBossReward:
			case TransitMode.BattleResult_TowerGetCharaExp:
				return new SceneLabelContentsAsset("common_name_254", false, true, true, new TransitParam(SceneList.SceneBattleResult, TransitMode.BattleResult_MainReward), null);
			// The first-meeting flow has its own key, and its friend request confirm returns to
			// it.
			case TransitMode.BattleResult_FirstMeeting:
				return new SceneLabelContentsAsset("common_name_256", false, true, null);
			case TransitMode.BattleResult_Friend_RequestConfirm:
				return new SceneLabelContentsAsset("common_name_256", false, true, true, new TransitParam(SceneList.SceneBattleResult, TransitMode.BattleResult_FirstMeeting), null);
			case TransitMode.BattleResult_PaymentDropCompleteReward:
				return new SceneLabelContentsAsset("common_name_254", false, true, true, new TransitParam(SceneList.SceneBattleResult, TransitMode.BattleResult_GuestReward), null);
			#endregion

			#region タイトル
			// Title-screen dialogs carry no title key. Most of them return to Title_Title, while
			// the start-time agreement and privacy dialogs return to Title_AgreementCheck.
			case TransitMode.Title_ClearCacheConfirm:
			case TransitMode.Title_ClearCaching:
			case TransitMode.Title_InheritTop:
			case TransitMode.Title_InheritSelect:
			case TransitMode.Title_InheritConfirm:
			case TransitMode.Title_AgreementCheck:
			case TransitMode.Title_InputSecretCode:
			case TransitMode.Title_GDPRAgreementConfirm:
				return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneTitle, TransitMode.Title_Title), null);
			case TransitMode.Title_StartAgreementConfirm:
			case TransitMode.Title_StartAgreementJewelConfirm:
			case TransitMode.Title_StartPrivacyPolicyConfirm:
				return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneTitle, TransitMode.Title_AgreementCheck), null);
			#endregion

			#region 進化・限界突破
			// Each Top screen returns to its select list in SceneUnit, and each RareConfirm
			// returns to its Top in SceneEvolve. The help pairs follow the select screens. Blazing
			// uses (4, 9) and Revert uses (4, 10), which equal SelectHelpSub_ID.BlazingEvolve and
			// RevertEvolve by value. Both share the common_name_752 key.
			case TransitMode.Evolve_Top:
				return new SceneLabelContentsAsset("common_name_13", new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect), new TransitParamHelp(4, 1));
			case TransitMode.Evolve_RareConfirm:
				return new SceneLabelContentsAsset("common_name_13", new TransitParam(SceneList.SceneEvolve, TransitMode.Evolve_Top), new TransitParamHelp(4, 1));
			case TransitMode.ExceedLimit_Top:
				return new SceneLabelContentsAsset("common_name_539", new TransitParam(SceneList.SceneUnit, TransitMode.Unit_ExceedLimitSelect), new TransitParamHelp(4, 8));
			case TransitMode.ExceedLimit_RareConfirm:
				return new SceneLabelContentsAsset("common_name_539", new TransitParam(SceneList.SceneEvolve, TransitMode.ExceedLimit_Top), new TransitParamHelp(4, 8));
			case TransitMode.BlazingEvolve_Top:
				return new SceneLabelContentsAsset("common_name_752", new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect), new TransitParamHelp(4, 9));
			case TransitMode.BlazingEvolve_RareConfirm:
				return new SceneLabelContentsAsset("common_name_752", new TransitParam(SceneList.SceneEvolve, TransitMode.BlazingEvolve_Top), new TransitParamHelp(4, 9));
			case TransitMode.RevertEvolve_Top:
				return new SceneLabelContentsAsset("common_name_752", new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect), new TransitParamHelp(4, 10));
			case TransitMode.RevertEvolve_RareConfirm:
				return new SceneLabelContentsAsset("common_name_752", new TransitParam(SceneList.SceneEvolve, TransitMode.RevertEvolve_Top), new TransitParamHelp(4, 10));
			#endregion

			#region キャラ詳細
			case TransitMode.UnitDetail_Status:
			case TransitMode.UnitDetail_StatusPageJump:
				// Character-detail labels take the character data held at that moment instead of a
				// text key; no destination: back returns to the page the detail was opened from.
				return new SceneLabelContentsAsset(true, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam(), null);
			// These entries pass false as the leading flag. GetFirst and Gasha use a parameterless
			// TransitParam, while Mix, the evolve family and ExceedLimit name the select screen to
			// return to. GetData later calls SetCharacterLabelData for most of these modes; for
			// Gasha it passes SceneGacha/Gasha_Top.
			case TransitMode.UnitDetail_Status_GetFirst:
			case TransitMode.UnitDetail_Status_Gasha:
				return new SceneLabelContentsAsset(false, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam(), null);
			case TransitMode.UnitDetail_Status_Mix:
				return new SceneLabelContentsAsset(false, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam(SceneList.SceneMix, TransitMode.Mix_Top), null);
			case TransitMode.UnitDetail_Status_Evolve:
			case TransitMode.UnitDetail_Status_BlazingEvolve:
			case TransitMode.UnitDetail_Status_RevertEvolve:
				return new SceneLabelContentsAsset(false, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect), null);
			case TransitMode.UnitDetail_Status_ExceedLimit:
				return new SceneLabelContentsAsset(false, SingleObject<ExternalData>.instance.getDatailCharaData, new TransitParam(SceneList.SceneUnit, TransitMode.Unit_ExceedLimitSelect), null);
			#endregion

			#region リーグリザルト
			// All league result screens share one key and the five-argument flag overload. Reward,
			// friend-battle request and advice screens return to League_Top, and detail and
			// confirm screens return to LeagueResult_Reward. LeagueResult_TutorialBattle and
			// LeagueResult_PlayerRankExp name their own mode as the destination.
			case TransitMode.LeagueResult_Reward:
			case TransitMode.LeagueResult_FriendBattleFriendRequest:
			case TransitMode.LeagueResult_ResultAdvice:
				return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeague, TransitMode.League_Top), null);
			case TransitMode.LeagueResult_RewardDetail:
			case TransitMode.LeagueResult_FriendRequestConfirm:
				return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeagueResult, TransitMode.LeagueResult_Reward), null);
			case TransitMode.LeagueResult_FriendBattle:
				return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeagueResult, TransitMode.LeagueResult_FriendBattleFriendRequest), null);
			case TransitMode.LeagueResult_TutorialBattle:
				return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeagueResult, TransitMode.LeagueResult_TutorialBattle), null);
			case TransitMode.LeagueResult_PlayerRankExp:
				return new SceneLabelContentsAsset("common_name_686", false, true, true, new TransitParam(SceneList.SceneLeagueResult, TransitMode.LeagueResult_PlayerRankExp), null);
			#endregion

			#region ガシャ・アチーブメント
			// Gasha top and ticket gasha top go Home, and each confirm returns to Gasha_Top in
			// SceneGacha. The ticket confirm reuses the ticket top's key.
			case TransitMode.Gasha_Top:
				return new SceneLabelContentsAsset("common_name_3", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.TicketGasha_Top:
				return new SceneLabelContentsAsset("common_name_542", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.Gasha_FriendGashaConfirm:
				return new SceneLabelContentsAsset("common_name_37", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneGacha, TransitMode.Gasha_Top), null);
			case TransitMode.Gasha_TicketGashaConfirm:
				return new SceneLabelContentsAsset("common_name_542", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneGacha, TransitMode.Gasha_Top), null);
			case TransitMode.Gasha_RareGashaConfirm:
			case TransitMode.Gasha_EventGashaConfirm:
				return new SceneLabelContentsAsset("common_name_36", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneGacha, TransitMode.Gasha_Top), null);
			// GashaResult_Result uses a single-flag overload with a parameterless TransitParam.
			case TransitMode.GashaResult_Result:
				return new SceneLabelContentsAsset("system_426", false, new TransitParam(), null);
			// The list and confirm screens take their title from the current achievement category,
			// so ExternalData.achieveCategory must be set before GetData. An unmapped category
			// falls back to the top menu's key.
			case TransitMode.Achievements_PageTopMenu:
				return new SceneLabelContentsAsset("common_name_615", SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			case TransitMode.Achievements_PageListNotAchieved:
			case TransitMode.Achievements_PageListAchieved:
			case TransitMode.Achievements_PageLockRewardConfirm:
				return new SceneLabelContentsAsset(getAchievementCategoryLanguage, SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneAchievements, TransitMode.Achievements_PageTopMenu), null);
			case TransitMode.Achievements_PageApplyRewardConfirm:
				return new SceneLabelContentsAsset(getAchievementCategoryLanguage, SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneAchievements, TransitMode.Achievements_PageListNotAchieved), null);
			case TransitMode.Achievements_PageRewardConfirm:
				return new SceneLabelContentsAsset(getAchievementCategoryLanguage, SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneAchievements, TransitMode.Achievements_PageListAchieved), null);
			// Apply-all uses getAchievementApplyAllRewardLanguage, which gives the top-menu key
			// when achieveCategory is 1 and the category key otherwise.
			case TransitMode.Achievements_PageApplyAllRewardConfirm:
				return new SceneLabelContentsAsset(getAchievementApplyAllRewardLanguage, SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneAchievements, TransitMode.Achievements_PageTopMenu), null);
			#endregion

			#region メール・バトル・プレゼント・合成
			// Mail top returns to the friend menu and mail detail to the mailbox list. Both edit
			// modes return to host standby.
			case TransitMode.MailBox_Top:
				return new SceneLabelContentsAsset("common_name_146", new TransitParam(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top), null);
			case TransitMode.MailBox_MailDetail:
				return new SceneLabelContentsAsset("common_name_146", new TransitParam(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox), null);
			case TransitMode.MailBox_MailEdit:
			case TransitMode.MailBox_MailEdit_Mission_Host:
				return new SceneLabelContentsAsset("common_name_147", new TransitParam(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_standby), null);
			// Battle modes carry only a back target, and they point at each other in pairs: Main
			// with Menu, and GiveUp/Continue with ContinueConfirm.
			case TransitMode.Battle_Main:
			case TransitMode.Battle_OtherMenu_Setting:
				return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneBattle, TransitMode.Battle_Menu), null);
			case TransitMode.Battle_Menu:
			case TransitMode.Battle_CharaDetail:
				return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneBattle, TransitMode.Battle_Main), null);
			case TransitMode.Battle_ContinueConfirm:
				return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneBattle, TransitMode.Battle_GiveUp), null);
			case TransitMode.Battle_GiveUp:
			case TransitMode.Battle_Continue:
				return new SceneLabelContentsAsset(new TransitParam(SceneList.SceneBattle, TransitMode.Battle_ContinueConfirm), null);
			case TransitMode.PresentBox_Top:
				return new SceneLabelContentsAsset("common_name_7", new TransitParam(SceneList.SceneHome, TransitMode.Home_Home), null);
			// Present box confirm and error dialogs use the two-flag overload and return to
			// PresentBox_Top.
			case TransitMode.PresentBox_AllConfirm:
			case TransitMode.PresentBox_Confirm:
			case TransitMode.PresentBox_Error:
				return new SceneLabelContentsAsset("common_name_7", true, false, new TransitParam(SceneList.ScenePresentBox, TransitMode.PresentBox_Top), null);
			// Mix screens use help (3, 6), the same as Unit_MixSelect. The rare and favorite
			// confirms return to Mix_Top.
			case TransitMode.Mix_Top:
				return new SceneLabelContentsAsset("common_name_11", new TransitParam(SceneList.SceneUnit, TransitMode.Unit_MixSelect), new TransitParamHelp(3, 6));
			case TransitMode.Mix_RareConfirm:
			case TransitMode.Mix_FavoriteConfirm:
				return new SceneLabelContentsAsset("common_name_11", new TransitParam(SceneList.SceneMix, TransitMode.Mix_Top), new TransitParamHelp(3, 6));
			#endregion

			// Any mode not listed above yields null. GetData then skips all adjustments and
			// returns null to its caller.
			default:
				return null;
		}
	}

	/// <summary>
	/// 選択中ミッションのカテゴリに応じたラベル色
	/// </summary>
	public static SceneLabelContentsAsset.LabelColor getMissionPlayModeBackColor
	{
		// Casts the stored category to GameConfig.StageCategory. Story gives Blue, StoryHard Red,
		// and Event and Trial Yellow, matching the colors of the stage list modes. Any other
		// value, including the side-story categories, gives White.
		get{
			switch((GameConfig.StageCategory)SingleObject<ExternalData>.instance.userInfo.selectMissionData.category)
			{
				case GameConfig.StageCategory.Story:
					return SceneLabelContentsAsset.LabelColor.Blue;
				case GameConfig.StageCategory.StoryHard:
					return SceneLabelContentsAsset.LabelColor.Red;
				case GameConfig.StageCategory.Event:
				case GameConfig.StageCategory.Trial:
					return SceneLabelContentsAsset.LabelColor.Yellow;
				default:
					return SceneLabelContentsAsset.LabelColor.White;
			}
		}
	}

	/// <summary>
	/// 選択中ミッションのカテゴリに応じたラベル文言
	/// </summary>
	public static string getMissionPlayModeBackLanguage
	{
		// Story, StoryHard and any unmapped category give the story stage list key, and Event and
		// Trial give their own stage list keys. Combined with getMissionPlayModeBackColor, a
		// StoryHard mission yields the story key shown in Red.
		get{
			switch((GameConfig.StageCategory)SingleObject<ExternalData>.instance.userInfo.selectMissionData.category)
			{
				case GameConfig.StageCategory.Story:
					return "common_name_48";
				case GameConfig.StageCategory.StoryHard:
					return "common_name_48";
				case GameConfig.StageCategory.Event:
					return "common_name_49";
				case GameConfig.StageCategory.Trial:
					return "system_719";
				default:
					return "common_name_48";
			}
		}
	}

	/// <summary>
	/// アチーブメントのカテゴリに応じたラベル文言
	/// </summary>
	public static string getAchievementCategoryLanguage
	{
		// Casts achieveCategory to AchievementsCategory and maps each listed category to its own
		// key. For example, Daily gives "common_name_619". Any other value gives the key
		// Achievements_PageTopMenu uses.
		get{
			switch((ShinobiAchievementsAsset.AchievementsCategory)SingleObject<ExternalData>.instance.achieveCategory)
			{
				case ShinobiAchievementsAsset.AchievementsCategory.Tutorial:
					return "common_name_614";
				case ShinobiAchievementsAsset.AchievementsCategory.RankC:
					return "common_name_621";
				case ShinobiAchievementsAsset.AchievementsCategory.RankB:
					return "common_name_622";
				case ShinobiAchievementsAsset.AchievementsCategory.RankA:
					return "common_name_623";
				case ShinobiAchievementsAsset.AchievementsCategory.Daily:
					return "common_name_619";
				case ShinobiAchievementsAsset.AchievementsCategory.Limited:
					return "common_name_620";
				default:
					return "common_name_615";
			}
		}
	}

	/// <summary>
	/// 一括受け取り確認時のラベル文言
	/// </summary>
	public static string getAchievementApplyAllRewardLanguage
	{
		get{
			// This check compares the raw int rather than an enum member. For achieveCategory 1
			// the result is "common_name_615"; for any other value it is the same key
			// getAchievementCategoryLanguage would return.
			if(SingleObject<ExternalData>.instance.achieveCategory != 1)
			{
				return getAchievementCategoryLanguage;
			}
			return "common_name_615";
		}
	}

	/// <summary>
	/// ミッション準備画面からの戻り先
	/// </summary>
	public static TransitParam getMissionPlayModeBackTransit
	{
		// Returns a new TransitParam on every read. It covers six categories, including both
		// side-story ones; any other value returns to Home_Home.
		get{
			switch((GameConfig.StageCategory)SingleObject<ExternalData>.instance.userInfo.selectMissionData.category)
			{
				case GameConfig.StageCategory.Story:
					return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Mission_Normal);
				case GameConfig.StageCategory.StoryHard:
					return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Mission_Hard);
				case GameConfig.StageCategory.Event:
					return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Event_Mission);
				case GameConfig.StageCategory.Trial:
					return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Event_Mission_Trial);
				case GameConfig.StageCategory.SideStory:
					return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Mission_SideStoryNormal);
				case GameConfig.StageCategory.SideStoryHard:
					return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Mission_SideStoryHard);
				default:
					return new TransitParam(SceneList.SceneHome, TransitMode.Home_Home);
			}
		}
	}

	/// <summary>
	/// バトルリザルトからの戻り先
	/// </summary>
	public static TransitParam getBattleResultBackTransit
	{
		// Holds the same category-to-destination mapping as getMissionPlayModeBackTransit but as a
		// separate property, so a change to one does not reach the other.
		get{
			switch((GameConfig.StageCategory)SingleObject<ExternalData>.instance.userInfo.selectMissionData.category)
			{
				case GameConfig.StageCategory.Story:
					return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Mission_Normal);
				case GameConfig.StageCategory.StoryHard:
					return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Mission_Hard);
				case GameConfig.StageCategory.Event:
					return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Event_Mission);
				case GameConfig.StageCategory.Trial:
					return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Event_Mission_Trial);
				case GameConfig.StageCategory.SideStory:
					return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Mission_SideStoryNormal);
				case GameConfig.StageCategory.SideStoryHard:
					return new TransitParam(SceneList.SceneMission, TransitMode.Mission_Story_Mission_SideStoryHard);
				default:
					return new TransitParam(SceneList.SceneHome, TransitMode.Home_Home);
			}
		}
	}

	/// <summary>
	/// 遷移モードに対応するラベルデータを取得する(ヘルプ・色・キャラ情報を反映)
	/// </summary>
	/// <param name="_mode">遷移モード</param>
	public SceneLabelContentsAsset GetData(TransitMode _mode)
	{
		// Builds the static entry first. If the mode is unlisted, the result is null, every
		// adjustment below is skipped, and null is returned.
		SceneLabelContentsAsset asset     = getData(_mode);
		// Looks up per-mode page data in ExternalData. When it is null, the help target set by
		// getData stays as it is.
		TransitModeParamData    paramData = SingleObject<ExternalData>.instance.GetTransitModeDataList(_mode);

		if(paramData != null && asset != null)
		{
			// Help type 1 sets help from mainId and subId when both are non-negative, and
			// otherwise uses the parameterless help. Type 2 copies description_id and builds help
			// from it. Any other type keeps getData's help. For example, type 1 with mainId 4 and
			// subId 8 gives TransitParamHelp(4, 8), and mainId -1 gives TransitParamHelp().
			int helpType = paramData.pageHelpType;
			switch(helpType)
			{
				case 1:
					if(paramData.mainId >= 0 && paramData.subId >= 0)
					{
						asset.transitParamHelp = new TransitParamHelp(paramData.mainId, paramData.subId);
					}
					else
					{
						asset.transitParamHelp = new TransitParamHelp();
					}
					break;
				case 2:
					// description_id is stored on the asset as well as wrapped in the help target,
					// so both carry the same value.
					asset.description_id   = paramData.description_id;
					asset.transitParamHelp = new TransitParamHelp(paramData.description_id);
					break;
			}
		}

		if(asset != null)
		{
			// ステージ種別に応じて色を決める
			if(asset.color == SceneLabelContentsAsset.LabelColor.StageType)
			{
				switch(SingleObject<ExternalData>.instance.stageTypeIndex)
				{
					case 0:
						asset.color = SceneLabelContentsAsset.LabelColor.Blue;
						break;
					case 1:
					case 4:
						asset.color = SceneLabelContentsAsset.LabelColor.Yellow;
						break;
					case 2:
						asset.color = SceneLabelContentsAsset.LabelColor.Red;
						break;
				}
			}

			// Character-detail modes have their flag and back destination applied again through
			// SetCharacterLabelData. This happens after the help and color steps, on the same
			// object getData returned.
			switch(_mode)
			{
				case TransitMode.UnitDetail_Status:
				case TransitMode.UnitDetail_StatusPageJump:
					asset.SetCharacterLabelData(true, new TransitParam());
					break;
				case TransitMode.UnitDetail_Status_GetFirst:
					asset.SetCharacterLabelData(false, new TransitParam());
					break;
				case TransitMode.UnitDetail_Status_Mix:
					asset.SetCharacterLabelData(false, new TransitParam(SceneList.SceneMix, TransitMode.Mix_Top));
					break;
				case TransitMode.UnitDetail_Status_Evolve:
					asset.SetCharacterLabelData(false, new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect));
					break;
				case TransitMode.UnitDetail_Status_ExceedLimit:
					asset.SetCharacterLabelData(false, new TransitParam(SceneList.SceneUnit, TransitMode.Unit_ExceedLimitSelect));
					break;
				case TransitMode.UnitDetail_Status_BlazingEvolve:
					asset.SetCharacterLabelData(false, new TransitParam(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect));
					break;
				// For Gasha this passes SceneGacha/Gasha_Top, whereas getData built this mode with
				// a parameterless TransitParam.
				case TransitMode.UnitDetail_Status_Gasha:
					asset.SetCharacterLabelData(false, new TransitParam(SceneList.SceneGacha, TransitMode.Gasha_Top));
					break;
			}
		}
		return asset;
	}

	/// <summary>
	/// ワールドレコード総合ランキングのラベル文言
	/// </summary>
	public static string getLeagueRankingWorldRecordTotalLanguage
	{
		get{
			// Reads the singleton property twice. A null or empty title falls back to
			// "common_name_633", the key used by the league team-detail labels.
			return !string.IsNullOrEmpty(SingleObject<ExternalData>.instance.rankingWorldRecordTitle) ? SingleObject<ExternalData>.instance.rankingWorldRecordTitle : "common_name_633";
		}
	}

	/// <summary>
	/// ヘルプのメイン項目ID
	/// </summary>
	public enum SelectHelpMain_ID : int
	{
		/// <summary>
		/// Main help category IDs, running 0 through 9 with one value per member.
		/// </summary>
		Mission      = 0,
		FightMission = 1,
		Battle       = 2,
		Character    = 3,
		Team         = 4,
		Arena        = 5,
		Shop         = 6,
		Friend       = 7,
		Home         = 8,
		Other        = 9,
	}

	/// <summary>
	/// ヘルプのサブ項目ID
	/// </summary>
	public enum SelectHelpSub_ID : int
	{
		/// <summary>
		/// Sub IDs are numbered within each main category, so values repeat. Mix,
		/// MissionDescription, FightMissionDescription and MovementMethod are among those equal to
		/// 0. Converting a number back to this enum cannot tell them apart, and a C# switch cannot
		/// list two members that share a value.
		/// </summary>
		MissionDescription      = 0,
		SpecialCompensation     = 4,
		DropComplete            = 6,
		FightMissionDescription = 0,
		FirstMeetingBonus       = 3,
		HostGuest               = 4,
		MovementMethod          = 0,
		NinjutsuDescription     = 1,
		OugiDescription         = 2,
		BuddyDescription        = 3,
		AttributeCompatibility  = 4,
		AutoFunction            = 5,
		FieldSkill              = 6,
		BuddySkill              = 7,
		Collaboration           = 8,
		Continue                = 9,
		Raiseluck               = 6,
		Attribute               = 9,
		AbilityExpressionMethod = 14,
		AbilityCostReduction    = 18,
		/// <summary>
		/// Mix through RevertEvolve run 0 to 10 without gaps. By value, the help pairs (4, 1), (4,
		/// 8), (4, 9) and (4, 10) in getData match Evolve, LimitBreaking, BlazingEvolve and
		/// RevertEvolve.
		/// </summary>
		Mix                     = 0,
		Evolve                  = 1,
		Dismiss                 = 2,
		TeamFormation           = 3,
		AllCost                 = 4,
		Captain                 = 5,
		CharaList               = 6,
		Bookmark                = 7,
		LimitBreaking           = 8,
		BlazingEvolve           = 9,
		RevertEvolve            = 10,
		ArenaDescription        = 0,
		ArenaBattleDescription  = 1,
		ArenaWinningOrLosing    = 2,
		ArennaCorrectionStatus  = 3,
		ShopDescription         = 0,
		FriendDescription       = 0,
		FriendRegistration      = 1,
		FriendApplication       = 3,
		Helper                  = 4,
		FriendPoint             = 5,
		ShinobuRank             = 0,
		PresentBox              = 5,
		LoginBonus              = 0,
		CheatingAndNuisances    = 1,
	}
}
