/*
 * Defines damage-family scripts, each turning its configured values into DamageInfo fields during
 * CalculateInfo, or into FieldBuff, PassiveStatus or AbilityBuff entries through the setup hook
 * that matches its passiveMask. Most assign their fields, replacing any earlier value, while
 * absorption, counter chances and defeat damage are added so that several scripts stack.
 * Script_AttackCounter is the one script that keeps state: it remembers the owner from FieldSetup
 * and uses it as the key in PassiveUpdate.
 */
using BattleCompute;
using static BattleCompute.CharacterUnitCompute;
using System.Text;
using CYSAREX;
using UnityEngine;

namespace BattleScript
{
	/// <summary>
	/// 攻撃後、アタック分のHP回復効果
	/// </summary>
	public class Script_AbsAttack : ScriptType_Damage
	{
		public override ScriptType type { get { return ScriptType.AbsAttack; } }
		public override string RegexFormat(PassiveType type)
		{
			return @"^(?=.*{0}倍(ダメージ|攻撃))(?=.*回復)";
		}
		public override bool CalculateInfo(ICalculateObject target, DamageInfo info)
		{
			//攻撃力倍率
			info.dmgRate = Rate(0);
			//吸収倍率
			info.absRate += Rate(1);
			return true;
		}
		public override string DumpFormat() { return "攻撃力{0}倍で攻撃し、与えたダメージの{1}%の量のHPを回復する"; }
		public override int requiredValueCnt { get { return 2; } }
	}

