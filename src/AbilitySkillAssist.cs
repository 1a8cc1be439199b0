/*
 * Parses ability-skill scripts into assist records and turns them into display text. A script such
 * as "A1'DEF+10/ATK*1.5" is split on '/', and MakeAbilitySkillAssist parses each piece into a
 * target type and attribute mask, a Param found by matching paramKeys, and a signed number. Pieces
 * that fail to parse stay disabled, and CreateAssists drops them. Every piece gets a copy of the
 * skill's condition (State plus two parameters) and Limited value. IsAssistable tests a unit
 * against the masks, and the text methods build value, condition and explanation strings from the
 * name tables, which share index order with the enums.
 */
using UnityEngine;

/// <summary>
/// アビリティスキル補助クラス
/// </summary>
public class AbilitySkillAssist
{
	/// <summary>
	/// Each value is also an index into paramKeys and paramNames, so the order here must match both
	/// tables. The flag kinds listed in the first case group of MakeAbilitySkillAssist parse
	/// without an operator or value.
	/// </summary>
	public enum Param
	{
		Atk = 0,
		Def,
		Asp,
		Rsp,
		Range,
		Speed,
		Hp,
		Msp,
		LAtk,
		LDef,
		DisablePoison,
		DisableParalysis,
		DisableKnockback,
		DoubleSkillPoint,
		CostCut,
		StunHp,
		StunAtk,
		BoostSp,
		BoostItem,
		CharaDrop,
		AddHp,
		AddAtk,
		ResistPoison,
		ResistParalysis,
		StunTime,
		DisableCurse,
		DisableAspDown,
		DisableDefDown,
		DisableRangeDown,
		DisableAllParamDown,
		DisableAllDisease,
		SuperCompensation,
		AllAttack,
		GemDrop,
		Critical,
		DisableHate,
		DisableSeal,
		AllHeal,
		LimitPointUp,
	}

	/// <summary>
	/// Activation condition. Its value indexes stateNameTable, and GetStateText turns it and its
	/// two parameters into a phrase.
	/// </summary>
	public enum State
	{
		None = 0,
		SelfHpOver,
		SelfHpUnder,
		PartnerHpOver,
		PartnerHpUnder,
		AttackerCount,
		DefenderCount,
		MapTime,
		Partner,
	};

	/// <summary>
	/// Its value indexes limitedNameTable.
	/// </summary>
	public enum Limited
	{
		None = 0,
		ToBoss,
		MapHeal,
	}

	/// <summary>
	/// Set true only at the end of a successful parse or for an empty script; CreateAssists drops
	/// instances left false.
	/// </summary>
	public bool enabled;	// 有効状態
	/// <summary>
	/// Holds bit n+1 for the nth letter in the mask prefix ('A' is bit 1). It is -1 when the prefix
	/// names no types or attributes, so IsAssistable matches any unit.
	/// </summary>
	public int typeMask;    // 対象種別マスク
    /// <summary>
    /// Holds bit n for each digit n from 1 to 9 in the mask prefix. It is -1 in the same no-prefix
    /// case as typeMask.
    /// </summary>
    public int attrMask;    // 対象属性マスク
	public Param param;		// 対象パラメータ
	/// <summary>
	/// The parsed number, made negative when the script contains a '-'. Flag kinds written without
	/// an operator get 0.
	/// </summary>
	public float value;		// 影響値
	public string secondScript;	// 二つ目のスクリプト
	public State state;			// 条件
	public int stateParam;		// 条件パラメータ
	public int stateParam2;		// 条件パラメータ２
	public Limited limited;		// 限定条件

	/// <summary>
	/// Parses the skill's script as one piece without splitting on '/'. CreateAssists(AbilitySkill)
	/// handles scripts with several effects.
	/// </summary>
	public AbilitySkillAssist(AbilitySkill ability)
	{
		MakeAbilitySkillAssist(ability.script, ability.secondScript, (State)ability.state, ability.stateParam, ability.stateParam2, (Limited)ability.limited);
	}

