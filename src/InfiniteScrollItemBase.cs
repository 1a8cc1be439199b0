using System;
using UnityEngine;

/// <summary> 無限スクロールのアイテムベース (EndlessScroller の子として使い回される行) </summary>
public class InfiniteScrollItemBase : MonoBehaviour
{
	/// <summary> ソート種別 </summary>
	public enum SortType
	{
		RARE,
		None,
		Level,
		ATTRIBUTE,
		CREATE_ORDER,
		HP,
		EVOLVE_COUNT,
		ATK,
		SKILL_LEVEL,
		Cost,
		Luck,
		Plus,
		Favorite,
		ExLimit,
		Tokkou,
		CharNo,
		TAG_UNIQUE,
		ListNo,
		RegNo,
		MixCount,
		Reach,
		L_Hp,
		L_Attack,
		L_Speed,
		L_Reach,
		L_Plus,
		SubAttribute,
		Affiliation,
		PROP_UNUSED_UNIT,
		PROP_LF_SKILL,
		PROP_GUERRILLA,
		UPDATE_ORDER,
		TRAINING,
		LEADER_LEVEL,
		FRIENDSHIP_POINT,
		ADD_OWNER_ORDER,
		PLAY_ORDER,
		RankHighOrder,
		LastPlay,
		NextStepDialog,
		// the sort window's types (ExternalData) under the names that the sorts and icons read
		Attribute = ATTRIBUTE,
		Rare = RARE,
		Hp = HP,
		Attack = ATK,
		GetTime = CREATE_ORDER,
	}

	/// <summary> ソート順 </summary>
	public enum SortOrder
	{
		up,
		down,
		ASCENDING = up,
		DESCENDING = down,
	}

	/// <summary> ソート・フィルターの状態 (data を編集し、Keep で確定、Take で確定値に戻す) </summary>
	public class SFState
	{
		/// <summary> 保存されるソート・フィルター値 </summary>
		[Serializable]
		public class Data
		{
			/// <summary> 0:ソート 1:フィルター </summary>
			public int sortOrFilter;
			public int sortType;
			public int sortOrder;
			/// <summary> 属性 (5) </summary>
			public bool[] filterAttrs = { true, true, true, true, true };
			/// <summary> レア度 (1～6、90以上) </summary>
			public bool[] filterRares = { true, true, true, true, true, true, true };
			/// <summary> 神化レア度 (1～6、90以上) </summary>
			public bool[] filterBlazing = { true, true, true, true, true, true, true };
			/// <summary> タイプ (22) </summary>
			public bool[] filterTypes = { true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true };

			/// <summary> 値を写す </summary>
			public void CopyFrom( Data src )
			{
				sortOrFilter = src.sortOrFilter;
				sortType = src.sortType;
				sortOrder = src.sortOrder;
				filterAttrs = (bool[])src.filterAttrs.Clone();
				filterRares = (bool[])src.filterRares.Clone();
				filterBlazing = (bool[])src.filterBlazing.Clone();
				filterTypes = (bool[])src.filterTypes.Clone();
			}
		}

		/// <summary> 編集中の値 </summary>
		public Data data = new Data();

		/// <summary> 確定した値 </summary>
		private Data kept = new Data();

		/// <summary> 現在の値を確定する </summary>
		public void Keep()
		{
			kept.CopyFrom( data );
		}

		/// <summary> 確定した値に戻す </summary>
		public void Take()
		{
			data.CopyFrom( kept );
		}

		/// <summary> 現在の値のユニットフィルター </summary>
		public UnitFilter getFilter()
		{
			UnitFilter filter = new UnitFilter();
			filter.SetAttributes( data.filterAttrs );
			filter.SetRares( data.filterRares );
			filter.SetBlazing( data.filterBlazing );
			filter.SetTypes( data.filterTypes );
			return filter;
		}

		/// <summary> レア度種別のフィルター配列 </summary>
		public bool[] getRareFilterArray( GameConfig.RareType rareType )
		{
			return ( rareType == GameConfig.RareType.Blazing ) ? data.filterBlazing : data.filterRares;
		}
	}

	/// <summary> 親のスクローラー </summary>
	[NonSerialized]
	public EndlessScroller scroller;
	/// <summary> 親 (スクロールテーブル) </summary>
	[NonSerialized]
	public Transform mParentTrans;
	/// <summary> 自分のTransform </summary>
	[NonSerialized]
	public Transform mTrans;
	/// <summary> リスト番号 (-1: 空き) </summary>
	[NonSerialized]
	public int listNo = -1;
	/// <summary> リストのGameObject </summary>
	[NonSerialized]
	public GameObject manager;

	public ExternalData ed { get { return SingleObject< ExternalData >.instance; } }
	public CommonManager cm { get { return SingleObject< CommonManager >.instance; } }
	public SceneManager sm { get { return SingleObject< SceneManager >.instance; } }
	public UIManager um { get { return SingleObject< UIManager >.instance; } }
	public AudioManager am { get { return SingleObject< AudioManager >.instance; } }

	/// <summary> 初期化 </summary>
	public virtual void Awake()
	{
		mTrans = transform;
	}

	/// <summary> 更新 </summary>
	public virtual void Update()
	{
	}

	/// <summary> 表示範囲 (上2行～下viewCount行) から外れていれば自分を返す (使い回せる) </summary>
	public InfiniteScrollItemBase UpdateTableItem()
	{
		if( mParentTrans == null ){ return null; }
		if( scroller == null ){ scroller = mParentTrans.GetComponent< EndlessScroller >(); }
		if( mTrans == null ){ mTrans = transform; }
		float y = mParentTrans.localPosition.y + mTrans.localPosition.y;
		if( y > scroller.cellHeight * 2 || y < scroller.cellHeight * -scroller.viewCount ){ return this; }
		return null;
	}
}
