/*
 * Drives an experience bar. Initialize draws a static fill and the remaining-exp label, while
 * ExpStart animates from one value toward another over about 60 frames, playing a gauge sound each
 * frame unless Skip is called. If the component is inactive, ExpStart stores the coroutine, and
 * Update starts it on the next frame the component is active.
 */
using UnityEngine;
using System.Collections;

public class UnitExp : MonoBehaviour
{
	// =====定数・定義=====

	// =====パブリック=====
	public	UISprite	bg;
	public	UISprite	bar;
	public	UILabel 	next;

	// =====プライベート=====
	int					width;
	int					minWidth;
	float				minInv;

	Coroutine	coroutine = null;
	IEnumerator			stackCoroutine = null;
	bool				skip = false;

	// =====ライフサイクル=====
	public void Start ()
	{
		width = bg.width - 6;
		minWidth = bar.minWidth;
		// Reciprocal of the bar's minimum width, used to scale the bar below that width; 0 when
		// the minimum is 0.
		minInv = (minWidth > 0f) ? (1f / minWidth) : (0f);
	}

	public void Skip ()
	{
		skip = true;
	}

	public void Initialize (int _now, int _max)
	{
		width = bg.width - 6;
		minWidth = bar.minWidth;
		minInv = (minWidth > 0f) ? (1f / minWidth) : (0f);

		// 最大値を超えていたら最大値に調整(マスターデータと動画が異なったタイミングで更新される為)
		_now = Mathf.Min (_now, _max);

		// 現在の経験値表示
		UpdateProgressBar ((float)_now / (float)_max);
		// 次のレベルまで
		next.text = Mathf.CeilToInt((float)(_max - _now)).ToString();
	}

	void Update ()
	{
		// 経験値ゲージ処理をコルーチンの中で直接呼ぶと重たいので
		// 次のフレームで処理できるようにする
		if (stackCoroutine != null) {
			coroutine = StartCoroutine (stackCoroutine);
			stackCoroutine = null;
		}
	}

	public void End ()
	{
		if(coroutine != null){
			StopCoroutine (coroutine);
		}
	}

	public void ExpStart (int _from, int _to, int _max, System.Action _endCallback)
	{
		stackCoroutine = ExpStartSync (_from, _to, _max, _endCallback);
		if (this.isActiveAndEnabled) {
			coroutine = StartCoroutine (stackCoroutine);
			stackCoroutine = null;
		}
	}

	public IEnumerator ExpStartSync (int _from, int _to, int _max, System.Action _endCallback = null) 
	{
		bar.gameObject.SetActive (true);

		skip = false;

		// 最大値を超えていたら最大値に調整(マスターデータと動画が異なったタイミングで更新される為)
		_from = Mathf.Min (_from, _to);

		// 初期セットアップ
		float now = (float)_from;
		int value = _to - _from;
		float vary = (float)value / 60f;  // ほんの少し早い役60フレーム程度で終わる
		bool loopFlag = true;
		// ゲージの更新
		while (loopFlag) {
			now += vary;
			// Ends once now reaches _to, or at once after Skip. From 0 to 120, vary is 2 per
			// frame, so the bar fills in 60 frames. A gain of 1 or less finishes on the first
			// frame.
			if ((value > 1f && now >= _to) || (value <= 1f && now <= _to) || skip) {
				now = (float)_to;
				loopFlag = false;
			}
			UpdateProgressBar (now / _max);
			next.text  = Mathf.CeilToInt ((float)(_max - now)).ToString();

			if (!skip) {
				// ゲージアニメーションSE
				SingleObject<AudioManager>.instance.SE_UI_play(
					AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
			}

			yield return null;
		}

		// 終了処理
		if (_endCallback != null) {
			_endCallback ();
		}
	}

	private void UpdateProgressBar (float progress) 
	{
		int value = (int)(Mathf.Clamp01(progress) * width);
		// Below the sprite's minimum width, the bar keeps that width and shrinks through X scale
		// instead, e.g. minWidth 20 and value 10 give scale 0.5.
		if (value < minWidth) {
			bar.width = minWidth;
			bar.cachedTransform.localScale = new Vector3 (value * minInv, 1f, 1f);
		} else {
			bar.width = value;
			bar.cachedTransform.localScale = Vector3.one;
		}
	}
}
