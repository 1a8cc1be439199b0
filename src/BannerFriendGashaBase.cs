/*
 * Displays a gacha banner on a UITexture. A banner id already in the external data cache is shown
 * at the texture's own pixel size. Any other id gets a 750x400 placeholder texture whose pixels
 * are all default Color values, which are fully transparent.
 */
using UnityEngine;

public class BannerFriendGashaBase : MonoBehaviour
{
	public UITexture uiTexture;

	public ExternalData ed {
		get {
			return SingleObject<ExternalData>.instance;
		}
	}
	
	/// <summary>
	/// SceneManager
	/// </summary>
	public SceneManager sm
	{
		get {
			return SingleObject<SceneManager>.instance;
		}
	}
	
	/// <summary>
	/// UIManager.
	/// </summary>
	public UIManager um
	{
		get {
			return SingleObject<UIManager>.instance;
		}
	}
	
	/// <summary>
	/// ガシャバナーのロード.
	/// </summary>
	/// <param name="_bannerId">Banner identifier.</param>
	public void Initialize(uint _bannerId)
	{
		// Only the cache is consulted here, so an uncached id goes straight to the placeholder
		// branch.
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
			// Width and height are set to their current values, so the widget keeps its existing
			// size rather than taking the placeholder's 750x400.
			uiTexture.width  = uiTexture.width;
			uiTexture.height = uiTexture.height;
		}
	}
}
