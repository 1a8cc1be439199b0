/*
 * Creates and plays the battle's built-in effects, particles, HP bars, icons and ink lines for
 * GameManager, and runs loads behind a screen wipe. Nearly every effect goes through
 * CreateSystemEffect, which asks esc for the named effect, places it under a parent, and gives it
 * viewLayer and a render queue. The Hud, Field and Plate helpers only fix which parent and queue
 * are used. Drop cards write into the manager's drop lists and counter. LoadCoroutine shares
 * loadQueue and the wipe with the rest of the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameBattle;
using HitType = SpriteUserSettingManager.HitType;

public partial class GameManager : MonoBehaviour
{
	#region effect names
	// 戦闘で使うシステムエフェクト
	private const string EfStart = "sys_battle_start";
	/// <summary>
	/// A name added here belongs in localEffectNames as well, since that array is what gets handed
	/// over for loading. Every creator below passes one of these constants, except
	/// CreateExItemEffect and CreateHitTypeEffect, which take their names from outside.
	/// </summary>
	private const string EfBattleStartLeague = "sys_battle_start_league";
	private const string EfTowerStart = "sys_tower_start";
	private const string EfVictory = "sys_victory";
	private const string EfDefeat = "sys_defeat";
	private const string EfVictoryLeague = "sys_victory_league";
	private const string EfDefeatLeague = "sys_defeat_league";
	private const string EfEven = "sys_even";
	private const string EfRemainEven = "sys_remain_even";
	private const string EfWaveStart = "sys_wave_start";
	private const string EfTurnStart = "sys_turn_start";
	private const string EfFinish = "sys_finish";
	private const string EfBoss = "sys_boss";
	private const string EfLastBoss = "sys_last_boss";
	private const string EfSortiePress = "sys_sortie_press";
	private const string EfCountDown = "sys_count_down";
	private const string EfShrinkAlert = "sys_shrink_alert";
	private const string EfShadow = "sys_shadow";
	private const string EfShadowLHost = "sys_shadow_league_host";
	private const string EfShadowLGuest = "sys_shadow_league_guest";
	private const string EfRemoveShadow = "sys_remove_shadow";
	private const string EfSmoke = "sys_smoke";
	private const string EfSmokeLeague = "sys_smoke_league";
	private const string EfTransEnd = "sys_trans_end";
	private const string EfTeleport = "sys_teleport";
	private const string EfChainTeleport = "sys_chain_teleport";
	private const string EfScapeGoat = "sys_scapegoat";
	private const string EfStandBySkill = "sys_standby_skill";
	private const string EfStandBySecret = "sys_standby_secret";
	private const string EfStandByRare = "sys_standby_rare";
	private const string EfExtremeUnit = "sys_extreme_unit";
	private const string EfStartSkill = "sys_start_skill";
	private const string EfStartSecret = "sys_start_secret";
	private const string EfStatusUp = "sys_status_up";
	private const string EfStatusDown = "sys_status_down";
	private const string EfChakraSign = "sys_chakra_sign";
	private const string EfExAttackUp = "sys_ex_attack_up";
	private const string EfMount = "sys_mount";
	private const string EfBuff = "sys_buff";
	private const string EfHealChara = "sys_heal_chara";
	private const string EfChakraHealChara = "sys_chakra_heal_chara";
	private const string EfHealBar = "sys_heal_bar";
	private const string EfChainHit = "sys_chain_hit";
	private const string EfPlateSkill = "sys_plate_skill";
	private const string EfPlateSecret = "sys_plate_secret";
	private const string EfPlateSkillMax = "sys_plate_skill_max";
	private const string EfPlateSecretMax = "sys_plate_secret_max";
	private const string EfConnectPlate = "sys_connect_plate";
	private const string EfPointMarker = "sys_point_marker";
	private const string EfPointWave = "sys_point_wave";
	private const string EfArrivalPlayer = "sys_arrival_player";
	private const string EfArrivalEnemy = "sys_arrival_enemy";
	private const string EfOnSpeedGauge = "sys_on_speed_gauge";
	private const string EfCutIn = "sys_cutin";
	private const string EfNoIconCutIn = "sys_cutin_noicon";
	private const string EfRareCutIn = "sys_cutin_rare";
	private const string EfSecretNormalCutIn = "sys_cutin_secret_normal";
	private const string EfSecretCutIn = "sys_cutin_secret";
	private const string EfChain = "sys_chain";
	private const string EfChainEnemy = "sys_chain_enemy";
	private const string EfFollow = "sys_follow";
	private const string EfCursor = "sys_cursor";
	private const string EfChainLink = "sys_chain_link";
	private const string EfBoost = "sys_boost";
	private const string EfItemEmit = "sys_item_emit";
	private const string EfItemMount = "sys_item_mount";
	private const string EfItemLevelUp = "sys_item_level_up";
	private const string EfItemUse = "sys_item_use";

	/// <summary>
	/// Every system effect the battle creates, for EffectSpriteCreate.LoadLocalEffects.
	/// </summary>
	public static readonly string[] localEffectNames = {
		EfStart, EfBattleStartLeague, EfTowerStart, EfVictory, EfDefeat, EfVictoryLeague, EfDefeatLeague, EfEven, EfRemainEven,
		EfWaveStart, EfTurnStart, EfFinish, EfBoss, EfLastBoss, EfSortiePress, EfCountDown, EfShrinkAlert, EfShadow, EfShadowLHost,
		EfShadowLGuest, EfRemoveShadow, EfSmoke, EfSmokeLeague, EfTransEnd, EfTeleport, EfChainTeleport, EfScapeGoat, EfStandBySkill,
		EfStandBySecret, EfStandByRare, EfExtremeUnit, EfStartSkill, EfStartSecret, EfStatusUp, EfStatusDown, EfChakraSign,
		EfExAttackUp, EfMount, EfBuff, EfHealChara, EfChakraHealChara, EfHealBar, EfChainHit, EfPlateSkill, EfPlateSecret,
		EfPlateSkillMax, EfPlateSecretMax, EfConnectPlate, EfPointMarker, EfPointWave, EfArrivalPlayer, EfArrivalEnemy, EfOnSpeedGauge,
		EfCutIn, EfNoIconCutIn, EfRareCutIn, EfSecretNormalCutIn, EfSecretCutIn, EfChain, EfChainEnemy, EfFollow, EfCursor, EfChainLink,
		EfBoost, EfItemEmit, EfItemMount, EfItemLevelUp, EfItemUse,
	};
	#endregion

	#region create
	/// <summary>
	/// Creates the named effect under parent at the battle's view layer; null when no effect of
	/// that name could be made.
	/// </summary>
	private SpriteEffectController CreateSystemEffect(string name, Transform parent, int renderQueue)
	{
		SpriteEffectController ef = esc.CreateEffect(name);
		// Unity's bool test catches both a null return and a destroyed object. In either case
		// nothing is parented and the caller gets null, which is why every Play method below
		// checks the result.
		if (!ef)
		{
			return null;
		}
		// The effect is attached under parent before its layer and queue are set.
		// CreateMapGimmickEffect overwrites localPosition after this same call, so the position
		// set here is only a starting point.
		GameUtility.SetTransIdentity(ef.cachedTransform, parent);
		ef.SetLayer(viewLayer);
		// The queue sets draw order within the panel the effect sits in. The Hud, Field and Plate
		// helpers pass that panel's own queue, while the speed-icon effects pass the icon's
		// starting queue plus one.
		ef.SetRenderQueue(renderQueue);
		return ef;
	}

	/// <summary>
	/// Each helper pairs a root with its matching queue: HUD top root, field centre root, or the
	/// unit panel. Keeping each pair together is what makes an effect draw in step with the panel
	/// that holds it.
	/// </summary>
	private SpriteEffectController CreateHudEffect(string name) { return CreateSystemEffect(name, container.hudPanelTopRoot, renderQueue_hudPanel); }
	private SpriteEffectController CreateFieldEffect(string name) { return CreateSystemEffect(name, container.panelCenterRoot, renderQueue_centerPanel); }
	private SpriteEffectController CreatePlateEffect(string name) { return CreateSystemEffect(name, container.unitPanel.cachedTransform, renderQueue_unitPanel); }

	/// <summary>
	/// These creators return the effect without playing it. The caller starts it and decides
	/// whether it destroys itself at play end.
	/// </summary>
	public SpriteEffectController CreateStartEffect() { return CreateHudEffect(EfStart); }
	/// <summary>
	/// Makes the league start effect; the plain start effect comes from CreateStartEffect.
	/// </summary>
	public SpriteEffectController CreateBattleStartEffect() { return CreateHudEffect(EfBattleStartLeague); }
	public SpriteEffectController CreateTowerStart() { return CreateHudEffect(EfTowerStart); }
	public SpriteEffectController CreateVictoryEffect() { return CreateHudEffect(EfVictory); }
	public SpriteEffectController CreateDefeatEffect() { return CreateHudEffect(EfDefeat); }
	public SpriteEffectController CreateVictoryEffect_League() { return CreateHudEffect(EfVictoryLeague); }
	public SpriteEffectController CreateDefeatEffect_League() { return CreateHudEffect(EfDefeatLeague); }
	public SpriteEffectController CreateEvenEffect() { return CreateHudEffect(EfEven); }
	public SpriteEffectController CreateRemainEvenEffect() { return CreateHudEffect(EfRemainEven); }
	public SpriteEffectController CreateSortiePressEffect() { return CreateHudEffect(EfSortiePress); }
	public SpriteEffectController CreateCountDownEffect() { return CreateHudEffect(EfCountDown); }
	public SpriteEffectController CreateShrinkAlertEffect() { return CreateHudEffect(EfShrinkAlert); }
	public SpriteEffectController CreateHealBarEffect() { return CreateHudEffect(EfHealBar); }
	private SpriteEffectController CreateBossEffect() { return CreateHudEffect(EfBoss); }
	private SpriteEffectController CreateLastBossEffect() { return CreateHudEffect(EfLastBoss); }
	private SpriteEffectController CreateChainHitEffect() { return CreateHudEffect(EfChainHit); }

	/// <summary>
	/// Shadow, remove-shadow, scapegoat, status and turn-start effects go under a parent the caller
	/// gives. Whatever that parent is, they still draw at the centre panel's queue.
	/// </summary>
	public SpriteEffectController CreateShadowEffect(Transform parent) { return CreateSystemEffect(EfShadow, parent, renderQueue_centerPanel); }
	public SpriteEffectController CreateShadowEffect_LHost() { return CreateFieldEffect(EfShadowLHost); }
	public SpriteEffectController CreateShadowEffect_LGuest() { return CreateFieldEffect(EfShadowLGuest); }
	public SpriteEffectController CreateRemoveShadowEffect(Transform parent) { return CreateSystemEffect(EfRemoveShadow, parent, renderQueue_centerPanel); }
	public SpriteEffectController CreateScapeGoatEffect(Transform parent) { return CreateSystemEffect(EfScapeGoat, parent, renderQueue_centerPanel); }
	public SpriteEffectController CreateStatusUpEffect(Transform parent) { return CreateSystemEffect(EfStatusUp, parent, renderQueue_centerPanel); }
	public SpriteEffectController CreateStatusDownEffect(Transform parent) { return CreateSystemEffect(EfStatusDown, parent, renderQueue_centerPanel); }
	public SpriteEffectController TurnStartEffect(Transform parent) { return CreateSystemEffect(EfTurnStart, parent, renderQueue_centerPanel); }
	private SpriteEffectController CreateMountEffect(CharacterUnit unit, Transform parent) { return CreateSystemEffect(EfMount, parent, renderQueue_centerPanel); }

	/// <summary>
	/// The league smoke when it exists, else null so the caller falls back to the plain one.
	/// </summary>
	public SpriteEffectController CreateSmokeEffect_League() { return esc.IsEffect(EfSmokeLeague) ? CreateFieldEffect(EfSmokeLeague) : null; }
	public SpriteEffectController CreateSmokeEffect() { return CreateFieldEffect(EfSmoke); }
	private SpriteEffectController CreateTransEndEffect() { return CreateFieldEffect(EfTransEnd); }
	private SpriteEffectController CreateTeleportEffect() { return CreateFieldEffect(EfTeleport); }
	private SpriteEffectController CreateChainTeleportEffect() { return CreateFieldEffect(EfChainTeleport); }
	private SpriteEffectController CreateStandBySkillEffect() { return CreateFieldEffect(EfStandBySkill); }
	private SpriteEffectController CreateStandBySecretEffect() { return CreateFieldEffect(EfStandBySecret); }
	private SpriteEffectController CreateStandByRareEffect() { return CreateFieldEffect(EfStandByRare); }
	private SpriteEffectController CreateExtremeUnitEffect() { return CreateFieldEffect(EfExtremeUnit); }
	private SpriteEffectController CreateStartSkillEffect() { return CreateFieldEffect(EfStartSkill); }
	private SpriteEffectController CreateStartSecretEffect() { return CreateFieldEffect(EfStartSecret); }
	public SpriteEffectController CreateChakraSignEffect() { return CreateFieldEffect(EfChakraSign); }
	public SpriteEffectController CreateExAttackUpEffect() { return CreateFieldEffect(EfExAttackUp); }
	private SpriteEffectController CreateHealCharaEffect() { return CreateFieldEffect(EfHealChara); }
	public SpriteEffectController CreatePointMarkerEffect() { return CreateFieldEffect(EfPointMarker); }
	public SpriteEffectController CreatePointWaveEffect() { return CreateFieldEffect(EfPointWave); }

	/// <summary>
	/// Plate effects sit on the unit panel at its own queue, so they move and draw together with
	/// the panel.
	/// </summary>
	public SpriteEffectController CreatePlateSkillEffect() { return CreatePlateEffect(EfPlateSkill); }
	public SpriteEffectController CreatePlateSecretEffect() { return CreatePlateEffect(EfPlateSecret); }
	public SpriteEffectController CreatePlateSkillMaxEffect() { return CreatePlateEffect(EfPlateSkillMax); }
	public SpriteEffectController CreatePlateSecretMaxEffect() { return CreatePlateEffect(EfPlateSecretMax); }
	public SpriteEffectController CreateConnectPlateEffect() { return CreatePlateEffect(EfConnectPlate); }

	/// <summary>
	/// An ex item's own effect, over the HUD or on the field.
	/// </summary>
	public SpriteEffectController CreateExItemEffect(string name, bool isHud = false) { return isHud ? CreateHudEffect(name) : CreateFieldEffect(name); }

	/// <summary>
	/// Speed-gauge effects are parented to the icon and drawn one step past its starting queue. For
	/// example, an icon starting at 3000 puts the effect at 3001, drawing over the icon.
	/// </summary>
	public SpriteEffectController CreateArrivalEffect_Player(BattleSpeedIcon icon) { return CreateSystemEffect(EfArrivalPlayer, icon.cachedTransform, icon.startingRenderQueue + 1); }
	public SpriteEffectController CreateArrivalEffect_Enemy(BattleSpeedIcon icon) { return CreateSystemEffect(EfArrivalEnemy, icon.cachedTransform, icon.startingRenderQueue + 1); }
	public SpriteEffectController CreateOnSpeedGaugeEffect(BattleSpeedIcon icon) { return CreateSystemEffect(EfOnSpeedGauge, icon.cachedTransform, icon.startingRenderQueue + 1); }

	/// <summary>
	/// Hit effect of the hit type, named by SpriteUserSettingManager.cHitEfNames.
	/// </summary>
	private SpriteEffectController CreateHitTypeEffect(HitType hitType, Transform parent)
	{
		// The hit type's integer value indexes cHitEfNames directly, so that array's order must
		// follow HitType. A value past the array's end throws IndexOutOfRangeException.
		return CreateSystemEffect(SpriteUserSettingManager.cHitEfNames[(int)hitType], parent, renderQueue_centerPanel);
	}

	/// <summary>
	/// Plays the finishing blow once; the battle freezes while it runs (see LateUpdate).
	/// </summary>
	public void PlayFinishEffect(CharacterUnit unit)
	{
		// finishEffect doubles as a guard: while the last finish effect still exists, later calls
		// do nothing, so several killing blows show only one finish. Once that effect has
		// destroyed itself at play end, the Unity null test fails and a new one can be made.
		if (finishEffect)
		{
			return;
		}
		// If creation fails, finishEffect stays null and the next call tries again.
		finishEffect = CreateSystemEffect(EfFinish, unit.ControllerTrans, renderQueue_centerPanel);
		if (finishEffect)
		{
			finishEffect.SetPlayEndDestroy(true);
			finishEffect.PlayEffect();
		}
	}

	private void PlayWaveStartEffect()
	{
		// No reference is kept. The effect removes itself after playing, so nothing needs cleaning
		// up.
		SpriteEffectController ef = CreateHudEffect(EfWaveStart);
		if (ef)
		{
			ef.SetPlayEndDestroy(true);
			ef.PlayEffect();
		}
	}

	public void PlayHealCharaEffect(CharacterUnit unit, GameUtility.ItemLevelType itemLevel, bool isChakra)
	{
		// isChakra picks the chakra heal effect over the plain one.
		SpriteEffectController ef = CreateFieldEffect(isChakra ? EfChakraHealChara : EfHealChara);
		if (!ef)
		{
			return;
		}
		// The unit places the effect itself, since CreateFieldEffect only put it under the field
		// centre root.
		unit.AttachHealEffectFakeTrans(ef);
		ef.SetPlayEndDestroy(true);
		ef.PlayEffect();
	}

	/// <summary>
	/// Hands the unit a looping buff aura each time it asks for one (after the last was removed).
	/// </summary>
	private IEnumerator<GameObject> UpdateBuffEffect(CharacterUnit unit, SpriteUnitController controller)
	{
		// An endless generator: each MoveNext creates and starts a new aura on the controller and
		// yields its GameObject, or null when creation failed. The caller owns each aura it
		// receives, so pulling twice without removing the first leaves two playing.
		while (true)
		{
			SpriteEffectController ef = CreateSystemEffect(EfBuff, controller.cachedTransform, renderQueue_centerPanel);
			if (ef)
			{
				// The aura plays with true and, unlike the one-shot effects, is not set to destroy
				// itself at play end.
				ef.PlayEffect(true);
			}
			// Yielding null on failure keeps the loop alive, so the caller can simply ask again
			// later.
			yield return ef ? ef.cachedGameObject : null;
		}
	}

	/// <summary>
	/// Floor effects of a gimmick, one for each of its map points that names an effect, placed as
	/// CreateGimmickEffect places the gimmick itself.
	/// </summary>
	private IEnumerator CreateMapGimmickEffect(Gimmick.Status status, Action<SpriteEffectController[]> callback)
	{
		List<SpriteEffectController> list = new List<SpriteEffectController>();
		foreach (Gimmick.MapPoint point in status.maps)
		{
			// An effectId of 0 marks a point with no floor effect. Such points, and points whose
			// effect esc cannot make, add nothing, so the result can be shorter than status.maps
			// or empty.
			if (point.effectId == 0)
			{
				continue;
			}
			SpriteEffectController ef = esc.CreateGimmickEffect(point.effectId);
			if (!ef)
			{
				continue;
			}
			GameUtility.SetTransIdentity(ef.cachedTransform, container.mapEffectFloorRoot);
			// Subtracting half the map size centres the point, and y is negated so map rows
			// counted downward become upward local offsets. For example, on an 800x600 map the
			// point (100,50) gives (-300,-250) and then (-300,250).
			Vector3 position = (Vector2)point.position - mapArea.size * 0.5f;
			position.y = -position.y;
			// In a mirrored world x is negated too, so (-300,250) becomes (300,250).
			if (GameUtility.mirrorWorld)
			{
				position.x = -position.x;
			}
			ef.cachedTransform.localPosition = position;
			ef.SetLayer(viewLayer);
			// One step above the background panel's queue, so floor effects draw over the
			// background.
			ef.SetRenderQueue(renderQueue_bgPanel + 1);
			int labelIndex = 0;
			// The label index is passed by ref; starting at 0 plays from the first label, and the
			// advanced value is discarded with this local.
			ef.PlayEffectLabelNext(ref labelIndex, true, true);
			list.Add(ef);
			// Waits one frame per effect created, spreading creation over frames; skipped points
			// cost no frame.
			yield return null;
		}
		// The callback runs once, after the loop, with every created effect, or with an empty
		// array when none were made. It never runs if the coroutine is stopped early.
		callback(list.ToArray());
	}

	public BattleParticle CreateParticle(UIPanel panel, int renderQueue)
	{
		// A fresh GameObject carrying BattleParticle. It takes the panel's layer rather than
		// viewLayer, so it matches whatever panel it is put on.
		BattleParticle particle = new GameObject("particle", typeof(BattleParticle)).GetComponent<BattleParticle>();
		GameUtility.SetTransIdentity(particle.cachedTransform, panel.cachedTransform);
		particle.cachedGameObject.layer = panel.cachedGameObject.layer;
		particle.renderQueue = renderQueue;
		return particle;
	}

	public BattleParticle CreateComboSphereParticle(UIPanel panel, int renderQueue)
	{
		BattleParticle particle = CreateParticle(panel, renderQueue);
		// The same particle, with the chakra texture selected.
		particle.texType = BattleParticle.TextureType.Chakra;
		return particle;
	}

	/// <summary>
	/// Instantiates an HP bar under the label root, where callers place it by world position.
	/// </summary>
	public HpBar CreateHpBar(HpBar prefab, Transform parent = null)
	{
		// The bar goes under parent, or under container.panelRoot when parent is null or
		// destroyed. Its layer is set recursively so every child of the bar uses viewLayer too.
		HpBar bar = UnityEngine.Object.Instantiate<HpBar>(prefab);
		GameUtility.SetTransIdentity(bar.cachedTransform, parent ? parent : container.panelRoot);
		bar.cachedGameObject.SetLayerRecursively(viewLayer);
		return bar;
	}

	public BattleBuffIcon CreateBuffIcon(BattleBuffIcon prefab, Transform parent, Vector3 offset)
	{
		// Unlike CreateHpBar, the icon keeps the prefab's layer and only gets a local offset
		// inside its parent.
		BattleBuffIcon icon = UnityEngine.Object.Instantiate<BattleBuffIcon>(prefab);
		GameUtility.SetTransIdentity(icon.cachedTransform, parent);
		icon.cachedTransform.localPosition = offset;
		return icon;
	}

	private TextureString CreateTextureString(UIPanel panel)
	{
		// Same pattern as CreateParticle: a new object that copies the panel's layer.
		TextureString str = new GameObject("textureString", typeof(TextureString)).GetComponent<TextureString>();
		GameUtility.SetTransIdentity(str.cachedTransform, panel.cachedTransform);
		str.cachedGameObject.layer = panel.cachedGameObject.layer;
		return str;
	}

	public UITexture CreateStampFrame()
	{
		return CreateUITexture(container.panelRoot, false);
	}

	public SumiLine CreateSumiLine(Transform parent, bool active)
	{
		// Built on a new GameObject under the caller's transform. It takes viewLayer directly,
		// like the effects, not a panel's layer.
		SumiLine sumi = new GameObject("sumiLine", typeof(SumiLine)).GetComponent<SumiLine>();
		GameUtility.SetTransIdentity(sumi.cacheTransform, parent);
		sumi.gameObject.layer = viewLayer;
		sumi.gameObject.SetActive(active || sumi.gameObject.activeSelf);
		return sumi;
	}

	/// <summary>
	/// Where an ink stroke of the unit runs to: its sprite position in view space.
	/// </summary>
	public Vector2 GetSumiMapPosition(CharacterUnit unit)
	{
		return unit.viewPosition;
	}

	/// <summary>
	/// An enemy dropping a unit card: UseItem books the drop (map, unit, rarity) and updates the
	/// drop counter.
	/// </summary>
	private BattleFieldItem CreateItemCard(CharacterUnit unit)
	{
		// The card is kept in cards and holds the dropping unit, whose id and rarity are read only
		// when the card is used.
		DropCard card = new DropCard(this, unit);
		cards.Add(card);
		return card;
	}

	private class DropCard : BattleFieldItem
	{
		private readonly GameManager owner;
		private readonly CharacterUnit unit;
		/// <summary>
		/// Guards against counting a drop twice: the first UseItem books it, and any later call
		/// returns at once.
		/// </summary>
		private bool used;

		public DropCard(GameManager owner, CharacterUnit unit)
		{
			this.owner = owner;
			this.unit = unit;
		}

		public override void UseItem()
		{
			if (used)
			{
				return;
			}
			used = true;
			// Each drop is booked as its floor index, a zero-based chara id and a rarity slot. For
			// example, chara_id 15 is stored as 14.
			owner.dropsFloor.Add(owner.mapIndex);
			owner.drops.Add((int)unit.chara_id - 1);
			// dropRares has a fixed length. Once dropCount reaches it, further rarities are not
			// stored, while the count and the floor and id lists keep growing.
			if (owner.dropCount < owner.dropRares.Length)
			{
				owner.dropRares[owner.dropCount] = unit.dropCardRarity;
			}
			owner.dropCount++;
			// D2 pads the count to two digits, so 7 shows as 07; counts of 100 or more show all
			// their digits.
			owner.container.dropLabel.text = owner.dropCount.ToString("D2");
			// The card marks itself for destruction right after booking, and isUseItem reports
			// true from then on.
			SetDestroy(true);
		}

		public override bool isUseItem() { return used; }
		/// <summary>
		/// Cards do nothing per turn and never report a hit at a point, so they are only taken
		/// through UseItem.
		/// </summary>
		public override void TurnUpdate() { }
		public override bool IsHit(Vector2 point) { return false; }
	}
	#endregion

	#region load
	/// <summary>
	/// Runs a load behind the wipe: while it is queued LateUpdate wipes in, the routine runs once
	/// the screen is covered, and the wipe goes out again when it is done.
	/// </summary>
	private IEnumerator LoadCoroutine(IEnumerator routine)
	{
		// Loads started together all wait for the same wipe and then run side by side. Dequeue
		// drops the oldest entry, not necessarily this routine, so the queue works as a count of
		// loads still in progress.
		loadQueue.Enqueue(routine);
		while (!wipe.isWipeInEnd)
		{
			yield return null;
		}
		// The inner routine is stepped by hand and each value it yields is passed on, so yields
		// such as WaitForSeconds inside it still take effect.
		while (routine.MoveNext())
		{
			yield return routine.Current;
		}
		// If the routine throws or this coroutine is stopped, this line is never reached and the
		// entry stays in the queue.
		loadQueue.Dequeue();
	}

	private void AddLoadRoutine(IEnumerator routine)
	{
		// Runs on this MonoBehaviour, so the load stops if its GameObject is deactivated or
		// destroyed.
		StartCoroutine(LoadCoroutine(routine));
	}
	#endregion
}
