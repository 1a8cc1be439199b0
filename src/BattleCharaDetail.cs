/*
 * Fills a battle character detail panel from a CharaData and a CharacterUnit: icon, names, stats,
 * luck colour, range, skill texts and effect statuses. SetCharaData stores the text for each skill
 * tab in private fields and ends by selecting the Skill tab. SetSkill copies those stored texts
 * into the labels each time a tab is chosen, so tab switches need no new data. The tab click
 * handlers call SetSkill and play the tab sound. Awake builds the unit icon and the connect skill
 * scroll list that SetCharaData and AddAlphaList rely on.
 */
using Net;
using CYSAREX;
using UnityEngine;

public class BattleCharaDetail : MonoBehaviour
{
	public enum BattleCharaDetailSkillTabType
	{
		Skill,
		FBSkill,
		CSkill,
		MAX
	}

	public const int TopTabDepth = 50;

	public const int DepthInterval = 3;

	public GameObject unitIconPrefab;

	public GameObject unitIconTextruePrefab;

	public Transform unitIconParent;

	public UILabel charaName;

	public UILabel charaName2;

	public UILabel charaLevel;

	public UILabel charaHp;

	public UILabel charaAtk;

	public UILabel charaRange;

	public UILabel charaCost;

	public UILabel charaLuck;

	public UILabel charaSpe;

	public GameObject charaSpdParent;

	public UILabel skillName;

	public UILabel skillBody;

	public UILabel sSkillName;

	public UILabel sSkillBody;

	public UILabel fSkillBody;

	public UILabel bSkillBody;

	public GameObject skillSpace;

	public GameObject sSkillSpace;

	public GameObject fSkillSpace;

	public GameObject bSkillSpace;

	public Transform cSkillSpace;

	public InfiniteScrollBattleCharaDetailList infiniteScrollCommonListPrefab;

	/// <summary>
	/// Built from infiniteScrollCommonListPrefab under cSkillSpace in Awake, and filled with the
	/// unit's connect skills in SetCharaData.
	/// </summary>
	private InfiniteScrollBattleCharaDetailList infiniteScrollCommonConnectSkillList;

	public TabItemBattle fieldSkill;

	public TabItemBattle buddySkill;

	private UnitIconBase unitIcon;

	[SerializeField]
	private HomeAbilityIconManager abilityManager;

	[SerializeField]
	private BattleEffectStatusManager effectStatusManager;

	public TabItemBattle skillTab;

	public TabItemBattle fbSkillTab;

	public TabItemBattle cSkillTab;

	public GameObject skillStatus;

	public GameObject fbSkillStatus;

	public GameObject cSkillStatus;

	public GameObject tokkouSkillTitle;

	public GameObject defaultSkillTitle;

	public GameObject tokkouSSkillTitle;

	public GameObject defaultSSkillTitle;

	public GameObject tokkouFSkillTitle;

	public GameObject defaultFSkillTitle;

	public GameObject tokkouBSkillTitle;

	public GameObject defaultBSkillTitle;

	public GameObject hpTokkouIcon;

	public GameObject atkTokkouIcon;

	public GameObject spdTokkouIcon;

	public static readonly Color levelMaxColor = new Color32(byte.MaxValue, 239, 55, byte.MaxValue);

	public static readonly Color PlusvalueNotMaxColor = new Color32(0, byte.MaxValue, byte.MaxValue, byte.MaxValue);

	private CharacterUnit openUnit;

	/// <summary>
	/// Cached tab texts written by SetCharaData and shown by SetSkill; a missing skill leaves its
	/// text empty.
	/// </summary>
	private string skillNameText = string.Empty;

	private string sskillNameText = string.Empty;

	private string skillBodyText = string.Empty;

	private string sskillBodyText = string.Empty;

	private string fSkillText = string.Empty;

	private string bSkillText = string.Empty;

