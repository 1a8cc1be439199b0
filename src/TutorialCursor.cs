using UnityEngine;

/// <summary>
/// チュートリアルのカーソル: a pointer sprite that moves from one point to another over and over.
/// </summary>
public class TutorialCursor : MonoBehaviour
{
	private const string SPRITE_NAME = "tutorial_cursor";
	// seconds of one move
	private const float MOVE_TIME = 1f;

	private Vector2 from;
	private Vector2 to;
	private float time;

	public void SetCursor(Vector2 from, Vector2 to, UIAtlas atlas)
	{
		this.from = from;
		this.to = to;
		time = 0f;
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null)
		{
			sprite = gameObject.AddComponent<UISprite>();
		}
		sprite.atlas = atlas;
		sprite.spriteName = SPRITE_NAME;
		sprite.MakePixelPerfect();
		transform.localPosition = from;
	}

	private void Update()
	{
		time += Time.deltaTime;
		if (MOVE_TIME <= time)
		{
			time -= MOVE_TIME;
		}
		transform.localPosition = Vector2.Lerp(from, to, time / MOVE_TIME);
	}
}
