/*
 * A potion item placed on the battle map that stays hidden for a number of turns, then appears
 * with emit and mount effects and can level up from Normal to Rare to SRare over later turns. Its
 * setup order is constructor, Initialize, the Set…Callback methods and SetStatus. TurnUpdate then
 * drives the countdowns, and Update drives the Default, Visible and Delete phases each frame.
 * Effects come from the injected callbacks, which are invoked without null checks, so the emit,
 * mount, level and use callbacks must be set before the potion appears or levels up. MileStone
 * snapshots the turn state and restores it into a potion.
 */
using System;
using UnityEngine;
using GameBattle;

public abstract class BattleItemPotion : BattleFieldItem
{
    /// <summary>
    /// Each level's size is written to both fallCP.minSize and fallCP.maxSize in UpdateLevelItem.
    /// </summary>
    private const float cNormalEmitSize = 50f;
    private const float cRareEmitSize = 60f;
    private const float cSRareEmitSize = 80f;

    protected abstract string cNormalImage { get; }
    protected abstract string cRareImage { get; }
    protected abstract string cSRareImage { get; }

    protected abstract BattleParticle.TextureType getParticleTex { get; }

    protected GameUtility.ItemLevelType level;
    protected PotionPhase phase;

    protected BattleItemManager.ItemStatus status;

    public abstract BattleItemManager.PotionType potionType { get; }
    /// <summary>
    /// Hit radius used by IsHit. It stays at the Rare size whatever the level.
    /// </summary>
    private float range = cRareEmitSize;

    /// <summary>
    /// Stays true until the potion has appeared. While it is true, Wait keeps consuming turns and
    /// Update skips base.Update in the Default phase.
    /// </summary>
    protected bool first = true;

    /// <summary>
    /// LevelUp compares this against the level's integer value, so a level whose value is at least
    /// growthStage - 1 never rises.
    /// </summary>
    protected int growthStage = 1;

    private Func<BattleItemManager.PotionType, SpriteEffectController> emitCall;
    private Func<BattleItemManager.PotionType, SpriteEffectController> mountCall;
    private Func<BattleItemManager.PotionType, SpriteEffectController> levelCall;
    private Func<BattleItemManager.PotionType, SpriteEffectController> useCall;

    protected Action<BattleItemManager.ItemStatus, GameUtility.ItemLevelType> commitCall;
    protected Action<BattleItemManager.ItemStatus, GameUtility.ItemLevelType, Vector2> resultCall;

    private SpriteEffectController mountEf;

    protected int emit;                                     //!< 残りターン数
    protected int nextLevelUp;                              //!< 次のレベルアップまでの残りターン数

    protected BattleItemPotion() {}

    protected BattleItemPotion(UISprite image, UIPanel panel, SpriteEffectController shadow, Func<BattleParticle> particleCall) {
        SetResource(image, panel, shadow, particleCall);
    }

    public void SetGrowthStage(int stage) {
        this.growthStage = stage;
    }

    public void SetEmitCallback(Func<BattleItemManager.PotionType, SpriteEffectController> emitCall) {
        this.emitCall = emitCall;
    }

    public void SetMountEffectCallback(Func<BattleItemManager.PotionType, SpriteEffectController> mountCall) {
        this.mountCall = mountCall;
    }

    public void SetLevelCallback(Func<BattleItemManager.PotionType, SpriteEffectController> levelCall) {
        this.levelCall = levelCall;
    }

    public void SetUseCallback(Func<BattleItemManager.PotionType, SpriteEffectController> useCall) {
        this.useCall = useCall;
    }

    public void SetCommitCallback(Action<BattleItemManager.ItemStatus, GameUtility.ItemLevelType> commitCall) {
        this.commitCall = (status, level) => commitCall(status, level);
    }
    public void SetResultCallback(Action<BattleItemManager.ItemStatus, GameUtility.ItemLevelType, Vector2> resultCall) {
        // Negates x in a mirrored world, matching the mirrored x that the emit and mount effects
        // use for placement.
        this.resultCall = (status, level, point) => {
            if(GameUtility.mirrorWorld) {
                point.x = -point.x;
            }
            resultCall(status, level, point);
        };
    }

    public void Initialize()
    {
        ResetCustomData();
        particle.texType    = getParticleTex;
        particle.maxEmit    = 10;
        particle.stopEmitNum= 0;
        phase               = PotionPhase.Default;
        if(shadow)
            shadow.SetActive(false);
        SetActive(false);
        SetRiseUp(false);
    }
    
