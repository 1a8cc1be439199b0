/*
 * Answers lookups for the real-time PvP league mode: league and title text, sprites and points,
 * opponent info parsed from a comma string, the friend-battle room ID, season types, and hourly or
 * weekly open windows. SetLeagueData fills leagueLeagueTitles and leagueTitleLeagues. Until it
 * runs, the map-based getters return empty collections, zero or the league they were given.
 * Per-cycle player state sits in u_rtpvp, keyed by the cycle ID as a decimal string.
 * SetLeagueLightData and SetLeaguePlayerData merge server data into it, and the final-count
 * getters read it. isJPResion switches many cycle and season fields between their plain and
 * _Global variants.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using Net;

public partial class ExternalData : SingleObject<ExternalData>
{
	//現在選択中のリーグタイトルIDから適正リーグ名を返す。
	public string GetLeagueLeagueText(uint titleId){
		// The league is found through the title, so an unknown title gives an empty string instead
		// of a null.
		var data = GetLeagueLeagueDataFromTitleId(titleId);
		if(data != null){
			return GetLanguageData(data.leagueNameLangId);
		}else {
			return string.Empty;
		}
	}
	//現在選択中のリーグタイトルIDからタイトル名を返す。
	public string GetLeagueTitleText(uint titleId){
		var data = GetLeagueTitleData(titleId);
		if(data != null){
			return GetLanguageData(data.titleLangId);
		}
		return string.Empty;
	}
	//現在選択中のリーグタイトルIDから必要ポイントを返す。
	public uint GetLeagueNecessaryTitlePoint(uint titleId)
	{
		var data = GetLeagueTitleData(titleId);
		if(data != null){
			return data.titlePoint;
		}else{
			return 0;
		}
	}
	//! 大きいリーグプレートアイコンのSpriteを返す
	public string GetLargeLeaguePlateSpriteName(uint leagueId){
		List<RTPvPChampLeagueListData> dataList = GetLeagueLeagueDatas();
		// Searches the whole league list on every call. When no league has this ID, the caller
		// gets an empty sprite name; the three getters below follow the same pattern.
		var data = dataList.Find(el => el.leagueId == leagueId);
		if(data == null){
			return string.Empty;
		}
		return data.plateLSprite;
	}
	//! 小さいリーグプレートアイコンのSpriteを返す
	public string GetSmallLeaguePlateSpriteName(uint leagueId){
		List<RTPvPChampLeagueListData> dataList = GetLeagueLeagueDatas();
		var data = dataList.Find(el => el.leagueId == leagueId);
		if(data == null){
			return string.Empty;
		}
		return data.plateSSprite;
	}
	//! 大きいリーグアイコンのSpriteを返す。
	public string GetLargeLeagueIconSpriteName(uint leagueId){
		List<RTPvPChampLeagueListData> dataList = GetLeagueLeagueDatas();
		var data = dataList.Find(el => el.leagueId == leagueId);
		if(data == null){
			return string.Empty;
		}
		return data.iconLSprite;
	}
	//! 小さいリーグアイコンのSpriteを返す。
	public string GetSmallLeagueIconSpriteName(uint leagueId){
		List<RTPvPChampLeagueListData> dataList = GetLeagueLeagueDatas();
		var data = dataList.Find(el => el.leagueId == leagueId);
		if(data == null){
			return string.Empty;
		}
		return data.iconSSprite;
	}

	public RTPvPChampRankingData GetLeagueRankingData(uint seasonId, uint rankingId)
	{
		// FirstOrDefault yields null when no ranking entry of this season has the ranking ID.
		return GetLeagueRankingDatas(seasonId).FirstOrDefault(x => x.rankingId == rankingId);
	}

	public void SetLeagueData(){

		// Sorting a new list leaves the order of the list returned by GetLeagueTitleDatas as it
		// was.
		List<RTPvPChampTitleData> datas = new List<RTPvPChampTitleData>(GetLeagueTitleDatas());
		// Ascending titleId order is what makes each league's title list run from lowest to
		// highest, which GetFirstTitleId and GetLastTitleId depend on.
		datas.Sort((a, b) => (int)(a.titleId - b.titleId));

		Dictionary<uint, List<uint>> idDic = new Dictionary<uint, List<uint>>();
		Dictionary<uint, uint> idDic2 = new Dictionary<uint, uint>();
		foreach(var item in   datas) {
			uint leagueId = GetLeagueId(item.titleId);
			// A league ID of zero means the title belongs to no league, so it is left out of both
			// maps.
			if(leagueId == 0) {
				continue;
			}
			if(!idDic.ContainsKey(leagueId)) {
				idDic.Add(leagueId, new List<uint>());
			}
			// A title already listed under this league is skipped, so it is not added twice and
			// idDic2.Add never sees its key again from this league.
			if(idDic[leagueId].Contains(item.titleId)) {
				continue;
			}
			idDic[leagueId].Add(item.titleId);
			idDic2.Add(item.titleId, leagueId);
		}
		// Both maps are built in locals and assigned only at the end, so the previous maps stay in
		// place until the rebuild is complete.
		leagueLeagueTitles = idDic;
		leagueTitleLeagues = idDic2;
	}

	//リーグとタイトルの対応ディクショナリ
	public Dictionary<uint, List<uint>> GetLeagueLeagueTitles(){
		// Returns the live field, so changes a caller makes to it alter the shared map. Before
		// SetLeagueData runs, the caller gets a fresh empty dictionary.
		if(leagueLeagueTitles != null) {
			return leagueLeagueTitles;
		} else {
			return new Dictionary<uint, List<uint>>();
		}
	}
	//タイトルとリーグの対応ディクショナリ
	public Dictionary<uint, uint> GetLeagueTitleLeagues(){
		if(leagueTitleLeagues != null) {
			return leagueTitleLeagues;
		} else {
			return new Dictionary<uint, uint>();
		}
	}

	//リーグIdの配列
	public List<uint> GetLeagueLeagueIds(){
		if(leagueLeagueTitles != null) {
			// The order of this list follows the dictionary's key enumeration, and GetLeagueId
			// uses that order as the league sequence when stepping by an offset.
			return leagueLeagueTitles.Keys.ToList();
		} else {
			return new List<uint>();
		}
	}
	//タイトルIdの配列
	public List<uint> GetLeagueTitleIds(){
		if(leagueTitleLeagues != null) {
			return leagueTitleLeagues.Keys.ToList();
		} else {
			return new List<uint>();
		}
	}

	//指定リーグの最初のタイトル
	public uint GetFirstTitleId(uint leagueId){
		List<uint> titleList;
		if(leagueLeagueTitles != null && leagueLeagueTitles.TryGetValue(leagueId, out titleList)) {
			if(titleList.Count > 0) {
				// Because SetLeagueData sorted titles by ID, this is the league's lowest title ID.
				return titleList[0];
			}
		} 
		// Zero covers an unknown league, an empty title list, and maps not yet built.
		return 0;
	}

	//指定リーグの最後のタイトル
	public uint GetLastTitleId(uint leagueId){
		List<uint> titleList;
		if(leagueLeagueTitles != null && leagueLeagueTitles.TryGetValue(leagueId, out titleList)) {
			if(titleList.Count > 0) {
				return titleList[titleList.Count-1];
			}
		} 
		return 0;
	}

	//指定 or offsetづらしたリーグのID
	public uint GetLeagueId(uint leagueId, int offset, bool isLoop){
		List<uint> leagueList = GetLeagueLeagueIds();
		int index = leagueList.IndexOf(leagueId);
		// A league missing from the list has index -1, so it is returned unchanged.
		if( index >= 0) {
			int changeIndex = index + offset;
			if(isLoop) {
				// C# remainder keeps the sign, hence the correction below. With 4 leagues, index 0
				// and offset -1, -1 % 4 = -1, then +4 gives 3, the last league.
				changeIndex = changeIndex % leagueList.Count;
				if(changeIndex < 0) {
					changeIndex = changeIndex + leagueList.Count;
				}
			}
			// Without looping, stepping past either end leaves the league unchanged. For example,
			// with 4 leagues, index 3 and offset +1 gives 4, which is out of range.
			if(changeIndex >= 0 && changeIndex < leagueList.Count) {
				return leagueList[changeIndex];
			}
		}
		return leagueId;
	}

	//リーグのIDを返す
	public uint GetLeagueTitleID(uint titlePoint){
		List<RTPvPChampTitleData> titleDatas = GetLeagueTitleDatas();
		// Stays 1 when the list is empty or the first title's threshold is already above
		// titlePoint.
		uint result = 1;
		for(int i = 0; i < titleDatas.Count; ++i){
			// Walks titles in stored order, keeps the last one whose threshold is reached and
			// stops at the first that exceeds it. With thresholds 0, 100 and 300 and 150 points,
			// the second title's ID is returned.
			if(titleDatas[i].titlePoint <= titlePoint){
				result = titleDatas[i].titleId;
			}else{
				return result;
			}
		}
		return result;
    }

	public LeagueResultData GetLeagueResultData(GameConfig.LeagueResultType issue, bool isDisconect=false)
	{
		// Clears the stored opponent friend data as a side effect of building the result.
		resultOpponentFriendData = null;
		LeagueBattleKind battleKind;
		// A friend battle takes precedence over the tutorial check. A normal battle needs both to
		// be false.
		if(isFriendBattle) {
			battleKind = LeagueBattleKind.FriendBattle;
		} else if(isCompleteLeagueTutorialBattle == false) {
			battleKind = LeagueBattleKind.TutorialBattle;
		} else {
			battleKind = LeagueBattleKind.Normal;
		}

		// Captures the currently selected rank, points and title as they are at this moment.
		LeagueResultData result = new LeagueResultData(issue, battleKind, (RTPvPChampSeasonData.SeasonType)userInfo.leagueSeasonType, isDisconect, selectedLeagueRankPoint, getPlayerConsumePointMaxCap(GameConfig.PresentItemType.Gem_Special), selectedLeagueTitlePoint , selectedLeagueRank, selectedLeagueTitleId);
		return result;
	}


	public static RtPvP2PlayerInfoData GetConvertRtPvPPlayerInfo(string _player_info)
	{
		RtPvP2PlayerInfoData result = new RtPvP2PlayerInfoData();
		if (_player_info == null)
		{
			return result;
		}
		if(string.IsNullOrEmpty(_player_info)) {
			return result;
		}
		// Layout is the format version, then for version 1 five player fields (rank, title points,
		// title ID, ranking points, ranking), then ten groups of six values, one group per
		// character field. That makes 66 fields in all.
		string[] spi = _player_info.Split(',');
		if(spi.Length < 1) {
			return result;
		}

		int itemCount = 0;
		
		try
		{
			// Fields are read strictly in order as itemCount advances. A parse failure returns the
			// result filled so far, with charas_list set only after all sixty character values
			// parse.
			if(!ushort.TryParse(spi[itemCount], out result.format_version)) return result; itemCount++;
			switch(result.format_version) {
			case 1:
				if (!uint.TryParse(spi[itemCount], out result.rank)) return result; itemCount++;
				if (!uint.TryParse(spi[itemCount], out result.title_pt)) return result; itemCount++;
				if (!uint.TryParse(spi[itemCount], out result.title_id)) return result; itemCount++;
				if (!uint.TryParse(spi[itemCount], out result.ranking_pt)) return result; itemCount++;
				if (!uint.TryParse(spi[itemCount], out result.ranking)) return result; itemCount++;
				
				List<CharaData> buf_chara_list = new List<CharaData>();
				//キャラパラメータ取得
				for (int i = 0; i < 6; i++) { buf_chara_list.Add(new CharaData()); }
				// Values are field-major: all six character IDs come first, then all six levels,
				// and so on.
				for (int i = 0; i < 6; i++) { if (!uint.TryParse(spi[itemCount], out buf_chara_list[i].chara_id)) return result; itemCount++; }
				for (int i = 0; i < 6; i++) { if (!uint.TryParse(spi[itemCount], out buf_chara_list[i].chara_level)) return result; itemCount++; }
				for (int i = 0; i < 6; i++) { if (!uint.TryParse(spi[itemCount], out buf_chara_list[i].ability_count)) return result; itemCount++; }
				for (int i = 0; i < 6; i++) { if (!uint.TryParse(spi[itemCount], out buf_chara_list[i].luck)) return result; itemCount++; }
				for (int i = 0; i < 6; i++) { if (!uint.TryParse(spi[itemCount], out buf_chara_list[i].plus_s)) return result; itemCount++; }
				for (int i = 0; i < 6; i++) { if (!uint.TryParse(spi[itemCount], out buf_chara_list[i].plus_a)) return result; itemCount++; }
				for (int i = 0; i < 6; i++) { if (!uint.TryParse(spi[itemCount], out buf_chara_list[i].plus_d)) return result; itemCount++; }
				for (int i = 0; i < 6; i++) { if (!uint.TryParse(spi[itemCount], out buf_chara_list[i].plus_sp)) return result; itemCount++; }
				for (int i = 0; i < 6; i++) { if (!ushort.TryParse(spi[itemCount], out buf_chara_list[i].exlimit_count)) return result; itemCount++; }
				for (int i = 0; i < 6; i++) { if (!ushort.TryParse(spi[itemCount], out buf_chara_list[i].grade)) return result; itemCount++; }
				result.charas_list = new List<CharaData>(buf_chara_list);
				break;
			default:
				// Unknown format versions come back with only format_version set.
				return result;
			}
		}
		catch(System.Exception)
		{
			// Catches the index overrun when the string has fewer fields than version 1 needs. The
			// partly filled result is returned without charas_list.
			return result;
		}
		
		return result;
	}

	/// <summary>
	/// LeagueDataを削除する。
	/// </summary>
	public void DeleteLeagueSaveData()
	{
		// Clearing and saving only happen when a hash is present, so an absent hash causes no
		// save.
		if(userInfo != null && !string.IsNullOrEmpty(userInfo.hash)) {
			userInfo.hash = string.Empty;
			userInfo.isMatchingHash = false;
			userInfo.Save();
		}
	}

	//フレンドバトル用IDが有効かどうか?
	public bool IsValidFriendBattleId()
	{
		//空なら false
		if(userInfo.friendBattleRoomId == string.Empty || userInfo.friendBattleSetTime == DateTime.MinValue)
		{
			return false;
		}
		//現在の時刻から設定した時刻を引いた数値が所定の時間(分)を超えていたら false
		if((DateTime.UtcNow - userInfo.friendBattleSetTime ).TotalMinutes < playerParamInfo.friendBattleRoomIdKeepMinute)
		{
			// Valid only while the elapsed minutes are under friendBattleRoomIdKeepMinute. With a
			// keep time of 30, an ID set 10 minutes ago is valid and one set 31 minutes ago is
			// not.
			return true;
		}

		return false;
	}
	//フレンドバトル用IDをリセットする
	public void ResetFriendBattleId()
	{
		if(userInfo.friendBattleSetTime != DateTime.MinValue)
		{
			// Only the time is cleared; the room ID string stays. DateTime.MinValue alone is
			// enough for IsValidFriendBattleId and isResetedFriendBattleId to treat it as unset.
			userInfo.friendBattleSetTime = DateTime.MinValue;
		}
	}
	//フレンドバトル用IDを設定する
	public void SetFriendBattleId(string idString)
	{
		userInfo.friendBattleRoomId = idString;
		// Uses UtcNow, the same clock IsValidFriendBattleId measures against.
		userInfo.friendBattleSetTime = DateTime.UtcNow;
	}
	//フレンドバトル用IDがリセット済みかどうか?
	public bool isResetedFriendBattleId()
	{
		return userInfo.friendBattleSetTime == DateTime.MinValue;
	}

	//フレンドバトル用IDのチェック
	public bool CheckValidateFriendBattleRoomID(string id, out CommonManager.ConfirmDialogType dialogType)
	{
		// Only the length is checked, and id must not be null. For example, "abc1234" passes at
		// exactly 7 characters.
		if( id.Length < 7) {
			//7文字未満
			dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleShortPassword;
			return false;
		}
		dialogType = CommonManager.ConfirmDialogType.None;
		
		return true;
	}

	public bool IsAcademyLeague(uint titleId){
		// True for title IDs 0, 1 and 2.
		return titleId <= 2;
	}

	public bool isCompleteLeagueTutorialBattle{
		get
		{
			// Without the beginner achievement the tutorial never counts as complete.
			if(!isCompleteBeginnerAchievement) return false;

			// With no open title, the player data's academy flag decides. Otherwise, completion
			// means a title above 2, the same threshold IsAcademyLeague uses.
			if(openLeagueTitleId <= 0) {
				return (userInfo.playerData.rtpvp2_academy_flag == 0);
			}
			return (openLeagueTitleId > 2);
		}
	}

	public bool isCompleteBeginnerAchievement{
		get{
			return IsAchievementProg(1009);
		}
	}

	public int getTeamTrendPoint{
		get{
			return GetTeamTrendPoint(currentLeagueTeamCharaDatas.ToArray());
		}
	}

	public int GetTeamTrendPoint(List<Unit> _teamUnits)
	{
		// A null list gives 0, and null units are skipped.
		if(_teamUnits == null) return 0;
		int result = 0;
		foreach(var unit in _teamUnits) {
			if(unit == null) continue;
			result += unit.GetTotalTrendPoint();
		}
		return result;
	}

	public int GetTeamTrendPoint(CharaData[] teamUnits)
	{
		int result = 0;
		foreach(var unit in teamUnits) {
			if(unit == null) continue;
			// Each entry is resolved to a Unit for normal battle mode through GetUnit before its
			// trend points are added. Null entries are skipped, but the array itself must not be
			// null.
			result += GetUnit(unit.chara_id, GameConfig.BattleMode.Normal).GetTotalTrendPoint();
		}
		return result;
	}

	//! 今期の開催タイプを返す
	public RTPvPChampSeasonData.SeasonType GetOpenLeaguePeriodType()
	{
		RtPvP2OpenData data = getLeagueOpenData;
		// With no open data, the season counts as Exhibition.
		if (data == null) return RTPvPChampSeasonData.SeasonType.Exhibition;
		return GetOpenLeagueSeasonType(data);
	}

	public RTPvPChampCycleData GetLeagueCycleData(uint cycleId){
		// Null when no cycle has this ID.
		var item = leagueCycleDatas.FirstOrDefault(x => x.cycleId == cycleId);
		return item == null ? null : item;
	}

	public RTPvPChampCycleData getOpenLeagueCycleData{
		get{
			RtPvP2OpenData data = getLeagueOpenData;
			if(data == null){
				return null;
			}
			// The open data's rtpvp2_id is the cycle ID matched here.
			return leagueCycleDatas.FirstOrDefault(x => x.cycleId == data.rtpvp2_id);
		}
	}
	public uint getOpenLeagueCycleId{
		get{
			RtPvP2OpenData data = getLeagueOpenData;
			if(data == null){
				return 0;
			}
			return data.rtpvp2_id;
		}
	}
	//! 指定の開催期間の今期のタイプを返す
	public RTPvPChampSeasonData.SeasonType GetOpenLeagueSeasonType(RtPvP2OpenData openData) {
		if (openData == null) return RTPvPChampSeasonData.SeasonType.Exhibition;
		// The preliminary window is checked first, so if both windows contain now, Prelim wins.
		if (IsOpenDateTime(openData.op_date_p, openData.ed_date_p)) {
			return RTPvPChampSeasonData.SeasonType.Prelim;
		}
		else if (IsOpenDateTime(openData.op_date_f, openData.ed_date_f)) {
			return RTPvPChampSeasonData.SeasonType.Final;
		}
		return RTPvPChampSeasonData.SeasonType.Exhibition;
	}
	public RTPvPChampSeasonData.SeasonType GetCurrentLeagueSeasonType(RtPvP2OpenData openData) {
		if (openData == null) return RTPvPChampSeasonData.SeasonType.Exhibition;
		// Academy is reported before any date window is checked, which GetOpenLeagueSeasonType
		// never does.
		if(isCompleteLeagueTutorialBattle == false) return RTPvPChampSeasonData.SeasonType.Academy;
		if (IsOpenDateTime(openData.op_date_p, openData.ed_date_p)) {
			return RTPvPChampSeasonData.SeasonType.Prelim;
		}
		else if (IsOpenDateTime(openData.op_date_f, openData.ed_date_f)) {
			return RTPvPChampSeasonData.SeasonType.Final;
		}
		return RTPvPChampSeasonData.SeasonType.Exhibition;
	}
	//! 指定の開催期間の今期のタイプを文字列で返す
	public string GetOpenLeagueSeasonString(RtPvP2OpenData openData){
		switch(GetOpenLeagueSeasonType(openData)){
			case RTPvPChampSeasonData.SeasonType.Exhibition: return GetLanguageData("help_13_10");
			case RTPvPChampSeasonData.SeasonType.Prelim: return GetLanguageData("help_13_11");
			case RTPvPChampSeasonData.SeasonType.Final:  return GetLanguageData("help_13_12");
		}
		// Only the three types GetOpenLeagueSeasonType can return have text here.
		return string.Empty;
	}
	public bool isCompleteJoinFinal{
		get{
			// Player cycle entries are keyed by the cycle ID as a string; cycle 12 is stored under
			// "12".
			string cycleId = getOpenLeagueCycleId.ToString();
			if(!userInfo.playerData.u_rtpvp2.ContainsKey(cycleId)) return false;
			// Reads userInfo.playerData.u_rtpvp2, not the u_rtpvp field. A final_status of 1 marks
			// having joined the final; 2 is checked by isCompletePrelimTitle below.
			return userInfo.playerData.u_rtpvp2[cycleId].final_status == 1;
		}
	}
	public bool isCompletePrelimTitle{
		get{
			string cycleId = getOpenLeagueCycleId.ToString();
			if(!userInfo.playerData.u_rtpvp2.ContainsKey(cycleId)) return false;
			return userInfo.playerData.u_rtpvp2[cycleId].final_status == 2;
		}
	}

	public uint getFinalJoinCount{
		get{
			string cycleId = getOpenLeagueCycleId.ToString();
			// Reads the u_rtpvp field, which SetLeagueLightData and SetLeaguePlayerData keep up to
			// date.
			if(!u_rtpvp.ContainsKey(cycleId)) return 0;
			return u_rtpvp[cycleId].final_count;
		}
	}

	// 決勝大会の参加残数
	public string GetFinalJoinRemainString(uint cycleId){
		var d = GetLeagueCycleData(cycleId);
		if(d == null) return string.Empty;
		var showCount = isJPResion ? d.prelimViewCount : d.prelimViewCount_Global;
		var cycleFinalCount = isJPResion ? d.prelimCount : d.prelimCount_Global;
		var info = GetPlayerLeagueData(cycleId);
		if(info == null) return string.Empty;
		// Remaining joins are the region's allowance minus joins so far, clamped to at least zero.
		// With an allowance of 5 and 2 joins, the count is 3.
		int count = Mathf.Clamp((int)(cycleFinalCount - info.final_count),0,int.MaxValue);
		// Until final_count reaches the region's view threshold, "???" is shown instead of the
		// count.
		return info.final_count < showCount ? "???" : GetLanguageData("system_1135",count.ToString());
	}

	//決勝大会に参加できるか
	public bool isRemainFinalJoinCount{
		get{
			uint id = getOpenLeagueCycleId;
			var idString = id.ToString();
			if(!u_rtpvp.ContainsKey(idString)) return false;
			var cycleData = leagueCycleDatas.Find(data => data.cycleId == id);
			if(cycleData == null) return false;
			// Joining is allowed while final_count is below the region's allowance for the open
			// cycle.
			return isJPResion ? u_rtpvp[idString].final_count < cycleData.prelimCount : u_rtpvp[idString].final_count < cycleData.prelimCount_Global;
		}
	}
	//指定の大会の本人の参加情報を返す
	public RtPvP2Data GetLeagueInfo(RTPvPChampCycleData cycleData) { 
		if(cycleData == null) {
			return null;
		}
		string cycleId = cycleData.cycleId.ToString();
		if(!u_rtpvp.ContainsKey(cycleId)) return null;
		return u_rtpvp[cycleId];
	}

	//日付からリーグの残り時間文字列を作る
	public string GetLeagueRemainTimeString(DateTime edDate)
	{
		// Shows only the largest nonzero unit. For example, 1 day 5 hours shows the day text with
		// 1, and 0 days 0 hours 12 minutes shows minutes. Once the end has passed, every part is
		// zero or negative, so seconds are shown clamped to 0.
		TimeSpan span = edDate - TimeUtility.GetNow();
		int day = span.Days;
		string remainDate = string.Empty;
		int hour = span.Hours;
		int minute = span.Minutes;
		int second = span.Seconds;
		if( day > 0) {
			remainDate = string.Format(GetLanguageData("system_463"), day);
		} else if( hour > 0) {
			remainDate = string.Format(GetLanguageData("system_464"), hour);
		} else if( minute > 0) {
			remainDate = string.Format(GetLanguageData("system_465"), minute);
		} else {
			remainDate = string.Format(GetLanguageData("common_name_532"), Mathf.Max(0,second));
		}

		return remainDate;
	}

	public DateTime GetEndGuerrilla(string hours, string weeks, DateTime currentTime, DateTime ed_date){
		// weeks needs 7 characters indexed by DayOfWeek, starting at Sunday as 0. hours needs 24
		// characters indexed by hour. '0' marks a closed slot.
		char[] dudeArray = weeks.ToCharArray();
		int currentIndex = (int)currentTime.DayOfWeek;
		int add = 0;
		List<DateTime> endTime = new List<DateTime>();
		for(; add < 7; add++) {
			if(dudeArray[currentIndex] == '0') {
				// The end is one second before midnight of the first closed day from today onward.
				// If today itself is closed, add stays 0 and this gives 23:59:59 of the previous
				// day.
				DateTime dt =  new DateTime(currentTime.Year, currentTime.Month,  currentTime.Day, 0, 0, 0).AddDays(add).AddSeconds(-1);
				endTime.Add(dt);
				break;
			}
			currentIndex = (currentIndex + 1) % 7;
		}
		dudeArray = hours.ToCharArray();
		currentIndex = currentTime.Hour ;
		add = 0;
		for(; add < 24; add++) {
			if(dudeArray[currentIndex] == '0') {
				// One second before the first closed hour from the current hour onward. At 14:20,
				// with hours 14 and 15 open and 16 closed, add is 2, giving 15:59:59.
				DateTime dt =  new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, currentTime.Hour, 0, 0).AddHours(add).AddSeconds(-1);
				endTime.Add(dt);
				break;
			}
			currentIndex = (currentIndex + 1) % 24;
		}
		endTime.Add(ed_date);
		endTime.Sort((a, b) => a.CompareTo(b));
		// Returns the earliest candidate. If neither string has a closed slot, the result is
		// ed_date.
		return endTime[0];
	}
	public DateTime GetGuerrillaOpenState(string hours, DateTime currentTime, DateTime ed_date,out bool isOpen){
		char[] dudeArray = hours.ToCharArray();
		int currentIndex = currentTime.Hour ;
		int add = 0;
		List<DateTime> endTime = new List<DateTime>();
		// isOpen comes from the current hour's character.
		isOpen = dudeArray[currentIndex] == '1';
		char checkChar = isOpen ? '0' : '1';
		for(; add < 24; add++) {
			currentIndex = (currentIndex + 1) % 24;
			// Searches the following hours for the opposite state. When open, the result is one
			// second before the first closed hour. When closed, it is the start of the next open
			// hour; at 9:40 with hour 11 the first '1', add is 1, giving 11:00.
			if(dudeArray[currentIndex] == checkChar) {
				DateTime dt =  new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, currentTime.Hour, 0, 0).AddHours(add + 1);
				endTime.Add(isOpen ? dt.AddSeconds(-1) : dt);
				break;
			}
		}
		endTime.Add(ed_date);
		endTime.Sort((a, b) => a.CompareTo(b));
		// Capped by ed_date, which is also the result when the state does not change within 24
		// hours.
		return endTime[0];
	}

	public bool IsGuerrillaOpen(string hours, DateTime currentTime){
		char[] dudeArray = hours.ToCharArray();
		int currentIndex = TimeUtility.GetNow().Hour ;
		// The hour is read from TimeUtility.GetNow(), and '1' means open.
		return dudeArray[currentIndex] == '1';
	}

	//現在のシーズンデータ
	public RTPvPChampSeasonData GetOpenSeasonData()
	{
		uint seasonId = getOpenLeagueSeasonId;
		RTPvPChampSeasonData rData = GetSeasonData(seasonId);
		return rData != null ? rData : null;
	}

	//!開催しているリーグのスペシャルルールのIDを出す
	public List<uint> GetCurrentSpecialRuleIds()
	{
		List<uint> list = new List<uint>();
		RTPvPChampSeasonData data = GetSeasonData(selectedSeasonId);
		if(data == null) {
			return new List<uint>();
		}

		// Region picks the ID list. Entries that do not parse become 0.
		string idString = isJPResion ? data.specialRule : data.specialRuleGlobal; 
		if(string.IsNullOrEmpty(idString)) {
			return list;
		}
		string[] ids = idString.Split(',');
		return ids.Select(a => {
			uint value = 0;
			return uint.TryParse(a, out value) ? value : 0;
		}).ToList();
	}

	public List<string> GetCurrentSpecialRuleStrings()
	{
		List<uint> currentSpecialRuleIdList =  GetCurrentSpecialRuleIds();
		
		if(currentSpecialRuleIdList.Count <= 0)
		{
			new List<string>();
		}
		// Follows the order of specialRuleDatas, not the ID order, and drops IDs that have no rule
		// data.
		List<string> list = specialRuleDatas.Where(a => currentSpecialRuleIdList.Contains(a.rule.ruleId)).Select(a => GetLanguageData(a.rule.langID)).ToList();

		return list;
	}
	//規則一覧専用
	public string LinkSpecialRuleString(List<string> _rules)
	{
		// Each rule is prefixed with a bullet and joined with newlines. An empty list gives an
		// empty string.
		return string.Join("\n", _rules.Select(st=> "・" + st).ToArray());
	}

	public bool isJPResion{
		get{
			// Region code 1 selects the non-Global variants throughout this class.
			return userInfo.region_code == 1;
		}
	}

	public bool isEndPrelim{
		get{
			var data = getLeagueOpenData;
			if(data == null) return false;
			// True only after the preliminary end date has passed.
			return TimeUtility.GetNow() > getLeagueOpenData.ed_date_p;
		}
	}
	public bool isOpenFinal{
		get{
			var data = getLeagueOpenData;
			if(data == null) return false;
			// Whether the final is open depends only on the open data's hours string.
			return IsGuerrillaOpen(data.hours,TimeUtility.GetNow());
		}
	}

	//! 対象大会のニュースIDを手持ちのデータから返す
	public int GetLeagueCurrentNewsId()
	{
		RtPvP2OpenData data = getLeagueOpenData;
		if (data == null) return 0;
		// Season types other than these three give 0.
		switch (selectedSeasonType) {
			case RTPvPChampSeasonData.SeasonType.Exhibition:
				return data.news_id_e;
			case RTPvPChampSeasonData.SeasonType.Prelim:
				return data.news_id_p;
			case RTPvPChampSeasonData.SeasonType.Final:
				return data.news_id_f;
		}
		return 0;
	}
	// 予選称号獲得を判断する
	public bool IsCompletePrelimTitle(uint cycleId){
		RtPvP2Data pData = GetPlayerLeagueData(cycleId);
		var cData = GetLeagueCycleData(cycleId);
		if(pData == null || cData == null) 
			return false;
		// Compares title IDs numerically, so any title at or above the region's preliminary title
		// counts as earned.
		return pData.title_id >= GetPrelimTitleId(cData.cycleId);
		
	}
	// 予選称号ID
	public uint GetPrelimTitleId(uint cycleId){
		var cycleData = GetLeagueCycleData(cycleId);
		if(cycleData == null) return 0;
		// Region decides which preliminary title field is used. An unknown cycle gives 0.
		return isJPResion ? cycleData.prelimTitleId : cycleData.prelimTitleId_Global;
	}
	// 予選称号ポイント
	public uint GetPrelimTitlePt(uint cycleId){
		uint titleId = GetPrelimTitleId(cycleId);
		var td = GetLeagueTitleData(titleId);
		if(td == null) return 0;
		return td.titlePoint;
	}
	// 予選称号名
	public string GetPrelimTitleString(uint cycleId){
		uint titleId = GetPrelimTitleId(cycleId);
		var td = GetLeagueTitleData(titleId);
		if(td == null) return string.Empty;
		return GetLanguageData(td.titleLangId);
	}
	// 予選リーグ名
	public string GetPrelimLeagueString(uint cycleId){
		uint titleId = GetPrelimTitleId(cycleId);
		RTPvPChampLeagueListData ld = GetLeagueLeagueDataFromTitleId(titleId);
		if(ld == null) return string.Empty;
		return GetLanguageData(ld.leagueNameLangId);
	}

	//上書きする
	public void SetLeagueLightData(Dictionary<string,RtPvP2LightData> u_rtpvp2_light)
	{
		//もしデータを貰えなかったときのために念の為代入しておく。
		List<string> l = new List<string>();
		// Null is treated as empty, so the loop adds nothing and existing entries keep their
		// values.
		if(u_rtpvp2_light == null) {
			u_rtpvp2_light = new Dictionary<string, RtPvP2LightData>();
		}
		foreach(var item in u_rtpvp2_light) {
			if(!l.Contains(item.Key)) {
				l.Add(item.Key);
			}
		}
		//上記のLightDataからのコピーを行う
		foreach(var item in l) {
			if(!u_rtpvp.ContainsKey(item)) {
				// Cycles seen for the first time get a new entry. Cycles missing from the input
				// are left untouched.
				u_rtpvp.Add(item, new RtPvP2Data());
			}
			// Only final_count and ranking are overwritten; other fields keep their values.
			u_rtpvp[item].final_count = u_rtpvp2_light[item].final_count;
			u_rtpvp[item].ranking = u_rtpvp2_light[item].ranking;
		}
	}
	public void SetLeaguePlayerData(Dictionary<string,PlayerRtPvP2Data> rtpvp2Data)
	{
		//もしデータを貰えなかったときのために念の為代入しておく。
		List<string> l = new List<string>();
		if(rtpvp2Data == null) {
			rtpvp2Data = new Dictionary<string, PlayerRtPvP2Data>();
		}
		foreach(var item in rtpvp2Data) {
			if(!l.Contains(item.Key)) {
				l.Add(item.Key);
			}
		}
		//上記のデータからのコピーを行う
		foreach(var item in l) {
			if(!u_rtpvp.ContainsKey(item)) {
				u_rtpvp.Add(item, new RtPvP2Data());
			}
			u_rtpvp[item].final_count = rtpvp2Data[item].final_count;
			// Only final_count and final_status are copied from the server data.
			u_rtpvp[item].final_status = rtpvp2Data[item].final_status;
		}
		//現在の大会でのタイトルIdを上書きする。
		string titleName = getOpenLeagueCycleId.ToString();
		if(u_rtpvp.ContainsKey(titleName)) {
			// The open cycle's title ID then comes from playerData.rtpvp2_title_id.
			u_rtpvp[titleName].title_id = userInfo.playerData.rtpvp2_title_id;
		}
	}
	public RTPvPChampSeasonData.SeasonType GetSeasonTypeFromSeasonId(uint seasonId)
	{
		var cd = getOpenLeagueCycleData;
		if(cd == null) return RTPvPChampSeasonData.SeasonType.Exhibition;

		// The index of the match is cast to SeasonType, so slot order must follow the enum's
		// numeric values. A seasonId of 0 matches slot 0, and no match gives Exhibition.
		var seasonIds = new uint[]{0, cd.seasonId_e, cd.seasonId_p, cd.seasonId_f};		
		for(int i = 0; i < seasonIds.Length; ++i)
		{
			if(seasonIds[i] != seasonId) continue;
			return (RTPvPChampSeasonData.SeasonType)i;
		}
		return RTPvPChampSeasonData.SeasonType.Exhibition;
	}
}
