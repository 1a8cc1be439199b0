/*
 * Moves one cloud leftward across a band in an endless loop, at a random height and scale on each
 * pass. SetCloud randomizes the first pass and starts it at a random tweenFactor so clouds are
 * spread out. The finished callback re-rolls height and scale and restarts the tween; the duration
 * is drawn once and kept for every pass.
 */
using UnityEngine;

public class HomeCloud : MonoBehaviour
{
	public TweenPosition tweenPosition;

	// ============================================================================
	// Unity events
	// ============================================================================

	protected void Awake()
	{
	}

	private void Start()
	{
	}

	protected void Update()
	{
	}

	// ============================================================================
	// Public/Protected methods
	// ============================================================================

	public void SetCloud(float width, float height, float minDuration, float maxDuration, float minScale, float maxScale)
	{
		float halfWidth = width * 0.5f;
		float halfHeight = height * 0.5f;

		// For width 1000 and height 400, x runs from 500 to -500 and y falls between -200 and 200.
		float y = UnityEngine.Random.Range(-halfHeight, halfHeight);
		float s = UnityEngine.Random.Range(minScale, maxScale);

		tweenPosition.from = new Vector3(halfWidth, y, 0.0f);
		tweenPosition.to = new Vector3(-halfWidth, y, 0.0f);
		tweenPosition.duration = UnityEngine.Random.Range(minDuration, maxDuration);
		tweenPosition.tweenFactor = UnityEngine.Random.Range(0f, 1f);
		transform.localScale = new Vector3(s, s, 1.0f);
		
		tweenPosition.SetOnFinished(() => {
			float y_ = UnityEngine.Random.Range(-halfHeight, halfHeight);
			float s_ = UnityEngine.Random.Range(minScale, maxScale);
			transform.localScale = new Vector3(s_, s_, 1.0f);
			tweenPosition.from = new Vector3(halfWidth, y_, 0.0f);
			tweenPosition.to   = new Vector3(-halfWidth, y_, 0.0f);
			// The tween is reset to its start before playing again; otherwise the finished tween
			// would resume from its end position.
			tweenPosition.ResetToBeginning();
			tweenPosition.PlayForward();
		});
	}
}
