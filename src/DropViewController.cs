/*
 * Runs the reveal of a battle's dropped units. SetUp lays out one marker per entry of
 * ExternalData.dropResultDataList in a grid of five per row. Update then opens each drop in turn
 * with a card effect, and for first-time units plays a full-screen card animation and loads the
 * unit detail scene. Initialize starts loading the SpriteStudio UX prefabs that are needed.
 * ReceiveController loads them one after another and calls SetUp when the chain ends, and Update
 * steps through DropPhase using currentDrop, currentIndex and several timers. Calling Initialize
 * again while in FirstNext, after the detail scene returns, resumes or ends the sequence.
 */
using GameBattle;
using Net;
using SpriteStudioForUnity;
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundleResource;
using UnityEngine;

public class DropViewController : MonoBehaviour
{
	/// <summary>
	/// Holds the state for one drop: its grid point, the marker sprite, the shared card effects and
	/// the unit icon created for it.
	/// </summary>
	[Serializable]
	public class DropEffect
	{
		public UISprite dropIcon;

		public Vector3 iconPoint;

		public float dropAlpha;

		public SSController cardEffect;

		public SSController firstCardEffect;

		public int rare;

		public UnitIconBase icon;

		public UIWidget[] iconWidgets;

		public Unit unit;

		public CharaData charaData;

		public bool isNew;

		public bool isExpress;

		public int firstRarity = -1;

		/// <summary>
		/// Destroys the marker and the unit icon GameObjects and clears the references. SetUp calls
		/// it on the previous run's drops before it rebuilds the array.
		/// </summary>
		public void Destroy()
		{
			if ((bool)dropIcon)
			{
				UnityEngine.Object.Destroy(dropIcon.cachedGameObject);
			}
			if ((bool)icon)
			{
				UnityEngine.Object.Destroy(icon.gameObject);
			}
			dropIcon = null;
			icon = null;
			cardEffect = null;
			firstCardEffect = null;
			firstRarity = -1;
			iconWidgets = null;
			charaData = null;
		}

		/// <summary>
		/// Called when Open moves past this drop. It destroys the marker but keeps the unit icon
		/// and iconWidgets, so the icon stays on screen and the close fade can still dim it. The
		/// first-card effect is only deactivated because GetDropUxObject caches it and hands the
		/// same instance to later drops.
		/// </summary>
		public void CurrentEnd()
		{
			if ((bool)dropIcon)
			{
				UnityEngine.Object.Destroy(dropIcon.cachedGameObject);
			}
			if ((bool)firstCardEffect)
			{
				firstCardEffect.cachedGameObject.SetActive(false);
			}
			dropIcon = null;
			cardEffect = null;
			firstCardEffect = null;
			firstRarity = -1;
		}
	}

	/// <summary>
	/// Update visits these roughly in order: Wait, then OpenTap (or WaitDropComplete), then Open,
	/// EmitSync and Emit. From Emit it goes to Next, or for a first-time unit to First, FirstTap
	/// and FirstNext, then back to Open through Initialize and FirstReturn, until End.
	/// </summary>
	private enum DropPhase
	{
		Init,
		Sync,
		Wait,
		WaitDropComplete,
		OpenTap,
		Open,
		EmitSync,
		Emit,
		First,
		FirstTap,
		FirstNext,
		FirstReturn,
		Next,
		End
	}

	public enum DropPivot
	{
		Top,
		Center,
		Bottom
	}

	private const string cDropFolder = "Drop";

	/// <summary>
	/// Number of icons per row; SetUp wraps rows after five.
	/// </summary>
	private const int cNextIndent = 5;

	/// <summary>
	/// Render-queue offset above the panel's starting queue for the card open effect; EmitSync adds
	/// the same 500.
	/// </summary>
	private const int cEffectQueueOffset = 500;

	private const int cFirstQueueOffset = 200;

	private const int cViewlayer = 12;

	private static readonly Vector2 cIconInterval = new Vector2(150f, 150f);

	private const float cDropIconScale = 1f;

	/// <summary>
	/// Rate at which the drop marker's alpha falls during Emit, so a full marker fades out in 0.3
	/// s.
	/// </summary>
	private const float cDropTimeAlphaInv = 3.3333333f;

	/// <summary>
	/// Matches the 0.1 s stagger between successive icons in the Wait phase.
	/// </summary>
	private const float cDropViewNext = 0.1f;

	/// <summary>
	/// Matches the 0.5 s fade-in of each icon in Wait; cDropViewTInv is its inverse, 2.
	/// </summary>
	private const float cDropViewTime = 0.5f;

	private const float cDropViewTInv = 2f;

	/// <summary>
	/// Matches the 0.5 s that FirstTap waits before it accepts a tap.
	/// </summary>
	private const float cOpenViewTime = 0.5f;

