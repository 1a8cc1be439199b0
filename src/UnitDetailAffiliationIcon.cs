/*
 * Shows a unit-type icon: it looks up the type record by id and copies its sprite name, leaving
 * the sprite unchanged when no record exists.
 */
using UnityEngine;

public class UnitDetailAffiliationIcon : MonoBehaviour
{
    public UISprite iconSprite;

    #region Property
    private ExternalData ed {
        get {
            return SingleObject<ExternalData>.instance;
        }
    }
    #endregion

    #region Life Cycle
    public void SetAffiliationIcon(uint typeDataId)
    {
        var source = ed.GetUnitTypeDataList(typeDataId);
        if (source != null) {
            iconSprite.spriteName = source.typeSpriteName;
        }
    }
    #endregion
}
