/*
 * Fills a character detail panel from a character record and the unit master data held by
 * ExternalData. Initialize sets the detail type and creates the gauge and level sub-object. It
 * tints or resizes the background, then SetCharactorStatus branches to a plain fill or a mix
 * preview. The mix preview sums plus values, luck and ability gains from the selected characters
 * and materials. It caps them by rarity, stores the result in afterChara and blinks every stat
 * that changes. The mode toggle flips the shared ed.paramMode and redraws this panel, and any
 * linked panel, from beforeChara.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UnitDetailInfo : MonoBehaviour
{
    /// <summary>
    /// Mix previews a level-up, and the three After values get a fixed background tint and hide the
    /// change button. In SetCharactorStatus every type other than Mix takes the plain fill path.
    /// </summary>
    public enum UnitDetailType
    {
        None,
        Normal,
        Mix,
        EvoAfter,
        BlazingEvoAfter,
        ExLimitAfter,
    }

    #region SerializeField

    /// <summary>ベースの背景</summary>
    public GameObject bgObject;

    /// <summary>キャラ詳細の背景Sprite</summary>
    public UISprite baseUnitDetailBg;

    /// <summary>キャラ詳細の子要素を保持するオブジェクト</summary>
    public GameObject detailObject;

    /// <summary>ゲージオブジェクトのプレハブ</summary>
    public GameObject unitChakuraGaugePrefab;

    /// <summary>ユニット表示オブジェクト(Clone(UnitChakuraGauge))</summary>
    public UnitChakuraGauge unitChakuraGauge;

    /// <summary>ゲージオブジェクトの親Transform</summary>
    public Transform unitBattleGaugeParent;

    /// <summary>通常パラメータ詳細情報</summary>
    public UnitDetailParam missionUnitDetailParam;

    /// <summary>HP・体力表示のあるオブジェクト</summary>
    public GameObject missionHPAndAttack;

    /// <summary>
    /// Blink tweens for the mission layout; each may be unassigned, so every use is null-checked.
    /// </summary>
    public TweenAlpha CostTweenAlpha;
    public TweenAlpha StaminaTweenAlpha;
    public TweenAlpha AttackTweenAlpha;

    /// <summary>出陣者パラメータ詳細情報</summary>
    public UnitDetailParam leagueUnitDetailParam;

    /// <summary>ガチホスパラメータ詳細情報</summary>
    public GameObject ninkaiHPAndAttack;

    /// <summary>
    /// Blink tweens for the league layout, null-checked like the mission ones.
    /// </summary>
    public TweenAlpha LeagueStaminaTweenAlpha;
    public TweenAlpha LeagueAttackTweenAlpha;
    public TweenAlpha LeagueSpeedTweenAlpha;

    /// <summary>コスト数表示のあるオブジェクト</summary>
    public GameObject costObject;

    /// <summary>コスト数</summary>
    public UILabel costLabel;

    public TweenAlpha LuckTweenAlpha;

    /// <summary>LUCK数</summary>
    public UILabel LuckLabel;

    /// <summary>射程</summary>
    public UILabel RangeLabel;

    /// <summary>陣営アイコンプレハブ</summary>
    public GameObject affiliationIconPrefab;

    /// <summary>所属のアイコン表示</summary>
    public UISprite affiliationIconSprite;

    /// <summary>所属アイコン用Grid</summary>
    public UIGrid affiliationIconGrid;

    /// <summary>
    /// Parent of the affiliation-type popup; it is cleared and shown on open and hidden on close.
    /// </summary>
    public Transform createCharaTypePopUp;

    public GameObject charaTypePopUpPrefab;

    /// <summary>
    /// Optional; both SetAbility overloads return early when it is not assigned.
    /// </summary>
    public HomeAbilityIconManager abilityIconMgr;

    /// <summary>
    /// Moved to the mix panel's anchor in Mix mode and hidden for the After types.
    /// </summary>
    public GameObject changeButtonObject;

    /// <summary>
    /// Fallback used whenever Initialize receives no level object prefab.
    /// </summary>
    public GameObject defaultLevelObjectPrefab;

    #endregion

    /// <summary>
    /// The record passed in most recently; mode toggles and the status buttons read it.
    /// </summary>
    protected Net.CharaData beforeChara;

    /// <summary>
    /// Taken from the input's Clone, then overwritten in the mix preview with the predicted level,
    /// plus values, luck and ability count.
    /// </summary>
    protected Net.CharaData afterChara = new Net.CharaData();

    protected Unit unitData;

    /// <summary>
    /// Built once and reused until Initialize is called with a different detail type.
    /// </summary>
    protected UnitDetailLevelObject unitLevelObject;

    /// <summary>
    /// Cleared by every Initialize call, so the overload that takes a target assigns it after the
    /// base call returns.
    /// </summary>
    protected UnitDetailInfo linkageUnitDetailObject;

    /// <summary>
    /// Stops a second popup from being built while one is marked open.
    /// </summary>
    protected bool isOpenCharaTypePopUp;

    /// <summary>
    /// When false, SetActiveModeStatus leaves the background colour alone, so the After tint
    /// survives a mode toggle.
    /// </summary>
    protected bool isChangeBgColor;

    #region 定数

    /// <summary>mixBaseのサイズ</summary>
    protected static readonly Vector3 mixBgSize = new Vector3(1f, 1.28f, 1f);

    /// <summary>mixアイコンの位置</summary>
    protected static readonly Vector3 mixUnitIconPos = new Vector3(0f, 8f, 0);

    /// <summary>レベルがMAXの時の数値の色</summary>
    public static readonly Color LevelMaxColor = new Color32(255, 239, 55, 255);

    /// <summary>加算値がMAXではない時の色</summary>
    public static readonly Color PlusValueNotMaxColor = new Color32(0, 255, 255, 255);

    public static readonly Color GradientTopColor = new Color32(255, 93, 0, 255);

    public static readonly Color GradientBottomColor = new Color32(253, 224, 128, 255);

    public static readonly Color EvoAfterBgColor = new Color32(255, 177, 135, 255);
    public static readonly Color BlazingEvoAfterBgColor = new Color32(255, 119, 170, 255);
    public static readonly Color ExLmitAfterBgColor = new Color32(185, 98, 150, 255);

    /// <summary>
    /// Only the three After types have entries, and Initialize reads it only for those cases, so no
    /// lookup misses.
    /// </summary>
    protected static readonly Dictionary<UnitDetailType, Color> baseBgColor = new Dictionary<UnitDetailType, Color>()
    {
        {UnitDetailType.EvoAfter, EvoAfterBgColor },
        {UnitDetailType.BlazingEvoAfter, BlazingEvoAfterBgColor },
        {UnitDetailType.ExLimitAfter, ExLmitAfterBgColor },
    };

    /// <summary>陣営アイコンのサイズ</summary>
    protected static readonly Vector3 affiliationIconsScale = new Vector3(0.7f, 0.7f, 0.7f);

    #endregion

    /// <summary>
    /// Compared with the next type passed to Initialize to decide whether the level object must be
    /// rebuilt.
    /// </summary>
    protected UnitDetailType detailType;

    private ExternalData ed
    {
        get
        {
            return SingleObject<ExternalData>.instance;
        }
    }

    void Awake()
    {
    }

    /// <summary>
    /// キャラクター情報の初期化
    /// </summary>
    /// <param name="_charaData">If MissionUnitList already exists in unitMenu, pass it as an argument.</param>
    public virtual void Initialize(Net.CharaData _charaData, UnitDetailType type = UnitDetailType.Normal)
    {
        // Uses the default level prefab and leaves no linked panel.
        Initialize(_charaData, defaultLevelObjectPrefab, type);
    }

    /// <summary>
    /// キャラクター情報の初期化
    /// </summary>
    /// <param name="_charaData">If MissionUnitList already exists in unitMenu, pass it as an argument.</param>
    public virtual void Initialize(Net.CharaData _charaData, UnitDetailInfo targetDetailObject, GameObject addObjectPrefab = null, UnitDetailType type = UnitDetailType.Normal)
    {
        // The base overload resets linkageUnitDetailObject, so the link is set only after it
        // returns.
        Initialize(_charaData, addObjectPrefab, type);
        linkageUnitDetailObject = targetDetailObject;
    }

    public virtual void Initialize(Net.CharaData _charaData, GameObject addObjectPrefab, UnitDetailType type = UnitDetailType.Normal)
    {
        // The gauge is created on the first call and kept for later ones.
        if (unitChakuraGauge == null)
        {
            unitChakuraGauge = ResourceManager.CreateObject<UnitChakuraGauge>(unitChakuraGaugePrefab, unitBattleGaugeParent);
        }
        // A level object built for another type is destroyed, so switching e.g. from Normal to Mix
        // instantiates the prefab passed now.
        if (unitLevelObject != null && detailType != type)
        {
            Destroy(unitLevelObject.transform.gameObject);
            unitLevelObject = null;
        }
        if (unitLevelObject == null)
        {
            // A null prefab falls back to the default one.
            addObjectPrefab = addObjectPrefab ?? defaultLevelObjectPrefab;
            unitLevelObject = ResourceManager.CreateObject<UnitDetailLevelObject>(addObjectPrefab, detailObject.transform);
        }

        detailType = type;
        switch (detailType)
        {
            case UnitDetailType.Mix:   
                baseUnitDetailBg.transform.localScale = mixBgSize;
                isChangeBgColor = true;
                // The cast yields null when the level object has no mix component; the change
                // button then stays where it is.
                var mixLevelObject = unitLevelObject as UnitDetailMixObject;
                if (mixLevelObject != null)
                {
                    changeButtonObject.transform.localPosition = mixLevelObject.changeButtonAnchor.localPosition;
                }
                unitChakuraGauge.transform.localPosition = mixUnitIconPos;
                break;
            case UnitDetailType.EvoAfter:
            case UnitDetailType.ExLimitAfter:
            case UnitDetailType.BlazingEvoAfter:
                isChangeBgColor = false;
                changeButtonObject.SetActive(false);
                baseUnitDetailBg.color = baseBgColor[detailType];
                break;
            default:
                isChangeBgColor = true;
                break;
        }

        // Reset on every call; a stale link or open-popup flag from an earlier character would
        // otherwise carry over.
        linkageUnitDetailObject = null;
        isOpenCharaTypePopUp = false;

        SetCharactorStatus(_charaData);
    }

    protected virtual void SetCharactorStatus(Net.CharaData _charaData)
    {
        // Master data is looked up for the current mode, so toggling the mode changes the stats
        // shown.
        unitData = ed.GetUnit(_charaData.chara_id, ed.paramMode);
        switch (detailType)
        {
            case UnitDetailType.Mix:
                int afterExp;
                // Predicted level and leftover exp after adding the pending mix exp.
                uint afterLevel = GetAfterCharaLevel(_charaData, unitData, ed.getMixAddExp, out afterExp);
                SetCharactorStatusDataMix(_charaData, unitData, afterLevel);
                (unitLevelObject as UnitDetailMixObject).Initialize(_charaData, unitData, afterLevel, afterExp);
                break;
            case UnitDetailType.Normal:
            default:
                SetCharactorStatusData(_charaData, unitData);
                unitLevelObject.Initialize(_charaData, unitData); 
                break;
        }
    }

    /// <summary>
    /// Adds addExp to the current exp and climbs levels while the exp covers each level's cost. For
    /// example, level 10 with 30 exp, plus 100, at 50 per level goes 130, then 80 at 11, then 30 at
    /// 12. The loop then stops at 12 with 30 left.
    /// </summary>
    public uint GetAfterCharaLevel(Net.CharaData _charaData, Unit _unit, uint addExp, out int afterExp)
    {
        uint afterLevel = _charaData.chara_level;
        uint maxLevel = _unit.GetMaxLevel(_charaData);
        // The sum is cast to int so it can be compared with and reduced by GetExp per level.
        afterExp = (int)(_charaData.chara_exp + addExp);
        while (true)
        {
            var needExp = _unit.GetExp(afterLevel);
            if (afterExp >= needExp)
            {
                afterExp -= needExp;
                afterLevel++;
                // Clamped on reaching max; leftover exp past the cap stays in afterExp, and a
                // start at or above max also clamps to max.
                if (afterLevel >= maxLevel)
                {
                    afterLevel = maxLevel;
                    break;
                }
            }
            else
            {
                break;
            }
        }

        return afterLevel;
    }

    protected virtual void SetCharactorStatusData(Net.CharaData _charaData, Unit _unit)
    {
        beforeChara = _charaData;
        // Outside a mix the after record starts from the same data, so the status buttons get
        // matching before and after values.
        afterChara = _charaData.Clone;
        
        // League mode fills the league parameter block; any other mode fills the mission block.
        var paramData = ed.paramMode == GameConfig.BattleMode.League ? leagueUnitDetailParam : missionUnitDetailParam;

        SetCharactorStatusDataCommon(_charaData, _unit);
        SetAbility(_unit, _charaData.ability_count);

        // Luck below 1 is shown as 1.
        LuckLabel.text = _charaData.luck >= 1 ? _charaData.luck.ToString() : "1";
        ed.SetUnitCost(costLabel, _unit, _charaData);
        paramData.SetParamData(_unit, _charaData);

        // With no rise flag, luck shows the max colour at the rarity cap and white otherwise.
        ColorChangeCharacStatus_Luck(_charaData.luck, _unit); //色を変える

        // Stops any blinking left from an earlier mix preview.
        SetStatusTweenAlphaDisable();
    }

    protected virtual void SetCharactorStatusDataMix(Net.CharaData _charaData, Unit _unit, uint _afterLevel)
    {
        beforeChara = _charaData;
        afterChara = _charaData.Clone;
        afterChara.chara_level = _afterLevel;

        var paramData = ed.paramMode == GameConfig.BattleMode.League ? leagueUnitDetailParam : missionUnitDetailParam;

        // With no character selected the plain status is shown, and the labels take the max colour
        // when the level is already at the cap.
        if (ed.GetSelectCharaCount() < 1)
        {
            SetCharactorStatusData(_charaData, _unit);

            if (_charaData.chara_level == _unit.GetMaxLevel(_charaData))
            {
                paramData.SettingLabelParam(false, LevelMaxColor);
            }
            else
            {
                paramData.SettingLabelParam(false, Color.white);
            }
        }
        else
        {
            SetCharactorStatusDataCommon(_charaData, _unit);

            // The running totals start from the base character's own values.
            uint plusS = _charaData.plus_s;
            uint plusA = _charaData.plus_a;
            uint plusD = _charaData.plus_d;
            uint plusSP = _charaData.plus_sp;
            uint adjutant = _charaData.luck;
            //ベース選択後なので「nullがいなくなるまで」ではなく「取得済み人数ぶんのみ」
            var playerCharacterData = ed.selectCharaNoList.Select(_chara_no => ed.GetPlayerCharaData(_chara_no));

            // Selected entries that resolve to null are skipped. Each other entry adds its plus
            // values, and its luck only when its unit shares both sameId and langId2 with the base
            // unit.
            foreach(var charaData in playerCharacterData.Where(_list => _list != null).ToList())
            {
                var baseUnit = ed.GetUnit(charaData.chara_id, ed.paramMode);

                plusS += charaData.plus_s;
                plusA += charaData.plus_a;
                plusD += charaData.plus_d;
                plusSP += charaData.plus_sp;
                if (_unit.sameId == baseUnit.sameId && _unit.langId2 == baseUnit.langId2)
                {
                    adjutant += charaData.luck;
                }
            }

            // Each material adds its unit's drop plus values times the stack count. Units whose
            // type3 is 97 also add a luck-up value times the count.
            foreach (var materialdata in ed.selectMaterialNoList.Values)
            {
                //選ばれた素材はCharaDataに見えて、UnitCostumeData必要なデータしか持ってない。注意。
                //second usage注意
                var unit = ed.GetUnit(materialdata.chara_id, ed.paramMode);
                plusS += unit.dropPlus_s * materialdata.num;
                plusA += unit.dropPlus_a * materialdata.num;
                plusD += unit.dropPlus_d * materialdata.num;
                plusSP += unit.dropPlus_sp * materialdata.num;
                if (unit.type3 == 97)
                {
                    adjutant += ed.playerParamInfo.m_luckUpItem.GetLuckUpItemValue(unit.id) * materialdata.num;
                }
            }

            var tempMaterialList = ed.selectMaterialCharaList;                                  //実際に見えてる選択したキャラの情報。

            // Entries with chara_id 0 are dropped before counting ability gains.
            var materialDataList = tempMaterialList.Where(_materialData => _materialData.chara_id != 0).ToList();
            uint abilityAdd = ed.GetAbilityLevelUpCount(_unit, materialDataList);  //アビリティ取れる数

            // The gain is capped at the abilities not yet owned; e.g. 5 in total, 3 owned and 4
            // gained give 2.
            abilityAdd = (uint)Mathf.Min(abilityAdd, _unit.abilityCount - _charaData.ability_count);

            afterChara.ability_count = _charaData.ability_count + abilityAdd;
            SetAbility(_unit, _charaData.ability_count, afterChara.ability_count);

            // Each total is capped by its rarity table; e.g. a plus total of 120 against a cap of
            // 100 becomes 100.
            adjutant = (uint)Mathf.Min(adjutant, GameConfig.rareLuckValues[_unit.rare]);
            plusS = (uint)Mathf.Min(plusS, GameConfig.rarePlusSValues[_unit.rare]);
            plusA = (uint)Mathf.Min(plusA, GameConfig.rarePlusAValues[_unit.rare]);
            plusD = (uint)Mathf.Min(plusD, GameConfig.rarePlusDValues[_unit.rare]);
            plusSP = (uint)Mathf.Min(plusSP, GameConfig.rarePlusSPValues[_unit.rare]);

            afterChara.luck = adjutant;
            afterChara.plus_s = plusS;
            afterChara.plus_a = plusA;
            afterChara.plus_d = plusD;
            afterChara.plus_sp = plusSP;

            LuckLabel.text = adjutant >= 1 ? adjutant.ToString() : "1";
            // Cost is computed from the predicted ability count, not the current one.
            ed.SetUnitCost(costLabel, _unit, afterChara.ability_count);

            //色と文字列の変更
            ColorChangeCharacStatus_Luck(adjutant, _unit, adjutant != _charaData.luck);

            // Values come from afterChara, then the labels are coloured by comparing afterChara
            // with beforeChara.
            paramData.SetParamData(_unit, afterChara);
            paramData.SettingLabelParam(beforeChara, afterChara, _unit);
            
            // Blinks only the stats whose values differ between the two records.
            SetStatusTweenAlpha(beforeChara, afterChara, _unit);
        }
    }

    protected virtual void SetCharactorStatusDataCommon(Net.CharaData _charaData, Unit _unit)
    {
        unitChakuraGauge.Initialize(_charaData);

        CircleData circleData = ed.GetCircleData(_unit.circleNormalId);
        // Range shows a dash when the circle data is missing or the unit cannot battle.
        if (circleData == null || !_unit.CanBattle)
        {
            RangeLabel.text = "-";
        }
        else
        {
            RangeLabel.text = ed.GetLanguageData(circleData.langId);
        }

        // Mode visibility is applied again on each redraw, so a toggle also swaps the shown
        // blocks.
        SetActiveModeStatus();
        CreateCharaTypeIcon(_unit);
    }

    protected void SetAbility(Unit unit, uint abilityCount)
    {
        if (abilityIconMgr == null)
        {
            return;
        }
        // Shows the owned ability count and enables the icon colliders.
        abilityIconMgr.SetMember(unit, abilityCount);
        abilityIconMgr.SetCollider(true);
    }
    protected void SetAbility(Unit unit, uint curAbilityCount, uint afterAbilityCount)
    {
        if (abilityIconMgr == null)
        {
            return;
        }
        // Shows both the current and the predicted ability counts.
        abilityIconMgr.SetMember(unit, curAbilityCount, afterAbilityCount);
        abilityIconMgr.SetCollider(true);
    }

    /// <summary>
    /// League Status - Mission Status切り替え
    /// </summary>
    public void SetActiveModeStatus()
    {
        // Background tint follows the mode only when isChangeBgColor allows it. The HP and attack
        // blocks swap between mission and league, and cost shows only outside league.
        bool isLeagueMode = ed.paramMode == GameConfig.BattleMode.League;
        if (isChangeBgColor)
        {
            baseUnitDetailBg.color = isLeagueMode ? GameConfig.LEAGUE_UNIT_DETAIL_BG_COLOR : Color.white;
        }
        missionHPAndAttack.SetActive(!isLeagueMode);
        costObject.SetActive(!isLeagueMode);
        ninkaiHPAndAttack.SetActive(isLeagueMode);
    }

    /// <summary>
    /// アイコンのクリック設定
    /// </summary>
    /// <param name="callback">クリック時処理</param>
    public void SetIconClickCallBack(bool isClick = false, System.Action callback = null, bool isLongPress = true)
    {
        // Writes straight to the gauge, which exists only after Initialize has run.
        unitChakuraGauge.isLongPress = isLongPress;
        unitChakuraGauge.isClick = isClick;
        unitChakuraGauge.callback = callback;
    }

    /// <summary>
    /// 陣営生成
    /// </summary>
    /// <param name="unit">Unit.</param>
    protected void CreateCharaTypeIcon(Unit unit)
    {
        // Does nothing when no grid is assigned.
        if (affiliationIconGrid == null) return;

        //親オブジェクト以下を全て削除してから再生成し直す
        NGUITools.DestroyChildren(affiliationIconGrid.transform);

        for (int i = 0; i < unit.charaTypes.Length; i++)
        {
            uint charaType = unit.charaTypes[i];
            // Zero entries get no icon.
            if (charaType == 0)
            {
                continue;
            }

            UnitTypeData unitTypeData = ed.GetUnitTypeDataList(charaType);
            if (unitTypeData != null)
            {
                // The sprite name goes into affiliationIconSprite; when no type data is found it
                // keeps its previous name.
                affiliationIconSprite.spriteName = unitTypeData.typeSpriteName;
            }

            // Each icon is parented to the grid and scaled to 0.7, and Reposition then lays them
            // all out.
            GameObject temp = Instantiate(affiliationIconPrefab, affiliationIconGrid.transform.position, Quaternion.identity) as GameObject;
            temp.transform.parent = affiliationIconGrid.transform;
            temp.transform.localScale = affiliationIconsScale;
        }
        affiliationIconGrid.Reposition();
    }

    /// <summary>
    /// 色操作①
    /// </summary>
    protected void ColorChangeCharacStatus_Luck(uint luckValue, Unit _unit, bool isRise = false)
    {
        //伸ばす場合、レベルmaxでないならば「Yellow-Ornge」のグラデ色付き
        if (isRise)
        {
            // Rising luck at the rarity cap shows the flat max colour; below the cap it shows the
            // orange-to-yellow gradient.
            if (luckValue == GameConfig.rareLuckValues[_unit.rare])
            {
                LuckLabel.applyGradient = false;
                LuckLabel.color = LevelMaxColor;
            }
            else
            {
				LuckLabel.applyGradient = true;
				LuckLabel.gradientTop = GradientTopColor;
				LuckLabel.gradientBottom = GradientBottomColor;
            }
        }
        else
        {
			// Without a rise the label takes only the cap colour or white, never the gradient.
			if (luckValue == GameConfig.rareLuckValues[_unit.rare])
			{
				LuckLabel.applyGradient = false;
                LuckLabel.color = LevelMaxColor;
			}
			else
			{

				LuckLabel.applyGradient = false;
                LuckLabel.color = Color.white;
			}
        }
    }

    /// <summary>
    /// TweenAlpha初期化
    /// </summary>
    protected void SetStatusTweenAlphaDisable()
    {
        //LUCKにTweenAlpha置いてあるから、ResetToBeginning入っている・・・・・
        //MissionStatus

        //LUCK
        if (LuckTweenAlpha)
        {
            // Each tween is rewound, then disabled, so its label rests at full alpha.
            LuckTweenAlpha.ResetToBeginning();
        }
        if (LuckTweenAlpha)
        {
            LuckTweenAlpha.enabled = false;
        }
        LuckLabel.alpha = 1;

        //コスト
        if (CostTweenAlpha)
        {
            CostTweenAlpha.ResetToBeginning();
        }
        if (CostTweenAlpha)
        {
            CostTweenAlpha.enabled = false;
        }
        costLabel.alpha = 1;

        //HP
        if (StaminaTweenAlpha)
        {
            StaminaTweenAlpha.ResetToBeginning();
        }
        //攻撃力
        if (AttackTweenAlpha)
        {
            AttackTweenAlpha.ResetToBeginning();
        }

        if (StaminaTweenAlpha)
        {
            StaminaTweenAlpha.enabled = false;
        }
        if (AttackTweenAlpha)
        {
            AttackTweenAlpha.enabled = false;
        }

        // Each parameter block's Init is called after its tweens are stopped.
        missionUnitDetailParam.Init();

        //出陣 LeagueStatus

        //HP
        if (LeagueStaminaTweenAlpha)
        {
            LeagueStaminaTweenAlpha.ResetToBeginning();
        }
        //攻撃力
        if (LeagueAttackTweenAlpha)
        {
            LeagueAttackTweenAlpha.ResetToBeginning();
        }
        //移動力
        if (LeagueSpeedTweenAlpha)
        {
            LeagueSpeedTweenAlpha.ResetToBeginning();
        }

        if (LeagueStaminaTweenAlpha)
        {
            LeagueStaminaTweenAlpha.enabled = false;
        }
        if (LeagueAttackTweenAlpha)
        {
            LeagueAttackTweenAlpha.enabled = false;
        }
        if (LeagueSpeedTweenAlpha)
        {
            LeagueSpeedTweenAlpha.enabled = false;
        }

        leagueUnitDetailParam.Init();
    }

    /// <summary>
    /// TweenAlpha再生
    /// </summary>
    protected void SetStatusTweenAlpha(Net.CharaData _beforeChara, Net.CharaData _afterChara, Unit _unit)
    {
        //LUCK
        LuckLabel.alpha = 1;
        //コスト
        costLabel.alpha = 1;
        //MissionStatus
        missionUnitDetailParam.Init();
        //出陣 LeagueStatus
        leagueUnitDetailParam.Init();

        // Mission flags can be true only outside league mode and league flags only in it, so only
        // the visible block blinks.
        bool isChangeLuck = _beforeChara.luck != _afterChara.luck;
        bool isChangeCost = _unit.GetCostWithAbility(_beforeChara.ability_count) != _unit.GetCostWithAbility(afterChara.ability_count);
        bool isChangeStamina = ed.paramMode != GameConfig.BattleMode.League && UnitBase.GetHpWithPlusAndAbility(_unit, _beforeChara.chara_level, _beforeChara) != UnitBase.GetHpWithPlusAndAbility(_unit, _afterChara.chara_level, _afterChara);
        bool isChangeAttack = ed.paramMode != GameConfig.BattleMode.League && UnitBase.GetAtkWithPlusAndAbility(_unit, _beforeChara.chara_level, _beforeChara) != UnitBase.GetAtkWithPlusAndAbility(_unit, _afterChara.chara_level, _afterChara);
        //出陣 LeagueStatus
        bool isChangeStamina_League = ed.paramMode == GameConfig.BattleMode.League && UnitBase.GetHpWithPlusAndAbility(_unit, _beforeChara.chara_level, _beforeChara) != UnitBase.GetHpWithPlusAndAbility(_unit, _afterChara.chara_level, _afterChara);
        bool isChangeAttack_League = ed.paramMode == GameConfig.BattleMode.League && UnitBase.GetAtkWithPlusAndAbility(_unit, _beforeChara.chara_level, _beforeChara) != UnitBase.GetAtkWithPlusAndAbility(_unit, _afterChara.chara_level, _afterChara);
        bool isChangeSpeed = ed.paramMode == GameConfig.BattleMode.League && UnitBase.GetAgiWithPlusAndAbility(_unit, _beforeChara.chara_level, _beforeChara) != UnitBase.GetAgiWithPlusAndAbility(_unit, _afterChara.chara_level, _afterChara);

        if (LuckTweenAlpha)
        {
            if (isChangeLuck)
            {
                // A changed stat's tween is started and rewound to its first frame; an unchanged
                // stat's tween is disabled.
                LuckTweenAlpha.PlayForward();
                LuckTweenAlpha.ResetToBeginning();
            }
            else
            {
                LuckTweenAlpha.enabled = false;
            }
        }

        if (CostTweenAlpha)
        {
            if (isChangeCost)
            {
                CostTweenAlpha.PlayForward();
                CostTweenAlpha.ResetToBeginning();
            }
            else
            {
                CostTweenAlpha.enabled = false;
            }
        }
        if (StaminaTweenAlpha)
        {
            if (isChangeStamina)
            {
                StaminaTweenAlpha.PlayForward();
                StaminaTweenAlpha.ResetToBeginning();
            }
            else
            {
                StaminaTweenAlpha.enabled = false;
            }
        }
        if (AttackTweenAlpha)
        {
            if (isChangeAttack)
            {
                AttackTweenAlpha.PlayForward();
                AttackTweenAlpha.ResetToBeginning();
            }
            else
            {
                AttackTweenAlpha.enabled = false;
            }
        }
        if (LeagueStaminaTweenAlpha)
        {
            if (isChangeStamina_League)
            {
                LeagueStaminaTweenAlpha.PlayForward();
                LeagueStaminaTweenAlpha.ResetToBeginning();
            }
            else
            {
                LeagueStaminaTweenAlpha.enabled = false;
            }
        }
        if (LeagueAttackTweenAlpha)
        {
            if (isChangeAttack_League)
            {
                LeagueAttackTweenAlpha.PlayForward();
                LeagueAttackTweenAlpha.ResetToBeginning();
            }
            else
            {
                LeagueAttackTweenAlpha.enabled = false;
            }
        }
        if (LeagueSpeedTweenAlpha)
        {
            if (isChangeSpeed)
            {
                LeagueSpeedTweenAlpha.PlayForward();
                LeagueSpeedTweenAlpha.ResetToBeginning();
            }
            else
            {
                LeagueSpeedTweenAlpha.enabled = false;
            }
        }
    }

    /// <summary>
    /// White for an ex-limit count of 0 or less, otherwise the slash or current colour by isSlash.
    /// Null data or a missing label leaves everything unchanged.
    /// </summary>
    public static void ColorChangeCharacStatus_ExLimit(Net.CharaData _charaData, UILabel _valueLabel, bool isSlash = false)
    {
        if (_charaData == null || !_valueLabel)
        {
            return;
        }
        Color drawColor = isSlash ? GameConfig.ExLimitSlashColor : GameConfig.ExLimitNowColor;
        _valueLabel.color = _charaData.exlimit_count <= 0 ? Color.white : drawColor;
    }

    /// <summary>
    /// MissionStatus表示判断
    /// Mission Status showhide
    /// </summary>
    public void ChangeStatusDisplay() 
    {
        // Redraws from the stored beforeChara in the current mode, so a mix preview is recomputed
        // from the shared selection.
        SetCharactorStatus(beforeChara);
    }

    /// <summary>
    /// StatusDisplay押し
    /// </summary>
    public void OnClickChangeStatusDisplay()
    {
        //SE
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        //ゲーム時モード参照変更
        ed.paramMode = ed.paramMode == GameConfig.BattleMode.League ? GameConfig.BattleMode.Normal : GameConfig.BattleMode.League;
        //表示値変更
        ChangeStatusDisplay();

        // The linked panel redraws too, because both read the mode from ExternalData.
        if(linkageUnitDetailObject != null)
        {
            linkageUnitDetailObject.ChangeStatusDisplay();
        }
    }

    public void OnClickMissionStatusButton()
    {
        // Passes both records so the status screen can compare them.
        SingleObject<UIManager>.instance.OnClickMissionStatusButton(new Net.CharaData[] { beforeChara, afterChara });
    }
    public void OnClickLeagueStatusButton()
    {
        SingleObject<UIManager>.instance.OnClickLeagueStatusButton(new Net.CharaData[] { beforeChara, afterChara });
    }

    public void OnClickCreateCharatypePopUp()
    {
        // The popup parent is cleared and shown on every click, but a popup is built only when
        // none is marked open.
        NGUITools.DestroyChildren(createCharaTypePopUp);
        createCharaTypePopUp.gameObject.SetActive(true);
        if (!isOpenCharaTypePopUp)
        {
            // loopCnt counts non-zero types, and offsetObjectNumber counts those past index 0. For
            // example, types {3,0,5,7} give 3 and 2, which lifts the popup by 2 × 0.065.
            int offsetObjectNumber = 0;
            int loopCnt = 0;
            for (int i = 0; i < unitData.charaTypes.Length; i++)
            {
                if (unitData.charaTypes[i] == 0)
                {
                    continue;
                }
                loopCnt++;
                if (i == 0)
                {
                    continue;
                }
                offsetObjectNumber++;
            }

            // With no types, no popup is built and the flag stays false.
            if (loopCnt == 0)
            {
                return;
            }

            float interval = 0.065f;
            Vector3 generatePos = new Vector3(createCharaTypePopUp.position.x, createCharaTypePopUp.position.y + interval * offsetObjectNumber, createCharaTypePopUp.position.z);
            NGUITools.DestroyChildren(createCharaTypePopUp);
            GameObject popUp = Instantiate(charaTypePopUpPrefab, generatePos, Quaternion.identity) as GameObject;
            popUp.transform.parent = createCharaTypePopUp.transform;
            popUp.transform.localScale = Vector3.one;
            // The same interval is passed to the popup so its spacing matches the offset.
            popUp.GetComponent<CharaTypePopUp>().UnitDataSet(unitData, interval);
            popUp.layer = 12; //UI

            isOpenCharaTypePopUp = true;
        }
    }

    /// <summary>
    /// CharatypeImage押し
    /// </summary>
    public void NotOnClickActiveState_CharatypePopUp()
    {
        // Hides the popup and lets the next click build a new one.
        createCharaTypePopUp.gameObject.SetActive(false);
        isOpenCharaTypePopUp = false;
    }
}
