/*
 * Posterizes the camera image by passing per-channel levels to a material built lazily from the
 * assigned shader. With no shader, the image is left unprocessed.
 */
using UnityEngine;

namespace RetroShader
{
	[ExecuteInEditMode] [RequireComponent(typeof(Camera))]
	[AddComponentMenu("Image Effects/Custom/RetroPosterize")]
	public class RetroPosterize : MonoBehaviour
	{
		public Shader shader;

		public int red = 8;
		public int green = 8;
		public int blue = 8;

		private Material _material;

		///////////////////////

		private Material material {
			// The material is created on first use and marked DontSave, so it is never written
			// into the scene.
			get {
				if (_material == null && shader != null) {
					_material = new Material(shader);
					_material.hideFlags = HideFlags.DontSave;
				}
				return _material;
			}
		}

		 void Start ()
		{
			// Disables the component when the platform lacks image-effect support, so
			// OnRenderImage never runs.
			if (!SystemInfo.supportsImageEffects) {
				enabled = false;
				return;
			}
		}


		public void OnRenderImage (RenderTexture src, RenderTexture dest)
		{
			if (material) {
				material.SetInt("_Red", red);
				material.SetInt("_Green", green);
				material.SetInt("_Blue", blue);

				Graphics.Blit(src, dest, material);
			}
		}

	 	void OnDisable ()
		{
			// Unity's overloaded null check treats the destroyed material as null, so the getter
			// builds a new one after re-enabling.
			if (_material != null) {
				DestroyImmediate(_material);
			}
		}
	}
}
