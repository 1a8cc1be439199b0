/*
 * Spawns particle bursts for one owner unit and steers collected bursts toward the owner's current
 * screen point, reporting the highest value caught so far. Each burst comes from the supplied
 * factory, gets the shared splash settings from the constructor, and destroys itself when playback
 * ends. Collect also keeps its bursts in a list, so Update can retarget them each frame as the
 * owner moves and Destroy can remove any that are left. LostEmit plays an untracked burst that
 * reports nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleComboSphere
{
	private int value;

	private Func<BattleParticle> bpCall;

	private Action<int> catchCall;

	private CharacterUnit owner;

	private List<BattleParticle> bpUpdateList = new List<BattleParticle>();

	private BattleParticle.CustomParticle cp = new BattleParticle.CustomParticle();

	private GameManager gm;

	private Vector2 v2 = Vector2.zero;

	public BattleComboSphere(Func<BattleParticle> bpCall, CharacterUnit owner, Action<int> catchCall)
	{
		this.bpCall = bpCall;
		this.owner = owner;
		this.catchCall = catchCall;
		gm = GameManager.instance;
		Destroy();
		cp.emitType = BattleParticle.ParticleType.Splash;
		cp.circleType = BattleParticle.AddCircleType.YUp;
		cp.endScale = 2f;
		cp.minDist = 0f;
		cp.maxDist = 10f;
		cp.minSize = 25f;
		cp.maxSize = 50f;
		cp.minScalar = 4f;
		cp.maxScalar = 7f;
		cp.minWait = 0f;
		cp.maxWait = 0.1f;
		cp.minTime = 0.5f;
		cp.maxTime = 0.55f;
		cp.accelerate = Vector2.zero;
	}

	public void Collect(int val, Vector2 emitPoint)
	{
		BattleParticle bp = Create();
		bp.emitPoint = emitPoint;
		bp.SetCollectCallback(delegate
		{
			Catch(val);
			bp = null;
		});
		bp.Play(false);
		bp.SetPlayEndDestroy(true);
		// Scales the owner's world position by half the screen height, then passes it through
		// SafeFollowConvertToPoint to get the point the particles fly to.
		v2 = owner.cacheTrans.position * gm.ScreenHeight * 0.5f;
		gm.SafeFollowConvertToPoint(ref v2);
		bp.collectP = v2;
		bpUpdateList.Add(bp);
	}

	private void Catch(int value)
	{
		// Keeps the running maximum. Example: with value 3, catching 2 leaves 3 and reports 3
		// again. UpdateValue can still overwrite the stored value downward.
		this.value = Mathf.Max(this.value, value);
		catchCall.Invoke(this.value);
	}

	public void LostEmit(Vector2 emitPoint)
	{
		BattleParticle battleParticle = Create();
		battleParticle.emitPoint = emitPoint;
		battleParticle.Play(false);
		battleParticle.SetPlayEndDestroy(true);
	}

	private BattleParticle Create()
	{
		BattleParticle battleParticle = bpCall();
		battleParticle.texType = BattleParticle.TextureType.Chakra;
		battleParticle.cachedTransform.localPosition = Vector3.zero;
		battleParticle.cachedTransform.localScale = Vector3.one;
		battleParticle.customData = cp;
		battleParticle.maxEmit = 10;
		battleParticle.stopEmitNum = 1;
		return battleParticle;
	}

	public void UpdateValue(int value)
	{
		this.value = value;
	}

	public void Update()
	{
		// Walks the list from the end. Destroyed particles are removed, and finished ones are
		// destroyed and dropped on a later pass. The first still-running particle found gets the
		// owner's current point, which ends the pass.
		for (int num = bpUpdateList.Count - 1; 0 <= num; num--)
		{
			BattleParticle battleParticle = bpUpdateList[num];
			if (!battleParticle)
			{
				bpUpdateList.RemoveAt(num);
			}
			else
			{
				if (!battleParticle.isAllStop())
				{
					v2 = owner.cacheTrans.position * gm.ScreenHeight * 0.5f;
					gm.SafeFollowConvertToPoint(ref v2);
					battleParticle.collectP = v2;
					return;
				}
				if ((bool)battleParticle)
				{
					UnityEngine.Object.Destroy(battleParticle.cachedGameObject);
				}
			}
		}
	}

	public void Destroy()
	{
		foreach (BattleParticle item in bpUpdateList)
		{
			if ((bool)item)
			{
				UnityEngine.Object.Destroy(item.cachedGameObject);
			}
		}
		bpUpdateList.Clear();
	}
}
