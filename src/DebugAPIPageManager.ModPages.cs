/*
 * Debug-screen pages nested in the page manager: each derives from PageBase, claims one
 * TransitMode in isOnTransitMode, and reaches its widgets through a property that returns a
 * serializable data object held by the manager, via dapm, dapim or a cast of mpb. The data classes
 * hand back input label text as strings, or null when the input is not assigned, and the page
 * classes turn that text into numbers with uint.Parse. The character page holds the real logic. On
 * entry it rebuilds a unit list from the user's owned characters, then on each Update it follows
 * the selected number, refreshes stats and skill texts, and clamps the level, ability, luck and
 * plus-value inputs. The Open methods move to their page through TransitPage, or through the state
 * machine for the league-lock window.
 */
using Net;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> デバッグ管理用ページマネージャ </summary>
public partial class DebugAPIPageManager : ManagerPageBase
{
	/// <summary> キャラデータ改変ページ </summary>
	private class PageModChara : PageBase
	{
		/// <summary>
		/// Builds the unit icon from its prefab under the icon parent, then builds a texture as a
		/// child of that icon and stores it in iconTexture. It also selects index 0 and empties the
		/// seven numeric inputs, so the "non-empty and different from cache" checks in Update stay
		/// quiet until the user types.
		/// </summary>
		public PageModChara(ManagerPageBase mpb, Transform root)
		: base(mpb, root)
		{
			pageModCharaParam.unitIconBase = ResourceManager.CreateObject<UnitIconBase>(pageModCharaParam.unitIconBasePrefab, pageModCharaParam.unitIconParent);
			pageModCharaParam.unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(pageModCharaParam.unitIconTextruePrefab, pageModCharaParam.unitIconBase.transform);
			// nowNo is a zero-based index into units, while the number input shows it one-based,
			// so nowNo 0 matches an input of "1".
			pageModCharaParam.nowNo = 0;
			pageModCharaParam.inputLevel.value = string.Empty;
			pageModCharaParam.inputAbility.value = string.Empty;
			pageModCharaParam.inputLuck.value = string.Empty;
			pageModCharaParam.inputPlus_s.value = string.Empty;
			pageModCharaParam.inputPlus_a.value = string.Empty;
			pageModCharaParam.inputPlus_d.value = string.Empty;
			pageModCharaParam.inputPlus_sp.value = string.Empty;
		}

		#region CharaData
		/// <summary>
		/// Every read and write in this page goes through this one shared data object, so nowNo,
		/// the unit lists and the cached input strings carry over from one Update call to the next.
		/// </summary>
		private DataPageModCharaParam pageModCharaParam
		{
			get
			{
				return dapm.dataPageModCharaParam;
			}
		}

		/// <summary>
		/// Reads the level text, and a failed TryParse leaves lv at 0. The level is capped at the
		/// unit's max level, and each label is set to the value at that level, then a slash, then
		/// the value at max level. Example: max level 80 and input "120" give lv 80, so both sides
		/// show GetAtk(80). Input "abc" gives lv 0, so the left side shows GetAtk(0).
		/// </summary>
		public void CharaAttackHp_Display()
		{
			uint lv;
			uint.TryParse(pageModCharaParam.inputLevel.value, out lv);
			if (lv >= pageModCharaParam.unit.GetMaxLevel())
			{
				lv = pageModCharaParam.unit.GetMaxLevel();
			}
			pageModCharaParam.CharaAttack_String.text = string.Format("{0}/{1}", pageModCharaParam.unit.GetAtk(lv), pageModCharaParam.unit.GetAtk(pageModCharaParam.unit.GetMaxLevel()));
			pageModCharaParam.CharaHp_String.text = string.Format("{0}/{1}", pageModCharaParam.unit.GetHp(lv), pageModCharaParam.unit.GetHp(pageModCharaParam.unit.GetMaxLevel()));
			pageModCharaParam.CharaSp_String.text = string.Format("{0}/{1}", pageModCharaParam.unit.GetSpeed(lv), pageModCharaParam.unit.GetSpeed(pageModCharaParam.unit.GetMaxLevel()));

			// The range label stays blank when there is no circle data for circleNormalId or the
			// unit cannot battle; otherwise it shows the language text for the circle's langId.
			var circleData = mpb.ed.GetCircleData(pageModCharaParam.unit.circleNormalId);
			pageModCharaParam.Range_String.text = string.Format("{0}", circleData == null || !pageModCharaParam.unit.CanBattle ? string.Empty : mpb.ed.GetLanguageData(circleData.langId));
		}

		/// <summary> 開始処理 </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary> 終了処理 </summary>
		public override void End()
		{
		}

