/*
 * Drives a multi-bar HP gauge, such as a boss's stacked life bars, from shared EntangledInt HP and
 * max-HP values. It does nothing until SetLife supplies both values. Each frame, Update compares
 * them with cached copies and redraws on change, tints the frame for low or zero HP, and then runs
 * PhaseUpdate. PhaseUpdate uses combinable Phase bit flags to run skip, fill-up, bar-change,
 * update, simulate and idle animations over the hpT interpolator. When a bar is filled or emptied,
 * the bar icons in maps switch state through MapIcon tasks queued on GameManager.
 */
using UnityEngine;
using System;
using GameBattle;

/// <summary>
/// ライフ演出.
/// </summary>
public	class	LifeGaugeAnimator : MonoBehaviour
{
	/// <summary>
	/// A ratio of 0.2 or less makes the frame pulse; for example, 150/1000 = 0.15 pulses.
	/// </summary>
	private const float WARNING_LIFE = 0.2f;

	/// <summary>
	/// The values are single bits, so several phases can be active at once; addPhase, removePhase
	/// and nextPhase combine them with bit masks.
	/// </summary>
	private	enum Phase
	{
		None = 0,
		Skip = 1 <<  0,
		SetUp = 1 <<  1,
		Change = 1 <<  2,
		Update = 1 <<  3,
		Simulate = 1 <<  4,
		Idle = 1 <<  5,
	}

	/// <summary>
	/// ゲージインターフェース.
	/// </summary>
	public interface IGauge
	{
		Color	backColor { set; }
		void	UpdateGauge ( float main, float sub );
		bool	SetGaugeSelect ( int id );
	}

	/// <summary>
	/// ゲージ.
	/// </summary>
	private	class	Gauge : IGauge
	{
		/// <summary>
		/// Captured once from mainBar in the constructor; both bars are sized as fractions of this
		/// one width.
		/// </summary>
		private	int				width;
		private	UISprite		mainBar;
		private	UISprite		subBar;

		public	Gauge ( UISprite mainBar, UISprite subBar )
		{
			this.mainBar = mainBar;
			this.subBar = subBar;

			if ( mainBar )
				width = mainBar.width;
		}

		public	Color	backColor { set {
			if ( subBar )
				subBar.color = value;
		} }

		public	void	UpdateGauge ( float main, float sub )
		{
			gUpdateGauge ( mainBar, width, main );
			gUpdateGauge ( subBar, width, sub );
		}

		public	bool	SetGaugeSelect ( int id )
		{
			// This gauge has one bar pair, so selecting a bar index has no effect and always
			// reports false.
			return	false;
		}
	}

	/// <summary>
	/// マップアイコン.
	/// </summary>
	private class	MapIcon : GameManager.ITask
	{
		/// <summary>
		/// Finishes once emit compares false. Setup asks the effect to destroy itself when it ends,
		/// so the task lasts until then.
		/// </summary>
		public	bool	isEnd { get { return !emit; } }

		private SpriteEffectController	emit;
		private UISprite	icon;
		private LifeGaugeAnimator	owner;
		private bool		on;

		public	MapIcon ( LifeGaugeAnimator owner, UISprite icon, bool on )
		{
			this.owner = owner;
			this.icon = icon;
			this.on = on;
		}

		/// <summary>
		/// Requires SetCreateMemoryEmitEffect to have been called on the owner, because it invokes
		/// openEf or closeEf with no null check.
		/// </summary>
		public	void	Setup ()
		{
			icon.spriteName = !on ? MAP_OFF : MAP_ON;
			icon.enabled = true;
			emit = !on ? owner.closeEf() : owner.openEf();
			emit.cachedTransform.position = icon.cachedTransform.position;
			emit.SetPlayEndDestroy ( true );
			emit.PlayEffect ();
		}
		/// <summary>
		/// UpdateReset pauses the effect and Update resumes it.
		/// </summary>
		public	void	UpdateReset ()
		{
			if ( emit )
				emit.Pause ( true );
		}
		public	void	Update ()
		{
			if ( emit )
				emit.Pause ( false );
		}
		public	void	Final ()
		{
		}
	}

	private const string MAP_ON = "06_BossGageIconMultiplex_on";
	private const string MAP_OFF = "06_BossGageIconMultiplex_off";

