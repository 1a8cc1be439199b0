using UnityEngine;
/// <summary>
/// Always valid, so Event Mission is always shown and is the default page.
/// </summary>
public class CategoryButtonEventMission : CategoryButtonBase
{
	public CategoryButtonEventMission(Transform cacheTransform)
	: base(cacheTransform)
	{
		SetSpriteName(SpriteType.EventMission);
	}

	public override bool CheckValid()
	{
		return true;
	}

	public override Color EffectColor()
	{
		// Reddish highlight colour, the same one Arena uses.
		return new Color(1.0f, 0.75f, 0.75f, 0.8f);
	}

	public override int Id
	{
		get { return (int)InternalId.EventMission; }
	}
}