	private const float cDropViewWait = 0.5f;

	[SerializeField]
	private UIAtlas commonAtlas;

	[SerializeField]
	private UISprite uiSprite;

	[SerializeField]
	private UnitIconBase icon;

	[SerializeField]
	private UITexture iconTexture;

	private InputManager input;

	private DropEffect[] drops;

	private DropEffect currentDrop;

	private GameObject currentIcon;

	private bool safePlaySE;

	private float dropViewTime;

	private float openViewTime;

	private bool skip;

	private Transform _cachedTransform;

	private Transform _cachedChildTransform;

	private GameObject cachedChildObject;

	private GameObject _cachedGameObject;

	private UIPanel _cachedPanel;

	private DropPivot pivot = DropPivot.Center;

	/// <summary>
	/// UX prefabs, each paired with a flag that picks the language loader (true) or the common
	/// loader (false). Slot 0 is the card open effect and slots 1 to 5 are first-card effects
	/// chosen by GetRareDropIndex.
	/// </summary>
	private static readonly KeyValuePair<string, bool>[] cDropUxDatas = new KeyValuePair<string, bool>[6]
	{
		new KeyValuePair<string, bool>("12_03_end01.prefab", false),
		new KeyValuePair<string, bool>("12_03_end00.prefab", false),
		new KeyValuePair<string, bool>("12_03_end02.prefab", true),
		new KeyValuePair<string, bool>("12_03_end03.prefab", true),
		new KeyValuePair<string, bool>("12_03_end04.prefab", true),
		new KeyValuePair<string, bool>("12_03_end05.prefab", true)
	};

	/// <summary>
	/// Marks which cDropUxDatas slots must be loaded in the current Initialize run.
	/// </summary>
	private bool[] checkLoadList = new bool[cDropUxDatas.Length];

	/// <summary>
	/// Matches texture slot 1 of the first-card effect, which EmitSync fills with the unit's card
	/// image.
	/// </summary>
	private const int cChrTexIndex = 1;

	/// <summary>
	/// Loaded templates, one per cDropUxDatas slot. They are kept across runs and freed in
	/// OnDestroy.
	/// </summary>
	private SSController[] dropUXs;

	/// <summary>
	/// Instances created from dropUXs by GetDropUxObject, cached per slot and reused for every
	/// drop.
	/// </summary>
	private SSController[] dropUxObjs;

	private GameObject iconPrefabObject;

	private GameObject iconTextureObject;

	/// <summary>
	/// Index of the next drop that Open will show.
	/// </summary>
	private int currentIndex;

	private int resultLen;

	private bool listLock;

	/// <summary>
	/// While set, Update fades every unit icon out over closeFadeT seconds.
	/// </summary>
	private bool closeFade;

	private bool firstExit;

	/// <summary>
	/// When set, Wait stops at WaitDropComplete until StartOpenTap is called from outside.
	/// </summary>
	private bool isSyncDropComplete;

	private float closeFadeT = 1f;

	/// <summary>
	/// Countdowns taken from the card effect's "fadeout" and "icon" label times; Emit uses them to
	/// time the marker fade and the icon appearance.
	/// </summary>
	private float fadeDropWaitT;

	private float iconEmitT;

	private float fadeOutTime;

	private float iconTime;

	/// <summary>
	/// True while a first-time unit's card texture is loading; EmitSync waits on it.
	/// </summary>
	private bool syncLoadTexture;

	private Texture2D loadCardTexture;

	/// <summary>
	/// Grid position that directly follows the last icon.
	/// </summary>
	private Vector2 lastIconPosition = Vector2.zero;

	private DropPhase phase;

	private Action initializedCallback;

	private Action exitCallback;

	private Action unitDetailCallback;

	private Func<List<int>> raresCallback;

	/// <summary>
	/// A coroutine held back because the object was inactive; Update starts it once the object runs
	/// again.
	/// </summary>
	private IEnumerator cacheCoroutine;

	private const string cLocalPath = "Sprite/UX/";

	public GameObject tapLabelObject;

	public ExternalData ed => SingleObject<ExternalData>.instance;

	public AudioManager am => SingleObject<AudioManager>.instance;

	public Transform cachedTransform
	{
		get
		{
			if (!_cachedTransform)
			{
				_cachedTransform = base.transform;
			}
			return _cachedTransform;
		}
	}

	/// <summary>
	/// Lazily creates a "child" holder under this transform. Markers, icons and the card open
	/// effect are parented to it, so FirstTap can hide them all by deactivating one object.
	/// </summary>
	public Transform cachedChildTransform
	{
		get
		{
			if (!_cachedChildTransform)
			{
				cachedChildObject = new GameObject("child");
				cachedChildObject.SetActive(true);
				_cachedChildTransform = cachedChildObject.transform;
				_cachedChildTransform.parent = base.transform;
				_cachedChildTransform.localPosition = Vector3.zero;
				_cachedChildTransform.localScale = Vector3.one;
			}
			return _cachedChildTransform;
		}
	}

