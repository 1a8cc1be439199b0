/*
 * Runs the home scene. Awake builds the scrolling home list items and their beginner signs, builds
 * the banner carousel, may open the beginner-achievement popup, and caches pick-up stage lists for
 * four story categories. Start waits until SceneManager.isInitializeCommon is set, then registers
 * four page objects with the page set, each under its own root transform. Unless ed.eventDemoInfo
 * is set, it fades the scene and transits to the starting page; OnEnable repeats this and can load
 * the story player instead. The nested pages reach their serialized widgets through
 * hm.dataPageHome and hm.dataPageHomeMissionStoryCommonTop. The outer button handlers mostly play
 * a sound effect and then load another scene.
 */
using UnityEngine;
using Net;
using System.Collections;
using System.Collections.Generic;
using System;

public class HomeManager : ManagerPageBase
{
	/// <summary>
	/// Root transforms handed to the page objects created in Start, one per page, in the order
	/// these fields are declared.
	/// </summary>
	public Transform rootPageHome;
	public Transform rootPageHomeImage;
	public Transform rootPageHomeOpenBeginner;
	public Transform rootPageHomeMissionStoryCommonTop;

	/// <summary>
	/// Kept so the forwarding methods near the end can reach PageHome and PageHomeImage; all three
	/// stay null until Start has run, and only UpdateAchievementButton checks pageHome for null.
	/// </summary>
	private PageHome pageHome;
	private PageHomeImage pageHomeImage;
	private PageHomeMissionStoryCommonTop pageHomeMissionStoryCommonTop;

	/// <summary>
	/// プレゼントボタン
	/// </summary>
	public UILabel presentCount;
	/// <summary>
	/// Label and background are shown together by PageHome.UpdatePresentBoxButton only when the
	/// present count is at least 1; otherwise both are disabled.
	/// </summary>
	public UISprite presentCountBG;

	/// <summary>
	/// Beginner badge widgets; PageHome.UpdateBeginnerAchievementButton sets the label to "!" and
	/// squares the background, or hides both.
	/// </summary>
	public UILabel beginnerRewardCount;
	public UISprite beginnerRewarCountBg;
	/// <summary>
	/// Hidden once every beginner achievement is complete and its reward taken; its transform is
	/// also passed to the popup's Open call as the popup's reference point.
	/// </summary>
	public GameObject beginnerObject;

	/// <summary>
	/// General achievement badge, filled by PageHome.UpdateAchievementButton with the server badge
	/// count, capped at "99+".
	/// </summary>
	public UILabel achievementsRewardCount;
	public UISprite achievementsRewarCountBg;

	/// <summary>
	/// Enabled only when a non-tutorial achievement category unlocked at the player's rank holds a
	/// new achievement, and never while a tutorial plays.
	/// </summary>
	public UITexture achievementsNewTexture;

	/// <summary>
	/// Instantiated once in Awake under beginnerAchievementsPopupAnchor, and only when beginner
	/// progress is unfinished; the position transform is handed to the popup's Open call.
	/// </summary>
	public GameObject beginnerAchievementsPopupPrefav;
	public Transform beginnerAchievementsPopupAnchor;
	public Transform beginnerAchievementsPopupPosition;

	/// <summary>
	/// Remains null unless Awake created it, so OpenBeginnerAchievementPopup and the opened branch
	/// of UpdateBeginnerAchievementPopup require that Awake took the creation branch.
	/// </summary>
	[HideInInspector] public AchievementsPopup beginnerAchievementsPopup;

	/// <summary>
	/// サインアイコンプレハブ
	/// </summary>
	public GameObject beginnerIconPrefab;

	/// <summary>
	/// Set in Awake to the last home list item carrying a HomeListItemLeague component;
	/// NonSerialized, so the inspector never supplies it.
	/// </summary>
	[NonSerialized]
	public HomeListItemLeague leagueItem;
	
	/// <summary>
	/// All four lists are replaced once in Awake by GetPickUpStageData; the Story and SideStory
	/// lists feed the rotating flavor text that PageHomeMissionStoryCommonTop.Update rebuilds every
	/// frame.
	/// </summary>
	public List<StageData> pickupStoryStageDataList = new List<StageData>();		// ストーリーのピックアップデータ格納リスト
	public List<StageData> pickupSideStoryStageDataList = new List<StageData>();	// サイドストーリーのピックアップデータ格納リスト
	public List<StageData> pickupHardStageDataList = new List<StageData>();			// ハードのピックアップデータ格納リスト
	public List<StageData> pickupSideStoryHardStageDataList = new List<StageData>();// サイドストーリーハードのピックアップデータ格納リスト


	/// <summary>
	/// ホーム画面データ
	/// </summary>
	[Serializable]
	public class DataPageHome
	{
		/// <summary>
		/// 回転テーブル上のカードオブジェクト取得用.
		/// </summary>
		public GameObject unitCardBase;

		/// <summary>
		/// Turntable holding the leader and member cards; LoadCardTextrue uses its child count to
		/// decide whether loading can be skipped.
		/// </summary>
		public TurnTable turnTable;
		public HomeRollListAdviser rollListAdviser;
		public Transform homeListContents;
		public HomeCharaInfo homeCharaInfo;
		public UIOperator uiOperator;

		public HomeBannerSwapListAdviser bannerSwapListAdviser;
		public Transform bannerListContents;
		public GameObject bannerListItemPrefab;
		/// <summary>
		/// One home list item is instantiated per prefab, in list order, and laid out left to right
		/// by index.
		/// </summary>
		public List<GameObject> homeListItemPrefabs = new List<GameObject>();
		public HomeGuideIconManager homeGuideIconManager;

		/// <summary>
		/// Holds both every card and its shadow, so that Clear can release the textures of both.
		/// </summary>
		public List<UnitCardBase> unitCardBases = new List<UnitCardBase>();
		/// <summary>
		/// Maps a card's position among the valid team members to its CharaData; the turntable's
		/// hold and select callbacks look ids up here and ignore ids that are missing.
		/// </summary>
		public Dictionary<int,CharaData> turnCharas = new Dictionary<int, CharaData>();

		/// <summary>
		/// クリア.
		/// </summary>
		public void Clear()
		{
			// Textures are released before the lists are emptied. OnDestroy and PageHome.End call
			// this, so cards must be reloaded after either of them.
			foreach( UnitCardBase unitCardBase in unitCardBases )
			{
				unitCardBase.ClearTextrue();
			}
			
			unitCardBases.Clear();
			turnCharas.Clear();
		}
	}
	
	public DataPageHome dataPageHome;

	public DataPageHomeMissionStoryCommonTop dataPageHomeMissionStoryCommonTop;

	/// <summary>
	/// 初期化処理.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		// SceneHome is passed to SetParam before any list items or banners are built.
		SetParam( SceneList.SceneHome );

		//ホームリストアイテムの生成.
		for( int i = 0; i < dataPageHome.homeListItemPrefabs.Count; i++ )
		{
			// Each prefab becomes one item at x = i * itemSize; with itemSize 300, the third
			// prefab (i = 2) sits at x = 600.
			GameObject itemObject = UnityEngine.Object.Instantiate<GameObject>( dataPageHome.homeListItemPrefabs[i] );
			Transform itemTransform = itemObject.transform;
			itemTransform.parent = dataPageHome.homeListContents;
			itemTransform.localScale = Vector3.one;
			itemTransform.localPosition = new Vector3( i * dataPageHome.rollListAdviser.itemSize, 0.0f );

			HomeListItem homeListItem = itemObject.GetComponent<HomeListItem>();
			// The item is initialized and appended in prefab order, so homeListItems indices match
			// the x order used by ImageMove and DisenableRollListColliders.
			homeListItem.Initialize( dataPageHome.rollListAdviser, this );
			dataPageHome.rollListAdviser.homeListItems.Add( homeListItem );

			// When several items carry the league component, the last one found wins.
			HomeListItemLeague league = homeListItem.GetComponent<HomeListItemLeague>();
			if( league != null )
			{
				leagueItem = league;
			}

			// Beginner signs are never placed on home list items while a tutorial plays.
			if( !SingleObject<TutorialManager>.instance.isTutorialPlay )
			{
				// Entries with categoryId 0 pair with list items by position: with three such
				// entries and five items, items 3 and 4 get no sign because Count <= i, and an
				// entry whose isEnabld is false also leaves its item bare.
				List<BeginnerSignData> beginnerSignDataList = ed.beginnerSignDataList.FindAll( data => data.categoryId == 0 );

				if( beginnerSignDataList.Count < 1 )
					continue;

				if( beginnerSignDataList.Count <= i )
					continue;

				if( !beginnerSignDataList[i].isEnabld )
					continue;

				//サインを作る
				um.CreateBeginnerIcon( homeListItem.bg.transform,
				                       new Vector3( beginnerSignDataList[i].signPosX, beginnerSignDataList[i].signPosY, 0.0f ),
				                       ed.getPlayerRank,
				                       ed.beginnerSignCommonParameters,
				                       beginnerIconPrefab,
				                       GameConfig.ObjectLayer.AppMainLayer );
			}
		}