	public AbilitySkillAssist(string script, string secondScript, State state, int param1, int param2, Limited limited)
	{
		MakeAbilitySkillAssist(script, secondScript, state, param1, param2, limited);
	}

	/// <summary>
	/// 表示用アイコンの種類
	/// </summary>
	public enum IconType
	{
		/// <summary>
		/// IconType values index spriteNames and iconNameTable one-to-one. Count marks the size and
		/// has no entry in either table.
		/// </summary>
		HpUp,
		AtkUp,
		SpeedUp,
		RangeUp,
		RecoverUp,
		FighterKiller,
		SniperKiller,
		TankerKiller,
		WizardKiller,
		HealerKiller,
		LoadKiller,
		FighterDef,
		SniperDef,
		TankerDef,
		WizardDef,
		HealerDef,
		LoadDef,
		PoisonDef,
		ParalyzeDef,
		KnockbackDef,
		StunHpUp,
		StunAtkUp,
		CostCut,
		BoostSp,
		DoubleSp,
		BoostItem,
		BoostDrop,
		RPoison,
		RParalyze,
		StunTime,
		CurseDef,
		DefenceUp,
		MoveSpeedUp,
		SuperComp,
		GemDrop,
		AttackAll,
		Critical,
		AbnormalStateDef,
		HealAll,
		ParamDownDef,
		SealDef,
		LpUp,
		Count
	}

	// 効果の対象文字列は常に上から命令と順番を合わせる
	public static string[] paramKeys = {
		"ATK", 
		"DEF", 
		"ASP",
		"RSP", 
		"RNG", 
		"SPD", 
		"HP", 
		"MSP", 
		"LATK", //攻撃(特殊)
		"LDEF", //防御(特殊)

		"DPOISON", //毒無効化
		"DPARALYZE", //麻痺無効化
		"DKNOCKBACK", //吹っ飛び無効化
		"DOUBLESP", //スキルポイント2倍に
		"COSTCUT", // デッキコスト

		"STUNHP", 
		"STUNATK", 
		"BOOSTSP", 
		"BOOSTITEM",
		"CHARADROP", //レアリティ当たり率

		"ADDHP", //回復増加
		"ADDATK", //攻撃増加
		"RPOISON", //毒ダメージ低減
		"RPARALYZE", //麻痺時間低減
		"STUNTIME", //ｽﾀﾝ時間延長

		"DCURSE", //呪い無効
		"DASPDOWN", //攻撃速度ダウン無効
		"DDEFDOWN", //防御力ダウン無効
		"DRNGDOWN", //射程ダウン無効
		"DPARAMDOWN", //パラメータダウン無効

		"DDISEASE", //状態異常全て無効
		"SUPERCOMP", //超補填
		"ALLATTACK",  //通常攻撃が全体攻撃
		"GEMDROP", //宝石ドロップ率
		"CRITICAL", //クリティカル

		"DHATE", //挑発無効
		"DSEAL", //封印無効
		"ALLHEAL", //回復全体
		"LPUP", //リミットポイントアップ
	};

	/// <summary>
	/// Display names in Param order, read by GetAbilitySkillExplanationJP through (int)param. AddHp
	/// and AddAtk reuse the HP and 攻撃力 wording.
	/// </summary>
	public static string[] paramNames = {
		"攻撃力",
		"防御力",
		"攻撃速度",
		"回復速度",
		"射程",
		"移動速度",
		"HP",
		"MSP",
		"攻撃",
		"防御",

		"毒を無効化",
		"麻痺を無効化",
		"吹っ飛びを無効化",
		"獲得SPを2倍に",
		"デッキコスト",

		"スタンHP",
		"スタン攻撃力",
		"開始時SP",
		"回復アイテム効果",
		"ドロップ率",

		"HP",
		"攻撃力",
		"毒のダメージ",
		"麻痺",
		"スタン時間",

		"呪いを無効化",
		"攻撃速度ダウンを無効化",
		"防御力ダウンを無効化",
		"射程ダウンを無効化",
		"パラメータダウンを無効化",

		"状態異常を無効化",
		"マップクリア時にHP",
		"通常攻撃を全体化",
		"宝石ドロップ率",
		"クリティカル率",

		"挑発を無効化",
		"封印を無効化",
		"回復を全体化",
		"チームの獲得リミットポイント"
	};

