/*
 * Keeps at most one boss per camp, friend and foe, and drives both each frame. CreateBoss builds a
 * boss the first time a unit arrives for an empty camp, links it to that camp's map object and
 * starts its Appear or Idle phase. Later units are added only when their boss id matches the
 * existing boss. Update ticks each boss and tears it down as soon as its Update reports the
 * Destroy phase, which leaves the slot free for a new boss.
 */
using UnityEngine;

public class BossBattleManager : SingleObject<BossBattleManager>
{
	BossUnit friendBoss;
	BossUnit foeBoss;

	public ExternalData ed { get { return ExternalData.instance; } }
	public GameManager gm { get { return GameManager.instance; } }

	/**************************************************/
	protected void Awake()
	{
	}

	public void Start()
	{
	}

	/**************************************************/
	public void Update()
	{
		if (friendBoss != null)
		{
			// BossUnit.Update returns true once the boss has reached Destroy, so the boss is
			// destroyed and its slot cleared on the same frame.
			if (friendBoss.Update())
				DestroyBoss(BossBase.Camp.Friend);
		}
		if (foeBoss != null)
		{
			if (foeBoss.Update())
				DestroyBoss(BossBase.Camp.Foe);
		}
	}

	public void Destroy()
	{
		DestroyBoss(BossBase.Camp.Friend);
		DestroyBoss(BossBase.Camp.Foe);
	}

	/// <summary>
	/// True while either boss is in a phase that BossUnit.IsBossEvent reports, which is Appear or
	/// Dead.
	/// </summary>
	public bool IsBossEvent()
	{
		if (friendBoss != null)
		{
			if (friendBoss.IsBossEvent())
				return true;
		}
		if (foeBoss != null)
		{
			if (foeBoss.IsBossEvent())
				return true;
		}
		return false;
	}

	public BossUnit GetBossUnit(BossBase.Camp camp)
	{
		if (camp == BossBase.Camp.Friend)
			return friendBoss;
		if (camp == BossBase.Camp.Foe)
			return foeBoss;
		return null;
	}

	public void SetBossUnit(BossBase.Camp camp, BossUnit bossUnit)
	{
		if (camp == BossBase.Camp.Friend)
			friendBoss = bossUnit;
		if (camp == BossBase.Camp.Foe)
			foeBoss = bossUnit;
	}

	public bool IsValidBoss(CharacterUnit unit)
	{
		// A unit counts as a boss only if its part is Body or Destructible and its boss id has an
		// entry in the external boss table.
		if (!BossBase.IsValidParts(unit.bossParts))
			return false;
		if (!ed.bosses.ContainsKey(unit.bossId))
			return false;
		return true;
	}

	public void CreateBoss(BossBase.Camp camp, CharacterUnit unit, bool apperSkip)
	{
		var boss = GetBossUnit(camp);
		if (boss == null)
		{
			// CreateNew
			int warningHpRate = 50, dangerHpRate = 20;
			if (ed.bosses.ContainsKey(unit.bossId))
			{
				var data = ed.bosses[unit.bossId];
				warningHpRate = data.warningHpRate;
				dangerHpRate = data.dangerHpRate;
			}
			boss = new BossUnit(camp, warningHpRate, dangerHpRate);

			SetBossUnit(camp, boss);

			var bossMapObj = gm.GetBossMapObjSort(camp);
			// SetBossMapObj hides the map object. It is shown again either just below when the
			// appearance is skipped, or by entering Appear.
			boss.SetBossMapObj(mapObj: bossMapObj);

			// bossMapObj is dereferenced here, so GetBossMapObjSort must return an object for this
			// camp.
			unit.ParentLinkController(bossMapObj.spriteController);

			// 演出をスキップして開始
			if (apperSkip)
			{
				boss.ActivateBossMapObj(isActive: true);
				boss.ChangePhase(BossUnit.Phase.Idle);
			}
			else
			{
				boss.ChangePhase(BossUnit.Phase.Appear);
			}
		}
		else
		{
			// ExistBoss
			if (boss.bossId != unit.bossId)
				return;
		}

		// Runs both for a new boss and for a matching one, so the first unit becomes bossUnits[0],
		// which then decides bossId.
		boss.AddCharacterUnit(unit: unit);
	}

	public void DestroyBoss(BossBase.Camp camp)
	{
		// Does nothing when the camp has no boss; otherwise the boss is destroyed and the slot set
		// to null.
		var boss = GetBossUnit(camp);
		if (boss == null)
			return;
		boss.Destroy();
		SetBossUnit(camp, null);
	}
}
