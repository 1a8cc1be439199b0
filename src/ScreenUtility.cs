/*
 * Both methods store the requested frame rate in a static field and apply it to Unity's
 * Application.targetFrameRate.
 */
using UnityEngine;

/// <summary>
/// 画面品質とフレームレートの設定
/// </summary>
public static class ScreenUtility
{
	/// <summary>
	/// Stays at 60 until either setter runs.
	/// </summary>
	public static int targetFrameRate = 60;

	public static void SetLowQuality(int _frameRate)
	{
		targetFrameRate = _frameRate;
		Application.targetFrameRate = _frameRate;
	}

	public static void SetHighQuality(int _frameRate)
	{
		targetFrameRate = _frameRate;
		Application.targetFrameRate = _frameRate;
	}
}
