/*
 * PvP-specific overrides of a character unit that keep an HP bar and an extra-attack-up effect in
 * step with the unit's state, and queue a LineBack task when the unit is pushed back on the speed
 * track. The two views are shown or hidden together on mount, unmount and blind, and destroyed on
 * sprite removal. lastHP caches the HP last pushed into the bar; setting it to -1 makes the next
 * BattleUpdate or DeadUpdate refresh the bar. SetSpeedProcess must be called before any LineBack
 * runs, since the task reads process in Setup.
 */
using System;
using GameBattle;
using UnityEngine;

public partial class CharacterPvP : CharacterUnit
{
	private HpBar hpBar;
	private int lastHP;
	private bool isControl;
	private SpriteEffectController exAtkUpEf;
	private Func<SpriteEffectController> exAtkUpEffect;
	/// <summary>
	/// Taken from the first downEffect passed to ReplaceSpeedIcon and reused afterwards, so every
	/// later LineBack gets that same duration.
	/// </summary>
	private float? downEffectTime;
	private BattleSpeedManager.ProcessModule process;
	private int back;
	public override int lineBack
	{
		get
		{
			return back;
		}
		set
		{
			// Negative values clamp to 0, e.g. -2 becomes 0, which makes ReplaceSpeedIcon skip
			// queuing any pushback.
			back = Mathf.Max(0, value);
		}
	}
	public override bool isPlayerControl
	{
		get
		{
			return isControl;
		}
	}
	public override void SetControlPlayer(bool isControl)
	{
		this.isControl = isControl;
	}
	public override void SetExAtkUpEffect(Func<SpriteEffectController> callback)
	{
		exAtkUpEffect = callback;
	}
	public override void SetHpBar(Func<HpBar> hpBarCall, int alert)
	{
		// Seeding lastHP here lets BattleUpdate skip re-sending these values until hp changes; hp
		// 30 of 120 gives progress 0.25.
		lastHP = hp;
		int num = maxHp;
		hpBar = hpBarCall();
		hpBar.ChangeLayout_League(isControl);
		hpBar.SetProgress((float)lastHP / (float)num);
		hpBar.SetHp(lastHP);
		hpBar.SetMaxHp(num);
		hpBar.SetAlertHP(alert);
		hpBar.SetAttributeName(base.attribute);
		attrCtrl.Set(hpBar);
	}
	public override void SetSpeedProcess(BattleSpeedManager.ProcessModule process)
	{
		this.process = process;
	}
	public override void ReplaceSpeedIcon(SpriteEffectController downEffect)
	{
		if (back == 0)
		{
			return;
		}
		if (!downEffectTime.HasValue)
		{
			downEffectTime = downEffect.GetCurrentLabelTime();
		}
		// The task captures this unit and reads its process and back at Setup.
		gm.AddTask(new LineBack(this, downEffectTime.Value));
	}
	public override void MountController()
	{
		base.MountController();
		if ((bool)hpBar)
		{
			hpBar.cachedGameObject.SetActive(true);
		}
		if ((bool)exAtkUpEf)
		{
			exAtkUpEf.SetActive(true);
		}
		// -1 forces the bar to be refreshed on the next update unless hp itself is -1.
		lastHP = -1;
	}
	public override void UnMountController()
	{
		base.UnMountController();
		if ((bool)hpBar)
		{
			hpBar.cachedGameObject.SetActive(false);
		}
		if ((bool)exAtkUpEf)
		{
			exAtkUpEf.SetActive(false);
		}
		lastHP = -1;
	}
	public override void RemoveSpriteController()
	{
		base.RemoveSpriteController();
		if ((bool)hpBar)
		{
			UnityEngine.Object.Destroy(hpBar.cachedGameObject);
		}
		if ((bool)exAtkUpEf)
		{
			UnityEngine.Object.Destroy(exAtkUpEf.cachedGameObject);
		}
		hpBar = null;
		exAtkUpEf = null;
	}
	public override void BattleUpdate()
	{
		base.BattleUpdate();
		UpdateExAtkUpEffect();
		if ((bool)hpBar)
		{
			// The bar follows the shadow's position each frame, then shifts by a fixed local
			// offset.
			hpBar.cachedTransform.position = shadow.cachedTransform.position;
			hpBar.cachedTransform.localPosition += GameUtility.cHpBarViewOffset;
			if (lastHP != hp)
			{
				lastHP = hp;
				float progress = (float)lastHP / (float)maxHp;
				hpBar.SetProgress(progress);
				hpBar.SetHp(lastHP);
			}
		}
	}
	private void UpdateExAtkUpEffect()
	{
		if (status.hide.IsExAtkUp())
		{
			if (!exAtkUpEf)
			{
				// If the callback yields nothing usable, creation is tried again on the next frame
				// while the status lasts.
				exAtkUpEf = exAtkUpEffect();
				if ((bool)exAtkUpEf)
				{
					exAtkUpEf.parentLink = controller;
					exAtkUpEf.PlayEffect(true, false);
					// Shown only when the controller is active and the unit is not blinded.
					exAtkUpEf.SetActive(controller.isActive && !blindEnabled);
					SetFakeWaistUnder(controller, exAtkUpEf.cachedTransform, -0.1f);
				}
			}
			else if (exAtkUpEf.isActive)
			{
				// Only the first frame uses -0.1; every later active frame re-applies an offset of
				// 50.
				SetFakeWaistUnder(controller, exAtkUpEf.cachedTransform, 50f);
			}
		}
		else if ((bool)exAtkUpEf)
		{
			UnityEngine.Object.Destroy(exAtkUpEf.cachedGameObject);
		}
	}
	public override void DeadUpdate()
	{
		if ((bool)exAtkUpEf)
		{
			UnityEngine.Object.Destroy(exAtkUpEf.cachedGameObject);
		}
		exAtkUpEf = null;
		base.DeadUpdate();
		if (lastHP != hp)
		{
			lastHP = hp;
			float progress = (float)lastHP / (float)maxHp;
			if ((bool)hpBar)
			{
				hpBar.SetProgress(progress);
				hpBar.SetHp(lastHP);
			}
		}
		// Once dead, the bar hides after its progress animation finishes.
		if ((bool)hpBar && hpBar.cachedGameObject.activeInHierarchy && !hpBar.isUpdateProgress())
		{
			hpBar.cachedGameObject.SetActive(false);
		}
	}
	public override void BlindBegin()
	{
		base.BlindBegin();
		if ((bool)hpBar)
		{
			hpBar.cachedGameObject.SetActive(false);
		}
		if ((bool)exAtkUpEf)
		{
			exAtkUpEf.cachedGameObject.SetActive(false);
		}
	}
	public override void BlindEnd()
	{
		base.BlindEnd();
		if ((bool)hpBar)
		{
			hpBar.cachedGameObject.SetActive(true);
		}
		if ((bool)exAtkUpEf)
		{
			exAtkUpEf.cachedGameObject.SetActive(true);
		}
	}
	public override void SetPlateSprite(Func<TextureString> spriteCreate)
	{
		// The plate sprite is created once and reused on later calls; its texture comes from
		// cPlayerRankingList indexed by player number.
		if (!hudSprite)
		{
			hudSprite = spriteCreate();
		}
		hudSprite.fileName = cPlayerRankingList[base._playerNumber];
		hudSprite.SetTexture(ResourceManager.ShaderFormat.RGBA);
		hudSprite.pivot = UIWidget.Pivot.Bottom;
		hudSprite.cachedGameObject.SetActive(controller.isActive);
	}
}
