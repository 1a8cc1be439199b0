/*
 * Describes screen transitions as serializable data held on scene objects. TransitModeDataAsset
 * keeps parameter entries keyed by source mode and hands out lookups or copies, while
 * TransitModeNameDataAsset keeps per-mode names. Both asset classes build their file locations by
 * joining a fixed directory, a fixed base name and an extension.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 遷移先情報のアセット.
/// </summary>
[System.Serializable]
public class TransitModeDataAsset : MonoBehaviour {
    
    public List<TransitModeParamData> transitModeDataList = new List<TransitModeParamData>();


    public static string GetAssetBinDir()
    {
        return "Assets/ImportAssets/TransitDataBin/";
    }


    public static string GetAssetDir()
    {
        return "Assets/SourceResources/TransitData/";
    }


    public static string GetAssetFile()
    {
        return "TransitModeData";
    }


    /// <summary>
    /// Gives Assets/ImportAssets/TransitDataBin/TransitModeData.bytes, while GetAssetPath below
    /// gives the .prefab under the SourceResources directory instead.
    /// </summary>
    public static string GetAssetBinPath()
    {
        return GetAssetBinDir() + GetAssetFile() + ".bytes";
    }


    public static string GetAssetPath()
    {
		return GetAssetDir() + GetAssetFile() + ".prefab";
    }


    /// <summary>
    //  遷移元のモードから遷移先の情報を生成する.
    /// </summary>
    /// <returns>The transit mode data.</returns>
    /// <param name="transitMode">Transit mode.</param>
    public TransitModeParamData GetTransitModeData( TransitMode transitMode )
    {
        // Returns the first entry whose from equals the mode, or null when none matches, so
        // callers must check the result. Entries are matched on from only, so a later entry with
        // the same from is never returned.
        var data = transitModeDataList.Find( ( TransitModeParamData x ) =>
        {
            return x.from == transitMode;
        });
        return data;
    }


    /// <summary>
    /// Copies each entry through its own Clone, giving a new list of new entries. Adding, removing
    /// or reassigning fields in the copy leaves the asset's list untouched.
    /// </summary>
    public List<TransitModeParamData> Clone(){
        
        List<TransitModeParamData> list = new List<TransitModeParamData>();
        for (int i = 0; i < transitModeDataList.Count; i ++) {
            list.Add(transitModeDataList[i].Clone());
        }
        return list;
    }
}


/// <summary>
/// 遷移設定先のパラメータ.
/// </summary>
[System.Serializable]
public class TransitModeParamData
{
    public bool isHeader = true;    // ヘッダーを表示
    public bool isFooter = true;    // フッターを表示
    public int id;
    public TransitMode from;                // 遷移元
    public TransitMode to;                  // 遷移する先
    public TransitMode helpTransit;         // ヘルプ、お知らせに行く際に使用する値
    public string marqueeId = string.Empty; // 見出し文字列のID
    
    public Color marqueeColor = Color.white;            // 見出し文字列の色
    public Vector3 marqueePosition = Vector3.zero;      // 見出しの位置
    public int mainId = -1;                             // Mainのシーンに遷移する際に使用する値
    public int subId = -1;                              // Subのシーンに遷移する際に使用する値
    
	
	public enum HelpType
	{
		Non,
		Help,
		Description,
	}

	public TransitMode description; ///< Description
	public int description_id; ///< Description id
	public int pageHelpType;
	   
    public SceneLabelContentsAsset.LabelColor tickerColor = SceneLabelContentsAsset.LabelColor.Normal;      // ティッカー文字列の色
    
    // ストーリーデモシーンにはこの値を指定.
    public string storyDemoId = string.Empty;   // ストーリーデモで指定
    public int storyDemoNo;                     // ストーリーデモで指定
    // 再生モードシーンにはこの値を指定.
    public int playBackModeNo;                  // 「PlayBackModeData」で指定
    public string playBackModeNextScene = string.Empty;           // 次に遷移する先のシーン
    public bool isResetStageData;

    public static string GetAssetDir()
    {
        return "Assets/SourceResources/Story/";
    }

    /// <summary>
    /// Member-wise copy. Color and Vector3 are structs and so are copied along with it, and the
    /// strings are immutable.
    /// </summary>
    public TransitModeParamData Clone(){
        TransitModeParamData transit = (TransitModeParamData)MemberwiseClone();
        return transit;
    }

}

[System.Serializable]
public class TransitModeNameData
{
	public TransitMode transitMode;
	public bool enabled = true;
	public string localName = "_";

	/// <summary>
	/// Member-wise copy whose fields are a mode, a bool and an immutable string, so it can be
	/// edited without affecting the source.
	/// </summary>
	public TransitModeNameData Clone(){
		TransitModeNameData transit = (TransitModeNameData)MemberwiseClone();
		return transit;
	}
}

[System.Serializable]
public class TransitModeNameDataAsset : MonoBehaviour {
	public List<TransitModeNameData> transitModeNameDatas = new List<TransitModeNameData>();

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/TransitDataBin/";
	}
	
	
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/TransitData/";
	}
	
	
	public static string GetAssetFile()
	{
		return "TransitModeNameData";
	}
	
	
	/// <summary>
	/// Gives Assets/ImportAssets/TransitDataBin/TransitModeNameData.bytes, which is the same
	/// directory as TransitModeDataAsset with a different base name.
	/// </summary>
	public static string GetAssetBinPath()
	{
		return GetAssetBinDir() + GetAssetFile() + ".bytes";
	}
	
	
	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}
}