	public GameObject cachedGameObject
	{
		get
		{
			if (!_cachedGameObject)
			{
				_cachedGameObject = base.gameObject;
			}
			return _cachedGameObject;
		}
	}

	/// <summary>
	/// Finds the UIPanel on layer 12; its startingRenderQueue is the base for the effects' render
	/// queues.
	/// </summary>
	private UIPanel cachedPanel
	{
		get
		{
			if (!_cachedPanel)
			{
				_cachedPanel = UIPanel.Find(cachedTransform, true, cViewlayer);
			}
			return _cachedPanel;
		}
	}

	public DropPivot IsDropPivot()
	{
		return pivot;
	}

	public bool IsListLock()
	{
		return listLock;
	}

	public bool IsFirstExit()
	{
		return firstExit;
	}

	public void SetDropPivot(DropPivot pivot)
	{
		this.pivot = pivot;
	}

	public void SetListLock(bool listLock)
	{
		this.listLock = listLock;
	}

	public void SetFirstExit(bool firstExit)
	{
		this.firstExit = firstExit;
	}

	public void SetSyncDropComplete(bool isSync)
	{
		isSyncDropComplete = isSync;
	}

	public Vector2 GetLastIconPosition()
	{
		return lastIconPosition;
	}

	public DropEffect[] GetDrops()
	{
		return drops;
	}

	public void SetSafePlaySE(bool enabled)
	{
		safePlaySE = enabled;
	}

	public void SetInitializedCallback(Action callback)
	{
		initializedCallback = callback;
	}

	public void SetExitCallback(Action callback)
	{
		exitCallback = callback;
	}

	public void SetRaresCallback(Func<List<int>> callback)
	{
		raresCallback = callback;
	}

	public void SetUnitDetailCallback(Action callback)
	{
		unitDetailCallback = callback;
	}

	/// <summary>
	/// Entry point, and its effect depends on the phase. From Init it starts loading the UX
	/// prefabs. From FirstNext, after the unit detail scene, it either exits or returns to the
	/// list. Any other phase only refreshes input and reactivates the child holder.
	/// </summary>
	public void Initialize()
	{
		if ((bool)tapLabelObject)
		{
			tapLabelObject.SetActive(value: false);
		}
		// FirstTap sets loadCardTexture to null after passing it to ExternalData, so a texture
		// handed over there is not unloaded here.
		if ((bool)loadCardTexture)
		{
			Resources.UnloadAsset(loadCardTexture);
		}
		loadCardTexture = null;
		input = InputManager.getInstance;
		if (!input)
		{
			InputManager.Create();
			input = InputManager.getInstance;
		}
		if ((bool)cachedChildObject)
		{
			cachedChildObject.SetActive(value: true);
		}
		switch (phase)
		{
		case DropPhase.FirstNext:
			// If the caller set firstExit and there was exactly one drop, the rest is skipped: the
			// icons start fading, the tap label shows and exitCallback runs right away.
			if (firstExit && resultLen == 1)
			{
				phase = DropPhase.Init;
				closeFade = true;
				if (SingleObject<CommonManager>.isInstance)
				{
					SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable(false);
				}
				if ((bool)tapLabelObject)
				{
					tapLabelObject.SetActive(value: true);
				}
				if (currentDrop != null)
				{
					currentDrop.firstCardEffect.cachedGameObject.SetActive(value: false);
				}
				if (exitCallback != null)
				{
					exitCallback();
				}
			}
			else
			{
				// Otherwise the full card is hidden and the unit icon is shown; FirstReturn then
				// moves on to Next on the next frame.
				phase = DropPhase.FirstReturn;
				if (currentDrop != null)
				{
					currentDrop.firstCardEffect.cachedGameObject.SetActive(value: false);
					currentDrop.icon.gameObject.SetActive(value: true);
				}
			}
			break;
		default:
			break;
		case DropPhase.Init:
			// The UX controllers already loaded from an earlier run are reused, and only slots
			// still missing are loaded before the layout is rebuilt.
			bool reuse = dropUXs != null;
			if (!reuse)
			{
				dropUXs = new SSController[cDropUxDatas.Length];
				dropUxObjs = new SSController[cDropUxDatas.Length];
			}
			phase = DropPhase.Sync;
			// Slot 0, the card open effect, is always needed. Rarity slots are needed only for
			// first-time drops and for the extra rarities returned by raresCallback.
			for (int num2 = checkLoadList.Length - 1; num2 >= 0; num2--)
			{
				checkLoadList[num2] = false;
			}
			checkLoadList[0] = true;
			foreach (ExternalData.DropResultData dropResultData in ed.dropResultDataList)
			{
				if (dropResultData.isFirst)
				{
					checkLoadList[GetRareDropIndex(dropResultData.unit.rare)] = true;
				}
			}
			if (raresCallback != null)
			{
				foreach (int item in raresCallback())
				{
					checkLoadList[GetRareDropIndex(item)] = true;
				}
			}
			// On reuse, slots that already hold a loaded controller are cleared from the list, so
			// only the missing ones are loaded.
			if (reuse)
			{
				for (int num3 = checkLoadList.Length - 1; num3 >= 0; num3--)
				{
					checkLoadList[num3] &= !dropUXs[num3];
				}
			}
			else
			{
				// On the first run the icons appear half a second after loading. SetUp clamps
				// dropViewTime to at most 0, so if loading took 0.8 s the clock starts at 0
				// instead of 0.3.
				dropViewTime = -0.5f;
			}
			// Index -1 starts the chain at slot 0 without storing anything.
			ReceiveController(-1, dropUXs.Length, null);
			break;
		}
	}

