/*
 * Base for items placed on the battle map that fade, float, bob and scale as the player interacts
 * with them. SetResource must be called first to hand over the sprite, panel, shadow and particle;
 * until then Update and TransUpdate return at once because image is null. Callers change state
 * through SetActive, SetView, SetRiseUp and RankUpMotion, and each Update eases those states
 * toward their targets, combines fade and blend into one alpha and writes it, with the positions,
 * to the sprite, shadow and particle. Subclasses supply use, hit and turn behaviour and the lift
 * hooks.
 */
using UnityEngine;


public abstract class BattleFieldItem : MarkerManager.IMarkerPoint, BattleSpeedIcon.IconAccessor
{
	const float cOffsetYStart = 35.0f;
	const float cOffsetYCircle = 5.0f;
	const float cOffsetYEnd = 135.0f;

	const float cRiseUpMulTime = 5.0f;
	const float cCircleMulTime = 0.5f;
	const float cAlphaMulTime = 2.0f;
	const float cRankUpMulTime = 2.0f;
	const float cRankUpMulScale = 0.5f;

	const float cShadowScale = 0.5f;
	const float cBlendMulTime = 3.3333333f;

	float offsetY = cOffsetYStart;
	static readonly Vector3 cShadowOffset = Vector3.forward * 100;

	//地面
	protected UISprite image;
	protected UIPanel panel;
	protected SpriteEffectController shadow;

	//パーティクル
	protected BattleParticle particle;

	//ゲーム管理
	protected GameManager gm;

	//位置関係
	public Vector2 mapPosition = Vector2.zero;
	/// <summary>
	/// The on-screen anchor sits above mapPosition by the current lift offset, which runs from 35
	/// at rest to 135 when fully raised.
	/// </summary>
	public Vector2 mapViewPosition{ get{ return mapPosition - Vector2.up * offsetY; } }
	public Vector2 imagePosition{ get{ return image ? (Vector2)image.cachedTransform.position : Vector2.zero; } }
	public Vector3 imagePosition_v3{ get{ return image ? image.cachedTransform.position : Vector3.zero; } }

	//マーカー位置
	public Vector2 IMarkerPoint_getMarkerTransPosition{ get{ return imagePosition; } }

	//アイコン取得
	public UIWidget getIcon{ get{ return image; } }

	//----------------------------------------

	//更新
	public abstract void UseItem();
	public abstract bool isUseItem();
	public abstract void TurnUpdate();

	//タッチ可能か
	public abstract bool IsHit( Vector2 point );

	//----------------------------------------

	float lerpT = 0;
	//表示パラメータ
	bool active = true, _active = true, riseUp = false;
	/// <summary>
	/// _alpha is the fade driven by active; _blend is the view blend eased from _bFrom to _bTo
	/// while _bTime counts down from 1 to 0.
	/// </summary>
	float _alpha = 1.0f, _blend = 1.0f, _bFrom, _bTo = 1.0f, _bTime;
	float riseT = 0, _riseT = 0;

	//ランクアップ制御
	bool rankUp = false;
	float rankUpT = 0;

	//最後に残る状態
	bool destroy = false;

	//暫定カスタムデータ
	protected BattleParticle.CustomParticle riseCP = new BattleParticle.CustomParticle();
	protected BattleParticle.CustomParticle fallCP = new BattleParticle.CustomParticle();

	//カスタムデータ初期化
	protected void ResetCustomData()
	{
		//近づくときにカスタム
		riseCP.maxDist = cOffsetYStart;
		riseCP.minSize = 30;
		riseCP.maxSize = 50;
		riseCP.minScalar = 0;
		riseCP.maxScalar = 3;
		riseCP.emitType = BattleParticle.ParticleType.RiseUp;

		//基本と離れるときにカスタム
		fallCP.maxDist = 20;
		fallCP.minDist = 0;
		fallCP.minSize = 25;
		fallCP.maxSize = 30;
		fallCP.minScalar = 0;
		fallCP.maxScalar = 1.5f;
		fallCP.alpha = 0.2f;
		fallCP.emitType = BattleParticle.ParticleType.RiseUp;
	}
	