	[SerializeField]
	private	UISprite[]	maps = new UISprite[0];
	[SerializeField]
	private UISprite	hpBar = null;
	[SerializeField]
	private UISprite	hpBarBack = null;
	[SerializeField]
	private	UISprite	hpFrame = null;
	[SerializeField]
	private	UILabel		maxLabel = null;
	[SerializeField]
	private	UILabel		nowLabel = null;
	[SerializeField]
	private	BattleVSGauge	vsBar = null;
	private	GameUtility.CLerp		hpT = 0.5f;

	/// <summary>
	/// Shared references read each frame; Update returns at once while either one is null.
	/// </summary>
	private EntangledInt	hp = null;
	private EntangledInt	maxHp = null;

	private	Transform	_cachedTransform = null;
	public	Transform	cachedTransform { get {
		if ( !_cachedTransform )
			_cachedTransform = transform;
		return	_cachedTransform;
	}}
	private	GameObject	_cachedGameObject = null;
	public	GameObject	cachedGameObject { get {
		if ( !_cachedGameObject )
			_cachedGameObject = gameObject;
		return	_cachedGameObject;
	}}

	[SerializeField]
	private	Color		damageColor = Color.red;
	[SerializeField]
	private	Color		healColor = GameUtility.cClearGreen;
	[SerializeField]
	private	Color		warningColor = Color.red;
	[SerializeField]
	private	Color		normalColor = Color.white;
	public	bool		labelActive = false;

	private	IGauge		gauge = null;
	private	Phase		phase = Phase.None;
	/// <summary>
	/// Last seen values; -1 forces a refresh on the next Update.
	/// </summary>
	private	int			_hp = -1;
	private	int			_maxHp = -1;
	/// <summary>
	/// Previewed HP change added to _hp by Simulate; UpdateHP and the Change phase reset it to 0.
	/// </summary>
	private	int			simulateValue = 0;
	private	int			map = 0;
	private	int			maxMap = 0;
	private	int			lastMap = 0;
	/// <summary>
	/// Reciprocal of max HP, used to turn HP into a gauge fraction; it stays 0 until a non-zero max
	/// is seen.
	/// </summary>
	private	float		maxInv = 0f;
	private	float		circleT = 0f;
	/// <summary>
	/// Lower bound for the simulated value in SetHp.
	/// </summary>
	private	int			minLife = 0;
	private	Func<SpriteEffectController>	openEf = null;
	private	Func<SpriteEffectController>	closeEf = null;

	public	void	SetCreateMemoryEmitEffect ( Func<SpriteEffectController> openEf, Func<SpriteEffectController> closeEf )
	{
		this.openEf = openEf;
		this.closeEf = closeEf;
	}
	/// <summary>
	/// Returns the frame's world position with x forced to 0.
	/// </summary>
	public	Vector3	GetGlobalBarCenterPoint ()
	{
		Vector3	v = hpFrame.cachedTransform.position;
			v.x = 0f;

		return	v;
	}

	/// <summary>
	/// HP双方向ポインタ、最大HP双方向ポインタ、最大マップ.
	/// </summary>
	public	void	SetLife ( EntangledInt hp, EntangledInt maxHp, int mapIdx, int maxMap )
	{
		// mapIdx counts from 1.
		this.maxHp = maxHp;
		this.map = mapIdx;	//	数値は1から
		this.maxMap = maxMap;

		//	上げてく.
		if ( lastMap <= map )
		{
			addPhase ( Phase.SetUp );
			if ( this.hp != hp )
			{
				this.hp = hp;
				hpT.start = _hp;
			}
		}
		//	下げる.
		else
		{
			// Falling: switch off the icons above the new bar. For example, lastMap 3 and mapIdx 1
			// switch off icons 3 and 2.
			for ( int i = lastMap; mapIdx < i; i-- )
				MapIconAction ( i, false );
			addPhase ( Phase.Change );
			this.hp = hp;
			hpT.start = _hp;	//	ここは現在のHP値を指定しているので、マップ数値が変わっていても問題ない.
			lastMap = mapIdx;
		}
	}

	public	void	Skip ()
	{
		addPhase ( Phase.Skip );
	}

	public	void	SetMinLife ( int life )
	{
		minLife = life;
	}

	private	bool	isPhase ( Phase phase )
	{
		return	(this.phase & phase) != 0;
	}
	private	void	addPhase ( Phase phase )
	{
		this.phase |= phase;
	}
	private	void	removePhase ( Phase phase )
	{
		this.phase &= ~phase;
	}
	private	void	nextPhase ( Phase remove, Phase add )
	{
		this.phase = (this.phase & ~remove) | add;
	}

