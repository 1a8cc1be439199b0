using System;
using UnityEngine;

/// <summary>
/// One icon on the league speed gauge: the face of a unit or item, moved along the track by
/// SetSide. Finish plays the arrival effect and the goal sound; a bound unit is greyed.
/// </summary>
public class BattleSpeedIcon : MonoBehaviour
{
	/// <summary>
	/// What an icon shows: the widget whose look it copies.
	/// </summary>
	public interface IconAccessor
	{
		UIWidget getIcon { get; }
	}

	public enum EffectType
	{
		None,
		Bind,
		Finish,
	}

	/// <summary>
	/// Time of the last goal sound; icons reaching the goal on the same frame play it once.
	/// </summary>
	private static float goalSETime = -1f;

	public UITexture iconTexture;
	public UISprite iconSprite;
	public UILabel numberLabel;

	[NonSerialized]
	public int startingRenderQueue;

	private string goalSE;
	private Func<BattleSpeedIcon, SpriteEffectController> arrivalCall;
	private Func<BattleSpeedIcon, SpriteEffectController> exCall;
	private EffectType effectType = EffectType.None;
	private Vector3 baseScale = Vector3.one;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if (!_cachedTransform) _cachedTransform = transform; return _cachedTransform; } }

	public static void Reset()
	{
		goalSETime = -1f;
	}

	public void Initialize()
	{
		baseScale = cachedTransform.localScale;
		effectType = EffectType.None;
	}

	public void SetSE(string se)
	{
		goalSE = se;
	}

	public void SetArrivalCallBack(Func<BattleSpeedIcon, SpriteEffectController> callback)
	{
		arrivalCall = callback;
	}

	public void SetExCallBack(Func<BattleSpeedIcon, SpriteEffectController> callback)
	{
		exCall = callback;
	}

	/// <summary>
	/// Copies the face of the unit or item; a player number above 0 is shown beside it.
	/// </summary>
	public void SetIcon(IconAccessor accessor, int playerNumber)
	{
		UIWidget icon = accessor != null ? accessor.getIcon : null;
		UITexture texture = icon as UITexture;
		UISprite sprite = icon as UISprite;
		if (iconTexture && texture)
		{
			iconTexture.mainTexture = texture.mainTexture;
		}
		if (iconSprite && sprite)
		{
			iconSprite.atlas = sprite.atlas;
			iconSprite.spriteName = sprite.spriteName;
		}
		if (numberLabel)
		{
			numberLabel.text = 0 < playerNumber ? playerNumber.ToString() : string.Empty;
		}
	}

	/// <summary>
	/// side runs from -0.5 (start) to 0.5 (goal) of a track iconWidth long, shifted by offset.
	/// </summary>
	public void SetSide(float side, float iconWidth, float offset)
	{
		Vector3 position = cachedTransform.localPosition;
		position.x = side * iconWidth + offset;
		cachedTransform.localPosition = position;
	}

	public void SetEffect(EffectType type)
	{
		if (effectType == type)
		{
			return;
		}
		effectType = type;
		Color color = type == EffectType.Bind ? Color.gray : Color.white;
		if (iconTexture) iconTexture.color = color;
		if (iconSprite) iconSprite.color = color;
		if (type == EffectType.Finish)
		{
			PlayCall(arrivalCall);
		}
	}

	/// <summary>
	/// An item icon comes onto the gauge, with its special effect when it has one.
	/// </summary>
	public void WakeUp()
	{
		effectType = EffectType.None;
		PlayCall(exCall);
	}

	public void PlayGoalSE()
	{
		if (string.IsNullOrEmpty(goalSE) || goalSETime == Time.time)
		{
			return;
		}
		goalSETime = Time.time;
		SingleObject<AudioManager>.instance.SEPlay(goalSE, SingleObject<ExternalData>.instance.getSEVolume);
	}

	public void SetLocalScale(float scale)
	{
		cachedTransform.localScale = baseScale * scale;
	}

	public void ResetLocalScale()
	{
		cachedTransform.localScale = baseScale;
	}

	private void PlayCall(Func<BattleSpeedIcon, SpriteEffectController> call)
	{
		SpriteEffectController effect = call != null ? call(this) : null;
		if (effect)
		{
			effect.SetPlayEndDestroy(true);
			effect.PlayEffect();
		}
	}
}
