/*
 * Loads master-data assets through rm into fields of this singleton or into rm's own collections,
 * and offers lookups over the loaded data: units with league overrides, rank rows, title-call
 * voices and achievement lists. It also has time-window and remaining-time text helpers,
 * home-banner display checks, and upkeep of the saved unit-type filter arrays in userInfo. The
 * Set* loaders mostly replace their target wholesale. Some load in order: GetUnit in League mode
 * reads unitLeagueDataList, so SetUnitLeagueDataList must have finished first. The remaining-time
 * format strings are fetched once and cached in fields. Changes to userInfo are persisted only
 * where userInfo.Save is called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public partial class ExternalData : SingleObject<ExternalData>
{
	#region ラベン旗
	/// <summary>
	/// The list is rebuilt inside the callback handed to rm.LoadLeagueUnit, and finished runs only
	/// after the rebuild and the sort, so callers should wait for finished before using league
	/// overrides.
	/// </summary>
	public void SetUnitLeagueDataList(UnityEngine.Object asset, bool _useBin, Action finished)
	{
		rm.LoadLeagueUnit(asset, _useBin, (List<UnitLeagueData> _units) => {
			unitLeagueDataList.Clear();
			foreach(UnitLeagueData unit in _units)
			{
				// Duplicate ids keep the first entry seen; later entries with the same id are
				// dropped.
				if(!unitLeagueDataList.Exists((data) => { return data.id == unit.id; }))
				{
					unitLeagueDataList.Add(unit);
				}
			}
			unitLeagueDataList.Sort(
				delegate(UnitLeagueData a, UnitLeagueData b)
				{
					// Orders by ascending id: for ids 3 and 5 the delegate returns -2, so 3 sorts
					// first.
					return((int)a.id - (int)b.id);
				}
			);
			// finished is invoked without a null check, so callers must pass a callback.
			finished();
		});
	}
	#endregion

	#region 進化アビリティ
	public void SetEvoAbilityTree(UnityEngine.Object asset)
	{
		rm.LoadEvoAbilityTree(asset);
	}
	#endregion

	#region ステージ
	/// <summary>
	/// ステージ情報読み込み
	/// </summary>
	/// <param name="asset"></param>
	public void SetStageInfo(UnityEngine.Object asset)
	{
		stageInfo = rm.LoadStageInfo(asset);
	}
	#endregion
	
	#region ミッション
	/// <summary>
	/// ミッション情報読み込み
	/// </summary>
	/// <param name="asset"></param>
	public void SetMissionInfos( UnityEngine.Object asset )
	{
		// Synchronous overload: the returned dictionary replaces missionInfoList outright.
		missionInfoList = rm.LoadMissionInfos( asset );
	}

	public void SetMissionInfos(UnityEngine.Object asset, System.Action finished )
	{
		// Callback overload: missionInfoList is assigned before finished runs, so finished can
		// already read the new data.
		rm.LoadMissionInfos( asset, (Dictionary<uint, MissionInfo> datas) => {
			missionInfoList = datas;
			finished();
		} );
	}

	#endregion

	#region サークル情報を登録
	/// <summary>
	/// サークル情報を登録
	/// </summary>
	/// <param name="asset"></param>
	public void SetCircleData(UnityEngine.Object asset)
	{
		// The loader runs before Clear, so an exception while loading leaves the previous
		// rm.circleDatas in place.
		List<CircleData> datas = rm.LoadCircleData(asset);

		rm.circleDatas.Clear();

		foreach(CircleData data in datas){
			// Keyed by id, and the first entry for an id wins; later duplicates are ignored.
			if(!rm.circleDatas.ContainsKey(data.id)){
				rm.circleDatas.Add(data.id, data);
			}
		}
	}
	#endregion
	
	#region タッチで解放データ
	/// <summary>
	/// タッチで解放できるカードの
	/// 解放情報を格納する。
	/// </summary>
	/// <param name="asset"></param>
	public void SetTtPData(UnityEngine.Object asset)
	{
		// Groups entries by CardImageId, keeping every entry in load order; for instance entries
		// with image ids 10, 10 and 12 give {10: [first, second], 12: [third]}.
		List<TtPData> datas = rm.LoadTtPDatas(asset);

		rm.ttpDatas.Clear();

		foreach(TtPData data in datas)
		{
			// 存在しなければ初期化
			if (!rm.ttpDatas.ContainsKey(data.CardImageId))
			{
				// A list is created the first time an image id is seen, so the Add below never
				// hits a missing key.
				rm.ttpDatas.Add(data.CardImageId, new List<TtPData>());
			}
			rm.ttpDatas[data.CardImageId].Add(data);
		}
	}
	#endregion

	#region NGUI用のエフェクトデータを登録
	public void SetNGUIEffectData(UnityEngine.Object asset)
	{
		rm.nguiEffects.SetList(asset);
	}
	#endregion
	
	#region AIデータ
	/// <summary>
	/// AIデータ読み込み
	/// </summary>
	/// <param name="asset"></param>
	public void SetAIData( UnityEngine.Object asset )
	{
		// Same keyed rebuild as SetCircleData: entries are keyed by m_id and the first entry for
		// an id wins.
		List<AIPattern.AIPatternList> datas = rm.LoadAIData( asset );
		rm.aiDatas.Clear();
		foreach( AIPattern.AIPatternList data in datas ){
			if( !rm.aiDatas.ContainsKey( data.m_id ) ){
				rm.aiDatas.Add( data.m_id, data );
			}
		}
	}

	public void SetAIData( UnityEngine.Object asset , System.Action finished)
	{
		// Callback form of the rebuild above; finished runs only after rm.aiDatas is fully
		// repopulated.
		rm.LoadAIData( asset, (List<AIPattern.AIPatternList> datas) => {
			rm.aiDatas.Clear();
			foreach( AIPattern.AIPatternList data in datas ){
				if( !rm.aiDatas.ContainsKey( data.m_id ) ){
					rm.aiDatas.Add( data.m_id, data );
				}
			}
			finished();
		});
	}
	#endregion

	#region カード練成用の素材数
	public void SetTrimmingCardData(UnityEngine.Object asset)
	{
		rm.cardTrimmingDatas = rm.LoadCardTrimmingData(asset);
	}
	#endregion

	#region ガシャチケットデータ
	public void SetGashaTicketData(UnityEngine.Object asset)
	{
		rm.gashaTicketList = rm.LoadGashaTicketList(asset);
	}
	#endregion

	#region ソウルジェム上限緩和対象アイテムリスト
	public void SetGemLimitedListData(UnityEngine.Object asset)
	{
		rm.gemLimitedList = rm.LoadGemLimitedDataList(asset);
	}
	#endregion

	#region NGワードデータ
	public void NgWordData( UnityEngine.Object asset )
	{
		rm.ngWords = rm.LoadNgWord( asset );
	}
	#endregion

	#region 連戦ボーナスデータ
	public void MatchBonusData( UnityEngine.Object asset )
	{
		rm.matchBonus = rm.LoadMatchBonus( asset );
	}
	#endregion

	#region Summary + Story Text
	public void SetStoryTextureList( UnityEngine.Object asset )
	{
		rm.storyTextrueList = rm.LoadStoryTextureList( asset );
	}
	#endregion
	
	#region ランクテーブル
	public void SetRankTable( UnityEngine.Object asset )
	{
		// rankTable is replaced wholesale; GetLastRank and GetRankTable read it.
		rankTable = rm.LoadRankTable( asset );
	}
	
	/// <summary>
	/// 最大値のランクテーブル
	/// </summary>
	/// <returns></returns>
	public RankTableData GetLastRank()
	{
		// The result is never null: a missing table, no match or any exception yields a fresh
		// default RankTableData.
		RankTableData res = new RankTableData();
		try {
			// The last rank is taken to be the row whose rank equals the row count; a 150-row
			// table looks for rank 150, so ranks that are not numbered 1..N give the default
			// instead.
			if(rankTable != null && rankTable.Exists( (RankTableData p) => { return p.rank == rankTable.Count; } ) )
			{
				return rankTable.Find( (RankTableData p) => { return p.rank == rankTable.Count;} );
			}
			return res;
		} catch (Exception) {
			return res;
		}
	}

	/// <summary>
	/// ランクテーブルをランク毎に取得
	/// </summary>
	/// <returns></returns>
	public RankTableData GetRankTable(int rank)
	{
		RankTableData null_data = new RankTableData();
		try {
			// Exists and Find each scan the list; a rank with no row returns the default object
			// rather than null.
			if(rankTable != null && rankTable.Exists( (RankTableData p) => { return p.rank == rank; } ) )
			{
				return rankTable.Find( (RankTableData p) =>         { return p.rank == rank; }  );
			}
			return null_data;
		}
		catch (Exception) {
			return null_data;
		}
	}
	#endregion
	
	#region スプライト用文言
	/// <summary>
	/// スプライト文言データ読み込み
	/// </summary>
	/// <param name="asset"></param>
	public void SetTextList ( UnityEngine.Object asset , ResourceManager.TextureNamesType type) 
	{
		rm.LoadTextList( asset , type);
	}
	
	public void SetIconTextrue( UnityEngine.Object asset )
	{
		rm.LoadIconTextrue( asset );
	}
	
	public void SetSpriteTextList ( UnityEngine.Object asset , ResourceManager.SpriteTextType type) 
	{
		rm.LoadSpriteList( asset , type);
	}
	
	public void SetStageBannerStoryTextrue( UnityEngine.Object asset )
	{
		rm.LoadStageBannerStoryTextrue( asset );
	}

	public void AddStageBannerStoryPath(string path){
		rm.AddStageBannerStoryPath(path);
	}

	public void AddStageBannerEventPath(string path){
		rm.AddStageBannerEventPath(path);
	}

	public void SetThumbnailTextrue( UnityEngine.Object asset ){
		rm.LoadThumbnailTextrue( asset );
	}
	
	public void SetMultiStampTextrue( UnityEngine.Object asset ){
		rm.LoadMultiStampTextrue( asset );
	}
	
	public void SetGimmickSymbolTextrue( UnityEngine.Object asset ){
		rm.LoadGimmickSymbolTextrue( asset );
	}
	#endregion
	
	#region 実績絵リスト
	public void SetAchievementsCharaIconData( UnityEngine.Object asset ){
		rm.LoadAchievementsCharaIcons( asset );
	}
	#endregion
	
	#region ヘルプデータ
	/// <summary>
	/// ヘルプデータ読み込み
	/// </summary>
	/// <param name="asset"></param>
	public void SetHelpData( UnityEngine.Object asset )
	{
		rm.LoadHelpData( asset );
	}
	#endregion
	
	#region キャラクターデータ
	public bool IsExistUnit(uint unitId)
	{
		// Null-safe check: it returns false when units has not been loaded.
		return ((units != null) && (units.ContainsKey(unitId) == true));
	}

	/// <summary>
	/// As an iterator, nothing runs until enumeration, so units is read at that point. Null entries
	/// and ids missing from units are skipped rather than yielding a placeholder.
	/// </summary>
	public IEnumerable<int> GetIconImageIds(params Net.CharaData[] charas)
	{
		foreach( Net.CharaData chara in charas )
		{
			if( chara == null ) continue;
			if( !units.ContainsKey( chara.chara_id ) ) continue;
			
			yield return units[chara.chara_id].iconImageId;
		}
	}

	public Unit GetUnit(uint unitId, GameConfig.StageCategory category)
	{
		// Maps stage category to battle mode: League to League, SRoad to Tower, Arena to PvP, and
		// every other category to Normal.
		switch (category)
		{
			case GameConfig.StageCategory.League:
				return GetUnit(unitId, GameConfig.BattleMode.League);
			case GameConfig.StageCategory.SRoad:
				return GetUnit(unitId, GameConfig.BattleMode.Tower);
			case GameConfig.StageCategory.Arena:
				return GetUnit(unitId, GameConfig.BattleMode.PvP);
			default:
				return GetUnit(unitId, GameConfig.BattleMode.Normal);
		}
	}
	

	/// <summary>
	/// キャラクター情報取得
	/// </summary>
	/// <param name="unitId"></param>
	/// <returns></returns>
	public Unit GetUnit(uint unitId, GameConfig.BattleMode _mode = GameConfig.BattleMode.Normal)
	{
		// Unknown ids, or no loaded units, yield DummyUnit rather than null.
		if( units == null || !units.ContainsKey( unitId ) ) return DummyUnit;

		Unit unit = units[unitId];
		// mode is written on the instance stored in units, so the cached object keeps the last
		// mode requested, including League before any clone.
		unit.mode = _mode;
		
		// Only League changes values; the other listed modes and any unlisted mode return the
		// cached instance as is.
		switch( _mode )
		{
		case GameConfig.BattleMode.Normal:
		case GameConfig.BattleMode.PvP:
		case GameConfig.BattleMode.Multi:
		case GameConfig.BattleMode.Tower:
			break;
		case GameConfig.BattleMode.League:
			// With no league row for this id, the cached unit is returned with only its mode
			// changed.
			UnitLeagueData _unit = GetUnitLeagueUnit(unitId);
			if( _unit != null )
			{
				// The copy takes the league overrides, so the cached unit keeps its normal values
				// for later non-league lookups.
				unit = unit.Clone();
				unit.start_chakura = (int)_unit.l_start_chakura;
				unit.chakuraMax = (int)_unit.l_ChakuraMax;
				unit.chakuraGaugeMax = (int)_unit.l_ChakuraGaugeMax;
				unit.fieldSkillId = _unit.l_fieldSkillId;
				unit.buddySkillId = _unit.l_buddySkillId;
				unit.circleNormalId = _unit.l_circleNormalId;
				unit.skillId = _unit.l_skillId;
				unit.sSkillId = _unit.l_sSkillId;
				unit.abilityStartLevel = _unit.l_abilityStartLevel;
				unit.abilityID = _unit.l_ability;
				unit.boostSkillId = _unit.l_boostSkillId;
				unit.boostSSkillId = _unit.l_boostSSkillId;
				unit.boostFieldSkillId = _unit.l_boostFieldSkillId;
				unit.boostBuddySkillId = _unit.l_boostBuddySkillId;
				unit.connectSkills = _unit.l_connectSkills;
			}
			break;
		}
		return unit;
	}
	
	/// <summary>
	/// ラベン旗用
	/// </summary>
	/// <param name="_chara_id"></param>
	/// <returns></returns>
	public UnitLeagueData GetUnitLeagueUnit(uint _chara_id)
	{
		// Linear search by id; List.Find returns null when no entry matches, and callers such as
		// GetUnit check for that.
		UnitLeagueData _unit = unitLeagueDataList.Find((data)=>{
			return data.id == _chara_id;
		});
		return _unit;
	}
	#endregion

	public void SetHomeButtons( UnityEngine.Object asset )
	{
		rm.LoadHomeButtons( asset );
	}

	#region PvPナビ キャラクターテクスチャ
	public void SetPvPNaviCharaTexture( UnityEngine.Object asset )
	{
		rm.SetPvPNaviCharaTexture( asset );
	}
	#endregion

	#region チュートリアル
	/// <summary>
	/// チュートリアルデータ読み込み
	/// </summary>
	/// <param name="asset"></param>
	public void SetTutorialData(UnityEngine.Object asset)
	{
		// Loading must come before LoadCurrentTutorialList, which builds its list from what was
		// just loaded.
		rm.LoadTutorialData(asset);

		// シチュエーション別のチュートリアルデータを集めたリストを一発変換し、格納しておく (遅くなってたら気を付ける)
		LoadCurrentTutorialList();
	}
	#endregion

	#region 達人の証データ
	public void SetMultiStampData( UnityEngine.Object asset )
	{
		SetMultiStampDataList( rm.LoadMultiStampData( asset ) );
	}
	#endregion
	
	#region ギミックデータ
	public void SetGimmickData( UnityEngine.Object asset )
	{
		SetGimmickDataList( rm.LoadGimmickData( asset ) );
	}
	#endregion
	
	#region オンデマンドミッションリスト
	public void SetOnDemandMissionDataList(UnityEngine.Object asset)
	{
		onDemandMissionDataList = rm.LoadOnDemandMissionDataList(asset);
	}
	#endregion

	#region ギミック説明画面データデータ
	public void SetDescriptionDisplayData( UnityEngine.Object asset )
	{
		List<DescriptionDisplayData> data_list = rm.LoadDescriptionDisplayData( asset );
		// Sorted in place with DescriptionDisplayData.Compare before it is published, so
		// descriptionDisplayDataList is never seen unsorted.
		data_list.Sort(DescriptionDisplayData.Compare);
		descriptionDisplayDataList = data_list;
	}
	#endregion

	#region ガチャからお届けミッションデータ
	public void SetUnitDropMissionListData( UnityEngine.Object asset )
	{
		unitDropMissionData = rm.LoadUnitDropMissionData( asset );
	}
	#endregion

	#region マップギミック表示用をデータ
	public void SetMapGimmickListData( UnityEngine.Object asset )
	{
		mapGimmickListData = rm.LoadMapGimmickListData( asset );
	}

	#endregion

	#region ミッション報酬情報

	public void SetMissionRewardData( UnityEngine.Object asset )
	{
		rewardJewelDataList = rm.LoadRewardDataList( asset );
	}

	#endregion

	#region 遷移モードデータ
	public void SetTransitModeData( UnityEngine.Object asset )
	{
		transitModeDataList = rm.LoadTransitModeData( asset );
	}

	#endregion

	#region 助っ人
	public void SetHelperData( UnityEngine.Object asset )
	{
		// A null load result becomes an empty list, so assistantCharacters is non-null after this
		// call.
		AssistantCharacterData assistantCharacterData = rm.LoadSetHelperData( asset );
		if( assistantCharacterData != null )
		{
			assistantCharacters = assistantCharacterData.assistantCharacterDatas;
		}
		else
		{
			assistantCharacters = new List<AssistantCharacter>();
		}
	}
	#endregion

	#region ビギナーサイン
	public void SetBeginnerSignData(UnityEngine.Object asset)
	{
		// On a null asset result both fields get fresh empty objects, so readers never see null
		// after this call.
		BeginnerSignDataAsset beginnerSignDataAsset = rm.LoadSetBeginnerSignDataAsset( asset );
		if( beginnerSignDataAsset != null )
		{
			beginnerSignDataList = beginnerSignDataAsset.dataList;
			beginnerSignCommonParameters = beginnerSignDataAsset.commonParameters;
		}
		else
		{
			beginnerSignDataList = new List<BeginnerSignData>();
			beginnerSignCommonParameters = new CommonParameters();
		}
	}
	#endregion

	#region 必殺の書
	public void SetSpecialAttackData(UnityEngine.Object asset)
	{
		var dataList = rm.LoadSetSpecialAttackDataList( asset );
		if( dataList != null )
		{
			specialAttackDataList = dataList;
		}
		else
		{
			specialAttackDataList = new List<SpecialAttackData>();
		}
	}
	#endregion

	#region タイトル画面のキャラクラ台詞
	public void SetTitlteCallData(UnityEngine.Object asset)
	{
		// A null result becomes an empty list, which GetTitleCallData relies on when it iterates
		// titleCallDataList.
		List<TitleCallListData> dataList = rm.LoadSetTitleCallData( asset );
		if (dataList != null)
		{
			titleCallDataList = dataList;
		}
		else
		{
			titleCallDataList = new List<TitleCallListData>();
		}
	}
	
	/// <summary>
	/// Picks a voice cue at random among entries for the user's region whose file name is set and
	/// registered as a cue. It falls back to a fixed cue when none qualify, and returns an empty
	/// string when that cue is also unregistered.
	/// </summary>
	public string GetTitleCallData()
	{
		List<TitleCallListData> titCallList = new List<TitleCallListData>();
		
		foreach (TitleCallListData data in titleCallDataList)
		{
			if (data.regionId != userInfo.region_code)
			{
				continue;
			}
			
			if (String.IsNullOrEmpty(data.fileName))
			{
				continue;
			}
			
			if( !SingleObject<CriAudioManager>.instance.isCueName(data.fileName) ){
				continue;
			}
			
			titCallList.Add(data);
		}
		
		if (titCallList.Count > 0)
		{
			// The int overload of Random.Range excludes the upper bound, so with 3 candidates the
			// index is 0, 1 or 2.
			int val = UnityEngine.Random.Range(0, titCallList.Count);
			string fileName = titCallList[val].fileName;
			return fileName;
		}
		
		string voice_ui_titlecall_01 = "voice_ui_titlecall_01";
		
		if( SingleObject<CriAudioManager>.instance.isCueName(voice_ui_titlecall_01) ){
			return voice_ui_titlecall_01;
		}
		
		return string.Empty;
	}
	#endregion

	#region 修行の道のマップクリア報酬
	public void SetSRoadMapClearRewardData(UnityEngine.Object asset)
	{
		sroadMapClearRewardDataList = rm.LoadSRoadMapClearRewardData( asset );
	}
	#endregion

	#region タイプリスト
	/// <summary>
	/// ユニットタイプ設定
	/// </summary>
	/// <param name="asset">Asset if not using binary parsing</param>
	public void SetUnitTypeList(UnityEngine.Object asset, bool _useBin = false)
	{
		unitTypeDataList = rm.LoadUnitTypeDataList( asset, _useBin );
	}
	#endregion



	#region 練成結果データ
	/// <summary>
	/// 今回の練成結果の値格納用 レベルアップ等の処理に必要な情報を保持する
	/// </summary>
	public MixResultData mixResultData
	{
		get
		{
			// Created lazily, so the getter never returns null; assigning null through the setter
			// just makes the next read build a fresh instance.
			if( _mixResultData == null )
			{
				ResetMixResultData();
			}
			return _mixResultData;
		}
		set
		{
			_mixResultData = value;
		}
	}

	public void ResetMixResultData()
	{
		_mixResultData = new MixResultData();
	}
	#endregion

	#region 対戦相手データ
	// ユーザーデータ
	public UserInfo.OpponentPlayerData opponentPlayerData
	{
		get
		{
			// Without userInfo a throwaway object is returned, so changes made to it are not kept.
			if( userInfo != null ) return userInfo.opponentPlayerData;
			return new UserInfo.OpponentPlayerData();
		}
		set
		{
			// The setter stores and saves only when userInfo exists; otherwise the value is
			// dropped.
			if( userInfo != null )
			{
				userInfo.opponentPlayerData = value;
				userInfo.Save();
			}
		}
	}
	#endregion

	#region ラベン旗
    // レジューム用のデータが存在する
    public bool isLeagueResultData
    {
        get
        {
            if( userInfo != null )
            {
                // A non-zero leagueResultType is what marks saved resume data;
                // DeleteLeagueResultData sets it back to 0.
                return( userInfo.opponentPlayerData.leagueResultType != 0 );
            }
            return false;
        }
    }
    // ラベン旗の終了/ターンオーバー/コンボ数のデータをセット
    public void SetLeagueResultData( uint _type, uint _giveup, uint _turn, uint _combo )
    {
        if( userInfo != null )
        {
            userInfo.opponentPlayerData.leagueResultType        = _type;
            userInfo.opponentPlayerData.giveupType              = _giveup;
            userInfo.opponentPlayerData.turn                    = _turn;
            userInfo.opponentPlayerData.combo                   = _combo;

            // The four fields are saved together so the stored resume state stays consistent.
            userInfo.Save();
        }
    }
    // ラベン旗の終了/ターンオーバー/コンボ数のデータをリセット
    public void DeleteLeagueResultData()
    {
        if( userInfo != null )
        {
            // Clears the in-memory fields first and then calls DeleteLeagueSaveData.
            userInfo.opponentPlayerData.leagueResultType        = 0;
            userInfo.opponentPlayerData.giveupType              = 0;
            userInfo.opponentPlayerData.turn                    = 0;
            userInfo.opponentPlayerData.combo                   = 0;
            DeleteLeagueSaveData();
        }
    }

    // 全てのレジューム用のデータをリセット
    public void DeleteAllLeagueResultData()
    {
        if( userInfo != null )
        {
            // Calls only DeleteLeagueSaveData; the opponentPlayerData result fields are left
            // unchanged.
            DeleteLeagueSaveData();
        }
    }
    #endregion

	#region イベント、ガチャ等の開催中判定チェック用
	/// <summary>
	/// 現在の時刻が引数の時刻の間にあるか判定
	/// </summary>
	/// <param name="_openDateTime">開催開始時刻</param>
	/// <param name="_endDateTime">開催終了時刻</param>
	/// <returns>開催中か？</returns>
	public bool IsOpenDateTime(DateTime _openDateTime, DateTime _endDateTime)
	{
		// Both bounds are inclusive. GetNow is read twice, so each comparison can see a slightly
		// different instant; the overload below takes one fixed now.
		return (_openDateTime <= TimeUtility.GetNow() && 
		        _endDateTime >= TimeUtility.GetNow());
	}
	
	public bool IsOpenDateTime(DateTime _openDateTime, DateTime _endDateTime, DateTime now)
	{
		return (_openDateTime <= now &&
		        _endDateTime >= now);
	}

	public bool IsCloseDateTime( DateTime _endDateTime )
	{
		// TimeSpan parts share the span's sign, so this is true once less than one whole second
		// remains or the end has passed; 0.5 s left gives all zeros, so the result is true.
		var timeSpan = _endDateTime - TimeUtility.GetNow();
		int day = timeSpan.Days;
		int hour = timeSpan.Hours;
		int min = timeSpan.Minutes;
		int sec = timeSpan.Seconds;

		return (day<1 && hour<1 && min<1 && sec<1);
	}

	/// <summary>
	/// 現在時刻と引数を比較し時刻を表示文言を返す
	/// </summary>
	/// <param name="ed_date"></param>
	/// <returns></returns>
	public string GetRemainTime(System.DateTime ed_date)
	{
		TimeSpan timeSpan = ed_date - TimeUtility.GetNow();
		int day = timeSpan.Days;
		string remainTime = string.Empty;
		int hour = timeSpan.Hours;
		int minutes = timeSpan.Minutes;
		int seconds = timeSpan.Seconds;

		// Only restDayText is tested, but all four strings are fetched together, so one check
		// covers them.
		if( string.IsNullOrEmpty( restDayText ) )
		{
			restDayText = GetLanguageData("system_463");
			restHourText = GetLanguageData("system_464");
			restMiniteText = GetLanguageData("system_465");
			restScondText = GetLanguageData("common_name_532");
		}

		if (day > 0)
		{
			remainTime = string.Format( restDayText, day );
		}
		else if (hour > 0)
		{
			remainTime = string.Format( restHourText, hour );
		}
		else if (minutes > 0)
		{
			remainTime = string.Format( restMiniteText, minutes );
		}
		else
		{
			// Past end times reach this branch with zero or negative parts; for -90 s, minutes is
			// -1 and seconds -30, so "0" seconds is shown.
			remainTime = string.Format( restScondText, Mathf.Max( 0, seconds ) );
		}

		return remainTime;
	}

	/// <summary>
	/// Same formatting as GetRemainTime, but it also runs _callback whenever the seconds branch
	/// sees less than one second left.
	/// </summary>
	public string GetStageRemainTime(System.DateTime ed_date, Action _callback)
	{
		TimeSpan timeSpan = ed_date - TimeUtility.GetNow();
		int day = timeSpan.Days;
		string remainTime = string.Empty;
		int hour = timeSpan.Hours;
		int minutes = timeSpan.Minutes;
		int seconds = timeSpan.Seconds;

		if( string.IsNullOrEmpty( restDayText ) )
		{
			restDayText = GetLanguageData("system_463");
			restHourText = GetLanguageData("system_464");
			restMiniteText = GetLanguageData("system_465");
			restScondText = GetLanguageData("common_name_532");
		}

		if (day > 0)
		{
			remainTime = string.Format( restDayText, day );
		}
		else if (hour > 0)
		{
			remainTime = string.Format( restHourText, hour );
		}
		else if (minutes > 0)
		{
			remainTime = string.Format( restMiniteText, minutes );
		}
		else
		{
			if( seconds < 1 )
			{
				// The callback runs before the text is built and again on every later call while
				// the time stays expired; the text is still returned.
				_callback.Invoke();
			}
			remainTime = string.Format( restScondText, Mathf.Max( 0, seconds ) );
		}

		return remainTime;
	}

	/// <summary>
	/// Same logic as GetStageRemainTime, but with its own grayout format strings and cache fields.
	/// </summary>
	public string GetStageAgainTime(System.DateTime ed_date, Action _callback)
	{
		TimeSpan timeSpan = ed_date - TimeUtility.GetNow();
		int day = timeSpan.Days;
		string remainTime = string.Empty;
		int hour = timeSpan.Hours;
		int minutes = timeSpan.Minutes;
		int seconds = timeSpan.Seconds;

		if( string.IsNullOrEmpty( restGrayoutDayText ) )
		{
			restGrayoutDayText = GetLanguageData( "system_721" );
			restGrayoutHourText = GetLanguageData( "system_722" );
			restGrayoutMiniteText = GetLanguageData( "system_723" );
			restGrayoutScondText = GetLanguageData( "system_724" );
		}

		if( day > 0 )
		{
			remainTime = string.Format( restGrayoutDayText, day );
		}
		else if( hour > 0 )
		{
			remainTime = string.Format( restGrayoutHourText, hour );
		}
		else if( minutes > 0 )
		{
			remainTime = string.Format( restGrayoutMiniteText, minutes );
		}
		else
		{
			if( seconds < 1 )
			{
				_callback.Invoke();
			}
			remainTime = string.Format( restGrayoutScondText, Mathf.Max( 0, seconds ) );
		}

		return remainTime;
	}
	#endregion
	
	#region アイテム購入関連
	#region URL
	public string getStoreURL
	{
		get
		{
			// Empty string until startup data has been received.
			if( nm.startUpData != null )
			{
				return nm.startUpData.url_store;
			}
			return string.Empty;
		}
	}
	#endregion

	#region 購入可能テキスト
	public string getPurchaseItemAmountText(ushort _amount)
	{
		// Inserts the amount into the localized format string.
		return string.Format( GetLanguageData("common_name_269"), _amount );
	}
	
	public string getPurchaseItemPriceCurrencyCode( IAPProduct _product )
	{
		// Returns the product's price string unchanged.
		return _product.price;
	}
	#endregion

	#endregion



	#region バナー導線
	
	private void ClearExternalData()
	{
		// WebView初回
		_isFirstOpenWebview = false;
	}
	
	public bool IsOpenHomeBanner(Net.BannerData openData)
	{
		return IsOpeHomeBannerConditions(openData);
	}
	/// <summary>
	/// Conditions are checked in order and the first failure returns false, so a banner shows only
	/// when every check passes.
	/// </summary>
	private bool IsOpeHomeBannerConditions( Net.BannerData bannerData )
	{
		// ホームタブ以外を除外(2なので無条件)
		if( bannerData.banner_division != (int)GameConfig.BannerType.Home )
		{
			return false;
		}

		// 復帰ユーザー表示の時刻間が表示するか
		if( bannerData.comeback_limit_flag != 0 && isComebackUser == false )
		{
			return false;
		}

		// 曜日が一致するか
		if( IsOpenWeek(bannerData) == false )
		{
			return false;
		}

		// 時間が一致しているか
		if( IsOpenHours(bannerData) == false )
		{
			return false;
		}

		// 表示の時刻間が表示するか
		if( IsOpenDateTime( bannerData.op_date, bannerData.ed_date ) == false )
		{
			return false;
		}

		// IDがセットされている場合は取得する 0の場合は無条件に判定無し
		if( bannerData.mission_stage_open_id > 0 )
		{
			// ステージIDの条件を取得する
			Net.StageOpenData stageOpenData = GetOpenStageIdData(bannerData.mission_stage_open_id);
			if( stageOpenData != null )
			{
				// 曜日が一致するか
				if( IsOpenWeek(stageOpenData) == false )
				{
					return false;
				}

				// 時間が一致しているか
				if( IsOpenHours(stageOpenData) == false )
				{
					return false;
				}

				// ステージの時刻間が表示するか
				if( IsOpenDateTime( stageOpenData.op_date, stageOpenData.ed_date ) == false )
				{
					return false;
				}
			}
			else
			{
				// ステージの開催時刻のIDが無い場合は未表示
				return false;
			}
		}


		return true;
	}

	// MasterDataManager.cs が遅いためこっち使用
	// いつか教えてもらった DateTime.Parse() するとメモリ使用量がでかいらしい
	private bool IsOpenWeek(Net.BannerData _openData)
	{
		try 
		{
			// 無条件
			if(string.IsNullOrEmpty(_openData.weeks)){
				return true;
			}

			var dayOfWeek = (int)TimeUtility.GetNow().DayOfWeek;
			char[] weeksArray = _openData.weeks.ToCharArray();

			// When dayOfWeek equals the length this guard lets it through, but the indexer then
			// throws and the catch returns false, so days past the string's end are always closed.
			if( dayOfWeek > weeksArray.Length ){
				return false;
			}

			return ( weeksArray[dayOfWeek] == '1');
		}
		catch (Exception) {
			return false;
		}

	}
	
	// MasterDataManager.cs が遅いためこっち使用
	// いつか教えてもらった DateTime.Parse() するとメモリ使用量がでかいらしい
	private bool IsOpenHours(Net.BannerData _openData)
	{
		try 
		{
			// 無条件
			if(string.IsNullOrEmpty(_openData.hours)){
				return true;
			}
			
			var hour = TimeUtility.GetNow().Hour;
			char[] hoursArray = _openData.hours.ToCharArray();

			if( hour > hoursArray.Length ){
				return false;
			}

			return ( hoursArray[hour] == '1');
		}
		catch (Exception) {
			return false;
		}
	}
	#endregion
	
	// 端末のマスターデータを更新
	public void UpdateUnitTypeFilters()
	{
		// Data is a reference type, as the assignment to sfState.Value.filterTypes shows, so
		// changes through this copy reach the same objects held in userInfo.sfStates.
		Dictionary<string, InfiniteScrollItemBase.SFState.Data> tempStfStates = new Dictionary<string, InfiniteScrollItemBase.SFState.Data>(userInfo.sfStates);

		foreach( System.Collections.Generic.KeyValuePair<string, InfiniteScrollItemBase.SFState.Data> sfState in tempStfStates )
		{
			// Arrays shorter than 22 entries are padded with true up to 22, and existing flags are
			// kept; a 20-entry array gains true at indices 20 and 21.
			if( sfState.Value.filterTypes.Length < 22 )
			{
				List<bool> tempUnitTypeFilters = new List<bool>(sfState.Value.filterTypes);
				int start = tempUnitTypeFilters.Count;

				if(start < 0) start = 0;

				for(int i=0;i<22;i++)
				{
					// Equivalent to i >= Count, so only missing slots are added.
					if( (tempUnitTypeFilters.Count -1) < i )
					{
						tempUnitTypeFilters.Add(true);
					}
				}

				sfState.Value.filterTypes = tempUnitTypeFilters.ToArray();
			}
		}

		// Stores a fresh dictionary over the same Data objects; this method does not call
		// userInfo.Save.
		userInfo.sfStates = new Dictionary<string, InfiniteScrollItemBase.SFState.Data>(tempStfStates);
	}

	/// <summary>
	/// 端末のマスターデータを強制リセット
	/// </summary>
	public void ResetUnitTypeFilters()
	{
		bool isSave = false;
		List<UnitTypeData> unitTypeDataList = getUnitTypeList;

		if( userInfo == null ) return;
		if( playerParamInfo == null ) return;
		if( unitTypeDataList.Count < 1 ) return;
		if( playerParamInfo.filterMask.unitTypeFilterVersion == userInfo.recoverUnitTypeVersion ) return;

		uint masterVersion = playerParamInfo.filterMask.unitTypeFilterVersion;
		// The version is recorded before the loop; it is persisted only by the Save below, which
		// runs only when a flagged type exists.
		userInfo.recoverUnitTypeVersion = masterVersion;

		for ( int i2 = 0; i2 < unitTypeDataList.Count; i2++ )
		{
			uint id = unitTypeDataList[i2].id;

			if ( unitTypeDataList[i2].isRevcover )
			{
				isSave = true;

				foreach ( KeyValuePair<string, InfiniteScrollItemBase.SFState.Data> pair in userInfo.sfStates )
				{
					// The type id is used directly as the array index, so an array of 22 entries
					// skips id 22 and above.
					if( pair.Value.filterTypes.Length <= id )
					{
						continue;
					}

					pair.Value.filterTypes[ (int)id ] = true;
				}
			}
		}

		if( isSave )
			userInfo.Save();
	}



	public void SetSelectArenaData()
	{
		userInfo.selectMissionData.category = (int)GameConfig.StageCategory.Arena;
	}

	public bool IsForeverTime(System.DateTime time)
	{
		// Matches the last whole second of DateTime.MaxValue and ignores fractions of a second, so
		// any time within that second counts.
		return ( time.Year == 9999 && time.Month == 12 && time.Day == 31 && time.Hour == 23 && time.Minute == 59 && time.Second == 59 );
	}

	#region 徳演算
	/// <summary>
	/// 徳補正を演算
	/// </summary>
	public void GetTokkouValue(uint _correction, uint _preValue, out uint resultValue, out float resultRate)
	{
        // _correction is in thousandths. Values at or below 1000 leave the value unchanged at rate
        // 1.0; they never reduce it.
        if (_correction <= 1000 )
        {
            resultRate = 1.0f;
            resultValue = (uint)_preValue;
        }
        else
        {
            resultRate  = _correction / 1000.0f;  //小数点も含めたレート
            // Rounds up: correction 1500 and value 7 give rate 1.5 and 7 × 1.5 = 10.5, so the
            // result is 11.
            resultValue = (uint)Mathf.CeilToInt(((float)_preValue * resultRate));
        }
	}

	/// <summary>
	/// 徳表記の表示チェック
	/// </summary>
	/// <param name="_correction">補正値</param>
	/// <returns></returns>
	public bool IsValidTokkouValue(float _correction)
	{
		// Strictly greater than 1.0, so the 1.0 rate from GetTokkouValue's unchanged case reads as
		// not valid.
		return (_correction > 1.0f);
	}
	#endregion

	#region 実績
	/// <summary>
	/// 実績カテゴリ情報 0は初期値の為
	/// </summary>
	public int achieveCategory
	{
		// Clamped to 1..9: the default 0 reads as 1, and 12 reads as 9.
		get { return Mathf.Clamp(_achieveCategory, 1, 9); }
		set { _achieveCategory = value; }
	}
	public int achieveSelect
	{
		// Clamped below at 1; there is no upper limit.
		get { return Mathf.Clamp(_achieveSelect, 1, int.MaxValue); }
		set { _achieveSelect = value; }
	}

	public NetworkManager.ResAchievementList achievementData
	{
		get;
		set;
	}

	public void ClearAchievementExternalData()
	{
		achievementData = new NetworkManager.ResAchievementList();
	}


	/// <summary>
	/// アチーブIDから検索してカテゴリを返す
	/// 何かマズイ状態になったら Nullを返す
	/// </summary>
	/// <param name="achievementId"></param>
	/// <returns></returns>
	public ShinobiAchievementsAsset.AchievementsCategory? GetAchievementCategory(uint achievementId)
	{
		// Linear search by id; null means the id is not in achievementsDataList.
		ShinobiAchievementsData shinobiAchievementsData = achievementsDataList.Find(
			(data) =>
			{
				return data.id == achievementId;
			});

		if( shinobiAchievementsData == null ) 
		{
			return null;
		}

		// Enum.ToObject does not validate, so a category number with no defined member still comes
		// back as that enum value.
		return ( ShinobiAchievementsAsset.AchievementsCategory )Enum.ToObject( typeof(ShinobiAchievementsAsset.AchievementsCategory), shinobiAchievementsData.category );
	}

	/// <summary>
	/// マスターデータから達成状態を作成
	/// </summary>
	public List<AchievementMasterOpenData> getAchievementOpenDataList
	{
		get
		{
			// Skips entries that are not set up or not released. A cleared achievement is always
			// kept; an uncleared one is kept only if it has no prerequisite (openId 0) or its
			// prerequisite is cleared, unless the special rank rule returns NG, which drops it.
			List<AchievementMasterOpenData> masterList = new List<AchievementMasterOpenData>();

			foreach( System.Collections.Generic.KeyValuePair<string, Net.AchievementOpenData> data in nm.startUpData.m_achievement_open )
			{
				AchievementMasterOpenData masterData = new AchievementMasterOpenData( data.Value );
				if( masterData.isSettingData == false )
				{
					continue;
				}

				if( masterData.isRelease == false )
				{
					continue;
				}

				bool isDaily = (masterData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Daily) ? true : false;
				uint achievementId = (uint)masterData.id;
				uint openId = (uint)masterData.openId;
				Net.AchievementKeyData openAchievementKey = new Net.AchievementKeyData(openId, isDaily);

				Net.AchievementKeyData achievementKey = null;
				if( isDaily )
				{
					// Daily progress is keyed by today's date as yyyy-MM-dd, while other
					// categories use the fixed key "0000-00-00".
					string nowDate = TimeUtility.GetNow().ToString( "yyyy-MM-dd" );
					achievementKey = new Net.AchievementKeyData((uint)achievementId, nowDate);
				}
				else
				{
					achievementKey = new Net.AchievementKeyData((uint)achievementId, "0000-00-00");
				}

				//クリア状況を先にチェック
				if( !IsClearAchievement( achievementKey ) )
				{
					// クリアしてなければランク外にしているか
					switch( CheckSpecialRuleHitIsOverRankAchievement( masterData ) )
					{
					// None, Error and OK behave the same: only the prerequisite check applies.
					case SpecialRuleHitIsOverRankType.None:
					case SpecialRuleHitIsOverRankType.Error:
						// 開放条件が有り前提クリアしていない
						if( openId != 0 && !IsClearAchievement( openAchievementKey ) )
						{
							continue;
						}
						break;
					case SpecialRuleHitIsOverRankType.OK:
						// 開放条件が有り前提クリアしていない
						if( openId != 0 && !IsClearAchievement( openAchievementKey ) )
						{
							continue;
						}
						break;
					case SpecialRuleHitIsOverRankType.NG:
						//ランク外にしていた(上記条件に加え何かしら、前提となる項目が開けてない場合はスキップ 0 は無条件だめ)
						continue;
					}
				}

				masterList.Add( masterData );
			}
			
			return masterList;
		}
	}
	private List<AchievementMasterOpenData> getAchievementOpenDataCategoryList
	{
		get
		{
			// Filters the full list to achieveCategory and sorts it by ascending id.
			List<AchievementMasterOpenData> masterList = getAchievementOpenDataList.FindAll((p)=>{ return p.category == achieveCategory;});
			masterList.Sort(delegate(AchievementMasterOpenData a, AchievementMasterOpenData b) 
			                {
				return( a.id - b.id );
			}
			);
			return( masterList );
		}
	}
	
	/// <summary>
	/// 達成　未ダウンロード取得可能なリスト
	/// </summary>
	public List<Net.AchievementData> getExpiredReceivableAchevementList(ShinobiAchievementsAsset.AchievementsCategory? _category = null)
	{
		List<Net.AchievementData> achevementDataList = new List<Net.AchievementData>();

		List<Net.AchievementData> u_achievementList =this.u_achievementList;

		foreach( Net.AchievementData achevement in u_achievementList )
		{
			// カテゴリを探す
			var category = GetAchievementCategory(achevement.achievement_id);
			// カテゴリが見つからない場合はスルー
			if( category == null ) {
				continue;
			}

			// カテゴリを照会している場合のみチェックしていいよ
			if( _category != null && ((ShinobiAchievementsAsset.AchievementsCategory)category != _category) ){
				continue;
			}
			// 受け取っているかチェックする=既にダウンロード済みのデータか
			var isReceive = IsReceiveAchievement(new Net.AchievementKeyData(achevement.achievement_id, achevement.daily_date));
			if( isReceive ) {
				continue;
			}

			// デイリーの進捗状況データは保存されない為別計算
			bool isDaily = ((ShinobiAchievementsAsset.AchievementsCategory)category == ShinobiAchievementsAsset.AchievementsCategory.Daily );
			if( isDaily )
			{
				// 参照日がサーバ現在日と一致している場合はスルー
				string nowDate = TimeUtility.GetNow().ToString( "yyyy-MM-dd" );
				if(nowDate == achevement.daily_date ) {
					continue;
				}
				
				// 全てのチェックをくぐった物を格納
				achevementDataList.Add(achevement);
			}
			else
			{
				// 一部ステータス達成状態を確認
				AchievementMasterOpenData stateMasterOpenData = GetAchievementStateMasterOpenData(achevement.achievement_id);
				if( stateMasterOpenData != null ) {
					continue;
				}

				// 全てのチェックをくぐった物を格納
				achevementDataList.Add(achevement);
			}
		}

		return achevementDataList;
	}
	
	/// <summary>
	/// 指定カテゴリ表示用
	/// </summary>
	public List<AchievementMasterOpenData> GetAchievementCategoryMasterOpenDataList( int _category )
	{
		// Unlike the private category list, this result is not sorted.
		return getAchievementOpenDataList.FindAll((p)=>{ return p.category == (int)_category;});
	}
	
	private AchievementMasterOpenData GetAchievementStateMasterOpenData(uint _achievementId)
	{
		// Null when the id is not in the current open list; getExpiredReceivableAchevementList
		// keeps a non-daily entry only in that case.
		return getAchievementOpenDataList.Find( ( p ) =>
		{
			return p.id == _achievementId;
		}
		);
	}
	#endregion
	
	#region チュートリアルデータまわりのステータス
	/// <summary>
	/// チュートリアルのみを除外したカテゴリリスト
	/// </summary>
	public List<AchievementsCategoryRankData> achievementsCategoryDataListNoTutorial
	{
		get
		{
			// Returns a new list on each read, excluding only the Tutorial category.
			return achievementsCategoryDataList.FindAll((data)=>{ return (data.category != (int)ShinobiAchievementsAsset.AchievementsCategory.Tutorial );});
		}
	}
	
	/// <summary>
	/// チュートリアルのみを見つけて返す
	/// </summary>
	public List<ShinobiAchievementsData> achievementsCategoryDataListOnlyTutorial
	{
		get
		{
			// Reads achievementsDataList, a different source from the property above, and keeps
			// only Tutorial entries.
			return achievementsDataList.FindAll((data)=>{ return (data.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Tutorial ) ;});
		}
	}
	#endregion
}
