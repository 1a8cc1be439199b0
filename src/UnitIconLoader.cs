using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ユニットアイコンの読み込み: loads a unit icon into the UITexture and then calls back. An icon filled while it is
/// hidden (a list's row filled before it shows, the league matching's hidden places) loads when it shows, as the
/// stage banners' loader does; one destroyed before its load ends (a list rebuilt) is not called back.
/// </summary>
public class UnitIconLoader : MonoBehaviour
{
	public UITexture texture;

	IEnumerator waiting;

	public void LoadIconTexture(int imageId, Action loaded)
	{
		waiting = SingleObject<AssetBundleResource.ABRManager>.instance.LoadUnitIconTextureCoroutine(imageId, false, icon =>
		{
			if (!this)
			{
				return;
			}
			if (texture != null && icon != null)
			{
				texture.mainTexture = icon;
				texture.material = ResourceManager.CreateMaterial(icon);
			}
			if (loaded != null)
			{
				loaded();
			}
		});
		OnEnable();
	}

	void OnEnable()
	{
		if (waiting == null || !gameObject.activeInHierarchy) return;
		StartCoroutine(waiting);
		waiting = null;
	}
}
