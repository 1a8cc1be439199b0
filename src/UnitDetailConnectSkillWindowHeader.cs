/*
 * Header for the connect-skill window. Awake builds a unit icon with a texture child, and
 * SetHeader fills that icon and rebuilds one clickable type icon for each nonzero entry in the
 * unit's charaTypes, then repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitDetailConnectSkillWindowHeader : MonoBehaviour
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public Transform unitIconAnchor;
	public GameObject affiliationIconPrefab;
	public UIGrid grid;

    private UnitIconBase unitIcon;
    private List<UnitDetailConnectSkillAffiliationIcon> affiliationIcons;

    #region Life Cycle
    public void Awake()
    {
        unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor);
        unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
    }

    public void SetHeader(Unit unit, Net.CharaData chara)
	{
        // Prefers the owned chara data when one with a nonzero chara_id is given; otherwise shows
        // the base Unit.
        if (chara != null && chara.chara_id != 0) {
            this.unitIcon.EditUnitData(chara);
        } else {
            this.unitIcon.EditUnitData(unit);
        }

        this.affiliationIcons = new List<UnitDetailConnectSkillAffiliationIcon>();
        // Clears icons from any earlier SetHeader call, so repeated calls don't stack icons.
        NGUITools.DestroyChildren(this.grid.transform);
        for (int i = 0; i < unit.charaTypes.Length; i++) {
            var charaType = unit.charaTypes[i];

            // Zero entries are skipped, so charaTypes {3, 0} yields one icon.
            if (charaType == 0) {
                continue;
            }
            var affiliationIcon = ResourceManager.CreateObject<UnitDetailConnectSkillAffiliationIcon> (affiliationIconPrefab, this.grid.transform);
            if (affiliationIcon != null) {
                affiliationIcon.SetAffiliationIcon(charaType);
                this.affiliationIcons.Add(affiliationIcon);
            }
        }
        this.grid.Reposition();
	}
    #endregion
}
