/*
 * Moves one skill notice element each frame. A title element only slides along x toward
 * GoalPosition_X. A character-list element slides along x to the goal, waits LeftMoveStopTime
 * seconds, and then rises along y toward GoalPosition_Y. Its alpha tweens switch on when it gets
 * within TweenAlphaActive_RangeError of that y, and DestroyPrefab is destroyed on arrival.
 * GetParameta supplies the speeds and goals, Awake prepares the icon loader, and CharaListDataSet
 * fills the text and icon.
 */
using UnityEngine;

public class ConnectSkillNoticeMove : MonoBehaviour {

	[SPEvent.Tooltip("オブジェクトそのもののタイプ")]
	public enum ObjectType
	{
		ConnectSkillNoticeCharaList = 0,		//Charaのリスト
		ConnectSkilNoticelTitle = 1,			//スキルノーティスタイトル
	}
	[SPEvent.Tooltip("オブジェクトそのもののタイプ")]
	public ObjectType Objecttype;


	[SPEvent.Tooltip("左移動終了処理")]
	public GameObject DestroyPrefab;
	[SPEvent.Tooltip("TweenAlpha")]
	public TweenAlpha Icon_Alpha;
	[SPEvent.Tooltip("TweenAlpha")]
	public TweenAlpha Label_Alpha;
	[SPEvent.Tooltip("TweenAlpha")]
	public TweenAlpha Bg_Alpha;
	[SPEvent.Tooltip("TweenAlpha")]
	public UILabel Label_UILabel;

	//アイコンテクスチャ取得用.
	public UITexture Icon_UITexture;
	/// <summary>
	/// Added in Awake when none is assigned.
	/// </summary>
	public UnitIconLoader	iconLoader;

	[SPEvent.Tooltip("移動終着点")]
	public float GoalPosition_X;
	[SPEvent.Tooltip("移動終着点")]
	public float GoalPosition_Y;
	[SPEvent.Tooltip("左移動速度")]
	public float LeftSpeed_Value;
	[SPEvent.Tooltip("左移動の_終着点において待機する時間")]
	public float LeftMoveStopTime;						//左移動の_終着点においてこの時間待機する.
	/// <summary>
	/// Seconds spent in the UpMove state so far. Reset to zero in Awake.
	/// </summary>
	[SPEvent.Tooltip("左移動停止秒数Count")]
	public float LeftMoveStopTime_count;
	[SPEvent.Tooltip("上移動速度")]
	public float UpSpeed_Value;
	[SPEvent.Tooltip("Alpha開始位置調整値")]
	public float TweenAlphaActive_RangeError;						//慣性ずれなどを殺しきる{誤差}範囲を指定.

	public UITexture iconTexture
	{
		// Forwards to iconLoader.texture. With no loader, the setter does nothing and the getter
		// returns null.
		set { if( iconLoader ) iconLoader.texture = value; }
		get { return iconLoader ? iconLoader.texture : null; }
	}

	void Awake() 
	{
		//アイコンロード用.
		if(iconLoader == null){
			// The loader must exist before iconTexture is assigned, or the assignment would be
			// dropped.
			iconLoader = gameObject.AddComponent<UnitIconLoader>();
		}

		iconTexture = Icon_UITexture; 

		// The alpha tweens stay off until the vertical move nears its goal.
		TweenAlphaState (false);

		LeftMoveStopTime_count = 0;

	} // Awake().


	void Start () 
	{

	}
	

	void Update () 
	{

		// The title element never changes state; it rests at the goal x. Only list elements go
		// through MoveState.
		switch (Objecttype) {
		case ObjectType.ConnectSkilNoticelTitle:
			LeftMove(LeftSpeed_Value);
			break;

		case ObjectType.ConnectSkillNoticeCharaList:
			LeftAndUpMove ();
			break;
		}

	} // Update().
	

	public void GetParameta(Vector3 Titleposition ,float _LeftSpeed_Value , float _UpSpeed_Value , float _UpMoveIntervalTime , float _TweenAlphaActive_RangeError)
	{
		// Only x and y of Titleposition are kept. _UpMoveIntervalTime becomes the wait before the
		// vertical move starts.
		LeftSpeed_Value = _LeftSpeed_Value;					//左移動速度セット.
		UpSpeed_Value = _UpSpeed_Value;						//上移動速度セット.
		LeftMoveStopTime = _UpMoveIntervalTime;				//左処理終了時間.
		TweenAlphaActive_RangeError = _TweenAlphaActive_RangeError;		//アルファ開始ライン調整.

		GoalPosition_X = Titleposition.x;					//タイトルポジションをセット.
		GoalPosition_Y = Titleposition.y;

	} // GetParameta().


	enum MoveState
	{
		LeftMove = 0,				//左移動.
		UpMove,						//上移動.
		End,						//終了.
	};

	/// <summary>
	/// Starts at LeftMove, the enum's zero value.
	/// </summary>
	MoveState Movestate;

