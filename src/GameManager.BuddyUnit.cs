/*
 * Holds GameManager's battle helpers: ending the blind state, checking result codes, enabling
 * bosses, shared screen rectangles, and several nested types. BuddyUnit pairs a front and a back
 * CharacterUnit on one battle plate; it keeps the plate's HP bars, buff icons and attack-type
 * effects in step with those units, caching the last shown values so that work is done only on
 * change. Every plate's max and connect effects follow two static CLerp timers; the first effect
 * created seeds each timer, and Free clears them. FadeInOut eases a texture's colour in or out as
 * an ITask. MapLoaderAdaptor passes live GameManager and mapManager state to MapLoader.
 * BattleProcessSupport is the base for per-state battle data, including resuming an interrupted
 * battle and wiring new units.
 */
using GameBattle;
using RTPvPChamp;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ゲームのメインとなるコントローラー
/// シーンに配置して使用
/// </summary>
public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Ends the blind state. Potions and cards get SetViewFix(true) only when blind is already
    /// false. Boss layers pause their SpriteStudio animation in every case. Other map objects get
    /// their tint reset only when not blind: SpriteStudio mulColor is cleared to null, and textures
    /// are set back to white. After that, every gimmick effect that exists is shown, and each
    /// gimmick gets BlindEnd.
    /// </summary>
    private void FinishEndBlind()
    {
        if (!blind)
        {
            foreach (BattleItemPotion itemPotion in this.itemMng)
            {
                itemPotion.SetViewFix(true);
            }
            for (int i = (int)(cards.Count - 1); 0 <= i; i--)
            {
                cards[i].SetViewFix(true);
            }
        }
        foreach (MapObjSort mapObjSort in mapManager.mapObjSorts)
        {
            // Boss objects are checked first, so the else-if branch never resets their colour,
            // even when blind is false.
            if (mapObjSort.layer == MapObj.Layer.FoeBoss || mapObjSort.layer == MapObj.Layer.FriendBoss)
            {
                if (mapObjSort.format == MapObj.Format.SpriteStudio)
                {
                    mapObjSort.spriteController.Pause(true);
                }
            }
            else if (!blind)
            {
                switch (mapObjSort.format)
                {
                    case MapObj.Format.SpriteStudio:
                        mapObjSort.spriteController.mulColor = null;
                        break;
                    case MapObj.Format.Texture:
                        mapObjSort.objTexture.color = Color.white;
                        break;
                }
            }
        }
        foreach (MapObjSort gimmickObjSort in mapManager.mapObjGimmicks)
        {
            // Gimmick entries without an effect are skipped, using Unity's implicit bool
            // conversion, so a missing effect never throws.
            if (!gimmickObjSort.effect)
            {
                continue;
            }
            gimmickObjSort.effect.show = true;
        }
        foreach (Gimmick.IGimmick gimmick in gimmicks)
        {
            gimmick.BlindEnd();
        }
    }

    /// <summary>
    /// A bitwise flag test that is true when result and mask share at least one bit. With a mask
    /// made of two flags, it matches if either flag is set in result. A zero mask always returns
    /// false.
    /// </summary>
    public static bool IsResultMatch(ResultCode result, ResultCode mask)
    {
        return (result & mask) != 0;
    }

    public MapObjSort GetBossMapObjSort(BossBase.Camp camp)
    {
        return mapManager.GetBossMapObjSort(camp);
    }

    public BossUnit GetBossUnit(BossBase.Camp camp)
    {
        return bossBattleManager.GetBossUnit(camp);
    }

    /// <summary>
    /// Turning bosses on is skipped when a target is given that is not a boss part. Turning them
    /// off, or turning them on with no target, always applies to both the Foe and Friend bosses.
    /// </summary>
    public void BossEnable(bool enable, CharacterUnit target = null)
    {
        if (enable && target && !target.isBossParts)
        {
            return;
        }
        BossEnable(enable, bossBattleManager.GetBossUnit(BossBase.Camp.Foe));
        BossEnable(enable, bossBattleManager.GetBossUnit(BossBase.Camp.Friend));
    }

    /// <summary>
    /// Camps that have no boss unit are skipped.
    /// </summary>
    private void BossEnable(bool enable, BossUnit bossUnit)
    {
        if (bossUnit == null)
        {
            return;
        }
        bossUnit.Enable(enable);
    }

    /// <summary>
    /// Half the virtual screen size on each axis. It is computed once, when the type is first
    /// initialised.
    /// </summary>
    public static readonly Vector2 halfScreen = new Vector2(SystemConfig.virtualScreenWidth * 0.5f, SystemConfig.virtualScreenHeight * 0.5f);
    /// <summary>
    /// pushArea is placed by subtracting halfScreen from 1, so its origin is relative to the screen
    /// centre, while mapArea and touchArea start at zero.
    /// </summary>
    public static readonly Rect pushArea = new Rect(1f - halfScreen.x, 1f - halfScreen.y, 749f, 1049f);
    public static readonly Rect mapArea = new Rect(0f, 0f, 750f, 1050f);
    public static readonly Rect touchArea = new Rect(0f, 200f, 750f, 850f);

    /// <summary>
    /// One battle plate: a front unit and an optional back unit, plus the UI frame and effects
    /// drawn for them. When used as a CharacterUnit it becomes its front unit.
    /// </summary>
    public class BuddyUnit
    {
        public bool isPlayer = true;
        /// <summary>
        /// The HP bars are scaled by the inverse of this value, so they keep their on-screen size
        /// when the plate is scaled.
        /// </summary>
        public float plateScale = 1f;
        /// <summary>
        /// Passed to LeagueUpdateGauge on each LeagueUpdate call as the gauge rate.
        /// </summary>
        public float turnRate = 1f;

        // 配下のキャラ達
        public CharacterUnit front;     // 召喚獣
        public CharacterUnit startFront;
        public CharacterUnit back;      // パートナー
        public CharacterUnit startBack;

        public Vector3 frontIconP;      // アイコンの座標系
        public Vector3 backIconP;
        public Vector3 frontIconS;      // アイコンの拡縮系
        public Vector3 backIconS;

        public bool frontView;          // 召喚獣の表示ON OFF
        public bool change;

        public UnitBattleGuageFrame frame;
        public SpriteEffectController aheadConnectEffect;
        //※Gファイナル枠用
        public bool isUpperPlate;

        // private
        private GameManager gm;
        /// <summary>
        /// These are filled by the first colour assignment and reused afterwards, so widgets added
        /// to the frame later are not tinted.
        /// </summary>
        private UIWidget[] _cachedWidgets;
        private Color[] _cachedColors;
        /// <summary>
        /// The last HP and max HP written to each bar. UpdateProgressHP compares against them so it
        /// redraws only when a value changes.
        /// </summary>
        private int lastFrontHp;
        private int lastFrontMaxHp;
        private int lastBackHp;
        private int lastBackMaxHp;
        /// <summary>
        /// The Skill or Secret effect for the front unit's current attack type, with lastAtkType as
        /// its change detector.
        /// </summary>
        private SpriteEffectController chakraEf;
        private CharacterBase.UseAttackType lastAtkType;
        /// <summary>
        /// The max-type effect, shown only while the front unit is field-mounted, tracked by
        /// lastMaxAtkType.
        /// </summary>
        private SpriteEffectController chakraMaxEf;
        private CharacterBase.UseAttackType lastMaxAtkType;
        private SpriteEffectController connectEf;
        /// <summary>
        /// Mirrors whether the connect effect should be up. Update flips it when the front unit's
        /// connect-and-mounted state changes.
        /// </summary>
        private bool lastConnectBuff;
        private HpBar hpBar1;
        private HpBar hpBar2;
        private BattleBuffIcon atkIcon;
        private BattleBuffIcon spdIcon;
        //※Gファイナル枠用
        private static readonly Vector3 cItemBuffIconOffset = new Vector3(0, 4, 0);

        /// <summary>
        /// True only when a front unit is assigned (Unity null check) and its plate is not covered.
        /// Most methods below use this, not a bare null check.
        /// </summary>
        public bool isFront
        {
            get { return front && !front.IsPlateCover(); }
        }

        public bool isBack
        {
            get { return back && !back.IsPlateCover(); }
        }

        /// <summary>
        /// Turns a null BuddyUnit into a null CharacterUnit, so a missing plate can be passed where
        /// a unit is expected.
        /// </summary>
        public static implicit operator CharacterUnit(BuddyUnit v)
        {
            return v == null ? null : v.front;
        }

        public bool isChangeBind
        {
            get
            {
                // Reads front.buff directly, so front must be assigned. The back unit's buff
                // counts only while isBack holds.
                return front.buff.GetBuff(BattleCompute.BuffType.ChangeBind).isActive || (isBack && back.buff.GetBuff(BattleCompute.BuffType.ChangeBind).isActive);
            }
        }

        /// <summary>
        /// Tints the frame as a multiplier on each widget's original colour, not on its current
        /// one. Setting grey (0.5) halves every widget's RGB, and setting white afterwards restores
        /// the originals exactly, so tints never stack.
        /// </summary>
        public Color color
        {
            set
            {
                if (_cachedWidgets == null)
                {
                    _cachedWidgets = frame.GetComponentsInChildren<UIWidget>(true);
                    _cachedColors = new Color[_cachedWidgets.Length];

                    for (int i = (int)(_cachedWidgets.Length - 1); 0 <= i; --i)
                    {
                        _cachedColors[i] = _cachedWidgets[i].color;
                    }
                }
                for (int i = (int)(_cachedWidgets.Length - 1); 0 <= i; --i)
                {
                    SetRGB(_cachedWidgets[i], value * _cachedColors[i]);
                }
            }
        }

        private void SetRGB(UIWidget widget, Color c)
        {
            if (widget == null)
            {
                return;
            }
            // The widget's current alpha is kept, so a tint changes only RGB and never the fade
            // state.
            c.a = widget.alpha;
            widget.color = c;
        }

        /// <summary>
        /// 別途BattleUnitを反映させた後に呼ぶ
        /// </summary>
        public void Setup()
        {
            // Needs front to be set. It records the front's local position and scale, and the
            // back's only when a back exists.
            this.gm = GameManager._instance;
            frontIconP = front.cacheTrans.localPosition;
            frontIconS = front.cacheTrans.localScale;

            if (back)
            {
                backIconP = back.cacheTrans.localPosition;
                backIconS = back.cacheTrans.localScale;
            }
        }

        public void RemoveConnectEffect()
        {
            // Clearing the flag lets Update build the connect effect again on the next change
            // while the buff is still active.
            lastConnectBuff = false;
            if (connectEf)
            {
                Destroy(connectEf.cachedGameObject);
            }
        }

        public void SetSpeedProcess(BattleSpeedManager.ProcessModule process)
        {
            if (isFront)
            {
                front.SetSpeedProcess(process);
            }
            if (isBack)
            {
                back.SetSpeedProcess(process);
            }
        }

        /// <summary>
        /// Takes the lineBack value from each visible unit and resets it to zero, so each amount is
        /// collected only once. With a front of 2 and a back of 3, it returns 5 and both fall to 0.
        /// </summary>
        public int GetLineBack()
        {
            int value = 0;
            if (isFront)
            {
                value += front.lineBack;
                front.lineBack = 0;
            }
            if (isBack)
            {
                value += back.lineBack;
                back.lineBack = 0;
            }
            return value;
        }

        //バトルプレート新UI化する場合はここを参考に修正する
        public void ChangeLeagueLayout(BattleItemLeagueData.Buff itemBuff, int alertLife)
        {
            // The first bar sits at the frame's default HP position and follows the front unit.
            // The second uses the position for isPlayer and follows the back unit.
            hpBar1 = gm.CreateHpBar(gm.container.hpBarPlatePrefab, frame.GetHpBarTransform());
            hpBar1.cachedGameObject.SetActive(true);
            hpBar1.ChangeLayout_League(isPlayer);
            hpBar1.barEnable = isFront;
            hpBar1.SetAlertHP(alertLife);

            hpBar2 = gm.CreateHpBar(gm.container.hpBarPlatePrefab, frame.GetHpBarTransform(isPlayer));
            hpBar2.cachedGameObject.SetActive(true);
            hpBar2.ChangeLayout_League(isPlayer);
            hpBar2.barEnable = isBack;
            hpBar2.SetAlertHP(alertLife);

            // For example, a plateScale of 0.8 gives a local scale of 1.25, which cancels the
            // plate's shrink.
            hpBar1.cachedTransform.localScale = hpBar2.cachedTransform.localScale = Vector3.one * (1f / plateScale);

            atkIcon = gm.CreateBuffIcon(gm.container.leaguePrefabContainer.atkIcon, frame.GetAtkIconTransform(), !isUpperPlate ? Vector3.zero : cItemBuffIconOffset);
            atkIcon.cachedGameObject.SetActive(true);
            // Both icons are created but start inactive. LeagueUpdate fills in their rank and
            // count.
            atkIcon.active = false;

            spdIcon = gm.CreateBuffIcon(gm.container.leaguePrefabContainer.spdIcon, frame.GetSpdIconTransform(), !isUpperPlate ? Vector3.zero : cItemBuffIconOffset);
            spdIcon.cachedGameObject.SetActive(true);
            spdIcon.active = false;
        }

        // エフェクト制御は外部から行いたいのでUnitクラスでやらずに各場所でやる
        public void LeagueUpdate()
        {
            // The HP bars refresh first. The icon step below returns early if ChangeLeagueLayout
            // has not created the icons yet.
            UpdateProgressHP(hpBar1, ref lastFrontHp, ref lastFrontMaxHp, front, isFront);
            UpdateProgressHP(hpBar2, ref lastBackHp, ref lastBackMaxHp, back, isBack);

            if (atkIcon == null || spdIcon == null)
            {
                return;
            }

            atkIcon.BattleUpdate();
            spdIcon.BattleUpdate();

            if (isFront)
            {
                // A living front shows its item attack and speed buff levels and remaining turns.
                // A dead front only has its counts zeroed, so the ranks keep their last values.
                if (front.isAlive)
                {
                    atkIcon.rank = front.GetItemStatusAttackUp().getLevel;
                    spdIcon.rank = front.GetItemStatusSpeedUp().getLevel;
                    atkIcon.count = front.GetItemStatusAttackUp().getTurn;
                    spdIcon.count = front.GetItemStatusSpeedUp().getTurn;
                }
                else
                {
                    atkIcon.count = 0;
                    spdIcon.count = 0;
                }

                // The front gauge moves only while the front is visible. The back gauge below
                // moves on its own check.
                front.LeagueUpdateGauge(turnRate);
            }

            // 常にゲージを動かしておく
            if (isBack)
            {
                back.LeagueUpdateGauge(turnRate);
            }
        }

        //※Gファイナル枠用
        public void Update()
        {
            bool view = true;
            // All effect work here needs a visible, living front. Otherwise the else branch tears
            // every effect down.
            if (isFront && front.isAlive)
            {
                var atkType = front.attackType;
                // The effect is rebuilt only when the attack type changes. Skill and Secret each
                // create their own plate effect; other types create none.
                if (atkType != lastAtkType)
                {
                    lastAtkType = atkType;
                    if (chakraEf)
                    {
                        Destroy(chakraEf.cachedGameObject);
                    }
                    switch (lastAtkType)
                    {
                        case CharacterBase.UseAttackType.Skill:
                            chakraEf = gm.CreatePlateSkillEffect();
                            break;
                        case CharacterBase.UseAttackType.Secret:
                            chakraEf = gm.CreatePlateSecretEffect();
                            break;
                    }
                    if (chakraEf)
                    {
                        chakraEf.PlayEffect(true, false);
                        chakraEf.cachedTransform.position = frame.cachedTransform.position;
                    }
                }

                // A unit that is not field-mounted counts as Attack, so no max effect is built for
                // it.
                atkType = front.isFieldMount ? front.currentMaxType : CharacterBase.UseAttackType.Attack;
                if (atkType != lastMaxAtkType)
                {
                    lastMaxAtkType = atkType;
                    if (chakraMaxEf)
                    {
                        Destroy(chakraMaxEf.cachedGameObject);
                    }
                    switch (lastMaxAtkType)
                    {
                        case CharacterBase.UseAttackType.Skill:
                            chakraMaxEf = gm.CreatePlateSkillMaxEffect();
                            break;
                        case CharacterBase.UseAttackType.Secret:
                            chakraMaxEf = gm.CreatePlateSecretMaxEffect();
                            break;
                    }
                    if (chakraMaxEf != null)
                    {
                        // The first max effect built on any plate seeds the shared timer from its
                        // current label time. Later effects reuse that timer, so all plates play
                        // in step.
                        if (g_MaxEfSyncT == null)
                        {
                            SetSyncLerpTEffect(ref g_MaxEfSyncT,
                                               chakraMaxEf,
                                               null,
                                               null);
                        }
                        GameUtility.SetTransIdentity(chakraMaxEf.cachedTransform, frame.cachedTransform);
                        chakraMaxEf.PlayEffect();
                    }
                }

                // Uses a non-short-circuit AND of connect buff and field mount. Because view is
                // always true here, the XOR below just flips lastConnectBuff to match the new
                // state.
                if ((front.isConnectBuff & front.isFieldMount) != lastConnectBuff)
                {
                    lastConnectBuff ^= view;
                    if (lastConnectBuff)
                    {
                        if (!connectEf)
                        {
                            connectEf = gm.CreateConnectPlateEffect();
                            if (connectEf)
                            {
                                GameUtility.SetTransIdentity(connectEf.cachedTransform, frame.cachedTransform);
                                // A new connect effect starts at the "start" label. The first one
                                // created on any plate seeds the shared connect timer from that
                                // label's time range.
                                connectEf.PlayEffect(string.Empty, "start");

                                if (g_ConnectEfSyncT == null)
                                {
                                    SetSyncLerpTEffect(ref g_ConnectEfSyncT,
                                                       connectEf,
                                                       "start",
                                                       string.Empty
                                                       );
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the state turns off, the unit's own connect plate is closed as
                        // well, and the reference is cleared so a later change makes a new effect.
                        front.CloseConnectEffectPlate();
                        if (connectEf)
                        {
                            Destroy(connectEf.cachedGameObject);
                        }
                        connectEf = null;
                    }
                }

                if (connectEf != null)
                {
                    // A connect effect that has stopped playing is restarted from its "start"
                    // label. Once it loops, it follows the shared timer so overlapping plates show
                    // the same frame.
                    if (!connectEf.isPlay())
                    {
                        connectEf.PlayEffect("start", string.Empty, true, false);
                    }
                    if (connectEf.isPlayLoop())
                    {
                        connectEf.SetLerpPlayer(g_ConnectEfSyncT);
                    }
                    // The connect effect is hidden while aheadConnectEffect is set.
                    connectEf.show = (aheadConnectEffect == null);
                }

                if (chakraMaxEf != null)
                {
                    chakraMaxEf.SetLerpPlayer(g_MaxEfSyncT);
                }
            }
            else
            {
                if (chakraEf)
                {
                    Destroy(chakraEf.cachedGameObject);
                    // The trackers go back to Attack and false, so a front that becomes visible or
                    // alive again rebuilds its effects from scratch.
                    lastAtkType = CharacterBase.UseAttackType.Attack;
                    chakraEf = null;
                }

                if (chakraMaxEf)
                {
                    Destroy(chakraMaxEf.cachedGameObject);
                    lastMaxAtkType = CharacterBase.UseAttackType.Attack;
                    chakraMaxEf = null;
                }

                if (connectEf)
                {
                    Destroy(connectEf.cachedGameObject);
                    lastConnectBuff = false;
                    connectEf = null;
                }
            }


            //別のPlateUIと重なるとき重なっているエフェクトの再生時間をLerpTに合わせて進ませ、同一エフェクトが同じ時間を再生しているかで重なっているか判断する用
        }

        //MyBuddyUnit 内　
        public void SetHp(Func<int, EntangledInt> setHp, Func<int, EntangledInt> setMaxHp)
        {
            // front must be assigned. The back is set only when present, because SetBackHP checks
            // for it.
            SetFrontHp(setHp, setMaxHp);
            SetBackHP(setHp, setMaxHp);
        }

        /// <summary>
        /// The caller's functions are handed straight to the unit, which applies them to its HP and
        /// max HP.
        /// </summary>
        public void SetFrontHp(Func<int, EntangledInt> setHp, Func<int, EntangledInt> setMaxHp)
        {
            front.SetHPInt(setHp);
            front.SetMaxHPInt(setMaxHp);
        }

        public void SetBackHP(Func<int, EntangledInt> setHp, Func<int, EntangledInt> setMaxHp)
        {
            if (!back)
            {
                return;
            }

            back.SetHPInt(setHp);
            back.SetMaxHPInt(setMaxHp);
        }

        public void SetSimulateHP(Action<int> simulate)
        {
            front.SetSimulateCall(simulate);
            if (back)
            {
                back.SetSimulateCall(simulate);
            }
        }

        /// <summary>
        /// Both units on the plate get the same number.
        /// </summary>
        public void SetNumber(int i)
        {
            front.SetNumber(i);
            if (back)
            {
                back.SetNumber(i);
            }
        }

        #region Local members

        /// <summary>
        /// barEnable is written on every call, even when the HP has not changed. The bar redraws
        /// only when HP or max HP differs from the cached values. Example: 300 of 1200 gives a
        /// progress of 0.25. With a max of 0, the float division gives infinity or NaN; it does not
        /// throw.
        /// </summary>
        private static void UpdateProgressHP(
                HpBar hpBar,
                ref int lastHpView,
                ref int lastMaxHpView,
                CharacterUnit unit,
                bool enabled)
        {
            if (!hpBar || !unit)
            {
                return;
            }

            hpBar.barEnable = enabled;

            int intHP = unit.hp;
            int intMaxHp = unit.maxHp;
            if ((intHP == lastHpView && intMaxHp == lastMaxHpView))
            {
                return;
            }
            hpBar.SetProgress((float)intHP / (float)intMaxHp);
            hpBar.SetHp(intHP);
            hpBar.SetMaxHp(intMaxHp);
            lastHpView = intHP;
            lastMaxHpView = intMaxHp;
        }

        // エフェクトの同期用
        public static GameUtility.CLerp g_MaxEfSyncT = null;
        /// <summary>
        /// Shared by every BuddyUnit so that effects on different plates stay in sync. Both are
        /// null until the first matching effect is created.
        /// </summary>
        public static GameUtility.CLerp g_ConnectEfSyncT = null;

        /// <summary>
        /// Sets repeat to 1 on each shared timer that exists.
        /// </summary>
        public static void GlobalUpdate()
        {
            if (g_MaxEfSyncT != null)
            {
                g_MaxEfSyncT.repeat = 1;
            }

            if (g_ConnectEfSyncT != null)
            {
                g_ConnectEfSyncT.repeat = 1;
            }
        }

        /// <summary>
        /// Clearing both timers means the next effects created will seed fresh ones.
        /// </summary>
        public static void Free()
        {
            g_MaxEfSyncT = null;
            g_ConnectEfSyncT = null;
        }

        /// <summary>
        /// A null startLabel takes the effect's current label time; otherwise the range between the
        /// two labels is used. In both cases the range is then set to run from 0 to 1.
        /// </summary>
        private static void SetSyncLerpTEffect(ref GameUtility.CLerp lerp, SpriteEffectController ef, string startLabel, string endLabel)
        {
            lerp = startLabel != null
                 ? ef.GetLabelTime(startLabel, endLabel)
                 : ef.GetCurrentLabelTime();
            lerp.start = 0f;
            lerp.next = 1f;
        }

        /// <summary>
        /// MyBuddyUnitガリガリ使うのであまり一般的なメソッドじゃないのでグローバルに
        /// </summary>
        public static IEnumerable<CharacterUnit> GetBuddyUnits(IEnumerable<GameManager.BuddyUnit> buddys)
        {
            if (buddys == null)
            {
                yield break;
            }
            foreach (GameManager.BuddyUnit buddy in buddys)
            {
                if (buddy.isFront)
                {
                    yield return buddy.front;
                }
                if (buddy.isBack)
                {
                    yield return buddy.back;
                }
            }
        }

        /// <summary>
        /// Goes through the given collections in order, skipping null ones, and yields only visible
        /// front units. The source is read lazily, so changes before enumeration are seen.
        /// </summary>
        public static IEnumerable<CharacterUnit> GetFrontUnits(params IEnumerable<GameManager.BuddyUnit>[] buddysList)
        {
            foreach (IEnumerable<GameManager.BuddyUnit> buddys in buddysList)
            {
                if (buddys == null)
                {
                    continue;
                }
                foreach (GameManager.BuddyUnit buddy in buddys)
                {
                    if (buddy.isFront)
                    {
                        yield return buddy.front;
                    }
                }
            }
        }

        /// <summary>
        /// Works like GetFrontUnits but yields the visible back units.
        /// </summary>
        public static IEnumerable<CharacterUnit> GetBackUnits(params IEnumerable<GameManager.BuddyUnit>[] buddysList)
        {
            foreach (IEnumerable<GameManager.BuddyUnit> buddys in buddysList)
            {
                if (buddys == null)
                {
                    continue;
                }
                foreach (GameManager.BuddyUnit buddy in buddys)
                {
                    if (buddy.isBack)
                    {
                        yield return buddy.back;
                    }
                }
            }
        }

        /// <summary>
        /// Yields only visible front units, and only living ones when checkAlive is set. Back units
        /// are never returned.
        /// </summary>
        public static IEnumerable<CharacterUnit> GetMountUnits(IEnumerable<GameManager.BuddyUnit> buddys, bool checkAlive)
        {
            if (buddys == null)
            {
                yield break;
            }
            foreach (GameManager.BuddyUnit buddy in buddys)
            {
                if (!buddy.isFront)
                {
                    continue;
                }
                if (checkAlive && !buddy.front.isAlive)
                {
                    continue;
                }
                yield return buddy.front;
            }
        }

        /// <summary>
        /// Returns the first buddy, searching the lists in order, whose front or back is the given
        /// unit. It returns null for a null unit or when there is no match.
        /// </summary>
        public static GameManager.BuddyUnit GetBuddySelectUnit(
                CharacterUnit unit,
                params IEnumerable<GameManager.BuddyUnit>[] buddysList)
        {
            if (unit == null)
            {
                return null;
            }

            foreach (IEnumerable<GameManager.BuddyUnit> buddys in buddysList)
            {
                if (buddys == null)
                {
                    continue;
                }
                foreach (GameManager.BuddyUnit buddy in buddys)
                {
                    if (buddy.front == unit)
                    {
                        return buddy;
                    }
                    else if (buddy.back == unit)
                    {
                        return buddy;
                    }
                }
            }
            return null;
        }

        #endregion
    }

    /// <summary>
    /// A task that eases a texture's colour between 0 and 1 and then hands the texture to a
    /// callback on Final.
    /// </summary>
    private class FadeInOut : ITask
    {
        private GameUtility.CLerp fadeT = (GameUtility.CLerp)0.7f;
        private UITexture texture;
        private Action<UITexture> endCall;

        /// <summary>
        /// Cached once across all instances, so each new fade reuses the same easing delegate.
        /// </summary>
        private static Func<float, float> ecm;

        public FadeInOut(UITexture texture, Action<UITexture> endCall, bool In)
        {
            this.texture = texture;
            // Fading in runs from 0 to 1, and fading out from 1 to 0.
            fadeT.start = In ? 0f : 1f;
            fadeT.next = In ? 1f : 0f;
            fadeT.easing = ecm ?? (ecm = GameUtility.EaseOutQuad);
            this.endCall = endCall;
        }

        public bool isEnd
        {
            get { return fadeT.isEnd; }
        }

        public void Setup()
        {
        }

        public void UpdateReset()
        {
        }

        public void Update()
        {
            fadeT.time = 1f;
            float alpha = fadeT;
            // Multiplying white by the eased value scales RGB and alpha together, so the texture
            // fades toward transparent black.
            texture.color = Color.white * alpha;
        }

        public void Final()
        {
            if (endCall != null)
            {
                endCall(texture);
            }
            // The reference is dropped after the callback, so Update must not run after Final.
            texture = null;
        }
    }

    /// <summary>
    /// Gives MapLoader the battle's map state through its adaptor interface. Each property reads
    /// GameManager's container or mapManager at the moment it is accessed, so it always follows the
    /// current mapIndex.
    /// </summary>
    public class MapLoaderAdaptor : MapLoader.IDestinationAdaptor
    {
        private GameManager gm;

        internal MapLoaderAdaptor(GameManager gm)
        {
            this.gm = gm;
        }

        public MapLoader.CallerType callerType
        {
            get
            {
                return MapLoader.CallerType.Battle;
            }
        }

        public GameReferenceContainer grc
        {
            get
            {
                return gm.container;
            }
        }

        public ExternalData ed
        {
            get
            {
                return gm.mapManager.ed;
            }
        }

        public ResourceManager rm
        {
            get
            {
                return gm.mapManager.rm;
            }
        }

        public AssetBundleResource.ABRManager abrm
        {
            get
            {
                return gm.mapManager.abrm;
            }
        }

        public MapObjSpriteCreate mosc
        {
            get
            {
                return gm.mapManager.mosc;
            }
        }

        public uint mapId
        {
            get
            {
                // Indexed by the current mapIndex, so the index must be in range for mapList.
                return gm.mapManager.missionInfo.mapList[gm.mapManager.mapIndex];
            }
        }

        public MapInfo mapInfo
        {
            get
            {
                return gm.mapManager.mapInfos[gm.mapManager.mapIndex];
            }
        }

        public EnemySetData enemySetData
        {
            get
            {
                // Returns null when there are no enemy sets at all. Otherwise it indexes by
                // mapIndex.
                return gm.mapManager.enemySets == null
                     ? null
                     : gm.mapManager.enemySets[gm.mapManager.mapIndex];
            }
        }

        public Map map
        {
            get
            {
                return grc.map;
            }
        }

        public uint prevMapBgId
        {
            get
            {
                return gm.mapManager.prevMapBgId;
            }
            set
            {
                gm.mapManager.prevMapBgId = value;
            }
        }

        public Transform mapInCharaRoot
        {
            get
            {
                return gm.container.mapInCharaRoot;
            }
        }

        public GameObject mapObjSortTexturePrefab
        {
            get
            {
                return gm.container.mapObjSortTexturePrefab;
            }
        }

        public GameObject mapObjSortSpriteStudioPrefab
        {
            get
            {
                return gm.container.mapObjSortSpriteStudioPrefab;
            }
        }

        public List<EnvEffect> mapEffects
        {
            get
            {
                return gm.mapManager.mapEffects;
            }
            // The setters write back into mapManager, so lists the loader replaces are kept by the
            // battle.
            set
            {
                gm.mapManager.mapEffects = value;
            }
        }

        public List<MapObjSort> mapObjSorts
        {
            get
            {
                return gm.mapManager.mapObjSorts;
            }
            set
            {
                gm.mapManager.mapObjSorts = value;
            }
        }

        public List<MapObjSort> mapObjBacks
        {
            get
            {
                return gm.mapManager.mapObjBacks;
            }
            set
            {
                gm.mapManager.mapObjBacks = value;
            }
        }

        public Transform mapEffectBackRoot
        {
            get
            {
                return gm.container.mapEffectBackRoot;
            }
        }
        public Transform mapEffectFloorRoot
        {
            get
            {
                return gm.container.mapEffectFloorRoot;
            }
        }
        public Transform mapEffectFrontRoot
        {
            get
            {
                return gm.container.mapEffectFrontRoot;
            }
        }

        public GameObject mapEffectPrefab
        {
            get
            {
                return gm.container.mapEffectPrefab;
            }
        }
    }

    // State毎のデータを保持する抽象クラス
    private abstract partial class BattleProcessSupport
    {
        /// <summary>
        /// Icon ids recorded for preloading, with no duplicates, as PreLoadThumbnailIconTexture
        /// ensures.
        /// </summary>
        protected List<int> thumbnailLoads = new List<int>();
        protected Phase _phase;
        /// <summary>
        /// Starts as an empty array, not null, so deckList can be enumerated before a deck is
        /// assigned.
        /// </summary>
        protected BuddyUnit[] _deck = new BuddyUnit[0];
        protected List<CharacterUnit> _deck2 = new List<CharacterUnit>();
        /// <summary>
        /// -1 stands for no selection until a subclass or an interrupted restore sets it.
        /// </summary>
        protected int index = -1;
        protected bool selectPlayer = true;
        private bool isActiveEnemy = true;
        protected BuddyUnit currentBuddy;

        protected GameManager gm;
        protected ExternalData ed;

        /// <summary>
        /// A queue held by this base class. No member shown here fills it or reads it.
        /// </summary>
        Queue<CharacterUnit> cachedBeatOffUnits = new Queue<CharacterUnit>();

        // AIが扱うリストのキャッシュ用変数
        List<BuddyUnit> dispelList = new List<BuddyUnit>();
        List<BuddyUnit> rangeList = new List<BuddyUnit>();

        protected EntangledInt combo;
        protected bool isInterruptedCheck;
        protected EntangledInt _turn;
        protected ResultCode _resultCode;
        protected BattleCharaDetail bcDetail;
        protected BattleInfoConnecter.ConnectInfo? receiveInfo;
        private bool isSyncEvent;
        // フェード用
        private UITexture cacheWhiteTexture;
        private EntangledInt cachedChangeMapId;
        private Vector2? cachedChangePoolPosition;
        private Vector2? cachedChangePoolDir;

        protected abstract int getCurrentDeckIndex
        {
            get;
        }

        protected abstract IBattleProcessAccessor accessor
        {
            get;
        }

        protected abstract RTPvPChamp.ClientRuleData[] rules
        {
            get;
        }

        /// <summary>
        /// Write-only: assigning a value passes that checkpoint to the tutorial manager.
        /// </summary>
        protected BattleTutorialManager.CheckPoint checkPoint
        {
            set
            {
                gm.tutorialMng.CheckPointPass(value);
            }
        }

        public BattleProcessSupport()
        {
            // Gets GameManager and ExternalData when the object is built, so both must already
            // exist at that point.
            gm = GameManager.instance;
            ed = SingleObject<ExternalData>.instance;

            _turn = new EntangledInt(0);
            combo = new EntangledInt(0);
            cachedChangeMapId = new EntangledInt(0);
        }

        protected bool isAction
        {
            get
            {
                // True when the action manager's ActionUpdate returns false.
                return !gm.actionMng.ActionUpdate();
            }
        }

        protected bool isReceiveInfo
        {
            get
            {
                return receiveInfo.HasValue;
            }
        }

        protected bool isCharaDetail
        {
            get
            {
                return ed.isBattleCharaDetail;
            }
        }

        protected bool isInterruptedSetUp
        {
            get
            {
                return gm.waveMng.waveSkip;
            }
        }

        protected bool isTouchFix
        {
            get
            {
                return gm.touchMng.isFix() && !gm.updatePause;
            }
        }

        /// <summary>
        /// Lazily yields the player's plate units and then the enemy units. Subclasses may override
        /// this.
        /// </summary>
        protected virtual IEnumerable<CharacterUnit> allUnits
        {
            get
            {
                foreach (CharacterUnit u in gm.GetAllMyUnitPlate())
                {
                    yield return u;
                }
                foreach (CharacterUnit u in gm.GetEmUnits())
                {
                    yield return u;
                }
            }
        }

        protected bool isEvent
        {
            get
            {
                // True during a sync event or while the boss battle manager reports a boss event.
                return isSyncEvent || gm.bossBattleManager.IsBossEvent();
            }
        }

        public BuddyUnit selectBuddy
        {
            get
            {
                return currentBuddy;
            }
        }

        public virtual int maxCombo
        {
            get
            {
                return combo.Value;
            }
            // Only ever raises the stored combo. If it holds 5, setting 3 keeps 5 and setting 8
            // stores 8.
            set
            {
                combo.Value = Mathf.Max(value, combo.Value);
            }
        }

        public Phase phase
        {
            get
            {
                return _phase;
            }
            set
            {
                _phase = value;
            }
        }

        public int selectIndex
        {
            get
            {
                return index;
            }
        }

        public int turn
        {
            get
            {
                return _turn.Value;
            }
        }

        public BuddyUnit[] deckList
        {
            get
            {
                return _deck;
            }
        }

        public List<CharacterUnit> enemyList
        {
            get
            {
                return _deck2;
            }
        }

        public bool selector
        {
            get
            {
                return selectPlayer;
            }
        }

        public ResultCode resultCode
        {
            get
            {
                return _resultCode;
            }
        }

        public int changeMapId
        {
            get
            {
                return cachedChangeMapId.Value;
            }
        }

        /// <summary>
        /// Only records icon ids that are not already listed. List.Contains makes each check a
        /// linear scan.
        /// </summary>
        protected void PreLoadThumbnailIconTexture(Net.CharaData[] deck)
        {
            foreach (int iconId in ed.GetIconImageIds(deck))
            {
                if (thumbnailLoads.Contains(iconId))
                {
                    continue;
                }
                thumbnailLoads.Add(iconId);
            }
        }

        /// <summary>
        /// Loads saved interrupted-battle data into gm.interruptedData and marks the check as done,
        /// whatever the outcome. It returns false when there is no data or the data is not set for
        /// resuming; in the second case gm.interruptedData is cleared. Otherwise it restores the
        /// battle state and returns true.
        /// </summary>
        protected bool CheckInterruptedData(Action<Net.BattleInterruptedData> immediateDataCall)
        {
            // 中断情報を保存しているか
            gm.interruptedData = Net.BattleInterruptedData.Load();
            isInterruptedCheck = true;
            if (gm.interruptedData == null)
            {
                // LocalDataが無い場合はそのまま抜ける
                return false;
            }

            // The callback sees the loaded data before the useInterruption check, so it runs even
            // when the battle will not resume.
            if (immediateDataCall != null)
            {
                immediateDataCall(gm.interruptedData);
            }
            if (!gm.interruptedData.useInterruption)
            {
                gm.interruptedData = null;
                return false;
            }

            // 保存している情報を入れ込む
            gm.dropsFloor.Clear();
            gm.drops.Clear();
            gm.dropsFloor.AddRange(gm.interruptedData.dropsFloor);
            gm.drops.AddRange(gm.interruptedData.drops);
            gm.dropCount = gm.drops.Count;
            // Copies rarity entries 98 down to 0, 99 in all, so both arrays must be at least that
            // long.
            for (int i = 98; 0 <= i; i--)
            {
                gm.dropRares[i] = gm.interruptedData.raritys[i];
            }
            // The "D2" format pads to two digits, so 7 drops shows as "07".
            gm.container.dropLabel.text = gm.dropCount.ToString("D2");
            gm.gimmickDead = gm.interruptedData.gimmickDead;
            gm.turnRand = gm.interruptedData.turnRand;
            gm.waveMng.SetCount(gm.interruptedData.waveCount);
            // Restores one saved value for each sub-mission condition type below Max.
            for (int i = (int)GameConfig.SubMissionConditionType.Max - 1; 0 <= i; i--) ed.subMissionAchievementInfo.SetAchievementValue((GameConfig.SubMissionConditionType)i, gm.interruptedData.subMissions[i]);
            combo.Value = gm.interruptedData.maxCombo;
            gm.maxDamage.Value = gm.interruptedData.maxDamage;
            index = gm.interruptedData.selectIndex;
            _turn.Value = gm.interruptedData.currentTurn;
            // The map index is restored before the background map id, and the same saved lastMapId
            // is stored in cachedChangeMapId for changeMapId to read.
            gm.mapManager.SetMapIndexInterruption(gm.interruptedData.map.mapIndex);
            gm.mapManager.SetBgMapIdInterruption((uint)gm.interruptedData.lastMapId);
            gm.interrputedTokkouList = gm.interruptedData.tokkouList;
            cachedChangeMapId.Value = gm.interruptedData.lastMapId;
            return true;
        }

        protected CharacterUnit SetUnitData(
                CharacterUnit prefab,
                Net.CharaData data,
                GameConfig.BattleMode battleMode,
                bool isSupport)
        {
            // Without a prefab, a new GameObject named "unit" is made with a CharacterUnit
            // component.
            CharacterUnit unit = prefab ??
                    new GameObject("unit", typeof(CharacterUnit)).GetComponent<CharacterUnit>();
            // The battle mode is set before SettingUnit applies the data and rules. StartUpBuff
            // then runs on the configured unit before the callbacks are wired.
            unit.SetBattleMode(battleMode);
            gm.SettingUnit(data, unit, this.rules, isSupport);
            unit.StartUpBuff();
            // Deaths are routed to DefeatUnit. The unit also gets both field-buff lookups and the
            // two decks as they are at this moment.
            unit.SetDeadReceiveCall(DefeatUnit);
            unit.SetRemoveShadowEfCreateCall(gm.CreateRemoveShadowEffect);
            unit.SetFieldBuff(gm.GetMyField);
            unit.SetFieldBuffEnemy(gm.GetEmField);
            unit.SetCurrentDeck(gm.GetMyUnits());
            unit.SetEnemyDeck(gm.GetEmUnits());
            // The lambda asks GameManager at call time, so target decks reflect the current state,
            // not the state at setup.
            unit.SetTargetSelectCall((self, type) => gm.GetMyTargetDeck(self, type));
            unit.SetChakraEffect(gm.CreateChakraSignEffect);
            unit.SetExAtkUpEffect(gm.CreateExAttackUpEffect);
            // Each combo sphere is created at the panel centre with the unit-panel render queue,
            // and a new one is made every time the unit asks.
            unit.SetComboSphere(() => gm.CreateComboSphereParticle(gm.container.panelCenter, gm.renderQueue_unitPanel));
            return unit;
        }
    }
}