		//バナーリストの生成.
		dataPageHome.bannerSwapListAdviser.ResetListItems();
		// Banners are built only when both startup data and its banner table exist; otherwise the
		// adviser's list stays empty after the reset above, and the arrows are hidden below.
		if( nm.startUpData != null && nm.startUpData.m_banner != null )
		{
			int bannerIndex = 0;
			foreach( BannerData bannerData in nm.startUpData.m_banner.Values )
			{
				// Banners rejected by ed.IsOpenHomeBanner do not consume an index: of four banners
				// with the second closed, the three shown get indices 0, 1 and 2.
				if( !ed.IsOpenHomeBanner( bannerData ) )
				{
					continue;
				}

				GameObject bannerObject = UnityEngine.Object.Instantiate<GameObject>( dataPageHome.bannerListItemPrefab );
				Transform bannerTransform = bannerObject.transform;
				bannerTransform.parent = dataPageHome.bannerListContents;
				bannerTransform.localScale = Vector3.one;
				bannerTransform.localPosition = Vector3.one;

				BannerEventHomeBase bannerHome = bannerObject.GetComponent<BannerEventHomeBase>();
				bannerHome.Initialize( bannerData, bannerIndex, dataPageHome.bannerSwapListAdviser );
				// Each banner object is created inactive and registered with the swap adviser
				// together with its index.
				bannerObject.SetActive( false );
				dataPageHome.bannerSwapListAdviser.bannerHomes.Add( bannerHome );
				bannerIndex++;
			}

			// The panel is refreshed once, after every banner has been parented under
			// bannerListContents.
			UIPanel bannerPanel = dataPageHome.bannerListContents.gameObject.GetComponent<UIPanel>();
			bannerPanel.Refresh();
		}

		//バナーが複数ある場合のみ左右ボタンを表示.
		if( dataPageHome.bannerSwapListAdviser.bannerHomes.Count > 1 )
		{
			dataPageHome.bannerSwapListAdviser.leftButton.SetActive( true );
			dataPageHome.bannerSwapListAdviser.rightButton.SetActive( true );
		}
		else
		{
			dataPageHome.bannerSwapListAdviser.leftButton.SetActive( false );
			dataPageHome.bannerSwapListAdviser.rightButton.SetActive( false );
		}

		//未達成のビギナーアチーブメントがあればポップアップを開く.
		ExternalData.AchievementProgress beginnerProgress = ed.getAchievementProgress( 1 );
		// The popup is created when now <= max and ed.isCompleteBeginnerAchievement is false;
		// progress of 3 of 10 opens it, and so does 10 of 10 while the completion flag is still
		// false.
		if( beginnerProgress.now <= beginnerProgress.max && !ed.isCompleteBeginnerAchievement )
		{
			beginnerAchievementsPopup = ResourceManager.CreateObject<AchievementsPopup>( beginnerAchievementsPopupPrefav, beginnerAchievementsPopupAnchor );
			OpenBeginnerAchievementPopup( beginnerProgress );
		}