    public void SetStatus(BattleItemManager.ItemStatus status, Vector2 mapPosition) {
        this.status       = status;
        this.mapPosition  = mapPosition;
        // With a turn value of 3, Wait takes emit from 3 to 2, 1 and 0 and shows the potion on the
        // third TurnUpdate. With initPos set, it appears on the first. Clearing initPos makes a
        // later SetStatus with this same status use the turn count.
        emit    = status.initPos ? 1 : Mathf.Max(1, status.turn.Value);
        status.initPos    = false;
        // Without growth the counter starts at int.MaxValue, which the per-turn decrement does not
        // take below zero in practice.
        nextLevelUp       = status.growth == null ? int.MaxValue : status.growth.Value;
        // A type of 1 maps to Rare, 2 to SRare, and any other value to Normal.
        switch(status.type) {
        case 1: level = GameUtility.ItemLevelType.Rare;   break;
        case 2: level = GameUtility.ItemLevelType.SRare;  break;
        default: level = GameUtility.ItemLevelType.Normal; break;
        }
        UpdateLevelItem();
        image.depth = 0;
    }

    /// <summary>
    /// Returns true while the turn is used up by waiting. With emit at 1, the decrement gives 0, so
    /// the potion appears and true is returned. The next call gives -1 with first false and returns
    /// false, so growth counting starts the turn after the potion appears. The status.wait flag
    /// pauses the countdown entirely.
    /// </summary>
    private bool Wait()
    {
        if (status.wait)
            return true;

        // The first check covers a restored potion whose emit is already zero or below: it still
        // appears on its next turn.
        if((--emit) >= 0 || first == true) {
            if(emit <= 0) {
                SetActive(true);
                PlayEmitEffect();
                PlayMountEffect();
                first = false;
            }
            return true;
        }
        return false;
    }

    protected void PlayLevelUpEffect() {
        SpriteEffectController ef = levelCall.Invoke(status.potionType);
        if (!ef)
            return;

        // Placed at the image's world position, then moved 3 units along negative local z.
        ef.cachedTransform.position = image.cachedTransform.position;
        ef.cachedTransform.localPosition += Vector3.back * 3f;
        ef.PlayEffect();
        ef.SetPlayEndDestroy(true);
    }

    protected void PlayEmitEffect() {
        SpriteEffectController ef = emitCall.Invoke(status.potionType);
        if (!ef)
            return;

        // 置いた位置にエフェクトを出す
        Vector3 pos = new Vector3(GameUtility.mirrorWorld ? -mapPosition.x : mapPosition.x, -mapPosition.y, 0);
        // Depth follows the vertical map position, minus 3. With mapPosition (100, 50) in a
        // mirrored world, x becomes -100 and y becomes -50.
        pos.z = pos.y * gm.invHeight * 100 - 3;
        ef.cachedTransform.localPosition = pos;
        ef.PlayEffect();
        ef.SetPlayEndDestroy(true);
    }

    protected void PlayMountEffect() {
        // Kept in a field because it plays as a loop. Update makes it follow the image, and Update
        // or Destroy removes it.
        mountEf = mountCall.Invoke(status.potionType);
        if (!mountEf)
            return;

        // 置いた位置にエフェクトを出す
        Vector3 pos = new Vector3(GameUtility.mirrorWorld ? -mapPosition.x : mapPosition.x, -mapPosition.y, 0);
        pos.z = pos.y * gm.invHeight * 100 - 3;
        mountEf.cachedTransform.localPosition = pos;
        mountEf.PlayEffect(true, false);
    }
    
    protected void PlayUseEffect() {
        SpriteEffectController ef = useCall.Invoke(status.potionType);
        if (!ef)
            return;

        ef.cachedTransform.position = image.cachedTransform.position;
        ef.cachedTransform.localPosition += Vector3.back * 3f;
        ef.PlayEffect();
        ef.SetPlayEndDestroy(true);
    }

    private void UpdateLevelItem() {
        string cname = string.Empty;
        switch(level) {
        case GameUtility.ItemLevelType.Normal:
            image.spriteName = cname + this.cNormalImage;
            this.fallCP.minSize = this.fallCP.maxSize = cNormalEmitSize;
            break;
        case GameUtility.ItemLevelType.Rare:
            image.spriteName = cname + this.cRareImage;
            this.fallCP.minSize = this.fallCP.maxSize = cRareEmitSize;
            break;
        case GameUtility.ItemLevelType.SRare:
            image.spriteName = cname + this.cSRareImage;
            this.fallCP.minSize = this.fallCP.maxSize = cSRareEmitSize;
            break;
        }
        // Resizes the image to the newly chosen sprite.
        image.MakePixelPerfect();
    }

    #region MileStone
    /// <summary>
    /// Run after Reflect: shows the potion only if its countdown has run out and reapplies its
    /// sprite and size. The mount effect is not replayed.
    /// </summary>
    void MileStoneSetup() {
        SetActive(emit <= 0);
        UpdateLevelItem();
    }

    /// <summary>
    /// Serializable snapshot in which the enums are stored as ints. Reflect writes the fields back
    /// and then refreshes the visuals.
    /// </summary>
    [Serializable]
    public class MileStone
    {
        public BattleItemManager.ItemStatus status = new BattleItemManager.ItemStatus();

        public int uniqueId;                //!< BattleItemManagerだけで使用

        public int level;
        public int phase;
        public bool first = true;