	private	void	Awake ()
	{
		// Uses the serialized vsBar when it is assigned; otherwise wraps hpBar and hpBarBack in
		// the local Gauge.
		gauge = vsBar ?? (IGauge)new Gauge ( hpBar, hpBarBack );
	}

	private	void	Update ()
	{
		if ( hp == null || maxHp == null )
			return;

		if ( this._maxHp != maxHp.Value )
		{
			this._maxHp = maxHp.Value;
			// Resetting _hp makes the HP branch below run this same frame, so the bar is redrawn
			// with the new maxInv.
			this._hp = -1;
			UpdateMaxHP ();
		}
		if ( this._hp != hp.Value )
		{
			this._hp = hp.Value;
			UpdateHP ();
		}

		if ( hpFrame )
		{
			if ( this._hp == 0 )
			{
				hpFrame.color = Color.gray;
				if ( nowLabel )
					nowLabel.color = Color.gray;
			}
			else
			if ( _hp * maxInv <= WARNING_LIFE )
			{
				// Advances 1.5 cycles per second and wraps at 1, so the frame pulses about every
				// 0.67 seconds.
				circleT = Mathf.Repeat ( circleT + Time.deltaTime * 1.5f, 1f );
				hpFrame.color = Color.Lerp ( normalColor, warningColor, GameUtility.EaseCircle ( circleT ) );
				if ( nowLabel )
					nowLabel.color = warningColor;
			}
			else
			{
				circleT = 0f;
				hpFrame.color = normalColor;
				if ( nowLabel )
					nowLabel.color = normalColor;
			}
		}

		// Gauge drawing below runs only while PhaseUpdate reports that an animation is in
		// progress.
		if ( !PhaseUpdate () )
			return;

		hpT.time = 1f;

		float	t0 = hpT.from;
		float	t1 = hpT;

		//
		//	このタイミングでデータ自体は更新しておく.
		//
		if ( isPhase ( Phase.SetUp ) )
		{
			// During fill-up both bars move together, so no damage or heal trail shows.
			gauge.UpdateGauge ( t1 * maxInv, t1 * maxInv );
			return;
		}
		//
		//	ダメージ.
		//
		if ( t0 < _hp )
			gauge.UpdateGauge ( t1 * maxInv, _hp * maxInv );
		//
		//	回復.
		//
		else
			gauge.UpdateGauge ( _hp * maxInv, t1 * maxInv );
	}

	/// <summary>
	/// Indexes outside 1..maps.Length are ignored.
	/// </summary>
	private	void	MapIconAction ( int idx, bool on )
	{
		//	指定配列外.
		if ( idx != Mathf.Clamp ( idx, 1, this.maps.Length ))
			return;

		GameManager.instance.AddTask ( new MapIcon ( this, maps[idx-1], on ) );
	}

	/// <summary>
	/// フェーズ更新.オブジェクトの入れ替わり時は強制的にfalseで抜ける.
	/// </summary>
	private	bool	PhaseUpdate ()
	{
		if ( isPhase ( Phase.Skip ) )
		{
			// Skip drops the fill-up as well, snaps to the current bar and HP, and sets every icon
			// directly without effects.
			removePhase ( Phase.Skip | Phase.SetUp );
			hpT.start = this._hp;
			gauge.SetGaugeSelect ( this.lastMap = this.map );
			gauge.UpdateGauge ( this._hp * maxInv, this._hp * maxInv );

			// Covers min(maxMap-1, maps.Length) icons. For example, with maxMap 4, five icons and
			// lastMap 2, icons 0 and 1 are on and icon 2 is off.
			for ( int i = Mathf.Min ( maxMap-1, maps.Length )-1; 0 <= i; i-- )
			{
				maps[i].enabled = true;
				maps[i].spriteName = i > lastMap-1 ? MAP_OFF : MAP_ON;
			}
		}

		//
		//	上がるときの演出.
		//
		if ( isPhase ( Phase.SetUp ) )
		{
			if ( hpT.isEnd )
			{
				//	次のフェーズ.
				if ( this.lastMap < this.map )
				{
					gauge.SetGaugeSelect ( this.lastMap += 1 );
					MapIconAction ( this.lastMap, true );
					hpT.start = 0f;
					hpT.next = this.lastMap != this.map ? this._maxHp : this._hp;
				}
				//
				//	フェーズ終了時.
				//
				else
				{
					// The tween value truncated to an int, compared with HP plus any preview;
					// SetUp ends only once the tween has reached that value.
					int	ihp = (int)(float)hpT;
					int crnt = this._hp + this.simulateValue;
					if ( crnt <= ihp )
						removePhase ( Phase.SetUp );

					if ( crnt != ihp )
						SetHp ();

					return	false;
				}
			}
			return	true;
		}
		//
		//	フェーズ変更時.
		//
		if ( isPhase ( Phase.Change ) )
		{
			// Changing bars cancels any pending update or preview and shows the new bar full;
			// nothing is drawn this frame.
			removePhase ( Phase.Change | Phase.Update | Phase.Simulate );
			this.simulateValue = 0;
			gauge.SetGaugeSelect ( this.map );
			gauge.UpdateGauge ( 1f, 1f );
			hpT.start = this._hp;

			return	false;
		}
		//
		//	HP更新時.
		//
		if ( isPhase ( Phase.Update ) )
		{
			if ( hpT.isEnd )
			{
				removePhase ( Phase.Update );
				return	false;
			}
			else
			{
				return	true;
			}
		}
		//
		//	HPシミュレート.変更確定時にフェーズを変える.
		//
		if ( isPhase ( Phase.Simulate ) )
			return	false;
		//
		//	待機時間.
		//
		if ( isPhase ( Phase.Idle ) )
			return	!hpT.isEnd;

		//
		//	待機時間設定.
		//
		addPhase ( Phase.Idle );
		return	!hpT.isEnd;
	}

