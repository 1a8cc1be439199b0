/*
 * Keeps achievement conditions in a ScriptableObject asset under a Resources folder and looks them
 * up at runtime. The save-path helpers and the Resources path name the same asset.
 * FindConditionData loads the list again on every call before searching it.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "AchievementConditionTable",
    menuName = "ScriptableObject/Create AchievementConditionTable")]
public class AchievementConditionTable : ScriptableObject
{
    const string scriptName = "AchievementConditionTable";

    [SerializeField]
    public List<AchievementConditionData>       data = new List<AchievementConditionData>();


    /// <summary>
    /// セーブ先のディレクトリを取得.
    /// </summary>
    public static string GetSaveAssetDir()
    {
        return "Assets/Resources/Data/AchievementConditionTableData/";
    }

    /// <summary>
    /// ファイル名取得.
    /// </summary>
    /// <returns></returns>
    public static string GetAssetFile()
    {
        return scriptName;
    }

    /// <summary>
    /// セーブ先のパス.
    /// </summary>
    public static string GetSaveAssetPath()
    {
        // Resolves to
        // Assets/Resources/Data/AchievementConditionTableData/AchievementConditionTable.asset.
        return GetSaveAssetDir() + GetAssetFile() + ".asset";
    }

    /// <summary>
    /// ロード読み込み先のリソースパス.
    /// </summary>
    /// <returns></returns>
    public static string GetAssetResourcesPath()
    {
        // Relative to the Resources folder and without the extension, as Resources.Load expects;
        // it names the same asset as GetSaveAssetPath.
        return "Data/AchievementConditionTableData/" + "AchievementConditionTable";
    }

    //--------------------------------
    // Loadメソッド
    //--------------------------------

    /// <summary>
    /// Resoucres読込.
    /// </summary>
    /// <returns></returns>
    public static List<AchievementConditionData> ResourcesLoad()
    {
        var data = Resources.Load<AchievementConditionTable>(GetAssetResourcesPath());

        // Returns the asset's own list, not a copy. A missing asset yields a new empty list.
        if (data != null)
        {
            return data.data;
        }

        return new List<AchievementConditionData>();
    }

    /// <summary>
    /// 条件状態を検索
    /// </summary>
    /// <returns></returns>
    public static AchievementConditionData FindConditionData( int _state )
    {
        var conditions = ResourcesLoad();

        // Returns the first condition whose state equals _state, or null when none matches.
        return conditions.Find((AchievementConditionData res) => { return res.state == _state; });
    }
}
