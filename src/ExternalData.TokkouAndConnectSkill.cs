/*
 * Answers game-data questions for ExternalData: which special-attack (tokkou) entries apply to a
 * stage category or a character, which units satisfy a connect skill's condition, where a unit can
 * be obtained, and the state of gacha tickets. The tokkou checks run through GetOpenTokkouInfo.
 * Each record's SpecialAttackData is looked up by specialId and then filtered by category and
 * target id. IsExistTokkou(category) keeps its last hit in cacheIsExistTokkou until
 * DeleteCacheExistTokkou clears it. ConnectSkillMatch parses the skill's state id list once, then
 * walks the units in order with a counter of processed units and the helper checks below it; the
 * material text builders return markup strings that embed $(OBJECT)unit_{id}$ tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// 外部データ操作用のクラス
/// </summary>
public partial class ExternalData : SingleObject<ExternalData>
{
	#region 特攻キャラ
	/// <summary>
	/// 特攻を持つキャラ?カテゴリ指定あり
	/// </summary>
	public bool IsExistTokkou(GameConfig.StageCategory _category)
	{
		// Each case first reuses cacheIsExistTokkou when its category matches, without checking
		// targetId again. A hit therefore stays true for that category even if stageId changes,
		// until DeleteCacheExistTokkou runs. On a miss the search result overwrites the cache even
		// when it is null, so a failed lookup also discards a cached hit of another category.
		switch (_category)
		{
			case GameConfig.StageCategory.Event:
				if (this.cacheIsExistTokkou != null && this.cacheIsExistTokkou.sad.category == (byte)GameConfig.StageCategory.Event)
				{
					return true;
				}
				// Event and Trial entries must name the current stageId exactly; no wildcard
				// target id applies to them.
				this.cacheIsExistTokkou = this.GetValidTokkouInfo().Find(a => a.sad.category == (byte)GameConfig.StageCategory.Event && a.sad.targetId == this.stageId);
				return (this.cacheIsExistTokkou != null);
			case GameConfig.StageCategory.Trial:
				if (this.cacheIsExistTokkou != null && this.cacheIsExistTokkou.sad.category == (byte)GameConfig.StageCategory.Trial)
				{
					return true;
				}
				this.cacheIsExistTokkou = this.GetValidTokkouInfo().Find(a => a.sad.category == (byte)GameConfig.StageCategory.Trial && a.sad.targetId == this.stageId);
				return (this.cacheIsExistTokkou != null);
			case GameConfig.StageCategory.Story:
				if (this.cacheIsExistTokkou != null && this.cacheIsExistTokkou.sad.category == (byte)GameConfig.StageCategory.Story)
				{
					return true;
				}
				// For the story categories a targetId of 0 matches every stage, so a Story entry
				// with targetId 0 counts for stageId 12 as well as for stageId 30.
				this.cacheIsExistTokkou = this.GetValidTokkouInfo().Find(a => a.sad.category == (byte)GameConfig.StageCategory.Story &&
					(a.sad.targetId == 0 || a.sad.targetId == this.stageId));
				return (this.cacheIsExistTokkou != null);
			case GameConfig.StageCategory.StoryHard:
				if (this.cacheIsExistTokkou != null && this.cacheIsExistTokkou.sad.category == (byte)GameConfig.StageCategory.StoryHard)
				{
					return true;
				}
				this.cacheIsExistTokkou = this.GetValidTokkouInfo().Find(a => a.sad.category == (byte)GameConfig.StageCategory.StoryHard &&
					(a.sad.targetId == 0 || a.sad.targetId == this.stageId));
				return (this.cacheIsExistTokkou != null);
			case GameConfig.StageCategory.SideStory:
				if (this.cacheIsExistTokkou != null && this.cacheIsExistTokkou.sad.category == (byte)GameConfig.StageCategory.SideStory)
				{
					return true;
				}
				this.cacheIsExistTokkou = this.GetValidTokkouInfo().Find(a => a.sad.category == (byte)GameConfig.StageCategory.SideStory &&
					(a.sad.targetId == 0 || a.sad.targetId == this.stageId));
				return (this.cacheIsExistTokkou != null);
			case GameConfig.StageCategory.SideStoryHard:
				if (this.cacheIsExistTokkou != null && this.cacheIsExistTokkou.sad.category == (byte)GameConfig.StageCategory.SideStoryHard)
				{
					return true;
				}
				this.cacheIsExistTokkou = this.GetValidTokkouInfo().Find(a => a.sad.category == (byte)GameConfig.StageCategory.SideStoryHard &&
					(a.sad.targetId == 0 || a.sad.targetId == this.stageId));
				return (this.cacheIsExistTokkou != null);
			case GameConfig.StageCategory.League:
				if (this.cacheIsExistTokkou != null && this.cacheIsExistTokkou.sad.category == (byte)GameConfig.StageCategory.League)
				{
					return true;
				}
				// League, Arena and SRoad compare against the currently open season, PvP or tower
				// stage id rather than stageId.
				this.cacheIsExistTokkou = this.GetValidTokkouInfo().Find(a => a.sad.category == (byte)GameConfig.StageCategory.League && a.sad.targetId == this.getOpenLeagueSeasonId);
				return (this.cacheIsExistTokkou != null);
			case GameConfig.StageCategory.Arena:
				if (this.cacheIsExistTokkou != null && this.cacheIsExistTokkou.sad.category == (byte)GameConfig.StageCategory.Arena)
				{
					return true;
				}
				this.cacheIsExistTokkou = this.GetValidTokkouInfo().Find(a => a.sad.category == (byte)GameConfig.StageCategory.Arena && a.sad.targetId == this.getOpenPvPId);
				return (this.cacheIsExistTokkou != null);
			case GameConfig.StageCategory.SRoad:
				if (this.cacheIsExistTokkou != null && this.cacheIsExistTokkou.sad.category == (byte)GameConfig.StageCategory.SRoad)
				{
					return true;
				}
				this.cacheIsExistTokkou = this.GetValidTokkouInfo().Find(a => a.sad.category == (byte)GameConfig.StageCategory.SRoad && a.sad.targetId == this.openTowerStageId);
				return (this.cacheIsExistTokkou != null);
			// Categories without a case are reported as having no entry and leave the cache
			// untouched.
			default:
				return false;
		}
	}

	/// <summary>
	/// 特攻を持つキャラキャッシュの削除
	/// </summary>
	public void DeleteCacheExistTokkou()
	{
		// Clearing makes the next IsExistTokkou(category) search the valid entries again instead
		// of trusting the cached category.
		this.cacheIsExistTokkou = null;
	}
	
	/// <summary>
	/// 特攻を持つキャラ?
	/// </summary>
	public bool IsExistTokkou()
	{
		// Returns true at the first open record whose SpecialAttackData exists and whose category
		// and target stage pass IsTokkouStageOpen. Records without matching data are skipped
		// rather than failing.
		var openTokouCharaInfo = this.GetOpenTokkouInfo(false);
		foreach(var record in openTokouCharaInfo)
		{
			var specialAttackId = record.Key;
			var tokkouCharaData = record.Value;

			SpecialAttackData sad = this.specialAttackDataList.Find(a => a.specialId == specialAttackId);

			if (sad == null)
			{
				continue;
			}

			if (!this.IsTokkouStageOpen((GameConfig.StageCategory)sad.category, sad.targetId))
			{
				continue;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// 特攻を取得
	/// </summary>
	/// <param name="_charaId"></param>
	/// <returns></returns>
	private SpecialAttackInputParam GetTokkouChara(int _charaId)
	{
		// The predicate accepts every entry, so this finds the character in any open entry
		// regardless of category or target.
		return this.SearchTokkouData(sad => { return true; }, _charaId);
	}

	/// <summary>
	/// 特攻を取得、ステージカテゴリ指定
	/// </summary>
	private SpecialAttackInputParam GetTokkouChara(GameConfig.StageCategory stageCategory, int _charaId, int _stageId, bool isBattle = false)
	{
		// The predicate repeats the per-category target rules of IsExistTokkou(category). Event
		// and Trial use the _stageId argument, while League, SRoad and Arena ignore it in favour
		// of the open season, tower and PvP ids.
		return this.SearchTokkouData(sad =>
		{
			switch (stageCategory)
			{
				case GameConfig.StageCategory.Story:
					if (sad.category == (byte)GameConfig.StageCategory.Story && (sad.targetId == _stageId || sad.targetId == 0))
					{
						return true;
					}
					break;

				case GameConfig.StageCategory.StoryHard:
					if (sad.category == (byte)GameConfig.StageCategory.StoryHard && (sad.targetId == _stageId || sad.targetId == 0))
					{
						return true;
					}
					break;

				case GameConfig.StageCategory.SideStory:
					if (sad.category == (byte)GameConfig.StageCategory.SideStory && (sad.targetId == _stageId || sad.targetId == 0))
					{
						return true;
					}
					break;

				case GameConfig.StageCategory.SideStoryHard:
					if (sad.category == (byte)GameConfig.StageCategory.SideStoryHard && (sad.targetId == _stageId || sad.targetId == 0))
					{
						return true;
					}
					break;

				case GameConfig.StageCategory.Event:
					if (sad.category == (byte)GameConfig.StageCategory.Event && sad.targetId == _stageId)
					{
						return true;
					}
					break;

				case GameConfig.StageCategory.Trial:
					if (sad.category == (byte)GameConfig.StageCategory.Trial && sad.targetId == _stageId)
					{
						return true;
					}
					break;

				case GameConfig.StageCategory.League:
					if (sad.category == (byte)GameConfig.StageCategory.League && sad.targetId == this.getOpenLeagueSeasonId)
					{
						return true;
					}
					break;

				case GameConfig.StageCategory.SRoad:
					if (sad.category == (byte)GameConfig.StageCategory.SRoad && sad.targetId == this.openTowerStageId)
					{
						return true;
					}
					break;

				case GameConfig.StageCategory.Arena:
					if (sad.category == (byte)GameConfig.StageCategory.Arena && sad.targetId == this.getOpenPvPId)
					{
						return true;
					}
					break;
				default:
					return false;
			}

			return false;

		}, _charaId, isBattle);
	}

	/// <summary>
	/// 特攻を取得
	/// </summary>
	/// <param name="_charaId"></param>
	/// <returns></returns>
	private SpecialAttackInputParam SearchTokkouData(System.Predicate<SpecialAttackData> callback, int _charaId, bool isBattle = false)
	{
		// Records are visited in the order GetOpenTokkouInfo yields them, and the first entry that
		// passes every check and lists _charaId wins. When several entries contain the same
		// character, the earlier one's param is returned; null means none matched.
		var openTokouCharaInfo = this.GetOpenTokkouInfo(isBattle);
		foreach(var record in openTokouCharaInfo)
		{
			var specialAttackId = record.Key;

			SpecialAttackData sad = specialAttackDataList.Find(a => a.specialId == specialAttackId);

			if (sad == null)
			{
				continue;
			}

			// In battle the stage-open check is skipped, so the entry chosen for the battle still
			// applies even if IsTokkouStageOpen would now reject it.
			if (!isBattle)
			{
				// 有効なトッカウかどうかをチェック
				if (!this.IsTokkouStageOpen((GameConfig.StageCategory)sad.category, sad.targetId))
				{
					continue;
				}
			}

			if (!callback(sad))
			{
				continue;
			}

			var find = sad.specialAttackInputParamList.Find(a => a.charaId == _charaId);
			if (find != null)
			{
				return find;
			}
		}

		return null;
	}

	/// <summary>
	/// 特攻キャラ?
	/// </summary>
	public bool IsTokkouChara(int _charaId, bool isCheckCategory = true)
	{
		// Without the category check, a character counts if it is a boost target or appears in any
		// open entry.
		if (!isCheckCategory)
		{
			// チェック無し
			if (this.IsCharacterBoostTarget((uint)_charaId))
			{
				return true;
			}
			return (this.GetTokkouChara(_charaId) != null);
		}

		// チェック有り
		if (this.IsCharacterBoostTarget((uint)_charaId) && this.userInfo.selectMissionData.category == (byte)GameConfig.StageCategory.League)
		{
			// With the check, being a boost target is enough only while the selected mission is in
			// the League category.
			return true;
		}

		// Otherwise the entry must match the selected mission's category and stage_id.
		return (this.GetTokkouChara((GameConfig.StageCategory)this.userInfo.selectMissionData.category, _charaId, this.userInfo.selectMissionData.stage_id) != null);
	}

	/// <summary>
	/// 特攻キャラチェック、指定ステージID指定あり
	/// </summary>
	public bool IsTokkouChara(int _charaId, GameConfig.StageCategory _stageCategory, int _stageId)
	{
		// Same lookup as the checked IsTokkouChara, but with a caller-supplied category and stage
		// instead of the selected mission.
		return (this.GetTokkouChara(_stageCategory, _charaId, _stageId) != null);
	}
	#endregion
	
	/// <summary>
	/// デバッグキャラかどうか
	/// </summary>
	public bool IsDebugChara(uint _charaId)
	{
		// Ids from 95000 upward are treated as debug characters: 94999 returns false and 95000
		// returns true.
		if (_charaId >= 95000)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 戦闘用特攻データを取得
	/// </summary>
	/// <param name="_charaId"></param>
	public SpecialAttackInputParam GetBattleTokkouChara(int _charaId)
	{
		// Uses this.stageId rather than the selected mission's stage_id. It passes isBattle, which
		// both asks GetOpenTokkouInfo for battle records and skips the stage-open check.
		return this.GetTokkouChara((GameConfig.StageCategory)this.userInfo.selectMissionData.category, _charaId, this.stageId, true);
	}
	

	#region トッカウLimit文言取得
	/// <summary>
	/// トッカウLimit文言取得
	/// </summary>
	public string GetLimitTokkouTime(int year, int month, int day, int hour, int minute, int second)
	{
		// yyyy/MM/dd hh:mm
		return string.Format(this.GetLanguageData("system_978"), year, month, day, hour, minute);
	}
	#endregion

	#region 繋がるスキル
	//*******************************************************************************
	//繋がるスキル

	/// <summary>
	/// 繋がるスキルデータを取得
	/// </summary>
	/// <param name="_id"></param>
	/// <returns></returns>
	public ConnectSkill GetConnectSkillData(uint _id)
	{
		// Returns null when no entry has the id; GetConnectSkillEffectString checks for that case.
		return this.connectSkillDataList.Find(data => data.id == _id);
	}

	/// <summary>
	/// 繋がるスキルのリストを取得
	/// </summary>
	/// <param name="asset"></param>
	/// <param name="_useBin"></param>
	public void SetConnectSkillList(UnityEngine.Object asset, bool _useBin = false)
	{
		// Replaces the whole list with what the resource manager loads from the asset, passing
		// _useBin through.
		this.connectSkillDataList = this.rm.LoadConnectSkillDataList(asset, _useBin);
	}

	/// <summary>
	/// 繋がるスキルに条件が合うユニットを返す
	/// </summary>
	public Unit[] ConnectSkillMatch(uint skill_id, params Unit[] units)
	{
		// Resolves the skill id with GetConnectSkillData and delegates to the ConnectSkill
		// overload.
		return ConnectSkillMatch(this.GetConnectSkillData(skill_id), units);
	}

	/// <summary>
	/// 繋がるスキルに条件が合うユニットを返す
	/// </summary>
	public Unit[] ConnectSkillMatch(uint skill_id, Net.CharaData[] charas)
	{
		// Builds one Unit per chara_id in input order. A null from GetUnit is skipped by the
		// matcher but still counts toward units.Length, which the final length check compares
		// against.
		List<Unit> us = new List<Unit>();

		foreach (Net.CharaData chara in charas)
		{
			us.Add(this.GetUnit(chara.chara_id));
		}

		return ConnectSkillMatch(this.GetConnectSkillData(skill_id), us.ToArray());
	}

	/// <summary>
	/// 繋がるスキルに条件が合うユニットを返す
	/// </summary>
	public Unit[] ConnectSkillMatch(ConnectSkill connectSkill, params Unit[] units)
	{

		// The result is either empty, the whole units array, or the units collected here,
		// depending on the limited mode. Every early exit for too few units, id 0 or no usable
		// state ids returns an empty array.
		List<Unit> passIndices = new List<Unit>();

		// ユニットが足りない時は処理しない
		if (units.Length < 2)
		{
			return passIndices.ToArray();
		}

		// IDが0の時処理しない
		if (connectSkill.id == 0)
		{
			return passIndices.ToArray();
		}

		// ","がついていたら複数
		string[] abc = connectSkill.stateParamId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		// stateParamId is a comma separated list. Entries that don't parse as uint or equal 0 are
		// dropped, so "3,,0,x,5" yields the ids 3 and 5.
		List<uint> StateParamIds = new List<uint>();


		for (int i = 0; i < abc.Length; i++)
		{
			uint tmp = 0;
			if (uint.TryParse(abc[i], out tmp))
			{
				if (tmp == 0)
				{
					// スルー
					continue;
				}

				StateParamIds.Add(tmp);
			}
		}

		// With no usable state ids nothing can match, so the result is empty.
		if (StateParamIds.Count == 0)
		{
			// ステートがみつからなかったので戻す
			return passIndices.ToArray();
		}


		// --ここから精査--

		// stateTypeそのままだとわからずらいので読みやすいenumに
		stateType _stateType = stateType.Range;
		// stateType values 1, 2 and 3 select range, attribute or affiliation; any other value
		// keeps the Range default.
		switch (connectSkill.stateType)
		{
			case 1:
				_stateType = stateType.Range;				// 射程
				break;
			case 2:
				_stateType = stateType.Attribte;			// 属性
				break;
			case 3:
				_stateType = stateType.Affiliation;			// 種族

				break;
		}


		// limitedもそのままだとわからずらいので読みやすいenumに(matchは座標を考慮しないといけないので別処理
		limitedType _limitedType = limitedType.match;
		// limited values 1, 2 and 3 select match, either or otherThan; any other value keeps
		// match.
		switch (connectSkill.limited)
		{
			case 1:
				_limitedType = limitedType.match;
				break;
			case 2:
				_limitedType = limitedType.either;
				break;
			case 3:
				_limitedType = limitedType.otherThan;
				break;
		}

		// match座標用のリスト
		List<uint> tmpStateIDList_A = new List<uint>();
		// In match mode with two or more state ids, these lists gather the matching parameter
		// values of the first and second processed unit respectively.
		List<uint> tmpStateIDList_B = new List<uint>();

		// スキルリミ合致判定用
		int roop = 0;

		passIndices.Clear();
		// roop counts only units actually processed, so null or zero-id units don't advance it.
		// The match and either modes make their early decisions only on the first two processed
		// units (roop 0 and 1).
		foreach (Unit unit in units)
		{
			if (unit == null || unit.id == 0)
			{
				continue;
			}

			// １枚分のチェック用ユニットparamリスト
			uint[] unitParamCheckID = new uint[unit.charaTypes.Length];

			// ステータスごとに処理わけ
			switch (_stateType)
			{
				// 射程
				case stateType.Range:
					// Range and attribute fill only slot 0, and the array length always comes from
					// charaTypes.Length. The remaining slots stay 0, which the helper scans treat
					// as the end of the list.
					unitParamCheckID[0] = unit.circleNormalId;
					break;
				// 属性
				case stateType.Attribte:
					unitParamCheckID[0] = (uint)unit.attr;
					break;
				// 種別
				case stateType.Affiliation:
					// Affiliation copies all chara types, so a unit can match on any of them up to
					// the first 0 entry.
					for (int i = 0; i < unit.charaTypes.Length; i++)
					{
						unitParamCheckID[i] = unit.charaTypes[i];
					}
					break;
			}

			// limitedごとに処理わけ
			if (_limitedType == limitedType.match)
			{
				// 一致
				// スキル発動条件
				// ・ユニットとユニットが隣接していなければならない

				// ユニットがもうすでに確認済みなら処理をスルー
				bool AlreadyMatch = false;

				if (!AlreadyMatch)
				{
					// ステートIDの回数ぶん繰り返す
					for (int i = 0; i < StateParamIds.Count; i++)
					{
						// With a single state id, the unit goes straight into passIndices on a
						// hit. With more ids, only the parameter lists of the first two processed
						// units are filled, and passIndices stays empty.
						if (StateParamIds.Count == 1)
						{
							// １状態なら従来通りの処理
							AddBuddyUnitListDataCheck(unit, StateParamIds, unitParamCheckID, ref passIndices, ref AlreadyMatch);
						}

						else if (StateParamIds.Count >= 2)
						{
							// ２状態以上
							if (roop == 0)
							{
								// 最初
								AddParamIdListUnitDataCheck(StateParamIds, unitParamCheckID, i, ref tmpStateIDList_A);

							}
							else if (roop == 1)
							{
								// 二回目
								AddParamIdListUnitDataCheck(StateParamIds, unitParamCheckID, i, ref tmpStateIDList_B);
							}
						}




					}
				}


				// 一致か
				// スキルが発動可能か
				if (roop == 0)
				{
					// An empty list here means the unit at this position had no matching value, so
					// the skill cannot trigger and the call ends with an empty array.
					if (MatchUnitCheck(StateParamIds, ref passIndices, ref tmpStateIDList_A))
					{
						passIndices.Clear();
						return passIndices.ToArray();
					}
				}
				else if (roop == 1)
				{
					if (MatchUnitCheck(StateParamIds, ref passIndices, ref tmpStateIDList_B))
					{
						passIndices.Clear();
						return passIndices.ToArray();
					}
				}


				// tmpStateIDList_AとB共に、二個状態ある時に数が同じだったら終わる
				// ****イレギュラー判定****
				if (roop == 1)
				{
					// At the second unit, the pair passes if either unit alone carries every state
					// id, or if both keep values that differ at the same positions. With ids 3 and
					// 5, A = [3] and B = [5] keeps both lists non-empty and returns units. A = [3]
					// and B = [3] removes both entries and falls through to an empty result.
					if (tmpStateIDList_A.Count == StateParamIds.Count ||
					   tmpStateIDList_B.Count == StateParamIds.Count)
					{
						// 直線状態にユニットが並んでいる時
						return units;
					}
					else if (tmpStateIDList_A.Count == tmpStateIDList_B.Count)
					{
						// 最後の非一致をリストから座標を考慮して削除する
						for (int i = 0; i < tmpStateIDList_A.Count; i++)
						{
							// Values equal at the same index are removed from both lists with
							// Remove, leaving only the values the two units don't share.
							if (tmpStateIDList_A[i] == tmpStateIDList_B[i])
							{
								tmpStateIDList_A.Remove(tmpStateIDList_A[i]);
								tmpStateIDList_B.Remove(tmpStateIDList_B[i]);
							}
						}

						// 一致してない限りA、Bどちらかのリストのカウントは０ではない
						// A、B両方とも０ならば非一致がない為、アビが発動しない（そんな組み合わせはないはずだが一応判定
						// ※並びの順番で上三角と下三角が逆なだけの場合アビが発動しなかった時があり、非一致のチェックだけだとアビが発動しなかったので一致してる事を確認するこのような方法も内包
						if (tmpStateIDList_A.Count > 0 && tmpStateIDList_B.Count > 0)
						{
							// 直線状態にユニットが並んでいる時
							return units;
						}
					}
				}

			}
			else if (_limitedType == limitedType.either)
			{
				// 従来通りの処理
				// のいづれか合致しているか
				bool AlreadyMatch = false;
				// Either mode adds each unit that has any state id among its values. A fresh
				// AlreadyMatch per unit keeps later state ids from adding the same unit again.
				AddBuddyUnitListDataCheck(unit, StateParamIds, unitParamCheckID, ref passIndices, ref AlreadyMatch);

				// Once the second processed unit has been examined, any hit among the first two
				// returns only the hit units and skips the final length check. For example, a
				// first unit that matches and a second that doesn't give a one-element result.
				if (roop == 1 && passIndices.Count > 0)
				{
					// ２周目にして何かが合致していたらOK！
					return passIndices.ToArray();
				}
			}
			else if (_limitedType == limitedType.otherThan)
			{
				// 合致しない
				// スキル発動条件
				// ・種族以外のアビ持ちがいるならスキルの効果無し
				bool hitState = false;

				// 状態適用されていたらTRUE
				HitStateCheck(StateParamIds, unitParamCheckID, ref hitState);

				// 状態適用されてなかったのでリストに追加
				if (!hitState)
				{
					// otherThan collects the units that carry none of the state ids.
					passIndices.Add(unit);
				}
				// If the first processed unit carries a state id, the result is empty at once.
				if (roop == 0 && passIndices.Count == 0)
				{
					//１周目で合致しているユニットがいなければ、もうアビが発動する事はないので戻す
					return passIndices.ToArray();
				}
			}

			roop++;
		}

		// いづれのLimitedでも、発動しなかったら何もなしで戻す
		if (units.Length > passIndices.Count)
		{
			// Reaching here, the result survives only if passIndices holds at least as many
			// entries as units, meaning every input slot was added; otherwise it is emptied. In
			// multi-id match mode passIndices is never filled, so that path always ends empty.
			passIndices.Clear();
		}


		return passIndices.ToArray();
	}

	/// <summary>
	/// Adds _unit to BuddyUnitList when a state id equals one of its values before the first 0.
	/// HitState stops later ids from being tried, but the scan for the current id continues, so a
	/// value repeated in _UnitParamCheckID adds the unit again.
	/// </summary>
	public void AddBuddyUnitListDataCheck(Unit _unit, List<uint> _StateParamIds, uint[] _UnitParamCheckID, ref List<Unit> BuddyUnitList, ref bool HitState)
	{
		for (int i = 0; i < _StateParamIds.Count; i++)
		{
			if (!HitState)
			{
				for (int j = 0; j < _UnitParamCheckID.Length; j++)
				{
					if (_UnitParamCheckID[j] == 0)
					{
						break;
					}

					if (_StateParamIds[i] == _UnitParamCheckID[j])
					{
						BuddyUnitList.Add(_unit);

						HitState = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Appends each value of the unit equal to the state id at index _i, scanning until the first
	/// 0. The order of the state ids therefore decides the order of the collected values.
	/// </summary>
	public void AddParamIdListUnitDataCheck(List<uint> _StateParamIds, uint[] _UnitParamCheckID, int _i, ref List<uint> ParamIdList_unit)
	{

		for (int j = 0; j < _UnitParamCheckID.Length; j++)
		{
			if (_UnitParamCheckID[j] == 0)
			{
				break;
			}

			if (_StateParamIds[_i] == _UnitParamCheckID[j])
			{
				ParamIdList_unit.Add(_UnitParamCheckID[j]);
			}
		}
	}


	public void HitStateCheck(List<uint> _StateParamIds, uint[] _UnitParamCheckID, ref bool HitState)
	{
		// HitState is reset once, so a hit on any of the state ids is kept to the return and later
		// ids are not checked.
		HitState = false;
		for (int i = 0; i < _StateParamIds.Count; i++)
		{
			if (!HitState)
			{
				for (int j = 0; j < _UnitParamCheckID.Length; j++)
				{
					if (_UnitParamCheckID[j] == 0)
					{
						break;
					}

					if (_StateParamIds[i] == _UnitParamCheckID[j])
					{
						HitState = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true when the caller should stop with an empty result. With one state id that
	/// happens when BuddyUnitList is empty; with two or more, when ParamIdList_unit is empty. An
	/// empty state id list returns false.
	/// </summary>
	public bool MatchUnitCheck(List<uint> _StateParamIds, ref List<Unit> BuddyUnitList, ref List<uint> ParamIdList_unit)
	{
		bool passIndicesCountCk = false;

		// カウントが０なら判定のある演出をするためにPassIndices.ToArray();をそのまま戻す
		if (_StateParamIds.Count == 1)
		{
			// １状態だったら従来の挙動
			if (BuddyUnitList.Count == 0)
			{
				return passIndicesCountCk = true;
			}
		}
		else if (_StateParamIds.Count >= 2)
		{
			// ２状態以上（座標チェック追加）
			if (ParamIdList_unit.Count == 0)

			{
				return passIndicesCountCk = true;
			}
		}

		return passIndicesCountCk;
	}


	public string GetConnectSkillEffectString(uint _connectSkillId)
	{
		// Unknown skill ids give an empty string. Otherwise the skill's language template is
		// filled with the parameters GetScriptParams derives from secondScript.
		ConnectSkill tmp = GetConnectSkillData(_connectSkillId);
		if (tmp == null)
		{
			return string.Empty;
		}

		return string.Format(this.GetLanguageData(tmp.effectLangId), this.GetScriptParams(tmp.secondScript));
	}
	//繋がるスキル
	//*******************************************************************************
	#endregion


	#region マテリアル取得用
	public string GetMaterialLeagueRankingText(uint unitID)
	{
		// Like the other material builders, this returns an empty string unless the unit exists,
		// the event is open and the reward check finds the character. The result is a ■ heading
		// line followed by an object tag carrying the unit id.
		Unit unit = this.GetUnit(unitID);
		if (unit == null)
		{
			return string.Empty;
		}

		// リーグが開催中じゃない
		if (!this.isExistOpenLeague)
		{
			return string.Empty;
		}

		string text = string.Empty;
		if (this.IsExistTargetLeagueRankingReward(GameConfig.PresentItemType.Charactor, unitID))
		{
			text = "■"
				+ this.GetLanguageData("common_name_633")
				+ " " + this.GetLanguageData("common_name_652") + "\n"
				+ string.Format("$(OBJECT)unit_{0}$", unit.id);
		}

		return text;
	}

	public string GetMaterialLeagueTitleText(uint unitID)
	{
		Unit unit = this.GetUnit(unitID);
		if (unit == null)
		{
			return string.Empty;
		}

		// リーグが開催中じゃない
		if (!this.isExistOpenLeague)
		{
			return string.Empty;
		}

		string text = string.Empty;
		if (this.IsExistTargetLeagueTitleReward(GameConfig.PresentItemType.Charactor, unitID))
		{
			// Same layout as the ranking text, with the title reward label instead.
			text = "■"
				+ this.GetLanguageData("common_name_633")
				+ " " + this.GetLanguageData("system_1023") + "\n"
				+ string.Format("$(OBJECT)unit_{0}$", unit.id);
		}

		return text;
	}

	public string GetMaterialArenaFloorText(uint unitID)
	{
		// The arena variants are gated on the open PvP flag and use the arena labels.
		Unit unit = this.GetUnit(unitID);
		if (unit == null)
		{
				return string.Empty;
		}

		// アリーナのランキング報酬用
		if (!this.isExsistOpenPvP)
		{
			return string.Empty;
		}

		string text = string.Empty;
		if (this.IsExistTargetPvPFloorReward(GameConfig.PresentItemType.Charactor, unitID))
		{
			text = "■"
				+ this.GetLanguageData("common_name_55") + " "
				+ this.GetLanguageData("ui_arena_0134") + "\n"
				+ string.Format("$(OBJECT)unit_{0}$", unit.id);
		}
		return text;
	}

	public string GetMaterialArenaRankingText(uint unitID)
	{
		Unit unit = this.GetUnit(unitID);
		if (unit == null)
		{
			return string.Empty;
		}

		// アリーナのランキング報酬用
		if (!this.isExsistOpenPvP)
		{
			return string.Empty;
		}

		string text = string.Empty;
		if (this.IsExistTargetPvPRankingReward(GameConfig.PresentItemType.Charactor, unitID))
		{
			text = "■"
				+ this.GetLanguageData("common_name_55") + " "
				+ this.GetLanguageData("ui_arena_0132") + "\n"
				+ string.Format("$(OBJECT)unit_{0}$", unit.id);
		}
		return text;
	}

	public string GetMaterialAchievementsLimitedText(uint unitID)
	{
		Unit unit = this.GetUnit(unitID);
		if (unit == null)
		{
			return string.Empty;
		}

		string text = string.Empty;
		// A limited reward that can currently be obtained and an expired one that can still be
		// received produce the same text.
		if (this.IsExistTargetLimitedReward(GameConfig.PresentItemType.Charactor, unitID))
		{
			text = "■" + this.GetLanguageData("common_name_620") + "\n"
				+ string.Format("$(OBJECT)unit_{0}$", unit.id);
		}
		else if (this.IsExistExpiredReceivableLimitedReward(GameConfig.PresentItemType.Charactor, unitID))
		{
			text = "■" + this.GetLanguageData("common_name_620") + "\n"
				+ string.Format("$(OBJECT)unit_{0}$", unit.id);
		}

		return text;
	}

	public string GetMaterialMissionText(uint unitID)
	{
		uint fromUnId = 0;
		// Takes the first unit in units.Values whose evoId equals unitID, and lists it under the
		// source-unit heading; any further such units are not listed.
		foreach (Unit unit in this.units.Values)
		{
			if (unit.evoId == unitID)
			{
				fromUnId = unit.id;
				break;
			}
		}

		List<UnitDropMissionIdData> missionIds = this.unitDropMissionData[(int)unitID];
		// An empty string is returned only when there is neither such a unit nor drop mission data
		// for unitID.
		if (fromUnId == 0 && missionIds == null)
		{
			return string.Empty;
		}

		StringBuilder stringBuilder = new StringBuilder();

		// 進化元
		if (fromUnId != 0)
		{
			Unit fromUn = this.GetUnit(fromUnId);
			string text = string.Format("■{0}\n", GetLanguageData("common_name_13"));

			stringBuilder.Append(text);
			text = string.Format("$(OBJECT)unit_{0}$", fromUn.id);

			stringBuilder.Append(text);
		}

		// ドロップ
		if (missionIds != null)
		{
			int sectionId = 0;
			// Mission titles are cut by Separate(40) and continued on indented lines.
			int maxLength = 40;


			var results = new List<List<string>>();

			// There is one bucket per category index 0 through 9, so results[stageData.category]
			// requires each listed stage's category to be below 10.
			for (int categoryCnt = 0; categoryCnt < 10; categoryCnt++)
			{
				results.Add(new List<string>());
			}

			// Sorting by missionId ascending puts missions of the same stage next to each other,
			// so the banner logic below sees consecutive runs.
			missionIds.Sort((a, b) => { return (int)a.missionId - (int)b.missionId; });
			foreach (UnitDropMissionIdData missionId in missionIds)
			{
				// よく使うので変数にいれておこう
				StageData stageData = this.GetCacheStageData(missionId.missionId);

				string sectionIdText = string.Empty;
				

				if (stageData == null)
				{
					continue;
				}

				// 作戦フラグを見て表示スルー判定
				if (!this.IsOpenStage((uint)stageData.id) && !stageData.isUnitDropAdress)
				{
					continue;
				}


				// sectionId holds the previous stage id, so a banner line is added only for the
				// first mission of each run of the same Event or Trial stage.
				if (sectionId != stageData.id )
				{
					if (stageData.category == (byte)GameConfig.StageCategory.Event || stageData.category == (byte)GameConfig.StageCategory.Trial)
					{
						var bannerKey = string.Format(this.playerParamInfo.useDownLoadBannerFormat, stageData.id);
						if (!this.eventMissionBanners.IsCache(bannerKey))
						{
							// Event and Trial missions whose banner isn't cached are dropped
							// entirely. sectionId isn't updated for them, so the next mission of
							// that stage checks the cache again.
							continue;
						}

						// EVENT & TRIALカテゴリはバナーも表示
						sectionIdText = string.Format("$(OBJECT){0}$\n", stageData.id);
					}
				}
				sectionId = stageData.id;

				MissionInfo missionInfo = this.GetMissionInfo(missionId.missionId);

				string missionText = string.Format("　　・{0}\n", string.Join("\n　　　", this.GetLanguageData(missionInfo.langMissionTitleId).Separate(maxLength)));


				// ここから代入処理
				StringBuilder _stringBuilder = new StringBuilder();
				_stringBuilder.Append(sectionIdText);
				_stringBuilder.Append(missionText);


				// Text is bucketed by category and then emitted category by category in index
				// order, so the output follows the enum values rather than the mission ids.
				results[stageData.category].Add(_stringBuilder.ToString());
			}


			// 実際に文字列に結合する部分
			for (int i = 0; i < results.Count; ++i)
			{
				if (results[i].Count > 0)
				{
					// SideStory categories get an empty name from GetCategoryText, so their
					// heading is just ■.
					string text = string.Format("■{0}\n", GetCategoryText((GameConfig.StageCategory)i));
					stringBuilder.Append(text);

					foreach (var str in results[i])
					{
						stringBuilder.Append(str);
					}
				}
			}
		}

		return stringBuilder.ToString();
	}

	public string GetMaterialJewelShopText(uint unitID)
	{
		StringBuilder stringBuilder = new StringBuilder();

		// Each jewel shop type whose product list contains the unit adds its own heading. Trial
		// and League have their own labels, and all other types share one.
		foreach (GameConfig.JewelShopType type in Enum.GetValues(typeof(GameConfig.JewelShopType)))
		{
			List<JewelShopListData> products = this.nm.GetNekobaaProductList((uint)type);
			if (this.IsExistJewelShopItem(unitID, products))
			{
				string text;
				switch (type)
				{
					case GameConfig.JewelShopType.Trial:
						text = GetLanguageData("common_name_617");
						break;
					case GameConfig.JewelShopType.League:
						text = GetLanguageData("common_name_751");
						break;
					default:
						text = GetLanguageData("common_name_540");
						break;
				}

				string index = string.Format("■{0}\n"
					+ "$(OBJECT)unit_{1}$"
					, text, unitID);
				stringBuilder.Append(index);
			}
		}

		// Each open limited jewel shop is checked separately, and a match lists the shop's name
		// under a common label.
		foreach (Net.JewelLimitedMasterData openDatum in this.nm.startUpData.m_jewel_limited_open.Values)
		{
			List<JewelShopListData> products = this.nm.GetNekobaaProductLimitedList(openDatum.jewel_limited_id);
			if (this.IsExistJewelShopItem(unitID, products))
			{
				string label = GetLanguageData("common_name_624");
				string name = this.GetGemLimitedName(openDatum.jewel_limited_id);

				string index = string.Format("■{0}\n"
					+ "　{1}\n"
					+ "$(OBJECT)unit_{2}$"
					, label, name, unitID);
				stringBuilder.Append(index);
			}
		}

		return stringBuilder.ToString();
	}

	public bool IsExistJewelShopItem(uint unitID, List<JewelShopListData> products)
	{
		foreach (JewelShopListData product in products)
		{
			// Each product's get_item_package is deserialized as ItemPackageData[]. The check
			// returns true at the first chara_id equal to unitID, and false when no product lists
			// it or products is empty.
			Net.ItemPackageData[] itemIdsArray = StringUtil.Deserialize<Net.ItemPackageData[]>(product.get_item_package);
			for (int itemIdsArrayCnt = 0; itemIdsArrayCnt < itemIdsArray.Length; itemIdsArrayCnt++)
			{
				for (int itemIdsCnt = 0; itemIdsCnt < itemIdsArray[itemIdsArrayCnt].chara_id.Length; itemIdsCnt++)
				{
					if (itemIdsArray[itemIdsArrayCnt].chara_id[itemIdsCnt] == unitID)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public static string GetCategoryText(GameConfig.StageCategory category)
	{
		// This method is static, so it reads language data through the singleton instance.
		// SideStory and SideStoryHard return an empty string directly, while categories without a
		// key, such as League or Arena, pass an empty key to GetLanguageData.
		string languagekey = string.Empty;
		switch (category)
		{
			case GameConfig.StageCategory.Event: languagekey = "common_name_49"; break;
			case GameConfig.StageCategory.Story: languagekey = "common_name_375"; break;
			case GameConfig.StageCategory.StoryHard: languagekey = "common_name_376"; break;
			case GameConfig.StageCategory.Trial: languagekey = "system_719"; break;
			case GameConfig.StageCategory.SRoad: languagekey = "common_name_561"; break;
			case GameConfig.StageCategory.SideStory:
			case GameConfig.StageCategory.SideStoryHard:
				return string.Empty;
			default:
				break;
		}
		return SingleObject<ExternalData>.instance.GetLanguageData(languagekey);
	}
	#endregion

	#region 限定ガチャ

	public string GetLimitedCoinDropMessage(string  _subTitle ,uint _itemId)
	{
		// Item id 0 builds no message.
		if (_itemId < 1)
		{
			return string.Empty;
		}

		string text = string.Empty;
		text = string.Format("{0}\n" + "$(OBJECT)item_{1}$", _subTitle, _itemId);
		return text;
	}

	#endregion

	#region １回転の時に飛ぶガチャ
	public int GetGashaTartgetId
	{
		get
		{
			// Reading consumes the value: a negative target is clamped to 0 and the field is
			// reset. Setting -5 and then reading gives 0; setting 12 gives 12 on the first read
			// and 0 on the next.
			int gashaTartgetId = Mathf.Clamp(this._gashaTartgetId, 0, int.MaxValue);
			this._gashaTartgetId = 0; //終了したらデフォルト値にリセット
			return gashaTartgetId;
		}
	}

	public int SetGashaTartgetId
	{
		set
		{
			// Write-only counterpart of GetGashaTartgetId that stores the value unchanged,
			// negatives included.
			this._gashaTartgetId = value;
		}
	}
	#endregion

	#region ガチャチケット

	/// <summary>
	/// ガチャチケットマスタデータ取得
	/// </summary>
	/// <param name="gasha_ticket_id"></param>
	/// <returns>Nullはありえない</returns>
	public IGashaTicketData GetGashaTicketMasterData(uint gasha_ticket_id)
	{
		GashaTicketData data = this.rm.gashaTicketList.Find((int)gasha_ticket_id);

		if (data == null)
		{
			// Unknown ids get a fresh GashaTicketData built from the id, so the name and icon
			// helpers never receive null.
			return new GashaTicketData((int)gasha_ticket_id);
		}

		return data;
	}

	/// <summary>
	/// ガチャチケットの名称を取得
	/// </summary>
	public string GetGashaTicketName(uint gasha_ticket_id)
	{
		var data = GetGashaTicketMasterData(gasha_ticket_id);
		// The ticket's name entry is followed directly by a common suffix entry, with no
		// separator.
		return string.Format("{0}{1}", rm.ed.GetLanguageData( data.GetNameLangId()), rm.ed.GetLanguageData("common_name_545"));
	}

	/// <summary>
	/// ガチャチケットのアイコンIDを取得
	/// </summary>
	public int GetGashaTicketIconId(uint gasha_ticket_id)
	{
		var data = GetGashaTicketMasterData(gasha_ticket_id);
		return data.GetIconId();
	}

	/// <summary>
	/// ガチャチケットアイコン(小)取得
	/// </summary>
	public string GetGashaTicketSmallIconName(uint gasha_ticket_id)
	{
		var ticketData = GetGashaTicketMasterData(gasha_ticket_id);
		// The icon id is zero-padded to four digits, so icon 7 gives gasha_ticket_icon_0007.
		return string.Format("gasha_ticket_icon_{0:D4}",ticketData.GetIconId());
	}

	/// <summary>
	/// 開催中のガチャチケット一覧
	/// </summary>
	public Net.GashaTicketOpenData[] GetOpenTicketGasha()
	{
		return GetOpenTicketGasha(TimeUtility.GetNow());
	}

	/// <summary>
	/// 開催中のガチャチケット一覧
	/// </summary>
	public Net.GashaTicketOpenData[] GetOpenTicketGasha(DateTime now)
	{
		// Keeps only the tickets whose op_date to ed_date window contains now, according to
		// IsOpenDateTime.
		return Array.FindAll(this.nm.startUpData.GetGashaTicketOpenDatas(), (ticket) =>
		{
			return IsOpenDateTime(ticket.op_date, ticket.ed_date, now);
		});
	}

	/// <summary>
	/// チケットガチャが開催中かどうか
	/// </summary>
	public bool IsExistOpenTicketGasha(DateTime now)
	{
		Net.GashaTicketOpenData[] _open_datas = GetOpenTicketGasha(now);
		// Returns true as soon as one non-null open entry exists.
		if (_open_datas == null || _open_datas.Length < 1)
		{
			return false;
		}

		foreach (var _data in _open_datas)
		{
			if (_data != null)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// ガチャチケットの所持数を取得
	/// </summary>
	public uint GetGashaTicketPossess(uint gasha_ticket_id)
	{
		Net.GashaTicketPossessData possessData = Array.Find(this.userInfo.playerData.GetGashaTicketPossessDatas(), gasha => gasha.g_ticket_id == gasha_ticket_id);

		// A ticket with no possession record counts as 0.
		return possessData == null ? 0 : possessData.g_ticket_num;
	}

	/// <summary>
	/// 危険なガチャチケットがあるか
	/// </summary>
	public bool CheckCloseToExpireGashaTicket()
	{
		// CheckCloseToExpireAlertDate takes alert_g_ticket_date by ref and must pass before any
		// ticket is inspected.
		if (!this.CheckCloseToExpireAlertDate(ref this.alert_g_ticket_date))
		{
			return false;
		}

		// This is a lazy query over possessed tickets with a non-zero count, and it is enumerated
		// by the loop below.
		var alert_gasha_ids = this.userInfo.playerData.GetGashaTicketPossessDatas()
																	.Where(gasha => gasha.g_ticket_num != 0)//所持数が0以外
																	.Select(gasha_id => gasha_id.g_ticket_id);//チケットID取得

		var ticketExpireDatas = this.nm.startUpData.GetGashaTicketExpireDatas();
		int sec = this.nm.ed.playerParamInfo.gashaExpireCaution;
		DateTime now = TimeUtility.GetNow();

		foreach (uint gasha_ticket_id in alert_gasha_ids)
		{
			//期限が登録されている所持しているチケットを取得
			var expireData = Array.Find(ticketExpireDatas, gasha => gasha.g_ticket_id == gasha_ticket_id);

			// Tickets without an expiry record never trigger the alert.
			if (expireData == null)
			{
				continue;//(有効期限がない可能性もあるので、nullが戻ったらスルー)
			}

			double sec_left = (expireData.expire_date - now).TotalSeconds;
			// Returns true when the remaining time is positive and below gashaExpireCaution
			// seconds. With 86400 configured, a ticket expiring in 3600 seconds alerts and an
			// already expired one does not.
			if (sec_left > 0 && sec_left < sec)
			{
				return true;
			}
		}

		return false;
	}
	#endregion // ガチャチケット
}
