/*
 * A ScriptableObject that holds the title call entries, plus static helpers giving the editor
 * asset location and the binary data location.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TitleCallList", menuName = "ScriptableObject/Create TitleCallList")]
public class TitleCallListAsset : ScriptableObject
{
    private const string assetName = "TitleCallList";

    [SerializeField]
    public List<TitleCallListData> data = new List<TitleCallListData>();

    public static string GetSaveAssetDir()
    {
        return "Assets/SourceResources/TitleCall";
    }

    public static string GetAssetFile()
    {
        return assetName;
    }

    public static string GetSaveAssetPath()
    {
        // Combines to "Assets/SourceResources/TitleCall/TitleCallList.asset".
        return TitleCallListAsset.GetSaveAssetDir() + "/" + TitleCallListAsset.GetAssetFile() + ".asset";
    }

    /// <summary>
    /// Public, non-readonly static fields, so any code can reassign them.
    /// </summary>
    public static string getBinDir = "Assets/ImportAssets/TitleCallDataBin/";
    public static string getBinData = "TitleCallDataList.bytes";
}
