/*
 * Runs a boss as a phase state machine that Update advances once per frame. ChangePhase plays the
 * animation tied to a phase when it is entered. UpdatePhase moves on when an animation ends, or
 * when the Body HP percentage crosses the warning, danger or zero threshold. Flash and the shake
 * setter start short timed effects, which UpdateFlash and UpdateShake fade out each frame by
 * writing an added color and a position offset to the map object's sprite controller. Update
 * returns true once Destroy is reached.
 */
using UnityEngine;

public class BossUnit : BossBase
{
	public enum Phase
	{
		None,
		Appear,
		Idle,
		Warning,	// フェーズ変更検知用
		Danger,		// フェーズ変更検知用
		Dead,
		Destroy,
		Sync,
	}
		
	/// <summary>
	/// Seconds per frame at 60 fps; frame counts given to Flash and SafeShakeRight are multiplied
	/// by it.
	/// </summary>
	const float fpsInv = 1.0f / 60.0f;

	Phase phase;

	Color flashColor;
	/// <summary>
	/// Counts down from 1 to 0 over one flash, and 0 means no flash is running.
	/// </summary>
	float flashTime;
	/// <summary>
	/// Progress per second, the reciprocal of the flash length in seconds.
	/// </summary>
	float flashTimeInverse;

	Vector2 shakeScalar;
	Vector2 shakeSpeed;
	/// <summary>
	/// Counts down from 1 to 0 like flashTime, using the shake length in shakeTimeInverse.
	/// </summary>
	float shakeTime;
	float shakeTimeInverse;

	/**************************************************/
	public BossUnit(Camp camp, int warningHpRate, int dangerHpRate) : base(camp, warningHpRate, dangerHpRate)
	{
		// phase already defaults to None, so this returns at once and runs no entry action.
		ChangePhase(Phase.None);
		flashColor = Color.black;
		flashTime = 0.0f;
		flashTimeInverse = 1.0f;
		shakeScalar = Vector2.zero;
		shakeSpeed = Vector2.one;
		shakeTime = 0.0f;
		shakeTimeInverse = 1.0f;
	}
	
	public int bossId
	{
		get
		{
			// The id comes from the first unit added, or is -1 before any unit exists.
			if (bossUnits.Count > 0)
				return bossUnits[0].unit.bossId;
			return -1;
		}
	}

	public int bodyHp
	{
		get
		{
			var ret = 0;
			// Only Body parts are summed, so Destructible parts never affect the thresholds or
			// death.
			foreach (var u in bossUnits)
			{
				if (u.unit.bossParts == Parts.Body)
					ret += u.unit.hp;
			}
			return ret;
		}
	}
	
	public int maxBodyHp
	{
		get
		{
			var ret = 0;
			foreach (var u in bossUnits)
			{
				if (u.unit.bossParts == Parts.Body)
					ret += u.unit.maxHp;
			}
			return ret;
		}
	}
	
	public int bodyHpRate
	{
		get
		{
			// Truncated integer percentage, raised to 1 while any Body HP remains so that only a
			// real zero leads to Dead. For example, 3 hp of 500 gives 300 / 500 = 0, which is
			// reported as 1. With no Body part, maxBodyHp is 0 and the division throws.
			var i = bodyHp * 100 / maxBodyHp;
			if (i == 0 && bodyHp > 0)
				i = 1;
			return i;
		}
	}
	
	public bool Update()
	{
		UpdatePhase();
		UpdateShake();
		UpdateFlash();

		// A ChangePhase(Destroy) made during this frame's UpdatePhase is already visible here.
		return (phase == Phase.Destroy);
	}

	/**************************************************/
	public void SetBossMapObj(MapObjSort mapObj)
	{
		this.bossMapObj = mapObj;
		// Starts hidden; entering Appear or calling ActivateBossMapObj(true) shows it.
		ActivateBossMapObj(false);
	}

	public void ActivateBossMapObj(bool isActive)
	{
		if (bossMapObj != null)
			bossMapObj.gameObject.SetActive(isActive);
	}

	/**************************************************/
	private void PlayAnim_Appear()
	{
		// Each animation helper does nothing when no map object is set.
		if (bossMapObj)
			bossMapObj.spriteController.PlayEffect("AppearStart", "AppearEnd", 1, false);
	}