		/// <summary> 更新 </summary>
		public override void Update()
		{
			//*********************************************************************************************
			// 基底更新
			//*********************************************************************************************
			base.Update();

			//*********************************************************************************************
			// 変数宣言
			//*********************************************************************************************
			uint work_lvValue = 1;
			// These start values are only defaults; each TryParse below overwrites its variable,
			// and work_lvValue also holds the selected character number, not a level.
			uint work_lvValue2 = 1;
			uint work_abilityValue = 0;
			uint work_luckValue = 0;
			uint work_plus_S = 0;
			uint work_plus_A = 0;
			uint work_plus_D = 0;
			uint work_plus_SP = 0;

			//*********************************************************************************************
			// ★更新
			//*********************************************************************************************
			if (pageModCharaParam.modeUpdateState || isOnChanged)
			{
				//  入ったときの表示
				if (pageModCharaParam.modeUpdateState || isOn)
				{
					//  所持キャラからユニットセット開始
					pageModCharaParam.units.Clear();
					// Both lists are emptied before they are filled again, so entering the page
					// again does not add duplicates, and units[i] keeps matching userUnitList[i].
					pageModCharaParam.userUnitList.Clear();

					//*********************************************************************************************
					// ユーザーデータから
					//*********************************************************************************************
					Dictionary<string, Net.CharaData> userCharas = mpb.ed.userCharas;

					// The owned characters are copied into a list so that they can be addressed by
					// position; the selection number is a list position, not a dictionary key.
					foreach (Net.CharaData userCharValue in userCharas.Values)
					{
						pageModCharaParam.userUnitList.Add(userCharValue);
					}
					//  ユーザーの数だけ回す
					for (int i = 0; i < pageModCharaParam.userUnitList.Count; i++)
					{
						Net.CharaData userCharValue = pageModCharaParam.userUnitList[i];
						// Each owned chara_id is resolved to its master Unit for Normal battle
						// mode, which keeps units in the same order as userUnitList.
						Unit setUnit = mpb.ed.GetUnit(userCharValue.chara_id, GameConfig.BattleMode.Normal);
						pageModCharaParam.units.Add(setUnit);
					}

					//  セット 表示
					pageModCharaParam.setChara(pageModCharaParam.nowNo);
				}
			}


			//  変更したら
			if (pageModCharaParam.modeUpdateState || pageModCharaParam.inputNo.value != string.Empty && (pageModCharaParam.nowNo + 1).ToString() != pageModCharaParam.inputNo.value)
			{
				// This block runs on a forced refresh, or when the number text is not empty and
				// differs from nowNo + 1. Example: with 6 units and nowNo 2 (shown as "3"), typing
				// "5" gives nowNo 4 and setChara(4). Typing "0" or "9" is ignored, and so is any
				// non-numeric text. When the unit list is empty, any positive number is accepted.
				if (!uint.TryParse(pageModCharaParam.inputNo.value, out work_lvValue))
				{
				}
				else
				{
					//  選択したときの表示
					if (work_lvValue > 0 && (work_lvValue <= pageModCharaParam.units.Count || pageModCharaParam.units.Count == 0))
					{
						// Turns the one-based number the user typed into the zero-based index.
						pageModCharaParam.nowNo = (int)work_lvValue - 1;
						pageModCharaParam.setChara(pageModCharaParam.nowNo);
					}
				}
			}

			//*********************************************************************************************
			// レベルから攻撃力等計算
			//*********************************************************************************************
			if (pageModCharaParam.inputNo.value != string.Empty
				&& pageModCharaParam.charaMaxValue.chara_id.ToString() != pageModCharaParam.inputNo.value)
			{
				//  レベルに合わせた値の取得
				CharaAttackHp_Display();
				//  名称設定
				pageModCharaParam.name.text = mpb.ed.GetLanguageData(pageModCharaParam.unit.langId) + '/' + mpb.ed.GetLanguageData(pageModCharaParam.unit.langId2);

				///  fieldSkillId
				PassiveSkill fieldSkill = mpb.ed.GetFieldSkills(pageModCharaParam.unit.fieldSkillId);
				// This whole block runs on each Update in which the number text is not empty and
				// differs from charaMaxValue.chara_id as a string. It refreshes the stats, the
				// name (langId, a slash, then langId2) and every skill text. The field skill text
				// is built by filling the explanation template with the skill's script params.
				string fieldSkill_String = mpb.ed.GetLanguageData(fieldSkill.explanationLangId);
				string[] fieldSkillscript = mpb.ed.GetScriptParams(fieldSkill.secondScript);
				// The template and params are fetched first, and only then is an empty
				// explanationLangId turned into a blank label instead of being formatted.
				if (fieldSkill.explanationLangId == string.Empty)
				{
					pageModCharaParam.FieldSkill_String.text = string.Empty;
				}
				else
				{
					pageModCharaParam.FieldSkill_String.text = string.Format(fieldSkill_String, fieldSkillscript);
				}
				/// buddySkill
				PassiveSkill buddySkill = mpb.ed.GetBuddySkill(pageModCharaParam.unit.buddySkillId);
				// The buddy skill uses the same template-plus-params pattern, looked up by
				// buddySkillId, with the same blank label when its explanation id is empty.
				string buddySkill_String = mpb.ed.GetLanguageData(buddySkill.explanationLangId);
				string[] buddySkillscript = mpb.ed.GetScriptParams(buddySkill.secondScript);
				if (buddySkill.explanationLangId == string.Empty)
				{
					pageModCharaParam.BuddySkill_String.text = string.Empty;
				}
				else
				{
					pageModCharaParam.BuddySkill_String.text = string.Format(buddySkill_String, buddySkillscript);
				}

				///  ninjaArt
				if (pageModCharaParam.unit.skillId < 1)
				{
					// A skillId below 1 means the unit has no ninja art, so the text is cleared
					// and the cost label shows empty parentheses.
					pageModCharaParam.NinjaArt_String.text = string.Empty;
					pageModCharaParam.NinjaArtCost_String.text = "忍術( )：";
				}
				else
				{
					pageModCharaParam.NinjaArt_String.text = mpb.ed.GetSkillInfoText(pageModCharaParam.unit.skillId);
					// The ninja art cost shown is the unit's chakuraMax as it is.
					pageModCharaParam.NinjaArtCost_String.text = string.Format("忍術({0})：", pageModCharaParam.unit.chakuraMax);
				}

				///  hiddenSkill
				if (pageModCharaParam.unit.sSkillId < 1)
				{
					pageModCharaParam.HiddenSkill_String.text = string.Empty;
					pageModCharaParam.HiddenSkillCost_String.text = "奥義( )：";
				}
				else
				{
					pageModCharaParam.HiddenSkill_String.text = mpb.ed.GetSkillInfoText(pageModCharaParam.unit.sSkillId);
					// The hidden skill cost is twice chakuraMax; for example, chakuraMax 3 is
					// shown as 6.
					pageModCharaParam.HiddenSkillCost_String.text = string.Format("奥義({0})：", pageModCharaParam.unit.chakuraMax * 2);
				}

				//  絆スキル(単体)
				for (int i = 0; i < pageModCharaParam.connectskillLabel.Length; i++)
				{
					// The loop runs over the label array and indexes connectSkills by the same i,
					// so connectSkills needs at least as many entries as there are labels. A null
					// lookup gives a blank label.
					ConnectSkill connectSkill = mpb.ed.GetConnectSkillData(pageModCharaParam.unit.connectSkills[i]);
					if (connectSkill != null)
					{
						var text = mpb.ed.GetLanguageData(connectSkill.effectLangId);
						var script = mpb.ed.GetScriptParams(connectSkill.secondScript);
						pageModCharaParam.connectskillLabel[i].text = string.Format(text, script);
					}
					else
					{
						pageModCharaParam.connectskillLabel[i].text = string.Empty;
					}
				}
			}

			//  セットレベル変更
			if (pageModCharaParam.inputLevel.value != string.Empty && pageModCharaParam.level != pageModCharaParam.inputLevel.value)
			{
				// The raw text is cached before parsing, so the same unparseable text is not
				// handled again on every frame. A number is clamped to the range 1 to
				// charaMaxValue.chara_level and written back. Example: with chara_level 100, "150"
				// is cached and the input is set to "100". On the next Update, "100" differs from
				// the cached "150", so it is cached in turn, and after that the value stays as it
				// is.
				pageModCharaParam.level = pageModCharaParam.inputLevel.value;
				if (!uint.TryParse(pageModCharaParam.level, out work_lvValue2))
				{
				}
				else
				{
					if (work_lvValue2 < 1)
					{
						// uint cannot go below zero, so the only low value to raise is 0, which
						// becomes 1.
						work_lvValue2 = 1;
					}
					if (work_lvValue2 > pageModCharaParam.charaMaxValue.chara_level)
					{
						work_lvValue2 = pageModCharaParam.charaMaxValue.chara_level;
					}
					pageModCharaParam.inputLevel.value = work_lvValue2.ToString();
				}
			}

			// セット所属神忍能力
			if (pageModCharaParam.inputAbility.value != string.Empty && pageModCharaParam.ability != pageModCharaParam.inputAbility.value)
			{
				// Same cache, parse and write-back pattern as the level. Ability has only an upper
				// limit, the unit's abilityCount, because uint already rules out negative values.
				pageModCharaParam.ability = pageModCharaParam.inputAbility.value;
				if (!uint.TryParse(pageModCharaParam.ability, out work_abilityValue))
				{
				}
				else
				{
					//  選択した値の上限を超えていたら引下げ
					if (work_abilityValue > pageModCharaParam.unit.abilityCount)
					{
						work_abilityValue = pageModCharaParam.unit.abilityCount;
					}
					pageModCharaParam.inputAbility.value = work_abilityValue.ToString();
				}
			}

			// 幸運
			if (pageModCharaParam.inputLuck.value != string.Empty && pageModCharaParam.luck != pageModCharaParam.inputLuck.value)
			{
				// The luck limit comes from GameConfig.rareLuckValues indexed by unit.rare, so
				// rare must be a valid index into that table. Example: if the table holds 5 at
				// that index, an input of "9" becomes "5".
				pageModCharaParam.luck = pageModCharaParam.inputLuck.value;
				if (!uint.TryParse(pageModCharaParam.luck, out work_luckValue))
				{
				}
				else
				{
					//  選択した値の上限を超えていたら引下げ
					if (work_luckValue > GameConfig.rareLuckValues[pageModCharaParam.unit.rare])
					{
						work_luckValue = GameConfig.rareLuckValues[pageModCharaParam.unit.rare];
					}
					pageModCharaParam.inputLuck.value = work_luckValue.ToString();
				}
			}

			//  +値S
			if (pageModCharaParam.inputPlus_s.value != string.Empty && pageModCharaParam.plus_s != pageModCharaParam.inputPlus_s.value)
			{
				// The four plus values, S, A, D and SP, each follow the same pattern with their
				// own table indexed by unit.rare. The cached string is stored before parsing and
				// the clamped number is written back to the input.
				pageModCharaParam.plus_s = pageModCharaParam.inputPlus_s.value;
				if (!uint.TryParse(pageModCharaParam.plus_s, out work_plus_S))
				{
				}
				else
				{
					//  選択した値の上限を超えていたら引下げ
					if (work_plus_S > GameConfig.rarePlusSValues[pageModCharaParam.unit.rare])
					{
						work_plus_S = GameConfig.rarePlusSValues[pageModCharaParam.unit.rare];
					}
					pageModCharaParam.inputPlus_s.value = work_plus_S.ToString();
				}
			}
			//  +値A
			if (pageModCharaParam.inputPlus_a.value != string.Empty && pageModCharaParam.plus_a != pageModCharaParam.inputPlus_a.value)
			{
				// Same as the S case, but capped by rarePlusAValues.
				pageModCharaParam.plus_a = pageModCharaParam.inputPlus_a.value;
				if (!uint.TryParse(pageModCharaParam.plus_a, out work_plus_A))
				{
				}
				else
				{
					//  選択した値の上限を超えていたら引下げ
					if (work_plus_A > GameConfig.rarePlusAValues[pageModCharaParam.unit.rare])
					{
						work_plus_A = GameConfig.rarePlusAValues[pageModCharaParam.unit.rare];
					}
					pageModCharaParam.inputPlus_a.value = work_plus_A.ToString();
				}
			}
			//  +値D
			if (pageModCharaParam.inputPlus_d.value != string.Empty && pageModCharaParam.plus_d != pageModCharaParam.inputPlus_d.value)
			{
				// Same as the S case, but capped by rarePlusDValues.
				pageModCharaParam.plus_d = pageModCharaParam.inputPlus_d.value;
				if (!uint.TryParse(pageModCharaParam.plus_d, out work_plus_D))
				{
				}
				else
				{
					//  選択した値の上限を超えていたら引下げ
					if (work_plus_D > GameConfig.rarePlusDValues[pageModCharaParam.unit.rare])
					{
						work_plus_D = GameConfig.rarePlusDValues[pageModCharaParam.unit.rare];
					}
					pageModCharaParam.inputPlus_d.value = work_plus_D.ToString();
				}
			}
			//  +値SP
			if (pageModCharaParam.inputPlus_sp.value != string.Empty && pageModCharaParam.plus_sp != pageModCharaParam.inputPlus_sp.value)
			{
				// Same as the S case, but capped by rarePlusSPValues.
				pageModCharaParam.plus_sp = pageModCharaParam.inputPlus_sp.value;
				if (!uint.TryParse(pageModCharaParam.plus_sp, out work_plus_SP))
				{
				}
				else
				{
					//  選択した値の上限を超えていたら引下げ
					if (work_plus_SP > GameConfig.rarePlusSPValues[pageModCharaParam.unit.rare])
					{
						work_plus_SP = GameConfig.rarePlusSPValues[pageModCharaParam.unit.rare];
					}
					pageModCharaParam.inputPlus_sp.value = work_plus_SP.ToString();
				}
			}

			// Clearing the flag at the end means a forced refresh covers exactly one Update; after
			// that, only changes to the inputs or the on state cause work.
			pageModCharaParam.modeUpdateState = false;
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// This page is active only for the Debug_ModChara mode.
			return TransitMode.Debug_ModChara == transitMode;
		}
		#endregion
	}

