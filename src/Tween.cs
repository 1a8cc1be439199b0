/*
 * Animates a target's position, scale and a set of widget alphas between out and in. phase runs
 * from 0, fully out, to 1 + delay, fully in. SetStartIn, SetStartOut and the isOn setter choose
 * the direction and activate the tween, and each Update steps phase and turns it into a 0-to-1
 * time that drives the pose. Once phase hits an end, the next Update runs UpdateFinished, which
 * fires callWhenTweenIn or callWhenTweenOut. Start records the rest pose and base alphas that
 * every step is measured against.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tween : MonoBehaviour {

	public int id;

	[SerializeField]
	private Transform targetTransform;

	/// <summary>
	///     アタッチしたオプジェクトの明るさを制御するか。
	///     これにアタッチされたオブジェクトは「ここで一括して」有無を言わさずON/OFFされる。
	///     trueにすると子オブジェクト以下の全てのUILabel/Sprite/Textureが対象となるので注意!!
	///     （処理はここで行うと楽なので）
	/// </summary>
	public bool isAutoColors;
	/// <summary>
	///     フェードアニメーションの遅延時間。
	///     1以上で ONは後追い、OFFは先追いのアニメーションとなる。
	/// </summary>
	public float delay;
	[SerializeField]
	private List<UIWidget> targetColors = new List<UIWidget>();

	public bool isAutoPanelEnable = true;

	public bool isSelected;

	public Type type = Type.Right;
	public Type outType = Type.Same;

	public float speed = 0.05f;

	private bool isStart;

	// type に同じ。
	private bool _isOn;

	[SerializeField]
	private float phase;

	private Vector3 orgPosition;
	private Vector3 orgScale;

	public bool isBothDelay = true;

	private bool isFirst = true;

	private bool isPause;

	public enum Type{
		Fix,
		Left,
		Right,
		Top,
		Bottom,
		ScaleDec,
		Same,
		ScaleInc
	}

	private static readonly Vector3[] targetPositons = {
		new Vector3(0, 0, 0),
		new Vector3(-1000, 0, 0),
		new Vector3(1000,0,0),
		new Vector3(0,1700,0),
		new Vector3(0,-1700,0),
		new Vector3(0,0,0),
		new Vector3(0,0,0),
		new Vector3(0,0,0),
	};

	/// <summary>
	/// Holds the previous value of isActive, so Update runs UpdateFinished once after the tween
	/// stops and then stays idle.
	/// </summary>
	private bool isLastUpdate = true;
	[SerializeField]
	private bool isActive = true;

	private List<float> orgAlphas = new List<float>();

	private const float maxStep = 1.75f;

	public System.Action callWhenTweenIn;
	public System.Action callWhenTweenOut;

	public float getPhase{ get{ return this.phase; } }

	/// <summary>
	///     トゥイーン中 かつ まだトゥイーンしてるか
	/// </summary>
	public bool IsActive{
		get {
			if( isStart == false ){
				return false;
			}
			if( targetTransform.gameObject.activeInHierarchy == false ){
				return false;
			}
			return isActive;
		}
	}

	/// <summary>
	///     本当は IsActive だと初回がfalseだったりするので。
	/// </summary>
	public bool isAlive{
		get {
			return IsActive || _isOn;
		}
	}

	public bool IsPause{
		get{ return this.isPause; }
		set{ this.isPause = value; }
	}

	void Start(){

		// SetOnImmediate calls Start itself; this guard stops a second call from collecting the
		// widgets again.
		if(isStart){
			return;
		}
		isStart = true;

		isLastUpdate = isActive;
		isPause = false;


		StoreTransform();
		StoreAlpha();
	}

	void Update(){

		if( isPause ){
			return;
		}

		if(!isActive && !isLastUpdate){
			return;
		}

		if(!isActive){
			UpdateFinished();
		}else{
			UpdateTween();
		}

	}

	void UpdateOnImmediate(){

		if( isPause ){
			return;
		}

		if(isActive){

			UpdateTween();

			// 終わったできてたら
			if(!isActive){
				UpdateFinished();
			}
		}
	}

	// 通常Update中のトゥイーン
	void UpdateTween(){

		// 速度
		float p = speed * (Time.deltaTime * Application.targetFrameRate);

		// 速度方向No.1か-1か
		if(_isOn){
			// Example: speed 0.05, a target frame rate of 60 and a 1/30 s frame give a step of
			// 0.1, capped to 0.0875 going in; going out, the Max yields -p uncapped.
			p = Mathf.Min(p, speed*maxStep);

		}else{	// ONに近い状態なら
			p = Mathf.Max(-p, -p*maxStep);
		}
		phase += p;
		phase	= Mathf.Clamp(phase, 0f, 1f+delay);

		// 終了判定するフェーズ
		bool isClampPhase = Mathf.Approximately(phase,0f) || Mathf.Approximately(phase,1f+delay);
		// isActive最終更新とフェーズ判定が違うなら状態が変化するフェーズに達している
		bool isDirty = (isActive == isClampPhase);

		// 時間
		float time;
		// isDirty marks the frame on which phase first reaches an end while still active; time
		// then snaps to 1 or 0.
		if(isDirty){
			// trueは保険です
			time= _isOn ? 1 : 0;

		}else if(isBothDelay && !_isOn){
			// With delay 0.5, going out from 1.5 keeps time at 1 until phase drops below 1.
			// Without isBothDelay, phase - delay ends the fade at 0.5 instead. Going in, time
			// stays 0 until phase passes 0.5.
			time = Mathf.Clamp01(phase);
		}else{
			time= Mathf.Clamp01(phase - delay);
		}

		isLastUpdate = isActive;
		isActive = !isClampPhase;

		// ターゲット
		if(targetTransform != null){

			Type _outType = _isOn ? type : outType != Type.Same ? outType : type;

			Transform t = targetTransform;
			// ScaleDec adds 1 - time to the rest scale, making it one unit larger at time 0;
			// ScaleInc multiplies by time, floored at 0.01.
			if(_outType == Type.ScaleDec || isSelected) {
				t.localScale = new Vector3(
					orgScale.x + (1-time), 
					orgScale.y + (1-time), 
					orgScale.z);
			}else if(_outType == Type.ScaleInc) {
				t.localScale = new Vector3(
					orgScale.x * Mathf.Max(0.01f, time), 
					orgScale.y * Mathf.Max(0.01f, time), 
					orgScale.z);
			}else{
				t.localScale = orgScale;
			}

			if(!isSelected){
				// Offsets come from targetPositons by Type ordinal and shrink with (1 - time)
				// squared, so Right at time 0.5 sits 250 right of rest.
				t.localPosition = 
					orgPosition + targetPositons[(int)_outType] * ((1-time) * (1-time));
			}else{
				t.localPosition = 
					orgPosition;
			}
		}

		// ライトの点灯
		float t1 = time*time;
		// orgAlphas stays parallel to targetColors through StoreAlpha and AddAlphaList; each alpha
		// follows time squared.
		for (int i = 0; i < targetColors.Count; i++) {
			targetColors[i].alpha = orgAlphas[i] * t1;
		}
	}

	// 通常Update中のトゥイーン終了（切る処理とか）
	private void UpdateFinished(){

		isSelected = false;

		isLastUpdate = false;

		if(!isOn){
			// A finished out tween is parked 2000 left of rest, whatever its type.
			targetTransform.localPosition =
				orgPosition + targetPositons[(int)Type.Left] * 2;
			
			if(callWhenTweenOut != null){
				callWhenTweenOut();
			}
		} else {
			if(callWhenTweenIn != null){
				callWhenTweenIn();
			}
		}
	}

	public void SetOnImmediate(bool isOn){
		Start();
		isActive = true;
		_isOn = isOn;
		// Unless paused, one UpdateTween step then ends the tween, and UpdateFinished runs within
		// this same call.
		phase = !isOn ? 0f : 1f + delay;
		UpdateOnImmediate();
	}

	public void SetOn(bool isOn){
		isActive = true;
		_isOn = isOn;
		// Unless paused, the end pose applies now; the callback follows on the next Update.
		phase = !isOn ? 0f : 1f + delay;
		Update();
	}

	/// <summary>
	///     強制的にOFFにするときに使う
	///     StartしてないのでStartも引数が欲しくなった
	/// </summary>
	/// <param name="type">Type.</param>
	public void SetStartOut(Type type){
		isActive = true;
		_isOn = false;
		phase = 1f + delay;
		outType = type;
		Update();
	}

	/// <summary>
	///     強制的にONにするときに使う
	///     StartしてないのでStartも引数が欲しくなった
	/// </summary>
	/// <param name="type">Type.</param>
	public void SetStartIn(Type type){
		isActive = true;
		_isOn = true;
		phase = 0;
		this.type = type;
		Update();
	}

	/// on/off
	public bool isOn {
		get{ return _isOn; }
		set{
			// Phase is kept, so flipping direction mid-tween reverses from the current point;
			// isFirst lets the first assignment run even when the value is unchanged.
			if( _isOn != value || isFirst ){
				isFirst = false;
				_isOn = value;
				this.isActive = true;
				Update();
			}
		}
	}

	/// 座標を初期化し、元の値を保持する
	private void StoreTransform(){

		if(targetTransform == null){
			targetTransform = this.gameObject.transform;
		}

		orgPosition = targetTransform.localPosition;
		orgScale = targetTransform.localScale;
	}

	/// <summary> 対象のx座標を書き換えます </summary>
	/// <param name="x"> 新しいポジションのx座標 </param>
	public void WriteOrgPositionX(float x)
	{
		orgPosition.x = x;
	}

	/// <summary> 対象のy座標を書き換えます </summary>
	/// <param name="y"> 新しいポジションのy座標 </param>
	public void WriteOrgPositionY(float y)
	{
		orgPosition.y = y;
	}

	/// <summary> 対象のyスケールを書き換えます </summary>
	/// <param name="y"> 新しいスケールのy値 </param>
	public void WriteOrgScaleY(float y)
	{
		orgScale.y = y;
	}

	// 最初のalphaを格納
	private void StoreAlpha(){
		if(isAutoColors){
			// Only active objects at and below this one are gathered.
			targetColors.AddRange(GetComponentsInChildren<UILabel>());
			targetColors.AddRange(GetComponentsInChildren<UISprite>());
			targetColors.AddRange(GetComponentsInChildren<UITexture>());
		}

		foreach (UIWidget widget in targetColors) {
			orgAlphas.Add(widget.color.a);
		}
	}

	/// <summary>
	/// アルファ対象リストに、動的に要素を追加します
	/// </summary>
	public void AddAlphaList(UIWidget newTarget)
	{
		if(newTarget != null)
		{
			targetColors.Add(newTarget);
			orgAlphas.Add(newTarget.color.a);
		}
	}

	[ContextMenu("ON")]
	void DebugOn(){
		SetStartIn(type);
	}

	[ContextMenu("OFF")]
	void DebugOff(){
		SetStartOut(outType);
	}

}
