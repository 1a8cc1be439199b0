using UnityEngine;

/// <summary>
/// カードのトリミング情報: where and at which scale a unit's card is shown on one kind of screen
/// </summary>
[System.Serializable]
public class DataCardTrimming
{
	public uint unitId;
	public TrimmingCardType type;
	public float posX;
	public float posY;
	public float scale = 1f;

	public Vector3 GetPosition()
	{
		return new Vector3(posX, posY, 0f);
	}

	public Vector3 GetScalef()
	{
		return new Vector3(scale, scale, 1f);
	}
}
