/*
 * Reads tab-separated passive-skill text into PassiveSkill objects and supplies the asset paths
 * for the passive, buddy and field skill lists. Import takes the first line as column names and
 * fills one object per later non-empty line. It stops at the first cell that fails to parse and
 * keeps only the first row for each id. Problems are appended to errorList rather than thrown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



[Serializable]
public class PassiveSkillList : MonoBehaviour
{
	// 一覧
	public List<PassiveSkill>	passiveSkills;

	
public static List<PassiveSkill> Import (string serial, ref List<string> errorList, bool circleId = false)
{
	List<PassiveSkill> pssvList = new List<PassiveSkill>();
	// Removing carriage returns lets both CRLF and LF text split into the same lines.
	string[] des = serial.Replace("\r", string.Empty).Split('\n');

	if (des.Length > 0) {
		// テーブル行配置取得
		string[] colAry = des[0].Split('\t');

		// Header names decide which field each cell fills, so column order in the text does not
		// matter.
		for (int row=1; row<des.Length; row++) {
			if (des[row] == string.Empty) {
				continue;
			}
			string[] cols = des[row].Split('\t');
			// 指定行よりパッシブスキル取得
			PassiveSkill pssv = new PassiveSkill();
			for (int col=0; col<cols.Length; col++) {
				// Cells past the last header name are ignored.
				if (col >= colAry.Length) {
					break;	// 配列の最大に達したら終了
				}
				string parm = cols[col];
				try {
					// Unknown header names are ignored; nameJP and explanation are set to empty
					// whatever the cell holds, and circleId is parsed only when the circleId
					// argument is true.
					switch (colAry[col]) {
			case "id": 					pssv.id = uint.Parse(parm);			break;
			case "nameJP":				pssv.nameJP = string.Empty;			break;
			case "nameLangId":			pssv.nameLangId = parm;				break;
			case "script":				pssv.script = parm;					break;
			case "secondScript":		pssv.secondScript = parm;			break;
			case "explanation":			pssv.explanation = string.Empty;	break;
			case "explanationLangId":	pssv.explanationLangId = parm;		break;
			case "state":				pssv.state = int.Parse(parm);		break;
			case "stateParam":			pssv.stateParam = int.Parse(parm);	break;
			case "stateParam2":			pssv.stateParam2 = int.Parse(parm);	break;
			case "limited":				pssv.limited = int.Parse(parm);		break;
			case "circleId":
										if (circleId)
											pssv.circleId = uint.Parse(parm);	break;										
						default:
							break;
					}
				} catch (Exception) {
					// Any parse exception stops the whole import: the message names the column,
					// the cell and the row index, and the rows already read are returned.
					string errorText = string.Format("パッシブスキル「{0}」のカラムに「{1}」をインポートすることができませんでした\nパッシブスキルのインポートを終了します\n({2}行目)\n", colAry[col], parm, row);
					errorList.Add(errorText);
					return pssvList;
				}
			}

			// データの重複を確認
			PassiveSkill dupilicate = pssvList.Find(skill => skill.id == pssv.id);
			// On a repeated id the earlier row is kept, and the later one is skipped with a logged
			// message.
			if (dupilicate != null) {
				// 重複したデータがあったらログに残す
				string errorText = string.Format("スキル「{0}」と「{1}」のスキルID「{2}」が重複しています\n\t{1}の登録をスキップします\n", dupilicate.nameLangId, pssv.nameLangId, dupilicate.id);
				errorList.Add(errorText);
			} else {
				// パッシブスキル格納
				pssvList.Add(pssv);
			}
		}
	}
	
	return pssvList;
}

		public static string GetAssetDir()			{ return "Assets/SourceResources/UnitData/"; }
public static string GetAssetBinDir()       { return "Assets/ImportAssets/UnitDataBin/"; }

public static string GetPrefixPassive()     { return "PassiveSkillList"; }
public static string GetPrefixBuddy()		{ return "BuddySkillList"; }
public static string GetPrefixField()		{ return "FieldSkillList"; }

/// <summary>
/// Paths join directory, prefix and extension, e.g.
/// Assets/SourceResources/UnitData/PassiveSkillList.prefab and
/// Assets/ImportAssets/UnitDataBin/PassiveSkillList.bytes.
/// </summary>
public static string GetAssetPathPassive() 	{ return GetAssetDir() + GetPrefixPassive() + ".prefab"; }
public static string GetBinPathPassive() 	{ return GetAssetBinDir() + GetPrefixPassive() + ".bytes"; }

public static string GetAssetPathBuddy()    { return GetAssetDir() + GetPrefixBuddy() + ".prefab"; } 
public static string GetBinPathBuddy()      { return GetAssetBinDir() + GetPrefixBuddy() + ".bytes"; } 

public static string GetAssetPathField()    { return GetAssetDir() + GetPrefixField() + ".prefab"; }
public static string GetBinPathField()      { return GetAssetBinDir() + GetPrefixField() + ".bytes"; }


}
