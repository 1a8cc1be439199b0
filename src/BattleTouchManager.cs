/*
 * Turns battle touches into a selection and drag of the current buddy's front unit, and draws the
 * attack preview that results. Each frame TouchUpdate runs Update_Control, which reads the touch
 * action, picks or moves the selected unit and reruns the target search in FirstSelectUpdate. It
 * then runs Update_View, which redraws the move line, range circles, blow arrows, chain links and
 * cursors from that search, and finally SelectUnitFieldArrow for field-skill arrows and labels.
 * Cursors and labels come from pools bracketed by Begin/End each frame. The setters and Initialize
 * must run first, since input, marker, bfSpot, the decks and gimmicks are read without null
 * checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using GameGimmick = Gimmick;
using G = GameBattle.GameUtility;

public class BattleTouchManager : RoutineManagerBase {
	/// <summary>
	/// Written to marker.polyStartY by Reset.
	/// </summary>
	private const float cPolyLineStartOffsetY = 60f;
	/// <summary>
	/// Passed as bfSpot.spot whenever the front unit has an active restrict-area buff.
	/// </summary>
	private const float cSpotWidth = 20f;
	
	/// <summary>
	/// Fade driver for the front unit's range block: lerp goes back to 0 when the front's paramInfo
	/// changes or it becomes bound, and time is set to 1 each idle frame.
	/// </summary>
	private G.CLerp blockT = 0.4f;
	/// <summary>
	/// Same as blockT but for a non-buddy selected unit's circle; lerp goes back to 0 whenever
	/// nothing is selected.
	/// </summary>
	private G.CLerp subBlockT = 0.3f;
	
	/// <summary>
	/// Map position the dragged unit would move to; it is the only value sent by GetSendInfo.
	/// </summary>
	private Vector2 selectPos = Vector2.zero;
	/// <summary>
	/// Search centre written by GetSearchPointRot; it can differ from selectPos.
	/// </summary>
	private Vector2 searchPos = Vector2.zero;
	/// <summary>
	/// Touch point relative to the screen centre after SafeFollowConvertToPoint; adding halfMap
	/// puts it in the space of TouchArea.
	/// </summary>
	private Vector2 touchViewPos = Vector2.zero;
	private Vector2 halfScreen = Vector2.zero;
	private Vector2 halfMap = Vector2.zero;
	private Rect TouchArea;
	
	private InputManager input;
	private GameManager gm;
	private MarkerManager.LineMarker marker;

	/// <summary>
	/// Set on a successful release and cleared only by Reset.
	/// </summary>
	private bool fix;
	/// <summary>
	/// When set, no selection counts as a buddy drag and fix is never set true.
	/// </summary>
	private bool spector;
	private CharacterUnit selectUnit;
	private CharacterUnit.AttackParamInfo paramInfo;
	private float searchRot;
	private float widthScreen;
	
	// ブロック化する選択情報
	private CharacterUnit.AttackParamInfo selectParam;
	private BattleFieldSpot bfSpot;
	
	private CursorList cursorEffects = new CursorList();
	private FieldLabelList fieldLabels = new FieldLabelList();
	/// <summary>
	/// Per-frame label queue, cleared at the start of TouchUpdate and drained by each
	/// MountFieldLabel call.
	/// </summary>
	private FieldLabelData fieldDatas = new FieldLabelData();

	private GameManager.BuddyUnit currentBuddy;
	/// <summary>
	/// Units whose chain-link effect has already played, so the effect plays once on entering the
	/// chain, not every frame.
	/// </summary>
	private BetterList<CharacterUnit> chainList = new BetterList<CharacterUnit>();
	/// <summary>
	/// Units under a field skill on the previous frame; comparing against it plays the on/off
	/// sounds only on change.
	/// </summary>
	private BetterList<CharacterUnit> fieldSkillList = new BetterList<CharacterUnit>();
	
	/// <summary>
	/// Rebuilt by Update_View each frame, then read by MountFieldLabel in SelectUnitFieldArrow,
	/// which runs afterwards in the same frame.
	/// </summary>
	private BetterList<CharacterUnit> blowUnits = new BetterList<CharacterUnit>();
	private BetterList<CharacterUnit> followUnits = new BetterList<CharacterUnit>();

	/// <summary>
	/// Copy of targetDeck; blown units are removed so the rest can have their shadows reset.
	/// </summary>
	private BetterList<CharacterUnit> targetDeckList = new BetterList<CharacterUnit>();
	/// <summary>
	/// Null counts as a cancel in isCancel.
	/// </summary>
	private List<CharacterUnit> searchList;
	private List<Gimmick.IGimmick> searchGimmick = new List<Gimmick.IGimmick>();
	
	private BetterList<CharacterUnit> fieldUnits = new BetterList<CharacterUnit>();
	private Action<CharacterUnit> selectDeckCallBack;
	private Func<SpriteEffectController> chainLinkCall;
	private Color lineColor = Color.white;
	private BattleTutorialManager btm;

	private IEnumerable<CharacterUnit> allDeck, myDeck, targetDeck;
	private IEnumerable<GameGimmick.IGimmick> gimmicks;
	/// <summary>
	/// Keyed by the integer value of a RestrictArea buff.
	/// </summary>
	private Dictionary<uint, CircleData> circleDatas;
	private CircleData itemRange;
	private ItemRangeMode rangeMode;

	public enum ItemRangeMode {
		Unused, Single, Team,
	}

	/// <summary>
	/// バディ（キャラエースモード）かどうか.
	/// </summary>
	private bool isSelectBuddy {
		// True only while a non-spectator has the buddy's front unit selected, i.e. is dragging
		// it.
		get { return !spector && selectUnit && currentBuddy != null && selectUnit == currentBuddy.front; }
	}
	
	/// <summary>
	/// ユニットをタッチしているか持っているか.
	/// </summary>
	public bool isSelectUnit {
		get { return selectUnit != null; }
	}

	private Vector2 cachedTouchPos = Vector2.zero;

	/// <summary>
	/// 反転判定付き現在のタッチ座標を返すよ.
	/// </summary>
	private Vector2 getTouchPos {
		// Mirrors x about the full screen width, e.g. width 960 turns x 100 into 860.
		get {
			cachedTouchPos = input.TouchPos;
			if (G.mirrorWorld) {
				cachedTouchPos.x = widthScreen - cachedTouchPos.x;
			}
			return cachedTouchPos;
		}
	}

	private CircleData paramRange {
		// Non-skill attacks use paramInfo.circle directly unless the front is skill-bound; then
		// the front's attackInfo is used instead. Only skills or bound attacks can be overridden
		// by itemRange, and only in Single or Team mode. E.g. a normal Attack with skillBind false
		// returns paramInfo.circle even in Team mode.
		get {
			var attackInfo = paramInfo;
			if (paramInfo.atkType != CharacterBase.UseAttackType.Skill) {
				if (currentBuddy.front.gRes.skillBind) {
					attackInfo = currentBuddy.front.attackInfo;
				} else {
					return paramInfo.circle;
				}
			}
			switch (rangeMode) {
			case ItemRangeMode.Single: case ItemRangeMode.Team:
				return itemRange;
			}
			return attackInfo.circle;
		}
	}

	/// <summary>
	/// Only Team mode widens chain searches to itemRange; otherwise null is passed on to the chain
	/// searches and circles.
	/// </summary>
	private CircleData chainRange {
		get {
			switch (rangeMode) {
			case ItemRangeMode.Team:
				return itemRange;
			}
			return null;
		}
	}
	
	/// <summary>
	/// The buff's integer is the circleDatas key; an inactive buff or an unknown key both yield
	/// false with a null circle.
	/// </summary>
	private bool TryGetRestrictArea(CharacterUnit unit, out CircleData cData) {
		var rb = unit.buff.GetBuff(BattleCompute.BuffType.RestrictArea);
		if (!rb.isActive) {
			cData = null;
			return false;
		}
		var i = (uint) rb.getInt;
		if (!circleDatas.ContainsKey(i)) {
			cData = null;
			return false;
		}
		cData = circleDatas[i];
		return true;
	}
	
	public BattleInfoConnecter.ConnectInfo GetSendInfo() {
		return new BattleInfoConnecter.ConnectInfo {
			px = selectPos.x,
			py = selectPos.y,
		};
	}

	public bool isFix() {
		return fix;
	}

	/// <summary>
	/// E.g. with halfMap (480, 320), a touch at the screen centre (0, 0) tests the point (480,
	/// 320).
	/// </summary>
	private bool isTouchArea() {
		return TouchArea.Contains(touchViewPos + halfMap);
	}
	
	/// <summary>
	/// Moving less than 30 units (squared distance 900) counts as no move. Callers reach this only
	/// with a selected unit, since selectUnit is read once searchList is non-null.
	/// </summary>
	private bool isCancel() {
		// 使用者キャンセル or エリア外 or 移動なし
		return searchList == null || !isTouchArea() || (selectUnit.viewPosition - selectPos).sqrMagnitude < 900;
	}
	
	public BattleTouchManager() : base() {}
	
	#region Control
	/// <summary>
	/// Fetches the singletons and sets both lerps to run from 0 to 1.
	/// </summary>
	public void Initialize() {
		input = InputManager.getInstance;
		gm = GameManager.instance;
		btm = SingleObject<BattleTutorialManager>.instance;
		circleDatas = SingleObject<ResourceManager>.instance.circleDatas;
		
		blockT.start = 0f;
		blockT.next = 1f;
		subBlockT.start = 0f;
		subBlockT.next = 1f;
	}
	
	/// <summary>
	/// Restores the selected unit's shadow with its effect and the others' without, then moves it
	/// back to its view position; allDeck must be set whenever a unit is selected.
	/// </summary>
	public void Reset() {
		if (selectUnit) {
			foreach (var unit in allDeck) {
				if (unit == selectUnit) {
					unit.ShadowUnitReset(false);
				} else {
					unit.ShadowUnitReset_NoEffect();
				}
			}
			selectUnit.mapPosition = selectUnit.viewPosition;
		}
		
		fix = false;
		selectUnit = null;
		
		// Also resets the outgoing buddy's gRes.
		SetCurrentBuddy(null);
		Disable();
		
		paramInfo = null;
		searchList = null;
		searchGimmick.Clear();
		chainList.Clear();
		fieldSkillList.Clear();
		
		marker.blockTexType = BattleRangeBlock.TextureType.Normal;
		marker.color = Color.white;
		marker.ClearPoint();
		marker.polyStartY = cPolyLineStartOffsetY;
		
		rangeMode = ItemRangeMode.Unused;
		selectParam = null;
		blockT.lerp = 0f;
		subBlockT.lerp = 0f;
		bfSpot.view = false;
	}

	public void Disable() {
		cursorEffects.DisableObject();
		fieldLabels.DisableObject();
	}
	#endregion
	
	#region Setter/Getter
	
	/// <summary>
	/// 操作対象ユニット配列を設定します.
	/// </summary>
	public void SetAllDeck(IEnumerable<CharacterUnit> allDeck) {
		this.allDeck = allDeck;
	}
	public void SetPlayerDeck(IEnumerable<CharacterUnit> myDeck) {
		this.myDeck = myDeck;
	}
	

	public void SetSpector(bool spector) {
		this.spector = spector;
	}
	
	public void SetHalfScreen(Vector2 halfScreen) {
		this.halfScreen = halfScreen;
		// Kept for mirroring touch x in getTouchPos.
		widthScreen = halfScreen.x * 2f;
	}
	public void SetHalfMap(Vector2 halfMap) {
		this.halfMap = halfMap;
	}
	public void SetTargetDeck(IEnumerable<CharacterUnit> targetDeck) {
		this.targetDeck = targetDeck;
	}

	public void SetGimmicks(IEnumerable<GameGimmick.IGimmick> gimmicks) {
		this.gimmicks = gimmicks;
	}
	
	public void SetItemRangeData(CircleData itemRange) {
		this.itemRange = itemRange;
	}
	
	/// <summary>
	/// The outgoing buddy's front and back gRes are reset, even when the same buddy is passed
	/// again.
	/// </summary>
	public void SetCurrentBuddy(GameManager.BuddyUnit current) {
		if (currentBuddy != null) {
			if (currentBuddy.isFront) currentBuddy.front.gRes.AllReset();
			if (currentBuddy.isBack) currentBuddy.back.gRes.AllReset();
		}
		currentBuddy = current;
	}
	
	public void SetSelectDeckCallBack(Action<CharacterUnit> callback) {
		selectDeckCallBack = callback;
	}

	public void SetArea(Rect TouchArea) {
		this.TouchArea = TouchArea;
	}
	
	public void SetMarker(MarkerManager.LineMarker marker) {
		this.marker = marker;
	}
	
	public void ChangeItemRangeMode(ItemRangeMode rangeMode) {
		this.rangeMode = rangeMode;
	}
	
	public void SetFieldSkillLabelCreateCall(UseObjectList<UILabel>.CreateT callback) {
		fieldLabels.creator = callback;
	}
	
	public void SetCursorEffectCall(UseObjectList<SpriteEffectController>.CreateT cursorCall) {
		cursorEffects.creator = cursorCall;
	}
	
	public void SetChainLinkEffectCall(Func<SpriteEffectController> callback) {
		chainLinkCall = callback;
	}
	
	public void SetFieldSpot(BattleFieldSpot bfSpot) {
		this.bfSpot = bfSpot;
	}
	#endregion


	/// <summary>
	/// Lazy; yields nothing until paramInfo is set.
	/// </summary>
	private IEnumerable<Gimmick.IGimmick> GetTargetGimmick() {
		if (paramInfo == null) {
			yield break;
		}
		foreach (var gimmick in gimmicks) {
			if (paramInfo.isTargetGimmick(gimmick)) {
				yield return gimmick;
			}
		}
	}
	
	#region TouchUpdate
	/// <summary>
	/// Order matters: the pools must Begin before control and view fetch from them, and field
	/// labels are mounted after Update_View has filled blowUnits and followUnits.
	/// </summary>
	public void TouchUpdate() {
		cursorEffects.Begin();
		fieldLabels.Begin();
		fieldDatas.Clear();
		Update_Control();
		Update_View();
		SelectUnitFieldArrow();
		fieldLabels.End();
		cursorEffects.End();
	}
	
	private void SelectUnitFieldArrow() {
		// フィールドスキルの矢印を作成
		if (!isSelectUnit) {
			foreach (var unit in allDeck) {
				MountFieldLabel(unit, unit.mapPosition, unit.mapPosition);
			}
			return;
		}

		// エリア内でないfieldSkill配置禁止
		if (!TouchArea.Contains(touchViewPos + halfMap)) {
			return;
		}
		
		fieldUnits.Clear();
		// Buffs reaching the selected unit draw from their owner to it; the next loop draws from
		// it to units inside its own field circle.
		foreach (var fb in selectUnit.fieldEnumerator) {
			AddFieldLine(fb.owner.mapPosition, selectUnit.mapPosition, selectUnit, fb, true);
		}
		foreach (var fb in selectUnit.fieldEnumeratorEnemy) {
			AddFieldLine(fb.owner.mapPosition, selectUnit.mapPosition, selectUnit, fb, false);
		}
		// A unit shown as a shadow gets its label at the shadow position.
		MountFieldLabel(selectUnit, selectUnit.mapPosition, !selectUnit.isShadowUnit ? selectUnit.mapPosition : selectUnit.shadowPosition);

		var fieldBuff = selectUnit.fieldBuff;
		foreach (var unit in G.SearchRange_Simple<CharacterUnit>(selectUnit.fieldBuff.circle, selectUnit.mapPosition, allDeck)) {
			if (unit == selectUnit) {
				continue;
			}
			var isRegist = false;
			if (fieldBuff.IsMatch(unit)) {
				var isEnemy = unit.isDefender != selectUnit.isDefender;
				if (fieldBuff.friendSupport && !isEnemy) {
					AddFieldLine(selectUnit.mapPosition, unit.mapPosition, unit, fieldBuff, true);
					isRegist = true;
				}
				if (fieldBuff.enemySupport && isEnemy) {
					AddFieldLine(selectUnit.mapPosition, unit.mapPosition, unit, fieldBuff, false);
					isRegist = true;
				}
			}
			if (isRegist) {
				MountFieldLabel(unit, unit.mapPosition, unit.mapPosition);
			}
		}
		
		// At most one on-sound and one off-sound play per frame, however many units change.
		var fIn = false;
		var fOut = false;
		foreach (var unit in allDeck) {
			if (fieldUnits.Contains(unit)) {
				if (!fieldSkillList.Contains(unit)) {
					fieldSkillList.Add(unit);
					fIn = true;
				}
			} else {
				if (fieldSkillList.Contains(unit)) {
					fieldSkillList.Remove(unit);
					fOut = true;
				}
				// Units with no field line get a plain label; the selected unit is skipped, having
				// been labelled above.
				if (unit != selectUnit) {
					MountFieldLabel(unit, unit.mapPosition, unit.mapPosition);
				}
			}
		}
		if (fIn) {
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_FIELDSKILL_ON_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		if (fOut) {
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_FIELDSKILL_OFF_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
	}
	
	/// <summary>
	/// Gimmick lines are skipped only for a unit that will be blown and can be. While Update_View
	/// mounts a blown unit, it is not yet in blowUnits, so gimmick details come from its landing
	/// point; a unit that cannot be blown stays in blowUnits and gets the invalid label.
	/// </summary>
	private void MountFieldLabel(
		CharacterUnit unit, Vector2 mapPosition, Vector2 labelPoint
	) {
		var isBlow = blowUnits.Contains(unit);
		if (!isBlow || !unit.ability.blow) {
			foreach (var gimmick in gimmicks) {
				var detail = gimmick.GetDetail(unit, mapPosition);
				if (string.IsNullOrEmpty(detail)) {
					continue;
				}
				fieldDatas.Add(detail, Gimmick.Effect.GetColor(gimmick.effectType), Color.white);
			}
			if (isBlow) {
				fieldDatas.Add(G.BlowInvalidLabel,
				               G.cInvalidColor, G.cInvalidOutline);
			}
		}
		if (followUnits.Contains(unit)) {
			fieldDatas.Add(G.FollowLabel,
			               G.cFollowColor, G.cFollowOutline, 28);
		}

		// Flipped into label space; SetLabel pops the newest entry first and each next label sits
		// one label height higher.
		labelPoint.y = -labelPoint.y;
		fieldDatas.Begin();
		while (fieldDatas.isLine) {
			var label = fieldLabels.Get();
			fieldDatas.SetLabel(label, labelPoint);
			labelPoint.y += label.height;
		}
		// Clears the queue, so each call shows everything queued since the previous call,
		// including AddFieldLine and Update_View entries.
		fieldDatas.End();
	}
	
	private void AddFieldLine(
		Vector2 fromP, Vector2 toP, CharacterUnit effectUnit, BattleScript.FieldBuff fb, bool isSupport
	) {
		if (!fieldUnits.Contains(effectUnit)) {
			fieldUnits.Add(effectUnit);
		}
		// Enemy buffs use red text; the buff level sets arrow width, e.g. level 0.4 gives 0.4 * 5
		// + 1 = 3.
		var ratio = fieldDatas.AddFieldBuff(effectUnit.mapPosition, fb, !isSupport ? Color.red : Color.white, Color.black);
		marker.SetLastPoint(fromP);
		marker.AddLinePoint(toP, isSupport ? PolyLine.ArrowType.Friend : PolyLine.ArrowType.AgainstEnemy, ratio * 5f + 1f);
	}
	
	/// <summary>
	/// The selected unit's cursor uses its centre; other units add the centre offset to their view
	/// position.
	/// </summary>
	private void CursorSet(CharacterUnit unit) {
		Vector3 pos;
		if (unit == selectUnit) {
			pos = unit.viewCenterPosition.FlipY();
		} else {
			pos = (unit.viewPosition + G.cCenterOffset).FlipY();
		}
		// Boss parts use a fixed depth; other units get more negative z the further down the map
		// they stand.
		if (unit.isBossParts) {
			pos.z = -50;
		} else {
			pos.z = (-unit.mapPosition.y - 1) * gm.invHeight * 100;
		}

		unit.SetTargetState(true);
		
		var effect = cursorEffects.Get();
		unit.ParentLinkController(effect);
		if (G.mirrorWorld) {
			pos.x = -pos.x;
		}
		effect.cachedTransform.localPosition = pos;
	}

	private void CursorSet(Gimmick.IGimmick gimmick) {
		var mos = gimmick.mos;
		var pos = (Vector3) (gimmick.getModule.mapPosition + G.cCenterOffset);
		
		gimmick.CurrentMark();
		// y is flipped before z is derived, giving the same depth rule as units.
		pos.y = -pos.y;
		pos.z = (pos.y - 1) * gm.invHeight * 100;
		
		var effect = cursorEffects.Get();
		if (mos) {
			effect.parentLink = mos.spriteController ?? mos.effect;
		}
		if (G.mirrorWorld) {
			pos.x = -pos.x;
		}
		effect.cachedTransform.localPosition = pos;
	}
	
	/// <summary>
	/// Width eases from 3 at t = 0 to 1 at t = 1.
	/// </summary>
	private void AddCircleMarker(CharacterUnit unit, CharacterUnit.AttackParamInfo pInfo, float t) {
		if (!unit.isAttackMove) {
			return;
		}
		marker.SetColor(Color.white, t);
		marker.AddRangeCircle_Simple(unit.viewCenterPosition, pInfo, null, 3f - G.EaseOutCubic(t) * 2f);
	}
	
	private void Update_Control() {
		var action = input.Action;
		switch (action) {
		case InputManager.TouchAction.Touch:
		case InputManager.TouchAction.Hold:
		case InputManager.TouchAction.Move:
			var touchPos = getTouchPos;
			// Only a new touch picks a unit; Hold and Move just continue the current drag.
			if (action == InputManager.TouchAction.Touch) {
				// A new touch counts only when a buddy is set, the tutorial allows field touches
				// and it lands inside the touch area.
				if (currentBuddy == null
				    || !btm.isCtrlMask(BattleTutorialManager.ControlMask.FieldTouch)
				    || !TouchArea.Contains(touchPos - halfScreen + halfMap)) {
					return;
				}
				// マップ座標の更新
				touchViewPos = touchPos - halfScreen;
				gm.SafeFollowConvertToPoint(ref touchViewPos);
				
				// A tapped unit wins; an empty tap falls back to the buddy front, unless
				// spectating or there is no front.
				selectUnit = G.GetTouchTarget(touchViewPos, currentBuddy.front, allDeck);
				chainList.Clear();
				fieldSkillList.Clear();
				if (!selectUnit) {
					if (spector || !currentBuddy.isFront) {
						return;
					}
					selectUnit = currentBuddy.front;
				}
				// A bound unit cannot be selected.
				if (selectUnit.buff.isBind()) {
					selectUnit = null;
					return;
				}
				// Tapping another unit, or any tap while spectating, selects it in place as a
				// plain Attack with a tap sound; tapping the front places its target at the touch
				// point.
				if (currentBuddy.front != selectUnit || spector) {
					selectPos = searchPos = selectUnit.mapPosition = selectUnit.viewPosition;
					selectUnit.attackType = CharacterUnit.UseAttackType.Attack;
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CHAEA_TAP_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
				} else {
					selectPos = searchPos = selectUnit.mapPosition = selectUnit.CalcCheckTargetPosition(touchViewPos);
				}
				paramInfo = selectUnit.paramInfo;
				lineColor = G.GetAtkLineColor(selectUnit.attackType);

				if (null != selectDeckCallBack) {
					selectDeckCallBack(selectUnit);
				}
			}
			
			if (isSelectBuddy) {
				// マップ座標の更新
				touchViewPos = touchPos - halfScreen;
				gm.SafeFollowConvertToPoint(ref touchViewPos);
				
				var nowPosition = selectUnit.viewPosition;
				// The drag is clipped by map collision before the target position is checked.
				var mv = GetMoveVector(selectUnit, touchViewPos - nowPosition);
				selectPos = selectUnit.CalcCheckTargetPosition(nowPosition + mv);
				
				// Null tells CheckItemPoint that there is no valid drop point.
				Vector2? tmp = null;
				if (isCancel()) {
					selectUnit.mapPosition = selectUnit.viewPosition;
				} else {
					selectUnit.mapPosition = selectPos;
					tmp = selectPos;
				}
				gm.CheckItemPoint(tmp, selectUnit);
				// The target search reruns on every drag frame.
				FirstSelectUpdate();
			}
			break;
			
		case InputManager.TouchAction.End:
			// While the front is bound, a release only decides fix by where it lands.
			if (currentBuddy != null && currentBuddy.front.buff.isBind()) {
				touchViewPos = getTouchPos - halfScreen;
				fix = isTouchArea() && !spector;
				break;
			}

			// A non-buddy selection is only inspected, so release drops it.
			if (!isSelectBuddy) {
				selectUnit = null;
				break;
			}

			// Cancelled or refused by the tutorial: the unit goes back and its item point is
			// cleared.
			if (isCancel() || !btm.isAttackCheck(selectUnit, searchList)) {
				selectUnit.mapPosition = selectUnit.viewPosition;
				selectUnit.ShadowUnitReset(true);
				gm.CheckItemPoint(null, selectUnit);
				selectUnit = null;
				break;
			}
			// The unit is put back at its view position even on success; selectPos keeps the
			// chosen point.
			selectUnit.mapPosition = selectUnit.viewPosition;
			fix = !spector;
			break;
		}
	}
	
	private void FirstSelectUpdate() {
		if (currentBuddy != null) {
			// gRes is reset and gimmicks are simulated at selectPos before paramRange reads
			// gRes.skillBind below.
			currentBuddy.front.gRes.AllReset();
			if (!spector) {
				foreach (var gimmick in gimmicks) {
					gimmick.Simulate(currentBuddy.front, selectPos);
				}
			}
		}
		var range = paramRange;
		paramInfo.GetSearchPointRot(targetDeck, selectPos, out searchPos, out searchRot, range);
		GameManager.SearchUnit(selectUnit, searchPos, searchRot, selectPos, paramInfo, targetDeck, GetTargetGimmick(), ref searchList, ref searchGimmick);
	}
	
	public void Update_View() {
		marker.ClearPoint();
		marker.topView = false;
		
		followUnits.Clear();
		blowUnits.Clear();

		var flag = false;
		if (currentBuddy != null) {
			var front = currentBuddy.front;
			if (front.buff.isBind()) {
				if (selectParam != null) {
					selectParam = null;
					blockT.lerp = 0f;
				}
			} else if (selectParam != (selectParam = front.paramInfo)) {
				blockT.lerp = 0f;
			}

			CircleData range;
			if (TryGetRestrictArea(front, out range)) {
				bfSpot.target = front.ControllerTrans;
				bfSpot.length = range.width;
				bfSpot.spot = cSpotWidth;
				flag = true;
			}
		}
		// The spot is hidden on any frame without a restrict area.
		bfSpot.view = flag;

		var isBuddy = isSelectBuddy;
		if (isBuddy && !isCancel() && btm.isCtrlMask(BattleTutorialManager.ControlMask.Attack)) {
			var range = paramRange;
			if (selectUnit.isAttackMove) {
				marker.SetColor(lineColor, 0.5f);
				marker.AddPoint(selectUnit.viewPosition);
				marker.AddPoint(selectPos);
				marker.color = Color.white;
				// Secret skills show the enemy texture unless the front is skill-bound; circles
				// drawn after this use Sub.
				marker.blockTexType = !selectParam.isSecretSkill || currentBuddy.front.gRes.skillBind ?
					BattleRangeBlock.TextureType.Normal : BattleRangeBlock.TextureType.Enemy;
				marker.AddRangeCircle_Custom(searchPos + G.cCenterOffset, searchRot, paramInfo, range);
				marker.blockTexType = BattleRangeBlock.TextureType.Sub;
			}
			selectUnit.UpdateShadowPosition();
			if (searchList == null) {
				return;
			}
			// When compute.isChainBase() is false, the allDeck loop below only sets translucency
			// and skips chain links.
			var isChain = !paramInfo.compute.isChainBase();
			var cRange = chainRange;
			// Opposing units hit and gimmicks hit both add chain members, without duplicates.
			var chainTargets = G.SearchChainUnit(myDeck, searchList.Where(u => u.isDefender != selectUnit.isDefender), cRange);
			foreach (var unit in G.SearchChainUnit(myDeck, searchGimmick, cRange)) {
				if (chainTargets.Contains(unit)) {
					continue;
				}
				chainTargets.Add(unit);
			}
			
			// ブロック化対象のターゲットキャラ
			targetDeckList.Clear();
			foreach (var unit in targetDeck) {
				targetDeckList.Add(unit);
			}

			// hit対象
			foreach (var unit in searchList) {
				// キャラエフェクト生成
				CursorSet(unit);
				
				// Self, boss parts and zero blow chance draw no arrow.
				if (unit == selectUnit || unit.isBossParts
				    || range.blowProbability <= 0) {
					continue;
				}
				// 吹き飛ばし不可
				if (!unit.ability.blow) {
					blowUnits.Add(unit);
					continue;
				}

				unit.SetTranslucentState(false);

				// The landing point is clamped to the touch area in view coordinates, e.g. xMin 0
				// and halfMap.x 480 keep x at -480 or more.
				var pos = unit.viewPosition + GetMoveVector(unit, range.PointToBlowVector(searchPos, unit.mapPosition));
				pos.x = Mathf.Clamp(pos.x, TouchArea.xMin - halfMap.x, TouchArea.xMax - halfMap.x);
				pos.y = Mathf.Clamp(pos.y, TouchArea.yMin - halfMap.y, TouchArea.yMax - halfMap.y);
				
				marker.topView = false;
				marker.SetColor(Color.yellow, 0.5f);
				marker.SetLastPoint(unit.viewPosition);
				marker.AddPoint(pos, false);
				unit.UpdateBlowPosition(pos);
				
				var i = targetDeckList.IndexOf(unit);
				if (0 <= i) {
					targetDeckList.RemoveAt(i);
				}

				// Set when a nearby member cannot pursue and the blown unit cannot be followed.
				var isFlag = false;
				foreach (var member in G.SearchChainUnit(myDeck, pos, cRange)) {
					if (member == selectUnit) {
						continue;
					}
					if (!member.IsPursuit(unit.CurrentEnumerable())) {
						isFlag |= !unit.ability.follow;
						continue;
					}
					// 追撃対象格納
					followUnits.Add(member);
					if (chainTargets.Contains(member)) {
						continue;
					}
					chainTargets.Add(member);
				}
				
				// The chance label appears only below 100%.
				if (range.blowProbability < 100) {
					fieldDatas.Add(string.Format("{0}:{1}%", G.BlowProbLabel, range.blowProbability), Color.white, G.cDarkCyan);
				}
				if (isFlag) {
					fieldDatas.Add(G.FollowInvalidLabel,
					               G.cInvalidColor, G.cInvalidOutline);
				}
				// 現状情報 適用後情報
				MountFieldLabel(unit, pos, unit.shadowPosition);
				blowUnits.Add(unit);
			}
			
			// Everyone is made translucent first; chain members are made opaque again below.
			foreach (var unit in allDeck) {
				unit.SetTranslucentState(true);
				if (unit == selectUnit) {
					continue;
				}
				if (isChain) {
					continue;
				}
				if (chainTargets.Contains(unit)) {
					// The link effect plays only when a unit joins chainList.
					if (!chainList.Contains(unit)) {
						chainList.Add(unit);
						var effect = chainLinkCall.Invoke();
						var epos = (Vector3) unit.mapPosition.FlipY();
						epos.z = epos.y * gm.invHeight * 100;
						if (G.mirrorWorld) {
							epos.x = -epos.x;
						}
						effect.cachedTransform.localPosition = epos;
						effect.SetPlayEndDestroy(true);
						effect.PlayEffect();
					}
					unit.AnimChainIdle();
					unit.SetTranslucentState(false);
					
					marker.color = Color.white;
					marker.AddRangeCircle_Simple(unit.viewPosition + G.cCenterOffset, unit.attackInfo, cRange, 1f);
				} else {
					if (chainList.Contains(unit)) {
						chainList.Remove(unit);
					}
					unit.AnimIdle();
				}
			}
			
			// ブロック化対象のターゲットキャラ
			for (var i = targetDeckList.size - 1; 0 <= i; --i) {
				var unit = targetDeckList.buffer[i];
				if (unit == selectUnit) {
					continue;
				}
				unit.SetTranslucentState(false);
				unit.ShadowUnitReset_NoEffect();
			}

			// ギミックエフェクト
			for (var i = searchGimmick.Count - 1; 0 <= i; --i) {
				CursorSet(searchGimmick[i]);
			}
		} else {
			// Not dragging the buddy: show the front's idle range block, plus the sub circle of
			// any other selected unit.
			if (currentBuddy == null) {
				return;
			}
			var front = currentBuddy.front;
			foreach (var unit in allDeck) {
				if (unit == front) {
					continue;
				}
				unit.AnimIdle();
				unit.ShadowUnitReset_NoEffect();
			}

			//	ブロック化範囲表示
			if (selectParam != null) {
				blockT.time = 1f;
				marker.blockTexType = !selectParam.isSecretSkill && front.isPlayerControl ?
					BattleRangeBlock.TextureType.Normal : BattleRangeBlock.TextureType.Enemy;
				AddCircleMarker(front, selectParam, blockT);
			}
			if (selectUnit == null) {
				subBlockT.lerp = 0f;
				front.SetTargetState(true); // EX化で有効にするため
				return;
			}
			selectUnit.ShadowUnitReset(true);
			selectUnit.SetTargetState(true);
			// A cancelled buddy drag draws no sub circle.
			if (isBuddy) {
				return;
			}
			subBlockT.time = 1f;
			marker.blockTexType = selectUnit.isEnemy ? BattleRangeBlock.TextureType.Enemy : BattleRangeBlock.TextureType.Sub;
			AddCircleMarker(selectUnit, paramInfo, subBlockT);
		}
	}
	
	/// <summary>
	/// Shifts the view position by halfMap and the grid offset into map space and clips the move
	/// against a radius one less than the unit's.
	/// </summary>
	public Vector2 GetMoveVector(CharacterUnit unit, Vector2 v) {
		return gm.container.map.MoveCircle(
			unit.viewPosition + halfMap + G.cMapGridOffset, v,
			unit.radius - 1
		);
	}
	#endregion

	#region Destroy
	public void Destroy() {
		cursorEffects.Destroy();
		fieldLabels.Destroy();
		targetDeckList.Release();
		fieldUnits.Release();
		selectUnit = null;
		input = null;
	}
	#endregion
	
	public abstract class EffectList : UseObjectList<SpriteEffectController> {}

	/// <summary>
	/// Reuses Data entries across frames: len is the pool size, idx the count added since Clear,
	/// and get the read cursor set by Begin.
	/// </summary>
	public class FieldLabelData {
		private const float Offset = 160f;
		private const int FontSize = 22;
		private int idx = 0;
		private int get = 0;
		private int len = 0;
		
		private List<Data> list = new List<Data>();
		
		private class Data {
			public string text;
			public float offset;
			public Color color = Color.white;
			public Color effectColor = Color.black;
			public int fontSize = FontSize;
			public int row = 1;
		}
		
		public FieldLabelData() {}

		public void Clear() {
			idx = 0;
			get = 0;
		}
		
		public float AddFieldBuff(Vector2 mapPosition, BattleScript.FieldBuff fb, Color color, Color effectColor) {
			Add(fb.GetLabel(mapPosition), Offset, fb.getRow, color, effectColor, FontSize);
			return fb.GetLevel(mapPosition);
		}
		
		public void Add(string text, Color color, Color effectColor) {
			Add(text, Offset, 1, color, effectColor, FontSize);
		}
		
		public void Add(string text, Color color, Color effectColor, int fontSize) {
			Add(text, Offset, 1, color, effectColor, fontSize);
		}
		
		public void Add(string text, float offset, Color color, Color effectColor) {
			Add(text, Offset, 1, color, effectColor, FontSize);
		}

		/// <summary>
		/// Reuses a pooled entry when one is free, otherwise grows the pool.
		/// </summary>
		public void Add(string text, float offset, int row, Color color, Color effectColor, int fontSize) {
			Data data = null;
			if (idx < len) {
				data = list[idx++];
			} else {
				data = new Data();
				list.Add(data);
				++idx;
				++len;
			}
			data.text = text;
			data.offset = offset;
			data.color = color;
			data.fontSize = fontSize;
			data.row = row;
			data.effectColor = effectColor;
		}

		public bool isLine {
			get { return 0 < get; }
		}
		
		public void Begin() {
			get = idx;
		}
		
		public void End() {
			Clear();
		}
		
		/// <summary>
		/// Reads entries newest first; height is fontSize times row, e.g. 22 * 2 = 44.
		/// </summary>
		public void SetLabel(UILabel label, Vector3 point) {
			var dat = list[--get];
			point.y += dat.offset;
			label.text = dat.text;
			label.color = dat.color;
			label.effectColor = dat.effectColor;
			label.fontSize = dat.fontSize;
			label.height = dat.fontSize * dat.row;
			if (G.mirrorWorld) {
				point.x = -point.x;
			}
			label.cachedTransform.localPosition = point;
		}
	}
	
	public class CursorList : EffectList {
		static readonly string[] cursorPlays = new[] { "Start_Wait", "End_Wait", "End_Fix" };
		public CursorList() {}

		private bool lockSE = false;
		
		/// <summary>
		/// Active looping cursors play their closing animation instead of vanishing at once.
		/// </summary>
		public override void DisableObject() {
			foreach (var effect in this) {
				if (effect && effect.isActive && effect.isPlayLoop()) {
					effect.PlayEffect(cursorPlays[1], cursorPlays[2], false);
				}
			}
		}
		
		public override void Begin() {
			lockSE = false;
			base.Begin();
		}

		/// <summary>
		/// A cursor that was idle restarts its animation and marks the lock-on sound for End.
		/// </summary>
		public override SpriteEffectController Get() {
			var effect = base.Get();
			if (!effect.isActive || !effect.isPlay()) {
				effect.SetActive(true);
				effect.PlayEffect(cursorPlays[0], cursorPlays[1], true);
				effect.SetStopDisable(true);
				lockSE = true;
			}
			return effect;
		}

		/// <summary>
		/// The lock-on sound plays at most once per frame; cursors past the used index that still
		/// loop, and any that finished, are deactivated.
		/// </summary>
		public override void End() {
			if (lockSE) {
				SingleObject<AudioManager>.instance.SELockOn(SingleObject<ExternalData>.instance.getSEVolume);
			}
			for (int i = 0; i < this.Count; ++i) {
				var effect = this.getList[i];
				if (this.index <= i && effect.isPlayLoop() || !effect.isPlay()) {
					effect.SetActive(false);
				}
			}
			this.index = this.Count;
			lockSE = false;
		}
	}
	
	public class FieldLabelList : UseObjectList<UILabel> {
		public FieldLabelList() {}
		
		/// <summary>
		/// Labels resize freely and allow any number of lines.
		/// </summary>
		protected override UILabel Create() {
			var label = base.Create();
			label.overflowMethod = UILabel.Overflow.ResizeFreely;
			label.maxLineCount = 0;
			label.text = string.Empty;
			return label;
		}
	}
}