	//---------------

	//画面に描画するオブジェクトを参照します
	public void SetResource( 
		UISprite image, 
		UIPanel panel, 
		SpriteEffectController shadow, 
		System.Func<BattleParticle> particleCall )
	{
		this.image = image;
		this.panel = panel;
		this.shadow = shadow;
		this.gm = GameManager.instance;
		this.particle = particleCall();
		ResetCustomData();
	}

	//表示状態を切り替えます
	protected void SetActive( bool enable )
	{
		// _active keeps the old state so Update sees a mismatch and starts fading; it is not
		// touched when the state does not change.
		if( active != enable ){ _active = active; }
		SetView( true );
		active = enable;
	}

	//表示してるかどうか取得、破棄スイッチよう
	protected bool SetActiveCheck( bool enable )
	{
		SetActive( enable );
		// True only once the fade has fully finished in the requested direction, so a caller can
		// wait before destroying the item.
		return enable ? 1.0f <= _alpha : _alpha <= 0.0f;
	}

	//画面表示状態を切り替えます
	public void SetView( bool view )
	{
		_bFrom = _blend;
		_bTo = view ? 1.0f : 0;
		// With cBlendMulTime about 3.33 the blend reaches its target in roughly 0.3 seconds.
		_bTime = 1f;
	}

	//画面表示状態を即切り替えます
	public void SetViewFix( bool view )
	{
		_blend = view ? 1.0f : 0;
		// Update runs at once so the new blend reaches the sprite this frame; a blend still
		// running from SetView keeps recomputing _blend afterwards.
		Update();
	}

	//昇降状態を変更します
	public void SetRiseUp( bool riseUp )
	{
		// XOR fires the approach or leave hook only when the lift state actually changes, so
		// repeating the same value does nothing.
		if( this.riseUp ^ riseUp )
		{
			if( riseUp ){ ProcessAfterApproachItem(); }
			else{ ProcessAfterLeaveItem(); }
		}
		this.riseUp = riseUp;
	}

	//ランクアップ演出を開始します
	protected void RankUpMotion()
	{
		// A rank-up that is already playing is not restarted.
		if( rankUp ){ return; }
		rankUp = true;
		rankUpT = 0;
	}

	//破棄対象に指定します
	public void SetDestroy( bool destroy )
	{
		this.destroy = destroy;
	}


	//破棄状態なら破棄処理を実行
	public bool SafeDestroy()
	{
		// Only items marked through SetDestroy are torn down, and the return value tells the
		// caller whether that happened.
		if( !destroy ){ return false; }
		Destroy();
		return true;
	}

	//破棄状態か
	public bool IsDestroy(){ return destroy; }

	//破棄
	public virtual void Destroy()
	{
		if( image ){ Object.Destroy( image.cachedGameObject ); }
		if( panel ){ Object.Destroy( panel.cachedGameObject ); }
		if( shadow ){ Object.Destroy( shadow.cachedGameObject ); }
		if( particle ){ Object.Destroy( particle.cachedGameObject ); }
	}

	//座標を変更
	protected virtual void TransUpdate( Vector2 position )
	{
		if( image == null ){ return; }
		
		//影用の余計なから表示
		Vector3 v = Vector3.zero;
		v.x = position.x;
		v.y = -position.y;
		// Depth is the flipped y times invHeight times 100, so sprites layer by their map row.
		v.z = v.y * gm.invHeight * 100;
		image.cachedTransform.localPosition = v;
	}

