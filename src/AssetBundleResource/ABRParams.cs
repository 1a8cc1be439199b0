/*
 * Static word lists that pick asset bundles out of the bundle list by their asset_path. Each field
 * holds the words one kind of bundle's path must contain. Nothing here does any matching: the
 * lists are only data. They are public and mutable, so a change made at run time, as with
 * criAudioParams, is seen by every later lookup. Most words carry a slash on each side, which ties
 * a match to one whole folder name, so a short name cannot hit a longer folder that merely
 * contains it.
 */
using System.Collections.Generic;

namespace AssetBundleResource
{
	/// <summary>
	/// Words that pick a bundle out of the asset bundle list: a bundle matches a list when its
	/// asset_path holds every word of it. Each master data list lives in a folder of its own name,
	/// e.g. "master/unitlistbin/unitlist.bytes" for unitListBinParams; the boot lists use the same
	/// words as BootManager.
	/// </summary>
	public static class ABRParams
	{
		// What neither the title's download-all nor an on-demand download fetches.
		public static List<List<string>> onDemandParams = new List<List<string>> { new List<string> { "ondemand/" } };
		// What the login's downloader leaves to the screens that need it (OnDemandManager): the unit card textures.
		public static List<List<string>> cacheParams = new List<List<string>> { new List<string> { "card/" } };
		// Bundles of the first list that the boot has cached already.
		public static List<List<string>> trimFirstCacheParams = new List<List<string>> { new List<string> { "downloadertextures/" } };
		// Set by DownLoaderPageManager from the voice language.
		public static List<string> criAudioParams = new List<string> { "criaudio" };

