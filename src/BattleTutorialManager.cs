/*
 * Runs the scripted tutorial inside a battle. At startup it decides whether this battle is a
 * tutorial and loads a queue of BattleTutorialEvent steps. It advances through them when battle
 * code reports a matching CheckPoint or the player touches. The current step gates player input
 * through isCtrlMask and isAttackCheck, and its settings drive the navigator message window and
 * the focus and cursor objects built under the battle UI panels. The steps share state through
 * currentEvent, nextEvent and the eventStart and naviStart flags, which Update polls each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using GameBattle;

//----------------------------------------------------------------------
// チュートリアル戦闘用
public class BattleTutorialManager : SingleObject<BattleTutorialManager>
{
	//----------------------------------------------------------------------
	public enum CheckPoint
	{
		None,					// 特になし
		Event,					// 次のイベントへ条件
		TurnChangeStart,		// 複合敵ターン開始
		TurnChangeEnd,			// 複合敵ターン終了
		ActionEnd,				// 戦闘終了
		EnemyWaveEnd,			// 敵ウェーブ完了(ボス版を除く)
		EnemyWaveBossEnd,		// 敵ウェーブ完了(ボス版)
		EnemyActionEnd,			// 敵の攻撃終了
		MissionClear,			// ミッション達成チェック
		NextFloorStart,			// 次のフロアの演出開始
		ChangeSkill,			// スキルを変更した
		ChangeBuddy,			// 相棒を変更した
		
	}

	//----------------------------------------------------------------------
	[Serializable]
	public class Navi : GameUtility.CloneObject<Navi>
	{
		/// <summary>
		/// Shared teacher navigator, created on the first call to TutorialTeacher and reused by
		/// every later call.
		/// </summary>
		static Navi gTeacher = null;

		public string image     = String.Empty;
		public string nameLangId   = String.Empty;

		/// <summary>
		/// Returns the same lazily built instance each time, so all events made with the short
		/// constructors refer to one object and a change to its fields reaches all of them.
		/// </summary>
		public static Navi TutorialTeacher()
		{
			if( BattleTutorialManager.Navi.gTeacher == null ) 
			{
				BattleTutorialManager.Navi.gTeacher = new Navi();
				BattleTutorialManager.Navi.gTeacher.image       = "img_tchr_001";
				BattleTutorialManager.Navi.gTeacher.nameLangId  = "ch_name_0004";
			}

			return BattleTutorialManager.Navi.gTeacher;
		}
	}

	//----------------------------------------------------------------------
	public class BattleTutorialEvent
	{
		/// <summary>
		/// Short form: the teacher is the navigator, the message is shown on the right and there is
		/// no control message.
		/// </summary>
		public BattleTutorialEvent(CheckPoint check, int target, GameUtility.LngString help, string naviLangID, float naviPointY,
		                           FocusType focus, CursorType cursor, ControlMask mask)
			: this(check, target, help, Navi.TutorialTeacher(), true, naviLangID, naviPointY, focus, cursor, mask, null)
		{
		}

		/// <summary>
		/// Same as above, plus the message that isAttackCheck shows when it rejects an attack.
		/// </summary>
		public BattleTutorialEvent(CheckPoint check, int target, GameUtility.LngString help, string naviLangID, float naviPointY,
		                           FocusType focus, CursorType cursor, ControlMask mask, string controlNaviLangID)
			: this(check, target, help, Navi.TutorialTeacher(), true, naviLangID, naviPointY, focus, cursor, mask, controlNaviLangID)
		{
		}

		/// <summary>
		/// Full form; the setters are private and only this constructor assigns them, so a queued
		/// event keeps these values.
		/// </summary>
		public BattleTutorialEvent(CheckPoint check, 
		                           int target,
		                           GameUtility.LngString help,
		                           Navi    navi,
		                           Boolean isNaviRight,
		                           string  naviLangID,
		                           float   naviPointY,
		                           FocusType    focus,
		                           CursorType   cursor,
		                           ControlMask  mask,
		                           string  controlNaviLangID)
		{
			this.check           = check;
			this.mask            = mask;
			this.target          = target;
			this.help            = help;
			this.navi            = navi;
			this.isNaviRight     = isNaviRight;
			this.naviLangID      = naviLangID;
			this.naviPointY      = naviPointY;
			this.cursor          = cursor;
			this.focus           = focus;
			this.controlNaviLangID = controlNaviLangID;
		}

		public CheckPoint check { get; private set; }
		public ControlMask mask { get; private set; }
		public int target { get; private set; }
		public GameUtility.LngString help { get; private set; }
		public Navi navi { get; private set; }
		public Boolean isNaviRight { get; private set; }
		public string naviLangID { get; private set; }
		public float naviPointY { get; private set; }
		public FocusType focus { get; private set; }
		public CursorType cursor { get; private set; }
		public string controlNaviLangID { get; private set; }
	}

	//----------------------------------------------------------------------
	public enum ControlMask
	{
		/// <summary>
		/// No bits set, so while the current event has this mask isCtrlMask returns false for any
		/// flag queried.
		/// </summary>
		Stop      = 0,
		FieldTouch= 0x00001,
		CharaView = 0x00002,
		BuddyChange=0x00004,
		SkillChange=0x0008,
		Attack     =0x0010,
		FieldSkill =0x0020,
		FieldAttr =0x0040,	//属性相性攻撃
		ChakraMax =0x0080,
		//---
		FieldAttack = FieldTouch|Attack,
		/// <summary>
		/// Composite masks are matched bit by bit: Free is 0x1D, so a FieldSkill query (0x20)
		/// against it gives 0 and is refused.
		/// </summary>
		Free = FieldTouch|BuddyChange|SkillChange|Attack,
		FreeExceptBuddy = FieldTouch|SkillChange|Attack,
		// 目標への攻撃操作(FieldAttackと同じ許可)
		ExAttack20 = FieldAttack,
		FriendAttack = FieldAttack,
	}

	/// <summary>
	/// Keep tells StartCurrentEvent to leave the existing cursor; any other value makes it remove
	/// the cursor first.
	/// </summary>
	public enum CursorType
	{
		None = 0,
		Keep,
		ToTarget,
		ToFriend,
		ToSkill,
		IconTouch,
		IconSlide,
	}

	/// <summary>
	/// Keep leaves the existing focus objects in place; any other value makes StartCurrentEvent
	/// destroy them.
	/// </summary>
	public enum FocusType
	{
		None = 0,
		Keep,
		Target,
		HpBar,
		CurrentIcon,
		IconAttribute,
		Attribute,
	}

	private const int kTutorialSpriteDepth = 60;  // チュートリアルのspriteは最前面で表示する


	//----------------------------------------------------------------------

	Transform _cachedTransform;
	GameObject _cachedGameObject;

	//----------------------------------------------------------------------
	public Transform cachedTransform {
		get {
			if( _cachedTransform == null )
				_cachedTransform = this.transform;
			
			return _cachedTransform;
		}
	}

	//----------------------------------------------------------------------
	public GameObject cachedGameObject {
		get {
			
			if( _cachedGameObject == null )
				_cachedGameObject = this.gameObject;
			
			return _cachedGameObject;
		}
	}

	//----------------------------------------------------------------------
	UIAtlas _cachedCommonAtlas;
	/// <summary>
	/// Like the properties above, these lookups run once on first access and the result is kept for
	/// later calls.
	/// </summary>
	private UIAtlas cachedCommonAtlas {
		get { 
			if( _cachedCommonAtlas == null )
				_cachedCommonAtlas = GameManager.instance.container.commonAtlasPrefab;
			
			return _cachedCommonAtlas;
		}
	}
	//----------------------------------------------------------------------
	InputManager _cachedInput;
	private InputManager cachedInput {
		get {
			if( _cachedInput == null )
				_cachedInput = InputManager.getInstance;
			
			return _cachedInput;
		}
	}

	// ゼロ補正パネル
	Transform _zoomRoot;
	/// <summary>
	/// Parent for focus and cursor objects placed at map positions, such as characters and HP bars.
	/// </summary>
	private Transform zoomRoot {
		get {
			if( _zoomRoot == null )
				_zoomRoot = GameManager.instance.container.panel.cachedTransform ;
			
			return _zoomRoot;
		}
	}

	// 補正なしパネル
	Transform _noZoomRoot;

	/// <summary>
	/// Parent for focus objects placed from scaled icon positions.
	/// </summary>
	private Transform noZoomRoot {
		get {
			if( _noZoomRoot == null )
				_noZoomRoot = GameManager.instance.container.unitPanel.cachedTransform;
			
			return _noZoomRoot;
		}
	}

	// 説明トップパネル
	Transform _tutorialRoot;
	/// <summary>
	/// Parent for the icon slide and icon touch cursors.
	/// </summary>
	private Transform tutorialRoot {
		get {
			if( _tutorialRoot == null )
				_tutorialRoot = GameManager.instance.container.tutorialTopPanel.cachedTransform;

			return _tutorialRoot;
		}
	}

	//----------------------------------------------------------------------
	public TutorialManager tm { get { return TutorialManager.instance; } }
	public ExternalData    ed { get { return ExternalData   .instance; } }

	/// <summary>
	/// Fixed in Awake; when false, isCtrlMask and isAttackCheck return true, ViewClose does nothing
	/// and Start loads no events.
	/// </summary>
	public Boolean isTutorial { get; private set; }

	bool		eventStart = false;  					// チュートリアルのイベント開始
	bool   		naviStart = false;
	/// <summary>
	/// Frames left before a touch may close the control message; decremented every frame while
	/// naviStart is set.
	/// </summary>
	int			naviNextWait = 0;
	List<GameObject> focusList = new List<GameObject>();
	GameObject	cursorObj = null;

	/// <summary>
	/// Filled in Start; eventCount holds how many steps remain to dequeue, so Dequeue is never
	/// called on an empty queue.
	/// </summary>
	Queue<BattleTutorialManager.BattleTutorialEvent> tutorialEvents = null;
	int eventCount = 0;
	/// <summary>
	/// currentEvent is the step being shown; nextEvent is the step whose check is awaited.
	/// </summary>
	BattleTutorialManager.BattleTutorialEvent currentEvent = null;
	BattleTutorialManager.BattleTutorialEvent nextEvent = null;
	/// <summary>
	/// Set by EventQueue when the step just started is an Event step and the next one is not, so
	/// Update ends the wait without a touch.
	/// </summary>
	Boolean autoNext = false;	// 足りない時は自動で進む

	//----------------------------------------------------------------------
	void Awake()
	{
		// Tutorial play counts only in normal battle mode; the in-app first battle is added below
		// whatever the mode.
		isTutorial = ed.isNowTutorialPlay && (ed.battleMode == GameConfig.BattleMode.Normal);

		//---
		// アプリ内課金の最初の戦闘も対象
		isTutorial |= ed.IsInAppFirstBattle;
	}
	//----------------------------------------------------------------------
	void Start()
	{
		if( !isTutorial )
			return;

		// 戦闘開始イベント

		switch( ed.getPlayerTutorialProgress ) 
		{
		// Only progress 0 and 2 have scripted battles; any other value leaves the queue null.
		case 0:
			tutorialEvents = new Queue<BattleTutorialManager.BattleTutorialEvent>(BattleTutorialContents.GetTutorial0());
			break;
		case 2:
			tutorialEvents = new Queue<BattleTutorialManager.BattleTutorialEvent>(BattleTutorialContents.GetTutorial1());
			break;
		}

		// アプリ内課金イベント
		if( ed.IsInAppFirstBattle ) 
		{
			// Replaces any tutorial queue chosen above.
			tutorialEvents = new Queue<BattleTutorialManager.BattleTutorialEvent>(InAppBattleDataAsset.GetResourcesEvent());
		}

		if( tutorialEvents == null )
			return;

		eventCount = tutorialEvents.Count;

		// Primes nextEvent with the first step while currentEvent stays null, so the input gates
		// stay open until the first checkpoint passes.
		this.EventQueue();
	}

	//----------------------------------------------------------------------
	public Boolean isTutorialUpdate() 
	{
		// True while a step waits for its touch or a control message is shown.
		return this.eventStart || this.naviStart;
	}

	//----------------------------------------------------------------------
	void Update()
	{
		// With no next step nothing can be awaited, so the touch wait ends.
		if( this.nextEvent == null )
			this.eventStart = false;	// 次が無ければ終了

		//---
		if( this.eventStart ) 
		{
			// A touch, or autoNext, ends the wait: an Event next step starts at once, otherwise
			// eventStart is cleared so CheckPointPass can accept the next checkpoint.
			if( this.cachedInput.isTouch_Touch() || this.autoNext ) 
			{
				// イベント条件になった
				if( this.nextEvent.check == BattleTutorialManager.CheckPoint.Event ) 
				{
					StartCurrentEvent();
					return;
				} 
				else 
				{
					// タッチし終わるまで待っていただけだったので解除
					this.eventStart = false;
				}
			}
		}

		//---
		if( this.naviStart )
		{
			// Post-decrement: with naviNextWait 1 the first frame compares 1 and fails and the
			// next compares 0 and passes, so a touch counts from the second frame on. The
			// decrement runs before the touch test, every frame.
			if( this.naviNextWait -- <= 0 &&  this.cachedInput.isTouch_Touch() ) 
			{
				this.RemoveNavi();
				this.naviStart = false;
			}
		}
	}

	//----------------------------------------------------------------------
	void TransIdentity(Transform trans, float x, float y, Transform parent)
	{
		// Reparents the object, places it at x, y in the parent's local space and resets its scale
		// to one.
		trans.parent = parent;
		trans.localPosition = new Vector3(x, y, -100.0f);		// Zはモデルより前面
		trans.localScale = Vector3.one;
	}
		
	//---------------------------------------------------------------------------
	public void CheckPointPass(CheckPoint check)
	{
	 	// Ignored when no step is left, while a step still waits for its touch, or when the check
	 	// is not the one the next step waits for.
	 	if( this.nextEvent == null )
			return;

		if( this.eventStart )
			return;

		if( this.nextEvent.check != check )
			return;

		// 次のイベントを開始
		this.eventStart = true;

		this.StartCurrentEvent();
	}

	//----------------------------------------------------------------------
	void StartCurrentEvent()
	{
		// Moves nextEvent into currentEvent and dequeues the step after it, before any display is
		// built.
		this.EventQueue();

		// An empty naviLangID or a missing navigator closes the message pages instead.
		this.SetNavi( this.currentEvent, this.currentEvent.naviLangID);

		if( this.currentEvent.focus != FocusType.Keep )
			FocusClear();
		
		if( this.currentEvent.cursor != CursorType.Keep ) 
			RemoveCursor();

		// GameManagerに通知(おしゃべり表示したり、チュートリアル画面を裏で開いたり)
		GameManager.instance.TutorialOpen( this.currentEvent );
	}

	//----------------------------------------------------------------------
	void EventQueue()
	{
		this.currentEvent = this.nextEvent;
		this.nextEvent    = null;
		this.autoNext     = false;

		// Compared, then reduced: with 3 queued steps Dequeue runs on the first three calls, and
		// later calls leave nextEvent null.
		if( 0 < this.eventCount-- ) 
		{
			this.nextEvent = this.tutorialEvents.Dequeue();
			if( this.currentEvent != null ) 
			{
				// autoNext is true only when the step just started is an Event step and the
				// following one is not.
				this.autoNext = (this.currentEvent.check == BattleTutorialManager.CheckPoint.Event
				                 && ! (this.nextEvent.check == BattleTutorialManager.CheckPoint.Event));
			}
		}
	}

	//---------------------------------------------------------------------------
	public bool isCtrlMask(ControlMask mask)
	{
		// Outside a tutorial, or before the first step starts, every control is allowed.
		if( ! this.isTutorial )
			return true;

		if( this.currentEvent == null )
			return true;

		// Passes when any queried bit is in the event mask: mask FieldAttack (0x11) with query
		// Attack (0x10) gives true, with BuddyChange (0x04) false.
		return (this.currentEvent.mask & mask) != 0;
	}

	//---------------------------------------------------------------------------
	public bool isAttackCheck(CharacterUnit unit, List<CharacterUnit> list)
	{
		if( ! this.isTutorial )
			return true;

		if( this.currentEvent == null )
			return true;

		// Each flag in the event mask adds one condition; once check is false the later conditions
		// are skipped.
		Boolean check = true;

		//---
		if( check && (this.currentEvent.mask & ControlMask.FieldSkill) != 0 ) 
		{
			// The unit must have at least one entry in fieldEnumerator.
			Boolean enabled = unit.fieldEnumerator.Any();
			check &= enabled;
		}

		//---
		if( check && (this.currentEvent.mask & ControlMask.FieldAttr) != 0 ) 
		{
			Boolean enabled = false;
			float? rate = null;
			
			foreach(CharacterUnit target in list) 
			{
				// A target counts only when AttributeConflict returns a value above 1; a null rate
				// is skipped.
				rate = GameUtility.AttributeConflict(unit.attribute, target.attribute, 1f, false);

				if( ! rate.HasValue )
					continue;
				
				if( ! (rate > 1.0f) )
					continue;
				
				// 属性相性あり
				enabled = true;
				break;
			}

			check &= enabled;
		}

		//---
		if( check && (this.currentEvent.mask & ControlMask.Attack) != 0 )
		{
			// target is a minimum count of units in list: target 2 passes with 2 or more.
			check &= this.currentEvent.target <= list.Count;
		}

		//---
		if( check )
			return true;

		//---
		if( !string.IsNullOrEmpty(this.currentEvent.controlNaviLangID) && this.currentEvent.navi != null)
		{
			// On rejection the event's control message is shown, if it has one and a navigator,
			// and naviStart lets a later touch close it.
			SetNavi(this.currentEvent, this.currentEvent.controlNaviLangID);
			this.naviStart = true;
			this.naviNextWait = 1;	// 1フレーム待つ
		}
		//---
		return false;
	}

	//---------------------------------------------------------------------------
	void SetNavi(BattleTutorialEvent eventData, string naviLangID)
	{
		// Either value missing closes both message pages.
		if( string.IsNullOrEmpty( naviLangID ) || eventData.navi == null ) 
		{
			RemoveNavi();
			return;
		}

		// チュートリアル単独ナビデータ生成
		var navi = new TutorialData();
		navi.navigateLangId = naviLangID;
		navi.navigateImage  = eventData.navi.image;
		navi.naviNameLangId = eventData.navi.nameLangId;

		// isNaviRight picks which page opens; naviPointY sets that window's vertical position.
		if( eventData.isNaviRight ) 
		{
			tm.tpm.pageNaviCharaMessageRight.Open();
			tm.tpm.dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3( 0, eventData.naviPointY );
			tm.tpm.dataTutorialCommon.naviMessageWindowRight.SetNaviMessage(tm, navi);
		} 
		else 
		{
			tm.tpm.pageNaviCharaMessageLeft.Open();
			tm.tpm.dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3( 0, eventData.naviPointY );
			tm.tpm.dataTutorialCommon.naviMessageWindowLeft.SetNaviMessage(tm, navi);
		}
	}

	//----------------------------------------------------------------------
	void RemoveNavi()
	{
		// Each page is checked for null, so this can be called before the pages exist.
		if( this.tm.tpm != null ) 
		{
			if( this.tm.tpm.pageNaviCharaMessageRight != null )
				this.tm.tpm.pageNaviCharaMessageRight.Close();

			if( this.tm.tpm.pageNaviCharaMessageLeft != null )
				this.tm.tpm.pageNaviCharaMessageLeft.Close();
		}
	}

	//----------------------------------------------------------------------
	public void ViewClose()
	{
		// Clears navigator, focus and cursor together; does nothing outside a tutorial.
		if( ! this.isTutorial )
			return;
		
		this.RemoveNavi();
		this.FocusClear();
		this.RemoveCursor();
	}

	//----------------------------------------------------------------------
	void AddFocus(float x, float y, float w, float h, Transform parent)
	{
		// Focus objects go on the app top layer and are tracked in focusList so FocusClear can
		// destroy them.
		GameObject obj = new GameObject("Focus");
		obj.layer = (int)GameConfig.ObjectLayer.AppTopLayer;
		this.TransIdentity(obj.transform, x, y, parent);
		TutorialFocus focus = obj.AddComponent<TutorialFocus>();
		focus.SetFocus(new Rect(0,0,w,h), this.cachedCommonAtlas, 35f);

		// 表示順序を調整
		{
			UISprite sp = focus.GetComponent<UISprite>();
			if( sp != null )
				sp.depth = kTutorialSpriteDepth;
		}

		this.focusList.Add(obj);
	}

	//----------------------------------------------------------------------
	void FocusClear()
	{
		// Entries already destroyed elsewhere compare equal to null and are skipped; the list is
		// emptied afterwards.
		foreach(GameObject obj in this.focusList)
		{
			if( obj != null )
				GameObject.Destroy( obj );
		}
		this.focusList.Clear();
	}

	//----------------------------------------------------------------------
	public void AddCharaFocus(CharacterUnit target) 
	{
		// Placed under the zoom-corrected panel at the unit's tutorial centre with FlipY applied.
		Vector2 pos = target.mapTutorialCenterPosition.FlipY();
		this.AddFocus(pos.x,pos.y, 150f, 230f, this.zoomRoot);
	}
	//----------------------------------------------------------------------
	public void AddHPBarFocus(CharacterUnit target) 
	{
		Vector3 pos = target.mapPosition.FlipY();
		pos += GameUtility.cHpBarViewOffset;
		this.AddFocus(pos.x,pos.y, 150f, 20f, this.zoomRoot);
	}

	//----------------------------------------------------------------------
	public void AddIconFocus(GameManager.BuddyUnit buddy) 
	{
		// The transform position is scaled by half the virtual screen height: a height of 960
		// gives a factor of 480, so x 0.5 becomes 240. The 250 by 230 box is then moved 20 left
		// and 20 down.
		Vector2 pos = ((Vector2)buddy.frame.cachedTransform.position) * (SystemConfig.virtualScreenHeight*0.5f);
		this.AddFocus(pos.x-20f, pos.y-20f, 250f, 230f, this.noZoomRoot);
	}

	//----------------------------------------------------------------------
	public void AddIconAttributeFocus(GameManager.BuddyUnit buddy) 
	{
		// attrPosition is scaled the same way and gets a 50 by 50 box.
		Vector2 pos = buddy.frame.attrPosition * (SystemConfig.virtualScreenHeight*0.5f);
		this.AddFocus(pos.x, pos.y, 50f, 50f, this.noZoomRoot);
	}

	//----------------------------------------------------------------------
	public void AddAttributeFocus(GameObject iconRoot)
	{
		Vector2 pos = ((Vector2)iconRoot.transform.position) * (SystemConfig.virtualScreenHeight*0.5f);
		// Offsets put the 136 by 85 box 63 right and 42 down from the scaled icon root position.
		this.AddFocus(pos.x+63f, pos.y-42f, 136f, 85f, this.noZoomRoot);
	}

	//----------------------------------------------------------------------
	void SetCursor(Vector2 from , Vector2 to, Transform parent)
	{
		// Only one cursor exists at a time; the old one is destroyed first.
		this.RemoveCursor();
		
		this.cursorObj = new GameObject("Cursor");
		this.TransIdentity(this.cursorObj.transform, 0f, 0f, parent);
		TutorialCursor cur = this.cursorObj.AddComponent<TutorialCursor>();
		cur.SetCursor(from, to, this.cachedCommonAtlas);
		
		UISprite sp = cur.GetComponent<UISprite>();
		if( sp != null )
			sp.depth = kTutorialSpriteDepth;
	}

	//----------------------------------------------------------------------
	void RemoveCursor()
	{
		if( this.cursorObj == null )
			return;

		GameObject.Destroy(this.cursorObj);
		this.cursorObj = null;
	}

	//----------------------------------------------------------------------
	public void SetCursorTarget(CharacterUnit use, CharacterUnit target)
	{
		// Runs from the acting unit to the target, both FlipY map positions under the zoom panel.
		SetCursor(use.mapPosition.FlipY(), target.mapPosition.FlipY(), this.zoomRoot);
	}

	/// <summary>
	/// The end point is used as given, without FlipY.
	/// </summary>
	public void SetCursorTarget(CharacterUnit use, Vector2 pos)
	{
		SetCursor(use.mapPosition.FlipY(), pos, this.zoomRoot);
	}

	public void SetCursorIconSlide(GameManager.BuddyUnit buddy)
	{
		// Starts 40 right and 65 down from the scaled icon position and slides 80 left and 80 down
		// from there.
		Vector2 pos = ((Vector2)buddy.frame.cachedTransform.position) * (SystemConfig.virtualScreenHeight*0.5f);
		pos.x +=  40f;
		pos.y += -65f;
		SetCursor(pos, pos + new Vector2(-80f, -80f), this.tutorialRoot);
	}

	public void SetCursorIconTouch(GameManager.BuddyUnit buddy)
	{
		Vector2 pos = ((Vector2)buddy.frame.cachedTransform.position) * (SystemConfig.virtualScreenHeight*0.5f);
		pos.x +=  40f;
		pos.y += -65f;
		// Start and end are the same point, so the cursor has no travel.
		SetCursor(pos, pos, this.tutorialRoot);
	}
}
