using UnityEngine;

/// <summary>
/// 切り替え表示するUI: a widget whose alpha, color, position and scale tweens are restarted
/// together and whose finish callbacks can be set.
/// </summary>
public class SwitchingUIBase : MonoBehaviour
{
	public UIWidget widget;
	public TweenAlpha tweenAlpha;
	public TweenColor tweenColor;
	public TweenPosition tweenPosition;
	public TweenScale tweenScale;

	public void SetOnFinishedAlpha(EventDelegate callback)
	{
		SetOnFinished(tweenAlpha, callback);
	}

	/// <summary>
	/// False when there is no position tween to call back.
	/// </summary>
	public bool SetOnFinishedPosition(EventDelegate callback)
	{
		return SetOnFinished(tweenPosition, callback);
	}

	public void SetOnFinishedScale(EventDelegate callback)
	{
		SetOnFinished(tweenScale, callback);
	}

	public void RestartTweenAlpha()
	{
		Restart(tweenAlpha);
	}

	public void RestartTweenColor()
	{
		Restart(tweenColor);
	}

	public void RestartTweenPosition()
	{
		Restart(tweenPosition);
	}

	public void RestartTweenScale()
	{
		Restart(tweenScale);
	}

	/// <summary>
	/// A null callback clears the tween's callbacks.
	/// </summary>
	private static bool SetOnFinished(UITweener tween, EventDelegate callback)
	{
		if (tween == null)
		{
			return false;
		}
		tween.onFinished.Clear();
		if (callback != null)
		{
			tween.onFinished.Add(callback);
		}
		return true;
	}

	private static void Restart(UITweener tween)
	{
		if (tween == null)
		{
			return;
		}
		tween.ResetToBeginning();
		tween.PlayForward();
	}
}
