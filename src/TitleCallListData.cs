/*
 * One serializable title call entry: an id, a memo name, a file name and a region id. PresetData
 * returns a default entry, and Clone returns a copy.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class TitleCallListData
{
    /// <summary>
    /// MAX shares GLOBAL's value of 2.
    /// </summary>
    public enum RegionId
    {
        LOCAL = 1,
        GLOBAL = 2,
        MAX = 2
    }

    [Header("ID")]
    public int id;
    [Header("音声データ名(メモ欄)")]
    public string dataName;

    [Header("ファイル名")]
    public string fileName;

    /// <summary>
    /// Stored as int rather than RegionId. PresetData sets it to LOCAL's value.
    /// </summary>
    [Header("リージョンID")]
    public int regionId;

    public static TitleCallListData PresetData()
    {
        TitleCallListData o = new TitleCallListData();
        o.id = 1;
        o.dataName = "";
        o.fileName = "";
        o.regionId = 1;
        return o;
    }

    public TitleCallListData Clone()
    {
        // MemberwiseClone already copies all four fields, and string references are shared. The
        // assignments below write the same values again.
        TitleCallListData o = (TitleCallListData)base.MemberwiseClone();
        o.id = this.id;
        o.dataName = this.dataName;
        o.fileName = this.fileName;
        o.regionId = this.regionId;
        return o;
    }
}
