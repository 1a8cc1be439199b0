/*
 * Extends RewardCommon with rank, count and display-asset fields for one lottery reward, and
 * copies itself without sharing Unit objects.
 */
using System;

[Serializable]
public class LotteryTicketReward : RewardCommon
{
	public uint lotteryRank;		// 当選ランク
	public uint num;
	public uint gnum;
	public string assetName = string.Empty;	// 演出アセット名
	public string rewardLangId = "_";		// 報酬名の表示言語ID
	public string bannerName;				// 紹介バナーのテクスチャ名

	public LotteryTicketReward()
	{
		// Puts a new Unit into each of the first four inherited units slots.
		for( int i = 0; i < 4; ++i ){
			units[i] = new RewardCommon.Unit();
		}
	}
	public LotteryTicketReward Clone()
	{
		LotteryTicketReward newData = (LotteryTicketReward)this.MemberwiseClone();
		// Replaces the array that the memberwise copy still shares, then clones each Unit into it.
		newData.units = new RewardCommon.Unit[this.units.Length];
		for( int i = 0; i < this.units.Length; ++i ) {
			newData.units[i] = this.units[i].Clone();
		}
		return newData;
	}
}
