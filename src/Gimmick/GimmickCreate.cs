/*
 * Turns a gimmick Type into a field effect and feeds it to the units it covers. Create.Get always
 * builds a FieldGimmick, and InitStatus stores param1 as value. Each turn, TurnUpdate rolls
 * randomPick for the random types, then Apply adds the effect into every hit unit's GimmickResult.
 * Simulate runs the same Apply for a trial position, PassiveSet feeds the percentage and
 * invalidation types into passive status, and GetDetail builds the label text. A trap calls Grant
 * right after TurnUpdate applies it, or later through CheckGrant.
 */
using System.Collections.Generic;
using UnityEngine;
using GameUtility = GameBattle.GameUtility;

namespace Gimmick
{
	public static class Create
	{
		/// <summary>
		/// Every Type gets the same FieldGimmick, and behaviour differs only through the switches
		/// on type inside it.
		/// </summary>
		public static IGimmick Get(Type type)
		{
			return new FieldGimmick(type);
		}
	}

	public static class Utility
	{
		/// <summary>
		/// Sprite that marks which way a wave gimmick spreads.
		/// </summary>
		public static string GetExpandName(ExpandType type)
		{
			// The enum name is lower-cased, so a member named Up would give gimmick_expand_up.
			return "gimmick_expand_" + type.ToString().ToLower();
		}
	}

	/// <summary>
	/// A gimmick of any type. Each turn it hands its effect to the units inside it through their
	/// GimmickResult (param1 is the amount); attribute boost, scapegoat and invalidation act on
	/// the passive pass instead. A trap is spent once it has acted on a unit.
	/// </summary>
	public class FieldGimmick : StatusSupport, IGimmick
	{
		private readonly Type type;
		/// <summary>
		/// Copied from data.param1 in InitStatus. AttrBoost and ScapeGoat read it as a percent.
		/// </summary>
		private int value;
		/// <summary>
		/// Rolled once per TurnUpdate for the random types and shared by every unit hit that turn,
		/// so all of them get the same buff or debuff.
		/// </summary>
		private int randomPick;

		public FieldGimmick(Type type)
		{
			this.type = type;
		}

		protected override IGimmick gimmick { get { return this; } }
		protected override Color color { get { return Effect.GetColor(effectType); } }
		protected override bool getTrapType { get { return status.data.isTrap; } }

		protected override void InitStatus(Data data)
		{
			value = data.param1;
		}

		/// <summary>
		/// Support types give Effect.Type.Support and so the support colour; every other type,
		/// damage included, counts as obstruction.
		/// </summary>
		public bool isSupport
		{
			get
			{
				switch (type)
				{
					case Type.Heal:
					case Type.AttrBoost:
					case Type.Invalid:
					case Type.Barrier:
					case Type.ScapeGoat:
					case Type.ChakraHeal:
					case Type.ResetDebuff:
					case Type.RandomBuff:
					case Type.DamageReduce:
						return true;
				}
				return false;
			}
		}

		public Effect.Type effectType { get { return isSupport ? Effect.Type.Support : Effect.Type.Obstruct; } }

		/// <summary>
		/// On a buddy change only the acting front unit is touched, and enemies too while
		/// isUseValid; after an action every unit inside is.
		/// </summary>
		public void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn)
		{
			if (type == Type.RandomBuff || type == Type.RandomDebuff)
			{
				randomPick = GameManager.instance.RandomRange(0, type == Type.RandomBuff ? 4 : 8);
			}
			foreach (CharacterUnit unit in GetHitUnits())
			{
				// The skip applies only on a buddy change: an ally that is not currentBuddy.front
				// is skipped there, while an enemy is still hit if isUseValid is set.
				if (isChangeTurn && !(isUseValid && unit.isEnemy) && (currentBuddy == null || currentBuddy.front != unit))
				{
					continue;
				}
				Apply(unit.gRes);
				unit.gRes.gimmicks.Add(this);
				if (status.data.isTrap)
				{
					Grant();
				}
			}
		}

		/// <summary>
		/// Works as a preview: it applies into the unit's result for the given position, but it
		/// neither adds the gimmick to gRes.gimmicks nor calls Grant.
		/// </summary>
		public void Simulate(CharacterUnit unit, Vector2 mapPosition)
		{
			if (isHit(unit, mapPosition))
			{
				Apply(unit.gRes);
			}
		}

