/*
 * Four map potions that differ only in sprite names, particle texture and potion type. Using one
 * plays its effect, then reports status, level and the Y-flipped map position through resultCall,
 * moves the potion to its Visible phase and stops its particle. When resultCall is null only the
 * effect plays, and the phase and particle stay as they were. ChangeRange also previews its reach
 * while lifted.
 */
namespace BattleItem
{
	//揺らめく炎力
	public class AtkUp : BattleItemPotion
	{
		protected override string cNormalImage { get{ return "battle_field_item_attack_up_s"; } }
		protected override string cRareImage { get{ return "battle_field_item_attack_up_m"; } }
		protected override string cSRareImage { get{ return "battle_field_item_attack_up_l"; } }
		protected override BattleParticle.TextureType getParticleTex { get{ return BattleParticle.TextureType.Fire; } }
		public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.AtkUp; } }

		/// <summary>
		/// The effect plays even with no listener, while the phase change and particle stop happen
		/// only after a result was delivered.
		/// </summary>
		public override void UseItem ()
		{
			//使用したらエフェクト再生
			PlayUseEffect();

			//使用結果が居てないならリターン
			if( this.resultCall == null ){ return; }

			//今回発動の戻り値
			this.resultCall( 
				this.status,
				this.level,
				this.mapPosition.FlipY() );

			//アイテムを取得状態にする
			this.phase = PotionPhase.Visible;

			//パーティクル停止
			particle.maxEmit = 1;
			// Runs after the result has been reported, with emission cut to one before stopping.
			particle.Stop();
		}
	}


	//揺らめく風
	public class SpeedUp : BattleItemPotion
	{
		protected override string cNormalImage { get{ return "battle_field_item_speed_up_s"; } }
		protected override string cRareImage { get{ return "battle_field_item_speed_up_m"; } }
		protected override string cSRareImage { get{ return "battle_field_item_speed_up_l"; } }
		protected override BattleParticle.TextureType getParticleTex { get{ return BattleParticle.TextureType.FireFly; } }
		public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.SpeedUp; } }

		/// <summary>
		/// Same flow as AtkUp; only the sprites, the firefly texture and the SpeedUp type differ.
		/// </summary>
		public override void UseItem ()
		{
			//使用したらエフェクト再生
			PlayUseEffect();

			//使用結果が居てないならリターン
			if( this.resultCall == null ){ return; }

			//今回発動の戻り値
			this.resultCall( 
				this.status,
				this.level,
				this.mapPosition.FlipY() );

			//アイテムを取得状態にする
			this.phase = PotionPhase.Visible;

			//パーティクル停止
			particle.maxEmit = 1;
			particle.Stop();
		}
	}


	//揺らめく血
	public class Bind : BattleItemPotion
	{
		protected override string cNormalImage { get{ return "06_Icon_koudouhunou"; } }
		protected override string cRareImage { get{ return "06_Icon_taisei_koudouhunou"; } }
		protected override string cSRareImage { get{ return "06_TyakuraGageBg_baddy_w"; } }
		protected override BattleParticle.TextureType getParticleTex { get{ return BattleParticle.TextureType.Flash; } }
		public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.Bind; } }

		/// <summary>
		/// Same flow again, with the flash texture and the Bind type.
		/// </summary>
		public override void UseItem ()
		{
			//使用したらエフェクト再生
			PlayUseEffect();

			//使用結果が居てないならリターン
			if( this.resultCall == null ){ return; }

			//今回発動の戻り値
			this.resultCall( 
				this.status,
				this.level,
				this.mapPosition.FlipY() );

			//アイテムを取得状態にする
			this.phase = PotionPhase.Visible;

			//パーティクル停止
			particle.maxEmit = 1;
			particle.Stop();
		}
	}



	//四角いなにか
	public class ChangeRange : BattleItemPotion
	{
		protected override string cNormalImage { get{ return "battle_field_item_range_up_s"; } }
		protected override string cRareImage { get{ return "battle_field_item_range_up_m"; } }
		protected override string cSRareImage { get{ return "battle_field_item_range_up_m"; } }
		protected override BattleParticle.TextureType getParticleTex { get{ return BattleParticle.TextureType.FireFly; } }
		public override BattleItemManager.PotionType potionType { get { return BattleItemManager.PotionType.ChangeRange; } }

		/// <summary>
		/// The use flow matches the other potions; ChangeRange adds the lift hooks below.
		/// </summary>
		public override void UseItem ()
		{
			//使用したらエフェクト再生
			PlayUseEffect();

			//使用結果が居てないならリターン
			if( this.resultCall == null ){ return; }

			//今回発動の戻り値
			this.resultCall( 
				this.status,
				this.level,
				this.mapPosition.FlipY() );

			//アイテムを取得状態にする
			this.phase = PotionPhase.Visible;

			//パーティクル停止
			particle.maxEmit = 1;
			particle.Stop();
		}


		/// <summary>
		/// Called from SetRiseUp when the item becomes lifted: Normal previews a single-unit range,
		/// Rare and SRare a team range, and any other level changes nothing.
		/// </summary>
		protected override void ProcessAfterApproachItem()
		{
			//移動範囲を蛍光
			switch( level )
			{
			case GameBattle.GameUtility.ItemLevelType.Normal: gm.ChangeItemRangeSimulate( BattleTouchManager.ItemRangeMode.Single ); break;
			case GameBattle.GameUtility.ItemLevelType.Rare:
			case GameBattle.GameUtility.ItemLevelType.SRare: gm.ChangeItemRangeSimulate( BattleTouchManager.ItemRangeMode.Team ); break;
			}
		}
		/// <summary>
		/// Called when the lift ends, clearing whichever preview the approach set.
		/// </summary>
		protected override void ProcessAfterLeaveItem()
		{
			//最近度通りにモードを戻す
			gm.ChangeItemRangeSimulate( BattleTouchManager.ItemRangeMode.Unused );
		}
	}
}
