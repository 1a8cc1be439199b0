using UnityEngine;

/// <summary>
/// 月次特効の詳細画面で使用するクラス
/// </summary>
public class InfScrlTCharaDetail : MonoBehaviour
{
    public InfScrlTCharaDetailList scrollList;

    /// <summary>
    /// リストクラスのプロパティ
    /// </summary>
    public InfScrlTCharaDetailList infScrlTCharaDetailList
    {
        get { return this.scrollList; }
    }

    /// <summary>
    /// 初期設定
    /// </summary>
    /// <param name="_tokkouInfo"></param>
    public void Initialize(ExternalData.TokkouInfoWithDate _tokkouInfo)
    {
        // Everything is delegated to the list, which rebuilds itself from this single entry.
        this.scrollList.Initialize(_tokkouInfo);
    }
}
