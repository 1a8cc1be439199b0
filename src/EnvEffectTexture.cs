using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The picture of a map effect that MapLoader places: its texture, the part of it shown (uvRect)
/// and its flips. Nothing is drawn.
/// </summary>
public class EnvEffectTexture : Graphic
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	public bool flipX;
	public bool flipY;
}
