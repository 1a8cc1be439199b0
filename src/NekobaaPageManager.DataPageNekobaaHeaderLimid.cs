/*
 * Extends the header settings for limited shops with their own tab list, arrow anchor, scroll view
 * and roll list adviser.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class NekobaaPageManager
{
	[Serializable]
	public class DataPageNekobaaHeaderLimid : DataPageNekobaaHeader
	{
		[HideInInspector]
		public List<NekobaaLimitedTabButton> limitedTabButtons;
		public Transform arrowButtonAnchor;

		public UIScrollView uiScrollView;

		public NekobaaLimitedTabRollListAdviser nekobaaLimitedTabRollListAdviser;
	}
}
