/*
 * キャラクタ攻撃計算
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BattleCompute
{
	//実際に計算する処理はこっち
	public class CharacterUnitCompute
	{
		// 体力の区分 (the battle scripts name it as ComVital)
		public class Vital { }

		/// <summary>
		/// Selects how a pass runs. DamageComputes sets Normal, the chain and follow methods set
		/// Chain, and CounterCompute sets Counter. Blow is only rolled in Normal, and
		/// ScapeGoatCheck is skipped in Counter.
		/// </summary>
		private enum ComputeType
		{
			Normal,
			Chain,
			Counter//カウンターと敵の固定ダメージに使用
		}
		
		//計算時のダメージ状況を入れる
		public class DamageStatus : BuffParam 
		{
			/// <summary>
			/// Before it reaches atkValue, AddPassiveStatus multiplies it by otherRate. For
			/// example, 1.2 with an otherRate of 1.5 becomes 1.8.
			/// </summary>
			public float			dmgRate			= 1f;		//攻撃力倍率
			public float			otherRate		= 1f;		//その他の攻撃力倍率
			/// <summary>
			/// Scales the base critical chance of 0.03125 in DamageCalculate. A value of 2 gives a
			/// 6.25% chance.
			/// </summary>
			public float			criticalRate	= 1f;		//クリティカル倍率
			/// <summary>
			/// Fraction of the final mainE plus subE that Absorption adds to the owner's heal. A
			/// value of 0 or less skips absorption.
			/// </summary>
			public float			absRate;					//吸収の倍率
			public bool				protectBreak;				//プロテクト無効フラグ
			public bool				noAttribute;				//属性系補正に関しての無効
			/// <summary>
			/// Copied to result.isLink. DamageCompute sets it true only for the dmgBox hits.
			/// </summary>
			public bool				linkDamage;					//連鎖ダメージ
			public bool				ignoreRelief;				//軽減を無視！
			/// <summary>
			/// Filled by chain passives. AddChainPassiveStatus adds it to the owner's heal only
			/// when it is positive.
			/// </summary>
			public int				heal;						//回復量
			public int				chakra;						//チャクラ回復量
		}
		
		/// <summary>
		/// A non-null buffType marks a buff waiting to be registered. CheckBuff consumes it and
		/// resets buffType and expand, so each script application registers at most once.
		/// </summary>
		public abstract class BuffParam
		{
			public BuffType?	buffType;		//付与するバフの種類
			/// <summary>
			/// Base index passed to ds.Check and ds.Fix in AddBuff. The value and turn counts are
			/// read from this slot and the slots after it.
			/// </summary>
			public int			buffSlot;		//ターン等の数値のscript上の位置
			public bool			expand;			//拡張フラグ
		}
		
		//計算したダメージのデータ
		public class DamageInfo : BuffParam
		{
			// 体力情報 (named by the battle scripts as VitalInfo)
			public class VitalInfo { }

			/// <summary>
			/// When non-null, this wins over dmgFix, dmgPercent and life in DamageCompute's else-if
			/// chain.
			/// </summary>
			public float?						dmgRate;		//攻撃力倍率
			/// <summary>
			/// Each entry becomes its own linked hit in comp.dmgBox. This is in addition to the hit
			/// from dmgRate, which is still computed.
			/// </summary>
			public float[]						dmgBox;			//攻撃力倍率分割　技で攻撃力倍率が多段の物
			public int?							dmgFix;			//固定ダメージ
			/// <summary>
			/// Example: hp 1000, already committed damage 300, hit 600, fixUnder 200. Since
			/// 1000-300-600=100 is below 200, the hit shrinks to 500.
			/// </summary>
			public int							fixUnder;		//残HPがこの値を下回らないようにする許可値 0で設定しない
			/// <summary>
			/// Fraction of the target's current hp. For example, 0.25 of 1000 hp gives 250, and the
			/// result is capped at hp-1.
			/// </summary>
			public float?						dmgPercent;		//割合ダメージ
			/// <summary>
			/// The target's hp is brought down to this value. The damage is hp minus life, never
			/// below 0.
			/// </summary>
			public int?							life;			//固定HP
			public bool							protectBreak;	//プロテクト無効フラグ
			public float						absRate;		//吸収の倍率
			public int?							heal;			//回復
			public int?							chakra;			//チャクラ回復
			public bool							noAttribute;	//属性系補正に関しての無効
			/// <summary>
			/// Subtracted, together with the owner's sensor, from the target's scapeGoat chance in
			/// ScapeGoatCheck.
			/// </summary>
			public float						scapeGoatIgnore;//身代わり無視値
			public bool							ignoreRelief;	//軽減を無視！
			
			/// <summary>
			/// One DamageInfo is shared by all targets. DamageCompute calls this before each target
			/// so that script values from the previous target do not carry over.
			/// </summary>
			public void Init()
			{
				dmgRate = null;
				dmgBox = null;
				dmgFix = null;
				fixUnder = 0;
				dmgPercent = null;
				life = null;
				protectBreak = false;
				absRate = 0f;
				heal = null;
				chakra = null;
				noAttribute = false;
				scapeGoatIgnore = 0f;
				ignoreRelief = false;
			}
		}
		
		/// <summary>
		/// Cached by DefaultSetting and used for every RandomValue roll. DefaultSetting must run
		/// before any calculation.
		/// </summary>
		private static GameManager			gGm;

		/// <summary>
		/// Written by each public entry point. It decides whether blow and scapegoat checks run.
		/// </summary>
		private ComputeType					type;			//計算時のフラグ
		private CharacterBase.UseAttackType	atkType;		//使用した攻撃のタイプ	
		private ICalculateObject			owner;			//計算を開始する攻撃者
		/// <summary>
		/// Reassigned per target in DamageCompute, RateCalculate and DamageCalculate. randCheck
		/// records it in buffProtect.
		/// </summary>
		private ICalculateObject			buffTarget;		//バフ毎に変化する防御者
		private Skill						skill;			//計算に使用するスキル
		private BattleScript.Param			detail;			//計算する技の説明書
		/// <summary>
		/// Default duration taken from the skill. It is used for gimmicks and for buffs whose
		/// script gives no turn count.
		/// </summary>
		private int							ownerTurn;		//攻撃者の技の持続ターン
		private bool						chain;			//チェイン！（連鎖フラグ
		private bool						share;			//共有バインド！
		private bool						pSensor;		//プロテクトセンサー(検知無効付与対策！
		/// <summary>
		/// Gates whether gimmicks join DamageComputes and whether isDamageScript reports true.
		/// </summary>
		private bool						isDamage;		//ダメージ計算を行うかどうか（ゲージ用計算フラグ
		/// <summary>
		/// Highest counter level found by ScriptCheck. When it is above 0 and not in counter mode,
		/// DamageCompute only registers the counter id.
		/// </summary>
		private int							exCounter;		//カウンターのレベル
		/// <summary>
		/// Bind turns from a shared Bind applied to a target. ShareBindSet later gives the same
		/// turns to the owner.
		/// </summary>
		private int							shareBind;		//共有バインドターン数
		/// <summary>
		/// Reset to ownerTurn for each target and overwritten by AddBuff. For the owner's own pass
		/// it becomes comp.transTurn.
		/// </summary>
		private int							cacheTurn;		//バフターンを連続更新・共有用
		private string						exLabel = string.Empty;//カウンターの名前
		/// <summary>
		/// Not set by this object's own methods. CheckInvalidate's neighbour CounterCheck writes it
		/// on the countering unit's compute object, and CounterCompute reads it as dmgRate.
		/// </summary>
		private float						counterRate;	//カウンターレート。CounterComputerの時だけ必要
		/// <summary>
		/// Stays at -1 until SetSkill copies skill.skillBoneId.
		/// </summary>
		private int							_useGimmickId = -1;//技からの使用ギミックID
		
		/// <summary>
		/// Set by DamageComputes or CounterCompute and cleared by ComputeCommit. MaxDamage returns
		/// 0 while it is null.
		/// </summary>
		private IEnumerable<ICalculateObject>	targets;		//計算対象
		private IEnumerable<ICalculateObject>	gimmicks;		//ギミック対象
		
		private BattleScript.PassiveStatus		ownerPassive;	//攻撃者の持つパッシブ
		private BuffStatus						targetBuff;		//防御者の状態異常
		private BattleScript.PassiveStatus		targetPassive;	//防御者の持つパッシブ
		private bool							targetIsDefender;//防御者が守護者か
		/// <summary>
		/// Read by randCheck to decide debuff immunity against the other side.
		/// </summary>
		private BossBoostData					targetBoost;	//防御者のボスブースト使用状況
		
		/// <summary>
		/// Rebuilt by ScriptCheck on every script change. Each entry's turn is derived from
		/// ownerTurn.
		/// </summary>
		private List<Gimmick.Data>				useGimmick = new List<Gimmick.Data>();//ギミックを作成するときにリストに格納する。
		
		/// <summary>
		/// Reused for every target. Init must clear it before the scripts fill it.
		/// </summary>
		private DamageInfo						info = new DamageInfo();
		
		/// <summary>Unityのstatic変数の初期化毎に初期化を行う場合にこれに登録する</summary>
		public static void DefaultSetting()
		{
			// Caches the manager so static state is refreshed whenever Unity re-initialises
			// statics.
			gGm = GameManager.instance;
		}
		
		//=================================================================================================================================
		
		/// <summary>計算する対象</summary>
		public ICalculateObject Owner{ get{ return owner; } }
		/// <summary>ギミック計算に使用されるデータ</summary>
		public IEnumerable<Gimmick.Data> gimmickList
		{
			get
			{
				// Yields lazily from the live list, so callers see its contents as they are at
				// enumeration time.
				var e = useGimmick.GetEnumerator();
				while (e.MoveNext()) yield return e.Current;
			}
		}
		/// <summary>ギミック計算の有無</summary>
		public bool isGimmickList { get { return useGimmick.Any(); } }
		/// <summary>技からの使用ギミックID EnemyDataで指定したIDを返す</summary>
		public int useGimmickId { get { return _useGimmickId; } }
		/// <summary>ダメージが発生する計算なのか？</summary>
		public bool isDamageScript() { return isDamage && !isExCounter(); }
		/// <summary>連鎖なのか？</summary>
		public bool isChainBase() { return chain && !isExCounter(); }//計算の原因がカウンターだった場合は計算不可
		/// <summary>カウンターなのか？</summary>
		public bool isExCounter() { return exCounter > 0; }
		/// <summary>カウンターの回数を返す</summary>
		public int isExCounterChakra() { return exCounter; }
		/// <summary>カウンターの名前を返す</summary>
		public string getExLabel() { return exLabel; }
		
		//計算がなされる対象
		IEnumerable<GameBattle.GameUtility.IModuleAccessor> modules
		{
			// Yields the target modules first, then gimmick modules when gimmicks were kept. It
			// requires targets to be set.
			get
			{
				foreach (var target in targets)
				{
					yield return target.getModule;
				}
				if (gimmicks != null)
				{
					foreach (var target in gimmicks)
					{
						yield return target.getModule;
					}
				}
			}
		}
		
		//=================================================================================================================================
		
		public void SetOwner(ICalculateObject owner)
		{
			// Must run before any calculation. Every public compute method returns early or
			// dereferences owner.
			this.owner = owner;
			ownerPassive = owner.passive;
		}
		
		/// <summary>攻撃のセット</summary>
		public void SetSkill(Skill skill, CharacterBase.UseAttackType atkType)
		{
			this.skill = skill;//後々の為にスキル情報自体をセットしておく
			this.atkType = atkType;
			
			// The skill's script is parsed into a new Param, replacing any earlier detail.
			detail = new BattleScript.Param(skill.script);
			
			// ownerTurn must be set before ScriptCheck, because gimmick turns are built from it
			// there.
			ownerTurn = skill.turn;
			
			_useGimmickId = skill.skillBoneId;

			ScriptCheck();
			
		}
		
		/// <summary>詳細情報を直接スクリプトでセットする</summary>
		public void SetScriptDetail(string source)
		{
			// skill and ownerTurn are left unchanged, so gimmick turns still come from the last
			// skill set.
			detail = new BattleScript.Param(source);
			
			ScriptCheck();
		}
		
		/// <summary>スクリプトに入力された値の分析</summary>
		void ScriptCheck()
		{
			// These flags are OR-ed or maxed across details, so they must start cleared for each
			// new script.
			chain = false;
			share = false;
			pSensor = false;
			exCounter = 0;
			
			useGimmick.Clear();
			
			// The loop variable shadows the detail field. Each script detail contributes to the
			// flags.
			foreach (var detail in detail)
			{
				//--------------
				chain |= detail.isChain && !detail.current;//現在は連鎖しない
				
				//--------------
				share |= detail.isShare;
				
				//--------------
				pSensor |= detail.isProtectSensor;
				
				//--------------
				exCounter = Mathf.Max(exCounter, detail.getExCounter);
				
				//--------------
				var exID = detail.getExCounterID;
				// this.exLabel changes only when the lookup succeeds, so the last detail with a
				// known id wins.
				string exLabel;
				// Ids below 0 mean no counter name. The key format is skill_name_ followed by the
				// id.
				if (0 <= exID) if (SingleObject<ResourceManager>.instance.getLanguageString.TryGetValue(string.Format("skill_name_{0}", exID), out exLabel)) this.exLabel = exLabel;
				
				var gimmickData = detail.gimmick;
				if (gimmickData != null)
				{
					// Gimmick duration is a RandomInt seeded from ownerTurn, which is why SetSkill
					// sets ownerTurn first.
					gimmickData.turn = new GameBattle.GameUtility.RandomInt(ownerTurn);
					useGimmick.Add(gimmickData);
				}
			}
		}
		
		//--------------------------------------------------
		/// <summary>共有バインドターン数のリセット</summary>
		void ShareBindReset() { shareBind = 0; }
		/// <summary>共有バインドのセット</summary>
		void ShareBindSet(ICalculateObject sharedIdTarget)
		{
			// Non-zero only when CheckBuff applied a shared Bind this pass. The owner then takes
			// Bind for the same turns.
			if (shareBind != 0)
			{
				var buff = owner.buff.GetBuff(BuffType.Bind);
				// Bind is turn-only here, so the value is 0. Sharing ids are linked only when the
				// Add succeeds.
				if (buff.Add(0, shareBind))
				{
					owner.computeResult.AddBad(buff);
					if (sharedIdTarget != null)
					{
						// The ids are linked both ways so each unit knows its bind partner.
						owner.buff.SetSharedId(sharedIdTarget.getModule.uniqueId);
						sharedIdTarget.buff.SetSharedId(owner.getModule.uniqueId);
					}
				}
			}
			
			// Reset so the next pass starts without pending shared bind.
			ShareBindReset();
		}
		
		
		//--------------------------------------------------
		
		/// <summary>一体に対する計算</summary>
		public int DamageComputes(IEnumerable<ICalculateObject> units, IEnumerable<ICalculateObject> gimmicks, bool isExCounterMode, CircleData range, Vector2 searchPos)
		{
			// With no owner, nothing is computed and the hit count is 0.
			if (owner == null ) return 0;
			
			type = ComputeType.Normal;
			ShareBindReset();
			
			targets = units as IEnumerable<ICalculateObject>;
			// Gimmicks are ignored unless the script deals damage.
			this.gimmicks = isDamage ? gimmicks : null;

			// The owner pass runs with current=true, so only self-targeted details apply. A null
			// range means the owner can never be blown back.
			DamageCompute(owner, isExCounterMode, true, null, searchPos);
			
			var ret = 0;
			ICalculateObject sharedIdTarget = null;
			
			foreach(var t in targets)
			{
				// Target passes run with current=false, so self details are skipped.
				DamageCompute(t, isExCounterMode, false, range, searchPos);
				var comp = t.computeResult;
				var damage = comp.damage;
				// Counts targets whose result exists and hit. Absorbed hits return null and are
				// not counted.
				ret += damage != null && damage.isHit ? 1 : 0;
				
				// The first target reached after a shared Bind set shareBind becomes the bind
				// partner.
				if (share && shareBind != 0 && sharedIdTarget == null) sharedIdTarget = t;
			}
			
			if (this.gimmicks != null)
			{
				var gimmickenum = gimmicks.GetEnumerator();
				while (gimmickenum.MoveNext())
				{
					var t = gimmickenum.Current;
					DamageCompute(t, isExCounterMode, false, null, searchPos);
					var comp = t.computeResult;
					var damage = comp.damage;
					ret += damage != null && damage.isHit ? 1 : 0;
				}
			}

			// Runs after all targets so the owner receives the shared Bind once.
			ShareBindSet(sharedIdTarget);
			
			return ret;
		}
		
		DamageResult ChainCalculate(ICalculateObject target) { return RateCalculate(target, owner.chainRate); }
		DamageResult FollowCalculate(ICalculateObject target) { return RateCalculate(target, owner.followRate); }
		/// <summary>
		/// Shared core of chain and follow damage. It takes the rate from the owner, applies chain
		/// passives, then runs the normal damage path.
		/// </summary>
		DamageResult RateCalculate(ICalculateObject target, float dmgRate)
		{
			buffTarget = target;
			targetBuff = target.buff;
			targetPassive = target.passive;
			targetIsDefender = target.isDefender;
			targetBoost = target.bossBoost;
			ShareBindReset();
			
			// A fresh status starts from the chain or follow rate. Chain passives may then change
			// it and attach buffs.
			DamageStatus status = new DamageStatus();
			status.dmgRate = dmgRate;
			
			AddChainPassiveStatus(target, status);
			
			var damage = DamageCalculate(target, status);
			
			ShareBindSet(null);
			
			return damage;
		}
		
		
		//連鎖の計算だけ行う　相手の連鎖ダメージを計算し、
		public bool ChainDamage(ICalculateObject target)
		{
			// Chain damage is only computed against the opposite side.
			if (target.isDefender == owner.isDefender)
				return false;
			
			// Each owner stores at most one chain result per target.
			if (target.computeResult.chainDamage.ContainsKey(owner))
				return false;
			
			type = ComputeType.Chain;
			
			target.computeResult.chainDamage.Add(owner, ChainCalculate(target));
			return true;
		}
		//デッドリーチェイン検知だけど、ここでは関係ないかも
		public bool ChainSelfCalculate()
		{
			if (owner.computeResult.chainDamage.ContainsKey(owner))
				return false;
			
			type = ComputeType.Chain;
			
			DamageResult result = ChainCalculate(owner);
			// The self result keeps its flags but carries no damage, since it is only stored for
			// detection.
			result.mainS = result.mainE = 0;
			result.subS = result.subE = null;
			owner.computeResult.chainDamage.Add(owner, result);
			return true;
		}
		
		
		//フォロー攻撃
		public bool FollowDamage(ICalculateObject target)
		{
			// Same rules as ChainDamage, but the result goes into followDamage.
			if (target.isDefender == owner.isDefender)
				return false;
			
			if (target.computeResult.followDamage.ContainsKey(owner))
				return false;
			
			type = ComputeType.Chain;
			
			target.computeResult.followDamage.Add(owner, FollowCalculate(target));
			return true;
		}
		//フォロー攻撃
		public bool FollowSelfCalculate()
		{
			if (owner.computeResult.followDamage.ContainsKey(owner))
				return false;
			
			type = ComputeType.Chain;
			
			DamageResult result = FollowCalculate(owner);
			result.mainS = result.mainE = 0;
			result.subS = result.subE = null;
			owner.computeResult.followDamage.Add(owner, result);
			return true;
		}
		
		//カウンターダメージ計算
		public void CounterCompute(IEnumerable<ICalculateObject> units)
		{
			if (owner == null) return ;
			
			// Counter mode also disables scapegoat dodging for these hits.
			type = ComputeType.Counter;//カウンターとして使用
			
			targets = units as IEnumerable<ICalculateObject>;
			gimmicks = null;
			ShareBindReset();
			
			// One status is reused across targets. dmgRate, criticalRate and otherRate are reset
			// each loop because AddPassiveStatus and DamageCalculate multiply them in place.
			DamageStatus status = new DamageStatus();
			foreach(var t in targets)
			{
				// Marks the owner as the attacker for this counter result.
				t.computeResult.attacker = owner;//カウンター用攻撃者の指定
				status.dmgRate = counterRate;
				status.criticalRate = 1f;
				status.otherRate = 1f;
				t.computeResult.damage = DamageCalculate(t, status);
			}
			
			ShareBindSet(null);
		}
		
		//コミット
		public CharacterUnit[] ComputeCommit()
		{
			List<CharacterUnit> comList = new List<CharacterUnit>();
			
			if (owner == null) return comList.ToArray();
			
			/////
			owner.ComputeCommit();
			
			foreach(var target in targets)
			{
				// Only CharacterUnit targets whose commit reports true are returned.
				if (target.ComputeCommit())
					if (target is CharacterUnit) comList.Add(target as CharacterUnit);
			}
			
			if (gimmicks != null)
			{
				foreach(var target in gimmicks)
				{
					target.ComputeCommit();
				}
			}
			
			// Cleared so MaxDamage and later passes see no stale targets.
			targets = null;
			gimmicks = null;
			
			return comList.ToArray();
		}
		
		//最大ダメージ計算
		public int MaxDamage()
		{
			if (targets == null) return 0;
			
			int maxDamage = 0;
			foreach(var target in targets)
				maxDamage = Mathf.Max(maxDamage, target.computeResult.maxDamage);
			
			return maxDamage;
		}
		
		//実際のダメージ計算
		void DamageCompute(ICalculateObject target, bool isExCounterMode, bool current, CircleData range, Vector2 searchPos)
		{
			ComputeResult comp = target.computeResult;//結果入力側(防御側)
			// Each target records the owner as its attacker before the scripts run.
			comp.attacker = owner;
			
			buffTarget = target;
			targetBuff = target.buff;
			targetPassive = target.passive;
			targetIsDefender = target.isDefender;
			targetBoost = target.bossBoost;
			
			// The owner's turn is the default until AddBuff overrides it.
			cacheTurn = ownerTurn;
			
			info.Init();
			
			// A counter-only skill outside counter mode just arms the counter on the target's buff
			// and deals nothing.
			if (isExCounter() && !isExCounterMode)
			{
				foreach (var detail in detail)
				{
					if (detail is BattleScript.Script_CounterSkill)
						targetBuff.SetCounter(owner.getCurrentExId);
				}
				return ;//カウンター限定の場合は帰る
			}
			
			foreach (var detail in detail)
			{
				// Self details apply only in the owner pass, and the other details only in target
				// passes.
				if (detail.current != current) continue;//自己計算だけは強制計算
				
				// CalculateInfo fills the shared info. When it returns true, any pending buff is
				// registered.
				if (detail.CalculateInfo(target, info)) CheckBuff(target, info, detail, comp);
			}
			
			if (info.dmgRate != null)
			{
				DamageStatus status = new DamageStatus();
				status.absRate		= info.absRate;
				status.protectBreak	= info.protectBreak;
				status.noAttribute	= info.noAttribute;
				status.ignoreRelief	= info.ignoreRelief;
				
				// The passive boost is added to the rate, not multiplied. For example, 1.5 plus
				// 0.2 gives 1.7.
				var otherRate = owner.passive.GetDmgBoostValue(atkType);
				
				if (info.dmgBox != null)
				{
					var length = info.dmgBox.Length;
					comp.dmgBox = new DamageResult[length];
					for (var i = 0; i < length; i++)
					{
						// Each dmgBox entry is a linked hit using the same absorb and protect
						// flags as the main hit.
						status.linkDamage = true;
						status.dmgRate = info.dmgBox[i] + otherRate;
						status.criticalRate = 1f;
						status.otherRate = 1f;
						comp.dmgBox[i] = DamageCalculate(target, status);
					}
				}
				
				// The main hit is always computed after the dmgBox hits and is not linked.
				status.linkDamage = false;
				status.dmgRate = info.dmgRate.Value + otherRate;
				status.criticalRate = 1f;
				status.otherRate = 1f;
				comp.damage = DamageCalculate(target, status);
			}
			else if (info.dmgFix != null) 		comp.damage	= FixDamageCalculate		(target, info.dmgFix.Value, info.fixUnder, info.protectBreak);
			else if (info.dmgPercent != null) 	comp.damage	= PercentDamageCalculate	(target, info.dmgPercent.Value, info.protectBreak);
			else if (info.life != null) 		comp.damage	= SetLifeCalculate			(target, info.life.Value, info.protectBreak);
			
			//ブロー計算
			if (type == ComputeType.Normal && range != null && range.blowProbability > 0)
			{
				// blowProbability is a percentage. A value of 30 means a roll below 0.3 succeeds.
				var rand = gGm.RandomValue * 100f < range.blowProbability;
				// Blow requires either no damage result or a base hit.
				rand = rand && (target.computeResult.damage == null || target.computeResult.isBaseHit);
				
				if (rand && target.ability.blow)
				{
					comp.isPush = true;
					target.push = range.PointToBlowVector(searchPos, target.mapPosition);
				}
			}
			
			//自分自身の場合は持続ターンを上書き
			if (target == owner) comp.transTurn = cacheTurn;
			
			// The passive heal boost is truncated to int and added to the script's heal.
			if (info.heal != null) 				comp.heal	+= HealCalculate			(target, info.heal.Value + (int)owner.passive.GetHealBoostValue(atkType));
			
			if (info.chakra != null) 			comp.chakra	+= ChakraCulculate			(target, info.chakra.Value);			
			
			ReactiveTypeCalculate(target, skill != null);
			
			// The counter check runs for every target pass, including the owner's own pass.
			CounterCheck(comp.damage, target);
		}

		bool CheckInvalidate(ICalculateObject target)
		{
			// Allies are never blocked by invalidation.
			if (target.isDefender == owner.isDefender) return false;
			
			switch (atkType)
			{
				case CharacterBase.UseAttackType.Attack:	return target.buff.GetBuff(BuffType.InvalidateAtk).isActive;
				case CharacterBase.UseAttackType.Skill:
				case CharacterBase.UseAttackType.Secret:	return target.buff.GetBuff(BuffType.InvalidateSklScrt).isActive;
			}
			// Any other attack type falls back to the normal-attack invalidation.
			return target.buff.GetBuff(BuffType.InvalidateAtk).isActive;
		}
		
		//計算用ダメージ出力
		DamageResult DamageCalculate(ICalculateObject target, DamageStatus status)
		{
			DamageResult result = new DamageResult();
			
			buffTarget = target;
			targetBuff = target.buff;
			targetPassive = target.passive;
			targetIsDefender = target.isDefender;
			targetBoost = target.bossBoost;

			// An invalidated hit skips the damage math but still runs the after-checks, such as
			// chakra heals.
			if(CheckInvalidate(target))
			{
				result.calculate = false;
				DamageResultAfterCheck(result, target, status.protectBreak, status.absRate);
				return result;
			}

			int attribute		= target.attribute;
			result.isLink		= status.linkDamage;
			AddPassiveStatus(target, status);
			
			// The owner's passive and CriticalRise buff scale the crit multiplier in place.
			status.criticalRate *= ownerPassive.criticalRise * owner.buff.GetBuff(BuffType.CriticalRise).getFloat;
			// The base chance is 1/32. With criticalRate 2, a roll below 0.0625 crits.
			bool critical = gGm.RandomValue < 0.03125f * status.criticalRate;
			
			// Enemies never land criticals.
			critical = (owner.isEnemy) ? false : critical;
			
			
			//属性有利不利補正
			float attrBoostRatio = ownerPassive.attrBoost * owner.buff.GetBuff(BuffType.AdvantageUp).getFloat * targetBuff.GetBuff(BuffType.DisadvantageUp).getFloat;
			
			float criticalValue = (!critical) ? 1f : owner.criticalDamage;
			
			// A null conflict means that attribute does not apply, and its damage fields are left
			// unset.
			float? mainConflict			= GameBattle.GameUtility.AttributeConflict(owner.attribute,	attribute, attrBoostRatio, status.noAttribute);
			float? subConflict			= GameBattle.GameUtility.AttributeConflict(owner.attribute2,	attribute, attrBoostRatio, status.noAttribute);
			
			// The AtkUp buff and the other attack rate are summed before any multiplication.
			float atkUpValue = owner.buff.GetBuff(BuffType.AtkUp).getFloat + owner.getOtherAttackRate;
			float atkDownValue = owner.buff.GetBuff(BuffType.AtkDown).getFloat;
			// A Relief buff of 0.2 leaves a factor of 0.8.
			float relief = 1f - targetBuff.GetBuff(BuffType.Relief).getFloat;
			
			int Def			= (int)(target.def * target.defRate);
			
			//ダメージ計算
			float riseRate = owner.riseRate;
			int atkRiseVal = ownerPassive.atkRise;
			// The Ex boost multiplies the summed attack-up value.
			if (owner.IsExAtkUp()){
				result.exAtkUp = true;
				atkUpValue *= owner.GetExAtkUp();
			}
			if (owner.buff.isDebuff())
				atkRiseVal += ownerPassive.bad_condition_rise;
				
			// Example: power 100, atkRise 20, riseRate 1, atkRate 1, dmgRate 1.5, with the other
			// factors at 1, gives an atkValue of 180.
			float atkValue	= (owner.power + atkRiseVal) * riseRate * owner.atkRate //攻撃側の攻撃力
							* status.dmgRate * atkUpValue * atkDownValue * criticalValue;
			
			float mainRate, subRate;//軽減後のダメージの計算倍率
			
			if (mainConflict != null)
			{
				mainRate = mainConflict.Value;//メイン属性倍率
				
				//防御側の属性に対する軽減倍率
				subRate = status.ignoreRelief ? 1f : targetPassive.attrRelief[owner.attribute  - 1] * targetPassive.relief * relief;
				
				// mainS is before attributes and relief, and mainE is after them. Both are at
				// least 1. With atkValue 180 and Def 50, mainS is 130. With subRate 0.8 and
				// mainRate 1.5, mainE is 216-50=166.
				result.mainS = Mathf.Max(1, Mathf.CeilToInt(atkValue) - Def);
				result.mainE = Mathf.Max(1, Mathf.CeilToInt(atkValue * subRate * mainRate) - Def);
				
				// Records advantage as 1 and disadvantage as -1 from the main multiplier.
				if (mainRate < 1f)		result.attr = -1;//属性不利
				else if (mainRate > 1f)	result.attr = 1;//属性有利	
			}
			
			if (subConflict != null)
			{
				subRate	= status.ignoreRelief ? 1f : targetPassive.attrRelief[owner.attribute2 - 1] * targetPassive.relief * relief;
				
				// The secondary attribute hits for 30%. Continuing the example, 54-50 gives subS
				// 4.
				result.subS = Mathf.Max(1, Mathf.CeilToInt(atkValue * 0.3f) - Def);
				result.subE = Mathf.Max(1, Mathf.CeilToInt(atkValue * 0.3f * subRate * subConflict.Value) - Def);
			}
			result.critical = critical;

			// Self hits skip counters, absorption and the after-checks.
			if (target == owner) return result;
			
			//カウンターダメージ
			float counterRate;
			
			//メイン属性カウンター
			if (mainConflict != null)
			{
				// A positive attribute counter reflects floor(mainE*rate) to the owner,
				// accumulated per target, and zeroes the main damage.
				counterRate = target.ability.attrCounter[owner.attribute - 1];
				if (0 < counterRate)
				{
					if (owner.computeResult.counterDmg.ContainsKey(target))
						owner.computeResult.counterDmg[target] += Mathf.FloorToInt(result.mainE * counterRate);
					else
						owner.computeResult.counterDmg.Add(target, Mathf.FloorToInt(result.mainE * counterRate));
					result.mainS = 0;
					result.mainE = 0;
				}
			}
			if (subConflict != null)
			{
				// The secondary attribute also reflects its share to the owner.
				counterRate = target.ability.attrCounter[owner.attribute2 - 1];
				if (0 < counterRate)
				{
					var value = Mathf.FloorToInt(result.subE.Value * counterRate);
					if (owner.computeResult.counterDmg.ContainsKey(target))
						owner.computeResult.counterDmg[target] += value;
					else
						owner.computeResult.counterDmg.Add(target, value);
				}
			}
			
			// Absorption is keyed on the owner's main attribute only. The target gains
			// ceil((mainE+subE)*rate), and null is returned so no hit is recorded.
			counterRate = target.ability.attrAbs[owner.attribute - 1];
			if (0 < counterRate)
			{
				int mainValue = result.mainE;
				if (result.subE != null) mainValue += result.subE.Value;
				if (target.computeResult.absDmg.ContainsKey(owner))
					target.computeResult.absDmg[owner] += Mathf.CeilToInt(mainValue * counterRate);
				else
					target.computeResult.absDmg.Add(owner, Mathf.CeilToInt(mainValue * counterRate));
				return null;
			}
			
			DamageResultAfterCheck(result, target, status.protectBreak, status.absRate);
			return result;
		}
		
		
		DamageResult FixDamageCalculate(ICalculateObject target, int fix, int under, bool protectBreak)
		{
			DamageResult result = new DamageResult();
			// A fresh status means dmgRate starts at 1 and only passive multipliers change it.
			DamageStatus status = new DamageStatus();

			if(CheckInvalidate(target))
			{
				result.calculate = false;
				DamageResultAfterCheck(result, target, status.protectBreak, status.absRate);
				return result;
			}
			
			AddPassiveStatus(target, status);
			
			// For example, fix 500 at a dmgRate of 1.2 gives 600. Negative results become 0.
			int atk = Mathf.Max(0, Mathf.CeilToInt(fix * status.dmgRate));
			if (under > 0)
			{
				// Damage already collected this turn counts against the fixUnder floor.
				int closeHp = target.computeResult.totalDamage;//コミットされてたダメージより内側に連鎖ダメージ　カウンターなどのダメージ
				int targetHp = target.hp;//HP
				if (targetHp - closeHp - atk < under)
					atk = Mathf.Max(0, targetHp - closeHp - under);
			}
			
			result.mainS = result.mainE = atk;
			result.critical = false;
			result.isLink = status.linkDamage;
			
			DamageResultAfterCheck(result, target, protectBreak, status.absRate);
			
			return result;
		}
		
		DamageResult PercentDamageCalculate(ICalculateObject target, float percent, bool protectBreak)
		{
			DamageResult result = new DamageResult();
			DamageStatus status = new DamageStatus();
			
			if(CheckInvalidate(target))
			{
				result.calculate = false;
				DamageResultAfterCheck(result, target, status.protectBreak, status.absRate);
				return result;
			}
			
			AddPassiveStatus(target, status);
			
			int hp = target.hp;
			int atk = Mathf.RoundToInt(hp * percent);
			// When the percent reaches full hp, the hit becomes hp-1. For example, 1000 hp at 1.0
			// leaves 1 hp.
			result.mainS = result.mainE = hp > atk ? atk : hp - 1;
			result.critical = false;
			result.isLink = status.linkDamage;
			
			DamageResultAfterCheck(result, target, protectBreak, status.absRate);
			
			return result;
		}
		
		/// <summary>
		/// Unlike the other damage kinds, no invalidation check is made.
		/// </summary>
		DamageResult SetLifeCalculate(ICalculateObject target, int life, bool protectBreak)
		{
			DamageResult result = new DamageResult();
			DamageStatus status = new DamageStatus();
			
			AddPassiveStatus(target, status);
			
			// Example: hp 800 with life 1 gives 799. If hp is already at or below life, the damage
			// is 0.
			result.mainS = result.mainE = Mathf.Max(0, target.hp - life);
			result.critical = false;
			result.isLink = status.linkDamage;
			
			DamageResultAfterCheck(result, target, protectBreak, status.absRate);
			
			return result;
		}
		
		int HealCalculate(ICalculateObject target, int heal)
		{
			// Returned unchanged. Both heal and chakra are plain pass-throughs.
			return heal;
		}
		
		int ChakraCulculate(ICalculateObject target, int chakra)
		{
			return chakra;
		}
		
		void DamageResultAfterCheck(DamageResult result, ICalculateObject target, bool protectBreak, float absRate)
		{
			// Self hits and absorbed null results skip every check.
			if(owner == target) return;
			if(result == null) return;
			
			// Order matters. Chakra heals roll even when the hit is dodged. Scapegoat can cancel
			// the hit before protect, barrier and absorption, and absorption uses the damage left
			// after protect and barrier.
			DamagedChakraHeal(result, target);
			AttackedChakraHeal(result);
			ScapeGoatCheck(result, target);
			CalculateProtect(result, protectBreak);
			BarrierProtect(result);
			Absorption(result, absRate);
			ReactiveTypeCalculate(target, skill != null);
		}
		
		//プロテクト検知
		void CalculateProtect(DamageResult result, bool protectBreak)
		{
			// Hits cancelled by invalidation or scapegoat do not consume protect.
			if (!result.calculate) return;
			
			var buff = targetBuff.GetBuff(BuffType.Protect);
			if (buff.isActive && !protectBreak)
			{
				// One protect charge is used even when a sensor lets the damage through.
				buff.SubValue(1);//ダメージを受けて護身状態を解除
				if (!ownerPassive.protectSensor && !pSensor)//プロテクトセンサー以外は無判定
				{
					result.mainE = 0;
					if (result.subE != null) result.subE = 0;
					result.isProtect = true;
				}
			}
		}
		
		// バリア判定
		void BarrierProtect(DamageResult result)
		{
			if (!result.calculate) return;
			// barrierPass ignores the barrier entirely. barrierBreak clears it before the check.
			if (owner.ability.barrierPass) return;
			
			var buff = targetBuff.GetBuff(BuffType.Barrier);
			if (owner.ability.barrierBreak) buff.Reset();
			if (buff.isActive && result.mainE != 0)
			{
				// mainE is reduced by the barrier value read before subtracting. With a barrier of
				// 100, a mainE of 150 becomes 50, and a mainE of 100 or less becomes 0.
				int befMain = buff.getInt;
				buff.SubValue(result.mainE);
				result.mainE = Mathf.Max(result.mainE - befMain, 0);
				
				// Sub damage is reduced only if the barrier is still active after the main hit.
				if (buff.isActive && result.subE != null)
				{
					int befSub = buff.getInt;
					buff.SubValue(result.subE.Value);
					result.subE = Mathf.Max(result.subE.Value - befSub, 0);
				}
				result.isBarrier = true;
			}
		}
		
		//吸収
		void Absorption(DamageResult result, float absRate)
		{
			if (absRate <= 0f) return;
			if (!result.calculate) return;
			
			int dmg = result.mainE;
			if (result.subE != null) dmg += result.subE.Value;
			
			// Example: mainE 166 plus subE 4 at absRate 0.1 heals the owner ceil(17.0)=17.
			owner.computeResult.heal += Mathf.CeilToInt(dmg * absRate);
		}
		
		//--------
		void ReactiveTypeCalculate(ICalculateObject target, bool isSkill)
		{
			if (owner == target) return;
			
			// Sets one bit per owner attribute, with bit index attribute-1. Attributes 1 and 3
			// give 5. Skill attacks shift the bits by skillStartIndex.
			target.AddReactiveType((AIPattern.AIReactiveType.Flag)((1 << (owner.attribute - 1) | 1 << (owner.attribute2 - 1)) << (isSkill ? (int)AIPattern.Params.skillStartIndex : 0)));
		}
		
		//--------
		//身代わり検知
		void ScapeGoatCheck(DamageResult result, ICalculateObject target)
		{
			if(type == ComputeType.Counter) return;
			if (result != null)
			{
				if (!result.calculate) return;
				
				// The dodge chance is the target's scapeGoat minus the owner's sensor and the
				// script's ignore value. For example, 0.3-(0.1+0.1) gives 0.1.
				if(gGm.RandomValue < (target.passive.scapeGoat - (ownerPassive.scapeGoatSensor + info.scapeGoatIgnore)))
					result.calculate = false;//結果を無効に
			}
		}

		//--------
		//カウンター検知
		void CounterCheck(DamageResult damage, ICalculateObject target)
		{
			// Bound targets and non-character targets cannot counter.
			if(targetBuff.isBind()) return;
			if(!(target is CharacterUnit)) return;// 主人がCharacterじゃない場合は次回技がない
			var counterTarget = (target as CharacterUnit);
			
			if (ownerPassive.attackCounter.ContainsKey(counterTarget))
			{
				var param = ownerPassive.attackCounter[counterTarget];
				
				// On success, the owner is queued on the target's counterList and the rate is
				// stored on the target's own compute object for its later CounterCompute.
				if (damage != null && gGm.RandomValue < (param.rnd - ownerPassive.attackCounterSensor))
				{
					target.computeResult.counterList.Add(owner);
					counterTarget.attackInfo.compute.counterRate = param.rate;
				}
			}
		}
		
		//--------
		/// <summary>受けてまたStatusに算出したパッシブ情報を入れて返す</summary>
		void AddPassiveStatus(ICalculateObject target, DamageStatus status)
		{
			ComputeResult comp = target.computeResult;
			
			var current = target == owner;
			// isDeBuffAtk is saved and restored so that passive buffs do not change the flag set
			// by the script's own debuffs.
			var isDebuffAtk = comp.isDeBuffAtk;
			
			foreach (var detail in ownerPassive.atkBuffs)
			{
				// Self passives apply only to the owner and the others only to targets.
				if (detail.current != current) continue;
				
				detail.CalculateStatus(target, skill, status);
				CheckBuff(target, status, detail, comp);
			}
			
			var buff = owner.buff.GetAttrKiller(target.attribute);
			// An attribute killer of 1.3 adds 0.3 to otherRate. Values of 1 or less add nothing.
			if (buff != null && 1f < buff.getFloat) status.otherRate += Mathf.Max(0, buff.getFloat - 1f);
			
			// otherRate is folded into dmgRate here, which is why callers reset both before reuse.
			status.dmgRate *= status.otherRate;
			
			comp.isDeBuffAtk = isDebuffAtk;
		}
		
		//連鎖の分の攻撃力補正
		void AddChainPassiveStatus(ICalculateObject target, DamageStatus status)
		{
			ComputeResult comp = target.computeResult;
			
			var current = target == owner;
			var isDebuffAtk = comp.isDeBuffAtk;
			
			foreach (var detail in ownerPassive.chainBuffs)
			{
				if (detail.current != current) continue;
				
				detail.CalculateChainStatus(target, skill, status);
				CheckBuff(target, status, detail, comp);
			}

			// Chain passive heal and chakra go to the owner, not the target.
			if (0 < status.heal) owner.computeResult.heal += status.heal;
			if (0 < status.chakra) owner.computeResult.chakra += status.chakra;
			
			comp.isDeBuffAtk = isDebuffAtk;
		}
		
		void DamagedChakraHeal(DamageResult damage, ICalculateObject target)
		{
			// Damaged-side heals go to the target, and the attacked-side heals in the next method
			// go to the owner.
			AbilityChakraHeal(damage, target.ability.damagedChakraHeal, target);
		}
		
		void AttackedChakraHeal(DamageResult damage)
		{
			AbilityChakraHeal(damage, owner.ability.attackedChakraHeal, owner);
		}
		
		void AbilityChakraHeal(DamageResult damage, List<BattleScript.ValuePer> _chakraheal, ICalculateObject target)
		{
			// Each entry rolls on its own, so several may grant chakra from one hit. Null damage
			// grants none.
			if (_chakraheal != null)
			{
				if (damage != null)
				{
					//チャクラ回復
					for (int i = _chakraheal.Count - 1; i >= 0; i--)
					{
						var chakraheal = _chakraheal[i];
						
						if (gGm.RandomValue < chakraheal.percent)
							target.computeResult.abilityChakraHeal += chakraheal.value;
					}
				}
			}
		}
		
		//バフを検知してその人にバフを登録する
		void CheckBuff(ICalculateObject target, BuffParam buff, BattleScript.DetailScript ds, ComputeResult result)
		{
			// With no pending buff type, there is nothing to register.
			if (buff.buffType == null) return ;
			
			var sIdx = buff.buffSlot;
			var buffPram = targetBuff.GetBuff(buff.buffType.Value);
			
			
			//付与はされたが付与時期が無効の場合、キャンセルしていたら付与は無効
			var time = AddBuff(target, ds, sIdx, result, buffPram);
			// A shared Bind is applied to the target here. Its turns are kept so ShareBindSet can
			// bind the owner too.
			if (ds.isShare && buffPram.buffType == BuffType.Bind) shareBind = time;//共有戦闘不能は相手だけに付与される
			if (buff.expand) buffPram.expand = true;//拡張マークが無い限りfalseのまま
			
			// Clearing these marks the script's buff as handled so it is not applied twice.
			buff.buffType	= null;//このスクリプトの計算終了
			buff.expand		= false;
		}
		
		int AddBuff(ICalculateObject target, BattleScript.DetailScript ds, int sIdx, ComputeResult result, IBuff buff)
		{
			if (buff.isFine)
			{
				// Positive buffs take their turns from slot+1 when present, otherwise from
				// ownerTurn. The passive turn boost is then added.
				cacheTurn = ds.Check(sIdx + 1) ? ds.NoCheckFix(sIdx + 1) : ownerTurn;//ターン数
				
				cacheTurn += ownerPassive.GetTurnBoostValue(atkType);//ターン数はブーストを無条件で掛ける
				
				result.isBuff = true;
				// Turn-only buffs are added with a value of 0, and others use the script value at
				// sIdx.
				if (buff.Add(!buff.isTurnOnly ? ds.Fix(sIdx) : 0, cacheTurn))
					result.AddFine(buff);//バフ格納
			}
			else
			{
				//状態異常で処理を行う
				result.isDeBuffAtk = true;//自分のデバフのみ補正
				// Debuffs keep the probability at sIdx. Valued debuffs put their value at sIdx+1
				// and turns one slot later.
				var use = !buff.isTurnOnly ? 1 : 0;
				
				if (ds.Check(sIdx + use) == false) return 0;//データが存在しない
				
				int type = (int)buff.buffType;
				
				// Boss parts reject debuffs not marked bossValid.
				if(target.isBossParts && !buff.bossValid)	return 0;//無効化
				// A non-stacking debuff already active is left untouched and reports 0 turns.
				if(!buff.isAppend && buff.isActive)			return 0;//追加効果ではないが、効果が発動中の場合は無視
				
				// The chance combines the script rate and the owner's debuffUp for that type,
				// checked against the target's resist for that type.
				if (!randCheck(ds.NoCheckRate(sIdx) + owner.ability.debuffUp[type], targetPassive.resist[type], result, buff.immune))
				{
					result.isMiss = true;
					return 0;//計算は終了
				}
				
				result.isDeBuff = true;
				// Falls back to ownerTurn when the script has no turn slot.
				int setTurn = !ds.Check(sIdx + use + 1) ? ownerTurn : ds.NoCheckFix(sIdx + use + 1);//ターン数の算出
				setTurn += ownerPassive.GetTurnBoostValue(atkType);
				
				if (buff.Add(!buff.isTurnOnly ? ds.Fix(sIdx + 1) : 0, setTurn))
					result.AddBad(buff);
				
				// The applied turns are returned so CheckBuff can share Bind duration.
				cacheTurn = setTurn;
			}
			
			return cacheTurn;
		}
		
		//ランダムに変数指定間隔で値を返す
		bool randCheck(float baseRate, float regist, ComputeResult result, BossBoost.ImmuneType immuneType)
		{
			// Boss boost immunity only blocks debuffs from the other side.
			if (targetIsDefender != owner.isDefender && targetBoost.IsImmuneDebuff(immuneType))
			{
				result.isImmune = true;
				return false;
			}

			float atkRate			= gGm.RandomValue;
			float prob				= baseRate + owner.passive.GetProbBoostValue(atkType);
			
			// Example: prob 0.6, resist 0.3, roll 0.4. The raw check passes but the resisted check
			// fails, so isImmune is set and the debuff misses.
			bool raw_check			= (atkRate < prob);
			bool resisted_check		= (atkRate < (prob - regist));
			
			result.isImmune |= (raw_check && !resisted_check);
			
			if (!resisted_check)		return false;
			
			// An active protect blocks the debuff unless a sensor is present. Each blocked unit is
			// recorded once in buffProtect.
			if (targetBuff.GetBuff(BuffType.Protect).isActive)
			{
				if (!ownerPassive.protectSensor && !pSensor)
				{
					if (!result.buffProtect.Contains(buffTarget))
						result.buffProtect.Add(buffTarget);
					return false;
				}
			}
			
			return true;
		}
		
	}
}
