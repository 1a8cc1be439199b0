/*
 * Serializable list that holds the sprite data of each atlas.
 */
using System.Collections.Generic;

/// <summary>
/// アトラスのスプライト情報一覧
/// </summary>
[System.Serializable]
public class AtlasSpriteDatas
{
	public List<AtlasSpriteData> spriteDatas = new List<AtlasSpriteData>();
}
