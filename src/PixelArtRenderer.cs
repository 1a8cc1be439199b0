/*
 * Blits the camera image through a material built from the "Unlit/UseRGBTexture" shader, passing
 * in a generated grey palette texture as _PaletteTex on every frame.
 */
using UnityEngine;

public class PixelArtRenderer : MonoBehaviour {

	[SerializeField]
	private Material material;

	[SerializeField]
	private Texture2D palette;

	void Start() {
		// Replaces any material assigned in the Inspector, so the serialized value is never used.
		this.material = new Material(Shader.Find("Unlit/UseRGBTexture"));
		BitSet(4);
	}

	public void BitSet(int shift) {
		if(palette) Destroy(palette);

		// Example: shift 4 gives max 16 and step 16. The texture is 17 pixels wide: greys 0, 16,
		// ..., 240, then white at index 16. For shift values above 8, step becomes 0 and every
		// entry is black.
		int max = 0x01 << shift;
		int step = 0x100 >> shift;

		this.palette = new Texture2D(max + 1, 1);
		this.palette.filterMode = FilterMode.Point;
		this.palette.wrapMode = TextureWrapMode.Clamp;
		for( int i = 0; i < max; i++ ) {
			byte c = (byte)( i * step );
			this.palette.SetPixel(i, 0, new Color32(c, c, c, 255));
		}

		this.palette.SetPixel(max, 0, Color.white);
		this.palette.Apply();
	}

	void OnRenderImage(RenderTexture source, RenderTexture distination) {
		this.material.SetTexture("_PaletteTex", this.palette);
		Graphics.Blit(source, distination, this.material);
	}

	void OnDestroy()
	{
		if( this.material ) Destroy(this.material);
		if( this.palette ) Destroy(this.palette);

		this.material = null;
		this.palette = null;
	}
}
