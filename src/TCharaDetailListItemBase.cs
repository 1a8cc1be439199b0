using UnityEngine;

// 凸情報アイテムの基底クラス
public abstract class TCharaDetailListItemBase : LanguageUtil
{
	// 全体の縦幅
	public int height	= 0;

	/// <summary>
	/// 起動
	/// </summary>
	public	abstract	void		Awake();

	/// <summary>
	/// 設定
	/// </summary>
	/// <param name="dataBase">アイテム情報</param>
	/// <param name="listNo">リストの番号</param>
	public abstract void SetItem( InfScrlTCharaDetailListItem.TCharaDetailListItemData dataBase, int listNo );
}