	/// <summary>
	/// Sprite names in IconType order, read by GetIconSpriteMainName.
	/// </summary>
	private static string[] spriteNames = {
		"Ability01_HpUp",
		"Ability02_AttackUp",
		"Ability03_SpeedUp",
		"Ability04_RangeUp",
		"Ability05_HeartUp",
		"Ability06_FighterKiller",
		"Ability07_SniperKiller",
		"Ability08_TankerKiller",
		"Ability09_WizardKiller",
		"Ability10_HealerKiller",
		"Ability11_LordKiller",
		"Ability12_FighterTaisei",
		"Ability13_SniperTaisei",
		"Ability14_TankerTaisei",
		"Ability15_WizardTaisei",
		"Ability16_HealerTaisei",
		"Ability17_LordTaisei",
		"Ability18_PoisonNo",
		"Ability19_PalsyNo",
		"Ability20_FlyNo",
		"Ability21_StanTaisei",
		"Ability22_StanUp",
		"Ability23_CostCut",
		"Ability24_SpBoost",
		"Ability25_SpIncrease",
		"Ability26_HealIncrease",
		"Ability27_ItemDrop",
		"Ability28_PoisonDown",
		"Ability29_PalsyShort",
		"Ability30_FlyLong",
		"Ability31_CurseNo",
		"Ability32_DefendUp",
		"Ability33_MoveSpeedUp",
		"Ability34_HpUltraUp",
		"Ability35_JewelDrop",
		"Ability36_AttackAll",
		"Ability37_Criticall",
		"Ability38_AllNo",
		"Ability39_HeartAll",
		"Ability40_ParaDown",
		"Ability41_SealedNo",
		"Ability42_LimitPointUp",
	};

	/// <summary>
	/// Labels in IconType order.
	/// </summary>
	public static string[] iconNameTable = { "ＨＰアップ", "攻撃アップ", "速さアップ", "射程アップ", "回復アップ", "ファイターキラー", "スナイパーキラー", "タンカーキラー", "ウィザードキラー", "ヒーラーキラー", "ロードキラー", "ファイター耐性", "スナイパー耐性", "タンカー耐性", "ウィザード耐性", "ヒーラー耐性", "ロード耐性", "毒無効", "麻痺無効", "吹っ飛び耐性", "スタン耐性", "スタンアップ", "コストカット", "ＳＰブースト", "ＳＰたまりやすい", "回復アイテム倍加", "アイテムドロップ", "毒ダメージ軽減", "麻痺時間減少", "スタン時間延長", "呪い無効", "防御アップ", "移動速度UP", "超回復", "宝石ドロップアップ", "全体攻撃", "クリティカル", "状態異常無効", "全体回復", "パラメータダウン無効", "封印無効", "リミットポイントアップ" };
	/// <summary>
	/// Labels in State order, one per State value.
	/// </summary>
	public static string[] stateNameTable = { "条件なし", "後衛HPがｘ％以上", "後衛HPがｘ％以下", "前衛HPがｘ％以上", "前衛HPがｘ％以下", "敵がｘ体", "味方がｘ体", "マップ開始ｘ秒", "前衛がｘ" };
	/// <summary>
	/// Labels in Limited order.
	/// </summary>
	public static string[] limitedNameTable = { "限定なし", "ボスに対して", "ﾏｯﾌﾟHP回復無効" };

