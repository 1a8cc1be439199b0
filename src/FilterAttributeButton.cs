/*
 * A filter toggle for one unit attribute. Initialize sets its icon from the attribute and stores
 * its index and click callback, then moves its whole hierarchy to the parent's layer. SetState
 * shows it lit or grayed, and OnClick calls the callback when one is set.
 */
using System;
using UnityEngine;
public class FilterAttributeButton : MonoBehaviour
{
	public UISprite attributeSprite;

	public UISprite lightSprite;

	public System.Action clickHandler { get; private set; }

	public GameConfig.UNIT_ATTRIBUTE attributeType { get; private set; }

	public int filterIndex { get; private set; }

	public void Initialize(GameConfig.UNIT_ATTRIBUTE type, int index, GameObject parent, System.Action callback)
	{
		this.attributeType = type;
		this.attributeSprite.spriteName = GameConfig.mainAttrIconLargeNameList[(int)type];
		this.filterIndex = index;
		this.clickHandler = callback;
		foreach (Transform transform in base.GetComponentsInChildren<Transform>())
		{
			transform.gameObject.layer = parent.layer;
		}
	}

	public void SetState(bool isEnabled)
	{
		this.attributeSprite.color = ((!isEnabled) ? Color.gray : Color.white);
		this.lightSprite.enabled = isEnabled;
	}

	public void OnClick()
	{
		if (this.clickHandler != null)
		{
			this.clickHandler();
		}
	}
}