		public static List<string> LotteryTicketListBinParams = new List<string> { "/lotteryticketlistbin/" };
		public static List<string> SpecialAttackDataBinParams = new List<string> { "/specialattackdatabin/" };
		/// <summary>
		/// The leading slash matters: without it, /skilllistbin/ style words would also hit folders
		/// that only end the same way.
		/// </summary>
		public static List<string> abilitySkillListBinParams = new List<string> { "/abilityskilllistbin/" };
		public static List<string> achievementTextureListParams = new List<string> { "/achievementtexturelist/" };
		public static List<string> achievementsCategoryRankParams = new List<string> { "/achievementscategoryrank/" };
		public static List<string> achievementsCharaIconListParams = new List<string> { "/achievementscharaiconlist/" };
		public static List<string> achievementsCharaIconsParams = new List<string> { "/achievementscharaicons/" };
		public static List<string> achievementsDataParams = new List<string> { "/achievementsdata/" };
		public static List<string> aiDataBinParams = new List<string> { "/aidatabin/" };
		public static List<string> arenaListParams = new List<string> { "/arenalist/" };
		public static List<string> arenaParamDataParams = new List<string> { "/arenaparamdata/" };
		/// <summary>
		/// No slashes here, so the word matches the file name atlas.png in any folder, and any
		/// longer name that ends with it.
		/// </summary>
		public static List<string> atlasParams = new List<string> { "atlas.png" };
		/// <summary>
		/// Also without slashes, so the word may sit anywhere in the path, in a folder name or in a
		/// file name.
		/// </summary>
		public static List<string> atlasSpriteListParams = new List<string> { "atlasspritelistbin" };
		public static List<string> beginnerSignDataBinParams = new List<string> { "/beginnersigndatabin/" };
		public static List<string> bossListParams = new List<string> { "/bosslist/" };
		public static List<string> buddySkillListBinParams = new List<string> { "/buddyskilllistbin/" };
		public static List<string> cardImageListParams = new List<string> { "/cardimagelist/" };
		public static List<string> circleDataBinParams = new List<string> { "/circledatabin/" };
		public static List<string> commonTextureListParams = new List<string> { "commontexturelist" };
		public static List<string> connectSkillBinParams = new List<string> { "/connectskillbin/" };
		public static List<string> descriptionDisplayBinParams = new List<string> { "/descriptiondisplaybin/" };
		public static List<string> descriptionTextureListParams = new List<string> { "/descriptiontexturelist/" };
		public static List<string> enemyUnitListBinParams = new List<string> { "/enemyunitlistbin/" };
		public static List<string> evolutionAbilityTableParams = new List<string> { "/evolutionabilitytable/" };
		public static List<string> fieldSkillListBinParams = new List<string> { "/fieldskilllistbin/" };
		public static List<string> fileListBgParams = new List<string> { "/filelistbg/" };
		public static List<string> fileListCutinParams = new List<string> { "/filelistcutin/" };
		public static List<string> fileListEffectParams = new List<string> { "/filelisteffect/" };
		public static List<string> fileListGimmickParams = new List<string> { "/filelistgimmick/" };
		public static List<string> fileListUnitAnimationParams = new List<string> { "/filelistunitanimation/" };
		public static List<string> fileListUnitSpriteParams = new List<string> { "/filelistunitsprite/" };
		public static List<string> fileListUnitTexturesParams = new List<string> { "/filelistunittextures/" };
		public static List<string> gashaCharaBgImageListParams = new List<string> { "/gashacharabgimagelist/" };
		public static List<string> gashaTicketListParams = new List<string> { "/gashaticketlist/" };
		public static List<string> gemLimitedListParams = new List<string> { "/gemlimitedlist/" };
		public static List<string> gimmickDataBinParams = new List<string> { "/gimmickdatabin/" };
		public static List<string> gimmickSymbolImageListParams = new List<string> { "/gimmicksymbolimagelist/" };
		/// <summary>
		/// The trailing slash keeps this from matching /gimmicksymbolimagelist/, whose name starts
		/// with the same word.
		/// </summary>
		public static List<string> gimmickSymbolParams = new List<string> { "/gimmicksymbol/" };
		public static List<string> helperDataBinParams = new List<string> { "/helperdatabin/" };
		public static List<string> homeHelpData2Params = new List<string> { "/homehelpdata2/" };
		public static List<string> homeHelpTextureDataListParams = new List<string> { "/homehelptexturedatalist/" };
		public static List<string> iconImageListParams = new List<string> { "/iconimagelist/" };
		/// <summary>
		/// Two words, and both are needed: a path with only a stringbin folder, or only a language/
		/// folder, does not match.
		/// </summary>
		public static List<string> languageStringBinParams = new List<string> { "language/", "/stringbin/" };
		public static List<string> leagueCPUBinParams = new List<string> { "/leaguecpubin/" };
		public static List<string> leagueCycleDataParams = new List<string> { "/leaguecycledata/" };
		public static List<string> leagueItemParams = new List<string> { "/leagueitem/" };
		public static List<string> leagueLeagueDataParams = new List<string> { "/leagueleaguedata/" };
		public static List<string> leagueMatchingDataParams = new List<string> { "/leaguematchingdata/" };
		public static List<string> leagueParamDataParams = new List<string> { "/leagueparamdata/" };
		public static List<string> leagueRankingDataListParams = new List<string> { "/leaguerankingdatalist/" };
		public static List<string> leagueRankingFrameParams = new List<string> { "/leaguerankingframe/" };
		public static List<string> leagueResultBonusParams = new List<string> { "/leagueresultbonus/" };
		public static List<string> leagueSeasonDataParams = new List<string> { "/leagueseasondata/" };
		public static List<string> leagueSpecialRuleParams = new List<string> { "/leaguespecialrule/" };
		public static List<string> leagueTitleParams = new List<string> { "/leaguetitle/" };
		public static List<string> mapGimmickListBinParams = new List<string> { "/mapgimmicklistbin/" };
		public static List<string> mapObjListParams = new List<string> { "/mapobjlist/" };
		public static List<string> matchBonusParams = new List<string> { "/matchbonus/" };
		/// <summary>
		/// The leading slash keeps this from matching the /ondemandmissiondatalistbin/ folder of
		/// onDemandMissionDataListBinParams.
		/// </summary>
		public static List<string> missionDataListBinParams = new List<string> { "/missiondatalistbin/" };
		public static List<string> missionRewardDataParams = new List<string> { "/missionrewarddata/" };
		public static List<string> multiStampDataBinParams = new List<string> { "/multistampdatabin/" };
		/// <summary>
		/// The trailing slash keeps this from matching /multistampdatabin/ above.
		/// </summary>
		public static List<string> multiStampParams = new List<string> { "/multistamp/" };
		/// <summary>
		/// No slashes, so this text is matched anywhere in the path; the /ngword/ list below
		/// matches the folder instead.
		/// </summary>
		public static List<string> ngWordDataParams = new List<string> { "ngwordedatabin" };
		public static List<string> ngWordParams = new List<string> { "/ngword/" };
		public static List<string> nguiEffectListParams = new List<string> { "/nguieffectlist/" };
		public static List<string> onDemandMissionDataListBinParams = new List<string> { "/ondemandmissiondatalistbin/" };
		public static List<string> passiveSkillListBinParams = new List<string> { "/passiveskilllistbin/" };
		public static List<string> pvpNaviCharaTexturesParams = new List<string> { "/pvpnavicharatextures/" };
		public static List<string> rankTableBinParams = new List<string> { "/ranktablebin/" };
		/// <summary>
		/// playerparam, rulesbin/rules and titlecalldatabin carry no leading slash, so each may
		/// also match inside a longer folder or file name.
		/// </summary>
		public static List<string> setPlayerParamInfoParams = new List<string> { "playerparam" };
		public static List<string> setRulesParams = new List<string> { "rulesbin/rules" };
		/// <summary>
		/// Without the leading slash this would also hit abilityskilllistbin, buddyskilllistbin,
		/// fieldskilllistbin and passiveskilllistbin.
		/// </summary>
		public static List<string> skillListBinParams = new List<string> { "/skilllistbin/" };
		public static List<string> sroadMapClearRewardDataParams = new List<string> { "/sroadmapclearrewarddata/" };
		public static List<string> stageBannerEventListParams = new List<string> { "/stagebannereventlist/" };
		/// <summary>
		/// The trailing slash keeps this from matching /stagebannereventlist/, just as
		/// /stagebannerstory/ stays apart from /stagebannerstorylist/.
		/// </summary>
		public static List<string> stageBannerEventParams = new List<string> { "/stagebannerevent/" };
		public static List<string> stageBannerGaidenImageListParams = new List<string> { "/stagebannergaidenimagelist/" };
		public static List<string> stageBannerStoryListParams = new List<string> { "/stagebannerstorylist/" };
		public static List<string> stageBannerStoryParams = new List<string> { "/stagebannerstory/" };
		public static List<string> stageDataBinParams = new List<string> { "/stagedatabin/" };
		public static List<string> storyBgListParams = new List<string> { "/storybglist/" };
		public static List<string> storyCharaListParams = new List<string> { "/storycharalist/" };
		public static List<string> storyPictureListParams = new List<string> { "/storypicturelist/" };
		public static List<string> storyTextureDataListBinParams = new List<string> { "/storytexturedatalistbin/" };
		public static List<string> thumbnailImageListParams = new List<string> { "/thumbnailimagelist/" };
		public static List<string> titleCallDataListParams = new List<string> { "titlecalldatabin" };
		public static List<string> transitModeDataParams = new List<string> { "/transitmodedata/" };
		public static List<string> trimmingCardListParams = new List<string> { "/trimmingcardlist/" };
		public static List<string> ttpDataListParams = new List<string> { "/ttpdatalist/" };
		public static List<string> tutorialDataParams = new List<string> { "/tutorialdata/" };
		public static List<string> unitDropMissionListBinParams = new List<string> { "/unitdropmissionlistbin/" };
		public static List<string> unitLeagueListBinParams = new List<string> { "/unitleaguelistbin/" };
		/// <summary>
		/// The leading slash keeps this from matching the enemyunitlistbin folder, whose name also
		/// ends in unitlistbin.
		/// </summary>
		public static List<string> unitListBinParams = new List<string> { "/unitlistbin/" };
		public static List<string> unitTypeListBinParams = new List<string> { "/unittypelistbin/" };
	}
}
