/*
 * Chakra recovery variant of BattleItemPotion. It supplies its own sprite names, particle texture
 * and potion type. UseItem reports status, level and the Y-flipped map position through
 * resultCall, then sets the item visible and stops its particle.
 */
using UnityEngine;
using System;

public class BattleItemChakra : BattleItemPotion
{
	public BattleItemChakra(UISprite image, UIPanel panel, SpriteEffectController shadow, Func<BattleParticle> particleCall)
		: base(image, panel, shadow, particleCall)
	{
	}

	protected override string cNormalImage { get { return "06_chakura_recovery_s"; } }
	protected override string cRareImage { get { return "06_chakura_recovery_m"; } }
	protected override string cSRareImage { get { return "06_chakura_recovery_l"; } }
	protected override BattleParticle.TextureType getParticleTex { get { return BattleParticle.TextureType.Chakra; } }
	public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.Chakra; } }

	public override void UseItem()
	{
		// Without a resultCall the item stays in its current phase and its particle is not
		// stopped.
		if (resultCall == null)
			return;
		resultCall(status, level, mapPosition.FlipY());
		phase = PotionPhase.Visible;
		particle.maxEmit = 1;
		particle.Stop();
	}
}
