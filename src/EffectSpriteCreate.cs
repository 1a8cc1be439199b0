using System.Collections;
using System.Collections.Generic;
using SpriteStudioForUnity;
using UnityEngine;

/// <summary>
/// エフェクトスプライト生成: makes effect and gimmick sprites from SpriteResourceManager and keeps
/// the SpriteStudio roots of destroyed effects for reuse.
/// </summary>
public class EffectSpriteCreate : SingleObject<EffectSpriteCreate>
{
	/// <summary>
	/// Where an effect's sprite came from, so it returns to the matching pool.
	/// </summary>
	public enum LoadType
	{
		Effect,
		Gimmick,
	}

	/// <summary>
	/// ギミックIDフォーマット
	/// </summary>
	public static string GimmickFormat { get { return "D4"; } }

	private Dictionary<string, Queue<SSController>> pool = new Dictionary<string, Queue<SSController>>();

	private SpriteResourceManager _srm = null;
	private SpriteResourceManager srm
	{
		get
		{
			if (!_srm)
				_srm = SingleObject<SpriteResourceManager>.instance;
			return _srm;
		}
	}

	private void Awake()
	{
		// Parenting under the game manager keeps this object with it in the scene hierarchy.
		if (GameManager.instance)
			transform.parent = GameManager.instance.transform;
	}

	public bool IsEffect(string name)
	{
		return srm.IsEffect(name);
	}

	public SpriteEffectController CreateEffect(string name)
	{
		return Create(name, LoadType.Effect, srm.GetEffect(name));
	}

	/// <summary>
	/// The facing variant when it was loaded, else the plain effect.
	/// </summary>
	public SpriteEffectController CreateUnitEffect(string efName, string efNameLR)
	{
		return CreateEffect(IsEffect(efNameLR) ? efNameLR : efName);
	}

	/// <summary>
	/// Null when the gimmick has no sprite.
	/// </summary>
	public SpriteEffectController CreateGimmickEffect(int mapGimmickId)
	{
		string name = mapGimmickId.ToString(GimmickFormat);
		return srm.IsGimmick(name) ? Create(name, LoadType.Gimmick, srm.GetGimmick(name)) : null;
	}

	public void AddLoadGimmick(int mapGimmickId)
	{
		if (mapGimmickId != 0)
			srm.Add_Gimmick(mapGimmickId.ToString(GimmickFormat));
	}

	public void AddLoadGimmick(Gimmick.MapPoint point)
	{
		AddLoadGimmick(point.effectId);
	}

	/// <summary>
	/// Queues the system effects the battle creates.
	/// </summary>
	public void LoadLocalEffects()
	{
		foreach (string name in GameManager.localEffectNames)
			srm.Add_Effect(name);
	}

	public IEnumerator SystemLoad()
	{
		return srm.Load_Effect();
	}

	/// <summary>
	/// Keeps the sprite of a destroyed effect for the next effect of the same name.
	/// </summary>
	public void PoolCache(SSController root, LoadType loadType)
	{
		if (!root)
			return;
		string key = loadType + ":" + root.name;
		Queue<SSController> queue;
		if (!pool.TryGetValue(key, out queue))
			pool.Add(key, queue = new Queue<SSController>());
		root.transform.parent = transform;
		root.gameObject.SetActive(false);
		queue.Enqueue(root);
	}

	/// <summary>
	/// 更新: drops the kept sprites and puts the battle's own effects back on the load list, which
	/// a map change clears before it loads (the next floor's shadows and chakra signs).
	/// </summary>
	public void Refresh()
	{
		LoadLocalEffects();
		foreach (Queue<SSController> queue in pool.Values)
		{
			foreach (SSController root in queue)
			{
				if (root)
					GameObject.Destroy(root.gameObject);
			}
		}
		pool.Clear();
	}

	private SpriteEffectController Create(string name, LoadType loadType, SSController source)
	{
		if (!source)
			return null;
		SSController ssCtrl = null;
		Queue<SSController> queue;
		if (pool.TryGetValue(loadType + ":" + source.name, out queue))
		{
			while (!ssCtrl && queue.Count != 0)
				ssCtrl = queue.Dequeue();
		}
		if (ssCtrl)
		{
			ssCtrl.gameObject.SetActive(true);
		}
		else
		{
			ssCtrl = GameObject.Instantiate<SSController>(source);
			// Strips the suffix Unity adds on Instantiate so the clone keeps the source's name.
			ssCtrl.name = source.name;
		}
		SpriteEffectController effect = SpriteResourceManager.CreateControllerObject<SpriteEffectController>(ssCtrl);
		if (effect)
			effect.SyncLoadEnd(null, loadType);
		return effect;
	}

	private void OnDestroy()
	{
		this._srm = null;
	}
}
