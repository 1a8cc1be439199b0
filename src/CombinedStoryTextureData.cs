/*
 * Serializable pairing of an asset name with its list of story textures.
 */
using System.Collections.Generic;

/// <summary>
/// ストーリーごとのテクスチャ一覧
/// </summary>
[System.Serializable]
public class CombinedStoryTextureData
{
	public string assetName = string.Empty;
	public List<CombinedStoryTexture> storyTextures = new List<CombinedStoryTexture>();
}