		public void PassiveSet(CharacterUnit unit, BattleScript.PassiveStatus ps)
		{
			if (!isHit(unit, unit.mapPosition))
			{
				return;
			}
			switch (type)
			{
				// Percent becomes a fraction: a value of 30 adds 0.3 to attrBoost, and two such
				// gimmicks add 0.6.
				case Type.AttrBoost: ps.gp.attrBoost += value * 0.01f; break;
				case Type.ScapeGoat: ps.gp.scapeGoat += value * 0.01f; break;
				case Type.Invalid: ps.gp.valid = false; break;
			}
			if (status.data.isTrap)
			{
				// Trap gimmicks are only collected on the passive status here, and CheckGrant is
				// what calls Grant.
				ps.gp.gimmicks.Add(this);
			}
		}

		public void CheckGrant(bool valid)
		{
			if (valid && status.data.isTrap)
			{
				Grant();
			}
		}

		public string GetDetail(CharacterUnit unit, Vector2 mapPosition)
		{
			if (!isHit(unit, mapPosition))
			{
				return null;
			}
			switch (type)
			{
				case Type.Poison: return TextToGimmickFormat(GameUtility.GimmickLabel_Poison, value);
				case Type.ChakraDmg: return TextToGimmickFormat(GameUtility.GimmickLabel_ChakraDmg, value);
				case Type.ChangeBind: return TextToGimmickFormat(GameUtility.GimmickLabel_ChangeBind);
				case Type.Bind: return TextToGimmickFormat(GameUtility.GimmickLabel_Bind);
				case Type.Damage: return TextToGimmickFormat(GameUtility.GimmickLabel_Damage, value);
				case Type.Heal: return TextToGimmickFormat(GameUtility.GimmickLabel_Heal, value);
				case Type.AttrBoost: return TextToGimmickFormatPercent(GameUtility.GimmickLabel_AttrBoost, value);
				case Type.Invalid: return TextToGimmickFormat(GameUtility.GimmickLabel_Invalid);
				case Type.Barrier: return TextToGimmickFormat(GameUtility.GimmickLabel_Barrier, value);
				case Type.ScapeGoat: return TextToGimmickFormatPercent(GameUtility.GimmickLabel_ScapeGoat, value);
				case Type.ChakraHeal: return TextToGimmickFormat(GameUtility.GimmickLabel_ChakraHeal, value);
				case Type.ResetDebuff: return TextToGimmickFormat(GameUtility.GimmickLabel_ResetDebuff);
				case Type.RandomBuff: return TextToGimmickFormat(GameUtility.GimmickLabel_RandomBuff);
				case Type.DamageReduce: return TextToGimmickFormatPercent(GameUtility.ReliefLabel, value);
				case Type.RandomDebuff: return TextToGimmickFormat(GameUtility.GimmickLabel_RandomDeBuff);
			}
			return null;
		}

		private void Apply(GimmickResult r)
		{
			switch (type)
			{
				// Poison and Damage both add to totalDamage, so 10 poison plus 20 damage gives a
				// totalDamage of 30.
				case Type.Poison: r.poison += value; r.totalDamage += value; break;
				// isTrapDamage is OR-ed, so a single trap among several damage gimmicks marks the
				// whole hit.
				case Type.Damage: r.damage += value; r.totalDamage += value; r.isTrapDamage |= status.data.isTrap; break;
				case Type.ChakraDmg: r.chakra -= value; break;
				case Type.Heal: r.heal += value; break;
				case Type.ChakraHeal: r.chakra += value; break;
				// Barrier and the rate effects keep the largest value instead of summing: barriers
				// of 50 and 80 leave 80.
				case Type.Barrier: r.barrier = Mathf.Max(r.barrier, value); break;
				case Type.ChangeBind: r.changeBind = true; break;
				case Type.Bind: r.bind = true; break;
				case Type.Invalid: r.valid = false; break;
				case Type.ResetDebuff: r.resetDebuff = true; break;
				case Type.DamageReduce: r.reduceDamageRate = Mathf.Max(r.reduceDamageRate, value); break;
				case Type.RandomBuff:
					switch (randomPick)
					{
						case 0: r.atkUpRate = Mathf.Max(r.atkUpRate, value); break;
						case 1: r.spdUpRate = Mathf.Max(r.spdUpRate, value); break;
						case 2: r.reduceDamageRate = Mathf.Max(r.reduceDamageRate, value); break;
						// Any draw other than 0 to 2 resets debuffs.
						default: r.resetDebuff = true; break;
					}
					break;
				case Type.RandomDebuff:
					switch (randomPick)
					{
						case 0: r.atkDownRate = Mathf.Max(r.atkDownRate, value); break;
						case 1: r.slip = Mathf.Max(r.slip, value); break;
						case 2: r.spdDownRate = Mathf.Max(r.spdDownRate, value); break;
						case 3: r.healBind = true; break;
						case 4: r.skillBind = true; break;
						case 5: r.changeBind = true; break;
						case 6: r.bind = true; break;
						default: r.chakraBind = true; break;
					}
					break;
			}
		}
	}
}
