/// <summary>
/// ストーリー用テクスチャ
/// </summary>
[System.Serializable]
public class LoadStoryDataTexture
{
}