	//更新。実行すると内部演算を行い描画に反映されます
	public virtual void Update()
	{
		if( image == null ){ return; }

		float delta = Time.deltaTime;

		//全体サインカーブ
		lerpT += delta * 0.5f;
		// lerpT cycles through 0 to 1 every two seconds and drives the bobbing sine below.
		while( 1.0f < lerpT ){ lerpT -= 1.0f; }

		//持ち上がり演算
		riseT = Mathf.Clamp01( riseT + ( riseUp ? 1 : -1 ) * delta * cRiseUpMulTime );

		//持ち上がり反映
		if( _riseT != riseT ){
			offsetY = Mathf.Lerp( cOffsetYStart, cOffsetYEnd, GameBattle.GameUtility.EaseOutCubic( riseT ) );
			_riseT = riseT;
		}

		//表示演算
		
		float tempA = _alpha;
		if( _active != active )
		{
			// At cAlphaMulTime 2 a fade takes half a second; reaching 0 hides the sprite and
			// shadow, and reaching 1 ends the fade.
			_alpha = Mathf.Clamp01( _alpha + ( active ? 1.0f : -1.0f ) * delta * cAlphaMulTime );

			if( _alpha <= 0.0f )
			{
				image.cachedGameObject.SetActive( false );
				if( shadow ){ shadow.SetActive( false ); }
				_active = false;
			}
			else
			{
				image.cachedGameObject.SetActive( true );
				if( shadow ){ shadow.SetActive( true ); }
				if( 1.0f <= _alpha ){ _active = true; }
			}
		}

		if( 0.0f < _bTime )
		{
			_bTime = Mathf.Max( 0, _bTime - delta * cBlendMulTime );
			_blend = _bTo + ( _bFrom - _bTo ) * _bTime;
		}
		// Uses the alpha from before this frame's fade step, so an item that was fully hidden
		// skips the rest of the frame, including the first frame of a fade-in.
		if( tempA <= 0.0f ){ return; }

		float a = _alpha * _blend;

		//描画反映
		image.alpha = a;
		if( shadow )
		{
			shadow.mulColor = new Color( 1, 1, 1, a );
		}

		//パーティクル更新
		if( particle )
		{
			//見えてないなら表示しない
			if( a <= 0 ){ particle.Stop(); }
			else{ particle.Play( true ); }

			//1に近い程浮いて離れるように
			if( 1.0f <= riseT ){ particle.customData = riseCP; }
			else{ particle.customData = fallCP; }
		}

		//ランクアップ演算
		if( rankUp )
		{
			rankUpT = Mathf.Min( rankUpT + delta * cRankUpMulTime, 1.0f );
			image.cachedTransform.localScale = GameBattle.GameUtility.RankUpLerpToVec3( rankUpT );
			if( 1.0f <= rankUpT ){ rankUp = false; }
		}
		

		//----------------------

		//ワールドに反映
		Vector3 position = Vector3.zero;
		position.x = GameBattle.GameUtility.mirrorWorld ? -mapPosition.x : mapPosition.x;
		position.y = -mapPosition.y;
		// z blends from the row-based depth toward -1 as the item rises, times 100, so a lifted
		// item is pulled toward one fixed depth.
		position.z = Mathf.Lerp( position.y * gm.invHeight, -1f, riseT ) * 100;
		float lerp = Mathf.Sin( lerpT * 2.0f * Mathf.PI );

		float y = offsetY + lerp * cOffsetYCircle;
		if( shadow ){ 
			shadow.cachedTransform.localPosition = position + cShadowOffset;
			// The shadow shrinks as the item rises and pulses with the bob: at rest with lerp 0
			// its scale is 0.5, and fully raised it is 0.25.
			shadow.cachedTransform.localScale = Vector3.one * ( 1 - riseT * 0.5f - lerp * 0.2f ) * 0.5f;
		}
		position.y += y;
		image.cachedTransform.localPosition = position;

		//パーティクルをワールドに反映
		if( particle )
		{
			// The particle emits in the plane z 0, while its transform sits 0.1 further along z
			// than the sprite.
			float z = position.z + 0.1f;
			position.z = 0;
			particle.emitPoint = position;
			particle.cachedTransform.localPosition = Vector3.forward * z;
		}
	}

	//昇降中描画演算前処理
	protected virtual void ProcessAfterApproachItem(){}

	//降下中描画演算前処理
	protected virtual void ProcessAfterLeaveItem(){}
}