	private void PlayAnim_Idle()
	{
		if (bossMapObj)
			bossMapObj.spriteController.PlayEffect("IdleStart", "IdleEnd", 0, false);
	}

	private void PlayAnim_Warning()
	{
		if (bossMapObj)
			bossMapObj.spriteController.PlayEffect("WarningStart", "WarningEnd", 0, false);
	}
		
	private void PlayAnim_Danger()
	{
		if (bossMapObj)
			bossMapObj.spriteController.PlayEffect("DangerStart", "DangerEnd", 0, false);
	}

	private void PlayAnim_Dead()
	{
		if (bossMapObj)
			bossMapObj.spriteController.PlayEffect("DeadStart", "DeadEnd", 1, false);
	}

	public void Enable(bool enable)
	{
		// Sets the map object's show flag, which is separate from the GameObject active state that
		// ActivateBossMapObj uses.
		if (bossMapObj)
			bossMapObj.show = enable;
	}

	/**************************************************/
	public void PlaySyncAnim(string startLabel, string endLabel, SpriteController parent)
	{
		// Links the boss sprite to another controller, plays the given labels and enters Sync.
		// Without a map object nothing plays and the phase stays as it was.
		if (bossMapObj)
		{
			var sp = bossMapObj.spriteController;
			sp.SetSyncPlayer(parent);
			
			sp.PlayEffect(startLabel, endLabel, 1, false);
			ChangePhase(Phase.Sync);
		}
	}

	private void ResetSyncParent()
	{
		if (bossMapObj)
			bossMapObj.spriteController.ResetSyncPlayer();
	}


	/**************************************************/
	private bool IsAnimPlaying()
	{
		// False when there is no map object, so Appear, Dead and Sync move on at once in that
		// case.
		return (bossMapObj && bossMapObj.spriteController.isPlay());
	}

	/**************************************************/
	public void AddCharacterUnit(CharacterUnit unit)
	{
		// Duplicates are not checked, so a unit added twice has its HP counted twice.
		var bossChara = new BossCharacterUnit();
		bossChara.unit = unit;
		bossUnits.Add(bossChara);
	}

	public void ChangePhase(Phase phase)
	{
		// Asking for the current phase again does nothing, so entry animations are not restarted
		// when callers repeat a request.
		if (this.phase == phase)
			return;
		this.phase = phase;

		switch (phase)
		{
			case Phase.None:
			{
				break;
			}

			case Phase.Appear:
			{
				ActivateBossMapObj(isActive: true);
				PlayAnim_Appear();
				break;
			}
	
			case Phase.Idle:
			{
				PlayAnim_Idle();
				break;
			}
	
			case Phase.Warning:
			{
				PlayAnim_Warning();
				break;
			}
	
			case Phase.Danger:
			{
				PlayAnim_Danger();
				break;
			}
	
			case Phase.Dead:
			{
				PlayAnim_Dead();
				KillAllBossUnits();
				break;
			}
	
			case Phase.Destroy:
			{
				// Hides the map object; the manager then destroys the boss when Update returns
				// true.
				ActivateBossMapObj(isActive: false);
				break;
			}

			case Phase.Sync:
			{
				break;
			}
		}
	}

	private void UpdatePhase()
	{
		switch (phase)
		{
			case Phase.None:
			{
				break;
			}

			case Phase.Appear:
			{
				if (!IsAnimPlaying())
					ChangePhase(Phase.Idle);
				break;
			}

			case Phase.Idle:
			{
				// Checked from the most severe threshold down, so one frame can skip a stage. With
				// warning 50 and danger 20, a rate of 15 goes from Idle straight to Danger.
				var r = bodyHpRate;
				if (r <= 0)
					ChangePhase(Phase.Dead);
				else if (r <= dangerHpRate)
					ChangePhase(Phase.Danger);
				else if (r <= warningHpRate)
					ChangePhase(Phase.Warning);
				break;
			}

			case Phase.Warning:
			{
				// Warning only looks further down, so HP that rises again never brings the boss
				// back to Idle.
				var r = bodyHpRate;
				if (r <= 0)
					ChangePhase(Phase.Dead);
				else if (r <= dangerHpRate)
					ChangePhase(Phase.Danger);
				break;
			}

			case Phase.Danger:
			{
				var r = bodyHpRate;
				if (r <= 0)
					ChangePhase(Phase.Dead);
				break;
			}
			
			case Phase.Dead:
			{
				if (!IsAnimPlaying())
					ChangePhase(Phase.Destroy);
				break;
			}

			case Phase.Destroy:
			{
				break;
			}

			case Phase.Sync:
			{
				// Once the synced animation ends, the link is removed and the boss returns to
				// Idle, which checks the HP thresholds again on the next frame.
				if (!IsAnimPlaying())
				{
					ResetSyncParent();
					ChangePhase(Phase.Idle);
				}
				break;
			}
		}
	}