	/// <summary>
	/// Loads the UX slots one at a time. Each call stores the controller for idx, but only if that
	/// slot was requested, so slots that are not reloaded keep their earlier controller. It then
	/// moves to the next slot, either starting an async load whose callback re-enters here, or
	/// recursing at once for a skipped slot. Once past the last slot it calls SetUp.
	/// </summary>
	private void ReceiveController(int idx, int length, SSController controller)
	{
		if (0 <= idx && checkLoadList[idx])
		{
			dropUXs[idx] = controller;
		}
		if (++idx < length)
		{
			KeyValuePair<string, bool> keyValuePair = cDropUxDatas[idx];
			if (checkLoadList[idx])
			{
				if (keyValuePair.Value)
				{
					SafeStartCoroutine(SingleObject<ABRManager>.instance.LoadLanguageUXSpriteCoroutine(keyValuePair.Key, "Drop", delegate(SSController ctrl)
					{
						ReceiveController(idx, length, ctrl);
					}));
				}
				else
				{
					SafeStartCoroutine(SingleObject<ABRManager>.instance.LoadCommonUXSpriteCoroutine(keyValuePair.Key, "Drop", delegate(SSController ctrl)
					{
						ReceiveController(idx, length, ctrl);
					}));
				}
			}
			else
			{
				ReceiveController(idx, length, null);
			}
		}
		else
		{
			SetUp();
		}
	}

	/// <summary>
	/// Unity does not run coroutines on an inactive GameObject, so the routine is stored and Update
	/// starts it later. Only one can be pending, which matches the one-at-a-time load chain.
	/// </summary>
	private void SafeStartCoroutine(IEnumerator routine)
	{
		cacheCoroutine = null;
		if (cachedGameObject.activeInHierarchy)
		{
			StartCoroutine(routine);
		}
		else
		{
			cacheCoroutine = routine;
		}
	}

	/// <summary>
	/// Maps a rarity to a cDropUxDatas slot: 1 or 2 give 1, 3 gives 2, 4 gives 3, 5 to 10 give 4,
	/// and anything else, such as 0 or 11, gives 5.
	/// </summary>
	public int GetRareDropIndex(int rarity)
	{
		switch (rarity)
		{
		case 1:
		case 2:
			return 1;
		case 3:
			return 2;
		case 4:
			return 3;
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
			return 4;
		default:
			return 5;
		}
	}