	/// <summary>
	/// HP等にくっつけるアイコンのファイル名取得
	/// </summary>
	public static string GetIconSpriteMainName(AbilitySkillAssist.IconType iconType)
	{
		// There is no range check, so Count or any value outside the enum makes the array lookup
		// throw IndexOutOfRangeException.
		int type = (int)iconType;
		return spriteNames[type];
	}

	public static string GetIconSpriteRareName(int iconLevel)
	{
		// Levels below 1 have no rarity sprite. Higher levels are clamped to 9 because the name
		// holds one digit after "0", so level 12 gives "Ability_rare09".
		if (iconLevel < 1) return string.Empty;
		iconLevel = Mathf.Clamp(iconLevel,1,9);

		return "Ability_rare0" + iconLevel.ToString();
	}

	/// <summary>
	/// 効果値のテキスト
	/// </summary>
	public string GetParamValueText()
	{
		string str;
		// Picks a format by param. Additive kinds print an explicit sign (-2 gives "-2"), flag
		// kinds print nothing, and percentage kinds add ％. The rest, Atk included, print a
		// multiplier such as "1.5倍に".
		switch (param)
		{
        case Param.Def:
        case Param.Asp:
        case Param.Rsp:
        case Param.Range:
        case Param.Speed:
        case Param.LDef:
        case Param.StunHp:
        case Param.StunAtk:
        case Param.AddHp:
        case Param.AddAtk:
        case Param.ResistParalysis:
        case Param.StunTime:
            if (value >= 0.0f) {
                str = string.Format("+{0}", value);
            }
            else {
                str = string.Format("-{0}", -value);
            }
            break;
        // Always shown as a reduction, so 3 and -3 both print "-3".
        case Param.CostCut:
            str = string.Format( "-{0}", Mathf.Abs(value) );
            break;
        // Always shown as a gain, using the absolute value.
        case Param.LimitPointUp:
            str = string.Format( "+{0}％", Mathf.Abs(value) );
            break;
			case Param.DisablePoison:
			case Param.DisableParalysis:
			case Param.DisableKnockback:
			case Param.DoubleSkillPoint:
			case Param.DisableCurse:
			case Param.DisableAspDown:
			case Param.DisableDefDown:
			case Param.DisableRangeDown:
			case Param.DisableAllParamDown:
			case Param.DisableAllDisease:
			case Param.AllAttack:
            case Param.DisableHate:
            case Param.DisableSeal:
			case Param.AllHeal:
				str = string.Empty;
				break;
			case Param.BoostSp:
			case Param.SuperCompensation:
			case Param.Critical:
				if (value >= 0)
				{
					str = string.Format("+{0}％", value);
				}
				else
				{
					str = string.Format("-{0}％", -value);
				}
				break;
			case Param.Atk:
			default:
				str = string.Format("{0}倍に", value);
				break;
		}
		return str;
	}

	public string GetParamValueTextAtDeckIcon()
	{
		string str;
		// Shorter form for deck icons. SuperCompensation joins the signed group without ％, and
		// every other kind, flags included, prints as "x" plus the value, so a flag written
		// without an operator shows "x0".
		switch (param)
		{
			case Param.Def:
			case Param.Asp:
			case Param.Rsp:
			case Param.Range:
			case Param.Speed:
			case Param.LDef:
			case Param.StunHp:
			case Param.StunAtk:
			case Param.AddHp:
			case Param.AddAtk:
			case Param.ResistParalysis:
			case Param.StunTime:
			case Param.SuperCompensation:
				if (value >= 0.0f)
				{
					str = string.Format("+{0}", value);
				}
				else
				{
					str = string.Format("-{0}", -value);
				}
				break;
			default:
				str = string.Format("x{0}", value);
				break;
		}
		return str;
	}

