using System;
using UnityEngine;

/// <summary>
/// ユニットアイコンの読み込み: loads a unit icon into the UITexture and then calls back
/// </summary>
public class UnitIconLoader : MonoBehaviour
{
	public UITexture texture;

	public void LoadIconTexture(int imageId, Action loaded)
	{
		StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadUnitIconTextureCoroutine(imageId, false, icon =>
		{
			if (texture != null && icon != null)
			{
				texture.mainTexture = icon;
				texture.material = ResourceManager.CreateMaterial(icon);
			}
			if (loaded != null)
			{
				loaded();
			}
		}));
	}
}
