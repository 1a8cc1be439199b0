/*
 * Provides static helpers shared by unit classes. Some are lookups that forward to the
 * ExternalData singleton. Stat getters set a unit's battle mode before reading a level-based
 * value, and label builders return color-tagged strings. AssistParam gathers bonuses from passive
 * skills and equipped abilities into multipliers, additive offsets, per-type limit arrays and a
 * bit set of immunities, then applies them to base stats with clamping. GetAssistParam folds every
 * assist found in a unit's data into a fresh AssistParam, whose Apply methods then adjust stats
 * such as HP and attack.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;


public abstract class UnitBase : MonoBehaviour
{
	
	#region Interface Helper
	
	
	/// <summary>
	/// Fetches SingleObject&lt;ExternalData&gt;.instance on every access and stores nothing, so
	/// each helper below reads the instance at call time.
	/// </summary>
	private static ExternalData externalData {
		get { return SingleObject<ExternalData>.instance; }
	}
	
	// アクティブスキル情報取得のヘルパー.
	public static Skill ActiveSkill(uint skillId)
	{ return externalData.GetSkill(skillId); }
	
	// パッシブスキル情報取得のヘルパー.
	public static PassiveSkill PassiveSkill(uint skillId)
	{ return externalData.GetPassiveSkill(skillId); }	
	
	// ユニット情報取得のヘルパー.
	public static Unit UnitStat(uint unitId)
	{ return externalData.GetUnit(unitId, GameConfig.BattleMode.Normal); }
	
	// パラメーター情報取得のヘルパー.
	public static PlayerParamInfo UnitParam { get { return externalData.playerParamInfo; } }


	/// <summary>
	///  装備アビリティのパラメータを含んだ構造体を作成する.
	/// </summary>
	/// <returns>The ability skill assist.</returns>
	/// <param name="unitData"> ユニットデータ.</param>
	public static AssistParam GetAssistParam (Net.CharaData unitData)
	{
		// Starts from neutral values, with multipliers at 1 and offsets at 0, so with no abilities
		// the Apply methods return base stats unchanged apart from their clamps.
		AssistParam assistParam = new AssistParam();
		
		List<AbilitySkillAssist> listAssist = AbilitySkillAssist.CreateAssists( unitData );
		foreach (var skillAssist in listAssist) {
			
			assistParam.ApplyAbilitySkill(skillAssist);
			
		}
		return assistParam;
	}
	
	/// <summary>
	/// HP情報を取得する
	/// </summary>
	/// <param name="unit">Unit.</param>
	/// <param name="lv">Lv.</param>
	/// <param name="mode"></param>
	public static int GetHp(Unit unit, uint lv, GameConfig.BattleMode mode = GameConfig.BattleMode.Normal)
	{
		// The mode stays set on the passed Unit after the call, so later reads of unit.mode see it
		// until something sets it again.
		unit.mode = mode;
		return unit.GetHp(lv);
	}
	
	public static int GetHpWithAbility(Unit unit, uint lv, AssistParam assistParam)
	{
		// Always switches the unit to Normal mode, whatever mode it had before, then adds and
		// scales by the assist values.
		return assistParam.ApplyHp( GetHp(unit, lv, GameConfig.BattleMode.Normal) );
	}


	
	public static int GetAtk(Unit unit, uint lv, GameConfig.BattleMode mode = GameConfig.BattleMode.Normal)
	{
		unit.mode = mode;
		return unit.GetAtk(lv);
	}
	
	public static int GetAtkWithAbility(Unit unit, uint lv, AssistParam assistParam)
	{
		return assistParam.ApplyAtk( GetAtk(unit, lv, GameConfig.BattleMode.Normal) );
	}
	
	public static int GetSpeed(Unit unit, uint lv, GameConfig.BattleMode mode = GameConfig.BattleMode.Normal)
	{
		unit.mode = mode;
		return unit.GetSpeed(lv);
	}

    public static int GetHpWithPlusAndAbility(Unit unit, uint lv, CharaData charaData) {

		// Adds three amounts: base HP in the mode held by ExternalData, the plus_s bonus and the
		// ability HP from ExternalData. No AssistParam is involved.
		return GetHp( unit, lv, externalData.paramMode ) + (int)charaData.plus_s + externalData.GetAbilityHp(charaData);
	}
	
	public static int GetAtkWithPlusAndAbility(Unit unit, uint lv, CharaData charaData) {
        
		return GetAtk( unit, lv, externalData.paramMode ) + (int)charaData.plus_a + externalData.GetAbilityAtk(charaData);
	}
	
	public static int GetAgiWithPlusAndAbility(Unit unit, uint lv, CharaData charaData) {

		// Unlike HP and attack, the speed base plus plus_sp is passed into GetAbilitySpd and its
		// return is the result. Any ability adjustment therefore happens there rather than being
		// added here.
		return externalData.GetAbilitySpd( charaData, GetSpeed( unit, lv, externalData.paramMode ) + (int)charaData.plus_sp );
	}
	
	/// <summary>
	/// ランク情報のセット対策
	/// </summary>
	protected static void SetNullRankParameter( UILabel label ){
		
		label.text = string.Empty;
		label.color = Color.white;
	}
	
	#endregion

    #region Label Info
	
	/// <summary>
	/// The [rrggbb] tags switch label color, so AttackNum(3) gives [00ff00]x3[ffffff]: the count in
	/// green, then white again.
	/// </summary>
	public static string AttackNum (int hit)
	{ return string.Format ("[00ff00]x{0}[ffffff]", hit); }
	
	public static string Hp (int hp)
	{ return hp.ToString (); }

    public static string Hp(int hp, int sub)
    {
        return AlterParameter(Hp(hp), sub);
    }
	
	public static string AttackPower (int atk)
	{ return atk.ToString (); }

    public static string AttackPower(int atk, int sub)
    {
        return AlterParameter(AttackPower(atk), sub);
    }
	
	/// <summary>
	/// The separator is the two characters backslash and n, not a newline character. For example,
	/// AttackPowerSum(500, 3) gives 500, then backslash and n, then AttackNum(3).
	/// </summary>
	public static string AttackPowerSum (int atk, int hit)
	{ return string.Format ("{0}\\n{1}", atk, AttackNum (hit)); }
	
	public static string AttackPowerSumOneLine (int atk, int hit)
	{ return string.Format ("{0}{1}", atk, AttackNum (hit)); }
	
	public static string AttackSpeed (int atkSpeed)
	{ return atkSpeed.ToString (); }

    public static string AttackSpeed(int atkSpeed, int sub)
    {
        return AlterParameter(AttackSpeed(atkSpeed), sub);
    }
	
	public static string AttackRange (int atkRange)
	{ return atkRange.ToString (); }

    public static string AttackRange(int atkRange, int sub)
    {
        return AlterParameter(AttackRange(atkRange), sub);
    }
	
	public static string RecoverSpeed (int recSpeed)
	{ return recSpeed.ToString (); }

    public static string RecoverSpeed(int recSpeed, int sub)
    {
        return AlterParameter(RecoverSpeed(recSpeed), sub);
    }
	
	public static string DeckCost (int cost)
	{ return cost.ToString (); }
	
	public static string UnitType (int type)
	{ return SingleObject<ExternalData>.instance.playerParamInfo.GetTypeName (type); }

    private static string AlterParameter(string _current, int sub)
    {
        // A change of zero or less is tagged [ff0000] and a positive one [72f6f6]. For example,
        // AttackPower(120, 5) gives [72f6f6]120[ffffff]. Only the sign of sub matters, and its
        // amount is never printed.
        string col = sub <= 0 ? "[ff0000]" : "[72f6f6]";
        return string.Format("{0}{1}{2}", col, _current, "[ffffff]");
    }
	#endregion

#region アビリティ
	
	public class AssistParam
	{
        /// <summary>
        /// Flags combine by bitwise OR into assistAttribute. AllDisease 0x0403 is DisablePoison,
        /// DisableParalysis and DisableSeal. AllParam 0x70F0 is DisableCurse, DisableAspDown,
        /// DisableDefDown, DisableRangeDown, DisableSpeedDown, DisableRspDown and DisableHpDown.
        /// </summary>
        public enum Attribute
        {
            DisablePoison        = 0x0001,  // 毒攻撃を無効にする
            DisableParalysis     = 0x0002,  // 麻痺攻撃を無効にする
            DisableKnockback     = 0x0004,  // ノックバック攻撃を無効にする
            DoubleSkillPoint     = 0x0008,  // スキルポイント消費2倍
            DisableCurse         = 0x0010,  // 呪いを無効にする
            DisableAspDown       = 0x0020,  // アタックスタミナの上限を-n下げる攻撃を無効にする
            DisableDefDown       = 0x0040,  // DEF-n 攻撃を無効にする
            DisableRangeDown     = 0x0080,  // 攻撃レンジスタミナを下げる攻撃を無効にする
	        AllAttack            = 0x0100,  // 集団攻撃持ち
            DisableHate          = 0x0200,  // ヘイトを無効にする
            DisableSeal          = 0x0400,  // スキル封印を無効にする
            AllHeal              = 0x0800,  // 青マスオブジェクトを踏むと全体回復
            DisableSpeedDown     = 0x1000,  // 減速を無効にする
            DisableRspDown       = 0x2000,  // 回復スタミナが減少する攻撃を無効にする
            DisableHpDown        = 0x4000,  // 最大HPが減少する攻撃を無効にする
            Count,                          // 全種類
            AllDisease           = 0x0403,  // 病気を無効
            AllParam             = 0x70F0,  // ステータスダウンを無効
	    }

		
		/// <summary>
		/// HP, attack, item boost and poison resistance start at 1 and are multiplied, so stacked
		/// bonuses compound: two 1.1 HP assists give 1.21. Most other fields start at 0 and are
		/// summed.
		/// </summary>
		public float assistHP = 1f;
		public int assistMSP  = 0;
		
		public float assistAtk = 1f;
        public int assistDef = 0;    // スキル効果によるDEF変更
        public int abilityDef = 0;   // アビリティによるDEF変更
		
		public int assistAsp = 0;
		public int assistRsp = 0;
		
		public int assistRange = 0;
		
		public int assistSpeed = 0;
		
		public int assistAddHp = 0;
		public int assistAddAtk = 0;

		public int assistCritical = 0;
		
		public bool isNoDamage = false;
		public bool isDamageReturn = false;
		public bool isParalyzed = false;
		public bool isStunned = false;
		public bool isLastStunned = false;
		public bool isSkillSeal = false;
		public int cursedCount = 0;
		public int assistDefPlus = 0;
		public float assistDefMul = 1.0f;

		public float resistPoison = 1f;
		public int resistParalyzed = 0;
		
		public int assistStunHP = 0;
		public int assistStunAtk = 0;
		public int assistStunFrame = 0;
		
		public float assistBoostSP = 0f;
		public float assistBoostItem = 1.0f;
		
		public int assistResurrectRate = 0;

		//ステータス制限
		public float[] assistLimitAtk = {1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f};
		/// <summary>
		/// assistLimitAtk and this array are per-type caps indexed by bit position in an ability's
		/// typeMask. The ability code touches only indices 0 to 7 of the nine slots.
		/// </summary>
		public int[] assistLimitDef = new int[9];
		
		//アビリティボーナス
		public int assistAttribute = 0;
		
		public void ResetAssists ()
		{
            assistHP = 1f;
            assistMSP = 0;

			assistAtk = 1f;
            
            assistDef = 0;
            abilityDef = 0;

			assistAsp = 0;
			assistRsp = 0;
			
			assistRange = 0;
			
			assistSpeed = 0;
			
			assistAddHp = 0;
			assistAddAtk = 0;

			assistCritical = 0;

			isNoDamage = false;
			isDamageReturn = false;
			isParalyzed = false;
			// Must run before isStunned is cleared. It carries the stun state across one reset, so
			// a caller can tell the unit was stunned in the previous pass.
			isLastStunned = isStunned;
			isStunned = false;
			isSkillSeal = false;
			cursedCount = 0;
			assistDefPlus = 0;
			assistDefMul = 1.0f;
			
			resistPoison = 1f;
			resistParalyzed = 0;
			
			assistResurrectRate = 0;
			
			assistAttribute = 0;
			
			// The arrays are refilled in place rather than replaced, so they keep their length of
			// nine.
			for(int i =0;i<assistLimitAtk.Length;i++){
				assistLimitAtk[i] = 1.0f;
			}
			for(int i =0;i<assistLimitDef.Length;i++){
				assistLimitDef[i] = 0;
			}
			
			assistStunHP = 0;
			assistStunAtk = 0;
			assistStunFrame = 0;
			
			assistBoostSP = 0f;
			assistBoostItem = 1.0f;
		}
        
        
        /// <summary>
        /// Reads listParam and listValue in pairs up to GetParamCount, so both lists must hold at
        /// least that many items. DEF goes to assistDef here, while abilities add to abilityDef,
        /// which keeps skill DEF and ability DEF apart. Parameters without a case are ignored.
        /// </summary>
        public void ApplySupportSkill(PassiveSkillAssist assist)
        {
			int max = assist.GetParamCount();

			for( int i=0; i<max; i++ ){
				
				var param = assist.listParam[i];
				float value = assist.listValue[i];
				
				switch (param) {
				case PassiveSkillAssist.Param.Hp:
					assistHP *= value; break;
				case PassiveSkillAssist.Param.Msp:
					assistMSP += (int)value; break;


				case PassiveSkillAssist.Param.Atk:
					assistAtk *= value; break;
				case PassiveSkillAssist.Param.Def:
					assistDef += (int)value; break;
					
				case PassiveSkillAssist.Param.Asp:
					assistAsp += (int)value; break;
				case PassiveSkillAssist.Param.Rsp:
					assistRsp += (int)value; break;
				case PassiveSkillAssist.Param.Range:
					assistRange += (int)value; break;
				case PassiveSkillAssist.Param.Speed:
					assistSpeed += (int)value; break;
				}
				
			}
		}
		
		/// <summary>
		/// Handles one assist, and the caller repeats it for each assist. Stat parameters multiply
		/// or add as in ApplySupportSkill, immunity parameters OR a flag into assistAttribute, and
		/// unmatched parameters change nothing.
		/// </summary>
		public void ApplyAbilitySkill(AbilitySkillAssist assist){
			var param = assist.param;
			switch (param) 
            {
                case AbilitySkillAssist.Param.Hp:               assistHP *= assist.value; break;
                case AbilitySkillAssist.Param.Msp:              assistMSP += (int)assist.value; break;

                case AbilitySkillAssist.Param.Atk:              assistAtk *= assist.value; break;
                case AbilitySkillAssist.Param.Def:              abilityDef += (int)assist.value; break;
                case AbilitySkillAssist.Param.Asp:              assistAsp += (int)assist.value; break;
                case AbilitySkillAssist.Param.Rsp:              assistRsp += (int)assist.value; break;
                case AbilitySkillAssist.Param.Range:            assistRange += (int)assist.value; break;
                case AbilitySkillAssist.Param.Speed:            assistSpeed += (int)assist.value; break;
                // Multiplies the attack cap of each type whose bit is set in typeMask. For
                // example, typeMask 0x05 with value 1.2 scales slots 0 and 2 by 1.2.
                case AbilitySkillAssist.Param.LAtk:             for(int i = 0; i < 8; ++i) { // 強攻撃
                                                                    if((assist.typeMask & (1 << i)) != 0) {
                                                                        assistLimitAtk[i] *= assist.value;
                                                                    }
                                                                }
                                                                break;
                case AbilitySkillAssist.Param.LDef:             for(int i = 0; i < 8; ++i) { // 強防御
                                                                    if((assist.typeMask & (1 << i)) != 0) {
                                                                        assistLimitDef[i] += (int)assist.value;
                                                                    }
                                                                }
                                                                break;
                case AbilitySkillAssist.Param.DisablePoison:    assistAttribute |= (int)Attribute.DisablePoison; break;
                case AbilitySkillAssist.Param.DisableParalysis: assistAttribute |= (int)Attribute.DisableParalysis; break;
                case AbilitySkillAssist.Param.DisableKnockback: assistAttribute |= (int)Attribute.DisableKnockback; break;
                case AbilitySkillAssist.Param.DoubleSkillPoint: assistAttribute |= (int)Attribute.DoubleSkillPoint; break;
                case AbilitySkillAssist.Param.DisableCurse:     assistAttribute |= (int)Attribute.DisableCurse; break;
                case AbilitySkillAssist.Param.DisableAspDown:   assistAttribute |= (int)Attribute.DisableAspDown; break;
                case AbilitySkillAssist.Param.DisableDefDown:   assistAttribute |= (int)Attribute.DisableDefDown; break;
                case AbilitySkillAssist.Param.DisableRangeDown: assistAttribute |= (int)Attribute.DisableRangeDown; break;
		        case AbilitySkillAssist.Param.DisableAllDisease:assistAttribute |= (int)Attribute.AllDisease; break;
		        case AbilitySkillAssist.Param.DisableAllParamDown:assistAttribute |= (int)Attribute.AllParam; break;
                case AbilitySkillAssist.Param.StunHp:           assistStunHP += (int)assist.value; break;
                case AbilitySkillAssist.Param.StunAtk:          assistStunAtk += (int)assist.value; break;
                // The value is truncated to an integer before being added to this float, so 0.5
                // adds nothing.
                case AbilitySkillAssist.Param.BoostSp:          assistBoostSP += (int)assist.value; break;
                case AbilitySkillAssist.Param.BoostItem:        assistBoostItem *= assist.value; break;
                case AbilitySkillAssist.Param.AddHp:            assistAddHp += (int)assist.value; break;
                case AbilitySkillAssist.Param.AddAtk:           assistAddAtk += (int)assist.value; break;
                case AbilitySkillAssist.Param.ResistPoison:     resistPoison *= assist.value; break;
                case AbilitySkillAssist.Param.ResistParalysis:  resistParalyzed += (int)assist.value; break;
                // Truncates first, then multiplies by 60, so a value of 2.5 adds 120.
                case AbilitySkillAssist.Param.StunTime:         assistStunFrame += (int)assist.value * 60; break;
                case AbilitySkillAssist.Param.SuperCompensation:assistResurrectRate += (int)assist.value; break;
		        case AbilitySkillAssist.Param.AllAttack:        assistAttribute |= (int)Attribute.AllAttack; break;
                case AbilitySkillAssist.Param.Critical:         assistCritical += (int)assist.value; break;
                case AbilitySkillAssist.Param.DisableHate:		assistAttribute |= (int)Attribute.DisableHate; break;
                case AbilitySkillAssist.Param.AllHeal:		    assistAttribute |= (int)Attribute.AllHeal; break;
            }
		}
		
		/// <summary>
		/// Returns true if any bit of the argument is set, so IsAttribute(AllDisease) is true when
		/// only DisablePoison was granted.
		/// </summary>
		public bool IsAttribute (Attribute attribute)
		{
			return (assistAttribute & (int)attribute) != 0;
		}

		public int ApplyHp (int hp)
		{
			// Adds the flat bonus before scaling and truncates toward zero. For example, hp 1000
			// with assistAddHp 50 and assistHP 1.2 gives 1260.
			return (int)((hp + assistAddHp) * assistHP);
		}
		
		public int ApplyAtk (int atk)
		{
			// Floors after scaling, then clamps to 0..9999999. For example, atk 500 with assistAtk
			// 1.5 gives 750, and a negative result becomes 0.
			return Mathf.Clamp (Mathf.FloorToInt ((atk + assistAddAtk) * assistAtk), 0, 9999999);
		}	
		
		public int ApplyAsp (int asp)
		{
			// The upper bound is the last valid index of aspFrames and the lower bound is 1, so
			// the result indexes aspFrames past its first slot. With 10 frames, asp 4 with
			// assistAsp 8 gives 9.
			int max = SingleObject<ExternalData>.instance.playerParamInfo.aspFrames.Length - 1;
			return Mathf.Clamp (asp + assistAsp, 1, max);
		}
		
		public int ApplyRsp (int rsp)
		{
			return Mathf.Clamp (rsp + assistRsp, 0, 9999);
		}
		
		public int ApplyRange (int range)
		{
			// Keeps range between 1 and 9 whatever the bonus, so range 3 with assistRange -5 gives
			// 1.
			return Mathf.Clamp (range + assistRange, 1, 9);
		}
		
		public int ApplyCritical (int critical)
		{
			return Mathf.Clamp (critical + assistCritical, 0, 100);
		}
		
		/// <summary>
		/// Both resurrect-rate methods add the same bonus and clamp to 0..100, so they give equal
		/// results for equal input.
		/// </summary>
		public int ApplyResurrectRateDying (int rate)
		{
			return Mathf.Clamp (rate + assistResurrectRate, 0, 100);
		}
		
		public int ApplyResurrectRateAlive (int rate)
		{
			return Mathf.Clamp (rate + assistResurrectRate, 0, 100);
		}
    }
	
#endregion
}
