using UnityEngine;

/// <summary>
/// One object of a map background: a texture or SpriteStudio image placed on the 32 px config
/// grid. layer is the number stored in the data; MapObj.Layer names it.
/// </summary>
[System.Serializable]
public class MapObj
{
	/// <summary>
	/// 0 is drawn behind the map, 3 sorted among the characters, 5 and 6 are the boss areas of
	/// each side. Effects use MapBack, BehindMapObj and Front.
	/// </summary>
	public enum Layer
	{
		MapBack = 0,
		BehindMapObj = 2,
		BackSort = 3,
		Front = 4,
		FriendBoss = 5,
		FoeBoss = 6,
		MyUpper = FriendBoss,
		EmRear = FoeBoss,
	}

	public enum Format
	{
		Texture,
		SpriteStudio,
	}

	public int mapObjId;
	public int x;
	public int y;
	public int layer;
	public int baseLine;
	public int mapGimmickId;
	public bool isEffect;
	public bool isSpriteStudio;
	public bool isFlip;
	public bool isBackMapObj;

	/// <summary>
	/// Display size of the object: its source size when the data gives one, else the texture's,
	/// brought to map units by ImageScale.
	/// </summary>
	public Rect ResizeMapObj(Texture2D texture, Vector2 srcSize)
	{
		if (srcSize == Vector2.zero && texture != null)
		{
			srcSize = new Vector2(texture.width, texture.height);
		}
		return new Rect(0f, 0f, srcSize.x / ImageScale.mapObjImageScaleX, srcSize.y / ImageScale.mapObjImageScaleY);
	}
}
