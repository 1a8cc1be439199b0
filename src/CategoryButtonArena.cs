/*
 * The Arena category button, with the Arena sprite and a reddish tint; its CheckValid returns
 * false, so CategoryManager's reload check leaves it inactive.
 */
using UnityEngine;
public class CategoryButtonArena : CategoryButtonBase
{
	public CategoryButtonArena(Transform cacheTransform) : base(cacheTransform)
	{
		SetSpriteName(SpriteType.Arena);
	}

	public override bool CheckValid()
	{
		return false;
	}

	public override Color EffectColor()
	{
		return new Color(1.0f, 0.75f, 0.75f, 0.8f);
	}

	public override int Id
	{
		get { return (int)InternalId.Arena; }
	}
}
