using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 文字画像: shows the string texture named fileName (the language's StringTextures) on the
/// UITexture beside it; TextureCommon's counterpart for textures named by text.
/// </summary>
public class TextureString : MonoBehaviour
{
	// 表示する画像のファイル名
	public string fileName = string.Empty;
	// 再生成時のために記憶
	[HideInInspector] public int renderQueue;

	// Every live TextureString, for UnusedFreeTexture.
	private static HashSet<TextureString> instances = new HashSet<TextureString>();

	private UITexture texture;
	// 前回に読み込んだファイル名 重複読込の抑制
	private string lastFileName = string.Empty;

	private Transform _cachedTransform;
	private GameObject _cachedGameObject;

	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
			{
				_cachedTransform = base.transform;
			}
			return _cachedTransform;
		}
	}

	public GameObject cachedGameObject
	{
		get
		{
			if (_cachedGameObject == null)
			{
				_cachedGameObject = base.gameObject;
			}
			return _cachedGameObject;
		}
	}

	private UITexture uiTexture
	{
		get
		{
			if (texture == null)
			{
				texture = GetComponent<UITexture>();
			}
			return texture;
		}
	}

	public Color color
	{
		get { return uiTexture ? uiTexture.color : Color.clear; }
		set { if (uiTexture) uiTexture.color = value; }
	}

	public UIWidget.Pivot pivot
	{
		get { return uiTexture ? uiTexture.pivot : UIWidget.Pivot.Center; }
		set { if (uiTexture) uiTexture.pivot = value; }
	}

	public void Awake()
	{
		instances.Add(this);
	}

	public void OnDestroy()
	{
		ResetTexture();
		instances.Remove(this);
	}

	/// <summary>
	/// Loads the texture named fileName unless it is shown already.
	/// </summary>
	public void SetTexture(ResourceManager.ShaderFormat format = ResourceManager.ShaderFormat.RGBA)
	{
		if (string.IsNullOrEmpty(fileName) || uiTexture == null)
		{
			return;
		}
		if (uiTexture.material != null && lastFileName == fileName)
		{
			return;
		}
		ResetTexture();
		string loadName = fileName;
		GlobalCoroutine.Go(SingleObject<AssetBundleResource.ABRManager>.instance.LoadStringTextureCoroutine(loadName, delegate(Texture2D target)
		{
			if (target == null || uiTexture == null)
			{
				return;
			}
			uiTexture.mainTexture = target;
			uiTexture.material = ResourceManager.CreateMaterial(target, format);
			if (0 < renderQueue) uiTexture.material.renderQueue = renderQueue;
			uiTexture.width = target.width;
			uiTexture.height = target.height;
			lastFileName = loadName;
		}));
	}

	public void ResetTexture()
	{
		if (texture != null && texture.material != null)
		{
			// リソース・マネージャが使い回ししているテクスチャは残し、マテリアルだけ破棄する。
			DestroyImmediate(texture.material);
			texture.material = null;
		}
		lastFileName = string.Empty;
	}

	/// <summary>
	/// Lets go of the textures of every TextureString that is not shown.
	/// </summary>
	public static void UnusedFreeTexture()
	{
		instances.RemoveWhere(t => t == null);
		foreach (TextureString textureString in instances)
		{
			if (!textureString.cachedGameObject.activeInHierarchy)
			{
				textureString.ResetTexture();
			}
		}
	}
}
