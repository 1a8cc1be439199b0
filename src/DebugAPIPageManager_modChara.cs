/*
 * Holds the fields of the character edit page and fills them from one character with setChara. It
 * picks the unit data for the normal or league status mode and writes the character's current
 * values into the input fields. It writes the limits from its unit data and rarity into the Max
 * labels and formats its three link skill texts. The icon shows the character with those limits
 * applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class DebugAPIPageManager : ManagerPageBase
{

	[Serializable]
	public class DataPageModCharaParam 
	{
		public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
		public GameObject unitIconBasePrefab;
		public GameObject unitIconTextruePrefab;
		public Transform unitIconParent;
		public UnitIconBase unitIconBase;
		public UILabel name;
		public UILabel charaId;
		public UILabel FieldSkill_String;
		public UILabel BuddySkill_String;
		public UILabel NinjaArt_String;
		public UILabel HiddenSkill_String;
		public UILabel NinjaArtCost_String;
		public UILabel HiddenSkillCost_String;
		public UILabel CharaAttack_String;
		public UILabel CharaHp_String;
		public UILabel CharaSp_String;
		public UILabel Range_String;

		public int nowNo;
		/// <summary>
		/// Current values of the selected character as text, copied into the matching input fields
		/// by setChara.
		/// </summary>
		public string level;
		public string ability;
		public string luck;
		public string plus_s;
		public string plus_a;
		public string plus_d;
		public string plus_sp;

		/// <summary>
		/// Edit fields. inputNo shows the 1-based position, so charaNo 0 shows "1".
		/// </summary>
		public UIInput inputNo;
		public UIInput inputLevel;
		public UIInput inputAbility;
		public UIInput inputLuck;
		public UIInput inputPlus_s;
		public UIInput inputPlus_a;
		public UIInput inputPlus_d;
		public UIInput inputPlus_sp;

		/// <summary>
		/// Upper limits shown next to each field. inputNoMax shows the number of characters.
		/// </summary>
		public UILabel inputNoMax;
		public UILabel inputLevelMax;
		public UILabel inputAbilityMax;
		public UILabel inputLuckMax;
		public UILabel inputPlus_sMax;
		public UILabel inputPlus_aMax;
		public UILabel inputPlus_dMax;
		public UILabel inputPlus_spMax;

		public UILabel modeStatusTypeLabel;

		public GameObject SkillWindow;      //コネクトスキル用ウィンドウ
		public Unit unit;
		public Net.CharaData userUnit;

		/// <summary>
		/// Copy of the selected character with its stats raised to their limits, shown on the icon.
		/// </summary>
		public Net.CharaData charaMaxValue = new Net.CharaData();

		/// <summary>
		/// units and userUnitList are read by the same index.
		/// </summary>
		public List<Unit> units = new List<Unit>();

		public List<Net.CharaData> userUnitList = new List<Net.CharaData>();

		/// <summary>
		/// False shows the normal mission stats, and true shows the league stats.
		/// </summary>
		public bool modeStatusMode;
        public bool modeUpdateState;

        public UISprite windowBg;
        public UISprite skillWindowBg;

        public UILabel[] connectskillLabel = new UILabel[3];

        public void setChara(int charaNo)
		{
			// Does nothing when either list is empty or charaNo is outside units.
			if (units.Count == 0 || userUnitList.Count == 0) return;
			if (charaNo < 0 || charaNo >= units.Count) return;

			userUnit = userUnitList [charaNo];
            // Window tints: the normal mode uses RGB 246, 229, 186, and the league mode uses RGB
            // 255, 162, 62.
            var blue = new Color(246f / 255f, 229f / 255f, 186f / 255f);
            var orange = new Color(255f / 255f, 162f / 255f, 62f / 255f);

			//生成したキャラのステータスをセット
			if(!modeStatusMode)
			{
                unit = units[charaNo];
                windowBg.color = blue;
                skillWindowBg.color = Color.white;
                modeStatusTypeLabel.text = "通常任務ステータス";
			}
			else
			{
				var mode = GameConfig.BattleMode.League;
				// The league unit is looked up by the chara_id of this character's normal-mode
				// unit data.
				var charaForNormal = new Net.CharaData(ed.GetUnit(userUnit.chara_id, GameConfig.BattleMode.Normal));
				var setUnit = ed.GetUnit(charaForNormal.chara_id, mode);
				unit = setUnit;

                windowBg.color = orange;
                skillWindowBg.color = new Color(1f, .7058823529f, .3294117647f);
                modeStatusTypeLabel.text = "忍界武闘場ステータス";
			}

			level = userUnit.chara_level.ToString();
			ability = userUnit.ability_count.ToString();
			luck = userUnit.luck.ToString();
			plus_s = userUnit.plus_s.ToString();
			plus_a = userUnit.plus_a.ToString();
			plus_d = userUnit.plus_d.ToString();
			plus_sp = userUnit.plus_sp.ToString();

			inputNo.value = (charaNo + 1).ToString();
			inputLevel.value = level;
			inputAbility.value = ability;
			inputLuck.value = luck;
			inputPlus_s.value = plus_s;
			inputPlus_a.value = plus_a;
			inputPlus_d.value = plus_d;
			inputPlus_sp.value = plus_sp;
			inputNoMax.text = userUnitList.Count.ToString();

			// Starts from a copy of the character, so any fields not raised below keep its own
			// values.
			charaMaxValue = new Net.CharaData(userUnit);
			charaMaxValue.chara_level = unit.GetMaxLevel(userUnit);
			inputLevelMax.text = charaMaxValue.chara_level.ToString();

			charaMaxValue.ability_count = unit.abilityCount;
			inputAbilityMax.text = charaMaxValue.ability_count.ToString();

			// Luck and the four plus values come from GameConfig tables indexed by the unit's
			// rarity.
			charaMaxValue.luck = GameConfig.rareLuckValues[unit.rare];
			inputLuckMax.text = charaMaxValue.luck.ToString();

			charaMaxValue.plus_s = GameConfig.rarePlusSValues[unit.rare];
			inputPlus_sMax.text = charaMaxValue.plus_s.ToString();

			charaMaxValue.plus_a = GameConfig.rarePlusAValues[unit.rare];
			inputPlus_aMax.text = charaMaxValue.plus_a.ToString();

			charaMaxValue.plus_d = GameConfig.rarePlusDValues[unit.rare];
			inputPlus_dMax.text = charaMaxValue.plus_d.ToString();

			charaMaxValue.plus_sp = GameConfig.rarePlusSPValues[unit.rare];
			inputPlus_spMax.text = charaMaxValue.plus_sp.ToString();


            // Reads connectSkills[0] to [2], so the unit needs at least three slots. A slot with
            // no skill data clears its label.
            for (int i = 0; i < connectskillLabel.Length; i++)
            {
                var connectskill = ed.GetConnectSkillData(unit.connectSkills[i]);
                if (connectskill != null)
                {
                    var str = ed.GetLanguageData(connectskill.effectLangId);
                    var param = ed.GetScriptParams(connectskill.secondScript);
                    // The language text is a format string filled with the skill's script
                    // parameters.
                    connectskillLabel[i].text = string.Format(str, param);
                }
                else
                {
                    connectskillLabel[i].text = string.Empty;
                }
            }

            unitIconBase.EditUnitData(charaMaxValue);
            charaId.text = "ID:" + unit.id;
            name.text = unit.nameJP + "/" + unit.name2;

        }
    }
}
