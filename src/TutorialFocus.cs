using UnityEngine;

/// <summary>
/// チュートリアルのフォーカス枠: a frame sprite around the hole, made to flash or pulse for
/// emphasis.
/// </summary>
public class TutorialFocus : MonoBehaviour
{
	private const string SPRITE_NAME = "tutorial_focus";
	// 1 cycle of the emphasis a second
	private const float SPEED = Mathf.PI * 2f;

	private UISprite sprite;
	private float minAlpha = 1f;
	private Vector3 minScale = Vector3.one;

	/// <summary>
	/// The frame is the hole grown by offset on every side.
	/// </summary>
	public void SetFocus(Rect hole, UIAtlas atlas, float offset)
	{
		sprite = GetComponent<UISprite>();
		if (sprite == null)
		{
			sprite = gameObject.AddComponent<UISprite>();
		}
		sprite.atlas = atlas;
		sprite.spriteName = SPRITE_NAME;
		sprite.width = Mathf.RoundToInt(hole.width + offset * 2f);
		sprite.height = Mathf.RoundToInt(hole.height + offset * 2f);
	}

	/// <summary>
	/// Flashes between full and the given alpha.
	/// </summary>
	public void SetFocusAlpha(float alpha)
	{
		minAlpha = alpha;
	}

	/// <summary>
	/// Pulses between full size and the given scale.
	/// </summary>
	public void SetFocusScaling(float x, float y)
	{
		minScale = new Vector3(x, y, 1f);
	}

	private void Update()
	{
		float t = (Mathf.Sin(Time.time * SPEED) + 1f) * 0.5f;
		if (sprite != null && minAlpha < 1f)
		{
			sprite.alpha = Mathf.Lerp(minAlpha, 1f, t);
		}
		if (minScale != Vector3.one)
		{
			transform.localScale = Vector3.Lerp(minScale, Vector3.one, t);
		}
	}
}
