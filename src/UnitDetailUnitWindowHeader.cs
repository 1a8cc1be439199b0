/*
 * Sets the title to the localized name of the unit type with the given id, keeping the previous
 * title when that type has no data.
 */
using UnityEngine;

public class UnitDetailUnitWindowHeader : MonoBehaviour
{
	public UILabel titleLabel;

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
	}

    public void SetHeader(uint typeDataId)
    {
        var source = ed.GetUnitTypeDataList(typeDataId);
        if (source != null) {
            titleLabel.text = ed.GetLanguageData(source.charaTypeName);
        }
    }
	#endregion
}
