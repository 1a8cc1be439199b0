/*
 * Plain serializable record of one result-bonus row: point and bonus kinds, match result, segment
 * and value, all as uint codes. Both constructors zero every field except the optional id. Clone's
 * member-wise copy is fully independent because no field is a reference.
 */
using System;

using UnityEngine;


//======================================
// RTPvPChamp称号に設定したボーナスの数値を取得する
//======================================
[Serializable]
public class RTPvPChampResultBonusData : System.Object {
	public uint	id;
	
	public uint pointType;			// ポイントの種類 (称号ボーナスならば 1,2,3 のいずれかになる)
	public uint bonusType;			// ボーナスのタイプ (左から 1,2,3,4,5,6 に該当する)
	public uint resultType;			// 試合の勝敗 (1=勝ち、2=負け、3=引き分け)
	public uint segment;		// 試合の勝敗区分 (引き分けの場合は 0 になる)
	public uint bonusValue;			// ボーナスの値
	

	public RTPvPChampResultBonusData () {
		this.id		= 0;
		
		this.pointType = 0;
		this.bonusType = 0;
		this.resultType = 0;
		this.segment = 0;
		this.bonusValue = 0;
	}
	public RTPvPChampResultBonusData (uint _id) {
		this.id		= _id;
		
		this.pointType = 0;
		this.bonusType = 0;
		this.resultType = 0;
		this.segment = 0;
		this.bonusValue = 0;
	}

	public RTPvPChampResultBonusData Clone () {
		var ret = (RTPvPChampResultBonusData)this.MemberwiseClone();
		return ret;
	}
}
