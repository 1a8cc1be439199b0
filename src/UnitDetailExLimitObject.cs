/*
 * Level panel variant that, after the base setup, also shows how many ex-limit steps the character
 * has left.
 */
using UnityEngine;

public class UnitDetailExLimitObject : UnitDetailLevelObject
{
    public GameObject restExLimitCount;
    public UILabel restExLimitCountLabel;

    private ExternalData ed
    {
        get
        {
            return SingleObject<ExternalData>.instance;
        }
    }

    private void Awake()
    {
    }

    public override void Initialize(Net.CharaData charaData, Unit unitData)
    {
        base.Initialize(charaData, unitData);
        // The difference is the format argument, e.g. a maximum of 5 and a count of 2 fill in 3.
        restExLimitCountLabel.text = string.Format(ed.GetLanguageData("common_name_539") + "\n" + ed.GetLanguageData("system_636"), unitData.exLimitMax - charaData.exlimit_count);
    }
}
