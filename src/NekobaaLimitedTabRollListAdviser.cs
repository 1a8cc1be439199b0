/*
 * Drives a horizontal row of limited-coin tab buttons with left and right arrows.
 * NekobaaLimitedTabButton shows an item icon for a limited gem id and runs a stored callback on
 * click. The adviser lays the buttons out at index times itemSize and sizes the clip panel to
 * three item widths. Each frame it keeps target in line with the drag position, limits spring-back
 * to the inner tabs and sets arrow visibility from the panel position. The arrow handlers set
 * isTabArrowButton, step target and center that tab; the flag stops drag syncing until the spring
 * panel stops. TabButtonSetPalam must run before the bounds it sets are used.
 */
using UnityEngine;
using System.Collections.Generic;

public class NekobaaLimitedTabButton : MonoBehaviour
{
	public int index;
	public GameObject badgeObject;
	public GameObject presentItemIconBaseObject;
	public Transform presentItemIconAnchor;
	public UISprite selectFrame;

	bool isSetup;

	System.Action onClickCallBack;

	string labelText;

	PresentIconBase presentItemIconBase;

	/// <summary>
	/// The badge is always hidden regardless of isBadgeEnable, and the icon only changes if Awake
	/// has already created the icon base.
	/// </summary>
	public void SetState( string text, uint id, System.Action callback = null , bool isBadgeEnable = false)
	{
		SetTabButtonIcon( id );
		
        labelText = text;
        onClickCallBack = callback;
		badgeObject.SetActive(false);
        isSetup = true;
    }
	
	public void Awake()
	{
		if( presentItemIconBase == null ) {
			// The icon base is created once and reused by SetTabButtonIcon.
			presentItemIconBase = ResourceManager.CreateObject<global::PresentIconBase>( presentItemIconBaseObject, presentItemIconAnchor );
		}
	}

	public void Update()
    {
        if ( isSetup) {
            isSetup = false;
        }
    }

    public void OnClick()
    {
		// The collider wait coroutine starts before the callback runs.
		StartCoroutine( SingleObject<CommonManager>.instance.pageManager.dataPageCommon.WaitCollider() );
		if( onClickCallBack != null ) {
			onClickCallBack();
		}
    }

	public void SetTabButtonIcon(uint _id ) {

		if( presentItemIconBase != null ) {

			presentItemIconBase.EditItemData(
				new PresentItemData( GameConfig.PresentItemType.Gem_Limited,_id )
				);

		}
	}
}

public class NekobaaLimitedTabRollListAdviser : RollListAdviser
{
	/// <summary>
	/// With fewer tabs than this, Update turns scrolling off.
	/// </summary>
	public const int ON_SCROLLTAB_COUNT = 4;

	public List< NekobaaLimitedTabButton > nekobaaTabButtons = new List< NekobaaLimitedTabButton >();

	/*********************************************************************************/
	// 追加部分
	/*********************************************************************************/

	public int tabMinIndex;
	/// <summary>
	/// The index bounds and the inner "center" indexes one step in from each end mark how far
	/// centering and spring-back may go.
	/// </summary>
	public int tabMaxIndex;
	public int tabMinCenterIndex;
	public int tabMaxCenterIndex;

	/// <summary>
	/// These are the negated local x of the inner tabs, which is the panel x when that tab is
	/// centered.
	/// </summary>
	public float tabMinCenterPosition_x;
	public float tabMaxCenterPosition_x;

	public float tabPanelAdjustment_x;
	public float tabArrowAdjustment_x;

	public GameObject tabArrowRaightButton;
	public GameObject tabArrowLeftButton;
	public BoxCollider tabScrollCollider;

	/// <summary>
	/// Set by the arrow handlers and cleared by TabArrowButtonActive once the spring panel stops;
	/// while set, drag syncing and spring clamping are skipped.
	/// </summary>
	private bool isTabArrowButton;
	private UIScrollView uiScrollView;

	private Vector2 panelSize;

    public Vector3 tabButtonScale;
	
    /*********************************************************************************/
	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Initialize( int _setIndex = 0 )
	{
		// The steps run in this order: base setup and wrap sorting, then layout, then bounds
		// refresh before centering on the first tab. Panel sizing comes before the arrows, which
		// read the view size.
		base.Initialize();

		uiScrollView = scrollView.GetComponent<UIScrollView>();

		wrapContent.SortBasedOnScrollMovement();
		wrapContent.WrapContent();

        for ( int i = 0; i < nekobaaTabButtons.Count; i++ ) {
            // Example: with itemSize 120, tab 2 sits at x 240.
            nekobaaTabButtons[ i ].transform.localPosition = new Vector3( i * itemSize, 0.0f );

            nekobaaTabButtons[ i ].gameObject.SetActive( true );
        }

        scrollViewScript.InvalidateBounds();

        if ( nekobaaTabButtons.Count > 0 ) {
            centerOnChild.CenterOn( nekobaaTabButtons[ 0 ].transform );
            SelectTabButtonUiActive( nekobaaTabButtons[ 0 ].index );
        }

        if ( panel.onClipMove != null ) {
            panel.onClipMove( panel );
        }

        SetTabPanelSize();

        SetTabScrollCollider();

        SetTabArrowButtonPosition();
    }

