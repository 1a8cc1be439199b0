/*
 * Runs a debug page for adding characters. A serializable holder keeps the page's UI references,
 * input fields and working data, and a nested page class reaches that shared holder through the
 * manager. On start, the page rebuilds its candidate unit lists from the game's enabled units and
 * picks the selected unit from a saved index or a typed id. It then resets the inputs to their
 * defaults and refreshes the name-filter hit count. The display helpers parse the level and plus
 * inputs as text and write stat labels and a radar chart, skipping any update whose input fails to
 * parse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DebugAPIPageManager : ManagerPageBase
{
	/// <summary>
	/// Shared state for the add-character page: inspector-assigned widgets and prefabs, the unit
	/// lists built in Start, and the CharaData being assembled.
	/// </summary>
	[Serializable]
	public class DataPageAddCharaParam
	{
		public enum AbilityInputState
		{
			Ability_None = 0,
			Ability_Present = 1
		}

		public enum StatusAllInput_Mode
		{
			Minimum = 0,
			Maximum = 1
		}

		/// <summary>
		/// Index into units used by Start to pick the selected unit; a negative value is clamped to
		/// 0 there.
		/// </summary>
		public int now;

		/// <summary>
		/// Index into exLimitUnits, used in place of now when the transition target is 90017.
		/// </summary>
		public int exLimitNow;

		public int abilityInitialization_State;

		/// <summary>
		/// Defaults to 99.
		/// </summary>
		public uint countMax = 99u;

		public uint addCharaCount;

		public float timeleft;

		public float timeright;

		public float autoRightSpeed;

		public float autoLeftSpeed;

		public bool statusMode;

		public bool updateState;

		public bool autoRightButtonState;

		public bool autoLeftButtonState;

		public bool fastOnRightState;

		public bool fastOnLeftState;

		public Transform unitIconParentTransform;

		public Transform radarChartTransform;

		public Transform transTransform;

		/// <summary>
		/// Fixed-size slots: three labels each here and in the next array, five in the type and
		/// mask arrays below.
		/// </summary>
		public UILabel[] connectSkillLabel = new UILabel[3];

		public UILabel[] connectSkillConditionsLabel = new UILabel[3];

		public UILabel[] charaTypeLabel = new UILabel[5];

		public UILabel nameFilterErrorLabel;

		public UILabel nameFilterHitCountLabel;

		public UILabel noLabel;

		public UILabel nameLabel;

		public UILabel costLabel;

		public UILabel inputLevelMaxLabel;

		public UILabel inputAbilityMaxLabel;

		public UILabel inputLuckMaxLabel;

		public UILabel inputPlus_sMaxLabel;

		public UILabel inputPlus_aMaxLabel;

		public UILabel inputPlus_dMaxLabel;

		public UILabel inputPlus_spMaxLabel;

		public UILabel inputGradeMaxLabel;

		public UILabel inputExlimit_countMaxLabel;

		public UILabel inputCountMaxLabel;

		public UILabel totalMaxCostLabel;

		public UILabel skillTexts;

		public UIPanel skillScrollView;

		public UIScrollBar skillScrollHorizontal;

		public UILabel charaAttackLabel;

		public UILabel charaHpLabel;

		public UILabel charaSpLabel;

		public UILabel rangeLabel;

		public UILabel allInputButtonLabel;

		public UILabel theNumberOfPossessionLabel;

		public UILabel cautionLabel;

		public UILabel statusTypeLabel;

		public UIInput inputCharaId;

		public UIInput inputCharaName;

		public UIInput inputLevel;

		public UIInput inputAbility;

		public UIInput inputLuck;

		public UIInput inputPlus_s;

		public UIInput inputPlus_a;

		public UIInput inputPlus_d;

		public UIInput inputPlus_sp;

		public UIInput inputGrade;

		public UIInput inputExlimit_count;

		public UIInput inputCount;

		public UILabel inputErrorLog;

		public Unit unit;

		public GameObject unitIconBasePrefab;

		public GameObject unitIconTextruePrefab;

		public GameObject radarChartPrefab;

		public GameObject skillWindow;

		public GameObject radarChart_Frame;

		public GameObject radarChartPanel;

		public GameObject exclusionUnitButton;

		public CommonButtonSetting evolveMaterialButton;

		public CommonButtonSetting exLimitMaterialButton;

		public CommonButtonSetting blazingEvolveMaterialButton;

		public CommonButtonSetting rivertMaterialButton;

		public List<Unit> units = new List<Unit>();

		public List<Unit> exLimitUnits = new List<Unit>();

		public GameObject[] charaType = new GameObject[5];

		public GameObject[] attrMask = new GameObject[5];

		/// <summary>
		/// Starts empty, so it holds no buttons until it is assigned elsewhere.
		/// </summary>
		public CommonButtonSetting[] rareMask = new CommonButtonSetting[0];

		public UISprite windowBg;

		public UISprite skillWindowBg;

		public UnitIconBase unitIconBase;

		public Net.CharaData addCharaData = new Net.CharaData();

		public Net.CharaData charaMaxValue = new Net.CharaData();

		public StatusAllInput_Mode statusAllInput_Mode;

		public DebugHomeAbillityIconManager abilityIconMgr;

		public UISprite skillVoicePlayButton;

		public UISprite skillViewerButton;

		public UISprite sSkillVoicePlayButton;

		public UISprite sSkillViewerButton;

		public List<UISprite> abilityList = new List<UISprite>();

		public List<string> charaNameList = new List<string>();

		public string charaId = string.Empty;

		public string charaName = string.Empty;

		public string charaName2 = string.Empty;

		public string filterNameSave = string.Empty;

		public readonly Color skillButtonColor = new Color(0.9921569f, 0.42745098f, 0.2f);

		/// <summary>
		/// Restores the defaults: level, grade and count become 1, every other input becomes 0, and
		/// the max labels become 0 except the grade max, which becomes 1. The chosen id and name
		/// inputs are left as they are.
		/// </summary>
		public void resetChara()
		{
			addCharaData = new Net.CharaData();
			addCharaCount = 0u;
			inputLevel.value = "1";
			inputAbility.value = "0";
			inputLuck.value = "0";
			inputPlus_s.value = "0";
			inputPlus_a.value = "0";
			inputPlus_d.value = "0";
			inputPlus_sp.value = "0";
			inputGrade.value = "1";
			inputExlimit_count.value = "0";
			inputCount.value = "1";
			inputLevelMaxLabel.text = "0";
			inputAbilityMaxLabel.text = "0";
			inputLuckMaxLabel.text = "0";
			inputPlus_sMaxLabel.text = "0";
			inputPlus_aMaxLabel.text = "0";
			inputPlus_dMaxLabel.text = "0";
			inputPlus_spMaxLabel.text = "0";
			inputGradeMaxLabel.text = "1";
			inputExlimit_countMaxLabel.text = "0";
			updateState = false;
		}
	}

	private partial class PageAddChara : PageBase
	{
		public int rareMask;

		public int attrMask;

		public string oldInputCharaId = string.Empty;

		public string oldInputCharaName = string.Empty;

		/// <summary>
		/// Builds the unit icon under its parent and the icon texture under the icon itself, so the
		/// texture moves with the icon. Each button state is assigned before its handler is called,
		/// so the handler sees that value.
		/// </summary>
		public PageAddChara(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
			pageAddCharaParam.unitIconBase = ResourceManager.CreateObject<UnitIconBase>(pageAddCharaParam.unitIconBasePrefab, pageAddCharaParam.unitIconParentTransform);
			pageAddCharaParam.unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(pageAddCharaParam.unitIconTextruePrefab, pageAddCharaParam.unitIconBase.transform);
			mpb.debugAPIPageManager.ExclusionUnitButton_State = false;
			mpb.debugAPIPageManager.OnClickExclusionUnitButton();
			mpb.debugAPIPageManager.TokkouUnitButton_State = true;
			mpb.debugAPIPageManager.OnClickTokkouMask();
			mpb.debugAPIPageManager.DebugUnitButton_State = false;
			mpb.debugAPIPageManager.OnClickDebugUnitMask();
		}

		/// <summary>
		/// Reads the manager's shared holder on every access, so the page keeps no copy of its own.
		/// </summary>
		private DataPageAddCharaParam pageAddCharaParam
		{
			get
			{
				return dapm.dataPageAddCharaParam;
			}
		}

		/// <summary>
		/// Linear scan that compares each id's decimal text with the input as exact strings. With
		/// id 7, "7" matches but "07" and " 7" do not. An empty list returns false.
		/// </summary>
		public bool CheckInputIDHittiUnit(List<Unit> units, string inputId)
		{
			for (int i = 0; i < units.Count; i++)
			{
				if (units[i].id.ToString() == inputId)
				{
					return true;
				}
			}
			return false;
		}

		public override void Start()
		{
			base.Start();
			// With rareMask 0 this passes ~0, which is -1 with every bit set. Any other value
			// passes 0.
			mpb.debugAPIPageManager.SetRareMask((rareMask == 0) ? (~rareMask) : 0);
			if (mpb.ed.transitParam.to == 90017)
			{
				for (int i = 0; i < pageAddCharaParam.attrMask.Length; i++)
				{
					pageAddCharaParam.attrMask[i].SetActive(false);
				}
			}
			else
			{
				for (int j = 0; j < pageAddCharaParam.attrMask.Length; j++)
				{
					pageAddCharaParam.attrMask[j].SetActive(true);
				}
			}
			// Both lists are cleared and refilled on every start, so they reflect only the current
			// contents of gameUnits.
			pageAddCharaParam.units.Clear();
			pageAddCharaParam.exLimitUnits.Clear();
			foreach (Unit value in mpb.ed.gameUnits.Values)
			{
				if (value.enabled)
				{
					pageAddCharaParam.units.Add(value);
				}
				if (value.enabled)
				{
					string charaName = mpb.ed.GetLanguageData(value.langId);
					pageAddCharaParam.charaNameList.Add(charaName);
				}
				// The CharaData is built from the unit itself and used only to ask whether
				// ex-limit applies to that unit.
				Net.CharaData charaData = new Net.CharaData(value);
				if (value.enabled && value.IsExLimitEnabled(charaData))
				{
					pageAddCharaParam.exLimitUnits.Add(value);
				}
			}
			if (mpb.ed.transitParam.to != 90017)
			{
				// Only negative indexes are changed; 0 and larger values pass through. Units must
				// hold an entry at index now, or the indexing below throws.
				if (pageAddCharaParam.now < 1)
				{
					pageAddCharaParam.now = 0;
				}
				// Keeps a typed id when it matches an enabled unit, and otherwise replaces it with
				// the id at index now. The charaId and name fields on the next lines always come
				// from index now.
				pageAddCharaParam.inputCharaId.value = ((!CheckInputIDHittiUnit(pageAddCharaParam.units, pageAddCharaParam.inputCharaId.value)) ? pageAddCharaParam.units[pageAddCharaParam.now].id.ToString() : pageAddCharaParam.inputCharaId.value);
				pageAddCharaParam.charaId = pageAddCharaParam.units[pageAddCharaParam.now].id.ToString();
				pageAddCharaParam.charaName = mpb.ed.GetLanguageData(pageAddCharaParam.units[pageAddCharaParam.now].langId);
				pageAddCharaParam.charaName2 = mpb.ed.GetLanguageData(pageAddCharaParam.units[pageAddCharaParam.now].langId2);
				pageAddCharaParam.inputCharaName.value = pageAddCharaParam.inputCharaName.value;
			}
			else
			{
				if (pageAddCharaParam.exLimitNow < 1)
				{
					pageAddCharaParam.exLimitNow = 0;
				}
				// In this branch the id always comes from exLimitUnits at exLimitNow, which must
				// exist in that list.
				pageAddCharaParam.inputCharaId.value = pageAddCharaParam.exLimitUnits[pageAddCharaParam.exLimitNow].id.ToString();
			}
			// Runs after the id is chosen because resetChara clears the data and numeric inputs
			// but not the id field.
			pageAddCharaParam.resetChara();
			pageAddCharaParam.abilityInitialization_State = 0;
			if (mpb.ed.transitParam.to != 90017)
			{
				pageAddCharaParam.exclusionUnitButton.SetActive(true);
			}
			else
			{
				pageAddCharaParam.exclusionUnitButton.SetActive(false);
			}
			pageAddCharaParam.nameFilterErrorLabel.enabled = false;
			string value2 = pageAddCharaParam.inputCharaName.value;
			// Counts the units matching the current name text under this page's attribute and
			// rarity masks; the count is shown after the "ヒット数：" prefix.
			int num = mpb.debugAPIPageManager.NameFilterHitCount(value2, pageAddCharaParam.units, attrMask, rareMask, true);
			pageAddCharaParam.nameFilterHitCountLabel.text = "ヒット数：" + num;
			pageAddCharaParam.inputErrorLog.enabled = false;
		}

		/// <summary>
		/// Writes each stat label as the value at the entered level plus its plus input, then a
		/// slash, then the value at the unit's max level plus the max plus label.
		/// </summary>
		public void CharaAttackHp_Display()
		{
			if (pageAddCharaParam.unit != null && pageAddCharaParam != null && pageAddCharaParam.inputLevel != null)
			{
				switch (pageAddCharaParam.unit.type3)
				{
				default:
				{
					uint result2 = 0u;
					if (!uint.TryParse(pageAddCharaParam.inputLevel.value, out result2))
					{
						// An unparsable level leaves all three labels unchanged.
						break;
					}
					if (result2 == 0)
					{
						// Level 0 is treated as 1. For example, with level "0", plus_s "5" and max
						// label "10", HP shows GetHp(1)+5 over GetHp(max level)+10.
						result2 = 1u;
					}
					uint result3 = 0u;
					uint result4 = 0u;
					// Each label updates only if both its input and its max label parse, so one
					// bad field leaves just that label stale.
					if (uint.TryParse(pageAddCharaParam.inputPlus_s.value, out result3) && uint.TryParse(pageAddCharaParam.inputPlus_sMaxLabel.text, out result4))
					{
						pageAddCharaParam.charaHpLabel.text = $"{pageAddCharaParam.unit.GetHp(result2) + result3}/{pageAddCharaParam.unit.GetHp(pageAddCharaParam.unit.GetMaxLevel()) + result4}";
					}
					uint result5 = 0u;
					uint result6 = 0u;
					if (uint.TryParse(pageAddCharaParam.inputPlus_a.value, out result5) && uint.TryParse(pageAddCharaParam.inputPlus_aMaxLabel.text, out result6))
					{
						pageAddCharaParam.charaAttackLabel.text = $"{pageAddCharaParam.unit.GetAtk(result2) + result5}/{pageAddCharaParam.unit.GetAtk(pageAddCharaParam.unit.GetMaxLevel()) + result6}";
					}
					uint result7 = 0u;
					uint result8 = 0u;
					if (uint.TryParse(pageAddCharaParam.inputPlus_sp.value, out result7) && uint.TryParse(pageAddCharaParam.inputPlus_spMaxLabel.text, out result8))
					{
						pageAddCharaParam.charaSpLabel.text = $"{pageAddCharaParam.unit.GetSpeed(result2) + result7}/{pageAddCharaParam.unit.GetSpeed(pageAddCharaParam.unit.GetMaxLevel()) + result8}";
					}
					break;
				}
				// For these type3 values all three labels show 1/1 and no input is read.
				case 90:
				case 91:
				case 92:
				case 93:
				case 94:
				case 96:
				case 97:
					pageAddCharaParam.charaHpLabel.text = $"{1}/{1}";
					pageAddCharaParam.charaAttackLabel.text = $"{1}/{1}";
					pageAddCharaParam.charaSpLabel.text = $"{1}/{1}";
					break;
				}
			}
		}

		/// <summary>
		/// Destroys the chart's current children, then clones radarChartPrefab under
		/// radarChartTransform at the parent's position with unit scale. The clone is stored back
		/// in the radarChartPrefab field, so later calls clone from it.
		/// </summary>
		public void RadarChartDataInput()
		{
			for (int i = 0; i < pageAddCharaParam.radarChartTransform.childCount; i++)
			{
				UnityEngine.Object.Destroy(pageAddCharaParam.radarChartTransform.GetChild(i).gameObject);
			}
			pageAddCharaParam.radarChartPrefab = UnityEngine.Object.Instantiate(pageAddCharaParam.radarChartPrefab);
			pageAddCharaParam.transTransform = pageAddCharaParam.radarChartPrefab.transform;
			pageAddCharaParam.transTransform.parent = pageAddCharaParam.radarChartTransform;
			pageAddCharaParam.transTransform.position = pageAddCharaParam.radarChartTransform.position;
			pageAddCharaParam.transTransform.localScale = new Vector3(1f, 1f, 1f);
			uint result = 0u;
			int result2 = 0;
			int result3 = 0;
			int result4 = 0;
			// All four inputs must parse; if any fails, the new chart stays in place without data.
			// Level is parsed as unsigned, and the plus and luck values as signed.
			if (uint.TryParse(pageAddCharaParam.inputLevel.value, out result) && int.TryParse(pageAddCharaParam.inputPlus_a.value, out result2) && int.TryParse(pageAddCharaParam.inputPlus_s.value, out result3) && int.TryParse(pageAddCharaParam.inputLuck.value, out result4))
			{
				if (result == 0)
				{
					result = 1u;
				}
				// Attack adds plus_a, HP adds plus_s, the range name is looked up as language
				// text, and luck and cost are passed through.
				pageAddCharaParam.radarChartPrefab.GetComponent<RadarChart>().RadarChart_Input(pageAddCharaParam.unit.GetAtk(result) + result2, pageAddCharaParam.unit.GetHp(result) + result3, mpb.ed.GetLanguageData(pageAddCharaParam.unit.GetRangeTypeName()), result4, pageAddCharaParam.unit.cost);
			}
		}

		private void SetAbilityIconEnable(Unit unit, uint abilityCount)
		{
			// Sets the members first, then turns on the colliders so the icons accept input.
			pageAddCharaParam.abilityIconMgr.SetMember(unit, abilityCount);
			pageAddCharaParam.abilityIconMgr.SetCollider(true);
		}

		public override void End()
		{
		}
	}
}
