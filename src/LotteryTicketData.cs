/*
 * Holds one lottery ticket record as plain serializable fields, with a constructor that sets only
 * the id and a Clone for independent copies.
 */
using System;

/// <summary>
/// マスターデータLotteryTicketListAssetContentsの抽選対象となるLotteryTicketIdと
/// 紐付き可能なチケットID配列の両方に使われる
/// このデータは「id」カラムによって紐付けられる
/// </summary>
[Serializable]
public class LotteryTicketData
{
	public uint id;						// PlayerLotteryTicketのticket_idに相当
	public string nameJP = "_";			// チケット内で表示する名前の日本語表記
	public string nameLangId = "_";		// チケット内で表示する名前の言語表記
	public int iconName;				// タブで表示される専用チケットのアイコン名
	public string headerBannerName;		// ヘッダーに表示されるバナー名
	public string rewardAssetName;		// ガチャごとに報酬情報を格納するアセット名


	public LotteryTicketData()
	{
	}
	public LotteryTicketData (uint seqid)
	{
		id = seqid;
	}

	/// <summary>
	/// MemberwiseClone is enough here because the shown fields are numbers or immutable strings.
	/// </summary>
	public LotteryTicketData Clone()
	{
		return this.MemberwiseClone() as LotteryTicketData;
	}

}