	#region FreeGashaWindow

	/// <summary>
	/// デバッグ用ページ ガチャ系データクラス
	/// </summary>
	[Serializable]
	public class DataPageModFreeGashaWindow
	{
		/// <summary> ガチャ回数 </summary>
		public UIInput gashaCountInput = null;

		/// <summary>
		/// デバッグ用ページ ガチャ系データ コンストラクタ
		/// </summary>
		public DataPageModFreeGashaWindow()
		{
		}

		/// <summary>
		/// Returns the label's shown text rather than the input's value, and null when no input is
		/// assigned.
		/// </summary>
		public string getInputGashaCount
		{
			get
			{
				if (gashaCountInput != null) return gashaCountInput.label.text;
				return null;
			}
		}

		/// <summary>
		/// Sets the value to "0", which needs gashaCountInput to be assigned.
		/// </summary>
		public void resetCount()
		{
			gashaCountInput.value = "0";
		}
	}

	/// <summary>
	/// デバッグ用ページ ガチャ系ページ
	/// </summary>
	[Serializable]
	public class PageModFreeGashaWindow : PageBase
	{
		/// <summary>
		/// デバッグ用ページ ガチャ系ページ コンストラクタ
		/// </summary>
		/// <param name="mpb"></param>
		/// <param name="root"></param>
		public PageModFreeGashaWindow(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		/// <summary>
		/// Casts mpb to DebugAPIPageManager to reach the data object; the cast throws if the page
		/// was built with another kind of manager.
		/// </summary>
		public DataPageModFreeGashaWindow pageModFreeGashaWindow
		{
			get
			{
				return ((DebugAPIPageManager)mpb).dataPageModFreeGashaWindow;
			}
		}

		/// <summary>
		/// uint.Parse throws when the text is null (no input assigned), empty, non-numeric or out
		/// of range for uint, such as "-1". Callers get a number only for plain digit text.
		/// </summary>
		public uint InputedGashaCount
		{
			get
			{
				return uint.Parse(pageModFreeGashaWindow.getInputGashaCount);
			}
		}

		/// <summary>
		/// デバッグ用ページ ガチャ系ページ 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
			// The count returns to "0" each time the page starts, so an old count does not carry
			// over.
			pageModFreeGashaWindow.resetCount();
		}