	public ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	private void Awake()
	{
		// SetCharaData returns early when this icon is null, showing the Skill tab with whatever
		// texts were stored before.
		unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, unitIconParent);
		if (unitIcon != null)
		{
			unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab, unitIconParent);
		}
		// Creates the list only if none exists yet, then initializes it whenever it is present.
		if (infiniteScrollCommonConnectSkillList == null)
		{
			infiniteScrollCommonConnectSkillList = GameObjectExtension.Instantiate<InfiniteScrollBattleCharaDetailList>(infiniteScrollCommonListPrefab.gameObject, cSkillSpace);
		}
		if (infiniteScrollCommonConnectSkillList != null)
		{
			infiniteScrollCommonConnectSkillList.Initialize();
		}
	}

	public void AddAlphaList(BattlePageManager bpm_)
	{
		var items = infiniteScrollCommonConnectSkillList.infiniteScrollCommonConnectSkillList.GetItems();
		int count = items.Count;
		for (int i = 0; i < count; i++)
		{
			// Passing true includes inactive children, so widgets that are currently hidden are
			// also added to the page Tween's alpha list.
			UIWidget[] componentsInChildren = items[i].GetComponentsInChildren<UIWidget>(true);
			int num = componentsInChildren.GetLength(0);
			for (int j = 0; j < num; j++)
			{
				bpm_.rootPageBattleCharaDetail.GetComponent<Tween>().AddAlphaList(componentsInChildren[j]);
			}
		}
	}

	/// <summary>
	/// Tab depths are set first, then only the matching status group is activated and filled from
	/// the cached texts.
	/// </summary>
	public void SetSkill(BattleCharaDetailSkillTabType skillTabType)
	{
		SetSkillTab(skillTabType);
		switch (skillTabType)
		{
		case BattleCharaDetailSkillTabType.Skill:
			skillStatus.SetActive(true);
			fbSkillStatus.SetActive(false);
			cSkillStatus.SetActive(false);
			skillName.text = skillNameText;
			skillBody.text = skillBodyText;
			sSkillName.text = sskillNameText;
			sSkillBody.text = sskillBodyText;
			CYSAREX.Utility.ChangeExpandLabel(skillBody, 4);
			CYSAREX.Utility.ChangeExpandLabel(sSkillBody, 4);
			break;
		case BattleCharaDetailSkillTabType.FBSkill:
			skillStatus.SetActive(false);
			fbSkillStatus.SetActive(true);
			cSkillStatus.SetActive(false);
			fSkillBody.text = fSkillText;
			bSkillBody.text = bSkillText;
			break;
		case BattleCharaDetailSkillTabType.CSkill:
			skillStatus.SetActive(false);
			fbSkillStatus.SetActive(false);
			cSkillStatus.SetActive(true);
			break;
		}
	}

	private void SetSkillTab(BattleCharaDetailSkillTabType skillTabType)
	{
		TabItemBattle[] tabs = new TabItemBattle[3]
		{
			skillTab,
			fbSkillTab,
			cSkillTab
		};
		// The depth counter starts at the selected tab and walks left, then restarts at 2 and
		// walks right, so the tabs nearest the selection sit just under it. Example for Skill: tab
		// 0 gets 50/47, tab 1 gets 44/41 and tab 2 gets 38/35. For FBSkill, tab 1 gets 50/47 and
		// both neighbours get 44/41.
		int num = (int)skillTabType;
		int depthCnt = 0;
		for (; num >= 0; num--)
		{
			SetSkillTabInfo(tabs, num, skillTabType, ref depthCnt);
		}
		num = (int)(skillTabType + 1);
		depthCnt = 2;
		for (; num < 3; num++)
		{
			SetSkillTabInfo(tabs, num, skillTabType, ref depthCnt);
		}
	}

	private void SetSkillTabInfo(TabItemBattle[] tabs, int tabNo, BattleCharaDetailSkillTabType skillTabType, ref int depthCnt)
	{
		// The selected tab always takes label depth 50 and close sprite depth 47. Each other tab
		// takes 50 - 3*depthCnt and 50 - 3*(depthCnt+1), and uses up two steps of the counter.
		bool active = tabNo == (int)skillTabType;
		int setLabelDepth = 0;
		int setCloseSpriteDepth = 0;
		if (!active)
		{
			setLabelDepth = 50 - depthCnt * 3;
			depthCnt++;
			setCloseSpriteDepth = 50 - depthCnt * 3;
			depthCnt++;
		}
		else
		{
			setLabelDepth = 50;
			setCloseSpriteDepth = 47;
			depthCnt += 2;
		}
		tabs[tabNo].SetActive(active, setLabelDepth, setCloseSpriteDepth);
	}

	public void SetBuffStatus(CharacterUnit unit)
	{
		effectStatusManager.SetAllEffectStatuses(unit);
	}

	public void SetCharaData(CharaData _charaData, CharacterUnit unitObj, Skill skill, Skill sskill)
	{
		// Without an icon no unit data is applied, and the Skill tab shows the previously stored
		// texts.
		if (!(unitIcon != null))
		{
			SetSkill(BattleCharaDetailSkillTabType.Skill);
			return;
		}
		openUnit = unitObj;
		unitIcon.EditUnitData(false, false, false, _charaData, false, true, InfiniteScrollItemBase.SortType.None, null, null, 1u, false, true, -1);
		Unit unitInfo = unitObj.unitInfo;
		charaName.text = ed.GetLanguageData(unitInfo.langId);
		charaName2.text = ed.GetLanguageData(unitInfo.langId2);
		abilityManager.SetMember(unitInfo, _charaData.ability_count);
		abilityManager.SetCollider(true);
		// Support units, and units without tokkouParam, always get plain fonts and hidden marker
		// icons for HP, attack and speed.
		if (!unitObj.isSupport && unitObj.tokkouParam != null)
		{
			if (unitObj.tokkouParam.hpRate > 1000)
			{
				hpTokkouIcon.SetActive(true);
				SetTokkouFontGradient(charaHp);
			}
			else
			{
				hpTokkouIcon.SetActive(false);
				SetDefaultFont(charaHp);
			}
			if (unitObj.tokkouParam.attackRate > 1000)
			{
				atkTokkouIcon.SetActive(true);
				SetTokkouFontGradient(charaAtk);
			}
			else
			{
				atkTokkouIcon.SetActive(false);
				SetDefaultFont(charaAtk);
			}
			// Speed is highlighted only while its row is visible; otherwise the speed label keeps
			// its old text, because it is written only under the same condition below.
			if (charaSpdParent.activeSelf && unitObj.tokkouParam.speedRate > 1000)
			{
				spdTokkouIcon.SetActive(true);
				SetTokkouFontGradient(charaSpe);
			}
			else
			{
				spdTokkouIcon.SetActive(false);
				SetDefaultFont(charaSpe);
			}
		}
		else
		{
			hpTokkouIcon.SetActive(false);
			atkTokkouIcon.SetActive(false);
			spdTokkouIcon.SetActive(false);
			SetDefaultFont(charaHp);
			SetDefaultFont(charaAtk);
			SetDefaultFont(charaSpe);
		}
		charaHp.text = unitObj.baseHp.ToString();
		charaAtk.text = unitObj.viewAtk.ToString();
		if (charaSpdParent.activeSelf)
		{
			charaSpe.text = unitObj.viewSpd.ToString();
		}
		ed.SetUnitCost(charaCost, unitInfo, _charaData);
		charaLuck.text = _charaData.luck.ToString();
		ColorChangeStatus(_charaData, _charaData.chara_level, unitInfo);
		CircleData circleData = ed.GetCircleData(unitInfo.circleNormalId);
		charaRange.text = ed.GetLanguageData(circleData.langId);
		// A null skill or an id of 0 or less hides that skill area and clears its cached name and
		// body.
		if (skill == null || skill.id <= 0)
		{
			skillSpace.SetActive(false);
			skillNameText = string.Empty;
			skillBodyText = string.Empty;
		}
		else
		{
			skillSpace.SetActive(true);
			if (!unitObj.isSupport && unitObj.tokkouParam != null && unitObj.tokkouParam.skillId != 0)
			{
				tokkouSkillTitle.SetActive(true);
				defaultSkillTitle.SetActive(false);
			}
			else
			{
				tokkouSkillTitle.SetActive(false);
				defaultSkillTitle.SetActive(true);
			}
			skillNameText = ed.GetLanguageData(skill.langNameID);
			skillBodyText = ed.GetSkillInfoText(skill);
		}
		if (sskill == null || sskill.id <= 0)
		{
			sSkillSpace.SetActive(false);
			sskillNameText = string.Empty;
			sskillBodyText = string.Empty;
		}
		else
		{
			sSkillSpace.SetActive(true);
			if (!unitObj.isSupport && unitObj.tokkouParam != null && unitObj.tokkouParam.sskillId != 0)
			{
				tokkouSSkillTitle.SetActive(true);
				defaultSSkillTitle.SetActive(false);
			}
			else
			{
				tokkouSSkillTitle.SetActive(false);
				defaultSSkillTitle.SetActive(true);
			}
			sskillNameText = ed.GetLanguageData(sskill.langNameID);
			sskillBodyText = ed.GetSkillInfoText(sskill);
		}
		if (infiniteScrollCommonConnectSkillList != null)
		{
			infiniteScrollCommonConnectSkillList.scrollList.SetListData(unitObj);
		}
		// Field and buddy skills use an id below 1 to mean none, which hides the area and clears
		// the cached text.
		if (unitInfo.fieldSkillId < 1)
		{
			fSkillSpace.SetActive(false);
			fSkillText = string.Empty;
		}
		else
		{
			fSkillSpace.SetActive(true);
			if (!unitObj.isSupport && unitObj.tokkouParam != null && unitObj.tokkouParam.fieldSkillID != 0)
			{
				tokkouFSkillTitle.SetActive(true);
				defaultFSkillTitle.SetActive(false);
			}
			else
			{
				tokkouFSkillTitle.SetActive(false);
				defaultFSkillTitle.SetActive(true);
			}
			fSkillText = ed.GetFieldSkillInfoText(unitInfo.fieldSkillId);
		}
		if (unitInfo.buddySkillId < 1)
		{
			bSkillSpace.SetActive(false);
			bSkillText = string.Empty;
		}
		else
		{
			bSkillSpace.SetActive(true);
			if (!unitObj.isSupport && unitObj.tokkouParam != null && unitObj.tokkouParam.buddySkillID != 0)
			{
				tokkouBSkillTitle.SetActive(true);
				defaultBSkillTitle.SetActive(false);
			}
			else
			{
				tokkouBSkillTitle.SetActive(false);
				defaultBSkillTitle.SetActive(true);
			}
			bSkillText = ed.GetBuddySkillInfoText(unitInfo.buddySkillId);
		}
		SetBuffStatus(unitObj);
		SetSkill(BattleCharaDetailSkillTabType.Skill);
	}

	public void ColorChangeStatus(CharaData _charaData, uint _afterLavel, Unit _unit)
	{
		// Compares the string forms of the unit's luck and the table entry for its rarity. Only an
		// exact match colours luck with levelMax_Color; any other value resets it to white.
		if (_charaData.luck.ToString() == GameConfig.rareLuckValues[_unit.rare].ToString())
		{
			charaLuck.color = UnitDetailStatus.levelMax_Color;
		}
		else
		{
			charaLuck.color = Color.white;
		}
	}

	public void BattleUpdate()
	{
	}

	public void LeagueUpdate()
	{
		effectStatusManager.LeagueUpdate();
	}

	public void OnClickSkillTab()
	{
		SetSkill(BattleCharaDetailSkillTabType.Skill);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume);
	}

	public void OnClickFieldSkillTab()
	{
		SetSkill(BattleCharaDetailSkillTabType.FBSkill);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume);
	}

	public void OnClickCSkillTab()
	{
		SetSkill(BattleCharaDetailSkillTabType.CSkill);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume);
	}

	/// <summary>
	/// Gradient labels mark stats whose tokkouParam rate is above 1000; SetDefaultFont turns the
	/// gradient off and resets both colours to white.
	/// </summary>
	public void SetTokkouFontGradient(UILabel label)
	{
		label.gradientTop = new Color(1f, 0.3254902f, 0.3254902f, 1f);
		label.gradientBottom = new Color(255f, 0.94509804f, 0.44705883f, 1f);
		label.applyGradient = true;
	}

	public void SetDefaultFont(UILabel label)
	{
		label.applyGradient = false;
		label.gradientBottom = Color.white;
		label.gradientTop = Color.white;
	}
}