		//ピックアップデータを取得.
		pickupStoryStageDataList = GetPickUpStageData( GameConfig.StageCategory.Story );
		pickupSideStoryStageDataList = GetPickUpStageData( GameConfig.StageCategory.SideStory );
		pickupHardStageDataList = GetPickUpStageData( GameConfig.StageCategory.StoryHard );
		pickupSideStoryHardStageDataList = GetPickUpStageData( GameConfig.StageCategory.SideStoryHard );
	}

	/// <summary>
	/// 開始処理.
	/// </summary>
	private IEnumerator Start()
	{
		// Start is a coroutine, so it yields one frame at a time until common initialization is
		// finished, and only then creates the pages.
		while( !SceneManager.isInitializeCommon )
		{
			yield return null;
		}

		// The page references are assigned inline so the forwarding methods can reach them; the
		// open-beginner page is registered but not kept.
		pages.AddPage( pageHome = new PageHome( this, rootPageHome ) );
		pages.AddPage( pageHomeImage = new PageHomeImage( this, rootPageHomeImage ) );
		pages.AddPage( new PageHomeOpenBeginner( this, rootPageHomeOpenBeginner ) );
		pages.AddPage( pageHomeMissionStoryCommonTop = new PageHomeMissionStoryCommonTop( this, rootPageHomeMissionStoryCommonTop ) );

		// With ed.eventDemoInfo non-null, Start neither fades nor transits and isReady stays false
		// here; isReady is set only inside the fade callback, after TransitPage has picked the
		// page from ed.transitParam.
		if( ed.eventDemoInfo == null )
		{
			cm.SceneFadeOut( () =>
			{
				TransitPage( CheckStartTransitMode( TransitMode.Home_Home, ed.transitParam ) );
				isReady = true;
			} );
		}
	}

	private void OnEnable()
	{
		// Before common initialization, re-enabling does nothing at all.
		if( !SceneManager.isInitializeCommon )
		{
			return;
		}

		if( SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.isTutorialPlay )
		{
			// During a tutorial the tutorial touch mask collider is switched back on each time
			// this object is enabled.
			SingleObject<TutorialManager>.instance.tpm.touchMaskCollider.enabled = true;
		}

		if( dataPageHome != null )
		{
			// The roll list returns to its reset position on every enable.
			dataPageHome.rollListAdviser.ResetPosition();
		}

		//イベントデモが再生可能ならデモへ.
		if( ( ed.eventDemoInfo = ed.GetEventDemoInfo( TransitMode.Home_Home ) ) != null &&
			ed.IsOpenStage( ed.eventDemoInfo.param.data ) &&
			!ed.userInfo.isPlayedEventDemo( ed.eventDemoInfo.param.data, ed.eventDemoInfo.demoId ) &&
			ed.missionStoryData != null )
		{
			// This branch needs all four conditions: demo info found for Home_Home, its stage
			// open, that demo not yet played, and mission story data present. The lookup result is
			// stored in ed.eventDemoInfo even when a later condition fails. The scene fade effect
			// is switched off before the story player scene loads, and the home fade and transit
			// are skipped.
			cm.isFadeEffect = false;
			sm.LoadScene( SceneList.SceneStoryPlayer, TransitMode.EventDemo );
			return;
		}

		cm.SceneFadeOut( () =>
		{
			TransitPage( CheckStartTransitMode( TransitMode.Home_Home, ed.transitParam ) );
			isReady = true;
		} );
	}

	private void OnDestroy()
	{
		// Releases the card textures when the scene object is destroyed.
		if( dataPageHome != null )
		{
			dataPageHome.Clear();
		}
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// ホーム画面取得
	/// </summary>
	public class PageHome : PageBase
	{
		/// <summary>
		/// A value of -1 means no card is selected, so the HomeCardSelectCallback(0) after the
		/// leader loads always runs; Start resets it on each page start.
		/// </summary>
		private int selectId = -1;
		
		public PageHome( ManagerPageBase mpb, Transform root ) : base( mpb, root )
		{
			
		}
		
		/// <summary>
		/// Read through hm on every access rather than cached.
		/// </summary>
		private DataPageHome dataPageHome
		{
			get
			{
				return hm.dataPageHome;
			}
		}
		
		public void SetCharaInfo( Vector3 from,  Vector3 to ,Action _enableCallBack = null , Action _disableCallBack = null )
		{
			// Slide timing is fixed here at 0.1 seconds with circular easing, and Open runs right
			// after Initialize; the callbacks go to the UIOperator unchanged.
			dataPageHome.uiOperator.animeTimeIn = 0.1f;
			dataPageHome.uiOperator.animeTimeOut = 0.1f;
			dataPageHome.uiOperator.equationsIn = Easing.Equations.CircEaseIn;
			dataPageHome.uiOperator.equationsOut = Easing.Equations.CircEaseOut;
			dataPageHome.uiOperator.Initialize( UIOperator.eAnime.Slide , from ,to , _enableCallBack,_disableCallBack );
			dataPageHome.uiOperator.Open();
		}

		public void ImageMove( Int32 _dir )
		{
			// Wraps around the reel. With max 5, target 4 and _dir +1, the id becomes 5 and then
			// 0; with target 0 and _dir -1 it becomes -1 and then 4. A _dir of 0 re-centers on the
			// current target.
			int nextId = dataPageHome.rollListAdviser.target;
			nextId += _dir;
			if( dataPageHome.rollListAdviser.max <= nextId )
				nextId = 0;
			else if( nextId < 0 )
				nextId = dataPageHome.rollListAdviser.max-1;
			
			dataPageHome.rollListAdviser.SetCenterChild( nextId );
		}


		/// <summary>
		/// リストコライダー有効化
		/// </summary>
		public void EnableRollListColliders()
		{
			// Turns every reel item on, undoing DisenableRollListColliders for isOn only.
			List<HomeListItem> listItems = dataPageHome.rollListAdviser.homeListItems;
			for( int i = 0; i < listItems.Count; i++ )
			{
				listItems[i].isOn = true;
			}
		}

		// <summary>
		/// リストコライダー無効化（選択された物以外コライダー無効化）
		/// </summary>
		public void DisenableRollListColliders(int _dir )
		{
			// The argument is an item index: only the item at that position stays on.
			List<HomeListItem> listItems = dataPageHome.rollListAdviser.homeListItems;
			for( int i = 0; i < listItems.Count; i++ )
			{
				listItems[i].isOn = ( i == _dir ) ? true : false;

				// Items switched off also lose their TutorialEventButton component for good, so a
				// later EnableRollListColliders does not restore it.
				if( !listItems[i].isOn && listItems[i].GetComponent<TutorialEventButton>() )
				{
					UnityEngine.Object.DestroyObject( listItems[i].GetComponent<TutorialEventButton>() );
				}
			}
		}

		
		public override void Start()
		{
			base.Start();
			// Cleared on each start so the first card select after a page start is never ignored.
			selectId = -1;
			
			UserInfo userInfo = SingleObject<ExternalData>.instance.userInfo;
			if( userInfo != null )
			{
				// Resets the home transit state on the user info when one exists.
				userInfo.TransitHomeReset();
			}

			// PageHome is not the coroutine host; its coroutines run on mpb.
			mpb.StartCoroutine( SetReelButtonIndex() );
			
			// The character panel is parked at x = -2000, the same point HomeCardSelectCallback
			// slides it in from on its way to x = -630.
			dataPageHome.homeCharaInfo.transform.localPosition = new Vector3( -2000.0f , 450.0f );

			//ガイドアイコンの初期化.
			dataPageHome.homeGuideIconManager.Initialize( mpb );
			
			// Loads only the leader card now; members load later through the turntable's load
			// callback, LoadMemberTurnTable.
			mpb.StartCoroutine( LoadLeaderCardTextrue( null ) );

			//プレゼントボタンの更新.
			UpdatePresentBoxButton();

			// Telops and the beginner achievement are re-allowed on every page start.
			mpb.ed.isDisableTelop              = false;
			mpb.ed.isDisableBeginnerAchievement = false;

			//ビギナーアチーブメント表示を更新.
			if( hm.ed.achievementData.u_achievement != null ) 
			{
				// Only runs when achievement data has a u_achievement collection; otherwise the
				// beginner button keeps its previous state.
				UpdateBeginnerAchievementButton();
			}

			//通常アチーブメント表示を更新.
			UpdateAchievementButton();

			// Tutorial handling needs an existing TutorialManager; the current tutorial data comes
			// from SceneManager.
			if( SingleObject<TutorialManager>.isInstance ) {

				//チュートリアルじゃないなら進行中のイベントのチュートリアルを再生
				TutorialData tutorialData = SingleObject<SceneManager>.instance.getNowPlayTutorialData;
				if( tutorialData != null ) {
				
					// The category decides what the reel allows while that tutorial runs.
					switch ( (TutorialDataAsset.Categorys)tutorialData.category ) {

						// A StartEvent step leaves only the reel button at
						// tutorialData.reelButtonId active and turns off the common footer
						// colliders.
						case TutorialDataAsset.Categorys.StartEvent:
							//イベントバナー無効化
							DisenableRollListColliders( tutorialData.reelButtonId );

							//ホーム画面内のフッター
							SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable( false );
							break;

						// These categories, like EndEvent and Connect below, only re-center the
						// reel on its current target by way of ImageMove(0).
						case TutorialDataAsset.Categorys.None:
						case TutorialDataAsset.Categorys.TouchEvent:
						case TutorialDataAsset.Categorys.FocusEvent:
						case TutorialDataAsset.Categorys.Wait:
							
							//最初にだけガチャのｔpが出る
							ImageMove( 0 );
							break;

						case TutorialDataAsset.Categorys.EndEvent:
							ImageMove( 0 );
							break;

						case TutorialDataAsset.Categorys.Connect:
							ImageMove( 0 );
							break;

						default:
							break;
					};
				}

				//チュートリアルイベントが発生してたら再生する
				SingleObject<TutorialManager>.instance.PlayTutorialEvent(true);
			}
			
			// While a tutorial plays, the reel colliders keep whatever state the tutorial branch
			// left.
			if( mpb.ed.isNowTutorialPlay )
			{
				return;
			}
			
			// Outside a tutorial, every reel item is switched back on.
			EnableRollListColliders();
		}

		/// <summary>
		/// Registered as the turntable's load callback inside LoadCardTextrue, so the turntable
		/// asks for member cards itself.
		/// </summary>
		public void LoadMemberTurnTable( Action callback )
		{
			// 回転テーブル上のカードの読込.
			mpb.StartCoroutine( LoadMemberCardTextrue( callback ) );
		}

		/// <summary>
		/// Leader Textrue Load
		/// </summary>
		/// <param name="callback"></param>
		/// <returns></returns>
		private IEnumerator LoadLeaderCardTextrue( Action callback )
		{
			// Both wrappers wait on LoadCardTextrue and differ only in the isLeader flag.
			yield return mpb.StartCoroutine( LoadCardTextrue( true, callback ) );
		}

		/// <summary>
		/// Member Textrue Load
		/// </summary>
		/// <param name="callback"></param>
		/// <returns></returns>
		private IEnumerator LoadMemberCardTextrue( Action callback )
		{
			yield return mpb.StartCoroutine( LoadCardTextrue( false, callback ) );
		}

		private IEnumerator LoadCardTextrue( bool isLeader , Action callback )
		{
			// The leader path rebuilds the turntable from scratch; the member path adds to the
			// cards already there.
			if( isLeader )
			{
				// The turntable is reset and its children destroyed before its child count is
				// checked.
				dataPageHome.turnTable.ResetTurnTable();
				dataPageHome.turnTable.DestroyChild();

				// カードが存在したらスキップ.
				if( 0 < dataPageHome.turnTable.GetChildCount() )
				{
					// When the turntable still reports a child, only the callback runs, and
					// neither the connecting indicator nor turnCharas is touched.
					if( callback != null )
					{
						callback();
					}
					yield break;
				}

				// Only the leader path clears turnCharas; the member path appends to it.
				dataPageHome.turnCharas.Clear();
			}
			else
			{
				// ２つカードが存在したらスキップ.
				if( 1 < dataPageHome.turnTable.GetChildCount() )
				{
					// Member loading is skipped once more than one child exists, meaning cards
					// beyond the leader are already there.
					if( callback != null )
					{
						callback();
					}
					yield break;
				}
			}
	
			// Opened only after the skip checks, and closed by the ConnectClose call once the loop
			// ends.
			cm.ConnectOpen();

			// index counts valid team members only: with a team of [A, null, B], A is 0 and B is
			// 1. It also becomes the turnCharas key and the id the callbacks receive.
			int index = 0;
			// Null entries and chara_id values below 1 are passed over without advancing index.
			foreach( CharaData charaData in mpb.ed.getCurrentTeamCharaDatas )
			{
				if( charaData == null ||
					charaData.chara_id < 1 )
				{
					continue;
				}

				// メンバーをロードする場合でリーダーだったらスキップします。
				if( !isLeader && index == 0 )
				{
					// On the member path the first valid member counts as the leader: index moves
					// past it and it is not loaded again.
					++index;
					continue;
				}

				// Dictionary.Add throws on an existing key, so index must hold a new position
				// here; index only advances inside the texture callback below.
				Unit unit = mpb.ed.GetUnit( charaData.chara_id );
				dataPageHome.turnCharas.Add( index , charaData );

				//カードイメージのカットを読み込んでいなかったら読み込む開始する
				SingleObject<TtPResourceManager>.instance.LoadResources( unit.cardImageId );

				//カードイメージの切り抜きが完了していなかったら処理を待機する
				while( SingleObject<TtPResourceManager>.instance.IsLoading ) {
					// Waits frame by frame until the resource manager finishes the card image
					// resources requested just above.
					yield return null;
				}

				// ユニットカードテクスチャ読込.
				yield return mpb.StartCoroutine(
								mpb.ed.abrm.LoadUnitCardTextureCoroutine( unit.cardImageId
																		, ( Texture2D textrue ) =>
																			{
																				// ユニットカード.
																				UnitCardBase unitCardBase =
																					ResourceManager.CreateObject<UnitCardBase>(
																						dataPageHome.unitCardBase,
																						dataPageHome.turnTable.transform );
																				
																				// The trimming object gets a UIWidget that is
																				// registered with the turntable by AddTrans.
																				GameObject trimming = unitCardBase.CreateTrimmingStructure();
																				
																				UIWidget itcb = trimming.AddComponent<UIWidget>();
																				// The trimming for the HomeTop card type is applied
																				// from the completion callback, after the card has
																				// its texture.
																				unitCardBase.Initialize( textrue,
																					unit.id,
																					unit.cardImageId,
																					true,
																					() =>
																					{
																						ResourceManager resourceManager = SingleObject<ResourceManager>.instance;

																						unitCardBase.ReflectTrimming( resourceManager.GetCardTrimming( unit.id, TrimmingCardType.HomeTop ) );

																					} );

																				// Register the widget with the turntable and track
																				// the card for Clear.
																				dataPageHome.turnTable.AddTrans( new UIWidget[] { itcb } );

																				dataPageHome.unitCardBases.Add( unitCardBase );
																				// All three callbacks are set again for every card
																				// loaded; the last assignment is the one that stays.
																				dataPageHome.turnTable.SetHoldCallback( HomeCardLongPressCallback );
																				dataPageHome.turnTable.SetSelectCallback( HomeCardSelectCallback );
																				dataPageHome.turnTable.SetLoadCallback( LoadMemberTurnTable );

																				// ユニットのステータスを設定.
																				if( isLeader &&
																					mpb.ed.IsLeaderChara( charaData.chara_no ) &&
																					unit != null )
																				{
																					// Only the leader path fills the character panel,
																					// and only for a chara_no that ed.IsLeaderChara
																					// accepts.
																					dataPageHome.homeCharaInfo.SetData( unit );
																				}

																				// 影.
																				UnitCardBase shadow =
																					ResourceManager.CreateObject<UnitCardBase>(
																						dataPageHome.unitCardBase,
																						unitCardBase.transform );
																				
																				// The shadow is a second card parented under the
																				// real card. It uses the same texture and size, is
																				// tinted black, and is offset to (-15, 3).
																				shadow.Initialize( textrue );
																				shadow.cardTexture.width = unitCardBase.cardTexture.width;
																				shadow.cardTexture.height = unitCardBase.cardTexture.height;
																				shadow.cardTexture.color = Color.black;
																				shadow.gameObject.name = "Shadow";
																				Vector3 pos = shadow.transform.localPosition;


																				// The shadow is tracked as well, so Clear releases
																				// its texture.
																				dataPageHome.unitCardBases.Add( shadow );
																				pos.x = -15.0f;
																				pos.y = 3.0f;
																				shadow.transform.localPosition = pos;

																				// Advanced only after a card is built, so the next
																				// valid member gets the next key.
																				++index;
																			} ) );

				// The leader path stops after the first valid character.
				if( isLeader )
				{
					break;
				}
			}

			// The callback runs after the connecting indicator closes.
			SingleObject<CommonManager>.instance.ConnectClose();

			if( callback != null )
			{
				callback();
			}

			// Shows the leader's info: id 0 is the first valid member, which is the leader.
			if( isLeader )
			{
				// とりあえず最初は、リーダーのカードを表示.
				HomeCardSelectCallback( 0 );
			}
		}

		private IEnumerator SetReelButtonIndex()
		{
			// Waits until the roll list's center-on-child component is enabled, then one more
			// frame, before SetIListItem runs.
			while( !dataPageHome.rollListAdviser.centerOnChild.enabled ) 
			{
				yield return null;
			}

			yield return null;
			dataPageHome.rollListAdviser.SetIListItem();
		}

		public void HomeCardLongPressCallback( Int32 _id )
		{
			// Long-pressing a card with no turnCharas entry does nothing.
			if( !dataPageHome.turnCharas.ContainsKey( _id ) )
			{
				return;
			}

			// Characters the player owns are selected by chara_no, with a select sound; any other
			// character is selected by chara_id, silently. Both paths then open the unit detail
			// status screen.
			CharaData characterData = dataPageHome.turnCharas[ _id ];

			// プレーヤーのキャラクター画面遷移
			if ( mpb.ed.GetPlayerCharaData( characterData.chara_no ) != null )
			{
				mpb.ed.SetSelectCharaData( characterData.chara_no );
				
				//Se
				SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
			}
			else
			{
				//サンプルチャラクター画面遷移
				mpb.ed.SetSelectCharaData( characterData.chara_id );
			}
			
			mpb.sm.LoadScene( SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status );
		}

		public void HomeCardSelectCallback( Int32 _id )
		{
			// Selecting the card that is already selected is ignored, so the panel does not slide
			// again.
			if( selectId == _id )
			{
				return;
			}
			selectId = _id;
			// The panel slides from x = -2000 to x = -630 at y = 450, and its data is filled in
			// the enable callback.
			Vector3 target = new Vector3( -630.0f , 450.0f );
			Vector3 from = new Vector3( -2000.0f ,450.0f );
			SetCharaInfo( from , target , ()=>
			{
				// Ids with no turnCharas entry leave the panel's previous data in place.
				if( !dataPageHome.turnCharas.ContainsKey( _id ) )
				{
					return;
				}
				CharaData characterData = dataPageHome.turnCharas[ _id ];
				Unit chara = mpb.ed.GetUnit( characterData.chara_id );
				if( chara != null )
				{
						dataPageHome.homeCharaInfo.SetData( chara );
				}
			},()=>
			{
			});
		}


		/// <summary>
		/// プレゼントボックスボタンの更新.
		/// </summary>
		public void UpdatePresentBoxButton()
		{
			//プレゼント入ってない場合はプレゼントボックスボタンを表示しない.
			if( mpb.ed.getPresentBoxCount < 1 )
			{
				// A count below 1 hides both the label and its background.
				hm.presentCount.enabled     = false;
				hm.presentCountBG.enabled   = false;
			}
			else
			{
				hm.presentCount.enabled   = true; 
				hm.presentCountBG.enabled = true; 

				// Counts up to 99 are shown as numbers and anything larger as "99+"; 150 gives
				// "99+".
				if( mpb.ed.getPresentBoxCount <= 99 )
				{
					hm.presentCount.text = mpb.ed.getPresentBoxCount.ToString();
				}
				else
				{
					hm.presentCount.text = "99+";
				}

				// The label width is zeroed so MakePixelPerfect sizes it to the new text, while
				// the background width stays fixed at 61.
				hm.presentCount.width = 0;
				hm.presentCount.MakePixelPerfect();
				hm.presentCountBG.width = 61;
			}
		}


		/// <summary>
		/// ビギナーアチーブメントアイコンの更新.
		/// </summary>
		public void UpdateBeginnerAchievementButton( ExternalData.AchievementProgress progress = null )
		{
			// With no argument, progress comes from getAchievementProgress(1), the same id Awake
			// checks.
			if( progress == null )
			{
				progress = hm.ed.getAchievementProgress( 1 );
			}

			//全て達成済みでかつ全て受け取り済みの場合はボタンを表示しない.
			if( progress.isAllcompleteAndGetRewards )
			{
				// The whole beginner button disappears once isAllcompleteAndGetRewards is true.
				hm.beginnerObject.SetActive( false );
			}
			else
			{
				// The badge appears only outside a tutorial, and only for a new beginner or when
				// progress.state is 1.
				hm.beginnerObject.SetActive( true );

				//未達成個数を更新.
				if( !SingleObject<TutorialManager>.instance.isTutorialPlay )
				{
					//初回起動かまだ受け取っていないプレゼントがある場合プレゼントボタンを表示する
					if( hm.ed.userInfo.IsNewBeginner() || progress.state == 1 )
					{
						hm.beginnerRewarCountBg.enabled = true;
						// The badge background is made square by copying its height into its
						// width.
						hm.beginnerRewarCountBg.width = hm.beginnerRewarCountBg.height;
						hm.beginnerRewardCount.enabled = true;
						hm.beginnerRewardCount.text = "!";
					}
					else
					{
						hm.beginnerRewardCount.enabled = false;
						hm.beginnerRewarCountBg.enabled = false;
					}
				}
				else
				{
					hm.beginnerRewardCount.enabled = false;
					hm.beginnerRewarCountBg.enabled = false;
				}
			}
		}


		/// <summary>
		/// アチーブメントアイコンの更新.
		/// </summary>
		public void UpdateAchievementButton()
		{
			//「!」のアイコン.
			int achievementBadgeCount = (int)SingleObject<NetworkManager>.instance.achievement_badge_count;
			// Same rules as the present badge: zero or less hides it, 1 to 99 shows the number,
			// and more shows "99+".
			if( achievementBadgeCount <= 0 )
			{
				hm.achievementsRewardCount.enabled     = false;
				hm.achievementsRewarCountBg.enabled    = false;
			}
			else
			{
				hm.achievementsRewardCount.enabled   = true; 
				hm.achievementsRewarCountBg.enabled  = true; 

				//"!"or99+
				if( achievementBadgeCount <= 99 )
				{
					hm.achievementsRewardCount.text = achievementBadgeCount.ToString();
				}
				else
				{
					hm.achievementsRewardCount.text = "99+";
				}

				hm.achievementsRewardCount.width = 0;
				hm.achievementsRewardCount.MakePixelPerfect();
				hm.achievementsRewarCountBg.width = 61;
			}

			//「NEW!!」のアイコン.
			bool isNewAchievementArriveInRank = false;
			//チュートリアル再生中はアチーブメント実績があっても「NEW!!」表示しない.
			if( !hm.ed.isNowTutorialPlay )
			{
				//プレイヤーのランクで開けるカテゴリの中に新実績実装の有無を見る.
				foreach(ShinobiAchievementsAsset.AchievementsCategory category in Enum.GetValues(typeof(ShinobiAchievementsAsset.AchievementsCategory)))
				{
					//チュートリアルは除外する.
					if( category == ShinobiAchievementsAsset.AchievementsCategory.Tutorial ) 
						continue;

					// Every category except Tutorial needs an entry in
					// achievementsCategoryDataList, because the result of Find is dereferenced at
					// once.
					AchievementsCategoryRankData categoryRankData = hm.ed.achievementsCategoryDataList.Find( res => res.category == (int)category );
					//カテゴリがランクに達していない場合はスキップ.
					if( categoryRankData.rank > (long)hm.ed.getPlayerRank ) 
						continue;

					//そのカテゴリにNEWがあれば「NEW!!」表示を出す.
					if( hm.ed.ExistNewAchievementInCategory( ( int )category ) )
					{
						// One category with a new achievement is enough, so the loop stops at the
						// first one.
						isNewAchievementArriveInRank = true;

						//一つでもTRUEならループを抜ける.
						break;
					}
				}
			}

			// Set on every call, so the NEW texture goes off as soon as no unlocked category
			// qualifies.
			hm.achievementsNewTexture.enabled = isNewAchievementArriveInRank;
			
		}

		public override void End()
		{
			// The turntable data is cleared after the base end logic.
			base.End();
			
			// This releases card textures, so the next Start reloads the leader card.
			dataPageHome.Clear();
		}
		
		public override void Update()
		{
			base.Update();

			// The popup queue starts only on the frame the page turns on, and never during a
			// tutorial.
			if( isOnChanged && isOn )
			{
				if( !mpb.ed.isNowTutorialPlay )
				{
					mpb.um.POPUP_StartQueues();
				}
			}
		}
		
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			// The home page stays on under the image and mission-story overlays, so its cards and
			// badges remain in place behind them.
			return ( transitMode == TransitMode.Home_Home ||
					 transitMode == TransitMode.Home_Image ||
					 transitMode == TransitMode.Home_MissionStoryCommonTop );
		}

		protected override void OnChange( bool isOn )
		{
			base.OnChange( isOn );
		}
	}

	
	/// <summary>
	/// ホーム画面テキスト
	/// </summary>
	public class PageHomeImage : PageBase
	{
		public PageHomeImage( ManagerPageBase mpb, Transform root ) : base( mpb, root )
		{
			
		}
		
		private DataPageHome dataPageHome
		{
			get
			{
				return hm.dataPageHome;
			}
		}

		
		public override void Start()
		{
			base.Start();
		}
		
		public override void End()
		{
			base.End();
		}
		
		public override void Update()
		{
			base.Update();
		}
		
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			// Unlike PageHome, this page is on only for Home_Image.
			return TransitMode.Home_Image == transitMode;
		}

		protected override void OnChange( bool isOn )
		{
			base.OnChange( isOn );
		}
	}
	
	//ビギナーアチーブの画面に行く
	public class PageHomeOpenBeginner : PageBase
	{
		public PageHomeOpenBeginner( ManagerPageBase mpb, Transform root ) : base( mpb, root )
		{
			
		}
		public override void Update()
		{
			base.Update();
			
			// On the frame this page turns on, it queues the beginner achievement popup and
			// transits straight back to Home_Home, so Home_OpenBeginner works only as a redirect.
			if( isOnChanged && isOn )
			{
				//アチーブメント画面へ
				mpb.um.EnqueuePOPUP_Action( mpb.um.OpenBeginnerAchievement );
				mpb.sm.TransitTo( TransitMode.Home_Home , false , false );
			}
		}

		public override bool isOnTransitMode	( TransitMode transitMode )
		{
			return transitMode == TransitMode.Home_OpenBeginner;
		}
	}

	/// <summary>
	/// ミッションストリー共通画面
	/// </summary>
	/// 
	[Serializable]
	public class DataPageHomeMissionStoryCommonTop
	{
		/// <summary>
		/// Set and read by GetPickupDataFlavorText to notice each fade of the pick-up tween below
		/// the threshold; the index fields hold the pick-up entry shown for each category.
		/// </summary>
		public bool isStoryActive;							// 非アクティブ判定用(Story)
		public bool isSideStoryActive;						// 非アクティブ判定用(SideStory)
		public int pickupStoryListIndex;					// リスト添え字退避変数
		public int pickupSideStoryListIndex;				// リスト添え字退避変数
		/// <summary>
		/// Activated by the page constructor.
		/// </summary>
		public GameObject dialogObj;						// 生成した枠を表示非表示管理用
		public UILabel storyFlavorText;						// フレーバーテキスト
		public UITexture storyNewChapter;					// NewChapter
		public UITexture storyNewIcon;						// Newマーク
		public UITexture storyHardNewIcon;					// HardNewマーク
		public GameObject storyCautionIcon;					// 複数報酬の警告アイコン
		public GameObject storyHardCautionIcon;				// 複数報酬の警告アイコン(Hard)
		public GameObject storyNormalLock;					// Story鍵表示
		public GameObject storyHardLock;					// Hard鍵表示
		public GameObject storyButton;						// Storyボタン
		public GameObject storyHardButton;					// Hardボタン
		public TweenAlpha storyPickupDataAlpha;				// フレーバーテキスト用
		public TweenAlpha storyNewChapterAlpha;				// NewChapter切り替え用
		public BannerStoryStageBase storyBanner;			// ストーリーのバナー
		public UILabel sideStoryFlavorText;					// フレーバーテキスト(SideStoryShow)
		public UITexture sideStoryNewChapter;				// NewChapter(SideStoryShow)
		public UITexture sideStoryNewIcon;					// Newマーク(SideStoryShow)
		public UITexture sideStoryHardNewIcon;				// HardNewマーク(SideStoryShow)
		public GameObject sideStoryCautionIcon;				// 複数報酬の警告アイコン(SideStoryShow)
		public GameObject sideStoryHardCautionIcon;			// 複数報酬の警告アイコン(Hard)(SideStoryShow)
		public GameObject sideStoryHardLock;				// Hard鍵表示(SideStoryShow)
		public GameObject sideStoryNormalLock;				// Story鍵表示(SideStoryShow)
		public GameObject sideStoryButton;					// SideStoryボタン(SideStoryShow)
		public GameObject sideStoryHardButton;				// Hardボタン(SideStoryShow)
		public TweenAlpha sideStoryPickupDataAlpha;			// フレーバーテキスト用(SideStoryShow)
		public TweenAlpha sideStoryNewChapterAlpha;			// NewChapter切り替え用(SideStoryShow)
		public StageBannerLoader sideStoryStageBannerLoader;// ステージごとイメージ読み込み(SideStoryShow)

		/// <summary>
		/// すべての画像のリスト添え字を0に設定する.
		/// </summary>
		public void ResetPickUpImageIndex()
		{
			// Run from the page's End, so the next visit starts at the first pick-up entry; only
			// the story tweens are reset to alpha 1.
			this.pickupStoryListIndex = 0;
			this.pickupSideStoryListIndex = 0;
			this.storyPickupDataAlpha.alpha = 1;
			this.storyNewChapterAlpha.alpha = 1;
		}
	}

	public class PageHomeMissionStoryCommonTop : PageBase
	{
		public PageHomeMissionStoryCommonTop( ManagerPageBase mpb, Transform root ) : base( mpb, root )
		{
			// The constructor reads through hm, so the serialized dialog object must already be
			// assigned when Start creates this page.
			dataPageHomeMissionStoryCommonTop.dialogObj.SetActive( true );
		}

		private DataPageHomeMissionStoryCommonTop dataPageHomeMissionStoryCommonTop
		{
			get
			{
				// Read through hm on every access.
				return hm.dataPageHomeMissionStoryCommonTop;
			}
		}


		/// <summary>
		/// 開始処理
		/// </summary>
		public override void Start()
		{
			base.Start();
		}
		
		/// <summary>
		/// 終了処理
		/// </summary>
		public override void End()
		{
			base.End();
			// Indices and story alphas are reset when the page ends.
			dataPageHomeMissionStoryCommonTop.ResetPickUpImageIndex();
		}
		
		
		/// <summary>
		/// 更新処理.
		/// </summary>
		public override void Update()
		{
			base.Update();
			
			// Locks, New icons and caution icons are recomputed only on the frame the page turns
			// on.
			if( isOnChanged && isOn )
			{

				//ロックが掛かっているかどうか.
				dataPageHomeMissionStoryCommonTop.storyHardLock.SetActive( mpb.ed.progressHardStages.Count < 1 ? true : false );
				// Side story hard stays locked until StageClearCheck finds a side story stage with
				// a true value; story, hard and side story normal lock only when their progress
				// dictionaries are empty.
				dataPageHomeMissionStoryCommonTop.sideStoryHardLock.SetActive( !hm.StageClearCheck( mpb.ed.progressSideStoryStages ) );
				dataPageHomeMissionStoryCommonTop.storyNormalLock.SetActive( mpb.ed.progressStoryStages.Count < 1 ? true : false );
				dataPageHomeMissionStoryCommonTop.sideStoryNormalLock.SetActive( mpb.ed.progressSideStoryStages.Count < 1 ? true : false );

				//現在開催中で未きいの場合ボタンでNewを表示させる
				dataPageHomeMissionStoryCommonTop.storyNewIcon.enabled = CheckNewICon( mpb.ed.progressStoryStages, GameConfig.StageCategory.Story );
				dataPageHomeMissionStoryCommonTop.storyHardNewIcon.enabled = CheckNewICon( mpb.ed.progressHardStages, GameConfig.StageCategory.StoryHard );
				dataPageHomeMissionStoryCommonTop.sideStoryNewIcon.enabled = CheckNewICon( mpb.ed.progressSideStoryStages, GameConfig.StageCategory.SideStory );
				bool ssHardNewIconCheck = CheckNewICon( mpb.ed.progressSideStoryHardStages, GameConfig.StageCategory.SideStoryHard );
				// The side story hard New icon is suppressed while its lock is shown, whatever
				// CheckNewICon returned.
				dataPageHomeMissionStoryCommonTop.sideStoryHardNewIcon.enabled = !dataPageHomeMissionStoryCommonTop.sideStoryHardLock.activeSelf ? ssHardNewIconCheck : false ;

				//確定報酬と複数報酬が混ざってて、もし複数報酬だけだったらアイコン表示させる
				dataPageHomeMissionStoryCommonTop.storyCautionIcon.SetActive( false );
				// The hard caution icons follow the same conditions as the matching hard locks;
				// the normal caution icons are always hidden.
				dataPageHomeMissionStoryCommonTop.storyHardCautionIcon.SetActive( mpb.ed.progressHardStages.Count < 1 ? true : false );
				dataPageHomeMissionStoryCommonTop.sideStoryCautionIcon.SetActive( false );
				dataPageHomeMissionStoryCommonTop.sideStoryHardCautionIcon.SetActive( !hm.StageClearCheck( mpb.ed.progressSideStoryStages ) );

				//初心者用のサインを作る
				CreateBeginnerSign();
			}

			// Both flavor texts are rebuilt every frame, which is also what advances the pick-up
			// rotation.
			dataPageHomeMissionStoryCommonTop.storyFlavorText.text = hm.GetPickupDataFlavorText( GameConfig.StageCategory.Story,
											 													hm.pickupStoryStageDataList,
											 													dataPageHomeMissionStoryCommonTop.storyPickupDataAlpha,
											 													dataPageHomeMissionStoryCommonTop.storyNewChapterAlpha,
											 													ref dataPageHomeMissionStoryCommonTop.pickupStoryListIndex,
											 													ref dataPageHomeMissionStoryCommonTop.isStoryActive );

			dataPageHomeMissionStoryCommonTop.sideStoryFlavorText.text = hm.GetPickupDataFlavorText( GameConfig.StageCategory.SideStory,
											   														 hm.pickupSideStoryStageDataList,
											   														 dataPageHomeMissionStoryCommonTop.sideStoryPickupDataAlpha,
											   														 dataPageHomeMissionStoryCommonTop.sideStoryNewChapterAlpha,
											   														 ref dataPageHomeMissionStoryCommonTop.pickupSideStoryListIndex,
											   														 ref dataPageHomeMissionStoryCommonTop.isSideStoryActive );
		}

		/// <summary>
		/// 現在ページ.
		/// </summary>
		/// <param name="transitMode">遷移モード</param>
		/// <returns>true:現在ページ</returns>
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			// Active only for Home_MissionStoryCommonTop.
			return transitMode == TransitMode.Home_MissionStoryCommonTop;
		}

		/// <summary>
		/// 現在開催中で未キー判定メソッド(きいがない場合ストーリー画面でニュー表示を出す)
		/// </summary>
		/// <param name="progressStoryStages">ストーリーステージ多次元ディティショナリ</param>
		/// <param name="stageCategory">判定ストーリー種類</param>
		/// <returns>true:NewICon表示 , false:NewIcon非表示</returns>
		public bool CheckNewICon( Dictionary <Int32, Boolean>  progressStoryStages, GameConfig.StageCategory stageCategory)
		{
			// Returns true at the first stage that passes every check. A stage needs stage data
			// for this category, an open date, an open mission, a nearest open-data record and
			// IsNewStage returning true. An empty dictionary returns false.
			foreach ( var progressStoryStage in progressStoryStages )
			{
				//プレイ可能ステージユーザが持っているかどうか
				StageData unplayableStageData = mpb.ed.GetStageData( stageCategory, progressStoryStage.Key );
				// Keys without stage data in this category are skipped.
				if( unplayableStageData != null )
				{
					//プレイ可能ステージが開催中かどうか
					bool isOpenDate = mpb.ed.IsOpenDateStage( stageCategory, ( uint )unplayableStageData.id );
					//プレイ可能ステージにきいしてるかどうか
					bool isOpenStage = mpb.ed.IsOpenMission( stageCategory , ( uint )unplayableStageData.id );

					//未きいで開催中のものがあるばあい
					if( isOpenDate )
					{
						if( isOpenStage )
						{
							// A stage with no nearest open data is skipped rather than ending the
							// search.
							StageOpenData stageOpenData = mpb.ed.GetOpenDataStageNearest( ( uint )unplayableStageData.id );
							if( stageOpenData == null )
								continue;

							//New!の判定処理
							if( mpb.ed.IsNewStage( stageCategory, ( uint )unplayableStageData.id ) )
							{
								return true;
							}
						}
					}
				}
			}
			
			// No stage qualified, or the dictionary was empty.
			return false;
		}

		/// <summary>
		/// 初心者サインを生成する
		/// </summary>
		public void CreateBeginnerSign()
		{
			// Entries with categoryId 2 map by position onto the four buttons: 0 story, 1 story
			// hard, 2 side story, 3 side story hard.
			List<BeginnerSignData> beginnerSignDataList = new List<BeginnerSignData>();

			// CategoryIdが2のものを見つける
			beginnerSignDataList = mpb.ed.beginnerSignDataList.FindAll( data => data.categoryId == 2 );

			for( int i = 0 ; i < beginnerSignDataList.Count ; ++ i )
			{
				switch( i )
				{
				case 0:
					//表示を有効にする場合
					if( beginnerSignDataList[i].isEnabld )
					{
						// A sign is made only when the button has no child transform, which keeps
						// repeated page activations from stacking signs. Any other child on the
						// button also blocks it.
						if( dataPageHomeMissionStoryCommonTop.storyButton.transform.childCount == 0 )
						{
							//サインを作る
							mpb.um.CreateBeginnerIcon( dataPageHomeMissionStoryCommonTop.storyButton.transform,
							                          new Vector3( beginnerSignDataList[i].signPosX, beginnerSignDataList[i].signPosY, 0.0f ),
									                  mpb.ed.getPlayerRank,
							                          mpb.ed.beginnerSignCommonParameters,
							                          hm.beginnerIconPrefab,
							                          GameConfig.ObjectLayer.AppMainLayer );
						}
					}
					break;

				case 1:
					if( beginnerSignDataList[i].isEnabld )
					{
						if( dataPageHomeMissionStoryCommonTop.storyHardButton.transform.childCount == 0 )
						{
							mpb.um.CreateBeginnerIcon( dataPageHomeMissionStoryCommonTop.storyHardButton.transform,
							                          new Vector3( beginnerSignDataList[i].signPosX, beginnerSignDataList[i].signPosY, 0.0f ),
									                  mpb.ed.getPlayerRank,
							                          mpb.ed.beginnerSignCommonParameters,
							                          hm.beginnerIconPrefab,
							                          GameConfig.ObjectLayer.AppMainLayer );
						}
					}
					break;

				case 2:
					if( beginnerSignDataList[i].isEnabld )
					{
						if( dataPageHomeMissionStoryCommonTop.sideStoryButton.transform.childCount == 0 )
						{
							mpb.um.CreateBeginnerIcon( dataPageHomeMissionStoryCommonTop.sideStoryButton.transform,
							                          new Vector3( beginnerSignDataList[i].signPosX, beginnerSignDataList[i].signPosY, 0.0f ),
									                  mpb.ed.getPlayerRank,
							                          mpb.ed.beginnerSignCommonParameters,
							                          hm.beginnerIconPrefab,
							                          GameConfig.ObjectLayer.AppMainLayer );
						}
					}
					break;

				case 3:
					if( beginnerSignDataList[i].isEnabld )
					{
						if( dataPageHomeMissionStoryCommonTop.sideStoryHardButton.transform.childCount == 0 )
						{
							mpb.um.CreateBeginnerIcon( dataPageHomeMissionStoryCommonTop.sideStoryHardButton.transform,
							                          new Vector3( beginnerSignDataList[i].signPosX, beginnerSignDataList[i].signPosY, 0.0f ),
									                  mpb.ed.getPlayerRank,
							                          mpb.ed.beginnerSignCommonParameters,
							                          hm.beginnerIconPrefab,
							                          GameConfig.ObjectLayer.AppMainLayer );
						}
					}
					break;
				
				default:
					// Entries past the fourth have no button and are ignored.
					continue;
				}
			}
		}
	}

	
	/// <summary>
	/// ミッションストーリーを押した際の処理.
	/// </summary>
	public void OnClickStoryMission()
	{
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
		
		//ミッション画面へ
		sm.LoadScene( SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal );
	}	
	
	
	/// <summary>
	/// ミッションイベントを押した際の処理.
	/// </summary>
	public void OnClickEventMission()
	{
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
		
		//ミッション画面へ
		sm.LoadScene( SceneList.SceneMission, TransitMode.Mission_Event_Stage );
	}


	/// <summary>
	/// ボタン押下時の処理.
	/// </summary>
	public void OnHomeScrollRight()
	{
		// Moves the roll list adviser itself, which is separate from PageHome.ImageMove and its
		// wrap logic.
		dataPageHome.rollListAdviser.ImageMove( 1 );
		
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
	}
	
	/// <summary>
	/// ボタン押下時の処理.
	/// </summary>
	public void OnHomeScrollLeft()
	{
		dataPageHome.rollListAdviser.ImageMove( -1 );
		
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
	}


	/// <summary>
	/// プレゼントボックス.
	/// </summary>
	public void OnClickPresentBox()
	{
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );
		
		// Plays the select sound, then loads the present box top.
		sm.LoadScene( SceneList.ScenePresentBox,TransitMode.PresentBox_Top );
	}

	/// <summary>
	/// 大募集メール
	/// </summary>
	public void OnClickNewsButton()
	{
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

		// Plays the select sound, then opens the news event web view through the WebViewManager
		// singleton.
		WebViewManager webViewManager = SingleObject<WebViewManager>.instance;
		webViewManager.wvpm.OpenNewsEventWebview();
	}

	
	/// <summary>
	/// アチーブメントボタンを押した際の処理.
	/// </summary>
	public void OnClickAchievements()//ビギナーアチーブメントをすべて達成したあと通常アチーブメントも加えてアチーブメントズボタン
	{
		//Se.
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

		//アチーブメント画面を開く.
		SingleObject<TutorialManager>.instance.tpm.OpenAchievementTopPage();
	}

	/// <summary>
	/// メールボタンを押した際の処理.
	/// </summary>
	public void OnClickMailButton()
	{
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
		
		//友達で使用しているリストタイプにメールボックスモードを渡す
		ed.friendListType = ExternalData.FriendListType.MailBox;
		
		//フレンド（メール）画面へ
		sm.LoadScene( SceneList.SceneFriend, TransitMode.Friend_Top );
	}	
	
	
	/// <summary>
	/// マルチ開始ボタン.
	/// </summary>
	public void OnClickMultiStart()
	{
		//チュートリアル中は動作しない.
		if( ed.isNowTutorialPlay ) 
			return;

		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
		
		//マルチ開始APIの通信.
		nm.TapMulti( NetworkManager.TapMultiScene.home_guest_start, ( Net.CommonData res ) => 
		{
			// Only a response status that IsConflictResponseOk accepts moves on to the multiplayer
			// setup; any other status leaves the player on the home screen.
			if( NetworkManager.IsConflictResponseOk( (StatusCode)res.status_code ) )
			{
				// The play mode and connect caller must be set before the location scene loads in
				// guest setting mode.
				ed.SetMissionPlayMode( ExternalData.MissionPlayMode.MultiGuest );
				
				SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.connectCaller = ExitGames.Client.MultiplayCode.MultiplayManager.CallerType.Default;
				
				sm.LoadScene( SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting );
			}
		});
	}

	/// <summary>
	/// バナーリストを前に動かす
	/// </summary>
	public void OnClickBannerLeft()
	{
		// Left passes 1 with false as the second argument, while right passes -1 and the default.
		dataPageHome.bannerSwapListAdviser.ImageMove( 1 , false );
	}

	/// <summary>
	/// バナーリストを前に動かす
	/// </summary>
	public void OnClickBannerRight()
	{
		dataPageHome.bannerSwapListAdviser.ImageMove( -1 );
	}

	/// <summary>
	/// ビギナーアチーブメントの実績画面へ.
	/// </summary>
	public void OnClickOpenAchievementWebview()
	{
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

		//ビギナーアチーブ画面を開く.
		um.OpenBeginnerAchievement();
	}

	/// <summary>
	/// ビギナーアチーブメントボタンの更新.
	/// </summary>
	public void UpdateHomeBeginnerAchievementButton( ExternalData.AchievementProgress progress )
	{
		// Forwards to PageHome; pageHome is null until Start has run.
		pageHome.UpdateBeginnerAchievementButton( progress );
	}


	/// <summary>
	/// プレゼント受信ボタンの更新.
	/// </summary>
	public void UpdateHomePresentBoxButton()
	{
		// Forwards the present badge refresh to PageHome.
		pageHome.UpdatePresentBoxButton();
	}


	/// <summary>
	/// ビギナーアチーブポップアップの状態を更新.
	/// </summary>
	public void UpdateBeginnerAchievementPopup( ExternalData.AchievementProgress beginnerProgress )
	{
		// An opened popup has its data updated and a closed popup is reopened; any other state
		// leaves it untouched.
		switch( ed.beginnerPopupState )
		{
			case ExternalData.AchievementPopupState.opened:
			{
				// Both this update and Open build the key from the progress id and the same fixed
				// date string.
				beginnerAchievementsPopup.UpdateAchievementData( new AchievementKeyData( beginnerProgress.id, "0000-00-00" ) );
				break;
			}
			
			case ExternalData.AchievementPopupState.closed:
			{
				OpenBeginnerAchievementPopup( beginnerProgress );
				break;
			}
		}
	}


	/// <summary>
	/// チュートリアル完了する度、ビギナーのチェック状態を更新
	/// OR
	/// 画面起動時に未達成のビギナーアチーブメントが存在していれば開く
	/// </summary>
	public void OpenBeginnerAchievementPopup( ExternalData.AchievementProgress beginnerProgress )
	{
		// Needs beginnerAchievementsPopup from Awake; the popup is shown at
		// beginnerAchievementsPopupPosition with beginnerObject passed as its reference.
		beginnerAchievementsPopup.Open( new AchievementKeyData( beginnerProgress.id, "0000-00-00" ), beginnerObject.transform, beginnerAchievementsPopupPosition );
	}

	/// <summary>
	/// ストーリーバナーデータ取得用メソッド.
	/// </summary>
	/// <param name="stageCategory">判定ストーリー種類</param>
	/// <returns>リスト</returns>
	public List<StageData> GetPickUpStageData( GameConfig.StageCategory stageCategory )
	{
		// Returns an empty list, never null, when no stage of this category has an open date.
		List<StageOpenData> stageOpenDataList = ed.GetOpenDateStages (stageCategory);
		List<StageData> stageDataList = new List<StageData>();

		// An empty result leaves the matching pick-up list empty, and GetPickupDataFlavorText then
		// hides its New chapter marker.
		if ( stageOpenDataList == null || stageOpenDataList.Count < 1 ) 
		{
			return stageDataList;
		}

		//表示順でソートを掛ける
		stageOpenDataList.Sort(( a , b ) => ( int )( b.sort_no - a.sort_no ));

		foreach ( var stageOpenData in stageOpenDataList )
		{
			// Sorted by sort_no descending (b - a), so sort numbers 5, 2 and 9 come out as 9, 5,
			// 2; stage data is then looked up by mission_stage_id alone.
			StageData tbl_Data = ed.GetStageData( ( int )stageOpenData.mission_stage_id );
			if( tbl_Data != null 
				&& tbl_Data.pickUp )
			{
				// Only stages flagged pickUp are kept, in sorted order.
				stageDataList.Add( tbl_Data );
			}	
		}

		return stageDataList;
	}

	/// <summary>
	/// アチーブメントボタンの更新.
	/// </summary>
	public void UpdateAchievementButton()
	{
		// Safe to call before Start, when pageHome is still null.
		if( pageHome != null )
		{
			pageHome.UpdateAchievementButton();
		}
	}

	/// <summary>
	/// 画面外タップガード.
	/// </summary>
	public void OnClickMissionStoryCommonBackButton()
	{		
		// Plays the cancel sound and reloads the home scene at Home_Home.
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );

		//画面遷移
		SingleObject<SceneManager>.instance.LoadScene( SceneList.SceneHome, TransitMode.Home_Home );
	}

	/// <summary>
	/// ストーリーボタンを押した際の処理.
	/// </summary>
	public void OnClickMissionStoryCommonStoryButton()
	{
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
		
		//画面遷移
		SingleObject<SceneManager>.instance.LoadScene( SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal );
	}
	
	/// <summary>
	/// ハードボタンを押した際の処理.
	/// </summary>
	public void OnClickMissionStoryCommonHardButton()
	{
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
		
		//画面遷移
		SingleObject<SceneManager>.instance.LoadScene( SceneList.SceneMission, TransitMode.Mission_Story_Stage_Hard );
	}

	/// <summary>
	/// サイドストーリーボタンを押した際の処理.
	/// </summary>
	public void OnClickMissionStoryCommonSideStoryButton()
	{
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
		
		//画面遷移
		SingleObject<SceneManager>.instance.LoadScene( SceneList.SceneMission, TransitMode.Mission_Story_Stage_SideStoryNormal );
	}

	/// <summary>
	/// サイドストーリーハードボタンを押した際の処理.
	/// </summary>
	public void OnClickMissionStoryCommonSideStoryHardButton()
	{
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
		
		//画面遷移
		SingleObject<SceneManager>.instance.LoadScene( SceneList.SceneMission, TransitMode.Mission_Story_Stage_SideStoryHard );
	}

	/// <summary>
	/// 上に表示するプレートとフレーバーテキスト、ピックアップの切り替えボタン。
	/// </summary>
	/// <param name="stageCategory">判定ストーリー種類</param>
	/// <param name="pickupStageDataList">ステージリスト</param>
	/// <param name="pickupAlpha">補完のためのクラス</param>
	/// <returns>フレーバーテキストの文字列</returns>
	public string GetPickupDataFlavorText( GameConfig.StageCategory stageCategory, List<StageData> pickupStageDataList, TweenAlpha pickupAlpha, TweenAlpha newChapterAlpha, ref int pickupListIndex, ref bool isActive )
	{
		// Called every frame per category; pickupListIndex and isActive carry the rotation state
		// between calls through ref.
		string flavorText = string.Empty;
		// Threshold on the tween value that marks a fully faded-out entry.
		float border = 0.01f;//判定閾値

		//ビューを表示
		pickupAlpha.enabled = true;
		// Both tweens are switched on before the count checks, which may turn them off again.
		newChapterAlpha.enabled = true;

		//確定ステージリストが一つもない場合
		if( pickupStageDataList.Count < 1 )
		{
			// With no pick-up stages, the New chapter marker is hidden and the text is empty.
			this.displayNewChapter(stageCategory, false);
			return flavorText;
		}

		if( pickupAlpha != null )
		{
			// A single stage never rotates, and both tweens stay off.
			if( pickupStageDataList.Count == 1 )
			{
				//切り替えを行わない.
				pickupAlpha.enabled = false;
				newChapterAlpha.enabled = false;
			}
			else
			{
				if( isActive )
				{
					// The index advances once per fade-out: while isActive, a value at or below
					// 0.01 moves to the next entry and clears isActive, so staying faded out does
					// not skip entries.
					if( pickupAlpha.value <= border )
					{
						pickupListIndex += 1;

						//インデックスの範囲外に出てしまった場合は0に戻す
						if( pickupStageDataList.Count - 1 < pickupListIndex )
						{
							// Wraps past the end: with three stages, index 2 plus 1 gives 3, which
							// exceeds 2, so it becomes 0.
							pickupListIndex = 0;
						}


						isActive = false;

						// The New chapter marker follows the preview flag of the entry just
						// selected.
						this.displayNewChapter(stageCategory, pickupStageDataList[pickupListIndex].preview ? true : false);
					}
				}
				else 
				{
					if( pickupAlpha.value >= border )
					{
						// Re-arms the rotation once the tween value climbs back to at least the
						// threshold.
						isActive = true;
					}
				}
			}
		}

		//フレーバーテキストを格納しておく
		flavorText = ed.GetLanguageData( pickupStageDataList[pickupListIndex].flavorTextLangId );
		
		//バナー画像を設置
		if ( stageCategory == GameConfig.StageCategory.Story ) 
		{
			//メインストーリーのバナーを表示
			dataPageHomeMissionStoryCommonTop.storyBanner.Initialize( ( uint )pickupStageDataList[ pickupListIndex ].imageId );
		}
		else if( stageCategory == GameConfig.StageCategory.SideStory )
		{
			//サイドストーリーを表示
			dataPageHomeMissionStoryCommonTop.sideStoryStageBannerLoader.LoadIconTexture(stageCategory, pickupStageDataList[pickupListIndex].imageId, () =>
			{
				//画像の切替え時に、そのままアニメを切り替える
				this.CopyTweenAlpha(pickupAlpha, ref dataPageHomeMissionStoryCommonTop.sideStoryNewChapterAlpha);
			});

		}

		// Story banners are re-initialized every call, and side story images are loaded through
		// the loader; other categories get text only.
		return flavorText;
	}

	/// <summary>
	/// Newチャプターを表示/非表示にする
	/// </summary>
	public void displayNewChapter(GameConfig.StageCategory _stageCategory, bool isEnabled)
	{
		//Newチャプターの表示切替を行う
		if ( _stageCategory == GameConfig.StageCategory.Story ) 
		{
			// Only Story and SideStory have a New chapter texture; any other category changes
			// nothing.
			dataPageHomeMissionStoryCommonTop.storyNewChapter.enabled = isEnabled;
		}
		else if ( _stageCategory == GameConfig.StageCategory.SideStory ) 
		{
			dataPageHomeMissionStoryCommonTop.sideStoryNewChapter.enabled = isEnabled;
		}
	}

	/// <summary>
	///　確率報酬複数表示アイコンを押した際の処理.
	/// </summary>
	public void OnclickHardCautionIconButton()
	{
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

		//ダイアログ表示
		cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.HomeMissionStoryCommonCaution,
		                     (dialogYes) =>
		                     {
									// The dialog callback just invokes the action it is given.
									dialogYes();
		                     });
	}

	/// <summary>
	///　サイドストーリー確率報酬複数表示アイコンを押した際の処理.
	/// </summary>
	public void OnclickSideStoryHardCautionIconButton()
	{
		//Se
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

		
		//ダイアログ表示
		cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.HomeMissionSideStoryCommonCaution,
		                     (dialogYes) =>
		                     {
									// Same as the story version, with the side story dialog type.
									dialogYes();
		                     });
	}

	/// <summary>
	/// 画面コンポーネントの複製を行う
	/// </summary>
	public void CopyTweenAlpha( TweenAlpha baseTweenAlpha, ref TweenAlpha setTweenAlpha )
	{
		// Copies the tween settings only; the target's current value and enabled state are left as
		// they are.
		setTweenAlpha.from = baseTweenAlpha.from;
		setTweenAlpha.to = baseTweenAlpha.to;
		setTweenAlpha.style = baseTweenAlpha.style;
		setTweenAlpha.animationCurve = baseTweenAlpha.animationCurve;
		setTweenAlpha.duration = baseTweenAlpha.duration;
		setTweenAlpha.delay = baseTweenAlpha.delay;
	}


	/// <summary>
	/// ストーリーをクリアしているかどうか
	/// </summary>
	public bool StageClearCheck ( Dictionary< Int32, Boolean > progressStoryStages )
	{
		// Returns true at the first entry whose value is true.
		foreach ( var progressStoryStage in progressStoryStages )
		{
			if ( progressStoryStage.Value == true )
			{
				return true;
			}
		}
		// An empty dictionary, or one with only false values, gives false.
		return false;
	}
	
	
	/// <summary>
	/// タイトルボタンを押した際の処理.
	/// </summary>
	public void OnClickBackButton()
	{
		//暫定で加えた、ホーム画面ばっくぼたん動かないようにするif文
		if( !ed.isNowTutorialPlay )
		{
			//バックボタン時のアクション.
			sm.BackAction();
		}
	}
}
