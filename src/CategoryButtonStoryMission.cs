using UnityEngine;

/// <summary>
/// Always valid, so Story Mission always appears in the rolling menu.
/// </summary>
public class CategoryButtonStoryMission : CategoryButtonBase
{
	public CategoryButtonStoryMission(Transform cacheTransform) : base(cacheTransform)
	{
		SetSpriteName(SpriteType.StoryMission);
	}

	public override bool CheckValid()
	{
		return true;
	}

	public override Color EffectColor()
	{
		// Bluish highlight colour, the same one Menu uses.
		return new Color(0.75f, 0.75f, 1.0f, 0.8f);
	}

	public override int Id
	{
		get { return (int)InternalId.StoryMission; }
	}
}
