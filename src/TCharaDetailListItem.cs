/*
 * Fills one row that shows a status bonus. For Status entries, the key (HP, attack or speed) picks
 * the header, body text and icon. SelectParam reads the unit's stat at its max level, and the row
 * shows that stat before and after the rate is applied. The caution line is set for every entry
 * that is not null, using the max level.
 */
using UnityEngine;

// 凸ステータス情報
public class TCharaDetailListItem : TCharaDetailListItemBase
{
	/// <summary>
	/// The order matches statusIconName, so the enum value is used directly as the array index.
	/// </summary>
	private enum StatusType
	{
		Hp,		// HP
		Atk,	// 攻撃力
		Spd,	// スピード
		Max,
	}

	// アイコン名
	private static readonly string[] statusIconName =
	{
		"hp_icon",
		"atk_icon",
		"spd_icon"
	};

	public UILabel  headLabel	= null;
	public UILabel  bodyLabel	= null;
	public UISprite statusIcon	= null;
	public UILabel  beforeParam	= null;
	public UILabel  afterParam	= null;
	public UILabel  cautionLabel= null;
	public UISprite topLine		= null;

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

		// value is stored in thousandths: 1500 gives a rate of 1.5.
		float rate = dataBase.value / 1000.0f;
		int value = 0;
		uint maxLevel = 0;
		ushort exLimitMax = 0;

		switch( dataBase.tokkouType )
		{
		case ExternalData.TokkouType.Status:
			// The separator line is hidden on the first row only.
			topLine.gameObject.SetActive( listNo != 0 );

			switch( ( ExternalData.StatusTokkouType )dataBase.key )
			{
			case ExternalData.StatusTokkouType.Hp:
				headLabel.text	= ed.GetLanguageData( "common_name_92" );	// HPを
				bodyLabel.text	= string.Format( ed.GetLanguageData( "system_961" ), rate );
				statusIcon.spriteName = statusIconName[(int)StatusType.Hp];
				break;

			case ExternalData.StatusTokkouType.Atk:
				headLabel.text	= ed.GetLanguageData( "common_name_93" );	// 攻撃力を
				bodyLabel.text	= string.Format( ed.GetLanguageData( "system_962" ), rate );
				statusIcon.spriteName = statusIconName[(int)StatusType.Atk];
				break;

			case ExternalData.StatusTokkouType.Spd:
				headLabel.text	= ed.GetLanguageData( "common_name_635" );	// スピードを
				bodyLabel.text	= string.Format( ed.GetLanguageData( "system_963" ), rate );
				statusIcon.spriteName = statusIconName[(int)StatusType.Spd];
				break;
			}

			SelectParam( dataBase, out value, out maxLevel, out exLimitMax );

			beforeParam.text	= value.ToString();
			// The cast to int truncates: 1235 × 1.5 = 1852.5 is shown as 1852.
			afterParam.text		= ((int)(value * rate)).ToString();
			break;
		}

		// exLimitMax picks between the two texts. For entries that are not Status, SelectParam is
		// not run, so maxLevel stays 0.
		cautionLabel.text		= (( exLimitMax > 0 )
									? string.Format( ed.GetLanguageData( "system_1043" ), maxLevel )
									: string.Format( ed.GetLanguageData( "system_1042" ), maxLevel ));
	}

	/// <summary>
	/// 表示するパラメータを取得
	/// </summary>
	/// <param name="dataBase">アイテム情報</param>
	/// <param name="value">対象ステータス値</param>
	/// <param name="maxLevel">対象キャラのレベルMAX値</param>
	/// <param name="exLimitMax">対象キャラの限界突破回数</param>
	void SelectParam( InfScrlTCharaDetailListItem.TCharaDetailListItemData dataBase, out int value, out uint maxLevel, out ushort exLimitMax )
	{
		value		= 0;
		maxLevel	= 0;

		Unit userChara	= dataBase.unit;

		// 対象キャラのレベル計算
		exLimitMax	= userChara.exLimitMax;
		// The max level depends on the unit's exLimitMax.
		maxLevel	= userChara.GetMaxLevel( exLimitMax );

		// リーグ
		if( dataBase.stageCategory == GameConfig.StageCategory.League )
		{
			switch( ( ExternalData.StatusTokkouType )dataBase.key )
			{
			case ExternalData.StatusTokkouType.Hp:	value = userChara.GetLeagueHp( maxLevel );	break;
			case ExternalData.StatusTokkouType.Atk:	value = userChara.GetLeagueAtk( maxLevel );	break;
			case ExternalData.StatusTokkouType.Spd:	value = userChara.GetSpeed( maxLevel );	break;
			default: break;
			}
			return;
		}

		// それ以外
		switch( ( ExternalData.StatusTokkouType )dataBase.key )
		{
		case ExternalData.StatusTokkouType.Hp:	value = userChara.GetHp( maxLevel );	break;
		case ExternalData.StatusTokkouType.Atk:	value = userChara.GetAtk( maxLevel );	break;
		case ExternalData.StatusTokkouType.Spd:	value = userChara.GetSpeed( maxLevel );	break;
		default: break;
		}
	}
}