	/*********************************************************************************/
	// 追加部分
	/*********************************************************************************/

	public void Update()
	{
		if( max < 1 )
		return;

		// タブ数がデフォルト表示より少なかった
		uiScrollView.enabled = ( nekobaaTabButtons.Count < ON_SCROLLTAB_COUNT ) ? false : true;

		// With scrolling off, spring motion is stopped as well, so the row cannot drift.
		if( !uiScrollView.enabled )
			springPanel.enabled = false;

        // target is synced from the drag position first, so the spring clamp and arrow check use
        // the current value.
        SetTargetTabButtonDrag();

        OnSpring();

		TabArrowButtonActive();
	}

	/*********************************************************************************/
	// タブボタンリスト更新
	public void TabButtonSetPalam( List< NekobaaLimitedTabButton > _tabButtons )
	{
		if( _tabButtons.Count == 0 )
			return;

		tabMinIndex = 0;
		tabMaxIndex = _tabButtons.Count - 1;

		// Example: 5 tabs give bounds 0 and 4 with inner indexes 1 and 3; a single tab sets all of
		// them to 0.
		tabMinCenterIndex = ( _tabButtons.Count > 1 )? tabMinIndex + 1 : 0;
		tabMaxCenterIndex = ( _tabButtons.Count > 1 )? tabMaxIndex - 1 : 0;

		tabMinCenterPosition_x = -_tabButtons[ tabMinCenterIndex ].transform.localPosition.x;
		tabMaxCenterPosition_x = -_tabButtons[ tabMaxCenterIndex ].transform.localPosition.x;
	}

	public void SetTabPanelSize()
	{
		panelSize = panel.GetViewSize();
		// The width is always three item widths plus the adjustment; the height keeps the current
		// view height.
		panelSize.x = ( itemSize * 3.0f + tabPanelAdjustment_x );
		panel.baseClipRegion = new Vector4( 0.0f, 0.0f, panelSize.x, panelSize.y );
	}

	/*********************************************************************************/
	// 矢印クリックで表示移動時のタブ強制移動の範囲判定
	public void SetTabScrollCollider()
	{
		// The collider matches the clip region and follows the panel's vertical position.
		tabScrollCollider.size = new Vector3( panelSize.x, panelSize.y, 1.0f );
		tabScrollCollider.transform.localPosition = new Vector3( 0.0f, panel.transform.localPosition.y, 0.0f );
	}

	/*********************************************************************************/
	// タブ表示両サイドの矢印のボタンポジションを更新
	public void SetTabArrowButtonPosition()
	{
		Vector2 panelSize = panel.GetViewSize();

		// The arrows sit mirrored at half the view width plus the adjustment, and both take the
		// right arrow's y.
		float adjustment_x = panelSize.x * 0.5f + tabArrowAdjustment_x;

		tabArrowRaightButton.transform.localPosition = new Vector3( adjustment_x, tabArrowRaightButton.transform.localPosition.y, 0.0f );
		tabArrowLeftButton.transform.localPosition = new Vector3( -adjustment_x, tabArrowRaightButton.transform.localPosition.y, 0.0f );
	}

	/*********************************************************************************/
	// ドラッグ移動時のターゲットに位置
	public void SetTargetTabButtonDrag()
	{
        if ( !isTabArrowButton ) {
            // Converts the scroll x into a tab index. Example with itemSize 100 and 5 tabs: x -250
            // gives -2.5, truncated to -2, so target 2; x 100 gives 1, and 1 minus 5 gives target
            // 4.
            double num = System.Math.Round( scrollView.localPosition.x / itemSize, 2 );

            int targetIndex = (int)num % max;
            target = Mathf.Abs( ( targetIndex <= 0 ) ? targetIndex : targetIndex - nekobaaTabButtons.Count );
        }
    }

	/*********************************************************************************/
	// 矢印のボタンが表示判定
	public void TabArrowButtonActive()
	{
		// Arrow mode ends once the spring motion it started has stopped.
		if( isTabArrowButton && !springPanel.enabled )
			isTabArrowButton = false;

		if( !isTabArrowButton ) {
			TabArrowButtonActive( panel.transform );
		}
	}

