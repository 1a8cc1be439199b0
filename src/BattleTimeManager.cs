/*
 * Combines battle speed requests into a bit mask and sets Unity's Time.timeScale from the request
 * with the highest priority. The enum values are distinct powers of two, so several requests can
 * be active at once and clearing one reveals the next highest. Initialize records the current time
 * scale as the base and must run first, since SetTime ignores every call before it. Each SetTime_
 * method adds or removes one bit, the IsTime_ methods test bits, and Destroy restores the base
 * scale.
 */
using UnityEngine;

/// <summary>
/// バトル中のゲーム速度を管理するクラス
/// </summary>
public class BattleTimeManager : RoutineManagerBase
{
	/// <summary>
	/// ゲーム内の速度状態
	/// </summary>
	private enum TimeCase
	{
		/// <summary>通常</summary>
		Default	= 1,
		/// <summary>1.5倍</summary>
		HalfUp	= 2,
		/// <summary>2倍</summary>
		Double	= 4,
		/// <summary>三倍</summary>
		Triple	= 8,
		/// <summary>0.5倍</summary>
		Slow	= 16,
		/// <summary>ストーリー用</summary>
		Story	= 32,
		/// <summary>引き分け用</summary>
		Draw	= 64,
		/// <summary>敗北用</summary>
		Failed	= 128,
		/// <summary>勝利用</summary>
		Clear	= 256,
		/// <summary>フィニッシュコンボ用</summary>
		Finish	= 512,
		/// <summary>ポーズ時用</summary>
		Pause	= 1024,
	}

	/// <summary>初期化が完了しているかどうか</summary>
	private bool		init;
	/// <summary>初期の TimeScale</summary>
	private float		defaultTimeScale = 1f;
	/// <summary>最新の論理結果</summary>
	private TimeCase	caseMask = TimeCase.Default;
	/// <summary>反映しているTimeScale</summary>
	private TimeCase	lastCase = TimeCase.Default;


	public BattleTimeManager()
	{

	}

	/// <summary>初期化処理</summary>
	public void Initialize()
	{
		// Until this runs SetTime returns without effect; calling it again resets the mask to
		// Default alone.
		init			= true;
		// Every multiplier below scales from this value, so a base of 1 gives 2 for Double.
		defaultTimeScale = Time.timeScale;
		
		lastCase		= TimeCase.Default;
		caseMask		= TimeCase.Default;
	}

	/// <summary>フィニッシュコンボ用速度変更の指示</summary>
	public void	SetTime_Finish	(bool enable) { SetTime(TimeCase.Finish,	enable); }
	/// <summary>1.5倍速用の指示</summary>
	public void	SetTime_HalfUp	(bool enable) { SetTime(TimeCase.HalfUp,	enable); }
	/// <summary>2倍速速用の指示</summary>
	public void	SetTime_Double	(bool enable) { SetTime(TimeCase.Double,	enable); }
	/// <summary>3倍速用の指示</summary>
	public void	SetTime_Triple	(bool enable) { SetTime(TimeCase.Triple,	enable); }
	/// <summary>半分速用の指示</summary>
	public void	SetTime_Slow	(bool enable) { SetTime(TimeCase.Slow,		enable); }
	/// <summary>ストーリー用の指示</summary>
	public void	SetTime_Story	(bool enable) { SetTime(TimeCase.Story,		enable); }
	/// <summary>引き分け演出用速度変更</summary>
	public void	SetTime_Draw	(bool enable) { SetTime(TimeCase.Draw,		enable); }
	/// <summary>敗北演出用速度変更</summary>
	public void	SetTime_Failed	(bool enable) { SetTime(TimeCase.Failed,	enable); }
	/// <summary>勝利演出用速度変更</summary>
	public void	SetTime_Clear	(bool enable) { SetTime(TimeCase.Clear,		enable); }
	/// <summary>ポーズ用速度変更</summary>
	public void	SetTime_Pause	(bool enable) { SetTime(TimeCase.Pause,		enable); }

	/// <summary>フィニッシュコンボ用速度変更が可能かどうか</summary>
	public bool	IsTime_Finish	() { return IsTime(TimeCase.Finish);	}
	/// <summary>1.5倍速用速度変更が可能かどうか</summary>
	public bool	IsTime_HalfUp	() { return IsTime(TimeCase.HalfUp);	}
	/// <summary>2倍速速用速度変更が可能かどうか</summary>
	public bool	IsTime_Double	() { return IsTime(TimeCase.Double);	}
	/// <summary>3倍速用速度変更が可能かどうか</summary>
	public bool	IsTime_Triple	() { return IsTime(TimeCase.Triple);	}
	/// <summary>半分速用速度変更が可能かどうか</summary>
	public bool	IsTime_Slow		() { return IsTime(TimeCase.Slow);		}
	/// <summary>ストーリー用速度変更が可能かどうか</summary>
	public bool	IsTime_Story	() { return IsTime(TimeCase.Story);		}
	/// <summary>引き分け演出用速度変更が可能かどうか</summary>
	public bool	IsTime_Draw		() { return IsTime(TimeCase.Draw);		}
	/// <summary>敗北演出用速度変更が可能かどうか</summary>
	public bool	IsTime_Failed	() { return IsTime(TimeCase.Failed);	}
	/// <summary>勝利演出用速度変更が可能かどうか</summary>
	public bool	IsTime_Clear	() { return IsTime(TimeCase.Clear);		}
	/// <summary>ポーズ用速度変更が可能かどうか</summary>
	public bool	IsTime_Pause	() { return IsTime(TimeCase.Pause);		}
	/// <summary>通常速度かどうか</summary>
	public bool	IsTime_Normal	() { return !IsTime(TimeCase.Double | TimeCase.Triple);  }

