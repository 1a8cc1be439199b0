/*
 * Plays the end-of-battle result animation for a two-team match and keeps each team's HUD widgets
 * pinned to bones of that animation. Start picks a draw, victory or defeat effect from the result
 * code, hooks each team's sprites and labels to the effect, and moves the phase from StandBy to
 * Update. Update is meant to run every frame: in Update it drives the widgets until the effect
 * stops, then a non-draw result replays its loop label and waits in Touch for a touch release. End
 * calls the end callback once and parks in Exit. SetTeamA and SetTeamB and the effect and label
 * callbacks must be set before Start.
 */
using System;
using UnityEngine;

public class BattleVSResultManager : RoutineManagerBase
{
	public enum ResultPhase
	{
		StandBy,
		Update,
		End,
		Touch,
		Exit
	}

	/// <summary>
	/// Defaults to StandBy. Nothing in this class moves it back, so Start only takes effect while
	/// Start has not yet reached its phase change.
	/// </summary>
	private BattleVSResultManager.ResultPhase phase;

	private GameManager.ResultCode resultCode;

	private BattleRemain aRemain;

	private BattleRemain bRemain;

	private BattleVSResultManager.IAttach aTeam;

	private BattleVSResultManager.IAttach bTeam;

	private SpriteEffectController effect;

	/// <summary>
	/// Start calls these three factories without a null check, so the one matching the result must
	/// be registered first.
	/// </summary>
	private Func<SpriteEffectController> victoryEffect;

	private Func<SpriteEffectController> defeatEffect;

	private Func<SpriteEffectController> drawEffect;

	private Action endCall;

	/// <summary>
	/// Called with false for team A and true for team B. Both label callbacks are used only for the
	/// draw layout.
	/// </summary>
	private Func<bool, UILabel> unitNameLabel;

	private Func<bool, UILabel> scoreLabel;

	/// <summary>
	/// The strings are bone labels in the draw effect that team A's remain plate, name and life
	/// widgets follow.
	/// </summary>
	private BattleVSResultManager.DrawAttach aDraw = new BattleVSResultManager.DrawAttach("remainA", "nameA", "lifeA");

	private BattleVSResultManager.DrawAttach bDraw = new BattleVSResultManager.DrawAttach("remainB", "nameB", "lifeB");

	/// <summary>
	/// The base name becomes per-slot bone labels such as "remainA1" and "remainA2" in
	/// ResultAttach.Attach.
	/// </summary>
	private BattleVSResultManager.ResultAttach aResult = new BattleVSResultManager.ResultAttach("remainA");

	private BattleVSResultManager.ResultAttach bResult = new BattleVSResultManager.ResultAttach("remainB");

	/// <summary>
	/// Start sets this to "start" for a victory and "end" for a defeat. Update replays it looping
	/// once the first playback ends.
	/// </summary>
	private string loopLabel = string.Empty;

	public void Initialize()
	{
	}

	public void SetCreateVictoryEffectCallBack(Func<SpriteEffectController> callback)
	{
		this.victoryEffect = callback;
	}

	public void SetCreateDefeatEffectCallBack(Func<SpriteEffectController> callback)
	{
		this.defeatEffect = callback;
	}

	public void SetCreateDrawEffectCallBack(Func<SpriteEffectController> callback)
	{
		this.drawEffect = callback;
	}

	public void SetEndCallBack(Action callback)
	{
		this.endCall = callback;
	}

	public void SetCreateResultUnitNameLabel(Func<bool, UILabel> callback)
	{
		this.unitNameLabel = callback;
	}

	public void SetCreateResultScoreLabel(Func<bool, UILabel> callback)
	{
		this.scoreLabel = callback;
	}