		/// <summary>
		/// デバッグ用ページ ガチャ系ページ 終了
		/// </summary>
		public override void End()
		{
		}

		/// <summary>
		/// デバッグ用ページ ガチャ系ページ 更新
		/// </summary>
		public override void Update()
		{
			//*********************************************************************************************
			// 基底更新
			//*********************************************************************************************
			base.Update();
		}

		/// <summary>
		/// デバッグ用ページ ガチャ系ページ 遷移モード判定
		/// </summary>
		/// <param name="transitMode">遷移モード</param>
		/// <returns>true:遷移モード完全一致 false:遷移モード不整合</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Debug_ModFreeGashaWindow;
		}

		/// <summary>
		/// 開く
		/// </summary>
		public void Open()
		{
			// Opening goes through the manager's TransitPage with the mode this page claims in
			// isOnTransitMode.
			mpb.TransitPage(TransitMode.Debug_ModFreeGashaWindow);
		}
	}
	#endregion

	#region ItemInputWindow

	/// <summary>
	/// アイテム加算画面のデバッグ用データクラス
	/// </summary>
	[Serializable]
	public class DataPageModItemInputWindow
	{
		/// <summary> アイテム判別用数字 </summary>
		public UIInput itemTypeInput = null;

		/// <summary> アイテム数値 </summary>
		public UIInput itemNumInput = null;

		/// <summary>
		/// デバッグ用ページ アイテム支払い画面 コンストラクタ
		/// </summary>
		public DataPageModItemInputWindow()
		{
		}

		/// <summary>
		/// Same null-or-label-text pattern as the gasha count, but for the item type input.
		/// </summary>
		public string getInputType
		{
			get
			{
				if (itemTypeInput != null) return itemTypeInput.label.text;
				return null;
			}
		}

		/// <summary>
		/// Label text of the quantity input, or null when it is not assigned.
		/// </summary>
		public string getInputNumber
		{
			get
			{
				if (itemNumInput != null) return itemNumInput.label.text;
				return null;
			}
		}
	}

	/// <summary>
	/// アイテム加算画面
	/// </summary>
	[Serializable]
	public class PageModItemInputWindow : PageBase
	{
		/// <summary>
		/// デバッグ用ページ アイテム支払い画面
		/// </summary>
		/// <param name="mpb"></param>
		/// <param name="root"></param>
		public PageModItemInputWindow(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		// 扱いやすいようにショートカット
		public DataPageModItemInputWindow pageModItemInputWindow
		{
			get
			{
				return ((DebugAPIPageManager)mpb).dataPageModItemInputWindow;
			}
		}
		/// <summary>
		/// Parses the item type text; it throws on null, empty or non-digit text, just like the
		/// other Inputed properties.
		/// </summary>
		public uint InputedType
		{
			get
			{
				return uint.Parse(pageModItemInputWindow.getInputType);
			}
		}
		/// <summary>
		/// Parses the quantity text under the same uint.Parse rules.
		/// </summary>
		public uint InputedNumber
		{
			get
			{
				return uint.Parse(pageModItemInputWindow.getInputNumber);
			}
		}

		/// <summary>
		/// デバッグ用ページ アイテム支払い画面 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// デバッグ用ページ アイテム支払い画面 終了
		/// </summary>
		public override void End()
		{
		}

		/// <summary>
		/// デバッグ用ページ アイテム支払い画面 更新
		/// </summary>
		public override void Update()
		{
			//*********************************************************************************************
			// 基底更新
			//*********************************************************************************************
			base.Update();
		}

		/// <summary>
		/// デバッグ用ページ アイテム支払い画面 遷移モード判定
		/// </summary>
		/// <param name="transitMode">遷移モード</param>
		/// <returns>true:遷移モード完全一致 false:遷移モード不整合</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Debug_ModItemInput;
		}

		/// <summary>
		/// 開く
		/// </summary>
		public void Open()
		{
			mpb.TransitPage(TransitMode.Debug_ModItemInput);
		}
	}

	#endregion

	#region ItemSelect

	/// <summary>
	/// アイテムセレクト画面
	/// </summary>
	[Serializable]
	public class DataPageModItemSelect
	{
		// 魔石
		public GameObject jewel = null;

		// 経験値
		public GameObject gem = null;

		// 上級経験値
		public GameObject rareGem = null;

		// 経験値
		public GameObject specialGem = null;

		// ランクコイン
		public GameObject coin = null;

		// フレンドポイント
		public GameObject friendPoint = null;

		// キャラ
		public GameObject character = null;

		// チケット
		public GameObject gashaTicket = null;

		// 最大
		public GameObject max = null;
	}

	/// <summary>
	/// アイテムセレクト画面
	/// </summary>
	private class PageModItemSelect : PageBase
	{
		public PageModItemSelect(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		// 扱いやすいようにショートカット
		public DataPageModItemSelect pageModItemSelect
		{
			get
			{
				// Reaches the item-select data through dapm, not through a cast of mpb.
				return dapm.dataPageModItemSelect;
			}
		}

		/// <summary>
		/// アイテムセレクト画面 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// アイテムセレクト画面 終了
		/// </summary>
		public override void End()
		{
		}

		/// <summary>
		/// アイテムセレクト画面 更新
		/// </summary>
		public override void Update()
		{
			//*********************************************************************************************
			// 基底更新
			//*********************************************************************************************
			base.Update();
		}

		/// <summary>
		/// アイテムセレクト画面 遷移モード判定
		/// </summary>
		/// <param name="transitMode">遷移モード</param>
		/// <returns>true:遷移モード完全一致 false:遷移モード不整合</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Debug_ModItemSelect;
		}

	}
	#endregion

	#region LoginInputWindow

	/// <summary>
	/// デバッグ用ページ ログインボーナス系データクラス
	/// </summary>
	[Serializable]
	public class DataPageModLoginInputWindow
	{
		/// <summary> 累計ログイン回数 </summary>
		public UIInput totalInput = null;

		/// <summary> 連続ログイン回数 </summary>
		public UIInput continuityInput = null;

		/// <summary>
		/// Text of the total-login input, or null when it is not assigned.
		/// </summary>
		public string getInputTotal
		{
			get
			{
				if (totalInput != null) return totalInput.label.text;
				return null;
			}
		}

		/// <summary>
		/// Text of the consecutive-login input, or null when it is not assigned.
		/// </summary>
		public string getInputContinuity
		{
			get
			{
				if (continuityInput != null) return continuityInput.label.text;
				return null;
			}
		}
	}

	/// <summary>
	/// デバッグ用ページ ログインボーナス系ページ
	/// </summary>
	[Serializable]
	public class PageModLoginInputWindow : PageBase
	{
		/// <summary>
		/// デバッグ用ページ  ログインボーナス系ページ コンストラクタ
		/// </summary>
		/// <param name="mpb"></param>
		/// <param name="root"></param>
		public PageModLoginInputWindow(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		public DataPageModLoginInputWindow pageModLoginInputWindow
		{
			get
			{
				return ((DebugAPIPageManager)mpb).dataPageModLoginInputWindow;
			}
		}

		/// <summary>
		/// Turns the total-login text into a number; it throws on text that is not a uint.
		/// </summary>
		public uint InputedTotal
		{
			get
			{
				return uint.Parse(pageModLoginInputWindow.getInputTotal);
			}
		}

		public uint InputedContinuity
		{
			get
			{
				return uint.Parse(pageModLoginInputWindow.getInputContinuity);
			}
		}

		/// <summary>
		/// デバッグ用ページ ログインボーナス系ページ 開始
		/// </summary>
		public override void Start()
		{
			base.Start();

			// Only defaultText is set from the player's current total and consecutive counts; the
			// inputs' values are left as they are. Both inputs must be assigned, or this
			// dereference fails.
			pageModLoginInputWindow.totalInput.defaultText = mpb.ed.getPlayerTotalLogin.ToString();
			pageModLoginInputWindow.continuityInput.defaultText = mpb.ed.getPlayerContinuityLogin.ToString();
		}

		/// <summary>
		/// デバッグ用ページ  ログインボーナス系ページ 終了
		/// </summary>
		public override void End()
		{
		}

		/// <summary>
		/// デバッグ用ページ  ログインボーナス系ページ 更新
		/// </summary>
		public override void Update()
		{
			//*********************************************************************************************
			// 基底更新
			//*********************************************************************************************
			base.Update();
		}

		/// <summary>
		/// デバッグ用ページ  ログインボーナス系ページ 遷移モード判定
		/// </summary>
		/// <param name="transitMode">遷移モード</param>
		/// <returns>true:遷移モード完全一致 false:遷移モード不整合</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Debug_ModLoginInput;
		}

		/// <summary>
		/// 開く
		/// </summary>
		public void Open()
		{
			mpb.TransitPage(TransitMode.Debug_ModLoginInput);
		}
	}
	#endregion

	#region MissionIndividual

	/// <summary>
	/// デバッグ用ページ ミッション個別変更系データクラス
	/// </summary>
	[Serializable]
	public class DataPageModMissionIndividual
	{
		/// <summary> ミッション個別変更ウィンドウで使用するOKボタンのCommonButtonSetting(暫定的に「進化」ボタン用ボタンを利用している) </summary>
		public CommonButtonSetting okButton;

		public GameObject[] categoryButtons;

		public InfiniteScrollDebugMissionCheckList list; // 個別ミッション選択用

		/// <summary>
		/// Collects the keys whose flag is true in the list's modStageProgress, in that
		/// collection's own enumeration order. It returns an empty list when nothing is checked.
		/// </summary>
		public List<int> GetSelectedStageIdList()
		{
			List<int> ret = new List<int>();
			foreach (var pair in list.modStageProgress)
			{
				if (pair.Value) ret.Add(pair.Key);
			}
			return ret;
		}

		/// <summary>
		/// Switches the collider and the gray-out together and in opposite senses, so a disabled
		/// button both ignores taps and looks inactive.
		/// </summary>
		public void SetOkButton(bool enabled)
		{
			okButton.buttonCollider.enabled = enabled;
			okButton.ChangeGrayOutMode(!enabled);
		}
	}

	/// <summary>
	/// デバッグ用ページ ミッション個別変更系ページ
	/// </summary>
	private class PageModMissionIndividual : PageBase
	{
		/// <summary>
		/// デバッグ用ページ ミッションの個別変更系ページページ コンストラクタ
		/// </summary>
		public PageModMissionIndividual(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		/// <summary>
		/// This page reaches its data through dapim, unlike the pages that use dapm or cast mpb.
		/// </summary>
		private DataPageModMissionIndividual pageUnitMenu { get { return dapim.dataPageModMissionIndividual; } }

		/// <summary>
		/// デバッグ用ページ ミッション個別変更系ページ 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
			// The OK button starts disabled each time the page starts.
			pageUnitMenu.SetOkButton(false);
		}

		/// <summary>
		/// デバッグ用ページ ミッション個別変更系ページ 終了
		/// </summary>
		public override void End()
		{
			base.End();
			// Hides the list's scroll bar when the page ends; it is shown again in Update when the
			// page turns back on.
			pageUnitMenu.list.SetActiveScrollBar(false);
		}

		/// <summary>
		/// デバッグ用ページ ミッション個別変更系ページ 更新
		/// </summary>
		public override void Update()
		{
			base.Update();
			// Runs only on the frame the page turns on. Scrolling is blocked while the tutorial is
			// open, then the list is initialized, its scroll bar shown and its position reset, in
			// that order.
			if (isOnChanged && isOn)
			{
				//  チュートリアル中なら地図のタッチ無効化
				pageUnitMenu.list.table.SetMoving(!mpb.ed.isTutorialOpen);
				pageUnitMenu.list.Initialize();
				pageUnitMenu.list.SetActiveScrollBar(true);
				pageUnitMenu.list.ResetScrollPosition();
			}
		}

		/// <summary>
		/// デバッグ用ページ ミッション個別変更系ページ 遷移モード判定
		/// </summary>
		/// <param name="transitMode">遷移モード</param>
		/// <returns>true:遷移モード完全一致 false:遷移モード不整合</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Debug_ModMissionIndividual;
		}
	}
	#endregion

	#region MissionSelect

	//  改変  ミッション選択ウィンドウページ
	private class PageModMissionSelect : PageBase
	{
		public PageModMissionSelect(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// This page is active only for the Debug_ModMissionSelect mode.
			return transitMode == TransitMode.Debug_ModMissionSelect;
		}
	}
	#endregion

	#region PvPEnergyInputWindow

	/// <summary>
	/// PvPエネルギー入力画面のデバッグ用データクラス
	/// </summary>
	[Serializable]
	public class DataPagePvPEnergyInputWindow
	{
		/// <summary> 変動値入力画面のUIInput </summary>
		public UIInput pvpEnergyInput = null;

		/// <summary>
		/// Text of the PvP energy input, or null when it is not assigned.
		/// </summary>
		public string getInputPvPEnergy
		{
			get
			{
				if (pvpEnergyInput != null) return pvpEnergyInput.label.text;
				return null;
			}
		}
	}

	/// <summary>
	/// PvPエネルギー入力画面
	/// </summary>
	[Serializable]
	public class PagePvPEnergyInputWindow : PageBase
	{
		public PagePvPEnergyInputWindow(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		// 扱いやすいようにショートカット
		public DataPagePvPEnergyInputWindow pagePvPEnergyInputWindow
		{
			get
			{
				return ((DebugAPIPageManager)mpb).dataPagePvPEnergyInputWindow;
			}
		}
		/// <summary>
		/// Parses the PvP energy text with uint.Parse, so null, empty or negative text throws.
		/// </summary>
		public uint InputedPvPEnergy
		{
			get
			{
				return uint.Parse(pagePvPEnergyInputWindow.getInputPvPEnergy);
			}
		}

		/// <summary>
		/// PvPエネルギー入力画面 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// PvPエネルギー入力画面 終了
		/// </summary>
		public override void End()
		{
		}

		/// <summary>
		/// PvPエネルギー入力画面 更新
		/// </summary>
		public override void Update()
		{
			//*********************************************************************************************
			// 基底更新
			//*********************************************************************************************
			base.Update();
		}

		/// <summary>
		/// PvPエネルギー入力画面 遷移モード判定
		/// </summary>
		/// <param name="transitMode">遷移モード</param>
		/// <returns>true:遷移モード完全一致 false:遷移モード不整合</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Debug_PvPEnergyInput;
		}

		/// <summary>
		/// 開く
		/// </summary>
		public void Open()
		{
			mpb.TransitPage(TransitMode.Debug_PvPEnergyInput);
		}
	}

	#endregion

	#region PvPPointInputWindow

	/// <summary>
	/// 1vs1セッティング画面のデバッグ用データクラス
	/// </summary>
	[Serializable]
	public class DataPageModPvPPointInputWindow
	{
		/// <summary> 変動値入力画面のUIInput </summary>
		public UIInput IdInput = null;
		/// <summary>
		/// Second input of this window; its text is read by getInputPoint.
		/// </summary>
		public UIInput pointInput = null;

		/// <summary>
		/// Text of the id input, or null when it is not assigned.
		/// </summary>
		public string getInputId
		{
			get
			{
				if (IdInput != null) return IdInput.label.text;
				return null;
			}
		}

		public string getInputPoint
		{
			get
			{
				if (pointInput != null) return pointInput.label.text;
				return null;
			}
		}
	}

	/// <summary>
	/// 1vs1セッティング画面
	/// </summary>
	[Serializable]
	public class PageModPvPPointInputWindow : PageBase
	{
		public PageModPvPPointInputWindow(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		// 扱いやすいようにショートカット
		public DataPageModPvPPointInputWindow pageModPvPPointInputWindow
		{
			get
			{
				return ((DebugAPIPageManager)mpb).dataPageModPvPPointInputWindow;
			}
		}
		/// <summary>
		/// Both the id and the point go through uint.Parse and throw on text that is not a uint.
		/// </summary>
		public uint InputedId
		{
			get
			{
				return uint.Parse(pageModPvPPointInputWindow.getInputId);
			}
		}
		public uint InputedPoint
		{
			get
			{
				return uint.Parse(pageModPvPPointInputWindow.getInputPoint);
			}
		}

		/// <summary>
		/// 1vs1セッティング画面 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// 1vs1セッティング画面 終了
		/// </summary>
		public override void End()
		{
		}

		/// <summary>
		/// 1vs1セッティング画面 更新
		/// </summary>
		public override void Update()
		{
			//*********************************************************************************************
			// 基底更新
			//*********************************************************************************************
			base.Update();
		}

		/// <summary>
		/// 1vs1セッティング画面 遷移モード判定
		/// </summary>
		/// <param name="transitMode">遷移モード</param>
		/// <returns>true:遷移モード完全一致 false:遷移モード不整合</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Debug_ModPvPPointInput;
		}

		/// <summary>
		/// 開く
		/// </summary>
		public void Open()
		{
			mpb.TransitPage(TransitMode.Debug_ModPvPPointInput);
		}
	}

	#endregion

	#region PvPWinLoseInputWindow

	/// <summary>
	/// 1vs1セッティング画面のデバッグ用データクラス
	/// </summary>
	[Serializable]
	public class DataPageModPvPWinLoseInputWindow
	{
		/// <summary> 変動値入力画面のUIInput </summary>
		public UIInput IdInput = null;
		/// <summary>
		/// The win and lose inputs are read through getInputWin and getInputLose below, each
		/// returning null when its input is not assigned.
		/// </summary>
		public UIInput winInput = null;
		public UIInput loseInput = null;

		public string getInputId
		{
			get
			{
				if (IdInput != null) return IdInput.label.text;
				return null;
			}
		}

		public string getInputWin
		{
			get
			{
				if (winInput != null) return winInput.label.text;
				return null;
			}
		}

		public string getInputLose
		{
			get
			{
				if (loseInput != null) return loseInput.label.text;
				return null;
			}
		}
	}

	/// <summary>
	/// 1vs1セッティング画面
	/// </summary>
	[Serializable]
	public class PageModPvPWinLoseInputWindow : PageBase
	{
		public PageModPvPWinLoseInputWindow(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		// 扱いやすいようにショートカット
		public DataPageModPvPWinLoseInputWindow pageModPvPWinLoseInputWindow
		{
			get
			{
				return ((DebugAPIPageManager)mpb).dataPageModPvPWinLoseInputWindow;
			}
		}
		/// <summary>
		/// The id, win and lose properties each parse their own label text on their own, so one bad
		/// field throws only when that property is read.
		/// </summary>
		public uint InputedId
		{
			get
			{
				return uint.Parse(pageModPvPWinLoseInputWindow.getInputId);
			}
		}
		public uint InputedWin
		{
			get
			{
				return uint.Parse(pageModPvPWinLoseInputWindow.getInputWin);
			}
		}
		public uint InputedLose
		{
			get
			{
				return uint.Parse(pageModPvPWinLoseInputWindow.getInputLose);
			}
		}

		/// <summary>
		/// 1vs1セッティング画面 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// 1vs1セッティング画面 終了
		/// </summary>
		public override void End()
		{
		}

		/// <summary>
		/// 1vs1セッティング画面 更新
		/// </summary>
		public override void Update()
		{
			//*********************************************************************************************
			// 基底更新
			//*********************************************************************************************
			base.Update();
		}

		/// <summary>
		/// 1vs1セッティング画面 遷移モード判定
		/// </summary>
		/// <param name="transitMode">遷移モード</param>
		/// <returns>true:遷移モード完全一致 false:遷移モード不整合</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Debug_ModPvPWinLoseInput;
		}

		/// <summary>
		/// 開く
		/// </summary>
		public void Open()
		{
			mpb.TransitPage(TransitMode.Debug_ModPvPWinLoseInput);
		}
	}

	#endregion

	#region StepGashaWindow

	/// <summary>
	/// デバッグ用ページ ガチャ系データクラス
	/// </summary>
	[Serializable]
	public class DataPageModStepGashaWindow
	{
		/// <summary> ガチャ回数 </summary>
		public UIInput gashaCountInput = null;

		/// <summary>
		/// デバッグ用ページ ガチャ系データ コンストラクタ
		/// </summary>
		public DataPageModStepGashaWindow()
		{
		}

		/// <summary>
		/// Same pattern as the free gasha count: label text, or null when the input is not
		/// assigned.
		/// </summary>
		public string getInputGashaCount
		{
			get
			{
				if (gashaCountInput != null) return gashaCountInput.label.text;
				return null;
			}
		}

		public void resetCount()
		{
			gashaCountInput.value = "0";
		}
	}

	/// <summary>
	/// デバッグ用ページ ガチャ系ページ
	/// </summary>
	[Serializable]
	public class PageModStepGashaWindow : PageBase
	{
		/// <summary>
		/// デバッグ用ページ ガチャ系ページ コンストラクタ
		/// </summary>
		/// <param name="mpb"></param>
		/// <param name="root"></param>
		public PageModStepGashaWindow(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		/// <summary>
		/// Casts mpb to DebugAPIPageManager to reach the step-gasha data.
		/// </summary>
		public DataPageModStepGashaWindow pageModStepGashaWindow
		{
			get
			{
				return ((DebugAPIPageManager)mpb).dataPageModStepGashaWindow;
			}
		}

		public uint InputedGashaCount
		{
			get
			{
				return uint.Parse(pageModStepGashaWindow.getInputGashaCount);
			}
		}

		/// <summary>
		/// デバッグ用ページ ガチャ系ページ 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
			// Resets the step-gasha count to "0" on each start.
			pageModStepGashaWindow.resetCount();
		}

		/// <summary>
		/// デバッグ用ページ ガチャ系ページ 終了
		/// </summary>
		public override void End()
		{
		}

		/// <summary>
		/// デバッグ用ページ ガチャ系ページ 更新
		/// </summary>
		public override void Update()
		{
			//*********************************************************************************************
			// 基底更新
			//*********************************************************************************************
			base.Update();
		}

		/// <summary>
		/// デバッグ用ページ ガチャ系ページ 遷移モード判定
		/// </summary>
		/// <param name="transitMode">遷移モード</param>
		/// <returns>true:遷移モード完全一致 false:遷移モード不整合</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Debug_ModStepGashaWindow;
		}

		/// <summary>
		/// 開く
		/// </summary>
		public void Open()
		{
			mpb.TransitPage(TransitMode.Debug_ModStepGashaWindow);
		}
	}

	#endregion

	#region CoinInputWindow

	/// <summary>
	/// にゃ〜ばコイン加算画面
	/// </summary>
	private class PageNekoBaaCoinInputWindow : PageBase
	{
		public PageNekoBaaCoinInputWindow(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		/// <summary>
		/// にゃ〜ばコイン加算画面 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// にゃ〜ばコイン加算画面 終了
		/// </summary>
		public override void End()
		{
		}

		/// <summary>
		/// にゃ〜ばコイン加算画面 更新
		/// </summary>
		public override void Update()
		{
			//*********************************************************************************************
			// 基底更新
			//*********************************************************************************************
			base.Update();
		}

		/// <summary>
		/// にゃ〜ばコイン加算画面 遷移モード判定
		/// </summary>
		/// <param name="transitMode">遷移モード</param>
		/// <returns>true:遷移モード完全一致 false:遷移モード不整合</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// This page is active only for the Debug_NekoBaaCoinInputWindow mode.
			return transitMode == TransitMode.Debug_NekoBaaCoinInputWindow;
		}
	}

	#endregion

	#region NinkaiLockStateWindow

	/// <summary>
	/// デバッグ用ページ リーグモード権限変更用データクラス
	/// </summary>
	[Serializable]
	public class DataPageNinkaiLockStateWindow : CommonDialogSetting
	{
		/// <summary> 解放済みに変更する際に使用するボタン </summary>
		public CommonButtonSetting lockButton;
		/// <summary> 達成済みに変更する際に使用するボタン </summary>
		public CommonButtonSetting achivementButton;
		/// <summary> 解禁済みに変更する際に使用するボタン</summary>
		public CommonButtonSetting tutorialBatteleButton;
		/// <summary> 勝利済みに変更する際に使用するボタン </summary>
		public CommonButtonSetting tutorialBatteleWinButton;
		/// <summary> 各リーグ権限で使用するボタンデータ </summary>
		public Dictionary<ExternalData.LeagueLockState, CommonButtonSetting> StateChangeButtons;
		/// <summary> すべての各リーグ権限をNotAchievedに変更するボタン </summary>
		public CommonButtonSetting resetButton;
	}

	/// <summary>
	/// デバッグ用ページ リーグモード権限変更用ページクラス
	/// </summary>
	public class PageNinkaiLockStateWindow : PageBase
	{
		/// <summary>
		/// デバッグ用ページ リーグモード権限変更用ページクラス コンストラクタ
		/// </summary>
		/// <param name="mpb"></param>
		/// <param name="root"></param>
		public PageNinkaiLockStateWindow(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		/// <summary>
		/// Data for the league-lock window comes through dapm; its class extends
		/// CommonDialogSetting, which supplies window, CreateWindow, SetState and UpdateUI.
		/// </summary>
		public DataPageNinkaiLockStateWindow dataNinkaiLockStateWindow { get { return dapm.dataPageNinkaiLockStateWindow; } }

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
			// The button map is built at start, so it is ready before the window is used.
			SetButtons();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// 遷移先モード判定
		/// </summary>
		/// <param name="transitMode">遷移先モード</param>
		/// <returns>一致しているならtrue 一致していないならfalse</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Debug_NinkaiLockStateWindow;
		}

		/// <summary>
		/// リーグ権限変更ウィンドウを表示
		/// </summary>
		public void Open()
		{
			// The dialog window is created only the first time, under its own root, with
			// OnClickBack as the back handler; later opens reuse it.
			if (dataNinkaiLockStateWindow.window == null)
			{
				dataNinkaiLockStateWindow.CreateWindow(dapm.rootPageNinkaiLockStateWindow, dapm.OnClickBack, null, null);
			}
			// Blank texts and a back-button label are set, and the UI is refreshed before the
			// transition, so the window shows current state when it appears.
			dataNinkaiLockStateWindow.SetState(string.Empty, string.Empty, "戻る", null);
			dataNinkaiLockStateWindow.UpdateUI();
			// This Open moves through the state machine sm, unlike the other windows' Open
			// methods, which call TransitPage.
			mpb.sm.TransitTo(TransitMode.Debug_NinkaiLockStateWindow);
		}

		/// <summary>
		/// ボタンの作成
		/// </summary>
		public void SetButtons()
		{
			// The map is built once and then kept. It maps the NotAchieved, Achievement, Locked
			// and Unlock states to their four buttons, and resetButton is not part of it.
			if (dataNinkaiLockStateWindow.StateChangeButtons == null)
			{
				dataNinkaiLockStateWindow.StateChangeButtons = new Dictionary<ExternalData.LeagueLockState, CommonButtonSetting>
						{
							{
								ExternalData.LeagueLockState.NotAchieved,
								dataNinkaiLockStateWindow.lockButton
								},
														{
								ExternalData.LeagueLockState.Achievement,
								dataNinkaiLockStateWindow.achivementButton
								},
														{
								ExternalData.LeagueLockState.Locked,
								dataNinkaiLockStateWindow.tutorialBatteleButton
								},
														{
								ExternalData.LeagueLockState.Unlock,
								dataNinkaiLockStateWindow.tutorialBatteleWinButton
								},
						};
			}
		}
	}

	#endregion

	#region NinkaiMatchingGroupWindow

	/// <summary>
	/// デバッグ用ページ 後半マッチンググループ変更用データクラス
	/// </summary>
	[Serializable]
	public class DataPageNinkaiMatchingGroupWindow
	{
		/// <summary> 指定マッチンググループの入力時に使用するUIInput </summary>
		public UIInput itemMatchingGroupInput = null;

		public CommonButtonSetting matchingGroupButton;

		public void MatchingGP_SetData()
		{
		}

		/// <summary>
		/// UIInputの内容をstringでやり取り
		/// </summary>
		public string matchingGroupInput
		{
			// The getter returns the label's shown text and the setter writes the input's value;
			// both do nothing and the getter returns null when the input is not assigned.
			get
			{
				if (itemMatchingGroupInput != null) return itemMatchingGroupInput.label.text;
				return null;
			}
			set
			{
				if (itemMatchingGroupInput != null) itemMatchingGroupInput.value = value;
			}
		}

		/// <summary>
		/// ボタンを押した際の色変更処理
		/// </summary>
		public void SetMatchingGroupButton()
		{
			// The button's current type is the toggle state. Orange switches to blue-gray with
			// "ON", and the input is disabled and grayed; any other type switches back to orange
			// with "OFF", and the input is enabled and white.
			if (matchingGroupButton.buttonType == CommonButtonSetting.ButtonType.orange)
			{
				matchingGroupButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
				matchingGroupButton.SetLabelText("ON");
				itemMatchingGroupInput.enabled = false;
				itemMatchingGroupInput.label.color = Color.gray;
			}
			else
			{
				matchingGroupButton.SetButtonType(CommonButtonSetting.ButtonType.orange);
				matchingGroupButton.SetLabelText("OFF");
				itemMatchingGroupInput.enabled = true;
				itemMatchingGroupInput.label.color = Color.white;
			}
		}
	}

	/// <summary>
	/// デバッグ用ページ 後半マッチンググループ変更用ページクラス
	/// </summary>
	private class PageNinkaiMatchingGroupWindow : PageBase
	{
		/// <summary>
		/// デバッグ用ページ 後半マッチンググループ変更用ページ コンストラクタ
		/// </summary>
		/// <param name="mpb"></param>
		/// <param name="root"></param>
		public PageNinkaiMatchingGroupWindow(ManagerPageBase mpb, UnityEngine.Transform root)
		: base(mpb, root)
		{
		}

		public DataPageNinkaiMatchingGroupWindow dataNinkaiMatchingGroupWindow
		{
			get
			{
				// Casts mpb to reach the matching-group data, so this page needs a
				// DebugAPIPageManager as its manager.
				return ((DebugAPIPageManager)mpb).dataPageNinkaiMatchingGroupWindow;
			}
		}

		/// <summary>
		/// デバッグ用ページ 後半マッチンググループ変更用ページ 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
			// Calls the data object's MatchingGP_SetData each time the page starts.
			dataNinkaiMatchingGroupWindow.MatchingGP_SetData();
		}

		/// <summary>
		/// デバッグ用ページ 後半マッチンググループ変更用ページ 終了
		/// </summary>
		public override void End()
		{
		}

		/// <summary>
		/// デバッグ用ページ 後半マッチンググループ変更用ページ 更新
		/// </summary>
		public override void Update()
		{
			//*********************************************************************************************
			// 基底更新
			//*********************************************************************************************
			base.Update();
		}

		/// <summary>
		/// デバッグ用ページ 後半マッチンググループ変更用ページ 遷移先モード判定
		/// </summary>
		/// <param name="transitMode">遷移先モード</param>
		/// <returns>遷移先モードが一致しているならtrue して一致していないならfalse</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// This page is active only for the Debug_NinkaiMatchingGroupWindow mode.
			return TransitMode.Debug_NinkaiMatchingGroupWindow == transitMode;
		}
	}

	#endregion

}
