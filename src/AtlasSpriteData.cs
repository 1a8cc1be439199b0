/*
 * Serializable sprite data for one atlas, tagged with its atlas id.
 */
using System.Collections.Generic;

/// <summary>
/// アトラス1枚のスプライト情報
/// </summary>
[System.Serializable]
public class AtlasSpriteData
{
	public int atlasId;
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}
