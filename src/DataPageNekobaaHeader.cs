/*
 * Holds the standard header's references: the tab prefab, where tabs are placed and laid out, and
 * the created tabs.
 */
using System;
using UnityEngine;

public partial class NekobaaPageManager
{
	[Serializable]
	public class DataPageNekobaaHeader
	{
		[HideInInspector]
		public System.Collections.Generic.List<NekobaaTabButton> tabButtons;
		public Transform tabAnchor;
		public UIGrid tabGrid;
		public GameObject buttonPrefab;
	}
}