	/// <summary>
	/// UIのMAXHPを更新.
	/// </summary>
	private	void	UpdateMaxHP ()
	{
		// A zero max keeps the previous reciprocal to avoid dividing by zero.
		if ( _maxHp != 0 )
			maxInv = 1f / _maxHp;

		if ( maxLabel )
			maxLabel.text = _maxHp.ToString();
	}
	private	void	SetHp ()
	{
		// Retargets the tween to the real HP, except while a fill-up animation is still running.
		if ( !isPhase ( Phase.SetUp ) || hpT.isEnd )
			hpT.next = _hp;

		// The preview is clamped to the range minLife..max. For example, HP 500, a preview of
		// -700, minLife 1 and max 1000 give 1.
		float		t1 = simulateValue == 0 ? _hp : Mathf.Clamp ( _hp + simulateValue, minLife, maxHp.Value );
		float		t0 = hpT.from;

		//
		//	回復してるやつ.
		//
		if ( t0 < t1 )
		{
			gauge.backColor = healColor;
			gauge.UpdateGauge ( t0 * maxInv, t1 * maxInv );
		}
		//
		//	ダメージ状態.
		//
		else
		{
			gauge.backColor = damageColor;
			gauge.UpdateGauge ( t1 * maxInv, t0 * maxInv );
		}

		if ( nowLabel )
			nowLabel.text = t1.ToString ();

		if ( labelActive )
		{
			if ( nowLabel )
				nowLabel.cachedGameObject.SetActive ( true );
			if ( maxLabel )
				maxLabel.cachedGameObject.SetActive ( true );
		}
	}

	/// <summary>
	/// UIのHPを更新.
	/// </summary>
	private	void	UpdateHP ()
	{
		simulateValue = 0;

		// A real HP change replaces any preview phase with Update.
		nextPhase ( Phase.Simulate, Phase.Update );

		SetHp ();
	}

	public	void	Simulate ( int value )
	{
		// Previews are ignored while a real HP update is animating; otherwise they accumulate. For
		// example, -100 then -50 previews -150.
		if ( isPhase ( Phase.Update ) )
			return;

		this.simulateValue += value;
		addPhase ( Phase.Simulate );
		SetHp ();
	}

	private	static	void	gUpdateGauge ( UISprite bar, int baseWidth, float t )
	{
		if ( !bar )
			return;

		int	min = bar.minWidth;
		// When the scaled width falls below the sprite's minimum, the width stays at the minimum
		// and is shrunk by x scale. For example, base 200 and t 0.02 give 4; with a minimum of 10,
		// the scale is 0.4.
		int	crnt = (int)( baseWidth * Mathf.Clamp01 ( t ) );
		if ( crnt < min )
		{
			bar.width = min;
			bar.cachedTransform.localScale = new Vector3 ( min == 0 ? 0f : (float)crnt / (float)min, 1f, 1f );
		}
		else
		{
			bar.width = crnt;
			bar.cachedTransform.localScale = Vector3.one;
		}
	}
}
