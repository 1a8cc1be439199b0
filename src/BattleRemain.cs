using System;
using UnityEngine;

/// <summary>
/// The lives of a league team under its name plate. RemoveLife takes one life away with its
/// sounds and a burst of particles; RemoveLifeImmediate shows a life count at once.
/// </summary>
public class BattleRemain : MonoBehaviour
{
	private const float cRemoveTime = 0.5f;

	public UISprite plate;
	public UISprite[] lifeSprites = new UISprite[0];
	public UISprite[] backSprites = new UISprite[0];

	private Func<BattleParticle> particleCreate;
	private string removeSEFrom;
	private string removeSETo;
	private int shownLife;
	private UISprite removing;
	private float removeT;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if (!_cachedTransform) _cachedTransform = transform; return _cachedTransform; } }

	private GameObject _cachedGameObject;
	public GameObject cachedGameObject { get { if (!_cachedGameObject) _cachedGameObject = gameObject; return _cachedGameObject; } }

	public UISprite getPlate { get { return plate; } }
	public UISprite[] getLifeSprite { get { return lifeSprites; } }
	public UISprite[] getBackSprite { get { return backSprites; } }

	public bool plateEnabled
	{
		get { return plate && plate.enabled; }
		set { if (plate) plate.enabled = value; }
	}

	public void Initialize(GameManager.Remain data)
	{
		data.ReflectSprite(lifeSprites, backSprites);
		shownLife = data.Life - 1;
	}

	public void SetParticleCreate(Func<BattleParticle> create)
	{
		particleCreate = create;
	}

	public void SetSE(string from, string to)
	{
		removeSEFrom = from;
		removeSETo = to;
	}

	/// <summary>
	/// Shows the given life, which counts the base as one: 1 shows no icon.
	/// </summary>
	public void RemoveLifeImmediate(int life)
	{
		shownLife = Mathf.Clamp(life - 1, 0, lifeSprites.Length);
		for (int i = 0; i < lifeSprites.Length; i++)
		{
			lifeSprites[i].enabled = i < shownLife;
			lifeSprites[i].alpha = 1f;
		}
		removing = null;
	}

	/// <summary>
	/// The unit that cost the life is not shown; only the icon goes.
	/// </summary>
	public void RemoveLife(CharacterUnit unit)
	{
		if (shownLife <= 0)
		{
			return;
		}
		shownLife--;
		removing = lifeSprites[shownLife];
		removeT = 0f;
		PlaySE(removeSEFrom);
		if (particleCreate != null)
		{
			BattleParticle particle = particleCreate();
			if (particle)
			{
				particle.emitPoint = removing.cachedTransform.position;
				particle.SetPlayEndDestroy(true);
				particle.Play(false);
			}
		}
	}

	public void BattleUpdate()
	{
		if (!removing)
		{
			return;
		}
		removeT = Mathf.Min(1f, removeT + Time.deltaTime / cRemoveTime);
		removing.alpha = 1f - removeT;
		if (1f <= removeT)
		{
			removing.enabled = false;
			removing = null;
			PlaySE(removeSETo);
		}
	}

	private static void PlaySE(string se)
	{
		if (!string.IsNullOrEmpty(se))
		{
			SingleObject<AudioManager>.instance.SEPlay(se, SingleObject<ExternalData>.instance.getSEVolume);
		}
	}
}
