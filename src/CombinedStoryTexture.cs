/// <summary>
/// ストーリーのテクスチャ: its path in the story and the texture's name
/// </summary>
[System.Serializable]
public class CombinedStoryTexture
{
	public string path = string.Empty;
	public string name = string.Empty;
}
