/*
 * Defines the field potions and the league's item configuration data. The potion classes give
 * BattleItemPotion their sprite names, particle texture and PotionType, and their UseItem plays
 * the use effect before handing status, level and a position to resultCall. Items that pass a
 * Y-flipped map position then cap and stop their particle, while items that pass a scaled
 * imagePosition switch their rising particle to a splash and drop their status.
 * BattleItemLeagueData holds serialized tables indexed by enum value, such as itemDetails by
 * PotionType and exTypes by RandomExType, and its getters return empty or default values when an
 * index is out of range. Info entries convert to Item counters whose GetLeagueItemStatus counts
 * calls down to spawn LeagueItemStatus objects. ItemValue and Buff carry stat changes tied to the
 * status that caused them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using static BattleParticle;
using GameBattle;
using static GameBattle.GameUtility;

namespace BattleItem
{
    /// <summary>
    /// チャクラ回復(条件)
    /// </summary>
    public class HealChakra : BattleItemPotion
    {
        public HealChakra() { }

        /// <summary>
        /// Sprite names for the Normal, Rare and SRare levels, supplied to the base class through
        /// these overrides.
        /// </summary>
        protected override string cNormalImage { get { return "battle_field_item_chakura_recovery_s"; } }
        protected override string cRareImage { get { return "battle_field_item_chakura_recovery_m"; } }
        protected override string cSRareImage { get { return "battle_field_item_chakura_recovery_l"; } }
        protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.Chakra; } }
        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.Chakra; } }

        /// <summary>
        /// アイテムを使用.
        /// </summary>
        public override void UseItem()
        {
            // The use effect plays before the resultCall check, so it still plays when no callback
            // is set and the item then does nothing else.
            PlayUseEffect();

            if (resultCall == null)
                return;

            // The callback gets the status, the level and the map position flipped on Y; the phase
            // and particle changes below run only after it returns.
            resultCall(status, level, mapPosition.FlipY());
            this.phase = PotionPhase.Visible;
            // Caps emission at one particle and stops the emitter once the item has been used.
            particle.maxEmit = 1;
            particle.Stop();
        }
    }

    /// <summary>
    /// チャクラ所持数回復(条件)
    /// </summary>
    public class ExtraChakra : HealChakra
    {
        public ExtraChakra() { }

        /// <summary>
        /// Only the images and potionType are overridden, so this class reuses HealChakra's UseItem
        /// and Chakra particle texture.
        /// </summary>
        protected override string cNormalImage { get { return "battle_field_item_chakura_recovery_single_max"; } }
        /// <summary>
        /// Rare and SRare return the normal name, so every level shows the same sprite.
        /// </summary>
        protected override string cRareImage { get { return cNormalImage; } }
        protected override string cSRareImage { get { return cNormalImage; } }

        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.ExChakra; } }
    }

    /// <summary>
    /// 攻撃力ダウン(条件)
    /// </summary>
    public class AtkDown : BattleItemPotion
    {
        public AtkDown() { }

        protected override string cNormalImage { get { return "battle_field_item_attack_down_s"; } }
        protected override string cRareImage { get { return "battle_field_item_attack_down_m"; } }
        protected override string cSRareImage { get { return "battle_field_item_attack_down_l"; } }
        protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.BlueFlame; } }
        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.AtkDown; } }

        /// <summary>
        /// アイテムを使用.
        /// </summary>
        public override void UseItem()
        {
            // Same order as HealChakra: effect, callback with the Y-flipped map position, then the
            // particle is capped and stopped.
            PlayUseEffect();

            if (resultCall == null)
                return;

            resultCall(status, level, mapPosition.FlipY());
            this.phase = PotionPhase.Visible;
            particle.maxEmit = 1;
            particle.Stop();
        }
    }

    /// <summary>
    /// 移動速度ダウン(条件)
    /// </summary>
    public class SpeedDown : BattleItemPotion
    {
        public SpeedDown() { }

        protected override string cNormalImage { get { return "battle_field_item_speed_down_s"; } }
        protected override string cRareImage { get { return "battle_field_item_speed_down_m"; } }
        protected override string cSRareImage { get { return "battle_field_item_speed_down_l"; } }
        protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.Poison; } }
        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.SpeedDown; } }

        /// <summary>
        /// アイテムを使用.
        /// </summary>
        public override void UseItem()
        {
            // Same sequence as AtkDown; only the images, the Poison texture and the PotionType
            // differ.
            PlayUseEffect();

            if (resultCall == null)
                return;

            resultCall(status, level, mapPosition.FlipY());
            this.phase = PotionPhase.Visible;
            particle.maxEmit = 1;
            particle.Stop();
        }
    }

    /// <summary>
    /// 生徒入替(条件)
    /// </summary>
    public class ExRandom : BattleItemPotion
    {
        public ExRandom() { }

        protected override string cNormalImage { get { return "battle_field_item_mystery_scroll"; } }
        protected override string cRareImage { get { return "battle_field_item_mystery_scroll"; } }
        protected override string cSRareImage { get { return "battle_field_item_mystery_scroll"; } }
        protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.Clean; } }
        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.ExRandom; } }

        /// <summary>
        /// アイテムを使用.
        /// </summary>
        public override void UseItem()
        {
            PlayUseEffect();

            if (resultCall == null)
                return;

            // Passes imagePosition scaled by half the screen height instead of a map position,
            // e.g. imagePosition (0.2, -0.5) with ScreenHeight 1080 gives (108, -270).
            resultCall(status, level, this.imagePosition * gm.ScreenHeight * 0.5f);
            this.phase = PotionPhase.Visible;

            // The rising particle is turned into a splash here instead of stopping the emitter as
            // the map-position items do.
            this.riseCP.emitType = BattleParticle.ParticleType.Splash;
            this.riseCP.minSize = 10f;
            this.riseCP.maxScalar = 20f;
            this.riseCP.maxScalar = 3f;
            // Drops this item's reference to its status after the callback has received it.
            status = null;
        }
    }

    /// <summary>
    /// HP回復(即時)
    /// </summary>
    public class Heal : BattleItemPotion
    {
        public Heal() { }

        protected override string cNormalImage { get { return "battle_field_item_health_recovery_s"; } }
        protected override string cRareImage { get { return "battle_field_item_health_recovery_m"; } }
        protected override string cSRareImage { get { return "battle_field_item_health_recovery_l"; } }
        protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.Clean; } }
        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.Heal; } }

        /// <summary>
        /// アイテムを使用.
        /// </summary>
        public override void UseItem()
        {
            PlayUseEffect();

            if (resultCall == null)
                return;

            // Same screen-space position as ExRandom: imagePosition multiplied by half of
            // gm.ScreenHeight.
            resultCall(status, level, this.imagePosition * gm.ScreenHeight * 0.5f);
            this.phase = PotionPhase.Visible;

            this.riseCP.emitType = BattleParticle.ParticleType.Splash;
            this.riseCP.minSize = 10f;
            this.riseCP.maxScalar = 20f;
            this.riseCP.maxScalar = 3f;
            // Status is cleared only after the callback has used it.
            status = null;
        }
    }

    /// <summary>
    /// マイナス効果除去(即時)
    /// </summary>
    public class ResetDebuff : BattleItemPotion
    {
        public ResetDebuff() { }

        protected override string cNormalImage { get { return "battle_field_item_debuff_removal_s"; } }
        protected override string cRareImage { get { return "battle_field_item_debuff_removal_m"; } }
        /// <summary>
        /// The SRare level reuses the Rare sprite name.
        /// </summary>
        protected override string cSRareImage { get { return "battle_field_item_debuff_removal_m"; } }
        protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.Clean; } }
        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.ResetDebuff; } }

        /// <summary>
        /// アイテムを使用.
        /// </summary>
        public override void UseItem()
        {
            PlayUseEffect();

            if (resultCall == null)
                return;

            // Sends the same scaled imagePosition as Heal and ExRandom, followed by the same
            // splash setup.
            resultCall(status, level, this.imagePosition * gm.ScreenHeight * 0.5f);
            this.phase = PotionPhase.Visible;

            this.riseCP.emitType = BattleParticle.ParticleType.Splash;
            this.riseCP.minSize = 10f;
            this.riseCP.maxScalar = 20f;
            this.riseCP.maxScalar = 3f;
            status = null;
        }
    }
}

#region ゲーム内専用データ

[Serializable]
public class BattleItemLeagueData : CloneObject<BattleItemLeagueData>
{
	/// <summary>
	/// Default field bitmask for ExTypeParam.fieldMask; GetUseField reads each set bit as a
	/// Gimmick.Type.
	/// </summary>
	const int  DEFAULT_USE_FIELD = 1031;

    public static int CONST_DEFAULT_USE_FIELD { get { return DEFAULT_USE_FIELD; } }

	/// <summary>
	/// Indexed by (int)RandomExType through GetExContains, so entries must be stored in enum order.
	/// </summary>
	public ExTypeContains[] exTypes = new ExTypeContains[0];
    public ExTypeParam exParam = new ExTypeParam();
    /// <summary>
    /// Indexed by (int)PotionType in GetItemDetail, so entry i must describe the potion type whose
    /// value is i.
    /// </summary>
    public ItemDetail[] itemDetails = new ItemDetail[0];
    public ItemValueStatus healRate = new ItemValueStatus();
    /// <summary>
    /// Per-level percentages; Buff.SetValue reads atkUp and speedUp, or atkDown and speedDown when
    /// inverse is set, and ItemValue divides them by 100.
    /// </summary>
    public ItemValueStatus atkUp = new ItemValueStatus();
    public ItemValueStatus speedUp = new ItemValueStatus();
    public ItemValueStatus atkDown = new ItemValueStatus();
    public ItemValueStatus speedDown = new ItemValueStatus();
    /// <summary>
    /// Per-potion spawn settings; each Info becomes a runtime Item through Convert.
    /// </summary>
    public Info[] list = new Info[0];
    public ItemValueStatus hideAtkUp = new ItemValueStatus();
    public ItemValueStatus hideSpdUp = new ItemValueStatus();
    public int chakra = 1;  // ランダム登場最大数.

    /// <summary>
    /// アイテムの詳細情報を取得.
    /// </summary>
    public BattleItemLeagueData.ItemDetail GetItemDetail(BattleItemManager.PotionType type)
    {
        int index = (int)type;
        // The enum is cast straight to an index, and a type outside the array gives null instead
        // of throwing.
        return (index >= 0 && itemDetails.Length > index) ? itemDetails[index] : null;
    }
    /// <summary>
    /// ランダム効果の名前取得.
    /// </summary>
    public string GetExTitleString(RandomExType type, bool isBattle = false)
    {
        // A type with no exTypes entry yields an empty title.
        StringBuilder builder = CYSAREX.Utility.getBuilderInstance();
        var contains = GetExContains((int)type);
        builder.Append(contains != null ? SingleObject<ExternalData>.instance.GetLanguageData(contains.titleLangId) : string.Empty);
        // In battle the line breaks are kept; elsewhere every CR and LF is removed so the title
        // reads as one line.
        return isBattle ? builder.ToString() : builder.Replace("\n", string.Empty).Replace("\r", string.Empty).ToString();
    }
    /// <summary>
    /// ランダム効果の文章取得.
    /// </summary>
    public string GetExString(RandomExType type)
    {
        var contains = GetExContains((int)type);
        if (contains == null)
            return string.Empty;

        var format = SingleObject<ExternalData>.instance.GetLanguageData(contains.langId);

        // Only Damage and AtkUp fill placeholders: Damage passes exParam.damage min and max as {0}
        // and {1}, AtkUp passes atkUpRate and atkUpCount, e.g. 10 and 1 by default. Other types
        // return the language text as is.
        switch (type)
        {
            case RandomExType.Damage:
                return string.Format(format, exParam.damage.min, exParam.damage.max);
            case RandomExType.AtkUp:
                return string.Format(format, exParam.atkUpRate, exParam.atkUpCount);
            default:
                return format;
        }
    }
    /// <summary>
    /// ランダム効果のエフェクトパス取得.
    /// </summary>
    public string GetExEffect(RandomExType type)
    {
        var contains = GetExContains((int)type);
        // A missing entry gives an empty effect path.
        return contains != null ? contains.effect : string.Empty;
    }
	/// <summary>
	/// ランダム効果ターゲット取得.
	/// </summary>
	public Target GetExTarget(RandomExType type)
	{
        var contains = GetExContains((int)type);
		// A missing entry falls back to Target.All; otherwise the stored int is cast back without
		// a range check.
		return (Target)(contains != null ? contains.selectType : (int)Target.All);
	}
    /// <summary>
    /// ランダム効果出現ポイント取得.
    /// </summary>
    public EffectPoint GetExEffectPoint(RandomExType type)
    {
        var contains = GetExContains((int)type);
        // A missing entry falls back to EffectPoint.Center.
        return (EffectPoint)(contains != null ? contains.effectPoint : (int)EffectPoint.Center);
    }
    /// <summary>
    /// ランダム効果の自分を除くor除かないの判定.
    /// </summary>
    public bool GetExIgnoreSelf(RandomExType type)
    {
        var contains = GetExContains((int)type);
		// True only when the entry exists, its target is neither Self nor Foe, and ignoreSelf is
		// set.
		return contains != null && contains.IsInoreSelf();
    }

    /// <summary>
    /// 適用するフィールドを取得.
    /// </summary>
    public string GetExFieldString(Gimmick.Type type)
    {
        // Maps the field type to a language ID through exParam.fieldLangIds; a type outside that
        // array passes string.Empty to GetLanguageData.
        return SingleObject<ExternalData>.instance.GetLanguageData(exParam.GetExFieldString((int)type));
    }

    /// <summary>
    /// ランダム効果データを取得.
    /// </summary>
    public ExTypeContains GetExContains(int idx)
    {
        // Shared bounds-checked lookup behind every GetEx method; a negative or too-large index
        // gives null.
        return (idx >= 0 && exTypes.Length > idx) ? exTypes[idx] : null;
    }

    /// <summary>
    /// クローン用コピー.
    /// </summary>
    protected override void DeepCopy(BattleItemLeagueData clone)
    {
        // Replaces the clone's exTypes array and each value object listed below with copies from
        // CloneArray and Clone.
        CloneArray(exTypes, ref clone.exTypes);
        clone.exParam = exParam.Clone;
        clone.healRate = healRate.Clone;
        clone.atkUp = atkUp.Clone;
        clone.speedUp = speedUp.Clone;
        clone.atkDown = atkDown.Clone;
        clone.speedDown = speedDown.Clone;
        clone.hideAtkUp = hideAtkUp.Clone;
        clone.hideSpdUp = hideSpdUp.Clone;
    }

    /// <summary>
    /// ストラテジーを強化する型.
    /// </summary>
    public enum StrengthenItemType
    {
        Attack,         // 攻撃力.
        Speed,          // 移動速度.
    }

    /// <summary>
    /// ステータス強化する値を管理するクラス.
    /// </summary>
    public class ItemValue
    {
        /// <summary>
        /// The LeagueItemStatus that last set this value; RemoveStatus and UpdateStatus act only
        /// when passed this same instance.
        /// </summary>
        private BattleItemManager.LeagueItemStatus source;

        // 効果レベル.
        private int level;
        // ステータスに加算する値.
        private float value;
        // 持続するターン数.
        private int turn;
        // 持続時間で表現するかの判定.
        private bool isTime;

        public float getValue { get { return value; } }
        public int getTurn { get { return turn; } }
        public int getLevel { get { return level; } }

        /// <summary>
        /// 値を更新.
        /// </summary>
        public void SetValue(BattleItemManager.LeagueItemStatus source, ItemValueStatus status, GameBattle.GameUtility.ItemLevelType level)
        {
            int value;
            int levelNum;
            // Unknown levels fall back to Normal. Table values are percentages: status.rare 25 at
            // Rare becomes value 0.25 and level 2.
            switch (level)
            {
                case GameBattle.GameUtility.ItemLevelType.Normal:
                default:
                    value = status.normal;
                    levelNum = 1;
                    break;
                case GameBattle.GameUtility.ItemLevelType.Rare:
                    value = status.rare;
                    levelNum = 2;
                    break;
                case GameBattle.GameUtility.ItemLevelType.SRare:
                    value = status.sRare;
                    levelNum = 3;
                    break;
            }
            SetValue(source, value * 0.01f, levelNum);
        }
        public void SetValue(BattleItemManager.LeagueItemStatus source, float value, int level)
        {
            this.source = source;
            this.value = value;
            this.level = level;

            // The turn count and time flag come from the source's getTot, not from the value
            // table.
            var value2 = source.getTot;
            this.turn = value2.getTurn;
            this.isTime = value2.isTime;
        }
        /// <summary>
        /// 値を反転.
        /// </summary>
        public void Inverse()
        {
            // Used by Buff for down effects: value 0.2 at level 2 becomes -0.2 at level -2.
            this.value = -this.value;
            this.level = -this.level;
        }

        /// <summary>
        /// ポーションの状態を削除.
        /// </summary>
        public void RemoveStatus(BattleItemManager.LeagueItemStatus source)
        {
            // A call with a different source leaves this value untouched.
            if (this.source != source)
                return;

            // Clears the source, value and turn; level keeps its last value.
            this.source = null;
            this.value = 0;
            this.turn = 0;
        }
        /// <summary>
        /// 状態を更新.
        /// </summary>
        public void UpdateStatus(BattleItemManager.LeagueItemStatus source, float turnT)
        {
            if (this.source != source)
                return;

            // Rounds the remaining amount up to whole turns, e.g. 2.1 becomes 3, so a partial turn
            // still counts.
            this.turn = Mathf.CeilToInt(turnT);
        }

        /// <summary>
        /// ターン経過.
        /// </summary>
        public void TurnDecrement()
        {
            // Time-based values are not counted down here.
            if (isTime != false)
                return;

            // While update is set the turn is held, and the count never drops below zero.
            if (this.update == false)
            {
                this.turn = Mathf.Max(0, this.turn - 1);
            }

            // Reaching zero turns clears the value, e.g. turn 1 becomes 0 and value becomes 0.
            if (this.turn == 0)
            {
                this.value = 0;
            }
        }

        /// <summary>
        /// 今のターンからリセット.
        /// </summary>
        public bool Reset()
        {
            // Returns whether the effect still had turns left before it was cleared.
            var result = this.turn != 0;
            this.value = 0;
            this.turn = 0;

            return result;
        }

        /// <summary>
        /// While true, TurnDecrement keeps the current turn count; CleanUp sets it back to false.
        /// </summary>
        public bool update = false;
        public void CleanUp()
        {
            this.update = false;
        }
    }

    /// <summary>
    /// 効果を付与する対象.
    /// </summary>
    public class Buff
    {
        /// <summary>
        /// Units that receive the effect; SetTarget adds each unit only once.
        /// </summary>
        private BetterList<CharacterUnit> targets = new BetterList<CharacterUnit>();

        /// <summary>
        /// ターゲットを登録.
        /// </summary>
        public void SetTarget(CharacterUnit target)
        {
            if (!targets.Contains(target))
                targets.Add(target);
        }

        /// <summary>
        /// 効果を適用.
        /// </summary>
        public void SetValue(StrengthenItemType type, BattleItemManager.LeagueItemStatus source, BattleItemLeagueData data, GameBattle.GameUtility.ItemLevelType level, bool inverse)
        {
            // For each target, the down table is used when inverse is set and the result is then
            // negated, so an AtkDown rare value of 20 puts -0.2 on the unit's attack-up value.
            switch (type)
            {
                case StrengthenItemType.Attack:
                    for (int i = 0; i < targets.size; i++)
                    {
                        var stg = targets[i].GetItemStatusAttackUp();
                        stg.SetValue(source, !inverse ? data.atkUp : data.atkDown, level);
                        if (inverse)
                            stg.Inverse();
                    }
                    break;
                case StrengthenItemType.Speed:
                    for (int i = 0; i < targets.size; i++)
                    {
                        var spd = targets[i].GetItemStatusSpeedUp();
                        spd.SetValue(source, !inverse ? data.speedUp : data.speedDown, level);
                        if (inverse)
                            spd.Inverse();
                    }
                    break;
            }
        }

        /// <summary>
        /// 効果を解除.
        /// </summary>
        public void RemoveStatus(BattleItemManager.LeagueItemStatus source)
        {
            for (int i = 0; i < targets.size; i++)
            {
                // Removal is passed to each unit's RemoveHideItemStatus with the same source.
                targets[i].RemoveHideItemStatus(source);
            }
        }
        /// <summary>
        /// 効果を更新.
        /// </summary>
        public void UpdateStatus(BattleItemManager.LeagueItemStatus source, float t)
        {
            for (int i = 0; i < targets.size; i++)
            {
                // Both stat values are updated, but each changes only if it holds this source.
                targets[i].GetItemStatusAttackUp().UpdateStatus(source, t);
                targets[i].GetItemStatusSpeedUp().UpdateStatus(source, t);
            }
        }
    }

	/// <summary>
	/// それぞれのアイテムデータからギミック用にパラメータを抜粋したもの.
	/// </summary>
    [Serializable]
	public class ExTypeContains : CloneObject<ExTypeContains>
    {
        public string image = string.Empty;         // 画像.
        public string titleLangId = string.Empty;   // 言語ID.
        public string langId = string.Empty;        // 言語ID.
        public string effect = string.Empty;        // 影響パス.
        /// <summary>
        /// Stored as an int and cast to Target; the default is All.
        /// </summary>
        public int selectType = (int)Target.All;    // ターゲット.
        public bool ignoreSelf;                     // 自分を除くかどうか.
        public int effectPoint;                     // 起動起点.

        public bool IsInoreType()
        {
			// Self and Foe return false; Friend, All and any value outside the enum return true,
			// which lets ignoreSelf take effect.
			switch ((Target)selectType)
			{
                case Target.Self:
                case Target.Foe:
					return false;
				default:
					break;
			}
            return true;
        }
        public bool IsInoreSelf()
        {
            return IsInoreType() && ignoreSelf;
        }
    }
    /// <summary>
    /// 座標制限の格納したもの.
    /// </summary>
    [Serializable]
    public class ExItemPoint : CloneObject<ExItemPoint>
    {
        public uint mapId;
        /// <summary>
        /// Allowed points for the map given by mapId.
        /// </summary>
        public List<Gimmick.GVector2> points = new List<Gimmick.GVector2>();
    }

	/// <summary>
	/// それぞれのアイテムデータからギミック用にパラメータを抜粋したもの.
	/// </summary>
    [Serializable]
	public class ExTypeParam : CloneObject<ExTypeParam>
    {
        public LabelSetting titleSetting = new LabelSetting();
		public RandomInt damage = new RandomInt();
		public int pull = 100;

		/// <summary>
		/// Inserted into the AtkUp description by GetExString along with atkUpCount.
		/// </summary>
		public float atkUpRate = 10;
		public int atkUpCount = 1;

        public string[] fieldLangIds = new string[0];
        public List<ExItemPoint> exItemPointList = new List<ExItemPoint>();

        /// <summary>
        /// Bitmask of usable fields, decoded by GetUseField.
        /// </summary>
        public int fieldMask = DEFAULT_USE_FIELD;

        public string GetExFieldString(int idx)
        {
            // An out-of-range index gives an empty language ID.
            return (idx >= 0 && fieldLangIds.Length > idx) ? fieldLangIds[idx] : string.Empty;
        }

		/// <summary>
		/// クローン用コピー.
		/// </summary>
		protected override void DeepCopy(ExTypeParam clone)
		{
            // Copies the nested setting, the damage range, the language ID array and the point
            // list.
            clone.titleSetting = titleSetting.Clone;
			clone.damage = damage.Clone;
            CloneArrayString(fieldLangIds, ref clone.fieldLangIds);
            CloneList(exItemPointList, ref clone.exItemPointList);
		}

        public IEnumerable<Gimmick.Type> GetUseField()
        {
            // Walks the mask from the low bit and yields bit index i as a Gimmick.Type. Mask 5
            // (binary 101) yields types 0 and 2, and the loop ends once no set bits remain.
            for (int i = 0, mask = fieldMask; mask != 0; mask >>= 1, i++)
            {
                if ((mask & 0x1) != 0)
                    yield return (Gimmick.Type)i;
            }
        }
    }

    /// <summary>
    /// ランダム効果の種類.
    /// </summary>
    public enum RandomExType
    {
        /// <summary>
        /// Values index exTypes, so the serialized entries must follow this order.
        /// </summary>
        BuddyChange,    // バディ変更.
        Damage,         // ダメージ.
        Attract,        // 引き寄せ.
        AtkUp,          // 攻撃力上昇.
        PointChange,    // 出現ポイント変更.
        RandomField,    // フィールド変更.
    }
    /// <summary>
    /// ランダム効果のターゲット種類.
    /// </summary>
    public enum Target
    {
        /// <summary>
        /// selectType stores these values as ints.
        /// </summary>
        Self,   // 自分.
        Friend, // 味方.
        Foe,    // 敵.
        All,    // 全員.
    }
    /// <summary>
    /// ランダムボールの演出起点.
    /// </summary>
    public enum EffectPoint
    {
        Center,     // 中心.
        User,       // 効果を受けるキャラ.
    }

    /// <summary>
    /// ポーションの分類なしの値.
    /// </summary>
    [Serializable]
    public class ItemValueStatus : CloneObject<ItemValueStatus>
    {
        public int normal;      // 通常値.
        public int rare;        // 高品質値.
        public int sRare;       // 大吉値.

        /// <summary>
        /// Unknown levels fall back to the normal value.
        /// </summary>
        public int GetStatus(GameBattle.GameUtility.ItemLevelType level)
        {
            switch (level)
            {
                case GameBattle.GameUtility.ItemLevelType.Normal:
                default:
                    return normal;
                case GameBattle.GameUtility.ItemLevelType.Rare:
                    return rare;
                case GameBattle.GameUtility.ItemLevelType.SRare:
                    return sRare;
            }
        }
    }
    /// <summary>
    /// ポーションの分類ありの値.
    /// </summary>
    [Serializable]
    public class ItemDetail : CloneObject<ItemDetail>
    {
        public BattleItemManager.PotionType type;
        public string imageNomal = string.Empty;
        public string imageRare = string.Empty;
        public string imageSRara = string.Empty;
        public string textNomalLangId = string.Empty;
        public string textRareLangId = string.Empty;
        public string textSRareLangId = string.Empty;

        public bool IsDetailWarning()
        {
            // Type None never warns.
            if (type == BattleItemManager.PotionType.None)
                return false;

            // Normal is always checked, Rare from growth stage 2 and SRare from stage 3. A level
            // warns only when both its text ID and its image are empty, e.g. stage 2 with empty
            // textRareLangId and imageRare returns true.
            int stage = BattleItemManager.GrowthStage(this.type);

            if (string.IsNullOrEmpty(textNomalLangId) && string.IsNullOrEmpty(imageNomal))
                return true;

            if (2 <= stage && string.IsNullOrEmpty(textRareLangId) && string.IsNullOrEmpty(imageRare))
                return true;

            if (3 <= stage && string.IsNullOrEmpty(textSRareLangId) && string.IsNullOrEmpty(imageSRara))
                return true;

            return false;
        }

        /// <summary>
        /// An empty name appends nothing, so that level returns an empty string; unknown levels use
        /// the Normal image.
        /// </summary>
        public string GetImageName(uint level)
        {
            StringBuilder builder = CYSAREX.Utility.getBuilderInstance();
            switch ((ItemLevelType)level)
            {
                case ItemLevelType.Normal:
                    if (!string.IsNullOrEmpty(this.imageNomal))
                        builder.Append(this.imageNomal);
                    break;
                case ItemLevelType.Rare:
                    if (!string.IsNullOrEmpty(this.imageRare))
                        builder.Append(this.imageRare);
                    break;
                case ItemLevelType.SRare:
                    if (!string.IsNullOrEmpty(this.imageSRara))
                        builder.Append(this.imageSRara);
                    break;
                default:
                    if (!string.IsNullOrEmpty(this.imageNomal))
                        builder.Append(this.imageNomal);
                    break;
            }
            return builder.ToString();
        }
        /// <summary>
        /// Unlike GetImageName, unknown levels return an empty string rather than the Normal text.
        /// </summary>
        public string GetString(uint level)
        {
            StringBuilder builder = CYSAREX.Utility.getBuilderInstance();
            switch ((ItemLevelType)level)
            {
                case ItemLevelType.Normal:
                    if (!string.IsNullOrEmpty(this.textNomalLangId))
                        builder.Append(SingleObject<ExternalData>.instance.GetLanguageData(this.textNomalLangId));
                    break;
                case ItemLevelType.Rare:
                    if (!string.IsNullOrEmpty(this.textRareLangId))
                        builder.Append(SingleObject<ExternalData>.instance.GetLanguageData(this.textRareLangId));
                    break;
                case ItemLevelType.SRare:
                    if (!string.IsNullOrEmpty(this.textSRareLangId))
                        builder.Append(SingleObject<ExternalData>.instance.GetLanguageData(this.textSRareLangId));
                    break;
            }
            return builder.ToString();
        }
    }

    /// <summary>
    /// ターンか時間かの判定できる値.
    /// </summary>
    [Serializable]
    public class TurnOrTime : CloneObject<TurnOrTime>
    {
        public bool isTime;
        public int value;

        public TurnOrTime() { }
        public TurnOrTime(int turn)
        {
            this.isTime = false;
            this.value = turn;
        }

        /// <summary>
        /// ターン数を取得.
        /// </summary>
        public int getTurn { get { return !this.isTime ? this.value : int.MaxValue; } }
        /// <summary>
        /// 時間を取得.
        /// </summary>
        public float getTime { get { return isTime ? this.value * 0.001f : 0; } }
    }

    /// <summary>
    /// ポーション毎に設定できる値.
    /// </summary>
    [Serializable]
    public class Info : CloneObject<Info>
    {
        /// <summary>
        /// Holds either an ItemLevelType or an ItemUseType value, which GetLeagueItemStatus reads
        /// by growth stage.
        /// </summary>
        public int rank;
        public bool isGrowth;
        public TurnOrTime growth = new TurnOrTime();
        public int maxLine;
        public BattleItemManager.PotionType potionType = BattleItemManager.PotionType.Heal;
        public float speed = 0.1f;
        /// <summary>
        /// Calls between spawns, drawn again after each spawn.
        /// </summary>
        public RandomInt emitInterval = new RandomInt(0);
        /// <summary>
        /// Total spawn count, drawn once in Convert.
        /// </summary>
        public RandomInt emit = new RandomInt(0);
        public TurnOrTime time = new TurnOrTime();

        /// <summary>
        /// クローン用コピー.
        /// </summary>
        protected override void DeepCopy(Info clone)
        {
            clone.growth = this.growth.Clone;
            clone.emitInterval = this.emitInterval.Clone;
            clone.emit = this.emit.Clone;
            clone.time = this.time.Clone;
        }
        /// <summary>
        /// 情報をゲーム内用に変換.
        /// </summary>
        public Item Convert()
        {
            // The Item keeps its own clone of this Info, so emitCount and the first interval are
            // fixed when Convert runs.
            Item item = new Item();
            item.info = this.Clone;
            item.emitCount = this.emit.Value;
            item.next = this.emitInterval.Value;
            return item;
        }
        /// <summary>
        /// ポーションのステージを返却.
        /// </summary>
        public int GetGrowthDataStage()
        {
            return BattleItemManager.GrowthStage(this.potionType);
        }
    }

    /// <summary>
    /// ゲーム内で利用する情報.
    /// </summary>
    public class Item
    {
        public BattleItemLeagueData.Info info;
        public int emitCount;
        public int next;
        public BattleItemManager.LeagueItemStatus GetLeagueItemStatus()
        {
            // An exhausted item returns null without touching next.
            if (emitCount <= 0)
                return null;

            // next counts calls down to a spawn: with next 3 the first two calls return null and
            // the third spawns; next 0 or less spawns on the first call.
            if (0 < --next)
                return null;

            --emitCount;

            // A fresh interval is drawn for the next spawn.
            this.next = info.emitInterval.Value;
			var status = new BattleItemManager.LeagueItemStatus();
			status.item = this;
            status.speed = info.speed;
			status.initPos = true;
			status.randPos = true;
			status.potionType = info.potionType;

			// The growth stage decides how rank maps to the spawned level: Drug and BigDrug always
			// give Normal, Syrup and TabletShape use rank.
			int stage = info.GetGrowthDataStage();
			switch (stage)
			{
				case (int)BattleItemManager.GrowthType.Drug:
				case (int)BattleItemManager.GrowthType.BigDrug:
					status.type = (int)ItemLevelType.Normal;
					break;
				case (int)BattleItemManager.GrowthType.Syrup:
					switch (info.rank)
					{
						case (int)ItemLevelType.Normal:
						case (int)ItemLevelType.Rare:
						{
							status.type = info.rank;
						}
							break;
						case (int)ItemLevelType.SRare:
							// A Syrup item ranked SRare spawns as Normal or Rare through
							// RandomBool; ranks outside the three levels give Normal.
							status.type = GameManager.instance.RandomBool ? (int)ItemLevelType.Normal : (int)ItemLevelType.Rare;
							break;
						default:
							status.type = (int)ItemLevelType.Normal;
							break;
					}
					break;
				case (int)BattleItemManager.GrowthType.TabletShape:
					switch (info.rank)
					{
						case (int)ItemLevelType.Normal:
						case (int)ItemLevelType.Rare:
						case (int)ItemLevelType.SRare:
						{
							status.type = info.rank;
						}
							break;
						// Use-type ranks choose between level pairs: Overlap Normal or Rare, Bonus
						// Rare or SRare, Possibility SRare or Normal, and Super a RandomRange draw
						// from Normal toward Max.
						case (int)BattleItemManager.ItemUseType.Overlap:
							status.type = GameManager.instance.RandomBool ? (int)ItemLevelType.Normal : (int)ItemLevelType.Rare;
							break;
						case (int)BattleItemManager.ItemUseType.Bonus:
							status.type = GameManager.instance.RandomBool ? (int)ItemLevelType.Rare : (int)ItemLevelType.SRare;
							break;
						case (int)BattleItemManager.ItemUseType.Possibility:
							status.type = GameManager.instance.RandomBool ? (int)ItemLevelType.SRare : (int)ItemLevelType.Normal;
							break;
						case (int)BattleItemManager.ItemUseType.Super:
							status.type = GameManager.instance.RandomRange((int)ItemLevelType.Normal, (int)ItemLevelType.Max);
							break;
					}
					break;
			}

            status.repeat = 0;
            // growth stays null unless isGrowth is set; otherwise it is built from the growth
            // setting's raw value.
            status.growth = !info.isGrowth ? null : new RandomInt(info.growth.value);

            status.wait = true;
            return status;
        }
    }

}
#endregion
