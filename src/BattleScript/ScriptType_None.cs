/*
 * Supplies the base for detail scripts with hit type None: supported, but not chained or shared.
 * They have no gimmick, counter, turn index or PvP timer, buddy text index -1 and no required
 * values. Every setup, passive update and damage calculation hook is empty and CalculateInfo
 * reports false, so a subclass that overrides nothing adds no effect to buffs or damage.
 */
using UnityEngine;
using System;

using BattleDisplay = BattleStateManager.BattleDisplay;
using ComVital = BattleCompute.CharacterUnitCompute.Vital;
using VitalInfo = BattleCompute.CharacterUnitCompute.DamageInfo.VitalInfo;

namespace BattleScript
{
	/// <summary>
	/// Unlike the killer base, passiveMask is not overridden here, so it is left to DetailScript or
	/// to a subclass.
	/// </summary>
	public abstract class ScriptType_None : DetailScript
	{
		public override ComHitType hitType { get { return ComHitType.None; } }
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
		/// <summary>
		/// A zero count means any subclass that reads configured values must raise this, as the
		/// heal and killer subclasses do.
		/// </summary>
		public override int requiredValueCnt { get { return 0; } }
		public override bool isPvPTimer { get { return false; } }

		//DamageFunc
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive) { }
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field) { }
		public override void BuddySetup(BuddyBuff.Info buddy) { }
		public override void AbilitySetup(AbilityBuff.Info ability) { }
		public override void ConnectSetup(ConnectBuff.Info connect) { }
		public override void ConnectUpdate(CharacterUnit owner) { }
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info) { return false; }
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status) { }
		public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status) { }
	}
}