	public void Update()
	{
		switch (this.phase)
		{
		case BattleVSResultManager.ResultPhase.StandBy:
			break;
		case BattleVSResultManager.ResultPhase.Update:
			// Widgets follow their bones only during this phase. In Touch, End and Exit they keep
			// their last position and alpha.
			this.aTeam.Update();
			this.bTeam.Update();
			if (!this.effect.isPlay())
			{
				// A draw goes straight to End. A victory or defeat first loops its label and waits
				// for a touch.
				if (GameManager.IsResultMatch(this.resultCode, GameManager.ResultCode.Draw))
				{
					this.phase = BattleVSResultManager.ResultPhase.End;
				}
				else
				{
					this.effect.PlayEffect(this.loopLabel, string.Empty, true, false);
					this.phase = BattleVSResultManager.ResultPhase.Touch;
				}
			}
			break;
		case BattleVSResultManager.ResultPhase.Touch:
			{
				InputManager getInstance = InputManager.getInstance;
				// A missing InputManager counts as a release, so the result cannot stall in Touch.
				if (!getInstance || getInstance.Action == InputManager.TouchAction.End)
				{
					this.phase = BattleVSResultManager.ResultPhase.End;
				}
				break;
			}
		case BattleVSResultManager.ResultPhase.End:
			// Stays in End until an end callback is set. Moving to Exit afterwards makes the
			// callback fire only once.
			if (this.endCall != null)
			{
				this.endCall();
				this.phase = BattleVSResultManager.ResultPhase.Exit;
			}
			break;
		}
	}

	public bool IsUpdate()
	{
		// Stays true through End and Exit as well, not only while the animation runs.
		return this.phase != BattleVSResultManager.ResultPhase.StandBy;
	}

	public void SetTeamA(BattleRemain remain)
	{
		this.aRemain = remain;
		this.aRemain.plateEnabled = false;
	}

	public void SetTeamB(BattleRemain remain)
	{
		this.bRemain = remain;
		this.bRemain.plateEnabled = false;
	}

	private void SetResource(BattleVSResultManager.DrawAttach node, UISprite remain, UILabel name, UILabel life, UIWidget.Pivot pivot)
	{
		name.pivot = pivot;
		life.pivot = pivot;
		// A Left pivot gives a blue life label and a +30 offset for the remain sprite. Any other
		// pivot gives red and -30.
		life.color = ((pivot != UIWidget.Pivot.Left) ? Color.red : Color.blue);
		node.SetResource(remain, name, life, (pivot != UIWidget.Pivot.Left) ? -30f : 30f);
	}

	public void Start(GameManager.ResultCode resultCode)
	{
		// Ignores repeat calls once a result is running.
		if (this.phase != BattleVSResultManager.ResultPhase.StandBy)
		{
			return;
		}
		this.resultCode = resultCode;
		if (GameManager.IsResultMatch(resultCode, GameManager.ResultCode.Draw))
		{
			// The draw effect is used whenever the code matches Draw. Victory and Defeat then only
			// choose which labels play.
			this.effect = this.drawEffect();
			if (!this.effect)
			{
				// Returns before the phase changes, so the manager stays in StandBy and Start can
				// be tried again.
				return;
			}
			if (GameManager.IsResultMatch(resultCode, GameManager.ResultCode.Victory))
			{
				this.effect.PlayEffect("win", "lose");
			}
			else if (GameManager.IsResultMatch(resultCode, GameManager.ResultCode.Defeat))
			{
				this.effect.PlayEffect("lose", string.Empty);
			}
			else
			{
				this.effect.PlayEffect(string.Empty, "win");
			}
			this.effect.SetActive(true);
			// Team A uses a Right pivot (red life, -30 offset). Team B uses a Left pivot (blue
			// life, +30 offset).
			this.SetResource(this.aDraw, this.aRemain.getPlate, this.unitNameLabel(false), this.scoreLabel(false), UIWidget.Pivot.Right);
			this.SetResource(this.bDraw, this.bRemain.getPlate, this.unitNameLabel(true), this.scoreLabel(true), UIWidget.Pivot.Left);
			this.aDraw.Attach(this.effect);
			this.bDraw.Attach(this.effect);
			this.aTeam = this.aDraw;
			this.bTeam = this.bDraw;
		}
		else
		{
			if (GameManager.IsResultMatch(resultCode, GameManager.ResultCode.Victory))
			{
				this.effect = this.victoryEffect();
				this.loopLabel = "start";
			}
			else
			{
				this.effect = this.defeatEffect();
				this.loopLabel = "end";
			}
			if (!this.effect)
			{
				return;
			}
			this.effect.PlayEffect(string.Empty, this.loopLabel);
			this.effect.SetActive(true);
			// SetResource has to come before Attach, because Attach walks the arrays that
			// SetResource allocates.
			this.aResult.SetResource(this.aRemain);
			this.bResult.SetResource(this.bRemain);
			this.aResult.Attach(this.effect);
			this.bResult.Attach(this.effect);
			this.aTeam = this.aResult;
			this.bTeam = this.bResult;
		}
		this.phase = BattleVSResultManager.ResultPhase.Update;
		// Background music is paused here. Nothing in this class resumes it.
		SingleObject<AudioManager>.instance.SetPause(CriAudioManager.AudioCategory.BGM, true);
	}

