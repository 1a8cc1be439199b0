using UnityEngine;

/// <summary>
/// TtP用カード画像データ: the card's pixels that the particles are made from
/// </summary>
[System.Serializable]
public class TtPCard
{
	public uint CardCompression;
	public Color[] pixels = new Color[0];

	public Color[] GetPixels()
	{
		return pixels;
	}

	/// <summary>
	/// False when the card has no pixels to make particles from.
	/// </summary>
	public bool CheckCardPixels()
	{
		return pixels != null && pixels.Length > 0;
	}
}
