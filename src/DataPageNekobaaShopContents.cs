/*
 * Settings for one contents page: its two prefabs, parent, current page info and the attribute
 * filter array it shares with saved user info.
 */
using System;
using UnityEngine;

public partial class NekobaaPageManager
{
	[Serializable]
	public class DataPageNekobaaShopContents
	{
		[HideInInspector]
		public NekobaaShopContents pageContents;

	    public GameObject contentsLimitedPrefab;
		public GameObject contentsPrefab;
		public Transform contentsParent;

		public NekobaaPageManager.PageInfoData pageInfoData;
		[HideInInspector]
		public bool[] attributeFilter;
	}
}