	public void LeftAndUpMove()
	{
		switch (Movestate) {

		case MoveState.LeftMove: 
			FastLeftMove (LeftSpeed_Value);
			break;
			
		case MoveState.UpMove:
			// The vertical move starts once the count exceeds the wait. With a 0.5 s wait at 60
			// fps, that is about the 31st frame.
			LeftMoveStopTime_count += Time.deltaTime;
			if (LeftMoveStopTime < LeftMoveStopTime_count){
				SecondUpMove (UpSpeed_Value);
			}
			break;
			
		case MoveState.End: 
			Destroy (DestroyPrefab);
			break;
			
		default:
			break;
		}
	}


	public void LeftMove(float SpeedValue)
	{
		float Dx = SpeedValue;						//左移動速度.
		// The step scales with frame time. A speed of 600 at 0.016 s per frame gives 9.6 units per
		// frame.
		Dx = Time.deltaTime * Dx;

		// MoveTowards never overshoots the goal, and z is forced to 0 every frame.
		transform.position = Vector3.MoveTowards (
			transform.position ,								//現在位置.
			new Vector3(GoalPosition_X , transform.position.y , 0) ,			//ゴールする位置.
			Dx
			);													//移動スピード 1フレームで移動すべき量を入れる.

	} // LeftMove().


	public void FastLeftMove(float SpeedValue)
	{
		float Dx = SpeedValue;						//左移動速度.
		Dx = Time.deltaTime * Dx;

		transform.position = Vector3.MoveTowards (
			transform.position ,								//現在位置.
			new Vector3(GoalPosition_X , transform.position.y , 0) ,			//ゴールする位置.
			Dx
			);													//移動スピード 1フレームで移動すべき量を入れる.

		//目的地の判定.
		float  juzi = (transform.position.x - GoalPosition_X) >= 0 ? transform.position.x - GoalPosition_X : -(transform.position.x - GoalPosition_X);
		// An x distance under 0.001 counts as arrival and starts the wait. MoveTowards lands
		// exactly on the goal once it is within one step.
		const float nagasa = 0.001f;

		if (juzi < nagasa) {  
			Movestate = MoveState.UpMove; 						//目的地に着いたら.次の処理へ移行.
		}
	} // FastLeftMove().


	public void SecondUpMove(float SpeedValue)
	{
		float Dy = SpeedValue;						//上移動速度.
		Dy = Time.deltaTime * Dy;

		transform.position = Vector3.MoveTowards (
			transform.position ,								//現在位置.
			new Vector3(transform.position.x , GoalPosition_Y , 0) ,			//ゴールする位置.
			Dy
			);													//移動スピード 1フレームで移動すべき量を入れる.

		//目的地の判定.
		float  juzi = (transform.position.y - GoalPosition_Y) >= 0 ? transform.position.y - GoalPosition_Y : -(transform.position.y - GoalPosition_Y);
		const float nagasa = 0.001f;

		// With a range of 50 and a goal y of 100, the tweens turn on at y 140, because 40 < 50.
		if(juzi < TweenAlphaActive_RangeError){
			TweenAlphaState (true);
		}

		// Arrival within 0.001 switches to End, where LeftAndUpMove destroys DestroyPrefab.
		if (juzi < nagasa) {
			Movestate = MoveState.End; 								//目的地に着いたら.次の処理へ移行.
		}
	} // SecondUpMove().


	public void TweenAlphaState(bool State)
	{
		// The tweens are toggled only when all three are assigned. If any one is missing, none of
		// them change.
		if ((Icon_Alpha != null) && (Label_Alpha != null) && (Bg_Alpha != null)) {

			Icon_Alpha.enabled = State;
			Label_Alpha.enabled = State;
			Bg_Alpha.enabled = State;

		}

	} // TweenAlphaState().


	public void CharaListDataSet(ConnectSkillProducer.NoticeCharaSetData _noticeData, int _CharaTextureScale)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		Label_UILabel.text = _noticeData.cSkillDetailText;

		Unit unit = ed.GetUnit(_noticeData.chara_id);
		// The icon id comes from the unit's grade. The layout below runs only after the texture
		// has loaded.
		iconLoader.LoadIconTexture(unit.GetIconImageId(_noticeData.grade),
			()=>{

				// A chara_id of 0 hides the icon. An id below 1, or one not found in ed.units,
				// leaves the rest of the layout undone.
				iconTexture.enabled = (_noticeData.chara_id != 0);
				if(_noticeData.chara_id	< 1){ return; }
				
				if(ed.units.ContainsKey(_noticeData.chara_id) == false){ return; }
				
				// The icon gets a fixed depth and a square size of _CharaTextureScale. It is set
				// to unit scale and placed at Icon_UITexture's local position.
				iconTexture.depth = 175;
				
				Transform RockonCharaTextureTransform = iconTexture.transform;
				
				iconTexture.width = _CharaTextureScale;
				iconTexture.height = _CharaTextureScale;
				
				RockonCharaTextureTransform.localScale = Vector3.one;
				RockonCharaTextureTransform.localPosition = Icon_UITexture.transform.localPosition;
			}
		);
		
	} // CharaListDataSet().

}	// ConnectSkillNoticeMove.
