/*
 * Runs one battle unit: its stats, chakra gauge, attack selection, damage and heal handling,
 * sprite effects and on-screen movement. Setup runs in order: callbacks and the sprite controller
 * are injected by Set* calls, SetUnitData builds abilities, connect skills and attack infos, and
 * the mount calls show or hide the sprites. Each frame BattleUpdate positions the controller and
 * its attached effects and drains queued status labels, while the TurnUpdate* methods apply
 * turn-start heal, slip damage and gimmick buffs. Combat results arrive in computeResult:
 * AnimDamage shows them hit by hit, and ComputeCommit applies them to hp and chakra once. The
 * nested IUnitData classes are small per-frame state machines for move, teleport and motion
 * sequences, and InterruptedUnit saves and restores a unit's state.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using BattleCompute;
using CYSAREX;
using Gimmick;
using GameBattle;
using static SpriteUserSettingManager;
using static GameBattle.GameUtility;

/// <summary>
/// A unit that is a marker point, a calculation target, a module accessor and a speed-icon accessor
/// at once. Its virtual flags (isAttacker, isEnemy, isPlayer and others) default to a player-side
/// defender and are overridden by subclasses. Most visuals are made through injected factory
/// delegates, so those Set* calls must run before the methods that invoke them.
/// </summary>
public class CharacterUnit : CharacterBase, MarkerManager.IMarkerPoint, ICalculateObject, IModuleAccessor, BattleSpeedIcon.IconAccessor
{

    #region Field

    /// <summary>
    /// Added to mapPosition by mapTutorialCenterPosition; the y of -100 moves the point 100 map
    /// units.
    /// </summary>
    private static readonly Vector2 cCenterTutorialPositionOffset = new Vector2(0, -100f);
    /// <summary>
    /// Local offset added to the HUD plate after it is snapped to the head position in
    /// BattleUpdate, lifting it 55 units above the head.
    /// </summary>
    private static readonly Vector3 cHudSpriteOffset = new Vector3(0f, 55f, 0f);
    /// <summary>
    /// Offset for the stand-by effect; 10 units along -z, which puts it at a smaller z than the
    /// controller.
    /// </summary>
    private static readonly Vector3 cStandEfOffset = Vector3.back * 10f;
    /// <summary>
    /// Offset for the rarity effect; 1 unit along +z, the other way from the stand-by effect.
    /// </summary>
    private static readonly Vector3 cRareEfOffset = Vector3.forward * 1f;
    /// <summary>
    /// When _mount is false, BattleUpdate puts the controller at this position, 5000 units up, out
    /// of the visible play area; InvertMapPosition subtracts it again.
    /// </summary>
    private static readonly Vector3 cNoMountOffset = new Vector3(0, 5000f, 0f);
    /// <summary>
    /// Texture names for the multiplayer plate, indexed by _playerNumber, so SetPlateSprite needs a
    /// player number of 0 to 2.
    /// </summary>
    private static readonly string[] cPlayerNumberList = new string[3] { "06_1P_s", "06_2P_s", "06_3P_s" };
    protected static readonly string[] cPlayerRankingList = new string[3] { "06_1st_s", "06_2nd_s", "06_3rd_s" };

    /// <summary>
    /// Shared animation phases: GlobalUpdate moves oneLoop through 0 to 1 each second and derives
    /// oneAddLoop from it, so every unit's pulsing gauge and attribute effects stay in step.
    /// </summary>
    protected static float oneLoop = 0f;
    protected static float oneAddLoop = 0f;
    /// <summary>
    /// Static builders shared by all units for gimmick buff and debuff labels. Each gimmick update
    /// clears them first, so their contents belong to the unit being processed at that moment.
    /// </summary>
    private static StringBuilder gBuffLabel = new StringBuilder();
    private static StringBuilder gDebuffLabel = new StringBuilder();

    /// <summary>
    /// Main sprite; most methods use it without a null check, so it must be attached with
    /// SetSpriteController before they run.
    /// </summary>
    protected SpriteUnitController controller = null;
    /// <summary>
    /// Copy of the controller used as an afterimage; made lazily by UpdateShadowPosition and shown
    /// while the unit has a separate collision position.
    /// </summary>
    protected SpriteUnitController clone_unit = null;
    protected SpriteEffectController shadow = null;
    protected SpriteEffectController clone_shadow = null;
    /// <summary>
    /// Stand-by effect for a readied skill or secret; rebuilt in BattleUpdate whenever
    /// changeAtkType is set.
    /// </summary>
    protected SpriteEffectController standEf = null;
    protected SpriteEffectController rareEf = null;
    protected SpriteEffectController chakraEf = null;
    protected SpriteEffectController statusUpEf = null;
    protected SpriteEffectController statusDownEf = null;
    protected SpriteEffectController healEf = null;
    protected TextureString hudSprite = null;
    protected UnitBattleGuage battleGauge = null;
    protected UnitBattleGuageFrame battleGaugeFrame = null;
    protected GameManager.BuddyUnit buddy = null;
    private BattleComboSphere comboSphere = null;
    /// <summary>
    /// Set when the chosen attack type changes; BattleUpdate swaps the stand-by effect and clears
    /// it.
    /// </summary>
    protected bool changeAtkType = false;
    /// <summary>
    /// Set whenever chakra changes; UpdateChakraEffect checks the ready effect only on frames where
    /// it is false, then clears it.
    /// </summary>
    protected bool changeChakra = false;
    /// <summary>
    /// Last rise-up state from SetFrontRiseUp or SetBackRiseUp; while true, BattleUpdate animates
    /// the gauge addition each frame.
    /// </summary>
    private bool lastRiseUp = false;
    private bool chainHit = false;
    /// <summary>
    /// One-frame request flags: BattleUpdate turns isKillUpEffect into a queued attack-up label and
    /// riseUpEffect into an immediate status-up effect, then clears them.
    /// </summary>
    private bool isKillUpEffect = false;
    private bool riseUpEffect = false;
    /// <summary>
    /// Returns the candidate targets for a target type; used for AI actions and NearTargetDir.
    /// </summary>
    protected Func<CharacterUnit, Skill.TargetType, IEnumerable<CharacterUnit>> select = null;
    /// <summary>
    /// Clamps a wanted position into the allowed move area; GetAIActionInfo passes its chosen point
    /// through it.
    /// </summary>
    protected Func<CharacterUnit, Vector2, Vector2> moveAreaCall = null;
    private Func<SpriteEffectController> teleportEffectCreate;
    private Func<SpriteEffectController> chainTeleportCreate;
    private Func<SpriteEffectController> smokeEffectCreate;
    private Func<SpriteEffectController> transEndEffectCreate;
    private Func<Transform, SpriteEffectController> removeShadowEfCreate;
    private Func<Transform, SpriteEffectController> scapeGoatEffectCreate;
    private Func<Transform, bool, SumiLine> sumiLineCreate;
    /// <summary>
    /// Label emitters wrapped in SetDamageEmitCall and the others so that this unit is passed along
    /// as the source.
    /// </summary>
    private Action<BattleLabelManager.DamageParams> damageEmit;
    private Action<IModuleAccessor> hitEmit;
    private Action<int> slipEmit;
    private Action<int> healEmit;
    private Action<Vector2> missEmit;
    private Func<SpriteEffectController> standSkillEffect;
    private Func<SpriteEffectController> standSecretEffect;
    private Func<SpriteEffectController> standRareEffect;
    private Func<SpriteEffectController> standExtremeEffect;
    private Func<SpriteEffectController> chakraEffect;
    private Func<SpriteEffectController> startSkillEffect;
    private Func<SpriteEffectController> startSecretEffect;
    /// <summary>
    /// Consulted when hp reaches zero; returning false stops DeadAction, and a null delegate counts
    /// as true.
    /// </summary>
    private Predicate<CharacterUnit> deadReceiveCall;
    private Action<CharacterUnit> escapeReceiveCall;
    private Action<int> sharedRemoveCall;
    /// <summary>
    /// Reports preview hp changes: negative for damage, positive for heal. Callers check it for
    /// null before use.
    /// </summary>
    private Action<int> simulate;
    private Func<Transform, SpriteEffectController> statusUpEffectCreate;
    private Func<Transform, SpriteEffectController> statusDownEffectCreate;
    private Action<string, Vector2> statusLabelCreate;
    private Action<string, Vector2> buddyLabelCreate;
    private StatusLabelController statusLabelController = null;
    private Func<HitType, Transform, SpriteEffectController> hitTypeCall;
    protected Status status = new Status();
    protected GameManager gm = null;
    private BattleTutorialManager _btm = null;
    /// <summary>
    /// Looked up on first access and cached; Unity's null check means a destroyed manager is looked
    /// up again.
    /// </summary>
    private BattleTutorialManager btm
    {
        get
        {
            if (!_btm)
            {
                _btm = SingleObject<BattleTutorialManager>.instance;
            }
            return _btm;
        }
    }
    #endregion

    #region Property
    protected UnitSpriteCreate.OrderInfo _order = null;
    public UnitSpriteCreate.OrderInfo order
    {
        get
        {
            return _order;
        }
    }
    /// <summary>
    /// Created on first access if SetUnitData has not made one yet, so callers never see null.
    /// </summary>
    protected AttributeController attrCtrl {
        get
        {
            if (status.attrCtrl == null)
            {
                status.attrCtrl = new AttributeController(this);
            }
            return status.attrCtrl;
        }
    }
    public GameManager.BuddyUnit currentBuddy
    {
        get
        {
            return status.currentBuddy;
        }
    }
    public BattleCompute.BuffStatus buff
    {
        get
        {
            return status.buff;
        }
    }
    public BattleScript.AbilityBuff ability
    {
        get
        {
            return status.ability;
        }
    }
    public BattleScript.FieldBuff fieldBuff
    {
        get
        {
            return status.field;
        }
    }
    public BattleScript.BuddyBuff buddyBuff
    {
        get
        {
            return status.buddy;
        }
    }
    public bool isConnectBuff
    {
        get
        {
            return status.isConnect && status.isConnectEffect;
        }
    }
    public BattleScript.ConnectBuff[] connectBuff
    {
        get
        {
            return status.connect;
        }
    }
    public float getOtherSpeedRate
    {
        get
        {
            return status.hide.GetSpdRate();
        }
    }
    public float getOtherAttackRate
    {
        get
        {
            return status.hide.itemAtkUp.getValue;
        }
    }

    private BossBoostData _bossBoost = null;
    protected float standEndEfTime;
    private bool isSkillMotion = false;
    private bool isCurrentTarget = false;

    protected Gimmick.GimmickResult _gRes = new Gimmick.GimmickResult();
    public Gimmick.GimmickResult gRes
    {
        get
        {
            return _gRes;
        }
    }
    /// <summary>
    /// Buddy attack rate times the status attack rate; with no buddy buff the first factor is 1,
    /// e.g. no buddy and a status rate of 1.2 gives 1.2.
    /// </summary>
    public float riseRate
    {
        get
        {
            return (buddyBuff == null ? 1.0f : buddyBuff.atkRate) * status.GetAtkRate();
        }
    }
    private BattleCompute.ComputeResult _computeResult = new BattleCompute.ComputeResult();
    public BattleCompute.ComputeResult computeResult
    {
        get
        {
            return _computeResult;
        }
    }
    public BattleScript.PassiveStatus passive
    {
        get
        {
            return status.passive;
        }
    }
    public BossBoostData bossBoost
    {
        get
        {
            return _bossBoost;
        }
    }
    /// <summary>
    /// Reads _bossBoost with no null check, so SetBossBoost must have run first.
    /// </summary>
    public float atkRate
    {
        get
        {
            return status.atkRate * _bossBoost.GetMultiplyDamage();
        }
    }
    public float defRate
    {
        get
        {
            return status.defRate;
        }
    }
    /// <summary>
    /// Both rates scale the unit's base chainRate by a rule factor: chain attacks use the chain
    /// factor and follow-ups the follow factor.
    /// </summary>
    public float chainRate
    {
        get
        {
            return info.chainRate * status.GetChainRate();
        }
    }
    public float followRate
    {
        get
        {
            return info.chainRate * status.GetFollowRate();
        }
    }
    public bool isChainHitEffect
    {
        get
        {
            return chainHit;
        }
    }

    public SpriteUserSettingManager.ICallObject callObject
    {
        get
        {
            return controller;
        }
    }

    public UIWidget getIcon
    {
        get
        {
            return !battleGauge ? null : battleGauge.charaIcon;
        }
    }

    #endregion

    #region Mountable Field

    public IEnumerable<BattleScript.FieldBuff> fieldEnumerator { get { return _fieldEnumerator; } }
    public IEnumerable<BattleScript.FieldBuff> fieldEnumeratorEnemy { get { return _fieldEnumeratorEnemy; } }
    private IEnumerable<BattleScript.FieldBuff> _fieldEnumerator = null;
    private IEnumerable<BattleScript.FieldBuff> _fieldEnumeratorEnemy = null;

    public IEnumerable<CharacterUnit> currentDeck { get { return _currentDeck; } }
    public IEnumerable<CharacterUnit> enemyDeck { get { return _enemyDeck; } }
    private IEnumerable<CharacterUnit> _currentDeck;
    private IEnumerable<CharacterUnit> _enemyDeck;

    private IEnumerable<IGimmick> _gimmicks;
    private IEnumerator<GameObject> _buffEnumerator = null;
    private GameObject _buffEffect = null;
    private Transform _buffTrans = null;
    protected  bool blindEnabled = false;
    private ExImpact _exImpact = null;
    public bool buffVisible = true;
    private Vector3 ctrlPos = Vector3.zero;

    #endregion

    #region Info
    public int viewAtk
    {
        get
        {
            return status.GetViewPower(this.power);
        }
    }
    public int viewSpd
    {
        get
        {
            return status.GetViewSpeed(this.spd);
        }
    }
    public float criticalDamage
    {
        get
        {
            return status.GetCriticalDamage();
        }
    }
    protected AttackParamInfo _attackInfo = new AttackParamInfo();
    public AttackParamInfo attackInfo
    {
        get
        {
            return _attackInfo;
        }
    }
    protected List<AttackParamInfo> _skillsInfo = new List<AttackParamInfo>();
    /// <summary>
    /// Index 0 holds the skill and index 1 the secret, matching the order SetUnitData adds them
    /// through AddSkillParamInfo.
    /// </summary>
    public virtual AttackParamInfo paramInfo
    {
        get
        {
            switch (atkType)
            {
                case UseAttackType.Skill:
                    return _skillsInfo[0];
                case UseAttackType.Secret:
                    return _skillsInfo[1];
                default :
                    return _attackInfo;
            }
        }
    }

    /// <summary>
    /// While a counter is pending, the skill info at the buff's counter id is used in place of the
    /// normal attack info.
    /// </summary>
    public AttackParamInfo getExCounterParamInfo
    {
        get
        {

            return !status.buff.isCounterWait ? _attackInfo : _skillsInfo[status.buff.ExCounterId];
        }
    }

    public int getCurrentExId
    {
        get
        {
            return controller.exId;
        }
    }

    /// <summary>
    /// Reading returns the stored type; writing goes through a chakra check.
    /// </summary>
    public UseAttackType attackType
    {
        get
        {
            return atkType;
        }
        // The requested type is kept only if isUseChakra allows it; otherwise the unit drops to a
        // normal attack. Skill and secret also point the controller at the matching ex motion
        // slot. changeAtkType collects any change until BattleUpdate swaps the stand-by effect.
        set
        {
            UseAttackType prev = atkType;
            atkType = isUseChakra(value) ? value : UseAttackType.Attack;
            switch (atkType)
            {
                case UseAttackType.Skill:
                    controller.SetExIndex(0, _skillsInfo[0].compute.isExCounter());
                    break;
                case UseAttackType.Secret:
                    controller.SetExIndex(1, _skillsInfo[1].compute.isExCounter());
                    break;
            }
            changeAtkType |= atkType != prev;
        }
    }
    /// <summary>
    /// True when a skill or secret is readied, or when the buffs still allow a normal attack.
    /// </summary>
    public bool isAttackMove
    {
        get
        {
            return atkType != UseAttackType.Attack || buff.isNormalAttack();
        }
    }

    /// <summary>
    /// World position scaled by half the screen height, the same world-to-screen conversion used by
    /// WaistTopPosition.
    /// </summary>
    public Vector2 platePosition
    {
        get
        {
            return cacheTrans.position * (gm.ScreenHeight * 0.5f);
        }
    }

    public Transform ControllerTrans
    {
        get
        {
            return controller ? controller.cachedTransform : cacheTrans;
        }
    }

    public Vector3 HeadPosition
    {
        get
        {
            return controller ? controller.headPosition : Vector3.zero;
        }
    }
    public Vector3 WaistPosition
    {
        get
        {
            return controller ? controller.waistPosition : Vector3.zero;
        }
    }
    /// <summary>
    /// Uses the controller without a null check, unlike HeadPosition and WaistPosition.
    /// </summary>
    public Vector2 WaistTopPosition
    {
        get
        {
            Vector2 pos = controller.waistPosition * (gm.ScreenHeight * 0.5f);
            return pos + GameUtility.cTopPositionOffset;
        }
    }

    private Transform _cacheTrans = null;
    public Transform cacheTrans
    {
        get
        {
            if (_cacheTrans == null)
            {
                _cacheTrans = transform;
            }
            return _cacheTrans;
        }
    }
    private GameObject _cacheObj = null;
    public GameObject cacheObj
    {
        get
        {
            if (_cacheObj == null)
            {
                _cacheObj = gameObject;
            }
            return _cacheObj;
        }
    }

    private Vector2 _dir = new Vector2(1f, 0f);
    /// <summary>
    /// Setting the direction also flips the sprite: boss parts never flip, a zero x faces the
    /// sprite by which side of the map centre the unit stands on, and otherwise it flips when the
    /// direction points to positive x.
    /// </summary>
    public Vector2 dir
    {
        get
        {
            return _dir;
        }
        set
        {
            if (controller)
            {
                if (isBossParts)
                {
                    controller.SetReverse(false);
                }
                else if (value.x == 0f)
                {
                    controller.SetReverse(mapPosition.x < 0f);
                }
                else
                {
                    controller.SetReverse(0f < value.x);
                }
            }
            _dir = value;
        }
    }
    /// <summary>
    /// Takes the reversed direction: flips on negative x, stores the negated vector, and uses
    /// viewPosition for the zero-x case.
    /// </summary>
    public Vector2 dirInverse
    {
        set
        {
            if (controller)
            {
                if (isBossParts)
                {
                    controller.SetReverse(false);
                }
                else if(value.x == 0f)
                {
                    controller.SetReverse(0f < viewPosition.x);
                }
                else
                {
                    controller.SetReverse(value.x < 0f);
                }
            }
            _dir = -value;
        }
    }
    public bool isReverse
    {
        get
        {
            return controller && controller.GetReverse();
        }
        private set
        {
            if (controller)
            {
                controller.SetReverse(value);
            }
        }
    }

    public virtual bool isAttacker
    {
        get
        {
            return false;
        }
    }
    public virtual bool isDefender
    {
        get
        {
            return true;
        }
    }
    public virtual bool isEnemy
    {
        get
        {
            return false;
        }
    }
    public virtual bool isPlayer
    {
        get
        {
            return true;
        }
    }
    public virtual bool isPlayerControl
    {
        get
        {
            return true;
        }
    }

    private AIPattern.AIPatternController getAIController
    {
        get
        {
            return isEnemy ? info.pattern : null;
        }
    }
    /// <summary>
    /// While false, the unit is parked off-screen by BattleUpdate; teleport sequences clear and
    /// restore it.
    /// </summary>
    private bool _mount = true;
    private bool _isMounted = false;
    public bool isMounted
    {
        get
        {
            return _isMounted;
        }
        set
        {
            _isMounted = value;
        }
    }
    private bool _isFieldMount = false;
    public bool isFieldMount
    {
        get
        {
            return _isFieldMount;
        }
    }
    protected int _playerNumber = 0;
    public int playerNumber
    {
        get
        {
            return _playerNumber;
        }
    }
    /// <summary>
    /// A ChangeAttribute buff value from 1 to 5 overrides the unit's own attribute; values outside
    /// that range fall back to the unit data, and to 0 with none.
    /// </summary>
    public int attribute
    {
        get
        {
            int buffAttr = buff.GetBuff(BuffType.ChangeAttribute).getInt;
            if (0 < buffAttr && buffAttr <= 5)
            {
                return buffAttr;
            }
            else if (info.unit != null)
            {
                return info.unit.attr;
            }
            return 0;
        }
    }
    public int attribute2
    {
        get
        {
            return info.unit != null ? info.unit.attr2 : 0;
        }
    }

    private Vector2 _viewPosition = Vector2.zero;
    public Vector2 viewPosition
    {
        get
        {
            return _viewPosition;
        }
    }
    /// <summary>
    /// Collisions use the afterimage position while the afterimage is active, otherwise the map
    /// position.
    /// </summary>
    public Vector2 collisionPosition
    {
        get
        {
            return isShadowUnit ? shadowPosition : mapPosition;
        }
    }

    /// <summary>
    /// Wraps the unit as a one-element sequence for APIs that take
    /// IEnumerable&lt;CharacterUnit&gt;.
    /// </summary>
    public IEnumerable<CharacterUnit> CurrentEnumerable()
    {
        yield return this;
    }

    public bool isShadowUnit
    {
        get
        {
            return clone_unit && clone_unit.isActive;
        }
    }
    private Vector2 _shadowPosition = new Vector2();
    public Vector2 shadowPosition
    {
        get
        {
            return _shadowPosition;
        }
    }

    /// <summary>
    /// Uses the afterimage position while the clone is active, then adds the centre offset.
    /// </summary>
    public Vector2 viewCenterPosition
    {
        get
        {
            return (!clone_unit || !clone_unit.isActive ? _viewPosition : _shadowPosition) + cCenterOffset;
        }
    }
    public Vector2 mapTutorialCenterPosition
    {
        get
        {
            return mapPosition + cCenterTutorialPositionOffset;
        }
    }
    private int _chakra = 0;
    public int current_chakra
    {
        get
        {
            return _chakra;
        }
    }

    private int _reactiveType;
    public int reactiveType
    {
        get
        {
            return _reactiveType;
        }
        protected set
        {
            _reactiveType = value;
        }
    }
    private float _targetAreaWidth = 0f;
    public float targetAreaWidth
    {
        set
        {
            _targetAreaWidth = value;
        }
    }
    public int range
    {
        get
        {
            return _attackInfo.circle.width;
        }
    }

    public GameUtility.IModuleAccessor getModule
    {
        get
        {
            return this;
        }
    }

    private bool _enableSumiBlur = false;
    public bool enableSumiBlur
    {
        get
        {
            return _enableSumiBlur;
        }
        set
        {
            _enableSumiBlur = value;
        }
    }

    #endregion

    #region Main

    /// <summary>
    /// Follow-ups must be enabled for this unit's side. The first unit in blowUnits on the opposite
    /// side whose ability allows following decides the result: true unless this unit is bound. If
    /// none qualifies, false.
    /// </summary>
    public bool IsPursuit(IEnumerable<CharacterUnit> blowUnits)
    {
        if (isEnemy ? GameUtility.isFollowEnemy : GameUtility.isFollowPlayer)
        {
            foreach (CharacterUnit defender in blowUnits)
            {
                if (defender.isDefender == isDefender)
                {
                    continue;
                }
                if (!defender.status.ability.follow)
                {
                    continue;
                }
                return !status.buff.isBind();
            }
        }
        return false;
    }

    #region IMarkerPoint
    public Vector2 IMarkerPoint_getMarkerTransPosition
    {
        get
        {
            return controller ? controller.headPosition : Vector3.zero;
        }
    }
    #endregion
    
    /// <summary>
    /// Turns a controller-local position back into map space by undoing the transforms BattleUpdate
    /// applies: the off-screen offset when unmounted, the y flip, and the eased push offset that
    /// BattleUpdate subtracts.
    /// </summary>
    public Vector2 InvertMapPosition(Vector3 localP)
    {
        Vector3 pos = controller != null ? localP : Vector3.zero;
        if (!_mount)
        {
            pos -= cNoMountOffset;
        }
        Vector2 mp = (Vector2)pos.FlipY() + pushDispVector * GameUtility.EaseInQuint(pushDispT * (1.0f / cPushDispT));
        return mp;
    }
    /// <summary>
    /// Sets the unique id once; a later call leaves the first id in place.
    /// </summary>
    public void SetUniqueId(int id)
    {
        if (info.uniqueId != null)
        {
            return;
        }
        info.uniqueId = new EntangledInt(id);
    }
    public void SetCurrentBuddy(GameManager.BuddyUnit buddy)
    {
        status.currentBuddy = buddy;
    }
    public void SetTargetSelectCall(Func<CharacterUnit, Skill.TargetType, IEnumerable<CharacterUnit>> callback)
    {
        select = callback;
    }
    public void SetMoveAreaCall(Func<CharacterUnit, Vector2, Vector2> callback)
    {
        moveAreaCall = callback;
    }
    public bool IsExAtkUp()
    {
        return status.hide.IsExAtkUp();
    }
    public float GetExAtkUp()
    {
        return status.hide.GetExAtkUp(true);
    }
    public float ViewExAtkUp()
    {
        return status.hide.GetExAtkUp(false);
    }
    /// <summary>
    /// Also registers the gauge frame with the attribute controller, so attribute changes animate
    /// the frame.
    /// </summary>
    public void SetBattleGauge(GameManager.BuddyUnit buddy,UnitBattleGuage battleGauge, UnitBattleGuageFrame battleGaugeFrame)
    {
        this.buddy = buddy;
        this.battleGauge = battleGauge;
        this.battleGaugeFrame = battleGaugeFrame;
        attrCtrl.Set(battleGaugeFrame);
    }

    public void LeagueInitGauge(Texture2D tex)
    {
        if (!battleGauge)
        {
            return;
        }
        battleGauge.LeagueInit(tex);
    }
    public void LeagueUpdateGauge(float turnRate)
    {
        if (!battleGauge)
        {
            return;
        }
        battleGauge.LeagueUpdate(this, turnRate);
    }

    /// <summary>
    /// The combo sphere calls ChakraCountStart back as collected spheres arrive, so the gauge
    /// counts up with them.
    /// </summary>
    public void SetComboSphere(Func<BattleParticle> bpCreateCall)
    {
        comboSphere = new BattleComboSphere(
            bpCreateCall,
            this, 
            new Action<int>(ChakraCountStart)
            );
    }
    public void SetBossBoost(BossBoostData bossBoost)
    {
        _bossBoost = bossBoost;
    }
    public void SetItemBuff(BattleItemLeagueData.Buff itemBuff)
    {
        itemBuff.SetTarget(this);
    }
    /// <summary>
    /// Multi mode only. The plate is made once and reused; its texture follows the player number,
    /// and it is shown only while the controller is active.
    /// </summary>
    public virtual void SetPlateSprite(Func<TextureString> spriteCreate)
    {
        if (battleMode != GameConfig.BattleMode.Multi)
        {
            return;
        }
        if (!hudSprite)
        {
            hudSprite = spriteCreate();
        }
        hudSprite.fileName = cPlayerNumberList[_playerNumber];
        hudSprite.SetTexture(ResourceManager.ShaderFormat.RGBA);
        hudSprite.pivot = UIWidget.Pivot.Bottom;
        hudSprite.cachedGameObject.SetActive(controller.isActive);
    }

    /// <summary>
    /// Returns false and leaves the effect unchanged when the controller has no cut-in icon or the
    /// effect is missing; otherwise the icon goes into texture slot 0.
    /// </summary>
    public bool SetCutInEffect(SpriteEffectController effect)
    {
        if (controller.cutInIcon == null)
        {
            return false;
        }
        if (!effect)
        {
            return false;
        }
        effect.TextureChange(0, controller.cutInIcon);
        return true;
    }
    /// <summary>
    /// Same as SetCutInEffect but puts the rare icon in texture slot 1.
    /// </summary>
    public bool SetRareCutInEffect(SpriteEffectController effect)
    {
        if (controller.rareCutInIcon == null)
        {
            return false;
        }
        if (!effect)
        {
            return false;
        }
        effect.TextureChange(1, controller.rareCutInIcon);
        return true;
    }
    public void SetChainEffect(SpriteEffectController effect, int index)
    {
        if (controller.chainIcon == null)
        {
            return;
        }
        if (!effect)
        {
            return;
        }
        effect.TextureChange(index, controller.chainIcon);
    }
    public bool IsCutInIcon()
    {
        return controller.cutInIcon != null;
    }
    public bool IsRareCutInIcon()
    {
        return controller.rareCutInIcon != null;
    }
    /// <summary>
    /// True while a stand-by effect exists or the end-effect timer set in AtkStandEffectDestroy is
    /// still running.
    /// </summary>
    public bool IsAtkStandEffectWait()
    {
        return standEf != null || 0.0f < standEndEfTime;
    }
    public void DestroyStandEffectWait()
    {
        if (standEf)
        {
            Destroy(standEf.cachedGameObject);
        }
        changeAtkType = false;
    }
    /// <summary>
    /// The delegate runs once here and its sequence is kept; UpdatePassiveStatus and TurnUpdate
    /// enumerate it again each time.
    /// </summary>
    public void SetFieldBuff(Func<CharacterUnit, bool, IEnumerable<BattleScript.FieldBuff>> fieldCall)
    {
        _fieldEnumerator = fieldCall(this, true);
    }
    public void SetFieldBuffEnemy(Func<CharacterUnit, bool, IEnumerable<BattleScript.FieldBuff>> fieldCall)
    {
        _fieldEnumeratorEnemy = fieldCall(this, false);
    }
    public void SetCurrentDeck(IEnumerable<CharacterUnit> deck)
    {
        _currentDeck = deck;
    }
    public void SetEnemyDeck(IEnumerable<CharacterUnit> deck)
    {
        _enemyDeck = deck;
    }
    public void SetGimmickList(IEnumerable<IGimmick> gimmicks)
    {
        _gimmicks = gimmicks;
    }
    /// <summary>
    /// Applies only once: with a buddy buff already present it returns. The buddy's skill sets both
    /// the active buff and the sample, and the active one is dropped if it does not match this
    /// unit, though the sample stays for ReactivateBuddyBuff. A match raises max hp; current hp
    /// also rises unless the unit is being restored after an interruption.
    /// </summary>
    public void SetBuddyBuff(CharacterUnit buddy, bool isInterruption)
    {
        if (status.buddy != null)
        {
            return;
        }
        PassiveSkill buddySkill = null;
        GameManager gm = GameManager.instance;
        buddySkill = SingleObject<ExternalData>.instance.GetBuddySkill(buddy.info.unit.buddySkillId);
        if (buddySkill.id != 0)
        {
            status.buddy = status.buddySample = new BattleScript.BuddyBuff(buddySkill);
            if (!status.buddy.IsMatch(this))
            {
                status.buddy = null;
            }
        }
        if (status.buddy == null)
        {
            return;
        }
        int addHp = BuddySetup(false);
        if (!isInterruption)
        {
            info.hp.Value += addHp;
        }
    }
    /// <summary>
    /// After an attribute change, the sample is tested again; the XOR is true only when the match
    /// result differs from whether a buff is active. A lost match removes the hp rise; a new match
    /// restores the buff, queues its label and reapplies the hp rise.
    /// </summary>
    public void ReactivateBuddyBuff()
    {
        if (status.buddySample == null)
        {
            return;
        }
        bool isBuddy = (status.buddy != null);
        if (status.buddySample.IsMatch(this) ^ isBuddy)
        {
            if (isBuddy)
            {
                BuddySetup(true);
                status.buddy = null;
            }
            else
            {
                status.buddy = status.buddySample;
                CreateBuddyStatus();
                BuddySetup(false);
            }
        }
    }

    /// <summary>
    /// Removal takes riseHP back off max hp and clamps current hp into the new range. Adding scales
    /// base hp by hpRate: base 1000 at rate 1.2 gives 1200, so riseHP is 200, max hp gains 200 and
    /// 200 is returned. A rate of exactly 1 adds nothing.
    /// </summary>
    private int BuddySetup(bool remove)
    {
        int addHp = 0;
        if (remove)
        {
            if (status.buddy.riseHP != null)
            {
                info.maxHp.Value -= status.buddy.riseHP.Value;
                info.hp.Value = Mathf.Clamp(info.hp.Value, 0, info.maxHp.Value);
                status.buddy.riseHP = null;
            }
        }
        else
        {
            float hpRate = status.buddy.hpRate;
            if (hpRate != 1.0f)
            {
                int rawHP = info.baseHp.Value;
                int newHP = Mathf.RoundToInt(info.baseHp.Value * hpRate);
                status.buddy.riseHP = new EntangledInt(newHP - rawHP);
                addHp = newHP - rawHP;
                info.maxHp.Value += addHp;
            }
        }
        return addHp;
    }
    /// <summary>
    /// Unlike ReactivateBuddyBuff, this also clears the sample, so the buff cannot come back later.
    /// </summary>
    public void RemoveBuddyBuff()
    {
        if (status.buddy == null)
        {
            return;
        }
        BuddySetup(true);
        status.buddy = null;
        status.buddySample = null;
    }

    /// <summary>
    /// Adds every first-turn attack-up entry to the AtkUp buff with its value and turn count,
    /// working from last to first.
    /// </summary>
    public void StartUpBuff()
    {
        var star = ability.firstAtkUp;
        if (star.Any())
        {
            for (int i = star.Count - 1; 0 <= i; i--)
            {
                buff.GetBuff(BuffType.AtkUp).Add(star[i].val, star[i].turn);
            }
        }
    }
    /// <summary>
    /// Only queues the label and effect while mounted; StartUpBuff applies the buff itself.
    /// </summary>
    public void StartUpBuffEffect()
    {
        if (ability.firstAtkUp.Any() && isFieldMount)
        {
            statusLabelController.Add(AtkUpLabel, new Action(SetStatusUpEffect));
        }
    }
    public void CheckConditionedBuff()
    {
        // Both checks run before either label is queued, so attack-up is shown before speed-up
        // when both rise.
        bool atkF = AddConditionedBuff(ability.atkUpHpLessThan, ref status.hide.instantAtkUp);
        bool spdF = AddConditionedBuff(ability.spdUpHpLessThan, ref status.hide.instantSpdUp);
        if (atkF)
        {
            statusLabelController.Add(AtkUpLabel, new Action(SetStatusUpEffect));
        }
        if (spdF)
        {
            statusLabelController.Add(SpeedUpLabel, new Action(SetStatusUpEffect));
        }
    }
    /// <summary>
    /// Adds the rate of every threshold at or above the current hp ratio. With thresholds (0.5 adds
    /// 0.1) and (0.3 adds 0.2) and hp at 0.25, both apply for 0.3. prev always takes the new total,
    /// but true is returned only when the total grew and the unit is mounted, so a label shows only
    /// on an increase.
    /// </summary>
    private bool AddConditionedBuff(List<BattleScript.RatePer> rp, ref float prev)
    {
        if (!rp.Any())
        {
            return false;
        }
        float addRate = 0.0f;
        float hp = _HpRatio;
        int i;
        for (i = rp.Count - 1; 0 <= i; i--)
        {
            if (hp <= rp[i].percent)
            {
                addRate += rp[i].rate;
            }
        }
        bool ret = isFieldMount && (prev < addRate);
        prev = addRate;
        return ret;
    }
    /// <summary>
    /// The effect is placed under the controller's parent at the controller's transform, and is
    /// destroyed when it finishes playing.
    /// </summary>
    private void SetStatusUpEffect()
    {
        SpriteEffectController upEffect = statusUpEffectCreate(controller.cachedTransform.parent);
        GameUtility.SetTransFakeIdentity(upEffect.cachedTransform, controller.cachedTransform);
        upEffect.SetPlayEndDestroy(true);
        upEffect.PlayEffect();
    }

    /// <summary>
    /// Two passes: count the nonzero ids, then fill the array from the back with --count so the
    /// order is kept. For ids [5, 0, 7] the count is 2; i = 2 writes slot 1 and i = 0 writes slot
    /// 0.
    /// </summary>
    public void SetConnectBuff()
    {
        ExternalData ed = SingleObject<ExternalData>.instance;
        uint[] connect = info.unit.connectSkills;
        int count = 0;
        for (int i = connect.Length - 1; 0 <= i; i--)
        {
            if (connect[i] != 0)
            {
                count++;
            }
        }
        status.connect = new BattleScript.ConnectBuff[count];
        for (int i = connect.Length - 1; 0 <= i; i--)
        {
            if (connect[i] == 0)
            {                
                continue;
            }
            status.connect[--count] = (new BattleScript.ConnectBuff(this, ed.GetConnectSkillData(connect[i])));
        }
    }
    /// <summary>
    /// Packs flags into mask after the bits already there: one bit per connect skill from last to
    /// first, then the buddy-change bit. With mask 1, two active connects and a changed buddy: 1
    /// shifts to 2, becomes 3 and 6, then 7 and 14, and the buddy bit gives 15.
    /// </summary>
    public int ConnectCode(int mask)
    {
        mask <<= 1;
        for (int i = status.connect.Length - 1; 0 <= i; i--)
        {
            mask |= status.connect[i].IsActive ? 1 : 0;
            mask <<= 1;
        }
        mask |= (!(currentBuddy == null || !currentBuddy.change)) ? 1 : 0;
        return mask;
    }
    public void SetConnectLabel(BattleConnectManager.IConnectLabelAccessor label)
    {
        statusLabelController.Add(label.getLabel);
    }
    /// <summary>
    /// The effect destroys itself when it ends; with no current buddy it is not stored anywhere.
    /// </summary>
    public void SetAHeadConnectEffect(SpriteEffectController effect)
    {
        effect.SetPlayEndDestroy(true);
        if (status.currentBuddy != null)
        {
            status.currentBuddy.aheadConnectEffect = effect;
        }
    }
    public void UpdateConnectBuff()
    {
        status.UpdateConnectStatus(currentDeck);
    }
    public void ResetConnectBuff()
    {
        status.UpdateConnectStatus(null);
    }
    /// <summary>
    /// The plate effect turns on only while mounted with an active connect, and stays on until
    /// CloseConnectEffectPlate or an unmount.
    /// </summary>
    public void OpenConnectEffectPlate()
    {
        status.isConnectEffect |= (_isFieldMount && status.isConnect);
        if (currentBuddy != null)
        {
            currentBuddy.RemoveConnectEffect();
        }
    }
    public void CloseConnectEffectPlate()
    {
        status.isConnectEffect = false;
    }

    public void SetHPInt(Func<int,EntangledInt> callback)
    {
        getHPInt = callback;
    }
    public void SetMaxHPInt(Func<int, EntangledInt> callback)
    {
        getMaxHPInt = callback;
    }
    public void SetNumber(int number)
    {
        _playerNumber = number;
    }
    /// <summary>
    /// The front unit shows the rise-up gauge. Rising resets current buffs; not rising drops the
    /// readied attack to a normal one, removes the stand-by effect and marks the type as changed.
    /// </summary>
    public void SetFrontRiseUp(bool riseUp)
    {
        lastRiseUp = riseUp;
        if (battleGaugeFrame)
        {
            battleGaugeFrame.CloudRotate(riseUp);
        }
        if (battleGauge)
        {
            battleGauge.SetActiveAddition(riseUp);
        }
        if (riseUp)
        {
            status.buff.CurrentReset();
        }
        else
        {
            attackType = UseAttackType.Attack;
            if (standEf)
            {
                Destroy(standEf.cachedGameObject);
            }
            changeAtkType = true;
        }
    }
    /// <summary>
    /// The back unit never shows the gauge addition, but rising still resets current buffs.
    /// </summary>
    public void SetBackRiseUp(bool riseUp)
    {
        lastRiseUp = riseUp;
        if (battleGauge)
        {
            battleGauge.SetActiveAddition(false);
        }
        if (riseUp)
        {
            status.buff.CurrentReset();
        }
    }

    public void SetBuffEffectEnumerator(IEnumerator<GameObject> enumerator)
    {
        _buffEnumerator = enumerator;
    }

    public BattleItemLeagueData.ItemValue GetItemStatusAttackUp()
    {
        return status.hide.itemAtkUp;
    }
    public BattleItemLeagueData.ItemValue GetItemStatusSpeedUp()
    {
        return status.hide.itemSpdUp;
    }
    public void RemoveHideItemStatus(BattleItemManager.LeagueItemStatus item)
    {
        status.hide.RemoveItemStatus(item);
    }
    public void UpdateItemStatus(BattleItemManager.LeagueItemStatus item, float t)
    {
        status.hide.UpdateItemStatus(item, t);
    }
    public int NormalAttackCount()
    {
        return status.GetAttackCount();
    }

    #endregion
 
    #region Start
    /// <summary>
    /// Sets gm, so it must run before any code that uses gm. The ability count is the smaller of
    /// the two sources, and the ability's hp rise goes into max, base and current hp together.
    /// </summary>
    protected void DefaultAttackPreset()
    {
        ExternalData extData = SingleObject<ExternalData>.instance;
        gm = GameManager.instance;
        
        //ability
        int abilityCount = Mathf.Min((int)info.unit.abilityCount, (int)info.unitData.ability_count);
        if (abilityCount != 0)
        {
            string[] abilityScript = new string[abilityCount];
            for (int i = 0; i < abilityCount; i++)
            {
                abilityScript[i] = extData.GetAbilitySkill(info.unit.abilityID[i]).script;
            }
            status.ability = new BattleScript.AbilityBuff(abilityScript);
        }
        else
        {
            status.ability = new BattleScript.AbilityBuff(string.Empty);
        }
        maxHp += status.ability.hpRise;
        info.baseHp.Value += status.ability.hpRise;
        hp += status.ability.hpRise;

        //connect
        SetConnectBuff();
        
        //field
        status.field = new BattleScript.FieldBuff(this);

        //attacks
        _attackInfo.owner = this;
        // The normal attack is a single plain hit aimed at all enemies, with a copy of the unit's
        // normal circle so mirroring or changes do not touch the shared data.
        _attackInfo.compute.SetOwner(this);
        _attackInfo.compute.SetScriptDetail("attack:x1");
        _attackInfo.circle = extData.GetCircleData(info.unit.circleNormalId).Clone();
        _attackInfo.targetType = Skill.TargetType.EnemyAll;
        _attackInfo.rotTarget = false;
        if (isAttacker && isPlayer)
        {
            // A player-side attacker mirrors its circle; AddSkillParamInfo does the same for
            // skills.
            _attackInfo.CurrentMirror();
        }
    }
    //スキルの設定を追加します　追加した位置を返します
    public int AddSkillParamInfo(Skill skill, UseAttackType type)
    {
        // Built after DefaultAttackPreset, because the AttackParamInfo constructor reads the
        // ability's target overrides. The return is the new index, 0 for the first skill and 1 for
        // the secret.
        AttackParamInfo info = new AttackParamInfo(this, skill, type);
        if (isAttacker && isPlayer)
        {
            info.CurrentMirror();
        }
        // In League, a rule may let the skill's circle replace the normal attack's base circle; a
        // copy is stored only if the skill circle is one that IsFindCircle accepts.
        if (battleMode == GameConfig.BattleMode.League)
        {
            if (type == UseAttackType.Skill && status.IsSkillRange())
            {
                CircleData baseCircle = info.baseCircle;
                if (baseCircle != null && baseCircle.IsFindCircle())
                {
                    _attackInfo.baseCircle = baseCircle.Clone();
                }
            }
        }
        _skillsInfo.Add(info);
        return _skillsInfo.Count - 1;
    }
    /// <summary>
    /// The order matters: the attribute controller and rules are set before DefaultAttackPreset,
    /// the gauge gives max chakra before any AddChakra so the clamp uses it, and skill then secret
    /// are added last so their indexes are 0 and 1.
    /// </summary>
    public virtual void SetUnitData(Net.CharaData unitData,RTPvPChamp.ClientRuleData[] rule,bool isSupport)
    {
        ExternalData extData = SingleObject<ExternalData>.instance;
        _isSupport = isSupport;
        status.attrCtrl = new AttributeController(this);
        status.attrCtrl.Set(battleGaugeFrame);
        if (battleMode == GameConfig.BattleMode.PvP)
        {
            PvPAttrHPRates = isPlayer ? extData.PvPParamData.attributeHPs : extData.PvPParamData.attributeEnemyHPs;
        }
        this.unitData = unitData;
        status.rule.Set(info.unit, (int)unitData.luck, rule);
        if (battleMode == GameConfig.BattleMode.League)
        {
            // League rules scale max hp and round up, then fill hp to the new max; e.g. 1000 at a
            // rate of 1.15 gives 1150.
            info.maxHp.Value = Mathf.CeilToInt(info.maxHp.Value * status.GetLifeUpRate());
            info.hp.Value = info.maxHp.Value;
        }
        _chakra = 0;
        _reactiveType = 0;
        DefaultAttackPreset();
        if (battleGauge)
        {
            info.max_chakra.Value = battleGauge.Initialize(unitData,status.ability.chakraRise);
            if (battleGauge.charaIcon)
            {
                dragStartPos = battleGauge.charaIcon.cachedTransform.localPosition;
            }
        }

        // The unit's starting chakra plus the ability rise; the default case starts from it and
        // PvP uses it for negative arena values.
        int maxCount = info.unit.start_chakura + status.ability.chakraRise;
        switch (battleMode)
        {
            case GameConfig.BattleMode.PvP:
                int startChakra = isPlayer ? extData.PvPParamData.arenaSP : extData.PvPParamData.arenaEnemySP;
                // A negative arena value counts back from maxCount: with maxCount 20, -1 gives 20
                // and -5 gives 16. Ability start-up chakra is then added, and AddChakra clamps to
                // twice the max.
                AddChakra( (startChakra >= 0 ? startChakra : maxCount + startChakra + 1) + status.ability.startUpChakra + status.ability.startUpChakra_pvp);
                int attr = attribute;
                int[] atks = isPlayer ? extData.PvPParamData.attributeAtks : extData.PvPParamData.attributeEnemyAtks;
                // Only attributes 1 to 5 scale attack, using a percent table: a value of 120
                // multiplies atkRate by 1.2.
                if (atks != null && attr == Mathf.Clamp(attr,1,5))
                {
                    float rate = atks[attr - 1] * 0.01f;
                    status.atkRate *= rate;
                }
                break;
            case GameConfig.BattleMode.League:
                AddChakra(info.unit.start_chakura + status.ability.startUpChakra);
                break;
            default:
                AddChakra(maxCount + status.ability.startUpChakra + status.ability.startUpChakra_solo);
                break;
        }
        AddSkillParamInfo(skill, UseAttackType.Skill);
        AddSkillParamInfo(secret, UseAttackType.Secret);
        _order = GameUtility.OrderCreate(info.unit, new Skill[] { info.skill, info.secret });
        _order.rare = GameUtility.isRareChara(info.unit,info.unitData);
        _order.plus = GameUtility.isPlusLimit(info.unit, info.unitData);
    }

    public void OpenDetail(BattlePageManager bpMng)
    {
        bpMng.OpenCharaDetail(info.unitData, this, skill, secret);
    }

    /// <summary>
    /// Rebuilds passive stats from scratch in a fixed order: rule critical, buffs, ability,
    /// connects, gimmicks (then frozen by FixGimmickResult), buddy, then own-side and enemy field
    /// buffs. The gimmick list and both field sequences must be set first, since enumerating a null
    /// sequence throws.
    /// </summary>
    public void UpdatePassiveStatus()
    {
        passive.ResetBuffResult();
        passive.criticalRise = status.GetCriticalRate();
        passive.SetBuffResult(buff);
        status.ability.AddBuff(passive);
        for (int i = status.connect.Length - 1; 0 <= i; i--)
        {
            status.connect[i].AddBuff(passive);
        }
        foreach (IGimmick gimmick in _gimmicks)
        {
            gimmick.PassiveSet(this, passive);
        }
        passive.FixGimmickResult();
        if (status.buddy != null)
        {
            status.buddy.AddBuff(passive);
        }
        foreach (BattleScript.FieldBuff field in _fieldEnumerator)
        {
            field.AddBuff(this, passive, true);
        }
        foreach (BattleScript.FieldBuff field in _fieldEnumeratorEnemy)
        {
            field.AddBuff(this, passive, false);
        }
    }

    /// <summary>
    /// Set by SetupBlowCallBack to delay the push update until the blow callback; while set,
    /// AnimDamage skips its own push update for this attacker.
    /// </summary>
    private bool isBlowTag = false;
    private float pushDispT;
    /// <summary>
    /// Seconds over which a push is eased on screen; also scales oneAddLoop in GlobalUpdate.
    /// </summary>
    private const float cPushDispT = 0.6f;
    private Vector2 pushDispVector = default(Vector2);
    /// <summary>
    /// On a position change, the jump is stored and the timer started, and the view position moves
    /// to the map position at once; BattleUpdate then draws the sprite back along the jump and
    /// eases the offset to zero.
    /// </summary>
    public void UpdatePushPoint()
    {
        if (_viewPosition != mapPosition)
        {
            pushDispVector = mapPosition - _viewPosition;
            pushDispT = cPushDispT;
            _viewPosition = mapPosition;
        }
        isBlowTag = false;
    }

    public void SetSmokeEffectCreateCall(Func<SpriteEffectController> callback)
    {
        smokeEffectCreate = callback;
    }
    public void SetTransEndEffectCreateCall(Func<SpriteEffectController> callback)
    {
        transEndEffectCreate = callback;
    }
    public void SetRemoveShadowEfCreateCall(Func<Transform,SpriteEffectController> callback)
    {
        removeShadowEfCreate = callback;
    }
    public void SetTeleportEffectCreateCall(Func<SpriteEffectController> callback)
    {
        teleportEffectCreate = callback;
    }
    public void SetChainTeleportEffectCreateCall(Func<SpriteEffectController> callback)
    {
        chainTeleportCreate = callback;
    }
    public void SetScapeGoatEffectCreateCall(Func<Transform,SpriteEffectController> callback)
    {
        scapeGoatEffectCreate = callback;
    }
    public void SetSumiLineCreateCall(Func<Transform, bool, SumiLine> callback)
    {
        sumiLineCreate = callback;
    }
    /// <summary>
    /// The stored delegates close over this unit, so the emitters need only the value.
    /// </summary>
    public void SetDamageEmitCall(Action<BattleLabelManager.DamageParams, IModuleAccessor> callback)
    {
        damageEmit = (dp) => callback(dp, this);
    }
    public void SetHitEmitCall(Action<IModuleAccessor,IModuleAccessor> callback)
    {
        hitEmit = (m) => callback(m, this);
    }
    public void SetSlipEmitCall(Action<int,int,IModuleAccessor> callback)
    {
        // The slip amount is passed twice, filling both integer arguments.
        slipEmit = (slip) => callback(slip, slip, this);
    }
    public void SetHealEmitCall(Action<int,CharacterUnit> callback)
    {
        healEmit = (h) => callback(h, this);
    }
    public void SetMissEmitCall(Action<Vector2> callback)
    {
        missEmit = callback;
    }
    public void SetStandBySkillEffect(Func<SpriteEffectController> callback)
    {
        standSkillEffect = callback;
    }
    public void SetStandBySecretEffect(Func<SpriteEffectController> callback)
    {
        standSecretEffect = callback;
    }
    public void SetStandByRareEffect(Func<SpriteEffectController> callback)
    {
        standRareEffect = callback;
    }
    public void SetExtremeUnitEffect(Func<SpriteEffectController> callback)
    {
        standExtremeEffect = callback;
    }
    public void SetChakraEffect(Func<SpriteEffectController> callback)
    {
        chakraEffect = callback;
    }

    public virtual void SetExAtkUpEffect(Func<SpriteEffectController> callback)
    {
        
    }

    public void SetStartSkillEffect(Func<SpriteEffectController> callback)
    {
        startSkillEffect = callback;
    }
    public void SetStartSecretEffect(Func<SpriteEffectController> callback)
    {
        startSecretEffect = callback;
    }
    public void SetDeadReceiveCall(Predicate<CharacterUnit> callback)
    {
        deadReceiveCall = callback;
    }
    public void SetEscapeReceiveCall(Action<CharacterUnit> callback)
    {
        escapeReceiveCall = callback;
    }
    public void SetSharedRemoveCall(Action<int> callback)
    {
        sharedRemoveCall = callback;
    }
    public void SetSimulateCall(Action<int> callback)
    {
        simulate = callback;
    }

    public void SetStatusUpEffectCreateCall(Func<Transform, SpriteEffectController> callback)
    {
        statusUpEffectCreate = callback;
    }
    public void SetStatusDownEffectCreateCall(Func<Transform, SpriteEffectController> callback)
    {
        statusDownEffectCreate = callback;
    }
    public void SetStatusLabelCreateCall(Action<string, Vector2> callback)
    {
        statusLabelCreate = callback;
    }
    public void SetBuddyLabelCreateCall(Action<string, Vector2> callback)
    {
        buddyLabelCreate = callback;
    }
    public void SetHitTypeCall(Func<HitType, Transform, SpriteEffectController> callback)
    {
        hitTypeCall = callback;
    }

    /// <summary>
    /// Starts the label queue at once, so labels added later show one by one during BattleUpdate.
    /// </summary>
    public void InitStatusLabelController()
    {
        statusLabelController = new StatusLabelController();
        statusLabelController.SetOwner(this);
        statusLabelController.Begin();
    }

    /// <summary>
    /// Lists each buff label from the compute result. With none, the "ineffective" label is shown
    /// and no effect plays; otherwise the status-up effect plays once for all of them.
    /// </summary>
    public void CreateStatusUp()
    {
        if (statusUpEffectCreate == null)
        {
            return;
        }
        if (computeResult.isBuff)
        {
            StringBuilder sb = CYSAREX.Utility.getBuilderInstance();
            foreach (IBuff es in computeResult.fine.Values)
            {
                sb.AppendLine(es.label);
            }
            if (sb.Length == 0)
            {
                sb.AppendLine(IneffLabel);
            }
            else
            {
                statusUpEf = statusUpEffectCreate(controller.cachedTransform);
                statusUpEf.SetPlayEndDestroy(true);
                statusUpEf.PlayEffect();
            }
            statusLabelCreate(sb.ToString().TrimEnd('\r', '\n'), ctrlPos);
        }
    }
    /// <summary>
    /// Needs a buddy buff, a controller and a mounted unit; the label is queued and its up effect
    /// plays when the label comes out.
    /// </summary>
    public void CreateBuddyStatus()
    {
        if (status.buddy == null)
        {
            return;
        }
        if (controller == null)
        {
            return;
        }
        if (!_isFieldMount)
        {
            return;
        }
        statusLabelController.Add(status.buddy.text, new Action(() =>
        {
            SpriteEffectController upEffect = statusUpEffectCreate(controller.cachedTransform.parent);
            GameUtility.SetTransFakeIdentity(upEffect.cachedTransform, controller.cachedTransform);
            upEffect.SetPlayEndDestroy(true);
            upEffect.PlayEffect();
        }));
    }
    public void BeginControlStatusLabel()
    {
        statusLabelController.Begin();
    }
    public void StopControlStatusLabel()
    {
        statusLabelController.Stop();
    }
    public bool IsFinishedStatusUp()
    {
        return statusUpEf == null;
    }

    /// <summary>
    /// Only runs when a speed-down effect factory exists and lineBack is nonzero; lineBack is 0 in
    /// this class unless a subclass overrides it.
    /// </summary>
    public void LineBackTest()
    {
        if (statusDownEffectCreate != null && lineBack != 0)
        {
            statusLabelCreate(LineBackLabel, ctrlPos);
            statusDownEf = statusDownEffectCreate(controller.cachedTransform);
            statusDownEf.SetPlayEndDestroy(true);
            statusDownEf.PlayEffect();
            ReplaceSpeedIcon(statusDownEf);
        }
    }
    /// <summary>
    /// Three outcomes: debuffs or a line-back show labels and the down effect, a miss shows the
    /// miss label at the waist, and a debuff attack that did nothing shows the ineffective label. A
    /// player unit that takes a real debuff also counts toward a sub-mission.
    /// </summary>
    public void CreateStatusDown()
    {
        if (statusDownEffectCreate == null)
        {
            return;
        }
        if (computeResult.isDeBuff || lineBack != 0)
        {
            StringBuilder sb = CYSAREX.Utility.getBuilderInstance();
            foreach (IBuff es in computeResult.bad.Values)
            {
                sb.AppendLine(es.label);
            }
            if (lineBack != 0)
            {
                sb.AppendLine(LineBackLabel);
            }
            if (sb.Length == 0)
            {
                sb.AppendLine(IneffLabel);
            }
            else
            {
                statusDownEf = statusDownEffectCreate(controller.cachedTransform);
                statusDownEf.SetPlayEndDestroy(true);
                statusDownEf.PlayEffect();
                ReplaceSpeedIcon(statusDownEf);
                if(isPlayer)
                {
                    gm.AddSubAchivement(GameConfig.SubMissionConditionType.Disease, 1);
                }
            }
            statusLabelCreate(sb.ToString().TrimEnd('\r', '\n'), ctrlPos);
        }
        else if (computeResult.isMiss)
        {
            Vector3 pos = WaistPosition;
            // Converts the waist from world to virtual-screen units, half the screen height per
            // world unit, to match the miss emitter.
            pos *= SystemConfig.virtualScreenHeight * 0.5f;
            missEmit(pos);
        }
        else if (computeResult.isDeBuffAtk)
        {
            statusLabelCreate(IneffLabel, ctrlPos);
        }
    }
    public bool IsFinishedStatusDown()
    {
        return statusDownEf == null;
    }
    /// <summary>
    /// Swaps the looping stand-by effect for the matching start effect at the same spot. The end
    /// timer is set to the start effect's label time plus 0.3 seconds, so IsAtkStandEffectWait
    /// keeps reporting true until it runs down in BattleUpdate.
    /// </summary>
    public void AtkStandEffectDestroy()
    {
        if (standEf)
        {
            SpriteEffectController endEffect = null;
            switch (atkType)
            {
                case UseAttackType.Attack:
                    break;
                case UseAttackType.Skill:
                    endEffect = startSkillEffect();
                    break;
                case UseAttackType.Secret:
                    endEffect = startSecretEffect();
                    break;
            }
            if (endEffect)
            {
                endEffect.cachedTransform.localPosition = standEf.cachedTransform.localPosition + cStandEfOffset;
                endEffect.parentLink = controller;
                endEffect.PlayEffect();
                endEffect.SetPlayEndDestroy(true);
                standEndEfTime = endEffect.GetCurrentLabelTime() + 0.3f;
            }
            Destroy(standEf.cachedGameObject);
        }
    }
    /// <summary>
    /// Cycles Attack, Skill, Secret, Attack, but each step goes through the attackType setter, so a
    /// step without enough chakra falls to Attack. With max chakra 10 and 12 stored, Attack goes to
    /// Skill, and Skill tries Secret, fails and drops to Attack.
    /// </summary>
    public bool UseAtkChange()
    {
        switch (atkType)
        {
            case UseAttackType.Attack:
                attackType = UseAttackType.Skill;
                break;
            case UseAttackType.Skill:
                attackType = UseAttackType.Secret;
                break;
            case UseAttackType.Secret:
                attackType = UseAttackType.Attack;
                break;
        }
        if (changeAtkType && battleGaugeFrame)
        {
            battleGaugeFrame.PushFrame();
        }
        return changeAtkType;
    }
    private Vector3 dragStartPos = Vector3.zero;
    /// <summary>
    /// While dragged, the icon follows the pointer at 2x (back) or 1.28x (front) scale and is drawn
    /// above the others; on release it returns to its starting place and scale.
    /// </summary>
    public void DragBuddy(bool isFront, bool isDrag, Vector2 position)
    {
        if (battleGauge)
        {
            if (isDrag)
            {
                battleGauge.charaIcon.cachedTransform.localScale =
                    Vector3.one * (!isFront ? 2.0f : 1.28f);
                battleGauge.charaIcon.cachedTransform.localPosition = position;
                battleGauge.charaIcon.depth = 10;
            }
            else
            {
                battleGauge.charaIcon.cachedTransform.localScale = Vector3.one;
                battleGauge.charaIcon.cachedTransform.localPosition = dragStartPos;
                battleGauge.charaIcon.depth = -20;
            }
        }
    }
    /// <summary>
    /// Boss boost may double the rule's chakra gain, e.g. 3 becomes 6.
    /// </summary>
    public virtual void PileUpChakra()
    {
        AddChakra(status.GetPileUpChakra() * (_bossBoost.IsDoubleHealChakra() ? 2 : 1));
    }
    /// <summary>
    /// Gains are refused under ChakraBind, but losses still apply. The value is clamped to 0 to
    /// twice the max: max 10, stored 15, add 8 gives 20. Any hidden chakra waiting to be shown is
    /// discarded because the gauge now shows the true value.
    /// </summary>
    private void AddChakra(int value)
    {
        if (0 < value && status.buff.GetBuff(BuffType.ChakraBind).isActive)
        {
            return;
        }
        if (!isAlive)
        {
            return;
        }
        int max = max_chakra;
        int maxX2 = max * 2;
        _chakra = Mathf.Clamp(_chakra + value, 0, maxX2);
        collects.Clear();
        if (battleGauge && 0 < max)
        {
            battleGauge.UpdateGauge(_chakra);
        }
        if (comboSphere != null)
        {
            comboSphere.UpdateValue(_chakra);
        }
        if (value != 0)
        {
            changeChakra = true;
        }
    }
    /// <summary>
    /// Pushes the stored value to the gauge and spheres, and flags a change so the ready effect is
    /// checked again.
    /// </summary>
    public void UpdateChakraGauge()
    {
        if (battleGauge)
        {
            battleGauge.UpdateGauge(_chakra);
        }
        if (comboSphere != null)
        {
            comboSphere.UpdateValue(_chakra);
        }
        changeChakra = true;
    }
    /// <summary>
    /// Chakra values that have been added but not yet shown, one per point, in order.
    /// </summary>
    private Queue<int> collects = new Queue<int>();
    /// <summary>
    /// Adds chakra one point at a time and queues each value without touching the gauge, so
    /// EmitComboChakra can show the gain as flying spheres later. From 8 with max 10, adding 3
    /// queues 9, 10 and 11.
    /// </summary>
    public bool AddHiddenChakra(int value)
    {
        if (value <= 0 || status.buff.GetBuff(BuffType.ChakraBind).isActive)
        {
            return false;
        }
        if (!isAlive)
        {
            return false;
        }
        int max = max_chakra;
        int maxX2 = max * 2;
        for (int i = 0; i < value; i++)
        {
            _chakra = Mathf.Clamp(_chakra + 1, 0, maxX2);
            collects.Enqueue(_chakra);
        }
        return true;
    }

    /// <summary>
    /// Takes up to value queued points and sends the last one to the sphere display. With 9, 10, 11
    /// queued, emitting 2 sends 10 and leaves 11; an empty queue sends nothing.
    /// </summary>
    public void EmitComboChakra(int value, Vector2 emitPoint)
    {
        if (comboSphere == null)
        {
            return;
        }
        int result = -1;
        for (int i = 0; i < value; i++)
        {
            if (collects.Count == 0) {
                break;
            }
            result = collects.Dequeue();
        }
        if (0 <= result)
        {
            comboSphere.Collect(result, emitPoint);
        }
    }

    /// <summary>
    /// The sphere count is capped at the real chakra so the gauge never shows more than is stored;
    /// the frame gets a small 1.05 pulse.
    /// </summary>
    private void ChakraCountStart(int count)
    {
        count = Mathf.Min(count, current_chakra);
        if (battleGaugeFrame)
        {
            battleGaugeFrame.MultiScaleFrame(1.05f);
        }
        if (battleGauge)
        {
            battleGauge.UpdateGauge(count);
        }
        changeChakra = true;
    }
    /// <summary>
    /// Player units only, and only on frames without a pending change: the ready effect is made
    /// when a skill is usable and chakra is not bound, and removed otherwise. Every frame it is
    /// moved to the controller's ground at waist x, slightly toward -z.
    /// </summary>
    private void UpdateChakraEffect()
    {
        if (!changeChakra && isPlayer)
        {
            if (!buff.GetBuff(BuffType.ChakraBind).isActive && isUseChakra(UseAttackType.Skill))
            {
                if (!chakraEf)
                {
                    chakraEf = chakraEffect();
                    chakraEf.parentLink = controller;
                    chakraEf.PlayEffect(true, false);
                    chakraEf.SetActive(controller.isActive && !blindEnabled);
                }
            }
            else if (chakraEf)
            {
                Destroy(chakraEf.cachedGameObject);
            }
        }
        if (chakraEf && chakraEf.isActive)
        {
            Vector3 pos = controller.waistPosition;
            pos.y = controller.cachedTransform.position.y;
            chakraEf.cachedTransform.position = pos;
            chakraEf.cachedTransform.localPosition += (Vector3.back * 0.1f);
        }
        changeChakra = false;
    }

    /// <summary>
    /// A skill needs a skill id and at least one gauge of chakra; a secret needs a secret id and
    /// two gauges. A pending counter allows either regardless of chakra.
    /// </summary>
    public virtual bool isUseChakra(UseAttackType uat)
    {
        switch (uat)
        {
            case UseAttackType.Skill:
                return skill.id != 0 && (max_chakra <= _chakra || status.buff.isCounterWait);
            case UseAttackType.Secret:
                return secret.id != 0 && (max_chakra * 2 <= _chakra || status.buff.isCounterWait);
            default:
                return false;
        }
    }

    /// <summary>
    /// The strongest attack the chakra allows; unlike isUseChakra, a pending counter does not count
    /// here.
    /// </summary>
    public UseAttackType currentMaxType
    {
        get
        {
            if (secret.id != 0 && max_chakra * 2 <= _chakra)
            {
                return UseAttackType.Secret;
            }
            else if (skill.id != 0 && max_chakra <= _chakra)
            {
                return UseAttackType.Skill;
            }
            return UseAttackType.Attack;
        }
    }
    /// <summary>
    /// The cost is one gauge for a skill and two for a secret. For a counter skill, costing 4
    /// against a gauge of 10, counter mode takes 6 and otherwise 4. A random check on the ability
    /// rate may cap the cost at the ability count, and boss boost may make it zero; the return says
    /// whether either applied.
    /// </summary>
    public virtual bool ChakraConsumption(AttackParamInfo paramInfo,bool isCounterMode)
    {
        int max = 0;
        float noConsumeRate = 0;
        int noConsumeCount = 0;
        switch (paramInfo.atkType)
        {
            case UseAttackType.Attack:
                max = 0;
                noConsumeRate = 0.0f;
                break;
            case UseAttackType.Skill:
                max = max_chakra;
                noConsumeRate = status.ability.consumeSkill;
                noConsumeCount = status.ability.consumeSCount;
                break;
            case UseAttackType.Secret:
                max = max_chakra * 2;
                noConsumeRate = status.ability.consumeSecret;
                noConsumeCount = status.ability.consumeSSCount;
                break;
        }
        bool abl = false;
        if (paramInfo.compute.isExCounter())
        {
            int consume = Mathf.Min(max, paramInfo.compute.isExCounterChakra());
            max = isCounterMode ? (max - consume) : consume;
        }
        if (gm.IsTurnRandCheck(noConsumeRate)) {
            max = Mathf.Min(max, noConsumeCount);
            abl = true;
        }
        if (_bossBoost.IsNoUseChakra())
        {
            max = 0;
            abl = true;
        }
        AddChakra(-max);
        return abl;
    }

    public void TutorialChakraMax()
    {
        if (btm.isTutorial)
        {
            AddChakra(max_chakra * 2);
        }
    }
    /// <summary>
    /// A mounted unit gains the chakra hidden and shows it as flying spheres; an unmounted unit
    /// adds it directly.
    /// </summary>
    public void ChakraMax()
    {
        if (_isFieldMount)
        {
            AddHiddenChakra(max_chakra * 2);
            EmitComboChakra(max_chakra * 2, ctrlPos);
        }
        else
        {
            AddChakra(max_chakra * 2);
        }
    }

    #region Unused

    public override void AddReactiveType(AIPattern.AIReactiveType.Flag flag)
    {
        return;
    }

	public virtual void ResetReactiveType()
    {
        _reactiveType = 0;
    }
    //ダメージが削りきりダメージであるかを判定する。
    private bool isFinishDamage(int damage)
    {
        // Only a boss or a boss body counts; the damage finishes it when hp does not exceed it,
        // e.g. hp 300 and damage 300 gives true.
        return (isBoss || bossParts == BossBase.Parts.Body) && !(hp > damage);
    }

    protected void Start()
    {
    }

    #endregion

    #endregion
    #region Battle
    
    public void SetMotionSpeed(float speed)
    {
        controller.SetPlaySpeed(speed);
    }
    /// <summary>
    /// While a counter is pending the unit idles in the chain pose; otherwise it stands. The
    /// skill-motion flag is cleared so BattleUpdate stops pulling the sprite forward in depth.
    /// </summary>
    public bool AnimIdle()
    {
        SetMotionSpeed(1.0f);
        if (status.buff.isCounterWait)
        {
            controller.PlayChain();
        }
        else
        {
            controller.PlayStand();
        }
        isSkillMotion = false;
        return false;
    }
    public void AnimChainIdle()
    {
        if (controller)
        {
            controller.PlayChain();
        }
    }

    public bool isMultiAttackMotion()
    {
        return controller.isMultiLabel();
    }
    public void AnimAttack()
    {
        controller.SetVoice(new string[] { info.unit.attackVoice1, info.unit.attackVoice2 });
        controller.PlayAttack();
    }
    public void AnimAttackChain()
    {
        controller.SetVoice(new string[] { info.unit.attackVoice1, info.unit.attackVoice2 });
        controller.PlayAttackChain();
    }
    public void AnimEx_Idle()
    {
        if (controller)
        {
            controller.PlayEx_Wait();
        }
    }

    public SpriteUnitController.AnimRef GetExAnimation()
    {
        return controller.GetExAnimation();
    }

    public void PresetAnimEx_Action(bool faceReset)
    {
        if (faceReset)
        {
            controller.SetExIndex(status.buff.ExCounterId, false);
        }
        GetExAnimation().owner = controller;
    }

    /// <summary>
    /// Marks a skill motion so BattleUpdate draws the sprite one unit nearer in z. The voice
    /// follows the type: the skill voice for Skill, the secret voice otherwise.
    /// </summary>
    public void AnimEx_Action(bool fakeReset)
    {
        if (fakeReset)
        {
            controller.SetExIndex(status.buff.ExCounterId, false);
        }
        isSkillMotion = true;
        controller.SetVoice(new string[] { attackType == UseAttackType.Skill ? info.unit.skillVoice : info.unit.sSkillVoice });
        if (gm && !isBossParts)
        {
            // Motions made with a target area move the camera: the offset shifts by half the area
            // width, and when the unit is not its own target the follow point moves back by half
            // of the motion's back offset. Zoom fits the area width plus the back offset plus a
            // 150-unit margin; other motions follow the controller's camera transform.
            if (controller.isExMakeMotion())
            {
                controller.makeOffset.x += _targetAreaWidth * 0.5f;
                float offsetX = isCurrentTarget ? 0.0f : (_targetAreaWidth * 0.5f) - ((_targetAreaWidth + SkillMotionBack.x) * 0.5f);
                gm.SafeFollowTo((viewCenterPosition.FlipY() + (controller.GetReverse() ? Vector2.right : Vector2.left) * offsetX));
                gm.SafeZoom((_targetAreaWidth + SkillMotionBack.x + 150) * gm.invWidth);
            }
            else
            {
                gm.SafeTargetFollowRoot(controller.cameraTransform, controller.cameraTransform);
            }
        }
        controller.PlayEx_Action();
    }

    /// <summary>
    /// If this attacker has counter damage against the defender, the loss is previewed, a finishing
    /// effect plays for a boss whose total damage kills it, and the damage label is emitted.
    /// Returns whether a counter was shown.
    /// </summary>
    public bool SimulateCounter(ICalculateObject defender)
    {
        if (computeResult.counterDmg.ContainsKey(defender))
        {
            int damage = computeResult.counterDmg[defender];
            if (simulate != null)
            {
                simulate(-damage);
            }
            if (isFinishDamage(computeResult.totalDamage))
            {
                gm.PlayFinishEffect(this);
            }
            slipEmit(damage);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Runs only for the first viewer, and only when the two units are on opposite sides; absorbed
    /// heal is then previewed and shown unless heal is bound.
    /// </summary>
    public void SimulateAbsoption(ICalculateObject defender)
    {
        if (computeResult.viewUnit.Count == 0 && (isDefender ^ defender.isDefender))
        {
            computeResult.viewUnit.Add(defender);
            int heal = computeResult.heal;
            if (heal != 0 && !buff.GetBuff(BuffType.HealBind).isActive)
            {
                if (simulate != null)
                {
                    simulate(heal);
                }
                healEmit(heal);
            }
        }
    }

    /// <summary>
    /// Called by the controller on each hit of an attacker's motion. Damage labels are emitted once
    /// per damage result, on the last hit or on a linked hit; side results such as counter, absorb,
    /// heal and bind labels run once per attacker, on its last hit. Returns true when a hit effect
    /// should play; protect or barrier turn it off.
    /// </summary>
    public bool AnimDamage(CharacterUnit attacker, HitType hitType, string endLabel, bool lastHit)
    {
        bool ret = false;

        Vector2 worldPosition = WaistTopPosition;
        bool protectF = computeResult.buffProtect.Contains(attacker);
        bool barrierF = false;
        bool healBindF = false;
        bool chakraBindF = false;
        bool lastView = computeResult.lastView;
        bool finishDamage = false;
        DamageResult dr = computeResult.GetDamageResult(attacker);
        // On the last visible hit, a boss finish effect may play; the push moves on now unless the
        // attacker will do it from its blow callback.
        if (lastHit)
        {
            if (lastView)
            {
                if (isFinishDamage(computeResult.totalDamage))
                {
                    gm.PlayFinishEffect(this);
                    finishDamage = true;
                }
                if (computeResult.isPush && !attacker.isBlowTag)
                {
                    UpdatePushPoint();
                }
            }
        }
        int damageNum = 0;
        if (dr != null)
        {
            // On attached controls only the last hit is treated as the real one.
            bool attach = controller.isAttachCtrl && !lastHit;
            // An uncalculated result on a normal hit means a decoy took it: the decoy effect
            // plays, the sprite and shadow hide, and a miss sound and label appear.
            if (!dr.calculate && !attach)
            {
                if (controller.isActive && attacker != this)
                {
                    SpriteEffectController scapeEffect = scapeGoatEffectCreate(controller.cachedTransform);
                    scapeEffect.SetPlayEndDestroy(true);
                    scapeEffect.PlayEffect();
                    controller.SetActive(false);
                    if (shadow)
                    {
                        shadow.SetActive(false);
                    }
                    SingleObject<AudioManager>.instance.SEPlay("SE_21_hit_miss", SingleObject<ExternalData>.instance.getSEVolume);
                    missEmit(worldPosition);
                    if (!dr.isView)
                    {
                        if (lastHit || dr.isLink)
                        {
                            dr.isView = true;
                        }
                    }
                }
            }
            else
            {
                controller.SetActive(true);
                if (shadow && !shadow.isActive && !isBossParts)
                {
                    shadow.SetActive(true);
                }
                // A calculated hit shows the hit motion unless protect or barrier blocked it,
                // except that attached controls always show it, and an attacker hitting itself
                // never does.
                if (dr.calculate)
                {
                    damageNum = dr.total;
                    bool oneHit = ((!dr.isProtect && !dr.isBarrier) || attach) && attacker != this;
                    if (oneHit)
                    {
                        controller.PlayHit(endLabel, !lastHit || !lastView || !finishDamage);
                    }
                    hitEmit(attacker);
                    if (!dr.isView)
                    {
                        if (dr.isLink || lastHit)
                        {
                            damageEmit(new BattleLabelManager.DamageParams(dr));
                            if (simulate != null)
                            {
                                simulate(-damageNum);
                            }
                            dr.isView = true;
                        }
                    }
                }
                else if (attacker != this)
                {
                    controller.PlayHit(endLabel, !lastHit || !lastView || !finishDamage);
                }
                ret = true;
            }
            protectF |= dr.isProtect;
            barrierF |= dr.isBarrier;
            controller.BossDamageCallback();
        }
        if (lastHit)
        {
            // viewUnit records attackers already handled, so a second last hit from the same
            // attacker does not repeat counter, absorb or heal.
            if (!computeResult.viewUnit.Contains(attacker))
            {
                ret |= attacker.SimulateCounter(this);
                if (computeResult.absDmg.ContainsKey(attacker))
                {
                    if (buff.GetBuff(BuffType.HealBind).isActive)
                    {
                        healBindF = true;
                    }
                    else
                    {
                        int heal = computeResult.absDmg[attacker];
                        if (simulate != null)
                        {
                            simulate(heal);
                        }
                        healEmit(heal);
                    }
                    ret = true;
                }
                if (computeResult.heal != 0)
                {
                    if (buff.GetBuff(BuffType.HealBind).isActive)
                    {
                        healBindF = true;
                    }
                    else
                    {
                        if (simulate != null)
                        {
                            simulate(computeResult.heal);
                        }
                        healEmit(computeResult.heal);
                    }
                }
                if (0 < computeResult.chakra)
                {
                    chakraBindF = buff.GetBuff(BuffType.ChakraBind).isActive;
                }
                computeResult.viewUnit.Add(attacker);
                attacker.SimulateAbsoption(this);
            }
        }
        // Labels are stacked one per line, e.g. protect and heal bind give two lines.
        string statusLabel = string.Empty;
        if (protectF)
        {
            statusLabel += (ProtectLabel + "\n");
        }
        if (barrierF)
        {
            statusLabel += (BarrierLabel + "\n");
        }
        if (healBindF)
        {
            statusLabel += (HealBindLabel + "\n");
        }
        if (chakraBindF)
        {
            statusLabel += (ChakraBindLabel + "\n");
        }
        if (protectF || barrierF)
        {
            ret = false;
        }
        if (!string.IsNullOrEmpty(statusLabel))
        {
            statusLabelCreate(statusLabel, ctrlPos);
        }
        if (ret)
        {
            SpriteEffectController hitEffect = hitTypeCall(hitType, controller.waistTransform);
            if (hitEffect)
            {
                hitEffect.parentLink = controller;
                hitEffect.SetPlayEndDestroy(true);
                if (dr != null)
                {
                    // Attribute results change the hit look: 1 uses the doubled scale and colour,
                    // -1 the reduced scale and colour, other values normal scale.
                    switch (dr.attr)
                    {
                        case 1:
                            hitEffect.cachedTransform.localScale = cTwiceHitScale;
                            hitEffect.mixColor = cTwiceColor;
                            break;
                        case -1:
                            hitEffect.cachedTransform.localScale = cReliefHitScale;
                            hitEffect.mixColor = cReliefColor;
                            break;
                        default:
                            hitEffect.cachedTransform.localScale = Vector3.one;
                            break;
                    }
                }
            }
            // Chain hits route the effect's ink callbacks to the attacker's controller so the ink
            // trail follows the attacker.
            if (attacker.chainHit && hitEffect != null)
            {
                hitEffect.SetSumiBlurOnCallback(attacker.controller.SumiBlurOnCallback);
                hitEffect.SetSumiBlurOffCallback(attacker.controller.SumiBlurOffCallback);
                hitEffect.SetSumiDamageSplashCallerCallback(attacker.controller.SumiDamageSplashCallerCallback);
                hitEffect.SetSumiDamageSplashTargetCallback(attacker.controller.SumiDamageSplashTargetCallback);
            }
        }
        return ret;
    }

    /// <summary>
    /// Plays a plain hit on a mounted unit without touching hp. On the last hit it runs the pending
    /// item impact preview, and a boss that is already dead plays its finish effect.
    /// </summary>
    private bool HitMotion(HitType hitType, string endLabel, bool lastHit)
    {
        if (!_isFieldMount)
        {
            return false;
        }
        controller.PlayHit(endLabel, true);
        SpriteEffectController hitEffect = hitTypeCall(hitType, controller.waistTransform);
        if (hitEffect)
        {
            hitEffect.parentLink = controller;
            hitEffect.SetPlayEndDestroy(true);
        }
        if (lastHit)
        {
            if (_exImpact != null)
            {
                _exImpact.Simulate();
            }
        }
        if (isBoss || bossParts == BossBase.Parts.Body)
        {
            if (lastHit && !isAlive)
            {
                gm.PlayFinishEffect(this);
            }
        }
        return true;
    }

    private void HitPlay(string endLabel, float startTime,float stopTime)
    {
        controller.PlayHit(endLabel, startTime, stopTime);
    }

    public SpriteUserSettingManager.UserDataDetail GetAnimDetail()
    {
        return controller.GetCurrentAnimDetail();
    }
    public int GetAttackHitCount()
    {
        return controller.GetAttackHitCount();
    }
    public int GetChainAttackHitCount()
    {
        return controller.GetChainAttackHitCount();
    }
    public int GetExAttackHitCount()
    {
        return controller.GetExAttackHitCount();
    }

    public bool isPlay()
    {
        return controller.isPlay();
    }
    public bool isPlayLoop()
    {
        return controller.isPlayLoop();
    }
    public void Stop()
    {
        controller.Stop();
    }
    public void SetTargetState(bool isTarget)
    {
        SetMask(isTarget, StateColor.Target);
    }
    public void SetSelectState(bool isTarget)
    {
        SetMask(isTarget, StateColor.Select);
    }
    public void SetTranslucentState(bool isTarget)
    {
        SetMask(isTarget, StateColor.Translucent);
    }
    public void SetPauseLockState(bool isTarget)
    {
        SetMask(isTarget, StateColor.PauseLock);
    }
    public bool isTargetState()
    {
        return IsMask(StateColor.Target);
    }
    public bool isTranslucentState()
    {
        return IsMask(StateColor.Translucent);
    }
    public bool isPauseLockState()
    {
        return IsMask(StateColor.PauseLock);
    }
    /// <summary>
    /// Does nothing before a controller is attached; the clone keeps its own masks.
    /// </summary>
    private void SetMask(bool isTarget, StateColor state)
    {
        if (!controller)
        {
            return;
        }
        if (isTarget)
        {
            controller.SetStateMask(state);
        }
        else
        {
            controller.RemoveStateMask(state);
        }
    }
    private bool IsMask(StateColor state)
    {
        return controller && controller.IsStateMask(state);
    }
    public void SetChainHitEffect(bool value)
    {
        chainHit = value;
    }

    public bool IsPlateCover()
    {
        return battleGauge && battleGauge.cover;
    }

    public void PrevTurnUpdate()
    {
        status.TurnUpdateConnectBuff();
    }

	/// <summary>
	/// Order matters: buffs and connects advance first so later sums use this turn's values,
	/// passives are rebuilt after computeResult is cleared, then heal, chakra gain and slip damage
	/// are applied in that order.
	/// </summary>
	public virtual void TurnUpdate()
	{
		//ターン変化に伴うアニメーション、数値の設定
        if (controller)
        {
            AnimIdle();
        }
        atkType = UseAttackType.Attack;

        status.buff.TurnUpdate();
        status.hide.TurnUpdate();
        status.TurnUpdateConnectBuff();
        _attackInfo.UpdateChangeCircle(status.buff);
        // When a transformation ends, an end effect plays if a factory is set and the controller
        // returns to its normal node.
        if (status.buff.isTransExit())
        {
            if (transEndEffectCreate != null)
            {
                SpriteEffectController endEffect = transEndEffectCreate();
                GameUtility.SetTransFakeIdentity(endEffect.cachedTransform, controller.cachedTransform);
                endEffect.SetPlayEndDestroy(true);
                endEffect.PlayEffect();
            }
            controller.ChangeNode(false);
            controller.SetNode();
        }
        computeResult.Reset();
        UpdatePassiveStatus();
        // Turn heal adds the buddy heal while mounted, field heals at the unit's position, connect
        // heals, the ability heal and the TurnHeal buff. Heal bind zeroes it before it is applied.
        int healP = (status.buddy == null || !_isFieldMount) ? 0 : status.buddy.heal;
        int chakraP = 0;
        foreach (BattleScript.FieldBuff cu in _fieldEnumerator)
        {
            cu.AddBuffPoint(mapPosition, ref healP, ref chakraP);
        }
        for (int i = status.connect.Length - 1; 0 <= i; i--)
        {
            healP += status.connect[i].heal;
        }
        healP += ability.heal + buff.GetBuff(BuffType.TurnHeal).getInt;
        if (0 < healP)
        {
            if (status.buff.GetBuff(BuffType.HealBind).isActive)
            {
                healP = 0;
            }
            CalcHeal(healP);
            healEmit(healP);
        }
        // Field chakra is blocked only when a gimmick chakra bind hits a mounted unit.
        if (0 < chakraP)
        {
            if (!_gRes.chakraBind || !_isFieldMount)
            {
                AddChakra(chakraP);
            }
        }
        // Slip sums flat enemy-field damage at the position and the Slip buff's fraction of
        // current hp, rounded up: 0.1 of 453 hp adds 46.
        int slip = 0;
        foreach (BattleScript.FieldBuff cu in _fieldEnumeratorEnemy)
        {
            slip += cu.GetFixDamage(mapPosition);
        }
        if (status.buff.GetBuff(BuffType.Slip).isActive)
        {
            SingleObject<AudioManager>.instance.SEPlay("SE_95_slipdamage", SingleObject<ExternalData>.instance.getSEVolume);
            slip += Mathf.CeilToInt(status.buff.GetBuff(BuffType.Slip).getFloat * hp);
        }
        if (0 < slip)
        {
            slipEmit(slip);
            CalcDamage(slip);
        }
	}
    /// <summary>
    /// Counts above zero mean valid, and the count is passed on.
    /// </summary>
    private void InstantBuff(BuffType type,int num,bool forceUnMount,StringBuilder sb)
    {
        InstantBuff(type, 0 < num, num,forceUnMount, sb);
    }
    /// <summary>
    /// A flag form that passes a count of 1.
    /// </summary>
    private void InstantBuff(BuffType type, bool valid, bool forceUnMount, StringBuilder sb)
    {
        InstantBuff(type, valid, 1,forceUnMount, sb);
    }
    /// <summary>
    /// Applies an instant buff when valid and either mounted or forced. Its label is added only
    /// when it was not active before and the unit is mounted, so a renewed buff is not announced
    /// twice. An invalid case clears the instant value.
    /// </summary>
    private void InstantBuff(BuffType type, bool valid, int num, bool forceUnMount, StringBuilder sb)
    {
        if (valid && (forceUnMount || _isFieldMount))
        {
            IBuff gBuff = status.buff.GetBuff(type);
            if (gBuff.isActive == false && _isFieldMount)
            {
                sb.AppendLine(gBuff.label);
            }
            gBuff.SetInstant(num);
        }
        else
        {
            status.buff.GetBuff(type).SetInstant(0);
        }
    }
    /// <summary>
    /// A reset-debuff gimmick clears debuffs while mounted and adds a label only if there were
    /// debuffs. Buff labels go to the buff builder and debuffs to the debuff builder; skill bind
    /// alone is applied even to an unmounted unit.
    /// </summary>
    private void InstantGimmickValidUpdate(GimmickResult gResult)
    {
        if (!gResult.valid)
        {
            return;
        }
        if (gResult.resetDebuff && _isFieldMount)
        {
            if (status.buff.isDebuff())
            {
                gBuffLabel.AppendLine(GimmickLabel_ResetDebuff);
            }
            status.buff.DebuffReset();
        }
        InstantBuff(BuffType.AtkUp, gResult.atkUpRate,false, gBuffLabel);
        InstantBuff(BuffType.SpeedUp, gResult.spdUpRate,false, gBuffLabel);
        InstantBuff(BuffType.Relief, gResult.reduceDamageRate,false, gBuffLabel);
        InstantBuff(BuffType.AtkDown, gResult.atkDownRate,false, gDebuffLabel);
        InstantBuff(BuffType.Slip, gResult.slip,false, gDebuffLabel);
        InstantBuff(BuffType.SpeedDown, gResult.spdDownRate,false, gDebuffLabel);
        InstantBuff(BuffType.HealBind, gResult.healBind,false, gDebuffLabel);
        InstantBuff(BuffType.SkillBind, gResult.skillBind,true, gDebuffLabel);
        InstantBuff(BuffType.ChangeBind, gResult.changeBind,false, gDebuffLabel);
        InstantBuff(BuffType.Bind, gResult.bind,false, gDebuffLabel);
        InstantBuff(BuffType.ChakraBind, gResult.chakraBind,false, gDebuffLabel);
    }
    /// <summary>
    /// Shows the gimmick result at stand time: gimmick entries are cleared, the shared builders are
    /// emptied, buffs are applied, the labels are returned, and the whole result is reset.
    /// </summary>
    public void StandUpdate_GimmickResult(out string buffLabel, out string debuffLabel)
    {
        _gRes.gimmicks.Clear();
        gBuffLabel.Length = 0;
        gDebuffLabel.Length = 0;
        InstantGimmickValidUpdate(_gRes);
        buffLabel = gBuffLabel.ToString();
        debuffLabel = gDebuffLabel.ToString();
        _gRes.AllReset();
    }
    /// <summary>
    /// Applies the turn's gimmick result: heal is cancelled under any heal bind, poison, damage and
    /// heal labels are emitted, and buffs go to this unit and to a living back buddy. Chakra gains
    /// come as spheres while losses show a burst. Barrier and protect take the strongest of gimmick
    /// and connect values, and the collected labels are shown before the result is reset.
    /// </summary>
    public void TurnUpdate_GimmickResult()
    {
        _gRes.Refresh();
        int barrier = 0;
        int protect = 0;
        gBuffLabel.Length = 0;
        gDebuffLabel.Length = 0;
        if (_gRes.valid)
        {
            if (status.buff.GetBuff(BuffType.HealBind).isActive || _gRes.healBind)
            {
                _gRes.heal = 0;
            }
            if (0 < _gRes.poison)
            {
                slipEmit(_gRes.poison);
            }
            if (0 < _gRes.damage)
            {
                damageEmit(new BattleLabelManager.DamageParams(_gRes.damage));
            }
            if (0 < _gRes.heal)
            {
                healEmit(_gRes.heal);
            }
            if (0 < _gRes.barrier)
            {
                barrier = _gRes.barrier;
            }
            if (_isFieldMount)
            {
                InstantGimmickValidUpdate(_gRes);
                if (currentBuddy != null && currentBuddy.isBack && currentBuddy.back.isAlive)
                {
                    // The back unit writes into the same static builders, so its labels show on
                    // this unit's effect.
                    currentBuddy.back.InstantGimmickValidUpdate(_gRes);
                }
            }
            if (0 < _gRes.chakra)
            {
                AddHiddenChakra(_gRes.chakra);
                EmitComboChakra(_gRes.chakra, ctrlPos);
            }
            else if (_gRes.chakra < 0)
            {
                if (comboSphere != null)
                {
                    comboSphere.LostEmit(ctrlPos);
                }
                AddChakra(_gRes.chakra);
            }
        }
        else
        {
            gBuffLabel.AppendLine(GimmickLabel_Invalid);
        }
        // Only the largest barrier and protect apply, not their sum; e.g. gimmick 2 and connects 1
        // and 3 give 3.
        for (int i = status.connect.Length - 1; 0 <= i; i--)
        {
            BattleScript.ConnectBuff cu = status.connect[i];
            barrier = Mathf.Max(barrier, cu.barrier);
            protect = Mathf.Max(protect, cu.protect);
        }
        CheckConditionedBuff();
        CheckAttribute();
        InstantBuff(BuffType.Barrier, barrier,true, gBuffLabel);
        InstantBuff(BuffType.Protect, protect,true, gBuffLabel);
        // The last-turn chakra heal and damage flags stay set only while the gimmick keeps causing
        // them.
        if (!_gRes.isChakraHeal)
        {
            status.buff.isLastChakraHeal = false;
        }
        if (!_gRes.isChakraDamage)
        {
            status.buff.isLastChakraDamage = false;
        }
        SetStatusEffect(gBuffLabel.ToString(), gDebuffLabel.ToString());
        _gRes.Reset();
    }
    /// <summary>
    /// Applies gimmick damage to hp after labels were shown; trap damage on a boss counts toward a
    /// sub-mission first.
    /// </summary>
    public void TurnUpdate_GimmickDamageResult()
    {
        if (isBoss || bossParts == BossBase.Parts.Body)
        {
            if (_gRes.isTrapDamage)
            {
                gm.SetSubAchivement(GameConfig.SubMissionConditionType.SkillLastAttack, 1);
            }
        }
        CalcDamage(_gRes.totalDamage);
        _gRes.DamageRefresh();
    }

    /// <summary>
    /// The buff label and up effect show at once; the debuff part runs when the up effect is
    /// destroyed, or at once with no buff, so the two never overlap. Label x is moved by the
    /// waist's world offset from the controller, scaled to screen units.
    /// </summary>
    public void SetStatusEffect(string buff, string debuff)
    {
        SpriteEffectController buffUpEffect = null;
        Transform waistT = controller.waistTransform;
        if (!string.IsNullOrEmpty(buff))
        {
            buffUpEffect = statusUpEffectCreate(waistT);
            Vector2 pos = ctrlPos;
            pos.x += (waistT.position.x - controller.cachedTransform.position.x) *
                SystemConfig.virtualScreenHeight * 0.5f;
            statusLabelCreate(buff.TrimEnd('\n', '\r'), pos);
            buffUpEffect.SetPlayEndDestroy(true);
            buffUpEffect.PlayEffect();
        }
        Action nex = new Action(() =>
            {
                if (string.IsNullOrEmpty(debuff))
                {
                    return;
                }
                SpriteEffectController debuffDownEffect = statusDownEffectCreate(waistT);
                Vector2 pos = ctrlPos;
                pos.x += (waistT.position.x - controller.cachedTransform.position.x) *
                    SystemConfig.virtualScreenHeight * 0.5f;
                statusLabelCreate(debuff.TrimEnd('\n', '\r'), pos);
                debuffDownEffect.SetPlayEndDestroy(true);
                debuffDownEffect.PlayEffect();
            }
            );
        if (buffUpEffect)
        {
            buffUpEffect.SetDestroyEndCallback(nex);
        }
        else
        {
            nex();
        }
    }
    /// <summary>
    /// Revives the unit, clears debuffs and shows one chakra point flying from its map position,
    /// mirrored when the world is mirrored.
    /// </summary>
    public void ContinueRefresh()
    {
        UpdateAlive();
        buff.DebuffReset();
        AddHiddenChakra(1);
        Vector2 mp = mapPosition.FlipY();
        if (mirrorWorld)
        {
            mp.x = -mp.x;
        }
        EmitComboChakra(1, mp);
        changeChakra = true;
    }

    /// <summary>
    /// Hides the plate and, for non-boss units, the stand-by, chakra, shadow and rarity effects;
    /// buff effects are hidden too through buffVisible.
    /// </summary>
    public virtual void BlindBegin()
    {
        blindEnabled = true;
        controller.SetStateMask(StateColor.Blind);
        if (hudSprite)
        {
            hudSprite.cachedGameObject.SetActive(false);
        }
        if (!isBossParts)
        {
            if (standEf)
            {
                standEf.cachedGameObject.SetActive(false);
            }
            if (chakraEf)
            {
                chakraEf.cachedGameObject.SetActive(false);
            }
            if (shadow)
            {
                shadow.cachedGameObject.SetActive(false);
            }
            if (rareEf)
            {
                rareEf.cachedGameObject.SetActive(false);
            }
        }
        buffVisible = false;
    }
    /// <summary>
    /// Clear and Restart only toggle the mask while blind is on; side effects stay hidden until
    /// BlindEnd.
    /// </summary>
    public void BlindClear()
    {
        if (blindEnabled)
        {
            controller.RemoveStateMask(StateColor.Blind);
            buffVisible = false;
        }
    }
    public void BlindRestart()
    {
        if (blindEnabled)
        {
            controller.SetStateMask(StateColor.Blind);
            buffVisible = false;
        }
    }
    public virtual void BlindEnd()
    {
        blindEnabled = false;
        controller.RemoveStateMask(StateColor.Blind);
        if (hudSprite)
        {
            hudSprite.cachedGameObject.SetActive(true);
        }
        if (!isBossParts)
        {
            if (standEf)
            {
                standEf.cachedGameObject.SetActive(true);
            }
            if (chakraEf)
            {
                chakraEf.cachedGameObject.SetActive(true);
            }
            if (shadow)
            {
                shadow.cachedGameObject.SetActive(true);
            }
            if (rareEf)
            {
                rareEf.cachedGameObject.SetActive(true);
            }
        }
        buffVisible = true;
    }
    /// <summary>
    /// Pauses the sprite and clears selection masks; BattleUpdate resumes the sprite.
    /// </summary>
    public virtual void UpdateReset()
    {
        if (!controller)
        {
            return;
        }
        controller.Pause(true);
        controller.RemoveStateMask(StateColor.Target);
        controller.RemoveStateMask(StateColor.Select);
        controller.RemoveStateMask(StateColor.Translucent);
        if (clone_unit)
        {
            clone_unit.RemoveStateMask(StateColor.Target);
        }
    }
    public void UpdateShadowPosition()
    {
        UpdateShadowPosition(mapPosition, false);
    }
    public void UpdateBlowPosition(Vector2 point)
    {
        UpdateShadowPosition(point, true);
    }
    /// <summary>
    /// Moves the afterimage toward point: a normal update walks it toward the map position, a blow
    /// carries it along the blow path.
    /// </summary>
    private void UpdateShadowPosition(Vector2 point, bool isBlow)
    {
        // The clone is made from the live controller once and marked as a shadow; its start
        // position is the current view position.
        if (!clone_unit && controller)
        {
            clone_unit = Instantiate<SpriteUnitController>(controller);
            clone_unit.parentLink = controller;
            clone_unit.StateMaskClear();
            clone_unit.SetStateMask(StateColor.Shadow);
            clone_unit.CopyShadow(controller);
            clone_unit.CopyInit(controller);
            _shadowPosition = _viewPosition;
        }
        // A hidden clone restarts from the view position each time it is shown again.
        if (!clone_unit.isActive)
        {
            _shadowPosition = _viewPosition;
            clone_unit.CopyInit(controller);
        }
        if (!clone_shadow && shadow)
        {
            clone_shadow = Instantiate<SpriteEffectController>(shadow);
            clone_shadow.CloneSet();
            clone_shadow.cachedTransform.parent = shadow.cachedTransform.parent;
            clone_shadow.cachedTransform.localScale = shadow.cachedTransform.localScale;
            clone_shadow.SetRenderQueue(shadow.GetRenderQueue());
        }
        // Each call closes 20% of the remaining gap, so the clone eases in: a gap of 100 leaves
        // 80, then 64.
        Vector2 diff = (point - _shadowPosition) * 0.2f;
        if (clone_unit)
        {
            clone_unit.SetActive(true);
            clone_unit.SetReverse(isBlow ? controller.GetReverse() : 0 < diff.x);
            // The squared step picks the pose: 0.5 or less stands. Larger steps scale play speed
            // by step length: a step of (3, 4) has length 5, giving 0.5 clamped, times 0.8 plus
            // 0.2, or 0.6; lengths of 10 or more give 1.0.
            float moveSpeed = diff.sqrMagnitude; 
            bool moveFlag = isBlow;
            if (moveSpeed <= 0.5f)
            {
                clone_unit.SetPlaySpeed(1.0f);
                clone_unit.PlayStand();
            }
            else
            {
                moveFlag = true;
                clone_unit.SetPlaySpeed(Mathf.Clamp01(Mathf.Sqrt(moveSpeed) * 0.1f) * 0.8f + 0.2f);
                if (isBlow)
                {
                    clone_unit.PlayStand();
                }
                else
                {
                    clone_unit.PlayMove();
                }
            }
            // Small normal steps are not applied, so the clone stays put once it is close; blows
            // always move it. Depth z comes from y in the same way as BattleUpdate.
            if (moveFlag)
            {
                _shadowPosition += diff;
                Vector3 mp = _shadowPosition.FlipY();
                mp.z = mp.y * gm.invHeight * 100.0f;
                if (mirrorWorld)
                {
                    mp.x = -mp.x;
                }
                clone_unit.cachedTransform.localPosition = mp;
            }
        }
        if (clone_shadow)
        {
            clone_shadow.SetActive(true);
        }
    }
    /// <summary>
    /// Hides an active clone and plays a removal effect where it stood, with an optional cancel
    /// sound.
    /// </summary>
    public void ShadowUnitReset(bool cancelSE)
    {
        if (clone_unit && clone_unit.isActive)
        {
            clone_unit.PlayStand();
            clone_unit.SetActive(false);
            SpriteEffectController effect = removeShadowEfCreate(controller.cachedTransform.parent);
            effect.cachedTransform.localScale = Vector3.one;
            effect.cachedTransform.localPosition = clone_unit.cachedTransform.localPosition;
            effect.SetPlayEndDestroy(true);
            effect.PlayEffect();
            if (cancelSE)
            {
                SingleObject<AudioManager>.instance.SEPlay("SE_86_buddy_change", SingleObject<ExternalData>.instance.getSEVolume);
            }
        }
        if (clone_shadow && clone_shadow.isActive)
        {
            clone_shadow.SetActive(false);
        }
    }
    public void ShadowUnitReset_NoEffect()
    {
        if (clone_unit)
        {
            clone_unit.SetActive(false);
        }
        if (clone_shadow)
        {
            clone_shadow.SetActive(false);
        }
    }
    /// <summary>
    /// Puts trans at the controller's waist x on the controller's ground line, with depth from y
    /// plus zOffset; 100 gives shadows a larger z than the body and -0.1 a slightly smaller one.
    /// </summary>
    protected void SetFakeWaistUnder(SpriteUnitController ctrl,Transform trans,float zOffset)
    {
        trans.position = ctrl.waistPosition;
        Vector3 pos = trans.localPosition;
        pos.y = ctrl.cachedTransform.localPosition.y;
        pos.z = pos.y * gm.invHeight * 100.0f + zOffset;
        trans.localPosition = pos;
    }
    /// <summary>
    /// Per-frame update for an attached controller. The sprite is placed first: off-screen when
    /// unmounted, eased back along a push, otherwise at the view position, with depth from y.
    /// Attached effects are then moved, pending flags are turned into effects, and the status label
    /// queue advances.
    /// </summary>
    public override void BattleUpdate()
    {
        if (!controller)
        {
            return;
        }
        controller.Pause(false);
        if (controller)
        {
            if (!_mount)
            {
                ctrlPos = cNoMountOffset;
            }
            else if (0 < pushDispT)
            {
                ctrlPos = (_viewPosition - pushDispVector * GameUtility.EaseInQuint(pushDispT * (1.0f / cPushDispT))).FlipY();
            }
            else
            {
                ctrlPos = _viewPosition.FlipY();
            }
            // Depth grows with y so units lower on screen sort in front; a skill motion pulls one
            // unit nearer.
            ctrlPos.z = ctrlPos.y * gm.invHeight * 100.0f + (isSkillMotion ? -1 : 0);
            if (mirrorWorld)
            {
                ctrlPos.x = -ctrlPos.x;
            }
            controller.cachedTransform.localPosition = ctrlPos;
            controller.BattleUpdate();
            controller.BattleLateUpdate();
        }
        if (0f < standEndEfTime)
        {
            standEndEfTime = Mathf.Max(0f, standEndEfTime - Time.deltaTime);
        }
        if (clone_unit && clone_unit.isActive)
        {
            clone_unit.BattleUpdate();
        }
        if (comboSphere != null)
        {
            comboSphere.Update();
        }
        if (attrCtrl != null)
        {
            attrCtrl.Update(oneAddLoop);
        }
        // Takes the next buff effect only while mounted and none is held; the enumerator must be
        // set before a mounted update.
        if (!_buffEffect && _isFieldMount && _buffEnumerator.MoveNext())
        {
            _buffEffect = _buffEnumerator.Current;
            _buffTrans = _buffEffect == null ? null : _buffEffect.transform;
        }
        // Toggles the buff effect only when its active state differs from buffVisible.
        if (_buffEffect && _buffEffect.activeInHierarchy ^ buffVisible)
        {
            _buffEffect.SetActive(buffVisible);
        }

        // Push time counts down in seconds; 0.6 takes 0.6 seconds.
        if (0f < pushDispT)
        {
            pushDispT = Mathf.Clamp01(pushDispT - Time.deltaTime);
        }
        if (lastRiseUp && battleGaugeFrame && battleGauge)
        {
            battleGauge.SetAddition(oneAddLoop);
        }
        if (shadow)
        {
            SetFakeWaistUnder(controller, shadow.cachedTransform, 100.0f);
        }
        if (_buffTrans)
        {
            SetFakeWaistUnder(controller, _buffTrans, -0.1f);
        }
        if (healEf)
        {
            SetFakeWaistUnder(controller, healEf.cachedTransform, -0.1f);
        }
        if (clone_shadow && clone_unit && clone_shadow.isActive)
        {
            SetFakeWaistUnder(clone_unit, clone_shadow.cachedTransform, 100.0f);
        }
        if (hudSprite)
        {
            hudSprite.cachedTransform.position = controller.headPosition;
            hudSprite.cachedTransform.localPosition += cHudSpriteOffset;
        }

        if (isKillUpEffect)
        {
            statusLabelController.Add(AtkUpLabel, new Action(SetStatusUpEffect));
            isKillUpEffect = false;
        }
        if (riseUpEffect)
        {
            SetStatusUpEffect();
            riseUpEffect = false;
        }
        if (enableSumiBlur)
        {
            AddSumiBlur();
        }
        // Replaces the stand-by effect for the new type; Attack leaves none. Boss parts never get
        // one, but the flag is still cleared.
        if (changeAtkType)
        {
            if (!isBossParts)
            {
                if (standEf)
                {
                    Destroy(standEf.cachedGameObject);
                }
                switch (atkType)
                {
                    case UseAttackType.Attack:
                        break;
                    case UseAttackType.Skill:
                        standEf = standSkillEffect();
                        break;
                    case UseAttackType.Secret:
                        standEf = standSecretEffect();
                        break;
                }
                if (standEf)
                {
                    standEf.parentLink = controller;
                    standEf.PlayEffect(true, false);
                }
            }
            changeAtkType = false;
        }
        // Stand-by and rarity effects follow the waist converted through the camera, but take the
        // controller's y and z so they sit on the unit's ground.
        if (standEf || rareEf)
        {
            Vector3 pos = controller.waistPosition * (SystemConfig.virtualScreenHeight * 0.5f);
            gm.SafeFollowConvertToPoint(ref pos, false);
            pos.y = ctrlPos.y;
            pos.z = ctrlPos.z;
            if (standEf)
            {
                standEf.cachedTransform.localPosition = pos + cStandEfOffset;
            }
            if (rareEf)
            {
                rareEf.cachedTransform.localPosition = pos + cRareEfOffset;
            }
        }
        UpdateChakraEffect();

        StatusLabelControlUpdate();
    }
    public void InvalidUpdate()
    {
        if (controller)
        {
            controller.BattleLateUpdate();
        }
    }

    private void StatusLabelControlUpdate()
    {
        statusLabelController.Update();
    }

    /// <summary>
    /// Back-row units only pulse the sphere and attribute effects.
    /// </summary>
    public void BackUpdate()
    {
        if (comboSphere != null)
        {
            comboSphere.Update();
        }
        if (attrCtrl != null)
        {
            attrCtrl.Update(oneAddLoop);
        }
    }
    /// <summary>
    /// Dead units keep the attribute effect at phase 0 so it stops pulsing.
    /// </summary>
    public virtual void DeadUpdate()
    {
        if (attrCtrl != null)
        {
            attrCtrl.Update(0f);
        }
    }
    public void BackDeadUpdate()
    {
        if (attrCtrl != null)
        {
            attrCtrl.Update(0f);
        }
    }
    public void SetIconColor(Color c)
    {
        if (battleGauge)
        {
            battleGauge.SetIconColor(c);
        }
    }
    /// <summary>
    /// Shows the sprite and its effects, snaps the view to the map position and cancels any push
    /// easing; the shadow stays hidden for boss parts.
    /// </summary>
    public virtual void MountController()
    {
        _viewPosition = mapPosition;
        _isFieldMount = true;
        if (controller)
        {
            controller.SetActive(true);
        }
        if (shadow)
        {
            shadow.SetActive(!isBossParts);
        }
        if (hudSprite)
        {
            hudSprite.cachedGameObject.SetActive(true);
        }
        if (standEf)
        {
            standEf.SetActive(true);
        }
        if (rareEf)
        {
            rareEf.SetActive(true);
        }
        if (chakraEf)
        {
            chakraEf.SetActive(true);
        }
        pushDispT = 0f;
        pushDispVector = Vector2.zero;
        UpdateAlive();
        riseUpEffect = false;
        if (lastRiseUp && battleGauge)
        {
            battleGauge.SetActiveAddition(true);
        }
    }
    /// <summary>
    /// Hides sprites and effects and ends the connect effect. The current buff effect is destroyed,
    /// so the enumerator supplies a new one on the next mount.
    /// </summary>
    public virtual void UnMountController()
    {
        _viewPosition = mapPosition;
        _isFieldMount = false;
        status.isConnectEffect = false;
        if (controller)
        {
            controller.SetActive(false);
        }
        if (shadow)
        {
            shadow.SetActive(false);
        }
        if (hudSprite)
        {
            hudSprite.cachedGameObject.SetActive(false);
        }
        if (standEf)
        {
            standEf.SetActive(false);
        }
        if (rareEf)
        {
            rareEf.SetActive(false);
        }
        if (chakraEf)
        {
            chakraEf.SetActive(false);
        }
        if (_buffEffect)
        {
            Destroy(_buffEffect);
        }
        riseUpEffect = false;
        if (lastRiseUp && battleGauge)
        {
            battleGauge.SetActiveAddition(false);
        }
    }
    private void OnDestroy()
    {
        if (hudSprite)
        {
            Destroy(hudSprite.cachedGameObject);
        }
    }
    /// <summary>
    /// Returns a fresh result object for the current type; subclasses may return other kinds.
    /// </summary>
    public virtual AttackInfo GetAttackInfo()
    {
        switch (attackType)
        {
            case UseAttackType.Skill:
                return new SkillInfo();
            case UseAttackType.Secret:
                return new SecretInfo();
            default:
                return new AttackInfo();
        }
    }
    public virtual bool IsAITurn()
    {
        return false;
    }
    public virtual bool IsResurrected()
    {
        return false;
    }
    public virtual bool IsActionWait()
    {
        return false;
    }
    public virtual void StartAddAction()
    {
    }
    public virtual void WaveTurn()
    {
    }
    public virtual void AIPreRefresh()
    {
    }
    public virtual void AIRefresh()
    {
    }
    public virtual bool AIRefreshImmediate()
    {
        return true;
    }
    public virtual int lineBack
    {
        get
        {
            return 0;
        }
        set
        {
        }
    }
    public virtual void SetSpeedProcess(BattleSpeedManager.ProcessModule process)
    {
    }
    public virtual void ReplaceSpeedIcon(SpriteEffectController downEffect)
    {
    }
    public virtual void SetControlPlayer(bool isControl)
    {
    }
    public virtual void SetHpBar(Func<HpBar> hpBarCall, int alert)
    {
    }
    /// <summary>
    /// Restores visuals after an interruption: dead units are unmounted, and the attack circle is
    /// rebuilt from the restored buffs.
    /// </summary>
    protected virtual void InterruptionSetUp()
    {
        if (!isAlive)
        {
            UnMountController();
        }
        UpdateAttackRange();
    }
    public void UpdateAttackRange()
    {
        _attackInfo.UpdateChangeCircle(status.buff);
    }
    /// <summary>
    /// aliveBoss counts from 1, so the gauge gets a zero-based remaining count.
    /// </summary>
    public void SetBossHPGauge(BattleVSGaugeModule bvgm, int aliveBoss, int bossCount, bool isSimulate = false)
    {
        bvgm.SetLife(info.hp, info.maxHp, aliveBoss - 1, bossCount);
        bvgm.SetAttribute(attribute);
        if (isSimulate)
        {
            bvgm.SetSkip();
        }
        attrCtrl.Set(bvgm);
    }
    /// <summary>
    /// Picks an attack, a target point and a search point for automatic play.
    /// </summary>
    public virtual ActionManager.ActionInfo GetAIActionInfo()
    {
        if (isDefender)
        {
            attackType = UseAttackType.Attack;
        }
        else
        {
            // Half the rolls ask for a skill, a quarter for a secret, a quarter for a normal
            // attack; the setter still drops to Attack when chakra is short, and skill bind forces
            // Attack.
            float rand = UnityEngine.Random.value;
            if (rand < 0.5f)
            {
                attackType = UseAttackType.Skill;
            }
            else if (0.75f < rand)
            {
                attackType = UseAttackType.Secret;
            }
            else
            {
                attackType = UseAttackType.Attack;
            }
            if (buff.GetBuff(BuffType.SkillBind).isActive)
            {
                attackType = UseAttackType.Attack;
            }
        }
        if (attackType != UseAttackType.Attack)
        {
            AnimEx_Idle();
        }
        AttackParamInfo currentInfo = paramInfo;
        AttackInfo actionInfo = GetAttackInfo();
        actionInfo.searchRot = currentInfo.circle.circleAngle;
        actionInfo.targetDeck = select(this, currentInfo.targetType);
        actionInfo.paramInfo = currentInfo;
        // One target: aim near the closest unit. Area attacks use the graded search point, or a
        // random in-range point if that finds none. With no target the unit stays where it is.
        CharacterUnit near = GameUtility.GetNearTarget<CharacterUnit>(mapPosition, actionInfo.targetDeck, this);
        Vector2 point;
        if (near)
        {
            if (currentInfo.isSingle)
            {
                point = GameUtility.GetAutoRangeRandomPoint(currentInfo.circle, near.mapPosition, -1f);
            }
            else
            {
                Vector2? gradePoint = GameUtility.GradeSearchPoint(currentInfo.circle, near, actionInfo.targetDeck);
                point = gradePoint.HasValue ? gradePoint.Value : GameUtility.GetAutoRangeRandomPoint(currentInfo.circle, near.mapPosition, -1f);
            }
        }
        else
        {
            point = mapPosition;
        }
        // Below 40% hp, a player unit heads for the front potion if there is one.
        if (isPlayer && _HpRatio < 0.4f)
        {
            Vector2? potionPoint = gm.GetFrontPotionPoint();
            if (potionPoint.HasValue)
            {
                point = potionPoint.Value;
            }
        }
        // The chosen point is clamped to the move area and then to any restrict-area circle.
        // Players search from that spot; others from the raw point. Both add the circle offset.
        actionInfo.selectPos = CalcCheckTargetPosition(moveAreaCall(this, point));
        actionInfo.searchPos = (isPlayer ? actionInfo.selectPos : point) + currentInfo.circle.OffsetToVector2();
        return actionInfo;
    }
    /// <summary>
    /// Only the first controller is accepted; later calls are ignored. Its hit, motion, ink and
    /// boss callbacks are wired back to this unit.
    /// </summary>
    public void SetSpriteController(SpriteUnitController controller)
    {
        if (this.controller)
        {
            return;
        }
        this.controller = controller;
        this.controller.SetOwner(this);
        this.controller.SetHitCallBack(new Func<CharacterUnit, HitType, string, bool, bool>(AnimDamage));
        this.controller.SetHitMotionCallBack(new Func<HitType, string, bool, bool>(HitMotion));
        this.controller.SetHitPlayCallBack(new Action<string, float, float>(HitPlay));
        this.controller.SetSumiBlurOnCallback(new Action<SumiData>(EmitSumiBlur));
        this.controller.SetSumiBlurOffCallback(new Action(ResetSumiLine));
        this.controller.SetSumiDamageSplashCallerCallback(new Action<SumiData>(SumiDamageSplashCaller));
        this.controller.SetSumiDamageSplashTargetCallback(new Action<SumiData, bool>(SumiDamageSplashTarget));
        this.controller.SetBossAnimationCallback(new Action<SpriteUserSettingManager.BossData>(BossAnimation));
        this.controller.SetBossEnableCallback(new Action<bool>((bool enable) =>
        {
            if (gm)
            {
                gm.BossEnable(enable, this);
            }
        }));
        if (isBossParts)
        {
            this.controller.SetBossDamageCallback(new Action(BossDamage));
        }
        // Rare units get the rarity effect (the extreme one when plus-limited), tinted by
        // attribute and shown only while mounted.
        if (_order.rare)
        {
            int attr = attribute;
            rareEf = _order.plus ? standExtremeEffect() : standRareEffect();
            if (rareEf)
            {
                rareEf.parentLink = controller;
                RareEffectUpdate(attr);
                rareEf.PlayEffect(true, false);
                rareEf.SetActive(_isFieldMount);
            }
        }
        // A unit restored while transformed starts on its transformed node.
        if (status.buff.isTransform())
        {
            controller.ChangeNode(true);
            controller.SetNode();
        }
        _viewPosition = mapPosition;
    }
    public void SetCutInCallBack(Action callback)
    {
        if (!controller)
        {
            return;
        }
        controller.SetCutInCallBack(callback);
    }
    /// <summary>
    /// Applies a pending transformation once, then zeroes it so it is not applied again.
    /// </summary>
    public void CallTransform()
    {
        if (computeResult.transTurn == 0)
        {
            return;
        }
        status.buff.AddTransform(computeResult.transTurn);
        computeResult.transTurn = 0;
    }
    /// <summary>
    /// Defers the push to the controller's blow callback; AnimDamage checks isBlowTag and leaves
    /// the push to it.
    /// </summary>
    public void SetupBlowCallBack()
    {
        isBlowTag = true;
        controller.SetBlowCallBack(new Action(() =>
        {
            UpdatePushPoint();
        }));
    }
    /// <summary>
    /// Destroys every owned sprite object and nulls the references, so a new controller can be
    /// attached.
    /// </summary>
    public virtual void RemoveSpriteController()
    {
        if (controller)
        {
            Destroy(controller.cachedGameObject);
        }
        controller = null;
        if (clone_unit)
        {
            Destroy(clone_unit.cachedGameObject);
        }
        clone_unit = null;
        if (clone_shadow)
        {
            Destroy(clone_shadow.cachedGameObject);
        }
        clone_shadow = null;
        if (shadow)
        {
            Destroy(shadow.cachedGameObject);
        }
        shadow = null;
        if (rareEf)
        {
            Destroy(rareEf.cachedGameObject);
        }
        rareEf = null;
        if (chakraEf)
        {
            Destroy(chakraEf.cachedGameObject);
        }
        chakraEf = null;
        if (hudSprite)
        {
            Destroy(hudSprite.cachedGameObject);
        }
        hudSprite = null;
    }
    /// <summary>
    /// The shadow starts hidden, follows the controller and is linked for blinding; MountController
    /// shows it again unless the unit is a boss part.
    /// </summary>
    public void SetShadowSprite(Func<SpriteEffectController> createShadowCall)
    {
        shadow = createShadowCall();
        shadow.parentLink = controller;
        shadow.SetActive(false);
        controller.SetBlindLinkEffect(shadow);
        if (isBossParts)
        {
            shadow.SetActive(false);
        }
    }
    public void ParentLinkController(SpriteController sprite)
    {
        if (sprite == null)
        {
            return;
        }
        sprite.parentLink = controller;
    }
    /// <summary>
    /// Marks the unit as its own target and clears the motion offset; ConvertCallObject changes
    /// both if any other module is listed.
    /// </summary>
    public void SetUserTargets(params IModuleAccessor[] modules)
    {
        controller.makeOffset = Vector3.zero;
        isCurrentTarget = true;
        controller.SetTarget(ConvertCallObject(modules));
    }
    public void SetUserOtherTargets(params IModuleAccessor[] modules)
    {
        controller.SetOtherTarget(ConvertCallObject(modules));
    }
    /// <summary>
    /// Skips null modules; any module other than this unit sets the motion offset and marks the
    /// unit as not its own target.
    /// </summary>
    private ICallObject[] ConvertCallObject(IModuleAccessor[] modules)
    {
        if (modules == null)
        {
            return null;
        }
        List<ICallObject> calls = new List<ICallObject>();
        foreach (IModuleAccessor module in modules)
        {
            if (module == null)
            {
                continue;
            }
            if (!module.Equals(this))
            {
                controller.makeOffset = SkillMotionBack;
                isCurrentTarget = false;
            }
            calls.Add(module.callObject);
        }
        return calls.ToArray();
    }

    /// <summary>
    /// Queues status labels and shows one per second while running. Each entry's optional action
    /// runs with its label, so effects match the text.
    /// </summary>
    public class StatusLabelController
    {
        private class Data
        {
            private Action callback;
            private string text = string.Empty;
            public Data() { }
            public Data(string text, Action callback = null)
            {
                this.text = text;
                this.callback = callback;
            }
            /// <summary>
            /// Shows the label at the owner's current position, then runs and drops the action so
            /// it cannot run twice.
            /// </summary>
            public void Call(CharacterUnit owner)
            {
                owner.buddyLabelCreate(text, owner.ctrlPos);
                if (callback != null)
                {
                    callback();
                }
                callback = null;
            }
        }

        private const float DISP_STATUSLABEL_WEIGHT = 1f;
        private float wait;
        private Queue<Data> data = new Queue<Data>();
        private bool update;
        private CharacterUnit owner;
        public StatusLabelController()
        {
            Init();
        }
        public void Init()
        {
            wait = 0f;
            data.Clear();
            update = false;
        }
        public void Add(string text, Action action = null)
        {
            data.Enqueue(new Data(text, action));
        }
        public void Begin()
        {
            update = true;
        }
        public void Stop()
        {
            update = false;
        }
        /// <summary>
        /// Shows nothing while stopped. After each label, the delay restarts at 1 second and counts
        /// down in real frame time.
        /// </summary>
        public void Update()
        {
            if (!update)
            {
                return;
            }
            if (0f < wait)
            {
                wait = Mathf.Max(0f, wait - Time.deltaTime);
            }
            else if (data.Any())
            {
                wait = DISP_STATUSLABEL_WEIGHT;
                data.Dequeue().Call(owner);
            }
        }
        public void SetOwner(CharacterUnit unit)
        {
            owner = unit;
        }
    }

    /// <summary>
    /// Per-unit battle state kept in one place so InterruptedUnit and the public getters can reach
    /// it.
    /// </summary>
    protected class Status
    {
        public GameManager.BuddyUnit currentBuddy = null;
        public BattleScript.AbilityBuff ability;
        public BattleScript.FieldBuff field;
        public float atkRate = 1.0f;
        public float defRate = 1.0f;
        public BattleCompute.BuffStatus buff = new BattleCompute.BuffStatus();
        public BattleScript.BuddyBuff buddy = null;
        public BattleScript.BuddyBuff buddySample = null;
        public BattleScript.ConnectBuff[] connect = new BattleScript.ConnectBuff[0];
        public bool isConnect = false;
        public bool isConnectEffect = false;
        public AttributeController attrCtrl = null;
        public HideStatus hide = new HideStatus();
        public RTPvPChamp.BattleRuleController rule = new RTPvPChamp.BattleRuleController();
        public DefeatedReceiver defeat = new DefeatedReceiver();
        public BattleScript.PassiveStatus passive = new BattleScript.PassiveStatus();
        public void TurnUpdateConnectBuff()
        {
            for (int i = connect.Length - 1; 0 <= i;i-- )
            {
                connect[i].TurnUpdate();
            }
        }

        /// <summary>
        /// Hidden attack bonuses times the rule's damage factor, e.g. 1.25 times 1.2 gives 1.5.
        /// </summary>
        public float GetAtkRate()
        {
            return hide.GetAtkRate(ability) * rule.GetDamage();
        }
        /// <summary>
        /// The displayed power adds the bad-condition bonus only while debuffed, then the ability
        /// bonus, then scales and rounds up: 100 plus 20 plus 10, at 1.2, gives 156.
        /// </summary>
        public int GetViewPower(int @base)
        {
            if (buff.isDebuff())
            {
                @base += passive.bad_condition_rise;
            }
            @base += ability.viewAtkRise;
            return Mathf.CeilToInt(@base * GetAtkRate());
        }
        /// <summary>
        /// (base times ability rate plus the ability bonus) times hidden speed, rounded up: 80 at
        /// 1.1 plus 5 is 93, at 1.1 it shows 103.
        /// </summary>
        public int GetViewSpeed(int @base)
        {
            return Mathf.CeilToInt((@base * ability.viewSpdRate + ability.viewSpdFix) * hide.GetSpdRate());
        }

        public float GetChainRate()
        {
            return rule.GetChain();
        }
        public float GetFollowRate()
        {
            return rule.GetFollow();
        }
        public float GetCriticalDamage()
        {
            // Four factors multiplied: passive critical damage, the CriticalDamageUp buff, the
            // rule factor and a global multiplier.
            return passive.critical_damage * buff.GetBuff(BuffType.CriticalDamageUp).getFloat * rule.GetCDamage() * GameUtility.CriticalUp;
        }

        public float GetLifeUpRate()
        {
            return rule.GetLifeUp();
        }

        public float GetCriticalRate()
        {
            return rule.GetCritical();
        }

        public int GetPileUpChakra()
        {
            return rule.GetChakra();
        }

        public int GetAttackCount()
        {
            return rule.GetAttack();
        }

        public bool IsSkillRange()
        {
            return rule.IsSkillRange();
        }

        /// <summary>
        /// With a deck each connect is rechecked and isConnect becomes true if any is active; a
        /// null deck resets them all. The effect flag survives only while a connect is active.
        /// </summary>
        public void UpdateConnectStatus(IEnumerable<CharacterUnit> deck)
        {
            isConnect = false;
            for (int i = connect.Length - 1; 0 <= i; i--)
            {
                if (deck != null)
                {
                    connect[i].SetUnit(deck);
                    isConnect |= connect[i].IsActive;
                }
                else
                {
                    connect[i].ResetUnit();
                }
            }
            isConnectEffect &= isConnect;
        }
    }

    /// <summary>
    /// Hidden modifiers that InterruptedUnit saves and restores: item and instant boosts, kill and
    /// defeat counts, and the item attack-up charge.
    /// </summary>
    [Serializable]
    public class HideStatus
    {
        public BattleItemLeagueData.ItemValue itemAtkUp = new BattleItemLeagueData.ItemValue();
        public BattleItemLeagueData.ItemValue itemSpdUp = new BattleItemLeagueData.ItemValue();
        public float instantAtkUp = 0f;
        public float instantSpdUp = 0f;
        public int kill = 0;
        public int defeated = 0;
        public int exAtkUpCount = 0;
        public float exAtkUp = 1.0f;
        public bool useExAtkUpTurn = false;
        public bool IsExAtkUp()
        {
            return 0 < exAtkUpCount;
        }
        /// <summary>
        /// Returns 1 when no charges remain. When asked to use a turn, one charge is spent at the
        /// next TurnUpdate, however often it was read.
        /// </summary>
        public float GetExAtkUp(bool turnDecrement)
        {
            if(!IsExAtkUp())
            {
                return 1.0f;
            }
            useExAtkUpTurn |= turnDecrement;
            return exAtkUp;
        }
        /// <summary>
        /// Starts at 1 plus instant attack-up; each kill and defeat build-up adds its step times
        /// the count, capped. With instant 0.1, step 0.05, cap 0.2 and 3 kills: 1.1 plus 0.15 gives
        /// 1.25.
        /// </summary>
        public float GetAtkRate(BattleScript.AbilityBuff ability)
        {
            float o = 1.0f + instantAtkUp;
            foreach(var bu in ability.buildUp)
            {
                o += Mathf.Min(bu.v1 * kill, bu.v2);
            }
            foreach (var bu in ability.defeatedBuildUp)
            {
                o += Mathf.Min(bu.v1 * defeated, bu.v2);
            }
            return o;
        }
        /// <summary>
        /// Spends one item charge if one was used this turn, never below zero, and ages the item
        /// boosts.
        /// </summary>
        public void TurnUpdate()
        {
            if(useExAtkUpTurn)
            {
                exAtkUpCount = System.Math.Max(0,exAtkUpCount - 1);
                useExAtkUpTurn = false;
            }
            itemAtkUp.TurnDecrement();
            itemSpdUp.TurnDecrement();
        }
        public void RemoveItemStatus(BattleItemManager.LeagueItemStatus item)
        {
            itemAtkUp.RemoveStatus(item);
            itemSpdUp.RemoveStatus(item);
        }
        public void UpdateItemStatus(BattleItemManager.LeagueItemStatus item, float t)
        {
            itemAtkUp.UpdateStatus(item, t);
            itemSpdUp.UpdateStatus(item, t);
        }
        /// <summary>
        /// 1 plus instant speed-up plus the item speed boost, e.g. 0.1 and 0.2 give 1.3.
        /// </summary>
        public float GetSpdRate()
        {
            return 1f + instantSpdUp + itemSpdUp.getValue;
        }
    }

    /// <summary>
    /// Collects ally-defeat heals during a turn; DefeatFriendResultReflect applies the sum and
    /// resets it.
    /// </summary>
    protected class DefeatedReceiver
    {
        private bool receive = false;
        private int heal = 0;
        private int count = 0;
        public bool IsReceive
        {
            get
            {
                return receive;
            }
        }
        public int Heal
        {
            get
            {
                return heal;
            }
        }
        public int DefeatCount
        {
            get
            {
                return count;
            }
        }
        public void SetReceive(int heal)
        {
            receive = true;
            this.heal += heal;
            ++count;
        }
        public void Reset()
        {
            receive = false;
            heal = 0;
            count = 0;
        }
    }

    /// <summary>
    /// Task that is finished once its predicate returns true; the predicate is checked each time
    /// the manager reads isEnd.
    /// </summary>
    public class LiteTask : GameManager.ITask
    {
        private Func<bool> task;
        public LiteTask(Func<bool> task)
        {
            this.task = task;
        }
        public bool isEnd
        {
            get
            {
                return task();
            }
        }
        public void Setup()
        {
        }
        public void UpdateReset()
        {
        }
        public void Update()
        {
        }
        public void Final()
        {
            task = null;
        }
    }

    #region UnitSpecificDataClass
    /// <summary>
    /// Per-frame step of a unit sequence: Update returns true when finished, and SetEndT sets where
    /// a move stops.
    /// </summary>
    public interface IUnitData
    {
        void SetEndT(float t);
        bool Update();
    }
    /// <summary>
    /// Moves the view position from one point to another over the length of the move clip, with an
    /// optional dash start.
    /// </summary>
    public class MoveUnitData : IUnitData
    {
        public enum Type
        {
            Start_Dash,
            Start_Run,
            Wait,
            Move,
        }
        private Type type = Type.Wait;
        private CharacterUnit unit;
        private Vector2 from = Vector2.zero;
        private Vector2 to = Vector2.zero;
        private float time;
        private float end;
        private float inv = 1.0f;
        private Action<CharacterUnit> endCall;
        /// <summary>
        /// The view position is put at the start point at once, so the sprite jumps there before
        /// the first Update.
        /// </summary>
        public MoveUnitData(CharacterUnit unit, Vector2 from, Vector2 to, bool startDash, Action<CharacterUnit> endCall)
        {
            this.unit = unit;
            unit._viewPosition = from;
            this.from = from;
            this.to = to;
            this.endCall = endCall;
            type = startDash ? Type.Start_Dash : Type.Start_Run;
            end = 1.0f;
        }

        public void SetEndT(float t)
        {
            end = t;
        }

        /// <summary>
        /// Dash: the start clip plays, then the unique move clip when it finishes. Run: the move
        /// starts at once. Either way inv makes time reach 1 at the end of the move clip: a
        /// 0.5-second clip gives inv 2.
        /// </summary>
        public bool Update()
        {
            switch (type)
            {
                case Type.Start_Dash:
                    {
                        float s, e;
                        unit.controller.GetUniqueMoveTime(out s, out e);
                        e -= s;
                        inv = 0 < e ? (1.0f / e) : 1.0f;
                        type = Type.Wait;
                        unit.dir = to - from;
                        unit.controller.PlayMoveStart();
                        break;
                    }
                case Type.Start_Run:
                    {
                        float s, e;
                        unit.controller.GetMoveTime(out s, out e);
                        e -= s;
                        inv = 0 < e ? (1.0f / e) : 1.0f;
                        type = Type.Move;
                        unit.dir = to - from;
                        unit.controller.PlayMove();
                        break;
                    }
                // Waits for the dash start clip to end before moving.
                case Type.Wait:
                    if (!unit.controller.isPlay())
                    {
                        type = Type.Move;
                        unit.controller.PlayMoveUnique();
                    }
                    break;
                // Position eases out along the path; passing end snaps to the eased end point,
                // runs the end callback once and reports done. An end of 0.6 stops before reaching
                // 'to'.
                case Type.Move:
                    time += Time.deltaTime * inv;
                    if (end < time)
                    {
                        unit._viewPosition = Vector2.Lerp(from, to, GameUtility.EaseOutCubic(end));
                        if (endCall != null)
                        {
                            endCall(unit);
                        }
                        return true;
                    }
                    else
                    {
                        unit.controller.SetLerpPlayer(GameUtility.EaseOutQuad(time));
                        unit._viewPosition = Vector2.Lerp(from, to, GameUtility.EaseOutCubic(time));
                    }
                    break;
            }
            return false;
        }
    }
    /// <summary>
    /// A run move that hides the sprite on arrival.
    /// </summary>
    public class ExitUnitData : MoveUnitData
    {
        public ExitUnitData(CharacterUnit unit, Vector2 from, Vector2 to)
            : base(unit, from, to, false, new Action<CharacterUnit>(u =>
            {
                u.controller.SetActive(false);
            }))
        { }
    }

    /// <summary>
    /// Teleport sequence: vanish with an effect, wait, reappear at the destination with the effect
    /// reversed, and finish when the effect ends.
    /// </summary>
    public class TeleportUnitData : IUnitData
    {
        public enum Type
        {
            Start,
            Out,
            In,
        }
        private Type type;
        private CharacterUnit unit;
        private SpriteEffectController effect;
        private Transform teleportTs;
        private bool stop;
        private float wait;
        private Vector2 to = Vector2.zero;
        private Func<bool> callback;
        private Func<bool> syncCall;
        private bool chain;
        /// <summary>
        /// 退場位置を設定
        /// </summary>
        public Vector2 exitPoint
        {
            set
            {
                // Only accepted while stopped, so the first exit point wins and the wait countdown
                // starts.
                if (!stop)
                {
                    return;
                }
                to = value;
                stop = false;
            }
        }

        /// <summary>
        /// True once the unit has vanished, its out effect has ended, and it still has no exit
        /// point.
        /// </summary>
        public bool isWaiting
        {
            get
            {
                return type == Type.Out && stop && !effect.isPlay();
            }
        }

        /// <summary>
        /// Chain form: starts stopped, waiting for an exit point, and uses the chain effect.
        /// </summary>
        public TeleportUnitData(CharacterUnit unit, float wait, Func<bool> callback)
        {
            this.unit = unit;
            this.callback = callback;
            this.wait = wait;
            stop = true;
            chain = true;
        }
        /// <summary>
        /// Direct form with a known destination; the state starts at Start and the effect is the
        /// normal teleport.
        /// </summary>
        public TeleportUnitData(CharacterUnit unit, Vector3 to, Func<bool> callback)
        {
            this.unit = unit;
            this.to = to;
            this.callback = callback;
        }

        public TeleportUnitData(CharacterUnit unit, Vector3 to, Func<bool> callback, Func<bool> syncCall)
        {
            this.unit = unit;
            this.to = to;
            this.callback = callback;
            this.syncCall = syncCall;
        }

        public void SetEndT(float t)
        {
        }
        public bool Update()
        {
            switch (type)
            {
                // Plays the out effect at the waist, facing the sprite, plus a second chain effect
                // in chain mode, then hides the sprite and its attached effects.
                case Type.Start:
                    teleportTs = unit.controller.waistTransform;
                    effect = !chain ? unit.teleportEffectCreate() : unit.chainTeleportCreate();
                    effect.cachedTransform.localScale
                        = new Vector3(unit.controller.GetReverse() ? -1f : 1f, 1f, 1f);
                    effect.cachedTransform.position = teleportTs.position;
                    effect.PlayEffect(string.Empty,"Start");
                    effect.parentLink = unit.controller;
                    if (chain)
                    {
                        SpriteEffectController chainEffect = unit.chainTeleportCreate();
                        chainEffect.cachedTransform.localScale = 
                            new Vector3(unit.controller.GetReverse() ? -1f : 1f, 1f, 1f);
                        chainEffect.cachedTransform.position = teleportTs.position;
                        chainEffect.PlayEffect(string.Empty, "Start");
                        chainEffect.SetPlayEndDestroy(true);
                        chainEffect.parentLink = unit.controller;
                    }
                    unit.controller.SetActive(false);
                    if (unit.rareEf)
                    {
                        unit.rareEf.SetActive(false);
                    }
                    if (unit.shadow)
                    {
                        unit.shadow.SetActive(false);
                    }
                    if (unit.chakraEf)
                    {
                        unit.chakraEf.SetActive(false);
                    }
                    type = Type.Out;
                    break;
                // The out effect tracks the waist while playing. It then stays hidden while
                // stopped or waiting; the wait only counts down after an exit point is set. A sync
                // check can hold it further.
                case Type.Out:
                    if (effect.isPlay())
                    {
                        effect.cachedTransform.position = teleportTs.position;
                    }
                    else if (stop || 0f < wait)
                    {
                        if (!stop)
                        {
                            wait = Mathf.Max(0f, wait - Time.deltaTime);
                        }
                        effect.SetActive(false);
                    }
                    else if (syncCall != null && !syncCall())
                    {
                        effect.SetActive(false);
                    }
                    else
                    {
                        // Reappears at the destination: the in effect is freed from the sprite and
                        // replayed in reverse, and the callback decides whether the unit is
                        // mounted, or not with no callback, until the In state sets it.
                        effect.parentLink = null;
                        effect.Pause(false);
                        effect.SetActive(true);
                        effect.PlayEffect("Start", string.Empty);
                        unit._viewPosition = to;
                        unit.controller.SetActive(true);
                        unit._mount = callback != null ? callback() : false;
                        if (unit.rareEf)
                        {
                            unit.rareEf.SetActive(true);
                        }
                        if (unit.shadow)
                        {
                            unit.shadow.SetActive(true);
                        }
                        if (unit.chakraEf)
                        {
                            unit.chakraEf.SetActive(true);
                        }
                        effect.SetPlayEndDestroy(true);
                        effect.cachedTransform.localScale
                            = new Vector3(unit.controller.GetReverse() ? -1f : 1f, 1f, 1f);
                        type = Type.In;
                    }
                    break;
                // The unit counts as mounted again; the effect follows the waist until it destroys
                // itself, and that ends the sequence.
                case Type.In:
                    unit._mount = true;
                    if (effect)
                    {
                        effect.cachedTransform.position = teleportTs.position;
                    }
                    else
                    {
                        teleportTs = null;
                        return true;
                    }
                    break;
            }
            return false;
        }
    }
    /// <summary>
    /// Plays the chain pose, then ends after a little over 1 second and runs the end callback.
    /// </summary>
    public class ChangeUnitData : IUnitData
    {
        public enum UniqueType
        {
            Wait,
            Change,
        }
        private UniqueType unique = UniqueType.Change;
        private CharacterUnit unit;
        private Action endCall;
        private float currentT = 0f;

        public ChangeUnitData(CharacterUnit unit, Action endCall)
        {
            this.unit = unit;
            this.endCall = endCall;
            unique = UniqueType.Wait;
        }

        public void SetEndT(float t)
        {
        }
        /// <summary>
        /// The first Update only starts the pose; time counts from the next frame.
        /// </summary>
        public bool Update()
        {
            switch (unique)
            {
                case UniqueType.Wait:
                    unique = UniqueType.Change;
                    unit.controller.PlayChain();
                    break;
                case UniqueType.Change:
                    currentT += Time.deltaTime;
                    if (1f < currentT)
                    {
                        if (endCall != null)
                        {
                            endCall();
                        }
                        return true;
                    }
                    break;
            }
            return false;
        }
    }
	/// <summary>
	/// Same timing as ChangeUnitData: chain pose, then end after a little over 1 second.
	/// </summary>
	public class ResurrectUnitData : IUnitData
	{
		public enum UniqueType
		{
			Wait,
			Resurrect,
		}
		private UniqueType unique = UniqueType.Resurrect;
		private CharacterUnit unit;
		private Action endCall;
		private float currentT = 0f;
		
		public ResurrectUnitData(CharacterUnit unit, Action endCall)
		{
			this.unit = unit;
			this.endCall = endCall;
			unique = UniqueType.Wait;
		}
		
		public void SetEndT(float t)
		{
		}
		public bool Update()
		{
			switch (unique)
			{
                case UniqueType.Wait:
                    unique = UniqueType.Resurrect;
                    unit.controller.PlayChain();
                    break;
				case UniqueType.Resurrect:
					currentT += Time.deltaTime;
					if (1f < currentT)
					{
						if (endCall != null)
						{
							endCall();
						}
						return true;
					}
					break;
			}
			return false;
		}
	}

    /// <summary>
    /// Same timing as the change sequence: chain pose, then finish after 1 second has passed.
    /// </summary>
    public class CreateUnitData : IUnitData {
        public enum UniqueType {
            Wait,
            Create,
        }
        private UniqueType unique = UniqueType.Create;
        private CharacterUnit unit;
        private Action endCall;
        private float currentT = 0f;

        public CreateUnitData(CharacterUnit unit, Action endCall) {
            this.unit = unit;
            this.endCall = endCall;
            unique = UniqueType.Wait;
        }

        public void SetEndT(float t) {
        }
        public bool Update() {
            switch (unique) {
            case UniqueType.Wait:
                unique = UniqueType.Create;
                unit.controller.PlayChain();
                break;
            case UniqueType.Create:
                currentT += Time.deltaTime;
                if (1f < currentT) {
                    if (endCall != null) {
                        endCall();
                    }
                    return true;
                }
                break;
            }
            return false;
        }
    }
    /// <summary>
    /// Same one-second chain-pose sequence as the other unit-specific classes.
    /// </summary>
    public class SplitUnitData : IUnitData {
        public enum UniqueType {
            Wait,
            Split,
        }
        private UniqueType unique = UniqueType.Split;
        private CharacterUnit unit;
        private Action endCall;
        private float currentT = 0f;

        public SplitUnitData(CharacterUnit unit, Action endCall) {
            this.unit = unit;
            this.endCall = endCall;
            unique = UniqueType.Wait;
        }

        public void SetEndT(float t) {
        }
        public bool Update() {
            switch (unique) {
            case UniqueType.Wait:
                unique = UniqueType.Split;
                unit.controller.PlayChain();
                break;
            case UniqueType.Split:
                currentT += Time.deltaTime;
                if (1f < currentT) {
                    if (endCall != null) {
                        endCall();
                    }
                    return true;
                }
                break;
            }
            return false;
        }
    }
    /// <summary>
    /// Same one-second chain-pose sequence, with the end callback after the wait.
    /// </summary>
    public class BuffUnitData : IUnitData {
        public enum UniqueType {
            Wait,
            Buff,
        }
        private UniqueType unique = UniqueType.Buff;
        private CharacterUnit unit;
        private Action endCall;
        private float currentT = 0f;

        public BuffUnitData(CharacterUnit unit, Action endCall) {
            this.unit = unit;
            this.endCall = endCall;
            unique = UniqueType.Wait;
        }

        public void SetEndT(float t) {
        }
        public bool Update() {
            switch (unique) {
            case UniqueType.Wait:
                unique = UniqueType.Buff;
                unit.controller.PlayChain();
                break;
            case UniqueType.Buff:
                currentT += Time.deltaTime;
                if (1f < currentT) {
                    if (endCall != null) {
                        endCall();
                    }
                    return true;
                }
                break;
            }
            return false;
        }
    }

    /// <summary>
    /// Effect of a random item on its owner. Its constructor applies immediate parts, Simulate
    /// shows the result once during the hit, and Commit applies damage or a buddy change if not
    /// already shown.
    /// </summary>
    public class ExImpact
    {
        private bool simulate;
        private int damage;
        private BattleItemLeagueData.RandomExType type;
        private CharacterUnit owner;
        /// <summary>
        /// Attack-up sets the charged bonus now; attract pushes the owner toward the item user and
        /// updates the push at once; damage stores the amount for later.
        /// </summary>
        public ExImpact(CharacterUnit owner,GameManager.RandomExItem item, BattleItemLeagueData.ExTypeParam param)
        {
            this.owner = owner;
            type = item.type;
            switch (item.type)
            {
                case BattleItemLeagueData.RandomExType.AtkUp:
                    owner.status.hide.exAtkUp = param.atkUpRate;
                    owner.status.hide.exAtkUpCount = param.atkUpCount;
                    break;
                case BattleItemLeagueData.RandomExType.Attract:
                    owner.push = item.user.mapPosition - owner.mapPosition;
                    gm.AddPushUnit(owner);
                    gm.PushCharacterUpdate();
                    break;
                case BattleItemLeagueData.RandomExType.PointChange:
                    break;
                case BattleItemLeagueData.RandomExType.Damage:
                    damage = param.damage.Value;
                    break;
            }
        }
        private GameManager gm
        {
            get
            {
                return GameManager.instance;
            }
        }
        /// <summary>
        /// Runs once, guarded by the simulate flag, so a repeated hit does not repeat labels or a
        /// buddy change.
        /// </summary>
        public void Simulate()
        {
            if (simulate)
            {
                return;
            }
            switch (type)
            {
                case BattleItemLeagueData.RandomExType.AtkUp:
                    owner.SetStatusUpEffect();
                    break;
                case BattleItemLeagueData.RandomExType.Attract:
                    owner.UpdatePushPoint();
                    break;
                case BattleItemLeagueData.RandomExType.PointChange:
                    owner._viewPosition = owner.mapPosition;
                    owner.pushDispT = 0f;
                    owner.isBlowTag = false;
                    break;
                case BattleItemLeagueData.RandomExType.Damage:
                    if (damage != 0)
                    {
                        owner.damageEmit(new BattleLabelManager.DamageParams(damage));
                    }
                    break;
                case BattleItemLeagueData.RandomExType.BuddyChange:
                    gm.ForcedChangeBuddy(owner.currentBuddy);
                    break;
            }
            simulate = true;
        }
        /// <summary>
        /// Damage is applied here even if it was shown earlier; the label and hit motion appear
        /// only if Simulate never ran.
        /// </summary>
        public void Commit()
        {
            switch (type)
            {
                case BattleItemLeagueData.RandomExType.Damage:
                    if (!simulate)
                    {
                        owner.damageEmit(new BattleLabelManager.DamageParams(damage));
                        owner.HitMotion(HitType.Hit, string.Empty, true);
                    }
                    owner.CalcDamage(damage,0);
                    break;
                case BattleItemLeagueData.RandomExType.BuddyChange:
                    if (!simulate)
                    {
                        gm.ForcedChangeBuddy(owner.currentBuddy);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// One attack's settings: its owner, area circle (base plus an optional buff override), target
    /// type and compute script.
    /// </summary>
    public class AttackParamInfo
    {
        public CharacterUnit owner;
        public bool rotTarget;
        public CircleData baseCircle;
        public CircleData changeCircle;
        public CircleData changeCirclePreview = null;
        private int circleId = 0;
        public Skill.TargetType targetType = Skill.TargetType.EnemyAll;
        public CharacterUnitCompute compute = new CharacterUnitCompute();
        private bool mirror = false;
        private UseAttackType attackType;
        public AttackParamInfo() { }
        /// <summary>
        /// A counter skill targets only the owner with a full 360 circle. Other skills copy their
        /// circle and may have the target type replaced by the ability.
        /// </summary>
        public AttackParamInfo(CharacterUnit unit, Skill skill,UseAttackType attackType)
        {
            owner = unit;
            this.attackType = attackType;
            compute.SetOwner(unit);
            compute.SetSkill(skill, attackType);
            if (compute.isExCounter())
            {
                baseCircle = new CircleData();
                baseCircle.param = 360;
                targetType = Skill.TargetType.Self;
            }
            else
            {
                baseCircle = SingleObject<ExternalData>.instance.GetCircleData(skill.circleId).Clone();
                int targetID = -1;
                switch (attackType)
                {
                    case UseAttackType.Skill:
                        targetID = owner.ability.changeTargetSkill;
                        break;
                    case UseAttackType.Secret:
                        targetID = owner.ability.changeTargetSecret;
                        break;
                }
                // A negative override keeps the skill's own target type; any other value replaces
                // it.
                targetType = (Skill.TargetType)(0 > targetID ? (int)skill.targetType : targetID);
            }
            rotTarget = false;
        }

        public UseAttackType atkType
        {
            get
            {
                return attackType;
            }
        }
        /// <summary>
        /// Single-target types aim at one ally or one enemy.
        /// </summary>
        public bool isSingle
        {
            get
            {
                return targetType == Skill.TargetType.Mine || targetType == Skill.TargetType.Enemy;
            }
        }
        public bool isNoSelf
        {
            get
            {
                return targetType == Skill.TargetType.MineNoSelf || targetType == Skill.TargetType.AllNoSelf;
            }
        }
        public bool isTarget
        {
            get
            {
                return targetType == Skill.TargetType.Enemy || targetType == Skill.TargetType.EnemyAll;
            }
        }
        public bool isSecretSkill
        {
            get
            {
                return attackType == UseAttackType.Secret;
            }
        }
        public CircleData circle
        {
            get
            {
                // The buff's changed circle wins while present; setting circle writes only the
                // base.
                return changeCircle != null ? changeCircle : baseCircle;
            }
            set
            {
                baseCircle = value;
            }
        }
        public string exCounterLabel
        {
            get
            {
                return compute.getExLabel();
            }
        }
        
        /// <summary>
        /// Flags the info as mirrored so later changed circles are mirrored too.
        /// </summary>
        public void CurrentMirror()
        {
            mirror = true;
            if (baseCircle != null)
            {
                baseCircle.Mirror();
            }
            if (changeCircle != null)
            {
                changeCircle.Mirror();
            }
        }
        
        /// <summary>
        /// When rotTarget is on and another unit is nearest, the circle turns to face it and its
        /// offset rotates with it. Otherwise the circle keeps its angle and the offset is added
        /// with y inverted.
        /// </summary>
        public void GetSearchPointRot(IEnumerable<CharacterUnit> targets, Vector2 point, out Vector2 search, out float rot, CircleData sample)
        {
            CircleData cache = sample != null ? sample : circle;
            if (rotTarget)
            {
                CharacterUnit near = GameUtility.GetNearTarget<CharacterUnit>(point, targets, owner);
                if (near && near != owner)
                {
                    float nearRot = 0.0f;
                    {
                        Vector2 dir = point - near.mapPosition;
                        // Angle of the vector from the nearest unit to the point, measured from
                        // +y: (0, 10) gives 0 and (10, 0) gives -90 degrees.
                        nearRot = Mathf.Atan2(-dir.x, dir.y) * Mathf.Rad2Deg;
                    }
                    rot = cache.circleAngle + nearRot;
                    search = point + GameUtility.VectorRotate(cache.OffsetToVector2(), nearRot).FlipY();
                    return;
                }
            }
            rot = cache.circleAngle;
            search = point;
            search.x += cache.circleOffsetX;
            search.y -= cache.circleOffsetY;
        }

        /// <summary>
        /// Reloads the circle only when the CircleChange id changes; an id of 0 removes the
        /// override.
        /// </summary>
        public void UpdateChangeCircle(BuffStatus buff)
        {
            IBuff cb = buff.GetBuff(BuffType.CircleChange);
            int c = !cb.isActive ? 0 : cb.getInt;
            if (circleId == c)
            {
                return;
            }
            circleId = c;
            // A mirrored info mirrors a clone, so the object returned by GetCircleData is not
            // changed.
            changeCircle = 0 < circleId ? SingleObject<ExternalData>.instance.GetCircleData((uint)circleId) : null;
            if (mirror && changeCircle != null)
            {
                changeCircle = changeCircle.Clone();
                changeCircle.Mirror();
            }
        }

        /// <summary>
        /// A gimmick is a valid target only if it is current and the attack does damage; its side
        /// rule must then fit the owner's side, and only all-unit, all-enemy or single-enemy
        /// attacks reach it.
        /// </summary>
        public bool isTargetGimmick(IGimmick gimmick)
        {
            if (!gimmick.CurrentTarget())
            {
                return false;
            }
            if (!compute.isDamageScript())
            {
                return false;
            }
            // All-target gimmicks accept any attack that is not a support gimmick; attacker and
            // defender gimmicks flip the side test when they are support gimmicks.
            switch (gimmick.status.data.target)
            {
                case Target.All:
                    return !gimmick.isSupport;
                case Target.Attacker:
                    if (owner.isDefender ^ gimmick.isSupport)
                    {
                        return false;
                    }
                    break;
                case Target.Defender:
                    if (owner.isAttacker ^ gimmick.isSupport)
                    {
                        return false;
                    }
                    break;
            }
            switch (targetType)
            {
                case Skill.TargetType.All:
                case Skill.TargetType.EnemyAll:
                    return true;
                case Skill.TargetType.Enemy:
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Keeps attribute displays on the hp bar, the VS gauge and the gauge frame in step with the
    /// unit's attribute.
    /// </summary>
    public class AttributeController
    {
        private CharacterUnit owner;
        private IBuff changeAttr;
        private HpBar hpBar;
        private BattleVSGaugeModule bvgm;
        private UnitBattleGuageFrame uvgf;
        /// <summary>
        /// Starts at -1, below any value attribute returns, so the first ChangeCheck always reports
        /// a change.
        /// </summary>
        private int lastAttribute = -1;
        public AttributeController(CharacterUnit owner)
        {
            this.owner = owner;
            changeAttr = owner.buff.GetBuff(BuffType.ChangeAttribute);
        }
        public void Set(HpBar hpBar)
        {
            Set<HpBar>(ref this.hpBar, hpBar);
        }
        public void Set(BattleVSGaugeModule bvgm)
        {
            Set<BattleVSGaugeModule>(ref this.bvgm, bvgm);
        }
        public void Set(UnitBattleGuageFrame uvgf)
        {
            Set<UnitBattleGuageFrame>(ref this.uvgf, uvgf);
        }
        /// <summary>
        /// Null or destroyed components are ignored, so an earlier valid display stays registered.
        /// </summary>
        private void Set<T>(ref T member, T value)
            where T : UnityEngine.Component
        {
            if (value)
            {
                member = value;
            }
        }
        /// <summary>
        /// Returns true only when the attribute changed since the last check, updating each
        /// registered display once.
        /// </summary>
        public bool ChangeCheck()
        {
            int attr = owner.attribute;
            if (lastAttribute == attr)
            {
                return false;
            }
            lastAttribute = attr;
            if (hpBar)
            {
                hpBar.SetAttributeName(attr);
            }
            if (bvgm)
            {
                bvgm.SetAttribute(attr);
            }
            if (uvgf)
            {
                uvgf.AttrChange(0.3f);
            }
            return true;
        }
        /// <summary>
        /// Drives the change-attribute glow with the pulse phase; the frame uses its front or back
        /// slot depending on the buddy's front unit.
        /// </summary>
        public void Update(float t)
        {
            if (changeAttr == null)
            {
                return;
            }
            bool e = changeAttr.isActive;
            if (hpBar)
            {
                hpBar.SetEffect(e, t);
            }
            if (bvgm)
            {
                bvgm.SetEffect(e, t);
            }
            if (uvgf && owner.currentBuddy != null)
            {
                if (owner.currentBuddy.front == owner)
                {
                    uvgf.SetFrontEffect(e, t);
                }
                else
                {
                    uvgf.SetBackEffect(e, t);
                }
            }
        }
    }
    /// <summary>
    /// Snapshot of a unit's battle state for resuming an interrupted battle. hide refers to the
    /// unit's own HideStatus object, since it is a class.
    /// </summary>
    [Serializable]
    public class InterruptedUnit
    {
        public bool isRecord = false;
        public float mapPosition_x = 0f;
        public float mapPosition_y = 0f;
        public float dir_x = 0f;
        public float dir_y = 0f;
        public bool reverse = false;
        public int chakra = 0;
        public int hp = 0;
        public int uniqueId = -1;
        public int turn = 0;
        public int atkTurn = 0;
        public int reactiveType = 0;
        public BuffStatus.InterruptedBuff buff = new BuffStatus.InterruptedBuff();
        public AIPattern.AIPatternController.MileStone AI = new AIPattern.AIPatternController.MileStone();
        public CharacterUnit.HideStatus hide = new CharacterUnit.HideStatus();
        public Wave waveData = new Wave();
        private CharacterUnit _unit = null;
        public void Record(CharacterUnit unit)
        {
            Record(unit, unit.info.mapPosition);
        }
        /// <summary>
        /// Stores position, facing, chakra, hp, turns, buffs, AI state and hidden status; the
        /// position comes from the argument, not from the unit.
        /// </summary>
        public void Record(CharacterUnit unit,Vector2 mapPosition)
        {
            isRecord = true;
            mapPosition_x = mapPosition.x;
            mapPosition_y = mapPosition.y;
            Vector2 dir = unit._dir;
            dir_x = dir.x;
            dir_y = dir.y;
            reverse = unit.isReverse;
            uniqueId = unit.uniqueId;
            chakra = unit._chakra;
            waveData = unit.wave;
            reactiveType = unit.reactiveType;
            hp = unit.hp;
            turn = unit._Turn;
            atkTurn = unit._AtkTurn;
            buff.Record(unit.buff);
            AI.Record(unit.getAIController);
            hide = unit.status.hide;
        }
        public void ReflectLite(CharacterUnit unit)
        {
            if (!isRecord)
            {
                return;
            }
            unit.wave = waveData;
        }
        /// <summary>
        /// Writes the snapshot back onto the unit and its view position. uniqueId returns one past
        /// the largest id seen: restoring id 7 with 5 passed in gives 8. Setup runs now or later
        /// through Setup(), and a unit saved at 0 hp has its sprites cleared.
        /// </summary>
        public void Reflect(CharacterUnit unit,bool setupImmediate, ref int uniqueId)
        {
            if (!isRecord)
            {
                return;
            }
            unit.info.mapPosition.x = unit._viewPosition.x = mapPosition_x;
            unit.info.mapPosition.y = unit._viewPosition.y = mapPosition_y;
            unit._dir.x = dir_x;
            unit._dir.y = dir_y;
            unit.isReverse = reverse;
            unit._chakra = chakra;
            unit.hp = hp;
            unit.wave = waveData;
            unit.AddReactiveType((AIPattern.AIReactiveType.Flag)reactiveType);
            unit.SetAITurn(turn);
            unit._AtkTurn = atkTurn;
            buff.Reflect(unit.buff);
            AI.Reflect(unit.getAIController);
            unit.status.hide = hide;
            if (unit.info.uniqueId != null)
            {
                unit.info.uniqueId.Value = this.uniqueId;
            }
            else
            {
                unit.info.uniqueId = new EntangledInt(this.uniqueId);
            }
            uniqueId = Mathf.Max(uniqueId, this.uniqueId + 1);
            if (setupImmediate)
            {
                unit.InterruptionSetUp();
            }
            else
            {
                _unit = unit;
            }
            if(hp == 0)
            {
                unit.DestroyResource();
            }
        }
        /// <summary>
        /// Finishes a deferred restore once, then drops the reference.
        /// </summary>
        public void Setup()
        {
            if (_unit)
            {
                _unit.InterruptionSetUp();
            }
            _unit = null;
        }
    }

	#endregion


    #endregion

    #region Attacker

    /// <summary>
    /// Applies computeResult to hp, heal and chakra exactly once, guarded by isCompute, then syncs
    /// the sprite with the unit's alive state. Returns false after a forced buddy change, true when
    /// counters are pending and the unit lives.
    /// </summary>
    public bool ComputeCommit()
    {
        bool currentAlive = isAlive;
        if (!computeResult.isCompute)
        {

            computeResult.isCompute = true;

            //ダメージ計算開始。
            int point = computeResult.totalDamage;

            if (point != 0)
            {
                CalcDamage(point, computeResult.totalReport);
                AnimIdle();
            }

            point = computeResult.noViewDamage;
            if (point != 0)
            {
                slipEmit(point);
            }
            foreach (var heal in computeResult.absDmg.Values)
            {
                CalcHeal(heal);
            }
            if (computeResult.heal != 0)
            {
                CalcHeal(computeResult.heal);
            }
            if (computeResult.chakra != 0)
            {
                AddChakra(computeResult.chakra);
            }
            if (computeResult.abilityChakraHeal != 0)
            {
                AddHiddenChakra(computeResult.abilityChakraHeal);
                EmitComboChakra(computeResult.abilityChakraHeal, ctrlPos);
            }
            currentAlive = isAlive;

            controller.SetActive(currentAlive);
            if (shadow && !isBossParts)
            {
                shadow.SetActive(currentAlive);
            }

            // A buff with no hidden chakra waiting flags a chakra change so the ready effect is
            // checked again.
            if (computeResult.fine.Any() && collects.Count == 0)
            {
                changeChakra = true;
            }
            // Shows all remaining hidden chakra at once, so the gauge catches up after the hit.
            EmitComboChakra(collects.Count, ctrlPos);
            passive.gp.Refresh();
            gm.ReportUnit(this);
            CheckConditionedBuff();
            CheckAttribute();
        }

        controller.show = true;
        UpdateAttackRange();

        // A forced buddy change gives the new front unit a change bind for the result's turn
        // count.
        BattleCompute.ComputeResult.ValueFlag f = computeResult.forcedChangeBuddy;
        if (currentAlive && f.flag && gm.ForcedChangeBuddy(currentBuddy))
        {
            currentBuddy.front.buff.GetBuff(BuffType.ChangeBind).Add(0, f.value);
            return false;
        }
        if (0 < computeResult.counterList.Count)
        {
            if (currentAlive)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Defender
    /// <summary>
    /// Reports this unit's character id through the ref argument.
    /// </summary>
    public void CalculateReport(ref uint id)
    {
        id = chara_id;
    }
    /// <summary>
    /// When this unit is defeated, front enemies take the ability's defeat damage and back enemies
    /// only count the kill. Allies queue heals, with front allies also getting the front-only
    /// bonus; this unit is skipped.
    /// </summary>
    public void DefeatAction(GameManager.BuddyUnit[] currentDeck, GameManager.BuddyUnit[] targetDeck)
    {
        int dmgTarget = ability.defeatedDamage;
        bool effect = false;
        foreach (var target in targetDeck)
        {
            if (target.isFront)
            {
                effect |= target.front.DefeatedEnemyReceive(dmgTarget);
            }
            if (target.isBack)
            {
                effect |= target.back.DefeatedEnemyReceive(0);
            }
        }
        if(effect)
        {
            SingleObject<AudioManager>.instance.SEPlay("SE_27_hit_dageki_1", SingleObject<ExternalData>.instance.getSEVolume);
        }
        int frontAllHeal = ability.defeatedFrontHeal + ability.defeatedHeal;
        int backHeal = ability.defeatedHeal;
        foreach (var current in currentDeck)
        {
            if (current.isFront && current.front != this)
            {
                current.front.DefeatFriendReceive(frontAllHeal);
            }
            if (current.isBack && current.back != this)
            {
                current.back.DefeatFriendReceive(backHeal);
            }
        }
    }

    /// <summary>
    /// Counts the kill. The effect fires while this kill still raised a build-up: step 0.05, cap
    /// 0.2 shows it for kills 1 to 4, and from kill 5 the total before this kill is already 0.2 and
    /// none shows.
    /// </summary>
    public void KillUp()
    {
        ++status.hide.kill;
        if (!ability.buildUp.Any())
        {
            return;
        }
        foreach (var bu in ability.buildUp)
        {
            isKillUpEffect |= (bu.v1 * status.hide.kill < bu.v2 || bu.v1 * (status.hide.kill - 1) < bu.v2);
        }
    }
    public void PlayRiseUpEffect()
    {
        riseUpEffect = true;
    }

	/// <summary>
	/// A living unit counts the kill first. Positive damage is then applied and shown with a hit
	/// motion; the return says whether a hit was shown.
	/// </summary>
	bool DefeatedEnemyReceive(int damage)
    {
        if (!isAlive)
        {
            return false;
        }

        KillUp();
        if (damage <= 0)
        {
            return false;
        }
        CalcDamage(damage);
        damageEmit(new BattleLabelManager.DamageParams(damage));
        controller.PlayHit(true);
        SpriteEffectController hitEffect = hitTypeCall(HitType.Hit, controller.waistTransform);
        if (hitEffect)
        {
            hitEffect.parentLink = controller;
            hitEffect.SetPlayEndDestroy(true);
        }
        return true;
    }

    void DefeatFriendReceive(int heal)
    {
        status.defeat.SetReceive(heal);
    }
    /// <summary>
    /// Applies queued defeat heals and build-up to a living unit, then resets the queue either way.
    /// The heal label waits in a task until the unit's mount state matches the one passed in.
    /// </summary>
    public void DefeatFriendResultReflect(bool mount)
    {
        if (!status.defeat.IsReceive)
        {
            return;
        }
        if (isAlive)
        {
            status.hide.defeated += status.defeat.DefeatCount;
            isKillUpEffect |= ability.defeatedBuildUp.Any();
            int heal = status.defeat.Heal;
            if (0 < heal)
            {
                CalcHeal(heal);
                gm.AddTask(new LiteTask(() =>
                {
                    if (mount == _isFieldMount)
                    {
                        healEmit(heal);
                        return true;
                    }
                    return false;
                }));
            }
        }
        status.defeat.Reset();

    }

	/// <summary>
	/// On an attribute change the rarity tint updates and the buddy buff is checked again, since
	/// its match may depend on attribute.
	/// </summary>
	private void CheckAttribute()
	{
        if (status.attrCtrl != null && status.attrCtrl.ChangeCheck())
        {
			RareEffectUpdate(attribute);
            ReactivateBuddyBuff();
		}
	}
	/// <summary>
	/// Attributes 1 to 5 pick their colour; anything else uses white.
	/// </summary>
	private void RareEffectUpdate(int attr)
	{
		if (rareEf)
		{
			rareEf.mixColor = Mathf.Clamp(attr, 1, 5) == attr ? cAttrColors[attr - 1] : Color.white;
		}
	}

    #endregion

    #region Utility

    /// <summary>
    /// With InvertHeal active, heal becomes damage: 100 at 0.5 gives -50.
    /// </summary>
    public int GetInvertHealDamage(int heal)
    {
        IBuff gb = buff.GetBuff(BuffType.InvertHeal);
        if (!gb.isActive)
        {
            return heal;
        }
        return (int)(heal * -gb.getFloat);
    }
    
    /// <summary>
    /// Uses the damage amount as its own report value.
    /// </summary>
    private void CalcDamage(int value)
    {
        CalcDamage(value, value);
    }

    /// <summary>
    /// A positive report is recorded as damage dealt when this unit is the attacker, otherwise as
    /// damage taken. The hp change is always a loss, whatever the sign of value.
    /// </summary>
    private void CalcDamage(int value, int report)
    {
        {
            if (0 < report)
            {
                if (isAttacker)
                {
                    SingleObject<ExternalData>.instance.damageTo = report;
                }
                else
                {
                    SingleObject<ExternalData>.instance.damageFrom = report;
                }
            }
            Calc(-Mathf.Abs(value), report);
        }
    }


    /// <summary>
    /// A bound heal does nothing. An inverted heal becomes damage with no report, so 100 at 0.5
    /// inverted deals 50.
    /// </summary>
    private void CalcHeal(int value)
    {
        if (buff.GetBuff(BuffType.HealBind).isActive)
        {
            return;
        }
        int h = GetInvertHealDamage(Mathf.Abs(value));
        if (h < 0)
        {
            CalcDamage(-h, 0);
        }
        else
        {
            Calc(value, 0);
        }
    }
    /// <summary>
    /// Dead units and zero changes are ignored. A tutorial player never drops below 1 hp, and
    /// player damage and heal count toward sub-missions. Reaching death asks the dead callback
    /// before DeadAction runs.
    /// </summary>
    private void Calc(int value, int report)
    {
        if (!isAlive)
        {
            return;
        }
        if (value == 0)
        {
            return;
        }
        hp += value;
        if (isPlayer)
        {
            if (btm.isTutorial)
            {
                hp = Mathf.Max(hp, 1);
            }
            if (value < 0)
            {
                gm.AddSubAchivement(GameConfig.SubMissionConditionType.Damage, -value);
            }
            else
            {
                gm.AddSubAchivement(GameConfig.SubMissionConditionType.HealUsed, value);
            }
        }
        if (!isAlive)
        {
            if (deadReceiveCall == null || deadReceiveCall(this))
            {
                DeadAction();
            }
        }
    }

    /// <summary>
    /// Without RestrictArea, or when its circle id is unknown, the point is returned as is.
    /// </summary>
    public Vector2 CalcCheckTargetPosition(Vector2 targetPos)
    {
        IBuff @restrain = status.buff.GetBuff(BuffType.RestrictArea);
        if (!restrain.isActive)
        {
            return targetPos;
        }
        uint areaId = (uint)restrain.getInt;
        CircleData data;
        if(!SingleObject<ResourceManager>.instance.circleDatas.TryGetValue(areaId, out data))
        {
            return targetPos;
        }
        return CalcCheckTargetPosition(targetPos, data);
    }

    /// <summary>
    /// Enemies are not restricted. Points beyond the circle radius are pulled back to it: radius
    /// 100 from (0,0) turns (300,400) into (60,80).
    /// </summary>
    private Vector2 CalcCheckTargetPosition(Vector2 targetPos,CircleData circleData)
    {
        if (isEnemy || circleData == null)
        {
            return targetPos;
        }
        Vector2 direction = targetPos - _viewPosition;
        float mag = direction.sqrMagnitude;
        if (mag <= circleData.width * circleData.width)
        {
            return targetPos;
        }
        return _viewPosition + direction.normalized * (float)circleData.width;
    }
    /// <summary>
    /// Replaces any earlier item impact; its constructor applies immediate effects.
    /// </summary>
    public void SetExImpact(GameManager.RandomExItem item, BattleItemLeagueData.ExTypeParam param)
    {
        _exImpact = new ExImpact(this, item, param);
    }
    public void ExImpactSimulate()
    {
        if (_exImpact != null)
        {
            _exImpact.Simulate();
        }
    }
    /// <summary>
    /// The impact is dropped after commit so it runs once.
    /// </summary>
    public void ExImpactCommit()
    {
        if (_exImpact != null)
        {
            _exImpact.Commit();
        }
        _exImpact = null;
    }

    /// <summary>
    /// On a new floor the ability may clear debuffs, heal with a label and add chakra; a zero heal
    /// does nothing.
    /// </summary>
    public void NextFloorAbility()
    {
        if (status.ability.nextMapDispel)
        {
            status.buff.DebuffReset();
        }
        if (status.ability.nextMapHeal != 0)
        {
            healEmit(status.ability.nextMapHeal);
        }
        CalcHeal(status.ability.nextMapHeal);
        AddChakra(status.ability.nextMapChakra);
    }

    /// <summary>
    /// Boss parts skip the smoke effect.
    /// </summary>
    public void DeadAction()
    {
        Dead(bossParts == BossBase.Parts.Invalid);
    }

    /// <summary>
    /// Dies without the smoke effect.
    /// </summary>
    public void HideDeadAction()
    {
        Dead(false);
    }

    //この関数む闇雲に使用しないでください
    private void Dead(bool smokeEffect)
    {
        // A shared-hp link is removed first and its id cleared so it is not removed twice. The
        // motion is queued to run later.
        if (0 < buff.GetSharedId() && sharedRemoveCall != null)
        {
            sharedRemoveCall(buff.GetSharedId());
            buff.SetSharedId(-1);
        }
        UpdateAlive();
        gm.SetSyncAction(new Action(() =>
        {
            DeadMotion(smokeEffect);
        }));
    }
    /// <summary>
    /// Skipped if the unit is alive again by the time the motion runs.
    /// </summary>
    private void DeadMotion(bool smokeEffect)
    {
        if (isAlive)
        {
            return;
        }
        if (isEnemy)
        {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_BOSS_AVOID_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        }
        if (smokeEffectCreate != null)
        {
            if (smokeEffect)
            {
                SpriteEffectController effect = smokeEffectCreate();
                GameUtility.SetTransFakeIdentity(effect.cachedTransform, controller.cachedTransform);
                effect.parentLink = controller;
                effect.SetPlayEndDestroy(true);
                effect.PlayEffect();
            }
        }
        DestroyResource();
    }
    /// <summary>
    /// Hides the sprite, shadow and rarity effect, and destroys the one-off effects and HUD plate.
    /// </summary>
    private void DestroyResource()
    {
        if (controller)
        {
            controller.SetActive(false);
        }
        if (shadow)
        {
            shadow.SetActive(false);
        }
        if (hudSprite)
        {
            Destroy(hudSprite.cachedGameObject);
        }
        if (standEf)
        {
            Destroy(standEf.cachedGameObject);
        }
        if (rareEf)
        {
            rareEf.SetActive(false);
        }
        if (chakraEf)
        {
            Destroy(chakraEf.cachedGameObject);
        }
        if (_buffEffect)
        {
            Destroy(_buffEffect);
        }
        if (healEf)
        {
            Destroy(healEf.cachedGameObject);
        }
    }
    /// <summary>
    /// Sets hp to 0 directly, so no damage is counted, reports the escape, then runs the death
    /// steps.
    /// </summary>
    public void EscapeSet()
    {
        hp = 0;
        if (escapeReceiveCall != null)
        {
            escapeReceiveCall(this);
        }
        DeadAction();
    }
    
    /// <summary>
    /// The heal effect follows the controller and starts hidden when the unit is blinded.
    /// </summary>
    public void AttachHealEffectFakeTrans(SpriteEffectController effect)
    {
        healEf = effect;
        if (healEf)
        {
            healEf.parentLink = controller;
            healEf.SetActive(!controller.IsStateMask(StateColor.Blind));
        }
    }
    /// <summary>
    /// Called once per frame for all units: oneLoop wraps every second and oneAddLoop follows its
    /// eased shape times 0.6.
    /// </summary>
    public static void GlobalUpdate()
    {
        oneLoop = Mathf.Repeat(oneLoop + Time.deltaTime, 1f);
        oneAddLoop = GameUtility.EaseCircle(oneLoop) * cPushDispT;
    }
    /// <summary>
    /// Faces the closest enemy, but any boss wins over closer non-boss units.
    /// </summary>
    public void NearTargetDir(CharacterUnit focusUnit)
    {
        float lessRange = float.PositiveInfinity;
        int t = -1;
        CharacterUnit near = null;
        Vector2 mp = mapPosition;
        foreach (CharacterUnit c in select(this, Skill.TargetType.Enemy))
        {
            float range;
            Vector2 dif = c.mapPosition - mp;
            range = dif.sqrMagnitude;
            int i = c.isBoss ? 1 : 0;
            bool changeFlag = false;
            if (t < i)
            {
                changeFlag = true;
            }
            else if (t == i && range < lessRange)
            {
                changeFlag = true;
            }
            if (changeFlag)
            {
                near = c;
                lessRange = range;
                t = i;
            }
        }
        if (near)
        {
            dir = near.mapPosition - mapPosition;
        }
    }

    /// <summary>
    /// Stops every active ink line and turns off the per-frame trail.
    /// </summary>
    public void ResetSumiLine()
    {
        enableSumiBlur = false;
        foreach(var sumi in sumiLines)
        {
            sumi.StopSumiBlur();
        }
        sumiLines.Clear();
    }

    private List<SumiLine> sumiLines = new List<SumiLine>();

    /// <summary>
    /// Starts a new ink trail from the unit's map position after clearing old lines. Its height is
    /// at least 100 screen units, and the line sits two fifths of it below the origin: height 100
    /// gives -40.
    /// </summary>
    public void EmitSumiBlur(SumiData sumiData)
    {
        ResetSumiLine();
        
        float height = Mathf.Max(100f, (HeadPosition.y - WaistPosition.y) * gm.ScreenHeight * 0.5f);

        Vector3 localScale = Vector3.one;

        float spd = height / 5;
        for (int i = 0; i < 1; i++)
        {
            SumiLine sumi = SumiLine.Get();
            if (sumi == null)
                sumi = gm.CreateSumiLine(ControllerTrans, false);

            Vector3 localPosition = new Vector3(0f, -2f * spd + i * spd * Mathf.Pow(UnityEngine.Random.value, 3f), 0f);
            Vector2 startPoint = gm.GetSumiMapPosition(this);
            sumi.cacheTransform.localPosition = localPosition;
            sumi.cacheTransform.localScale = (localScale);
            sumi.SetSumiBlur(
                (SumiLine.SumiType)sumiData.textureNo, 
                sumiData.color, 
                50, 
                startPoint,
                sumiData.startWidth,
                sumiData.endWidth,
                sumiData.splashMin,
                sumiData.splashMax);
            sumiLines.Add(sumi);
        }
        enableSumiBlur = true;
    }

    /// <summary>
    /// Runs each frame while the trail is on and the unit is mounted, extending each line to the
    /// unit's current position.
    /// </summary>
    public void AddSumiBlur()
    {
        if (!enableSumiBlur)
            return;
        if (!_mount)
            return;

        foreach (var sumi in sumiLines)
        {
            Vector2 endPoint = gm.GetSumiMapPosition(this);
            sumi.AddSumiBlur(endPoint);
        }
    }

    /// <summary>
    /// Sends an ink splash to each other unit this controller targets; the splash is flipped when
    /// this unit's waist is left of the target's.
    /// </summary>
    public void SumiDamageSplashCaller(SumiData sumiData)
    {
        if (!controller)
            return;

        ICallObject[] calls = controller.getTargets;
        if (calls == null)
            return;

        foreach (var target in calls)
        {
            if (target == null)
                continue;
            if (target.Equals(controller))
                continue;
            if (!(target is SpriteUnitController))
                continue;

            var targetCtrl = target as SpriteUnitController;

            bool isFlipX = (WaistPosition.x - targetCtrl.owner.WaistPosition.x) < 0f;
            targetCtrl.SumiDamageSplashTargetCallback(sumiData, isFlipX);
        }
    }

    /// <summary>
    /// Draws an ink mark on this unit, with a random length inside the data's range.
    /// </summary>
    public void SumiDamageSplashTarget(SumiData sumiData, bool isFlipX)
    {
        SumiLine sumi = sumiLineCreate(controller.cachedTransform, isFlipX);
        sumi.SumiWordDamage(
            (SumiLine.SumiType)sumiData.textureNo,
            sumiData.color,
            sumiData.startWidth,
            sumiData.endWidth,
            UnityEngine.Random.Range(sumiData.lengthMin, sumiData.lengthMax));
    }

    /// <summary>
    /// Relays a boss sync animation to the foe boss, if one exists, with this controller as its
    /// source.
    /// </summary>
    public void BossAnimation(SpriteUserSettingManager.BossData bossData)
    {
        BossUnit boss = gm.GetBossUnit(BossBase.Camp.Foe);
        if (boss == null)
        {
            return;
        }
        boss.PlaySyncAnim(bossData.startLabel, bossData.endLabel, controller);
    }

    /// <summary>
    /// Flashes the foe boss dark red and shakes it when a boss part is hit.
    /// </summary>
    public void BossDamage()
    {
        BossUnit boss = gm.GetBossUnit(BossBase.Camp.Foe);
        if (boss != null)
        {
            boss.Flash(new Color(0.5f, 0f, 0f, 0.8f), 15);
            boss.SafeShakeRight(10f, 3, 20);
        }
    }

    #endregion
}
