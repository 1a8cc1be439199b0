/*
 * Wraps a unit-type icon that can be set before or after it spawns: Awake creates the icon from
 * the prefab, and SetAffiliationIcon stores the id so Awake can apply it if the call came first. A
 * click opens a nested list of the player's owned units with positive cost that carry this type,
 * and choosing from that list opens the connect-skill detail window.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UnitDetailConnectSkillAffiliationIcon : MonoBehaviour
{
	public GameObject affiliationIconPrefab;
	public Transform affiliationIconAnchor;

    private uint typeDataId;
	private UnitDetailAffiliationIcon affiliationIcon;
    /// <summary>
    /// Set by SetAffiliationIcon so Awake knows a stored id is waiting to be applied.
    /// </summary>
    private bool hasTypeDataId;

    #region Property
    private ExternalData ed {
        get {
            return SingleObject<ExternalData>.instance;
        }
    }
    private CommonManager cm {
        get {
            return SingleObject<CommonManager>.instance;
        }
    }
    #endregion

	public void Awake()
	{
        affiliationIcon = ResourceManager.CreateObject<UnitDetailAffiliationIcon>(affiliationIconPrefab, affiliationIconAnchor);
        if (hasTypeDataId && affiliationIcon != null) {
            affiliationIcon.SetAffiliationIcon(typeDataId);
        }
	}

    public void SetAffiliationIcon(uint typeDataId)
    {
        this.typeDataId = typeDataId;
        this.hasTypeDataId = true;

        if (this.affiliationIcon != null) {
            this.affiliationIcon.SetAffiliationIcon(typeDataId);
        }
    }

    public void OnClickAffiliationIcon()
    {
        // Collects the Unit records for owned charas with positive cost whose type list includes
        // this icon's id.
        var basketUnits = ed.userCharas.Values
            .Select(charaData => ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal))
            .Where(unit => unit.cost > 0 && unit.charaTypes.Any(charaType => charaType == this.typeDataId))
            .ToList();

        // Collects the matching owned chara entries themselves, which the list window receives
        // alongside basketUnits.
        var basketCharas = new List<Net.CharaData>();
        foreach (var charaData in ed.userCharas.Values) {
            var unit = ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal);
            if (unit.cost < 1) {
                continue;
            }
            if (!unit.charaTypes.Containts(this.typeDataId)) {
                continue;
            }
            basketCharas.Add(charaData);
        }

        // The list window's callback closes it, then opens the detail window with ed's
        // getDetailUnitData and getDatailCharaData as read when the callback runs.
        cm.OpenNested2Window(CommonManager.CommonNestedWindowType.ConnectSkillUnitList, delegate(System.Action closeDialog2) {
            closeDialog2();

            cm.OpenNested1Window(CommonManager.CommonNestedWindowType.UnitConnectSkillDetail, delegate(System.Action closeDialog1) {
                closeDialog1();
            }, ed.getDetailUnitData, ed.getDatailCharaData);
        }, this.typeDataId, basketUnits, basketCharas);

		SingleObject<AudioManager>.instance.SE_UI_play (
			AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }
}