	public void Destroy()
	{
		// The phase is not reset here, so this instance will not start a new result afterwards.
		if (this.aRemain)
		{
			UnityEngine.Object.Destroy(this.aRemain.cachedGameObject);
		}
		if (this.bRemain)
		{
			UnityEngine.Object.Destroy(this.bRemain.cachedGameObject);
		}
		if (this.effect)
		{
			UnityEngine.Object.Destroy(this.effect.cachedGameObject);
		}
		this.aRemain = null;
		this.bRemain = null;
		this.effect = null;
	}

	/// <summary>
	/// Binds one UI widget to one named bone of the shared effect. The subclasses differ only in
	/// how they derive the widget's alpha.
	/// </summary>
	private class Pack
	{
		public SpriteStudioForUnity.SSPart node;

		public UIWidget widget;

		private SpriteEffectController effect;

		public string label = string.Empty;

		protected Vector3 offset = Vector3.zero;

		public void Attach(SpriteEffectController effect)
		{
			this.effect = effect;
		}

		public void SetWidget(UIWidget widget, float offsetX)
		{
			this.widget = widget;
			this.offset.x = offsetX;
		}

		/// <summary>
		/// Reports false while the effect is gone or isn't a root. The bone is looked up on first
		/// use and looked up again if it was destroyed.
		/// </summary>
		protected bool IsUpdate()
		{
			if (!this.effect || !this.effect.isRoot)
			{
				return false;
			}
			if (!this.node)
			{
				this.node = this.effect.GetBoneNode(this.label);
			}
			return true;
		}
	}

	private class PackEnableAlpha : BattleVSResultManager.Pack
	{
		public void Update()
		{
			if (!base.IsUpdate())
			{
				this.widget.alpha = 0f;
			}
			else
			{
				// Copies the bone's world position, then adds the offset in the widget's local
				// space and copies the bone's local scale.
				this.widget.cachedTransform.position = this.node.cachedTransform.position;
				this.widget.cachedTransform.localPosition += this.offset;
				this.widget.cachedTransform.localScale = this.node.cachedTransform.localScale;
				// Hidden when the bone's mesh is off; otherwise the widget follows the bone's
				// opacity.
				this.widget.alpha = ((!this.node.isMeshEnable) ? 0f : this.node.getOpacity);
			}
		}
	}

	private class PackEnableOnly : BattleVSResultManager.Pack
	{
		public void Update()
		{
			if (!base.IsUpdate())
			{
				this.widget.alpha = 0f;
			}
			else
			{
				this.widget.cachedTransform.position = this.node.cachedTransform.position;
				this.widget.cachedTransform.localPosition += this.offset;
				this.widget.cachedTransform.localScale = this.node.cachedTransform.localScale;
				// Visibility only: alpha is either 0 or fully opaque, whatever the bone's opacity.
				this.widget.alpha = ((!this.node.isMeshEnable) ? 0f : 1f);
			}
		}
	}

