/*
 * Runs the league top page. Every start resets the matching flags and restores the multiplayer
 * region. The first start also reads the open league data and fills the season, final-league,
 * ranking, special-rule and advice views. That first start also builds the confirm and
 * friend-battle buttons, the stage banner and the accordion, and may queue start popups. While the
 * page is on, each update drives the accordion, the final-league guerrilla timing and the campaign
 * animation, and applies team-only maintenance. DataPageLeagueTop holds inspector-set UI
 * references and also creates and sets up the stage banner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LeaguePageManager
{
	/// <summary>
	/// Pairs a season type with its banner effect prefabs.
	/// </summary>
	[Serializable]
	public class BannerEffect
	{
		public LeagueSeasonData.SeasonType
			seasonType;
		public GameObject[]
			bannerEffectPrefabs;
	}
	/// <summary>
	/// データページ(リーグトップ)
	/// </summary>
	[Serializable]
	public class DataPageLeagueTop
	{
		/// <summary>
		/// Not serialized, so it stays null until CreateBanner sets it at runtime.
		/// </summary>
		[NonSerialized] public BannerLeagueStageBase
			stageBanner;
		public Transform
			stageBannerRoot;
		public UIProgressBar
			bg;

		public LeagueMenuButton
			newsButton,
			rewardButton,
			rankingButton,
			recordButton;

		public GameObject
			seasonInfo;
		public TextureString
			seasonTypeTexture;
		public UILabel
			openNumber;
		public UILabel
			limitTime;
		public UILabel
			nextSeason;
		public GameObject
			porposeDialogButton;

		public GameObject
			finalLeagueInfo;
		public UILabel
			needTitlePoint;
		public UILabel
			remainJoinNumber;
		public UISlider
			remainTitleBar;
		public GameObject
			remainUpdateButton;

		public GameObject
			leaguePlatePrefab;
		public Transform
			leaguePlateAnchor;

		public UILabel
			pointString;

		public UILabel
			currentPoint;

		public GameObject
			currentRankingInfo;
		public UILabel
			currentRank;


		public UISlider
			titleSlider;
		public UILabel
			cautionLabel;
		public UILabel
			adviceLabel;

		public GameObject
			successJoinFinal,
			maxLabel;
		public UILabel
			specialRule;
		public GameObject
			itemUpdateIcon;
		public TweenAlpha
			campaignTweenAlpha;
		public TweenPosition
			campaginTweenPosition;
		public UILabel
			campaignLabel;
		public GameObject
			campaignInfo;
		public TokkouButton
			tokkouButton;
		public GameObject
			schedule;

		public Transform
			confirmButtonAnchor;
		public GameObject
			confirmButtonPrefab;
		public Transform
			friendBattleButtonAnchor;
		public GameObject
			friendBattleButtonPrefab;

		public UILabel
			adviceTelopLabel;
		public GameObject
			adviceTelop;

		/// <summary>
		/// While team-only maintenance is on, these objects are passed to MaintenanceFunc on each
		/// update.
		/// </summary>
		public List<GameObject>
			maintenanceDisableList;

		/// <summary>
		/// Loads the stage banner prefab from Resources once, returning early if stageBanner is
		/// already set. If the load fails, stageBanner stays null and InitializeBanner does
		/// nothing.
		/// </summary>
		public void CreateBanner(Transform _parent)
		{
			if(stageBanner != null)
				return;
			var obj = Resources.Load("Prefabs/RTPVPChamp/BannerLeagueStage", typeof(GameObject));
			if(obj != null) {
				// Places the banner at the parent's origin with unit scale.
				stageBanner = (UnityEngine.Object.Instantiate(obj) as GameObject).GetComponent<BannerLeagueStageBase>();
				stageBanner.transform.parent = _parent;
				stageBanner.transform.localPosition = Vector3.zero;
				stageBanner.transform.localScale = Vector3.one;
			}
		}

		/// <summary>
		/// Does nothing until CreateBanner has set stageBanner. Only the season type is passed on
		/// to the banner.
		/// </summary>
		public void InitializeBanner(RTPvPChampSeasonData.SeasonType _seasonType, float _maxBannerWidth, float _maxBannerHeight)
		{
			if(stageBanner == null)
				return;

			if (stageBanner != null)
			{
				float width = _maxBannerWidth;
				float height = _maxBannerHeight;

				stageBanner.InitializeBanner(_seasonType, 14);
			}
		}
	}
	/// <summary>
	/// ページ(リーグトップ)
	/// </summary>
	[Serializable]
	public partial class PageLeagueTop : PageBase
	{
		/// <summary>
		/// リーグのプレート
		/// </summary>
		private LeagueLeaguePlate leaguePlate;

		/// <summary>
		/// バナーテクスチャの最大幅
		/// </summary>
		private const float maxBannerWidth = 750f;

		/// <summary>
		/// バナーテクスチャの最大高さ
		/// </summary>
		private const float maxBannerHeight = 400F;

		/// <summary>
		/// バナーテクスチャのマージンサイズＸ
		/// </summary>
		private const int bannerMarginXSize = 0;

		/// <summary>
		/// バナーテクスチャのマージンサイズＹ
		/// </summary>
		private const int bannerMarginYSize = 0;

		/// <summary>
		/// 詳細表示時のイベント表示のY座標のオフセット
		/// </summary>
		private const float detailMarginYOffset = 6;

		/// <summary>
		/// アコーディオンのスピード
		/// </summary>
		private const float AccordionSpeed = 0.5F;

		/// <summary>
		/// アコーディオンの状態
		/// </summary>
		private AccordionStatus accordionStatus;

		/// <summary>
		/// アコーディオンの背景のタイマー
		/// </summary>
		private float bgT = 0.0f;

		/// <summary>
		/// アコーディオンの画像のタイマー
		/// </summary>
		private float buttonT = 0.0f;

		/// <summary>
		/// メニューボタンの総数
		/// </summary>
		private const int MenuListButtonsCount = 4;

		/// <summary>
		/// 背景
		/// </summary>
		private UIProgressBar bg;

		/// <summary>
		/// ［最下層の、メニュー４つ］のそれぞれのボタン
		/// </summary>
		private LeagueMenuButton[] menuListButtons;

		/// <summary>
		/// Both buttons are created on the first start. Their click handlers route to the league
		/// page manager.
		/// </summary>
		private LeagueConfirmButton confirmButton;
		private LeagueFriendBattleButton friendBattleButton;

		/// <summary>
		/// キャンペーンボーの現在の表示インデックス
		/// </summary>
		private int campaignIdx = 0;
		/// <summary>
		/// キャンペーン数
		/// </summary>
		private int campaignCount;
		/// <summary>
		/// キャンペーン文字ループ用フラグ
		/// </summary>
		private bool isCampAnimEnd;
		/// <summary>
		/// キャンペーン文字の完全な表示列
		/// </summary>
		private List<string> campaignStringList = new List<string>();

		/// <summary>
		/// Looked up on the first start from the open data's rtpvp2_id, then used to fetch
		/// rtpvpData.
		/// </summary>
		private RTPvPChampCycleData cycleData;
		private RTPvPChampTitleData titleData;

		/// <summary>
		/// 初期化されていること
		/// </summary>
		private bool isInitialized = false;

		private Net.RtPvP2OpenData openData;

		private Net.RtPvP2Data rtpvpData;


		/// <summary>
		/// データページ
		/// </summary>
		private DataPageLeagueTop dataPageLeagueTop
		{
			get
			{
				return lgpm.dataPageLeagueTop;
			}
		}

		private ExternalData ed
		{
			get
			{
				return mpb.ed;
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name='_mpb'>
		/// 上位クラスインスタンス
		/// </param>
		/// <param name='_root'>
		/// ルートオブジェクトトランスフォーム
		/// </param>
		public PageLeagueTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			isInitialized = false;
		}

		/// <summary>
		/// 開始処理
		/// </summary>
		public override void Start()
		{
			// 基本処理
			base.Start();

			// These resets, the dialog close and the region restore run on every start, ahead of
			// the isInitialized check. So every return to the top clears the matching state.
			mpb.leaguePageManager.isStartBattleEffect = false;
			mpb.leaguePageManager.isClickMatchingButton = false;

			cm.CloseLeagueMatching();

			// ゲストリージョンに変更していた場合は元に戻す
			SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.RestoreToOriginalRegion();

			// Entering as League_TopNotAchieved turns the common system collider off.
			if (mpb.ed.transitParam.to == (uint)TransitMode.League_TopNotAchieved)
			{
				cm.pageManager.dataPageCommon.SystemColliderEnable(false);
			}

			cm.SetTransitMaskCollider(false);

			// Everything below runs once per page instance. Later starts reuse the built views and
			// the loaded data.
			if (isInitialized) return;

			openData = mpb.ed.getLeagueOpenData;

			bool active = openData != null;

			// The first start needs getLeagueOpenData to be non-null, because its rtpvp2_id is
			// read here.
			cycleData = ed.GetLeagueCycleData(openData.rtpvp2_id);
			rtpvpData = ed.GetLeagueInfo(cycleData);

			// シーズン内容
			SetSeasonInfo();

			// GUERRILLA START
			InitializeCampaignAnim();

			// ランキング位置
			SetFinalJoinInfo();

			// 直近のログインランキング(タイトル戦順位・ワールド対戦順位)
			SetTitleRankingInfo();

			// ◆スペシャルルール
			SetSpecialRuleInfo();

			// アドバイス文言（タイトル戦開始２時間前まで）
			SetAdviceTelopInfo();


			if (confirmButton == null)
			{
				confirmButton = ResourceManager.CreateObject<LeagueConfirmButton>(dataPageLeagueTop.confirmButtonPrefab, dataPageLeagueTop.confirmButtonAnchor);
				confirmButton.Initialize(() => lgpm.OnClickMatching_MatchingButton(), TransitMode.League_Top, mpb);
			}

			if (friendBattleButton == null)
			{
				friendBattleButton = ResourceManager.CreateObject<LeagueFriendBattleButton>(dataPageLeagueTop.friendBattleButtonPrefab, dataPageLeagueTop.friendBattleButtonAnchor);
				friendBattleButton.Initialize(() => lgpm.OnClickFriendBattle());
			}

			// Clears the cached tokkou existence before the tokkou button is initialized for the
			// league category.
			mpb.ed.DeleteCacheExistTokkou();
			dataPageLeagueTop.tokkouButton.Init(GameConfig.StageCategory.League);

			// The purpose dialog button is hidden until the beginner achievement is complete.
			if (!ed.isCompleteBeginnerAchievement)
			{
				dataPageLeagueTop.porposeDialogButton.SetActive(false);
			}

			// The banner is created under stageBannerRoot and then set up for the selected season
			// type.
			dataPageLeagueTop.CreateBanner(dataPageLeagueTop.stageBannerRoot);
			dataPageLeagueTop.InitializeBanner(ed.selectedSeasonType, maxBannerWidth, maxBannerHeight);

			isInitialized = true;
			// Start popups are queued unless the target mode is record matching, friend-battle
			// matching or friend-battle record matching.
			if (mpb.ed.transitParam.to != (uint)TransitMode.League_RecordMatching &&
				mpb.ed.transitParam.to != (uint)TransitMode.League_MatchingFriendBattle &&
				mpb.ed.transitParam.to != (uint)TransitMode.League_FriendBattleRecordMatching)
			{
				mpb.um.POPUP_StartLeagueQueues();
			}
			// The item update icon is hidden first, then shown only when the selected season has
			// an item update.
			dataPageLeagueTop.itemUpdateIcon.SetActive(false);
			if (mpb.ed.IsLeagueItemUpdate(mpb.ed.selectedSeasonId))
			{
				dataPageLeagueTop.itemUpdateIcon.SetActive(true);
			}

			InitializeAccordion();
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public override void End()
		{
			// 基本処理
			base.End();
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public override void Update()
		{
			// 基本処理
			base.Update();

			// All page work below runs only while isOn is true.
			if (isOn)
			{
				UpdateAccordion();

				// 最終リーグのアドバイス文言のゲリラ演出内で定期的に行う処理
				UpdateFinalGuerrillaTime();

				// キャンペーンのアニメーション
				CheckCampaignAnimCycle();

				// On each update under team-only maintenance, the accordion is reset and the
				// listed objects are handed to MaintenanceFunc.
				if (ed.IsLeagueMaintenanceOnlyUseTeam())
				{
					ResetAccordion();
					ed.MaintenanceFunc(dataPageLeagueTop.maintenanceDisableList.ToArray());
				}
			}
		}

		/// <summary>
		/// 指定した遷移への遷移可否の判定
		/// </summary>
		/// <returns>
		/// true = 遷移可能 / false = 遷移不可
		/// </returns>
		/// <param name='transitMode'>
		/// 遷移モード
		/// </param>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Besides the top modes, the select-reward, select-ranking and select-friend-battle
			// modes also count as this page.
			return
					TransitMode.League_Top == transitMode ||
					TransitMode.League_TopNotAchieved == transitMode ||
					TransitMode.League_TopNotAchievedDescription == transitMode ||
					TransitMode.League_TopAchievementBeginner == transitMode ||
					TransitMode.League_TopLocked == transitMode ||
					TransitMode.League_TopUnlock == transitMode ||
					TransitMode.League_SelectReward == transitMode ||
					TransitMode.League_SelectRanking == transitMode ||
					TransitMode.League_SelectFriendBattle == transitMode;
		}
	}
}
