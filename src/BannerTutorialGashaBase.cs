/*
 * Shows a banner texture on a UITexture. A texture already in ExternalData's banner cache is
 * applied at its own size; otherwise a new 750x400 texture of default colors stands in. Both paths
 * build a fresh material through ResourceManager.CreateMaterialRGB.
 */
using UnityEngine;

public class BannerTutorialGashaBase : MonoBehaviour {

	public UITexture uiTexture;

	public ExternalData ed {
		get { return SingleObject<ExternalData>.instance; }
	}

	public SceneManager sm {
		get { return SingleObject<SceneManager>.instance; }
	}

	public UIManager um {
		get { return SingleObject<UIManager>.instance; }
	}

	public void Initialize(uint _bannerId){
		// IsCache is checked first, so the indexer is only read when the cache reports the id.
		bool isBanner = ed.banners.IsCache(_bannerId);

		// 既存のテクスチャがある場合は既存のテクスチャを設定する
		if(isBanner) {
			Texture2D texture = ed.banners[_bannerId];
			uiTexture.mainTexture = texture;
			uiTexture.material = ResourceManager.CreateMaterialRGB(texture);
			uiTexture.width  = texture.width;
			uiTexture.height = texture.height;
		} else {
			// 既存のテクスチャがないなら黒で埋める
			Texture2D texture = new Texture2D(750,400);
			Color[] color = new Color[texture.width * texture.height];
			texture.SetPixels(color);
			texture.Apply(); 
			uiTexture.mainTexture = texture;
			uiTexture.material = ResourceManager.CreateMaterialRGB(texture);
			uiTexture.width  = uiTexture.width;
			uiTexture.height = uiTexture.height;
		}
	}
}
