/*
 * Shows a rare gacha banner image on a UITexture. A cached banner id shows the cached texture at
 * its native size. Any other id shows a transparent 750x400 placeholder, because a freshly
 * allocated Color array holds only zero-alpha entries.
 */
using UnityEngine;

public class BannerRareGashaBase : MonoBehaviour
{
	public UITexture uiTexture;

	public ExternalData ed {
		get {
			return SingleObject<ExternalData>.instance;
		}
	}
	
	/// <summary>
	/// SceneManagerへのアクセス。
	/// </summary>
	public SceneManager sm
	{
		get {
			return SingleObject<SceneManager>.instance;
		}
	}
	
	/// <summary>
	/// UIControllerへのアクセス。
	/// </summary>
	public UIManager um
	{
		get {
			return SingleObject<UIManager>.instance;
		}
	}
	
	/// <summary>
	/// レアガシャ画像の表示.
	/// </summary>
	public void Initialize(uint _bannerId)
	{
		// Only the cache is checked for the id, so an uncached id always gets the placeholder.
		if ( ed.banners.IsCache(_bannerId) ) {
			Texture2D sprite = ed.banners[_bannerId];
			uiTexture.mainTexture = sprite;
			uiTexture.material = ResourceManager.CreateMaterial(sprite);
			uiTexture.width  = sprite.width;
			uiTexture.height = sprite.height;
		} else {
			//仮の表示サイズ
			Texture2D sprite = new Texture2D(750,400);
			
			//ガシャのバナー情報レイアウト情報取得できていないため、ひとまず無期にしておく
			// 透明テクスチャを割り当て
			// SetPixels でピクセルごとの色を指定する
			sprite.SetPixels(new Color[sprite.width * sprite.height]);
			sprite.Apply();//これをやらないと反映してくれない
			
			uiTexture.mainTexture = sprite;
			uiTexture.material = ResourceManager.CreateMaterialRGB(sprite);
			// These assignments leave the widget at its current width and height instead of the
			// placeholder's 750x400.
			uiTexture.width  = uiTexture.width;
			uiTexture.height = uiTexture.height;
		}
	}
}
