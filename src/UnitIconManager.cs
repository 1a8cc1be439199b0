using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニットアイコンの読み込み管理: icons are loaded on request and kept until DestoryTextures.
/// </summary>
public class UnitIconManager : SingleObject<UnitIconManager>
{
	public enum State
	{
		None,
		Loading,
		Loaded,
	}

	private Dictionary<int, State> states = new Dictionary<int, State>();
	private Dictionary<int, Texture2D> textures = new Dictionary<int, Texture2D>();

	public State GetState(int imageId)
	{
		State state;
		return states.TryGetValue(imageId, out state) ? state : State.None;
	}

	/// <summary>
	/// Starts loading the icon unless it is loading or loaded; a failed load goes back to None.
	/// </summary>
	public void LoadRequest(int imageId)
	{
		if (GetState(imageId) != State.None)
		{
			return;
		}
		states[imageId] = State.Loading;
		StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadUnitIconTextureCoroutine(imageId, true, icon =>
		{
			if (icon == null)
			{
				states.Remove(imageId);
				return;
			}
			textures[imageId] = icon;
			states[imageId] = State.Loaded;
		}));
	}

	public Texture2D GetTexture(int imageId)
	{
		Texture2D texture;
		return textures.TryGetValue(imageId, out texture) ? texture : null;
	}

	public void DestoryTextures()
	{
		textures.Clear();
		states.Clear();
	}
}