	/**************************************************/
	public bool IsBossEvent()
	{
		switch (phase)
		{
			case Phase.Appear:	// 証出現
			case Phase.Dead:	// 証死亡
				return true;
		}
		return false;
	}

	/**************************************************/
	/// <param name="frame">1frame=60fps</param>
	public void Flash(Color color, int frame)
	{
		// Does nothing without a map object. Frames are counted at 60 fps, so 30 frames last 0.5
		// s.
		if (bossMapObj != null)
			SetFlash(flashColor: color, flashTime: fpsInv * frame);
	}
	
	private void SetFlash(Color flashColor, float flashTime)
	{
		this.flashTime = 1.0f;
		// Lengths under 0.1 s are raised to 0.1 s, so a flash of 0 frames still lasts 0.1 s.
		this.flashTimeInverse = 1.0f / Mathf.Max(0.1f, flashTime);
		this.flashColor = flashColor;
	}

	// Update Core Utility
	private void UpdateFlash()
	{
		if (0.0f < this.flashTime)
		{
			// Falls linearly; a 0.5 s flash loses 2 per second and ends after 0.5 s.
			this.flashTime = Mathf.Max(0.0f, this.flashTime - Time.deltaTime * this.flashTimeInverse);

			// Alpha is sin(flashTime·π/2) times the color's alpha times the easing, so it reaches
			// 0 when flashTime reaches 0.
			var radian = this.flashTime * Mathf.PI * 0.5f;
			var alphaRate = GameBattle.GameUtility.EaseOutCubic(this.flashTime);
			var color = new Color
			{
				r = flashColor.r,
				g = flashColor.g,
				b = flashColor.b,
				a = Mathf.Sin(radian) * this.flashColor.a * alphaRate
			};

			// The last write happens at flashTime 0 and leaves a fully transparent added color.
			if (bossMapObj != null)
				bossMapObj.spriteController.addColor = color;
		}
	}

	/**************************************************/
	public void SafeShakeRight(float scalar, int count, int frame)
	{
		// Shakes along x only. scalar is the amplitude and count is the number of full sine cycles
		// over the shake, because the angle runs through 2π·count as shakeTime goes from 1 to 0.
		SetShake(shakeScalar: Vector2.right * scalar, shakeSpeed: Vector2.right * count, shakeTime: fpsInv * frame);
	}
	
	private void SetShake(Vector2 shakeScalar, Vector2 shakeSpeed, float shakeTime)
	{
		this.shakeTime = 1.0f;
		// Uses the same 0.1 s minimum as SetFlash.
		this.shakeTimeInverse = 1.0f / Mathf.Max(0.1f, shakeTime);
		this.shakeScalar = shakeScalar;
		this.shakeSpeed = shakeSpeed;
	}

	// Update Core Utility
	private void UpdateShake()
	{
		if (0.0f < this.shakeTime)
		{
			this.shakeTime = Mathf.Max(0.0f, this.shakeTime - Time.deltaTime * this.shakeTimeInverse);

			var radian = this.shakeTime * 2.0f * Mathf.PI;
			var random = GameBattle.GameUtility.EaseOutCubic(this.shakeTime);
			var shakeOffset = new Vector2
			{
				x = Mathf.Sin(radian * shakeSpeed.x) * this.shakeScalar.x,
				y = Mathf.Sin(radian * shakeSpeed.y) * this.shakeScalar.y
			};

			if (bossMapObj != null)
				bossMapObj.spriteController.cachedTransform.localPosition = (Vector3)(shakeOffset * random);
		}
	}
}
