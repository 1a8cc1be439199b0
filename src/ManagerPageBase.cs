using System.Collections.Generic;
using UnityEngine;

/// <summary> シーンのページ管理の基底 (シーンのルートに付き、ページを遷移ごとに切り替える) </summary>
public class ManagerPageBase : MonoBehaviour
{
	/// <summary> ページ一覧 </summary>
	public class PageList : List< PageBase >
	{
		/// <summary> ページ追加 (OFFの状態で始まる) </summary>
		public void AddPage( PageBase page )
		{
			Add( page );
			page.UpdateOffEnd();
		}

		/// <summary> 指定の遷移で表示しないページが全て出終わっているか </summary>
		public bool IsAllPageOut( TransitMode transitMode )
		{
			foreach( PageBase page in this ){ if( !page.isOnTransitMode( transitMode ) && !page.isPageOut ){ return false; } }
			return true;
		}

		/// <summary> 動作中のトゥイーンが無いか </summary>
		public bool IsAllTweenDeactive()
		{
			foreach( PageBase page in this ){ if( page.isTweenActive() ){ return false; } }
			return true;
		}
	}

	/// <summary> ページ一覧 </summary>
	public PageList pages = new PageList();

	/// <summary>
	/// Set by a scene's Start once its pages are added. A scene opened after the common setup gets
	/// OnEnable before Start, so OnEnable's fade and transit wait for it.
	/// </summary>
	protected bool isStartDone;

	/// <summary> 現在の遷移 </summary>
	[HideInInspector]
	public TransitMode transitMode = TransitMode.Transit_NONE;

	/// <summary> 戻り先の遷移 (表示中の遷移) </summary>
	public TransitMode returnTransitMode { get { return transitMode; } }

	/// <summary> 最初のページを表示したか </summary>
	[HideInInspector]
	public bool isReady;

	/// <summary> シーンのUIカメラ </summary>
	public Camera mainCamera;

	/// <summary> 遷移の積み上げ </summary>
	public Stack< TransitMode > transitStacks = new Stack< TransitMode >();

	///===========================================================================

	#region プロパティ

	/// <summary> 外部データ </summary>
	public ExternalData ed { get { return SingleObject< ExternalData >.instance; } }
	/// <summary> シーン遷移 </summary>
	public SceneManager sm { get { return SingleObject< SceneManager >.instance; } }
	/// <summary> 共通管理 </summary>
	public CommonManager cm { get { return SingleObject< CommonManager >.instance; } }
	/// <summary> Web通信 </summary>
	public NetworkManager nm { get { return SingleObject< NetworkManager >.instance; } }
	/// <summary> UI操作 </summary>
	public UIManager um { get { return SingleObject< UIManager >.instance; } }
	/// <summary> サウンド </summary>
	public AudioManager am { get { return SingleObject< AudioManager >.instance; } }
	/// <summary> リソース </summary>
	public ResourceManager rm { get { return SingleObject< ResourceManager >.instance; } }
	/// <summary> アセットバンドル </summary>
	public AssetBundleResource.ABRManager abrm { get { return SingleObject< AssetBundleResource.ABRManager >.instance; } }
	/// <summary> 課金 </summary>
	public PurchaseManager pm { get { return SingleObject< PurchaseManager >.instance; } }
	/// <summary> チュートリアル </summary>
	public TutorialManager tutorial { get { return SingleObject< TutorialManager >.instance; } }
	/// <summary> 言語 (システム表示) </summary>
	public SystemTextManager stm { get { return SingleObject< SystemTextManager >.instance; } }

	/// <summary> 各シーンのマネージャー (そのシーンでなければnull) </summary>
	public LeaguePageManager leaguePageManager { get { return this as LeaguePageManager; } }
	public DebugAPIPageManager debugAPIPageManager { get { return this as DebugAPIPageManager; } }
	public MissionPageManager missionPageManager { get { return this as MissionPageManager; } }
	public UnitDetailPageManager unitDetailPageManager { get { return this as UnitDetailPageManager; } }
	public LocationPageManager locationPageManager { get { return this as LocationPageManager; } }
	public BattleResultPageManager battleResultPageManager { get { return this as BattleResultPageManager; } }
	public TitleManager titleManager { get { return this as TitleManager; } }
	public TowerPageManager towerPageManager { get { return this as TowerPageManager; } }
	public FriendPageManager friendPageManager { get { return this as FriendPageManager; } }
	public BattlePageManager battlePageManager { get { return this as BattlePageManager; } }
	public HomeManager homeManager { get { return this as HomeManager; } }
	public ArenaPageManager arenaPageManager { get { return this as ArenaPageManager; } }
	public LeagueResultPageManager leagueResultPageManager { get { return this as LeagueResultPageManager; } }
	public TutorialPageManager tutorialPageManager { get { return this as TutorialPageManager; } }
	public NekobaaPageManager nekobaaPageManager { get { return this as NekobaaPageManager; } }

	#endregion

	///===========================================================================

	#region MonoBehaviour

	/// <summary> 初期化 </summary>
	public virtual void Awake()
	{
	}

	/// <summary> ページの更新 (OFFが完了したページはEndしてルートを無効にする) </summary>
	protected virtual void Update()
	{
		for( int i = 0; i < pages.Count; i++ )
		{
			pages[i].Update();
			pages[i].UpdateOffEnd();
		}
	}

	#endregion

	/// <summary> シーン名を付けてSceneManagerに登録する </summary>
	public void SetParam( SceneList _scene )
	{
		gameObject.name = _scene.ToStringFromEnum();
		sm.SetSceneObject( this );
	}

	/// <summary> ページ遷移 (各ページが isOnTransitMode でON/OFFする。ヘッダーのあるシーンではその表示も更新する) </summary>
	private bool isRedisplaying;

	public virtual void TransitPage( TransitMode _transitMode )
	{
		// The same mode again shows its pages anew (SceneManager's redisplay of the current page): they start again,
		// once (a page that asks for its own mode again as it starts is not started anew again).
		if( _transitMode == transitMode && !isRedisplaying )
		{
			isRedisplaying = true;
			for( int i = 0; i < pages.Count; i++ ){ pages[i].SetTransitMode( TransitMode.Transit_NONE ); }
			TransitPage( _transitMode );
			isRedisplaying = false;
			return;
		}
		transitMode = _transitMode;
		for( int i = 0; i < pages.Count; i++ ){ pages[i].SetTransitMode( _transitMode ); }
		if( SingleObject< CommonManager >.isInstance && sm.IsUseCommonHeader() ){ cm.HeaderInfoUpdate(); }
	}

	/// <summary> 遷移情報がこのシーンのものならその遷移、でなければ既定の遷移 </summary>
	public TransitMode CheckStartTransitMode( TransitMode _default, TransitParam _param )
	{
		if( _param != null && _param.to != 0 && _param.scene == name ){ return (TransitMode)_param.to; }
		return _default;
	}

	/// <summary> 表示中のページが全て入り終わっているか </summary>
	public bool IsAllPageIn()
	{
		foreach( PageBase page in pages ){ if( page.isOn && !page.isPageIn ){ return false; } }
		return true;
	}

	/// <summary> UIカメラの有効切り替え </summary>
	public void SetEnableMainUICamera( bool _enable )
	{
		if( mainCamera != null ){ mainCamera.enabled = _enable; }
	}

	/// <summary> 戻るボタン </summary>
	public virtual void OnClickBackButton()
	{
		sm.BackAction();
	}
}
