/*
 * Shows a boss boost banner: a sprite effect carrying a text label that fades in and out and
 * cycles through boost texts. BoostCheck creates the effect and label the first time a boost
 * appears and sets the fade target. Update, called each frame, unpauses the effect, advances the
 * fade, toggles the GameObject on visibility changes and advances the text each time the effect's
 * play time wraps. UpdateReset pauses the effect until the next Update.
 */
using System;
using UnityEngine;
using GameBattle;

public class BattleBoostManager : RoutineManagerBase
{
	private Func<SpriteEffectController> creater;
	private SpriteEffectController ef;
	private UILabel label;
	private bool lastEnabled;

	private GameUtility.CLerp blend = 0.5f;
	private BossBoostData boost;
	private float lastT;

	private bool view;

	public BattleBoostManager(){}

	public void Initialize()
	{ 
		this.blend.start = 0;
	}

	public void SetCreateEffect(Func<SpriteEffectController> creater)
	{ 
		this.creater = creater;
	}

	public void UpdateReset()
	{
		if (this.ef) { this.ef.Pause(true); }
	}

	public void Update()
	{
		if (!this.ef) return;
		this.ef.Pause(false);

		if (!this.label) return;

		if (!this.blend.isEnd) this.blend.time = 1f;
		float f = this.blend;
		bool isView = 0 < f;

		// XOR fires only on a change, so SetActive runs once per transition.
		if (this.lastEnabled ^ isView)
		{ 
			this.ef.cachedGameObject.SetActive(isView);
			this.lastEnabled = isView;
		}

		if (isView)
		{ 
			this.ef.mulColor = new Color(1f, 1f, 1f, f);

			//ブースト間の中間があるのだが文字を切り替えると切り替わる表示が見づらくなるので
			//文字を中間ではなくブースト切り替え時点で切り替わるように
			//リピートを挟んでいるのはブーストがない時でも一応文字が切り替わるように

			float et = this.ef.GetPlayTimeT();
			this.label.alpha = (f * GameUtility.EaseOctaRoundTrip(Mathf.Repeat(this.ef.GetPlayTimeT(), 1f)));

			// A smaller play time means playback wrapped, e.g. 0.95 then 0.02, so the text
			// advances once per loop.
			if (et < this.lastT)
			{
				this.boost.NextBoostText();
				this.label.text = this.boost.GetBoostText();
			}
			this.lastT = et;
		}
	}

	public void BoostCheck(BossBoostData boostData, bool view)
	{
		this.view = view;
		this.BoostCheck(boostData);
	}

	public void BoostCheck(BossBoostData boostData)
	{
		// Nothing is created until a boost first appears.
		if (!this.ef && !boostData.isBoost) return;
		if (!this.ef) this.ef = this.creater();

		if (!this.label)
		{
			this.label = this.ef.cachedGameObject.AddComponent<UILabel>();
			this.label.trueTypeFont = SingleObject<ExternalData>.instance.rm.GetLanguageFontType(UILabel.LanguageFontType.MainFont);
			this.label.effectStyle = UILabel.Effect.Outline8;
			this.label.effectColor = Color.black;
			this.label.effectDistance = new Vector2(2f, 2f);
			this.label.width = 750;
			this.label.height = 40;
			this.label.fontSize = 26;
			this.label.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			this.lastEnabled = false;
			// The effect starts hidden with lastEnabled false, so Update shows it once the blend
			// turns positive.
			this.ef.cachedGameObject.SetActive(false);
		}

		if (boostData.isBoost)
		{ 
			this.label.text = boostData.GetBoostText();
			// Without the view flag the fade target is 0, though the text is still updated.
			this.blend.next = (this.view ? 1f : 0f);
		}
		else
		{ 
			this.blend.next = 0f;
			this.view = false;
		}

		this.boost = boostData;
	}

	public void SetActive(bool enabled)
	{
		if (this.ef) { this.ef.SetActive(enabled); }
		if (this.label) { this.label.enabled = enabled; }
	}

	public void Destroy()
	{ }
}