        // remain
        public int nextEmit;                // 次のスポーンまで
        public int nextLevelUp;             // 次のレベルアップ
        public float mapPosition_x, mapPosition_y;

        public void Record(BattleItemPotion potion) {
            this.status         = potion.status;
            this.level          = (int)potion.level;
            this.phase          = (int)potion.phase;
            this.first          = potion.first;

            this.nextEmit       = potion.emit;
            this.nextLevelUp    = potion.nextLevelUp;
            this.mapPosition_x  = potion.mapPosition.x;
            this.mapPosition_y  = potion.mapPosition.y;
        }

        public void Reflect(BattleItemPotion potion) {
            potion.status           = this.status;
            potion.level            = (GameUtility.ItemLevelType)this.level;
            potion.phase            = (PotionPhase)this.phase;
            potion.first            = this.first;

            potion.emit             = this.nextEmit;
            potion.nextLevelUp      = this.nextLevelUp;
            potion.mapPosition.x    = this.mapPosition_x;
            potion.mapPosition.y    = this.mapPosition_y;
            potion.MileStoneSetup();
        }
    }
    #endregion

    protected enum PotionPhase
    {
        Default = 0,
        Visible,
        Delete
    }

    // MARK: BattleFieldItem
    public override bool isUseItem()
    {
        // 効果発揮の予約が入っていない時
        return phase == PotionPhase.Default;
    }

    /// <summary>
    /// Does nothing unless both callbacks are set, though only commitCall is called.
    /// </summary>
    public void HideUseItem()
    {
        if(commitCall == null || resultCall == null)
            return;

        // 自身を消す
        commitCall(status, level);
    }

    /// <summary>
    /// The order matters: Wait consumes the turn first, then the growth counter runs. With growth
    /// 2, nextLevelUp goes to 1, then 0, then -1, so LevelUp runs on the third counting turn and
    /// resets the counter to 2. SRare short-circuits before the decrement.
    /// </summary>
    public override void TurnUpdate()
    {
        if (status == null)
            return;

        if (Wait())
            return;

        if (this.level == GameUtility.ItemLevelType.SRare || (--nextLevelUp) >= 0)
            return;

        LevelUp();
    }

    /// <summary>
    /// Returns true even when the growthStage limit stops LevelUp from raising the level.
    /// </summary>
    public bool ForceLevelUp()
    {
        if (this.level == GameUtility.ItemLevelType.SRare)
            return false;

        LevelUp();
        return true;
    }

    private void LevelUp()
    {
        // When blocked here, nextLevelUp is not reset, so later turns keep calling LevelUp.
        if ((int)level >= growthStage - 1)
            return;

        switch(level) {
        case GameUtility.ItemLevelType.Normal: level = GameUtility.ItemLevelType.Rare; break;
        case GameUtility.ItemLevelType.Rare: level = GameUtility.ItemLevelType.SRare; break;
        // Both callers return before this point for SRare.
        default: level = GameUtility.ItemLevelType.Normal; break;
        }

        UpdateLevelItem();
        RankUpMotion();
        PlayLevelUpEffect();
        nextLevelUp = status.growth == null ? int.MaxValue : status.growth.Value;
    }

    /// <summary>
    /// Never hit before the potion appears. An offset of (40, 45) gives 1600 + 2025 = 3625, which
    /// exceeds 60 squared (3600), so it misses.
    /// </summary>
    public override bool IsHit(Vector2 point) {
        if (0 < emit)
            return false;

        float sqr = (point - mapPosition).sqrMagnitude;
        return (sqr <= this.range * this.range);
    }

    /// <summary>
    /// The Visible phase is never set in this class. Once SetActiveCheck(false) reports true,
    /// particles stop, and Delete waits until they have all finished before marking the potion for
    /// destruction.
    /// </summary>
    public override void Update()
    {
        switch(phase) {
        case PotionPhase.Default: {
            if(first == false)
                base.Update();
            break;
        }
        case PotionPhase.Visible: {
            base.Update();
            if(SetActiveCheck(false)) {
                particle.Stop();
                phase = PotionPhase.Delete;
            }
            break;
        }
        case PotionPhase.Delete: {
            if(particle.isAllStop())
                SetDestroy(true);
            break;
        }
        }

        // If the image is gone, the mount effect is destroyed. Otherwise it tracks the image one
        // unit along negative z and copies its color, so it fades along with the image.
        if(mountEf) {
            if (!image) {
                UnityEngine.Object.Destroy(mountEf.cachedGameObject);
                return;
            }
            mountEf.cachedTransform.position = image.cachedTransform.position;
            mountEf.cachedTransform.localPosition += Vector3.back;
            mountEf.mulColor = image.color;
        }
    }

    /// <summary>
    /// The mount effect is held only in this class, so it is destroyed here alongside the base
    /// cleanup.
    /// </summary>
    public override void Destroy() {
        base.Destroy();
        if(mountEf)
            UnityEngine.Object.Destroy(mountEf.cachedGameObject);
    }
}
