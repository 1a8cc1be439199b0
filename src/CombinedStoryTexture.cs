/// <summary>
/// ストーリーのテクスチャ
/// </summary>
[System.Serializable]
public class CombinedStoryTexture
{
}
