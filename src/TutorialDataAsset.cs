using UnityEngine;

/// <summary>
/// チュートリアルデータのアセットと、チュートリアルデータの種別
/// </summary>
public class TutorialDataAsset : MonoBehaviour
{
	/// <summary>
	/// TutorialData.category
	/// </summary>
	public enum Categorys
	{
		None = 0,
		StartEvent = 1,
		Wait = 2,
		TouchEvent = 3,
		FocusEvent = 4,
		Connect = 5,
		EndEvent = 6,
	}

	/// <summary>
	/// Which screen edge focusPosX and the cursor x are measured from.
	/// </summary>
	public enum FocusPivot
	{
		Center,
		Left,
		Right,
	}

	/// <summary>
	/// Where the navigation window appears.
	/// </summary>
	public enum TutorialNaviEntry
	{
		Top,
		Center,
		Bottom,
	}

	public enum FocusEmphasis
	{
		None,
		Flashing,
		Scaling,
	}

	public int tutorialId;

	// cursorPos: 0 up, 1 right, 2 down, 3 left of the target; the cursor moves toward it.
	private static readonly Vector2[] CURSOR_DIRECTION = { new Vector2(0f, -1f), new Vector2(-1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 0f) };
	private static readonly float[] CURSOR_ROTATION = { 0f, 90f, 180f, 270f };

	public static float CursorDirectionX(int cursorPos)
	{
		return CURSOR_DIRECTION[Mathf.Clamp(cursorPos, 0, CURSOR_DIRECTION.Length - 1)].x;
	}

	public static float CursorDirectionY(int cursorPos)
	{
		return CURSOR_DIRECTION[Mathf.Clamp(cursorPos, 0, CURSOR_DIRECTION.Length - 1)].y;
	}

	public static float CursorRotation(int cursorPos)
	{
		return CURSOR_ROTATION[Mathf.Clamp(cursorPos, 0, CURSOR_ROTATION.Length - 1)];
	}
}
