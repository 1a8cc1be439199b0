// Stands in for NGUI's tweens: UITweener runs with the frames (Update, Time.deltaTime) from `from` to `to` over
// `duration` after `delay`, then runs its onFinished delegates; TweenAlpha, TweenPosition, TweenScale and TweenColor
// apply the value to the widget or panel alpha, the local position, the local scale and the widget colour.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseOut }
	public enum Style { Once, PingPong }

	public Method method;
	public Style style;
	public AnimationCurve animationCurve;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	Direction mDirection = Direction.Forward;
	bool mStarted;
	float mDelayLeft;

	/// <summary>How far the tween has run, 0 to 1.</summary>
	public float tweenFactor { get => mFactor; set => mFactor = Mathf.Clamp01(value); }

	void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted) { mStarted = true; mDelayLeft = delay; }
		if (mDelayLeft > 0f) { mDelayLeft -= delta; return; }

		mFactor += (duration > 0f ? delta / duration : 1f) * (int)mDirection;
		if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = (Direction)(-(int)mDirection);
		}
		if (style == Style.Once && (mFactor >= 1f || mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		Sample(mFactor);
	}

	void Sample(float factor) => OnUpdate(method == Method.EaseOut ? Mathf.Sin(0.5f * Mathf.PI * factor) : factor);

	protected abstract void OnUpdate(float factor);

	public void PlayForward() => Play(true);
	public void PlayReverse() => Play(false);

	public void Play(bool forward = true)
	{
		mDirection = forward ? Direction.Forward : Direction.Reverse;
		enabled = true;
	}

	/// <summary>Back to the start of the current direction; the delay runs again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection == Direction.Reverse ? 1f : 0f;
		Sample(mFactor);
	}

	public void AddOnFinished(EventDelegate del) => onFinished.Add(del);
	public void AddOnFinished(EventDelegate.Callback callback) => onFinished.Add(new EventDelegate(callback));
	public void SetOnFinished(EventDelegate.Callback callback) => EventDelegate.Set(onFinished, callback);
	public void RemoveOnFinished(EventDelegate del) => onFinished.Remove(del);
	public void RemoveAllOnFinished() => onFinished.Clear();

	// Sets a tween of type T on go going from its current value over duration, keeping its onFinished delegates.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		var comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = Direction.Forward;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mAlpha = 1f;
	UIRect Target => GetComponents<UIRect>() is { Length: > 0 } r ? r[0] : null;

	/// <summary>The alpha of the widget or panel on this object.</summary>
	public float value
	{
		get => Target is UIRect r ? r.alpha : mAlpha;
		set { mAlpha = value; if (Target is UIRect r) r.alpha = value; }
	}

	public float alpha { get => value; set => this.value = value; }

	protected override void OnUpdate(float factor) => value = Mathf.Lerp(from, to, factor);

	/// <summary>Plays the fade again from its start.</summary>
	public void Restart()
	{
		ResetToBeginning();
		PlayForward();
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get => transform.localPosition; set => transform.localPosition = value; }

	protected override void OnUpdate(float factor) => value = from * (1f - factor) + to * factor;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		if (duration <= 0f) { comp.OnUpdate(1f); comp.enabled = false; }
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) => transform.localScale = from * (1f - factor) + to * factor;
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		var w = GetComponents<UIWidget>();
		if (w.Length > 0) w[0].color = Color.Lerp(from, to, factor);
	}
}
