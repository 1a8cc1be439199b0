/*
 * Supplies the base for heal-kind detail scripts. It fixes the hit type to Heal, turns off
 * chaining, sharing and the protect sensor, and sets gimmick, counter and turn values to 0 or -1.
 * Every buff hook and damage calculation is a no-op here, so a subclass overrides only the hooks
 * its effect needs. Any hook it leaves alone adds nothing to buffs or damage.
 */
using UnityEngine;
using ComHitType = BattleScript.ComHitType;
using System;

namespace BattleScript
{
	public abstract class ScriptType_Heal : DetailScript
	{
		public override ComHitType hitType { get { return ComHitType.Heal; } }
		public override bool support { get { return true; } }
		public override bool isChain { get { return (false); } }
		public override bool isShare { get { return false; } }
		public override bool isProtectSensor { get { return false; } }
		public override int getExCounter { get { return 0; } }
		public override int getExCounterID { get { return (-1); } }
		public override bool isGimmick { get { return false; } }
		public override int gimmickId { get { return (-1); } }
		public override Gimmick.Data gimmick { get { return null; } }
		public override int buddyTextIdx { get { return (-1); } }
		public override int isTurnIndex { get { return -1; } }
		public override int requiredValueCnt { get { return 0; } }
		public override bool isPvPTimer { get { return false; } }

		//DamageFunc
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive) { }
		/// <summary>
		/// Each setup hook receives the buff info to fill but writes nothing here, so a value
		/// reaches a buff only when a subclass overrides the matching hook.
		/// </summary>
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field) { }
		public override void BuddySetup(BuddyBuff.Info buddy) { }
		public override void AbilitySetup(AbilityBuff.Info ability) { }
		public override void ConnectSetup(ConnectBuff.Info connect) { }
		public override void ConnectUpdate(CharacterUnit owner) { }
		/// <summary>
		/// Returning false leaves the damage info untouched; the subclasses that write into it
		/// return true instead.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info) { return false; }
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status) { }
		public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status) { }
	}
}
