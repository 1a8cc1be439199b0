/*
 * Supplies the shared defaults for killer-kind detail scripts: hit type Killer, passive mask Full,
 * chaining on and buddy text index 0. Gimmicks, counters and the PvP timer are turned off. The
 * passive update registers the script in the attack buff list. The damage calculation hooks stay
 * no-ops, for subclasses to override with their conditional multipliers.
 */
using UnityEngine;
using System;

using ComHitType = BattleScript.ComHitType;

namespace BattleScript
{
	public abstract class ScriptType_Killer : DetailScript
	{
		public override PassiveType passiveMask { get { return PassiveType.Full; } }
		public override ComHitType hitType { get { return ComHitType.Killer; } }
		public override bool support { get { return true; } }
		public override bool isChain { get { return true; } }
		public override bool isShare { get { return false; } }
		public override bool isProtectSensor { get { return false; } }
		public override int getExCounter { get { return 0; } }
		public override int getExCounterID { get { return (-1); } }
		public override bool isGimmick { get { return false; } }
		public override int gimmickId { get { return (-1); } }
		public override Gimmick.Data gimmick { get { return null; } }
		public override int buddyTextIdx { get { return (0); } }
		public override int isTurnIndex { get { return -1; } }
		public override int requiredValueCnt { get { return 0; } }
		public override bool isPvPTimer { get { return false; } }

		/// <summary>
		/// The type argument is ignored, so the script is added to atkBuffs whichever passive type
		/// is being updated.
		/// </summary>
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive) { passive.atkBuffs.Add(this); }
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field) { }
		public override void BuddySetup(BuddyBuff.Info buddy) { }
		public override void AbilitySetup(AbilityBuff.Info ability) { }
		public override void ConnectSetup(ConnectBuff.Info connect) { }
		public override void ConnectUpdate(CharacterUnit owner) { }
		/// <summary>
		/// The base writes no rate and returns false; each subclass in Script_Killer.cs overrides
		/// this to set dmgRate and return true.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info) { return false; }
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status) { }
		public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status) { }
	}
}
