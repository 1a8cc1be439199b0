/*
 * Holds the leader skill list on a Unity component and supplies fixed paths for the prefab asset,
 * the binary save file and the TSV source. Each full path is its directory joined to its file
 * name. Clone returns a list that is separate from the stored one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LeaderSkillAsset : MonoBehaviour{
    public List<LeaderSkill> leaderSkill = new List<LeaderSkill>();

    public static string GetAssetPath(){
        return LeaderSkillAsset.GetAssetDir() + LeaderSkillAsset.GetAssetName();
    }

    public static string GetAssetDir(){
        return "Assets/SourceResources/LeaderSkill/";
    }

    public static string GetAssetName(){
        return "LeaderSkill.prefab";
    }

    public static string GetBinSavePath(){
        return LeaderSkillAsset.GetBinDir() + LeaderSkillAsset.GetBinName();
    }

    public static string GetBinDir(){
        return "Assets/ImportAssets/LeaderSkillBin/";
    }

    public static string GetBinName(){
        return "LeaderSkill.bytes";
    }

    public static string GetTSVPath(){
        // The path steps up out of Assets into a sibling TsvData folder.
        return "Assets/../TsvData/" + LeaderSkillAsset.GetTSVName();
    }

    public static string GetTSVName(){
        return "LeaderSkill.tsv";
    }

    public List<LeaderSkill> Clone(){
        List<LeaderSkill> list = new List<LeaderSkill>();
        using (List<LeaderSkill>.Enumerator enumerator = this.leaderSkill.GetEnumerator()){
            while (enumerator.MoveNext()){
                LeaderSkill current = enumerator.Current;
                // Each element is cloned as well, so changing a returned skill leaves the stored
                // one as it was, because LeaderSkill holds only value fields and strings.
                list.Add(current.Clone());
            }
        }
        return list;
    }
}
