/*
 * Defines the battle-script vocabulary. ScriptType names each effect kind a script can carry.
 * ComHitType sorts hits into broad categories ending in a Max marker. PassiveType is a bit-flag
 * set of passive sources. ScriptType and ComHitType take implicit values counting up from zero, so
 * each member's number is its position in the list.
 */
using ExitGames.Client.Photon;
using Net;
using System.Xml.Serialization;
using BattleScript;

namespace BattleScript
{
	/// <summary>
	/// No member has an explicit value, so Attack is 0 and each later member is one more than the
	/// one before. Inserting or reordering a member renumbers everything after it, and any stored
	/// or transmitted number would then map to a different effect.
	/// </summary>
	public enum ScriptType
	{
		Attack,
		AbsAttack,
		FixAttack,
		PercentAttack,

		Heal,
		SetLife,

		ChakraHeal,
		ChakraDamage,

		AtkUp,
		Protect,
		Barrier,
		AddScapeGoat,

		/// <summary>
		/// Related families are matched by name only, not by a fixed position offset. This debuff
		/// group holds ShareBind, which has no Reset, Attack, AddRes, Res or Killer counterpart, so
		/// counting the same distance into the reset group lands ShareBind on SkillBindReset.
		/// </summary>
		AtkDown,
		Slip,
		HealBind,
		Bind,
		ShareBind,
		SkillBind,
		ChangeBind,
		ChakraBind,

		AtkUpReset,
		ProtectReset,
		BarrierReset,
		AllUpReset,

		AtkDownReset,
		SlipReset,
		HealBindReset,
		BindReset,
		SkillBindReset,
		ChangeBindReset,
		ChakraBindReset,
		AllDownReset,

		AtkDownAttack,
		SlipAttack,
		HealBindAttack,
		BindAttack,
		SkillBindAttack,
		ChangeBindAttack,
		ChakraBindAttack,
		AddResAtkDown,
		AddResSlip,
		AddResHealBind,
		AddResBind,
		AddResSkillBind,
		AddResChangeBind,
		AddResChakraBind,
		ResAtkDown,
		ResSlip,
		ResHealBind,
		ResBind,
		ResSkillBind,
		ResChangeBind,
		ResChakraBind,

		AttackCounter,
		ScapeGoat,
		AttackCounterSensor,
		ScapeGoatSensor,

		ProtectSensor,
		ProtectSensorAttack,

		AtkRise,
		CriticalRise,
		TurnInc,
		TurnIncSkill,
		TurnIncSecret,
		StartUpChakra,
		StartUpChakraSolo,
		StartUpChakraPvP,

		AtkFall,
		CriticalFall,
		TurnDec,

		HpRise,
		ChakraRise,
		Relief,
		AttrRelief,

		InvalidateAtk,
		InvalidateSklScrt,
		AtkDownKiller,
		SlipKiller,
		HealBindKiller,
		BindKiller,
		SkillBindKiller,
		ChangeBindKiller,
		ChakraBindKiller,
		DebuffKiller,

		AtkDownRiseUp,
		SlipRiseUp,
		HealBindRiseUp,
		BindRiseUp,
		SkillBindRiseUp,

		Absorption,

		NextMapHeal,
		NextMapChakra,
		NextMapDispel,

		AttrAbs,
		AttrCounter,

		NoAttrAttack,

		BarrierPass,
		BarrierBreak,

		ChainAtkUp,
		ChainCritical,
		ChainHeal,
		ChainChakraHeal,
		ChainAbsorption,
		ChainNoAttrAttack,
		ChainAtkDown,
		ChainSlip,
		ChainHealBind,
		ChainBind,
		ChainSkillBind,
		ChainChangeBind,
		ChainChakraBind,

		Instead,

		Status,
		CircleChange,

		AttrKiller,
		CounterSkill,

		AttackLink,

		GimmickPoison,
		GimmickChakraDmg,
		GimmickDamage,
		GimmickHeal,
		GimmickAttrBoost,
		GimmickBarrier,
		GimmickScapeGoat,
		GimmickChakraHeal,
		GimmickChangeBind,
		GimmickBind,
		GimmickInvalid,

		HealBoost,
		SkillHealBoost,
		SecretHealBoost,
		DmgBoost,
		SkillDmgBoost,
		SecretDmgBoost,
		ProbBoost,
		SkillProbBoost,
		SecretProbBoost,
		ChangeTargetSkill,
		ChangeTargetSecret,
		ChangeConsumeSkill,
		ChangeConsumeSecret,
		GimmickBurst,
		BlowInvalid,
		FollowInvalid,
		SpeedUp,

		SpeedDown,
		SpeedDownAttack,
		SpeedRise,
		SpeedFall,

		DamagedChakraHeal,

		TurnHeal,

		ForcedChangeBuddy,

		IgnoreGimmick,
		IgnoreGimmickPoison,
		IgnoreGimmickChakraDmg,

		LineBack,

		FirstAtkUp,

		AtkUpHPLessThan,
		SpdUpHPLessThan,
		BuildUp,

		DefeatedHeal,
		DefeatedFrontHeal,
		DefeatedDamage,
		DefeatedBuildUp,

		TypeKiller,
		AddRelief,
		ChainAtkUpBuff,
		IgnoreRelief,

		AdvantageUp,
		DisadvantageUp,
		AddAttrKiller,
		ChangeAttribute,

		ProbChakraHeal,

		AttackedChakraHeal,

		ResSpeedDown,
		AddResSpeedDown,
		BadConditionAtkRise,
		InvertHeal,
		ResInvertHeal,
		AddResInvertHeal,
		RestrictAttack,
		ResRestrictAttack,
		AddResRestrictAttack,
		RestrictArea,
		ResRestrictArea,
		AddResRestrictArea,

		AddCriticalRise, 

		CriticalDamageUp,
		AddCriticalDamageUp, 
		RandomAttribute // ランダム属性
	}

	public enum ComHitType
	{
		Strengthen,
		Heal,
		Damage,
		SpecialDamage,
		Killer,
		Dispel,
		BadStatus,
		BadAttack,
		Chain,
		Gimmick,
		Change,
		None,
		/// <summary>
		/// With implicit numbering Max equals 12, the count of members declared before it.
		/// </summary>
		Max
	}

	public enum PassiveType
	{
		None			= 0,
		Field			= 1 << 0,
		Buddy			= 1 << 1,
		Ability			= 1 << 2,
		Connect			= 1 << 3,
		/// <summary>
		/// Full is 0xFF, so it sets bits 0 to 7. That covers every named source, including Menber
		/// (16), and also bits 5 to 7, which no member names.
		/// </summary>
		Full			= 0xFF,
		/// <summary>
		/// Menber is 1 &lt;&lt; 4 (16) though it is declared after Full, so declaration order is
		/// not value order in this enum.
		/// </summary>
		Menber			= 1 << 4,
	}
}
