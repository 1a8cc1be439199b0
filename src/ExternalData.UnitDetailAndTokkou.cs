/*
 * Derives the data that the unit detail screens and the tokkou listings display: material tallies
 * for exceeding limits, formatted skill text, ability icon state, costs, ability stat bonuses and
 * the detail background. Most methods resolve ids through GetUnit, GetStageData, GetAbilitySkill
 * and GetLanguageData, and fall back to empty objects, fixed strings or defaults when a record is
 * missing. The tokkou methods form a pipeline. GetOpenTokkouInfo filters the startup entries by
 * date, GetValidTokkouInfo joins them to SpecialAttackData and keeps those whose target is open,
 * and GetTokkouStageInChara and GetTokkouCharaInStage regroup that result by character or by the
 * selected stage.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ExternalData : SingleObject<ExternalData>
{
	/// <summary>
	/// Counts how many of each material character the unit's exceed-limit recipe for this character
	/// needs, keyed by the material's chara_id as a string. Recipe entries below 1 are dropped. An
	/// entry that GetPlayerMaterialCharaData cannot resolve is skipped. Two entries that resolve to
	/// the same chara_id give one entry with num 2. The result is empty when the unit is missing or
	/// has id 0.
	/// </summary>
	public Dictionary<string, Net.CharaMaterialData> GetExLimitMaterialCharas(Net.CharaData _baseCharaData)
	{
		Dictionary<string, Net.CharaMaterialData> dictionary = new Dictionary<string, Net.CharaMaterialData>();
		Unit unit = this.GetUnit(_baseCharaData.chara_id, GameConfig.BattleMode.Normal);
		if (unit != null && unit.id > 0u)
		{
			uint[] exLimitRecipe = unit.GetExLimitRecipe(_baseCharaData);
			List<uint> list = new List<uint>();
			uint[] array = exLimitRecipe;
			for (int i = 0; i < array.Length; i++)
			{
				uint num = array[i];
				// Recipe ids below 1 are discarded before any lookup, so zeros never reach
				// GetPlayerMaterialCharaData.
				if (num >= 1u)
				{
					list.Add(num);
				}
			}
			foreach (uint current in list)
			{
				Net.CharaMaterialData playerMaterialCharaData = this.GetPlayerMaterialCharaData(current);
				if (playerMaterialCharaData != null)
				{
					if (dictionary.ContainsKey(playerMaterialCharaData.chara_id.ToString()))
					{
						// A repeated material raises the count on the existing entry instead of
						// adding a second key.
						dictionary[playerMaterialCharaData.chara_id.ToString()].num += 1u;
					}
					else
					{
						// The new entry is built from the recipe id and a count of 1, while the
						// key comes from the resolved material's chara_id.
						dictionary.Add(playerMaterialCharaData.chara_id.ToString(), new Net.CharaMaterialData(current, 1u));
					}
				}
			}
		}
		return dictionary;
	}
	public uint getCharaLuckMax
	{
		get
		{
			return 99u;
		}
	}
	public string GetFavoriteIconName(bool _isFavorite)
	{
		// Chooses between the two fixed sprite names for the favorite toggle.
		return (!_isFavorite) ? "charadetail_rock_btn_off" : "charadetail_rock_btn_on";
	}
	public string GetAbilityIconName(int _abilityId)
	{
		// Pads the id to four digits, so 12 gives "icon_ability_0012".
		return string.Format("icon_ability_{0:D4}", _abilityId);
	}
	/// <summary>
	/// True only for the mix, evolve, blazing-evolve and revert-evolve UX views of the transition
	/// target. The exceed-limit UX view and every other mode give false.
	/// </summary>
	public bool isUXCharaDetail
	{
		get
		{
			TransitMode to = (TransitMode)this.transitParam.to;
			switch (to)
			{
			case TransitMode.UnitDetail_Mix_UXView:
			case TransitMode.UnitDetail_Evolve_UXView:
			case TransitMode.UnitDetail_BlazingEvolve_UXView:
			case TransitMode.UnitDetail_RevertEvolve_UXView:
				return true;
			case TransitMode.UnitDetail_ExceedLimit_UXView:
			default:
				return false;
			}
		}
	}
	/// <summary>
	/// Formats the field skill's explanation text with its script parameters. A skill id below 1,
	/// or a skill that cannot be found, returns a fixed message instead. The buddy, ability and
	/// normal skill variants below follow the same pattern.
	/// </summary>
	public string GetFieldSkillInfoText(uint _skillId)
	{
		if (_skillId < 1u)
		{
			return "スキルIDが不正です";
		}
		PassiveSkill fieldSkills = this.GetFieldSkills(_skillId);
		if (fieldSkills == null)
		{
			return "スキルデータが不正です";
		}
		string result;
		// If formatting throws, for example because the text has more placeholders than the
		// parameters supply, the raw unformatted text is used. The fallback lookup sits outside
		// the try, so an exception from it still propagates.
		try
		{
			result = string.Format(this.GetLanguageData(fieldSkills.explanationLangId), this.GetScriptParams(fieldSkills.secondScript));
		}
		catch
		{
			result = this.GetLanguageData(fieldSkills.explanationLangId);
		}
		return result;
	}
	public string GetBuddySkillInfoText(uint _skillId)
	{
		if (_skillId < 1u)
		{
			return "スキルIDが不正です";
		}
		PassiveSkill buddySkill = this.GetBuddySkill(_skillId);
		if (buddySkill == null)
		{
			return "スキルデータが不正です";
		}
		string result;
		try
		{
			result = string.Format(this.GetLanguageData(buddySkill.explanationLangId), this.GetScriptParams(buddySkill.secondScript));
		}
		catch
		{
			result = this.GetLanguageData(buddySkill.explanationLangId);
		}
		return result;
	}
	public string GetAbilitySkillInfoText(uint _skillId)
	{
		if (_skillId < 1u)
		{
			return "スキルIDが不正です";
		}
		// Validates the id and then delegates to the overload that takes the skill object, so the
		// null check lives in one place.
		return this.GetAbilitySkillInfoText(this.GetAbilitySkill(_skillId));
	}
	public string GetAbilitySkillInfoText(AbilitySkill skill)
	{
		if (skill == null)
		{
			return "スキルデータが不正です";
		}
		string result;
		try
		{
			result = string.Format(this.GetLanguageData(skill.explanationLangId), this.GetScriptParams(skill.secondScript));
		}
		catch
		{
			result = this.GetLanguageData(skill.explanationLangId);
		}
		return result;
	}
	public string GetSkillInfoText(uint _skillId)
	{
		if (_skillId < 1u)
		{
			return "スキルIDが不正です";
		}
		return this.GetSkillInfoText(this.GetSkill(_skillId));
	}
	public string GetSkillInfoText(Skill skill)
	{
		if (skill == null)
		{
			return "スキルデータが不正です";
		}
		string result;
		try
		{
			// Normal skills read their text from langInfoID, whereas the passive and ability
			// skills use explanationLangId.
			result = string.Format(this.GetLanguageData(skill.langInfoID), this.GetScriptParams(skill.secondScript));
		}
		catch
		{
			result = this.GetLanguageData(skill.langInfoID);
		}
		return result;
	}
	/// <summary>
	/// Shows or hides each ability icon and its popup button by whether the unit has an ability in
	/// that slot. The same index is used into abilityList, popUpButtons and _unit.abilityID, so
	/// each of these needs at least abilityList.Count entries.
	/// </summary>
	public void SetAbilityIconEnables(uint _chara_ability_count, Unit _unit, List<UISprite> abilityList, List<PopupMsgButton> popUpButtons)
	{
		for (int i = 0; i < abilityList.Count; i++)
		{
			bool flag = false;
			if (_unit.abilityID[i] > 0u)
			{
				flag = true;
				// Slot i counts as learned when i + 1 does not exceed the learned count. With a
				// count of 2, slots 0 and 1 are white and slot 2 is gray. The long casts compare
				// the unsigned count with the int index without wrapping.
				if ((long)((ulong)_chara_ability_count) < (long)i + 1L)
				{
					abilityList[i].color = ExternalData.COLOR_ABILITY_NOT_LEARN;
				}
				else
				{
					abilityList[i].color = ExternalData.COLOR_ABILITY_LEARN;
				}
			}
			else
			{
				flag = false;
			}
			abilityList[i].enabled = flag;
			popUpButtons[i].enabled = flag;
			// The collider is toggled along with the button so that a hidden slot cannot be
			// tapped.
			BoxCollider component = popUpButtons[i].GetComponent<BoxCollider>();
			if (component != null)
			{
				component.enabled = flag;
			}
			if (flag)
			{
				// Sprite, title and text are filled only for enabled slots, which leaves empty
				// slots unchanged.
				AbilitySkill abilitySkill = this.GetAbilitySkill(_unit.abilityID[i]);
				abilityList[i].spriteName = this.GetAbilityIconName(abilitySkill.iconType);
				popUpButtons[i].titleText = this.GetLanguageData(abilitySkill.nameLangId);
				popUpButtons[i].contentText = this.GetLanguageData(abilitySkill.explanationLangId);
			}
		}
	}
	public static Color COLOR_ABILITY_LEARN
	{
		get
		{
			return Color.white;
		}
	}
	public static Color COLOR_ABILITY_NOT_LEARN
	{
		get
		{
			return Color.gray;
		}
	}
	/// <summary>
	/// Returns a new empty CircleData for an unknown id instead of null.
	/// </summary>
	public CircleData GetCircleData(uint _circleId)
	{
		if (this.rm.circleDatas.ContainsKey(_circleId))
		{
			return this.rm.circleDatas[_circleId];
		}
		return new CircleData();
	}
	/// <summary>
	/// Like GetCircleData, an unknown id gives a new empty list rather than null.
	/// </summary>
	public AIPattern.AIPatternList GetAIData(int _aiId)
	{
		if (this.rm.aiDatas.ContainsKey(_aiId))
		{
			return this.rm.aiDatas[_aiId];
		}
		return new AIPattern.AIPatternList();
	}
	/// <summary>
	/// Converts the zero-based drop index to a rarity value. It accepts 1 to 9 and 90 to 99 and
	/// maps anything else to 0. For example, index 4 gives 5, index 89 gives 90, and index 9 gives
	/// 10, which becomes 0.
	/// </summary>
	public int GetUnitDropIconRare(int dropIndex)
	{
		int num = dropIndex + 1;
		if (num > 0 && num < 10)
		{
			return num;
		}
		if (90 <= num && num < 100)
		{
			return num;
		}
		return 0;
	}
	public void SetUnitCost(UILabel costLabel, Unit unit, Net.CharaUnitData _charaData)
	{
		this.SetUnitCost(costLabel, unit, _charaData.ability_count);
	}
	/// <summary>
	/// Shows the cost adjusted by the ability level. A unit that cannot battle shows "-". The label
	/// turns DownColor whenever the adjusted cost differs from the base cost, even though the
	/// number is hidden.
	/// </summary>
	public void SetUnitCost(UILabel costLabel, Unit unit, uint abilityLevel)
	{
		int costWithAbility = unit.GetCostWithAbility(abilityLevel);
		costLabel.text = ((!unit.CanBattle) ? "-" : costWithAbility.ToString());
		costLabel.color = ((unit.GetCost() != costWithAbility) ? GameConfig.DownColor : Color.white);
	}
	/// <summary>
	/// Sums the num of every material that would raise the unit's ability level. The evolution tree
	/// is looked up once and captured by the FindAll predicate.
	/// </summary>
	public uint GetAbilityLevelUpCount(Unit unit, List<Net.CharaMaterialData> arrayList)
	{
		uint num = 0u;
		List<uint> tree = this.GetEvolutionAbilityTree(unit);
		using (List<Net.CharaMaterialData>.Enumerator enumerator = arrayList.FindAll((Net.CharaMaterialData x) => this.IsAbilityLevelUp(tree, x, unit.albumId)).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Net.CharaMaterialData current = enumerator.Current;
				num += current.num;
			}
		}
		return num;
	}
	public bool IsAbilityLevelUp(Unit unit, Net.CharaMaterialData charaData)
	{
		return this.IsAbilityLevelUp(this.GetEvolutionAbilityTree(unit), charaData, unit.albumId);
	}
	private List<uint> GetEvolutionAbilityTree(Unit unit)
	{
		return this.rm.evoAbilityTree.Find(unit.id);
	}
	/// <summary>
	/// A material qualifies if its chara_id is in the base unit's evolution tree. Otherwise it
	/// qualifies only if it resolves to a real unit, the base album id is at least 1, and that unit
	/// reports IsAbilityUpUnit for the album.
	/// </summary>
	private bool IsAbilityLevelUp(List<uint> evoAbilityTree, Net.CharaMaterialData charaData, uint baseCharaAlbumId)
	{
		if (evoAbilityTree.Contains(charaData.chara_id))
		{
			return true;
		}
		Unit unit = this.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal);
		return unit != null && unit.id >= 1u && baseCharaAlbumId >= 1u && unit.IsAbilityUpUnit(baseCharaAlbumId);
	}
	/// <summary>
	/// Builds an AbilityBuff from the scripts of the first ability_count abilities, applies it to a
	/// freshly reset PassiveStatus, and hands both to the callback. The unit is looked up with
	/// paramMode, not Normal. When the data, the callback or the unit is missing, the callback is
	/// never called, so the caller keeps its defaults.
	/// </summary>
	private void GetPassiveAbility(Net.CharaData charaData, System.Action<BattleScript.AbilityBuff, BattleScript.PassiveStatus> callback)
	{
		if (charaData == null || callback == null)
		{
			return;
		}
		Unit unit = this.GetUnit(charaData.chara_id, this.paramMode);
		if (unit == null)
		{
			return;
		}
		List<string> list = new List<string>();
		for (int i = 0; i < (int)charaData.ability_count; i++)
		{
			AbilitySkill abilitySkill = this.GetAbilitySkill(unit.abilityID[i]);
			if (abilitySkill != null)
			{
				list.Add(abilitySkill.script);
			}
		}
		BattleScript.AbilityBuff abilityBuff = new BattleScript.AbilityBuff(list.ToArray());
		BattleScript.PassiveStatus passiveStatus = new BattleScript.PassiveStatus();
		// Resetting before AddBuff makes the status hold only this character's ability effects.
		passiveStatus.ResetBuffResult();
		abilityBuff.AddBuff(passiveStatus);
		callback(abilityBuff, passiveStatus);
	}
	/// <summary>
	/// The HP bonus is read from the buff itself. The attack bonus below is read from the passive
	/// status instead.
	/// </summary>
	public int GetAbilityHp(Net.CharaData charaData)
	{
		int hp = 0;
		this.GetPassiveAbility(charaData, delegate(BattleScript.AbilityBuff a, BattleScript.PassiveStatus p)
		{
			hp = a.hpRise;
		});
		return hp;
	}
	public int GetAbilityAtk(Net.CharaData charaData)
	{
		int atk = 0;
		this.GetPassiveAbility(charaData, delegate(BattleScript.AbilityBuff a, BattleScript.PassiveStatus p)
		{
			atk = p.atkRise;
		});
		return atk;
	}
	/// <summary>
	/// Applies the ability rate and then the flat bonus to the given speed. For example, a base of
	/// 100 with rate 1.2 and fix 5 gives 125. When GetPassiveAbility skips the callback, the rate
	/// stays 1 and the fix stays 0, so the base is returned unchanged.
	/// </summary>
	public int GetAbilitySpd(Net.CharaData charaData, int baseSpd)
	{
		int spd = 0;
		float spdRate = 1f;
		this.GetPassiveAbility(charaData, delegate(BattleScript.AbilityBuff a, BattleScript.PassiveStatus p)
		{
			spd = a.viewSpdFix;
			spdRate = a.viewSpdRate;
		});
		// The float result is truncated by the int cast rather than rounded.
		return (int)((float)baseSpd * spdRate + (float)spd);
	}
	/// <summary>
	/// Uses the unit's own background id when the detail character resolves to a unit with a
	/// nonzero id, and otherwise a fixed default of 1001. isDefaultUnitDetailBg tests the same
	/// condition, so the two should be changed together.
	/// </summary>
	public int getUnitDetailBgTextureID
	{
		get
		{
			int result = 1001;
			if (this.getDatailCharaData != null && this.getDatailCharaData.chara_id > 0u)
			{
				Unit unit = this.GetUnit(this.getDatailCharaData.chara_id, GameConfig.BattleMode.Normal);
				if (unit != null && unit.detailBgImageId > 0u)
				{
					result = (int)unit.detailBgImageId;
				}
			}
			return result;
		}
	}
	public bool isDefaultUnitDetailBg
	{
		get
		{
			bool result = true;
			if (this.getDatailCharaData != null && this.getDatailCharaData.chara_id > 0u)
			{
				Unit unit = this.GetUnit(this.getDatailCharaData.chara_id, GameConfig.BattleMode.Normal);
				if (unit != null && unit.detailBgImageId > 0u)
				{
					result = false;
				}
			}
			return result;
		}
	}
	public bool isCharaButton
	{
		get
		{
			return this.unitListCategory == ExternalData.UnitListCategory.Chara;
		}
	}
	public bool isMaterialButton
	{
		get
		{
			return this.unitListCategory == ExternalData.UnitListCategory.Material;
		}
	}
	/// <summary>
	/// The isInstance check comes first, so no WebViewManager instance is touched when none exists.
	/// </summary>
	public bool IsRedrawWebview()
	{
		return SingleObject<WebViewManager>.isInstance && SingleObject<WebViewManager>.instance.wvpm.IsRedrawWebview();
	}
	/// <summary>
	/// Keys the open tokkou entries by special_attack_id. In battle the date window is checked
	/// against the user's specialAttackStartTime. Elsewhere it uses the two-argument overload.
	/// Dictionary.Add requires each special_attack_id to appear once, and a repeated id throws.
	/// </summary>
	public Dictionary<int, Net.TokkouCharaData> GetOpenTokkouInfo(bool isBattle = false)
	{
		Dictionary<int, Net.TokkouCharaData> dictionary = new Dictionary<int, Net.TokkouCharaData>();
		foreach (KeyValuePair<string, Net.TokkouCharaData> current in this.nm.startUpData.m_special_attack_open)
		{
			Net.TokkouCharaData value = current.Value;
			int key = (int)current.Value.special_attack_id;
			if (isBattle)
			{
				if (!this.IsOpenDateTime(value.op_date, value.ed_date, this.userInfo.specialAttackStartTime))
				{
					continue;
				}
			}
			else if (!this.IsOpenDateTime(value.op_date, value.ed_date))
			{
				continue;
			}
			dictionary.Add(key, value);
		}
		return dictionary;
	}
	/// <summary>
	/// Joins each open entry to the SpecialAttackData with the same id. It keeps only those whose
	/// target is open and pairs each with its end date. Entries with no matching data are dropped.
	/// </summary>
	public List<ExternalData.TokkouStageWithDate> GetValidTokkouInfo()
	{
		List<ExternalData.TokkouStageWithDate> list = new List<ExternalData.TokkouStageWithDate>();
		foreach (KeyValuePair<int, Net.TokkouCharaData> current in this.GetOpenTokkouInfo(false))
		{
			int specialAttackId = current.Key;
			Net.TokkouCharaData value = current.Value;
			SpecialAttackData specialAttackData = this.specialAttackDataList.Find((SpecialAttackData a) => a.specialId == specialAttackId);
			if (specialAttackData != null)
			{
				if (this.IsTokkouStageOpen((GameConfig.StageCategory)specialAttackData.category, specialAttackData.targetId))
				{
					list.Add(new ExternalData.TokkouStageWithDate(specialAttackData, value.ed_date));
				}
			}
		}
		return list;
	}
	/// <summary>
	/// Story and side story categories always count as open. Event, SRoad and Trial depend on the
	/// stage date check. Arena and League match only the currently open PvP or season id. Any other
	/// category is treated as closed.
	/// </summary>
	private bool IsTokkouStageOpen(GameConfig.StageCategory _stageCategory, int id)
	{
		switch (_stageCategory)
		{
		case GameConfig.StageCategory.Story:
		case GameConfig.StageCategory.StoryHard:
		case GameConfig.StageCategory.SideStory:
		case GameConfig.StageCategory.SideStoryHard:
			return true;
		case GameConfig.StageCategory.Event:
		case GameConfig.StageCategory.SRoad:
		case GameConfig.StageCategory.Trial:
			if (this.IsOpenDateStage(_stageCategory, (uint)id))
			{
				return true;
			}
			break;
		case GameConfig.StageCategory.Arena:
			// The unsigned id is widened to long so that it compares correctly with the signed
			// target id.
			if ((long)((ulong)this.getOpenPvPId) == (long)id)
			{
				return true;
			}
			break;
		case GameConfig.StageCategory.League:
			if ((long)((ulong)this.getOpenLeagueSeasonId) == (long)id)
			{
				return true;
			}
			break;
		}
		return false;
	}
	/// <summary>
	/// During the tutorial only stage 1000 passes. Outside it, stage 1000 and missing startup data
	/// fail. Otherwise the first open record for the stage that passes the date conditions decides
	/// the result. Non-event stages, and stages meeting their open conditions, pass. An event stage
	/// that fails them passes only if its subcategory's banner is disabled.
	/// </summary>
	private bool IsTokkouStageOpenConditions(GameConfig.StageCategory _stageCategory, int _stageId)
	{
		if (this.isNowTutorialPlay)
		{
			return _stageId == 1000;
		}
		if (this.nm.startUpData == null || this.nm.startUpData.m_mission_stage_open == null || _stageId == 1000)
		{
			return false;
		}
		foreach (Net.StageOpenData stageOpen in this.nm.startUpData.m_mission_stage_open.Values)
		{
			if ((long)((ulong)stageOpen.mission_stage_id) != (long)_stageId || !this.IsOpenDateStageConditions(stageOpen))
			{
				continue;
			}
			if (this.IsOpenStageConditions(stageOpen) || _stageCategory != GameConfig.StageCategory.Event)
			{
				return true;
			}
			StageData stageData = this.GetStageData(_stageCategory, _stageId);
			return this.IsDisableBannerSubcategory((StageInfo.SubCategory)stageData.subCategory);
		}
		return false;
	}
	/// <summary>
	/// Groups valid tokkou entries by character. With no id given, the distinct character ids
	/// across all valid entries are collected first. Each character then gets one
	/// TokkouCharaWithStage listing the stages it boosts and the OR of its valid tokkou types. A
	/// character with no resolvable stage is left out.
	/// </summary>
	public List<ExternalData.TokkouCharaWithStage> GetTokkouStageInChara(int? _charaId = default(int?))
	{
		List<ExternalData.TokkouCharaWithStage> list = new List<ExternalData.TokkouCharaWithStage>();
		List<int> list2 = new List<int>();
		if (_charaId == null)
		{
			foreach (ExternalData.TokkouStageWithDate current in this.GetValidTokkouInfo())
			{
				foreach (SpecialAttackInputParam current2 in current.sad.specialAttackInputParamList)
				{
					if (!list2.Contains(current2.charaId))
					{
						list2.Add(current2.charaId);
					}
				}
			}
		}
		else
		{
			list2.Add(_charaId.Value);
		}
		using (List<int>.Enumerator enumerator3 = list2.GetEnumerator())
		{
			while (enumerator3.MoveNext())
			{
				int searchId = enumerator3.Current;
				// The three flags accumulate across all of this character's entries, so one entry
				// enabling a type sets it for the whole group.
				bool[] array = new bool[3];
				ExternalData.TokkouParam tokkouParam = null;
				List<ExternalData.TokkouStageInChara> list3 = new List<ExternalData.TokkouStageInChara>();
				foreach (ExternalData.TokkouStageWithDate current3 in this.GetValidTokkouInfo())
				{
					SpecialAttackInputParam specialAttackInputParam = current3.sad.specialAttackInputParamList.Find((SpecialAttackInputParam a) => a.charaId == searchId);
					if (specialAttackInputParam != null)
					{
						StageData stageData = null;
						RTPvPChampSeasonData rTPvPChampSeasonData = null;
						ArenaData arenaData = null;
						bool flag = false;
						switch ((GameConfig.StageCategory)current3.sad.category)
						{
						case GameConfig.StageCategory.Story:
						case GameConfig.StageCategory.StoryHard:
						case GameConfig.StageCategory.SideStory:
						case GameConfig.StageCategory.SideStoryHard:
							// A story-type target id of 0 marks a category-wide entry. It is
							// labelled with a generic language id for its category instead of a
							// stage name.
							if (current3.sad.targetId == 0 || (stageData = this.GetStageData(current3.sad.targetId)) != null)
							{
								ExternalData.TokkouStageData sd = null;
								if (stageData != null)
								{
									sd = new ExternalData.TokkouStageData(stageData.id, stageData.publicID, stageData.langStageNameId, stageData.imageId);
								}
								else
								{
									string langId = string.Empty;
									switch ((GameConfig.StageCategory)current3.sad.category)
									{
									case GameConfig.StageCategory.Story:
										langId = "common_name_786";
										break;
									case GameConfig.StageCategory.StoryHard:
										langId = "common_name_787";
										break;
									case GameConfig.StageCategory.SideStory:
										langId = "common_name_788";
										break;
									case GameConfig.StageCategory.SideStoryHard:
										langId = "common_name_789";
										break;
									}
									sd = new ExternalData.TokkouStageData(0, 0, langId, 0);
								}
								list3.Add(new ExternalData.TokkouStageInChara(current3.endDate, tokkouParam = new ExternalData.TokkouParam(specialAttackInputParam), (GameConfig.StageCategory)current3.sad.category, sd));
							}
							else
							{
								// flag marks an entry whose target record could not be found. Such
								// entries add no stage and contribute no tokkou types.
								flag = (stageData == null);
							}
							break;
						case GameConfig.StageCategory.Event:
						case GameConfig.StageCategory.Trial:
							if ((stageData = this.GetStageData(current3.sad.targetId)) != null)
							{
								list3.Add(new ExternalData.TokkouStageInChara(current3.endDate, tokkouParam = new ExternalData.TokkouParam(specialAttackInputParam), (GameConfig.StageCategory)current3.sad.category, new ExternalData.TokkouStageData(stageData.id, stageData.publicID, stageData.langStageNameId, stageData.imageId)));
							}
							else
							{
								flag = (stageData == null);
							}
							break;
						case GameConfig.StageCategory.SRoad:
							if ((stageData = this.GetStageData(current3.sad.targetId)) != null)
							{
								// SRoad entries use the stage's ids but a fixed name id and image
								// 0.
								list3.Add(new ExternalData.TokkouStageInChara(current3.endDate, tokkouParam = new ExternalData.TokkouParam(specialAttackInputParam), (GameConfig.StageCategory)current3.sad.category, new ExternalData.TokkouStageData(stageData.id, stageData.publicID, "common_name_561", 0)));
							}
							else
							{
								flag = (stageData == null);
							}
							break;
						case GameConfig.StageCategory.League:
							// League targets are looked up as season data and Arena targets as PvP
							// data, not as stages.
							if ((rTPvPChampSeasonData = this.GetSeasonData((uint)current3.sad.targetId)) != null)
							{
								list3.Add(new ExternalData.TokkouStageInChara(current3.endDate, tokkouParam = new ExternalData.TokkouParam(specialAttackInputParam), (GameConfig.StageCategory)current3.sad.category, new ExternalData.TokkouStageData((int)rTPvPChampSeasonData.seasonId, 0, "common_name_633", 0)));
							}
							else
							{
								flag = (rTPvPChampSeasonData == null);
							}
							break;
						case GameConfig.StageCategory.Arena:
							if ((arenaData = this.GetPvPData((uint)current3.sad.targetId)) != null)
							{
								list3.Add(new ExternalData.TokkouStageInChara(current3.endDate, tokkouParam = new ExternalData.TokkouParam(specialAttackInputParam), (GameConfig.StageCategory)current3.sad.category, new ExternalData.TokkouStageData(arenaData.PvPId, 0, "common_name_55", 0)));
							}
							else
							{
								flag = (arenaData == null);
							}
							break;
						}
						if (!flag)
						{
							if (tokkouParam != null)
							{
								bool[] validTokkouType = tokkouParam.GetValidTokkouType();
								for (int i = 0; i < 3; i++)
								{
									array[i] |= validTokkouType[i];
								}
							}
						}
					}
				}
				if (list3.Count != 0)
				{
					list.Add(new ExternalData.TokkouCharaWithStage(this.GetUnit((uint)searchId, GameConfig.BattleMode.Normal), list3, array));
				}
			}
		}
		return list;
	}
	/// <summary>
	/// Lists the tokkou characters for the mission currently selected in userInfo. Each lambda
	/// compares the raw category code for its case. Story types also accept category-wide entries
	/// with target 0. Event and Trial need an exact stage match. League, Arena and SRoad must match
	/// the currently open season, PvP or tower stage. A category with no case, or no match, gives
	/// an empty list.
	/// </summary>
	public List<ExternalData.TokkouInfoWithDate> GetTokkouCharaInStage()
	{
		List<ExternalData.TokkouInfoWithDate> list = new List<ExternalData.TokkouInfoWithDate>();
		List<ExternalData.TokkouStageWithDate> list2 = new List<ExternalData.TokkouStageWithDate>();
		ExternalData.TokkouStageData tokkouStageData = new ExternalData.TokkouStageData();
		StageData stageData = null;
		switch ((GameConfig.StageCategory)this.userInfo.selectMissionData.category)
		{
		case GameConfig.StageCategory.Story:
			list2 = this.GetTokkouChara((SpecialAttackData a) => a.category == 0 && (a.targetId == 0 || a.targetId == this.stageId), this.GetValidTokkouInfo());
			if (list2.Count == 0)
			{
				return new List<ExternalData.TokkouInfoWithDate>();
			}
			stageData = this.GetStageData(GameConfig.StageCategory.Story, this.stageId);
			tokkouStageData = new ExternalData.TokkouStageData(stageData.id, stageData.publicID, stageData.langStageNameId, stageData.imageId);
			break;
		case GameConfig.StageCategory.StoryHard:
			list2 = this.GetTokkouChara((SpecialAttackData a) => a.category == 2 && (a.targetId == 0 || a.targetId == this.stageId), this.GetValidTokkouInfo());
			if (list2.Count == 0)
			{
				return new List<ExternalData.TokkouInfoWithDate>();
			}
			stageData = this.GetStageData(GameConfig.StageCategory.StoryHard, this.stageId);
			tokkouStageData = new ExternalData.TokkouStageData(stageData.id, stageData.publicID, stageData.langStageNameId, stageData.imageId);
			break;
		case GameConfig.StageCategory.SideStory:
			list2 = this.GetTokkouChara((SpecialAttackData a) => a.category == 7 && (a.targetId == 0 || a.targetId == this.stageId), this.GetValidTokkouInfo());
			if (list2.Count == 0)
			{
				return new List<ExternalData.TokkouInfoWithDate>();
			}
			stageData = this.GetStageData(GameConfig.StageCategory.SideStory, this.stageId);
			tokkouStageData = new ExternalData.TokkouStageData(stageData.id, stageData.publicID, stageData.langStageNameId, stageData.imageId);
			break;
		case GameConfig.StageCategory.SideStoryHard:
			list2 = this.GetTokkouChara((SpecialAttackData a) => a.category == 8 && (a.targetId == 0 || a.targetId == this.stageId), this.GetValidTokkouInfo());
			if (list2.Count == 0)
			{
				return new List<ExternalData.TokkouInfoWithDate>();
			}
			stageData = this.GetStageData(GameConfig.StageCategory.SideStoryHard, this.stageId);
			tokkouStageData = new ExternalData.TokkouStageData(stageData.id, stageData.publicID, stageData.langStageNameId, stageData.imageId);
			break;
		case GameConfig.StageCategory.Event:
			list2 = this.GetTokkouChara((SpecialAttackData a) => a.category == 1 && a.targetId == this.stageId, this.GetValidTokkouInfo());
			if (list2.Count == 0)
			{
				return new List<ExternalData.TokkouInfoWithDate>();
			}
			stageData = this.GetStageData(GameConfig.StageCategory.Event, this.stageId);
			tokkouStageData = new ExternalData.TokkouStageData(stageData.id, stageData.publicID, stageData.langStageNameId, stageData.imageId);
			break;
		case GameConfig.StageCategory.Trial:
			list2 = this.GetTokkouChara((SpecialAttackData a) => a.category == 4 && a.targetId == this.stageId, this.GetValidTokkouInfo());
			if (list2.Count == 0)
			{
				return new List<ExternalData.TokkouInfoWithDate>();
			}
			stageData = this.GetStageData(GameConfig.StageCategory.Trial, this.stageId);
			tokkouStageData = new ExternalData.TokkouStageData(stageData.id, stageData.publicID, stageData.langStageNameId, stageData.imageId);
			break;
		case GameConfig.StageCategory.League:
			list2 = this.GetTokkouChara((SpecialAttackData a) => a.category == 5 && (long)((ulong)a.targetId) == (long)((ulong)this.getOpenLeagueSeasonId), this.GetValidTokkouInfo());
			if (list2.Count == 0)
			{
				return new List<ExternalData.TokkouInfoWithDate>();
			}
			tokkouStageData = new ExternalData.TokkouStageData((int)this.getOpenLeagueSeasonId, 0, "common_name_633", 0);
			break;
		case GameConfig.StageCategory.Arena:
			list2 = this.GetTokkouChara((SpecialAttackData a) => a.category == 6 && (long)((ulong)a.targetId) == (long)((ulong)this.getOpenPvPId), this.GetValidTokkouInfo());
			if (list2.Count == 0)
			{
				return new List<ExternalData.TokkouInfoWithDate>();
			}
			tokkouStageData = new ExternalData.TokkouStageData((int)this.getOpenPvPId, 0, "common_name_55", 0);
			break;
		case GameConfig.StageCategory.SRoad:
			list2 = this.GetTokkouChara((SpecialAttackData a) => a.category == 3 && (long)((ulong)a.targetId) == (long)((ulong)this.openTowerStageId), this.GetValidTokkouInfo());
			if (list2.Count == 0)
			{
				return new List<ExternalData.TokkouInfoWithDate>();
			}
			tokkouStageData = new ExternalData.TokkouStageData((int)this.openTowerStageId, 0, "common_name_561", 0);
			break;
		}
		// Entries ending soonest come first. Within each entry, characters keep the descending
		// charaId order that GetTokkouChara applied.
		list2.Sort((ExternalData.TokkouStageWithDate a, ExternalData.TokkouStageWithDate b) => a.endDate.CompareTo(b.endDate));
		foreach (ExternalData.TokkouStageWithDate current in list2)
		{
			foreach (SpecialAttackInputParam current2 in current.sad.specialAttackInputParamList)
			{
				list.Add(new ExternalData.TokkouInfoWithDate(this.GetUnit((uint)current2.charaId, GameConfig.BattleMode.Normal), current2, current.endDate, tokkouStageData, (GameConfig.StageCategory)current.sad.category));
			}
		}
		return list;
	}
	/// <summary>
	/// Cached comparer that orders input params by descending charaId, created on first use in
	/// GetTokkouChara.
	/// </summary>
	private static System.Comparison<SpecialAttackInputParam> kby;
	/// <summary>
	/// Returns the entries whose SpecialAttackData matches the predicate. As a side effect, each
	/// matched entry's input parameter list is sorted in place by descending charaId.
	/// </summary>
	private List<ExternalData.TokkouStageWithDate> GetTokkouChara(System.Predicate<SpecialAttackData> match, List<ExternalData.TokkouStageWithDate> _tokkouData)
	{
		List<ExternalData.TokkouStageWithDate> list = new List<ExternalData.TokkouStageWithDate>();
		foreach (ExternalData.TokkouStageWithDate current in _tokkouData)
		{
			if (match(current.sad))
			{
				List<SpecialAttackInputParam> inputParams = current.sad.specialAttackInputParamList;
				if (ExternalData.kby == null)
				{
					ExternalData.kby = (SpecialAttackInputParam a, SpecialAttackInputParam b) => b.charaId.CompareTo(a.charaId);
				}
				inputParams.Sort(ExternalData.kby);
				list.Add(current);
			}
		}
		return list;
	}
}
