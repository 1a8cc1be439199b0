/*
 * Maps drag input onto a fractional page position that wraps over count pages, then applies flick
 * inertia and eases to a page. Input arrives as StartTouch, then Move for each delta, then Flick
 * on release, while Update runs every frame. index holds the settled page, dispIndex the drawn
 * one, and drag and velocity carry the gesture between calls.
 */
using UnityEngine;

public abstract class FlickMenuBase {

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

	protected FlickMenuBase(){
	}
	/// <summary>
	/// count stays 0 here, so Renew must set it before a drag pages; the modulo by count throws on
	/// zero.
	/// </summary>
	public FlickMenuBase (float indexWidth, float min, float max) {
		this.indexWidth = indexWidth;
		validRangeMin = min;
		validRangeMax = max;
	}
	public FlickMenuBase (int count, float indexWidth, float min, float max) {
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
			// A velocity of 30 with resist 0.9 needs 11 frames of replay through Move to fall to
			// 10 or below.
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
				// Each step keeps duration of the remaining gap, so 0.4 becomes 0.36, until
				// Mathf.Approximately reports arrival.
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

	/// 現在座標変更
	private void ChangeIndex(int index){
		if(this.index != index){
			this.index = index;
		}
	}
	/// フェーズ変更
	public void ChangePhase(Phase phase){
		this.phase = phase;
	}

	/// ドラッグ
	public void Move(Vector3 distance){
		if( !dragEnable ){
			return;
		}

		float d = ComputeD(distance);
		// Example with width 80 and count 4: drag -45 passes -40, so index 0 wraps to 3 and drag
		// becomes 35, drawn at 3.4375.
		drag -= d;

		if(drag > indexWidth * 0.5f){
			ChangeIndex( (index+1) % count );
			drag -= indexWidth;
			velocity *= pduration;
		}
		if(drag < -indexWidth * 0.5f){
			ChangeIndex( (index-1 + count) % count );
			drag += indexWidth;
			velocity *= pduration;
		}
		dispIndex = Mathf.Repeat(index + drag / indexWidth, count);
	}

	// フリック後、なるべく切れる部分を写さないよう終了させる
	private void SmoothMove(){

		if(dragIndex != index){
			return;
		}

		// Positive velocity lowers dispIndex because Move subtracts it from drag, so only a view
		// still moving away from index passes the next check.
		float d = CalcDuration();

		// 遠い方から近い方に行くときは何もしない
		if( d * velocity >= 0 ){
			return;
		}

		float _index = dispIndex;
		// 速度プラスで遠い方から近い方に行くときは計算用の相対位置を調整
		if(velocity > 0 && d < 0){
			// Example: index 2, dispIndex 2.3 and negative velocity give a fraction of 0.3,
			// squared 0.09, so index moves on to 3.
			_index -= count;
		}

		// インデックスからどれだけ離れているか（絶対値）
		float part_index = (_index - index) % 1.0f;
		// Squares between 0.0225 and 0.25 mean 0.15 to 0.5 of a page past index; smaller
		// overshoots ease back.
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
			// With count 4 and index 3, dispIndex 0.2 gives (-2.8 + 4) * 0.9 = 1.08, which Update
			// wraps to 0.08.
			length = (  length + count ) * duration;
		// リストより下に伸びてる
		} else {
			length = (  length - count ) * duration;
		}

		return length;
	}

	/// 感圧の終了通知
	public void ResetTouch(){
		dragEnable = false;
	}
	
	/// 感圧開始
	public void StartTouch(Vector2 inputPosition){
		dragEnable = IsDragEnable(inputPosition);
		drag = 0;
		dragIndex = index;

		isDrag = true;
		ChangePhase(Phase.Drag);

		velocity = 0f;
	}

	/// フリック（ドラッグ終了）
	public void Flick(Vector3 distance){
		float d = ComputeD(distance);

		isDrag = false;
		ChangePhase(Phase.Reduction);

		if( !dragEnable ){
			return;
		}
		// Width 100 and a release of -15 give velocity -30, which is beyond minV, so phase becomes
		// Keep.
		velocity = d * 200f / indexWidth;


		// フリック時の移動量が最低移動量以下なら
		if( Mathf.Abs(d) < flickMinD ){
			velocity = 0;
		// フリック時の減速とスクロールがユルい場合
		} else if(Mathf.Abs(velocity) > minV){
			ChangePhase(Phase.Keep);
		}
	}

	protected abstract bool IsDragEnable(Vector2 inputPosition);
	protected abstract Vector3 ComputeDistance(float d);
	protected abstract float ComputeD(Vector3 distance);
}
