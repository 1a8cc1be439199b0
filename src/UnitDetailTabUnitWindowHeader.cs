/*
 * Header for a connect skill's unit list. It shows the skill's name and condition text, paging
 * dots and arrows, and passes the scroll list the owned units that match the current tab's
 * condition value. SetHeader loads the skill, builds stateParams (one value per tab) and resets to
 * the first tab. The arrow handlers wrap tabIndex and rerun the same three updates, all of which
 * read stateParams[tabIndex]. Awake must run first, because it builds the full id lists that
 * SetHeader uses to invert the condition when limited is 3.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class UnitDetailTabUnitWindowHeader : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel stateLabel;
	public UILabel tabLabel;
	public GameObject tabIconPrefab;
	public UIGrid grid;
	public GameObject rightArrow;
	public GameObject leftArrow;
	/// <summary>
	/// Assigned from code rather than serialized; while it is null, UpdateScrollList skips the
	/// list.
	/// </summary>
	[NonSerialized] public InfiniteScrollCommonUnitList infiniteScrollCommonUnitList;

	private ConnectSkill connectSkill;
	private int tabIndex;
	private List<UISprite> tabIcons;
	/// <summary>
	/// Condition values shown one per tab, indexed by tabIndex.
	/// </summary>
	private List<int> stateParams;

	/// <summary>
	/// Full id lists for each condition type, built in Awake without repeats; skills with limited 3
	/// subtract their own values from them.
	/// </summary>
	private List<int> allRangeIds;
	private List<int> allAttributes;
	private List<int> allAffiliations;

	#region Property
	private ExternalData ed {
		get {
			return SingleObject<ExternalData>.instance;
		}
	}
	#endregion

	#region Life Cycle
	public void Awake()
	{
		// 接続スキル「以外の」全てを対象とする
		allRangeIds = new List<int>();
		foreach (ExternalData.StateTypeRange type in Enum.GetValues(typeof(ExternalData.StateTypeRange))) {
			var rangeId = (int)type;
			// ExtraLarge is stored as 8 instead of its enum value, and the Contains check keeps
			// any repeated value out of the list.
			if (type == ExternalData.StateTypeRange.ExtraLarge) {
				rangeId = 8;
			}
			if (!allRangeIds.Contains(rangeId)) {
				allRangeIds.Add(rangeId);
			}
		}

        // 接続スキル「以外の」全てを対象とする
		allAttributes = new List<int>();
		foreach (ExternalData.StateTypeAttribute type in Enum.GetValues(typeof(ExternalData.StateTypeAttribute))) {
			var value = (int)type;
			if (!allAttributes.Contains(value)) {
				allAttributes.Add(value);
			}
		}

		// 接続スキル「以外の」全てを対象とする
		allAffiliations = new List<int>();
		foreach (uint id in ed.GetUnitTypeIdList()) {
			var iid = (int)id;
			if (!allAffiliations.Contains(iid)) {
				allAffiliations.Add(iid);
			}
		}
	}

    public void SetHeader(uint connectSkillId)
	{
		connectSkill = ed.GetConnectSkillData(connectSkillId);
		// An unknown id leaves the labels, tabs and list as they were.
		if (connectSkill == null) {
			return;
		}

		titleLabel.text = ed.GetLanguageData (connectSkill.nameLangId);
		stateLabel.text = ed.GetLanguageData (connectSkill.stateExplantionLangId);

		// 一覧をクリアしておく
		NGUITools.DestroyChildren(this.grid.transform);

		// 現在のインデックス
		tabIndex = 0;

		// 一覧準備
		tabIcons = new List<UISprite> ();
		// Zero entries are dropped, so {2, 5, 0} gives two tabs, for 2 and 5.
		stateParams = connectSkill.stateParam.Where(x => x != 0).ToList();
		
		// For limited 3, the listed values are exclusions, and the tabs become the rest of the
		// full list for that condition type. For example, attributes {1,2,3,4,5} minus {2} gives
		// tabs 1, 3, 4 and 5. Any other condition type gives no tabs.
		if (connectSkill.limited != 3) {    // 8体以外の場合は包括条件はない
		} else {                            // 8体のパターンは包括条件でずらし（タブの数を減らす）
			var baseStateParams = new List<int>();
			var stateType = (CommonSkillConfig.StateType)connectSkill.stateType;
            if (stateType == CommonSkillConfig.StateType.Range) {
				baseStateParams = new List<int>(allRangeIds);
				foreach (var id in stateParams) {
					baseStateParams.Remove((int)id);
				}
            } else if (stateType == CommonSkillConfig.StateType.Attribute) {
				baseStateParams = new List<int>(allAttributes);
				foreach (var id in stateParams) {
					baseStateParams.Remove((int)id);
				}
            } else if (stateType == CommonSkillConfig.StateType.Affiliation) {
				baseStateParams = new List<int>(allAffiliations);
				foreach (var id in stateParams) {
					baseStateParams.Remove((int)id);
				}
            }
			stateParams = baseStateParams;
		}

		// タブの数分生成
		var paramCount = stateParams.Count;
		// Icons that fail to spawn are left out of tabIcons, so it can hold fewer entries than
		// paramCount.
		for (int i = 0; i < paramCount; i++) {
			var tempIcon = ResourceManager.CreateObject<UISprite> (tabIconPrefab, this.grid.transform);
			if (tempIcon != null) {
				tabIcons.Add (tempIcon);
			}
		}
		this.grid.Reposition();
		
		// 1個以下の場合は矢印を隠す
		if (paramCount <= 1) {
			rightArrow.SetActive (false);
			leftArrow.SetActive (false);
		} else {
			rightArrow.SetActive (true);
			leftArrow.SetActive (true);
		}

		UpdateTabLabel ();

		UpdateTabIcon ();

		UpdateScrollList ();
	}

	/// <summary>
	/// Maps the current tab's value to a language id through the range or attribute table, or takes
	/// the type data's name for affiliations. For any other type, or when the type data is missing,
	/// langId stays empty.
	/// </summary>
	private void UpdateTabLabel ()
	{
		if (connectSkill == null) {
			return ;
		}
		var stateId = stateParams [tabIndex];
        var langId = string.Empty;

        var type = (ExternalData.stateType)connectSkill.stateType;
        if (type == ExternalData.stateType.Range) {
            langId = ed.stateTypeRangeLanguegeIds[stateId];
        } else if (type == ExternalData.stateType.Attribte) {
            langId = ed.stateTypeAttributeLanguageId[stateId];
        } else if (type == ExternalData.stateType.Affiliation) {
            var source = ed.GetUnitTypeDataList((uint)stateId);
			if (source != null) {
				langId = source.charaTypeName;
			}
        }

		tabLabel.text = ed.GetLanguageData (langId);
	}

	private void UpdateTabIcon ()
	{
		for (int i = 0; i < tabIcons.Count; i++) {
			// Highlights the dot at tabIndex and dims all the others.
			tabIcons[i].spriteName = (i == tabIndex) ? "slide_paging_on" : "slide_paging_off";
		}
	}

	/// <summary>
	/// Gathers owned units with positive cost whose normal circle id (Range), attribute (Attribute)
	/// or type list (Affiliation) matches the current tab's value. The Unit records go into
	/// wholeUnits and the chara entries into ownedUnits, and both are passed to the scroll list.
	/// </summary>
	private void UpdateScrollList ()
	{
		if (connectSkill == null) {
			return ;
		}

		var ownedUnits = new List<Net.CharaData>();
        List<Unit> wholeUnits = null;
        var type = (ExternalData.stateType)connectSkill.stateType;
        if (type == ExternalData.stateType.Range) {
            wholeUnits = ed.userCharas.Values
                .Select(charaData => ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal))
                .Where(x => x.cost > 0 && x.circleNormalId == stateParams[this.tabIndex])
                .ToList();
            // A second pass over userCharas repeats the check to collect chara entries instead of
            // Unit records.
            foreach (var charaData in ed.userCharas.Values) {
                var unit = ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal);
                if (unit.cost < 1) {
                    continue;
                }
                if (unit.circleNormalId != stateParams[tabIndex]) {
                    continue;
                }
                ownedUnits.Add(charaData);
            }
        } else if (type == ExternalData.stateType.Attribte) {
            wholeUnits = ed.userCharas.Values
                .Select(charaData => ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal))
                .Where(x => x.cost > 0 && x.attr == this.stateParams[this.tabIndex])
                .ToList();
            foreach (var charaData in ed.userCharas.Values) {
                var unit = ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal);
                if (unit.cost < 1) {
                    continue;
                }
                if (unit.attr != this.stateParams[tabIndex]) {
                    continue;
                }
                ownedUnits.Add(charaData);
            }
        } else if (type == ExternalData.stateType.Affiliation) {
            wholeUnits = ed.userCharas.Values
                .Select(charaData => ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal))
                .Where(x => x.cost > 0 && x.charaTypes.Contains((uint)this.stateParams[this.tabIndex]))
                .ToList();
            foreach (var charaData in ed.userCharas.Values) {
                var unit = ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal);
                if (unit.cost < 1) {
                    continue;
                }
                if (!unit.charaTypes.Contains((uint)this.stateParams[this.tabIndex])) {
                    continue;
                }
                ownedUnits.Add(charaData);
            }
        } else {
            // Any other condition type gives an empty wholeUnits, and ownedUnits stays empty as
            // well.
            wholeUnits = new List<Unit>();
        }
		

		if (this.infiniteScrollCommonUnitList != null) {
			this.infiniteScrollCommonUnitList.Initialize(wholeUnits, ownedUnits);
		}
	}
	#endregion

	#region Event Receiver
	public void OnClickTabLeftButton ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (
			AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		var paramCount = stateParams.Count;
		// With one tab or none, a click only plays the sound.
		if (paramCount <= 1) {
			return ;
		}

		// Wraps from the first tab to the last, e.g. index 0 of 4 tabs goes to 3.
		if (--tabIndex < 0) {
			tabIndex = paramCount - 1;
		}

		UpdateTabLabel ();

		UpdateTabIcon ();

		UpdateScrollList ();
	}

	public void OnClickTabRightButton ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (
			AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		var paramCount = stateParams.Count;
		if (paramCount <= 1) {
			return ;
		}

		// Wraps from the last tab to the first, e.g. index 3 of 4 tabs goes to 0.
		if (++tabIndex >= paramCount) {
			tabIndex = 0;
		}

		UpdateTabLabel ();

		UpdateTabIcon ();

		UpdateScrollList ();
	}
	#endregion
}
