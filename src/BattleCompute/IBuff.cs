namespace BattleCompute {
	public enum BuffType {
		AtkUp,			 // 攻撃力アップ
		/// <summary>
		/// Protect and Barrier are listed as behaving the same, so code that checks one of them may
		/// need to check the other too.
		/// </summary>
		Protect,		 // 防御力アップ [BufType.Barrierと同じ]
		Barrier,		 // バリア [BufType.Protectと同じ]
		AtkDown,		 // 攻撃力ダウン
		Slip,			 // 継続ダメージ
		HealBind,		 // 回復力ダウン ターン回復も減少する
		Bind,			 // 行動力ダウン
		SkillBind,		 // スキル発動力ダウン
		ChangeBind,		 // 交代力ダウン
		ChakraBind,		 // チャクラ力ダウン
		ScapeGoat,		 // 犠牲者幻術
		/// <summary>
		/// Each Res entry blocks the matching debuff; keep the pairs in step when adding a new
		/// debuff kind.
		/// </summary>
		ResAtkDown,		 // 攻撃力ダウン無効
		ResSlip,		 // 継続ダメージ無効
		ResHealBind,	 // 回復力ダウン無効
		ResBind,		 // 行動力ダウン無効
		ResSkillBind,	 // スキル発動力ダウン無効
		ResChangeBind,	 // 交代力ダウン無効
		ResChakraBind,	 // チャクラ力ダウン無効
		ResSpeedDown,	 // 速度ダウン無効
		ResInvertHeal,	 // 回復反転無効
		ResRestrictAttack,   // 通常攻撃封印無効
		ResRestrictArea,     // 戦闘範囲制限無効
		CircleChange,    // 循環交代
		SpeedUp,		 // 速度アップ
		SpeedDown,		 // 速度ダウン
		TurnHeal,		// 継続回復
		InvalidateAtk,   // 被ダメージ無効
		InvalidateSklScrt,   // スキル秘奥義被ダメージ無効
		Relief,          // 守護幻術）
		AdvantageUp,	// 有利幻術
		DisadvantageUp,	// 不利幻術
		AttrKiller1,	//  守護神特攻1
		AttrKiller2,	//  守護神特攻2
		AttrKiller3,	// 守護神特攻3
		AttrKiller4,	// 守護神特攻4
		AttrKiller5,	// 守護神特攻5
		ChangeAttribute,//属性変化
		InvertHeal,	// 回復反転
		RestrictAttack,	// 通常攻撃封印
		RestrictArea,	// 戦闘範囲制限
		CriticalRise,	// 致命的なダメージの発生率
		/// <summary>
		/// BuffType is matched by its integer position, so new kinds belong at the end; inserting
		/// earlier shifts every later value.
		/// </summary>
		CriticalDamageUp,	// 致命的なダメージのアップ
	}

	public interface IBuff {
		BuffType 	buffType { get; }
		/// <summary>
		/// resist names the BuffType this buff blocks, which is how the Res entries find their
		/// target.
		/// </summary>
		BuffType	resist { get; }
		float		Timer { get; set; }
		int			getTurn { get; }
		bool		isActive { get; }		// 幻術発動中
		bool		isInstant { get; }		// 瞬間幻
		int			getInstant { get; }
		bool		isTimer { get; }
		bool		isFine { get; }			// 良いタイプの能力か
		bool		isAppend { get; }		// 付与型能力か
		bool		isTurnOnly { get; }		// ターン持続用のインスタンスか？
		string		label { get; }
		string		statusText { get; }
		int			getInt { get; }
		float		getFloat { get; }
		int			limit { get; }
		string		icon { get; }
		string		effect { get; }			// 発動エフェクト
		BossBoost.ImmuneType immune { get; }	// 1=ボスに無効
		bool		bossValid { get; }		// ボスバフ貫通？
		bool		expand { get; set; }	// カード挙動中かどうかのフラグ？

		void 	Reflect(BuffStatus.MileStoneAccessor.MileStone ms);
		void 	SetInstant(int value);
		void 	TurnDecrement();
		bool 	Reset();
		void 	SubValue(int v);
		void	CleanUp();
		/// <summary>
		/// Add takes both an amount and a turn count, so stacking can extend duration as well as
		/// strength.
		/// </summary>
		bool	Add(int value, int turn);
	}
}
