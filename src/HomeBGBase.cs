/*
 * Puts a texture on the home background UITexture, builds a material for it through
 * ResourceManager, and sets a fixed size.
 */
using UnityEngine;

public class HomeBGBase : MonoBehaviour
{
	public UITexture	homeBGTexture;

	// InstanceのExternalData
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	/// <summary>
	/// Initialize the specified texture.
	/// </summary>
	/// <param name="_textrue">Texture.</param>
	public void Initialize(Texture2D _textrue)
	{
		homeBGTexture.mainTexture = _textrue;
		homeBGTexture.material = ResourceManager.CreateMaterial(_textrue);
		// The size is fixed at 750x1334 whatever the texture's own dimensions are.
		homeBGTexture.width	= 750;
		homeBGTexture.height	= 1334;
	}
}