	/// <summary>
	/// ユニットの保持スキルアシストリスト作成
	/// </summary>
	public static System.Collections.Generic.List<AbilitySkillAssist> CreateAssists(Net.CharaData unitData)
	{
		// IDでユニット探して、そいつからカウントやって
		Unit unit = SingleObject<ExternalData>.instance.GetUnit( unitData.chara_id, GameConfig.BattleMode.Normal );
		// The unit's ability_count is used as the ability level, meaning how many of the unit's
		// ability IDs are read. The unit comes from Normal battle-mode data.
		return CreateAssists(unit, unitData.ability_count);
	}
	/// <summary>
	/// Splits the skill's script on '/' and parses each non-empty piece with the skill's shared
	/// condition fields. For example, "ATK*1.5/DEF+10/" yields Atk 1.5 and Def 10, the trailing
	/// empty piece is skipped, and disabled pieces are dropped. The loop is the same as in the
	/// string overload below.
	/// </summary>
	public static System.Collections.Generic.List<AbilitySkillAssist> CreateAssists(AbilitySkill ability)
	{
		var assistTmp = new System.Collections.Generic.List<AbilitySkillAssist>();

		string secondScript = ability.secondScript;
		string script = ability.script;
		State state = (State)ability.state;
		int stateParam = ability.stateParam;
		int stateParam2 = ability.stateParam2;
		Limited limited = (Limited)ability.limited;
		while (true)
		{
			string scriptWork;
			// Each pass takes the text up to the next '/'. The last pass, finding no '/', takes
			// the remainder and then ends the loop.
			int findPos = script.IndexOf('/');
			if (findPos < 0)
			{
				scriptWork = script;
			}
			else
			{
				scriptWork = script.Substring(0, findPos);
				script = script.Substring(findPos + 1);
			}
			if (scriptWork != string.Empty)
			{
				var assist = new AbilitySkillAssist(scriptWork, secondScript, state, stateParam, stateParam2, limited);
				if (assist.enabled)
				{
					assistTmp.Add(assist);
				}
			}
			if (findPos < 0)
			{
				break;
			}
		}
		return assistTmp;
	}

    /// <summary>
    /// Collects assists from the first abilityLevel entries of unit.abilityID in order, so
    /// abilityID must hold at least that many. IDs with no AbilitySkill are skipped, and
    /// abilityLevel 0 gives an empty list.
    /// </summary>
    public static System.Collections.Generic.List<AbilitySkillAssist> CreateAssists(Unit unit, uint abilityLevel)
	{
        var assistTmp = new System.Collections.Generic.List<AbilitySkillAssist>();

		// レベル分イテレートしてアシスト全部ゲットしーの
		for (int i = 0; i < abilityLevel; i++) {
			AbilitySkill ability = SingleObject<ExternalData>.instance.GetAbilitySkill(unit.abilityID[i]);
            if (ability == null)
                continue;

            var resList = CreateAssists(ability);

            foreach (var res in resList) {
                assistTmp.Add(res);
            }
        }

		return assistTmp;
	}


	/// <summary>
	/// 複数アシストを作る
	/// </summary>
	public static System.Collections.Generic.List<AbilitySkillAssist> CreateAssists(string script, string secondScript, State state, int param1, int param2, Limited limited)
	{
		// Same splitting as CreateAssists(AbilitySkill), for callers that hold the fields
		// separately.
		var assistTmp = new System.Collections.Generic.List<AbilitySkillAssist>();
		while (true)
		{
			string scriptWork;
			int findPos = script.IndexOf('/');
			if (findPos < 0)
			{
				scriptWork = script;
			}
			else
			{
				scriptWork = script.Substring(0, findPos);
				script = script.Substring(findPos + 1);
			}
			if (scriptWork != string.Empty)
			{
				var assist = new AbilitySkillAssist(scriptWork, secondScript, state, param1, param2, limited);
				if (assist.enabled)
				{
					assistTmp.Add(assist);
				}
			}
			if (findPos < 0)
			{
				break;
			}
		}
		return assistTmp;
	}

