/*
 * Holds the shared state for table lists: the EndlessScroller table, its panel, the scroll bar,
 * the item count max and a cache of row items. SetItemSizeParameter sizes the table collider and
 * table.totalHeight, then calls CreateScrollBar and SetSliderContents. CreateScrollBar builds a
 * bar only when the content is taller than the panel, and starts it hidden. Update then shows the
 * bar once the slide-in has finished, or at once when there is no slide-in. ResetListItems
 * destroys the table's children and clears beforeIdPos so that the next list update runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// テーブルスクロールベース
/// </summary>
public class InfiniteScrollExBase : MonoBehaviour
{
	public ManagerPageBase mpb;

	//----------- InfinityScroll スクロールテーブル設定
	public EndlessScroller			table;				//!< EndlessScローラー
	public BoxCollider				tableCllider;		//!< スクロールテーブル領域
	public GameObject				listItemPrefab;		//!< リストタイトルプレハブ
	public GameObject				scrollBar;			//!< スクロールバー
	public UIPanel					scrollPanel;		//!< パネル
	public PageMenuSlideIn			slideIn;			//!< 上画面スライドイン
	public int						max;				//!< 全体アイテム数
	protected float					posScrollY;			//!< スクロール位置ｙ
	protected float					totalHeight;
	protected GameObject			scrollBarObj;
	public PageMenuSlideIn.State	state = PageMenuSlideIn.State.Start;				//!< 上画面スライドイン状態

	private UIPanel panel;
	private InfiniteScrollBar scrollBarClass;

	/// <summary>
	/// -1 forces the first UpdateList call to run.
	/// </summary>
	protected int					beforeIdPos = -1;

	public float cellWidth		= 602f;				//!< アイテムサイズ横
	public float cellPadiding	= 8f;				//!< アイテムの間隔

	protected float	offsetHeight		= 30f;		//!< 縦のオフセット値

	private List<int>	itemHeight;		//!< アイテム縦幅

	public List<InfiniteScrollItemBase>	cacheListItems	= new List<InfiniteScrollItemBase>();	//!< キャッシュ済みアイテム

	/// <summary>
	/// CacheListItem にアイテムを追加します
	/// </summary>
	/// <param name="_itemBase">追加するアイテム</param>
	protected void AddCacheListItem( InfiniteScrollItemBase _itemBase )
	{
		// The cache is capped at the table's view count, and extra items are dropped.
		if( cacheListItems.Count >= table.viewCount ) return;

		cacheListItems.Add(_itemBase);
	}

	/// <summary>
	/// 更新可能の削除データを取得
	/// </summary>
	public InfiniteScrollItemBase getDeleteCacheListItem
	{
		get
		{
			// Calls UpdateTableItem on the cached items in order and returns the first non-null
			// result. It returns null if none gives one.
			foreach( InfiniteScrollItemBase it in cacheListItems )
			{
				InfiniteScrollItemBase retItem = it.UpdateTableItem();

				if( retItem == null ) continue;

				return retItem;
			}

			return null;
		}
	}

	/// <summary>
	/// スライドインがあるか
	/// </summary>
	public bool				isSlideCntents			{ get { return ( slideIn != null ); } }

	public UIPanel Panel
	{
		get { return panel; }
		set { panel = value; }
	}
	public InfiniteScrollBar ScrollBarClass
	{
		get { return scrollBarClass; }
		set { scrollBarClass = value; }
	}

	/// <summary>
	/// セットアクセス
	/// </summary>
	public ExternalData					ed						{ get { return SingleObject<ExternalData>.instance; } }
	public SceneManager					sm						{ get { return SingleObject<SceneManager>.instance; } }

	/// <summary>
	/// キー順に並び替え
	/// </summary>
	/// <param name="dict"> Dictionaryの中身 </param>
	/// <param name="_sortType"> ソート順 </param>
	/// <returns></returns>
	public static List<KeyValuePair<int, bool>> SortByMissionList( Dictionary<int, bool> dict, int _sortType )
	{
		// The entries are copied into a list so they can be sorted by key. _sortType 0 sorts
		// ascending and any other value sorts descending: keys {3,1,2} give 1,2,3 or 3,2,1.
		List<KeyValuePair<int, bool>> list = new List<KeyValuePair<int, bool>>((IEnumerable<KeyValuePair<int, bool>>)dict);

		list.Sort(( kvp1,  kvp2 )=>
		{ 
			// Key値で比較
			return	_sortType == 0 ? ( kvp1.Key - kvp2.Key ) : ( kvp2.Key - kvp1.Key );
		}
		);

		return list;
	}

	/// <summary>
	/// Scene移行時のリセット ( アイテムの配置のリセット )
	/// </summary>
	/// <param name="_isPositionReset"> ポジションのリセット </param>
	public void ResetListItems( bool _isPositionReset = false )
	{
		// Clearing the cached position makes the next UpdateList rebuild the visible rows.
		beforeIdPos = -1;

		if (table != null)
		{
			foreach(Transform t in table.transform)
			{
				Destroy(t.gameObject);
			}

			NGUITools.DestroyChildren(table.transform);

			if( _isPositionReset ) ResetScrollPosition();

		}

		// A position reset also resets the slide-in. Otherwise the scroll bar is switched off
		// through SetActiveScrollBar.
		if( _isPositionReset ) ResetSlideInPosition();
		else SetActiveScrollBar( false );
	}

	/// <summary>
	/// 更新
	/// </summary>
	public virtual void Update()
	{
		// Update does nothing until a bar exists, and stops once the bar is visible.
		if( scrollBarClass == null ) return;
		if( scrollBarClass.gameObject.activeSelf ) return;

		// While a slide-in is running, the bar stays hidden until isEndState reports the end. Then
		// the state is marked End and the bar is shown.
		if( slideIn != null && state != PageMenuSlideIn.State.End )
		{
			if( slideIn.isEndState )
			{
				state = PageMenuSlideIn.State.End;

				scrollBarClass.gameObject.SetActive( true );
			}
			return;
		}

		// With no slide-in, the bar is shown on the first frame it is found hidden.
		if( slideIn == null )
		{
			state = PageMenuSlideIn.State.End;
			scrollBarClass.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// リスト更新
	/// </summary>
	/// リスト更新をオーバーライドして利用してください
	public virtual void UpdateList() {}

	/// <summary>
	/// スクロールバー作成
	/// </summary>
	public virtual void CreateScrollBar()
	{
		// The panel is resolved once: scrollPanel first, otherwise the nearest UIPanel above the
		// table.
		if( this.panel == null )
		{
			if( scrollPanel != null )
			{
				this.panel = scrollPanel.GetComponent<UIPanel>();
			}
			else
			{
				this.panel = table.GetComponentInParent<UIPanel>();
			}
		}
		// windowHeight is refreshed on every call, even when no bar prefab is set.
		table.windowHeight = this.panel.height;
		if( scrollBar == null ) return;

		//古いスクロールバー破棄
		if( scrollBarObj != null )
		{
			Destroy( scrollBarObj );
		}

		// No bar is built when the content fits inside the panel.
		if( this.table.totalHeight <= this.panel.height ) return;

		scrollBarObj = Instantiate(scrollBar) as GameObject;

		Transform t = scrollBarObj.transform;
		t.parent = this.panel.transform;
		t.localScale = Vector3.one;

		Vector2 panelSize = GetPanelSize();
		// The bar is placed 10 units in from the right edge at the top. A 600-wide panel with clip
		// x 0 gives x = 290.
		t.localPosition = new Vector3(
			panelSize.x / 2 + this.panel.finalClipRegion.x - 10.0f,
			panelSize.y / 2 + this.panel.finalClipRegion.y,
			0.0f);

		scrollBarClass = scrollBarObj.GetComponent<InfiniteScrollBar>();

		if (scrollBarClass != null)
		{
			state = PageMenuSlideIn.State.Start;

			scrollBarClass.Initalize(this.table, this.panel.height );

			// The bar starts hidden. Update shows it after the slide-in ends.
			scrollBarClass.gameObject.SetActive( false );
		}
	}

	public Vector2 GetPanelSize()
	{
		UniversalClippingPanel clippingPanel = this.panel.GetComponent<UniversalClippingPanel>();

		// The size of a UniversalClippingPanel is used when one is present. Otherwise the UIPanel
		// view size is used.
		return clippingPanel == null ? this.panel.GetViewSize() : clippingPanel.Size;
	}

	public void SetActiveScrollBar( bool _flag )
	{
	}

	public void ResetScrollPosition()
	{
		if( table != null )
		{
			table.transform.localPosition = Vector3.zero;
		}
	}
	public void DestroyScrollBar()
	{
		if( scrollBarObj != null )
		{
			Destroy( scrollBarObj );
			// Clearing the reference makes a second call do nothing.
			scrollBarObj = null;
		}
	}

	/// <summary>
	/// スライドインの中身セット
	/// </summary>
	public void SetSliderContents()
	{
		if( slideIn		== null ) return;
		// The slide-in contents are set only after the slide-in has reached its end state.
		if( slideIn.isEndState == false ) return;

		slideIn.Initialize();
	}

	/// <summary>
	/// SlideInのリセット
	/// </summary>
	public void ResetSlideInPosition()
	{
		if( slideIn		== null ) return;

		slideIn.ResetPosition();
	}

	/// <summary>
	/// アイテムサイズの設定
	/// </summary>
	/// <param name="_totalHeight">全体アイテムの縦幅</param>
	/// <param name="_itemMax">全体アイテム数</param>
    protected void SetItemSizeParameter(float _totalHeight, int _itemMax, float firstHeightHalf)
    {
		// TableのColliderサイズ設定
		totalHeight	= _totalHeight;

		BoxCollider collider = this.table.GetComponent<Collider>() as BoxCollider;

		collider.size	= new Vector3( cellWidth, this.totalHeight, 1 );
		// The center is placed so the top edge sits at firstHeightHalf. With totalHeight 400 and
		// firstHeightHalf 50, the center y is 50 - 200 = -150.
		collider.center	= new Vector3( 0, 
									   firstHeightHalf - this.totalHeight * 0.5f,
									   0 
									   );

		// The table height adds offsetHeight, so 400 becomes 430.
		this.table.totalHeight	= this.totalHeight + offsetHeight;


		// The sizes must be set first, because CreateScrollBar compares table.totalHeight against
		// the panel height.
		CreateScrollBar();
		SetSliderContents();
	}
	
	/// <summary>
	/// 指定リスト番号のアイテムがキャッシュにあるか
	/// </summary>
	/// <param name="_listNo">リスト番号</param>
	protected bool IsCache( int _listNo )
	{
		// A linear search of the cache for a matching listNo.
		foreach( InfiniteScrollItemUnitList _item in cacheListItems )
		{
			if( _item.listNo == _listNo ) return true;
		}

		return false;
	}

	/// <summary>
	/// クリッピングパネルのモード変更
	/// </summary>
	/// <param name="_mode"> 変更するモード </param>
	public void SetUniversalClippingPanelMode(UniversalClippingPanel.Mode _mode)
	{
		UniversalClippingPanel panel = scrollPanel.GetComponent<UniversalClippingPanel>();

		if (panel != null)
		{
			panel.ChangeMode(_mode);
		}
	}

}