	private class PackAlphaOnly : BattleVSResultManager.Pack
	{
		public void Update()
		{
			if (!base.IsUpdate())
			{
				this.widget.alpha = 0f;
			}
			else
			{
				this.widget.cachedTransform.position = this.node.cachedTransform.position;
				this.widget.cachedTransform.localPosition += this.offset;
				this.widget.cachedTransform.localScale = this.node.cachedTransform.localScale;
				// Follows the bone's opacity even when its mesh is disabled.
				this.widget.alpha = this.node.getOpacity;
			}
		}
	}

	private class DrawAttach : BattleVSResultManager.IAttach
	{
		/// <summary>
		/// All three follow their bones with mesh-gated opacity. Only the remain sprite gets the
		/// horizontal offset.
		/// </summary>
		private BattleVSResultManager.PackEnableAlpha remain = new BattleVSResultManager.PackEnableAlpha();

		private BattleVSResultManager.PackEnableAlpha name = new BattleVSResultManager.PackEnableAlpha();

		private BattleVSResultManager.PackEnableAlpha life = new BattleVSResultManager.PackEnableAlpha();

		public DrawAttach(string remain, string name, string life)
		{
			this.remain.label = remain;
			this.name.label = name;
			this.life.label = life;
		}

		public void Attach(SpriteEffectController effect)
		{
			this.remain.Attach(effect);
			this.name.Attach(effect);
			this.life.Attach(effect);
		}

		public void SetResource(UISprite remain, UILabel name, UILabel life, float offsetX)
		{
			this.remain.SetWidget(remain, offsetX);
			this.name.SetWidget(name, 0f);
			this.life.SetWidget(life, 0f);
		}

		public void Update()
		{
			this.remain.Update();
			this.name.Update();
			this.life.Update();
		}
	}

	private class ResultAttach : BattleVSResultManager.IAttach
	{
		private BattleVSResultManager.PackAlphaOnly[] lives;

		private BattleVSResultManager.PackEnableOnly[] backs;

		private string baseName = string.Empty;

		public ResultAttach(string name)
		{
			this.baseName = name;
		}

		public void Attach(SpriteEffectController effect)
		{
			// Indexes backs with each lives index, so backs needs at least as many entries as
			// lives.
			for (int i = this.lives.Length - 1; 0 <= i; i--)
			{
				// Slot i of a life sprite and slot i of a back sprite share one bone, for example
				// index 0 with base "remainB" gives "remainB1".
				this.lives[i].label = (this.backs[i].label = this.baseName + (i + 1));
				this.lives[i].Attach(effect);
				this.backs[i].Attach(effect);
			}
		}

		public void SetResource(BattleRemain remain)
		{
			UISprite[] getLifeSprite = remain.getLifeSprite;
			UISprite[] getBackSprite = remain.getBackSprite;
			// Array lengths come from the BattleRemain sprite arrays, so each slot maps to one
			// sprite.
			this.lives = new BattleVSResultManager.PackAlphaOnly[getLifeSprite.Length];
			this.backs = new BattleVSResultManager.PackEnableOnly[getBackSprite.Length];
			for (int i = getLifeSprite.Length - 1; 0 <= i; i--)
			{
				(this.lives[i] = new BattleVSResultManager.PackAlphaOnly()).SetWidget(getLifeSprite[i], 0f);
			}
			for (int j = getBackSprite.Length - 1; 0 <= j; j--)
			{
				(this.backs[j] = new BattleVSResultManager.PackEnableOnly()).SetWidget(getBackSprite[j], 0f);
			}
		}

		public void Update()
		{
			for (int i = this.lives.Length - 1; 0 <= i; i--)
			{
				this.lives[i].Update();
			}
			for (int j = this.backs.Length - 1; 0 <= j; j--)
			{
				this.backs[j].Update();
			}
		}
	}

	private interface IAttach
	{
		void Update();
	}
}