	/// <summary>
	/// アビリティスキル補助クラス
	/// </summary>
	public void MakeAbilitySkillAssist(string script, string secondScript, State state, int param1, int param2, Limited limited)
	{
		// An empty script still counts as enabled, but both masks stay 0, and
		// GetAbilitySkillExplanationJP turns that into empty text.
		if (script == string.Empty)
		{
			enabled = true;
			return;
		}
		// どのマスクに引っかかるかまず調べ＞この文字列と一致する種類、属性、
		//  ATK+30.0/で分けて
		// 文字列分割して属性とかゲットし」解析
		int mulPos = script.IndexOf('*');
		int addPos = script.IndexOf('+');
		int subPos = script.IndexOf('-');
		int operatorPos = Mathf.Max(mulPos, addPos, subPos);
		string left = script;
		string right = "0";
		if (operatorPos >= 0)
		{
			left = script.Substring(0, operatorPos);
			right = script.Substring(operatorPos + 1);
		}
		string mask;
		string key;
		{
			// Text before an apostrophe is the target mask and the rest is the key, so "A'ATK"
			// gives mask "A" and key "ATK". With no apostrophe there is no mask.
			int primePos = left.IndexOf('\'');
			if (primePos < 0)
			{
				mask = string.Empty;
				key = left;
			}
			else
			{
				mask = left.Substring(0, primePos);
				key = left.Substring(primePos + 1);
			}
		}
		int i = 0;
		char type;
		while (i < mask.Length)
		{
			type = mask[i++];
			// The shift applies after the addition, so 'A' sets bit 1 and 'B' sets bit 2. Digits
			// map the same way, with '1' setting bit 1. Other characters are ignored.
			if (type >= 'A' && type <= 'Z')
			{
				this.typeMask |= (1 << 1 + (type - 'A'));
			}
			if (type >= '1' && type <= '9')
			{
				this.attrMask |= (1 << 1 + (type - '1'));
			}
		}
		// If no mask characters were recognized, the effect targets every unit and all bits are
		// set.
		if (typeMask == 0 && attrMask == 0)
		{
			typeMask = -1;
			attrMask = -1;
		}
		// -1 marks an unknown key, and the early return below leaves enabled false.
		this.param = (Param)(-1);
		for (i = 0; i < paramKeys.Length; ++i)
		{
			if (paramKeys[i] == key)
			{
				this.param = (Param)i;
				break;
			}
		}
		if ((int)this.param < 0)
		{
			return;
		}
		// Flag kinds are valid without an operator. Every other kind needs one, or the piece stays
		// disabled.
		switch(this.param)
		{
			case AbilitySkillAssist.Param.DisablePoison:            //毒を無効化
			case AbilitySkillAssist.Param.DisableParalysis:         //麻痺を無効化
			case AbilitySkillAssist.Param.DisableKnockback:         //吹っ飛びを無効化
			case AbilitySkillAssist.Param.DoubleSkillPoint:         //獲得SPを2倍に
			case AbilitySkillAssist.Param.DisableCurse:             //呪い無効
			case AbilitySkillAssist.Param.DisableAspDown:           //攻撃速度ダウン無効
			case AbilitySkillAssist.Param.DisableDefDown:           //防御力ダウン無効
			case AbilitySkillAssist.Param.DisableRangeDown:         //射程ダウン無効
			case AbilitySkillAssist.Param.DisableAllParamDown:      //パラメータダウン無効
			case AbilitySkillAssist.Param.DisableAllDisease:        //状態異常全て無効
			case AbilitySkillAssist.Param.AllAttack:                //全体攻撃
            case AbilitySkillAssist.Param.DisableHate:              //挑発無効
            case AbilitySkillAssist.Param.DisableSeal:              //封印無効
            case AbilitySkillAssist.Param.AllHeal:                  //対象
				break;
			default:
				if (operatorPos < 0)
				{
					return;
				}
				break;
		}
		// Parses right by hand. Digits build the integer part until a '.', and after that each
		// digit adds at a falling decimal weight: "1.25" gives 1, then +0.2, then +0.05. Other
		// characters are skipped.
		float value = 0.0f;
		float decimals = 0.0f;
		for (i = 0; i < right.Length; ++i)
		{
			if (right[i] >= '0' && right[i] <= '9')
			{
				int digit = right[i] - '0';
				if (decimals == 0)
				{
					value = value * 10 + digit;
				}
				else
				{
					value += decimals * digit;
					decimals *= 0.1f;
				}
			}
			else if (right[i] == '.')
			{
				decimals = 0.1f;
			}
		}
		// The value is negative whenever a '-' appears anywhere in the script.
		if (subPos >= 0)
		{
			value = -value;
		}
		this.value = value;

		// Condition fields are stored only on success, so a disabled assist keeps their defaults.
		this.secondScript = secondScript;

		// 条件データ
		this.state = state;
		this.stateParam = param1;
		this.stateParam2 = param2;
		this.limited = limited;

		this.enabled = true;
	}