	/*********************************************************************************/
	// 端っこ位置で動かした時の戻し処理
	public void OnSpring()
	{
        if ( springPanel.isActiveAndEnabled ) {
			if( !isTabArrowButton ) {
				
                // The midpoint at minus half the span picks which end to clamp; tabMaxIndex 4 and
                // itemSize 100 put it at -200.
                float maxPanelSize = tabMaxIndex * itemSize;

                if ( -( maxPanelSize * 0.5f ) < panel.transform.localPosition.x ) {
                    if ( tabMinCenterIndex >= target ) {
						// Keeps the spring from centering an end tab by pulling it back to the
						// inner index.
						springPanel.target = new Vector3( -( tabMinCenterIndex * itemSize ), springPanel.target.y, 0.0f );
					}
				} else {
                    if ( tabMaxCenterIndex <= target ) {
						springPanel.target = new Vector3( -( tabMaxCenterIndex * itemSize ), springPanel.target.y, 0.0f );
					}
				}
			}
		}
	}

	/*********************************************************************************/
	// 矢印表示
	public void TabArrowButtonActive( int _target )
	{
		// Arrow visibility is set from an index: between the inner bounds both arrows show, and at
		// or past an inner bound only the arrow pointing inward shows.
		if( _target > tabMinCenterIndex && _target < tabMaxCenterIndex ) {
			tabArrowRaightButton.SetActive( true );
			tabArrowLeftButton.SetActive( true );
		} else {
			if( _target <= tabMinCenterIndex ) {
				tabArrowRaightButton.SetActive( true );
				tabArrowLeftButton.SetActive( false );
			} else if( _target >= tabMaxCenterIndex ) {
				tabArrowRaightButton.SetActive( false );
				tabArrowLeftButton.SetActive( true );
			}
		}
	}

	public void TabArrowButtonActive( Transform pagePosition )
	{
        float halfSize = itemSize * 0.5f;

        // Uses panel x with half an item of slack: if the inner first tab is at x 100 and itemSize
        // is 100, any panel x at or above -150 shows only the right arrow.
        if ( tabMinCenterPosition_x - halfSize <= pagePosition.localPosition.x ) {
			tabArrowRaightButton.SetActive( true );
			tabArrowLeftButton.SetActive( false );
        } else if ( tabMaxCenterPosition_x + halfSize >= pagePosition.localPosition.x ) {
			tabArrowRaightButton.SetActive( false );
			tabArrowLeftButton.SetActive( true );
		} else {
			tabArrowRaightButton.SetActive( true );
			tabArrowLeftButton.SetActive( true );
		}
	}


	/*********************************************************************************/
	// 表示するページアイコンの調整
	public void SelectTabButtonUiActive( int _index )
	{
        if ( nekobaaTabButtons != null && nekobaaTabButtons.Count > 0 ) {
			for( int i = 0; i < nekobaaTabButtons.Count; i++ ) {
				// Only the tab whose index field matches gets its selection frame.
				nekobaaTabButtons[ i ].selectFrame.enabled = (_index == nekobaaTabButtons[ i ].index )? true : false;
			}
		}
	}

	/*********************************************************************************/
	// ボタンで移動した表示のズレ調整
	public void ImageMove( int _target )
	{
		int centerIndex = _target;

		// Out-of-range targets wrap around, so max goes to 0 and -1 goes to max minus 1.
		if( centerIndex >= max ) {
			centerIndex = 0;
		} else if( centerIndex < 0 ) {
			centerIndex = max - 1 ;
		}

		SetCenterChild( centerIndex );
	}

	public override void SetCenterChild( int _setIndex = 0 )
	{
        // Matches on each button's index field, not its list position; if nothing matches, nothing
        // moves.
        NekobaaLimitedTabButton target = nekobaaTabButtons.Find( ( NekobaaLimitedTabButton _nekobaaTabButtons ) =>
        {
            return _nekobaaTabButtons.index == _setIndex;
        } );

		if( target != null ) {
			centerOnChild.CenterOn( target.transform );
		}
	}

	/*********************************************************************************/
	public void OnTabArrowRightButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false );
		isTabArrowButton = true;

		// At the inner bound the sound still plays and arrow mode is still set, but target does
		// not move.
		if( tabMaxCenterIndex <= target )
			return;

		target++;
		
		ImageMove( target );
        TabArrowButtonActive(target);
    }

	public void OnTabArrowLeftButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false );
		isTabArrowButton = true;

		// Mirrors the right arrow and stops at the inner first tab.
		if( tabMinCenterIndex >= target )
			return;
		
		target--;
		
		ImageMove( target );
        TabArrowButtonActive(target);
    }

    /*********************************************************************************/
}