	/// <summary>速度状態変更</summary>
	/// <param name="timeCase">状態コード</param>
	/// <param name="enable">状態</param>
	void SetTime(TimeCase timeCase, bool enable)
	{
		// 初期化が完了してないので、処理をしない。
		if (!init)
			return;

		// 変数バックアップ
		var lastMask = caseMask;

		// マスク変更
		if (enable)
			caseMask |= timeCase;
		else
			caseMask &= ~timeCase;

		// マスクが変更されていない場合
		if (lastMask == caseMask)
			return;

		// ゲーム内速度決定
		if ((caseMask & TimeCase.Pause) != 0)
			timeCase = TimeCase.Pause;
		else if ((caseMask & TimeCase.Finish) != 0)
			timeCase = TimeCase.Finish;
		else if ((caseMask & TimeCase.Clear) != 0)
			timeCase = TimeCase.Clear;
		else if ((caseMask & TimeCase.Failed) != 0)
			timeCase = TimeCase.Failed;
		else if ((caseMask & TimeCase.Draw) != 0)
			timeCase = TimeCase.Draw;
		else if ((caseMask & TimeCase.Story) != 0)
			timeCase = TimeCase.Story;
		else if ((caseMask & TimeCase.Slow) != 0)
			timeCase = TimeCase.Slow;
		else if ((caseMask & TimeCase.Triple) != 0)
			timeCase = TimeCase.Triple;
		else if ((caseMask & TimeCase.Double) != 0)
			timeCase = TimeCase.Double;
		else if ((caseMask & TimeCase.HalfUp) != 0)
			timeCase = TimeCase.HalfUp;
		else if ((caseMask & TimeCase.Default) != 0)
			timeCase = TimeCase.Default;

		// ゲーム内速度と、反映していた速度が同じ場合は登録をしない
		if (timeCase == lastCase)
			return;

		// 速度変更
		switch (timeCase)
		{
		// The case was picked from the mask in the order Pause, Finish, Clear, Failed, Draw,
		// Story, Slow, Triple, Double, HalfUp, Default; no public method clears Default, so some
		// case always matches, and with Default, Double and Slow set, Slow wins and the scale
		// becomes half the base.
		case TimeCase.Default:	Time.timeScale = defaultTimeScale;			break;
		case TimeCase.HalfUp:	Time.timeScale = defaultTimeScale * 1.5f;	break;
		case TimeCase.Double:	Time.timeScale = defaultTimeScale * 2f;		break;
		case TimeCase.Triple:	Time.timeScale = defaultTimeScale * 3f;		break;
		case TimeCase.Slow:		Time.timeScale = defaultTimeScale * 0.5f;	break;
		// Story, the result cases, Finish and Pause all keep the base scale rather than changing
		// speed.
		case TimeCase.Story:	Time.timeScale = defaultTimeScale;			break;
		case TimeCase.Draw:		Time.timeScale = defaultTimeScale;			break;
		case TimeCase.Failed:	Time.timeScale = defaultTimeScale;			break;
		case TimeCase.Clear:	Time.timeScale = defaultTimeScale;			break;
		case TimeCase.Finish:	Time.timeScale = defaultTimeScale;			break;
		case TimeCase.Pause:	Time.timeScale = defaultTimeScale;			break;
		}
		// Remembered so a later change that leaves the same winning case skips rewriting the
		// scale.
		lastCase = timeCase;
	}

	/// <summary>速度状態取得</summary>
	/// <param name="timeCase">取得したい状態コード</param>
	/// <returns>状態</returns>
	bool IsTime(TimeCase timeCase)
	{
		// True when any bit of the argument is set; IsTime_Normal passes Double and Triple
		// together, so HalfUp or Slow alone still count as normal.
		return (caseMask & timeCase) != 0;
	}

	/// <summary>破棄処理</summary>
	public void Destroy()
	{
		// 取りあえずノーマルにしておく
		lastCase	= TimeCase.Default;
		// Restores the base scale; init stays set, so later SetTime calls still take effect.
		caseMask	= TimeCase.Default;
		Time.timeScale = defaultTimeScale;
	}

}
