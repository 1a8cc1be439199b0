/*
 * Drives the per-frame behaviour of a debug page where a character is chosen by ID, its stats are
 * typed in, and copies can be added. Update first reloads everything shown for the character when
 * a refresh is requested or the entered ID differs from the stored one. That covers the unit for
 * the chosen battle mode, the maximum-value labels, the types, the names, a skill text panel, the
 * owned count and the icon. It then parses each numeric input straight into the shared
 * addCharaData, clamps it against the unit's limits and writes the clamped text back, so the next
 * frame sees no difference and skips the work. Held arrow buttons step through characters with
 * accelerating auto-repeat, and the last checks toggle an input-error label and fade skill buttons
 * the unit lacks.
 */
using System.Collections.Generic;
using System.Text;
using Net;
using UnityEngine;

public partial class DebugAPIPageManager : ManagerPageBase
{
	private partial class PageAddChara : PageBase
	{
		/// <summary>
		/// Runs every frame. The character reload has to come before the field checks, because
		/// those checks clamp against pageAddCharaParam.unit and rarity tables that the reload
		/// replaces.
		/// </summary>
		public override void Update()
		{
			base.Update();

			// Attack and HP are redrawn on every frame that a unit with a positive id is loaded,
			// not only when an input changes.
			if (this.pageAddCharaParam.inputCharaId.value != string.Empty && this.pageAddCharaParam.addCharaData != null && pageAddCharaParam.unit.id > 0)
			{
				//キャラの攻撃力更新
				this.CharaAttackHp_Display();
			}

			//キャラ名表示の為の書き換え認識
			if (this.oldInputCharaName != this.pageAddCharaParam.inputCharaName.value)
			{
				this.oldInputCharaName = this.pageAddCharaParam.inputCharaName.value;
			}

			//更新命令時、またはfieldにChara_Idが入力されており、追加キャラ情報のキャラIDと食い違う場合に更新
			if (this.pageAddCharaParam.updateState == true ||
				this.pageAddCharaParam.inputCharaId.value != string.Empty &&
				this.pageAddCharaParam.addCharaData.chara_id.ToString() != this.pageAddCharaParam.inputCharaId.value)
			{
				//inputCharaIdがUintへ上手く変換でき、0以下の時はreturn
				if (uint.TryParse(this.pageAddCharaParam.inputCharaId.value, out this.pageAddCharaParam.addCharaData.chara_id))
				{
					// The reload runs when updateState is set, or when the ID field is non-empty
					// and its text differs from the stored chara_id (&& binds tighter than ||).
					// TryParse writes directly into addCharaData.chara_id. A failed parse stores
					// 0, skips this block and leaves updateState set. An ID below 1 returns from
					// Update entirely, so none of the later clamping, auto-repeat or button fading
					// runs on that frame.
					if (this.pageAddCharaParam.addCharaData.chara_id < 1) { return; }

					//キャラクター背景の通常色、忍界武闘場色
					Color origincolor = new Color(246f / 255f, 229f / 255f, 186f / 255f);
					// Channels are divided by 255 to map byte values into Unity's 0–1 colour
					// range, e.g. 162/255 ≈ 0.635.
					Color worldcolor = new Color(255f / 255f, 162f / 255f, 62f / 255f);

					// With statusMode false, the Normal-mode unit and the plain backgrounds are
					// used. With it true, the League-mode unit and the orange backgrounds are
					// used.
					if (this.pageAddCharaParam.statusMode == false)
					{
						//unitを現在の登場キャラにする
						this.pageAddCharaParam.unit = mpb.ed.GetUnit(this.pageAddCharaParam.addCharaData.chara_id, GameConfig.BattleMode.Normal);

						//通常任務ステータス通りにする
						this.pageAddCharaParam.windowBg.color = origincolor;
						this.pageAddCharaParam.skillWindowBg.color = Color.white;
						this.pageAddCharaParam.statusTypeLabel.text = "通常任務ステータス";
					}
					else
					{
						const GameConfig.BattleMode mode = GameConfig.BattleMode.League;

						// The League unit is looked up with the id of the Normal-mode unit, taken
						// from a CharaData built from that unit.
						Net.CharaData cd = new Net.CharaData(mpb.ed.GetUnit(this.pageAddCharaParam.addCharaData.chara_id, GameConfig.BattleMode.Normal));

						Unit lookdownUnit = mpb.ed.GetUnit(cd.chara_id, mode);

						//制圧戦用のunitを現在登場キャラにする
						this.pageAddCharaParam.unit = lookdownUnit;

						//制圧戦ステータス通りにする
						this.pageAddCharaParam.windowBg.color = worldcolor;
						this.pageAddCharaParam.skillWindowBg.color = new Color(255f / 255f, 180f / 255f, 84f / 255f);
						this.pageAddCharaParam.statusTypeLabel.text = "忍界武闘場ステータス";
					}

					// The caution label is shown only for a unit whose albumId is 0.
					if (this.pageAddCharaParam.unit.albumId == 0) this.pageAddCharaParam.cautionLabel.enabled = true;
					else this.pageAddCharaParam.cautionLabel.enabled = false;

					// The rest of the reload runs only for a found unit with a positive id.
					// Otherwise the labels keep showing the previous character, while updateState
					// is still cleared further down.
					if (this.pageAddCharaParam.unit != null && this.pageAddCharaParam.unit.id > 0)
					{
						this.SetAbilityIconEnable(this.pageAddCharaParam.unit, this.pageAddCharaParam.addCharaData.ability_count);

						//Radarチャートデータ更新
						this.RadarChartDataInput();

						//進化素材選択でEvoMaterialButtonで表示される進化素材他リバート素材をキャラ情報更新時に適正化する。
						this.pageAddCharaParam.evolveMaterialButton.ChangeGrayOutMode(this.pageAddCharaParam.unit.IsEvoEnabled == false);
						// Each material button is greyed when the unit reports the matching action
						// as not enabled. The ex-limit check is given a CharaData built from the
						// unit itself.
						this.pageAddCharaParam.exLimitMaterialButton.ChangeGrayOutMode(this.pageAddCharaParam.unit.IsExLimitEnabled(new CharaData(this.pageAddCharaParam.unit)) == false);
						this.pageAddCharaParam.rivertMaterialButton.ChangeGrayOutMode(this.pageAddCharaParam.unit.IsDegEnabled == false);
						this.pageAddCharaParam.blazingEvolveMaterialButton.ChangeGrayOutMode(this.pageAddCharaParam.unit.IsEvo2Enabled == false);

						//キャラの最大値
						this.pageAddCharaParam.charaMaxValue = new CharaData();

						//キャラ追加最大値
						this.pageAddCharaParam.charaMaxValue.chara_id = this.pageAddCharaParam.unit.id;
						// cd_tmp copies the unit but carries the entered exlimit_count, so
						// GetMaxLevel returns the level cap for the current limit-break stage
						// rather than the base one.
						CharaData cd_tmp = new CharaData(this.pageAddCharaParam.unit);
						cd_tmp.exlimit_count = this.pageAddCharaParam.addCharaData.exlimit_count;
						this.pageAddCharaParam.charaMaxValue.chara_level = this.pageAddCharaParam.unit.GetMaxLevel(cd_tmp);
						this.pageAddCharaParam.inputLevelMaxLabel.text = this.pageAddCharaParam.charaMaxValue.chara_level.ToString();
						this.pageAddCharaParam.charaMaxValue.ability_count = this.pageAddCharaParam.unit.abilityCount;
						this.pageAddCharaParam.inputAbilityMaxLabel.text = this.pageAddCharaParam.charaMaxValue.ability_count.ToString();
						// The luck cap and the four plus caps come from GameConfig tables indexed
						// by unit.rare. The same tables clamp the inputs further down, so the
						// labels and the clamps agree.
						this.pageAddCharaParam.charaMaxValue.luck = GameConfig.rareLuckValues[this.pageAddCharaParam.unit.rare];
						this.pageAddCharaParam.inputLuckMaxLabel.text = this.pageAddCharaParam.charaMaxValue.luck.ToString();
						this.pageAddCharaParam.charaMaxValue.plus_s = GameConfig.rarePlusSValues[this.pageAddCharaParam.unit.rare];
						this.pageAddCharaParam.inputPlus_sMaxLabel.text = this.pageAddCharaParam.charaMaxValue.plus_s.ToString();
						this.pageAddCharaParam.charaMaxValue.plus_a = GameConfig.rarePlusAValues[this.pageAddCharaParam.unit.rare];
						this.pageAddCharaParam.inputPlus_aMaxLabel.text = this.pageAddCharaParam.charaMaxValue.plus_a.ToString();
						this.pageAddCharaParam.charaMaxValue.plus_d = GameConfig.rarePlusDValues[this.pageAddCharaParam.unit.rare];
						this.pageAddCharaParam.inputPlus_dMaxLabel.text = this.pageAddCharaParam.charaMaxValue.plus_d.ToString();
						this.pageAddCharaParam.charaMaxValue.plus_sp = GameConfig.rarePlusSPValues[this.pageAddCharaParam.unit.rare];
						this.pageAddCharaParam.inputPlus_spMaxLabel.text = this.pageAddCharaParam.charaMaxValue.plus_sp.ToString();
						this.pageAddCharaParam.charaMaxValue.grade = (ushort)this.pageAddCharaParam.unit.gradeCount;
						this.pageAddCharaParam.inputGradeMaxLabel.text = this.pageAddCharaParam.charaMaxValue.grade.ToString();
						// Grade and exlimit caps are cast down to ushort to fit the CharaData
						// fields.
						this.pageAddCharaParam.charaMaxValue.exlimit_count = (ushort)this.pageAddCharaParam.unit.exLimitMax;
						this.pageAddCharaParam.inputExlimit_countMaxLabel.text = this.pageAddCharaParam.unit.exLimitMax.ToString();
						this.pageAddCharaParam.inputCountMaxLabel.text = this.pageAddCharaParam.countMax.ToString();
						// The icon is drawn here from the maximum values, then redrawn from the
						// entered data at the end of the reload.
						this.pageAddCharaParam.unitIconBase.EditUnitData(this.pageAddCharaParam.charaMaxValue);

						//キャラの番号を見やすく「ID:」など接続詞をつける
						this.pageAddCharaParam.noLabel.text = "ID:" + this.pageAddCharaParam.unit.id;

						this.pageAddCharaParam.charaId = this.pageAddCharaParam.unit.id.ToString();

						//キャラの属性を表示する
						bool checkOpen = false;
						// The loop indexes charaType and unit.charaTypes with the same j, so both
						// must be at least as long as charaTypeLabel. A type id of 0 marks an
						// empty slot, whose label is cleared and whose object is hidden.
						for (int j = 0; j < this.pageAddCharaParam.charaTypeLabel.Length; j++)
						{
							//一回目にすべて表示
							this.pageAddCharaParam.charaType[j].SetActive(true);

							if (this.pageAddCharaParam.unit.charaTypes[j] == 0)
							{
								//属性名が存在しないなら空にして
								this.pageAddCharaParam.charaTypeLabel[j].text = string.Empty;

								//属性そのものを非表示にする。
								this.pageAddCharaParam.charaType[j].SetActive(false);
							}
							else
							{
								//代入したキャラのタイプid用のデータを獲得しキャラ属性名に代入
								UnitTypeData ytud = mpb.ed.GetUnitTypeDataList(this.pageAddCharaParam.unit.charaTypes[j]);
								this.pageAddCharaParam.charaTypeLabel[j].text = ytud.typeName;
								// Set when any slot holds a real type, so the fallback below is
								// skipped.
								checkOpen = true;
							}
						}

						//属性がない場合、表記を「なし」にする
						if (checkOpen == false)
						{
							// When every slot was empty, slot 0 is shown again with the text "なし",
							// so the type row is never blank.
							this.pageAddCharaParam.charaType[0].SetActive(true);

							this.pageAddCharaParam.charaTypeLabel[0].text = "なし";
						}

						//キャラの名前を決める
						this.pageAddCharaParam.nameLabel.text = mpb.ed.GetLanguageData(this.pageAddCharaParam.unit.langId) + "/" + mpb.ed.GetLanguageData(this.pageAddCharaParam.unit.langId2);
						// Recording the name input here keeps the earlier name check from seeing a
						// difference right after a reload.
						this.oldInputCharaName = this.pageAddCharaParam.inputCharaName.value;//入力中のキャラ名称を記録する。

						this.pageAddCharaParam.charaName = mpb.ed.GetLanguageData(this.pageAddCharaParam.unit.langId);
						this.pageAddCharaParam.charaName2 = mpb.ed.GetLanguageData(this.pageAddCharaParam.unit.langId2);

						//キャラのコストを決める
						this.pageAddCharaParam.costLabel.text = string.Format("コスト：{0}", this.pageAddCharaParam.unit.cost);

						// Collects the whole skill panel text. Sections are separated by "-line"
						// lines and written in the order F skill, B skill, connect skills,
						// ninjutsu, ougi.
						System.Text.StringBuilder buffer = new System.Text.StringBuilder();

						//F Skill
						PassiveSkill iSkill = mpb.ed.GetFieldSkills(this.pageAddCharaParam.unit.fieldSkillId);
						// The format text and parameters are fetched before the empty check. With
						// an empty explanation id, only the header line is written.
						string descFormat = mpb.ed.GetLanguageData(iSkill.explanationLangId);
						string[] descParams = mpb.ed.GetScriptParams(iSkill.secondScript);
						if (iSkill.explanationLangId == string.Empty)
						{
							buffer.AppendLine("≪ Fスキル ≫");
						}
						else
						{
							buffer.AppendLine("≪ Fスキル ≫");
							var m_Fskill = FixSkillDescription(string.Format(descFormat, descParams), "　　　　　　　　　　");
							buffer.AppendLine("内容　　　　　　　：" + m_Fskill);
							buffer.AppendLine("スクリプト　　　　：" + iSkill.script);
							buffer.AppendLine("セカンドスクリプト：" + iSkill.secondScript);
						}
						buffer.AppendLine("-line");

						//B Skill
						PassiveSkill iBSkill = mpb.ed.GetBuddySkill(this.pageAddCharaParam.unit.buddySkillId);
						descFormat = mpb.ed.GetLanguageData(iBSkill.explanationLangId);
						descParams = mpb.ed.GetScriptParams(iBSkill.secondScript);

						if (iBSkill.explanationLangId == string.Empty)
						{
							buffer.AppendLine("≪ Bスキル ≫");
						}
						else
						{
							// This branch writes the same header as the empty case, then the
							// formatted text and both scripts.
							buffer.AppendLine("≪ Bスキル ≫");
							var m_Bskill = FixSkillDescription(string.Format(descFormat, descParams), "　　　　　　　　　　");
							buffer.AppendLine("内容　　　　　　　：" + m_Bskill);
							buffer.AppendLine("スクリプト　　　　：" + iBSkill.script);
							buffer.AppendLine("セカンドスクリプト：" + iBSkill.secondScript);
						}
						buffer.AppendLine("-line");

						//共鳴
						for (int j = 0; j < this.pageAddCharaParam.connectSkillLabel.Length; j++)
						{
							// There is one connect skill per label, so unit.connectSkills must
							// hold at least that many ids. When no data is found, only the
							// numbered header is written, e.g. "≪ 共鳴( 2 ) ≫" for j = 1.
							ConnectSkill connectSkill = mpb.ed.GetConnectSkillData(this.pageAddCharaParam.unit.connectSkills[j]);

							if (connectSkill != null)
							{
								string effectLangData = mpb.ed.GetLanguageData(connectSkill.effectLangId);
								string[] secondScriptParam = mpb.ed.GetScriptParams(connectSkill.secondScript);
								string formatEffect = FixSkillDescription(string.Format(effectLangData, secondScriptParam), "　　　　　　　　　　");
								buffer.AppendLine("≪ " + "共鳴" + "( " + (j + 1) + " ) ≫");
								buffer.AppendLine("内容　　　　　　　：" + formatEffect);
								// The trigger condition is formatted with parameters from the
								// primary script, while the effect text above uses the second
								// script.
								buffer.AppendLine("発動条件　　　　　：" + string.Format(mpb.ed.GetLanguageData(connectSkill.stateExplantionLangId), mpb.ed.GetScriptParams(connectSkill.script)));
								buffer.AppendLine("スクリプト　　　　：" + connectSkill.script);
								buffer.AppendLine("セカンドスクリプト：" + connectSkill.secondScript);
							}
							else
							{
								buffer.AppendLine("≪ " + "共鳴" + "( " + (j + 1) + " ) ≫");
							}
							buffer.AppendLine("-line");
						}

						//忍術
						if (this.pageAddCharaParam.unit.skillId < 1)
						{
							// A skillId below 1 means no ninjutsu, so the header is written with
							// empty brackets.
							buffer.AppendLine("≪ " + "忍術" + "( ) ≫");
						}
						else
						{
							// AppendFormat adds no newline, so AppendLine follows it. The header
							// shows chakuraMax as the cost.
							buffer.AppendFormat("≪ " + "忍術" + "({0}:{1})" + " ≫", "消費", this.pageAddCharaParam.unit.chakuraMax).AppendLine();
							var n_skill = FixSkillDescription(mpb.ed.GetSkillInfoText(this.pageAddCharaParam.unit.skillId), "　　　　　　　　　　");
							buffer.AppendLine("内容　　　　　　　：" + n_skill);
							Skill skill = mpb.ed.GetSkill(this.pageAddCharaParam.unit.skillId);
							buffer.AppendLine("スクリプト　　　　：" + skill.script);
							buffer.AppendLine("セカンドスクリプト：" + skill.secondScript);
						}
						buffer.AppendLine("-line");

						//奥義
						if (this.pageAddCharaParam.unit.sSkillId < 1)
						{
							buffer.AppendLine("≪ " + "奥義" + "( ) ≫");
						}
						else
						{
							// The ougi cost is twice chakuraMax, e.g. chakuraMax 4 shows "(消費:8)".
							buffer.AppendFormat("≪ " + "奥義" + "({0}:{1})" + " ≫", "消費", this.pageAddCharaParam.unit.chakuraMax * 2).AppendLine();
							var o_skill = FixSkillDescription(mpb.ed.GetSkillInfoText(this.pageAddCharaParam.unit.sSkillId), "　　　　　　　　　　");
							buffer.AppendLine("内容　　　　　　　：" + o_skill);
							Skill skill2 = mpb.ed.GetSkill(this.pageAddCharaParam.unit.sSkillId);
							buffer.AppendLine("スクリプト　　　　：" + skill2.script);
							buffer.AppendLine("セカンドスクリプト：" + skill2.secondScript);
						}

						// Two trailing newlines leave blank space under the last section inside
						// the scroll view.
						buffer.Append("\n\n");

						//Sukillの追加
						this.pageAddCharaParam.skillTexts.text = buffer.ToString();
						// The text is assigned once before formatting so that localSize gives the
						// unformatted width. If that fits in the scroll view, the view width minus
						// 10 is used instead, e.g. 590 for a 600-wide view.
						float textSize = this.pageAddCharaParam.skillTexts.localSize.x;
						if (textSize <= this.pageAddCharaParam.skillScrollView.width)
							textSize = this.pageAddCharaParam.skillScrollView.width - 10f;

						// FormatSkillDescription rewrites the buffer for that width. The text is
						// then set again and the scroll view is reset to its start.
						FormatSkillDescription(buffer, textSize);
						this.pageAddCharaParam.skillTexts.text = buffer.ToString();
						this.pageAddCharaParam.skillScrollView.GetComponent<UIScrollView>().ResetPosition();

						//キャラの攻撃力更新
						this.CharaAttackHp_Display();

						//キャラの持ち場を決める
						CircleData circleData = mpb.ed.GetCircleData(this.pageAddCharaParam.unit.circleNormalId);
						//範囲データがないか戦闘できないキャラは攻撃範囲を表記しない
						this.pageAddCharaParam.rangeLabel.text = string.Format("{0}", circleData == null || this.pageAddCharaParam.unit.CanBattle == false ? string.Empty : mpb.ed.GetLanguageData(circleData.langId));


						//「最大値入力」にしておく。
						if (this.pageAddCharaParam.statusAllInput_Mode == DataPageAddCharaParam.StatusAllInput_Mode.Maximum)
						{
							//何キャラクター変更しても最大値を入れるモード
							mpb.debugAPIPageManager.StatusAllInputMode_Max();
						}

						//所持キャラの一覧を参照する
						Dictionary<string, CharaData> ud = mpb.ed.userCharas;

						//所持数を数えるための変数
						int haveCharaCount = 0;
						// The label is preset to 0, so a character with no owned copies still
						// shows a count. The loop below rewrites it for each match.
						this.pageAddCharaParam.theNumberOfPossessionLabel.text = string.Format("所持数：{0}", haveCharaCount);

						// Every owned entry whose chara_id equals unit.id is counted, e.g. three
						// matching entries show "所持数：3".
						foreach (CharaData item in ud.Values)
						{
							//選択しているキャラを、ユーザーが何人分持っているか数える
							if (this.pageAddCharaParam.unit.id == item.chara_id)
							{
								haveCharaCount++;
								this.pageAddCharaParam.theNumberOfPossessionLabel.text = string.Format("所持数：{0}", haveCharaCount);
							}
						}

						//総コストを表示する
						this.pageAddCharaParam.totalMaxCostLabel.text = string.Format("総コスト：{0}", mpb.ed.getMaxTeamCost);

						this.pageAddCharaParam.unitIconBase.EditUnitData(this.pageAddCharaParam.addCharaData, true);
					}


					// Cleared after any successful parse of an ID of 1 or more, even when no unit
					// was found.
					this.pageAddCharaParam.updateState = false;
				}
			}

			// A scroll bar at 0.99 or more is snapped to exactly full.
			if (this.pageAddCharaParam.skillScrollHorizontal.barSize >= 0.99f)
			{
				this.pageAddCharaParam.skillScrollHorizontal.barSize = 1f;
			}

			// Each field check below follows one pattern. The stored value's text is compared with
			// the field text, and on a difference TryParse writes directly into addCharaData. A
			// failed parse stores 0 and skips the block, so non-numeric text re-triggers the check
			// every frame until it is corrected. The clamped value is written back to the field,
			// so the texts match on the next frame.
			if (this.pageAddCharaParam.addCharaData.chara_level.ToString() != this.pageAddCharaParam.inputLevel.value &&
				uint.TryParse(this.pageAddCharaParam.inputLevel.value, out this.pageAddCharaParam.addCharaData.chara_level))
			{
				// A level of 0 is raised to 1.
				if (this.pageAddCharaParam.addCharaData.chara_level < 1)
					this.pageAddCharaParam.addCharaData.chara_level = 1;

				CharaData cdm = new CharaData(this.pageAddCharaParam.unit);
				cdm.chara_level = this.pageAddCharaParam.addCharaData.chara_level;
				cdm.exlimit_count = this.pageAddCharaParam.addCharaData.exlimit_count;

				// The level is clamped to GetMaxLevel of the entered data, e.g. a cap of 80 turns
				// an input of 95 into 80, and the field then shows "80".
				if (this.pageAddCharaParam.addCharaData.chara_level > this.pageAddCharaParam.unit.GetMaxLevel(this.pageAddCharaParam.addCharaData))
					this.pageAddCharaParam.addCharaData.chara_level = (uint)this.pageAddCharaParam.unit.GetMaxLevel(this.pageAddCharaParam.addCharaData);

				this.pageAddCharaParam.inputLevel.value = this.pageAddCharaParam.addCharaData.chara_level.ToString();

				//レベルを書き換えたら写す
				this.CharaAttackHp_Display();
				// A level change redraws attack/HP and the radar chart.
				this.RadarChartDataInput();
			}

			if (this.pageAddCharaParam.addCharaData.ability_count.ToString() != this.pageAddCharaParam.inputAbility.value)
			{
				// Any change in the ability text resets this flag, so the all-grey pass below can
				// run again.
				this.pageAddCharaParam.abilityInitialization_State = 0;

				if (uint.TryParse(this.pageAddCharaParam.inputAbility.value, out this.pageAddCharaParam.addCharaData.ability_count))
				{
					if (this.pageAddCharaParam.addCharaData.ability_count > this.pageAddCharaParam.unit.abilityCount)
						this.pageAddCharaParam.addCharaData.ability_count = this.pageAddCharaParam.unit.abilityCount;

					this.pageAddCharaParam.inputAbility.value = this.pageAddCharaParam.addCharaData.ability_count.ToString();

					// The first N ability icons turn white and the rest grey, e.g. a count of 2
					// with 4 icons gives white, white, grey, grey.
					for (int ab = 0; ab < pageAddCharaParam.abilityList.Count; ab++)
					{
						if (ab < int.Parse(pageAddCharaParam.inputAbility.value))
						{
							pageAddCharaParam.abilityList[ab].color = Color.white;
						}
						else
						{
							pageAddCharaParam.abilityList[ab].color = Color.gray;
						}
					}
				}
			}

			//最初に灰色にするコード
			if (this.pageAddCharaParam.abilityInitialization_State == 0 && "0" == this.pageAddCharaParam.inputAbility.value)
			{
				// When the field reads "0" after a change, all icons are greyed once. Setting the
				// flag to 1 stops this from repeating until the text changes again.
				for (int t = 0; t < this.pageAddCharaParam.abilityList.Count; t++)
				{
					pageAddCharaParam.abilityList[t].color = Color.gray;
				}

				this.pageAddCharaParam.abilityInitialization_State = 1;
			}

			if (this.pageAddCharaParam.addCharaData.luck.ToString() != this.pageAddCharaParam.inputLuck.value &&
				uint.TryParse(this.pageAddCharaParam.inputLuck.value, out this.pageAddCharaParam.addCharaData.luck))
			{
				// Luck is capped by the rarity table that also filled the max label.
				if (this.pageAddCharaParam.addCharaData.luck > GameConfig.rareLuckValues[this.pageAddCharaParam.unit.rare])
					this.pageAddCharaParam.addCharaData.luck = GameConfig.rareLuckValues[this.pageAddCharaParam.unit.rare];

				this.pageAddCharaParam.inputLuck.value = this.pageAddCharaParam.addCharaData.luck.ToString();

				this.RadarChartDataInput();
			}

			if (this.pageAddCharaParam.addCharaData.plus_s.ToString() != this.pageAddCharaParam.inputPlus_s.value &&
				uint.TryParse(this.pageAddCharaParam.inputPlus_s.value, out this.pageAddCharaParam.addCharaData.plus_s))
			{
				if (this.pageAddCharaParam.addCharaData.plus_s > GameConfig.rarePlusSValues[this.pageAddCharaParam.unit.rare])
					this.pageAddCharaParam.addCharaData.plus_s = GameConfig.rarePlusSValues[this.pageAddCharaParam.unit.rare];

				this.pageAddCharaParam.inputPlus_s.value = this.pageAddCharaParam.addCharaData.plus_s.ToString();

				// The radar chart is refreshed on changes to luck, plus_s and plus_a.
				this.RadarChartDataInput();
			}

			if (this.pageAddCharaParam.addCharaData.plus_a.ToString() != this.pageAddCharaParam.inputPlus_a.value &&
				uint.TryParse(this.pageAddCharaParam.inputPlus_a.value, out this.pageAddCharaParam.addCharaData.plus_a))
			{
				if (this.pageAddCharaParam.addCharaData.plus_a > GameConfig.rarePlusAValues[this.pageAddCharaParam.unit.rare])
					this.pageAddCharaParam.addCharaData.plus_a = GameConfig.rarePlusAValues[this.pageAddCharaParam.unit.rare];

				this.pageAddCharaParam.inputPlus_a.value = this.pageAddCharaParam.addCharaData.plus_a.ToString();
				this.RadarChartDataInput();
			}

			if (this.pageAddCharaParam.addCharaData.plus_d.ToString() != this.pageAddCharaParam.inputPlus_d.value &&
				uint.TryParse(this.pageAddCharaParam.inputPlus_d.value, out this.pageAddCharaParam.addCharaData.plus_d))
			{
				if (this.pageAddCharaParam.addCharaData.plus_d > GameConfig.rarePlusDValues[this.pageAddCharaParam.unit.rare])
					this.pageAddCharaParam.addCharaData.plus_d = GameConfig.rarePlusDValues[this.pageAddCharaParam.unit.rare];

				this.pageAddCharaParam.inputPlus_d.value = this.pageAddCharaParam.addCharaData.plus_d.ToString();
			}

			if (this.pageAddCharaParam.addCharaData.plus_sp.ToString() != this.pageAddCharaParam.inputPlus_sp.value &&
				uint.TryParse(this.pageAddCharaParam.inputPlus_sp.value, out this.pageAddCharaParam.addCharaData.plus_sp))
			{
				if (this.pageAddCharaParam.addCharaData.plus_sp > GameConfig.rarePlusSPValues[this.pageAddCharaParam.unit.rare])
					this.pageAddCharaParam.addCharaData.plus_sp = GameConfig.rarePlusSPValues[this.pageAddCharaParam.unit.rare];

				this.pageAddCharaParam.inputPlus_sp.value = this.pageAddCharaParam.addCharaData.plus_sp.ToString();
			}

			if (this.pageAddCharaParam.addCharaData.grade.ToString() != this.pageAddCharaParam.inputGrade.value &&
				ushort.TryParse(this.pageAddCharaParam.inputGrade.value, out this.pageAddCharaParam.addCharaData.grade))
			{
				// Grade is capped at the unit's gradeCount, and the icon is then redrawn from the
				// entered data.
				if (this.pageAddCharaParam.addCharaData.grade > this.pageAddCharaParam.unit.gradeCount)
					this.pageAddCharaParam.addCharaData.grade = (ushort)this.pageAddCharaParam.unit.gradeCount;

				this.pageAddCharaParam.inputGrade.value = this.pageAddCharaParam.addCharaData.grade.ToString();

				//進化フラグも書き換える
				this.pageAddCharaParam.unitIconBase.EditUnitData(this.pageAddCharaParam.addCharaData, true);
			}

			if (this.pageAddCharaParam.addCharaData.exlimit_count.ToString() != this.pageAddCharaParam.inputExlimit_count.value &&	//現在の開放数値と書き換え直後の値が相違
				ushort.TryParse(this.pageAddCharaParam.inputExlimit_count.value, out this.pageAddCharaParam.addCharaData.exlimit_count)) //書き換え開放数値をushort値に直し、addCharaData.exlimit_countとする。
			{
				//数値が範囲内になるようにする
				if (this.pageAddCharaParam.addCharaData.exlimit_count < 0)
				{
					this.pageAddCharaParam.addCharaData.exlimit_count = 0;
				}

				// The limit-break count is capped at exLimitMax before the level cap is recomputed
				// from it.
				if (this.pageAddCharaParam.addCharaData.exlimit_count > this.pageAddCharaParam.unit.exLimitMax)
				{
					this.pageAddCharaParam.addCharaData.exlimit_count = (ushort)this.pageAddCharaParam.unit.exLimitMax;
				}

				//最終更新値を入れる
				this.pageAddCharaParam.inputExlimit_count.value = this.pageAddCharaParam.addCharaData.exlimit_count.ToString();

				CharaData cdm = new CharaData(this.pageAddCharaParam.unit);
				cdm.chara_level = this.pageAddCharaParam.addCharaData.chara_level;

				//開放数が0でなければ一つ前の開放段階の最大レベルを入れる
				if (this.pageAddCharaParam.addCharaData.exlimit_count != 0)
				{
					// For a count above zero, the cap of the previous stage is written first, e.g.
					// a count of 2 uses the cap for count 1.
					cdm.exlimit_count = (ushort)(this.pageAddCharaParam.addCharaData.exlimit_count - 1);
					this.pageAddCharaParam.inputLevel.value = this.pageAddCharaParam.unit.GetMaxLevel(cdm).ToString();
				}
				else
				{
					// At count 0, both the stored level and the field are reset to 1.
					this.pageAddCharaParam.addCharaData.chara_level = 1;
					this.pageAddCharaParam.inputLevel.value = 1.ToString();
				}

				cdm.exlimit_count = this.pageAddCharaParam.addCharaData.exlimit_count;

				// cdm now carries the new count. The max label and charaMaxValue take the new cap,
				// and the level field receives it next. The level check parses that on the next
				// frame, before StatusAllInputMode_Minimum is called below.
				this.pageAddCharaParam.charaMaxValue.chara_level = this.pageAddCharaParam.unit.GetMaxLevel(cdm);
				this.pageAddCharaParam.inputLevelMaxLabel.text = this.pageAddCharaParam.unit.GetMaxLevel(cdm).ToString();

				this.pageAddCharaParam.inputLevel.value = this.pageAddCharaParam.charaMaxValue.chara_level.ToString();

				//進化してレベルを書き換えたら写す
				this.CharaAttackHp_Display();

				//入力値をすべて最小値にする
				this.mpb.debugAPIPageManager.StatusAllInputMode_Minimum();
			}

			// The add count is kept within 1..countMax, with the upper bound applied first, e.g. a
			// countMax of 10 turns "25" into 10 and "0" into 1.
			if (this.pageAddCharaParam.addCharaCount.ToString() != this.pageAddCharaParam.inputCount.value &&
				uint.TryParse(this.pageAddCharaParam.inputCount.value, out this.pageAddCharaParam.addCharaCount))
			{
				//回数を上限値と下限値の範囲にする
				if (this.pageAddCharaParam.addCharaCount > this.pageAddCharaParam.countMax)
					this.pageAddCharaParam.addCharaCount = this.pageAddCharaParam.countMax;

				if (this.pageAddCharaParam.addCharaCount < 1)
					this.pageAddCharaParam.addCharaCount = 1;

				this.pageAddCharaParam.inputCount.value = this.pageAddCharaParam.addCharaCount.ToString();
			}

			// While the right arrow is held, an empty ID field is set to "0" so that stepping has
			// a number to start from.
			if (this.mpb.debugAPIPageManager.dataPageAddCharaParam.autoRightButtonState)
			{
				//未入力なら0にする
				if (this.pageAddCharaParam.inputCharaId.value == string.Empty) this.pageAddCharaParam.inputCharaId.value = "0";

				// The countdown runs only while the button is held. Releasing it resets the timer
				// to 1 second below.
				this.pageAddCharaParam.timeright -= Time.deltaTime;

				//第1ループからの記録用：高速移動判定
				if (pageAddCharaParam.fastOnRightState)
				{
					//第1ループにおいては0になった時にリセット
					if (this.pageAddCharaParam.timeright <= 0.0)
					{
						// Each repeat shortens the interval by a quarter: 1 → 0.75 → 0.5625 → … →
						// about 0.1001, then about 0.075. Once the interval is at or below 0.1, it
						// is replaced by 0.1 from then on.
						this.pageAddCharaParam.autoRightSpeed = this.pageAddCharaParam.autoRightSpeed <= 0.1f ? 0.1f : pageAddCharaParam.autoRightSpeed * 0.75f;//キーが押し続けられた時、徐々に速め、最速なら0.1を代入
						this.pageAddCharaParam.timeright = this.pageAddCharaParam.autoRightSpeed;

						this.mpb.debugAPIPageManager.OnClickCharaSelectRight();
					}
				}
				else
				{
					// On the first held frame, the selection steps once immediately and the speed
					// is reset to 1. With the timer left at 1 by the release branch, the first
					// repeat comes about one second later.
					pageAddCharaParam.autoRightSpeed = 1f;
					this.mpb.debugAPIPageManager.OnClickCharaSelectRight();
					pageAddCharaParam.fastOnRightState = true;
				}
			}
			else
			{
				// Releasing the button returns to the single-step state, so the next press starts
				// slow again.
				pageAddCharaParam.fastOnRightState = false;
				this.pageAddCharaParam.timeright = 1f;
			}

			// Mirrors the right-arrow repeat for the left arrow, with its own timer, speed and
			// state.
			if (this.mpb.debugAPIPageManager.dataPageAddCharaParam.autoLeftButtonState)
			{
				//未入力なら0にする
				if (this.pageAddCharaParam.inputCharaId.value == string.Empty) { this.pageAddCharaParam.inputCharaId.value = "0"; }

				this.pageAddCharaParam.timeleft -= Time.deltaTime;

				//第1ループからの記録用：高速移動判定
				if (pageAddCharaParam.fastOnLeftState)
				{
					//第1ループにおいては0になった時にリセット
					if (this.pageAddCharaParam.timeleft <= 0.0)
					{
						this.pageAddCharaParam.autoLeftSpeed = this.pageAddCharaParam.autoLeftSpeed <= 0.1f ? 0.1f : pageAddCharaParam.autoLeftSpeed * 0.75f;//キーが押し続けられた時、徐々に速め、最速なら0.1を代入
						this.pageAddCharaParam.timeleft = this.pageAddCharaParam.autoLeftSpeed;

						this.mpb.debugAPIPageManager.OnClickCharaSelectLeft();
					}
				}
				else
				{
					pageAddCharaParam.autoLeftSpeed = 1f;
					this.mpb.debugAPIPageManager.OnClickCharaSelectLeft();
					pageAddCharaParam.fastOnLeftState = true;
				}
			}
			else
			{
				pageAddCharaParam.fastOnLeftState = false;
				this.pageAddCharaParam.timeleft = 1f;
			}



			// These locals exist only for the validity check and are discarded. When all eight
			// fields parse as uint, the error label is hidden. Empty, non-numeric or negative text
			// such as "-1" shows it.
			uint inputLevel;
			uint inputAbility;
			uint inputLuck;
			uint inputPlus_s;
			uint inputPlus_a;
			uint inputPlus_sp;
			uint inputExlimit_count;
			uint inputCount;

			//全部正常に取れたなら
			if (uint.TryParse(this.mpb.debugAPIPageManager.dataPageAddCharaParam.inputLevel.value, out inputLevel) &&
				uint.TryParse(this.mpb.debugAPIPageManager.dataPageAddCharaParam.inputAbility.value, out inputAbility) &&
				uint.TryParse(this.mpb.debugAPIPageManager.dataPageAddCharaParam.inputLuck.value, out inputLuck) &&
				uint.TryParse(this.mpb.debugAPIPageManager.dataPageAddCharaParam.inputPlus_s.value, out inputPlus_s) &&
				uint.TryParse(this.mpb.debugAPIPageManager.dataPageAddCharaParam.inputPlus_a.value, out inputPlus_a) &&
				uint.TryParse(this.mpb.debugAPIPageManager.dataPageAddCharaParam.inputPlus_sp.value, out inputPlus_sp) &&
				uint.TryParse(this.mpb.debugAPIPageManager.dataPageAddCharaParam.inputExlimit_count.value, out inputExlimit_count) &&
				uint.TryParse(this.mpb.debugAPIPageManager.dataPageAddCharaParam.inputCount.value, out inputCount))
			{
				//赤フォントにならないようにする。
				this.pageAddCharaParam.inputErrorLog.enabled = false;
			}
			else
			{
				//文字数字でうまく変換できない場合、赤フォントにしたい。
				this.pageAddCharaParam.inputErrorLog.enabled = true;
			}

			//スキルリストボタンは忍術がなければ消す
			if (this.mpb.debugAPIPageManager.dataPageAddCharaParam.unit.skillId < 1)
			{
				// An alpha of 0.01 marks the button as absent while keeping its colour. The else
				// branch restores full alpha only when the alpha is exactly 0.01, so any other
				// alpha is left untouched.
				this.pageAddCharaParam.skillViewerButton.color = new Color(pageAddCharaParam.skillButtonColor.r, pageAddCharaParam.skillButtonColor.g, pageAddCharaParam.skillButtonColor.b, 0.01f);
			}
			else
			{
				Color getColor = this.pageAddCharaParam.skillViewerButton.color;

				//透明の時は不透明に戻す
				if (getColor.a == 0.01f)
				{
					this.pageAddCharaParam.skillViewerButton.color = new Color(pageAddCharaParam.skillButtonColor.r, pageAddCharaParam.skillButtonColor.g, pageAddCharaParam.skillButtonColor.b, 1f);
				}
			}

			// A voice name that is null, empty or "0" counts as no voice, so the play button is
			// faded the same way.
			if (string.IsNullOrEmpty(this.mpb.debugAPIPageManager.dataPageAddCharaParam.unit.skillVoice) || this.mpb.debugAPIPageManager.dataPageAddCharaParam.unit.skillVoice == "0")
			{
				this.pageAddCharaParam.skillVoicePlayButton.color = new Color(pageAddCharaParam.skillButtonColor.r, pageAddCharaParam.skillButtonColor.g, pageAddCharaParam.skillButtonColor.b, 0.01f);
			}
			else
			{
				Color getColor = this.pageAddCharaParam.skillVoicePlayButton.color;

				//透明の時は不透明に戻す
				if (getColor.a == 0.01f)
				{
					this.pageAddCharaParam.skillVoicePlayButton.color = new Color(pageAddCharaParam.skillButtonColor.r, pageAddCharaParam.skillButtonColor.g, pageAddCharaParam.skillButtonColor.b, 1f);
				}
			}

			// The same fade rule is applied to the ougi voice button, using sSkillVoice.
			if (string.IsNullOrEmpty(this.mpb.debugAPIPageManager.dataPageAddCharaParam.unit.sSkillVoice) || this.mpb.debugAPIPageManager.dataPageAddCharaParam.unit.sSkillVoice == "0")
			{
				this.pageAddCharaParam.sSkillVoicePlayButton.color = new Color(pageAddCharaParam.skillButtonColor.r, pageAddCharaParam.skillButtonColor.g, pageAddCharaParam.skillButtonColor.b, 0.01f);
			}
			else
			{
				Color getColor = this.pageAddCharaParam.sSkillVoicePlayButton.color;

				//透明の時は不透明に戻す
				if (getColor.a == 0.01f)
				{
					this.pageAddCharaParam.sSkillVoicePlayButton.color = new Color(pageAddCharaParam.skillButtonColor.r, pageAddCharaParam.skillButtonColor.g, pageAddCharaParam.skillButtonColor.b, 1f);
				}
			}

			// The ougi viewer button fades when sSkillId is below 1, matching the empty ougi
			// header in the skill text.
			if (this.mpb.debugAPIPageManager.dataPageAddCharaParam.unit.sSkillId < 1)
			{
				this.pageAddCharaParam.sSkillViewerButton.color = new Color(pageAddCharaParam.skillButtonColor.r, pageAddCharaParam.skillButtonColor.g, pageAddCharaParam.skillButtonColor.b, 0.01f);
			}
			else
			{
				Color getColor = this.pageAddCharaParam.sSkillViewerButton.color;

				//透明の時は不透明に戻す
				if (getColor.a == 0.01f)
				{
					this.pageAddCharaParam.sSkillViewerButton.color = new Color(pageAddCharaParam.skillButtonColor.r, pageAddCharaParam.skillButtonColor.g, pageAddCharaParam.skillButtonColor.b, 1f);
				}
			}
		}




		/// <summary>
		/// The page counts as active for both the add-character mode and the add-ex-limit-character
		/// mode.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) => (transitMode == TransitMode.Debug_AddChara ||
				TransitMode.Debug_AddExLimitChara == transitMode);
	}
}
