/*
 * Shows a unit thumbnail cut from a shared atlas. Initialize requests the thumbnail load and
 * resets the color to white. When the load callback runs, it sets the UV rect from the atlas
 * combiner and raises the depth to 15.
 */
using UnityEngine;

/// <summary>
/// サムネイル
/// </summary>
public class UnitThumbnailBase : MonoBehaviour
{
	// =====定数・定義=====
	const int	ICON_DEPTH = 15;

	// =====パブリック=====
	public UITexture	texture;

	// =====プロパティ=====
	public ExternalData ed {
		get {
			return SingleObject<ExternalData>.instance;
		}
	}

	// =====ライフサイクル=====
	public void Initialize (uint _imageId)
	{
		// リサイズ時ののUV調整に必要なので先にUVを設定しておく
		SetUV (_imageId);
		// カラーの設定
		SetColor (Color.white);
	}

	// 色を初期化するのに使う
	public void SetColor (Color _color)
	{
		texture.color = _color;
	}

	// Material設定
	private void SetMaterial (uint _imageId)
	{
		texture.material = ed.rm.thumbnailTextureCombiner.GetMaterial (_imageId);
	}

	// UV設定
	private void SetUV (uint _imageId)
	{
		if (!texture) {
			return;
		}

		texture.enabled = (_imageId >= 0);

		// Id 0 returns here with the texture enabled and no region loaded.
		if (_imageId < 1) {
			return ;
		}

		// サムネイルアトラスから画像を取得
		var manager = SingleObject<AssetBundleResource.ABRManager> .instance;
		// The UV width and height are the thumbnail size times the atlas's inverse dimensions,
		// which is the fraction of the atlas one thumbnail covers.
		manager.LoadUnitThumbnailTexture ((int)_imageId, delegate(System.Collections.Generic.Dictionary<string, Texture2D> textures) {
			// UV取得
			Vector2 uv = ed.rm.thumbnailTextureCombiner.GetUV (_imageId);
			int thumbnailContentsWidth = ed.rm.thumbnailTextureCombiner.contentsWidth;
			float atlasInvWidth = ed.rm.thumbnailTextureCombiner.atlasInvWidth;
			float atlasInvHeight = ed.rm.thumbnailTextureCombiner.atlasInvHeight;
			texture.uvRect = new Rect (uv.x, uv.y, 
				thumbnailContentsWidth * atlasInvWidth, thumbnailContentsWidth * atlasInvHeight);
			
			// depthを調節する（最前面に）
			texture.depth = ICON_DEPTH;
		});
	}
}
