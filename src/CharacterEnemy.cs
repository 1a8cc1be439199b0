/*
 * Runs a non-player battle unit from a scripted AI pattern, or from the base class behaviour in
 * PvP mode. The wave and turn hooks (WaveTurn, TurnUpdate, AIPreRefresh, AIRefresh,
 * AIRefreshImmediate) use attackTurn as a countdown and cache the turn type and action from the
 * pattern controller. Once the countdown reaches zero, GetAIActionInfo turns the chosen action
 * into an ActionInfo with a target deck and aim points. UpdateTurnLabel writes the next countdown
 * text into turnAddLabel, and BattleUpdate animates it into turnLabel each frame while keeping the
 * HP bar placed and filled. SetLabelCreateCall has to run before any mount, blind, update or label
 * method, because those use both labels without a null check.
 */
using UnityEngine;
using System.Collections.Generic;
using AIPattern;

public class CharacterEnemy : CharacterUnit
{
    /// <summary>
    /// Turns left before this unit acts. IsAITurn is true at zero, and GetAIActionInfo returns null
    /// while it is positive. In PvP it is seeded from _playerNumber or gm.unitPvPLength instead of
    /// the pattern.
    /// </summary>
    int attackTurn = 0;
    /// <summary>
    /// Countdown that the label shows. Outside PvP it is attackTurn plus the remaining Bind turns;
    /// in PvP it is plain attackTurn. BattleUpdate tints the label red while it is 1 or less.
    /// </summary>
    int attackViewTurn = 0;

    HpBar hpBar = null;
    /// <summary>
    /// HP value last pushed to the bar, so progress is only recomputed after hp actually changes.
    /// </summary>
    int lastHP = 0;
    
    /// <summary>
    /// Turns elapsed, counted up by TurnUpdate outside PvP and exposed to the pattern through
    /// _Turn. When it and attackTurn are both zero, the label shows only its prefix.
    /// </summary>
    int currentTurn = 0;

    UILabel turnLabel = null;
    UILabel turnAddLabel = null;
    /// <summary>
    /// Label transition timer. CheckLabel sets it to 1 and BattleUpdate lowers it at twice the
    /// frame time, so a swap lasts about half a second. IsActionWait reports true while it is above
    /// zero.
    /// </summary>
    float turnAddT = 0f;
    /// <summary>
    /// Holds the transition back. CheckLabel clears it when it arms the timer, and StartAddAction
    /// sets it, so the animation only plays after a start call.
    /// </summary>
    bool turnAddStart = false;
    
    AIPattern.AIPatternController aiController = null;
    
    /// <summary>
    /// Skill ids taken from the pattern list by SetAIList. SetUnitData builds aiSkills and
    /// aiSkillTexts from them in the same order, so one index (useSkillIndex) addresses all three
    /// lists.
    /// </summary>
    List<uint> aiSkillIds = null;
    List<Skill> aiSkills = null;
    List<string> aiSkillTexts = null;

    /// <summary>
    /// Position in aiSkillIds of the skill last chosen by GetAIActionInfo. Outside PvP, skillText
    /// and secretText read the text at this index.
    /// </summary>
    int useSkillIndex = 0;

    /// <summary>
    /// Both come from the wave data in WaveSetUp. rangeType becomes the numeric range that
    /// GetAIActionInfo passes on to point selection.
    /// </summary>
    AIType.Type defaultAI;
    AIRange.Type rangeType;

    /// <summary>
    /// Both are refreshed from the pattern controller at each AI step. aiTurnType chooses the label
    /// prefix. An aiActionType of Stop freezes the countdown in TurnUpdate and disables the labels.
    /// </summary>
    AITurnType.Type aiTurnType;
    AIAction.Type aiActionType;

    /// <summary>
    /// Set by UpdateTurnLabel for the opening state, when no turns have elapsed and the countdown
    /// is zero. In that state the label shows only the prefix, and BattleUpdate keeps the text
    /// instead of clearing it.
    /// </summary>
    bool forceView = false;
    bool isResurrected = false;

    private static ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    /// <summary>
    /// Stays null until SetAllCurrentDeck is called; the AI reads it through _AllCurrentDeck.
    /// </summary>
    IEnumerable<CharacterUnit> _allCurrentDeck;
    public IEnumerable<CharacterUnit> allCurrentDeck { get { return _allCurrentDeck; } }
    public void SetAllCurrentDeck(IEnumerable<CharacterUnit> deck) { _allCurrentDeck = deck; }

    public override bool isAttacker { get { return true; } }
    public override bool isDefender { get { return false; } }

    public override bool isEnemy { get { return true; } }
    public override bool isPlayer { get { return false; } }
    public override bool isPlayerControl { get { return false; } }

    /// <summary>
    /// Outside PvP the text comes from the AI skill list at useSkillIndex instead of the base
    /// class.
    /// </summary>
    public override string skillText
    {
        get
        {
            if (battleMode == GameConfig.BattleMode.PvP) return base.skillText;
            return aiSkillTexts[useSkillIndex];
        }
    }

    /// <summary>
    /// Outside PvP this returns the same AI skill text as skillText, since a secret is only an AI
    /// skill whose id matches the unit's sSkillId.
    /// </summary>
    public override string secretText
    {
        get
        {
            if (battleMode == GameConfig.BattleMode.PvP) return base.secretText;
            return aiSkillTexts[useSkillIndex];
        }
    }

