/*
 * Defines scripts that spawn field gimmicks. Each subclass picks a Gimmick.Type and builds a
 * Gimmick.Data from its configured values, while the abstract base marks the family as gimmicks,
 * turns every battle hook into a no-op and supplies CreateGimmick. The data is rebuilt on every
 * read of the gimmick property, targets all units, and takes its map gimmick id and lifetime from
 * the value slots just after the arguments passed in. gimmickId reads the same slot as
 * mapGimmickId, but with -1 instead of 0 as its fallback. Subclasses that pass an effect value
 * require one value; the three that pass none use the LIMIT turn index instead of START.
 */
using BattleCompute;
using System;
using UnityEngine;

namespace BattleScript
{
	/// <summary>
	/// ギミック発生用スクリプト系統
	/// </summary>
	public abstract class ScriptType_Gimmick : DetailScript
	{
		/// <summary>
		/// With passiveMask None and every setup hook empty, the gimmick property and gimmickId are
		/// the only outputs of this family.
		/// </summary>
		public override PassiveType passiveMask { get { return PassiveType.None; } }
		public override ComHitType hitType { get { return ComHitType.Gimmick; } }
		public override bool isChain { get { return false; } }
		public override bool isShare { get { return false; } }
		public override bool isProtectSensor { get { return false; } }
		public override int getExCounter { get { return 0; } }
		public override int getExCounterID { get { return -1; } }
		public override bool isGimmick { get { return true; } }
		public override int buddyTextIdx { get { return -1; } }
		/// <summary>
		/// START is the family default; the three no-argument gimmicks override it with LIMIT.
		/// </summary>
		public override int isTurnIndex { get { return (int)TurnIndex.START; } }
		public override int requiredValueCnt { get { return 0; } }
		public override bool isPvPTimer { get { return false; } }

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive) { }
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field) { }
		public override void BuddySetup(BuddyBuff.Info buddy) { }
		public override void AbilitySetup(AbilityBuff.Info ability) { }
		public override void ConnectSetup(ConnectBuff.Info connect) { }
		public override void ConnectUpdate(CharacterUnit owner) { }
		/// <summary>
		/// Returns true without changing info, so a gimmick script leaves damage calculation
		/// unaffected.
		/// </summary>
		public override bool CalculateInfo(ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info) { return true; }
		public override void CalculateStatus(ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status) { }
		public override void CalculateChainStatus(ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status) { }

		/// <summary>引数を簡略化した引数セットアップ</summary>
		protected Gimmick.Data CreateGimmick(Gimmick.Type type, params int[] args)
		{
			// Convenience overload for the non-trap case; among the shown subclasses, only
			// Script_GimmickBurst passes isTrap = true through the other overload.
			return CreateGimmick(type, false, args);
		}
		/// <summary>ギミックの引数をセットアップし、データを返す</summary>
		protected Gimmick.Data CreateGimmick(Gimmick.Type type, bool isTrap, params int[] args)
		{
			Gimmick.Data data = new Gimmick.Data();
			data.target = Gimmick.Target.All;
			data.type = type;
			data.isTrap = isTrap;
			data.floor = false;
			// The number of explicit args decides which value slots hold the map gimmick id and
			// the life: they are read at indices length and length + 1. Example:
			// Script_GimmickPoison passes Fix(0), so length is 1, mapGimmickId comes from slot 1
			// and life from slot 2; the bind gimmicks pass nothing, so they use slots 0 and 1.
			int length = args.Length;
			// 0 and -1 are the fallbacks handed to FixOrDefault for the id slot and the life slot.
			int fixed1 = FixOrDefault(length, 0);
			int fixed2 = FixOrDefault(length + 1, -1);
			data.mapGimmickId = fixed1;
			// A life of 0 is stored as -1, so an explicit 0 and the -1 fallback both end up as -1.
			data.life = fixed2 == 0 ? -1 : fixed2;
			// Up to four args fill param1 to param4 in order; a missing one becomes 0, and a fifth
			// or later arg is ignored.
			data.param1 = length <= 0 ? 0 : args[0];
			data.param2 = length <= 1 ? 0 : args[1];
			data.param3 = length <= 2 ? 0 : args[2];
			data.param4 = length <= 3 ? 0 : args[3];
			return data;
		}

	}

	/// <summary>
	/// 毒ダメージ
	/// </summary>
	public class Script_GimmickPoison : ScriptType_Gimmick
	{
		public override ScriptType type { get { return ScriptType.GimmickPoison; } }
		public override string RegexFormat(PassiveType type)
		{
			// The turn marker is {2} here but {1} in the three gimmicks that pass no args, the
			// same one-slot shift CreateGimmick applies to the id and life slots.
			return "^(?=.*{2}ターンの間)(?=.*{0}ダメージ)(?=.*発生させ)";
		}
		public override bool support { get { return false; } }
		public override Gimmick.Data gimmick
		{
			get
			{
				// Each read builds a new Gimmick.Data, with slot 0's value as param1.
				return CreateGimmick(Gimmick.Type.Poison, Fix(0));
			}
		}
		public override int gimmickId
		{
			get
			{
				// This is the slot CreateGimmick reads as mapGimmickId when one arg is passed, but
				// with -1 as the fallback instead of 0.
				return FixOrDefault(1, -1);
			}
		}
		public override string DumpFormat() { return "nターンの間、{0}ダメージ[ nはturnカラムのみ参照 ]"; }
		public override int requiredValueCnt { get { return 1; } }
	}


	/// <summary>
	/// 秘孔砂ごうふう
	/// </summary>
	public class Script_GimmickChakraDmg : ScriptType_Gimmick
	{
		public override ScriptType type { get { return ScriptType.GimmickChakraDmg; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{2}ターンの間)(?=.*チャクラを{0}減らす)(?=.*発生させ)";
		}
		public override bool support { get { return false; } }
		public override Gimmick.Data gimmick
		{
			get
			{
				// The Gimmick.Data has the same shape as the damage gimmicks' and differs only in
				// its Gimmick.Type.
				return CreateGimmick(Gimmick.Type.ChakraDmg, Fix(0));
			}
		}
		public override int gimmickId
		{
			get
			{
				return FixOrDefault(1, -1);
			}
		}
		public override string DumpFormat() { return "nターンの間、チャクラを{0}値減らす[ nはturnカラムのみ参照 ]"; }
		public override int requiredValueCnt { get { return 1; } }
	}

	/// <summary>
	/// ダメージ秘孔
	/// </summary>
	public class Script_GimmickDamage : ScriptType_Gimmick
	{
		public override ScriptType type { get { return ScriptType.GimmickDamage; } }
		public override string RegexFormat(PassiveType type)
		{
			// This pattern is identical to those of Script_GimmickPoison and Script_GimmickBurst,
			// so text alone cannot tell the three apart.
			return "^(?=.*{2}ターンの間)(?=.*{0}ダメージ)(?=.*発生させ)";
		}
		public override bool support { get { return false; } }
		public override Gimmick.Data gimmick
		{
			get
			{
				return CreateGimmick(Gimmick.Type.Damage, Fix(0));
			}
		}
		public override int gimmickId
		{
			get
			{
				return FixOrDefault(1, -1);
			}
		}
		public override string DumpFormat() { return "nターンの間、{0}ダメージ[ nはturnカラムのみ参照 ]"; }
		public override int requiredValueCnt { get { return 1; } }
	}


	/// <summary>
	/// 発動ダメージ付き爆弾
	/// </summary>
	public class Script_GimmickBurst : ScriptType_Gimmick
	{
		public override ScriptType type { get { return ScriptType.GimmickBurst; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{2}ターンの間)(?=.*{0}ダメージ)(?=.*発生させ)";
		}
		public override bool support { get { return false; } }
		public override Gimmick.Data gimmick
		{
			get
			{
				// Uses the isTrap overload; apart from that flag, the data equals
				// Script_GimmickDamage's, with the same Gimmick.Type.Damage and param1.
				return CreateGimmick(Gimmick.Type.Damage, true, Fix(0));
			}
		}
		public override int gimmickId
		{
			get
			{
				return FixOrDefault(1, -1);
			}
		}
		public override string DumpFormat() { return "nターンの間又は誘発時、{0}ダメージ[ nはturnカラムのみ参照 ]"; }
		public override int requiredValueCnt { get { return 1; } }
	}


	/// <summary>
	/// 徘徊回復
	/// </summary>
	public class Script_GimmickHeal : ScriptType_Gimmick
	{
		public override ScriptType type { get { return ScriptType.GimmickHeal; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{2}ターンの間)(?=.*{0}回復)(?=.*発生させ)";
		}
		public override bool support { get { return true; } }
		public override Gimmick.Data gimmick
		{
			get
			{
				return CreateGimmick(Gimmick.Type.Heal, Fix(0));
			}
		}
		public override int gimmickId
		{
			get
			{
				return FixOrDefault(1, -1);
			}
		}
		public override string DumpFormat() { return "nターンの間、{0}値の回復[ nはturnカラムのみ参照 ]"; }
		public override int requiredValueCnt { get { return 1; } }
	}


	/// <summary>
	/// 上昇の祠
	/// </summary>
	public class Script_GimmickAttrBoost : ScriptType_Gimmick
	{
		public override ScriptType type { get { return ScriptType.GimmickAttrBoost; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{2}ターンの間)(?=.*{0}倍)(?=.*発生させ)";
		}
		public override bool support { get { return true; } }
		public override Gimmick.Data gimmick {
			get
			{
				// Slot 0 is read with Par100 rather than Fix, as in Script_GimmickScapeGoat; the
				// id and life slots are still 1 and 2 because one arg is passed.
				return CreateGimmick(Gimmick.Type.AttrBoost, Par100(0));
			}
		}
		public override int gimmickId
		{
			get
			{
				return FixOrDefault(1, -1);
			}
		}
		public override string DumpFormat() { return "nターンの間、属性一致の場合に{0}倍[ nはturnカラムのみ参照 ]"; }
		public override int requiredValueCnt { get { return 1; } }
	}


	/// <summary>
	/// 防御の祠
	/// </summary>
	public class Script_GimmickBarrier : ScriptType_Gimmick
	{
		public override ScriptType type { get { return ScriptType.GimmickBarrier; } }
		public override string RegexFormat(PassiveType type)
		{
			// Adds a バリア lookahead to the damage pattern, so any text matching this pattern also
			// matches the plain damage patterns above.
			return "^(?=.*{2}ターンの間)(?=.*{0}ダメージ)(?=.*バリア)(?=.*発生させ)";
		}
		public override bool support { get { return true; } }
		public override Gimmick.Data gimmick
		{
			get
			{
				return CreateGimmick(Gimmick.Type.Barrier, Fix(0));
			}
		}
		public override int gimmickId
		{
			get
			{
				return FixOrDefault(1, -1);
			}
		}
		public override string DumpFormat() { return "nターンの間、{0}値バリアを付与[ nはturnカラムのみ参照 ]"; }
		public override int requiredValueCnt { get { return 1; } }
	}


	/// <summary>
	/// カスタム：避けの祠
	/// </summary>
	public class Script_GimmickScapeGoat : ScriptType_Gimmick
	{
		public override ScriptType type { get { return ScriptType.GimmickScapeGoat; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{2}ターンの間)(?=.*絶対回避)(?=.*付与)(?=.*発生させ)";
		}
		public override bool support { get { return true; } }
		public override Gimmick.Data gimmick
		{
			get
			{
				return CreateGimmick(Gimmick.Type.ScapeGoat, Par100(0));
			}
		}
		public override int gimmickId
		{
			get
			{
				return FixOrDefault(1, -1);
			}
		}
		public override string DumpFormat() { return "nターンの間、確率回避を{0}%付与[ nはturnカラムのみ参照 ]"; }
		public override int requiredValueCnt { get { return 1; } }
	}



	/// <summary>
	/// 集気の秘孔
	/// </summary>
	public class Script_GimmickChakraHeal : ScriptType_Gimmick
	{
		public override ScriptType type { get { return ScriptType.GimmickChakraHeal; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{2}ターンの間)(?=.*チャクラゲージ)(?=.*{0}回復)(?=.*発生させ)";
		}
		public override bool support { get { return true; } }
		public override Gimmick.Data gimmick
		{
			get
			{
				return CreateGimmick(Gimmick.Type.ChakraHeal, Fix(0));
			}
		}
		public override int gimmickId
		{
			get
			{
				return FixOrDefault(1, -1);
			}
		}
		public override string DumpFormat() { return "nターンの間、チャクラを{0}値回復[ nはturnカラムのみ参照 ]"; }
		public override int requiredValueCnt { get { return 1; } }
	}


	/// <summary>
	/// 枷の秘孔
	/// </summary>
	public class Script_GimmickChangeBind : ScriptType_Gimmick
	{
		public override ScriptType type { get { return ScriptType.GimmickChangeBind; } }
		/// <summary>
		/// LIMIT replaces the base START here and in the other two gimmicks that take no effect
		/// value.
		/// </summary>
		public override int isTurnIndex { get { return (int)TurnIndex.LIMIT; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{1}ターンの間)(?=.*交代不能)(?=.*発生させ)";
		}
		public override bool support { get { return false; } }
		public override Gimmick.Data gimmick {
			get
			{
				// With no args, mapGimmickId is read from slot 0 and life from slot 1, and param1
				// to param4 are all 0.
				return CreateGimmick(Gimmick.Type.ChangeBind);
			}
		}
		public override int gimmickId
		{
			get
			{
				// Slot 0 here, the same slot CreateGimmick reads as mapGimmickId when no args are
				// passed.
				return FixOrDefault(0, -1);
			}
		}
		public override string DumpFormat() { return "nターンの間、交代不能[ nはturnカラムのみ参照 ]"; }
	}

	/// <summary>
	/// 磔の秘孔
	/// </summary>
	public class Script_GimmickBind : ScriptType_Gimmick
	{
		public override ScriptType type { get { return ScriptType.GimmickBind; } }
		public override int isTurnIndex { get { return (int)TurnIndex.LIMIT; } }
		public override string RegexFormat(PassiveType type)
		{
			// Differs from the change-bind gimmick's pattern only in the bind wording, so
			// descriptions can tell the two apart by this text.
			return "^(?=.*{1}ターンの間)(?=.*行動不能)(?=.*発生させ)";
		}
		public override bool support { get { return false; } }
		public override Gimmick.Data gimmick
		{
			get
			{
				return CreateGimmick(Gimmick.Type.Bind);
			}
		}
		public override int gimmickId
		{
			get
			{
				return FixOrDefault(0, -1);
			}
		}
		public override string DumpFormat() { return "nターンの間、行動不能[ nはturnカラムのみ参照 ]"; }
	}


	/// <summary>
	/// 刑具の秘孔
	/// </summary>
	public class Script_GimmickInvalid : ScriptType_Gimmick
	{
		public override ScriptType type { get { return ScriptType.GimmickInvalid; } }
		public override int isTurnIndex { get { return (int)TurnIndex.LIMIT; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{1}ターンの間)(?=.*効果を無効)(?=.*発生させ)";
		}
		/// <summary>
		/// support is true here, unlike the other two no-argument gimmicks.
		/// </summary>
		public override bool support { get { return true; } }
		public override Gimmick.Data gimmick
		{
			get
			{
				return CreateGimmick(Gimmick.Type.Invalid);
			}
		}
		public override int gimmickId
		{
			get
			{
				return FixOrDefault(0, -1);
			}
		}
		public override string DumpFormat() { return "nターンの間、ギミックの効果無効[ nはturnカラムのみ参照 ]"; }
	}
}
