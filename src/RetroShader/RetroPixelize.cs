/*
 * Lowers the rendered resolution by blitting the camera image into a small point-filtered
 * temporary texture and then stretching it back over the output.
 */
using UnityEngine;

namespace RetroShader
{
	[ExecuteInEditMode] [RequireComponent(typeof(Camera))]
	[AddComponentMenu("Image Effects/Custom/RetroPixelize")]
	public class RetroPixelize : MonoBehaviour
	{
		public int horizontalPixels = 256;
		public int verticalPixels = 256;

		///////////////////////

		void Start() {}

		///////////////////////

		public void OnRenderImage(RenderTexture src, RenderTexture dest) {
			// 解像度制限
			horizontalPixels = Mathf.Clamp(horizontalPixels, 1, 2048);
			verticalPixels = Mathf.Clamp(verticalPixels, 1, 2048);

			// 一時RenderTextureにRendering
			RenderTexture render_tex = RenderTexture.GetTemporary(horizontalPixels, verticalPixels);
			// Point filtering keeps each low-resolution texel a hard-edged block when it is
			// stretched back to full size.
			render_tex.filterMode = FilterMode.Point;
			Graphics.Blit(src, render_tex);

			// 一時RenderTextureを出力用RenderTextureにコピー
			Graphics.Blit(render_tex, dest);
			RenderTexture.ReleaseTemporary(render_tex);
		}

	}
}