	/// <summary>
	/// Builds the grid layout. num and num2 are the column and row, num3 the row count and then the
	/// top row offset, and num4 the half-width of a row in slots. With 7 drops, unlocked and
	/// centred: num3 is 2 and then 0.5, and num4 is 2. Icon 0 sits at (-300, 75), icon 5 at (-300,
	/// -75), and lastIconPosition ends at (0, -75).
	/// </summary>
	private void SetUp()
	{
		List<ExternalData.DropResultData> list = null;
		list = ed.dropResultDataList;
		currentIndex = 0;
		resultLen = list.Count;
		closeFadeT = 1f;
		closeFade = false;
		dropViewTime = Mathf.Min(0f, dropViewTime);
		int num = 0;
		int num2 = 0;
		float num3 = 0f;
		float num4 = 0f;
		// Rounds resultLen / 5 up to give the row count; it is 0 when the list is empty.
		while (num3 * 5f < (float)resultLen)
		{
			num3 += 1f;
		}
		// listLock treats every row as five wide, so with 3 drops the icons sit at x = -300, -150
		// and 0 instead of being centred at -150, 0 and 150.
		num4 = (((!listLock) ? Mathf.Min(resultLen, 5) : 5) - 1) * 0.5f;
		switch (pivot)
		{
		case DropPivot.Center:
			num3 = (num3 - 1f) * 0.5f;
			break;
		case DropPivot.Top:
			num3 = 0f;
			break;
		}
		// With no drops the view goes straight to End, and lastIconPosition is the first grid
		// slot.
		if (resultLen == 0)
		{
			lastIconPosition = new Vector2(((float)num - num4) * cIconInterval.x, (num3 - (float)num2) * cIconInterval.y);
			if (initializedCallback != null)
			{
				initializedCallback();
			}
			phase = DropPhase.End;
		}
		else
		{
			if (drops != null)
			{
				DropEffect[] array = drops;
				foreach (DropEffect dropEffect in array)
				{
					dropEffect.Destroy();
				}
			}
			drops = new DropEffect[resultLen];
			iconPrefabObject = icon.gameObject;
			iconTextureObject = iconTexture.gameObject;
			for (int j = 0; j < resultLen; j++)
			{
				ExternalData.DropResultData dropResultData = list[j];
				DropEffect obj = (drops[j] = new DropEffect());
				obj.unit = dropResultData.unit;
				obj.charaData = dropResultData.charaData;
				obj.isNew = dropResultData.isNew;
				obj.isExpress = dropResultData.isExpress;
				obj.rare = dropResultData.unit.rare;
				obj.dropAlpha = 1f;
				obj.iconPoint = new Vector2(((float)num - num4) * cIconInterval.x, (num3 - (float)num2) * cIconInterval.y);
				// A value of -1 means the unit is not a first-time drop; otherwise it is the slot
				// of that unit's first-card effect.
				obj.firstRarity = ((!dropResultData.isFirst) ? (-1) : GetRareDropIndex(dropResultData.unit.rare));
				if (5 <= ++num)
				{
					num = 0;
					num2++;
				}
			}
			lastIconPosition = new Vector2(((float)num - num4) * cIconInterval.x, (num3 - (float)num2) * cIconInterval.y);
			if (initializedCallback != null)
			{
				initializedCallback();
			}
			phase = DropPhase.Wait;
		}
	}

	/// <summary>
	/// True once Initialize has started loading.
	/// </summary>
	public bool IsUpdateStart()
	{
		return phase != DropPhase.Init;
	}

	public bool IsWaitDropComplete()
	{
		return phase == DropPhase.WaitDropComplete;
	}

	public bool IsEnd()
	{
		return phase == DropPhase.End;
	}

	/// <summary>
	/// Called from outside to release the view from WaitDropComplete.
	/// </summary>
	public void StartOpenTap()
	{
		phase = DropPhase.OpenTap;
	}

	/// <summary>
	/// Frees the loaded templates and any card texture still held.
	/// </summary>
	private void OnDestroy()
	{
		if (dropUXs != null)
		{
			for (int num = dropUXs.Length - 1; num >= 0; num--)
			{
				SafeDestroyResource(ref dropUXs[num]);
			}
			dropUXs = null;
		}
		if ((bool)loadCardTexture)
		{
			Resources.UnloadAsset(loadCardTexture);
		}
		loadCardTexture = null;
	}

	private void SafeDestroyResource(ref SSController ctrl)
	{
		if ((bool)ctrl)
		{
			ctrl.Free();
		}
		ctrl = null;
	}

	/// <summary>
	/// Handles string events from a first-card effect. The first line names the event type and is
	/// compared lowercased; the second line is the sound name for "se" events. Events are ignored
	/// while safePlaySE is set.
	/// </summary>
	private void FirstCardEvent(string value)
	{
		if (safePlaySE)
		{
			return;
		}
		string[] array = value.Split('\n', '\r');
		string text = array[0];
		string eventValue = ((1 >= array.Length) ? string.Empty : array[1]);
		string text2 = text.ToLower();
		if (text2 != null && text2 == "se")
		{
			am.SEPlay(eventValue, ed.getSEVolume);
		}
	}