	/// <summary>
	/// アシストのステート名称取得
	/// </summary>
	public static string GetStateText(int stateType, int param1, int param2, System.Collections.Generic.Dictionary<uint, Unit> units )
	{
		// Casts the raw int. Values outside State reach the default case and give empty text.
		return GetStateText((AbilitySkillAssist.State)stateType, param1, param2, units);
	}

	public static string GetStateText(AbilitySkillAssist.State stateType, int param1, int param2, System.Collections.Generic.Dictionary<uint, Unit> units)
	{
		string _result = string.Empty;

		// param1 is the percentage, count or seconds. param2 is used only by the two count
		// conditions: 0 means an exact count ("敵が3体の時"), and any other value is an upper bound
		// ("敵が3～5体の時"). None, Partner and unknown states give empty text.
		switch (stateType)
		{
		case State.None: break;
			case State.SelfHpOver:_result = string.Format("後衛HPが{0}%以上の時", param1);break;
		case State.SelfHpUnder:_result = string.Format("後衛HPが{0}%以下の時", param1);break;
		case State.PartnerHpOver:_result = string.Format("前衛HPが{0}%以上の時", param1);break;
		case State.PartnerHpUnder:_result = string.Format("前衛HPが{0}%以下の時", param1);break;
		case State.AttackerCount:
				if (param2 == 0)
				{
					_result = string.Format("敵が{0}体の時", param1);
				}
				else
				{
					_result = string.Format("敵が{0}～{1}体の時", param1, param2);
				}
				break;
		case State.DefenderCount:
				if (param2 == 0)
				{
					_result = string.Format("味方が{0}体の時", param1);
				}
				else
				{
					_result = string.Format("味方が{0}～{1}体の時", param1, param2);
				}
				break;
		case State.MapTime: _result = string.Format("マップ開始{0}秒まで", param1);break;
		case State.Partner: break;
		default: break;
		}

		return _result;
	}

