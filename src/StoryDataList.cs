/*
 * Plays a story as a legacy Animation clip assembled at runtime from the stored curve and event
 * lists. Start makes sure an InputManager exists, builds the letterbox panels, skip button and
 * wipe from Resources unless LoadResourcesData already ran, then adds the hidden tap prompt under
 * the front panel. Playback is steered through the speed of every AnimationState: Stop and
 * ProceedTouch set it to zero and keep the old value, Replay restores it, and Loop, Skip and the
 * wipe transition move the time. currentTime reports frames at 60 per second, which child elements
 * use to trigger their audio.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ストーリーデータ.
/// </summary>
[System.Serializable]
public class StoryDataList : StoryDataLibrary {
	//開始時のコールリスト
	public delegate void setFinishCallBack();
	public int id;
	
	//ストーリーリファレンス
	protected Animation m_animation;
	//タイトルのアニメーション名
	public string title = string.Empty;
	//ストーリーの曲線リスト
	public List<StoryDataCurve> m_StoryDataCurve = new List<StoryDataCurve>();
	//アニメーションイベントデータ追加
	//内部保存専用＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
	public List<StoryDataEvent> m_AnimationEvent = new List<StoryDataEvent>();
	//アニメーション一時停止用フラグ.
	private bool stopFlag;
	//Sデバッグ用再生中にタッチで停止するためのフラグ
	private bool touchFlag;
	//開始時のコールデリゲート
	private setFinishCallBack m_callback;
	//ストーリー再生スピード
	private float m_speed = 1.0f;
	//ストーリー一時停止用、前の再生スピード
	private float m_oldSpeed = 1.0f;
	//タッチ管理取得用
	private InputManager input;
	//タッチで停止横縞
	private GameObject		m_storyScreenTap;
	//レターボックス
	private GameObject		m_storyLetterBox;
	//レターボックス
	private GameObject		m_storyLetterBoxFront;
	//トランジションWipe
	private BattleWipe		m_wipe;
	//resources.フラグ.
	private bool			resourcesFlag;

	public LanguageUtil		m_languageUtil;

	/// <summary>
	/// Read by Start and LoadResourcesData when assigning sprite atlases, so SetStoryAtlas has to
	/// be called before those run; DestroyResourcesData clears it.
	/// </summary>
	private UIAtlas storyAtlas;

	/// <summary>
	/// スクリーンタップのResourcesパス.
	/// </summary>
	/// <returns>The resources path.</returns>
	public static string GetResourcesPath()
	{
		// Prefab for the tap prompt that Start instantiates under the front panel and ProceedTouch
		// shows.
		return "Prefabs/Story/StoryScreenTap";
	}

	/// <summary>
	/// レターボックスのResourcesパス.
	/// </summary>
	/// <returns>The resources path.</returns>
	public static string GetResourcesPathLetterBox()
	{
		return "Prefabs/Story/StoryLetterBox";
	}

	/// <summary>
	///  初期設定.
	/// </summary>
	protected void Start()
	{
		// Update reads input.Action every frame, so an InputManager is created here when none
		// exists yet.
		input = InputManager.getInstance;
		if( input == null )
		{
			//タッチ管理がないにアタッチしている場合生成
			InputManager.Create();
			input = InputManager.getInstance;
		}
		// Every Start begins unpaused at normal speed with no pending touch-wait.
		m_speed = 1;
		m_oldSpeed = m_speed;
		stopFlag = false;
		touchFlag = false;
		//resourcesFlagが立っていなかったら
		if( !resourcesFlag )
		{
			//resourcesのデータ取得
			LoadResourcesData();
		}

		//アプリ下のタップのアニメーション追加
		m_storyScreenTap = GameObject.Instantiate( Resources.Load( GetResourcesPath() ) ) as GameObject;
		// Reparenting keeps the world position, so the prefab's local x and y are saved first and
		// restored afterwards; z becomes 0 and scale 1.
		float x = m_storyScreenTap.transform.localPosition.x;
		float y = m_storyScreenTap.transform.localPosition.y;
		m_storyScreenTap.transform.parent = m_storyLetterBoxFront.transform;
		m_storyScreenTap.layer = m_storyLetterBoxFront.layer;
		m_storyScreenTap.transform.localScale = Vector3.one;
		m_storyScreenTap.transform.localPosition = new Vector3( x, y );
		// The prefab must carry a UISprite; it gets the same atlas as the letterbox pieces.
		m_storyScreenTap.GetComponent<UISprite>().atlas = GetStoryAtlas();

		// Stays hidden until ProceedTouch shows it; Update hides it again when a touch resumes
		// playback.
		m_storyScreenTap.SetActive( false );
		
		base.Start();
	}

	/// <summary>
	/// ストーリーのアトラスを指定.
	/// </summary>
	public void SetStoryAtlas( UIAtlas atlas )
	{
		storyAtlas = atlas;
	}

	/// <summary>
	/// ストーリーのアトラスを指定.
	/// </summary>
	protected UIAtlas GetStoryAtlas()
	{
		return storyAtlas;
	}

	/// <summary>
	/// Resourcesから作るデータ取得.
	/// </summary>
	public void LoadResourcesData()
	{
		// Set first so a later Start does not build the panels a second time.
		resourcesFlag = true;

		//ストーリーの黒線追加
		m_storyLetterBox = new GameObject( "LetterBox" );
		m_storyLetterBox.transform.parent = transform;
		m_storyLetterBox.transform.localScale = Vector3.one;
		m_storyLetterBox.transform.localPosition = Vector2.zero;
		UIPanel panel = m_storyLetterBox.AddComponent<UIPanel>();
		// The letterbox panel's queue starts at 4200 and the front panel's at 4300 with a higher
		// depth, so the skip button and tap prompt draw above the black bars.
		panel.renderQueue = UIPanel.RenderQueue.StartAt;
		panel.startingRenderQueue = 4200;
		panel.depth = 30;
		// The layer is copied from the parent only when there is one; otherwise the new object
		// keeps its default layer.
		if(transform.parent) m_storyLetterBox.layer = transform.parent.gameObject.layer;

		//前面ボタンゲームオブジェクト追加
		m_storyLetterBoxFront = new GameObject( "LetterBoxFront" );
		m_storyLetterBoxFront.transform.parent = transform;
		m_storyLetterBoxFront.transform.localScale = Vector3.one;
		m_storyLetterBoxFront.transform.localPosition = Vector2.zero;
		UIPanel panelFront = m_storyLetterBoxFront.AddComponent<UIPanel>();
		panelFront.renderQueue = UIPanel.RenderQueue.StartAt;
		panelFront.startingRenderQueue = 4300;
		panelFront.depth = 50;
		if(transform.parent) m_storyLetterBoxFront.layer = transform.parent.gameObject.layer;

		//黒帯に子ゲームオブジェクトを追加
		GameObject clone = GameObject.Instantiate( Resources.Load( GetResourcesPathLetterBox() ) ) as GameObject;
		// The letterbox prefab must have a StoryDataLibrary whose child list holds the pieces;
		// each is matched by its GameObject name.
		StoryDataLibrary cloneLibrary = clone.GetComponent<StoryDataLibrary>();
		foreach(GameObject g in cloneLibrary.m_cildDataList)
		{
			// Top, Bottom, Left and Right go under the letterbox panel, Skip goes under the front
			// panel and gets Skip as its click handler; any other name stays in the clone.
			switch( g.name )
			{
			case "Top":
				float topX = g.transform.localPosition.x;
				float topY = g.transform.localPosition.y;
				g.transform.parent = m_storyLetterBox.transform;
				g.layer = m_storyLetterBox.layer;
				g.transform.localScale = Vector3.one;
				g.transform.localPosition = new Vector3( topX, topY );
				g.GetComponent<StoryDataSprite>().atlas = GetStoryAtlas();
				break;
			case "Bottom":
				float bottomX = g.transform.localPosition.x;
				float bottomY = g.transform.localPosition.y;
				g.transform.parent = m_storyLetterBox.transform;
				g.layer = m_storyLetterBox.layer;
				g.transform.localScale = Vector3.one;
				g.transform.localPosition = new Vector3( bottomX, bottomY );
				g.GetComponent<StoryDataSprite>().atlas = GetStoryAtlas();
				break;
			case "Left":
				float leftX = g.transform.localPosition.x;
				float leftY = g.transform.localPosition.y;
				g.transform.parent = m_storyLetterBox.transform;
				g.layer = m_storyLetterBox.layer;
				g.transform.localScale = Vector3.one;
				g.transform.localPosition = new Vector3( leftX, leftY );
				g.GetComponent<StoryDataSprite>().atlas = GetStoryAtlas();
				break;
			case "Right":
				float rigthX = g.transform.localPosition.x;
				float righyY = g.transform.localPosition.y;
				g.transform.parent = m_storyLetterBox.transform;
				g.layer = m_storyLetterBox.layer;
				g.transform.localScale = Vector3.one;
				g.transform.localPosition = new Vector3( rigthX, righyY );
				g.GetComponent<StoryDataSprite>().atlas = GetStoryAtlas();
				break;
			//◆スキップの座標を変更出来るように
			//◆スキップボタンを押しているとスキップ状態に
			case "Skip":
				UIButton button = g.GetComponent< UIButton >();
				float skipX = g.transform.localPosition.x;
				float skipY = g.transform.localPosition.y;
				g.transform.parent = m_storyLetterBoxFront.transform;
				g.layer = m_storyLetterBoxFront.layer;
				g.transform.localScale = Vector3.one;
				g.transform.localPosition = new Vector3( skipX, skipY );
				EventDelegate function = new EventDelegate( this.Skip );
				button.onClick.Add( function );
				g.GetComponent<StoryDataSprite>().atlas = GetStoryAtlas();

				break;
			}
		}
		// Destroys the temporary clone together with whatever pieces were not moved out of it.
		GameObject.DestroyImmediate( clone );

		//トランジションのオブジェクト生成
		m_wipe = new GameObject( "wipe", new System.Type[]{typeof(BattleWipe)} ).GetComponent< BattleWipe >();
		// One below the letterbox queue, 4199, so the wipe renders just beneath the black bars.
		m_wipe.startRenderQueue = panel.startingRenderQueue - 1;
		// Searched on this object and then its parents, so it is null when none of them has a
		// VirtualResolution.
		m_wipe.vrRoot = GetComponentInParent< VirtualResolution >();
		m_wipe.transform.parent = transform;
		m_wipe.transform.localScale = Vector3.one;
		if(transform.parent) m_wipe.gameObject.layer = transform.parent.gameObject.layer;
	}

	/// <summary>
	/// Resourcesから作ったデータの削除.
	/// </summary>
	public void DestroyResourcesData()
	{
		if( m_storyScreenTap != null )
		{
			GameObject.DestroyImmediate( m_storyScreenTap );
		}

		if( m_storyLetterBox != null )
		{
			GameObject.DestroyImmediate( m_storyLetterBox );
			m_storyLetterBox = null;
		}

		if( m_storyLetterBoxFront != null )
		{
			GameObject.DestroyImmediate( m_storyLetterBoxFront );
			m_storyLetterBoxFront = null;
		}

		if( m_wipe != null )
		{
			GameObject.DestroyImmediate( m_wipe.gameObject );
			m_wipe = null;
		}

		// Clearing the flag and the atlas means the next LoadResourcesData rebuilds everything,
		// and the atlas has to be set again beforehand.
		resourcesFlag = false;
		storyAtlas = null;
	}

	/// <summary>
	///  更新.
	/// </summary>
	private void Update()
	{
		//デバッグ時に停止状態でプレビュー画面上でタッチすると再開
		if( touchFlag && input.Action == InputManager.TouchAction.Touch && stopFlag )
		{
			// Reached only while ProceedTouch's wait is pending, playback is stopped and a touch
			// arrives; the flag is cleared so each wait resumes once.
			touchFlag = false;
			m_storyScreenTap.SetActive( false );
			Replay();
		}
	}

	/// <summary>
	///  削除通知.
	/// </summary>
	private void OnDestroy()
	{
		DestroyResourcesData();
	}

	/// <summary>
	///  再生.
	/// </summary>
	public void Play()
	{
		CildEneble();
		//もしAnimationのコンポーネントが付いていない場合の対策
		if( m_animation == null )
		{
			//クリップをくっつける
			SetClipData();
		}
		// Rewinds every AnimationState to time 0 before playing.
		Loop( 0 );
		// Both the current and the remembered speed become 1, so the Replay below, run only if a
		// pause was pending, resumes at normal speed rather than the paused one.
		m_oldSpeed = 1.0f;
		speed = 1.0f;
		if( stopFlag )
		{
			Replay();
		}
		// The clip is played only when the Animation component holds at least one clip.
		if( m_animation.GetClipCount() > 0 )
		{
			m_animation.Play( title );
		}
	}

	/// <summary>
	/// Switches on every GameObject in m_cildDataList; Play calls it before building the clip.
	/// </summary>
	public void CildEneble()
	{
		foreach( GameObject gameObject in m_cildDataList )
		{
			gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// 再生.
	/// </summary>
	public void Play( setFinishCallBack callback )
	{
		//開始時にコールバックを設定
		SetCallBack( callback );
		Play();
	}

	/// <summary>
	/// 一時停止.
	/// </summary>
	public void Stop()
	{
		//停止フラグを立てる
		stopFlag = true;
		// Replay restores this saved value, so a Stop at speed 2 resumes at speed 2.
		m_oldSpeed = speed;
		speed = 0;
	}

	/// <summary>
	/// タッチ待ち状態.
	/// </summary>
	public void ProceedTouch()
	{
		// Enables Update's touch check and shows the prompt before pausing.
		touchFlag = true;
		m_storyScreenTap.SetActive( true );
		Stop();
	}

	/// <summary>
	/// スキップ.
	/// </summary>
	public void Skip()
	{
		if( !cm.TransitionWipe.isWipeIdle )
		{
			return;
		}

		if( m_animation != null )
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false );
			foreach( AnimationState anim in m_animation )
			{
				// Every state jumps to the clip's full length with speed 1, so a paused story runs
				// to its end at once; the clip's length, not each state's own, is used.
				anim.time = GetAnimationClip().length;
				speed = 1f;
			}
			//ストーリー用のサウンド削除
			SetAudioFlagsAll( true );
		}
	}

	/// <summary>
	/// 再生.
	/// </summary>
	public void Replay()
	{
		stopFlag = false;
		speed = m_oldSpeed;
	}

	/// <summary>
	/// Loop処理.
	/// </summary>
	public void Loop( int frame )
	{
		// Frames are converted at 60 per second: Loop(90) sets every state to 1.5 seconds.
		foreach( AnimationState anim in m_animation )
		{
			anim.time = frame/60.0f;
		}
	}

	/// <summary>
	/// 画面切り替え.
	/// </summary>
	public void Transition()
	{
		// The chain runs WipeIn(1f) while the story is paused, TransitionInEnd steps one frame
		// ahead and starts WipeOut, and TransitionOutEnd resumes with Replay.
		m_wipe.wipeInEndCallBack = this.TransitionInEnd;
		m_wipe.WipeIn( 1f );
		Stop();
	}

	/// <summary>
	/// フェードイン終了.
	/// </summary>
	public void TransitionInEnd()
	{
		m_wipe.wipeOutEndCallBack = this.TransitionOutEnd;
		m_wipe.WipeOut( 1f );
		// Rounds the current frame and steps one past it: 119.6 frames becomes 120, then Loop(121)
		// sets 121/60 seconds, about 2.017.
		Loop( Mathf.RoundToInt( currentTime ) + 1 );
	}

	/// <summary>
	/// フェードアウト終了.
	/// </summary>
	public void TransitionOutEnd()
	{
		Replay();
	}

	/// <summary>
	/// 再生中かどうか.
	/// </summary>
	public bool IsPlaying()
	{
		// False when no Animation component was found or the clip named by title is not playing.
		return( m_animation != null ) && m_animation.IsPlaying( title );
	}

	/// <summary>
	/// アニメーションがあるかどうか.
	/// </summary>
	public bool IsAnimation()
	{
		return( m_animation != null );
	}

	/// <summary>
	/// アニメーションスピード.
	/// </summary>
	public float speed
	{
		get{ return m_speed; }
		set{
			m_speed = value;
			// Applied to every AnimationState, so m_animation must already be set; Play builds it
			// first.
			foreach( AnimationState anim in m_animation )
			{
				anim.speed = value;
			}
		}
	}

	/// <summary>
	/// アニメーション時間の長さ.
	/// </summary>
	public float playTime
	{
		get{
			if( m_animation != null && m_animation[title] != null )
			{
				// Length in seconds, whereas currentTime is in frames.
				return m_animation[title].length;
			}
			return 0;
		}
	}

	/// <summary>
	/// now時間.
	/// </summary>
	public float currentTime
	{
		get{
			if( m_animation != null && m_animation[title] != null )
			{
				// Seconds times 60: 2.5 seconds gives 150 frames; 0 when there is no animation or
				// no clip named by title.
				return m_animation[title].time * 60;
			}
			return 0;
		}
	}

	/// <summary>
	/// 終了時に呼ばれるコールバック.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void SetCallBack( setFinishCallBack callback )
	{
		// The end event is added to the clip only once, so AnimeEnd runs once per play.
		m_callback = callback;
		//再生終了時のイベント
		foreach( AnimationEvent e in GetAnimationClip().events )
		{
			if( e.functionName == "AnimeEnd" )
			{
				return;
			}
		}
		AnimationEvent endEvent = new AnimationEvent() ;
		endEvent.functionName = "AnimeEnd";
		// GetAnimationClip builds the clip through SetClipData when needed; the end event's time
		// is fixed to the length at this moment, so curves set later that lengthen the clip leave
		// it where it is.
		endEvent.time = GetAnimationClip().length;
		GetAnimationClip().AddEvent( endEvent );
	}

	/// <summary>
	/// アニメーション終了時.
	/// </summary>
	public void AnimeEnd()
	{
		// m_callback stays set after it runs, so a later Play without a callback calls it again.
		m_animation.Stop( title );
		if( m_callback != null )
		{
			m_callback();
		}
	}

	/// <summary>
	/// クリップセット.
	/// </summary>
	public void SetClipData()
	{
		// When the GameObject has no Animation component m_animation stays null and nothing is
		// built.
		m_animation = GetComponent<Animation>();
		if( m_animation != null )
		{
			// m_animation is set by now, so this GetAnimationClip call looks up the clip rather
			// than building again.
			if( GetAnimationClip() == null )
			{
				AnimationClip newClip = new AnimationClip() ;
				// Legacy clips are required by the Animation component and by SetCurve at runtime.
				newClip.legacy = true;
				newClip.name = title;
				m_animation.AddClip( newClip, title );
			}
			for( int i=0; i < m_StoryDataCurve.Count; i++ )
			{
				// Each stored curve is bound by path, component type and property; the type is
				// resolved from the stored type name.
				GetAnimationClip().SetCurve( m_StoryDataCurve[i].m_path, m_StoryDataCurve[i].type, m_StoryDataCurve[i].m_property, m_StoryDataCurve[i].m_curve );
			}
			for( int i=0; i < m_AnimationEvent.Count; i++ )
			{
				GetAnimationClip().AddEvent( m_AnimationEvent[i].animationEvent );
			}
			// WrapMode.Once lets the clip stop at its end rather than loop.
			m_animation[ title ].wrapMode = WrapMode.Once;
		}
	}

	/// <summary>
	/// 複製.
	/// </summary>
	/// <returns>The clone.</returns>
	public StoryDataList Clone()
	{
		//ゲームオブジェクトの方の複製をして返してやる(アニメーションカーブはスクリプト内にインスタンス化したものを持ってゆく)
		StoryDataList temp = (StoryDataList)MemberwiseClone();
		temp.id      = id;

		temp.title   = title;
		temp.name    = name;
		temp.enabled = enabled;
		temp.stopFlag = stopFlag;
		return temp;
	}

	/// <summary>
	/// ストーリーカーブデータリストの取得.
	/// </summary>
	/// <returns>ストーリーカーブデータ.</returns>
	public List<StoryDataCurve> GetStoryDataCurve()
	{
		return m_StoryDataCurve;
	}

	//************************************************************************************************
	//カーブ追加処理来たから.
	//************************************************************************************************

	///<summary>
	/// ストーリーデータカーブ追加.
	/// 引数 :StoryDataCurv curv  追加するデータ.
	/// </summary>
	public void StoryDataCurveAdd( StoryDataCurve curv )
	{
		// The curve object itself is stored, not a copy, unlike StoryDataCurve.Clone.
		StoryDataCurveAdd( curv.m_path, curv.type, curv.m_property, curv.m_curve );
	}

	///<summary>
	/// ストーリーデータカーブ追加.
	/// 引数 :
	///        path     = パス.
	///        type     = タイプ.
	///        property = パラメータ.
	///        curve    = 線.
	/// </summary>
	public void StoryDataCurveAdd( string path, System.Type type, string property, AnimationCurve curve )
	{
		StoryDataCurve temp = new StoryDataCurve();
		temp.m_path = path;
		temp.type = type;
		temp.m_property = property;
		temp.m_curve = curve;
		// Only the list changes; the curve is bound to a clip when SetClipData runs.
		m_StoryDataCurve.Add( temp );
	}

	/// <summary>
	/// ストーリーデータカーブ再設定.
	/// 引数 :
	///        path     = パス.
	///        type     = タイプ.
	///        property = パラメータ.
	///        curve    = 線.
	/// </summary>
	public void SetStoryDataCurve( string path, System.Type type, string property, AnimationCurve curve )
	{
		StoryDataCurve temp = new StoryDataCurve();
		temp.m_path = path;
		temp.type = type;
		temp.m_property = property;
		temp.m_curve = curve;
		m_StoryDataCurve.Add( temp );
		// If the clip is not built yet, GetAnimationClip builds it from the list, which already
		// holds this curve, so the binding is set twice with the same data.
		if( GetAnimationClip() != null )
		{
			GetAnimationClip().SetCurve( temp.m_path, temp.type, temp.m_property, temp.m_curve );
		}
	}

	///<summary>
	/// ストーリーデータカーブ削除.
	/// 引数 :
	///        path     = パス.
	/// </summary>
	public bool RemoveStoryDataCurve( string path )
	{
		bool value = false;
		for( int i=0; i < m_StoryDataCurve.Count; i++ )
		{
			if( m_StoryDataCurve[i].m_path == path )
			{
				m_StoryDataCurve.RemoveAt( i );
				// Steps back so the entry that shifted into slot i is checked too; every entry
				// with a matching path is removed.
				i--;
				value = true;
			}
		}
		if( GetAnimationClip() != null )
		{
			// ClearCurves removes all bindings, so every remaining curve is bound again.
			GetAnimationClip().ClearCurves();
			for( int i=0; i < m_StoryDataCurve.Count; i++ )
			{
				GetAnimationClip().SetCurve( m_StoryDataCurve[ i ].m_path, m_StoryDataCurve[ i ].type, m_StoryDataCurve[ i ].m_property, m_StoryDataCurve[ i ].m_curve );
			}
		}
		return value;
	}

	/// <summary>
	/// アニメーションのクリップ取得.
	/// </summary>
	/// <returns>アニメーションのクリップ.</returns>
	public AnimationClip GetAnimationClip()
	{
		if( m_animation == null )
		{
			SetClipData();
		}
		return m_animation.GetClip( title );
	}

	//*****************************************************************************************************
	//イベント追加＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
	//*****************************************************************************************************

	public void AnimationEventAdd( string name, float time )
	{
		AnimationEvent addEvent = new AnimationEvent();
		addEvent.functionName = name;
		addEvent.time = time;
		AnimationEventAdd( addEvent );
	}

	/// <summary>
	/// アニメーションイベント追加.
	/// </summary>
	/// <param name="animeEvnt">Anime evnt.</param>
	public void AnimationEventAdd( AnimationEvent animeEvnt )
	{
		m_AnimationEvent.Add( new StoryDataEvent( animeEvnt ) );
	}

	/// <summary>
	/// アニメーションイベント削除.
	/// </summary>
	/// <returns><c>true</c>, if animation event was removed, <c>false</c> otherwise.</returns>
	/// <param name="name">Name.</param>
	/// <param name="time">Time.</param>
	public bool RemoveAnimationEvent( string name, float time )
	{
		bool value = false;
		for( int i=0; i < m_AnimationEvent.Count; i++ )
		{
			// Both name and time must match, the time by exact float equality.
			if( m_AnimationEvent[i].m_name == name && m_AnimationEvent[i].m_time == time )
			{
				m_AnimationEvent.RemoveAt( i );
				i--;
				value = true;
			}
		}
		// The clip's events are replaced by the stored list, so the AnimeEnd event from
		// SetCallBack is dropped until SetCallBack runs again.
		AnimationEvent[] events = new AnimationEvent[ m_AnimationEvent.Count ];
		for( int i = 0; i < m_AnimationEvent.Count; i++ )
		{
			events[ i ] = m_AnimationEvent[ i ].animationEvent;
		}
		if( GetAnimationClip() != null )
		{
			GetAnimationClip().events = events;
		}
		return value;
	}

	/// <summary>
	/// ストーリーイベントの取得.
	/// </summary>
	/// <returns>ストーリーイベント.</returns>
	public List<StoryDataEvent> GetAnimationEvent()
	{
		return m_AnimationEvent;
	}

	/// <summary>
	/// 全てに再生フラグを折る.
	/// </summary>
	/// <param name="isPlay">オーディオの一時停止フラグ.</param>
	public void SetAudioFlagsAll( bool isPlay )
	{
		// Inactive children are included, so hidden elements' audio is marked too.
		foreach(StoryDataTexture g in GetComponentsInChildren< StoryDataTexture >( true ))
		{
			SetAudioFlag( g.storyDataAudio, isPlay );
		}
		foreach(StoryDataTextWindow g in GetComponentsInChildren< StoryDataTextWindow >( true ))
		{
			SetAudioFlag( g.storyDataAudio, isPlay );
		}
		foreach(StoryDataDialogue g in GetComponentsInChildren< StoryDataDialogue >( true ))
		{
			SetAudioFlag( g.storyDataAudio, isPlay );
		}
		foreach(StoryDataLabel g in GetComponentsInChildren< StoryDataLabel >( true ))
		{
			SetAudioFlag( g.storyDataAudio, isPlay );
		}
		foreach(StoryDataSprite g in GetComponentsInChildren< StoryDataSprite >( true ))
		{
			SetAudioFlag( g.storyDataAudio, isPlay );
		}
	}

	/// <summary>
	/// フラグを折る.
	/// </summary>
	/// <param name="audioList">Audio list.</param>
	/// <param name="isPlay">オーディオの一時停止フラグ.</param>
	private void SetAudioFlag( StoryDataAudio audioList, bool isPlay )
	{
		foreach( StoryAudioParam g in audioList.storyAudioParam )
		{
			g.isPlay = isPlay;
		}
	}
}
