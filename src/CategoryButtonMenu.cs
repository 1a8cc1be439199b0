using UnityEngine;
/// <summary>
/// Always valid, so the Menu button is always in the rolling menu.
/// </summary>
public class CategoryButtonMenu : CategoryButtonBase
{
	public CategoryButtonMenu(Transform cacheTransform) : base(cacheTransform)
	{
		SetSpriteName(SpriteType.Menu);
	}

	public override bool CheckValid()
	{
		return true;
	}

	public override Color EffectColor()
	{
		// Bluish highlight, the same colour as StoryMission.
		return new Color(0.75f, 0.75f, 1.0f, 0.8f);
	}

	public override int Id
	{
		get { return (int)InternalId.Menu; }
	}
}
