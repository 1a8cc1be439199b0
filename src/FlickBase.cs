/*
 * Turns press, drag and release input into a page position that wraps over count pages, with
 * inertia after a flick and easing onto a page. Callers send StartTouch, then Move for each drag
 * delta, then Flick on release, and call Update every frame. All of these share index (the settled
 * page), dispIndex (the fractional page shown), drag and velocity.
 */
using UnityEngine;

public abstract class FlickBase {

	public int index;									// 現在のインデックス

	public int count;									// 全インデックス

	public float dispIndex;								// インデックス + 切れる部分

	public int dragIndex;								// ドラッグ開始時のインデックス

	public float resist = 0.9f;							// 抵抗

	public float flickMinD = 10f;						// フリック有効判定の最低移動量

	public float minV = 10f;							// 減速開始の最低速度

	public float duration = 0.9f;						// 滑らかにするための時間

	public float pduration = 1f;						// ページングの減速具合

	public float indexWidth;							// インデックス１つの横幅

	public float drag;									// ドラッグしてる量

	public bool isDrag;									// ドラッグ中かのフラグ

	public float velocity;								// 減速量

	public float validRangeMin;							// ドラッグ有効範囲の最小値

	public float validRangeMax;							// ドラッグ有効範囲の最大値

	public bool dragEnable;								// ドラッグ判定

	public enum Phase{
		Wait,
		Drag,
		Keep,
		Reduction
	}
	public Phase phase = Phase.Wait;

	protected FlickBase(){ }
	/// <summary>
	/// count stays 0 with this constructor, so Renew must set it before a drag pages, because the
	/// modulo by count throws on zero.
	/// </summary>
	public FlickBase (float indexWidth, float min, float max) {
		this.indexWidth = indexWidth;
		validRangeMin = min;
		validRangeMax = max;
	}
	public FlickBase (int count, float indexWidth, float min, float max) {
		this.count = count;
		this.indexWidth =indexWidth;

		validRangeMin = min;
		validRangeMax = max;
	}

	// 感圧部Update
	public void Update(){
		// フリック中
		if(isDrag){
			return;
		}
		// 減速中
		if( Mathf.Abs(velocity) > minV ){
			// Velocity is fed back through Move as a drag distance and then shrinks by resist; 60
			// with resist 0.9 falls to 10 or below after 18 frames.
			Move(ComputeDistance(velocity));
			velocity *= resist;
			// 減速終了
			if( Mathf.Abs(velocity) <= minV ){
				SmoothMove();
				ChangePhase(Phase.Reduction);
			}
		}else{
			// 到着中
			if( !Mathf.Approximately(dispIndex, index) ){
				dispIndex = Mathf.Repeat(index + CalcDuration(), count);
				// 到着
				if( Mathf.Approximately(dispIndex, index) ){
					ChangePhase(Phase.Wait);
				}
			}else{
				ChangePhase(Phase.Wait);
			}
		}
	}

	// フリック後、なるべく切れる部分を写さないよう終了させる
	private void SmoothMove(){

		if(dragIndex != index){
			return;
		}

		// Move subtracts velocity from drag, so a negative d * velocity means the view is still
		// moving away from index.
		float d = CalcDuration();

		// 遠い方から近い方に行くときは何もしない
		if( d * velocity >= 0 ){
			return;
		}

		float _index = dispIndex;
		// 速度プラスで遠い方から近い方に行くときは計算用の相対位置を調整
		if(velocity > 0 && d < 0){
			_index -= count;
		}

		// インデックスからどれだけ離れているか（絶対値）
		float part_index = (_index - index) % 1.0f;
		// C# % keeps the sign; a square between 0.0225 and 0.25 means 0.15 to 0.5 of a page past
		// index, so the neighbouring page on that side becomes the target.
		float power = Mathf.Pow(part_index, 2);

		// このぐらい写ってたら飛ばす
		if( power > 0.0225f && power < 0.25f  ){
			if(_index - index > 0){
				ChangeIndex((index+1) % count);
			}else{
				ChangeIndex((index-1+count) % count);
			}
		}
	}

	// なめらか座標計算
	private float CalcDuration(){
		// 離れた距離を取得
		float length = dispIndex - index;
		// リストの真上1個以内
		if( Mathf.Abs(length) < 1 ){
			length *= duration;
		// リストより上に伸びてる
		} else if( length < 0 ){
			length = (  length + count ) * duration;
		// リストより下に伸びてる
		} else {
			// Across the wrap the gap is taken the short way: with count 5 and index 0, dispIndex
			// 4.8 gives (4.8 - 5) * 0.9 = -0.18, which Update shows at 4.82.
			length = (  length - count ) * duration;
		}

		return length;
	}

	// 内容を丸ごと入れ替えて初期化するよ。
	public void Renew(int count){
		this.count = count;
		dispIndex = 0;
		index = 0;
		drag = 0;
		dragEnable = false;
	}
	public void Renew(int count, float indexWidth, float min, float max){
		this.count = count;
		this.indexWidth = indexWidth;
		validRangeMin = min;
		validRangeMax = max;
		dispIndex = 0;
		index = 0;
		drag = 0;
		dragEnable = false;
	}

	// 感圧の終了通知
	public void ResetTouch(){
		dragEnable = false;
	}

	// 感圧開始
	public void StartTouch(Vector2 mousePosition){
		dragEnable = IsDragEnable(mousePosition);
		drag = 0;
		// dragIndex records the starting page, so SmoothMove can act only when a flick ends on
		// that same page.
		dragIndex = index;

		isDrag = true;
		ChangePhase(Phase.Drag);

		velocity = 0;
	}

	// ドラッグ
	public void Move(Vector3 distance){
		if( !dragEnable ){
			return;
		}
		float d = ComputeD(distance);
		// Example with width 100: drag 60 turns index 2 into 3 with drag -40, shown at 2.6. At
		// most one page changes per call.
		drag -= d;

		// ページング検知
		if( drag > indexWidth * 0.5f){
			ChangeIndex( (index+1) % count );
			drag -= indexWidth;
			velocity *= pduration;
		}
		if( drag < -indexWidth * 0.5f  ){
			ChangeIndex( (index-1+count) % count );
			drag += indexWidth;
			velocity *= pduration;
		}
		// スクロール位置書き換え
		dispIndex = Mathf.Repeat(index + drag / indexWidth, count);
	}

	// フリック（ドラッグ終了）
	public void Flick(Vector3 distance){
		float d = ComputeD(distance);

		isDrag = false;
		ChangePhase(Phase.Reduction);

		if( !dragEnable ){
			return;
		}
		// A release distance of 30 over width 100 gives velocity 60, which is past minV, so phase
		// becomes Keep.
		velocity = d * 200 / indexWidth;

		// フリック時の移動量が最低移動量以下なら
		if( Mathf.Abs(d) < flickMinD ){
			velocity = 0;
		// フリック時の減速とスクロールがユルい場合
		} else if(Mathf.Abs(velocity) > minV){
			ChangePhase(Phase.Keep);
		}
	}

	// 現在座標変更
	private void ChangeIndex(int _index){
		if(index != _index){
			index = _index;
		}
	}
	// フェーズ変更
	public void ChangePhase(Phase _phase){
		phase = _phase;
	}

	protected abstract Vector3 ComputeDistance	(float d);
	protected abstract bool    IsDragEnable		(Vector2 mousePosition);
	protected abstract float   ComputeD			(Vector3 distance);
}
