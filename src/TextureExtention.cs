/*
 * Converts a pixel rectangle into a normalized uvRect for a UITexture, scaled by
 * ImageScale.cardImageScale.
 */
using UnityEngine;

/// <summary>
/// UITextureのuvRect操作の拡張
/// </summary>
public class TextureExtention : MonoBehaviour {

	/// <summary>
	/// 指定したuvRectを与える。但し、スケールによってサイズを可変させる。
	/// </summary>
	/// <param name="_rect"></param>
	public static void SetPlateUV( UITexture texture, Rect _rect )
	{
		Texture tempTex = texture.mainTexture as Texture;

		// Each pixel value is divided by the texture size and then multiplied by the scale. For
		// example, x=128 on a 512-wide texture with scale 1 gives 0.25. mainTexture must be set,
		// or tempTex is null.
		texture.uvRect = new Rect(
			_rect.x		/ tempTex.width	* ImageScale.cardImageScale ,
			_rect.y		/ tempTex.height	* ImageScale.cardImageScale ,
			_rect.width	/ tempTex.width	* ImageScale.cardImageScale ,
			_rect.height	/ tempTex.height	* ImageScale.cardImageScale );
	}
}
