/*
 * Plays the drop-completion sequence after a battle as a phase state machine that Update advances
 * each frame, alongside a widget fade and a particle clean-up pass. A caller runs
 * InitializeBeforeDropViewController, which loads the mission's tracked unit ids and luck rewards,
 * then InitializeAfterDropViewController, which either ends at once or builds a row of slot icons,
 * a separate box icon and a pool of twelve particles and settles in Idle. StartDropComplete and
 * two NextDropComplete calls step through the box pop-in and two wait phases. Coroutines then fly
 * particles from battle drop icons to newly obtained slots, open the luck box to reveal its reward
 * and, for a first-time character, play a card effect and load the unit detail scene. The closing
 * phases are read through the is* properties and answered with the dialog open and close calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ドロップモーションコントローラー.
/// </summary>
public class DropCompleteController : MonoBehaviour
{
	/// <summary>
	/// Declared for callers; the shown code never reads it.
	/// </summary>
	public enum BoxType
	{
		Badge,
		Icon,
	}

	/// <summary>
	/// Kind of content a DropCompleteIcon holds; Setup marks every icon, the luck slot and box icon
	/// included, as Unit.
	/// </summary>
	public enum IconType
	{
		Unit,
		Item,
	}

	/// <summary>
	/// Decides how DropCompleteIcon.SetIcon and GetCurrentTransform treat an icon: Normal uses the
	/// unit icon and check mark, Luck uses the box sprite.
	/// </summary>
	public enum DropType
	{
		Normal,
		Luck,
	}

	/// <summary>
	/// In raises icon widget alpha over one second, Out lowers it and also fades the box icon.
	/// </summary>
	public enum FadeType
	{
		In,
		Out,
	}

	/// <summary>
	/// Setup fills the pool by cycling through these members in declaration order, so reordering or
	/// adding members changes how many particles of each kind exist.
	/// </summary>
	public enum ParticleType
	{
		Start,
		Move,
		End,
		Open,
	}

	/// <summary>
	/// Phases roughly run in declaration order: setup, box pop-in, two external sync waits, normal
	/// drop, luck drop, optional first-drop effect, completion check, then the dialogs and End.
	/// None means not yet initialized.
	/// </summary>
	private enum Phase
	{
		None,
		Initialize,

		Idle,
		StartDrop,
		SyncDrop0,
		SyncDrop1,

		NormalDrop,
		LuckDrop,

		First,
		FirstWait,
		SyncFirst0,
		SyncFirst1,

		CheckComplete,

		OpenDialog,
		Dialog,

		OpenLimitedNekobaaDialog,
		LimitedNekobaaDialog,

		End,
	}

	//! 表示用ドロップアイコンクラス
	private class DropCompleteIcon
	{
		/// <summary>
		/// A display slot: one root GameObject owning every widget that slot may show, plus the
		/// widget list the fades write alpha to.
		/// </summary>
		public DropCompleteController.DropType dropType;
		public DropCompleteController.IconType iconType;

		public GameObject root;
		public UnitIconBase unitIcon;
		public PresentIconBase presentIcon;
		public UISprite checkBox;
		public UISprite luckBox;
		public UISprite rateBg;
		public UILabel rate;
		public UILabel label;

		/// <summary>
		/// Every UIWidget under the parts, inactive ones included, collected once at creation so
		/// fades reach parts that are shown later.
		/// </summary>
		public UIWidget[] widgets;

		public DropCompleteIcon()
		{
		}

		/// <summary>
		/// Destroys each part's GameObject and then the root, and clears every reference so a
		/// second call does nothing.
		/// </summary>
		public void Destroy()
		{
			if (label != null)
			{
				Object.Destroy(label.cachedGameObject);
			}
			if (rate != null)
			{
				Object.Destroy(rate.cachedGameObject);
			}
			if (rateBg != null)
			{
				Object.Destroy(rateBg.cachedGameObject);
			}
			if (luckBox != null)
			{
				Object.Destroy(luckBox.cachedGameObject);
			}
			if (checkBox != null)
			{
				Object.Destroy(checkBox.cachedGameObject);
			}
			if (presentIcon != null)
			{
				Object.Destroy(presentIcon.gameObject);
			}
			if (unitIcon != null)
			{
				Object.Destroy(unitIcon.gameObject);
			}
			if (root != null)
			{
				Object.Destroy(root);
			}

			widgets = null;
			label = null;
			rate = null;
			rateBg = null;
			luckBox = null;
			checkBox = null;
			presentIcon = null;
			unitIcon = null;
			root = null;
		}

		/// <summary>
		/// isOpen means the slot's drop is obtained: a Normal slot gets a check mark and its unit
		/// icon in full colour, and a Luck slot shows the opened box sprite. MakePixelPerfect
		/// resizes each sprite to the new sprite's own size.
		/// </summary>
		public void SetIcon(bool isOpen)
		{
			switch (dropType)
			{
			case DropCompleteController.DropType.Normal:
				if (unitIcon != null)
				{
					unitIcon.SetDisableColor(!isOpen);
				}
				if (presentIcon != null)
				{
					presentIcon.SetActive(isOpen);
				}
				if (checkBox != null)
				{
					checkBox.spriteName = GameConfig.dropCompleteSpriteName[isOpen ? GameConfig.DropCompleteSpriteType.NormalCheck : GameConfig.DropCompleteSpriteType.NormalUncheck];
					checkBox.MakePixelPerfect();
				}
				break;
			case DropCompleteController.DropType.Luck:
				if (luckBox != null)
				{
					luckBox.spriteName = GameConfig.dropCompleteSpriteName[isOpen ? GameConfig.DropCompleteSpriteType.LuckBoxOpen : GameConfig.DropCompleteSpriteType.LuckBoxClose];
					luckBox.MakePixelPerfect();
				}
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Returns the world anchor particles should fly to or burst at. For Normal slots the
		/// present icon is checked last and wins whenever both exist, which is every icon
		/// CreateDropCompleteIcon builds; both sit at the same local position.
		/// </summary>
		public Transform GetCurrentTransform()
		{
			Transform trans = null;

			switch (dropType)
			{
			case DropCompleteController.DropType.Normal:
				if (unitIcon != null)
				{
					trans = unitIcon.transform;
				}
				if (presentIcon != null)
				{
					trans = presentIcon.transform;
				}
				break;
			case DropCompleteController.DropType.Luck:
				if (luckBox != null)
				{
					trans = luckBox.transform;
				}
				break;
			default:
				break;
			}
			
			// 保険
			if (trans == null && root != null)
			{
				// Falls back to the root, so the result is null only after Destroy.
				trans = root.transform;
			}

			return trans;
		}
	}

	//! 表示用パーティクルクラス.
	private class DropCompleteParticle
	{
		/// <summary>
		/// A pooled particle instance tagged with the effect kind it was made from;
		/// GetDropCompleteParticle matches on this tag.
		/// </summary>
		public ParticleType type;
		public ParticleSystem particle;

		public DropCompleteParticle()
		{
		}

		public void Destroy()
		{
			if (particle != null)
			{
				Object.Destroy(particle.gameObject);
			}

			particle = null;
		}

		/// <summary>
		/// Active here means the GameObject is switched on, not that particles are emitting;
		/// UpdateParticle turns it off once IsEnd holds.
		/// </summary>
		public bool IsActive()
		{
			return particle != null && particle.gameObject.activeSelf;
		}

		/// <summary>
		/// Playing or stopping comes before the GameObject is toggled, so a hidden particle is
		/// always stopped too.
		/// </summary>
		public void SetActive(bool value)
		{
			if (value)
			{
				Play();
			}
			else
			{
				Stop();
			}

			if (particle != null)
			{
				particle.gameObject.SetActive(value);
			}
		}

		public void Play()
		{
			if (particle != null && !particle.isPlaying)
			{
				particle.Play();
			}
		}

		public void Stop()
		{
			if (particle != null && !particle.isStopped)
			{
				particle.Stop();
			}
		}

		/// <summary>
		/// Finished means stopped with no live particles left; a missing system counts as finished,
		/// so the pool treats it as free.
		/// </summary>
		public bool IsEnd()
		{
			if (particle != null)
			{
				return particle.isStopped && particle.particleCount == 0;
			}

			return true;
		}
	}
	/// <summary>
	/// Horizontal slot spacing is width plus margin, 138 units between slot centres.
	/// </summary>
	private const int DROP_COMPLETE_ICON_WIDTH	= 128;
	private const int DROP_COMPLETE_ICON_MARGIN	= 10;
	/// <summary>
	/// Seconds for the box icon to fade and scale in during StartDrop.
	/// </summary>
	private const float BOX_SET_TIME	= 0.5f;
	/// <summary>
	/// Seconds held after the box opens and again after its content is revealed.
	/// </summary>
	private const float BOX_OPEN_TIME	= 1.0f;
	/// <summary>
	/// Seconds the luck sequence waits before opening the box.
	/// </summary>
	private const float BOX_WAIT_TIME	= 0.5f;

	/// <summary>
	/// Pool size; with four particle kinds Setup creates three of each.
	/// </summary>
	private const int MAX_PARTICLES	= 12;

	/// <summary>
	/// Texture slot on the first-drop effect that receives the card illustration.
	/// </summary>
	private const int FIRST_EFFECT_CARD_TEXTURE_INDEX = 1;
	/// <summary>
	/// Added to the panel's starting render queue so the first-drop effect draws after the panel's
	/// widgets.
	/// </summary>
	private const int FIRST_EFFECT_RENDER_QUEUE_OFFSET = 200;
	/// <summary>
	/// Passed to UIPanel.Find as its layer argument when locating the panel for the first-drop
	/// effect.
	/// </summary>
	private const int FIRST_EFFECT_LAYER = 12;
	private const float FIRST_EFFECT_WAIT_TIME = 0.5f;

	[SerializeField] private UIAtlas commonAtlas = null;
	[SerializeField] private UISprite uiSprite = null;
	[SerializeField] private UILabel uiLabel = null;
	[SerializeField] private UILabel uiFadeLabel = null;
	/// <summary>
	/// Instantiated as templates by CreateDropCompleteIcon; Setup stores their GameObjects first,
	/// so all of these must be assigned in the scene.
	/// </summary>
	[SerializeField] private UnitIconBase unitIconPrefab = null;
	[SerializeField] private UITexture unitIconTexture = null;

	[SerializeField] private PresentIconBase presentIconPrefab = null;
	[SerializeField] private ParticleSystem startParticlePrefab = null;
	[SerializeField] private ParticleSystem moveParticlePrefab = null;
	[SerializeField] private ParticleSystem endParticlePrefab = null;
	[SerializeField] private ParticleSystem openParticlePrefab = null;
	[SerializeField] private GameObject root = null;
	[SerializeField] private Transform dropViewTransform = null;

	// 配置情報.
	public Transform anchor;
	/// <summary>
	/// Parent for every pooled particle; positions are then set in world space.
	/// </summary>
	public Transform anchorParticle;

	// 表示用データ.
	private Phase phase;
	/// <summary>
	/// Seconds since the last ChangePhase, advanced in UpdatePhase; only the StartDrop phase reads
	/// it.
	/// </summary>
	private float phaseTime;

	private GameObject unitIconPrefabObject;	//!< ユニットアイコンプレハブ情報.
	private GameObject unitIconTextureObject;	//!< テクスチャ用アイコンプレハブ情報.
	private GameObject presentIconPrefabObject;	//!< プレゼントアイコンプレハブ情報.

	/// <summary>
	/// Slot icons in layout order: normal slots in dropUnits enumeration order, then at most one
	/// luck slot.
	/// </summary>
	private List<DropCompleteIcon> icons = new List<DropCompleteIcon>();
	/// <summary>
	/// Luck rewards set up for the mission; a non-empty list is what adds the luck slot and enables
	/// the luck phase.
	/// </summary>
	private List<SubMissionReward> luckDropRewards;
	/// <summary>
	/// Base luck drop rate in tenths of a percent, combined with the team bonus in Setup.
	/// </summary>
	private int luckDropRate = 0;
	/// <summary>
	/// Maps a tracked unit id to its index in the mission's dropUnits array, which is also its
	/// index in the obtained-flag arrays.
	/// </summary>
	private Dictionary<uint, int> dropUnits = new Dictionary<uint, int>();

	// 消費元アイコン
	private Transform boxIconParent;
	/// <summary>
	/// Local position of the box icon's root under boxIconParent.
	/// </summary>
	private Vector3 boxIconPosition = Vector3.zero;
	/// <summary>
	/// The box icon that pops in, opens and is swapped for the revealed reward; created by Setup on
	/// boxIconParent rather than anchor.
	/// </summary>
	private DropCompleteIcon boxIcon;

	// 通常ドロップ.
	private DropViewController.DropEffect[] normalDrops;
	/// <summary>
	/// Unit ids that became obtained this battle, each mapped to the battle drop icon particles
	/// start from.
	/// </summary>
	private Dictionary<uint, Transform> normalDropIcons = new Dictionary<uint, Transform>();

	// エフェクト出現.
	private float particleCurve;
	/// <summary>
	/// Filled by StartLuckDrop with the first luck slot only.
	/// </summary>
	private List<DropCompleteIcon> luckDropIcons = new List<DropCompleteIcon>();
	/// <summary>
	/// Recycled particle pool; GetDropCompleteParticle keeps it in least-recently-handed-out order.
	/// </summary>
	private List<DropCompleteParticle> particles = new List<DropCompleteParticle>();

	// 画像操作用
	private float fadeTime = 1.0f;
	/// <summary>
	/// While set, UpdateFade counts fadeTime down from 1 and rewrites widget alpha every frame.
	/// </summary>
	private bool isFade = false;
	private FadeType fadeType;

	// 初ドロップ
	private Texture2D cardTexture = null;
	/// <summary>
	/// Effect object returned by the UX callback for the first-drop sequence; null when either
	/// callback is missing.
	/// </summary>
	private SpriteStudioForUnity.SSController firstEffect = null;

	// 各種コールバック
	private System.Func<int, int> getRareDropIndexCallback = null;						// レア度変換共通処理
	/// <summary>
	/// Takes the index produced by getRareDropIndexCallback and returns the effect object to play.
	/// </summary>
	private System.Func<int, SpriteStudioForUnity.SSController> getUXObjectCallback = null;	// UXオブジェクト取得
	/// <summary>
	/// Called with true when the second segment of the first-drop effect starts.
	/// </summary>
	private System.Action<bool> setSafePlaySECallback = null;							// SE再生管理

	// 座標管理
	private Transform _cachedTransform;
	/// <summary>
	/// Lazily taken from dropViewTransform; Unity's implicit bool also treats a destroyed transform
	/// as missing and re-reads it.
	/// </summary>
	public Transform cachedTransform
	{
		get
		{
			if (!_cachedTransform)
			{
				_cachedTransform = dropViewTransform;
			}
			return _cachedTransform;
		}
	}
	private UIPanel _cachedPanel;
	/// <summary>
	/// Found once from cachedTransform and cached; its startingRenderQueue positions the first-drop
	/// effect.
	/// </summary>
	UIPanel cachedPanel
	{
		get
		{
			if (!_cachedPanel)
			{
				_cachedPanel = UIPanel.Find(cachedTransform, true, FIRST_EFFECT_LAYER);
			}

			return _cachedPanel;
		}
	}

	/// <summary>
	/// Shared ExternalData singleton holding mission, user and reward state.
	/// </summary>
	public ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}
	public AudioManager am
	{
		get
		{
			return SingleObject<AudioManager>.instance;
		}
	}

	/// <summary>
	/// 各種コールバック設定
	/// </summary>
	public void SetGetRareDropIndexCallback(System.Func<int, int> callback) { getRareDropIndexCallback = callback; }
	/// <summary>
	/// Callbacks stay null until set; UpdateFirstCallback skips the card effect without both the
	/// rare-index and UX callbacks.
	/// </summary>
	public void SetGetUXObjectCallback(System.Func<int, SpriteStudioForUnity.SSController> callback) { getUXObjectCallback = callback; }
	public void SetSetSafePlaySECallback(System.Action<bool> callback) { setSafePlaySECallback = callback; }

	/// <summary>
	/// 表示設定開始
	/// </summary>
	public void SetBoxIconParent(Transform parent)
	{
		// Must be set before Setup, because CreateDropCompleteIcon parents the box icon here.
		this.boxIconParent = parent;
	}

	public void SetBoxIconPosition(Vector2 position)
	{
		// The z coordinate is always zero.
		this.boxIconPosition = new Vector3(position.x, position.y);
	}

	/// <summary>
	/// Battle drop effects consulted by StartNormalDrop; each supplies a unit id and the icon
	/// particles start from.
	/// </summary>
	public void SetDropIcons(DropViewController.DropEffect[] drops)
	{
		this.normalDrops = drops;
	}

	private void Awake()
	{
	}

	private void Start()
	{
	}

	/// <summary>
	/// Order matters: phase logic may start particles or fades this frame, and the fade and
	/// particle passes then act on the result.
	/// </summary>
	private void Update()
	{
		UpdatePhase();
		UpdateFade();
		UpdateParticle();
	}

	private void OnDestroy()
	{
	}

	public void Close()
	{
	}

#region Initialize
	/// <summary>
	/// True once any phase has been entered, End included.
	/// </summary>
	public bool isInitialized
	{
		get { return phase != Phase.None; }
	}

	/// <summary>
	/// DropViewController.Initialize前の初期処理
	/// </summary>
	public void InitializeBeforeDropViewController()
	{
		// 初ドロップキャラの解放
		if(cardTexture != null)
		{
			// Frees the card illustration kept from a previous first-drop sequence unless
			// UpdateFirstCallback handed it on and cleared the field.
			Resources.UnloadAsset(cardTexture);
		}

		cardTexture = null;

		// Returning from the unit detail scene after a first drop: the mission data is left as is
		// and the flow resumes straight at the completion check.
		switch (phase)
		{
		case Phase.SyncFirst0:	// 初ドロップ演出中
			// DropViewController.Initialize後の初期処理
			InitializeAfterDropViewController();
			return;
		}

		// Without mission info or drop-complete data the lists stay empty, and
		// InitializeAfterDropViewController then ends the sequence.
		MissionDropCompleteInfo dropCompleteInfo = null;
		MissionInfo missionInfo = ed.GetMissionInfo(ed.missionId);
		if (missionInfo != null)
		{
			dropCompleteInfo = missionInfo.missionDropComplete;
		}

		// Reset before refilling so data from a previous mission cannot leak in.
		dropUnits.Clear();
		luckDropRewards = null;
		luckDropRate = 0;

		if (dropCompleteInfo != null)
		{
			for (int i = 0; i < dropCompleteInfo.dropUnits.Length; i++)
			{
				// Zero ids are skipped but keep their array index. Non-zero ids must be distinct
				// because Dictionary.Add throws on a repeated key; for dropUnits {10, 0, 12}, the
				// map becomes {10:0, 12:2}.
				if (dropCompleteInfo.dropUnits[i] > 0)
				{
					dropUnits.Add(dropCompleteInfo.dropUnits[i], i);
				}
			}
			luckDropRewards = dropCompleteInfo.luckDropRewards;
			luckDropRate = dropCompleteInfo.luckDropRate;
		}
	}

	/// <summary>
	/// DropViewController.Initialize後の初期処理
	/// </summary>
	public void InitializeAfterDropViewController()
	{
		// In SyncFirst0 only the leftover card effect is hidden before moving to CheckComplete.
		switch (phase)
		{
		case Phase.SyncFirst0:	// 初ドロップ演出中
			if(firstEffect != null)
			{
				firstEffect.cachedGameObject.SetActive(false);
			}
			ChangePhase(Phase.CheckComplete);
			return;
		}

		// There is something to show when at least one unit id is tracked or a luck reward exists.
		bool isExist = dropUnits.Count > 0 || (luckDropRewards != null && luckDropRewards.Count > 0);

		// Tutorial, PvP and Tower battles, or missions with nothing tracked, hide the root and
		// finish immediately.
		if (IsDropCompleteSkipped() || !isExist)
		{
			//! 処理なし.
			root.SetActive(false);
			ChangePhase(Phase.End);
		}
		else
		{
			// Multi-play guests build the icons but keep the root hidden.
			if (IsNormalDropSkipped())
			{
				//! 処理なし.
				root.SetActive(false);
			}
			else
			{
				//! 初期化.
				root.SetActive(true);
			}
			// Entering Initialize runs Setup, which itself switches to Idle, so after this call
			// the phase is already Idle.
			ChangePhase(Phase.Initialize);
		}
	}
#endregion

#region Helper
	/// <summary>
	/// Returns the first current luck reward, or null when there is none.
	/// </summary>
	public static ExternalData.DropCompleteEventData GetCurrentDropLuckRewards()
	{
		ExternalData.DropCompleteEventData reward = null;
		foreach (ExternalData.DropCompleteEventData cur in SingleObject<ExternalData>.instance.currentDropLuckRewards)
		{
			reward = cur;
			break;
		}

		return reward;
	}

	/// <summary>
	/// Returns an empty list, or a single rarity when the current luck reward is a character
	/// obtained for the first time.
	/// </summary>
	public List<int> GetLuckDropRares()
	{
		List<int> rares = new List<int>();
		if (ExistCurrentDropLuckRewards())
		{
			ExternalData.DropCompleteEventData reward = GetCurrentDropLuckRewards();
			// The box type number is read as a PresentItemType; other types add nothing.
			switch ((GameConfig.PresentItemType)reward.boxData.type)
			{
			case GameConfig.PresentItemType.Charactor:
				if (reward.isFirst)
				{
					rares.Add(reward.unit.rare);
				}
				break;
			}
		}

		return rares;
	}
#endregion

#region Phase
	/// <summary>
	/// 表示開始.
	/// </summary>
	public void StartDropComplete()
	{
		// Calling this again while already in StartDrop does not restart it, since ChangePhase
		// ignores the current phase.
		ChangePhase(Phase.StartDrop);
	}

	/// <summary>
	/// 表示次へ.
	/// </summary>
	public void NextDropComplete()
	{
		// The caller calls this twice: SyncDrop0 moves to SyncDrop1 and SyncDrop1 starts the
		// normal drop. Any other phase ignores the call.
		switch (phase)
		{
			case Phase.SyncDrop0:
				ChangePhase(Phase.SyncDrop1);
				break;
			case Phase.SyncDrop1:
				ChangePhase(Phase.NormalDrop);
				break;
		}
	}

	/// <summary>
	/// ダイアログ展開.
	/// </summary>
	public void OpenDialog()
	{
		// Called by the caller after it sees isDialogOpen and shows its dialog.
		ChangePhase(Phase.Dialog);
	}

	/// <summary>
	/// ダイアログ閉じる.
	/// </summary>
	public void CloseDialog()
	{
		// After the completion dialog, a pending limited dialog is shown if canOpen is set;
		// otherwise the sequence ends.
		if (ed.limitedNekobaaDropDatas.canOpen)
		{
			ChangePhase(Phase.OpenLimitedNekobaaDialog);
		}
		else
		{
			ChangePhase(Phase.End);
		}
	}

	/// <summary>
	/// ダイアログ展開(Nekobaa)
	/// </summary>
	public bool isNekobaaDialogOpen
	{
		get { return phase == Phase.OpenLimitedNekobaaDialog; }
	}

	/// <summary>
	/// ダイアログ展開中(Nekobaa)
	/// </summary>
	public bool isNekobaaDialog
	{
		get { return phase == Phase.LimitedNekobaaDialog; }
	}

	/// <summary>
	/// ダイアログ展開(Nekobaa)
	/// </summary>
	public void OpenNekobaaDialog()
	{
		ChangePhase(Phase.LimitedNekobaaDialog);
	}

	/// <summary>
	/// ダイアログ閉じる(Nekobaa)
	/// </summary>
	public void CloseNekobaaDialog()
	{
		// Each close shows the next queued limited dialog data, so the dialog repeats until the
		// queue is empty.
		if (SingleObject<ExternalData>.instance.limitedNekobaaDataQueue.Count > 0)
		{
			SingleObject<ExternalData>.instance.limitedNekobaaDropDatas = SingleObject<ExternalData>.instance.limitedNekobaaDataQueue.Dequeue();
			ChangePhase(Phase.OpenLimitedNekobaaDialog);
		}
		else
		{
			ChangePhase(Phase.End);
		}
	}

	/// <summary>
	/// 待機判定.
	/// </summary>
	public bool isIdle
	{
		get { return phase == Phase.Idle; }
	}

	/// <summary>
	/// 次へ待機判定.
	/// </summary>
	public bool isSyncDrop0
	{
		get { return phase == Phase.SyncDrop0; }
	}

	/// <summary>
	/// 次へ待機判定.
	/// </summary>
	public bool isSyncDrop1
	{
		get { return phase == Phase.SyncDrop1; }
	}

	/// <summary>
	/// ダイアログ展開判定.
	/// </summary>
	public bool isDialogOpen
	{
		get { return phase == Phase.OpenDialog; }
	}
	
	/// <summary>
	/// ダイアログ展開判定.
	/// </summary>
	public bool isDialog
	{
		get { return phase == Phase.Dialog; }
	}

	/// <summary>
	/// 終了判定.
	/// </summary>
	public bool isEnd
	{
		get { return phase == Phase.End; }
	}

	/// <summary>
	/// Re-entering the current phase is ignored. Otherwise phaseTime resets and the matching Start
	/// routine runs at once; several of these change phase again inside this call, so phase may
	/// already differ when it returns.
	/// </summary>
	private void ChangePhase(Phase phase)
	{
		if (this.phase == phase)
		{
			return;
		}

		this.phase = phase;
		phaseTime = 0.0f;

		switch (phase)
		{
			case Phase.Initialize:
				//! 初期化.
				Setup();
				break;
			case Phase.Idle:
				//! 待機
				break;
			case Phase.StartDrop:
				//! 開始処理.
				StartDrop();
				break;
			case Phase.SyncDrop0:
				//! 次へ待機.
				break;
			case Phase.SyncDrop1:
				//! 次へ待機.
				break;
			case Phase.NormalDrop:
				//! 通常ドロップ.
				StartNormalDrop();
				break;
			case Phase.LuckDrop:
				//! 幸運ドロップ.
				StartLuckDrop();
				break;
			case Phase.First:
				//! 初ドロップ
				StartFirst();
				break;
			case Phase.FirstWait:
				break;
			case Phase.SyncFirst0:
				break;
			case Phase.SyncFirst1:
				break;
			case Phase.CheckComplete:
				// ドロップ完了判定
				StartCheckComplete();
				break;
			case Phase.OpenDialog:
				//! ダイアログ展開.
				break;
			case Phase.Dialog:
				//! ダイアログ展開中.
				break;
			case Phase.End:
				//! 終了.
				break;
		}
	}

	/// <summary>
	/// Only StartDrop is driven per frame; later phases advance from coroutines or from the
	/// caller's calls.
	/// </summary>
	private void UpdatePhase()
	{
		phaseTime += Time.deltaTime;

		switch (phase)
		{
		case Phase.Initialize:
			break;
		case Phase.Idle:
			break;
		case Phase.StartDrop:
			//! 開始処理.
			UpdateStartDrop();
			break;
		case Phase.SyncDrop0:
			//! 次へ待機.
			break;
		case Phase.SyncDrop1:
			//! 次へ待機.
			break;
		case Phase.NormalDrop:
			//! 通常ドロップ.
			UpdateNormalDrop();
			break;
		case Phase.LuckDrop:
			//! 幸運ドロップ.
			UpdateLuckDrop();
			break;
		case Phase.First:
			break;
		case Phase.FirstWait:
			break;
		case Phase.SyncFirst0:
			//! 次へ待機.
			break;
		case Phase.SyncFirst1:
			//! 次へ待機.
			break;
		case Phase.CheckComplete:
			break;
		case Phase.OpenDialog:
			//! ダイアログ展開.
			break;
		case Phase.Dialog:
			//! ダイアログ展開中.
			break;
		case Phase.End:
			//! 終了.
			break;
		}
	}
#endregion

	#region Fede
	//! フェイドイベント開始.
	public void StartFade(FadeType fadeType)
	{
		// Always restarts a full one-second fade, even if a fade is already running.
		fadeTime = 1.0f;
		isFade = true;
		this.fadeType = fadeType;
	}

	//! フェイド更新.
	private void UpdateFade()
	{
		// fadeTime drops from 1 to 0 over about one second. In applies 1 minus EaseInQuart of it,
		// and Out applies EaseOutQuart of it directly.
		if (isFade)
		{
			float deltaTime = Time.deltaTime;
	
			fadeTime = Mathf.Max(0.0f, fadeTime - deltaTime);
	
			if (icons != null)
			{
				float alpha = 0.0f;
				switch (fadeType)
				{
					case FadeType.In:
						alpha = 1.0f - GameBattle.GameUtility.EaseInQuart(fadeTime);
						break;
					case FadeType.Out:
						alpha = GameBattle.GameUtility.EaseOutQuart(fadeTime);
						break;
				}

				foreach (DropCompleteIcon ii in icons)
				{
					if (ii.widgets == null)
					{
						continue;
					}

					foreach (UIWidget ti in ii.widgets)
					{
						ti.alpha = alpha;
					}
				}
			}
	
			// The box icon fades only on Out; its fade-in is handled by UpdateStartDrop.
			if (fadeType == FadeType.Out)
			{
				if (boxIcon != null)
				{
					float alpha = GameBattle.GameUtility.EaseOutQuart(fadeTime);
					if (boxIcon.widgets != null)
					{
						foreach (UIWidget ti in boxIcon.widgets)
						{
							ti.alpha = alpha;
						}
					}
				}
			}
	
			// The last frame has already written the alpha computed for fadeTime zero.
			if (fadeTime <= 0.0f)
			{
				isFade = false;
			}
		}
	}
	#endregion

	#region Particle

	/// <summary>
	/// Turns off particles that have finished, which makes IsActive false; the normal-drop
	/// coroutine waits on exactly this.
	/// </summary>
	private void UpdateParticle()
	{
		foreach (DropCompleteParticle particle in particles)
		{
			if (particle.IsActive() && particle.IsEnd())
			{
				particle.SetActive(false);
			}
		}
	}
	#endregion

#region UpdatePhase
	//! 初期化.
	private void Setup()
	{
		// Must run before GetTotalLuckDropRate reads the team rate further down.
		ed.userInfo.DecideCurrentTeamLuckDropRate();

		// Setup can run more than once, so old icons, box icon and particles are destroyed to
		// avoid duplicates.
		if (icons != null)
		{
			foreach (DropCompleteIcon icon in icons)
			{
				icon.Destroy();
			}

			icons.Clear();
		}

		icons = new List<DropCompleteIcon>();
		if (boxIcon != null)
		{
			boxIcon.Destroy();
		}
		boxIcon = null;

		if (particles != null)
		{
			foreach (DropCompleteParticle particle in particles)
			{
				particle.Destroy();
			}

			particles.Clear();
		}

		particles = new List<DropCompleteParticle>();
		
		//! キャラプレハブ設定
		unitIconPrefabObject		= unitIconPrefab.gameObject;
		// CreateDropCompleteIcon instantiates from these objects, so they are stored before any
		// icon is made.
		unitIconTextureObject		= unitIconTexture.gameObject;

		//! チケットプレハブ設定
		presentIconPrefabObject		= presentIconPrefab.gameObject;

		//! 初期化可能時間のアイコンをドロップさせる
		ExternalData.DroppedCompleteData data = ed.GetDroppedCompleteData(ed.missionId);

		// Flags from data.old are the state before this battle, so slots obtained this time still
		// start unchecked and get checked during the normal drop.
		bool[] normalFlags = data.old.GetDropNormalFlagArray();
		bool luckFlag = data.old.drop_luck_flag;

		// Slots are centred on zero. With three units and a luck slot, count 4 gives startX =
		// -(138*3)/2 = -207, giving x positions -207, -69, 69 and 207. A single slot sits at 0.
		int iconCount = dropUnits.Count + ((luckDropRewards != null && luckDropRewards.Count > 0) ? 1 : 0);
		float startX = -((DROP_COMPLETE_ICON_WIDTH + DROP_COMPLETE_ICON_MARGIN) * Mathf.Max(iconCount - 1, 0) / 2.0f);
		float width = DROP_COMPLETE_ICON_WIDTH + DROP_COMPLETE_ICON_MARGIN;

		foreach (var item in dropUnits)
		{
			// The false argument puts the slot under anchor instead of boxIconParent.
			DropCompleteIcon icon = CreateDropCompleteIcon(new Vector3(startX, 0.0f, 0.0f), false); // 通常アイテムに対してドロップ数増加は行わない
			startX += width;

			icons.Add(icon);

			icon.dropType = DropType.Normal;
			icon.iconType = IconType.Unit;

			// Only the unit id is filled, which is enough for the icon and for the chara id
			// lookups in the normal-drop coroutine.
			icon.unitIcon.EditUnitData(CreateCharaData(item.Key));
			icon.unitIcon.cachedGameObject.SetActive(true);
			icon.checkBox.cachedGameObject.SetActive(true);

			// item.Value is the slot's index into the flag array.
			icon.SetIcon(normalFlags[item.Value]);
		}

		if (luckDropRewards != null && luckDropRewards.Count > 0)
		{
			DropCompleteIcon icon = CreateDropCompleteIcon(new Vector3(startX, 0.0f, 0.0f), false);
			startX += width;

			icons.Add(icon);

			// ドロップ倍率の取得
			int dropRate = ed.GetTotalLuckDropRate(luckDropRate, ed.userInfo.getCurrentTeamLuckDropRate);
			// The rate is in tenths of a percent: 150 shows "15%" and 125 shows "12.5%".
			bool isInteger = (dropRate % 10) == 0;

			icon.dropType = DropType.Luck;
			icon.iconType = IconType.Unit;

			icon.luckBox.cachedGameObject.SetActive(true);
			icon.rateBg.cachedGameObject.SetActive(true);
			// Dividing by 10.0f keeps the fraction, so the one-decimal format applies only when
			// isInteger is false.
			icon.rate.text = string.Format(isInteger ? "{0:f0}%" : "{0:f1}%", dropRate / 10.0f);
			icon.rate.cachedGameObject.SetActive(true);

			icon.SetIcon(luckFlag);
		}

		// The box icon's parts sit at zero, and its root carries the position set through
		// SetBoxIconPosition.
		boxIcon = CreateDropCompleteIcon(Vector3.zero, true);
		boxIcon.root.transform.localPosition = boxIconPosition;
		boxIcon.dropType = DropType.Luck;
		boxIcon.iconType = IconType.Unit;

		// i % 4 cycles Start, Move, End, Open, so the twelve particles are three of each,
		// interleaved.
		for (int i = 0; i < MAX_PARTICLES; i++)
		{
			ParticleType particleType = (ParticleType)(i % System.Enum.GetNames(typeof(ParticleType)).Length);
			DropCompleteParticle particle = CreateDropCompleteParticle(particleType);
			particles.Add(particle);
		}

		// Fades the new slot widgets in from zero; the box icon's alpha is set later by
		// UpdateStartDrop.
		StartFade(FadeType.In);

		//! アイドル
		ChangePhase(Phase.Idle);
	}
	//! モーションアイコン・パーティクルの初期化バージョン
	private DropCompleteIcon CreateDropCompleteIcon(Vector3 position, bool isAddDrop)
	{
		// Every part is null in a fresh object, so every check below passes and all parts are
		// created, each hidden until a phase shows it.
		DropCompleteIcon icon = new DropCompleteIcon();
		List<UIWidget> widgets = new List<UIWidget>();

		if (icon.root == null)
		{
			icon.root	= new GameObject("icon");
			// Box icons go under boxIconParent and slot icons under anchor.
			icon.root.transform.parent		= isAddDrop ? boxIconParent : anchor;
			icon.root.transform.localScale	= Vector3.one;
			icon.root.transform.localPosition = Vector3.zero;
		}

		if (icon.unitIcon == null)
		{
			icon.unitIcon   = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefabObject, icon.root.transform);
			// The unit icon's texture is instantiated under the unit icon, so destroying the unit
			// icon removes it too.
			icon.unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextureObject, icon.unitIcon.transform);
			icon.unitIcon.cachedTransform.localScale = Vector3.one;
			icon.unitIcon.cachedTransform.localPosition = position;

			icon.unitIcon.cachedGameObject.SetActive(false);

			// The true argument includes inactive children, since the parts are hidden at
			// creation.
			widgets.AddRange(icon.unitIcon.GetComponentsInChildren<UIWidget>(true));
		}
		if (icon.presentIcon == null)
		{
			icon.presentIcon = ResourceManager.CreateObject<PresentIconBase>(presentIconPrefabObject, icon.root.transform);
			icon.presentIcon.cachedTransform.localScale = Vector3.one;
			icon.presentIcon.cachedTransform.localPosition = position;

			icon.presentIcon.cachedGameObject.SetActive(false);

			widgets.AddRange(icon.presentIcon.GetComponentsInChildren<UIWidget>(true));
		}
		if (icon.checkBox == null)
		{
			// Sprites are cloned from the uiSprite template and reparented, keeping the template
			// untouched.
			icon.checkBox = Object.Instantiate(uiSprite) as UISprite;
			icon.checkBox.atlas		= commonAtlas;
			icon.checkBox.spriteName = GameConfig.dropCompleteSpriteName[GameConfig.DropCompleteSpriteType.NormalUncheck];
			icon.checkBox.cachedTransform.parent = icon.root.transform;
			icon.checkBox.MakePixelPerfect();

			// Depths set draw order within the slot: luck box 150, rate background and label 160,
			// rate text 170, check mark 180 on top.
			icon.checkBox.depth = 180;
			icon.checkBox.cachedTransform.localScale = Vector3.one;
			// The check mark sits 40 right and 50 up from the slot centre.
			icon.checkBox.cachedTransform.localPosition = position + new Vector3(40, 50, 0);

			icon.checkBox.cachedGameObject.SetActive(false);

			widgets.AddRange(icon.checkBox.GetComponentsInChildren<UIWidget>(true));
		}

		if (icon.luckBox == null)
		{
			icon.luckBox = Object.Instantiate(uiSprite) as UISprite;
			icon.luckBox.atlas		= commonAtlas;
			icon.luckBox.spriteName = GameConfig.dropCompleteSpriteName[GameConfig.DropCompleteSpriteType.LuckBoxClose];
			icon.luckBox.cachedTransform.parent = icon.root.transform;
			icon.luckBox.MakePixelPerfect();

			icon.luckBox.depth = 150;
			icon.luckBox.cachedTransform.localScale = Vector3.one;
			icon.luckBox.cachedTransform.localPosition = position;

			icon.luckBox.cachedGameObject.SetActive(false);

			widgets.AddRange(icon.luckBox.GetComponentsInChildren<UIWidget>(true));
		}
		if (icon.rateBg == null)
		{
			icon.rateBg = Object.Instantiate(uiSprite) as UISprite;
			icon.rateBg.atlas		= commonAtlas;
			icon.rateBg.spriteName	= GameConfig.dropCompleteSpriteName[GameConfig.DropCompleteSpriteType.DropRateBg];
			icon.rateBg.cachedTransform.parent = icon.root.transform;
			icon.rateBg.type = UIBasicSprite.Type.Sliced;
			icon.rateBg.width			= 130;
			icon.rateBg.height			= 40;

			icon.rateBg.depth = 160;
			icon.rateBg.cachedTransform.localScale = Vector3.one;
			// The rate background and rate text share a spot 60 below the slot centre.
			icon.rateBg.cachedTransform.localPosition = position + new Vector3(0.0f, -60.0f, 0.0f);

			icon.rateBg.cachedGameObject.SetActive(false);

			widgets.AddRange(icon.rateBg.GetComponentsInChildren<UIWidget>(true));
		}
		if (icon.rate == null)
		{
			icon.rate = Object.Instantiate(uiLabel) as UILabel;
			icon.rate.cachedTransform.parent = icon.root.transform;
			
			icon.rate.depth = 170;
			icon.rate.cachedTransform.localScale = Vector3.one;
			icon.rate.cachedTransform.localPosition = position + new Vector3(0.0f, -60.0f, 0.0f);
			icon.rate.effectStyle = UILabel.Effect.Outline8;
			icon.rate.effectDistance = new Vector2(2.0f, 2.0f);

			icon.rate.cachedGameObject.SetActive(false);

			widgets.AddRange(icon.rate.GetComponentsInChildren<UIWidget>(true));
		}
		if (icon.label == null)
		{
			icon.label = Object.Instantiate(uiFadeLabel) as UILabel;
			icon.label.cachedTransform.parent = icon.root.transform;

			icon.label.depth = 160;
			icon.label.cachedTransform.localScale = Vector3.one;
			icon.label.cachedTransform.localPosition = position + new Vector3(0.0f, 0.0f, 0.0f);
			icon.label.fontSize = 20;
			icon.label.effectStyle = UILabel.Effect.Outline8;
			icon.rate.effectDistance = new Vector2(2.0f, 2.0f);
			icon.label.text = ed.GetLanguageData("system_649");

			icon.label.cachedGameObject.SetActive(false);

			widgets.AddRange(icon.label.GetComponentsInChildren<UIWidget>(true));
		}

		// Fades use this fixed list, so widgets added to the parts later are not faded.
		icon.widgets = widgets.ToArray();

		return icon;
	}
	//! ユニット情報のみ持つアイコンデータ
	private Net.CharaData CreateCharaData(uint unitId)
	{
		// Only chara_id is set; every other field keeps its default.
		Net.CharaData data = new Net.CharaData();

		data.chara_id = unitId;
		
		return data;
	}
	//! モーションアイコン・パーティクルの初期化バージョン
	private DropCompleteParticle CreateDropCompleteParticle(ParticleType type)
	{
		DropCompleteParticle particle = new DropCompleteParticle();

		// Always true for a fresh object, so a ParticleSystem is always instantiated from the
		// prefab for the given type.
		if (particle.particle == null)
		{
			ParticleSystem particleResource = null;
			switch (type)
			{
			case DropCompleteController.ParticleType.Start:
				particleResource = startParticlePrefab;
				break;
			case DropCompleteController.ParticleType.Move:
				particleResource = moveParticlePrefab;
				break;
			case DropCompleteController.ParticleType.End:
				particleResource = endParticlePrefab;
				break;
			case DropCompleteController.ParticleType.Open:
				particleResource = openParticlePrefab;
				break;
			default:
				break;
			}

			particle.type		= type;
			particle.particle	= Object.Instantiate(particleResource) as ParticleSystem;
			particle.particle.transform.parent = anchorParticle;
			particle.particle.transform.localScale = Vector3.one;
			// World position is reset to the origin; callers move it before playing.
			particle.particle.transform.position = Vector3.zero;
			particle.particle.gameObject.SetActive(false);
		}

		return particle;
	}

	/// <summary>
	/// Hands out a pooled particle of the given kind, preferring one whose IsEnd holds. If none of
	/// that kind is finished, the first list entry is taken, whatever its kind. The chosen one is
	/// stopped, hidden and moved to the list end, so the head holds the least recently handed out.
	/// Returns null only for an empty pool.
	/// </summary>
	private DropCompleteParticle GetDropCompleteParticle(ParticleType type)
	{
		DropCompleteParticle particleActive = null;
		DropCompleteParticle particleEnd = null;

		foreach (DropCompleteParticle particle in particles)
		{
			if (particle.type == type)
			{
				//! 再生可能なものを選ぶ
				if (particleEnd == null)
				{
					particleEnd = particle;
				}
				// Matching entries are checked in list order, so the least recently used finished
				// one is picked.
				if (particle.IsEnd())
				{
					particleActive = particle;
					break;
				}
			}
		}

		//! 再生中なら再生終わりのものを優先にする
		if (particleActive == null && particles.Count > 0)
		{
			particleActive = particles[0];
		}

		// Resetting first lets the caller position the particle before SetActive(true) plays it.
		if (particleActive != null)
		{
			particleActive.SetActive(false);
			particles.Remove(particleActive);
			particles.Add(particleActive);
		}

		return particleActive;
	}
#endregion

	private bool ExistCurrentDropLuckRewards()
	{
		// True only when the mission offers luck rewards and ExternalData also reports a current
		// luck reward.
		if (luckDropRewards != null && luckDropRewards.Count > 0 && ed.ExistCurrentDropLuckRewards())
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// ドロップアイコンの種類変換を行います
	/// </summary>
	private void StartBoxIcon()
	{
		// Without a current luck reward the box icon stays hidden for the whole sequence.
		if (boxIcon == null || !ExistCurrentDropLuckRewards())
		{
			return;
		}

		// Shows the box sprite and label; SetIcon(false) then sets the closed box sprite.
		boxIcon.luckBox.cachedGameObject.SetActive(true);
		boxIcon.label.cachedGameObject.SetActive(true);

		// 閉じている状態にする
		boxIcon.SetIcon(false);
	}


	/// <summary>
	/// ドロップアイコンの開き演出を行います
	/// </summary>
	private void OpenBoxIcon()
	{
		// Sets the opened sprite and bursts an Open particle on the box.
		if (boxIcon == null || !ExistCurrentDropLuckRewards())
		{
			return;
		}

		// 開いている状態にする
		boxIcon.SetIcon(true);

		// 光エフェクト再生
		DropCompleteParticle particle = GetDropCompleteParticle(ParticleType.Open);
		if (particle != null)
		{
			particle.particle.transform.position = boxIcon.luckBox.transform.position;
			particle.SetActive(true);
		}
	}
	

	/// <summary>
	/// ドロップアイコンの中身変換を行います
	/// </summary>
	private void ChangeBoxIcon()
	{
		if (boxIcon == null || !ExistCurrentDropLuckRewards())
		{
			return;
		}

		// The box sprite is hidden first; for a reward type not listed below, nothing is shown in
		// its place.
		boxIcon.luckBox.cachedGameObject.SetActive(false);
		ExternalData.DropCompleteEventData reward = GetCurrentDropLuckRewards();
		Net.BoxData boxData = reward.boxData;

		// The reward's type number is read as a PresentItemType to pick how the content icon is
		// filled.
		switch ((GameConfig.PresentItemType)boxData.type)
		{
			// キャラクター排出
			case GameConfig.PresentItemType.Charactor:
				// Characters fill the unit icon from the box data and show the new mark when the
				// reward is new.
				boxIcon.unitIcon.EditUnitData (
					false, false, false,
					boxData,
					false,
					true,
					InfiniteScrollItemBase.SortType.None);

				boxIcon.unitIcon.newIcon.enabled = reward.isNew;
				boxIcon.unitIcon.cachedGameObject.SetActive(true);
				break;
			
			// プレゼント排出
			case GameConfig.PresentItemType.Jewel:
			case GameConfig.PresentItemType.Gem:
			case GameConfig.PresentItemType.Gem_Rare:
			case GameConfig.PresentItemType.Gem_Special:
			case GameConfig.PresentItemType.Coin:
			case GameConfig.PresentItemType.FriendPoint:
				// These types are drawn from the item type alone.
				boxIcon.presentIcon.EditItemData((GameConfig.PresentItemType)boxData.type);
				boxIcon.presentIcon.cachedGameObject.SetActive(true);
				break;

			// 別のプレゼント排出
			case GameConfig.PresentItemType.GashaTicket:
			case GameConfig.PresentItemType.Gem_Limited:
			case GameConfig.PresentItemType.LotteryTicket:
				// These types are drawn from the full box data, without a count.
				boxIcon.presentIcon.EditItemDataExceptNum(boxData);
				boxIcon.presentIcon.cachedGameObject.SetActive(true);
				break;
		}

		// 光エフェクト再生
		DropCompleteParticle particle = GetDropCompleteParticle(ParticleType.Open);
		if (particle != null)
		{
			// The hidden box sprite's transform still marks the box's place for the burst.
			particle.particle.transform.position = boxIcon.luckBox.transform.position;
			particle.SetActive(true);
		}
	}


	/// <summary>
	/// モーションを行うかどうかを判定します
	/// </summary>
	private bool IsDropCompleteSkipped()
	{
		// True for tutorials, PvP and Tower, in which case no drop-complete view appears at all.
		return ed.isTutorialOpen					// チュートリアル
			|| ed.battleMode == GameConfig.BattleMode.PvP
			|| ed.battleMode == GameConfig.BattleMode.Tower;
	}

	/// <summary>
	/// Normal battles and Multi hosts show the normal drops; Multi guests, PvP and Tower do not.
	/// Modes not listed return false.
	/// </summary>
	private bool IsNormalDropSkipped()
	{
		switch (ed.battleMode)
		{
			// 通常
			case GameConfig.BattleMode.Normal:
				return false;

			// マルチのホスト
			case GameConfig.BattleMode.Multi:
				if (ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiHost)
					return false;
				return true;

			//! PVP.
			case GameConfig.BattleMode.PvP:
				return true;

			//! タワー.
			case GameConfig.BattleMode.Tower:
				return true;
		}

		return false;
	}

	private void GetDropUxObject(int index)
	{
	}

	#region UpdatePhase
	//! 開始演出.
	private void StartDrop()
	{
		// 消費アイテムの演出開始
		StartBoxIcon();
	}

	/// <summary>
	/// Over BOX_SET_TIME, alpha follows EaseInQuart of the elapsed fraction and the scale is 2
	/// minus EaseOutBack of that alpha. Once phaseTime reaches 0.5 seconds the fraction clamps to
	/// 1.
	/// </summary>
	private void UpdateStartDrop()
	{
		if (boxIcon != null)
		{
			// Clamping keeps the last frame at the final value even when phaseTime overshoots.
			float setTime	= Mathf.Min(phaseTime, BOX_SET_TIME);
			float t			= GameBattle.GameUtility.EaseInQuart(setTime / BOX_SET_TIME);
			float t2		= 2.0f - GameBattle.GameUtility.EaseOutBack(t);
			if (boxIcon.widgets != null)
			{
				foreach (UIWidget w in boxIcon.widgets)
				{
					w.alpha = t;
				}

				// Scale is only written when the widget list exists, which Setup always provides.
				boxIcon.root.transform.localScale = Vector3.one * t2;
			}
		}

		// The phase advances on time alone, even when there is no box icon.
		if (phaseTime >= BOX_SET_TIME)
		{
			ChangePhase(Phase.SyncDrop0);
		}
	}

	private void StartNormalDrop()
	{
		// 取得済みリストから未取得のものはドロップ演出を行わない
		var dropData = ed.GetDroppedCompleteData(ed.missionId).dropped;
		// Flags from the dropped data are the state after this battle, as opposed to the old flags
		// Setup used.
		bool[] normalFlags = dropData.GetDropNormalFlagArray();
		normalDropIcons.Clear();

		if (normalDrops != null && !IsNormalDropSkipped())
		{
			for (int i = 0; i < normalDrops.Length; i++)
			{
				DropViewController.DropEffect drop = normalDrops[i];

				// A drop effect qualifies when its unit id is tracked and now obtained; for
				// repeated ids only the first effect's icon is kept.
				if (dropUnits.ContainsKey(drop.unit.id) && normalFlags[dropUnits[drop.unit.id]] && !normalDropIcons.ContainsKey(drop.unit.id))
				{
					normalDropIcons.Add(drop.unit.id, drop.icon.cachedTransform);
				}
			}
		}

		// With nothing newly obtained, or normal drops skipped, this goes straight on to the luck
		// drop.
		if (normalDropIcons.Count == 0)
		{
			ChangePhase(Phase.LuckDrop);
		}
		else
		{
			//! エフェクトを止める.
			foreach (DropCompleteParticle particle in particles)
			{
				particle.Stop();
			}

			//! 曲線を決める.
			particleCurve = Random.Range(-0.2f, 0.2f);

			// Runs one animation per collected unit in turn, then moves to LuckDrop.
			StartCoroutine(UpdateNormalDropCallback());
		}
	}

	private void UpdateNormalDrop()
	{
	}

	private IEnumerator UpdateNormalDropCallback()
	{
		// For each unit, finds the slot with the same chara id and animates it, then stops
		// searching.
		foreach (KeyValuePair<uint, Transform> icon in normalDropIcons)
		{
			foreach (DropCompleteIcon complete in icons)
			{
				if (icon.Key != complete.unitIcon.charaData.chara_id)
				{
					continue;
				}

				//! 画像オフにしてパーティクル展開.
				complete.SetIcon(true);

				// The index comes from dropUnits, so the id must be a key there, which
				// StartNormalDrop guaranteed.
				GetDropUxObject(dropUnits[complete.unitIcon.charaData.chara_id]);

				// The start burst plays at the battle drop icon; a particle is returned here
				// because the pool always holds twelve.
				DropCompleteParticle particleStart = GetDropCompleteParticle(ParticleType.Start);
				particleStart.particle.transform.position = icon.Value.position;
				particleStart.SetActive(true);

				// Waits until UpdateParticle turns the burst off after it has stopped with no live
				// particles.
				while (particleStart.IsActive())
				{
					yield return null;
				}

				// Flying and landing effects start together; the landing one sits at the slot for
				// the whole flight.
				DropCompleteParticle particleMove = GetDropCompleteParticle(ParticleType.Move);
				particleMove.particle.transform.position = icon.Value.position;
				particleMove.SetActive(true);

				DropCompleteParticle particleEnd = GetDropCompleteParticle(ParticleType.End);
				particleEnd.particle.transform.position = complete.GetCurrentTransform().position;
				particleEnd.SetActive(true);

				// Each flight lasts one second of frame time.
				float waitTime = 1.0f;
				float time = 0.0f;
				while (time < waitTime)
				{
					time += Time.deltaTime;

					float t = time / waitTime;

					if (particleMove != null)
					{
						// Endpoints are re-read each frame, so the flight tracks either icon if it
						// moves.
						Vector3 start = icon.Value.position;
						Vector3 end = complete.GetCurrentTransform().position;
						Vector3 center = (start + end) * 0.5f;

						//! 曲線.
						center.x += particleCurve * Vector3.Distance(start, end);

						Vector3 startDir = center - start;
						Vector3 endDir = center - end;

						Vector3 startPosition = start + (startDir * t);
						Vector3 endPosition = end + (endDir * (1.0f - t));

						// The arc bends sideways by particleCurve times the distance. From (0,0,0)
						// to (0,2,0) with a curve of 0.1, the centre is (0.2,1,0); at t = 0.5 both
						// guide points are (0.1,0.5,0) and (0.1,1.5,0), and Slerp blends them.
						particleMove.particle.transform.position = Vector3.Slerp(startPosition, endPosition, t);
					}

					yield return null;
				}

				// Shows the opened box sprite and moves the landing burst to the luck box, which
				// shares the slot's position.
				complete.luckBox.spriteName = GameConfig.dropCompleteSpriteName[GameConfig.DropCompleteSpriteType.LuckBoxOpen];
				complete.luckBox.MakePixelPerfect();
				particleEnd.particle.transform.position = complete.luckBox.transform.position;

				// Counts one more obtained normal reward per animated slot.
				++SingleObject<ExternalData>.instance.currentDropNormalRewardsNum;

				// Each unit id animates at most one slot.
				break;
			}
		}

		ChangePhase(Phase.LuckDrop);
	}

	//! 幸運ドロップ.
	private void StartLuckDrop()
	{
		// The luck slot animates only when a current luck reward exists; otherwise the flow jumps
		// to the completion check.
		if (ExistCurrentDropLuckRewards())
		{
			luckDropIcons.Clear();
			foreach (DropCompleteIcon icon in icons)
			{
				if (icon.dropType == DropType.Luck)
				{
					luckDropIcons.Add(icon);
					// Only the first luck slot is used; Setup creates at most one.
					break;
				}
			}

			// The coroutine, not UpdateLuckDrop, drives this phase to its end.
			StartCoroutine(UpdateLuckDropCallback());
		}
		else
		{
			ChangePhase(Phase.CheckComplete);
		}
	}

	//! 更新
	private void UpdateLuckDrop()
	{
	}

	//! モーション
	private IEnumerator UpdateLuckDropCallback()
	{
		// Timeline: wait 0.5 seconds, open the box, wait 1 second, reveal the content, wait 1
		// second, then pick the next phase.
		float time = 0.0f;

		while(time < BOX_WAIT_TIME)
		{
			time += Time.deltaTime;
			yield return null;
		}

		// 中身に変更する
		OpenBoxIcon();

		// The same sound plays at the box opening and again at the reveal.
		am.SEPlay("SE_88_char_open", ed.getSEVolume, false);

		// The loop body runs at most once, for the first luck slot.
		foreach (DropCompleteIcon icon in luckDropIcons)
		{
			//! 画像オフ.
			icon.SetIcon(true);

			ExternalData.DroppedCompleteData data = ed.GetDroppedCompleteData(ed.missionId);
			// The opening burst on the slot plays only if the luck drop is flagged as obtained
			// after this battle; the slot sprite opens either way.
			if (data.dropped.drop_luck_flag == true)
			{
				//! 演出.
				Transform trans = icon.GetCurrentTransform();
				if (trans != null)
				{
					DropCompleteParticle particle = GetDropCompleteParticle(ParticleType.Open);
					if (particle != null)
					{
						particle.particle.transform.position = trans.position;
						particle.SetActive(true);
					}
				}
			}

			break;
		}

		// Holds the opened box for BOX_OPEN_TIME before revealing its content.
		time = 0.0f;
		while(time < BOX_OPEN_TIME)
		{
			time += Time.deltaTime;
			yield return null;
		}

		// 中身を変更する
		ChangeBoxIcon();

		am.SEPlay("SE_88_char_open", ed.getSEVolume, false);

		time = 0.0f;
		while(time < BOX_OPEN_TIME)
		{
			time += Time.deltaTime;
			yield return null;
		}

		// Only a first-time reward leads to the card effect; everything else goes to the
		// completion check.
		ExternalData.DropCompleteEventData reward = GetCurrentDropLuckRewards();
		if (reward != null && reward.isFirst)
		{
			ChangePhase(Phase.First);
		}
		else
		{
			ChangePhase(Phase.CheckComplete);
		}
	}

	/// <summary>
	/// 初ドロップ
	/// </summary>
	private void StartFirst()
	{
		// The coroutine takes the phase on to SyncFirst0, or stays in First until its touches
		// arrive.
		StartCoroutine(UpdateFirstCallback());
	}

	/// <summary>
	/// Plays the first-drop presentation: load the card illustration, play the effect's first
	/// segment, play the second segment and wait 0.5 seconds, then on a touch release open the unit
	/// detail scene. Without an effect, touch releases replace the animation waits.
	/// </summary>
	private IEnumerator UpdateFirstCallback()
	{
		ExternalData.DropCompleteEventData reward = GetCurrentDropLuckRewards();

		// カード背景準備(Load中に裏側で実行)
		firstEffect = null;
		// The effect is fetched before the texture load so it can be prepared while loading.
		if(getUXObjectCallback != null && getRareDropIndexCallback != null)
		{
			firstEffect = getUXObjectCallback( getRareDropIndexCallback (reward.unit.rare) );
		}

		// カードイラスト取得
		bool isLoadingTexture = true;
		// The loader's callback sets cardTexture and clears the flag; the loop below polls the
		// flag each frame.
		StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadUnitCardTextureCoroutine(reward.unit.cardImageId, delegate(Texture2D texture)
		{
			cardTexture = texture;
			isLoadingTexture = false;
		}));

		// カードイラスト取得待ち
		while (isLoadingTexture)
		{
			yield return null;
		}

		// Everything up to the first touch wait is set up only when an effect object was returned.
		if (firstEffect != null)
		{
			// 初ドロップの演出を行う場合はシステムアイコンが表示されていると邪魔になるので非表示
			SingleObject<SystemTextManager>.instance.SetDisable();

			// The card texture goes into the effect's card slot, scaled by
			// MixUXcontroller.GetCardTextureScale.
			firstEffect.SetTexture(FIRST_EFFECT_CARD_TEXTURE_INDEX, cardTexture);
			firstEffect.SetTextureScale(FIRST_EFFECT_CARD_TEXTURE_INDEX, MixUXcontroller.GetCardTextureScale(cardTexture));
			// Placing the effect above the panel's starting render queue makes it draw over the
			// drop widgets.
			firstEffect.SetRenderQueue(cachedPanel.startingRenderQueue + FIRST_EFFECT_RENDER_QUEUE_OFFSET);

			firstEffect.cachedTransform.position = Vector3.zero;
			firstEffect.cachedGameObject.SetActive(true);

			// The first segment plays from the start up to the "loop" label.
			var player = firstEffect.cachedSSTRPlayer;
			player.startLabel = string.Empty;
			player.endLabel = "loop";
			player.Play(null, 1, false);

			am.SEPlay("JG_1_feature_chara", ed.getSEVolume, false);

			// 画面位置調整
			firstEffect.cachedTransform.position = Vector3.zero;

			// 親のスケールと逆数の値をセットすることで画面の
			Vector3 scale = cachedTransform.localScale;
			// Inverting the parent's x and y scale undoes it for the effect: a parent scaled 0.5
			// gives the effect a scale of 2. The z scale is left unchanged.
			scale.x = 1.0f / scale.x;
			scale.y = 1.0f / scale.y;
			firstEffect.cachedTransform.localScale = scale;
		}
		

		// Waits for the first segment to stop, or, without an effect, for a touch release.
		bool isPlay = true;
		while (isPlay)
		{
			bool isTouch = InputManager.getInstance.isTouch_End();
			// The touch is read every frame, but only matters when there is no effect.
			if ((firstEffect != null && firstEffect.cachedSSTRPlayer.stop)
			 || (firstEffect == null && isTouch))
			{
				// AdjustLastLayerで覆ってあったものを表示
				// AdjustLastLayerを使うとOK釦とかも殺せないので
				// 戻り時もフルスクリーン
				if(firstEffect != null && SingleObject<CommonManager>.isInstance)
				{
					// With an effect, only the system layer stays visible during the presentation.
					CommonManager cm = SingleObject<CommonManager>.instance;
					cm.LastLayer.SetActive(false);
					cm.CommonLayer.SetActive(false);
					cm.StoryLayer.SetActive(false);
					cm.SystemLayer.SetActive(true);
				}
				isPlay = false;
			}

			yield return null;
		}

		// FIRST_EFFECT_WAIT_TIME秒SEを鳴らす前に待機
		float waitTime = 0.0f;

		// 2回目の演出開始
		if (firstEffect != null && firstEffect.cachedSSTRPlayer.stop)
		{
			// The second segment runs from "loop" to "result" once the first has stopped.
			var player = firstEffect.cachedSSTRPlayer;
			player.startLabel = "loop";
			player.endLabel = "result";
			player.Play(null, 0, false);

			if(setSafePlaySECallback != null)
			{
				setSafePlaySECallback(true);
			}
			// The 0.5-second wait applies only when the second segment plays; otherwise the wait
			// loop below exits after one frame.
			waitTime = FIRST_EFFECT_WAIT_TIME;
		}

		// Counts waitTime down before accepting the touch that leaves.
		isPlay = true;
		while (isPlay)
		{
			waitTime = Mathf.Max(0.0f, waitTime - Time.deltaTime);
			if (waitTime <= 0.0f)
			{
				isPlay = false;
			}

			yield return null;
		}

		// Waits for a touch release, then leaves for the unit detail scene.
		isPlay = true;
		while (isPlay)
		{
			bool isTouch = InputManager.getInstance.isTouch_End();
			if (isTouch)
			{
				isPlay = false;

				// 選訳詳細に移動
				ed.SetSelectCharaTexture(cardTexture);
				// The character data is built from the reward's box data.
				ed.SetSelectCharaData (new Net.CharaData (reward.boxData));
				// After the scene change the caller reinitializes, and
				// InitializeBeforeDropViewController sees SyncFirst0 and resumes at the completion
				// check.
				SingleObject<SceneManager>.instance.LoadScene(
					SceneList.SceneUnitDetail,
					TransitMode.UnitDetail_Status_GetFirst,
					false, false);

				// The texture is now held by ExternalData, so the field is cleared to keep
				// InitializeBeforeDropViewController from unloading it.
				cardTexture = null;

				// レイヤー操作子画面へ戻る
				if(SingleObject<CommonManager>.isInstance)
				{
					// Restores the common, story and system layers for the next screen.
					CommonManager cm = SingleObject<CommonManager>.instance;
					cm.LastLayer.SetActive(false);
					cm.CommonLayer.SetActive(true);
					cm.StoryLayer.SetActive(true);
					cm.SystemLayer.SetActive(true);
				}
				// Marks the first-drop sequence as done, so the next initialization resumes at the
				// completion check.
				ChangePhase(Phase.SyncFirst0);
			}

			yield return null;
		}
	}

	//! 報酬完了か判定.
	private void StartCheckComplete()
	{
		// The completion dialog needs a completed mission, pending rewards and a mode that shows
		// normal drops.
		if (ed.IsDropCompleted(ed.missionId) && ed.ExistCurrentDropCompleteRewards() && !IsNormalDropSkipped())
		{
			ChangePhase(Phase.OpenDialog);
		}
		else
		{
			// Otherwise a pending limited dialog comes next, and End follows when there is none.
			if (ed.limitedNekobaaDropDatas.canOpen)
			{
				ChangePhase(Phase.OpenLimitedNekobaaDialog);
			}
			else
			{
				ChangePhase(Phase.End);
			}
		}
	}
#endregion
}
