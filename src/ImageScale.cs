/*
 * Read-only scale factors for each image kind, plus one map field height.
 */
using UnityEngine;

public static class ImageScale
{
	public static readonly float cardImageScale = 0.75f;

	public static readonly float deformImageScale = 1f;
	
	public static readonly float effectImageScale = 1f;

	public static readonly float mapEffImageScale = 0.5f;

	/// <summary>
	/// Map objects are scaled per axis, here by half horizontally only.
	/// </summary>
	public static readonly float mapObjImageScaleX = 0.5f;
	public static readonly float mapObjImageScaleY = 1f;
	public static readonly int mapObjFieldHeight   = 1050;
}
