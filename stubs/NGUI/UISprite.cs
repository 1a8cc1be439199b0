// Stands in for NGUI's sprites: UIBasicSprite, UISprite (a named sprite of a UIAtlas), UITexture (a whole texture),
// UIAtlas with its sprite list and texture loading, and UISpriteData. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Type type;
	public Flip flip;
}

public class UISprite : UIBasicSprite
{
	// A property, so that Instantiate copies it and the engine leaves it empty on scene objects.
	protected UIAtlas mAtlas { get; set; }
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get => mAtlas; set => mAtlas = value; }
	public string spriteName { get => mSpriteName; set => mSpriteName = value; }
	public bool isValid => GetAtlasSprite() != null;

	public UISpriteData GetAtlasSprite() => mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;

	public override Texture mainTexture => mAtlas != null ? mAtlas.texture : null;

	// A sliced sprite is at least as wide and high as its borders.
	public override int minWidth => type == Type.Sliced && GetAtlasSprite() is UISpriteData d ? Mathf.Max(2, d.borderLeft + d.borderRight) : 2;
	public override int minHeight => type == Type.Sliced && GetAtlasSprite() is UISpriteData d ? Mathf.Max(2, d.borderBottom + d.borderTop) : 2;

	/// <summary>Gives the widget the size of its sprite.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		var d = GetAtlasSprite();
		if (d != null && type == Type.Simple) SetDimensions(d.width, d.height);
	}
}

public class UITexture : UIBasicSprite
{
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	public Vector4 border;

	/// <summary>Gives the widget the size of the part of the texture it shows.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mainTexture != null) SetDimensions(Mathf.RoundToInt(mainTexture.width * uvRect.width), Mathf.RoundToInt(mainTexture.height * uvRect.height));
	}
}

[Serializable]
public class UISpriteData
{
	public string name;
	public int x, y, width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public int atlasId = -1;

	static Func<UIAtlas, int, Texture2D> sLoadTexture;
	static int sReloadCount;

	Texture2D mTexture;
	int mLoadedAt = -1;

	/// <summary>Sets what gives an atlas its texture (and may fill its sprite list) when the texture is first needed.</summary>
	public static void SetLoadTextureCallback(Func<UIAtlas, int, Texture2D> callback) { sLoadTexture = callback; }

	/// <summary>With true, every atlas loads its texture again the next time it is needed.</summary>
	public static void SetReloadAllInAppGameResource(bool reload)
	{
		if (reload) sReloadCount++;
	}

	public void DestroyTexture()
	{
		mTexture = null;
		mLoadedAt = -1;
	}

	internal Texture2D texture
	{
		get
		{
			if ((mTexture == null || mLoadedAt != sReloadCount) && sLoadTexture != null)
			{
				mTexture = sLoadTexture(this, atlasId);
				mLoadedAt = sReloadCount;
			}
			return mTexture;
		}
	}

	internal UISpriteData GetSprite(string name) => spriteList?.Find(s => s.name == name);
}
