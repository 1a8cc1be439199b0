/*
 * Plays one-at-a-time UX animations for growth, promotion, evolve and similar events on top of a
 * UI panel. Each UXPlayer loads its sprite animation prefab from an asset bundle through a
 * coroutine, instantiates it once under this transform and replays it between start and end
 * labels. The success, evolve and blazing manager components serve as the same IUXPlayer. Update
 * polls the current player each frame; when it stops, the player is cleared and the stored end
 * callback fires. Coroutines requested while the object is inactive are queued for the next
 * Update, and OnDestroy frees loaded prefabs and drops the matching asset bundle memory caches.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using SpriteStudioForUnity;
using AssetBundleResource;

/// <summary>
/// Both managers must exist because Awake fetches them with GetComponent; BlazingUXManager is not
/// required and is fetched or added on first blazing play.
/// </summary>
[RequireComponent(typeof(MixSuccessUXManager))]
[RequireComponent(typeof(EvolveUXManager))]
public class MixUXcontroller : MonoBehaviour
{
	#region variables

	#region private static variables

	/// <summary>
	/// Added to the panel's starting render queue for every effect instance, e.g. a panel starting
	/// at 3000 gives effects queue 3100, so they render after widgets using lower queues.
	/// </summary>
	const int cSpriteRenderOffset = 100;

	/// <summary>
	/// Used as the level-up effect's local position under this transform; all other effects here
	/// use zero except league promotion success.
	/// </summary>
	static readonly Vector3 cLevelUxOffset = new Vector3( 105, -321, 0 );

	#endregion

	#region private variables

	private bool startUp = false;

	private Transform _cachedTransform;

	private GameObject _cachedGameObject;

	/// <summary>
	/// Unity cannot start a coroutine on an inactive object, so requests made then wait here until
	/// Update starts them.
	/// </summary>
	private List<IEnumerator> safeStackCoroutine = new List<IEnumerator>();

	private UIPanel cachedPanel;

	/// <summary>
	/// Arguments are the prefab name without extension, whether it comes from the language or the
	/// common UX bundle set, the local offset and the layer passed to SetLayer.
	/// </summary>
	UXEffect abilityEf = new UXEffect( "ux_00002_abilityget", true, Vector3.zero, 21 );

	UXEffect limitEf = new UXEffect( "ux_00009_limit", true, Vector3.zero, 21 );

	ExpressEffect expressEf = new ExpressEffect( "ux_00013_expressible", true, Vector3.zero, 21 );

	UXEffect luckUpEf = new UXEffect( "ux_00004_luck99", true, Vector3.zero, 21 );

	UXEffect levelEf = new UXEffect( "ux_00001_levelup", false, cLevelUxOffset, 21 );

	UXEffect rankUpEf = new UXEffect( "ux_00003_rankup", true, Vector3.zero, 12 );

	UXEffect floorUpEf = new UXEffect( "ux_00008_floor_rankup", true, Vector3.zero, 21 );

	UXEffect missionEf = new UXEffect( "submission_kan_1", false, Vector3.zero, 12 );

	UXEffect promotionEf = new UXEffect( "ux_00014_promotion_battle", true, Vector3.zero, 21 );
	UXEffect lPromotionEf = new UXEffect( "ux_00015_league_promotion_battle", true, Vector3.zero, 21 );
	UXEffect challengeEf = new UXEffect( "ux_00016_challengeable", true, Vector3.zero, 12 );
	UXEffect relegationEf = new UXEffect( "ux_00017_relegation", true, Vector3.zero, 12 );
	UXEffect promotionSuccessEf = new UXEffect( "ux_00018_promotion_success", true, Vector3.zero, 12 );
	PromotionEffect lPromotionSuccessEf = new PromotionEffect( "ux_00019_league_promotion_success", true
		, new Vector3( 0, 265, 0 ), 12 );
	UXEffect blazingAdvanceEF = new UXEffect( "ux_00022_advance_language", true, Vector3.zero, 21 );
	UXEffect blazingRecessionEf = new UXEffect( "ux_00024_recession_language", true, Vector3.zero, 21 );
	MixSuccessUXManager successUXManager;
	EvolveUXManager evolveUXManager;
	BlazingUXManager blazingUXManager;
	#endregion

	#endregion

	#region properties

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public Transform cachedTransform { get { if( ( _cachedTransform == null ) ) _cachedTransform = transform; return _cachedTransform; } }

	public GameObject cachedGameObject { get { if( ( _cachedGameObject == null ) ) _cachedGameObject = gameObject; return _cachedGameObject; } }

	#endregion

	/// <summary>
	/// Every asset and card texture load goes through here so loads requested while hidden are not
	/// lost.
	/// </summary>
	void SafeStartCoroutine( IEnumerator routine )
	{
		if( cachedGameObject.activeInHierarchy )
			StartCoroutine( routine );
		else
			safeStackCoroutine.Add( routine );
	}

	/// <summary>
	/// Cached here so OnDestroy and Reset can call Free and Stop on them without further lookups.
	/// </summary>
	void Awake()
	{
		successUXManager = GetComponent<MixSuccessUXManager>();
		evolveUXManager = GetComponent<EvolveUXManager>();
	}

	private void Start()
	{
		StartUp();
	}

	/// <summary>
	/// Guarded so repeated calls are harmless; it must have run before any PlayUX because
	/// cachedPanel supplies the render queue, so callers playing before Start can call it
	/// themselves.
	/// </summary>
	public void StartUp()
	{
		if( startUp )
			return;

		startUp = true;
		cachedPanel = UIPanel.Find( cachedTransform, true, cachedGameObject.layer );
	}

	/// <summary>
	/// Reparents and resets the local transform so effect offsets are measured from the new
	/// parent's origin.
	/// </summary>
	public void SetParentIdentity( Transform parent )
	{
		cachedTransform.parent = parent;
		cachedTransform.localPosition = Vector3.zero;
		cachedTransform.localScale = Vector3.one;
		cachedTransform.localRotation = Quaternion.identity;
	}

	void OnDestroy()
	{
		// Collects the bits returned by each effect's Free: 1 when a language prefab was released,
		// 2 when a common one was.
		int free = 0;

		currentPlayer = null;

		free |= abilityEf.Free(); free |= limitEf.Free(); free |= expressEf.Free();
		free |= luckUpEf.Free(); free |= rankUpEf.Free(); free |= floorUpEf.Free();
		free |= missionEf.Free(); free |= levelEf.Free(); successUXManager.Free();
		evolveUXManager.Free();

		endCallBack = null;

		free |= promotionEf.Free();
		free |= lPromotionEf.Free();
		free |= challengeEf.Free();
		free |= relegationEf.Free();
		free |= promotionSuccessEf.Free();
		free |= lPromotionSuccessEf.Free();

		free |= blazingAdvanceEF.Free();
		free |= blazingRecessionEf.Free();

		// Cache paths come from ResourceManager, so no cache is deleted when no instance exists.
		if( SingleObject<ResourceManager>.isInstance )
		{
			// Example: if only levelEf (common) had loaded, free is 2, so only the common UX cache
			// is dropped.
			if( ( free & 0x1 ) != 0 )
				ABRManager.DeleteMemoryCache( SingleObject<ResourceManager>.instance.GetLanguageUXSpriteAssetPath( "UX" ) );
			if( ( free & 0x2 ) != 0 )
				ABRManager.DeleteMemoryCache( SingleObject<ResourceManager>.instance.GetCommonUXSpriteAssetPath( "UX" ) );
		}
	}

	#region public functions

	/// <summary>
	/// Stops every effect and drops the current player without firing endCallBack; an effect whose
	/// stop flag is false, such as the mission effect after PlayMissionUX, keeps showing.
	/// </summary>
	public void Reset()
	{
		currentPlayer = null;

		abilityEf.Stop(); limitEf.Stop(); expressEf.Stop();
		luckUpEf.Stop(); rankUpEf.Stop(); floorUpEf.Stop();
		missionEf.Stop(); levelEf.Stop(); successUXManager.Stop();
		evolveUXManager.Stop();

		promotionEf.Stop();
		lPromotionEf.Stop();
		challengeEf.Stop();
		relegationEf.Stop();
		promotionSuccessEf.Stop();
		lPromotionSuccessEf.Stop();
		blazingAdvanceEF.Stop();
		blazingRecessionEf.Stop();
	}

	#endregion

	void Update()
	{
		if( safeStackCoroutine.Any() )
		{
			// Queued routines start from the last one queued to the first.
			for( int i = safeStackCoroutine.Count - 1; 0 <= i; --i )
				StartCoroutine( safeStackCoroutine[i] );
			safeStackCoroutine.Clear();
		}

		if( currentPlayer == null )
			return;

		// PlayUpdate runs before the isPlay check so an effect can restart itself, as
		// ExpressEffect does, before it is judged finished.
		currentPlayer.PlayUpdate();
		if( currentPlayer.isPlay() )
			return;

		// The player is cleared before the callback runs so a callback that starts the next UX
		// through PlayUX is not overwritten.
		currentPlayer.Stop();
		currentPlayer = null;
		if( endCallBack != null )
			endCallBack();
	}

	/// <summary>
	/// Replaces the current player and callback without stopping the previous effect or calling its
	/// callback; SetUp must precede Play because instancing uses the parent, panel and owner.
	/// </summary>
	void PlayUX( UXPlayer ef, System.Action endCallBack )
	{
		this.endCallBack = endCallBack;
		currentPlayer = ef.IPlayer;
		ef.SetUp( cachedTransform, cachedPanel, this );
		ef.Play();
	}

	#region private variables

	/// <summary>
	/// Contract polled by Update: PlayUpdate each frame, then Stop once isPlay turns false.
	/// </summary>
	public interface IUXPlayer
	{
		bool isPlay();
		void Stop();
		void PlayUpdate();
	}

	IUXPlayer currentPlayer;

	System.Action endCallBack;

	/// <summary>
	/// Loads its prefab once and keeps it, creates one instance on first play and reactivates it on
	/// later plays; Destroy removes the instance and Free also releases the prefab.
	/// </summary>
	abstract class UXPlayer
	{
		private SSController prefab;

		private SSController effect;

		private SSTRPlayer player;

		private string file;
		private bool load;
		private bool language;

		private MixUXcontroller owner;
		private UIPanel panel;
		private Transform parent;
		private int layer;

		private Vector3 offset = Vector3.zero;

		/// <summary>
		/// Labels, offsetFrame and loop are copied to the player on every PlayEffect, so values set
		/// for one play persist into later ones.
		/// </summary>
		public string start = string.Empty;
		public string end = string.Empty;
		/// <summary>
		/// When false, Stop leaves the animation running and visible.
		/// </summary>
		public bool stop = true;

		public int offsetFrame = 0;

		public bool loop = false;

		public UXPlayer( string file, bool language, Vector3 offset, int layer )
		{
			this.file = file + ".prefab";
			this.language = language;
			this.offset = offset;
			this.layer = layer;
		}

		/// <summary>
		/// Reads false and ignores writes until an instance exists.
		/// </summary>
		public bool enabled
		{
			get { return effect && effect.show; }
			set
			{
				if( effect ) effect.show = value;
			}
		}

		void PlayController()
		{
			if( prefab )
			{
				PlayEffect();
				return;
			}

			// The load flag keeps a second Play during loading from starting another coroutine;
			// the pending load plays the effect when it arrives.
			if( prefab || load )
				return;
			load = true;

			// Started through the owner so the load is queued if the owner is inactive.
			if( language )
				owner.SafeStartCoroutine( SingleObject<ABRManager>.instance
					.LoadLanguageUXSpriteCoroutine( file, "UX", _ => ReceiveController( _ ) ) );
			else
				owner.SafeStartCoroutine( SingleObject<ABRManager>.instance
					.LoadCommonUXSpriteCoroutine( file, "UX", _ => ReceiveController( _ ) ) );
		}

		void ReceiveController( SSController controller )
		{
			// A null result returns without playing.
			if( controller == null )
				return;

			prefab = controller;
			PlayEffect();
			// Cleared only after PlayEffect; isPlay counts loading as playing, so Update keeps
			// waiting across the load.
			load = false;
		}

		void PlayEffect()
		{
			if( !effect )
			{
				effect = UnityEngine.Object.Instantiate( prefab );
				effect.cachedTransform.parent         = parent;
				effect.cachedTransform.localPosition  = offset;
				effect.cachedTransform.localScale     = Vector3.one;
				effect.SetLayer( layer );

				// The render queue is fixed when the instance is created; a later panel from SetUp
				// does not change it.
				effect.SetRenderQueue( panel.startingRenderQueue + cSpriteRenderOffset );
				// String events from the animation are routed to SpriteUserData, which plays
				// sounds.
				effect.OnStringEvent = SpriteUserData;

				player = effect.cachedSSTRPlayer;
			}

			effect.cachedGameObject.SetActive( true );

			player.startLabel = start;
			player.endLabel = end;
			player.offsetFrame = offsetFrame;
			// Passes 0 for a looping effect and 1 otherwise.
			player.Play( null, loop ? 0 : 1, false );

			// Runs after every play, so subclass hooks such as the plate attachments are reapplied
			// each time.
			EditController( effect );
		}

		public abstract IUXPlayer IPlayer { get; }

		public void SetUp( Transform parent, UIPanel panel, MixUXcontroller owner )
		{
			this.parent = parent;
			this.panel = panel;
			this.owner = owner;
		}

		public void Play()
		{
			PlayController();
		}

		public void Stop()
		{
			// Does nothing before the first instance exists or when stop is false.
			if( !player || !stop ) return;

			player.Stop();
			effect.cachedGameObject.SetActive( false );
		}

		public bool isPlay()
		{
			// Before any Play both parts are false, so an unused effect reports not playing.
			return load || ( player && !player.stop );
		}

		public void Destroy()
		{
			if( effect )
				UnityEngine.Object.Destroy( effect.cachedGameObject );

			effect = null;
			player = null;
		}

		public int Free()
		{
			Destroy();

			if( !prefab )
				return 0;

			prefab.Free();
			prefab = null;

			// Returns 2 for a common prefab and 1 for a language one, the bits OnDestroy combines.
			return !language ? 2 : 1;
		}

		// 派生クラス毎に固有の設定.
		protected abstract void EditController( SSController controller );
	}

	/// <summary>
	/// Has no per-frame work, so it ends as soon as its player stops.
	/// </summary>
	class UXEffect : UXPlayer, IUXPlayer
	{
		public UXEffect( string file, bool language, Vector3 offset, int layer = 12 )
			: base( file, language, offset, layer )
		{ }


		public void PlayUpdate()
		{
		}

		public override IUXPlayer IPlayer
		{
			get
			{
				return this;
			}
		}

		protected override void EditController( SSController controller )
		{
		}
	}

	class ExpressEffect : UXPlayer, IUXPlayer
	{
		public ExpressEffect( string file, bool language, Vector3 offset, int layer = 12 )
			: base( file, language, offset, layer )
		{

		}

		/// <summary>
		/// Once the first pass finishes, switches to the "loop" label and replays endlessly, so
		/// Update never ends it; it stays the current player until another UX replaces it.
		/// </summary>
		public void PlayUpdate()
		{
			// 再生中は無視.
			if( isPlay() )
				return;

			// 再生し続ける!!
			loop = true;
			start = "loop";
			end = string.Empty;
			Play();
		}

		public override IUXPlayer IPlayer
		{
			get
			{
				return this;
			}
		}

		protected override void EditController( SSController controller )
		{
		}
	}

	/// <summary>
	/// 昇格演出.
	/// </summary>
	class PromotionEffect : UXPlayer, IUXPlayer
	{
		// ボード側への受け渡し.
		class AttachWidget
		{
			private UIWidget widget;               // 張り付けるUI.
			/// <summary>
			/// Stays null until Attach finds a matching part, and Update does nothing meanwhile.
			/// </summary>
			private SSPart node;

			/// <summary> 張り付けるUI </summary>
			private AttachWidget( UIWidget widget ) { this.widget = widget; }

			/// <summary>
			/// Copies the part's world position and local scale each frame; the widget's alpha is 0
			/// while the part's mesh is disabled, otherwise the part's opacity.
			/// </summary>
			public void Update()
			{
				if( widget == null || node == null )
					return;

				widget.cachedTransform.position = node.cachedTransform.position;
				widget.cachedTransform.localScale = node.cachedTransform.localScale;
				widget.alpha = ( !node.isMeshEnable ) ? 0.0f : node.getOpacity;
			}

			public void Attach( SSController controller, string attachName )
			{
				// Scans from the end, so the last part with that name wins; no match leaves the
				// node unchanged.
				for( int i = controller.partList.Count - 1; 0 <= i; --i )
				{
					if( string.Compare( controller.partList[i].name, attachName ) != 0 )
						continue;
					node = controller.partList[i];
					return;
				}
			}

			/// <summary> キャストオペレータ </summary>
			public static implicit operator AttachWidget( UIWidget widget )
			{
				// Lets SetPlate take UIWidgets directly; a null widget yields a wrapper whose
				// Update returns immediately.
				return new AttachWidget( widget );
			}
		}

		private AttachWidget prevPlate;               // プレート.
		private AttachWidget nextPlate;               // プレート.
		private AttachWidget bg;         // 背景.

		public PromotionEffect( string file, bool language, Vector3 offset, int layer = 12 )
			: base( file, language, offset, layer )
		{
		}

		public override IUXPlayer IPlayer { get { return this; } }

		/// <summary>
		/// 昇格アニメーションに表示するプレートを指定.
		/// </summary>
		/// <param name="prevPlate"> 現在プレート. </param>
		/// <param name="nextPlate"> 昇格後プレート. </param>
		public void SetPlate( UIWidget prevPlate, UIWidget nextPlate, UIWidget bg )
		{
			this.prevPlate = prevPlate;
			this.nextPlate = nextPlate;
			this.bg = bg;
		}

		/// <summary> アニメーション再生時の処理. </summary>
		public void PlayUpdate()
		{
			// Called each frame by Update so the widgets follow the animated parts.
			prevPlate.Update();
			nextPlate.Update();
			bg.Update();
		}

		/// <summary> エフェクト用のSpriteStudioを初期化 </summary>
		protected override void EditController( SSController controller )
		{
			// Binds each wrapper to the named part of the instance just played.
			prevPlate.Attach( controller, "plate01" );
			nextPlate.Attach( controller, "plate02" );
			bg.Attach( controller, "bk_2" );
		}
	}

	#endregion

	// 成功演出.

	public bool isPlayLevelUpUX { get { return levelEf.isPlay(); } }

	/// <summary>
	/// The sound starts at once, even if the effect still has to load.
	/// </summary>
	public void PlayAbilityUX( System.Action _endCallback )
	{
		PlayUX( abilityEf, _endCallback );
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_Ability_AUDIO,
			SingleObject<ExternalData>.instance.getSEVolume, false );
	}

	public void PlayLimitUX( System.Action _endCallback )
	{
		PlayUX( limitEf, _endCallback );
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_Ability_AUDIO,
			SingleObject<ExternalData>.instance.getSEVolume, false );
	}

	/// <summary>
	/// No end callback: the express effect loops and never reports finished.
	/// </summary>
	public void PlayExpressUX()
	{
		PlayUX( expressEf, null );
	}

	/// <summary>
	/// Affects only an instance that already exists.
	/// </summary>
	public void ActiveExpress( bool enabled )
	{
		expressEf.enabled = enabled;
	}

	public void PlayLevelUpUX( System.Action _endCallback )
	{
		PlayUX( levelEf, _endCallback );
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_RANK_UP_AUDIO,
			SingleObject<ExternalData>.instance.getSEVolume, false );
	}

	/// <summary>
	/// No UI sound here; any sound comes from the animation's own string events.
	/// </summary>
	public void PlayLuckUpUX( System.Action _endCallback )
	{
		PlayUX( luckUpEf, _endCallback );
	}

	public void PlayRankUpUX( System.Action _endCallback )
	{
		PlayUX( rankUpEf, _endCallback );
	}

	public void PlayFloorUpUX( System.Action _endCallback )
	{
		PlayUX( floorUpEf, _endCallback );
	}

	/// <summary>
	/// ミッションのアニメーションを再生します.
	/// </summary>
	/// <param name="index"> 表示用ミッションインデックス. </param>
	/// <param name="_endCallback"> 再生完了通知コールバック. </param>
	public void PlayMissionUX( int index, bool clear, System.Action _endCallback )
	{
		// ミッションアニメーションは止めない.
		missionEf.stop = false;
		// Offsets the play by one frame; it stays set for every later mission play.
		missionEf.offsetFrame = 1;

		// Index 1 plays "01" to "02", index 2 plays "02" to "03", any other index plays from the
		// start to "01".
		switch( index )
		{
			case 1:  missionEf.start = "01";  missionEf.end = "02"; break;
			case 2:  missionEf.start = "02";  missionEf.end = "03"; break;
			default: missionEf.start = string.Empty;  missionEf.end = "01"; break;
		}

		// Example: index 2 with clear plays from "03" to "03", jumping straight to the end state.
		if( clear )
			missionEf.start = missionEf.end;

		PlayUX( missionEf, _endCallback );
	}

	public void PlayPromotionUX( bool isLeaguePromotion, System.Action _endCallback )
	{
		PlayUX( isLeaguePromotion ? lPromotionEf : promotionEf, _endCallback );
	}

	public void PlayPromotionChallengeUX()
	{
		PlayUX( challengeEf, null );
	}

	public void PlayRelegationUX( System.Action _endCallback )
	{
		PlayUX( relegationEf, _endCallback );
	}

	public void PlayLeaguePromotionSuccessUX( UIWidget plate1, UIWidget plate2, UIWidget bg, System.Action _endCallback )
	{
		// Without a second plate the plain promotion success effect plays instead.
		if( plate2 == null )
		{
			PlayUX( promotionSuccessEf, _endCallback );
		}
		else
		{
			// SetPlate creates new wrappers, and PlayUX's EditController then attaches them to the
			// instance's parts.
			lPromotionSuccessEf.SetPlate( plate1, plate2, bg );
			PlayUX( lPromotionSuccessEf, _endCallback );
		}
	}

	/// <summary>
	/// Unlike PlayUX, the current player and callback change only once the manager starts, so with
	/// a selected character the previous player keeps running until the card texture has loaded.
	/// </summary>
	public void PlaySuccessUX( uint _growth_correction_type, System.Action _endCallback )
	{
		Net.CharaData charaData = ed.selectCharaData;
		if( charaData != null )
		{
			Unit unitData = ed.GetUnit( charaData.chara_id, GameConfig.BattleMode.Normal );
			SafeStartCoroutine( ed.abrm.LoadUnitCardTextureCoroutine( unitData.cardImageId, delegate ( Texture2D textrue )
			{
				successUXManager.StartPlay( _growth_correction_type );
				successUXManager.SetCardTexture( textrue );

				currentPlayer = successUXManager;
				endCallBack = _endCallback;
			} ) );
		}
		else
		{
			successUXManager.StartPlay( _growth_correction_type );

			currentPlayer = successUXManager;
			endCallBack = _endCallback;
		}
	}
	/// <summary>
	/// Evolve and Exlimit share one animation; Blazing and Revert pick its two modes; any other
	/// type plays nothing and never calls the callback.
	/// </summary>
	public void PlayEvolveUXConnect( GameConfig.EvolveType _type, System.Action _endCallback )
	{
		switch( _type )
		{
			case GameConfig.EvolveType.Evolve:
				PlayEvolveUX( _endCallback );
				break;
			case GameConfig.EvolveType.Blazing:
				PlayBlazingUX( true, _endCallback );
				break;
			case GameConfig.EvolveType.Revert:
				PlayBlazingUX( false, _endCallback );
				break;
			case GameConfig.EvolveType.Exlimit:
				PlayEvolveUX( _endCallback );
				break;
		}
	}

	/// <summary>
	/// Loads the pre-awake card texture, then the selected character's, before starting; with no
	/// selected character only the before texture is set, and with no pre-awake character no
	/// texture is loaded.
	/// </summary>
	private void PlayEvolveUX( System.Action _endCallback )
	{
		if( ed.beforeAwakeCharaData != null )
		{
			Unit unit = ed.GetUnit( ed.beforeAwakeCharaData.chara_id, GameConfig.BattleMode.Normal );
			SafeStartCoroutine( ed.abrm.LoadUnitCardTextureCoroutine( unit.cardImageId, delegate ( Texture2D baseTextrue )
			{
				if( ed.selectCharaData != null )
				{
					Unit unit2 = ed.GetUnit( ed.selectCharaData.chara_id, GameConfig.BattleMode.Normal );
					SafeStartCoroutine( ed.abrm.LoadUnitCardTextureCoroutine( unit2.cardImageId, delegate ( Texture2D nextTextrue )
					{
						evolveUXManager.StartPlay();
						evolveUXManager.SetBeforeCardTexture( baseTextrue );
						evolveUXManager.SetAfterCardTexture( nextTextrue );

						currentPlayer = evolveUXManager;
						endCallBack = _endCallback;
					} ) );
				}
				else
				{
					evolveUXManager.StartPlay();
					evolveUXManager.SetBeforeCardTexture( baseTextrue );

					currentPlayer = evolveUXManager;
					endCallBack = _endCallback;
				}
			} ) );
		}
		else
		{
			evolveUXManager.StartPlay();

			currentPlayer = evolveUXManager;
			endCallBack = _endCallback;
		}
	}

	private void PlayBlazingUX( bool isAdvance, System.Action _endCallback )
	{
		// Fetched or added on first use and then kept.
		if( blazingUXManager == null )
			blazingUXManager = GetComponent<BlazingUXManager>();
		if( blazingUXManager == null )
			blazingUXManager = cachedGameObject.AddComponent<BlazingUXManager>();
		// The mode is set before the texture loads, so it applies to the deferred start as well.
		blazingUXManager.SetMode( isAdvance );

		if( ed.beforeAwakeCharaData != null )
		{
			Unit unit = ed.GetUnit( ed.beforeAwakeCharaData.chara_id, GameConfig.BattleMode.Normal );
			SafeStartCoroutine( ed.abrm.LoadUnitCardTextureCoroutine( unit.cardImageId, delegate ( Texture2D baseTextrue )
			{
				if( ed.selectCharaData != null )
				{
					Unit unit2 = ed.GetUnit( ed.selectCharaData.chara_id, GameConfig.BattleMode.Normal );
					SafeStartCoroutine( ed.abrm.LoadUnitCardTextureCoroutine( unit2.cardImageId, delegate ( Texture2D nextTextrue )
					{
						blazingUXManager.StartPlay();
						blazingUXManager.SetBeforeCardTexture( baseTextrue );
						blazingUXManager.SetAfterCardTexture( nextTextrue );

						currentPlayer = blazingUXManager;
						endCallBack = _endCallback;
					} ) );
				}
				else
				{
					blazingUXManager.StartPlay();
					blazingUXManager.SetBeforeCardTexture( baseTextrue );

					currentPlayer = blazingUXManager;
					endCallBack = _endCallback;
				}
			} ) );
		}
		else
		{
			blazingUXManager.StartPlay();

			currentPlayer = blazingUXManager;
			endCallBack = _endCallback;
		}
	}

	public void PlayDetailBlazingUX( bool isAdvance, System.Action _endCallback )
	{
		PlayUX( isAdvance ? blazingAdvanceEF : blazingRecessionEf, _endCallback );
	}

	/// <summary>
	/// カードテクスチャの解像度に対する倍率を返す.
	/// </summary>
	public static Vector2 GetCardTextureScale( Texture2D sample )
	{
		if( sample == null )
			return Vector2.one;

		Vector2 scale = new Vector2();
		// Example: a 512x1024 texture gives (0.5, 1); a null sample gives (1, 1).
		scale.x = ( float )sample.width / 1024.0f;
		scale.y = ( float )sample.height / 1024.0f;

		return scale;
	}

	/// <summary> サウンド再生用.（音量はこの関数内で指定）!! </summary>
	private static void SpriteUserData( string dataText )
	{
		// Handles string events from the animation: entries split on ';', each split on CR and LF,
		// with the first token as a command matched case-insensitively.
		if( string.IsNullOrEmpty( dataText ) ) return;

		string[] datas = dataText.Split( ';' );
		foreach( var data in datas )
		{
			if( string.IsNullOrEmpty( data ) )
				continue;

			string[] _split = data.Split( '\r', '\n' );

			string str = _split[0];

			switch( str.ToLower() )
			{
				case "open":
					break;
				case "se":
					// "se" plays the sound named by the second token at the configured SE volume;
					// a bare "se" is ignored, as are "open" and unknown commands.
					if( 1 < _split.Length )
						SingleObject<AudioManager>.instance.SEPlay( _split[1],
							SingleObject<ExternalData>.instance.getSEVolume, false );
					break;
				default:
					break;
			}
		}
	}
}
