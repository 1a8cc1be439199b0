/*
 * Defines the data holders that ExternalData uses for sprite name lists, achievement entries,
 * character mix results, campaigns, character selection and special-bonus (tokkou) parameters.
 * Most of them copy fields from Net records in their constructors and add small derived values:
 * campaign multipliers, stat differences, and availability checks. AchievementMasterOpenData joins
 * a server record with the matching entry in ExternalData.instance.achievementsDataList when it is
 * constructed. TokkouParam keeps one value array per TokkouType, and TokkouInfoWithDate and
 * TokkouStageInChara attach it to an end date and a stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//==============================
//外部ファイル参照用クラス
//==============================
public partial class ExternalData : SingleObject<ExternalData>
{
	public class SpriteFileList
	{
		private ResourceManager.SpriteTextType type;
		private List<string> cacheList;
		public SpriteFileList(ResourceManager.SpriteTextType type)
		{
			this.type = type;
		}
		/// <summary>
		/// Loads and splits the sprite text only on the first call and returns the same cached list
		/// after that. Splitting on '\n' and '\r' separately keeps empty entries, so "a\r\nb" gives
		/// "a", "", "b".
		/// </summary>
		public List<string> GetList()
		{
			if (this.cacheList == null)
			{
				string spriteText = ExternalData.instance.rm.LoadSpriteText(this.type);
				this.cacheList = new List<string>(spriteText.Split(new char[] { '\n', '\r' }));
			}
			
			return this.cacheList;
		}
		/// <summary>
		/// After this, the next GetList call loads the text from the ResourceManager again.
		/// </summary>
		public void CacheClear()
		{
			this.cacheList = null;
		}
	}

	public class EventDemoInfo
	{
		public UInt32				demoId;
		public TransitParam			param;

		public EventDemoInfo()
		{
		}
	}

	//int型の生成を施行
	static int kfs(uint val)
	{
		// Casts without a range check. In the default unchecked context, values above int.MaxValue
		// wrap to negative numbers, so 4294967295 becomes -1.
		return (int)val;
	}

	public class CharaIdSorter : IComparer<TokkouInfoWithDate>
	{
		public int Compare(TokkouInfoWithDate a, TokkouInfoWithDate b)
		{
			// Sorts in descending order by unit id because a and b are swapped. For a.id 3 and
			// b.id 5, 5.CompareTo(3) is 1, so a is placed after b.
			return b.unit.id.CompareTo(a.unit.id);    // 降順
		}
	}


	/*
	　合成情報のクラス
	*/
	public class MixResultData
	{
		//合成前のキャラのステータス
		public Net.CharaData oldCharaData { get ;private set;}

		// 合成後のキャラのステータス
		public Net.CharaData newCharaData{ get ;private set; }

		public MixResultData()
		{
			oldCharaData = new Net.CharaData();
			newCharaData = new Net.CharaData();
		}

		public void SetCharaData(Net.CharaData _oldCharaData, Net.CharaData _newCharaData)
		{
			oldCharaData = _oldCharaData;
			newCharaData = _newCharaData;
		}

		public void UpdateStatusData()
		{
			// Rebuilds the "before" data from the current "after" data, so later differences are
			// measured from this point.
			oldCharaData = new Net.CharaData(newCharaData);
		}

		public uint GetAbilityDiff()
		{
			// The fields are unsigned, so a drop would wrap around to a huge value. Any decrease
			// or no change returns 0; for example, 5 abilities going down to 3 gives 0.
			if (newCharaData.ability_count <= oldCharaData.ability_count)
			{
				return 0;
			}
			
			return newCharaData.ability_count - oldCharaData.ability_count;
		}

		public uint GetLevelDiff()
		{
			// For example, level 10 to 14 gives 4, and level 10 to 8 gives 0 rather than an
			// underflowed uint.
			if (newCharaData.chara_level <= oldCharaData.chara_level)
			{
				return 0;
			}

			return newCharaData.chara_level - oldCharaData.chara_level;
		}
		public uint GetLuckDiff ()
		{
			if (newCharaData.luck <= oldCharaData.luck)
			{
				return 0;
			}
			return newCharaData.luck - oldCharaData.luck;
		}

		public bool GetMaxLuckAchievement()
		{
			// True only when luck changed in this mix and reached 99 or more. 98 to 99 gives true,
			// but 99 to 99 gives false, so a maximum that was already reached is not reported
			// again.
			if (oldCharaData.luck != newCharaData.luck && newCharaData.luck >= 99)
			{
				return true;
			}
			return false;
		}
	}

	/*
	   タイトル実績データ (シノビ実績機能)
	   */
	public class AchievementMasterOpenData
	{
		// registMonthAchievementのstage_descに返ってくるSqlMasterやクライアントリストと紐づいているデータ
		private Net.AchievementOpenData openData;
		// 外部リストから該当するデータがあれば参照する
		private ShinobiAchievementsData settingData;
		/// <summary>
		/// Shortcut to the singleton, used for the list lookup and the date check.
		/// </summary>
		public ExternalData ed
		{
			get { return ExternalData.instance; }
		}

		public AchievementMasterOpenData(Net.AchievementOpenData _openData)
		{
			// Looks up the client-side entry once, by achievement_id, against the id field of
			// achievementsDataList. When there is no match, settingData stays null, and the
			// getters below fall back to 0, false or a default DateTime.
			openData = _openData;
			// 事前チェック 外部リストとクライアント側で紐づける
			var data = ed.achievementsDataList.Find(p => p.id == openData.achievement_id);
			if (data != null)
			{
				settingData = data;
			}
			else
			{
				settingData = null;
			}
		}
		public int id
		{
			get
			{
				if (settingData != null)
				{
					return settingData.id;
				}
				return 0;
			}
		}
		public UInt32 openId
		{
			get
			{
				if (settingData != null)
				{
					return (UInt32)settingData.openId;
				}
				return 0;
			}
		}
		public UInt32 achievementOpenId
		{
			get
			{
				if (openData != null)
				{
					return openData.achievement_open_id;
				}
				return 0;
			}
		}
		public DateTime opDate
		{
			get
			{
				if (openData != null)
				{
					return openData.op_date;
				}
				return new DateTime();
			}
		}
		public DateTime edDate
		{
			get
			{
				if (openData != null)
				{
					return openData.ed_date;
				}
				return new DateTime();
			}
		}
		public bool isOverRank
		{
			get
			{
				if (settingData != null)
				{
					return settingData.isOverRank;
				}
				return false;
			}
		}
		public int category
		{
			get
			{
				if (settingData != null)
				{
					return settingData.category;
				}
				return 0;
			}
		}

		// データの検証が行えたかどうか - テーブルの実績データとクライアント側の参照データがあるかどうか
		public bool isSettingData
		{
			get
			{
				// Requires both that a client-side entry was found and that it is enabled. An
				// entry whose enabled value is 0 or less counts as missing.
				return settingData != null && settingData.enabled > 0;
			}
		}

		// 期限が合致したデータリストの参照
		public bool isRelease
		{
			get
			{
				// Passes the server open and end dates to ExternalData.IsOpenDateTime, so this
				// value is computed again on every read.
				return ed.IsOpenDateTime(openData.op_date,openData.ed_date);
			}
		}

		public ShinobiAchievementsData getSettingData
		{
			get
			{
				return settingData;
			}
		}
	}
	// スマート実績の管理用クラス
	public class AchievementProgress
	{
		// 実績のカテゴリ
		public int category;
		// 到達するべき状態
		public int max;
		// 現在の状態 
		public int now;
		// 実績のテーブル参照id
		public uint id;
		// 実績獲得状態 進行中=2 完了･報酬獲得待ち=3 完了・報酬獲得済み=4
		public int state;

		// 実績達成報酬受け取りの状態を調べる
		public bool isGetReward { get; set; }
		
		// 未達成:none-progressState 以外
		public enum progressState
		{
			/// <summary>
			/// none is 0, so the constructor's state value is outside the 2 to 4 range that the
			/// state field's comment describes.
			/// </summary>
			none = 0, before , ongoing , complete
		}

		// 実績達成による報酬受け取り可能の状態を調べる
		public bool isAllcomplete
		{
			// A new instance has now and max both at 0, but its state is 0, so this reads false
			// until state becomes 3.
			get
			{
				return now == max && state == 3;
			}
		}

		// 実績達成による報酬が完了しているか
		public bool isAllcompleteAndGetRewards
		{
			get
			{
				return now == max && state == 3 && isGetReward;
			}
		}

		/// <summary>
		/// Only category is taken from the caller. now and id keep their default of 0 until they
		/// are set from outside.
		/// </summary>
		public AchievementProgress(int _ctegory)
		{
			category = _ctegory;
			max = 0;
			state = (int)progressState.none;
			isGetReward = false;
		}
	}

	/// <summary>
	/// correction is the multiplier for a campaign. Each subclass fills it from its Net record in
	/// its own way.
	/// </summary>
	public class CampaignDataBase
	{
		public UInt16                                   campaignType;
		public float                                    correction;
		public DateTime                                 op_date;
		public DateTime                                 ed_date;
	}

	public class MissionCampaignData : CampaignDataBase
	{
		public string[]                                 missionList;
		public string[]                                 subcategory_list;

		/// <summary>
		/// Builds a campaign for the stage ids in a comma-separated list. subcategory_list is set
		/// to a single "0".
		/// </summary>
		public MissionCampaignData(Net.MissionCampData _missionCampData)
		{
			campaignType = _missionCampData.camp_mission_type;
			missionList = _missionCampData.mission_stage_id_list.Split(',');
			subcategory_list = new string[] { "0" };
			op_date = _missionCampData.op_date;
			ed_date = _missionCampData.ed_date;

			switch ((GameConfig.MissionCampaignType)campaignType)
			{
			case GameConfig.MissionCampaignType.StaminaHalfCampaign:
				correction = 0.5f;
				break;
			default:
				// The server sends the correction in thousandths, so 1500 becomes 1.5f. A
				// stamina-half campaign ignores the sent value and always uses 0.5f.
				correction = _missionCampData.correction / 1000.0f;
				break;
			}
		}

		/// <summary>
		/// Same as the stage form, but the subcategories come from the comma-separated list and
		/// missionList is set to a single "0".
		/// </summary>
		public MissionCampaignData(Net.MissionCampSubCategoryData _missionCampSubCategoryData)
		{
			campaignType = _missionCampSubCategoryData.camp_mission_type;
			missionList = new string[] { "0" };
			subcategory_list = _missionCampSubCategoryData.subcategory_list.Split(',');
			op_date = _missionCampSubCategoryData.op_date;
			ed_date = _missionCampSubCategoryData.ed_date;

			switch ((GameConfig.MissionCampaignType)campaignType)
			{
			case GameConfig.MissionCampaignType.StaminaHalfCampaign:
				correction = 0.5f;
				break;
			default:
				correction = _missionCampSubCategoryData.correction / 1000.0f;
				break;
			}
		}
	}

	public class GrowthCampaignData : CampaignDataBase
	{
		public GrowthCampaignData(Net.GrowthCampData _growthCampData)
		{
			campaignType = _growthCampData.camp_growth_type;
			// Unlike the other campaigns, this value is copied as it is, without dividing by 1000.
			correction = _growthCampData.correction;
			op_date = _growthCampData.op_date;
			ed_date = _growthCampData.ed_date;
		}
	}

	public class PvPCampaignData : CampaignDataBase
	{
		public PvPCampaignData(Net.PvPCampData _pvpCampData)
		{
			campaignType = _pvpCampData.camp_pvp_type;
			op_date = _pvpCampData.op_date;
			ed_date = _pvpCampData.ed_date;

			// Only a point campaign sets correction, as thousandths. For any other type,
			// correction keeps its default of 0.
			switch ((GameConfig.PvPCampaignType)campaignType)
			{
				case GameConfig.PvPCampaignType.GetPointCampaign:
				{
					correction = _pvpCampData.correction / 1000.0f;
				} break;
			}
		}
	}

	public class RtPvP2CampaignData : CampaignDataBase
	{
		public string weeks;
		public string hours;

		public RtPvP2CampaignData(Net.RtPvP2CampData _rtpvp2CampData)
		{
			campaignType = _rtpvp2CampData.camp_rtpvp2_type;
			op_date = _rtpvp2CampData.op_date;
			ed_date = _rtpvp2CampData.ed_date;
			weeks = _rtpvp2CampData.weeks;
			hours = _rtpvp2CampData.hours;

			// The four listed types convert the sent correction from thousandths. Any other type
			// leaves correction at 0. weeks and hours are kept as the raw strings.
			switch ((GameConfig.RtPvP2CampaignType)campaignType)
			{
				case GameConfig.RtPvP2CampaignType.GetTitlePointCampaign:
				case GameConfig.RtPvP2CampaignType.GetRankPointCampaign:
				case GameConfig.RtPvP2CampaignType.GetSpecialGemCampaign:
				case GameConfig.RtPvP2CampaignType.GetPlayerExpCampaign:
				{
					correction = _rtpvp2CampData.correction / 1000.0f;
				} break;
			}
		}
	}

	public class GrowthCampaignObject
	{
		public Color color;
		public string label;
	}

	[Serializable]
	public class SelectUICharaData
	{
		// 置き換え後のキャラID
		public uint chara_id;
		// 置き換え後のキャラタイプ
		public uint chara_type;
		// 置き換え後のキャラ数
		public uint num;
		// 置き換え後のキャラNO (固有キャラ)
		public ulong chara_no;
		// 置き換え前のサーバロケーションId
		public int location_id;

		public SelectUICharaData(uint _chara_id, uint _chara_type, uint _num)
		{
			chara_id = _chara_id;
			chara_type = _chara_type;
			num = _num;
		}

		/// <summary>
		/// This form leaves chara_id, chara_type and num at 0.
		/// </summary>
		public SelectUICharaData(ulong _chara_no, int _location_id)
		{
			chara_no = _chara_no;
			location_id = _location_id;
		}

		public SelectUICharaData(uint _chara_id, uint _chara_type, uint _num, ulong _chara_no, int _location_id)
		{
			chara_id = _chara_id;
			chara_type = _chara_type;
			num = _num;
			chara_no = _chara_no;
			location_id = _location_id;
		}

		public SelectUICharaData Clone()
		{
			// Every field is a value type, so this shallow copy already gives an independent
			// object.
			return (SelectUICharaData)MemberwiseClone();
		}
	}

	public class Tokkou
	{
		public int[]                                   value;
		public bool                                    isValid;
	}

	public class TokkouParam
	{
		/// <summary>
		/// Indexed by TokkouType. Status, Reward and Point each get a value array sized by their
		/// own subtype enum.
		/// </summary>
		private Tokkou[]                               type = new Tokkou[(int)TokkouType.Num];

		/// <summary>
		/// Builds all-zero arrays with isValid false for every type, so the getters return 0
		/// instead of failing.
		/// </summary>
		public TokkouParam()
		{
			for (int i = 0; i < (int)TokkouType.Num; ++i)
			{
				type[i] = new Tokkou();
			}

			type[(int)TokkouType.Status].value = new int[(int)StatusTokkouType.Num];
			type[(int)TokkouType.Reward].value = new int[(int)RewardTokkouType.Num];
			type[(int)TokkouType.Point].value = new int[(int)PointTokkouType.Num];

			for (int i = 0; i < (int)StatusTokkouType.Num; ++i)
			{
				type[(int)TokkouType.Status].value[i] = 0;
			}

			for (int i = 0; i < (int)RewardTokkouType.Num; ++i)
			{
				type[(int)TokkouType.Reward].value[i] = 0;
			}

			for (int i = 0; i < (int)PointTokkouType.Num; ++i)
			{
				type[(int)TokkouType.Point].value[i] = 0;
			}
		}

		public TokkouParam(SpecialAttackInputParam _saip)
		{
			for (int i = 0; i < (int)TokkouType.Num; ++i)
			{
				type[i] = new Tokkou();
			}

			// The order of this array must match StatusTokkouType, because the loop below copies
			// entry i into slot i for the first StatusTokkouType.Num entries. The same holds for
			// the reward and point arrays and their enums.
			int[] a_tokkou_params_status =
			{
				_saip.hpRate, _saip.attackRate, _saip.speedRate, _saip.skillId, _saip.sskillId, _saip.fieldSkillID, _saip.buddySkillID,
				_saip.connectSkillIds[0], _saip.connectSkillIds[1], _saip.connectSkillIds[2], _saip.connectSkillIds[3], _saip.connectSkillIds[4]
			};

			int[] a_tokkou_params_reward =
			{
				_saip.grannyCatCoinRate, _saip.leagueCoinRate, _saip.trialCoinRate, _saip.rareMapRate
			};

			int[] a_tokkou_params_point =
			{
				_saip.arenaPoint, _saip.titlePointRate, _saip.rankPointRate
			};

			type[(int)TokkouType.Status].value = new int[(int)StatusTokkouType.Num];
			type[(int)TokkouType.Reward].value = new int[(int)RewardTokkouType.Num];
			type[(int)TokkouType.Point].value = new int[(int)PointTokkouType.Num];

			// The assignment sets the flag and is tested in the same step. Values are copied only
			// when the input flag is exactly 1; otherwise the array stays all zero and isValid is
			// false.
			if (type[(int)TokkouType.Status].isValid = (_saip.isStatus == 1))
			{
				for (int i = 0; i < (int)StatusTokkouType.Num; ++i)
				{
					type[(int)TokkouType.Status].value[i] = a_tokkou_params_status[i];
				}
			}

			if (type[(int)TokkouType.Reward].isValid = (_saip.isReward == 1))
			{
				for (int i = 0; i < (int)RewardTokkouType.Num; ++i)
				{
					type[(int)TokkouType.Reward].value[i] = a_tokkou_params_reward[i];
				}
			}

			if (type[(int)TokkouType.Point].isValid = (_saip.isPoint == 1))
			{
				for (int i = 0; i < (int)PointTokkouType.Num; ++i)
				{
					type[(int)TokkouType.Point].value[i] = a_tokkou_params_point[i];
				}
			}
		}

		public int GetStatusTokkouParam(TokkouType _tokkouType, StatusTokkouType _statusType)
		{
			// The getter does not check that _tokkouType matches the subtype enum. Callers pass
			// TokkouType.Status with a StatusTokkouType, and the Reward and Point getters below
			// follow the same rule.
			return type[(int)_tokkouType].value[(int)_statusType];
		}

		public int GetRewardTokkouParam(TokkouType _tokkouType, RewardTokkouType _rewardType)
		{
			return type[(int)_tokkouType].value[(int)_rewardType];
		}

		public int GetPointTokkouParam(TokkouType _tokkouType, PointTokkouType _pointType)
		{
			return type[(int)_tokkouType].value[(int)_pointType];
		}

		public bool[] GetValidTokkouType()
		{
			// Returns a new array on each call, so changing it does not affect the stored flags.
			bool[] result = new bool[(int)TokkouType.Num];
			for (int i = 0, cnt = (int)TokkouType.Num; i < cnt; ++i)
			{
				result[i] = type[i].isValid;
			}
			return result;
		}
	}

	public class TokkouInfoWithDate
	{
		public Unit                 unit;
		public TokkouParam          param;
		public DateTime             endDate;
		public TokkouStageData      tokkouStageData;
		public GameConfig.StageCategory stageCategory;

		/// <summary>
		/// Builds a new TokkouParam from the raw input. The other constructor stores the caller's
		/// TokkouParam instance as it is.
		/// </summary>
		public TokkouInfoWithDate(Unit _unit, SpecialAttackInputParam _tokkouParam, DateTime _endDate, TokkouStageData _tokkouStageData, GameConfig.StageCategory _stageCategory)
		{
			unit = _unit;
			param = new TokkouParam(_tokkouParam);
			endDate = _endDate;
			tokkouStageData = _tokkouStageData;
			stageCategory = _stageCategory;
		}
		public TokkouInfoWithDate(Unit _unit, TokkouParam _tokkouParam, DateTime _endDate, TokkouStageData _tokkouStageData, GameConfig.StageCategory _stageCategory)
		{
			unit = _unit;
			param = _tokkouParam;
			endDate = _endDate;
			tokkouStageData = _tokkouStageData;
			stageCategory = _stageCategory;
		}


		public class CharaIdSorter : IComparer<TokkouInfoWithDate>
		{
			public int Compare(TokkouInfoWithDate a, TokkouInfoWithDate b)
			{
				// Descending by unit id, in the same way as the outer ExternalData.CharaIdSorter.
				return b.unit.id.CompareTo(a.unit.id);    // 降順
			}
		}
	}

	//特殊攻撃が有効な任務と日時がセットになった構造体
	public class TokkouStageWithDate
	{
		// 任務で特効があるキャラ情報
		public SpecialAttackData		sad;
		// 特効発動可能期限
		public DateTime					endDate;            // NOTE:SpecialAttackData には必要なし

		//コンストラクタ
		public TokkouStageWithDate(SpecialAttackData _tokkouInfo, DateTime _endDate)
		{
			// Stores the special attack data together with the last time the bonus can apply.
			sad = _tokkouInfo;
			endDate = _endDate;
		}
	}

	public partial class TokkouStageInChara
	{
		/// <summary>
		/// The bonus parameters and the end date for one stage, used from a character's side.
		/// </summary>
		public DateTime                 endDate;
		public TokkouParam              param;
		public GameConfig.StageCategory stageCategory;
		public TokkouStageData          tokkouStageData;

		public TokkouStageInChara(DateTime _endDate, TokkouParam _param, GameConfig.StageCategory _stageCategory, TokkouStageData _tokkouStageData)
		{
			endDate = _endDate;
			param = _param;
			stageCategory = _stageCategory;
			tokkouStageData = _tokkouStageData;
		}
	}
}
