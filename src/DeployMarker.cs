using UnityEngine;

/// <summary>
/// Marks the deploy floor of one tower buddy slot with an effect on the field floor.
/// </summary>
public class DeployMarker
{
	private const string EfDeployMarker = "sys_deploy_marker";

	private SpriteEffectController effect;

	public DeployMarker()
	{
	}

	/// <summary>
	/// The first marker makes the effect; each later one copies the one before.
	/// </summary>
	public SpriteEffectController DeployCreate(GameManager gm, SpriteEffectController prev, int index)
	{
		effect = prev ? Object.Instantiate<SpriteEffectController>(prev) : SingleObject<EffectSpriteCreate>.instance.CreateEffect(EfDeployMarker);
		if (effect)
		{
			GameBattle.GameUtility.SetTransIdentity(effect.cachedTransform, gm.container.mapEffectFloorRoot);
			effect.SetLayer(gm.viewLayer);
			effect.SetRenderQueue(gm.renderQueue_bgPanel + 1);
			effect.name = "deployMarker" + index;
			effect.PlayEffect(true);
			effect.SetActive(false);
		}
		return effect;
	}

	/// <summary>
	/// Puts the marker on the floor cell, in the field's centred coordinates.
	/// </summary>
	public void SetDeployPosition(IVector2 floor)
	{
		if (!effect)
		{
			return;
		}
		Vector2 position = Map.ToPosition(floor);
		position.x += -SystemConfig.virtualScreenWidth * 0.5f + GameManager.mapArea.x;
		position.y += -SystemConfig.virtualScreenHeight * 0.5f + GameManager.mapArea.y;
		effect.cachedTransform.localPosition = new Vector3(position.x, -position.y, 0f);
	}

	public void SetActive(bool active)
	{
		if (effect)
		{
			effect.SetActive(active);
		}
	}
}
