/*
 * Runs the end-of-battle sequence as a phase machine that Update advances each frame. GameClear,
 * accepted only during Battle, gets the effect from the registered callback, plays its opening and
 * pauses BGM. Update then starts the looping animation and reports touches, GameExit plays the
 * closing animation, and Update finally destroys the effect and invokes the exit callback.
 * Initialize must run first so input is set, and each callback must be registered before its phase
 * is reached.
 */
using UnityEngine;

/// <summary>
/// バトル終了管理マネージャー
/// </summary>
public class BattleClearManager : RoutineManagerBase
{
	public enum ClearPhase
	{
		Battle = 0,
		Clear,
		Touch,
		End,
		Exit
	}

	private readonly string[] EffectLabels = new string[] { "Start", "Action" };


	/// <summary>
	/// Phases only move forward: Battle, then Clear via GameClear, Touch via Update, End via
	/// GameExit, and Exit via Update.
	/// </summary>
	private ClearPhase phase;
	private SpriteEffectController clearEffect;
	private InputManager input;

	private System.Func<SpriteEffectController> clearEffectCall;
	private System.Action inputCall;
	private System.Action loopStartCall;
	private System.Action exitCall;

	#region add callback

	public void SetClearEffectCallBack(System.Func<SpriteEffectController> callback) { clearEffectCall = callback; }
	public void SetTouchInputCallBack(System.Action callback) { inputCall = callback; }
	public void SetLoopStartCallBack(System.Action callback) { loopStartCall = callback; }
	public void SetExitCallBack(System.Action callback) { exitCall = callback; }

	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		input = InputManager.getInstance;
		phase = ClearPhase.Battle;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update()
	{
		switch (phase)
		{
		case ClearPhase.Battle:
			break;
		case ClearPhase.Clear:
			{
				// クリアエフェクトが終わったら
				if (clearEffect.isPlay()) break;
				// クリア画像のループ開始
				clearEffect.PlayEffect(EffectLabels[0], EffectLabels[1], true, false);
				// 入力待ちへ移行
				phase = ClearPhase.Touch;
				// コールバックを呼ぶ
				loopStartCall.Invoke();
				break;
			}
		case ClearPhase.Touch:
			//入力したら入力コールバックを呼ぶ
			if (input.Action == InputManager.TouchAction.Touch)
				inputCall.Invoke();
			break;
		case ClearPhase.End:
			// もう一度クリアが終わったら
			if (clearEffect.isPlay()) break;
			// 削除して移動
			GameObject.Destroy(clearEffect.cachedGameObject);
			phase = ClearPhase.Exit;
			//終了コールバックを呼ぶ
			exitCall.Invoke();
			break;
		case ClearPhase.Exit:
			break;
		}

	}

	/// <summary>
	/// ゲーム終了しているかを返す
	/// </summary>
	public bool IsClear()
	{
		// Every phase after Battle, Exit included, counts as cleared.
		return !(phase == ClearPhase.Battle);
	}

	/// <summary>
	/// ゲームをクリアさせる
	/// </summary>
	public void GameClear()
	{
		if (phase != ClearPhase.Battle) return;

		clearEffect = clearEffectCall();
		// With no effect returned, the phase stays Battle, so a later GameClear call can try
		// again.
		if (!clearEffect) return;
		phase = ClearPhase.Clear;
		clearEffect.SetActive(true);
		clearEffect.PlayEffect(string.Empty, EffectLabels[0]);
		// BGMをポーズさせる
		SingleObject<AudioManager>.instance.SetPause(CriAudioManager.AudioCategory.BGM, true);
	}

	/// <summary>
	/// ゲームを終了させる
	/// </summary>
	public void GameExit()
	{
		if (phase != ClearPhase.Touch) return;
		clearEffect.PlayEffect(EffectLabels[1], string.Empty);
		phase = ClearPhase.End;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void Destroy()
	{
		if (clearEffect)
			GameObject.Destroy(clearEffect.cachedGameObject);
	}
}
