/*
 * Connects UI buttons to RetroPixelize and RetroPosterize. It keeps one pixel count and one color
 * level, pushes them into the effects, and shows them on the labels. Each effect is skipped when
 * its reference is null.
 */
using UnityEngine;

namespace RetroShader
{
	public class RetroShaderManager : MonoBehaviour
	{
		public RetroPixelize pixelize;
		public RetroPosterize posterize;

		public UILabel pixelLabel;
		public UILabel colorLabel;

		/// <summary>
		/// The same value drives both horizontal and vertical resolution, so the pixelized image is
		/// always square in texels.
		/// </summary>
		private int pixel = 384;
		private int color = 4;

		///////////////////////

		void Start() {
			if (pixelize != null) {
				pixelize.horizontalPixels = pixel;
				pixelize.verticalPixels = pixel;
				pixelLabel.text = pixel.ToString();
			}
			if (posterize != null) {
				posterize.red = color;
				posterize.green = color;
				posterize.blue = color;
				colorLabel.text = color.ToString();
			}
		}

		public void OnClickDecPixelizeButton() {
			if (pixelize != null) {
				// Subtracting 8 and masking with -8 rounds down to a multiple of 8, e.g. 384
				// becomes 376. From 8 or 1 the result is 0 or -8, which the clamp raises to 1.
				// Pressing Inc from 1 then gives (1+8)&-8 = 8.
				pixel = Mathf.Clamp(pixel = (pixel-8) & (-8), 1, 1024);
				pixelize.horizontalPixels = pixel;
				pixelize.verticalPixels = pixel;
				pixelLabel.text = pixel.ToString();
			}
		}

		public void OnClickIncPixelizeButton() {
			if (pixelize != null) {
				pixel = Mathf.Clamp(pixel = (pixel+8) & (-8), 1, 1024);
				pixelize.horizontalPixels = pixel;
				pixelize.verticalPixels = pixel;
				pixelLabel.text = pixel.ToString();
			}
		}

		public void OnClickDecPosterizeButton() {
			if (posterize != null) {
				// The level moves by one within 0 to 16 and is applied equally to red, green and
				// blue.
				color = Mathf.Clamp(color = color-1, 0, 16);
				posterize.red = color;
				posterize.green = color;
				posterize.blue = color;
				colorLabel.text = color.ToString();
			}
		}

		public void OnClickIncPosterizeButton() {
			if (posterize != null) {
				color = Mathf.Clamp(color = color+1, 0, 16);
				posterize.red = color;
				posterize.green = color;
				posterize.blue = color;
				colorLabel.text = color.ToString();
			}
		}
	}
}
