/*
 * Holds a serialized list of CircleData and static helpers that build fixed asset folder and file
 * paths for it.
 */
using UnityEngine;
using System.Collections.Generic;

// 자력 게이지 데이터
[System.Serializable]
public class CircleDataAsset : MonoBehaviour
{
    public List<CircleData> circleDatas = new List<CircleData>();

    public static string GetAssetBinDir()
    {
        return "Assets/ImportAssets/CircleDataBin/";
    }

    public static string GetAssetDir()
    {
        return "Assets/SourceResources/CircleData/";
    }

    public static string GetAssetFile()
    {
        return "CircleData";
    }

    public static string GetAssetPath()
    {
        // Gives "Assets/SourceResources/CircleData/CircleData.prefab".
        return GetAssetDir() + GetAssetFile() + ".prefab";
    }
}
