/*
 * Defines the serialized record for one stage. StageDataBase has the shared fields, and StageData
 * adds category, reward, unlock, play-condition and display fields. Clone gives a copy whose
 * mission list is separate from the original's. Equal compares the records field by field and
 * stops at the first difference.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class StageDataBase
{
	public bool enabled = true;
	//同一ステージIdの場合ランダムでならないように

	public int sortType = (int)StageInfo.sortType.descending; // 昇順ならAscen , 降順ならDesce
	public string name = "_";
	public string langStageNameId = "_";
	public List<uint> missionList = new List<uint>();
	public int id = 1;
}

[Serializable]
public class StageData : StageDataBase
{
	public int category = 0;
	public int subCategory = 0; //サブカテゴリ


	public int imageId = 1;
	public int rewardJewel = 1;
	public bool onlyOnce = false;

	public uint openStageId = 0;	//この前のステージ
	/// <summary>
	/// A bit set read and written by StageEnum; the default has both the Solo and Multi bits set
	/// (3).
	/// </summary>
	public uint condition = (uint)StageEnum.Condition.Default;
	public int publicID = 0; // 公開前のID

	public string collabo = "_";

	public bool preview = false;

	public string flavorTextLangId = "_";

	public bool pickUp = false;
	public uint descriptionId = 0;

	public bool isUnitDropAdress = false;

	public StageData Clone()
	{
		// MemberwiseClone already copies every field, including condition and langStageNameId,
		// which are not assigned again below. The lines below repeat that copy. The one real
		// change is the new missionList, so mission edits on the clone do not reach the original;
		// strings stay shared but are immutable.
		StageData clone = (StageData)this.MemberwiseClone();
		clone.id = this.id;
		clone.category = this.category;
		clone.subCategory = this.subCategory;
		clone.name = this.name;
		clone.imageId = this.imageId;
		clone.missionList = new List<uint>(this.missionList);		//Mission String Id
		clone.enabled = this.enabled;
		clone.sortType = this.sortType;
		clone.rewardJewel = this.rewardJewel;
		clone.onlyOnce = this.onlyOnce;
		clone.openStageId = this.openStageId;
		clone.publicID = this.publicID;
		clone.collabo = this.collabo;
		clone.preview = this.preview;
		clone.flavorTextLangId = this.flavorTextLangId;
		clone.pickUp = this.pickUp;
		clone.descriptionId = this.descriptionId;
		clone.isUnitDropAdress = this.isUnitDropAdress;
		return clone;
	}


	
	/// <summary>
	/// A null argument throws NullReferenceException. The checks return false at the first
	/// mismatch, and true only when every compared field matches.
	/// </summary>
	public bool Equal(StageData compareData)
	{
		if( this.id != compareData.id )return false;
		if( this.category != compareData.category )return false;
		if( this.subCategory != compareData.subCategory )return false;
		if( this.name!= compareData.name)return false;
		if( this.langStageNameId !=compareData.langStageNameId )return false;
		if( this.imageId != compareData.imageId )return false;

		// The count is compared first so the indexed loop cannot read past the end of
		// compareData's list.
		if( this.missionList.Count != compareData.missionList.Count)return false;

		for( int c_number = 0; c_number < this.missionList.Count; c_number++ )
		{
			if( this.missionList[c_number] != compareData.missionList[c_number] )return false;
		}

		if( this.enabled != compareData.enabled )return false;
		if( this.sortType != compareData.sortType )return false;
		if( this.rewardJewel != compareData.rewardJewel)return false;
		if( this.onlyOnce != compareData.onlyOnce )return false;
		if( this.openStageId != compareData.openStageId )return false;
		if( this.condition != compareData.condition )return false;
		if( this.publicID != compareData.publicID )return false;
		if( this.collabo != compareData.collabo )return false;
		if( this.preview != compareData.preview )return false;
		// Flavor text is compared only for Storys or SideStory stages. For other categories,
		// stages that differ only in flavor text count as equal. category already matches
		// compareData's at this point.
		if( category == (int)StageInfo.Type.Storys || category == (int)StageInfo.Type.SideStory )
		{
			if( this.flavorTextLangId != compareData.flavorTextLangId)return false;
		}
		if( this.pickUp != compareData.pickUp )return false;
		if( this.descriptionId != compareData.descriptionId )return false;
		if( this.isUnitDropAdress != compareData.isUnitDropAdress )return false;

		
		return true;
	}
}
