/*
 * Fills a row for reward and point bonuses. The key picks the header and body text, the body is
 * formatted with rate = value / 1000, and the icon shows whether it is a reward or a point bonus.
 * Keys outside the listed cases leave both labels unchanged.
 */
using UnityEngine;

// 凸報酬情報
public class TCharaDetailListItemReward : TCharaDetailListItemBase
{
	// タイプ
	private enum TokkouIconType
	{
		/// <summary>
		/// The enum value indexes tokkouIconName, so the order of the two must match.
		/// </summary>
		Reward,			// 報酬
		Point,			// ポイント
		Max
	}

	// アイコン名
	private static readonly string[] tokkouIconName =
	{
		"common_tokko_reward_icon",
		"common_tokko_points_icon"
	};

	public	UILabel		headLabel	= null;
	public	UILabel		bodyLabel	= null;
	public	UISprite	tokkouIcon	= null;

	/// <summary>
	/// 起動
	/// </summary>
	public override void Awake()
	{
	}

	/// <summary>
	/// 設定
	/// </summary>
	/// <param name="dataBase">アイテム情報</param>
	/// <param name="listNo">リストの番号</param>
	public override void SetItem( InfScrlTCharaDetailListItem.TCharaDetailListItemData dataBase, int listNo )
	{
		if( dataBase == null ) return;

		float rate	= 0.0f;

		// For example, 2000 gives a rate of 2.0, and the language format string places that
		// number.
		rate		= dataBase.value / 1000.0f;

		switch( dataBase.tokkouType )
		{
		case ExternalData.TokkouType.Reward:
			switch( ( ExternalData.RewardTokkouType )dataBase.key )
			{
			case ExternalData.RewardTokkouType.NekobaaCoin:	// ネコバコイン
				headLabel.text	= ed.GetLanguageData( "common_name_555" );
				bodyLabel.text	= string.Format( ed.GetLanguageData( "system_964" ), rate );
				break;

			case ExternalData.RewardTokkouType.LeagueCoin:	// リーグコイン
				headLabel.text	= ed.GetLanguageData( "common_name_750" );
				bodyLabel.text	= string.Format( ed.GetLanguageData( "system_965" ), rate );
				break;

			case ExternalData.RewardTokkouType.TrialCoin:	// トライコイン
				headLabel.text	= ed.GetLanguageData( "common_name_616" );
				bodyLabel.text	= string.Format( ed.GetLanguageData( "system_981" ), rate );
				break;

			case ExternalData.RewardTokkouType.RareMap:		// レアマップ
				headLabel.text	= ed.GetLanguageData( "system_960" );
				bodyLabel.text	= string.Format( ed.GetLanguageData( "system_966" ), rate );
				break;
			}

			// The reward icon is set for any Reward entry, even when the key is not one of the
			// listed cases.
			tokkouIcon.spriteName = tokkouIconName[ (int)TokkouIconType.Reward ];
			break;

		case ExternalData.TokkouType.Point:
			switch( ( ExternalData.PointTokkouType )dataBase.key )
			{
			case ExternalData.PointTokkouType.PVPPoint:		// PVPポイント
				headLabel.text	= ed.GetLanguageData( "common_name_785" );
				bodyLabel.text	= string.Format( ed.GetLanguageData( "system_967" ), rate );
				break;

			case ExternalData.PointTokkouType.TitlePoint:	// 称号ポイント
				headLabel.text	= ed.GetLanguageData( "common_name_641" );
				bodyLabel.text	= string.Format( ed.GetLanguageData( "system_968" ), rate );
				break;

			case ExternalData.PointTokkouType.rankPoint:	// ランクポイント
				headLabel.text	= ed.GetLanguageData( "common_name_678" );
				bodyLabel.text	= string.Format( ed.GetLanguageData( "system_969" ), rate );
				break;
			}

			// The point icon is set for any Point entry, whatever its key.
			tokkouIcon.spriteName = tokkouIconName[ (int)TokkouIconType.Point ];
			break;
		}
	}
}
