using System;
using UnityEngine;

/// <summary>
/// ストーリー用テクスチャ: one picture of a story, loaded on demand
/// </summary>
[Serializable]
public class LoadStoryDataTexture
{
	public string textureName = string.Empty;
	[NonSerialized] public Texture2D texture;
	[NonSerialized] public Material material;

	/// <summary>
	/// Bundle name of the texture list of a story, e.g. 3 gives "Story_00003.bytes".
	/// </summary>
	public static string GetAssetBinName(int id)
	{
		return string.Format("Story_{0:D5}.bytes", id);
	}

	/// <summary>
	/// Loads the picture unless it is loaded; callback may be null.
	/// </summary>
	public void CreateTexture(Action callback)
	{
		if (texture != null || string.IsNullOrEmpty(textureName))
		{
			if (callback != null) callback();
			return;
		}
		GlobalCoroutine.Go(SingleObject<AssetBundleResource.ABRManager>.instance.LoadStoryEditorTextureCoroutine(textureName, loaded =>
		{
			texture = loaded;
			material = loaded != null ? ResourceManager.CreateMaterial(loaded) : null;
			if (callback != null) callback();
		}));
	}

	public void Destroy()
	{
		if (material != null)
		{
			UnityEngine.Object.Destroy(material);
		}
		material = null;
		texture = null;
	}
}
