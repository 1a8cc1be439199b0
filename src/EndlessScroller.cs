using UnityEngine;

/// <summary> 無限スクロールのテーブル (ドラッグで縦に動き、0～totalHeight-windowHeight の範囲に収まる。ドラッグを受けるコライダーを持つ) </summary>
[RequireComponent(typeof(BoxCollider))]
public class EndlessScroller : MonoBehaviour
{
	/// <summary> 使い回す行の数 </summary>
	public int viewCount;
	/// <summary> 行の高さ </summary>
	public float cellHeight;
	/// <summary> 全体の高さ </summary>
	public float totalHeight;
	/// <summary> 表示領域の高さ </summary>
	public float windowHeight;
	/// <summary> 慣性スクロール量 (1フレーム分) </summary>
	public float mDeltaScrollY;

	private bool moving = true;
	private bool pressed;
	private float targetY;
	private float moveTime;

	/// <summary> スクロールできるか </summary>
	public bool isMoving { get { return moving; } }

	/// <summary> スクロールの可否 </summary>
	public void SetMoving( bool _isMoving )
	{
		moving = _isMoving;
		if( !moving ){ mDeltaScrollY = 0; moveTime = 0; }
	}

	/// <summary> 位置を割合 (0～1) で指定 </summary>
	public void MovePosition( float _ratio )
	{
		mDeltaScrollY = 0;
		moveTime = 0;
		SetY( _ratio * scrollRange );
	}

	/// <summary> 位置を割合 (0～1) へ _time 秒で動かす </summary>
	public void MovePositionPress( float _ratio, float _time )
	{
		mDeltaScrollY = 0;
		targetY = _ratio * scrollRange;
		moveTime = _time;
		if( moveTime <= 0 ){ SetY( targetY ); }
	}

	/// <summary> NGUIのドラッグ </summary>
	public void OnDrag( Vector2 delta )
	{
		if( !moving ){ return; }
		moveTime = 0;
		mDeltaScrollY = delta.y;
		SetY( transform.localPosition.y + delta.y );
	}

	/// <summary> NGUIの押下 </summary>
	public void OnPress( bool isDown )
	{
		pressed = isDown;
		if( isDown ){ mDeltaScrollY = 0; }
	}

	void Update()
	{
		if( moveTime > 0 )
		{
			float y = transform.localPosition.y;
			float t = Mathf.Min( 1f, Time.deltaTime / moveTime );
			moveTime -= Time.deltaTime;
			SetY( y + ( targetY - y ) * t );
			return;
		}
		if( pressed || mDeltaScrollY == 0 ){ return; }
		SetY( transform.localPosition.y + mDeltaScrollY );
		mDeltaScrollY *= 0.9f;
		if( Mathf.Abs( mDeltaScrollY ) < 0.1f ){ mDeltaScrollY = 0; }
	}

	private float scrollRange { get { return Mathf.Max( 0f, totalHeight - windowHeight ); } }

	private void SetY( float y )
	{
		Vector3 pos = transform.localPosition;
		pos.y = Mathf.Clamp( y, 0f, scrollRange );
		transform.localPosition = pos;
	}
}
