/*
 * Loads a mission's map and enemy-set data, turns the current map's attacker set into a queue of
 * waves, spawns enemies from numbered entrances each turn, and counts spawns, deaths and bosses to
 * decide when the map is cleared. Setup and SetDeck must supply references and unit lists first.
 * StartMap picks the MissionInfo and coin split, then a coroutine on gm loads every MapInfo and,
 * outside PvP, every EnemySetData before calling succeed. StartLoadMap builds the visual map, and
 * its completion updates the attacker image cache; CreateWaveList then resets the wave counters
 * that CreateEnemyAtTurnStart/End and the ReceiveEnemyIs* callbacks share. MileStone copies those
 * counters out and back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundleResource;

public class MapManager
{
	/// <summary>
	/// Because IsTargetAttackerCountMax uses a strict less-than, spawning goes on while the target
	/// count is 10 or less, so one more spawn can lift it to 11.
	/// </summary>
	public static readonly int maxTargetAttacker = 10;

	/******************************************
	参照
	******************************************/
	public GameManager gm { get; private set; }
	public ExternalData ed { get; private set; }
	public ResourceManager rm { get; private set; }
	public ABRManager abrm { get; private set; }

	public MapObjSpriteCreate mosc { get; private set; }
	/// <summary>
	/// Filled by SetDeck and enumerated by ExistSameUnitInMyUnits, so SetDeck must run before
	/// FinishedLoadMap.
	/// </summary>
	IEnumerable<CharacterUnit> myUnits { get; set; }
	/// <summary>
	/// Enumerated by GetTargetAttackerCount, which CreateEnemy and CheckAllAttackerDestroy call, so
	/// it must be set before either runs.
	/// </summary>
	IEnumerable<CharacterUnit> emUnits { get; set; }


	/******************************************
	マップの値
	******************************************/
	/// <summary>
	/// バトルモードで使用する乱数
	/// </summary>
	public int seed { get; set; }
	uint missionId { get; set; }
	public int mapIndex { get; private set; }
	/// <summary>
	/// Set by SetBgMapIdInterruption and consumed once by LoadAllMap, which writes it into the
	/// current MapInfo and resets it to 0.
	/// </summary>
	public uint changeBgId { get; private set; }
	public MissionInfo missionInfo { get; private set; }
	public MapInfo[] mapInfos { get; private set; }
	public EnemySetData[] enemySets { get; private set; }

	/// <summary>
	/// 現在のMapBackのBgId
	/// </summary>
	public uint prevMapBgId { get; set; }
	public List<EnvEffect> mapEffects { get; set; }
	public List<MapObjSort> mapObjSorts { get; set; }
	public List<MapObjSort> mapObjBacks { get; set; }
	public List<MapObjSort> mapObjGimmicks { get; set; }
	/// <summary>
	/// Cleared when LoadMap or LoadChangeMapBg starts and set again by their completion callbacks,
	/// so callers can poll it.
	/// </summary>
	public bool isFinishedLoadMap { get; private set; }
	MapLoader mapLoader { get; set; }
	/// <summary>
	/// Unit ids whose images stay cached between maps; FinishedLoadMap removes ids the new map no
	/// longer needs and adds new ones.
	/// </summary>
	public List<uint> cacheAttackerImage { get; private set; }


	/******************************************
	マップ画像データ
	******************************************/
	MapRoot[] mapRoots { get; set; }

	/******************************************
	戦闘管理用の値
	******************************************/
	/// <summary>
	/// ウェーブリスト
	/// </summary>
	List<Wave> waveList { get; set; }

	/// <summary>
	/// WaveInfoのデータ数分だけ作成するint配列型で、生成した回数を保持する。
	/// </summary>
	int[] waveCreateCount { get; set; }

	/// <summary>
	/// 各ウェーブが生成したアタッカーの数
	/// </summary>
	int[] waveAttackerCount { get; set; }

	/// <summary>
	/// 合計アタッカーカウント
	/// </summary>
	int totalAttackerCount { get; set; }

	/// <summary>
	/// Raised on the first spawn after CreateWaveList or after a WaitDestroyAll is passed, so it
	/// counts the phases that have begun spawning.
	/// </summary>
	int waveIndex { get; set; }
	/// <summary>
	/// Starts at 1 and gains one per enabled WaitDestroyAll command, giving the number of phases
	/// the map is split into.
	/// </summary>
	int waveCount { get; set; }
	/// <summary>
	/// One slot per entrance: entrance id w uses slot w - 1, and InternalCreateEnemy scans ids 1 to
	/// the array length, 10 from the constructor.
	/// </summary>
	int[] attackerCreateCounts { get; set; }	//各エンターから出したエネミーの生成数
	int attackerCreateCount { get; set; }		//アタッカー生成数
	int attackerDeadCount { get; set; }			//アタッカー死亡数
	/// <summary>
	/// 1つのフェーズ中で倒したアタッカーの数（エネミー同時撃破カウント用）
	/// </summary>
	public int attackerDeadCountOnePhase { get; set;  }
	/// <summary>
	/// 1つのフェーズ中で倒したアタッカーの数のインクリメント可能を保持とフラグ（エネミー同時撃破カウント用）
	/// </summary>
	bool attackerDeadIncrement { get; set; }

	int bossCount { get; set; }
	int bossDeadCount { get; set; }				//ボスの死亡数
	bool isAfterWaitDestroyAll { get; set; }
	/// <summary>
	/// Set when LoadAllMap applies a replacement background; LoadMap passes it to MapLoader.Load
	/// and FinishedLoadMap clears it.
	/// </summary>
	bool isChangeBg { get; set; }
	/// <summary>
	/// Coin totals from MissionInfo.DistributeMapCoins, indexed by mapIndex.
	/// </summary>
	int[] mapCoins { get; set; }
	DistributeMapEggs mapEggs { get; set; }
	DistributeMapGems mapGems { get; set; }

	[System.Serializable]
	public class Wave {
		public int wIndex;		//配列用インデックス
		public WaveInfo waveInfo;	//WaveInfo
		public int restCount;
		public int turn;
	}

	/// <summary>
	/// A serializable snapshot of the wave and counter state; Reflect writes it back onto a
	/// manager, without touching map data or loaded assets.
	/// </summary>
	[System.Serializable]
	public class MileStone
	{
		public bool isRecord;
		public int seed;
		public uint missionId;
		public int mapIndex;
		public Wave[] waveList = new Wave[0];
		public int[] waveCreateCount = new int[0];
		public int[] waveAttackerCount = new int[0];
		public int totalAttackerCount;
		public int waveIndex;
		public int waveCount;
		public int[] attackerCreateCounts = new int[0];
		public int attackerCreateCount;
		public int attackerDeadCount;
		public int bossCount;
		public int bossDeadCount;
		public bool isAfterWaitDestroyAll;

		public void Record(MapManager mapMng)
		{
			isRecord = true;
			seed = mapMng.seed;
			missionId = mapMng.missionId;
			mapIndex = mapMng.mapIndex;
			waveList = CopyWaves(mapMng.waveList.ToArray());
			// Arrays and waves are copied, so later changes to the manager's counters do not
			// show up in this record.
			waveCreateCount = CopyArray(mapMng.waveCreateCount);
			waveAttackerCount = CopyArray(mapMng.waveAttackerCount);
			totalAttackerCount = mapMng.totalAttackerCount;
			waveIndex = mapMng.waveIndex;
			waveCount = mapMng.waveCount;
			attackerCreateCounts = CopyArray(mapMng.attackerCreateCounts);
			attackerCreateCount = mapMng.attackerCreateCount;
			attackerDeadCount = mapMng.attackerDeadCount;
			bossCount = mapMng.bossCount;
			bossDeadCount = mapMng.bossDeadCount;
			isAfterWaitDestroyAll = mapMng.isAfterWaitDestroyAll;
		}

		/// <summary>
		/// Does nothing unless Record has run on this instance. Only seed, mission, map index and
		/// the wave counters are restored.
		/// </summary>
		public void Reflect(MapManager mapMng)
		{
			if (!isRecord) {
				return;
			}
			mapMng.seed = seed;
			mapMng.missionId = missionId;
			mapMng.mapIndex = mapIndex;
			mapMng.waveList = new List<Wave>(CopyWaves(waveList));
			// Zero-length arrays are the field defaults, so an array that was never filled leaves
			// the manager's current array in place.
			if (0 < waveCreateCount.Length) {
				mapMng.waveCreateCount = CopyArray(waveCreateCount);
			}
			if (0 < waveAttackerCount.Length) {
				mapMng.waveAttackerCount = CopyArray(waveAttackerCount);
			}
			mapMng.totalAttackerCount = totalAttackerCount;
			mapMng.waveIndex = waveIndex;
			mapMng.waveCount = waveCount;
			if (0 < attackerCreateCounts.Length) {
				mapMng.attackerCreateCounts = CopyArray(attackerCreateCounts);
			}
			mapMng.attackerCreateCount = attackerCreateCount;
			mapMng.attackerDeadCount = attackerDeadCount;
			mapMng.bossCount = bossCount;
			mapMng.bossDeadCount = bossDeadCount;
			mapMng.isAfterWaitDestroyAll = isAfterWaitDestroyAll;
		}

		static int[] CopyArray(int[] src)
		{
			// Clone of an int array copies every element, so the copy shares nothing with the
			// source.
			return src == null ? null : (int[])src.Clone();
		}

		static Wave[] CopyWaves(Wave[] src)
		{
			Wave[] dst = new Wave[src.Length];
			for (int i = 0; i < src.Length; i++) {
				Wave s = src[i];
				// Each Wave is rebuilt field by field, but waveInfo is copied as a reference and
				// stays shared with the source.
				dst[i] = s == null ? null : new Wave { wIndex = s.wIndex, waveInfo = s.waveInfo, restCount = s.restCount, turn = s.turn };
			}
			return dst;
		}
	}

	//dドロップアイテムのコイン
	List<int> dropCoinList { get; set; }
	/// <summary>
	/// Sorted spawn ordinals that carry a coin; the coin amounts are in dropCoinList, and both
	/// lists are consumed from the front.
	/// </summary>
	List<int> dropCoinIndexList { get; set; }

	/// <summary>
	/// Reads mapInfos at mapIndex, so it requires LoadAllMap to have finished and mapIndex to be
	/// within the loaded maps.
	/// </summary>
	MapInfo mapInfo { get { return mapInfos[mapIndex]; } }

	public GameReferenceContainer grc { get { return gm.container; } }

	public MapManager()
	{
		mapEffects = new List<EnvEffect>();
		mapObjSorts = new List<MapObjSort>();
		mapObjBacks = new List<MapObjSort>();
		mapObjGimmicks = new List<MapObjSort>();
		cacheAttackerImage = new List<uint>();
		waveList = new List<Wave>();
		attackerCreateCounts = new int[10];
		dropCoinList = new List<int>();
		dropCoinIndexList = new List<int>();
	}

	#region Enemy Increment

	/// <summary>
	/// While this is on, ReceiveEnemyIsDead adds each death to attackerDeadCountOnePhase and
	/// reports the running value as the KillEnemySynchroCount sub-achievement maximum.
	/// </summary>
	public void BeginDeadEnemyIncrement()
	{
		attackerDeadIncrement = true;
		attackerDeadCountOnePhase = 0;
	}

	public void EndDeadEnemyIncrement()
	{
		attackerDeadIncrement = false;
		attackerDeadCountOnePhase = 0;
	}

	#endregion

	public void Setup(GameManager gm, ExternalData ed, ResourceManager rm, ABRManager abrm, MapObjSpriteCreate mosc)
	{
		this.gm = gm;
		this.ed = ed;
		this.rm = rm;
		this.abrm = abrm;
		this.mosc = mosc;
	}

	public void SetDeck(IEnumerable<CharacterUnit> myUnits, IEnumerable<CharacterUnit> emUnits)
	{
		this.myUnits = myUnits;
		this.emUnits = emUnits;
	}

	/// <summary>
	/// The iterator only schedules LoadAllMap on gm and ends, so finishing it does not mean loading
	/// is done; completion is reported through succeed. If missionId is not in missionInfoList,
	/// missionInfo keeps its previous value.
	/// </summary>
	public IEnumerator StartMap(uint missionId, Action succeed, Action<string> failed)
	{
		this.missionId = missionId;

		InitializeMapRoots();

		if (ed.missionInfoList.ContainsKey(missionId)) {
			missionInfo = ed.missionInfoList[missionId];
		}

		mapCoins = missionInfo.DistributeMapCoins();

		LoadAllMapCoroutine(succeed, failed);

		yield break;
	}

	void LoadAllMapCoroutine(System.Action succeed, System.Action<string> failed)
	{
		gm.StartCoroutine(LoadAllMap(succeed, failed));
	}

	/// <summary>
	/// マップ画像データのセットアップを行います。
	/// </summary>
	void InitializeMapRoots()
	{
		// Lifts the roots by half the screen height left over by the map field, scaled by the same
		// 1.25 factor applied below; for example (1136 - 896) * 0.5 * 1.25 = 150.
		float h = (SystemConfig.virtualScreenHeight - grc.mapFieldHeight) * 0.5f * 1.25f;

		mapRoots = UnityEngine.Object.FindObjectsOfType(typeof(MapRoot)) as MapRoot[];

		for (int i = 0; i < mapRoots.Length; ++i) {
			mapRoots[i].transform.localPosition = new Vector3(0, h, 0);
			mapRoots[i].transform.localScale = new Vector3(1.25f, 1.25f, 1f);
		}
	}



	/// <summary>
	/// マップデータを全て読み込みます。複数のエリアやウェーブが存在する場合を想定して、メソッド化しています。
	/// </summary>
	/// <returns>The all map.</returns>
	/// <param name="succeed">Succeed.</param>
	/// <param name="failed">Failed.</param>
	IEnumerator LoadAllMap(System.Action succeed, System.Action<string> failed)
	{
		int mapListCount = 0;

		mapInfos = new MapInfo[missionInfo.mapList.Count];
		for (int i = 0; i < missionInfo.mapList.Count; ++i) {
			bool wait = true;
			uint mapId = missionInfo.mapList[i];
			// The lambda can run after the loop variable has moved on; C# shares a single i across
			// iterations of a for loop, so each iteration captures its own copy.
			int _index = i;
			yield return gm.StartCoroutine(SingleObject<ABRManager>.instance.LoadMapInfo(mapId,
				x => {
					mapInfos[_index] = x.Clone();
					wait = false;
					mapListCount++;
				},
				failed));
			// The loop ends only once the success callback has run; calling failed does not clear
			// wait.
			while (wait) {
				yield return null;
			}
		}

		//dマップの背景を差し替える
		if (changeBgId != 0) {
			mapInfos[mapIndex].mapBgId = changeBgId;
			changeBgId = 0;
			isChangeBg = true;
		}

		// PvP skips LoadAllEnemySet, leaving enemySets unassigned by this load; IsBonusMap and the
		// attacker handling in FinishedLoadMap also branch on PvP.
		if (ed.battleMode == GameConfig.BattleMode.PvP) {
			if (succeed != null) {
				succeed();
			}
		} else {
			yield return gm.StartCoroutine(LoadAllEnemySet(succeed, failed));
		}
	}

	IEnumerator LoadAllEnemySet(System.Action succeed, System.Action<string> failed)
	{
		int enemySetCount = 0;

		enemySets = new EnemySetData[missionInfo.mapList.Count];
		for (int i = 0; i < missionInfo.mapList.Count; ++i) {
			bool wait = true;
			int _index = i;
			// ed.enemySetIds is read by map position, so it needs at least as many entries as
			// mapList.
			int enemySetId = ed.enemySetIds[i];
			yield return gm.StartCoroutine(SingleObject<ABRManager>.instance.LoadEnemySetData(enemySetId,
				asset => {
					enemySets[_index] = asset;
					wait = false;
					enemySetCount++;
				},
				failed));
			while (wait) {
				yield return null;
			}
		}

		if (succeed != null) {
			succeed();
		}
	}



	public bool ExistNextMap()
	{
		// Compares against mapCount rather than mapList.Count; for mapCount 3, indexes 0 and 1
		// have a next map.
		return mapIndex < missionInfo.mapCount - 1;
	}

	/// <summary>
	/// チュートリアルなど、マップを先に進めない状態でマップ番号を差し替えたい場合に使用してください。
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetMapIndexInterruption(int index)
	{
		//dユニット入手チュートリアル用
		mapIndex = index;
	}

	public void SetBgMapIdInterruption(uint bgId) {
		changeBgId = bgId;
	}

	public void SetRandomMap()
	{
		// The int overload of Random.Range excludes the maximum, so the result is from 0 to
		// mapCount - 1.
		mapIndex = UnityEngine.Random.Range(0, ed.missionInfoList[ed.missionId].mapCount);
	}

	public void SetLeagueMap(RTPvPChampLeagueListData leagueData)
	{
		if (leagueData == null) {
			mapIndex = 0;
			return;
		}

		string[] mapList = leagueData.mapList.Split(',');
		int mapNo;
		// mapList holds comma-separated 1-based map numbers. For "2,5" with mapCount 3, picking
		// "5" clamps to 3 and gives index 2; text that does not parse gives index 0.
		mapIndex = int.TryParse(mapList[gm.RandomRange(0, mapList.Length)], out mapNo) ? Mathf.Clamp(mapNo, 1, ed.missionInfoList[ed.missionId].mapCount) - 1 : 0;
	}

	/// <summary>
	/// Returns true when no later map's enemy set has a boss wave; the current map's set is not
	/// checked.
	/// </summary>
	public bool IsLastBoss()
	{
		for (int i = mapIndex + 1, i_max = enemySets.Length; i < i_max; i++) {
			foreach (WaveInfo w in enemySets[i].enemySet) {
				if (w.isBoss()) {
					return false;
				}
			}
		}
		return true;
	}

	public string GetPrefixCollaboLabel()
	{
		foreach (StageData a in ed.stageInfo.stages[(int)ed.stageTypeIndex].stageList) {
			if (ed.stageId == a.id) {
				return a.collabo;
			}
		}
		// Returned when no stage in the current stage type has ed.stageId.
		return string.Empty;
	}

	public bool IsBonusMap()
	{
		if (ed.battleMode == GameConfig.BattleMode.PvP) {
			return false;
		}

		EnemySetData espData = enemySets[mapIndex];

		if (0 < espData.towerGemNormal) {
			return true;
		}

		if (0 < espData.towerGemRare) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Advances when possible and then reports whether a further map follows; with mapCount 3,
	/// going from index 1 to 2 returns false.
	/// </summary>
	public bool GoToNextMap()
	{
		if (ExistNextMap()) {
			mapIndex++;
		}
		return ExistNextMap();
	}

	public void StartLoadMap()
	{
		// The previous loader's objects are flushed before a new MapLoader replaces it.
		DeleteMapObject();
		gm.StartCoroutine(LoadMap());
	}

	public void ChangeLoadMap(uint loadBgId) {
		DeleteMapObject();
		gm.StartCoroutine(LoadChangeMapBg(loadBgId));
	}

	IEnumerator LoadMap()
	{
		isFinishedLoadMap = false;

		// Set before MapLoader.Load runs.
		grc.map.mapId = missionInfo.mapList[mapIndex];

		//dマップの生成
		mapLoader = new MapLoader(new GameManager.MapLoaderAdaptor(gm));
		yield return
			gm.StartCoroutine(mapLoader.Load(gm, isChangeBg,
				x => {
					FinishedLoadMap(x);
				}));
	}

	/// <summary>
	/// Passes true as the change flag and finishes with only the isFinishedLoadMap flag, so the
	/// image cache and the AI motion list are left as they were.
	/// </summary>
	IEnumerator LoadChangeMapBg(uint bgId)
	{
		isFinishedLoadMap = false;
		mapInfos[mapIndex].mapBgId = bgId;
		isChangeBg = false;

		//dマップの生成
		mapLoader = new MapLoader(new GameManager.MapLoaderAdaptor(gm));
		yield return
			gm.StartCoroutine(mapLoader.Load(gm, true, x => { isFinishedLoadMap = true; }));
	}

	/// <summary>
	/// ロードが完了した時に呼ばれます。
	/// </summary>
	/// <param name="oldAttackerSet">Old attacker set.</param>
	void FinishedLoadMap(List<WaveInfo> oldAttackerSet)
	{
		MapInfo.Marutai oldMarutai = grc.map.marutai;
		uint oldVipUnitId = grc.map.vipUnitId;
		isChangeBg = false;

		//dマップ画像のキャッシュを削除する。
		Dictionary<uint, uint> removeImgDic = new Dictionary<uint, uint>();

		List<uint> removeImgArray = new List<uint>();

		//dエネミー
		foreach (WaveInfo wInfo in oldAttackerSet) {
			if (wInfo.isCommand()) {
				continue;
			}

			uint unitId = (uint)wInfo.id;

			WaveInfo newWInfo = null;
			if (ed.battleMode != GameConfig.BattleMode.PvP) {
				newWInfo = grc.map.attackerSet.Find(x => x.id == unitId);
			}
			// An old attacker is dropped when the new map has no attacker with that id (always the
			// case in PvP) and no player unit shares its chara_id.
			if (newWInfo == null && !ExistSameUnitInMyUnits(unitId)) {
				removeImgArray.Add(unitId);
			}
		}

		if (oldMarutai != grc.map.marutai && oldMarutai == MapInfo.Marutai.Vip) {
			Unit vipUnit = ed.GetUnit(oldVipUnitId, GameConfig.BattleMode.Normal);
			if (vipUnit != null) {
				removeImgArray.Add(oldVipUnitId);
			}
		}

		List<uint> removeMotionArray = new List<uint>();
		foreach (WaveInfo wInfo in oldAttackerSet) {
			if (wInfo.isCommand()) {
				continue;
			}

			uint unitId = (uint)wInfo.id;

			// Collects the ids that gm lists for each old attacker in its AI data, to be compared
			// with those of the new attackers below.
			removeMotionArray.AddRange(gm.GetUnitIdListInAIData(unitId));
		}

		List<uint> befMotionArray = new List<uint>();
		foreach (WaveInfo wInfo in grc.map.attackerSet) {
			if (wInfo.isCommand()) {
				continue;
			}

			if (ed.battleMode == GameConfig.BattleMode.PvP) {
				continue;
			}

			uint unitId = (uint)wInfo.id;

			befMotionArray.AddRange(gm.GetUnitIdListInAIData(unitId));
		}

		foreach (uint existUnitId in removeMotionArray) {
			// An AI-listed id from the old map is dropped unless the new map's attackers also list
			// it or a player unit has it.
			if (!befMotionArray.Contains(existUnitId) && !ExistSameUnitInMyUnits(existUnitId)) {
				removeImgArray.Add(existUnitId);
			}
		}

		foreach (uint existUnitId in befMotionArray) {
			// Ids listed by the new attackers are queued for caching without a check against the
			// cache itself.
			if (!removeImgDic.ContainsKey(existUnitId)) {
				removeImgDic.Add(existUnitId, existUnitId);
			}
		}

		foreach (uint removeUnitId in removeImgArray) {
			// List.Remove takes out only the first matching entry.
			cacheAttackerImage.Remove(removeUnitId);
		}


		foreach (WaveInfo wInfo in grc.map.attackerSet) {
			if (wInfo.isCommand()) {
				continue;
			}

			if (ed.battleMode == GameConfig.BattleMode.PvP) {
				continue;
			}

			Unit unitData = ed.GetUnit((uint)wInfo.id, GameConfig.BattleMode.Normal);
			if (unitData == null) {
				continue;
			}

			uint unitId = (uint)wInfo.id;
			// A new attacker is queued only when it has Normal-mode unit data and is neither
			// cached already, a player unit, nor queued.
			if (!cacheAttackerImage.Contains(unitId) && !ExistSameUnitInMyUnits(unitId) && !removeImgDic.ContainsKey(unitId)) {
				removeImgDic.Add(unitId, unitId);
			}
		}

		if (oldMarutai != grc.map.marutai && grc.map.marutai == MapInfo.Marutai.Vip) {
			Unit vipUnit = ed.GetUnit(grc.map.vipUnitId, GameConfig.BattleMode.Normal);
			if (vipUnit != null) {
				uint unitId = grc.map.vipUnitId;
				if (!cacheAttackerImage.Contains(unitId) && !ExistSameUnitInMyUnits(unitId) && !removeImgDic.ContainsKey(unitId)) {
					removeImgDic.Add(unitId, unitId);
				}
			}
		}


		foreach (uint unitId in removeImgDic.Keys) {
			cacheAttackerImage.Add(unitId);
		}

		// Unloading runs after the cache list is updated.
		SingleObject<ExternalData>.instance.rm.UnloadUnusedAssets();

		// AIDataの更新 Map読み込み時か、UnitMotionの再設定時に行う。
		gm.LoadAIUnitMotionList();

		// Set last, so anyone polling it sees the cache and the AI motion list already updated.
		isFinishedLoadMap = true;
	}

	bool ExistSameUnitInMyUnits(uint _chara_id)
	{
		foreach (CharacterUnit myUnit in myUnits) {
			// Attacker unit ids are compared with the player units' chara_id.
			if (myUnit.unitData.chara_id == _chara_id) {
				return true;
			}
		}
		return false;
	}

	void DeleteMapObject()
	{
		if (mapLoader != null) {
			mapLoader.Flash();
		}
	}

	//外部からマップデータを削除する通知が来た時に使用する
	public void DeleteMap()
	{
		if (mapLoader != null) {
			mapLoader.Unload();
		}
	}



	/// <summary>
	/// Needs the map loaded (grc.map.attackerSet) and StartMap run (mapCoins). Disabled entries are
	/// skipped but keep their index, because wIndex is the attackerSet index used by
	/// waveCreateCount and waveAttackerCount.
	/// </summary>
	public void CreateWaveList()
	{
		waveCreateCount = new int[grc.map.attackerSet.Count];

		waveList.Clear();
		waveIndex = 0;
		isAfterWaitDestroyAll = true;

		for (int i = 0; i < attackerCreateCounts.Length; ++i) {
			attackerCreateCounts[i] = 0;
		}
		totalAttackerCount = 0;
		waveCount = 1;
		bossCount = 0;
		bossDeadCount = 0;
		waveAttackerCount = new int[grc.map.attackerSet.Count];

		for (int i = 0; i < grc.map.attackerSet.Count; i++) {
			WaveInfo wd = grc.map.attackerSet[i];

			if (!wd.enabled) {
				continue;
			}

			Wave wave = new Wave();
			wave.wIndex = i;
			wave.waveInfo = wd;
			wave.turn = 0;

			if (wd.isCommand()) {
				WaveInfo.Command command = wd.GetCommand();
				if (command == WaveInfo.Command.WaitDestroyAll) {
					waveCount++;
				}
			} else {
				int count = wd.GetCount();
				wave.restCount = count;
				totalAttackerCount += count;
				waveAttackerCount[i] = count;
			}

			waveList.Add(wave);

			if (wd.isBoss()) {
				bossCount++;
			}
		}

		attackerCreateCount = 0;
		attackerDeadCount = 0;
		attackerDeadCountOnePhase = 0;

		//Drop Coin
		dropCoinList.Clear();
		dropCoinIndexList.Clear();
		// At most 10 attackers carry coins, at distinct spawn ordinals from 0 to
		// totalAttackerCount - 1; Min keeps the retry loop below able to finish.
		int dropCount = Mathf.Min(totalAttackerCount, 10);
		for (int i = 0; i < dropCount; i++) {
			int index = Utility.Rnd.Range(0, totalAttackerCount);
			while (dropCoinIndexList.Contains(index)) {
				index = Utility.Rnd.Range(0, totalAttackerCount);
			}
			dropCoinIndexList.Add(index);

			// Integer division drops the remainder: 305 coins over 10 drops gives 30 each, 300 in
			// all.
			dropCoinList.Add(mapCoins[mapIndex] / dropCount);
		}

		dropCoinIndexList.Sort();

		if (0 < dropCount) {
			// Each step adds adjustVal to one entry and takes it from a random entry, so the coin
			// total stays the same; with 30 per drop, adjustCoin is 3.
			int adjustCoin = mapCoins[mapIndex] / dropCount / 10;
			for (int i = 0; i < dropCoinList.Count; i++) {
				int formerIdx = Utility.Rnd.Range(0, dropCoinList.Count);
				int adjustVal = Utility.Rnd.Range(0, adjustCoin) - adjustCoin / 2;
				dropCoinList[i] += adjustVal;
				dropCoinList[formerIdx] -= adjustVal;
			}
		}

		// UnityEngine.Random is reseeded from seed after coin placement, which draws from
		// Utility.Rnd.
		UnityEngine.Random.seed = seed;

		//Drop Egg
		mapEggs = missionInfo.DistributeMapEggs(mapIndex, missionInfo.mapList[mapIndex], enemySets, ed.missionDrops);

		//Drop Gem
		mapGems = missionInfo.DistributeMapGems(mapIndex, missionInfo.mapList[mapIndex], enemySets, ed.missionGemDrops);

		// Empty distributions replace null results, so the Search calls in InternalCreateEnemy
		// need no null check.
		if (mapEggs == null) {
			mapEggs = new DistributeMapEggs();
		}

		if (mapGems == null) {
			mapGems = new DistributeMapGems();
		}
	}

	/// <summary>
	/// 敵の生成をターン開始時に行います
	/// </summary>
	public void CreateEnemyAtTurnStart()
	{
		CreateEnemy(true);
	}

	/// <summary>
	/// 敵の生成をターン終了時に行います
	/// </summary>
	public void CreateEnemyAtTurnEnd()
	{
		CreateEnemy(false);
	}

	/// <summary>
	/// A WaitDestroyAll at the head is dropped once no target enemies remain, and WaitDestroyWave
	/// entries are dropped once their watched wave has no live units. Spawning then runs, and a
	/// turn-start call with no targets left runs a second fast-forward pass.
	/// </summary>
	void CreateEnemy(bool isUpdateTurn)
	{
		if (waveList.Count == 0) {
			return;
		}

		if (waveList[0].waveInfo.GetCommand() == WaveInfo.Command.WaitDestroyAll && GetTargetAttackerCount() == 0) {
			waveList.RemoveAt(0);
			isAfterWaitDestroyAll = true;
		}

		List<Wave> removeWaveList = new List<Wave>();

		for (int i = 0; i < waveList.Count; i++) {
			if (waveList[i].waveInfo.GetCommand() == WaveInfo.Command.WaitDestroyWave) {
				// The wait id indexes waveAttackerCount, so it is an attackerSet index.
				if (waveAttackerCount[waveList[i].waveInfo.GetWaitDestroyWaveId()] == 0) {
					removeWaveList.Add(waveList[i]);
				}
			}
		}

		foreach (Wave removeWave in removeWaveList) {
			waveList.Remove(removeWave);
		}

		InternalCreateEnemy(isUpdateTurn, false);

		// ターン終了時にも判定する
		if (isUpdateTurn && GetTargetAttackerCount() == 0) {
			InternalCreateEnemy(false, true);
		}
	}

	/// <summary>
	/// For each entrance id, finds the first list entry that is a WaitDestroyAll, a WaitDestroyWave
	/// or a wave for that entrance; a wait found first blocks that entrance. When an entry is
	/// removed, next is false, so the same entrance is scanned again in this call.
	/// </summary>
	void InternalCreateEnemy(bool isUpdateTurn, bool isFastForward)
	{
		bool next = true;
		for (int w = 1; w <= attackerCreateCounts.Length; w += next ? 1 : 0) {
			next = true;

			// 各エンタから出す敵の数をwaveList.Countから探す
			int waveListIndex = 0;
			while (waveListIndex < waveList.Count) {
				if (waveList[waveListIndex].waveInfo.GetCommand() == WaveInfo.Command.WaitDestroyAll
					|| waveList[waveListIndex].waveInfo.GetCommand() == WaveInfo.Command.WaitDestroyWave
					|| waveList[waveListIndex].waveInfo.enterId == w) {
					// DestroyAllかエンタIDが該当するかで処理
					break;
				}

				waveListIndex++;
			}
			if (waveListIndex == waveList.Count) {
				// 該当するWaveが無いので次のエンタの解析を行います
				continue;
			}

			Wave wave = waveList[waveListIndex];
			WaveInfo wd = wave.waveInfo;

			if (wd.isCommand()) {
				if (wd.GetCommand() == WaveInfo.Command.WaitFrame) {
					if (isUpdateTurn) {
						// Turns are counted only on turn-start calls.
						wave.turn++;
					}

					if (isFastForward && GetTargetAttackerCount() == 0) { // この文面が出現したら強制的にターンを更新する。
						wave.turn = wd.GetWaitTurn() + 1;
					}

					// A wait of 2 turns is removed on the third counted turn, when turn reaches 3.
					if (wave.turn > wd.GetWaitTurn()) {
						waveList.RemoveAt(waveListIndex);
						next = false;
					}
					continue;
				}

				if (wd.GetCommand() == WaveInfo.Command.WaitDestroyAll
					|| wd.GetCommand() == WaveInfo.Command.WaitDestroyWave) {
					continue;
				}
			}

			List<IVector2> positionList = grc.map.GetEnterPositions(w);
			for (int i = 0; i < positionList.Count; i++) {
				IVector2 basePosition = positionList[i];
				IVector2 retry_ungenerateArea = new IVector2(1, 1);
				// Moves one cell outward on the first matching edge, checking y before x: (3,0)
				// becomes (3,-1) and (10,4) becomes (11,4).
				if (basePosition.y <= 0) {
					basePosition.y -= 1;
				} else if (10 <= basePosition.y) { // マップのおおよそのサイズ
					basePosition.y += retry_ungenerateArea.y;
				} else if (basePosition.x <= 0) {
					basePosition.x -= retry_ungenerateArea.x;
				} else if (10 <= basePosition.x) { // マップのおおよそのサイズ
					basePosition.x += 1;
				}

				// Every remaining position is skipped once the target count passes the maximum;
				// the wave stays queued for a later call.
				if (IsTargetAttackerCountMax()) {
					continue;
				}

				waveList[waveListIndex].restCount--;
				CharacterUnit unit = gm.CreateWaveUnit((uint)wd.id, wd.level, wd.GetEnemyType(), null, e => {
					e.WaveSetUp(wd);
					e.mapPosition = Map.ToPosition(basePosition);
				});
				unit.wIndex = wave.wIndex;
				unit.enterPosition = basePosition;

				// Way 5 faces inward along x: right when entering at x <= 0, otherwise left.
				if (wd.way == 5) {
					if (basePosition.x <= 0) {
						unit.dir = new Vector2(1f, 0);
					} else {
						unit.dir = new Vector2(-1f, 0);
					}
				} else {
					unit.dir = WayToDir(wd.way);
				}

				// ドロップコイン
				if (dropCoinIndexList.Count > 0 && dropCoinIndexList[0] == attackerCreateCount) {
					unit.dropCoin = dropCoinList[0];
					dropCoinList.RemoveAt(0);
					dropCoinIndexList.RemoveAt(0);
				}

				// ドロップカード付き獣神玉
				DistributeEggs distributeEggs = mapEggs.Search((int)unit.wIndex, waveCreateCount[unit.wIndex]);
				if (distributeEggs != null) {
					unit.isDropCard = true;
				}

				// ドロップジェム
				DistributeGems distributeGems = mapGems.Search((int)unit.wIndex, waveCreateCount[unit.wIndex]);
				if (distributeGems != null) {
					unit.dropGemRarity = (DropGem.Rarity)distributeGems.rarity;
				}

				waveCreateCount[unit.wIndex]++;

				// グローバル制御用
				if (isAfterWaitDestroyAll) {
					isAfterWaitDestroyAll = false;
					waveIndex++;
				}
				attackerCreateCount++;
				attackerCreateCounts[w - 1]++;
				// The entrance counter is compared with the wave's count; reaching it resets the
				// counter and removes the wave, and the break with next false rescans this
				// entrance. A wave larger than its position count keeps spawning on later calls.
				if (attackerCreateCounts[w - 1] == waveList[waveListIndex].waveInfo.GetCount()) {
					// 指定数に達したので出したWaveデータを削除して次にいく
					attackerCreateCounts[w - 1] = 0;

					waveList.RemoveAt(waveListIndex);
					next = false;

					// このエンタにWaveはもう無いのでforを抜ける
					break;
				}
			}
		}
	}

	/// <summary>
	/// Gives only an x direction: ways 1, 4 and 7 give -1, ways 3, 6 and 9 give +1, ways 0, 2, 5
	/// and 8 give 0, and out-of-range ways give zero.
	/// </summary>
	Vector2 WayToDir(int way)
	{
		float[] dirType = {
			0f,
			-1f,
			0f,
			1f,
			-1f,
			0f,
			1f,
			-1f,
			0f,
			1f,
		};

		if (way < 0 || way >= dirType.Length) {
			return Vector2.zero;
		}

		return new Vector2(dirType[way], 0f);
	}


	//ボス関連
	public int GetBossCount()
	{
		return bossCount;
	}

	public int GetActiveBossCount()
	{
		return bossCount - bossDeadCount;
	}

	public bool IsFirstBoss()
	{
		return bossDeadCount == 0;
	}



	//マップ制御
	public bool CheckAllAttackerDestroy()
	{
		if (mapInfo.clearCond == 1) {
			if (bossDeadCount >= bossCount) {
				return true;
			}
		} else {
			if (waveList.Count == 0 && GetTargetAttackerCount() == 0) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 撃破判定がtrueの生存しているエネミーのカウント
	/// </summary>
	/// <returns>The target attacker count.</returns>
	public int GetTargetAttackerCount()
	{
		int count = 0;
		foreach (CharacterUnit emUnit in emUnits) {
			if (emUnit.isTarget) {
				count++;
			}
		}
		count += gm.GetTargetEmUnitCount();

		return count;
	}

	public bool IsTargetAttackerCountMax()
	{
		return maxTargetAttacker < GetTargetAttackerCount();
	}

	public void ReceiveEnemyIsDead(CharacterUnit enemy)
	{
		// Lowers the live count of the unit's wave, which WaitDestroyWave entries wait to reach 0.
		waveAttackerCount[enemy.wIndex]--;
		attackerDeadCount++;
		if (attackerDeadIncrement) {
			attackerDeadCountOnePhase++;
		}

		if (enemy.isBoss) {
			bossDeadCount += 1;
		}

		// サブミッション
		gm.SetMaxSubAchivement(GameConfig.SubMissionConditionType.KillEnemySynchroCount, attackerDeadCountOnePhase);
	}

	public void ReceiveEnemyIsChange(CharacterUnit enemy)
	{
		// Raises the wave's live count and, for bosses, the boss total, so CheckAllAttackerDestroy
		// waits for this unit too.
		waveAttackerCount[enemy.wIndex]++;
		if (enemy.isBoss) {
			bossCount += 1;
		}
	}

	public void ReceiveEnemyIsResurrect(CharacterUnit enemy)
	{
		waveAttackerCount[enemy.wIndex]++;
		if (enemy.isBoss) {
			bossCount += 1;
		}
	}

	public void ReceiveEnemyIsCreate(CharacterUnit enemy)
	{
		waveAttackerCount[enemy.wIndex]++;

		if (enemy.isBoss) {
			bossCount += 1;
		}
	}

	/// <summary>
	/// ボスバー等用のBossBase.Campに対応するマップオブジェクトのソートオブジェクトを得る
	/// </summary>
	public MapObjSort GetBossMapObjSort(BossBase.Camp camp)
	{
		MapObjSort sort = null;

		MapObj.Layer layer = (camp == BossBase.Camp.Foe ? MapObj.Layer.EmRear : MapObj.Layer.MyUpper);
		foreach (MapObjSort _sort in mapObjSorts) {
			if (_sort.layer == layer) {
				sort = _sort;
				break;
			}
		}

		return sort;
	}
}
