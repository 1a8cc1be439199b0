/*
 * Holds the outcome of one battle action. DamageResult carries a single hit's raw and
 * defence-adjusted damage for a main part and an optional sub part, plus its flags. ComputeResult
 * gathers the main hit, follow-up hits, per-unit chain, follow and counter damage, heal, charge
 * and buff changes for that action. Callers fill a ComputeResult, read aggregates such as
 * totalDamage, maxDamage or isHit, and can fold its damage into a LeagueBattleReport, where each
 * side keeps only its largest single hit. Reset clears everything for reuse, while DamageReset
 * clears only the damage-related values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ExternalData;
using UnityEngine;
using Random = System.Random;

namespace BattleCompute
{
	/// <summary>
	/// A single hit: total is mainE plus subE when subE is set, or 0 whenever calculate is false.
	/// </summary>
	public class DamageResult
	{
		public int mainS;					//メインパーツの初期ダメージ
		public int mainE;					//メインパーツの防御計算済みダメージ
		public int? subS;					//サブパーツの初期ダメージ
		public int? subE;					//サブパーツの防御計算済みダメージ
		public bool calculate = true;       //計算対象
		public bool critical = false;       //クリティカルフラグ
		public bool isView = false;         //最終ダメージで受けるかどうか
		public bool isProtect = false;      //ガードフラグ
		public bool isBarrier = false;      //シールドバリアフラグ
		public bool isLink = false;         //リンク攻撃フラグ
		public int attr = 0;				//属性相性
		public bool exAtkUp = false;        //おじさん用仕様

		//計算済み総ダメージ
		public int total { get { if (!calculate){ return 0; } int res = mainE; if (subE != null){ res += (int)subE; } return res; } }

		//カウンター、リンクなどの返しダメージ
		public int report { get { return exAtkUp ? 0 : total; } }
		//ヒットフラグ
		public bool isHit { get { return calculate && !isProtect && !isBarrier; } }

		//最大被ダメージ検索
		public bool isMaxDamage(ref int result){
			// Returns true only when this hit's total is strictly greater than result, and raises
			// result to it. For example, result 120 with total 150 gives true and result 150,
			// while a tie at 120 leaves result unchanged and returns false. Hits flagged exAtkUp
			// never count.
			int dmg = total;
			if (exAtkUp){
				return false;
			}
			if (result < dmg){
				result = dmg;
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// The dictionaries are keyed by the unit that dealt the damage, so each unit has at most one
	/// chain, follow and counter entry.
	/// </summary>
	public class ComputeResult
	{
		//ダメージ計算担当者
		public ICalculateObject attacker;

		//このオブジェクトでのみしか受けないダメージ（リンク、カウンター等）
		public DamageResult damage;
		//追撃のダメージ
		public DamageResult[] dmgBox;
		//回復量
		public int heal;
		//チャージ量
		public int chakra;
		//見た目の動きを伴う移動。割り込み移動
		public bool isPush;
		//チャクラ回復
		public int abilityChakraHeal;
		//交代
		public ValueFlag forcedChangeBuddy;

		//カウンターダメージ
		public Dictionary<ICalculateObject, DamageResult> chainDamage = new Dictionary<ICalculateObject, DamageResult>();
		//連撃ダメージ
		public Dictionary<ICalculateObject, DamageResult> followDamage = new Dictionary<ICalculateObject, DamageResult>();
		//カウンターダメージリスト
		public Dictionary<ICalculateObject, int> counterDmg = new Dictionary<ICalculateObject, int>();
		//負担ダメージ
		public Dictionary<ICalculateObject, int> absDmg = new Dictionary<ICalculateObject, int>();
		//登場するユニットリスト。
		public List<ICalculateObject> viewUnit = new List<ICalculateObject>();
		//登場バフのリスト。
		public List<ICalculateObject> buffProtect = new List<ICalculateObject>();
		//カウンター攻撃のリスト
		public List<ICalculateObject> counterList = new List<ICalculateObject>();

		//効果付与フラグ
		public bool isBuff = false;
		//効果解除フラグ
		public bool isDeBuff = false;
		//バフ付与
		public Dictionary<int, IBuff> fine = new Dictionary<int, IBuff>();
		//バフ解除
		public Dictionary<int, IBuff> bad = new Dictionary<int, IBuff>();
		//イモビライズ
		public bool isReset = false;
		//攻撃失敗
		public bool isMiss = false;
		//無効化
		public bool isImmune = false;
		//交代リミット
		public int transTurn = 0;
		public bool isDeBuffAtk = false;

		public class ValueFlag
		{
			public bool flag;
			public int value;
		}

		//計算済みかどうか
		public bool isCompute = false;

		//各ダメージ値をリセット
		public void DamageReset(){
			damage               = null;
			dmgBox               = null;
			heal                 = 0;
			chakra               = 0;
			abilityChakraHeal    = 0;
			// forcedChangeBuddy has no initializer, so it stays null until DamageReset or Reset
			// first runs. After that it is a fresh flag with false and value 0.
			forcedChangeBuddy    = new ValueFlag();
			chainDamage.Clear();
			followDamage.Clear();
			counterDmg.Clear();
			absDmg.Clear();
			isCompute            = false;
		}

		public void Reset(){
			// Clears damage first, then the unit lists, buff maps and status flags.
			DamageReset();
			attacker             = null;
			isPush               = false;
			viewUnit.Clear();
			buffProtect.Clear();
			counterList.Clear();
			isBuff               = false;
			isDeBuff             = false;
			isDeBuffAtk			 = false;
			isReset              = false;
			isMiss               = false;
			fine.Clear();
			bad.Clear();
			isImmune             = false;
			transTurn            = 0;
		}

		//バフ追加
		public void AddFine(IBuff buff){
			// Buffs are keyed by buff type, so the first buff of each type is kept and later ones
			// of that type are ignored rather than overwriting it.
			int key = (int)buff.buffType;
			if (buff != null && fine.ContainsKey(key)) {
				return;
			}
			fine.Add(key, buff);
		}
		//バフ追加
		public void AddBad(IBuff buff){
			// Same first-wins rule as AddFine, applied to removed buffs.
			int key = (int)buff.buffType;
			if (buff != null && bad.ContainsKey(key)) {
				return;
			}
			bad.Add(key, buff);
		}

		/// <summary>
		/// Lookup order is chain damage, then follow damage, then dmgBox, and finally the main
		/// damage.
		/// </summary>
		public DamageResult GetDamageResult(ICalculateObject attacker){
			if (chainDamage.ContainsKey(attacker)) {
				return chainDamage [attacker];
			}
			if (followDamage.ContainsKey(attacker)) {
				return followDamage [attacker];
			}
			DamageResult result = null;
			// Walks back from the end and stops at the first isView entry, keeping the earliest
			// hit of the trailing unviewed run. For example, [A, B(view), C, D] returns C. If the
			// last entry is already viewed, it falls back to damage.
			if (dmgBox != null) {
				for (int i = dmgBox.Length - 1; 0 <= i; i--) {
					if (dmgBox [i].isView) {
						break;
					}
					result = dmgBox [i];
				}
			}
			return result != null ? result : damage;
		}

		public void DamageReport(LeagueBattleReport lbr){
			DamageReport (lbr.mostHost, lbr.mostGuest);
		}

		/// <summary>
		/// The main hit and every dmgBox entry are credited to attacker, while chain, follow and
		/// counter entries are credited to the unit that keys them.
		/// </summary>
		public void DamageReport(LeagueBattleReport.UnitReport host, LeagueBattleReport.UnitReport guest){
			if (damage != null) {
				CalcUnit (attacker, damage, host, guest);
			}
			if (dmgBox != null) {
				foreach (DamageResult d in dmgBox) {
					CalcUnit (attacker, d, host, guest);
				}
			}
			foreach (KeyValuePair<ICalculateObject, DamageResult> d in chainDamage) {
				CalcUnit (d.Key, d.Value, host, guest);
			}
			foreach (KeyValuePair<ICalculateObject, DamageResult> d in followDamage) {
				CalcUnit (d.Key, d.Value, host, guest);
			}
			foreach (KeyValuePair<ICalculateObject, int> d in counterDmg) {
				CalcUnit (d.Key, d.Value, host, guest);
			}
		}

		private void CalcUnit(ICalculateObject obj, DamageResult dr, LeagueBattleReport.UnitReport host, LeagueBattleReport.UnitReport guest){
			// Units whose isDefender is true go to host and all others to guest. Only a strictly
			// larger hit replaces the stored damage and refreshes the id through CalculateReport,
			// so on a tie the earlier unit stays recorded.
			LeagueBattleReport.UnitReport report = obj.isDefender ? host : guest;
			if (dr.isMaxDamage (ref report.damage)) {
				obj.CalculateReport (ref report.id);
			}
		}

		/// <summary>
		/// Same strictly-larger rule for raw counter damage, which has no exAtkUp flag to exclude
		/// it.
		/// </summary>
		private void CalcUnit(ICalculateObject obj, int dmg, LeagueBattleReport.UnitReport host, LeagueBattleReport.UnitReport guest){
			LeagueBattleReport.UnitReport report = obj.isDefender ? host : guest;
			if (report.damage < dmg) {
				report.damage = dmg;
				obj.CalculateReport (ref report.id);
			}
		}

		/// <summary>
		/// Sums every hit's total plus all counter damage. absDmg is not included.
		/// </summary>
		public int totalDamage { get {
				int value = damage != null ? damage.total : 0;
				if (dmgBox != null) {
					foreach (DamageResult d in dmgBox) {
						if (d != null) {
							value += d.total;
						}
					}
				}
				foreach (DamageResult d in chainDamage.Values) {
					if (d != null) {
						value += d.total;
					}
				}
				foreach (DamageResult d in followDamage.Values) {
					if (d != null) {
						value += d.total;
					}
				}
				foreach (int d in counterDmg.Values) {
					value += d;
				}
				return value;
			} }
			
		/// <summary>
		/// Same sum as totalDamage but uses report, so exAtkUp hits add 0, while counter damage is
		/// still added in full.
		/// </summary>
		public int totalReport { get {
				int value = damage != null ? damage.report : 0;
				if (dmgBox != null) {
					foreach (DamageResult d in dmgBox) {
						if (d != null) {
							value += d.report;
						}
					}
				}
				foreach (DamageResult d in chainDamage.Values) {
					if (d != null) {
						value += d.report;
					}
				}
				foreach (DamageResult d in followDamage.Values) {
					if (d != null) {
						value += d.report;
					}
				}
				foreach (int d in counterDmg.Values) {
					value += d;
				}
				return value;
			} }
			
		/// <summary>
		/// Takes the largest single value across all sources, starting from 0 when there is no main
		/// hit. For example, main 80, dmgBox 50 and 120, and counter 90 give 120.
		/// </summary>
		public int maxDamage { get {
				int value = damage != null ? damage.total : 0;
				if (dmgBox != null) {
					foreach (DamageResult d in dmgBox) {
						if (d != null) {
							value = Mathf.Max (value, d.total);
						}
					}
				}
				foreach (DamageResult d in chainDamage.Values) {
					if (d != null) {
						value = Mathf.Max (value, d.total);
					}
				}
				foreach (DamageResult d in followDamage.Values) {
					if (d != null) {
						value = Mathf.Max (value, d.total);
					}
				}
				foreach (int d in counterDmg.Values) {
					value = Mathf.Max (value, d);
				}
				return value;
			} }
			
		/// <summary>
		/// Counts hits not yet marked isView across the main hit, dmgBox, chain and follow, leaving
		/// counters out. It is true when at most one such hit is left, for example when only the
		/// main hit remains.
		/// </summary>
		public bool lastView { get {
				int count = (damage != null) && !damage.isView ? 1 : 0;
				if (dmgBox != null) {
					foreach (DamageResult d in dmgBox) {
						if (d != null && !d.isView) {
							count++;
						}
					}
				}
				foreach (DamageResult d in chainDamage.Values) {
					if (d != null && !d.isView) {
						count++;
					}
				}
				foreach (DamageResult d in followDamage.Values) {
					if (d != null && !d.isView) {
						count++;
					}
				}
				return count <= 1;
			} }

		/// <summary>
		/// The main hit counts regardless of isView, while the other sources count only when not
		/// isView. Any counted hit that lands makes the result true.
		/// </summary>
		public bool isHit { get {
				bool result = damage != null && damage.isHit;
				if (dmgBox != null) {
					foreach (DamageResult d in dmgBox) {
						if (d != null && !d.isView) {
							result |= d.isHit;
						}
					}
				}
				foreach (DamageResult d in chainDamage.Values) {
					if (d != null && !d.isView) {
						result |= d.isHit;
					}
				}
				foreach (DamageResult d in followDamage.Values) {
					if (d != null && !d.isView) {
						result |= d.isHit;
					}
				}
				return result;
			} }

		/// <summary>
		/// Works like isHit but ignores chain and follow damage.
		/// </summary>
		public bool isBaseHit { get {
				bool result = damage != null && damage.isHit;
				if (dmgBox != null) {
					foreach (DamageResult d in dmgBox) {
						if (d != null && !d.isView) {
							result |= d.isHit;
						}
					}
				}
				return result;
			} }

		/// <summary>
		/// Sums only hits not yet marked isView. Counter damage is added only together with an
		/// unviewed main hit, never on its own.
		/// </summary>
		public int noViewDamage { get{
				int value = 0;
				if (damage != null && !damage.isView) {
					value += damage.total;
					foreach (int d in counterDmg.Values) {
						value += d;
					}
				}
				if (dmgBox != null) {
					foreach (DamageResult d in dmgBox) {
						if (d != null && !d.isView) {
							value += d.total;
						}
					}
				}
				foreach (DamageResult d in chainDamage.Values) {
					if (d != null && !d.isView) {
						value += d.total;
					}
				}
				foreach (DamageResult d in followDamage.Values) {
					if (d != null && !d.isView) {
						value += d.total;
					}
				}
				return value;
			} }
	}
}
