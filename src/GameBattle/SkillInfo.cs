namespace GameBattle {
	/// <summary>
	/// スキル攻撃
	/// </summary>
	public class SkillInfo : AttackInfo {
		protected override CharacterBase.UseAttackType atkType { get { return CharacterBase.UseAttackType.Skill; } }

		// 移動が終わったら技のモーション（攻撃フェーズはその終了を待つ）; a skill takes all its targets at once (no hop from
		// one to the next), so each chained ally joins on all of its targets as the motion starts.
		protected override void MainUpdate() {
			bool moveEnd = phase == AttackPhase.MoveEnd;
			base.MainUpdate();
			if(!moveEnd || phase != AttackPhase.Attack) return;
			unit.AnimEx_Action(IsExCounterMode);
			StartCutIn();
			StartSkillLabel(string.Empty);
			foreach(var chain in chainUnits) chain.CheckAll();
		}
	}

	/// <summary>
	/// 秘奥義攻撃
	/// </summary>
	public class SecretInfo : SkillInfo {
		protected override CharacterBase.UseAttackType atkType { get { return CharacterBase.UseAttackType.Secret; } }
	}

	/// <summary>
	/// 応撃スキル: a skill sent back as a counter, which spends no chakra of its own.
	/// </summary>
	public class ExCounterInfo_Skill : SkillInfo {
		protected override bool IsExCounterMode { get { return true; } }
	}

	/// <summary>
	/// 応撃秘奥義
	/// </summary>
	public class ExCounterInfo_Secret : SecretInfo {
		protected override bool IsExCounterMode { get { return true; } }
	}
}
