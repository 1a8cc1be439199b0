/*
 * Runs one attack action as a per-frame state machine. Start finds targets and gimmicks, spends
 * the attack cost, draws the range marker and works out damage ahead of time, or flags the action
 * as move-only. Update then steps through AttackPhase: movement, attack motions, waiting for chain
 * units, committing results, follow-up attacks, the result step and End. Each chain or follow unit
 * runs its own AttackChainInfo or FollowAttackInfo, which OtherUnitUpdate updates every frame and
 * removes once its Update returns true. When targets waiting to counter are found first,
 * ex-counter actions are queued and this attack's own damage computation is skipped.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BattleCompute;


// 攻撃時に各ユニットや、マーカーに処理を命令する。
namespace GameBattle {
	/// <summary>
	/// Callers set selectPos, searchPos, searchRot, paramInfo and targetDeck before Start runs, as
	/// Compute does for the ex-counter actions it creates.
	/// </summary>
	public class AttackInfo : ActionManager.ActionInfo {
		public float searchRot;
		public CharacterUnit.AttackParamInfo paramInfo;
		// パーティーインデックス取る場合はこれを回す
		public IEnumerable<CharacterUnit> targetDeck;

		public Vector2 selectPos = Vector2.zero;
		public Vector2 searchPos = Vector2.zero;
		/// <summary>
		/// Index of the next target for a multi-attack teleport, counting down through targets and
		/// then gimmicks; -1 means no teleport. Example: 2 targets and 1 gimmick give 2, so
		/// MoveRepeat visits gimmicks[0], then targets[1], then targets[0].
		/// </summary>
		private int teleport = -1;
		protected Vector2 avgPoint = Vector2.zero;

		/// <summary>
		/// Rises by 0.5 after each finished normal attack motion, so after two motions it is 2.0;
		/// EndPhase sets motion speed back to 1.0.
		/// </summary>
		private float atkSpeed = 1.0f;

		protected List<AttackChainInfo> chainUnits = new List<AttackChainInfo>();
		private List<FollowAttackInfo> followUnits = new List<FollowAttackInfo>();
		private List<CharacterUnit> chainList = new List<CharacterUnit>();
		/// <summary>
		/// chainList is cleared in FollowStart and reused to collect follow units, while
		/// resultChainList keeps the chain units for the result step.
		/// </summary>
		private List<CharacterUnit> resultChainList = new List<CharacterUnit>();
		private List<CharacterUnit> blowUnits = new List<CharacterUnit>();
		private List<AttackInfo> exCounterList = new List<AttackInfo>();

		protected AttackPhase phase;

		protected bool isMoveOnly;
		/// <summary>
		/// One-shot flags consumed by MountAction. Enemies clear isItem in Start, so the item view
		/// is never shown for them.
		/// </summary>
		private bool isItem = true;
		private bool isViewBuff = true;

		protected List<CharacterUnit> targets;
		protected List<Gimmick.IGimmick> gimmicks = new List<Gimmick.IGimmick>();

		protected CharacterUnit.IUnitData move;

		private ResultUpdate resultUpdater;

		private ICalculateObject atkDirTarget;

		private GameManager gm;
		private string buffLabel, debuffLabel;

		/// <summary>
		/// Count of chain units whose effect ChainUpdate has already emitted, and the time since
		/// the last emission.
		/// </summary>
		private int chainEmitIndex = 0;// 表示した回数
		private float chainTime = 0.0f;

		protected bool isExCounter;// コア主体エフェクトか
		private bool isBossTarget;// ボスが当たってるか

		/// <summary>
		/// Hits summed from chain units, the main damage and follow units; RewardCheck passes it on
		/// to the combo and hit-count rewards.
		/// </summary>
		private int comboCount;
		private int chainCount;

		// 通常派生スキル判定
		private bool isTypeNormalAttack { get { return atkType == CharacterBase.UseAttackType.Attack; } }
		protected virtual CharacterBase.UseAttackType atkType { get { return CharacterBase.UseAttackType.Attack; } }

		protected virtual bool IsExCounterMode { get { return false; } }

		/// <summary>
		/// Yields targets and then gimmicks without building a list; UpdateAveragePoint uses it for
		/// the target area.
		/// </summary>
		private IEnumerable<GameUtility.IModuleAccessor> modules {
			get {
				var m = targets.GetEnumerator();
				while(m.MoveNext()) yield return m.Current;
				var g = gimmicks.GetEnumerator();
				while(g.MoveNext()) yield return g.Current;
			}
		}
		protected IEnumerable<CharacterUnit> eBlowUnits { get { return blowUnits; } }

		// 続けて攻撃する系
		private void UnitRun() {
			move = new CharacterUnit.MoveUnitData(unit, unit.viewPosition, selectPos, true, null);
		}
		private void MoveEndCall() {
			// Turns each target's dirInverse to point from the attacker's selected position toward
			// that target.
			foreach(var u in targets) u.dirInverse = u.mapPosition - selectPos;
		}
		/// <summary>
		/// Called from MoveEnd and again from EndPhase. The flags make the item view and status
		/// effect run once either way, including on the move-only path, which only reaches
		/// EndPhase.
		/// </summary>
		protected void MountAction() {
			if(isItem) {
				gm.ViewUseItem(selectPos, unit);
				isItem = false;
			}
			if(isViewBuff) {
				unit.SetStatusEffect(buffLabel, debuffLabel);
				isViewBuff = false;
			}
		}
		private void AddSpeed() {
			// Speed-up applies only to normal attacks, not skills or secrets.
			if(!isTypeNormalAttack) return;
			atkSpeed += 0.5f;
			// もはや外部からの命令を受け付けない
			if(phase != AttackPhase.End) unit.SetMotionSpeed(atkSpeed);

			// Chain units are sped up together with the attacker.
			for(int i = chainUnits.Count - 1; 0 <= i; i--) chainUnits[i].AddSpeed(atkSpeed);
		}

		/// <summary>
		/// Returns false only when the unit is bound. mapPosition is already moved to selectPos by
		/// then.
		/// </summary>
		protected override bool Start() {
			gm = GameManager.instance;
			gm.mapMng.BeginDeadEnemyIncrement();
			unit.mapPosition = selectPos;
			// 移動前にバインド判定
			if(unit.buff.isBind()) return false;
			if(unit.isPlayer) gm.HideUseItem(selectPos, unit);
			SimulateGimmickEffect(selectPos);
			unit.StandUpdate_GimmickResult(out buffLabel, out debuffLabel);

			// Fills targets and gimmicks, so it must come before allLen is counted.
			SearchCheck();
			if(unit.isEnemy) isItem = false;
			
			int allLen = targets.Count + gimmicks.Count;
			if(isTypeNormalAttack) {
				// Multi-attack motions teleport to each hit object one by one, so the full target
				// lists are only handed to the unit when there is no teleport.
				teleport = unit.isMultiAttackMotion() ? allLen - 1 : -1;
				if(teleport < 0) {
					unit.SetUserTargets(targets.ToArray());
					unit.SetUserOtherTargets(gimmicks.ToArray());
				}
			}else {
				// スキル系は全キャラクター指定
				teleport = -1;
				unit.SetUserTargets(targets.ToArray());
				unit.SetUserOtherTargets(gimmicks.ToArray());
			}
			var marker = getMarker;// 線を引く

			marker.ClearPoint();

			marker.StartFadeOut();
			marker.topView = false;
			marker.lastBack = false;

			gm.StartDamageLabel();
			// イジェクト防止
			gm.AddPushUnit(unit);

			// モーションが入る攻撃判定一回でも通ってたら
			bool hasTargets = 0 != allLen;
			// 実際に効果を判定する
			if(hasTargets || paramInfo.compute.isGimmickList || (atkType == CharacterBase.UseAttackType.Skill && unit.isEnemy)) {
				isMoveOnly = false;

				// 攻撃コストの消費
				unit.ChakraConsumption(paramInfo, IsExCounterMode);
				marker.color = Color.white;
				marker.blockTexType = (!unit.isEnemy && atkType != CharacterBase.UseAttackType.Secret) ? BattleRangeBlock.TextureType.Normal : BattleRangeBlock.TextureType.Enemy;
				// The range circle is drawn at the search point with the center offset, using the
				// attack's rotation.
				marker.AddRangeCircle_Custom(searchPos + GameUtility.cCenterOffset, searchRot, paramInfo);
				// 攻撃のリザルトを組む
				Compute();
				return true;
			}else {
				// 移動のみ
				marker.SetColor(GameUtility.GetAtkLineColor(atkType), 0.5f);
				marker.AddPoint(unit.viewPosition);
				marker.AddPoint(selectPos);

				// Update handles a move-only action by running to selectPos and jumping straight
				// to End.
				isMoveOnly = true;
			}
			return true;
		}
		private void Compute() {
			isExCounter = false;

			// カウンターは諸々前
			if(!IsExCounterMode && atkType != CharacterBase.UseAttackType.Attack) {
				for(int i = targets.Count - 1; 0 <= i; i--) {
					var target = targets[i];
					if(!target.buff.isCounterWait) continue;
					if(target.isDefender == unit.isDefender) continue;

					int id = target.buff.ExCounterId;

					// ExCounterId 1 on a player target picks the secret counter; any other case
					// uses the skill counter.
					bool isSecret = 1 == id && target.isPlayer;
					AttackInfo ei = isSecret ? new ExCounterInfo_Secret() as AttackInfo : new ExCounterInfo_Skill();
					ei.selectPos = target.mapPosition;
					ei.searchPos = selectPos;
					ei.searchRot = 0.0f;
					ei.paramInfo = target.getExCounterParamInfo;

					// The counter searches the attacker's current deck for its own targets.
					ei.targetDeck = unit.CurrentEnumerable();
					target.attackType = isSecret ? CharacterBase.UseAttackType.Secret : CharacterBase.UseAttackType.Skill;

					InsertInfo(target, ei);
					exCounterList.Add(ei);
				}
				isExCounter = exCounterList.Count != 0;
			}
			// With any ex-counter queued, none of this attack's results are computed, and
			// ComputeCommit later returns early as well.
			if(isExCounter) return;

			unit.computeResult.Reset();
			unit.UpdatePassiveStatus();

			for(int i = targets.Count - 1; 0 <= i; i--) {
				var u = targets[i];
				u.computeResult.Reset();
				u.UpdatePassiveStatus();

				// Hitting a boss or a boss body part marks the attack for the boss reward
				// conditions in RewardCheck.
				isBossTarget |= (u.isBoss || u.bossParts == BossBase.Parts.Body);
			}
			for(int i = gimmicks.Count - 1; 0 <= i; i--) {
				var g = gimmicks[i];
				g.computeResult.Reset();
				g.buff.BuffReset();
				g.passive.ResetBuffResult();
				g.passive.SetBuffResult(g.buff);
			}

			if(paramInfo.compute.isChainBase()) {
				// 最初にディフェンダーから調べないと検知しないので入れ替え
				// 同陣営の巻き込み防止
				// この時点で取得できるターゲットは全部判定通過しているキャラクター
				int n = 0;
				// Enemy-side targets are searched first so defenders are found; same-side units in
				// targets are filtered out to avoid hitting allies.
				foreach(var u in GameUtility.SearchChainUnit(unit.currentDeck, targets.Where(u => u.isDefender != unit.isDefender))) {
					if(u == unit) continue;
					u.computeResult.Reset();
					u.UpdatePassiveStatus();

					// n is shared by both loops, so start delays keep rising: 0.4, 0.8, 1.2 and so
					// on, across target and gimmick chains.
					var wait = (++n) * 0.4f;
					var _chainUnit = new AttackChainInfo(u, wait, targets, gimmicks);
					chainUnits.Add(_chainUnit);
					chainList.Add(u);
					resultChainList.Add(u);

					comboCount += _chainUnit.comboCount;
				}
				foreach(var u in GameUtility.SearchChainUnit(unit.currentDeck, gimmicks)) {
					if(u == unit) continue;
					// A unit already chained from a target is not added again for gimmicks.
					if(chainList.Contains(u)) continue;

					u.computeResult.Reset();
					u.UpdatePassiveStatus();

					var wait = (++n) * 0.4f;
					var _chainUnit = new AttackChainInfo(u, wait, targets, gimmicks);
					chainUnits.Add(_chainUnit);
					chainList.Add(u);
					resultChainList.Add(u);

					comboCount += _chainUnit.comboCount;
				}
				chainCount = chainUnits.Count;
			}
			// The count from DamageComputes is scaled by the attacker's hit count; for example 3
			// times 2 adds 6 to comboCount.
			comboCount += (paramInfo.compute.DamageComputes(targets.ConvertAll(u => u as ICalculateObject), gimmicks.ConvertAll(g => g as ICalculateObject), IsExCounterMode, paramInfo.circle, searchPos) * (isTypeNormalAttack ? unit.GetAttackHitCount() : unit.GetExAttackHitCount()));

			unit.SetChainHitEffect(chainCount != 0);
			
			GimmickCheck(paramInfo, selectPos);
			RewardCheck(false);
			// Defenders flagged to be pushed are registered as blown units, which BlowStart later
			// uses for follow attacks.
			foreach(var defender in targets) {
				if(!defender.computeResult.isPush) continue;
				gm.AddPushUnit(defender);
				blowUnits.Add(defender);
				defender.SetupBlowCallBack();
			}

			gm.PushCharacterUpdate();
		}

		private IEnumerable<CharacterUnit> effectiveEnumerable() {
			yield return unit;
			foreach(var u in targets) yield return u;
			foreach(var u in resultChainList) yield return u;
			foreach(var followUnit in followUnits) yield return followUnit.unit;
		}
		protected void UpdateAveragePoint() {
			// With nothing hit, the attack faces and centers on the search point.
			if(targets.Count == 0 && gimmicks.Count == 0) avgPoint = searchPos;
			else {
				Vector2 min, max;
				// Example: min (0,0) and max (100,40) give avgPoint (50,20) and a targetAreaWidth
				// of 100.
				GameUtility.GetTargetArea(out min, out max, unit, modules);// 足すだけなので処理軽い
				unit.targetAreaWidth = max.x - min.x;
				avgPoint = (max + min) * 0.5f;
			}
		}

		/// <summary>
		/// Runs as the arrival callback of each teleport in MoveRepeat. It faces the current
		/// target, starts the motion and tells chain units that this target has been struck.
		/// </summary>
		private bool AttackStartMotion() {
			if(atkDirTarget != null) unit.dir = atkDirTarget.mapPosition - selectPos;
			unit.AnimAttack();
			// x is mirrored when the unit is reversed, so the camera check works on the on-screen
			// side.
			var x = (atkDirTarget == null ? selectPos.x : atkDirTarget.mapPosition.x) * (unit.isReverse ? -1 : 1);
			if((SystemConfig.virtualScreenWidth * 0.5f - 130.0f) < x) gm.SafeFollowTo(new Vector2(selectPos.x * 0.5f, 0.0f));

			// Check unlocks the struck target for each chain unit so it can begin its own attack
			// on it.
			for(int i = chainUnits.Count - 1; 0 <= i; i--) chainUnits[i].Check(atkDirTarget);// 終わってたら何もしない
			return false;
		}
		
		// 連鎖カットイン場面
		public override void ChainUpdate() {
			var max = chainUnits.Count;
			
			if(!_chainCutIn) {
				bool f = true;
				for(int i = max - 1; 0 <= i; i--) f &= chainUnits[i].isWait;

				// With no chain units the cut-in counts as done at once, so Update is not held
				// back.
				if(max <= 0) _chainCutIn = true;
				else if(f) EmitChainCutInEffect(chainList);
			}

			if(max <= chainEmitIndex) return;// 終了
			chainTime += Time.deltaTime;
			if(0.045f < chainTime) {
				var u = chainUnits[chainEmitIndex++].unit;
				if(u.isEnemy) EmitChainEffect(u, true);
				chainTime = 0.0f;
			}
		}
		private bool MoveUpdate() {
			if(move != null) if(move.Update()) move = null;
			return move != null;
		}
		protected override void Update() {
			ChainUpdate();
			// 移動優先
			if(MoveUpdate() || !_chainCutIn) {
				OtherUnitUpdate();
				return;
			}
			// 移動のみ処理（前後処理の不手際防止のため、MoveUpdateと2回に分けて対処）
			if(isMoveOnly && !unit.isBossParts) {
				if(unit.viewPosition != selectPos) UnitRun();
				isMoveOnly = false;
				phase = AttackPhase.End;
			}else {
				MainUpdate();
			}

			// カウンター等回収不能時の処理
			OtherUnitUpdate();
		}
		/// <summary>
		/// Moves on at most one phase per call. The order is Start, Move, MoveEnd, then MoveRepeat
		/// and Attack looping while teleport is 0 or more, then AttackEnd, ChainWait, Compute,
		/// FollowStart, FollowWait, Result and End.
		/// </summary>
		protected virtual void MainUpdate() {
			switch(phase) {
				// ファースト受付
				case AttackPhase.Start:
					// Boss parts skip movement.
					phase = unit.isBossParts ? AttackPhase.MoveEnd : AttackPhase.Move;
					UpdateAveragePoint();
					break;
				// 移動開始
				case AttackPhase.Move:
					// The unit only runs when it is at least 200 units away (200 squared is
					// 40000).
					if(40000.0f <= (selectPos - unit.viewPosition).sqrMagnitude) {
						UnitRun();
						// 移動時間の調整
						move.SetEndT(0.45f);
					}
					phase = AttackPhase.MoveEnd;
					break;
				// 移動完了
				case AttackPhase.MoveEnd:
					MoveEndCall();
					MountAction();

					if(0 <= teleport) phase = AttackPhase.MoveRepeat;
					else {
						phase = AttackPhase.Attack;
						unit.dir = avgPoint - selectPos;
					}
					break;

				// テレポート攻撃
				case AttackPhase.MoveRepeat:
					int targetsLen = targets.Count;
					// Indexes past the target count map onto gimmicks, matching the countdown
					// described at the teleport field.
					if(targetsLen <= teleport) atkDirTarget = gimmicks[teleport - targetsLen];
					else atkDirTarget = targets[teleport];
					teleport--;

					var m = atkDirTarget.getModule;
					unit.SetUserTargets(m);
					// Teleports next to the target and runs AttackStartMotion on arrival.
					move = new CharacterUnit.TeleportUnitData(unit, m.viewPosition, AttackStartMotion);
					phase = AttackPhase.Attack;
					break;
				case AttackPhase.Attack:
					// Waits for the attack motion to end before speeding up and choosing the next
					// teleport or AttackEnd.
					if(unit.isPlay()) break;// 攻撃モーションの終了待機
					AddSpeed();
					phase = teleport < 0 ? AttackPhase.AttackEnd : AttackPhase.MoveRepeat;
					break;
				// 攻撃終了
				case AttackPhase.AttackEnd:
					AttackEnd();
					break;
				// チェイン終了
				case AttackPhase.ChainWait:
					ChainWait();
					break;
				// 結果は先に組んでおく
				case AttackPhase.Compute:
					ComputeCommit();
					break;
				// 追撃
				case AttackPhase.FollowStart:
					FollowStart();
					break;
				case AttackPhase.FollowWait:
					FollowWait();
					break;
				// 撃沈含むリザルト
				case AttackPhase.Result:
					ResultUpdate();
					break;
				case AttackPhase.End:
					EndPhase();
					break;
				default:break;
			}
		}
		// -------------
		protected void AttackEnd() {
			gm.SafeZoomReset();
			gm.BossEnable(true);
			
			// A unit moved away by teleports returns to selectPos and goes idle on arrival.
			if(unit.viewPosition != selectPos && !unit.isBossParts) move = new CharacterUnit.TeleportUnitData(unit, selectPos, unit.AnimIdle);
			else unit.AnimIdle();
			phase = AttackPhase.ChainWait;
		}
		// 点穴ラグチェック（点穴は同時判定 -> コア主体は点穴待ちなので、撃沈エフェクトが出る演算終了を待つ）
		protected void ChainWait() {
			// Chain units are removed by OtherUnitUpdate once they finish, so this waits for all
			// of them.
			if(!chainUnits.Any()) phase = AttackPhase.Compute;
		}
		protected void ComputeCommit() {
			// The phase is set first so the early returns still move on.
			phase = AttackPhase.FollowStart;
			if(isMoveOnly || isExCounter) return;

			// ユニットの順でやると撃沈が出なくなるので、ダメージを与えるやつ先
			var rm = paramInfo.compute.ComputeCommit();
			foreach(var u in chainList) u.ComputeCommit();

			if(rm.Length == 0) return;
			if(IsExCounterMode) return;// 応撃では流用しない

			foreach(var u in rm) InsertInfo(u, new CounterInfo());
		}
		// フォローアタックの演算予約
		protected void FollowStart() {
			// chainList is emptied so BlowStart can refill it with follow units. The cut-in flag
			// is set so Update does not wait for a cut-in again.
			chainList.Clear();
			_chainCutIn = true;
			BlowStart();// 撃沈演算
			phase = AttackPhase.FollowWait;
		}
		// フォロー攻撃終了待機
		protected void FollowWait() {
			// Waits until OtherUnitUpdate has removed every follow unit.
			if(followUnits.Any()) return;

			if(chainList.Any()) {
				foreach(var u in chainList) u.ComputeCommit();// フォローアクセスを止めるだけ
				foreach(var u in blowUnits) u.ComputeCommit();
				gm.SafeZoomReset();
			}

			getMarker.enable = false;
			GameManager.instance.EndDamageLabel();
			// Results cover the attacker, targets, chain units and any remaining follow units.
			resultUpdater = new ResultUpdate(effectiveEnumerable());
			phase = AttackPhase.Result;
		}
		// 結果待機
		protected void ResultUpdate() {
			if(resultUpdater.Update()) phase = AttackPhase.End;
		}

		// -------------
		// 終了時の処理
		protected void EndPhase() {
			if(targets != null) foreach(var target in targets) target.AnimIdle();
			MountAction();
			unit.SetMotionSpeed(1.0f);
			unit.AnimIdle();
			unit.ResetSumiLine();

			getMarker.ClearPoint();
			gm.mapMng.EndDeadEnemyIncrement();

			SetEnd();
		}
		// コア攻撃蘇生処理、フォロー追撃は攻撃順番でソート済みなのでこのまま回してOKだと思う。
		private void OtherUnitUpdate() {
			for(int i = chainUnits.Count - 1; 0 <= i; i--) {
				if(chainUnits[i].Update()) chainUnits.RemoveAt(i);
			}
			for(int i = followUnits.Count - 1; 0 <= i; i--) {
				if(followUnits[i].Update()) followUnits.RemoveAt(i);
			}
		}

		protected override void AddEnd() { }

		// ********************************

		// 攻撃処理
		protected virtual void SearchCheck() {
			// Fills targets and gimmicks by reference, and keeps the same list references as the
			// unblinded sets.
			GameManager.SearchUnit(unit, searchPos, searchRot, selectPos, paramInfo, targetDeck, GetGimmickList(paramInfo), ref targets, ref gimmicks);
			
			_noBlindTargets = targets;
			_noBlindGimmick = gimmicks;
		}
		private void BlowStart() {
			// 撃沈時の追加攻撃
			if(!blowUnits.Any()) return;

			foreach(var t in blowUnits) {
				t.computeResult.DamageReset();
				t.UpdatePassiveStatus();
			}

			// 吹き飛ぶ機体をさらに吹き飛ばす処理
			{
				int n = 0;
				foreach(var u in GameUtility.SearchChainUnit(unit.currentDeck, blowUnits)) {
					if(u == unit) continue;
					if(u.isBossParts) continue;
					// Only units that can pursue the blown units become follow attackers.
					if(!u.IsPursuit(blowUnits)) continue;

					u.UpdatePassiveStatus();

					var _followUnit = new FollowAttackInfo(u, (++n) * 0.4f, blowUnits);
					int hitCount = _followUnit.comboCount;
					// Follow units that would land no hit are dropped and not counted.
					if(hitCount == 0) continue;

					followUnits.Add(_followUnit);
					chainList.Add(u);
					comboCount += hitCount;
				}
				
				// 最終追撃終了後にオート再開させるようにする
				if(followUnits.Any()) {
					EmitFollowEffect();
					// Rewards are updated again with the follow hits added. Skill-use counts are
					// not added twice because isFollow returns early.
					RewardCheck(true);
					var hitList = new List<CharacterUnit>();
					foreach(var u in followUnits) {
						foreach(var tu in u.GetResultTarget()) {
							if(hitList.Contains(tu)) continue;
							hitList.Add(tu);
						}
					}
					// The camera centers on the distinct units hit by follow attacks, with Y
					// flipped.
					gm.SafeFollowTo(GameUtility.GetAveragePoint(null, hitList).FlipY());
					gm.SafeZoom(0.9f);
				}
			}
		}
		
		private void RewardCheck(bool isFollow) {
			// Only non-enemy attackers update sub-missions.
			if(unit.isEnemy) return;
			gm.SetMaxSubAchivement(GameConfig.SubMissionConditionType.HitCount, comboCount);
			if(isBossTarget) {
				// Normal attacks pass 0 and skills or secrets pass 1.
				gm.SetSubAchivement(GameConfig.SubMissionConditionType.BossAttack, isTypeNormalAttack ? 0 : 1);
				// ボス当てた最後もらえる
				gm.SetSubAchivement(GameConfig.SubMissionConditionType.ComboLastAttack, chainCount+1);
			}
			gm.SetMaxDamage(paramInfo.compute.MaxDamage());
			SafeComboBonusCall(comboCount);

			if(isFollow) return;
			switch(atkType) {
				case CharacterBase.UseAttackType.Skill:
					gm.AddSubAchivement(GameConfig.SubMissionConditionType.SkillUsed, 1);
					break;
				case CharacterBase.UseAttackType.Secret:
					gm.AddSubAchivement(GameConfig.SubMissionConditionType.SSkillUsed, 1);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Declaration order differs from the run order: MainUpdate goes AttackEnd, then ChainWait,
		/// then Compute.
		/// </summary>
		public enum AttackPhase {
			Start = 0,// 初期化
			// 攻撃動作フェイズ
			Move,		// 移動
			Teleport,	// 瞬間移動
			MoveEnd,	// 移動完了判定
			MoveRepeat,	// 移動
			Attack,		// 攻撃開始
			SkillLoad,	// スキル変化も踏まえた攻撃時のモーション待機

			// 攻撃結果フェイズ
			AttackWait,	// ターゲットがいなかった時の処理
			AttackEnd,	// 攻撃終了
			Compute,	// ChainInfoの演算結果までの計算を済ませる
			ChainWait,	// 使われたユニットの処理終了まで待機（点穴、応撃でネストを作れる）

			// 追撃記述
			FollowStart,// 追撃
			FollowWait,	// もしあったら待機

			Result,		// 撃沈やレベルアップ処理
			
			End,		// 終了
		}
	}
	
	// *------------------------------------------------------------------------------*
	// ================================================================================
	// 攻撃ユニット毎の動作
	// ================================================================================
	public class AttackChainInfo {
		public CharacterUnit unit { get; private set; }
		protected CharacterUnit.AttackParamInfo atkInfo;
		protected int hitCount;
		/// <summary>
		/// Example: 2 landed hits with a chain hit count of 3 give 6.
		/// </summary>
		public int comboCount { get { return hitCount * unit.GetChainAttackHitCount(); } }

		private int len;
		private bool[] atks;
		private float wait;
		protected List<ICalculateObject> targets = new List<ICalculateObject>();
		private Vector2 startDir = Vector2.zero;
		public bool isLastAction {
			get {
				for(int i = 0; i < len; i++) if(targets[i] != null) return false;
				return true;
			}
		}

		// 現在選択地点に被る
		private bool isCurrentSelect;

		private CharacterUnit.TeleportUnitData move;
		private GameUtility.IModuleAccessor dirTarget;
		/// <summary>
		/// Chain attacks face opposite the target's own direction; FollowAttackInfo overrides this
		/// to face the target.
		/// </summary>
		protected virtual GameUtility.IModuleAccessor dir { set { unit.dir = -value.dir; } }

		protected AttackChainInfo(CharacterUnit unit, float wait) {
			this.unit = unit;
			this.wait = wait;

			startDir = unit.dir;
			
			atkInfo = unit.attackInfo;
			// The unit's previous result is cleared as soon as it is queued, before its wait runs
			// out.
			unit.computeResult.Reset();// 待機時間などの時点でリザルト消す

			unit.buffVisible = false;
			unit.SetChainHitEffect(true);
		}

		public AttackChainInfo(CharacterUnit unit, float wait, IEnumerable<CharacterUnit> targetList, IEnumerable<Gimmick.IGimmick> gimmickList) : this(unit, wait) {
			foreach(var target in GameUtility.SearchRange_Simple(atkInfo.circle, unit.mapPosition, targetList)) {
				// 軸足
				if(target.Equals(unit)) isCurrentSelect = true;
				if(!atkInfo.compute.ChainDamage(target)) continue;
				atkInfo.compute.ChainSelfCalculate();
				targets.Add(target);

				// A hit counts only when a chain result for this unit exists and hit.
				var _result = target.computeResult.chainDamage[unit];
				hitCount += _result != null && _result.isHit ? 1 : 0;
			}
			if(gimmickList != null) foreach(var target in GameUtility.SearchRange_Simple(atkInfo.circle, unit.mapPosition, gimmickList)) {
				if(!atkInfo.compute.ChainDamage(target)) continue;
				atkInfo.compute.ChainSelfCalculate();
				targets.Add(target);
				
				var _result = target.computeResult.chainDamage[unit];
				hitCount += _result != null && _result.isHit ? 1 : 0;
			}

			SetUp();
		}

		/// <summary>
		/// Must run after targets are filled; null entries start out unlocked.
		/// </summary>
		protected void SetUp() {
			len = targets.Count;
			atks = new bool[len];
			for(int i = len - 1; 0 <= i; i--) atks[i] = targets[i] == null;
		}

		public void Check(ICalculateObject target) {
			if(target == null) return;
			int i = targets.IndexOf(target);
			if(i < 0) return;
			atks[i] = true;

			// If a teleport is pending with no target yet, it is pointed at the newly unlocked
			// target.
			if(dirTarget == null && move != null) SetTarget(i);
		}
		/// <summary>
		/// Unlocks every target at once. Follow attacks use it so they do not wait for the main
		/// attacker.
		/// </summary>
		public void CheckAll() {
			for(int i = 0; i < len; i++) {
				atks[i] = true;
				if(targets[i] == null) continue;
				if(dirTarget == null && move != null) SetTarget(i);
			}
		}
		private void SetTarget(int i) {
			dirTarget = targets[i] == null ? null : targets[i].getModule;
			unit.SetUserTargets(dirTarget);
			// The angle falls in 0 to π when the target faces x of 0 or more, otherwise in -π to
			// 0. The exit point lies 20 units from the target on that half circle.
			var radian = UnityEngine.Random.value * Mathf.PI * (dirTarget.dir.x < 0.0f ? -1 : 1);
			move.exitPoint = dirTarget.viewPosition + new Vector2(Mathf.Cos(radian), Mathf.Sin(radian)) * 20.0f;
			// Clearing the slot stops the same target being attacked twice and marks progress for
			// isLastAction.
			targets[i] = null;
		}

		private bool MoveUpdate() {
			if(move != null) if(move.Update()) move = null;
			return move != null;
		}
		public bool isWait { get { return true; } }
		
		public void AddSpeed(float speed) {
			unit.SetMotionSpeed(speed);
		}

		private bool Attack() {
			dir = dirTarget;
			unit.AnimAttackChain();
			return false;
		}

		private bool Idle() {
			unit.dir = startDir;
			unit.AnimIdle();
			return false;
		}


		// trueで終了
		public virtual bool Update() {
			unit.BlindClear();
			if(MoveUpdate()) return false;

			if(dirTarget != null) {
				// 終わるまでnowBusy
				if(unit.isPlay() && !unit.isPlayLoop()) return false;
				dirTarget = null;
			}

			bool b = true;
			for(int i = 0; i < len; i++) {
				b &= atks[i];
				if(!atks[i] || targets[i] == null) continue;

				// Only the first teleport carries the start delay; later ones start at once.
				move = new CharacterUnit.TeleportUnitData(unit, wait, Attack);
				wait = 0.0f;
				SetTarget(i);
				return false;
			}
			// Any locked target keeps the unit waiting for Check.
			if(!b) return false;

			if(unit.mapPosition != unit.viewPosition) {
				move = new CharacterUnit.TeleportUnitData(unit, unit.mapPosition, Idle);
				return false;
			}

			if(!isCurrentSelect) {
				unit.buffVisible = true;
				unit.BlindRestart();
			}
			return true;
		}
	}

	/// <summary>
	/// A follow attack on blown units: same routine as a chain, but all targets unlocked at once,
	/// facing the target, and with the hit list exposed for camera focus.
	/// </summary>
	public class FollowAttackInfo : AttackChainInfo {
		private List<CharacterUnit> targetResult = new List<CharacterUnit>();
		public FollowAttackInfo(CharacterUnit unit, float wait, IEnumerable<CharacterUnit> targetList) : base(unit, wait) {
			foreach(var target in GameUtility.SearchRange_Simple(atkInfo.circle, unit.mapPosition, targetList)) {
				// Units already at zero HP are skipped.
				if(target.hp <= 0) continue;
				if(!atkInfo.compute.FollowDamage(target)) continue;
				atkInfo.compute.FollowSelfCalculate();
				targets.Add(target);
				targetResult.Add(target);

				// Hits are read from the follow-damage results instead of the chain-damage
				// results.
				var _result = target.computeResult.followDamage[unit];
				hitCount += _result != null && _result.isHit ? 1 : 0;
			}

			SetUp();
			CheckAll();
		}

		protected override GameUtility.IModuleAccessor dir { set { unit.dir = value.mapPosition - unit.mapPosition; } }

		public List<CharacterUnit> GetResultTarget() { return targetResult; }
	}
}
