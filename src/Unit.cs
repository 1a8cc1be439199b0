/*
 * Holds one character or enemy master record and the helpers that read it, plus UnitList.Import,
 * which turns a binary unit file into a list of these records. Import reads a 16-byte header,
 * takes the row size from it, reads each row's fields in a fixed order, and then skips any extra
 * bytes so the next read lands at the start of the next row. Stat getters pick a level range from
 * paramDatas and evaluate an Exponent curve at the level relative to that range. The _mode field
 * decides whether HP, attack and defence read the league columns. Circle, language and type names
 * come from the ExternalData singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A single unit master row. Import fills it field by field, and the Get and Is helpers below only
/// read it, except mode, SetSozai3Id and Initialize.
/// </summary>
[System.Serializable]
public class Unit 
{
	//ユニットの各パラメータは、Prefabを定義してID一致で読み込むように変更
	public uint id;
	public uint sameId;
	public int imageId;						//画像関係
	public int cardImageId;
	public int iconImageId;
	/// <summary>
	/// getGrade and gradeCount count these five icon ids in order, starting with iconImageId, and
	/// stop at the first unset one, so a gap hides every later grade.
	/// </summary>
	public int iconImageId_2;
	public int iconImageId_3;
	public int iconImageId_4;
	public int iconImageId_5;
	public int cutInImageId;
	public int gashaBgImageId;
	public uint albumId;
	public int attr;
	public int attr2;						//属性１，２
	public int type;
	public int type2;
	/// <summary>
	/// type3 drives classification: CanBattle needs it below 90, 95 marks an ability-up unit, and
	/// IsMaterialUnit and IsExLimitMaterial cast it to GameConfig.CharaType.
	/// </summary>
	public int type3;
	public int	growthCharaType;					//タイプ（いらないかも）
	public int rare;						//レアリティ
	public int cost;						//コスト
	public int sex;							//性別
	/// <summary>
	/// Compared against a limit-break count by IsExLimitEnabled, and used by GetMaxLevel() with no
	/// arguments to choose the top parameter range.
	/// </summary>
	public ushort exLimitMax;					//EX解放最大
	public uint aiid;							//デフォルトAI
	public uint price;					//子ユニットでなった時の金額
	public uint	mixExp;							//合成時経験値
	public uint dropId;						//エネミー持ち物ID
	public uint dropAbilityLevel;				//敵が落とすアビリティLv
	public uint dropPlus_s;					//敵が落とす+S~
	public uint dropPlus_a;					//敵が落とす+A~
	public uint dropPlus_d;					//敵が落とす+B~
	public uint dropPlus_sp;					//敵が落とす+D~
	public uint dropLuck;					//敵が落とす運
	public uint skillId;						//スキルID
	public uint skillIdPvP;					//スキルID PvP
	public uint	sSkillId;						//必殺スキルID
	public uint sSkillIdPvP;					//必殺スキルID PvP
	public uint fieldSkillId;					//フィールドスキルID
	public uint fieldSkillIdPvP;				//フィールドスキルID PvP
	public uint buddySkillId;					//あいぼうスキル
	public uint circleNormalId;				//通常円
	public uint	autoSkillId;					//デフォルト通常スキルID
	public int standBoneId;					//待機ボーンID
	public int standbySkillId;				//待機スキルID
	public int standbySSkillId;				//待機SSスキルID
	public int attackBoneId;					//攻撃ボーンID
	public uint evoId;						//進化合成ID
	public uint sozaiId0;					//合成素材ID
	public uint sozaiId1;					//合成素材ID
	public uint sozaiId2;					//合成素材ID
	public uint sozaiId3;					//合成素材ID
	public uint sozaiId4;					//合成素材ID
	public uint evo2Id;						//第2進化合成ID
	public uint sozai2Id0;					//第2合成素材ID
	public uint sozai2Id1;					//第2合成素材ID
	public uint sozai2Id2;					//第2合成素材ID
	public uint sozai2Id3;					//第2合成素材ID
	public uint sozai2Id4;					//第2合成素材ID
	public uint boostSkillId;					//ブーストスキルID
	public uint boostSkillIdPvP;				//ブーストスキルID PvP
	public uint boostSSkillId;				//ブースト必殺スキルID
	public uint boostSSkillIdPvP;				//ブースト必殺スキルID PvP
	public uint boostFieldSkillId;			//ブーストフィールドスキルID
	public uint boostBuddySkillId;			//ブーストあいぼうスキル
	public uint charaMoveType;				//キャラの動きタイプ
	public uint detailBgImageId;				//ユニット詳細表示背景ID
	public uint degId;						//合成ID
	public uint sozai3Id0;					//合成素材ID
	public uint sozai3Id1;					//合成素材ID
	public uint sozai3Id2;					//合成素材ID
	public uint sozai3Id3;					//合成素材ID
	public uint sozai3Id4;					//合成素材ID
	public uint abilityStartLevel;			//アビリティ開始Lv
	public uint charaNameId; 					// キャラ名称番号
	/// <summary>
	/// トレンドポイント
	/// </summary>
	public int trendPoint;
	/// <summary>
	/// 追加トレンドポイント
	/// </summary>
	public int appendTrendPoint;

	public bool enabled = true;				//使用可能かどうか
	public string nameJP = "_";				//キャラクター名
	public string langId = "_";				//キャラ名言語ID
	public string name2 = "_";				//キャラ名２（カタカナ名）
	public string langId2 = "_";				//キャラ名言語ID（フリガナ）

	/// <summary>
	/// Backing field for mode. When it is League, GetHp, GetAtk and GetDef read the l_ columns
	/// instead. MemberwiseClone copies it into clones.
	/// </summary>
	GameConfig.BattleMode _mode = GameConfig.BattleMode.Normal;
	public GameConfig.BattleMode mode { get { return _mode; } set { _mode = value; } }

	//能力値
	public List<RangeUnitParamData> paramDatas = new List<RangeUnitParamData> ();

	/// <summary>
	/// These defaults only last until Import overwrites them. Import reads the three chakura values
	/// as shorts.
	/// </summary>
	public int start_chakura = 1;				//開始時チャクラ
	public int chakuraMax = 1;				//チャクラ最大増加数
	public int chakuraGaugeMax = 3;			//チャクラ最大数ここまでしか増加しない
	public uint dropUnitLevelMin = 1;			//最低保障落とされるユニットのレベル
	public uint dropUnitLevelMax = 1;			//最大保証落とされるユニットのレベル
	public uint dropSkillLevel = 1;			//落とされるスキルのレベル
	public int boneId = 1;					//ターゲットにするボーンの番号
	public int chainRate = 50;				//連携発動率
	public string criId = string.Empty;							//ボイスID
	public string attackVoice1 = string.Empty;							//攻撃ボイス
	public string attackVoice2 = string.Empty;							//攻撃ボイス2
	public string skillVoice = string.Empty;							//スキルボイス
	public string sSkillVoice = string.Empty;							//必殺スキルボイス
	public string mountEffect = string.Empty;							//背中につけるエフェクト
	public string detailTextLangId = "_";							//ユニット詳細テキスト
	/// <summary>
	/// Fixed at 10 slots. abilityCount treats the first zero as the end of the list, and both clone
	/// methods rebuild the array at length 10.
	/// </summary>
	public uint[] abilityID = new uint[10];			//アビリティＩＤ最大10
	public uint[] charaTypes = new uint[5];			// タイプ
	public uint[] connectSkills = new uint[5];		//連携スキル

	//名前最大バイト数
	public const int MaxBytesNameJP = 1536;
	public const int MaxBytesName2 = 1536;
	public const int MaxBytesLangId = 1536;

	//各バージョンバイナリ確認用定数
	//v0　設定日不明
	//V1  設定日不明
	//V2　16 AppendTrendPointを追
	//v3  38 CharaName追加
	//v4  ユニットのExLimitの多段対応による、掲載追加
	//v5  TrendPointによるトレンドごとのパーティーコスト上限追加
	//v6  ユニットに解放レベルの追加
	const int binSizeUnit_v0 	= 204;
	const int binSizeEnemy_v0 	= 78;
	const int binSizeUnit_v1  	= 204;									// UnitList.bytes内での１行のバイトサイズ（ユニット名が増えたら変更が必要
	const int binSizeEnemy_v1 	= 78;									// EnemyUnitList.bytes内での１行のバイトサイズ（ユニット名が増えたら変更が必要
	const int binSizeUnit_v2  	= 204 + 12;								// UnitList.bytes内での１行のバイトサイズ（ユニット名が増えたら変更が必要
	const int binSizeEnemy_v2 	= 79;									// EnemyUnitList.bytes内での１行のバイトサイズ（ユニット名が増えたら変更が必要
	const int binSizeUnit_v3  	= 204 + 12;								// UnitList.bytes内での１行のバイトサイズ（ユニット名が増えたら変更が必要
	const int binSizeEnemy_v3 	= 79 + 10;								// EnemyUnitList.bytes内での１行のバイトサイズ（ユニット名が増えたら変更が必要
	const int binSizeUnit_v4  	= 204 + 12 + 13;						// UnitList.bytes内での１行のバイトサイズ（ユニット名が増えたら変更が必要
	const int binSizeEnemy_v4 	= 79 + 10 + 4;							// EnemyUnitList.bytes内での１行のバイトサイズ（ユニット名が増えたら変更が必要
	const int binSizeUnit_v5  	= 204 + 12 + 13;						// UnitList.bytes内での１行のバイトサイズ（入れ替え）
	const int binSizeEnemy_v5 	= 79 + 10 + 8;							// EnemyUnitList.bytes内での１行のバイトサイズ（入れ替え）
	/// <summary>
	/// v6 rows are 239 bytes for units (204+12+13+10) and 99 bytes for enemies (79+10+8+2).
	/// </summary>
	const int binSizeUnit_v6  	= 204 + 12 + 13 + 10;					// UnitList.bytes内での１行のバイトサイズ（ユニットに解放レベルの追加）
	const int binSizeEnemy_v6 	= 79 + 10 + 8 + 2;						// EnemyUnitList.bytes内での１行のバイトサイズ（入れ替え）

	/// <summary>
	/// Returns the v0 sizes, 204 bytes for units or 78 for enemies, whatever the file's version.
	/// </summary>
	public static int GetBinSizeLegacy(bool isEnemy)
	{
		if ( isEnemy == false ) return binSizeUnit_v0;
		return binSizeEnemy_v0;
	}

	//サイズの取得
	public static int GetBinSize(bool isEnemy, int version = 6)
	{
		// With the default version of 6 this returns the current row sizes, 239 or 99.
		if ( isEnemy == false ) return GetBinSizeUnit(version);
		return GetBinSizeEnemy(version);
	}

	public static int GetBinSizeUnit(int version)
	{
		// The checks run from newest to oldest, so any version above 6 gets the v6 size and 0 or a
		// negative value gets v0. For example, version 4 fails the checks for 6 and 5 and returns
		// 229.
		if ( version >= 6 ) return binSizeUnit_v6;
		if ( version >= 5 ) return binSizeUnit_v5;
		if ( version >= 4 ) return binSizeUnit_v4;
		if ( version >= 3 )	return binSizeUnit_v3;
		if ( version >= 2 ) return binSizeUnit_v2;
		if ( version >= 1 ) return binSizeUnit_v1;
		return binSizeUnit_v0;
	}

	public static int GetBinSizeEnemy(int version)
	{
		// For example, version 3 falls through to 79 + 10 = 89 bytes.
		if ( version >= 6 ) return binSizeEnemy_v6;
		if ( version >= 5 ) return binSizeEnemy_v5;
		if ( version >= 4 ) return binSizeEnemy_v4;
		if ( version >= 3 ) return binSizeEnemy_v3;
		if ( version >= 2 ) return binSizeEnemy_v2;
		if ( version >= 1 ) return binSizeEnemy_v1;
		return binSizeEnemy_v0;
	}

	public Unit Clone()
	{
		// MemberwiseClone is shallow, so reference fields stay shared unless they are replaced
		// below. paramDatas is not replaced here, so the clone and the source use the same list.
		Unit model = (Unit)this.MemberwiseClone();
		model.abilityID = new uint[10];
		model.charaTypes = new uint[5];

		// Copies up to 10 entries and fills the rest with zero, so the clone always has 10 slots.
		// For example, a source of length 8 leaves slots 8 and 9 at zero.
		for(int i = 0; i < 10; ++i)
		{
			if(i < this.abilityID.Length)
			{
				model.abilityID[i] = this.abilityID[i];
			}
			else
			{
				model.abilityID[i] = 0;
			}
		}
		for(int i = 0; i < 5; ++i)
		{
			if(i < this.charaTypes.Length)
			{
				model.charaTypes[i] = this.charaTypes[i];
			}
			else
			{
				model.charaTypes[i] = 0;
			}
		}
		// Unlike the two fixed-size arrays above, connectSkills takes the source's length.
		model.connectSkills = new uint[this.connectSkills.Length];

		for(int i = model.connectSkills.Length - 1; i >= 0; --i)
		{
			model.connectSkills[i] = this.connectSkills[i];
		}
		model.buddySkillId = this.buddySkillId;
		model.fieldSkillId = this.fieldSkillId;
		model.skillId = this.skillId;
		model.sSkillId = this.sSkillId;

		return model;
	}

	public Unit CloneInitialize ()
	{
		Unit model = (Unit)this.MemberwiseClone ();
		// Builds a new list from each entry's Clone, so the Initialize call at the end runs on
		// these returned objects rather than on the list the source holds.
		model.paramDatas = new List<RangeUnitParamData> ();
		foreach (RangeUnitParamData paramData in this.paramDatas) {
			model.paramDatas.Add (paramData.Clone ());
		}

		model.abilityID = new uint[10];
		for (int i = 0; i < 10; ++i) {
			if (i < this.abilityID.Length) {
				model.abilityID [i] = this.abilityID [i];
			} else {
				model.abilityID [i] = 0;
			}
		}
		model.charaTypes = new uint[5];
		for (int i = 0; i < 5; ++i) {
			if (i < this.charaTypes.Length) {
				model.charaTypes [i] = this.charaTypes [i];
			} else {
				model.charaTypes [i] = 0;
			}
		}

		// Must come after the arrays and list are rebuilt, so that initialization applies to the
		// copy.
		model.Initialize ();
		return model;
	}

	/// <summary>
	/// Forwards to every parameter range. An empty list does nothing.
	/// </summary>
	public void Initialize ()
	{
		foreach (RangeUnitParamData paramData in this.paramDatas) {
			paramData.Initialize ();
		}
	}
// キャラのパワーを取得する、同一環境の場合システム向けの計算もFriend向けも同一
	// 値は切り捨て

	public static readonly int expRound = 1;
	/// <summary>
	/// Builds an Exponent from ep's S, E and P values, with maxLevel, a fixed 1, round and true,
	/// then evaluates it at level. Callers such as GetParameter pass levels counted from the start
	/// of a range.
	/// </summary>
	public static int GetPowerValue (ExponentParam ep, uint maxLevel, uint level, int round = 1)
	{
		Exponent ex = new Exponent (ep.GetS (), ep.GetE (), maxLevel, ep.GetP (), 1, round, true);
		int value = ex.GetValue (level);

		return value;
	}

	// ユニット全体の名前を取得する
	public string GetName ()
	{
		// Joins the two names with no separator, so two unread defaults give "__".
		return nameJP + name2;
	}

	// 一番上の枠を取る
	RangeUnitParamData GetLastParamData()
	{
		// On an empty list, index -1 throws ArgumentOutOfRangeException. That is caught and a
		// fresh default range is returned instead of null.
		try
		{
			return this.paramDatas[this.paramDatas.Count - 1];
		}
		catch(Exception )
		{
			return new RangeUnitParamData();
		}
	}

	// 一番上の枠を取る
	RangeUnitParamData GetParamData(uint exLimitCount)
	{
		if (this.paramDatas.Count < 1)
		{
			return new RangeUnitParamData ();
		}
		int maxExLimitCount = 0;
		if (this.paramDatas.Count > 0)
		{
			maxExLimitCount = this.paramDatas.Count - 1;
		}
		// Clamps the limit-break count to the existing ranges. With 3 ranges a count of 5 gives
		// index 2, and a count above int.MaxValue casts to a negative value and clamps to 0.
		int i = Mathf.Clamp((int)exLimitCount, 0, maxExLimitCount);
		return this.paramDatas[i];
	}

	// 一番上の枠を取る
	RangeUnitParamData GetParamData(Net.CharaData charaData)
	{
		return this.GetParamData((uint)charaData.exlimit_count);
	}

	// player側に表示が必要ない、進化前のレベル上限取得
	public uint GetMaxLevel()
	{
		// Uses the master exLimitMax, so it returns the end level of the range for the fully
		// limit-broken unit (clamped to the ranges that exist).
		return GetMaxLevel ((uint)exLimitMax);
	}

	// player側に表示が必要な、ユニットの最大レベル取得
	public uint GetMaxLevel(Net.CharaData charaData)
	{
		return GetMaxLevel((uint)charaData.exlimit_count);
	}

	// player側に表示が必要な、ユニットの最大レベル取得
	public uint GetMaxLevel(Net.PlayerData playerData)
	{
		return GetMaxLevel((uint)playerData.exlimit_count);
	}

	/// <summary>
	/// player側に表示が必要な、ユニットの最大レベル取得
	/// 共通処理用
	/// </summary>
	/// <param name="exLimitCount">Ex limit count.</param>
	public uint GetMaxLevel(uint exLimitCount)
	{
		// endLevel of the chosen range. For example, with ranges ending at 40, 60 and 80, a count
		// of 1 returns 60.
		return this.GetParamData(exLimitCount).endLevel;
	}

	RangeUnitParamData GetParameter(uint level)
	{
		// The first range in list order whose endLevel is at least level wins. With ends of 40, 60
		// and 80, level 45 selects the second range.
		RangeUnitParamData found = this.paramDatas.Find ((RangeUnitParamData paramData) => {
			return level <= paramData.endLevel;
		});
		// A level past every range falls back to the last range, or to an empty default when there
		// are no ranges.
		if (found == null)
		{
			found = this.GetLastParamData();
		}
		return found;
	}

	public int GetParameter (System.Func<RangeUnitParamData, ExponentParam> func, uint level)
	{
		RangeUnitParamData paramData = this.GetParameter (level);
		// Converts to range-relative values. For a range of 41 to 60 and level 45, the curve gets
		// maxLevel 20 and level 5.
		return GetPowerValue (func(paramData), paramData.endLevel - paramData.startLevel + 1, level - paramData.startLevel + 1);
	}

	public int GetExp (uint level)
	{
		// Exp ignores mode and always reads param.exp.
		return GetParameter ((RangeUnitParamData param) => {	return param.exp;	}, level);
	}

	public int GetHp (uint level)
	{
		return GetParameter (
			(RangeUnitParamData param) => {
				// In League mode this reads l_hp; in every other mode it reads hp. GetAtk and
				// GetDef follow the same rule.
				return _mode == GameConfig.BattleMode.League ? param.l_hp : param.hp;
			}, level);
	}

	public int GetAtk (uint level)
	{
		return GetParameter (
			(RangeUnitParamData param) => {
				return _mode == GameConfig.BattleMode.League ? param.l_atk : param.atk;
			}, level);
	}

	public int GetDef (uint level)
	{
		return GetParameter (
			(RangeUnitParamData param) => {
				return _mode == GameConfig.BattleMode.League ? param.l_def : param.def;
			},level);
	}

	public int GetDefPvP (uint level)
	{
		// Reads defPvP whatever mode is set.
		return GetParameter ((RangeUnitParamData param) => {	return param.defPvP;	}, level);
	}

	public int GetSpeed (uint level)
	{
		// Reads the league speed column l_spe in every mode.
		return GetParameter ((RangeUnitParamData param) => {	return param.l_spe;	}, level);
	}


	/// <summary>
	/// The two GetLeague methods read league columns even when mode is Normal.
	/// </summary>
	public int GetLeagueHp (uint level)
	{
		return GetParameter ((RangeUnitParamData param) => {	return param.l_hp;	}, level);
	}

	public int GetLeagueAtk (uint level)
	{
		return GetParameter ((RangeUnitParamData param) => {	return param.l_atk;	}, level);
	}
	/// <summary>
	/// ノーマルk円のIdを取得
	/// </summary>
	public uint GetRangeId()
	{
		// Takes the id from the ExternalData circle record for circleNormalId.
		return SingleObject<ExternalData>.instance.GetCircleData (circleNormalId).id;
	}

	// ノーマルk円のサイズ
	public int GetRange ()
	{
		return SingleObject<ExternalData>.instance.GetCircleData (circleNormalId).width;
	}

	// ノーマルk円の種類名
	public string GetRangeTypeName()
	{
		ExternalData ext = SingleObject<ExternalData>.instance;
		CircleData circleData = ext.GetCircleData (circleNormalId);

		// Returns "-" when there is no circle record or when type3 is 90 or above, meaning the
		// unit cannot battle.
		if (circleData != null && CanBattle)
		{
			return ext.GetLanguageData (circleData.langId);
		}
		else
		{
			return "-";
		}
	}

	// リーグ用 ノーマルk円のサイズ
	public int GetLeagueRange ()
	{
		return SingleObject<ExternalData>.instance.GetCircleData (circleNormalId).width;
	}

	// リーグ用　ノーマルk円の種類名
	public string GetLeagueRangeTypeName()
	{
		ExternalData ext = SingleObject<ExternalData>.instance;
		CircleData circleData = ext.GetCircleData (circleNormalId);

		if (circleData != null && CanBattle)
		{
			return ext.GetLanguageData (circleData.langId);
		}
		else
		{
			return "-";
		}
	}

	// リーグ用　キャラ種類名を取得
	public string GetLeagueCharaTypeName(int index)
	{
		ExternalData ext = SingleObject<ExternalData>.instance;
		// index selects one of the five charaTypes slots. The result is "-" when ExternalData has
		// no type record for that id.
		UnitTypeData d = ext.GetUnitTypeDataList (charaTypes [index]);

		if (d != null)
		{
			return ext.GetLanguageData (d.typeNameLangID);
		}
		else
		{
			return "-";
		}
	}



	#region ユニットマスクによる、全て最大になったか取得

	public bool isMixLimitStatus(Net.CharaData _charaData)
	{
		// True only when the unit is fully raised: level at the cap for the current limit-break
		// count, all ability slots unlocked, and plus_s, plus_a and luck at the rarity thresholds,
		// which use rare as an index into GameConfig. plus_sp is checked through
		// isMaxSecondaryStatus. The first check that fails returns false.
		if (_charaData.chara_level < this.GetMaxLevel((uint)_charaData.exlimit_count))
		{
			return false;
		}
		if (_charaData.ability_count < this.abilityCount)
		{
			return false;
		}
		if (_charaData.plus_s < GameConfig.rarePlusSValues[this.rare])
		{
			return false;
		}
		if (_charaData.plus_a < GameConfig.rarePlusAValues[this.rare])
		{
			return false;
		}
		if (_charaData.luck < GameConfig.rareLuckValues[this.rare])
		{
			return false;
		}
		if (this.isMaxSecondaryStatus(_charaData) == false)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Determines whether this instance is all max status the specified _charaData.
	/// </summary>
	/// <returns><c>true</c> if this instance is all max status the specified _charaData; otherwise, <c>false</c>.</returns>
	/// <param name="_charaData">Character data.</param>
	public bool isAllMaxStatus(Net.CharaData _charaData)
	{
		ExternalData ext = SingleObject<ExternalData>.instance;
		// Looks up the master unit for chara_id and uses its exLimitMax, so the level is compared
		// with the fully limit-broken cap rather than the current count. Unlike isMixLimitStatus,
		// it does not check plus_sp.
		Unit unitCompare = ext.GetUnit (_charaData.chara_id);

		if (_charaData.chara_level < this.GetMaxLevel((uint)unitCompare.exLimitMax))
		{
			return false;
		}
		if (_charaData.ability_count < this.abilityCount)
		{
			return false;
		}
		if (_charaData.plus_s < GameConfig.rarePlusSValues[this.rare])
		{
			return false;
		}
		if (_charaData.plus_a < GameConfig.rarePlusAValues[this.rare])
		{
			return false;
		}
		if (_charaData.luck < GameConfig.rareLuckValues[this.rare])
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Determines whether this instance is max secondary status the specified _charaData.
	/// </summary>
	/// <returns><c>true</c> if this instance is max secondary status the specified _charaData; otherwise, <c>false</c>.</returns>
	/// <param name="_charaData">Character data.</param>
	public bool isMaxSecondaryStatus(Net.CharaData _charaData)
	{
		// Compares plus_sp with the rarity threshold from GameConfig.rarePlusSPValues.
		if (_charaData.plus_sp < GameConfig.rarePlusSPValues[this.rare])
		{
			return false;
		}

		return true;
	}
	#endregion

	//-----------------------------------
	// マテリアル型判定
	//-----------------------------------

	// バトルユニットかどうか
	public bool IsBattleUnit()
	{
		// A unit counts as a battle unit unless it is an ExLimit material or one of the material
		// types listed in IsMaterialUnit.
		return !(IsExLimitMaterial() || IsMaterialUnit());
	}

	// EX解放素材(マイユニットにも表示しない)
	public bool IsExLimitMaterial()
	{
		GameConfig.CharaType t = (GameConfig.CharaType)type3;
		return (t == GameConfig.CharaType.ExLimit);
	}

	// 素材専用ユニットかどうか
	public bool IsMaterialUnit()
	{
		GameConfig.CharaType t = (GameConfig.CharaType)type3;
		// Seven material types return true. ExLimit returns false here because IsExLimitMaterial
		// reports it on its own.
		switch(t){
		case GameConfig.CharaType.Mix:
		case GameConfig.CharaType.Evolve:
		case GameConfig.CharaType.Coin:
		case GameConfig.CharaType.Plus:
		case GameConfig.CharaType.AbilityUp:
		case GameConfig.CharaType.GrowthCharaType:
		case GameConfig.CharaType.LuckUp:
			return true;
		case GameConfig.CharaType.ExLimit:
			return false;
		default:
			return false;
		}
	}

	// スキルを使用するユニットかどうか
	public bool IsUseSkill()
	{
		// A skill id of 0 means the unit has no skill. IsUseSSkill applies the same rule to
		// sSkillId.
		return (this.skillId != 0);
	}

	// 必殺スキルを使用するユニットかどうか
	public bool IsUseSSkill()
	{
		return (this.sSkillId != 0);
	}

	// 譲渡の際、金貨がいくつになるか
	public uint GetPrice(Net.CharaData unitData)
	{
		// The gold value scales with level. For example, a price of 10 at chara_level 30 gives
		// 300.
		return this.price * unitData.chara_level;
	}

	public bool IsExLimitEnabled(Net.CharaData unitData)
	{
		return IsExLimitEnabled(unitData.exlimit_count);
	}

	public bool IsExLimitEnabled()
	{
		return IsExLimitEnabled((ushort)0);
	}

	bool IsExLimitEnabled(ushort exlimit_count)
	{
		// The comparison is strict. With exLimitMax 2, counts 0 and 1 can still limit-break and
		// count 2 cannot.
		return (exLimitMax > exlimit_count);
	}

	// 進化可能かどうか
	public bool IsEvoEnabled
	{
		get
		{
			return IsEvoMixEnabled;
		}
	}

	// 第2進化可能かどうか
	public bool IsEvo2Enabled
	{
		get
		{
			return IsEvo2MixEnabled;
		}
	}

	// デガルタ可能かどうか
	public bool IsDegEnabled
	{
		get
		{
			return IsDegMixEnabled;
		}
	}

	// 進化合成可能かどうか
	public bool IsEvoMixEnabled
	{
		get
		{
			// Needs both a target id and a first material. Evo2 and Deg follow the same pattern
			// with their own fields, and the IsEvo, IsEvo2 and IsDeg properties just forward to
			// these.
			return this.evoId > 0 && this.sozaiId0 != 0;
		}
	}

	// 第2進化合成可能かどうか
	public bool IsEvo2MixEnabled
	{
		get
		{
			return this.evo2Id > 0 && this.sozai2Id0 != 0;
		}
	}

	// デガルタ合成可能かどうか
	public bool IsDegMixEnabled
	{
		get
		{
			return this.degId > 0 && this.sozai3Id0 != 0;
		}
	}

	// 特殊合成可能かどうか
	public bool IsSpecialMixEnabled
	{
		get
		{
			// Any positive growthCharaType enables special fusion.
			return this.growthCharaType > 0;
		}
	}

	public bool CanBattle
	{
		get
		{
			return _CanBattle (this.type3);
		}
	}

	public static bool _CanBattle(int type3)
	{
		// Static so it can be checked with a raw type3 value without building a Unit.
		return type3 < 90;
	}

	public bool IsAbilityUpUnit(uint _growthCharaAlbumId = 0)
	{
		// A matching albumId returns true before type3 is checked.
		if (_growthCharaAlbumId == albumId) {
			return true;
		}
		return _IsAbilityUpUnit(type3);
	}

	public static bool _IsAbilityUpUnit(int type3)
	{
		return type3 == 95;
	}

	public uint GetSozaiUnitId(int index)
	{
		// Indexes 1 to 4 map to their own slots. Any other index, including 0 and negative values,
		// returns sozaiId0, whereas GetSozaiId returns 0 for those.
		switch (index)
		{
			case 1:	return sozaiId1;
			case 2:	return sozaiId2;
			case 3:	return sozaiId3;
			case 4:	return sozaiId4;
		}
		return sozaiId0;
	}

	public uint[] GetRecipe()
	{
		List<uint> l = new List<uint> ();
		// Collects the five material slots in index order through GetSozaiUnitId.
		for (int i = 0; i < 5; ++i)
		{
			uint recipeUnitId = GetSozaiUnitId (i);

			if (0 <= recipeUnitId)
			{
				l.Add (recipeUnitId);
			}
		}

		return l.ToArray ();
	}

	public uint GetSozai2UnitId(int index)
	{
		switch (index)
		{
			case 1:	return sozai2Id1;
			case 2:	return sozai2Id2;
			case 3:	return sozai2Id3;
			case 4:	return sozai2Id4;
		}
		return sozai2Id0;
	}

	public uint[] GetRecipe2()
	{
		List<uint> l = new List<uint> ();
		for (int i = 0; i < 5; ++i)
		{
			uint recipeUnitId = GetSozai2UnitId (i);

			if (0 <= recipeUnitId)
			{
				l.Add (recipeUnitId);
			}
		}

		return l.ToArray ();
	}

	public uint GetExLimitSozaiUnitId(Net.CharaData charaData, int index)
	{
		// Reads the material slot from the range chosen by the clamped exlimit_count, so each
		// limit-break stage has its own recipe.
		return this.GetParamData (charaData).GetSozai (index);
	}

	public uint[] GetExLimitRecipe(Net.CharaData charaData)
	{
		return this.GetParamData (charaData).GetRecipes();
	}

	public uint abilityCount
	{
		get
		{
			// Counts the slots before the first zero. For example, {5, 7, 0, 9, …} gives 2, and a
			// list with no zero gives 10.
			for (int i = 0; i < abilityID.Length; ++i)
			{
				if (abilityID [i] == 0) return (uint)i;
			}
			return (uint)abilityID.Length;
		}
	}
			
	// コスト
	public int GetCost()
	{
		return this.cost;
	}

	public int getGrade
	{
		get
		{
			// The first icon id below 1 ends the count. With the first two set and the third at 0
			// the grade is 2.
			if (this.iconImageId < 1) return 0;
			if (this.iconImageId_2 < 1) return 1;
			if (this.iconImageId_3 < 1) return 2;
			if (this.iconImageId_4 < 1) return 3;
			if (this.iconImageId_5 < 1) return 4;
			return 5;
		}
	}

	public int GetIconImageId(ushort _grade)
	{
		// Grades 0 and 1 both use iconImageId, grade n from 2 to 5 uses iconImageId_n, and any
		// other grade falls back to iconImageId.
		switch(_grade){
		case 0:
			return	this.iconImageId;
		case 1:
			return	this.iconImageId;
		case 2:
			return	this.iconImageId_2;
		case 3:
			return	this.iconImageId_3;
		case 4:
			return	this.iconImageId_4;
		case 5:
			return	this.iconImageId_5;
		default:
			return	this.iconImageId;
		}
	}


	// アビリティ分のコスト
	public int GetCostWithAbility(Net.CharaUnitData charaData)
	{
		return GetCostWithAbility (charaData.ability_count);
	}

	// アビリティ分のコスト
	public int GetCostWithAbility(uint abilityLevel)
	{
		ExternalData ext = SingleObject<ExternalData>.instance;
		int[] rates = ext.playerParamInfo.abiCostDownRate;
		// A null table gives no discount. Otherwise the index is capped at the table's last entry,
		// so with 4 entries, level 7 reads rates[3].
		int abiCostDownRate = rates == null ? 0 : rates[(int)Mathf.Min((float)abilityLevel, (float)(rates.Length - 1))];
		return GetCostWithAbility (abilityLevel, abiCostDownRate);
	}

	// アビリティが最大かどうか
	public bool isAbilityLevelMax(uint _ability_count)
	{
		// True once the count reaches the unit's number of ability slots.
		return _ability_count >= abilityCount;
	}

	// アビリティ分のコスト
	int GetCostWithAbility(uint abilityLevel, int abiCostDownRate)
	{
		// A cost of zero or below returns 0 before any discount is applied.
		if (this.cost <= 0) return 0;

		int tmpCost = this.cost;

		abilityLevel = (uint)Mathf.Min (abilityLevel, abilityCount);

		// The discount is floored. Cost 20 at rate 25 gives 5 and a cost of 15, while cost 3 at
		// rate 90 gives floor(2.7) = 2 and a cost of 1. Max(1, …) keeps the cost at 1 or more even
		// at rate 100.
		int calcVal = Mathf.FloorToInt((this.cost * abiCostDownRate)/100.0f);
		tmpCost -= calcVal;
		tmpCost = Mathf.Max (1, tmpCost);

		return tmpCost;
	}

	public static Color GetFavoriteColor(int frame)
	{
		// The low 6 bits set the hue, so colours repeat every 64 frames. For example, frame 70
		// keeps 6 and gives hue 0.09375, at half saturation and full value.
		return new Utility.Hsv((frame & 0x3f) / 64f, 0.5f, 1f).ToColor();
	}
	// ExLimitの素材をGetしたときの返値が変わるため、まとめる
	public uint GetSozaiId(int no)
	{
		// An index outside 0 to 4 returns 0, unlike GetSozaiUnitId.
		switch (no) {
		case 0: return sozaiId0;
		case 1: return sozaiId1;
		case 2: return sozaiId2;
		case 3: return sozaiId3;
		case 4: return sozaiId4;
		}
		return 0;
	}

	public uint[] GetRecipe3()
	{
		List<uint> l = new List<uint> ();
		for (int i = 0; i < 5; ++i)
		{
			uint recipeUnitId = GetSozai3UnitId (i);

			if (0 <= recipeUnitId)
			{
				l.Add (recipeUnitId);
			}
		}

		return l.ToArray ();
	}

	public uint GetSozai2Id(int no)
	{
		switch (no) {
		case 0: return sozai2Id0;
		case 1: return sozai2Id1;
		case 2: return sozai2Id2;
		case 3: return sozai2Id3;
		case 4: return sozai2Id4;
		}
		return 0;
	}

	/// <summary>
	/// An index outside 0 to 4 changes nothing.
	/// </summary>
	public void SetSozai3Id(int no,uint id)
	{
		switch (no) {
		case 0: sozai3Id0 = id;	break;
		case 1:	sozai3Id1 = id;	break;
		case 2:	sozai3Id2 = id; break;
		case 3:	sozai3Id3 = id; break;
		case 4:	sozai3Id4 = id; break;
		}
	}

	public uint GetSozai3Id(int no)
	{
		switch (no) {
		case 0: return sozai3Id0;
		case 1: return sozai3Id1;
		case 2: return sozai3Id2;
		case 3: return sozai3Id3;
		case 4: return sozai3Id4;
		}
		return 0;
	}

	public static class ID
	{
		public static bool IsTestUnit(uint id)
		{
			// テストユニットは500000番以降
			return id >= 500000;
		}
	}

	public uint charaTypeCount {
		get {
			// Same first-zero rule as abilityCount, applied to the five type slots.
			for (int i = 0; i < charaTypes.Length; ++i) {
				if (charaTypes [i] == 0)
					return (uint)i;
			}
			return (uint)charaTypes.Length;
		}
	}

	public uint connectSkillCount {
		get {
			for (int i = 0; i < connectSkills.Length; ++i) {
				if (connectSkills [i] == 0)
					return (uint)i;
			}
			return (uint)connectSkills.Length;
		}
	}

	public int gradeCount {
		get {
			// Unlike getGrade, this stops only at an id that is exactly zero, so the two differ
			// when an icon id is negative.
			int[] ids = {
				iconImageId,
				iconImageId_2,
				iconImageId_3,
				iconImageId_4,
				iconImageId_5,
			};

			for (int i = 0; i < ids.Length; ++i) {
				if (ids [i] == 0)
					return i;
			}
			return ids.Length;
		}
	}

	public uint GetSozai3UnitId(int index)
	{
		switch (index)
		{
		case 1:	return sozai3Id1;
		case 2:	return sozai3Id2;
		case 3:	return sozai3Id3;
		case 4:	return sozai3Id4;
		}
		return sozai3Id0;
	}

	public int GetTotalTrendPoint()
	{
		return this.trendPoint + this.appendTrendPoint;
	}
}

//ユニットリストクラス
//バイナリ出力を想定しております。
//Unitクラスを100Kかける4000人分の要領を持つには劣りすぎる模様。
[System.Serializable]
public class UnitList : MonoBehaviour
{
	public const int Magic = 0x75757575;		//'uuuu'
	/// <summary>
	/// Matches the v6 row sizes that Unit.GetBinSize returns by default.
	/// </summary>
	public const int MyVersion = 6;
	
	/// <summary>
	/// Serialized on this MonoBehaviour, so the list is stored with the prefab asset at the paths
	/// below.
	/// </summary>
	public List< Unit > units = new List< Unit > ();

	public static string GetAssetPathUnit()
	{
		return "Assets/SourceResources/UnitData/UnitList.prefab";
	}
	public static string GetAssetPathEnemy()
	{
		return "Assets/SourceResources/UnitData/EnemyUnitList.prefab";
	}

	public static string GetImportAssetPathUnit(string _language)
	{
		return string.Format ("Assets/ImportAssets/Language/{0}/UnitData/UnitList.bytes", _language);
	}
	
	public static string GetImportAssetPathEnemy(string _language)
	{
		return string.Format ("Assets/ImportAssets/Language/{0}/UnitData/EnemyUnitList.bytes", _language);
	}

	public static string GetBinNameUnit()
	{
		return "&UnitDataBin/UnitList";
	}
	public static string GetBinNameEnemy()
	{
		return "&UnitDataBin/EnemyUnitList";
	}

	//ヘッダ
	class BinaryHeader
	{
		/// <summary>
		/// Four ints, 16 bytes in all, which matches bytesCount in Import.
		/// </summary>
		public int magic;			//MagicWord
		public int version;			//バージョン
		public int normalLineSize;		//ユニット行のサイズ
		public int enemyLineSize;		//エネミー行のサイズ
	}
	
	/// <summary>
	/// Parses the header, then reads rows of lineSize bytes until the data is used up, building one
	/// Unit per row.
	/// </summary>
	public static List< Unit > Import(byte[] trans, bool isEnemy)
	{
		BinDataImport bin = new BinDataImport (trans);
		UnitList.BinaryHeader header = new UnitList.BinaryHeader ();
		
		//ヘッダの読み込み
		header.magic = bin.GetInt();			//マジックの取得
		header.version = bin.GetInt ();		//バージョンの取得
		header.normalLineSize = bin.GetInt ();	//ユニットの行バイトサイズ
		header.enemyLineSize = bin.GetInt ();	//エネミーの行バイトサイズ
		// The row size comes from the file's own header rather than from GetBinSize, so the same
		// reader steps correctly over rows of older or newer sizes.
		int lineSize = isEnemy ? header.enemyLineSize : header.normalLineSize;
		const int bytesCount = 16;
		
		// Integer division drops a trailing partial row. For example, 16 + 3 × 239 = 733 bytes
		// gives 3 rows.
		int dataCount = (trans.Length - bytesCount) / lineSize;
		
		List< Unit > dataList = new List< Unit > ();						//ゲーム内で作成するリストのポインタ
		try
		{
			for (int i = 0; i < dataCount; i++)
			{
				Unit data = new Unit();

				// Records where the row starts so the end-of-row skip can work out how much was
				// read.
				int curPos = bin.p;
				//1行にここらへんの引数が
				data.id = bin.GetUInt();
				data.sameId = bin.GetUInt();
				data.imageId = bin.GetInt();
				data.cardImageId = bin.GetInt();
				data.iconImageId = bin.GetInt();			
				data.cutInImageId = bin.GetInt();
				data.gashaBgImageId = bin.GetInt();
				data.albumId = bin.GetUInt();
				data.boneId = bin.GetInt();
				data.standBoneId = bin.GetInt();
				data.standbySkillId = bin.GetInt();
				data.standbySSkillId = bin.GetInt();
				data.attackBoneId = bin.GetInt();
				data.chainRate = bin.GetInt();
				data.criId = bin.GetLenString(40);
				data.attackVoice1 = bin.GetLenString(40);
				data.attackVoice2 = bin.GetLenString(40);
				data.skillVoice = bin.GetLenString(40);
				data.sSkillVoice = bin.GetLenString(40);
				data.mountEffect = bin.GetLenString(40);
				data.nameJP = bin.GetLenString(Unit.MaxBytesNameJP);
				data.langId = bin.GetLenString(Unit.MaxBytesLangId);
				data.name2 = bin.GetLenString(Unit.MaxBytesName2);
				data.langId2 = bin.GetLenString(Unit.MaxBytesLangId);
				data.attr = bin.GetInt();
				data.attr2 = bin.GetInt();
				data.type = bin.GetInt();
				data.type2 = bin.GetInt();
				data.type3 = bin.GetInt();
				data.rare = bin.GetInt();
				data.cost = bin.GetInt();
				data.sex = bin.GetInt();
				data.start_chakura = bin.GetShort();
				data.chakuraMax = bin.GetShort();
				data.chakuraGaugeMax = bin.GetShort();
				data.exLimitMax = (ushort)bin.GetUShort();
				data.fieldSkillId = bin.GetUInt();
				data.fieldSkillIdPvP = bin.GetUInt();
				data.buddySkillId = bin.GetUInt();
				data.circleNormalId = bin.GetUInt();
				data.skillId = bin.GetUInt();
				data.skillIdPvP = bin.GetUInt();
				data.sSkillId = bin.GetUInt();
				data.sSkillIdPvP = bin.GetUInt();
				data.autoSkillId = bin.GetUInt();
				data.abilityStartLevel = bin.GetUInt();
				data.abilityID[0] = bin.GetUInt();
				data.abilityID[1] = bin.GetUInt();
				data.abilityID[2] = bin.GetUInt();
				data.abilityID[3] = bin.GetUInt();			
				data.abilityID[4] = bin.GetUInt();			
				data.abilityID[5] = bin.GetUInt();			
				data.abilityID[6] = bin.GetUInt();			
				data.abilityID[7] = bin.GetUInt();			
				data.abilityID[8] = bin.GetUInt();			
				data.abilityID[9] = bin.GetUInt();			
				data.dropId = bin.GetUInt();
				data.dropUnitLevelMin =bin.GetUInt();
				data.dropUnitLevelMax =bin.GetUInt();
				data.dropSkillLevel = bin.GetUInt();
				data.dropAbilityLevel = bin.GetUInt();
				data.dropPlus_s = bin.GetUInt();
				data.dropPlus_a = bin.GetUInt();
				data.dropPlus_d = bin.GetUInt();
				data.dropLuck = bin.GetUInt();
				data.aiid = bin.GetUInt();
				data.evoId = bin.GetUInt();				
				data.sozaiId0 = bin.GetUInt();				
				data.sozaiId1 = bin.GetUInt();				
				data.sozaiId2 = bin.GetUInt();				
				data.sozaiId3 = bin.GetUInt();				
				data.sozaiId4 = bin.GetUInt();				
				data.evo2Id = bin.GetUInt();				
				data.sozai2Id0 = bin.GetUInt();
				data.sozai2Id1 = bin.GetUInt();
				data.sozai2Id2 = bin.GetUInt();
				data.sozai2Id3 = bin.GetUInt();
				data.sozai2Id4 = bin.GetUInt();
				data.degId = bin.GetUInt();
				data.sozai3Id0 = bin.GetUInt();
				data.sozai3Id1 = bin.GetUInt();
				data.sozai3Id2 = bin.GetUInt();
				data.sozai3Id3 = bin.GetUInt();
				data.sozai3Id4 = bin.GetUInt();
				data.price = bin.GetUInt();				
				data.mixExp = bin.GetUInt();				
				data.boostSkillId = bin.GetUInt();
				data.boostSkillIdPvP = bin.GetUInt();
				data.boostSSkillId = bin.GetUInt();
				data.boostSSkillIdPvP = bin.GetUInt();
				data.boostFieldSkillId = bin.GetUInt();
				data.boostBuddySkillId = bin.GetUInt();
				data.charaMoveType = bin.GetUInt();
				data.detailBgImageId = bin.GetUInt();
				data.charaTypes[0] = bin.GetUInt();
				data.charaTypes[1] = bin.GetUInt();
				data.charaTypes[2] = bin.GetUInt();
				data.charaTypes[3] = bin.GetUInt();
				data.charaTypes[4] = bin.GetUInt();
				data.dropPlus_sp = bin.GetUInt();
				data.connectSkills[0] = bin.GetUInt();
				data.connectSkills[1] = bin.GetUInt();
				data.connectSkills[2] = bin.GetUInt();
				data.connectSkills[3] = bin.GetUInt();
				data.connectSkills[4] = bin.GetUInt();
				data.charaNameId = bin.GetUInt();
				data.trendPoint = bin.GetInt();
				data.appendTrendPoint = bin.GetInt();

				// 残り
				curPos = bin.p - curPos;
				// curPos now holds the bytes this row has consumed. Advancing by lineSize minus
				// that lands on the next row and skips any columns this reader does not parse.
				bin.p = bin.p + lineSize - curPos;

				// A row is added only after every field read succeeds. If a read throws, the empty
				// catch ends the loop and the rows parsed so far are returned.
				dataList.Add(data);
			}
		}
		catch(Exception)
		{
		}
		return dataList;
	}
}

public class UnitAddParam
{
}