	public void Close()
	{
		if ((bool)tapLabelObject)
		{
			tapLabelObject.SetActive(value: false);
		}
	}

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Starts a coroutine that SafeStartCoroutine held back while the object was inactive.
		if (cacheCoroutine != null)
		{
			StartCoroutine(cacheCoroutine);
			cacheCoroutine = null;
		}
		float deltaTime = Time.deltaTime;
		// Cleared every frame. First sets it on the frame it restarts the first-card animation, so
		// sound events raised before the next Update are dropped.
		safePlaySE = false;
		// The icon alpha is capped at EaseInQuart(closeFadeT) and never raised, so every icon
		// fades out over one second.
		if (closeFade)
		{
			closeFadeT = Mathf.Max(0f, closeFadeT - deltaTime);
			if (drops != null)
			{
				float num = GameUtility.EaseInQuart(closeFadeT);
				foreach (DropEffect dropEffect in drops)
				{
					if (dropEffect.iconWidgets == null)
					{
						continue;
					}
					UIWidget[] iconWidgets = dropEffect.iconWidgets;
					foreach (UIWidget uIWidget in iconWidgets)
					{
						uIWidget.alpha = Mathf.Min(uIWidget.alpha, num);
					}
				}
			}
			if (closeFadeT <= 0f)
			{
				closeFade = false;
			}
		}
		switch (phase)
		{
		case DropPhase.Init:
			break;
		case DropPhase.Sync:
			dropViewTime += Time.deltaTime;
			break;
		// Each icon starts 0.1 s after the one before it, and over 0.5 s it fades in and shrinks
		// from scale 2 towards 1. At dropViewTime 0.25, icons 0, 1 and 2 get progress 0.5, 0.3 and
		// 0.1, and the loop stops at icon 3 because its time is negative. The phase ends once
		// dropViewTime reaches 0.5 + 0.1 × (count − 1).
		case DropPhase.Wait:
		{
			dropViewTime += Time.deltaTime;
			float num2 = dropViewTime;
			bool flag = true;
			for (int k = 0; k < resultLen; k++)
			{
				if (num2 < 0f)
				{
					flag = false;
					break;
				}
				DropEffect dropEffect2 = drops[k];
				float value = Mathf.Clamp01(num2 * 2f);
				if (!dropEffect2.dropIcon)
				{
					dropEffect2.dropIcon = UnityEngine.Object.Instantiate(uiSprite);
					dropEffect2.dropIcon.atlas = commonAtlas;
					dropEffect2.dropIcon.spriteName = GameConfig.dropIconList[dropEffect2.rare];
					dropEffect2.dropIcon.cachedTransform.parent = cachedChildTransform;
					dropEffect2.dropIcon.MakePixelPerfect();
					dropEffect2.dropIcon.cachedTransform.localPosition = dropEffect2.iconPoint;
					dropEffect2.dropIcon.cachedGameObject.SetActive(value: true);
				}
				dropEffect2.dropIcon.alpha = GameUtility.EaseOutQuad(value);
				dropEffect2.dropIcon.cachedTransform.localScale = Vector3.one * (2f - GameUtility.EaseOutBack(value));
				flag &= 0.5f <= num2;
				num2 -= 0.1f;
			}
			if (flag)
			{
				phase = ((!isSyncDropComplete) ? DropPhase.OpenTap : DropPhase.WaitDropComplete);
			}
			break;
		}
		case DropPhase.WaitDropComplete:
			break;
		case DropPhase.OpenTap:
			if (input.isTouch_End())
			{
				phase = DropPhase.Open;
			}
			break;
		// Finishes the previous drop and takes the next one. A first-time unit also gets its
		// rarity's full-card effect, the end label "new", and an async load of its card texture.
		case DropPhase.Open:
			if (currentDrop != null)
			{
				currentDrop.CurrentEnd();
			}
			if (currentIndex < resultLen)
			{
				phase = DropPhase.EmitSync;
				currentDrop = drops[currentIndex++];
				currentDrop.cardEffect = GetDropUxObject(0);
				if (0 <= currentDrop.firstRarity)
				{
					syncLoadTexture = true;
					currentDrop.firstCardEffect = GetDropUxObject(currentDrop.firstRarity);
					currentDrop.cardEffect.cachedSSTRPlayer.endLabel = "new";
					StartCoroutine(SingleObject<ABRManager>.instance.LoadUnitCardTextureCoroutine(currentDrop.unit.cardImageId, delegate(Texture2D texture)
					{
						loadCardTexture = texture;
						syncLoadTexture = false;
					}));
				}
				else
				{
					currentDrop.cardEffect.cachedSSTRPlayer.endLabel = string.Empty;
					syncLoadTexture = false;
				}
			}
			else
			{
				phase = DropPhase.End;
			}
			break;
		// Waits for the card texture, then places the card effect on the marker and builds the
		// unit icon hidden at its grid point. It also keeps the icon's widgets for the close fade
		// and starts the timers read from the card effect's labels.
		case DropPhase.EmitSync:
			if (syncLoadTexture)
			{
				break;
			}
			phase = DropPhase.Emit;
			currentDrop.cardEffect.cachedTransform.localPosition = currentDrop.dropIcon.cachedTransform.localPosition;
			// The card open effect draws 500 queues above the panel and the first-card effect 200
			// above it.
			currentDrop.cardEffect.SetRenderQueue(cachedPanel.startingRenderQueue + 500);
			currentDrop.cardEffect.cachedGameObject.SetActive(value: true);
			currentDrop.icon = ResourceManager.CreateObject<UnitIconBase>(iconPrefabObject, cachedChildTransform);
			currentDrop.icon.iconTexture = ResourceManager.CreateObject<UITexture>(iconTextureObject, currentDrop.icon.transform);
			currentDrop.icon.useAbilityUp = currentDrop.isExpress;
			currentDrop.icon.EditUnitData(currentDrop.charaData);
			currentDrop.icon.transform.localScale = Vector3.one;
			currentDrop.icon.gameObject.SetActive(value: false);
			currentDrop.iconWidgets = currentDrop.icon.GetComponentsInChildren<UIWidget>(includeInactive: true);
			currentDrop.icon.newIcon.enabled = currentDrop.isNew;
			currentDrop.icon.transform.localPosition = currentDrop.iconPoint;
			currentIcon = currentDrop.icon.gameObject;
			fadeDropWaitT = fadeOutTime;
			iconEmitT = iconTime;
			if ((bool)currentDrop.firstCardEffect)
			{
				SingleObject<SystemTextManager>.instance.SetDisable();
				// Puts the unit's card image into texture slot 1, sets the card at the world
				// origin and plays it once up to its "loop" label.
				currentDrop.firstCardEffect.SetTexture(1, loadCardTexture);
				currentDrop.firstCardEffect.SetTextureScale(1, MixUXcontroller.GetCardTextureScale(loadCardTexture));
				currentDrop.firstCardEffect.SetRenderQueue(cachedPanel.startingRenderQueue + 200);
				currentDrop.firstCardEffect.cachedTransform.position = Vector3.zero;
				currentDrop.firstCardEffect.cachedGameObject.SetActive(value: true);
				SSTRPlayer cachedSSTRPlayer2 = currentDrop.firstCardEffect.cachedSSTRPlayer;
				cachedSSTRPlayer2.startLabel = string.Empty;
				cachedSSTRPlayer2.endLabel = "loop";
				cachedSSTRPlayer2.Play(null, 1);
			}
			am.SEPlay("SE_88_char_open", ed.getSEVolume);
			currentDrop.cardEffect.cachedSSTRPlayer.Play(null, 1);
			break;
		// After fadeOutTime the marker fades at 3.33 per second. After iconTime the unit icon
		// appears, but only for drops that are not first-time units.
		case DropPhase.Emit:
		{
			if (0f < fadeDropWaitT)
			{
				fadeDropWaitT = Mathf.Max(fadeDropWaitT - deltaTime, 0f);
			}
			else
			{
				currentDrop.dropIcon.alpha = (currentDrop.dropAlpha = Mathf.Clamp01(currentDrop.dropAlpha - deltaTime * 3.3333333f));
			}
			if (0f < iconEmitT)
			{
				iconEmitT = Mathf.Max(iconEmitT - deltaTime, 0f);
			}
			else if (!currentIcon.activeSelf && !currentDrop.firstCardEffect)
			{
				currentIcon.SetActive(value: true);
			}
			// Keeps the full card at the world origin and divides out this object's own scale; a
			// parent scale of 0.5 gives the card 2.
			if ((bool)currentDrop.firstCardEffect)
			{
				currentDrop.firstCardEffect.cachedTransform.position = Vector3.zero;
				Vector3 localScale = cachedTransform.localScale;
				localScale.x = 1f / localScale.x;
				localScale.y = 1f / localScale.y;
				currentDrop.firstCardEffect.cachedTransform.localScale = localScale;
			}
			// A tap is latched in skip. A normal drop ends on a tap or when its animation stops; a
			// first-time drop ends only when its animation stops.
			skip |= input.isTouch_End();
			if (!(currentDrop.cardEffect.cachedSSTRPlayer.stop || (!currentDrop.firstCardEffect && skip)))
			{
				break;
			}
			currentDrop.cardEffect.cachedGameObject.SetActive(value: false);
			currentDrop.dropIcon.cachedGameObject.SetActive(value: false);
			currentIcon.SetActive(!currentDrop.firstCardEffect);
			// Before the full card shows, every CommonManager layer except SystemLayer is hidden.
			if ((bool)currentDrop.firstCardEffect)
			{
				am.SEPlay("JG_1_feature_chara", ed.getSEVolume);
				phase = DropPhase.First;
				skip = false;
				if (SingleObject<CommonManager>.isInstance)
				{
					CommonManager instance = SingleObject<CommonManager>.instance;
					instance.LastLayer.SetActive(value: false);
					instance.CommonLayer.SetActive(value: false);
					instance.StoryLayer.SetActive(value: false);
					instance.SystemLayer.SetActive(value: true);
				}
			}
			else
			{
				phase = DropPhase.Next;
			}
			break;
		}
		// When the intro reaches its end, plays from "loop" to "result" and starts a 0.5 s delay
		// before a tap can open the detail view.
		case DropPhase.First:
			if (currentDrop.firstCardEffect.cachedSSTRPlayer.stop)
			{
				SSTRPlayer cachedSSTRPlayer = currentDrop.firstCardEffect.cachedSSTRPlayer;
				cachedSSTRPlayer.startLabel = "loop";
				cachedSSTRPlayer.endLabel = "result";
				cachedSSTRPlayer.Play(null, 0);
				safePlaySE = true;
				skip = false;
				phase = DropPhase.FirstTap;
				openViewTime = 0.5f;
			}
			break;
		// Passes the card texture and unit data to ExternalData, hides the child holder and loads
		// the unit detail scene. The sequence then waits in FirstNext for Initialize.
		case DropPhase.FirstTap:
			openViewTime = Mathf.Max(0f, openViewTime - Time.deltaTime);
			if (!(0f < openViewTime) && input.isTouch_End())
			{
				ed.SetSelectCharaTexture(loadCardTexture);
				if (currentDrop.icon.charaData != null)
				{
					ed.SetSelectCharaData(currentDrop.icon.charaData, currentDrop.isExpress);
				}
				else
				{
					ed.SetSelectCharaData(currentDrop.icon.id, currentDrop.isExpress);
				}
				if (unitDetailCallback != null)
				{
					unitDetailCallback();
				}
				if ((bool)cachedChildObject)
				{
					cachedChildObject.SetActive(value: false);
				}
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status_GetFirst);
				loadCardTexture = null;
				phase = DropPhase.FirstNext;
				skip = false;
				if (SingleObject<CommonManager>.isInstance)
				{
					CommonManager instance2 = SingleObject<CommonManager>.instance;
					instance2.LastLayer.SetActive(value: false);
					instance2.CommonLayer.SetActive(value: true);
					instance2.StoryLayer.SetActive(value: true);
					instance2.SystemLayer.SetActive(value: true);
				}
			}
			break;
		case DropPhase.FirstReturn:
			phase = DropPhase.Next;
			currentIcon.SetActive(value: true);
			break;
		case DropPhase.Next:
			phase = DropPhase.Open;
			break;
		// A tap ends the view. The phase returns to Init and the fade starts only when an
		// exitCallback is set; otherwise the view stays in End. The tap label is shown every frame
		// in this phase.
		case DropPhase.End:
			if (input.isTouch_End())
			{
				if (SingleObject<CommonManager>.isInstance)
				{
					SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable(false);
				}
				if (exitCallback != null)
				{
					exitCallback();
					phase = DropPhase.Init;
					closeFade = true;
				}
			}
			if ((bool)tapLabelObject)
			{
				tapLabelObject.SetActive(value: true);
			}
			break;
		}
	}

	/// <summary>
	/// Creates each slot's instance the first time it is asked for and returns the cached one after
	/// that. Slot 0 goes under the child holder and records its "fadeout" and "icon" label times.
	/// Other slots go directly under this transform, so hiding the child holder in FirstTap leaves
	/// the full card visible, and their string events go to FirstCardEvent.
	/// </summary>
	public SSController GetDropUxObject(int index)
	{
		if (index == 0)
		{
			if ((bool)dropUxObjs[0])
			{
				return dropUxObjs[0];
			}
			SSController sSController = (dropUxObjs[0] = UnityEngine.Object.Instantiate(dropUXs[0]));
			sSController.cachedTransform.parent = cachedChildTransform;
			sSController.cachedTransform.localScale = Vector3.one;
			sSController.SetLayer(12);
			SSTRData animeData = sSController.cachedSSTRPlayer.animeData;
			SSTRData.LabelData[] labels = animeData.labels;
			for (int i = 0; i < labels.Length; i++)
			{
				SSTRData.LabelData labelData = labels[i];
				switch (labelData.label)
				{
				case "fadeout":
					fadeOutTime = labelData.time;
					break;
				case "icon":
					iconTime = labelData.time;
					break;
				}
			}
			return sSController;
		}
		if ((bool)dropUxObjs[index])
		{
			return dropUxObjs[index];
		}
		SSController sSController2;
		if (!(sSController2 = (dropUxObjs[index] = UnityEngine.Object.Instantiate(dropUXs[index]))))
		{
			return null;
		}
		sSController2.cachedTransform.parent = cachedTransform;
		sSController2.cachedTransform.localScale = Vector3.one;
		sSController2.SetLayer(12);
		sSController2.OnStringEvent = FirstCardEvent;
		return sSController2;
	}
}
