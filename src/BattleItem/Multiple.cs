/*
 * Defines a chakra potion that uses the same sprite at every level and the Fire particle texture.
 * Its UseItem plays the use effect and returns if no resultCall is set. Otherwise it passes
 * status, level and the Y-flipped map position, marks the phase Visible, then caps emission at one
 * and stops the particle.
 */
using UnityEngine;
using static BattleParticle;
using GameBattle;
using static GameBattle.GameUtility;

namespace BattleItem
{
    /// <summary>
    /// チャクラ投げ遊び.
    /// チャクラを複数開放するアイテム.
    /// </summary>
    public class Multiple : BattleItemPotion
    {
        public Multiple() { }

        protected override string cNormalImage { get { return "battle_field_item_double_up_chakura_recovery"; } }
        /// <summary>
        /// Rare and SRare reuse the normal sprite name.
        /// </summary>
        protected override string cRareImage { get { return cNormalImage; } }
        protected override string cSRareImage { get { return cNormalImage; } }
        protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.Fire; } }
        public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.Multiple; } }

        /// <summary>
        /// アイテムを使用.
        /// </summary>
        public override void UseItem()
        {
            PlayUseEffect();

            if (resultCall == null)
                return;

            resultCall(status, level, mapPosition.FlipY());
            this.phase = PotionPhase.Visible;
            particle.maxEmit = 1;
            particle.Stop();
        }
    }
}
