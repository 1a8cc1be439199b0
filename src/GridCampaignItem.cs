/*
 * A campaign item that shows its styled label together with a grid of icon sprites, one for each
 * icon name, all taken from the prefab's atlas.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridCampaignItem : CampaignItemBase
{
	public UIGrid uiGrid;

	public void SetInfo(UIInfoBase _uiInfo, List<string> _iconNames, int depth, UISprite prefab)
	{
		// The label gets 0 as its correction value.
		SetInfo(_uiInfo, 0);
		foreach (var iconName in _iconNames)
		{
			CreateIcon(depth, iconName, prefab.atlas);
		}
		uiGrid.enabled = true;
	}

	private void CreateIcon(int iconDepth, string iconName, UIAtlas atlas)
	{
		var obj = NGUITools.AddWidget<UISprite>(uiGrid.gameObject);
		obj.atlas = atlas;
		obj.spriteName = iconName;
		obj.depth = iconDepth;
		// Each icon is one pixel smaller than a grid cell in both directions.
		obj.width = (int)uiGrid.cellWidth - 1;
		obj.height = (int)uiGrid.cellHeight - 1;
	}
}
