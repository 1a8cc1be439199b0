/*
 * Defines the nested types that ExternalData uses around missions: sub-mission achievement checks,
 * result snapshots, drop flags, reward records and many enums. SubMissionAchievementInfo drives
 * the achievement check. getSubMissionAchievements walks subMissionInfoList, and IsCondition sends
 * each detail by type to one of four checks: a sign comparison against the recorded
 * subMissionValues entry, a cost check, a team-composition check or a multiplayer check. Those
 * checks read shared state from the ExternalData singleton (current team, battle mode, multiplayer
 * list), so they reflect whatever that instance holds at call time. The result classes flatten
 * server dictionaries into lists at construction, dropping entries whose type is zero or below and
 * characters for which IsExistUnit is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public partial class ExternalData : SingleObject<ExternalData> {

	//================================================================
	// 定数定義.
	//================================================================
	public enum FriendListType {
		List,						// フレンド一覧
		Request,					// フレンド申請一覧
		Accept,						// フレンド許可一覧
		MailBox,					// フレンド送信ボックス
		FriendSelect,				// フレンドを誘う時のフレンド一覧
		FriendInviteMailList,		// フレンドを誘う時のメール一覧
		ResultFriendRequest,		// リザルトの連続申請の申請一覧タブ
        LeagueRecordMatching,       // リーグレコードマッチング
        LeagueTeamDetail,           // リーグチーム構成
        LeagueResultRequest,        // リーグリザルト
		ChangeFrame,				// フレ限アリーナの入替画面
        LeagueFriendBattleMatcing,  // リーグフレンドバトルマッチング
        LeagueFriendBattleResult,   // リーグフレンドバトルリザルト
        LeagueFriendBattleResultFriendRequest,   // リーグフレンドバトルリザルトフレンド申請
		/// <summary>
		/// INVALID follows thirteen real tabs and so has the value 14, so inserting a member before
		/// it changes its numeric value.
		/// </summary>
		INVALID,					// 未選択
	};

	/// <summary>
	/// サブミッション内の達成状況を集める
	/// </summary>
	public partial class SubMissionAchievementInfo {

		/// <summary>
		/// サブミッションの達成条件であるか
		/// </summary>
		/// <returns><c>true</c>, 条件達成, <c>false</c> otherwise.</returns>
		/// <param name="detail">Check data.</param>
		private bool IsCondition(SubMissionDetail detail) {
			// A type with no recorded value is never achieved, and the early return also keeps the
			// indexer below from throwing KeyNotFoundException.
			if (!subMissionValues.ContainsKey (detail.type)) {
				return false;
			}

			// The recorded value is used by the generic sign comparison in the default branch; the
			// cost and multiplayer checks ignore it and read the ExternalData singleton instead.
			int value = subMissionValues[detail.type];

			switch (detail.type) {

				// These three types break out of the switch and fall to the final return false,
				// even though IsLimitedCondition has branches for TypeLimited, AttrLimited and
				// Affiliation.
				case GameConfig.SubMissionConditionType.TypeLimited:
				case GameConfig.SubMissionConditionType.AttrLimited:
				case GameConfig.SubMissionConditionType.Affiliation:
					break;
				
				// コスト
				case GameConfig.SubMissionConditionType.CharaCost:
				// Cost conditions are judged against the live team rather than the value recorded
				// in subMissionValues.
				case GameConfig.SubMissionConditionType.TeamCost:
					return IsCostCondition(detail);

				// マルチプレイ
				case GameConfig.SubMissionConditionType.MultiPlay:
					return IsMultiPlayCondition();

				// SetCharaCount has no body of its own, so it falls into the Max label and ends at
				// the final return false.
				case GameConfig.SubMissionConditionType.SetCharaCount:

				case GameConfig.SubMissionConditionType.Max:
					break;
				// Only Sex is routed to IsLimitedCondition from here, with the recorded value
				// passed along.
				case GameConfig.SubMissionConditionType.Sex:
					return IsLimitedCondition(detail, value);
				case GameConfig.SubMissionConditionType.ComboLastAttack: // 必須コンボ一撃で終わらせる
				case GameConfig.SubMissionConditionType.SkillLastAttack: // 必ずスキル一撃で終わらせる
				case GameConfig.SubMissionConditionType.AllDestroyEnemy: // 敵を全部倒すこと
				case GameConfig.SubMissionConditionType.NoUse:
				case GameConfig.SubMissionConditionType.NoUse3:
				case GameConfig.SubMissionConditionType.NoUse4:
				case GameConfig.SubMissionConditionType.HitCount:
				case GameConfig.SubMissionConditionType.KillEnemySynchroCount:
				// Any type not listed above, including newly added enum members, also uses this
				// comparison. Example: sign OrMore, info.value 3 and a recorded value of 5 gives 5
				// >= 3, so the sub-mission counts as achieved.
				default:
					return IsSign(detail.info.sign,detail.info.value, value);
			}

			return false;
		}

		/// <summary>
		/// サブミッションの符号から条件をチェックして当てはまるか
		/// </summary>
		/// <returns><c>true</c>, if condition was ised, <c>false</c> otherwise.</returns>
		private bool IsSign(int sign, int standard, int value) {
			// The raw sign from the sub-mission data is cast to the enum. An integer that matches
			// no member reaches the final return false of the overload below.
			return IsSign((GameConfig.SubMissionSignType)sign, standard, value);
		}
		/// <summary>
		/// The enum name states how the recorded value relates to the standard. With standard 10:
		/// Same needs value 10, UnderMore needs 9 or less, TopMore needs 11 or more, LessThan needs
		/// 10 or less, and OrMore needs 10 or more.
		/// </summary>
		private bool IsSign(GameConfig.SubMissionSignType sign, int standard, int value) {
			switch (sign) {
				case GameConfig.SubMissionSignType.Same:
					return value == standard;
				case GameConfig.SubMissionSignType.UnderMore:
					return value < standard;
				case GameConfig.SubMissionSignType.TopMore:
					return value > standard;
				case GameConfig.SubMissionSignType.LessThan:
					return value <= standard;
				case GameConfig.SubMissionSignType.OrMore:
					return value >= standard;
			}
			// An unrecognized sign is treated as not met.
			return false;
		}


		/// <summary>
		/// 編成コストのサブミッション達成条件判定
		/// 追加費用も計算に入りました
		/// </summary>
		/// <returns><c>true</c>, if cost condition was ised, <c>false</c> otherwise.</returns>
		/// <param name="detail">Info.</param>
		public bool IsCostCondition(SubMissionDetail detail) {
            // The current team, battle mode and unit master data all come from the singleton, so
            // the outcome depends on the team that is loaded when this runs.
            ExternalData kis = SingleObject<ExternalData>.instance;
			GameConfig.SubMissionConditionType type = detail.type;

			switch (type) {
				case GameConfig.SubMissionConditionType.CharaCost:
                    IEnumerable<Net.CharaData> charaDatas;
                    // Multi battle mode checks the multiplayer team list. Every other mode,
                    // including modes added later, goes through the default branch and checks the
                    // current team.
                    switch (kis.battleMode) {
                        default:
                            charaDatas = kis.getCurrentTeamCharaDatas;
                            break;
                        case GameConfig.BattleMode.Multi:
                            charaDatas = kis.getMultiTeamCharaData;
                            break;
                    }
					// For CharaCost, every real unit has to pass. A team with only null or unknown
					// entries, or an empty team, passes.
					foreach(Net.CharaData data in charaDatas) {
						if(data == null) {
							continue;
						}
                        // The lookup always uses BattleMode.Normal, even when the team came from
                        // the multiplayer list. An id of 0 marks an empty or unknown unit and is
                        // skipped like null.
                        Unit unit = kis.GetUnit(data.chara_id, GameConfig.BattleMode.Normal);
						if(unit == null || unit.id == 0) {
							continue;
						}
                        // The cost includes ability extras for this particular character data.
                        // Example: sign LessThan and value 20 with unit costs 15 and 22 gives 15
                        // <= 20, which continues, and then 22 <= 20 fails, so the method returns
                        // false.
                        if (IsSign(detail.info.sign, detail.info.value, unit.GetCostWithAbility(data))) {
							continue;
						}
						return false;
					}
					return true;
				case GameConfig.SubMissionConditionType.TeamCost:

					// TeamCost compares one total, read from getCurrentTeamCost, instead of
					// checking each unit.
					return IsSign(detail.info.sign, detail.info.value, kis.getCurrentTeamCost);
			}
			return false;
		}

		/// <summary>
		/// 編成属性、種類、性別、所属のスタメンの構成に限定があった時のサブミッション達成条件判定
		/// </summary>
		/// <returns><c>true</c>, if condition was ised, <c>false</c> otherwise.</returns>
		/// <param name="detail">Check data.</param>
		public bool IsLimitedCondition(SubMissionDetail detail, int value) {
			ExternalData kis = SingleObject<ExternalData>.instance;
			SubMissionInfo submissionInfo = detail.info;
			GameConfig.SubMissionConditionType type = detail.type;

			switch (type) {
				//所属タイプ
				case GameConfig.SubMissionConditionType.TypeLimited:
					// Each true flag at index i stands for type i+1. Example: limited = [true,
					// false, true] requires types 1 and 3.
					List<int> limitedType = new List<int>();
					for (int i = 0; i < submissionInfo.limited.Length; i++) {
						if (submissionInfo.limited[i] == true) {
							limitedType.Add(i+1);
						}
					}

					// Each valid unit removes its type3 from the remaining set. The set is only
					// checked after a valid unit, so if no flag is set the first valid unit
					// returns true, and a team with no valid units returns false.
					foreach (Net.CharaData data in kis.getCurrentTeamCharaDatas) {
						if(data == null) {
							continue;
						}
						Unit unit = kis.GetUnit(data.chara_id, GameConfig.BattleMode.Normal);
						if(unit != null && unit.id > 0) {
							if (limitedType.Contains(unit.type3)) {
								limitedType.Remove (unit.type3);
							}

							// Success comes as soon as every required type has been covered.
							// Example: required {1, 3}, a unit of type3 3 leaves {1}, and a later
							// unit of type3 1 empties the set and returns true.
							if(limitedType.Count<1) {
								return true;
							}
						}
					}
					// Reaching here means some required type is still uncovered, and that ends at
					// the final return false.
					break;
				//属性タイプ
				case GameConfig.SubMissionConditionType.AttrLimited:
					// Flags map to attribute values the same way as in the TypeLimited case: index
					// i stands for attribute i+1.
					List<int> attrType = new List<int>();
					for (int i = 0; i < submissionInfo.limited.Length; i++) {
						if (submissionInfo.limited[i] == true) {
							attrType.Add(i+1);
						}
					}
					foreach (Net.CharaData data in kis.getCurrentTeamCharaDatas) {
						if(data == null) {
							continue;
						}
						Unit unit = kis.GetUnit(data.chara_id, GameConfig.BattleMode.Normal);
						if(unit != null && unit.id > 0) {
							// A unit covers at most one required attribute. attr is tried first,
							// and attr2 is used only when attr is not required or already covered.
							// Example: required {1, 2}, a unit with attr 1 and attr2 2 removes
							// only 1.
							if (attrType.Contains(unit.attr)) {
								attrType.Remove (unit.attr);
							} else if(attrType.Contains(unit.attr2)) {
								attrType.Remove (unit.attr2);
							}
							if(attrType.Count<1) {
								return true;
							}
						}
					}
					break;
				case GameConfig.SubMissionConditionType.Sex:
					// Sex and Affiliation check the team including the friend character, unlike
					// the two composition checks above.
					foreach (Net.CharaData data in kis.getCurrentTeamAddFriendCharaDatas) {
						if(data == null) {
							continue;
						}
						Unit unit = kis.GetUnit(data.chara_id, GameConfig.BattleMode.Normal);
						if(unit != null && unit.id > 0) {
							// One valid unit whose sex differs from info.value fails the whole
							// condition. Null and unknown entries do not count.
							if (unit.sex != submissionInfo.value) {
								return false;
							}
						}
					}
					// Reaching the end means no valid unit broke the rule, and that includes a
					// team with no valid units at all.
					return true;
				case GameConfig.SubMissionConditionType.Affiliation:
					foreach (Net.CharaData data in kis.getCurrentTeamAddFriendCharaDatas) {
						if(data == null) {
							continue;
						}
						Unit unit = kis.GetUnit(data.chara_id, GameConfig.BattleMode.Normal);
						if(unit != null && unit.id > 0) {
							// Affiliation compares unit.type here, while TypeLimited above uses
							// unit.type3.
							if (unit.type != submissionInfo.value) {
								return false;
							}
						}
					}
					return true;
			}
			return false;

		}

		/// <summary>
		/// マルチプレイのサブミッション達成条件判定.
		/// </summary>
		/// <returns><c>true</c>, if condition was ised, <c>false</c> otherwise.</returns>
		public bool IsMultiPlayCondition() {
			ExternalData kis = SingleObject<ExternalData>.instance;
			// Met when the singleton's multiplayer list has at least one entry.
			return kis.getMultiPlayerList.Count > 0;
		}

		/// <summary>
		/// 達成しているサブミッション取得
		/// </summary>
		/// <value>達成しているサブミッションのIDLIST.</value>
		public List<uint> getSubMissionAchievements {
			get {
				// A new list is built on each read, so the result follows the current team and
				// values at that moment and can be changed by the caller without side effects.
				List<uint> subMissionClear = new List<uint>();

				foreach (SubMissionDetail check_key in subMissionInfoList) {
					// When several details share an id, the id is added if any one of them passes.
					// Once the id is in the list, the remaining details with that id skip
					// IsCondition because of the short-circuit.
					if (!subMissionClear.Contains ((uint)check_key.info.id) && IsCondition(check_key)) {
						subMissionClear.Add ((uint)check_key.info.id);
					}
				}

				return subMissionClear;
			}
		}

		/// <summary>
		/// 達成条件とそのタイプ
		/// </summary>
		public class SubMissionDetail {

			// サブミッション達成条件
			public GameConfig.SubMissionConditionType type;

			// 達成条件の内容
			public SubMissionInfo info = new SubMissionInfo();

			/// <summary>
			/// The constructor replaces the default SubMissionInfo created by the field initializer
			/// with the caller's instance.
			/// </summary>
			public SubMissionDetail(GameConfig.SubMissionConditionType type, SubMissionInfo info) {
				this.type = type;
				this.info = info;
			}
		}
	}

	/// <summary>
	/// ミッションクリア情報
	/// </summary>
	[System.Serializable]
	public class MissionClearData : Net.MissionData {
		public List<Net.MissionSubData> mission_sub;

		/// <summary>
		/// Builds the clear record from plain ids. Each sub-mission id becomes a MissionSubData
		/// tagged with the same mission id, in input order, and an empty list gives an empty
		/// mission_sub.
		/// </summary>
		public MissionClearData(uint _mission_id, byte _clear_flag, List<uint> _sub_missions) {
			mission_id = _mission_id;
			clear_flag = _clear_flag;
			mission_sub = new List<Net.MissionSubData>();
			foreach (uint sub_mission_id in _sub_missions) {
				mission_sub.Add(new Net.MissionSubData(_mission_id, sub_mission_id));
			}
		}

		/// <summary>
		/// Copies id and flag from an existing MissionData. The sub list is kept by reference, so
		/// later changes to the caller's list also show up here.
		/// </summary>
		public MissionClearData(Net.MissionData _mission_data, List<Net.MissionSubData> _mission_sub) {
			mission_id = _mission_data.mission_id;
			clear_flag = _mission_data.clear_flag;
			mission_sub = _mission_sub;
		}
	}

    //=================================================================================
    //MissionResult内で使用します.
    //=================================================================================
    [System.Serializable]
    public class MissionResultData {
        public bool[] subMissionFlagBefore;		//サブミッションクリアフラグ.
        public bool[] subMissionFlagAfter;		//サブミッションクリアフラグ.

        public List<Net.BoxData> mission_sub_event_info = new List<Net.BoxData>();

        public float getCoin;					//コイン.
        public float getExp;					//経験値.
        public float nowExpSum;					//現在の経験値合計.
        public float coinBonusRatio;			//コイン.
        public float expBonusRatio;				//経験値.
        public float charaExpBonusRatio;		//キャラクター経験値.
        public int getJewel;					//ジュエル獲得数.

        public int rankBefore;					//リザルト前のランク.
        public int rankAfter;					//リザルト後のランク.
        public Dictionary<string, Net.EventInfoData> drop_event_info;
        public Dictionary<string, Net.EventInfoData> stage_event_info;
        public Dictionary<string, Net.EventInfoData> mission_bonus_event_info;
        public Dictionary<string, Net.MapEventInfoData> rare_map_event_info;
        public int meetBonusNum;
        public List<Net.CharaData> beforeCharas;
        public List<Net.CharaData> afterCharas;

        public uint tokkouTrialCoinCorrection;

        /// <summary>
        /// Starts every collection empty instead of null, so code reading a default result can
        /// iterate without null checks.
        /// </summary>
        public MissionResultData() {
            subMissionFlagBefore = new bool[0];
            subMissionFlagAfter = new bool[0];
            getCoin = 0f;
            getExp = 0f;
            nowExpSum = 0f;
            coinBonusRatio = 0f;
            expBonusRatio = 0f;
            charaExpBonusRatio = 0f;
            getJewel = 0;
            rankBefore = 0;
            rankAfter = 0;
            drop_event_info = new Dictionary<string, Net.EventInfoData>();
            stage_event_info = new Dictionary<string, Net.EventInfoData>();
            mission_bonus_event_info = new Dictionary<string, Net.EventInfoData>();
            rare_map_event_info = new Dictionary<string, Net.MapEventInfoData>();
            beforeCharas = new List<Net.CharaData>();
            afterCharas = new List<Net.CharaData>();
            meetBonusNum = 0;
            tokkouTrialCoinCorrection = 0;
        }

        /// <param name="_subMissionFlagBefore">リザルト前のミッションフラグ.</param>
        /// <param name="_subMissionFlagAfter">リザルト後のミッションフラグ.</param>
        /// <param name="_getCoin">獲得コイン数.</param>
        /// <param name="_getExp">獲得経験値.</param>
        /// <param name="_coinBonusRatio">コインボーナス.</param>
        /// <param name="_expBonusRatio">経験値ボーナス.</param>
        /// <param name="_charaExpBonusRatio">キャラクター経験値ボーナス.</param>
        /// <param name="_getJewel">獲得ジュエル数.</param>
        /// <param name="_rankBefore">リザルト前のランク.</param>
        /// <param name="_rankAfter">リザルト後のランク.</param>
        public MissionResultData(List<bool> _subMissionFlagBefore, List<bool> _subMissionFlagAfter, float _getCoin, float _getExp, float _nowExpSum, float _coinBonusRatio, float _expBonusRatio, float _charaExpBonusRatio, int _getJewel, int _rankBefore, int _rankAfter, uint _jewelRareCorrection, Dictionary<string, Net.EventInfoData> _drop_event_info,
            Dictionary<string, Net.EventInfoData> _stage_event_info = null,
            Dictionary<string, Net.EventInfoData> _mission_bonus_event_info = null,
            Dictionary<string, Net.MapEventInfoData> _rare_map_event_info = null,
            Dictionary<string, Net.MissionSubEventInfoData> _mission_sub_event_info = null,
            Dictionary<string, Net.CharaData> _u_chara = null,
            int _meetBonusNum = 0) {
            // The flag lists are copied into arrays, so later changes to the caller's lists do not
            // affect this result. A null list throws here.
            subMissionFlagBefore = _subMissionFlagBefore.ToArray();
            subMissionFlagAfter = _subMissionFlagAfter.ToArray();
            getJewel = _getJewel;
            getCoin = _getCoin;
            getExp = _getExp;
            nowExpSum = _nowExpSum;
            coinBonusRatio = _coinBonusRatio;
            expBonusRatio = _expBonusRatio;
            charaExpBonusRatio = _charaExpBonusRatio;
            rankBefore = _rankBefore;
            rankAfter = _rankAfter;
            // The drop dictionary is taken only when it is non-null and non-empty. This
            // constructor does not chain to the parameterless one, so otherwise drop_event_info
            // stays null. stage_event_info below behaves the same way.
            if (_drop_event_info != null){
                if (_drop_event_info != null && _drop_event_info.Count > 0) {
                    drop_event_info = _drop_event_info;
                }
            }
            if (_stage_event_info != null) {
                if (_stage_event_info != null && _stage_event_info.Count > 0) {
                    stage_event_info = _stage_event_info;
                }
            }
            // Assigned as given, so these two can be null when the optional arguments are left
            // out.
            mission_bonus_event_info = _mission_bonus_event_info;
            rare_map_event_info = _rare_map_event_info;
            // Flattens every sub-mission event into one list. Null entries and entries whose type
            // is zero or below are skipped, and each remaining entry is wrapped in its own
            // BoxData.
            if (_mission_sub_event_info != null) {
                foreach (var sub_event in _mission_sub_event_info.Values) {
                    foreach (var value in sub_event.info.Values) {
                        if (value == null || value.type <= 0) {
                            continue;
                        }
                        mission_sub_event_info.Add(new Net.BoxData(value));
                    }
                }
            }

            // Only characters for which the singleton's IsExistUnit is true are kept. beforeCharas
            // is not set by this constructor and stays null.
            afterCharas = new List<Net.CharaData>();
            if (_u_chara != null) {
                foreach (var chara in _u_chara.Values) {
                    if (!SingleObject<ExternalData>.instance.IsExistUnit(chara.chara_id)) {
                        continue;
                    }
                    afterCharas.Add(chara);
                }
            }
            meetBonusNum = _meetBonusNum;
            // The parameter named _jewelRareCorrection is stored as tokkouTrialCoinCorrection.
            tokkouTrialCoinCorrection = _jewelRareCorrection;
        }
    }

    /// <summary>
    /// タワー専用
    /// </summary>
    [System.Serializable]
	public class SRoadResultData : MissionResultData {

		// 次に挑戦するマップ情報
		public Dictionary<string, Net.EventInfoData> mission_event_info;

		// 途中でやられても得られるイベント
		public Dictionary<string, Net.EventInfoData> hit_bonus_event_info;

		// バトル終了時のタワー(FQの場合はChallenge)マップの状態
		public Dictionary<string, Net.MapEventInfoData> map_event_info;

		// 初回マップクリアのタワー(FQの場合はChallenge)マップの状態
		public Dictionary<string, Net.MapEventInfoData> map_first_event_info;

		public int clearMap;
		public int maxHit;

		public bool denyContinue;

		public uint tokkouNekobaaCoinCorrection;

        /// <summary>
        /// Runs only for a parameterless construction. The parameterized constructor below does not
        /// call it, although it still implicitly runs the base parameterless constructor.
        /// </summary>
        public SRoadResultData() {
            mission_event_info = new Dictionary<string, Net.EventInfoData>();
			hit_bonus_event_info = new Dictionary<string, Net.EventInfoData>();
			map_event_info = new Dictionary<string, Net.MapEventInfoData>();
			map_first_event_info = new Dictionary<string, Net.MapEventInfoData>();

            clearMap = 0;
            maxHit = 0;
            denyContinue = false;
            tokkouNekobaaCoinCorrection = 0;
        }

        /// <param name="_subMissionFlagBefore">リザルト前のミッションフラグ.</param>
        /// <param name="_subMissionFlagAfter">リザルト後のミッションフラグ.</param>
        /// <param name="_getCoin">獲得コイン数.</param>
        /// <param name="_getExp">獲得経験値.</param>
        /// <param name="_coinBonusRatio">コインボーナス.</param>
        /// <param name="_expBonusRatio">経験値ボーナス.</param>
        /// <param name="_charaExpBonusRatio">キャラクター経験値ボーナス.</param>
        /// <param name="_rankBefore">リザルト前のランク.</param>
        /// <param name="_rankAfter">リザルト後のランク.</param>
        public SRoadResultData(List<bool> _subMissionFlagBefore, List<bool> _subMissionFlagAfter, float _getCoin, float _getExp, float _nowExpSum, float _coinBonusRatio, float _expBonusRatio, float _charaExpBonusRatio, int _rankBefore, int _rankAfter, uint _sa_jewel_normal_correction, Dictionary<string, Net.EventInfoData> _drop_event_info,
				Dictionary<string, Net.EventInfoData> _mission_event_info,
				Dictionary<string, Net.EventInfoData> _mission_bonus_event_info,
				Dictionary<string, Net.EventInfoData> _hit_bonus_event_info,
				Dictionary<string, Net.MapEventInfoData> _map_event_info=null,
				Dictionary<string, Net.MapEventInfoData> _rare_map_event_info=null,
				Dictionary<string, Net.MapEventInfoData> _map_first_event_info=null,
				Dictionary<string, Net.MissionSubEventInfoData> _mission_sub_event_info=null,
				Dictionary<string, Net.CharaData> _u_chara=null) {
            // The base parameterless constructor has already run at this point, so drop_event_info
            // starts as an empty dictionary, and it is still empty when the argument is null or
            // empty.
            subMissionFlagBefore = _subMissionFlagBefore.ToArray();
            subMissionFlagAfter = _subMissionFlagAfter.ToArray();
			// Tower results carry no jewel count or meet bonus, and their correction goes to the
			// Nekobaa field rather than the trial field.
			getJewel = 0;
			getCoin = _getCoin;
            getExp = _getExp;
            nowExpSum = _nowExpSum;
            coinBonusRatio = _coinBonusRatio;
            expBonusRatio = _expBonusRatio;
            charaExpBonusRatio = _charaExpBonusRatio;
            rankBefore = _rankBefore;
            rankAfter = _rankAfter;

            mission_event_info = _mission_event_info;
            mission_bonus_event_info = _mission_bonus_event_info;
			hit_bonus_event_info = _hit_bonus_event_info;
			map_event_info = _map_event_info;
			rare_map_event_info = _rare_map_event_info;
			map_first_event_info = _map_first_event_info;
            // stage_event_info is cleared explicitly, overriding the empty dictionary set by the
            // base constructor.
            stage_event_info = null;
			if(_drop_event_info != null) {
				if (_drop_event_info != null && _drop_event_info.Count > 0) {
					drop_event_info = _drop_event_info;
				}
			}
			if (_mission_sub_event_info != null) {
				foreach (var sub_event in _mission_sub_event_info.Values) {
					foreach (var value in sub_event.info.Values) {
						if(value == null || value.type <= 0) {
							continue;
						}
						mission_sub_event_info.Add(new Net.BoxData(value));
					}
				}
			}

			// Uses the same existence filter as the base class. clearMap is not assigned here and
			// keeps its default of 0.
			afterCharas = new List<Net.CharaData>();
			if (_u_chara != null) {
				foreach(var chara in _u_chara.Values) {
					if(!SingleObject<ExternalData>.instance.IsExistUnit(chara.chara_id)) {
						continue;
					}
					afterCharas.Add(chara);
				}
			}
			meetBonusNum = 0;
			maxHit = 0;
			denyContinue = false;
            tokkouTrialCoinCorrection = 0;
			// The parameter named _sa_jewel_normal_correction is stored as
			// tokkouNekobaaCoinCorrection.
			tokkouNekobaaCoinCorrection = _sa_jewel_normal_correction;
        }
    }

	/// <summary>
	/// メインメニューとサブメニュー内ストーリー、マップが遊べることを知らせるアイコンフラグ
	/// </summary>
	public class MissionStoryData {
		public uint mission_id;
		public int type;
		public uint story_id;

		public MissionStoryData() {
			mission_id = 0;
			type      = 0;
			story_id   = 0;
		}

		public MissionStoryData(uint _mission_id, int _type, uint _story_id) {
			mission_id = _mission_id;
			type      = _type;
			story_id   = _story_id;
		}
	}
	
	public class RewardJewelInfo {
		public int groupCount;
		public int clearCount;		// クリア数
		public int jewelNow;		// ジュエル現在数
		public int jewelTotal;		// クリアしているすべてのステージから得られるジュエル数

		public RewardJewelInfo() {
			groupCount = 0;
			clearCount = 0;
			jewelNow = 0;
			jewelTotal = 0;
		}
    }

    public class GetAllPresentBoxData {
        public Dictionary<uint, uint> items = new Dictionary<uint, uint>();
        public Dictionary<uint, uint> charas = new Dictionary<uint, uint>();
        public Dictionary<uint, uint> gems = new Dictionary<uint, uint>();
        public List<UInt64> getList = new List<UInt64>();
        public System.Text.StringBuilder error = new System.Text.StringBuilder();

        public GetAllPresentBoxData() {

        }

        public string message {
            get {
                ExternalData kis = SingleObject<ExternalData>.instance;
                // The text is built fresh on each read from the collected items, charas, gems and
                // errors, together with the expiry value from nm.GetBoxExpired().
                return kis.GetAllPresentBoxListMessage(this, kis.nm.GetBoxExpired());
            }
        }
    }
	
	public class PvPResultData {
		public uint result;
		public uint get_point;
		public List<Net.CharaData> team;
		public Net.PlayerPvPData u_pvp;
		public int maxFloor;
		public Dictionary<uint, Net.BoxData> pvp_floor_event_dict = new Dictionary<uint, Net.BoxData>();
		public List<Net.BoxData> pvp_floor_event_info = new List<Net.BoxData>();
		public uint tokkouArenaPoint;
		/// <summary>
		/// A null _pvp_floor_event_info throws when the loop reads .Values.
		/// </summary>
		public PvPResultData(uint _result, uint _get_point, List<Net.CharaData> _team, Net.PlayerPvPData _u_pvp, int _maxFloor, Dictionary<string, Net.PvPFloorEventInfo> _pvp_floor_event_info, uint _sa_correction_pvp_point) {
			result = _result;
			get_point = _get_point;
			team = _team;
			u_pvp = _u_pvp;
			maxFloor = _maxFloor;
			pvp_floor_event_dict.Clear();
			pvp_floor_event_info.Clear();
			// Only the first usable entry of each floor is kept, thanks to the break below, and it
			// goes into both the per-floor dictionary and the flat list.
			foreach (var pvp_floor_event in _pvp_floor_event_info.Values) {
				foreach (var value in pvp_floor_event.info.Values) {
					if(value == null || value.type <= 0) {
						continue;
					}
					var boxData = new Net.BoxData(value);
					// Dictionary.Add throws if two floor events carry the same pvp_floor_id.
					pvp_floor_event_dict.Add(pvp_floor_event.pvp_floor_id, boxData);
					pvp_floor_event_info.Add(boxData);
					break;
				}
			}
			tokkouArenaPoint = _sa_correction_pvp_point;
		}
	}
	 
	public enum MissionPlayMode {
		//まだバトルに入っていない
		None,
		//シングルプレイ
		Solo,
		//マルチプレイ 親
		MultiHost,
		//マルチプレイ 子
		MultiGuest,
		//対戦プレイ
		PvP,
		//タワー
		Tower,
		// リーグ
		League,
		// リーグフレンドバトル
		FriendBattle
	}

    public class LimitedNekobaaDropData {
        public Dictionary<string,Net.EventInfoData> jewel_limited_clear = new Dictionary<string,Net.EventInfoData>();
        public Dictionary<string,Net.EventInfoData> jewel_limited_host = new Dictionary<string,Net.EventInfoData>();
        public Dictionary<string,Net.EventInfoData> jewel_limited_allclear = new Dictionary<string,Net.EventInfoData>();

        public LimitedNekobaaDropData() {

        }

        /// <summary>
        /// The dictionaries are stored by reference and can be null, which canOpen handles.
        /// </summary>
        public void Set(Dictionary<string,Net.EventInfoData> jewel_limited_clear , Dictionary<string,Net.EventInfoData> jewel_limited_host,Dictionary<string,Net.EventInfoData> jewel_limited_allclear) {
			this.jewel_limited_clear = jewel_limited_clear;
			this.jewel_limited_host = jewel_limited_host;
			this.jewel_limited_allclear = jewel_limited_allclear;
        }

        public bool canOpen {
            get {
                // && binds tighter than ||, so this is true when at least one of the three
                // dictionaries is non-null and non-empty. All three being null or empty gives
                // false.
                return  jewel_limited_clear != null && jewel_limited_clear.Any() ||
						jewel_limited_host != null  && jewel_limited_host.Any() ||
						jewel_limited_allclear != null && jewel_limited_allclear.Any();
            }
        }
    }

	/// <summary>
	/// ドロップ取得状態データ
	/// </summary>
	public class DropCompleteData {
		public uint mission_id;						// 対象ミッションID
		public bool drop_normal_1_flag;				// 共通ドロ1獲得フラグ
		public bool drop_normal_2_flag;				// 共通ドロ2獲得フラグ
		public bool drop_normal_3_flag;				// 共通ドロ3獲得フラグ
		public bool drop_luck_flag;					// レアドロ獲得フラグ
		public bool drop_complete_flag;				// 図鑑コンプリートフラグ

		// デフォルトコンストラクタ
		public DropCompleteData() {
			Initialize();
		}

		public DropCompleteData(uint _mission_id) {
			mission_id = _mission_id;
			drop_normal_1_flag = false;
			drop_normal_2_flag = false;
			drop_normal_3_flag = false;
			drop_luck_flag = false;
			drop_complete_flag = false;
		}

		// 通信データを受け取って作成するパターン
		public DropCompleteData(Net.MissionDropCompleteData data) {
			mission_id         = data.mission_id;
			// The server sends the flags as numbers, and any non-zero value counts as obtained.
			drop_normal_1_flag = data.drop_normal_1_flag != 0 ? true : false;
			drop_normal_2_flag = data.drop_normal_2_flag != 0 ? true : false;
			drop_normal_3_flag = data.drop_normal_3_flag != 0 ? true : false;
			drop_luck_flag     = data.drop_luck_flag     != 0 ? true : false;
			drop_complete_flag = data.drop_complete_flag != 0 ? true : false;
		}

		// 引数なしパターンでは全部falseでセットされる
		public void Initialize() {
			mission_id = 0;
			drop_normal_1_flag = false;
			drop_normal_2_flag = false;
			drop_normal_3_flag = false;
			drop_luck_flag = false;
			drop_complete_flag = false;
		}

		public bool[] GetDropNormalFlagArray() {
			// Indices 0 to 2 correspond to the common drops 1 to 3. A new array is returned on
			// each call.
			return new bool[3]{drop_normal_1_flag, drop_normal_2_flag, drop_normal_3_flag};
		}
	}
	/// <summary>
	/// ドロップ完了チェック用古旧
	/// </summary>
	public class DroppedCompleteData {
		public DropCompleteData old;	//以前
		public DropCompleteData dropped;

		/// <summary>
		/// Leaves both old and dropped null. The other two constructors fill both.
		/// </summary>
		public DroppedCompleteData() {
		}
        
		public DroppedCompleteData(uint _mission_id) {
			old = new DropCompleteData(_mission_id);
			dropped = new DropCompleteData(_mission_id);
		}
        
		/// <summary>
		/// Wraps the server's before and after drop states so the two can be compared flag by flag.
		/// </summary>
		public DroppedCompleteData(Net.MissionDropCompleteData old, Net.MissionDropCompleteData dropped) {
			this.old = new DropCompleteData(old);
			this.dropped = new DropCompleteData(dropped);
		}
	}

	public class DropCompleteEventData {
		public Net.BoxData boxData;
		public Unit unit;
		public bool isNew;
		public bool isFirst;
	}

    public enum ArenaDeckType {
        Location,
        Ohter,
        INVALID
    };

	/// <summary>
	/// Numbering starts at 1, so Small is 1 and ExtraLarge is 4. A value of 0 matches no member.
	/// </summary>
	public enum StateTypeRange {
		Small = 1,
		Middle,
		Large,
		ExtraLarge,
	};
	public enum StateTypeAttribute {
		Kokoro = 1,
		Waza,
		Tai,
		Yuu,
		Chi
	};
	/// <summary>
	/// This enum and limitedType below also start at 1.
	/// </summary>
	public enum stateType {
		Range = 1,
		Attribte,
		Affiliation
	}
	public enum limitedType {
		match = 1,
		either,
		otherThan
	};

    // 特訓
    public enum StatusTokkouType {
        Hp,
        Atk,
        Spd,
        Skill,
        SSkill,
        FSKill,
        BSKill,
        CSkill1,
        CSkill2,
        CSkill3,
		CSkill4,
		CSkill5,
		/// <summary>
		/// Num equals the count of the twelve members before it, so it can size arrays indexed by
		/// this enum. The Num members of the three enums below work the same way, with values 4, 3
		/// and 3.
		/// </summary>
		Num
    }
    public enum RewardTokkouType {
        NekobaaCoin,
        LeagueCoin,
        TrialCoin,
        RareMap,
        Num
    }
    public enum PointTokkouType {
        PVPPoint,
        TitlePoint,
        rankPoint,
        Num
    }
    public enum TokkouType {
		Status,
        Reward,
        Point,
		Num
    }

    public class RankingTableData {
        public int start = 0;
        public int end = 0;

        public RankingTableData(int _start, int _end) {
            start = _start;
            end = _end;
        }
    }

	public enum SortFilterType {
		None,
		SortCharacter,		// キャラソート用
		SortMaterial,		// マテリアルソート用
		SortFriend,			// フレンドソート用
		FilterCharacter,	// キャラフィルター用
		FilterMaterial,		// マテリアルフィルター用
		FilterFriend		// フレンドフィルター用
	}

    public class SortTypeString {
        public string windowButtonString;
        public string buttonString;

        public SortTypeString(string _windowButtonString, string _buttonString) {
            windowButtonString = _windowButtonString;
            buttonString = _buttonString;
        }
    }

    public class RareButtonInfo {
        public int rareValue;
        public GameConfig.RareType rareType;

        public RareButtonInfo(int value, GameConfig.RareType type) {
            rareValue = value;
            rareType = type;
        }
    }

	/// <summary>
	/// タワー報酬情報
	/// </summary>
	public class TowerRewardInfo {

		public enum RewardType {
			Complete = 0,
			Map = 1,
			FirstCler = 2,
		}

		public RewardType rewardType;
		public string rewardName;
		public SubMissionReward reward;

		public TowerRewardInfo(RewardType rewardType, string rewardName, SubMissionReward reward) {
			this.rewardType = rewardType;
			this.rewardName = rewardName;
			this.reward = reward;
		}

		public bool IsEmpty() {
			// Empty means the reward has no parameters set. A null reward throws here.
			return !reward.isSetParam();
		}
	}

	/// <summary>
	/// タワーで選択したキャラとチーム番号
	/// </summary>
	[System.Serializable]
	public class TowerSelectCharaData : SelectUICharaData {
		public uint team_no;

		/// <summary>
		/// Copies only chara_no and location_id from the given selection and adds the team number.
		/// </summary>
		public TowerSelectCharaData(SelectUICharaData _select_chara_data, uint _team_no) : base(_select_chara_data.chara_no, _select_chara_data.location_id) {
			team_no = _team_no;
		}

		public TowerSelectCharaData(ulong _chara_no, int _location_id, uint _team_no) : base(_chara_no, _location_id) {
			team_no = _team_no;
		}
	}

    public enum AchievementPopupState {
        before,
        opening,
        opened,
        closing,
        closed
    }

    public enum AchievementCompleteInfo {
        all,
        complete,
        receive
    }

	public enum PaymentItemType {
		None = 0,
		SubMissionClear,	//! サブミッションクリア時のジュエル
		MissionFirstClear,	//! メインメニューでステージをクリアした時のジュエル
		PvP_FloorUp,		//! 対人戦でランキングが上がった時のジュエル
		Purchase_Bonus,		//! 通常課金ボーナス
		DropComplete,		//! 図鑑コンプ
		GashaAdditionEvent,	//! 追加焼きイベント対象のガシャを引いた時
        SpecialLoginBonus,  //! 特別ログインボーナス
        ComebackLoginBonus, //! 復帰ログインボーナス
        TowerComepleteClear,//! タワーコンプリートクリア
	}
	
	// リーグ限定の状態系
	public enum LeagueLockState {
		NotAchieved = 0,
		Achievement,
		Locked,
		Unlock,
		Open,
	}

	// リーグアイテムのカテゴリー
	public enum LeagueItemCategory {
		Item = 0,
		Field,
	}

	// ユニットリストカテゴリー
	public enum UnitListCategory {
		Non,		// キャラ、マテリアル以外
		Chara,		// キャラ
		Material,	// マテリアル
	}

	// リーグバトルの種類
	public enum LeagueBattleKind {
		Normal = 0,		// 通常のリーグバトル
		FriendBattle,	// フレンドバトル
		TutorialBattle,	// チュートリアルバトル
	}

    public enum TowerGiveupType {
        None = 0,
        Menu = 1,
        Defeat = 2,
        Interrupt = 3,
    }

	//リーグランキング画面の切り替え用Enum
	public enum LeagueRankingType {
		TitleTotal		= 0,	//称号ランキング全体
		TitleMy,					//称号ランキング自分
		WorldTotal,				//ワールドランキング全体
		WorldFriend,			//ワールドランキングフレンド
		WorldMy,				//ワールドランキング自分
		WorldRecordTotal,		//レコードランキング全体
	};
	public enum LeagueRankingPlateType {
		League = 0,				//リーグレートランキング
		Title,						//称号ランキング
	};
	public enum LeagueRankingRecordType {
		Off = 0,					//レコードランキングOFF
		On,							//レコードランキングON
	};
	public enum LeagueWorldRankingType {
		Title	 = 0,
		World,
		Record
	};

	public enum LoadGameDataPhase {
		/// <summary>
		/// Start is -1, so it sorts before IdList (0), Unload (1) and End (2).
		/// </summary>
		Start = -1,					// 初回
		IdList = 0,					// IDリスト取得.
		Unload = 1,					// 不要リソース破棄.
		End	= 2						// 終了
	};

    public enum PresentIconType {
        Default,
        Black_Frame,
        NoFrame,
    };

	/// <summary>
	/// 誕生日シリーズ用誕生日条件
	/// </summary>
	public enum BirthdayCondition {
		None = 0,
		UnderTwenty,		//20歳未満あり
		OverTwenty			//20歳以上(20歳差分喋るのみ)
	};

	public enum TabItemTypeLocation { 
		Parameter,
		BadySkill,
		FieldSkill,
	};
	public enum TabItemTypePvPLocation { 
		Parameter,
		FieldSkill,
	};

	public enum SpecialRuleHitIsOverRankType {
		/// <summary>
		/// Error is -1 and None is 0. OK, PAS and NG follow as 1, 2 and 3.
		/// </summary>
		Error = -1,	//定義してない何かもろもろ
		None = 0,	//全員行けるとき
		OK,			//OKが一人はいるとき
		PAS,		//PASが一人はいるとき
		NG,			//NGが一人でもいるとき
	};

	public enum TowerResultType {
		Clear,
		Giveup,
		INVALID
	}

	public enum TowerReturnTransitMode {
		Top,
		Confirm,
		INVALID
	}
}
