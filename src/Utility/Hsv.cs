using UnityEngine;

namespace Utility
{
	/// <summary>
	/// HSV color.
	/// </summary>
	public static class HsvExtensions
	{
		/// <summary>
		/// Converts to an HSV.
		/// </summary>
		/// <returns>HSV.</returns>
		public static Hsv ToHsv(this Color c) {
			return new Hsv(c);
		}
	}
	
	/// <summary>
	/// H, S and V all lie in 0..1. H is a fraction of a full turn, so 1/3 is green.
	/// </summary>
	public class Hsv
	{
		/// <summary>
		/// The H value in HSV.
		/// </summary>
		public float H;

		/// <summary>
		/// The S value in HSV.
		/// </summary>
		public float S;

		/// <summary>
		/// The V value in HSV.
		/// </summary>
		public float V;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Hsv"/> class with 3 float values.
		/// All values must be in the range of 0 and 1.
		/// </summary>
		/// <param name="h">The H value of HSV.</param>
		/// <param name="s">The S value of HSV.</param>
		/// <param name="v">The V value of HSV.</param>
		public Hsv(float h, float s, float v) {
			this.H = h;
			this.S = s;
			this.V = v;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Hsv"/> class with a Unity <see cref="UnityEngine.Color"/> value.
		/// </summary>
		/// <param name="c">The <see cref="UnityEngine.Color"/> value.</param>
		public Hsv(Color c) {
			float max = Max(c.r, c.g, c.b);
			float min = Min(c.r, c.g, c.b);
			float diff = max - min;
			
			// Greys, black and white have no hue and get H = 0.
			if (diff == 0f) {
				this.H = 0f;
			} else if (c.g == max) {
				// Example: pure green (0, 1, 0) gives max 1 and diff 1, so H = 0 + 1/3.
				this.H = (c.b - c.r) / (diff * 6f) + 0.333333343f;
			} else if (c.b == max) {
				this.H = (c.r - c.g) / (diff * 6f) + 0.6666667f;
			} else if (c.g < c.b) {
				this.H = (c.g - c.b) / (diff * 6f) + 1f;
			} else {
				this.H = (c.g - c.b) / (diff * 6f);
			}
			
			// Black has no saturation, and this also avoids dividing by zero.
			if (max == 0f) {
				this.S = 0f;
			} else {
				this.S = diff / max;
			}
			
			this.V = max;
		}
		
		/// <summary>
		/// Converts a Unity <see cref="UnityEngine.Color"/> to an HSV value.
		/// </summary>
		/// <returns>An instance of <see cref="Hsv"/> class converted from a Unity <see cref="UnityEngine.Color"/> value.</returns>
		/// <param name="c">An instance of <see cref="UnityEngine.Color"/> to be converted.</param>
		public static Hsv FromColor(Color c) {
			return new Hsv(c);
		}
		
		/// <summary>
		/// Converts an HSV value to a Unity <see cref="UnityEngine.Color"/>.
		/// All values must be in the range of 0 and 1.
		/// </summary>
		/// <returns>A Unity <see cref="UnityEngine.Color"/> converted from an HSV value.</returns>
		/// <param name="h">The H value of HSV.</param>
		/// <param name="s">The S value of HSV.</param>
		/// <param name="v">The V value of HSV.</param>
		public static Color ToColor(float h, float s, float v) {
			return new Hsv(h, s, v).ToColor();
		}
		
		private static float Max(float a, float b, float c) {
			return Mathf.Max(Mathf.Max(a, b), c);
		}
		
		private static float Min(float a, float b, float c) {
			return Mathf.Min(Mathf.Min(a, b), c);
		}
		
		/// <summary>
		/// Converts this HSV value to a Unity <see cref="UnityEngine.Color"/>.
		/// All values will be clamped to the range of 0 and 1.
		/// </summary>
		/// <returns>The Unity <see cref="UnityEngine.Color"/> converted from this HSV value.</returns>
		public Color ToColor() {
			// Clamps the fields in place, so this instance keeps the clamped values after the
			// call.
			if (this.H < 0f) {
				this.H = 0f;
			} else if (1f < this.H) {
				this.H = 1f;
			}
			
			if (this.S < 0f) {
				this.S = 0f;
			} else if (1f < this.S) {
				this.S = 1f;
			}
			
			if (this.V < 0f) {
				this.V = 0f;
			} else if (1f < this.V) {
				this.V = 1f;
			}
			
			float a = 0f;
			float b = 0f;
			float c = 0f;
			// hi is the hue sector 0..5. H = 1 gives 6, which falls to default with f = 0, so it
			// comes out red like H = 0.
			int hi = Mathf.FloorToInt(this.H * 6f);
			float f = (this.H * 6f) - (float)hi;
			switch (hi) {
			case 0:
			default:
				a = 1f;
				b = f;
				c = 0f;
				break;
				
			case 1:
				a = 1f - f;
				b = 1f;
				c = 0f;
				break;
				
			case 2:
				a = 0f;
				b = 1f;
				c = f;
				break;
				
			case 3:
				a = 0f;
				b = 1f - f;
				c = 1f;
				break;
				
			case 4:
				a = f;
				b = 0f;
				c = 1f;
				break;
				
			case 5:
				a = 1f;
				b = 0f;
				c = 1f - f;
				break;
			}
			
			// Example: H 0.5, S 1, V 1 gives hi 3 and f 0, so a, b, c = 0, 1, 1: cyan.
			float x = 1f - this.S;
			float r = Mathf.Clamp((x + a * this.S) * this.V, 0f, 1f);
			float g = Mathf.Clamp((x + b * this.S) * this.V, 0f, 1f);
			float d = Mathf.Clamp((x + c * this.S) * this.V, 0f, 1f);
			
			// Alpha is 1. ToAlphaColor sets another value.
			return new Color(r, g, d);
		}
		
		/// <summary>
		/// Converts this HSV value to a Unity <see cref="UnityEngine.Color"/>.
		/// The alpha value will be equal to the given alpha.
		/// All values will be clamped to the range of 0 and 1.
		/// </summary>
		/// <returns>The Unity <see cref="UnityEngine.Color"/> converted from this HSV value.</returns>
		/// <param name="alpha">Alpha</param>
		public Color ToAlphaColor(float alpha) {
			Color c = this.ToColor();
			c.a = alpha;
			return c;
		}
	}
}
