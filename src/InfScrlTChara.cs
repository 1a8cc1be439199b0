using UnityEngine;

// テーブルリストの管理クラス
public class InfScrlTChara : MonoBehaviour
{
	public InfScrlTCharaListBase		scrollList			= null;		// スクロールリスト

	/// <summary>
	/// 共通アクセス
	/// </summary>
	private ExternalData ed
	{
		get{ return SingleObject<ExternalData>.instance; }
	}

	/// <summary>
	/// リスト更新
	/// </summary>
	/// <param name="data"> 更新するリスト </param>
	public void Initialize( params object[] data )
	{
		// All data is passed unchanged to the list, which casts it itself.
		scrollList.Initialize( data );
	}
}
