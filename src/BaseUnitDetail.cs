/*
 * Fills a character detail panel's labels for level, luck, cost, HP, attack, bonus values and
 * range, and previews the combined values when material characters are selected. Initialize
 * creates the chakra gauge if needed, records the level label's resting position once, then calls
 * SetCharactorStatus, which looks up the Unit and passes it to SetCharactorStatusData. That method
 * first calls SetCharactorStatusDataCommon, which also resets every color to the not-rising look.
 * With no materials selected it shows the stored values with all fades off. Otherwise it sums the
 * materials' bonuses, clamps them to the rarity caps, recolors the values that changed and starts
 * a fade only on those fields. The file also holds TokkouInfo, a small serializable record of
 * three ids.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BaseUnitDetail : MonoBehaviour
{
	/// <summary>
	/// Instantiated under unitBattleGaugeParent only when unitChakuraGauge has not been assigned,
	/// so repeated Initialize calls reuse one gauge.
	/// </summary>
	public GameObject	unitChakuraGaugePrefab;
    /// <summary>
    /// Must exist before SetCharactorStatusDataCommon runs, because that method calls Initialize on
    /// it without a null check.
    /// </summary>
    public UnitChakuraGauge unitChakuraGauge;
    public Transform	unitBattleGaugeParent;
    public UILabel		levelSlashLabel;
    public UILabel		beforeLevelLabel;
    public UILabel		beforeMaxLevelLabel;
    public UILabel		LuckLabel = null;
    /// <summary>
    /// The luck, stamina and attack tweens and labels are used without null checks; only the cost
    /// pair is optional.
    /// </summary>
    public TweenAlpha	LuckTweenAlpha = null;
    public UILabel		CostLabel = null;
    /// <summary>
    /// Optional: every use of the cost tween, and the cost label's alpha reset, is guarded by this
    /// reference.
    /// </summary>
    public TweenAlpha	CostTweenAlpha = null;
    public UILabel		StaminaLabel = null;							//体力.
    public TweenAlpha	StaminaTweenAlpha = null;                         //TweenAlpha
    public UILabel		StaminaNowBonusLabel = null;                    //体力の現在の増量
    public TweenAlpha	StaminaNowBonusTweenAlpha = null;				// 体力現在増量Tweenアルファ
    public UILabel		AttackLabel = null;									// 攻撃力
    public TweenAlpha	AttackTweenAlpha = null;                       // 攻撃TweenAlpha
    public UILabel		AttackNowBonusLabel = null;                    // 攻撃の現在の増量
    public TweenAlpha	AttackNowBonusTweenAlpha = null;               // 攻撃現在増量Tweenアルファ
    public UILabel		RangeLabel = null;									// 攻撃射程
    public UILabel		AfterLevelLabel;
    public UILabel plusHP_LeftParenthesis = null;								// 体力の増量左括弧
    public UILabel plusHP_RightParenthesis = null;							// 体力の増量右括弧
    public UILabel plusAttack_LeftParenthesis = null;						// 攻撃の増量左括弧
    public UILabel plusAttack_RightParenthesis = null;						// 攻撃の増量右括弧
	/// <summary>
	/// May be left unassigned; both SetAbility overloads return early when it is null.
	/// </summary>
	[SerializeField]
    private HomeAbilityIconManager abilityIconMgr = null;		// アビリティアイコン管理クラス

	// ■ レベルラベルの位置
	[HideInInspector]
	public Vector3	levelDefaultPosition	= Vector3.zero;
	/// <summary>
	/// Set in Initialize to the default position shifted 50 units right, and used by
	/// SetParamFromLevel when only the max-level text is shown.
	/// </summary>
	[HideInInspector]
	public Vector3	levelMaxOnlyPosition	= Vector3.zero;


	public static readonly Color	updateColor				= new Color32( 255, 200,   0, 255 );
	public static readonly Color	MixColor				= new Color32( 255, 239,  55, 255 );
	/// <summary>
	/// Applied to values that sit at their cap, and to HP and attack when the previewed level
	/// reaches the max level.
	/// </summary>
	public static readonly Color	levelMaxColor			= new Color32( 255, 239,  55, 255 );
	/// <summary>
	/// Bonus labels below their rarity cap with no rise in the preview.
	/// </summary>
	public static readonly Color	PlusvalueNotMaxColor	= new Color32(   0, 255, 255, 255 );
	/// <summary>
	/// Gradient pair written onto luck and bonus labels whose previewed value rises below the cap.
	/// </summary>
	public static readonly Color	GradientTopColor		= new Color32( 255,  93,   0, 255 );
	public static readonly Color	GradientBottomColor		= new Color32( 253, 224, 128, 255 );

	/// <summary>
	/// Backing field for ed; assigning ed replaces the singleton lookup.
	/// </summary>
	protected ExternalData	_ed	= null;
	public ExternalData ed
	{
		get
		{
			// Resolved lazily on first read, so a value assigned earlier through the setter is
			// kept.
			if (_ed == null) { _ed = SingleObject<ExternalData>.instance; }
			return _ed;
		}
		set { _ed = value; }
	}

    void Awake()
    {
    }


    /// <summary>
    /// Virtual entry point. EvolveUnitDetail overrides it, repeating the gauge and label-position
    /// steps but showing the evolved unit.
    /// </summary>
    public virtual void Initialize(Net.CharaData _charaData)
    {
        //氣力曲線を配置する
        if (unitChakuraGauge == null)
        {
            unitChakuraGauge = ResourceManager.CreateObject<UnitChakuraGauge>(unitChakuraGaugePrefab, unitBattleGaugeParent);
        }

		// LevelLabelの位置
		if (levelDefaultPosition == Vector3.zero)
		{
			// A zero vector means the position has not been captured yet. The first call records
			// the label's scene position, and later calls restore it, undoing the shift
			// SetParamFromLevel may apply. Example: a label at (120,0,0) gives a max-only position
			// of (170,0,0).
			levelDefaultPosition			= beforeLevelLabel.transform.localPosition;
			levelMaxOnlyPosition			= beforeLevelLabel.transform.localPosition;
			levelMaxOnlyPosition.x	+= 50f;
		}
		else
		{
			// Resets any max-only shift left by an earlier character before the level is shown
			// again.
			beforeLevelLabel.transform.localPosition	= levelDefaultPosition;
		}

        //キャラステータス
        SetCharactorStatus(_charaData);
    }

    /// <summary>
    /// 下部キャラステータスを変更する
    /// </summary>
    protected virtual void SetCharactorStatus(Net.CharaData _charaData)
    {
        // chara_level is passed as the after-level, so no level change is previewed from here.
        Unit unit = ed.GetUnit(_charaData.chara_id);
        SetCharactorStatusData(_charaData, _charaData.chara_level, unit);
    }

    /// <summary>
    /// ステータスのTweenアルファを初期化して再生を無効にします.
    /// </summary>
    public void SetStatusTweenAlphaDisable()
    {
        // Rewinds every fade before disabling it, so a later enable starts from the first frame.
        LuckTweenAlpha.ResetToBeginning();
        StaminaTweenAlpha.ResetToBeginning();
        StaminaNowBonusTweenAlpha.ResetToBeginning();
        AttackTweenAlpha.ResetToBeginning();
        AttackNowBonusTweenAlpha.ResetToBeginning();
        if (CostTweenAlpha) CostTweenAlpha.ResetToBeginning();

        LuckTweenAlpha.enabled = false;
        StaminaTweenAlpha.enabled = false;
        StaminaNowBonusTweenAlpha.enabled = false;
        AttackTweenAlpha.enabled = false;
        AttackNowBonusTweenAlpha.enabled = false;
        if (CostTweenAlpha) CostTweenAlpha.enabled = false;

        // Disabling a tween leaves its label at whatever alpha it last reached, so each label is
        // forced back to fully opaque.
        LuckLabel.alpha = 1.0F;
        StaminaLabel.alpha = 1.0F;
        AttackLabel.alpha = 1.0F;
        StaminaNowBonusLabel.alpha = 1.0F;
        AttackNowBonusLabel.alpha = 1.0F;
        if (CostTweenAlpha) CostLabel.alpha = 1.0F;
    }


	/// <summary>
	/// キャラ詳細データへ値をセットします.
	/// </summary>
    protected virtual void SetCharactorStatusData(Net.CharaData _charaData, uint _afterLevel, Unit _unit)
    {
        //キャラ詳細情報へ値を設定する
        List<ulong> _charaNoList = SingleObject<ExternalData>.instance.selectCharaNoList;

        //変更キャラリストがゼロ個だったら
        if (_charaNoList.Count < 1)
        {
            // The common step has already reset all colors to the not-rising state, so this branch
            // only writes values.
            SetCharactorStatusDataCommon(_charaData, _unit);

            SetAbility(_unit, _charaData.ability_count, 0);

            // All values in this branch come from the stored data at the current level.
            LuckLabel.text				= _charaData.luck.ToString();
            ed.SetUnitCost(CostLabel, _unit, _charaData );
            StaminaLabel.text			= _unit.GetHp(_charaData.chara_level).ToString();
            StaminaNowBonusLabel.text	= _charaData.plus_s.ToString();
            AttackLabel.text			= _unit.GetAtk(_charaData.chara_level).ToString();
            AttackNowBonusLabel.text	= _charaData.plus_a.ToString();

            // Nothing changes in this branch, so every fade is stopped and the labels are left
            // opaque.
            SetStatusTweenAlphaDisable();
        }
        else
        {
            SetCharactorStatusDataCommon(_charaData, _unit);

            // Bonuses start from the base character's values, and each selected material's values
            // are added on top.
            uint plus_s = _charaData.plus_s;
            uint plus_a = _charaData.plus_a;
            uint plus_d = _charaData.plus_d;
            uint luck   = _charaData.luck;

            // Selected character numbers are mapped to the player's stored data, keeping the
            // selection order.
            List<Net.CharaData> _list = ed.selectCharaNoList.Select(_chara_no => ed.GetPlayerCharaData(_chara_no)).ToList();

			// ■ 素材キャラのボーナス値を加算
			foreach(Net.CharaData _charaMaterialData in _list)
			{
				Unit unitTarget = ed.GetUnit(_charaMaterialData.chara_id);

				plus_s	+= _charaMaterialData.plus_s;
				plus_a	+= _charaMaterialData.plus_a;
				plus_d	+= _charaMaterialData.plus_d;

				// Luck is added only from materials whose unit matches the base unit on both
				// sameId and langId2; other materials add plus values only. Example: base luck 2,
				// matching materials with luck 1 and 3, and a non-matching one with luck 5, give 6
				// before the cap.
				if (_unit.sameId == unitTarget.sameId
					&&	_unit.langId2 == unitTarget.langId2)
				{
					luck	+= _charaMaterialData.luck;
				}
			}

			// Every material is passed with quantity 1 to count how many ability levels the
			// selection adds.
			uint addAbilityCount	= ed.GetAbilityLevelUpCount(_unit, _list.Select(_material => new Net.CharaMaterialData(_material.chara_id, 1)).ToList());

			// Limits the gain to the abilities still left. Example: abilityCount 5, current 3,
			// computed gain 4 gives 2, so the icons preview 3 to 5.
			addAbilityCount			= (uint)Mathf.Min(addAbilityCount, _unit.abilityCount - _charaData.ability_count);

			SetAbility(_unit, _charaData.ability_count, _charaData.ability_count + addAbilityCount);

			// Each value is capped by the table entry for the unit's rarity. Example: a plus_s sum
			// of 120 with a cap of 99 shows 99.
			luck		= (uint)Mathf.Min(luck, GameConfig.rareLuckValues[_unit.rare]);
			plus_s		= (uint)Mathf.Min(plus_s, GameConfig.rarePlusSValues[_unit.rare]);
			plus_a		= (uint)Mathf.Min(plus_a, GameConfig.rarePlusAValues[_unit.rare]);
			plus_d	= (uint)Mathf.Min(plus_d, GameConfig.rarePlusDValues[_unit.rare]);

			LuckLabel.text				= luck.ToString();
			// Cost is shown for the previewed ability count, not the stored one.
			ed.SetUnitCost(CostLabel, _unit, _charaData.ability_count + addAbilityCount );
			// HP and attack use _afterLevel, so a caller-supplied level previews the leveled
			// stats.
			StaminaLabel.text			= _unit.GetHp(_afterLevel).ToString();
			StaminaNowBonusLabel.text	= plus_s.ToString();
			AttackLabel.text			= _unit.GetAtk(_afterLevel).ToString();
			AttackNowBonusLabel.text	= plus_a.ToString();

            // Compared after clamping, so a value already at its cap that stays clamped counts as
            // no rise.
            if (luck == _charaData.luck)
            {
                ColorChangeCharacStatus_Luck(luck.ToString(), _unit, false);
            }
            else
            {
                ColorChangeCharacStatus_Luck(luck.ToString(), _unit, true);
            }

            if (plus_s == _charaData.plus_s)
            {
                ColorChangeCharacStatus_PlusStamina(plus_s.ToString(), _unit, false);
            }
            else
            {
                ColorChangeCharacStatus_PlusStamina(plus_s.ToString(), _unit, true);
            }

            if (plus_a == _charaData.plus_a)
            {
                ColorChangeCharacStatus_PlusAttack(plus_a.ToString(), _unit, false);
            }
            else
            {
                ColorChangeCharacStatus_PlusAttack(plus_a.ToString(), _unit, true);
            }

            // The level branch also colors the HP and attack labels, because
            // ColorChangeCharacStatus_Lv_Hp_Attack sets all three.
            if (_charaData.chara_level == _afterLevel)
            {
                ColorChangeCharacStatus_Lv_Hp_Attack(_charaData,_afterLevel, _unit, false);
            }
            else
            {
                ColorChangeCharacStatus_Lv_Hp_Attack(_charaData,_afterLevel, _unit, true);
            }

            // A fade runs only on a field whose shown value differs from the stored one; HP and
            // attack fade together when the level changes.
            LuckTweenAlpha.enabled						= luck						!= _charaData.luck;
            StaminaTweenAlpha.enabled					= _charaData.chara_level	!= _afterLevel;
            StaminaNowBonusTweenAlpha.enabled			= plus_s					!= _charaData.plus_s;
            AttackTweenAlpha.enabled					= _charaData.chara_level	!= _afterLevel;
            AttackNowBonusTweenAlpha.enabled			= plus_a					!= _charaData.plus_a;

			// The cost fade compares costs, not ability counts, so an ability gain that leaves the
			// cost unchanged does not fade.
			int abilityCost = _unit.GetCostWithAbility(_charaData.ability_count);
			int addAbilityCost = _unit.GetCostWithAbility(_charaData.ability_count + addAbilityCount);
            if (CostTweenAlpha) CostTweenAlpha.enabled = (abilityCost != addAbilityCost);

            // Enabled fades restart from the beginning so each new preview plays from the start.
            if (LuckTweenAlpha.enabled			== true) LuckTweenAlpha.ResetToBeginning();
            if (StaminaTweenAlpha.enabled		== true) StaminaTweenAlpha.ResetToBeginning();
            if (StaminaNowBonusTweenAlpha.enabled == true) StaminaNowBonusTweenAlpha.ResetToBeginning();
            if (AttackTweenAlpha.enabled		== true) AttackTweenAlpha.ResetToBeginning();
            if (AttackNowBonusTweenAlpha.enabled == true) AttackNowBonusTweenAlpha.ResetToBeginning();
            if (CostTweenAlpha && CostTweenAlpha.enabled == true) CostTweenAlpha.ResetToBeginning();
        }
    }

	/// <summary>
	/// キャラ詳細データの共通部分のみ値をセットします.
	/// </summary>
    protected virtual void SetCharactorStatusDataCommon(Net.CharaData _charaData, Unit _unit)
    {
        // unitChakuraGauge must already exist; Initialize guarantees this when called first.
        unitChakuraGauge.Initialize(_charaData);
        SetParamFromLevel(_unit, _charaData);                           //現在Level、最大Level
        beforeMaxLevelLabel.text        = _unit.GetMaxLevel(_charaData).ToString();
        CircleData circleData2          = ed.GetCircleData(_unit.circleNormalId);// circleNormalId == レンジ
        // Shows "-" when no circle data exists for circleNormalId or the unit cannot battle.
        RangeLabel.text                 = (circleData2 != null && _unit.CanBattle ? ed.GetLanguageData(circleData2.langId) : "-");

        // ■ ラベル色をリセットしておく

        ColorChangeCharacStatus_Luck(_charaData.luck.ToString(), _unit, false);
        // All four color calls pass false, so every label starts from the not-rising look; the
        // preview branch recolors only what changed.
        ColorChangeCharacStatus_PlusStamina(_charaData.plus_s.ToString(), _unit, false);
        ColorChangeCharacStatus_PlusAttack(_charaData.plus_a.ToString(), _unit, false);
        ColorChangeCharacStatus_Lv_Hp_Attack(_charaData,_charaData.chara_level, _unit, false);
    }


	/// <summary>
	/// アビリティの設定.
	/// </summary>
	protected void SetAbility (Unit unit, uint abilityCount)
	{
		// ■ NullReference回避
		if (abilityIconMgr == null) { return; }
		// 指定のキャラを元にアビリティを表示する.
		// アビリティカウントは変化しない
		abilityIconMgr.SetMember(unit, abilityCount);
		// Enables the icons' colliders after each refresh.
		abilityIconMgr.SetCollider(true);
	}
	/// <summary>
	/// Passes both the current and the previewed ability counts to the icon manager. The
	/// no-material path passes 0 as the second count.
	/// </summary>
	protected void SetAbility(Unit unit, uint curAbilityCount, uint afterAbilityCount)
	{
		// ■ NullReference回避
		if (abilityIconMgr == null) { return; }
		// 指定のキャラを元にアビリティを表示する.
		abilityIconMgr.SetMember(unit, curAbilityCount, afterAbilityCount);
		abilityIconMgr.SetCollider(true);
	}


	/// <summary>
	/// レベルを表す文字列の表示、背景の設定
	/// </summary>
	public void SetParamFromLevel(Unit baseUnit, Net.CharaData _charaData)
	{
		// ■ 現在の値によって、表示を静的に変更する場合
		if (baseUnit == null)
		{
			// With no unit the level labels keep whatever they showed before.
			return;
		}

		// ■ MAXレベル判定
		bool	isMaxLevel	= (_charaData.chara_level >= baseUnit.GetMaxLevel(_charaData));
		// True while exlimit_count is below exLimitMax. Example: max 4, count 1 gives true; count
		// 4 gives false.
		bool	exLimit		= baseUnit.exLimitMax - _charaData.exlimit_count > 0;
		bool	isShowMax	= true;

		// 最大レベルでない、もしくは超限界できる
		if ( !isMaxLevel || exLimit)
		{
			// Below max level, or still able to exceed the limit, the numeric level is shown in
			// white.
			beforeLevelLabel.text = _charaData.chara_level.ToString();
			beforeLevelLabel.color = Color.white;
		} else
		{
			// 最大レベル,超限界も出来ない
			beforeLevelLabel.text = ed.GetLanguageData("system_576");
			// At max level with no further ex limit, the localized max text replaces the number.
			beforeLevelLabel.color = UnitDetailStatus.levelMax_Color;
			// For units whose max level is at most 1, the slash and max label are hidden and the
			// text moves to the max-only position.
			if (baseUnit.GetMaxLevel() <= 1) {
				isShowMax = false;
				beforeLevelLabel.transform.localPosition = levelMaxOnlyPosition;
			}
		}

		// The slash and max labels are shown or hidden together.
		beforeMaxLevelLabel.enabled	= isShowMax;
		levelSlashLabel.enabled		= isShowMax;

		// After any ex limit, the slash gets the slash color while the level and max labels get
		// the ex-limit color.
		if (_charaData.exlimit_count > 0) {
			ColorChangeCharacStatus_ExLimit(_charaData, levelSlashLabel, true);
			ColorChangeCharacStatus_ExLimit(_charaData, beforeLevelLabel, false);
			ColorChangeCharacStatus_ExLimit(_charaData, beforeMaxLevelLabel, false);
		} else {
			
			// Without an ex limit, the slash and max labels go back to white; the level label's
			// color was already set above.
			levelSlashLabel.color = Color.white;
			beforeMaxLevelLabel.color = Color.white;
		}
	}

    /// <summary>
    /// 追加ステータス表示で：現在レベル ⇒ 増加後レベルの表示で、色変更及び、要素アニメ再生の確認と適用する
    /// /// 追加ステータス表示で：体力 ⇒ 増加後体力の表示で、色変更及び、要素アニメ再生の確認と適用する
    /// /// 追加ステータス表示で：攻撃 ⇒ 増加後攻撃の表示で、色変更及び、要素アニメ再生の確認と適用する
    /// </summary>
    public void ColorChangeCharacStatus_Lv_Hp_Attack(Net.CharaData _charaData, uint _afterLevel, Unit _unit, bool riseCheck = false)
    {
        // With no AfterLevelLabel the whole method does nothing, including the HP and attack
        // colors.
        if (AfterLevelLabel != null)
        {
            if (riseCheck == true)
            {
                // AfterLevelLabel is expected to carry a TweenAlpha; the fade follows riseCheck.
                AfterLevelLabel.GetComponent<TweenAlpha>().enabled	= true;
            }
            else
            {
                AfterLevelLabel.GetComponent<TweenAlpha>().enabled	= false;
            }
			// 超限界していたらstatuteboardのそれを使用するので
			// ここでは戻す処理のみ
			if (_charaData.exlimit_count > 0) {
				// Ex-limited characters return here with only the gradient cleared, leaving the HP
				// and attack label colors unchanged.
				AfterLevelLabel.applyGradient = false;
				return;
			}
            // Decides, at the max level, whether the level label shows a rising look or the max
            // color.
            bool isExLimit = _unit.IsExLimitEnabled(_charaData );
            // 現在と増加後の(Lv or 該当ステータス)値が最大値(ユニットと依存)かどうかで処理を変更
            if (_afterLevel == _unit.GetMaxLevel(_charaData))
            {
                // When the previewed level equals the max and an ex limit is still possible, the
                // level label stays white and gets a gradient only if the level actually rose.
                if (isExLimit)
                {
					// 超限界できる
					if (_afterLevel == _charaData.chara_level) {
						AfterLevelLabel.applyGradient = false;
					} else {
						AfterLevelLabel.applyGradient = true;
					}

					AfterLevelLabel.color = Color.white;
                }
                else
                {
                    // 超限界できない
                    AfterLevelLabel.applyGradient = false;
                    // No further ex limit is possible, so the level shows the max color.
                    AfterLevelLabel.color = levelMaxColor;
                }
				// At the max level, HP and attack always take the max color without a gradient.
				StaminaLabel.applyGradient = false;
				StaminaLabel.color = levelMaxColor;
				AttackLabel.applyGradient = false;
				AttackLabel.color = levelMaxColor;
            }
            //現在の(Lv or 該当ステータス)値と増加後の(Lv or 該当ステータス)値が同じ値の場合
            else if (_afterLevel == _charaData.chara_level)
            {
                // No level change: all three labels are plain white.
                AfterLevelLabel.applyGradient = false;
                AfterLevelLabel.color = Color.white;
                StaminaLabel.applyGradient = false;
                StaminaLabel.color = Color.white;
                AttackLabel.applyGradient = false;
                AttackLabel.color = Color.white;
            }
            //現在の(Lv or 該当ステータス)値と増加後の(Lv or 該当ステータス)値が異なる場合
            else
            {
                // A level rise puts a gradient on all three labels, using whatever gradient colors
                // the labels already hold, since this method does not set them.
                AfterLevelLabel.applyGradient = true;
                AfterLevelLabel.color = Color.white;
                StaminaLabel.applyGradient = true;
                StaminaLabel.color = Color.white;
                AttackLabel.applyGradient = true;
                AttackLabel.color = Color.white;
            }
        }
    }



    /// <summary>
    /// 追加ステータス表示で：体力の増量の表示、色変更及び、要素アニメ再生の確認と適用する
    /// </summary>
    public void ColorChangeCharacStatus_PlusStamina(string PlusStamina, Unit _unit, bool RiseCheck = false)
    {
        // GetComponent on the label returns the UILabel on the same GameObject.
        UILabel local_plusHP_LeftParenthesis = plusHP_LeftParenthesis.GetComponent<UILabel>();
        UILabel local_plusHP_RightParenthesis = plusHP_RightParenthesis.GetComponent<UILabel>();

        //増加あり
        if (RiseCheck == true)
        {
			// The value is compared as text with the rarity cap, so a value at the cap takes the
			// max color whether or not it rose. Example: a cap of 99 matches "99".
			if (PlusStamina.ToString() == GameConfig.rarePlusSValues[_unit.rare].ToString())
			{
                //プレミアム(最大値の Label が色変更なく、増減グラデーション再生もしない)
			local_plusHP_LeftParenthesis.applyGradient = false;
			local_plusHP_LeftParenthesis.color = levelMaxColor;
			local_plusHP_RightParenthesis.applyGradient = false;
			local_plusHP_RightParenthesis.color = levelMaxColor;
			StaminaNowBonusLabel.applyGradient = false;
			StaminaNowBonusLabel.color = levelMaxColor;
            }
            else
            {
                //ノーマル
                local_plusHP_LeftParenthesis.color = Color.white;
                // A rise below the cap puts the orange-to-yellow gradient on both parentheses and
                // the value.
                local_plusHP_LeftParenthesis.applyGradient = true;

				local_plusHP_LeftParenthesis.gradientTop = GradientTopColor;
				local_plusHP_LeftParenthesis.gradientBottom = GradientBottomColor;

                local_plusHP_RightParenthesis.color = Color.white;
                local_plusHP_RightParenthesis.applyGradient = true;

				local_plusHP_RightParenthesis.gradientTop = GradientTopColor;
				local_plusHP_RightParenthesis.gradientBottom = GradientBottomColor;

                StaminaNowBonusLabel.color = Color.white;
                StaminaNowBonusLabel.applyGradient = true;

				StaminaNowBonusLabel.gradientTop = GradientTopColor;
				StaminaNowBonusLabel.gradientBottom = GradientBottomColor;
            }
        }
        //増加なし
        else
        {
            // With no rise, the cap check gives the same max-color result as in the rising branch.
            if(PlusStamina.ToString() == GameConfig.rarePlusSValues[_unit.rare].ToString())
            {
                //プレミアム(最大値の Label が色変更なく、増減グラデーション再生もしない)
				local_plusHP_LeftParenthesis.applyGradient = false;
				local_plusHP_LeftParenthesis.color = levelMaxColor;
				local_plusHP_RightParenthesis.applyGradient = false;
				local_plusHP_RightParenthesis.color = levelMaxColor;
				StaminaNowBonusLabel.applyGradient = false;
				StaminaNowBonusLabel.color = levelMaxColor;
            }
            else
            {
                //ノーマル
				local_plusHP_LeftParenthesis.applyGradient = false;
				// Below the cap with no rise, all three labels use the not-max color without a
				// gradient.
				local_plusHP_LeftParenthesis.color = PlusvalueNotMaxColor;
				local_plusHP_RightParenthesis.applyGradient = false;
				local_plusHP_RightParenthesis.color = PlusvalueNotMaxColor;
				StaminaNowBonusLabel.applyGradient = false;
				StaminaNowBonusLabel.color = PlusvalueNotMaxColor;
            }
        }
    }

    /// <summary>
    ///  追加ステータス表示で：攻撃の増量の表示、色変更及び、要素アニメ再生の確認と適用する
    /// </summary>
    public void ColorChangeCharacStatus_PlusAttack(string PlusAttack, Unit _unit, bool RiseCheck = false)
    {
        // Same structure as the stamina method, but the attack labels are checked against the
        // attack cap table.
        UILabel local_plusAttack_LeftParenthesis = plusAttack_LeftParenthesis.GetComponent<UILabel>();
        UILabel local_plusAttack_RightParenthesis = plusAttack_RightParenthesis.GetComponent<UILabel>();

        //増加あり
        if (RiseCheck == true)
        {
			// At the attack cap the max color wins regardless of RiseCheck.
			if (PlusAttack.ToString() == GameConfig.rarePlusAValues[_unit.rare].ToString())
			{
                //プレミアム(最大値の Label が色変更なく、増減グラデーション再生もしない)
			local_plusAttack_LeftParenthesis.applyGradient = false;
			local_plusAttack_LeftParenthesis.color = levelMaxColor;
			local_plusAttack_RightParenthesis.applyGradient = false;
			local_plusAttack_RightParenthesis.color = levelMaxColor;
			AttackNowBonusLabel.applyGradient = false;
			AttackNowBonusLabel.color = levelMaxColor;
            }
            else
            {
                //ノーマル
                local_plusAttack_LeftParenthesis.color = Color.white;
                // A rise below the cap puts the shared gradient on both parentheses and the value.
                local_plusAttack_LeftParenthesis.applyGradient = true;

				local_plusAttack_LeftParenthesis.gradientTop = GradientTopColor;
				local_plusAttack_LeftParenthesis.gradientBottom = GradientBottomColor;

                local_plusAttack_RightParenthesis.color = Color.white;
                local_plusAttack_RightParenthesis.applyGradient = true;

				local_plusAttack_RightParenthesis.gradientTop = GradientTopColor;
				local_plusAttack_RightParenthesis.gradientBottom = GradientBottomColor;

                AttackNowBonusLabel.color = Color.white;
                AttackNowBonusLabel.applyGradient = true;

				AttackNowBonusLabel.gradientTop = GradientTopColor;
				AttackNowBonusLabel.gradientBottom = GradientBottomColor;
            }
        }
        //増加なし
        else
        {
            if(PlusAttack.ToString() == GameConfig.rarePlusAValues[_unit.rare].ToString())
            {
                //プレミアム(最大値の Label が色変更なく、増減グラデーション再生もしない)
			local_plusAttack_LeftParenthesis.applyGradient = false;
			local_plusAttack_LeftParenthesis.color = levelMaxColor;
			local_plusAttack_RightParenthesis.applyGradient = false;
			local_plusAttack_RightParenthesis.color = levelMaxColor;
			AttackNowBonusLabel.applyGradient = false;
			AttackNowBonusLabel.color = levelMaxColor;
            }
            else
            {
                //ノーマル
				local_plusAttack_LeftParenthesis.applyGradient = false;
				// Below the cap with no rise, the not-max color is used without a gradient.
				local_plusAttack_LeftParenthesis.color = PlusvalueNotMaxColor;
				local_plusAttack_RightParenthesis.applyGradient = false;
				local_plusAttack_RightParenthesis.color = PlusvalueNotMaxColor;
				AttackNowBonusLabel.applyGradient = false;
				AttackNowBonusLabel.color = PlusvalueNotMaxColor;
            }
        }
    }

    /// <summary>
    ///  追加ステータス表示で：幸運の表示、色変更及び、要素アニメ再生の確認と適用する
    /// </summary>
    public void ColorChangeCharacStatus_Luck(string Luck, Unit _unit, bool RiseCheck = false)
    {
        // Luck has no parentheses, so only LuckLabel is recolored.
        if (RiseCheck == true)
        {
			if (Luck.ToString() == GameConfig.rareLuckValues[_unit.rare].ToString())
			{
				LuckLabel.applyGradient = false;
				LuckLabel.color = levelMaxColor;
            }
            else
            {
                // A rise below the cap turns on the gradient but leaves LuckLabel.color as it was.
                LuckLabel.applyGradient = true;

				LuckLabel.gradientTop = GradientTopColor;
				LuckLabel.gradientBottom = GradientBottomColor;
            }
        }
        else
        {
			if (Luck.ToString() == GameConfig.rareLuckValues[_unit.rare].ToString())
			{
				LuckLabel.applyGradient = false;
				LuckLabel.color = levelMaxColor;
            }
            else
            {
                // Not at the cap and not rising: plain white.
                LuckLabel.applyGradient = false;
                LuckLabel.color = Color.white;
            }
        }
    }

    // 色変更の処理
    public static void ColorChangeCharacStatus_ExLimit(Net.CharaData _charaData, UILabel _valueLabel, bool isSlash = false)
    {
        // The label test uses Unity's object bool conversion, which is also false for a destroyed
        // label.
        if (_charaData == null || !_valueLabel) return;

        // Slash labels and value labels get different ex-limit colors.
        Color nowColor = isSlash ?
            GameConfig.ExLimitSlashColor : GameConfig.ExLimitNowColor;

        // Labels for a character with no ex limit are reset to white.
        _valueLabel.color = _charaData.exlimit_count > 0 ? nowColor : Color.white;
    }
}
/// <summary>
/// Ids linking a character to a replacement skill and an auto skill.
/// </summary>
[System.Serializable]
public class TokkouInfo
{
	public	uint	charaID			= 0;	// ■ CharaInfo.id
	public	uint	replaceSkillID	= 0;	// ■ TokotoiSkillInfo.id
	public	uint	autoSkillID		= 0;	// ■ TokotoiSkillInfo.id

	/// <summary>
	/// MemberwiseClone copies the three uint fields, so the clone does not share state with the
	/// original.
	/// </summary>
	public TokkouInfo Clone() { return this.MemberwiseClone() as TokkouInfo; }
}
