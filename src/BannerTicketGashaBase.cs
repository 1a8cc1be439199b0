/*
 * Binds a ticket gacha banner to a UITexture. A cached banner id uses the cached texture and its
 * size. Any other id uses a blank 750x400 texture filled with default, fully transparent colors.
 */
using UnityEngine;

public class BannerTicketGashaBase : MonoBehaviour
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

	public void Initialize(uint _bannerId)
	{
		// Only the banner cache is looked up here, so a missing id falls back to the placeholder.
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
			uiTexture.width  = uiTexture.width;
			// Width and height are reassigned unchanged, so the widget keeps the size it already
			// had.
			uiTexture.height = uiTexture.height;
		}
	}
}