	/// <summary>
	/// スキル説明文言語対応テキスト取得(本家日本語版)
	/// </summary>
	public string GetAbilitySkillExplanationJP(PlayerParamInfo playerParamInfo, System.Collections.Generic.Dictionary<uint, Unit> units)
	{
		// Disabled assists print an error marker. In this class, an enabled assist with both masks
		// 0 comes only from an empty script, and it prints nothing.
		if (!this.enabled)
		{
			return "スクリプトエラー";
		}

		if (this.typeMask == 0 && this.attrMask == 0)
		{
			return string.Empty;
		}

		string status = string.Empty;
		string stateText = string.Empty;
		string target = string.Empty;
		string targetType = string.Empty;
		string paramType = string.Empty;
		string value = string.Empty;

		// 条件文
		stateText = GetStateText(this.state, this.stateParam, this.stateParam2, units);
		// The condition phrase and target phrase form a prefix, each added with its joiner (a
		// space, or への) only when it is non-empty.
		if ( stateText != string.Empty )
		{
			status += stateText + " ";
		}

		// 対象文(ユニットタイプ/ユニット属性)
		targetType = playerParamInfo.MakeFilterText(this.typeMask, this.attrMask);
		if (targetType != string.Empty)
		{
			status += targetType + "への";
		}

		// スキルパラメータ名
		paramType = paramNames[(int)param];

		// 効果値
		value = this.GetParamValueText();

		string _result;
		// Chooses the sentence pattern. Flag kinds show only the parameter name plus する (毒を無効化する),
		// and the timing kinds turn the signed value into longer or shorter seconds.
		// SuperCompensation reads as recovery, and everything else becomes a phrase such as
		// 攻撃力を1.5倍にする.
		switch (this.param)
		{
		case AbilitySkillAssist.Param.DisablePoison:
		case AbilitySkillAssist.Param.DisableParalysis:
		case AbilitySkillAssist.Param.DisableKnockback:
		case AbilitySkillAssist.Param.DoubleSkillPoint:
		case AbilitySkillAssist.Param.DisableCurse:
		case AbilitySkillAssist.Param.DisableAspDown:
		case AbilitySkillAssist.Param.DisableDefDown:
		case AbilitySkillAssist.Param.DisableRangeDown:
		case AbilitySkillAssist.Param.DisableAllParamDown:
		case AbilitySkillAssist.Param.DisableAllDisease:
		case AbilitySkillAssist.Param.AllAttack:
		case AbilitySkillAssist.Param.DisableHate:
		case AbilitySkillAssist.Param.DisableSeal:
		case AbilitySkillAssist.Param.AllHeal:
				_result = string.Format("{1}する", status, paramType, value);
				break;

		case AbilitySkillAssist.Param.ResistParalysis:
		case AbilitySkillAssist.Param.StunTime:
		{
			// Works from the formatted text, so "+3" parses to 3 and a fractional value such as
			// "+1.5" parses to 1.5.
			float cnt = 0;
			float.TryParse(value, out cnt);
			// A value of 0, or text that fails to parse, reads as shorter. For example, "-2" on
			// ResistParalysis gives 麻痺を2秒間短くする.
			string s = (cnt > 0) ? "{1}を{2}秒間長くする" : "{1}を{2}秒間短くする";
				_result = string.Format(s, status, paramType, Mathf.Abs(cnt));
		}
				break;

		case AbilitySkillAssist.Param.SuperCompensation:
				_result = string.Format("{0}{1}を{2}回復する", status, paramType, value);
				break;

		default:
				_result = string.Format("{0}{1}を{2}する", status, paramType, value);
				break;
		}
		return _result;
	}

	/// <summary>
	/// スキル説明文言語対応テキスト取得(本家英語版)
	/// </summary>
	public string GetAbilitySkillExplanationUS(PlayerParamInfo playerParamInfo)
	{
		if (!this.enabled)
		{
			return ("Script Error");
		}
		// 実装しない
		return "Not implemented";
	}

	/// <summary>
	/// 指定したユニットのステータスにヒットするか
	/// </summary>
	public static bool IsAssistable(AbilitySkillAssist assist, Unit unit)
	{
        // Tests the masks at the bit positions of the unit's attr, type and, when it is positive,
        // type2. This matches the parse, where 'A' and '1' set bit 1. One hit is enough, and masks
        // of -1 match every unit.
        bool attr_result = (((assist.attrMask & (1 << (unit.attr)))) != 0);
        bool type_result = (((assist.typeMask & (1 << (unit.type)))) != 0);
        bool type2_result = (unit.type2 > 0) && (((assist.typeMask & (1 << (unit.type2)))) != 0);

        // 属性とタイプ
        if (attr_result || type_result || type2_result)
        {
            return true;
        }

        return false;
	}
}
