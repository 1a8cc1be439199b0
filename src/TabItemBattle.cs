using UnityEngine;

/// <summary>
/// A skill tab of the battle character detail; the chosen tab is drawn on top of the others.
/// </summary>
public class TabItemBattle : MonoBehaviour
{
	public UILabel label;
	public UISprite closeSprite;

	/// <summary>
	/// The close sprite shows on the tabs that are not chosen.
	/// </summary>
	public void SetActive(bool active, int labelDepth, int closeSpriteDepth)
	{
		if (label)
		{
			label.depth = labelDepth;
		}
		if (closeSprite)
		{
			closeSprite.depth = closeSpriteDepth;
			closeSprite.enabled = !active;
		}
	}
}
