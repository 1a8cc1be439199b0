/*
 * Hosts one achievement category cell in a scrolling list. Awake instantiates the prefab as a
 * child and keeps its AchievementsCategoryListItem. SetData forwards achievementsCategory to that
 * item, so it must come after Awake. A click stores the category number and transits to the
 * not-achieved list page.
 */
using System;
using UnityEngine;

public class InfiniteScrollAchievementsCategoryListItem : InfiniteScrollItemBase
{
	#region Constant

	public const float LIST_ITEM_MARGIN = 140f;

	#endregion


	#region Variable

	private Transform m_transform = null;

	#endregion


	#region Public

	public InfiniteScrollAchievementsCategoryList scrollList = null;
	public GameObject prefab = null;
	public AchievementsCategory achievementsCategory;
	public AchievementsCategoryListItem item = null;
	public BoxCollider boxColider = null;

	#endregion


	#region Virtual

	public override void Awake()
	{
		base.Awake();

		// transform取得
		m_transform = this.transform;

		// Item生成
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		Transform tm = go.transform;
		tm.parent = m_transform;
		// Unit scale and zero local position place the new item exactly on this cell.
		tm.localScale = Vector3.one;
		tm.localPosition = Vector3.zero;

		item = go.GetComponent<AchievementsCategoryListItem>();
	}

	public void SetData()
	{
		item.SetData(achievementsCategory);

		// The cell accepts taps only while the item's lock object is hidden, read right after
		// item.SetData.
		boxColider.enabled = !item.LockObject.activeSelf;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void Update()
	{
		base.Update();
	}

	#endregion


	#region Function

	#endregion


	#region Event

	public void OnClickSelectCategoryItem()
	{
		AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume, false);

		// Stored before TransitTo, so the value is already set when the transition begins.
		ed.achieveCategory = achievementsCategory.data.category;
		sm.TransitTo(TransitMode.Achievements_PageListNotAchieved, false, false);
	}

	#endregion


	#region Classes

	[Serializable]
	public class AchievementsCategory
	{
		public int listNo;

		/// <summary>
		/// 条件値.
		/// </summary>
		public int menuId = 0;

		public AchievementsCategoryRankData data = null;

		public AchievementsCategory(
			int _listNo,
			int _menuId,
			AchievementsCategoryRankData _data
			)
		{
			listNo = _listNo;
			menuId = _menuId;
			data = _data;
		}
	}

	#endregion
}