	/// <summary>
	/// [カスタム]固定ダメージ
	/// </summary>
	public class Script_FixAttack : ScriptType_Damage
	{
		public override ScriptType type { get { return ScriptType.FixAttack; } }
		public override PassiveType passiveMask { get { return PassiveType.Field; } }
		public override string RegexFormat(PassiveType type)
		{
			return "固定";
		}
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field)
		{
			// Fills the fromFix and toFix pair from value slot 0 through GetLevelT, while
			// CalculateInfo below uses Fix(0) for the same slot.
			GetLevelT(0, out field.fromFix, out field.toFix);
		}
		public override bool CalculateInfo(ICalculateObject target, DamageInfo info)
		{
			info.dmgFix = Fix(0);
			// Slot 1 becomes fixUnder, the remaining-HP floor named in the dump text.
			info.fixUnder = Fix(1);
			return true;
		}
		public override string DumpFormat() { return "{0}（固定値）ダメージを与える( 忍術の場合は最低でもHPを{1}残す )"; }
		public override int requiredValueCnt { get { return 2; } }
	}


	/// <summary>
	/// 現在のHPから指定割合分ダメージを与える
	/// </summary>
	public class Script_PercentAttack : ScriptType_Damage
	{
		public override ScriptType type { get { return ScriptType.PercentAttack; } }
		public override string RegexFormat(PassiveType type)
		{
			return @"^(?=.*残り体力)(?=.*{0})(?=.*ダメージ)";
		}
		public override bool CalculateInfo(ICalculateObject target, DamageInfo info)
		{
			info.dmgPercent = Rate(0);
			return true;
		}
		public override string DumpFormat() { return "現状のHPから{0}%分のダメージを与える"; }
		public override int requiredValueCnt { get { return 1; } }
	}


	//[カスタム] 入力値でHP設定
	public class Script_SetLife : ScriptType_Damage
	{
		public override ScriptType type { get { return ScriptType.SetLife; } }
		public override string RegexFormat(PassiveType type)
		{
			return @"{0}にする";
		}
		public override bool CalculateInfo(ICalculateObject target, DamageInfo info)
		{
			// Sets info.life directly to slot 0's value instead of setting a damage amount.
			info.life = Fix(0);
			return true;
		}
		public override string DumpFormat() { return "HPを{0}に設定する"; }
		public override int requiredValueCnt { get { return 1; } }
	}

	/// <summary>
	/// チャクラ直接ダメージ
	/// </summary>
	public class Script_ChakraDamage : ScriptType_Damage
	{
		public override ScriptType type { get { return ScriptType.ChakraDamage; } }
		public override PassiveType passiveMask { get { return PassiveType.Field; } }
		public override string RegexFormat(PassiveType type)
		{
			// Only the second lookahead goes through string.Format, so the absolute value of slot
			// 0 is written into it; for slot 0 = -3, the text must contain 3 followed by 減少.
			return	"^(?=.*チャクラゲージ)" +
					string.Format("(?=.*{0}減少)", Mathf.Abs(Fix(0)));
		}
		public override bool CalculateInfo(ICalculateObject target, DamageInfo info)
		{
			// The signed value of slot 0 is stored unchanged; only the pattern uses its absolute
			// value.
			info.chakra = Fix(0);
			return true;
		}
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field)
		{
			GetLevelT(0, out field.fromChakra, out field.toChakra);
		}
		public override string DumpFormat() { return "チャクラ目盛を{0}減少させる"; }
		public override int requiredValueCnt { get { return 1; } }
	}


	/// <summary>
	/// Counterattack passive that keys its accumulated chance and multiplier by the owner captured
	/// at field setup.
	/// </summary>
	public class Script_AttackCounter : ScriptType_Damage
	{
		public override ScriptType type { get { return ScriptType.AttackCounter; } }
		public override PassiveType passiveMask { get { return PassiveType.Field; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{0}%)(?=.*反撃)";
		}

		/// <summary>
		/// Stays null until FieldSetup runs, and PassiveUpdate uses it as a key, so FieldSetup must
		/// come first on the same instance.
		/// </summary>
		CharacterUnit owner;
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field) { this.owner = owner;}
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			//パッシブ保存用のソース
			PassiveStatus.CounterParam param;
			// Creates the owner's entry on first use, so later counter scripts of the same owner
			// add to that one entry.
			if (!passive.attackCounter.ContainsKey(owner))
			{
				param = new PassiveStatus.CounterParam();
				passive.attackCounter.Add(owner, param);
			}
			else param = passive.attackCounter[owner];
			
			// Values are added rather than assigned, so each counter script for this owner raises
			// the stored chance and multiplier.
			param.rnd += Rate(0);
			param.rate += Rate(1);
		}

		public override string DumpFormat() { return "攻撃を受けた際に、{0}%の確率で{1}倍の攻撃を行う"; }
		public override int requiredValueCnt { get { return 2; } }
	}


	/// <summary>
	/// 無敵無視攻撃[積上専用]
	/// </summary>
	public class Script_ProtectSensorAttack : ScriptType_Damage
	{
		public override ScriptType type { get { return ScriptType.ProtectSensorAttack; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*絶対回避)(?=.*{0}倍)";
		}
		public override bool isProtectSensor { get { return true; } }
		public override bool CalculateInfo(ICalculateObject target, DamageInfo info)
		{
			info.protectBreak = true;//無敵無視
			info.dmgRate = Rate(0);//倍率
			return true;
		}
		public override string DumpFormat() { return "無敵効果を無視して、攻撃力{0}倍で攻撃する"; }
		public override int requiredValueCnt { get { return 1; } }
	}


	/// <summary>
	/// 連撃
	/// </summary>
	public class Script_AttackLink : ScriptType_Damage
	{
		public override ScriptType type { get { return ScriptType.AttackLink; } }
		public override string RegexFormat(PassiveType type)
		{
			return @"^(?=.*回)(?=.*{0}倍)";
		}

		private string getCountFormat
		{
			get
			{
				// Builds one {i}倍 marker per configured value; for example, length 3 yields "{0}倍
				// {1}倍 {2}倍 の順に3連撃する".
				StringBuilder sb = CYSAREX.Utility.getBuilderInstance();
				for (int i = 0; i < length; i++)
					sb.Append("{" + i + "}倍 ");
				sb.Append("の順に" + length + "連撃する");
				return sb.ToString();
			}
        }

		public override bool CalculateInfo(ICalculateObject target, DamageInfo info)
		{
			// With no values, info is left untouched.
			if (length == 0)
				return true;
			// The last value becomes dmgRate and the earlier ones fill dmgBox in order; for length
			// 3, dmgRate = Rate(2) and dmgBox = [Rate(0), Rate(1)].
			info.dmgRate = Rate(length - 1);
			// A single value needs no dmgBox, so dmgBox is left as it was.
			if (length == 1)
				return true;
			info.dmgBox = new float[length - 1];
			for (int i = length - 2; 0 <= i; i--)
			{
				info.dmgBox[i] = Rate(i);
			}
			return true;
		}
		public override string DumpFormat() { return 0 == length ? "入力回数分、指定倍率で攻撃する" : getCountFormat; }
		public override int requiredValueCnt { get { return 1; } }
	}


	/// <summary>
	/// 戦闘不能ダメージ
	/// </summary>
	public class Script_DefeatedDamage : ScriptType_Damage
	{
		public override ScriptType type { get { return ScriptType.DefeatedDamage; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{0}ダメージ)";
		}
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// Added rather than assigned, so several defeat-damage scripts on one ability sum into
			// one amount.
			ability.defeatedDamage += Fix(0);
		}
		public override string DumpFormat() { return "自身が撤退時に敵前衛に{0}ダメージ"; }
		public override int requiredValueCnt { get { return 1; } }
    }
}
