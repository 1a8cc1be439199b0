/// <summary>
/// ストーリーごとのテクスチャ一覧
/// </summary>
[System.Serializable]
public class CombinedStoryTextureData
{
}