    /// <summary>
    /// Outside PvP this always returns the normal-attack parameters, whichever skill was chosen.
    /// </summary>
    public override AttackParamInfo paramInfo
    {
        get
        {
            if (battleMode == GameConfig.BattleMode.PvP) return base.paramInfo;
            return _attackInfo;
        }
    }

	#region set-up
	/// <summary>
	/// Both labels start empty and resize freely. turnLabel shows the current countdown, and
	/// turnAddLabel holds the incoming text during a transition.
	/// </summary>
	public void SetLabelCreateCall(System.Func<UILabel> labelCreate)
    {
        turnLabel = labelCreate();
        turnLabel.text = string.Empty;
        turnLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        turnAddLabel = labelCreate();
        turnAddLabel.text = string.Empty;
        turnAddLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
    }
    
    /// <summary>
    /// Snapshots hp so the first fill matches it; for example, hp 300 of maxHp 400 starts the bar
    /// at 0.75. In PvP the gauge is hidden but the bar object is still created.
    /// </summary>
    public override void SetHpBar(System.Func<HpBar> hpBarCall, int alert)
    {
        this.lastHP = hp;

        hpBar = hpBarCall();
        hpBar.SetProgress((float)lastHP / maxHp);
        hpBar.SetAttributeName(attribute);
        hpBar.SetProgressColor(GameBattle.GameUtility.cOrange);
        if (battleMode == GameConfig.BattleMode.PvP) hpBar.SetActiveGauge(false);
        attrCtrl.Set(hpBar);
    }
    #endregion

    #region attack-turn
    /// <summary>
    /// Without a controller this is always false. Outside PvP every attack type counts as usable,
    /// and the two methods below do nothing, so enemies never spend or gather chakra there.
    /// </summary>
    public override bool isUseChakra(UseAttackType uat)
    {
        if(!controller) return false;
        if(battleMode != GameConfig.BattleMode.PvP) return true;
        return base.isUseChakra(uat);
    }

    public override bool ChakraConsumption(AttackParamInfo paramInfo, bool isCounterMode)
    {
        if (battleMode != GameConfig.BattleMode.PvP) return false;
        return base.ChakraConsumption(paramInfo, isCounterMode);
    }

    public override void PileUpChakra()
    {
        if (battleMode != GameConfig.BattleMode.PvP) return;
        base.PileUpChakra();
    }

    /// <summary>
    /// Flags accumulate with bitwise OR and are never cleared here; _ReactiveType exposes the
    /// combined mask.
    /// </summary>
    public override void AddReactiveType(AIReactiveType.Flag flag)
    {
        reactiveType |= (int)flag;
    }
    #endregion

    #region controller
    /// <summary>
    /// The HP bar is optional, but both labels must already exist.
    /// </summary>
    public override void MountController()
    {
        base.MountController();
        if (hpBar) hpBar.cachedGameObject.SetActive(true);
        turnLabel.cachedGameObject.SetActive(true);
        turnAddLabel.cachedGameObject.SetActive(true);
    }

