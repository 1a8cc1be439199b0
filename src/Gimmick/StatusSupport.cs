/*
 * Gives a map, wave or trap gimmick the surface of a battle unit: it keeps life, turn, repeat and
 * parameter counters in EntangledInt copies, answers hit tests and target lists, applies computed
 * damage and draws an HP bar, a turn label, a map object, floor effects and a range polygon. One
 * of MapInit, WaveInit or TrapInit (or Reflect with a saved Status) fills the Status, calls Setup
 * to build the counters, calls the subclass's InitStatus and then usually builds the polygon.
 * AddLoadList, LoadEndAttachObject, SetFloorEffect and SetUseImageData then attach the visuals.
 * Each turn runs TurnDecrement and TurnRefresh, each frame GlobalUpdate and Update, and hits go
 * through HitCallBack and ComputeCommit. LostUpdate fades the visuals out and Trash releases them.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using GameBattle;

namespace Gimmick {
	public abstract class StatusSupport : GameManager.ILostData, SpriteUserSettingManager.ICallObject, BattleCompute.ICalculateObject, GameBattle.GameUtility.IModuleAccessor {
		/// <summary>
		/// Phase from 0 to 1 shared by every instance; the text and polygon values below are
		/// derived from it once per GlobalUpdate call.
		/// </summary>
		private static float globalUpdateT;
		private static float globalTextT;
		private static float globalPolygonT;
		public static float g_PolygonT { get { return globalPolygonT; } }

		public static void GlobalUpdate() {
			// Advances 0.3 per second and wraps at 1, so one cycle lasts about 3.3 seconds.
			globalUpdateT = Mathf.Repeat(globalUpdateT + (Time.deltaTime * 0.3f), 1);
			var tt=GameUtility.EaseCircle(globalUpdateT);
			// Maps the eased phase into a low alpha: an eased value of 0.5 gives 0.1 + 0.5 * 0.2 =
			// 0.2.
			globalPolygonT = 0.1f + tt * 0.2f;
			// Doubles the phase so the text pulse runs at twice the rate of the polygon pulse.
			globalTextT = GameUtility.EaseCircle(globalUpdateT * 2);
		}

		#region//---------------------------------------------
		/// <summary>
		/// The subclass supplies the gimmick identity, the tint used for the bar, label and
		/// polygon, and InitStatus, which each init path calls right after Setup with the cloned
		/// data.
		/// </summary>
		protected abstract IGimmick gimmick { get; }
		protected abstract Color color { get; }
		protected abstract bool getTrapType { get; }
		protected abstract void InitStatus(Data data);
		#endregion
		#region//--------------------------------------------
		private Status _status=new Status();
		private IEnumerable<CharacterUnit> targetList;
		public Status status { get { return _status; } }
		private MapObjSort _mos;
		public MapObjSort mos { get { return _mos; } }
		private SpriteStudioForUnity.SSPart mosPs;
		private HpBar hpBar;
		private UILabel turnLabel;
		private UISprite mark;
		private float updateTurnLabel;
		private bool view;
		private FlashEffect flash;
		private ShakeEffect shake;
		/// <summary>
		/// Starts empty so the loops over it work before SetFloorEffect has run; Trash sets it to
		/// null.
		/// </summary>
		private SpriteEffectController[] floorEf = new SpriteEffectController[0];
		private bool _isUpdateDraw = true;
		public bool isUpdateDraw { get { return _isUpdateDraw; } set{ _isUpdateDraw=value; } }
		private bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				// The XOR is true only when the new value differs from the old one, and the |=
				// keeps a redraw that is already pending, so toggling marks the polygon dirty
				// once.
				_isUpdateDraw |= _enabled ^ value;
				_enabled = value;
			}
		}
		public bool isMapGimmick { get { return status.isMapGimmick; } }
		/// <summary>
		/// From here on, most unit-style members return fixed neutral values (0, 1, false, empty or
		/// no-op) so the gimmick can pass through battle computation like a character.
		/// </summary>
		public SpriteUserSettingManager.ICallObject[] getTargets { get { return new SpriteUserSettingManager.ICallObject[0]; } }
		public bool show {
			get { return _mos && _mos.show; }
			set { if (_mos) _mos.show = value; }
		}
		public string getVoice { get { return string.Empty; } }
		public bool isRare() { return false; }
		public bool isLastHit() { return false; }
		public void SetReverse(bool reverse) {}
		public bool GetReverse() { return false; }
		public void CutInCallBack() {}
		public void BlowCallBack() {}
		public void SumiBlurOnCallback(SpriteUserSettingManager.SumiData sumiData) {}
		public void SumiBlurOffCallback() {}
		public void SumiDamageSplashCallerCallback(SpriteUserSettingManager.SumiData sumiData) {}
		public void BossAnimationCallback(SpriteUserSettingManager.BossData bossData) {}
		public void BossEnable(bool enable) {}
		public int uniqueId { get { return 0; } }
		public int hp { get { return _life.Value; } }
		public int maxHp { get { return _maxLife.Value; } }
		public int power { get { return 0; } }
		public int def { get { return 0; } }
		public int range { get { return 0; } }
		public int attribute { get { return 0; } }
		public int attribute2 { get { return 0; } }
		public bool isAttacker { get { return _status.data.target != Target.Attacker; } }
		public bool isDefender { get { return _status.data.target != Target.Defender; } }
		public bool isEnemy { get { return isAttacker; } }
		public bool isPlayer { get { return isDefender; } }
		public bool isFieldMount { get { return true; } }
		private Vector2 _dir=Vector2.right;
		public Vector2 dir { get { return _dir; } set { _dir = value; } }
		public SpriteUserSettingManager.ICallObject callObject { get { return this; } }
		private Vector2 _mapPosition = Vector2.zero;
		public Vector2 WaistTopPosition { get { return _mos ? ((Vector2)_mos.cachedTransform.position * (gm.ScreenHeight * 0.5f)) + GameUtility.cTopPositionOffset : Vector2.zero; } }
		public Vector2 mapPosition { get { return _mapPosition; } }
		public Vector2 viewPosition { get { return mapPosition; } }
		public Vector2 collisionPosition { get { return mapPosition; } }
		public Vector2 platePosition { get { return WaistTopPosition; } }
		public BattleCompute.ComputeResult _computeResult;
		/// <summary>
		/// Created on first access; the public field behind it can also be assigned directly.
		/// </summary>
		public BattleCompute.ComputeResult computeResult { get { if(_computeResult == null) _computeResult = new BattleCompute.ComputeResult(); return _computeResult; } }
		public BattleCompute.BuffStatus _buff;
		public BattleCompute.BuffStatus buff { get { if(_buff == null) _buff = new BattleCompute.BuffStatus(); return _buff; } }
		public BattleScript.AbilityBuff _ability;
		public BattleScript.AbilityBuff ability { get { if(_ability == null) _ability = new BattleScript.AbilityBuff(string.Empty); return _ability; } }
		public BattleScript.ConnectBuff[] _connectBuff;
		public BattleScript.ConnectBuff[] connectBuff { get { if(_connectBuff == null) _connectBuff = new BattleScript.ConnectBuff[0]; return _connectBuff; } }
		public BattleScript.PassiveStatus _passive;
		public BattleScript.PassiveStatus passive { get { if(_passive == null) _passive = new BattleScript.PassiveStatus(); return _passive; } }
		public BossBoostData _boost;
		public BossBoostData bossBoost { get { if(_boost == null) _boost = new BossBoostData(); return _boost; } }
		public uint[] _charaTypes;
		/// <summary>
		/// Defaults to five zero entries when nothing has been assigned.
		/// </summary>
		public uint[] charaTypes { get { if(_charaTypes == null) _charaTypes = new uint[5]; return _charaTypes; } }
		public float chainRate { get { return 1; } }
		public float followRate { get { return 1; } }
		public int getCurrentExId { get { return 0; } }
		public Vector2 push { get; set; }
		public int lineBack { set { } }
		public bool isBossParts { get { return false; } }
		public float atkRate { get { return 1f; } }
		public float defRate { get { return 1f; } }
		public float riseRate { get { return 1f; } }
		public float criticalDamage { get { return 1f; } }
		public bool IsExAtkUp() { return false; }
		public float GetExAtkUp() { return 1f; }
		public float getOtherAttackRate { get { return 0f; } }
		/// <summary>
		/// Filters targetList lazily on each enumeration: mask is the bit for this gimmick's type,
		/// and any unit whose ignoreGimmick has that bit is skipped. For example, type 3 gives mask
		/// 8, so a unit with ignoreGimmick 8 never counts as a target.
		/// </summary>
		private IEnumerable<CharacterUnit> getTargetList {
			get {
				int mask = 1<<(int)_status.data.type;
				foreach(CharacterUnit u in targetList) {
					if((u.ability.ignoreGimmick & mask)!=0) continue;
					yield return u;
				}
			}
		}
		public GameUtility.IModuleAccessor getModule { get { return this; } }
		public void AddReactiveType(AIPattern.AIReactiveType.Flag flag) {}

		#endregion

		private System.Action<BattleLabelManager.DamageParams, GameBattle.GameUtility.IModuleAccessor> damageEmit;
		private System.Action<GameBattle.GameUtility.IModuleAccessor, GameBattle.GameUtility.IModuleAccessor> hitEmit;
		private System.Action<int, int, GameBattle.GameUtility.IModuleAccessor> slipEmit;
		private System.Action<int, Vector2> healEmit;
		GameManager gm { get { return GameManager.instance; } }

		#region//--------------------------------------------
		/// <summary>
		/// Remaining turns shown on the label: with turn 5 and currentTurn 2 it returns "3".
		/// </summary>
		private string GetTurnText() {
			return (_turn.Value - _currentTurn.Value).ToString();
		}
		/// <summary>
		/// Each setter keeps one callback and replaces the previous one. HitCallBack and
		/// ComputeCommit call these directly, so they need to be set before hits are processed.
		/// </summary>
		public void SetDamageEmitCall(System.Action<BattleLabelManager.DamageParams, GameBattle.GameUtility.IModuleAccessor> callback) {
			damageEmit = callback;
		}
		public void SetHitEmitCall(System.Action<GameBattle.GameUtility.IModuleAccessor, GameBattle.GameUtility.IModuleAccessor> callback) {
			hitEmit = callback;
		}
		public void SetSlipEmitCall(System.Action<int, int, GameBattle.GameUtility.IModuleAccessor> callback) {
			slipEmit = callback;
		}
		public void SetHealEmitCall(System.Action<int, Vector2> callback) {
			healEmit = callback;
		}
		private System.Func<SpriteUserSettingManager.HitType, Transform, SpriteEffectController> hitTypeCall;
		/// <summary>
		/// The miss callback is accepted but not stored.
		/// </summary>
		public void SetMissEmitCall(System.Action<Vector2> callback) {}
		public void SetHitTypeCall(System.Func<SpriteUserSettingManager.HitType, Transform, SpriteEffectController> callback) {
			hitTypeCall = callback;
		}
		private System.Action<IGimmick> removeGimmick;
		public void SetRemoveGimmick(System.Action<IGimmick> callback) {
			removeGimmick = callback;
		}
		#endregion

		#region//--------------------------------------------
		/// <summary>
		/// A negative life means infinite life, and maxLife is kept at least 1, so life 0 or -1
		/// both give maxLife 1. A turn value with no valid minimum makes the turn count infinite.
		/// </summary>
		public void MapInit(Info info, IEnumerable<CharacterUnit> targetList) {
			_status.isMapGimmick = true;
			this.targetList = targetList;
			_status.data = info.data.Clone;
			_status.isInfiniteTurn = !info.data.turn.minValid;
			_status.isInfiniteLife = info.data.life < 0;
			_status.maxLife = Mathf.Max(1, info.data.life);
			// A wait makes the counter start negative: wait 2 gives -2, so the gimmick stays
			// hidden until two increments bring it to 0.
			_status.currentTurn = info.data.wait.minValid ? -info.data.wait.Value : 0;
			_status.turn = !_status.isInfiniteTurn ? info.data.turn.Value : 0;
			_status.repeat = info.data.repeat.Value;
			_status.maps = info.maps.ToArray();
			Setup();
			InitStatus(_status.data);
			// Floor gimmicks return before PolygonSetup, so their vertex and triangle counts stay
			// zero and they add nothing to the shared mesh.
			if(info.data.floor) return;
			PolygonSetup();
		}

		private Controller _ctrl;
		private ExpandType _exType;
		/// <summary>
		/// A wave gimmick starts at currentTurn -1, so Setup makes it hidden and the first
		/// increment brings it to 0. Only the last wave has an unlimited turn count.
		/// </summary>
		public void WaveInit(Data data, Wave wave, Vector2 point, bool isLast, Controller ctrl) {
			_status.isMapGimmick = true;
			_status.data = data.Clone;
			_status.data.mapPosition = wave.turnPoint.Clone;
			_status.isInfiniteTurn = isLast;
			_status.isInfiniteLife = true;
			_status.maxLife = 1;
			_status.currentTurn = -1;
			_status.repeat = 0;
			_status.turn = !_status.isInfiniteTurn ? wave.turn.Value : 0;
			_status.maps = wave.getMap.ToArray();
			_ctrl=ctrl;
			_exType=wave.type;
			targetList = _ctrl.getTargetList;
			if(_ctrl != null)_ctrl.Add(gimmick);
			// Mirroring flips only the relative turn point; the wave origin and the half-map
			// offset are added afterwards.
			if(GameUtility.mirrorWorld)
				_status.data.mapPosition.x = -_status.data.mapPosition.x;
			// Example: with map width 1000, point.x 0 and turn point x 50 the stored x is 550, and
			// Setup subtracts half the width again to get 50.
			_status.data.mapPosition.x += point.x + GameManager.mapArea.width * 0.5f;
			_status.data.mapPosition.y += point.y + GameManager.mapArea.height * 0.5f;
			// Every map piece of the wave is moved to the same wave origin.
			foreach(var c in _status.maps) {
				c.position.x = point.x + GameManager.mapArea.width * 0.5f;
				c.position.y = point.y + GameManager.mapArea.height * 0.5f;
			}
			Setup();
			InitStatus(_status.data);
		}

		/// <summary>
		/// Traps are never map gimmicks, always have a finite turn count and are forced off the
		/// floor path, so they use a circular range instead of collision boxes.
		/// </summary>
		public void TrapInit(Data data, CircleData range, CharacterUnit owner, Vector2 point, IEnumerable<CharacterUnit> defenderList, IEnumerable<CharacterUnit> attackerList) {
			_status.isMapGimmick=false;
			_status.data = data.Clone;
			_status.isInfiniteTurn = false;
			_status.isInfiniteLife = data.life < 0;
			_status.maxLife = Mathf.Max(1, data.life);
			_status.currentTurn = 0;
			_status.turn = data.turn.Value;
			_status.repeat = 0;
			_status.data.floor = false;
			Setup();
			InitStatus(_status.data);
			// A defender-owned, non-support trap gives true and targets the attacker list; a
			// defender-owned support trap gives false and targets its own side.
			bool isSupport = owner.isDefender ^ gimmick.isSupport;
			targetList = isSupport ? attackerList : defenderList;
			_status.data.target = isSupport ? Target.Attacker : Target.Defender;
			_status.range = range.CloneRange();
			PolygonSetup();
		}

		/// <summary>
		/// Must run before any hp, turn or parameter reads, since those go through the EntangledInt
		/// fields built here.
		/// </summary>
		private void Setup() {
			_life = new EntangledInt(_status.data.life);
			_currentTurn = new EntangledInt(_status.currentTurn);
			_maxLife = new EntangledInt(_status.maxLife);
			_repeat = new EntangledInt(_status.repeat);
			_turn = new EntangledInt(_status.turn);
			_param1 = new EntangledInt(_status.data.param1);
			_param2 = new EntangledInt(_status.data.param2);
			_param3 = new EntangledInt(_status.data.param3);
			_param4 = new EntangledInt(_status.data.param4);
			if (_status.isMapGimmick) {
				// Map data is stored relative to the map corner, so half the map size is
				// subtracted to get a center-based position.
				_mapPosition = (Vector2)_status.data.mapPosition - GameManager.mapArea.size * 0.5f;
				//-----Map内部は下を0とした座標扱いの為。
				_mapPosition.y -= (SystemConfig.virtualScreenHeight - gm.container.mapFieldHeight) * 0.5f;
			}
			else _mapPosition = _status.data.mapPosition;
			view = 0 <= _currentTurn.Value;//０未満のときは表示エフェクトを入れずに表示する。
			// Starts the blend fully shown for a visible gimmick and fully hidden for one still
			// waiting.
			blend.start = view ? 1f : 0f;
		}

		/// <summary>
		/// Copies the live counters back into the Status so it holds the current state, which is
		/// the form Reflect accepts.
		/// </summary>
		public void Record() {
			_status.data.life = _life.Value;
			_status.currentTurn = _currentTurn.Value;
			_status.repeat = _repeat.Value;
			_status.turn = _turn.Value;
			_status.maxLife = _maxLife.Value;
			_status.data.param1 = _param1.Value;
			_status.data.param2 = _param2.Value;
			_status.data.param3 = _param3.Value;
			_status.data.param4 = _param4.Value;
		}
		/// <summary>
		/// Takes the given Status as the new state and rebuilds counters, subclass state and
		/// polygon from it.
		/// </summary>
		public void Reflect(Status iStatus, IEnumerable<CharacterUnit> targetList) {
			this.targetList = targetList;
			_status = iStatus;
			Setup();
			InitStatus(_status.data);
			PolygonSetup();
		}

		/// <summary>
		/// Only non-map gimmicks queue their sprite for loading; map gimmicks reuse objects that
		/// are already on the map.
		/// </summary>
		public void AddLoadList() {
			if (_status.isMapGimmick) return;
			SingleObject<EffectSpriteCreate>.instance.AddLoadGimmick(_status.data.mapGimmickId);
		}

		/// <summary>
		/// Any earlier attached object is destroyed first. Map gimmicks look up an existing object
		/// by id (none for id 0 or a null list), while others have one created at their position,
		/// and the "baseline" bone is kept for depth sorting in Update.
		/// </summary>
		public void LoadEndAttachObject(List<MapObjSort> mapObjList, System.Func<int, Vector2, MapObjSort> creater) {
			if(_mos)UnityEngine.Object.Destroy(_mos.cachedGameObject);
			_mos = null;
			int id = _status.data.mapGimmickId;
			if (_status.isMapGimmick) {
				if (mapObjList != null && id != 0)
					_mos = mapObjList.Find(m => m.mapGimmickId == id);
			} else {
				_mos = creater(id, _mapPosition);
				if(_mos.effect)
					mosPs = _mos.effect.GetBoneNode("baseline");
			}
			if (_mos) {
				_mapPosition = _mos.mapPosition;//補正された値を反映
			}
		}
		/// <summary>
		/// Destroys the old floor effects, then steps the creation routine and yields each step so
		/// a caller can run it as a coroutine; the callback installs the new array.
		/// </summary>
		public IEnumerator SetFloorEffect(GameManager.delegate_CreateMapGimmickEffect floorCreate) {
			foreach(var c in floorEf) if(c) UnityEngine.Object.Destroy(c.cachedGameObject);
			floorEf = new SpriteEffectController[0];
			var rout = floorCreate(_status, s => floorEf = s);
			while(rout.MoveNext()) yield return rout.Current;
		}

		/// <summary>
		/// Returns early when the map object is already linked to a gimmick. The HP bar is built
		/// only for finite life and the turn label only for a finite turn count, and both are
		/// placed at the map position with Y flipped and X mirrored when needed.
		/// </summary>
		public void SetUseImageData(System.Func<HpBar> createHp, System.Func<UILabel> createLabel) {
			if(_mos && _mos.gimmickLink != null) return;
			Vector3 uiPosition = mapPosition.FlipY();
			if(GameUtility.mirrorWorld)uiPosition.x=-uiPosition.x;
			if (!_status.isInfiniteLife) {
				hpBar = hpBar ?? createHp();
				hpBar.cachedGameObject.SetActive(true);
				// Example: life 3 of maxLife 4 gives a progress of 0.75.
				hpBar.SetProgress((float)_life.Value / (float)_status.maxLife);
				const int attr = 0;
				hpBar.SetAttributeName(attr);
				hpBar.SetActiveGauge(true);
				hpBar.depth = 3;
				hpBar.cachedTransform.localPosition += uiPosition + GameUtility.cHpBarViewOffset;
				hpBar.SetProgressColor(color);
				if(_mos)_mos.gimmickLink = gimmick;
				// Marks this gimmick as one that shows a bar or label, which CurrentTarget
				// requires; shake and flash exist only for finite-life gimmicks.
				_mainTarget = true;
				shake = new ShakeEffect();
				flash = new FlashEffect();
			}
			if (!_status.isInfiniteTurn) {
				turnLabel = turnLabel ?? createLabel();
				turnLabel.text = GetTurnText();
				turnLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
				turnLabel.color = color;
				turnLabel.cachedGameObject.SetActive(true);
				// With a controller, the controller adjusts the label position and adds an
				// expand-type mark sprite as its child; otherwise a fixed offset is added.
				if (_ctrl != null) {
					var pos = uiPosition;
					_ctrl.AdjustmentPoint(ref pos);
					turnLabel.cachedTransform.localPosition = pos;
					mark=_ctrl.CreateSprite(Utility.GetExpandName(_exType), turnLabel.cachedTransform);
				}else turnLabel.cachedTransform.localPosition += uiPosition + GameUtility.cTurnLabelViewOffset;
				if(_mos)_mos.gimmickLink = gimmick;
				_mainTarget = true;
			}
		}
		/// <summary>
		/// True only when an object is attached, a bar or label was set up and life is finite.
		/// </summary>
		public bool CurrentTarget() {
			return _mos && _mainTarget && !_status.isInfiniteLife;
		}
		/// <summary>
		/// True once a finite-life gimmick has dropped to 0 life or below.
		/// </summary>
		public bool DamageRefresh() {
			return !_status.isInfiniteLife && _life.Value <= 0;
		}
		/// <summary>
		/// A trap that has been granted jumps its counter straight to the turn limit, ending its
		/// active window. Once the counter is non-negative the label text is refreshed and
		/// updateTurnLabel restarts its pop animation.
		/// </summary>
		public void TurnDecrement() {
			if (_status.data.isTrap && _grant) {
				_currentTurn.Value = _turn.Value;
				_grant = false;
			}
			var nextView = _ctrl != null ? CtrlTurnUpdate() : DefaultTurnUpdate();
			if (turnLabel && 0 <= _currentTurn.Value) {
				updateTurnLabel = 1;
				turnLabel.text = GetTurnText();
			}
			ViewUpdateEffect(nextView);
		}
		/// <summary>
		/// Example with turn 3, wait 2 and repeat 1: the counter runs -2, -1, 0, 1, 2, 3; at 3 the
		/// repeat drops to 0 and the counter resets to -2. In the next cycle it keeps growing past
		/// 3 with repeat 0, and TurnRefresh then reports the end.
		/// </summary>
		private bool DefaultTurnUpdate() {
			_currentTurn.Value += 1;
			if (_status.data.turn.minValid && _turn.Value <= _currentTurn.Value) {
				if ((_status.data.next.minValid || _status.data.wait.minValid) && 0 < _repeat.Value) {
					_repeat.Value -= 1;
					_currentTurn.Value = _status.data.next.minValid ?
						-_status.data.next.Value : -_status.data.wait.Value;
					_turn.Value = _status.data.turn.Value;
				} else _repeat.Value = 0;
			}
			// Visible when the turn count is infinite or the counter lies in 0 to turn-1; with
			// turn 3 that is 0, 1 and 2.
			return _status.isInfiniteTurn || Mathf.Clamp(_currentTurn.Value, 0, _turn.Value - 1) == _currentTurn.Value;
		}
		/// <summary>
		/// Only the controller's current gimmick advances; any other returns false and hides.
		/// Reaching the turn limit moves the controller on and hides this one.
		/// </summary>
		private bool CtrlTurnUpdate() {
			if (!_ctrl.CheckCurrentGimmick(gimmick)) return false;
			_currentTurn.Value += 1;
			bool next = _turn.Value <= _currentTurn.Value && !_status.isInfiniteTurn;
			if (next) _ctrl.Next();
			return !next;
		}
		/// <summary>
		/// Syncs a controller-driven gimmick's visibility with the controller, clearing any blind
		/// state first.
		/// </summary>
		public void CheckViewUpdateController() {
			if(_ctrl == null) return;
			BlindClear();
			ViewUpdateEffect(_ctrl.CheckCurrentGimmick(gimmick));
		}
		/// <summary>
		/// Acts only when visibility changes. On hiding, every unit in range is collected, even
		/// outside the active window, as the disappear effect's targets; label index 0 plays the
		/// appear effect and 1 the disappear effect.
		/// </summary>
		private void ViewUpdateEffect(bool nextView) {
			if(view == nextView) return;
			view = nextView;
			var targets = view ? null : GetHitUnits(true).ConvertAll(toCallObject).ToArray();
			if(_mos && _mos.effect && _mos.effect.IsLabelData()) {
				int index = view ? 0 : 1;
				_mos.effect.PlayEffectLabelNext(ref index, view, view);
				_mos.effect.SetTarget(targets);
				_mos.effect.SetHit();
				// The closure reads view when it is evaluated, so the stopper releases once the
				// effect stops or the gimmick becomes visible again.
				gm.SetSyncStopper(() => _mos && _mos.effect && _mos.effect.isPlay() && !view);
			}
			foreach(var ef in floorEf) {
				if(!ef.IsLabelData()) continue;
				int index = view ? 0 : 1;
				ef.PlayEffectLabelNext(ref index, view, view);
				ef.SetTarget(targets);
				ef.SetHit();
				var syncEf = ef;
				gm.SetSyncStopper(() => syncEf && syncEf.isPlay() && !view);
			}
			// Sets the fade target that Update reads through AllAlpha.
			blend.next = view ? 1f : 0f;
		}
		/// <summary>
		/// True when the gimmick should be removed: a granted trap with no repeats left (hidden
		/// first), or a finite-turn gimmick past its limit with repeat 0. A granted trap with
		/// repeats left returns false.
		/// </summary>
		public bool TurnRefresh() {
			if (_status.data.isTrap && _grant) {
				if (_repeat.Value == 0) {
					ViewUpdateEffect(false);
					return true;
				}
				return false;
			}
			if (_status.isInfiniteTurn) return false;
			if (_currentTurn.Value < _turn.Value) return false;
			return (_repeat.Value == 0);
		}
		/// <summary>
		/// Marks a trap as triggered; the next TurnDecrement ends its active window.
		/// </summary>
		protected void Grant() {
			_grant = true;
		}

		/// <summary>
		/// The active window includes both ends: with turn 3 the counters 0 to 3 count, while
		/// visibility in DefaultTurnUpdate stops at 2.
		/// </summary>
		private bool isEffect() {
			if (_ctrl != null) {
				if(!_ctrl.CheckCurrentGimmick(gimmick))return false;
			}
			if(_status.isInfiniteTurn)return true;
			var t =_currentTurn.Value;
			return Mathf.Clamp(t, 0, _turn.Value) == t;
		}
		/// <summary>
		/// Map gimmicks first require the unit in the filtered list; floor gimmicks hit it
		/// anywhere, and others need the position inside one of the collision boxes. Traps test the
		/// position against their range around the trap center.
		/// </summary>
		protected bool isHit(CharacterUnit unit, Vector2 mapPosition) {
			if (!isEffect()) return false;
			if (_status.isMapGimmick) {
				foreach(CharacterUnit c in getTargetList) {
					if(c != unit)continue;
					if(_status.data.floor) return true;
					GCollision collision;
					for (int i = _status.len - 1; 0 <= i; --i) {
						collision = _status.collision[i];
						if (GameUtility.IsHitBox(mapPosition, collision.point, collision.up, collision.scale.x, collision.scale.y))
							return true;
					}
				}
				return false;
			} else {
				if(!getTargetList.Contains(unit)) return false;
				return GameUtility.IsRange(_status.range, mapPosition, _mapPosition);
			}
		}
		protected List<CharacterUnit> GetHitUnits() {
			return GetHitUnits(false);
		}
		/// <summary>
		/// forceEffect skips the active-window check, which ViewUpdateEffect uses to target units
		/// on disappearance. The break adds each unit at most once, however many boxes contain it.
		/// </summary>
		private List<CharacterUnit> GetHitUnits(bool forceEffect) {
			if(!forceEffect && !isEffect()) return new List<CharacterUnit>();
			if (_status.isMapGimmick) {
				if(_status.data.floor) return getTargetList.ToList();
				var ret = new List<CharacterUnit>();
				foreach(CharacterUnit c in getTargetList) {
					GCollision collision;
					for (int i = _status.len - 1; 0 <= i; --i) {
						collision = _status.collision[i];
						if(!GameUtility.IsHitBox(c.mapPosition, collision.point, collision.up, collision.scale.x, collision.scale.y))continue;
						ret.Add(c);
						break;
					}
				}
				return ret;
			} else {
				return GameUtility.SearchRange_Simple(_status.range, _mapPosition, getTargetList);
			}
		}
		/// <summary>
		/// Builds "label:value" text, for example "ATK:10", or "ATK:10%" with the percent version.
		/// </summary>
		protected string TextToGimmickFormat(string text, object obj) { return string.Format("{0}:{1}", text, obj); }
		protected string TextToGimmickFormatPercent(string text, object obj) { return string.Format("{0}:{1}%", text, obj); }
		protected string TextToGimmickFormat(string text) { return text; }
		#endregion

		#region//--------------------------------------------
		/// <summary>
		/// Map gimmicks keep empty arrays and contribute no polygon. Traps build one from their
		/// range with Y negated, and the counts are cached for GetPolygonCount and SetPolygon.
		/// </summary>
		private void PolygonSetup() {
			if (_status.isMapGimmick) {
				_vtxs = _vtxs ?? new Vector3[0];
				_nols = _nols ?? new Vector3[0];
				_tris = _tris ?? new int[0];
			} else {
				GVector2 v = _mapPosition;
				GameUtility.GetRangePolygon(_status.range, v.x, -v.y, out _vtxs, out _nols, out _tris);
				vtxCount = _vtxs.Length;
				triCount = _tris.Length;
			}
		}

		private Vector3[] _vtxs, _nols;
		private int[] _tris;
		private int vtxCount, triCount;

		/// <summary>
		/// Adds to the caller's totals so one shared buffer can be sized for all gimmicks;
		/// SetPolygon must then be called in the same order. Example: gimmicks with 4 and 6
		/// vertices fill slots 0-3 and 4-9.
		/// </summary>
		public void GetPolygonCount(ref int vtx, ref int tri) { vtx += vtxCount; tri += triCount; }
		/// <summary>
		/// Writes only when marked dirty but always advances the offsets, so later gimmicks keep
		/// their slots. When disabled, vertices collapse to zero with a clear color, and triangle
		/// indices are shifted by currentVtx either way.
		/// </summary>
		public void SetPolygon(ref int currentVtx, ref int currentTri, Vector3[] vtxs, Vector3[] nols, int[] tris, Color[] cols) {
			if(_isUpdateDraw) {
				_isUpdateDraw = false;
				if (_enabled) {
					Color col = color;
					for (int i = vtxCount - 1; 0 <= i; --i) {
						vtxs[currentVtx + i] = _vtxs[i];
						nols[currentVtx + i] = _nols[i];
						cols[currentVtx + i] = col;
					}
				} else {
					for (int i = vtxCount - 1; 0 <= i; --i) {
						vtxs[currentVtx + i] = Vector3.zero;
						cols[currentVtx + i] = Color.clear;
					}
				}
				for (int i = triCount - 1; 0 <= i; --i) tris[currentTri + i] = currentVtx + _tris[i];
			}
			currentVtx += vtxCount;
			currentTri += triCount;
		}
		#endregion

		#region//--------------------------------------------
		/// <summary>
		/// _grant marks a triggered trap, _mainTarget a gimmick with a bar or label, and _blind an
		/// active blind state.
		/// </summary>
		private bool _grant, _mainTarget, _blind;
		private EntangledInt _life, _maxLife, _currentTurn, _repeat, _turn, _param1, _param2, _param3, _param4;
		/// <summary>
		/// Blind hides the object, effects and labels; BlindClear shows the object but keeps labels
		/// hidden, and BlindRestart hides it again, both only while blind; BlindEnd shows
		/// everything.
		/// </summary>
		public void BlindBegin() {
			_blind = true;
			SetBlindStatus(false, false);
		}
		public void BlindClear() {
			if (!_blind) return;
			SetBlindStatus(true, false);
		}
		public void BlindRestart() {
			if (!_blind) return;
			SetBlindStatus(false, false);
		}
		public void BlindEnd() {
			_blind = false;
			SetBlindStatus(true, true);
		}

		private void SetBlindStatus(bool objEnable, bool labelEnable) {
			if (_mos != null) {
				if(_mos.effect) _mos.effect.SetActive(objEnable);
				if(_mos.spriteController){
					// Any multiply color is cleared before the object is toggled.
					_mos.spriteController.mulColor = null;
					_mos.spriteController.SetActive(objEnable);
				}
			}
			foreach(var sc in floorEf)
				sc.SetActive(objEnable);
			if (hpBar) hpBar.cachedGameObject.SetActive(labelEnable);
			if (turnLabel) turnLabel.enabled = labelEnable;
			if (mark) mark.enabled = labelEnable;
		}
		#endregion

		private bool _target;
		/// <summary>
		/// Pauses the object and floor effects and clears the target mark; Update resumes them and
		/// CurrentMark sets the mark again.
		/// </summary>
		public void UpdateReset() {
			_target = false;
			if(_mos)_mos.Pause(true);
			foreach(var sc in floorEf) sc.Pause(true);
		}
		/// <summary>
		/// Drives the overall alpha; Setup sets its start and ViewUpdateEffect its target.
		/// </summary>
		private GameUtility.CLerp blend = 0.5f;
		public void Update() {
			// Pulses the HP bar alpha between 0.5 and 1 with the shared text phase.
			if(hpBar) hpBar.SetAlpha((globalTextT * 0.5f) + 0.5f);
			//-----▽表示更新
			if (!blend.isEnd) blend.time = 1;
			float AllAlpha=blend;
			if (turnLabel) {
				Color t=Color.Lerp(Color.white, color, globalTextT);
				t.a = AllAlpha;
				turnLabel.color = t;
				// The pop runs from 1 to 0 over half a second; scale is 4 - 3d, so d 0 gives 4x
				// and d 1 gives 1x.
				if (0 < updateTurnLabel) {
					updateTurnLabel = Mathf.Max(updateTurnLabel - Time.deltaTime * 2f, 0f);
					if (updateTurnLabel <= 0f) {
						turnLabel.alpha = 1f;
						turnLabel.cachedTransform.localScale = Vector3.one;
					} else {
						float d = GameUtility.EaseOutCubic(1 - updateTurnLabel);
						turnLabel.alpha = d;
						turnLabel.cachedTransform.localScale = Vector3.one * (4f - d * 3f);
					}
				}
			}
			Color c = Color.white;
			for (int i = floorEf.Length - 1; 0 <= i; --i) {
				var ef=floorEf[i];
				// A label-driven effect stays opaque once the counter is above 0; others follow
				// the fade.
				c.a = IsFixAlphaEffect(ef) ? 1f : AllAlpha;
				ef.mulColor = c;
				ef.Pause(false);
			}
			if (_mos) {
				_mos.Pause(false);
				if(shake != null && shake.isTime) {
					shake.Update();
					_mos.localPosition = shake.result;
				}
				// While a flash runs it owns addColor; otherwise the object fades through mulColor
				// when alpha is below 1, or shows the target highlight when marked.
				if(flash != null && flash.isTime) {
					flash.Update();
					_mos.addColor = flash.result;
				} else {
				if (AllAlpha < 1) {
					Color t = Color.white;
					t.a = IsFixAlphaEffect(_mos.effect) ? 1f : AllAlpha;
					_mos.mulColor = t;
				} else
					_mos.addColor = _target ? GameUtility.updateTargetColor : Color.clear;
				}
				// Sets depth from the effect's y plus the baseline bone's y, scaled by invHeight *
				// 100, so lower objects sort in front.
				if (mosPs) {
					var ElabPos = _mos.effect.cachedTransform.localPosition;
					ElabPos.z = (ElabPos.y + mosPs.cachedTransform.localPosition.y) * gm.invHeight * 100;
					_mos.effect.cachedTransform.localPosition = ElabPos;
				}
			}
		}
		bool IsFixAlphaEffect(SpriteEffectController ef){return ef != null && ef.IsLabelData() && 0 < _currentTurn.Value;}
		public void CurrentMark() {
			_target=true;
		}
		#region//--------------------------------------------
		/// <summary>
		/// Emits the hit, and shows a damage label once per result, only for linked results or the
		/// last hit. On the last hit, each attacker is handled once: counter, absorb heal, heal,
		/// then absorption. Returns true only if something was shown and the hit motion played.
		/// </summary>
		public bool HitCallBack(CharacterUnit attacker, SpriteUserSettingManager.HitType hitType, string endLabel, bool lastHit) {
			bool ret = false;
			var uiPosition = WaistTopPosition;
			var result = computeResult.GetDamageResult(attacker);
			if (result != null && result.calculate) {
				hitEmit(attacker, this);
				if (!result.isView) {//-----単体か最後のヒットだけ表示させる。
					if (result.isLink || lastHit) {
						damageEmit(new BattleLabelManager.DamageParams(result), this);
						result.isView = true;
					}
				}
				ret = true;
			}
			//---吸収にしろ反撃にしろ表示が一瞬被る、時間差で出るので吸収を優先表示
			if (lastHit && !computeResult.viewUnit.Contains(attacker)) {
				attacker.SimulateCounter(this);
				if(computeResult.absDmg.ContainsKey(attacker)) {
					healEmit(computeResult.absDmg[attacker], uiPosition);
					ret = true;
				}
				if(computeResult.heal != 0) healEmit(computeResult.heal, uiPosition);
				computeResult.viewUnit.Add(attacker);
				attacker.SimulateAbsoption(this);
			}
			return ret && HitMotionCallBack(hitType, endLabel, lastHit);
		}
		public void HitPlayCallBack(string endLabel, float startTime, float stopTime) {
		}
		/// <summary>
		/// Uses the sprite controller, falls back to the effect, then to the object's transform;
		/// flash and shake exist only for finite-life gimmicks. The spawned part follows its parent
		/// and destroys itself when done.
		/// </summary>
		public bool HitMotionCallBack(SpriteUserSettingManager.HitType hitType, string endLabel, bool lastHit) {
			if (_mos) {
				var sc = _mos.spriteController ?? _mos.effect;
				var part=hitTypeCall(hitType, !sc ? _mos.cachedTransform : sc.cachedTransform);
				if(flash != null) flash.Set(new Color(0.5f, 0, 0, 0.8f), 15);
				if(shake != null) shake.Set((Vector2.right * 10f), (Vector2.right * 3f), 20f);
				if(part) {
					part.parentLink = sc;
					part.SetPlayEndDestroy(true);
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Applies a result once, guarded by isCompute. Example: life 10, total damage 4 and heal 1
		/// give 7. noViewDamage is only reported through slipEmit, not subtracted here. Life at 0
		/// or below after a change removes the gimmick, and the method always returns false.
		/// </summary>
		public bool ComputeCommit() {
			int prevHp = hp;
			if (!computeResult.isCompute) {
				int total = computeResult.totalDamage;
				if (total != 0) _life.Value-=total;
				total = computeResult.noViewDamage;
				if(total != 0)slipEmit(total, total, this);
				foreach(var e in computeResult.absDmg.Values) _life.Value += e;
				if(computeResult.heal != 0) _life.Value += computeResult.heal;
				computeResult.isCompute=true;
				passive.gp.Refresh();
			}
			if(_mos)_mos.show = true;
			if(prevHp != hp && hpBar) {
				hpBar.SetProgress(hp / (float)_status.maxLife);
				if(hp <= 0) removeGimmick(gimmick);
			}
			return false;
		}
		public void CalculateReport(ref uint id) {
		}
		#endregion
		#region//--------------------------------------------
		/// <summary>
		/// Cached once so each hide call reuses the same converter.
		/// </summary>
		private static System.Converter<CharacterUnit, SpriteUserSettingManager.ICallObject> toCallObject=u=>u.callObject;
		float lostUpdateTime = 1f;
		/// <summary>
		/// Fades everything over half a second, scaled by the eased global phase. It returns true
		/// when nothing is left to fade or the timer has run out.
		/// </summary>
		public bool LostUpdate() {
			bool ret = true;
			lostUpdateTime = Mathf.Max(0f, lostUpdateTime - Time.deltaTime * 2f);
			float a = lostUpdateTime * GameUtility.EaseCircle(globalUpdateT);
			if (hpBar) {
				hpBar.SetAlpha(a);
				ret = false;
			}
			if (turnLabel) {
				turnLabel.alpha = a;
				ret = false;
			}
			if (_mos) {
				_mos.Pause(false);
				Color c = Color.white;
				if (_mos.effect) {
					c.a = _mos.effect.IsLabelData() ? 1f : a;
					_mos.effect.mulColor = c;
					ret = false;
				}
			}
			foreach(var ef in floorEf) {
				if (!ef) continue;
				ef.Pause(false);
				Color c=Color.white;
				c.a = ef.IsLabelData() ? 1f : a;
				ef.mulColor = c;
				ret = false;
			}
			ret |= lostUpdateTime <= 0f;
			return ret;
		}
		/// <summary>
		/// Destroys the label, bar and floor effects, but only drops the references to the map
		/// object and mark; every callback is cleared as well.
		/// </summary>
		public void Trash() {
			if (turnLabel) UnityEngine.Object.Destroy(turnLabel.cachedGameObject);
			if (hpBar) UnityEngine.Object.Destroy(hpBar.cachedGameObject);
			foreach(var ef in floorEf)
				if(ef) UnityEngine.Object.Destroy(ef.cachedGameObject);
			floorEf = null;
			_mos = null;
			mosPs = null;
			turnLabel = null;
			mark = null;
			hpBar = null;
			damageEmit = null;
			hitEmit = null;
			slipEmit = null;
			healEmit = null;
			hitTypeCall = null;
			removeGimmick = null;
			shake = null;
			flash = null;
		}
		#endregion
	}
}
