/*
 * Keeps the list of ClientRuleData on a ScriptableObject and builds its asset, binary,
 * asset-bundle and TSV paths from one file name.
 */
using System.Collections.Generic;
using UnityEngine;

public class RTPvPChampSpecialRuleAsset : ScriptableObject
{
    /// <summary>
    /// Name2 and Attr match the stateType of Name2Reguration and AttributeRegulation; None is the
    /// base controller's value.
    /// </summary>
    public enum StateType
    {
        None = 0,
        Name2,
        Attr,
        Type,
        Max
    };

    public List<RTPvPChamp.ClientRuleData> list = new List<RTPvPChamp.ClientRuleData>();

    //=======================================

    public static string GetFileName() { return "RTPvPChampSpecialRuleData"; }

    public static string GetAssetDir() { return "Assets/SourceResources/RTPvPChampData/"; }
    public static string GetAssetPath() { return string.Format("{0}{1}.asset", GetAssetDir(), GetFileName()); }

    public static string GetResourcesDir() { return "Assets/ImportAssets/RTPvPChampDataBin/"; }
    public static string GetResourcesPath() { return string.Format("{0}{1}.bytes", GetResourcesDir(), GetFileName()); }

    public static string GetAssetBundleDir() { return "RTPvPChampDataBin/"; }
    public static string GetAssetBundlePath() { return string.Format("{0}{1}.bytes", GetAssetBundleDir(), GetFileName()); }

    public static string GetTsvDir() { return "../TsvData/"; }
    /// <summary>
    /// Example: Application.dataPath ends in "Assets", so the result is
    /// ".../Assets/../TsvData/RTPvPChampSpecialRuleData.tsv", the TsvData folder beside Assets.
    /// </summary>
    public static string GetTsvPath() { return string.Format("{0}/{1}{2}.tsv", Application.dataPath, GetTsvDir(), GetFileName()); }
}
