/*
 * Holds skill definitions and builds lists of them from two sources: a binary stream read field by
 * field in a fixed order, and tab-separated text whose first line names the columns. Skill stores
 * raw integers for range shape and target, and exposes them as enums through cast properties, with
 * grouping flags derived from the target. The text import reports problems into a caller's list. A
 * bad cell ends the import, while a duplicate id only skips its row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class Skill {

	public uint id;
	public string nameJP = string.Empty;
	public string langNameID = string.Empty;
	public int rangeType;
	public int range1;
	public int range2;
	public int turn;
	public int push;
	public int type;
	public string filter;
	public int skillBoneId;
	public string script = string.Empty;
	public string secondScript = string.Empty;
	public uint circleId;
	public string explanationJP = string.Empty;
	public string langInfoID = string.Empty;
	public string effectExplanationJP = string.Empty;
	public string langEffectInfo1ID = string.Empty;

	public RangeType hitRangeType { get { return (RangeType)rangeType; } }
	public enum RangeType {
		Circle, Box, Cross, Max
    }


    /// <summary>
    /// The three groupings below read this cast. For example, type 5 is Enemy, so only TargetSingle
    /// is true, while AllNoSelf, Max and any unnamed value make all three false.
    /// </summary>
    public TargetType targetType { get { return (TargetType)type; } }
    public enum TargetType {
        Self,       // 実行者
        MineAll,    // 味方全体
        EnemyAll,   // 敵全体
        All,        // 味方敵全体
        Mine,       // 味方単体
        Enemy,      // 敵単体
		MineNoSelf,
		AllNoSelf,	// 実行者以外
        Max,
    }


	public bool TargetNone {
		get {
			return targetType == TargetType.Self;
        }
    }

	public bool TargetSingle {
		get {
			return
				targetType == TargetType.Mine ||
				targetType == TargetType.Enemy
            ;
        }
    }

    public bool TargetAll {
		get {
			return
				targetType == TargetType.All ||
				targetType == TargetType.EnemyAll ||
				targetType == TargetType.MineAll ||
				targetType == TargetType.MineNoSelf
			;
		}
	}

	/// <summary>
	/// Each field is a number or an immutable string, so this member-wise copy can be edited
	/// without touching the source.
	/// </summary>
	public Skill Clone(){
		Skill skill = (Skill)MemberwiseClone();
		return skill;
	}
	
	public enum Series
	{
		NoType = 0,
		Attack,    // 攻撃
		Support,   // 補助
		Heal,      // 回復
		Max,
    }

}
[System.Serializable]
public class SkillList : MonoBehaviour {

	public List<Skill> skills = null;

    /// <summary>
    /// Reads records back to back until the stream ends, so the field order and widths here must
    /// match the writer's. langNameID is not read and keeps its empty default, and turn uses
    /// GetSByte where its neighbours use GetByte.
    /// </summary>
    public static List<Skill> Import(byte[] b)
    {
		var skills = new List<Skill>();

        BinDataImport binData = new BinDataImport(b);

		while(!binData.isEnd())
		{
			Skill skill = new Skill();
			skill.id = binData.GetUInt();
			skill.nameJP = binData.GetString();
			skill.rangeType = binData.GetByte();
			skill.range1 = binData.GetByte();
			skill.range2 = binData.GetByte();
			skill.turn = binData.GetSByte();
			skill.push = binData.GetByte();
			skill.type = binData.GetByte();
			skill.filter = binData.GetString();
			skill.skillBoneId = binData.GetInt();
			skill.script = binData.GetString();
			skill.secondScript = binData.GetString();
			skill.circleId = binData.GetUInt();
			skill.explanationJP = binData.GetString();
			skill.langInfoID = binData.GetString();
			skill.effectExplanationJP = binData.GetString();
			skill.langEffectInfo1ID = binData.GetString();

			skills.Add(skill);
		}

        return skills;
    }

    /// <summary>
    /// Cell j goes to the field named in header column j, so column order is free and unknown names
    /// are ignored. Cells past the header's width are dropped, and missing cells keep their
    /// defaults. Split always returns at least one element, so empty input yields an empty list.
    /// errorList must be non-null.
    /// </summary>
    public static List<Skill> Import(string serial, ref List<string> errorList)
    {
		List<Skill> skills = new List<Skill>();
		string[] lines = serial.Replace("\r", string.Empty).Split('\n');

		if (lines.Length > 0) {
			
			string[] explode = lines[0].Split('\t');
			for (int i = 1; i < lines.Length; i++) {
				
				if (lines[i] == string.Empty) continue;
				string[] explodeLine = lines[i].Split('\t');
				Skill skill = new Skill();
				for (int j = 0; j < explodeLine.Length; j++) {

                    if (j >= explode.Length)
                        break;

					string dat = explodeLine[j];
					// A cell that fails to parse, such as -1 or abc under id, records its column,
					// its text and the line index i, then returns what was gathered so far. The
					// header is index 0, so the first data row is reported as 1.
					try{
						switch (explode[j]) {
						case "id": skill.id = uint.Parse (dat); break;
						case "nameJP": skill.nameJP = string.Empty; break;
						case "langNameID": skill.langNameID = dat; break;
	                    case "rangeType": skill.rangeType = int.Parse(dat); break;
	                    case "range1": skill.range1 = int.Parse(dat); break;
	                    case "range2": skill.range2 = int.Parse(dat); break;
	                    case "turn": skill.turn = int.Parse(dat); break;
	                    case "push": skill.push = int.Parse(dat); break;
	                    case "type": skill.type = int.Parse(dat); break;
	                    case "filter": skill.filter = dat; break;
						case "skillBoneId": skill.skillBoneId = int.Parse (dat); break;
	                    case "script": skill.script = dat; break;
						case "secondScript": skill.secondScript = dat; break;
	                    case "circleId": skill.circleId = uint.Parse(dat); break;
	                    case "explanationJP": skill.explanationJP = string.Empty; break;
						case "langInfoID": skill.langInfoID = dat; break;
						case "effectExplanationJP": skill.effectExplanationJP = string.Empty; break;
						case "langEffectInfo1ID": skill.langEffectInfo1ID = dat; break;
					}
					} catch( Exception ) {
						string error = string.Format("スキル「{0}」のカラムに「{1}」をインポートすることができませんでした\nスキルのインポートを終了します\n({2}行目)\n", explode[j], dat, i);
						errorList.Add(error);
						return skills;
					}

				}

                // 重複チェック
                var t = skills.Find((Skill _skill)=> {
                    return _skill.id == skill.id;
                });

                // The first row with an id wins, and later rows with that id are reported and
                // dropped. Find scans the list for each row, so the cost grows with the square of
                // the row count.
                if(t!=null) {
                    string error = string.Format("スキル「{0}」と「{1}」のスキルID「{2}」が重複しています\n\t{1}の登録をスキップします\n", t.langNameID, skill.langNameID, t.id);
                    errorList.Add(error);
                }
                else
                {
                    skills.Add(skill);
                }
			}
		}
		return skills;
    }

	public static string GetAssetPath ()
	{
		return "Assets/SourceResources/UnitData/SkillList.prefab";
	}
	
	public static string GetBinName ()
	{
		return "&UnitDataBin/SkillList";
    }
    
}