    public override void UnMountController()
    {
        base.UnMountController();
        if (hpBar) hpBar.cachedGameObject.SetActive(false);
        turnLabel.cachedGameObject.SetActive(false);
        turnAddLabel.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys the created UI objects, checking each one first.
    /// </summary>
    public override void RemoveSpriteController()
    {
        base.RemoveSpriteController();
        if (hpBar) Destroy(hpBar.cachedGameObject);
        if (turnLabel) Destroy(turnLabel.cachedGameObject);
        if (turnAddLabel) Destroy(turnAddLabel.cachedGameObject);
    }
	#endregion

	#region update
	/// <summary>
	/// Every frame the HP bar and turn label are anchored to the shadow position plus fixed
	/// offsets, and turnAddLabel copies the turn label's local position. Then the label transition
	/// runs, and the HP fill is refreshed if hp changed.
	/// </summary>
	public override void BattleUpdate()
    {
        base.BattleUpdate();

        Vector3 pos = shadow.cachedTransform.position;

        if (hpBar)
        {
            hpBar.cachedTransform.position = pos;
            hpBar.cachedTransform.localPosition += GameBattle.GameUtility.cHpBarViewOffset;
        }
        
        turnLabel.cachedTransform.position = pos;
        turnLabel.cachedTransform.localPosition += GameBattle.GameUtility.cTurnLabelViewOffset;

        turnAddLabel.cachedTransform.localPosition = turnLabel.cachedTransform.localPosition;

        // Runs only after CheckLabel has armed the timer and StartAddAction has released it.
        if (0f < turnAddT && turnAddStart)
        {
            // Pulsing warning: both labels blend from white to red by EaseCircle of oneLoop * 2
            // while the countdown is 1 or less.
            if (attackViewTurn <= 1) {
                Color col = Color.Lerp(Color.white, Color.red, GameBattle.GameUtility.EaseCircle(CharacterUnit.oneLoop * 2f));
                turnLabel.color = col;
                turnAddLabel.color = col;
            }
            // turnAddT falls from 1 to 0, so t rises from 0 to 1. At t = 0.5 the fade-out ease
            // gets input 0.6 and the fade-in ease gets input 0.625.
            turnAddT = Mathf.Max(turnAddT - Time.deltaTime * 2f, 0f);
            float t = 1f - turnAddT;
            // fadeOutEase starts rising at t = 0.1 and reaches 1 near t = 0.77. fadeInEase, being
            // one minus an ease, falls from 1 to 0 by t = 0.8.
            float fadeOutEase = GameBattle.GameUtility.EaseInCubic(Mathf.Clamp01(t * 1.5f - 0.15f));
            float fadeInEase = 1f - GameBattle.GameUtility.EaseOutCubic(Mathf.Clamp01(t * 1.25f));

            // At zero countdown (except the opening state), turnLabel fades out while growing from
            // 1x to 4x, and the new text fades in while shrinking from 3x to nothing. When the
            // timer ends, both texts are cleared and nothing is shown.
            if (attackViewTurn == 0 && !forceView)
            {
                turnLabel.alpha = fadeInEase;
                turnAddLabel.alpha = 1f - fadeInEase;
                turnAddLabel.cachedTransform.localScale = Vector3.one * (3f - fadeOutEase * 3f);
                if (turnAddT <= 0f) {
                    turnLabel.text = turnAddLabel.text = string.Empty;
                    turnLabel.cachedTransform.localScale = Vector3.one;
                } else {
                    turnLabel.cachedTransform.localScale = Vector3.one * (4f - fadeInEase * 3f);
                }
            }
            else
            {
                // Otherwise the new text shrinks from 3x to 1x as its alpha rises, while the old
                // one fades and grows. When the timer ends, the new text moves into turnLabel at
                // full alpha and normal scale, and turnAddLabel is hidden.
                turnLabel.alpha = fadeInEase;
                turnAddLabel.alpha = fadeOutEase;
                turnAddLabel.cachedTransform.localScale = Vector3.one * (3f - fadeOutEase * 2f);
                if (turnAddT <= 0f) {
                    turnLabel.text = turnAddLabel.text;
                    turnLabel.alpha = 1f;
                    turnAddLabel.alpha = 0f;
                    turnLabel.cachedTransform.localScale = Vector3.one;
                } else {
                    turnLabel.cachedTransform.localScale = Vector3.one * (4f - fadeInEase * 3f);
                }
            }
        }
        else if (attackViewTurn <= 1) turnLabel.color = Color.Lerp(Color.white, Color.red, GameBattle.GameUtility.EaseCircle(CharacterUnit.oneLoop * 2f));

        if (lastHP != hp)
        {
            lastHP = hp;
            if (hpBar) hpBar.SetProgress((float)lastHP / maxHp);
        }
    }

    /// <summary>
    /// BlindEnd restores the HP bar always, but the labels only for a living unit.
    /// </summary>
    public override void BlindBegin()
    {
        base.BlindBegin();
        if (hpBar) hpBar.cachedGameObject.SetActive(false);
        turnAddLabel.cachedGameObject.SetActive(false);
        turnLabel.cachedGameObject.SetActive(false);
    }

    public override void BlindEnd()
    {
        base.BlindEnd();
        if (hpBar) hpBar.cachedGameObject.SetActive(true);
        if (!isAlive) return;
        turnAddLabel.cachedGameObject.SetActive(true);
        turnLabel.cachedGameObject.SetActive(true);
    }

    /// <summary>
    /// Only bosses get a plate. An existing sprite is reused, and its visibility follows the
    /// controller's active state.
    /// </summary>
    public override void SetPlateSprite(System.Func<TextureString> spriteCreate)
    {
        if (!isBoss) return;
        if (!hudSprite) hudSprite = spriteCreate();
        hudSprite.fileName = "06_Icon_Boss";
        hudSprite.SetTexture(ResourceManager.ShaderFormat.RGBA);
        hudSprite.pivot = UIWidget.Pivot.Bottom;
        hudSprite.cachedGameObject.SetActive(controller.isActive);
    }
	#endregion

	#region unit-data
	/// <summary>
	/// In PvP, arena parameters are read as percentages (arenaAtk 120 gives atkRate 1.2) and the
	/// base setup is used. Otherwise the default attack is registered, then one parameter entry,
	/// skill and text per AI skill id, and the action order is built from the unit and those
	/// skills.
	/// </summary>
	public override void SetUnitData(Net.CharaData unitData, RTPvPChamp.ClientRuleData[] rules, bool isSupport)
    {
        if (battleMode == GameConfig.BattleMode.PvP)
        {
            status.atkRate = ed.PvPParamData.arenaAtk * 0.01f;
            status.defRate = ed.PvPParamData.arenaDef * 0.01f;
            base.SetUnitData(unitData, rules, isSupport);
            return;
        }

        this.unitData = unitData;

        DefaultAttackPreset();
        
        aiSkills = new List<Skill>();
        aiSkillTexts = new List<string>();

        // aiSkillIds must already be filled by SetAIList; iterating a null list throws.
        foreach (uint id in aiSkillIds)
        {
            Skill s = ed.GetSkill(id);
            AddSkillParamInfo(s, UseAttackType.Skill);
            aiSkills.Add(s);
            aiSkillTexts.Add(ed.GetLanguageData(s.langNameID));
        }

        _order = GameBattle.GameUtility.OrderCreate(info.unit, aiSkills.ToArray());
    }
    
    /// <summary>
    /// While dead, the HP fill keeps tracking hp and the labels are hidden at once. The bar itself
    /// is hidden only after its progress animation has finished.
    /// </summary>
    public override void DeadUpdate()
    {
        base.DeadUpdate();

        if (lastHP != hp)
        {
            lastHP = hp;
            if (hpBar) hpBar.SetProgress((float)lastHP / maxHp);
        }

        if (turnLabel.cachedGameObject.activeInHierarchy) turnLabel.cachedGameObject.SetActive(false);
        if (turnAddLabel.cachedGameObject.activeInHierarchy) turnAddLabel.cachedGameObject.SetActive(false);

        if (hpBar && hpBar.cachedGameObject.activeInHierarchy && !hpBar.isUpdateProgress()) hpBar.cachedGameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Builds the ActionInfo for non-attack actions from the pattern controller's slot getters.
    /// Escape also marks the HP bar as escaping. Stop and unlisted actions yield null, which means
    /// no action.
    /// </summary>
    ActionManager.ActionInfo GetOtherActionInfo(AIAction.Type at)
    {
        switch (at)
        {
            case AIAction.Type.Escape:
                hpBar.escape = true;
                return new GameBattle.EscapeInfo();
            case AIAction.Type.Change:
                return new GameBattle.ChangeInfo(aiController.GetCharacterId0(), aiController.GetLevel0());
            case AIAction.Type.Resurrect:
                return new GameBattle.ResurrectInfo(aiController.GetCharacterId0());
            case AIAction.Type.Create:
                return new GameBattle.CreateInfo(aiController.GetCharacterId0(), aiController.GetLevel0(), aiController.GetMax0(),
                    aiController.GetCharacterId1(), aiController.GetLevel1(), aiController.GetMax1(),
                    aiController.GetCharacterId2(), aiController.GetLevel2(), aiController.GetMax2());
            case AIAction.Type.Split:
                return new GameBattle.SplitInfo(aiController.GetCharacterId0(), aiController.GetLevel0(),
                    aiController.GetCharacterId1(), aiController.GetLevel1(), aiController.GetMax1(),
                    aiController.GetCharacterId2(), aiController.GetLevel2(), aiController.GetMax2());
            case AIAction.Type.Buff:
                return new GameBattle.BuffInfo(aiController.GetCharacterId0(), aiController.GetCharacterId1(), aiController.GetCharacterId2(),
                    aiController.GetBuffAtkUpValue(), aiController.GetBuffAtkUpTurn(),
                    aiController.GetBuffProtectValue(), aiController.GetBuffProtectTurn(),
                    aiController.GetBuffBarrierValue(), aiController.GetBuffBarrierTurn());
            case AIAction.Type.Stop:
                return null;
            default:
                return null;
        }
    }

    /// <summary>
    /// No action while counting down or bound. CurrentReset runs before anything else. Outside PvP,
    /// the pattern's action becomes an ActionInfo, skills fall back to a normal attack when
    /// unusable, and the aim is then chosen by AI type.
    /// </summary>
    public override ActionManager.ActionInfo GetAIActionInfo()
    {
        if (0 < attackTurn || buff.isBind()) return null;

        buff.CurrentReset();

        if (battleMode == GameConfig.BattleMode.PvP)
        {
            // Bind is checked again after chakra is piled up, and the turn is skipped if it is now
            // active.
            PileUpChakra();
            if (buff.isBind()) return null;
            return base.GetAIActionInfo();
        }

        AIType.Type type = aiController.GetAIType();
        AIAction.Type at = aiController.GetAction();

        GameBattle.AttackInfo info;
        CharacterUnit.AttackParamInfo pInfo;

        switch (at)
        {
            case AIAction.Type.Escape:
            case AIAction.Type.Change:
            case AIAction.Type.Resurrect:
            case AIAction.Type.Create:
            case AIAction.Type.Split:
            case AIAction.Type.Buff:
            case AIAction.Type.Stop:
                // These actions return early, without any target or position selection.
                return GetOtherActionInfo(at);
            case AIAction.Type.Skill:
                // Under SkillBind, boss parts skip the turn. Other units fall back to a normal
                // attack, and their targeting is forced to the nearest-unit rule.
                if (buff.GetBuff(BattleCompute.BuffType.SkillBind).isActive)
                {
                    if (isBossParts) return null;
                    type = AIType.Type.Target;
                    atkType = UseAttackType.Attack;
                    info = new GameBattle.AttackInfo();
                    pInfo = _attackInfo;
                    controller.SetExIndex(0, false);
                    break;
                }

                // A skill id missing from aiSkillIds (index -1) and a skill with id 0 both fall
                // back to a normal attack with ex index 0.
                useSkillIndex = aiSkillIds.IndexOf(aiController.GetActionSkillId());
                if(useSkillIndex == -1)
                {
                    atkType = UseAttackType.Attack;
                    info = new GameBattle.AttackInfo();
                    pInfo = _attackInfo;
                    controller.SetExIndex(0, false);
                    break;
                }
                if (aiSkills[useSkillIndex].id == 0) {
                    atkType = UseAttackType.Attack;
                    info = new GameBattle.AttackInfo();
                    pInfo = _attackInfo;
                    controller.SetExIndex(0, false);
                    break;
                }
                uint sid = aiSkills[useSkillIndex].id;
                uint sSid = this.info.unit.sSkillId;
                // The skill counts as a secret only when the unit has a nonzero sSkillId equal to
                // it. A secret gets SecretInfo and the secret voice; any other skill gets
                // SkillInfo and no voice.
                bool isSecret = sSid != 0 && sSid == sid;

                atkType = isSecret ? UseAttackType.Secret : UseAttackType.Skill;
                changeAtkType = true;
                info = isSecret ? (GameBattle.AttackInfo)new GameBattle.SecretInfo() : new GameBattle.SkillInfo();
                if (isSecret) controller.SetVoice(new[] { this.info.unit.sSkillVoice }); else controller.SetVoice(new string[0]);
                pInfo = _skillsInfo[useSkillIndex];
                controller.SetExIndex(useSkillIndex, pInfo.compute.isExCounter());
                break;
            case AIAction.Type.Attack:
            default:
                atkType = UseAttackType.Attack;
                info = new GameBattle.AttackInfo();
                pInfo = _attackInfo;
                controller.SetExIndex(0, false);
                break;
        }

        // These steps are shared by attacks and skills: search rotation from the circle angle, and
        // the target deck chosen by target type.
        info.searchRot = pInfo.circle.circleAngle;
        info.targetDeck = select(this, pInfo.targetType);
        info.paramInfo = pInfo;

        // Near, Center and Far map to 0, 0.5 and 1; any other value maps to -1. The result is
        // passed unchanged to GetAutoRangeRandomPoint through GetAreaPointTarget.
        float range;
        switch (rangeType)
        {
            case AIRange.Type.Near:
                range = 0f;
                break;
            case AIRange.Type.Center:
                range = 0.5f;
                break;
            case AIRange.Type.Far:
                range = 1f;
                break;
            default:
                range = -1f;
                break;
        }
        Vector2 worldPos;
        // Most AI types pick one unit and then derive a point from it. Current uses this unit's
        // own position. Floor converts the pattern's attack point and shifts it by halfScreen.
        // Unlisted types use the nearest unit, like Target.
        switch (type)
        {
            case AIType.Type.Target:
                var target = GameBattle.GameUtility.GetNearTarget<CharacterUnit>(mapPosition, info.targetDeck, this);
                worldPos = GetAreaPointTarget(target, pInfo, range, info.targetDeck);
                break;
            case AIType.Type.Current:
                worldPos = mapPosition;
                break;
            case AIType.Type.Floor:
                worldPos = Map.ToPosition(aiController.GetAttackPoint()) - GameManager.halfScreen;
                break;
            case AIType.Type.FarTarget:
                var farTarget = GameBattle.GameUtility.GetFarTarget<CharacterUnit>(mapPosition, info.targetDeck, this);
                worldPos = GetAreaPointTarget(farTarget, pInfo, range, info.targetDeck);
                break;
            case AIType.Type.LowHP:
                var lowHPTarget = GameBattle.GameUtility.GetLowHPTarget<CharacterUnit>(mapPosition, info.targetDeck);
                worldPos = GetAreaPointTarget(lowHPTarget, pInfo, range, info.targetDeck);
                break;
            case AIType.Type.LowMaxHP:
                var lowMaxHPTarget = GameBattle.GameUtility.GetLowMaxHPTarget<CharacterUnit>(mapPosition, info.targetDeck);
                worldPos = GetAreaPointTarget(lowMaxHPTarget, pInfo, range, info.targetDeck);
                break;
            case AIType.Type.Attr1:
            case AIType.Type.Attr2:
            case AIType.Type.Attr3:
            case AIType.Type.Attr4:
            case AIType.Type.Attr5:
                var attrNearTarget = GameBattle.GameUtility.GetAttrNearTarget<CharacterUnit>(mapPosition, type, info.targetDeck, this);
                worldPos = GetAreaPointTarget(attrNearTarget, pInfo, range, info.targetDeck);
                break;
            case AIType.Type.MinRange:
            case AIType.Type.MaxRange:
                var circleTarget = GameBattle.GameUtility.GetCircleTarget<CharacterUnit>(type == AIType.Type.MinRange, info.targetDeck, this);
                worldPos = GetAreaPointTarget(circleTarget, pInfo, range, info.targetDeck);
                break;
            default:
                var nextTarget = GameBattle.GameUtility.GetNearTarget<CharacterUnit>(mapPosition, info.targetDeck, this);
                worldPos = GetAreaPointTarget(nextTarget, pInfo, range, info.targetDeck);
                break;
        }

        // Boss parts keep their own position as the move destination, while other units get one
        // from moveAreaCall. The search point is the aim point plus the circle offset.
        info.selectPos = isBossParts ? mapPosition : moveAreaCall(this, worldPos);
        info.searchPos = worldPos + pInfo.circle.OffsetToVector2();
        return info;
    }

    /// <summary>
    /// With no target, this unit's own position is returned. Single-target attacks get a random
    /// point around the target. Area attacks try GradeSearchPoint over the whole deck first and
    /// fall back to the random point if it finds nothing.
    /// </summary>
    Vector2 GetAreaPointTarget(CharacterUnit target, AttackParamInfo pInfo, float range, IEnumerable<CharacterUnit> targets)
    {
        if (target)
        {
            if (pInfo.isSingle)
            {
                return GameBattle.GameUtility.GetAutoRangeRandomPoint(pInfo.circle, target.mapPosition, range);
            }
            else
            {
                Vector2? point = GameBattle.GameUtility.GradeSearchPoint(pInfo.circle, target, targets);
                if (!point.HasValue) return GameBattle.GameUtility.GetAutoRangeRandomPoint(pInfo.circle, target.mapPosition, range);
                return point.Value;
            }
        }
        else
        {
            return mapPosition;
        }
    }

	#region AI
	public override int _Turn { get { return currentTurn; } }
    
    public override AIType.Type _DefaultAI { get { return defaultAI; } }
    
    /// <summary>
    /// Enemies never report a skill seal to the AI.
    /// </summary>
    public override bool _IsSkillSeal { get { return false; } }
    public override int _ReactiveType { get { return reactiveType; } }
    public override IEnumerable<CharacterUnit> _AllCurrentDeck { get { return allCurrentDeck; } }

    protected override int _AtkTurn
    {
        get { return attackTurn; }
        set { attackTurn = value; }
    }

    /// <summary>
    /// Only the skill ids are kept. Outside PvP this must run before SetUnitData.
    /// </summary>
    protected override void SetAIList(AIPatternList list)
    {
        aiSkillIds = list.FindSkillIds();
    }

    protected override void SetAITurn(int turn)
    {
        currentTurn = turn;
    }

    public override bool IsAITurn()
    {
        return attackTurn == 0;
    }
    
    public override bool IsResurrected()
    {
        return isResurrected;
    }

    /// <summary>
    /// True while a label transition is running, so callers can wait for the countdown animation to
    /// finish.
    /// </summary>
    public override bool IsActionWait()
    {
        return 0f < turnAddT;
    }

    public override void StartAddAction()
    {
        turnAddStart = true;
    }

    /// <summary>
    /// In PvP, the first countdown is the player number, which staggers units. Otherwise the
    /// pattern is bound from info.pattern, its sub-state and state are advanced, and the first-turn
    /// countdown and cached values are loaded. Later AI methods rely on aiController being set
    /// here.
    /// </summary>
    public override void WaveTurn()
    {
        if (battleMode == GameConfig.BattleMode.PvP)
        {
            attackTurn = _playerNumber;
            UpdatePvPTurnLabel();
            StartAddAction();
            return;
        }

        aiController = info.pattern;

        aiController.UpdateSubState();
        aiController.UpdateState();

        attackTurn = aiController.GetFirstTurn();
        aiTurnType = aiController.GetAITurnType();
        aiActionType = aiController.GetAction();

        if (aiController.IsCurrentState()) aiController.OnFinishAction();

        UpdateTurnLabel();
        StartAddAction();
    }

    public override void TurnUpdate()
    {
        if (battleMode == GameConfig.BattleMode.PvP)
        {
            if (0 < attackTurn) attackTurn--;
            base.TurnUpdate();
            UpdatePvPTurnLabel();
            return;
        }

        // The countdown holds while bound or while the action is Stop. currentTurn still advances
        // every turn.
        if (!buff.isBind() && 0 < attackTurn && aiActionType != AIAction.Type.Stop) --attackTurn;
        base.TurnUpdate();
        ++currentTurn;
        UpdateTurnLabel();
    }

    /// <summary>
    /// Only the sub-state and cached values are refreshed; the countdown is left unchanged.
    /// </summary>
    public override void AIPreRefresh()
    {
        if (battleMode == GameConfig.BattleMode.PvP)
        {
            UpdatePvPTurnLabel();
            return;
        }
     
        aiController.UpdateSubState();

        aiTurnType = aiController.GetAITurnType();
        aiActionType = aiController.GetAction();

        UpdateTurnLabel();
    }

    /// <summary>
    /// In PvP a finished countdown restarts at unitPvPLength. Otherwise AIRefreshImmediate runs
    /// first. Only if it did not start a new countdown is UpdateSubState called, and a true result
    /// reloads the countdown from the pattern.
    /// </summary>
    public override void AIRefresh()
    {
        if (battleMode == GameConfig.BattleMode.PvP)
        {
            if (attackTurn == 0) attackTurn = gm.unitPvPLength;
            UpdatePvPTurnLabel();
            StartAddAction();
            return;
        }
        
        if (!AIRefreshImmediate() && aiController.UpdateSubState())
        {
            attackTurn = aiController.GetTurn();
            
            aiTurnType = aiController.GetAITurnType();
            aiActionType = aiController.GetAction();
        }

        UpdateTurnLabel();
        StartAddAction();
    }

    /// <summary>
    /// Acts only when the countdown is zero and the unit is not bound. It counts a skill use,
    /// finishes the current state, advances to the next state and loads its turn count. It returns
    /// true only when that count is nonzero.
    /// </summary>
    public override bool AIRefreshImmediate()
    {
        if(battleMode == GameConfig.BattleMode.PvP) return base.AIRefreshImmediate();
        if (attackTurn != 0 || buff.isBind()) return false;
        
        if (aiController.GetAction() == AIAction.Type.Skill) aiController.IncrementSkillCount();
        if(aiController.IsCurrentState()) aiController.OnFinishAction();
        aiController.UpdateState();

        attackTurn = aiController.GetTurn();
        
        aiTurnType = aiController.GetAITurnType();
        aiActionType = aiController.GetAction();

        return attackTurn != 0;
    }

    /// <summary>
    /// Restores after an interruption: wave settings are reapplied, the HP bar is resynced and
    /// shown, and cached values are refreshed when a pattern is already bound.
    /// </summary>
    protected override void InterruptionSetUp()
    {
        base.InterruptionSetUp();
        WaveSetUp(wave.info);

        if (hpBar)
        {
            lastHP = hp;
            hpBar.SetProgress((float)lastHP / maxHp);
            if (!hpBar.cachedGameObject.activeSelf) hpBar.cachedGameObject.SetActive(true);
        }

        if (aiController != null)
        {
            aiTurnType = aiController.GetAITurnType();
            aiActionType = aiController.GetAction();
        }
        UpdateTurnLabel();
        StartAddAction();
    }
	#endregion

	/// <summary>
	/// The wave's integer codes are cast directly to the enum types.
	/// </summary>
	public void WaveSetUp(WaveInfo waveInfo)
    {
        bossId = waveInfo.bossId;
        bossParts = (BossBase.Parts)waveInfo.bossParts;
        defaultAI = (AIPattern.AIType.Type)waveInfo.aiType;
        rangeType = (AIPattern.AIRange.Type)waveInfo.rangeType;
        wave.info = waveInfo.Clone();
    }

    /// <summary>
    /// Bind turns extend the displayed countdown; for example, attackTurn 2 with 1 Bind turn shows
    /// 3. The prefix comes from aiTurnType followed by a line break, and Normal or unlisted types
    /// have no prefix.
    /// </summary>
    void UpdateTurnLabel()
    {
        attackViewTurn = attackTurn + buff.GetBuff(BattleCompute.BuffType.Bind).getTurn;

        string prefix;
        switch (aiTurnType)
        {
            case AITurnType.Type.Normal:
                prefix = string.Empty;
                break;
            case AITurnType.Type.Danger:
                prefix = (string)GameBattle.GameUtility.AIName1 + "\n";
                break;
            case AITurnType.Type.Heal:
                prefix = (string)GameBattle.GameUtility.AIName2 + "\n";
                break;
            case AITurnType.Type.Buff:
                prefix = (string)GameBattle.GameUtility.AIName3 + "\n";
                break;
            case AITurnType.Type.Debuff:
                prefix = (string)GameBattle.GameUtility.AIName4 + "\n";
                break;
            case AITurnType.Type.Escape:
                prefix = (string)GameBattle.GameUtility.AIName5 + "\n";
                break;
            case AITurnType.Type.Change:
                prefix = (string)GameBattle.GameUtility.AIName6 + "\n";
                break;
            case AITurnType.Type.Ressurect:
                prefix = (string)GameBattle.GameUtility.AIName7 + "\n";
                break;
            case AITurnType.Type.Summon:
                prefix = (string)GameBattle.GameUtility.AIName8 + "\n";
                break;
            case AITurnType.Type.Divide:
                prefix = (string)GameBattle.GameUtility.AIName9 + "\n";
                break;
            case AITurnType.Type.Continue:
                prefix = (string)GameBattle.GameUtility.AIName10 + "\n";
                break;
            case AITurnType.Type.First:
                prefix = (string)GameBattle.GameUtility.AIName11 + "\n";
                break;
            case AITurnType.Type.Secret:
                prefix = (string)GameBattle.GameUtility.AIName12 + "\n";
                break;
            default:
                prefix = string.Empty;
                break;
        }

        turnLabel.enabled = turnAddLabel.enabled = aiActionType != AIAction.Type.Stop;

        // When forceView is set, the label shows only the prefix, with no number.
        forceView = currentTurn == 0 && attackTurn == 0;

        if (forceView) turnAddLabel.text = prefix;
        else turnAddLabel.text = prefix + attackViewTurn;

        CheckLabel();
    }

    void UpdatePvPTurnLabel()
    {
        attackViewTurn = attackTurn;
        turnAddLabel.text = attackViewTurn.ToString();
        CheckLabel();
    }

    /// <summary>
    /// A transition is armed only when the text has changed, and a running one is not restarted. If
    /// the text changes mid-swap, the running transition finishes with the newest text.
    /// </summary>
    void CheckLabel()
    {
        if (turnLabel.text != turnAddLabel.text)
        {
            turnLabel.color = Color.white;
            turnAddLabel.color = GameBattle.GameUtility.cClearWhite;

            if (turnAddT <= 0f)
            {
                turnAddT = 1f;
                turnAddStart = false;
            }
        }
    }

    /// <summary>
    /// Takes over the parent's mount state, hp, wave slot, drops and buff status, then sends the
    /// parent into escape.
    /// </summary>
    public void Change(CharacterEnemy parent)
    {
        isMounted = parent.isMounted;

        hp = parent.hp;

        wIndex = parent.wIndex;
        enemyType = parent.enemyType;
        // With both radii zero, the offset is zero and the halfScreen shift cancels out, so the
        // unit lands exactly on the parent's position.
        mapPosition = GetRandomMapPosition(parent.mapPosition, 0f, 0f);
        enterPosition = parent.enterPosition;
        dir = parent.dir;

        bossId = parent.bossId;
        bossParts = parent.bossParts;

        dropCoin = parent.dropCoin;
        isDropCard = parent.isDropCard;
        dropGemRarity = parent.dropGemRarity;

        status.buff = parent.buff;

        parent.EscapeSet();
    }

    /// <summary>
    /// Marks the unit as resurrected, which IsResurrected reports, and restores full HP.
    /// </summary>
    public void Ressurect()
    {
        isResurrected = true;
        hp = maxHp;
    }

    /// <summary>
    /// The spawned unit is a plain unit with no boss role and no drops, placed on a ring around the
    /// parent between the two radii.
    /// </summary>
    public void Create(CharacterEnemy parent, float minRadius, float maxRadius)
    {
        wIndex = parent.wIndex;
        enemyType = WaveInfo.Type.Unit;
        mapPosition = GetRandomMapPosition(parent.mapPosition, minRadius, maxRadius);
        enterPosition = parent.enterPosition;
        dir = parent.dir;

        bossId = 0;
        bossParts = BossBase.Parts.Invalid;

        dropCoin = 0;
        isDropCard = false;
        dropGemRarity = DropGem.Rarity.None;
    }

    /// <summary>
    /// All three buffs are added at once, each with its own value and turn count.
    /// </summary>
    public void Buff(int atkUpValue, int atkUpTurn, int protectValue, int protectTurn, int barrierValue, int barrierTurn)
    {
        buff.GetBuff(BattleCompute.BuffType.AtkUp).Add(atkUpValue, atkUpTurn);
        buff.GetBuff(BattleCompute.BuffType.Protect).Add(protectValue, protectTurn);
        buff.GetBuff(BattleCompute.BuffType.Barrier).Add(barrierValue, barrierTurn);
    }

    static float halfPI = NTMath.halfPI;
    static float ofstRad = 0.17453294f;
    /// <summary>
    /// Indexed [wx, wy]. Each entry is a start angle in x and a random span in y. The four middle
    /// cells allow a full circle, while edge and corner cells get narrower arcs.
    /// </summary>
    static readonly Vector2[,] areaRadian = new Vector2[,] {
        { new Vector2(halfPI * 3f + ofstRad, halfPI * 1f - ofstRad), new Vector2(halfPI * 3f + ofstRad, halfPI * 2f - ofstRad), new Vector2(halfPI * 3f + ofstRad, halfPI * 2f - ofstRad), new Vector2(halfPI * 0f + ofstRad, halfPI * 1f - ofstRad) },
        { new Vector2(halfPI * 2f + ofstRad, halfPI * 2f - ofstRad), new Vector2(halfPI * 0f, halfPI * 4f), new Vector2(halfPI * 0f, halfPI * 4f), new Vector2(halfPI * 0f + ofstRad, halfPI * 2f - ofstRad) },
        { new Vector2(halfPI * 2f + ofstRad, halfPI * 2f - ofstRad), new Vector2(halfPI * 0f, halfPI * 4f), new Vector2(halfPI * 0f, halfPI * 4f), new Vector2(halfPI * 0f + ofstRad, halfPI * 2f - ofstRad) },
        { new Vector2(halfPI * 2f + ofstRad, halfPI * 1f - ofstRad), new Vector2(halfPI * 1f + ofstRad, halfPI * 2f - ofstRad), new Vector2(halfPI * 1f + ofstRad, halfPI * 2f - ofstRad), new Vector2(halfPI * 1f + ofstRad, halfPI * 1f - ofstRad) }
    };
    /// <summary>
    /// Picks a spawn point around the given position. The field is split into a 4x4 grid and the
    /// cell picks an allowed arc from areaRadian, so edge and corner cells aim back into the field.
    /// The halfScreen shift added at the start is removed again from the result.
    /// </summary>
    Vector2 GetRandomMapPosition(Vector2 mapPosition, float minRadius, float maxRadius)
    {
        // The game manager is only used here for its random ranges.
        var gm = GameManager.instance;
        mapPosition += GameManager.halfScreen;

        // マップを詰めに行くとアレなので、都合よく[0～3]をマスとして扱って一旦マスごとの位置を取得する
        int worldWidthPart = (int)(GameManager.touchArea.width / 4);
        // Integer cell sizes; for example, a touch area 640 wide gives 160 per column, so x = 450
        // falls in column 2.
        int worldHeightPart = (int)(GameManager.touchArea.height / 4);
        
        // マスは[0～3]に限定
        int wx = Mathf.Clamp((int)mapPosition.x / worldWidthPart, 0, 3);
        // Rows are counted from the touch area's top y. Positions outside the field clamp into the
        // nearest edge cell.
        int wy = Mathf.Clamp((int)(mapPosition.y - GameManager.touchArea.y) / worldHeightPart, 0, 3);

        // シビアに足元の中心から考えたいから、多少のマージンを確保する
        float rad = areaRadian[wx, wy].x + gm.RandomRange(0f, areaRadian[wx, wy].y);
        // The radius is drawn uniformly between the two bounds, so equal bounds give a fixed
        // distance.
        float radius = gm.RandomRange(minRadius, maxRadius);
        
        float x = Mathf.Cos(rad) * radius;
        // y is negated, so positive angles move toward smaller y.
        float y = -Mathf.Sin(rad) * radius;

        return mapPosition + new Vector2(x, y) - GameManager.halfScreen;
    }
}
