/*
 * Drives several modal pages of the common page manager: coroutines that clear the league-matching
 * cards and versus objects, two one-button nested dialogs, a scrollable text dialog and a
 * sort/filter dialog. Each dialog page builds its window on first use and reuses it afterwards.
 * Each Open method registers a back-key callback that clears itself before running the caller's
 * callback, then switches the manager to the page's own TransitMode. Start enables the shared
 * system collider and End disables it. The scroll dialog lays itself out over the following
 * frames, and the sort/filter dialog picks its panel from the current scene and the material flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public partial class CommonPageManager : ManagerPageBase {
	public partial class PageCommonLeagueMatching : PageBase {
		/// <summary>
		/// Must be driven as a coroutine; calling it without iterating runs none of its body. Only
		/// anchors that are active and whose player is not null are handled, so an anchor that is
		/// already hidden keeps its children.
		/// </summary>
		IEnumerator CleanCharacterCard() {
			bool isExistMine = ( myMatchingPlayer != null ) && myMatchingPlayer.cardAnchor.gameObject.activeSelf;
			bool isExistOther = ( otherMatchingPlayer != null ) && otherMatchingPlayer.cardAnchor.gameObject.activeSelf;
			
			if( isExistMine ) {
				myMatchingPlayer.cardAnchor.gameObject.SetActive( false );
			}
			if( isExistOther ) {
				otherMatchingPlayer.cardAnchor.gameObject.SetActive( false );
			}
			
			// The yield splits hiding from destroying, so the card children are removed one frame
			// after they stop being visible.
			yield return null;
			
			if( isExistMine ) {
				NGUITools.DestroyChildren( myMatchingPlayer.cardAnchor );
			}
			if( isExistOther ) {
				NGUITools.DestroyChildren( otherMatchingPlayer.cardAnchor );
			}
		}
		/// <summary>
		/// Waits until isOn turns false, then hides the cancel button and note label and empties
		/// the three anchors; if isOn never becomes false the coroutine never finishes.
		/// </summary>
		IEnumerator CleanAllObject() {
			while( isOn ) {
				yield return null;
			}

			dataCommonLeagueMatching.cancelButton.SetActive( false );
			dataCommonLeagueMatching.noteLabel.SetActive( false );

			NGUITools.DestroyChildren( dataCommonLeagueMatching.myPlayerAnchor );
			NGUITools.DestroyChildren( dataCommonLeagueMatching.otherPlayerAnchor );
			NGUITools.DestroyChildren( dataCommonLeagueMatching.matchingVsAnchor );
		}
	}

	[System.Serializable] public class DataPageNested1Window: CommonDialogSetting {
		/// <summary>
		/// Transform returned by the Open methods for callers to fill with content; End destroys
		/// all of its children, so anything placed there lasts only while the page is open.
		/// </summary>
		public Transform			centerAnchor;
	}
	[System.Serializable] public class PageNested1Window : PageBase {
		public PageNested1Window( ManagerPageBase mpb, Transform root ) : base( mpb, root ) {
		}
		DataPageNested1Window dataPage { get { return cpm.dataPageNested1Window; } }
        /// <summary>
        /// The window is created only when none exists yet, so later Starts reuse it and only
        /// refresh it through UpdateUI.
        /// </summary>
        public override void Start() {
			base.Start(); // use base start for performance measurement!!	
			
			if( null == dataPage.window ) {
				dataPage.CreateWindow( cpm.rootPageNested1Window, cpm.OnClickNested1WindowButton );
			}

			dataPage.UpdateUI();

			cpm.dataPageCommon.SystemColliderEnable( true );
		}
        public override void End() {
			base.End();
			// Which collider is switched off depends on the destination mode: the seven
			// unit-detail status modes use the detail-status variant and every other mode uses the
			// general one.
			switch( mpb.ed.transitParamTo ) {
			case TransitMode.UnitDetail_Status_GetFirst:
			case TransitMode.UnitDetail_Status_Mix:
			case TransitMode.UnitDetail_Status_Evolve:
			case TransitMode.UnitDetail_Status_ExceedLimit:
            case TransitMode.UnitDetail_Status_Gasha:
            case TransitMode.UnitDetail_Status_BlazingEvolve:
            case TransitMode.UnitDetail_Status_RevertEvolve:
				cpm.dataPageCommon.SystemColliderEnableDetailStatus( false );
				break;
			default:
				cpm.dataPageCommon.SystemColliderEnable( false );
				break;
			}
			// Emptying the anchor here means the next Open hands back an empty centerAnchor.
			NGUITools.DestroyChildren( dataPage.centerAnchor );
        }
        /// <summary>
        /// Both branches are empty, so only base.Update has any effect.
        /// </summary>
        public override void Update() {
            base.Update();
            if( isOnChanged ) {
                if( isOn ) {
                }
                else {
                    
                }
            }
            if( isTweensOnChanged ) {
                if( isTweensOn() ) {
                }
                else {
                
                }
            }
        }
        public override bool isOnTransitMode( TransitMode transitMode ) {
            return TransitMode.Common_Nested1Window == transitMode;
        }
		/// <summary>
		/// The wrapper clears the back-key callback before running the caller's callback. It is
		/// passed both as the back-key handler and as the button callback in SetState, so the back
		/// key and the button take the same path. For example, Open1ButtonWithoutTitle(600, 400,
		/// "OK", cb) sizes windowBg to 600 by 400 and leaves the title and body empty. When
		/// _isCloseNowPage is true, the current scene's page is sent to Transit_NONE before this
		/// page's mode is set.
		/// </summary>
		public Transform Open1ButtonWithoutTitle( int width, int height, string _buttonText, Action<Action> _buttonCallback, bool _isCloseNowPage = false ) {
			Action<Action> setbackKeyCallback = ( dialog ) => {
				SceneManager.instance.ClearBackKeyCallback();
						
				_buttonCallback( dialog );
			};
			SceneManager.instance.SetBackKeyCallback( setbackKeyCallback );
			
			dataPage.windowBg.width = width;
			dataPage.windowBg.height = height;
			
			dataPage.SetState( string.Empty, string.Empty, _buttonText, setbackKeyCallback, true );
			
			if( _isCloseNowPage ) {
				// close now page
				mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE );
			}

			mpb.TransitPage( TransitMode.Common_Nested1Window );
			
			return dataPage.centerAnchor;
		}
		/// <summary>
		/// Same sequence as Open1ButtonWithoutTitle, except that _titleText is passed to SetState
		/// as the title.
		/// </summary>
		public Transform Open1ButtonWithSmallTitle( int _width, int _height, string _titleText, string _buttonText, Action<Action> _buttonCallback, bool _isCloseNowPage = false ) {
			Action<Action> setbackKeyCallback = ( dialog ) => {
				SceneManager.instance.ClearBackKeyCallback();
						
				_buttonCallback( dialog );
			};
			SceneManager.instance.SetBackKeyCallback( setbackKeyCallback );
			
			dataPage.windowBg.width = _width;
			dataPage.windowBg.height = _height;
			
			dataPage.SetState( _titleText, string.Empty, _buttonText, setbackKeyCallback, true );
			
			if( _isCloseNowPage ) {
				// close now page
				mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE );
			}

			mpb.TransitPage( TransitMode.Common_Nested1Window );
			
			return dataPage.centerAnchor;
		}
		/// <summary>
		/// Has no layout of its own; it forwards every argument to Open1ButtonWithSmallTitle.
		/// </summary>
		public Transform Open1ButtonWithLargeTitle( int _width, int _height, string _titleText, string _buttonText, Action<Action> _buttonCallback, bool _isCloseNowPage = false ) {
			return Open1ButtonWithSmallTitle( _width, _height, _titleText, _buttonText, _buttonCallback, _isCloseNowPage );
		}
		public void Close() {
			// Returning to Common_In moves the manager off Common_Nested1Window, the only mode
			// this page accepts in isOnTransitMode.
			mpb.TransitPage( TransitMode.Common_In ); // set next state
		}
	}

	[System.Serializable] public class DataPageNested2Window: CommonDialogSetting {
		public Transform			centerAnchor;
	}
	[System.Serializable] public class PageNested2Window : PageBase {
		public PageNested2Window( ManagerPageBase mpb, Transform root ) : base( mpb, root ) {
		}
		DataPageNested2Window dataPage { get { return cpm.dataPageNested2Window; } }
        public override void Start() {
			base.Start(); // use base start for performance measurement!!		

			if( null == dataPage.window ) {
				dataPage.CreateWindow( cpm.rootPageNested2Window, cpm.OnClickNested2WindowButton );
			}
			
			dataPage.UpdateUI();
			
			cpm.dataPageCommon.SystemColliderEnable( true );
        }
        /// <summary>
        /// Unlike the first nested window, this End always uses the general collider switch,
        /// whatever the destination mode.
        /// </summary>
        public override void End() {
			base.End();
			cpm.dataPageCommon.SystemColliderEnable( false );
			NGUITools.DestroyChildren( dataPage.centerAnchor );
        }
        public override void Update() {
            base.Update();
            if( isOnChanged ) {
                if( isOn ) {
                }
                else {
                    
                }
            }
            if( isTweensOnChanged ) {
                if( isTweensOn() ) {
                }
                else {
                    
                }
            }
        }
        public override bool isOnTransitMode( TransitMode transitMode ) {
            return TransitMode.Common_Nested2Window == transitMode;
        }
		/// <summary>
		/// Mirrors the first nested window's opener but targets Common_Nested2Window, so the two
		/// dialogs keep separate state and content anchors.
		/// </summary>
		public Transform Open1ButtonWithoutTitle( int width, int height, string _buttonText, Action<Action> _buttonCallback, bool _isCloseNowPage = false ) {
			
			Action<Action> setbackKeyCallback = ( dialog ) => {
				SceneManager.instance.ClearBackKeyCallback();
						
				_buttonCallback( dialog );
			};
			SceneManager.instance.SetBackKeyCallback( setbackKeyCallback );
			
			dataPage.windowBg.width = width;
			dataPage.windowBg.height = height;
			
			dataPage.SetState( string.Empty, string.Empty, _buttonText, setbackKeyCallback, true );
			
			if( _isCloseNowPage ) {
				// close now page
				mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE );
			}
			
			mpb.TransitPage( TransitMode.Common_Nested2Window );
			
			return dataPage.centerAnchor;
		}
		public Transform Open1ButtonWithSmallTitle( int _width, int _height, string _titleText, string _buttonText, Action<Action> _buttonCallback, bool _isCloseNowPage = false ) {
			
			Action<Action> setbackKeyCallback = ( dialog ) => {
				SceneManager.instance.ClearBackKeyCallback();
						
				_buttonCallback( dialog );
			};
			SceneManager.instance.SetBackKeyCallback( setbackKeyCallback );
			
			dataPage.windowBg.width = _width;
			dataPage.windowBg.height = _height;
			
			dataPage.SetState( _titleText, string.Empty, _buttonText, setbackKeyCallback, true );
			
			if( _isCloseNowPage ) {
				// close now page
				mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE );
			}
			
			mpb.TransitPage( TransitMode.Common_Nested2Window );
			
			return dataPage.centerAnchor;
		}
		public Transform Open1ButtonWithLargeTitle( int _width, int _height, string _titleText, string _buttonText, Action<Action> _buttonCallback, bool _isCloseNowPage = false ) {
			return Open1ButtonWithSmallTitle( _width, _height, _titleText, _buttonText, _buttonCallback, _isCloseNowPage );
		}
		public void Close() {
			mpb.TransitPage( TransitMode.Common_In ); // set next state
		}
	}

	[System.Serializable] public class DataPageScrollWindow: CommonDialogSetting {
		public UILabel				titleLabel;

		public UIScrollView			scrollView;
		public UILabel				scrollLabel;
		public GameObject			scrollBar;
		/// <summary>
		/// Set by Open and read by windowSettingCoroutine to pick the body offset and to decide
		/// whether titleLabel ends up visible.
		/// </summary>
		[HideInInspector] public bool		isPageTitle					= false;
		/// <summary>
		/// Computed by windowSettingCoroutine and used to size and shift the scroll panel.
		/// </summary>
		[HideInInspector] public int		bodyOffset					= 0;
	}
	[System.Serializable] public class PageCommonScrollWindow : PageBase {
		public PageCommonScrollWindow( ManagerPageBase mpb, Transform root ) : base( mpb, root ) {
		}
		DataPageScrollWindow dataCommonScrollWindow { get { return cpm.dataPageCommonScrollWindow; } }
        public override void Start() {
			base.Start(); // use base start for performance measurement!!

			// All window creation and layout happen in windowSettingCoroutine, spread over the
			// next frames and run through mpb.
			mpb.StartCoroutine( windowSettingCoroutine() );
        }
        /// <summary>
        /// Only the collider is turned off; the window, its labels and the panel sizes are kept for
        /// the next Open.
        /// </summary>
        public override void End() {
			base.End();

			cpm.dataPageCommon.SystemColliderEnable( false );
        }
        public override void Update() {
            base.Update();
            if( isOnChanged ) {
                if( isOn ) {
                }
                else {
                    
                }
            }
            if( isTweensOnChanged ) {
                if( isTweensOn() ) {
                }
                else {
                    
                }
            }
        }
        public override bool isOnTransitMode( TransitMode transitMode ) {
            return TransitMode.Common_CommonScrollWindow == transitMode;
        }
		/// <summary>
		/// The body text is set both through SetState and directly on scrollLabel, and the scroll
		/// bar starts hidden until the coroutine finds that the text overflows.
		/// </summary>
		public void Open( Action<Action> _okCallback, string bodyString, string titleString = "", bool isDefaultTitle = false, bool _isCloseNowPage = false, bool _useTitleBox = false ) {
			Action<Action> closeCallback = ( dialog ) => {
				SceneManager.instance.ClearBackKeyCallback();
						
				_okCallback( dialog );
			};
			SceneManager.instance.SetBackKeyCallback( closeCallback );
			
			// With a non-empty title and isDefaultTitle false, the text moves to titleLabel and
			// SetState gets an empty title. For example, Open(cb, body, "Help") shows "Help" in
			// titleLabel. When isDefaultTitle is true or the title is empty, isPageTitle is false
			// and titleString reaches SetState unchanged, so Open(cb, body, "Help", true) passes
			// "Help" to the dialog's own title.
			if( isDefaultTitle || string.IsNullOrEmpty(titleString) ) {
				dataCommonScrollWindow.isPageTitle = false;
			}
			else {
				dataCommonScrollWindow.isPageTitle = true;
				dataCommonScrollWindow.titleLabel.text = titleString;
				titleString = string.Empty;
			}
			dataCommonScrollWindow.SetState( titleString, bodyString, cm.ed.GetLanguageData( "common_name_449" ), closeCallback, _useTitleBox ); // 閉じる
			
			dataCommonScrollWindow.scrollLabel.text = bodyString;
			
			dataCommonScrollWindow.scrollBar.SetActive( false );
			
			if( _isCloseNowPage ) {
				mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE ); //// close now page
			}
			mpb.TransitPage( TransitMode.Common_CommonScrollWindow );
		}
		public void Close() {
			mpb.TransitPage( TransitMode.Common_In ); // close now page
		}

		/// <summary>
		/// Order matters: the window is created and the collider enabled, then one frame is yielded
		/// before UpdateUI and the resize, then another frame before titleLabel is shown.
		/// </summary>
		IEnumerator windowSettingCoroutine() {
			if( null == dataCommonScrollWindow.window ) {
				dataCommonScrollWindow.CreateWindow( cpm.rootPageCommonScrollWindow, cpm.OnClickCommonScrollWindow, null, dataCommonScrollWindow.scrollLabel ); 
			}
			
			// titleLabel stays disabled during layout and is re-enabled at the end only when
			// isPageTitle is true.
			dataCommonScrollWindow.titleLabel.enabled = false;
			
			cpm.dataPageCommon.SystemColliderEnable( true );

			yield return null; // for Resources.UnloadUnusedAssets();

			dataCommonScrollWindow.UpdateUI();

			if( dataCommonScrollWindow.isPageTitle ) {
				dataCommonScrollWindow.bodyOffset = 0;
			}
			else {
				// Without a page title the body is shifted by the gap between titleHeight and the
				// label height. For example, titleHeight 60 and label height 40 give -20. When the
				// two are equal the result is 0, and the label height is used instead. With a
				// title box, half the body font size is taken off as well, so fontSize 24 moves
				// -20 to -32.
				dataCommonScrollWindow.bodyOffset = -( dataCommonScrollWindow.titleHeight - dataCommonScrollWindow.titleLabel.height );

				if( dataCommonScrollWindow.bodyOffset == 0 ) {
					dataCommonScrollWindow.bodyOffset = dataCommonScrollWindow.titleLabel.height;
				}
				if( dataCommonScrollWindow.useTitleBox ) {
					dataCommonScrollWindow.bodyOffset -= ( dataCommonScrollWindow.scrollLabel.fontSize / 2 );
				}
			}

			// resizing
			UIPanel viewPanel = dataCommonScrollWindow.scrollView.panel;
			Vector3 panelPosition = viewPanel.transform.localPosition;

			// The panel height is bodyHeight plus bodyOffset plus 8, so bodyHeight 300 with offset
			// -20 gives 288. The panel is then moved by bodyOffset / 2, which is integer division
			// before the float cast: -21 becomes -10.
			viewPanel.SetRect( panelPosition.x, 0.0f, viewPanel.width, dataCommonScrollWindow.bodyHeight + dataCommonScrollWindow.bodyOffset + 8 );
			viewPanel.clipOffset = Vector2.zero;
			viewPanel.transform.localPosition = new Vector3( panelPosition.x, ( float )( dataCommonScrollWindow.bodyOffset / 2 ), 0.0f );
			
			// The label is placed at half of bodyHeight, also integer-divided, keeping its x.
			dataCommonScrollWindow.scrollLabel.transform.localPosition
				= new Vector3( dataCommonScrollWindow.scrollLabel.transform.localPosition.x, ( float )( dataCommonScrollWindow.bodyHeight / 2 ) );

			// ResetPosition runs after the panel and label are moved so the scroll view starts
			// from the new layout.
			dataCommonScrollWindow.scrollView.ResetPosition();

			BoxCollider boxCollider = dataCommonScrollWindow.scrollLabel.GetComponent< BoxCollider >();
			// When the body fits in the panel, the drag collider is disabled and the scroll bar
			// stays hidden. Otherwise the collider is centred at minus half of bodyHeight with
			// height bodyHeight, and the scroll bar is shown.
			if( dataCommonScrollWindow.bodyHeight <= viewPanel.height ) {
				boxCollider.enabled = false;
			}
			else {
				boxCollider.enabled = true;
				boxCollider.center = new Vector3( 0.0f, - ( float )( dataCommonScrollWindow.bodyHeight / 2 ), 0.0f );
				boxCollider.size = new Vector3( boxCollider.size.x, ( float )( dataCommonScrollWindow.bodyHeight ) );
				dataCommonScrollWindow.scrollBar.SetActive( true );
			}

			yield return null; // for NGUI positioning

			dataCommonScrollWindow.titleLabel.enabled = dataCommonScrollWindow.isPageTitle;
		}
	}
	
	[System.Serializable] public class DataPageCommonSortFilterWindow: CommonDialogSetting {
		public GameObject			sortEnterButtonObj;
		public GameObject			sortButtonObj;
		public GameObject 			filterButtonObj;
		
		public UIPanel				sortPanel;
		public TweenAlpha			sortTween;
		/// <summary>
		/// サーチの並び順指定
		/// </summary>
		public GameObject			sortOrderUpObj;
		public GameObject			sortOrderDownObj;
		
		/// <summary>
		/// Filled by CreateSortButtons, one entry per button in creation order.
		/// </summary>
		[HideInInspector] public List<CommonButton> sortButtons;

		public GameObject				sortObjectMission;
		public GameObject				sortTitleMission;
		public UIGrid					sortGridMission;

		public GameObject 				sortObjectLeague;
		public GameObject 				sortTitleLeague;
		public UIGrid					sortGridLeague;

		public GameObject 				sortObjectTokkou;
		public GameObject 				sortTitleTokkou;
		public UIGrid					sortGridTokkou;

		public UIPanel				filterPanel;
		public TweenAlpha			filterTween;
		/// <summary>
		/// サーチの属性
		/// </summary>
		public UIGrid				attributeGrid;
		[HideInInspector] public List<FilterAttributeButton> attributeButtons;
		/// <summary>
		/// サーチのレア度
		/// </summary>
		public UIGrid				rareGrid;
		[HideInInspector] public List<FilterRareButton> rareButtons;
		/// <summary>
		/// サーチのタイプ
		/// </summary>
		public Transform							typeIconItemFreeParent;
		public Transform							typeIconItemParent;
		public UIGrid								typeIconItemGrid;
		/// <summary>
		/// Keyed by unit type id; CreateTypeButtons fills it and throws on a duplicate id because
		/// it uses Dictionary.Add.
		/// </summary>
		[HideInInspector]public Dictionary<uint,TypeIconItem> typeButtons;

		public GameObject attributeButtonPrefab;
		public GameObject rareButtonPrefab;
		public GameObject typeIconItemFreePrefab;
		public GameObject typeIconItemPrefab;

		/// <summary>
		/// Each call replaces sortButtons with a new list of count buttons parented to sortPanel.
		/// The per-iteration copy index is what each click reports: capturing i directly would make
		/// every callback see the loop's final value, count.
		/// </summary>
		public void CreateSortButtons(int count, Action<int> onClickCallback) {
			sortButtons = new List<CommonButton>(count);

			for (int i = 0; i < count; i++) {
				var button = ResourceManager.CreateObject<CommonButton>(windowObject.buttonPrefab, sortPanel.gameObject.transform);
				button.Init(sortPanel.gameObject);

				var index = i;
				button.callback = () =>{
					onClickCallback(index);
				};
				sortButtons.Add(button);

				// Buttons are added to the tween's alpha list only when the tween exists and auto
				// colours are on, so they fade with the page.
				if (pageTween != null && pageTween.isAutoColors) {
					pageTween.AddAlphaList(button.baseBg);
				}
			}
		}
		public void CreateAttributeButtons(Action<FilterAttributeButton> onClickCallback) {
			var count = ExternalData.filterAttributeButtonTypes.Count;
			attributeButtons = new List<FilterAttributeButton>(count);

			// order is the attribute's position among the UNIT_ATTRIBUTE values with NONE skipped.
			// For example, with values NONE, A, B, C and attributeType B, order is 1. A type that
			// is never matched leaves order equal to the number of non-NONE values.
			foreach (var attributeType in ExternalData.filterAttributeButtonTypes) {
				int order = 0;
				foreach(GameConfig.UNIT_ATTRIBUTE type in Enum.GetValues(typeof(GameConfig.UNIT_ATTRIBUTE))){
					if (type == GameConfig.UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_NONE) {
						continue;
					}
					if (type == attributeType) {
						break;
					}
					order++;
				}

				var button = ResourceManager.CreateObject<FilterAttributeButton>(attributeButtonPrefab, attributeGrid.transform);
				// button is declared inside the loop, so each closure hands back its own button.
				button.Initialize(attributeType, order, rareGrid.gameObject, () =>{
					onClickCallback(button);
				});

				attributeButtons.Add(button);

				if (pageTween != null && pageTween.isAutoColors) {
					pageTween.AddAlphaList(button.attributeSprite);
				}
			}
		}
		public void CreateRareButtons(Action<FilterRareButton> onClickCallback) {
			var count = ExternalData.filterRareButtonInfos.Count;
			rareButtons = new List<FilterRareButton>(count);

			foreach (var info in ExternalData.filterRareButtonInfos) {
				// Each rarity entry is a CommonButton whose baseBg holds a FilterRareButton; the
				// pair is kept through rareButton.commonButton.
				var commonButton = ResourceManager.CreateObject<CommonButton>(windowObject.buttonPrefab, rareGrid.transform);
				var rareButton = ResourceManager.CreateObject<FilterRareButton>(rareButtonPrefab, commonButton.baseBg.transform);
				rareButton.Initialize(commonButton, info, ()=>{
					onClickCallback(rareButton);
				});

				rareButtons.Add(rareButton);

				if (pageTween != null && pageTween.isAutoColors) {
					pageTween.AddAlphaList(rareButton.commonButton.baseBg);
				}
			}
		}
		public void CreateTypeButtons(Action<TypeIconItem> filterEvent)
		{
			typeButtons = new Dictionary<uint, TypeIconItem>();
			List<UnitTypeData> typeList = SingleObject<ExternalData>.instance.getUnitTypeList;

			// Disabled types get no button. Type id 0 uses the free prefab and free parent, and
			// every other id goes under the grid parent.
			foreach (var type in typeList)
			{
				if (type.enabled == false) {
					continue;
				}
				
				var prefab = type.id != 0 ? typeIconItemPrefab : typeIconItemFreePrefab;
				var target = type.id != 0 ? typeIconItemParent : typeIconItemFreeParent;

				var item = ResourceManager.CreateObject<TypeIconItem>(prefab, target);
				item.Init(type, filterEvent, target);
				item.SetActive(true);
				
				typeButtons.Add(type.id, item);

				if (pageTween != null && pageTween.isAutoColors) {
					foreach (var widget in item.getWidgetObjects) {
						pageTween.AddAlphaList(widget);
					}
				}
			}
			// The grid is repositioned once, after every item has been added.
			typeIconItemGrid.Reposition();
		}
	}
	[System.Serializable] public partial class PageCommonSortFilterWindow : PageBase {
		/// <summary>
		/// Both panels start hidden, so neither shows until OpenTargetPanel enables one.
		/// </summary>
		public PageCommonSortFilterWindow( ManagerPageBase mpb, Transform root ) : base( mpb, root ){
			dataSortFilterWindow.sortPanel.gameObject.SetActive(false);
			dataSortFilterWindow.filterPanel.gameObject.SetActive(false);
		}

		/// <summary>
		/// currentPageType and preTransit together let OpenTargetPanel skip reopening the panel
		/// that is already shown for the same destination mode.
		/// </summary>
		ExternalData.SortFilterType currentPageType;
		TransitMode preTransit;
		Action decisionCallback;
		/// <summary>
		/// Recreated each time a sort panel opens; it is not kept across panel switches.
		/// </summary>
		List<InfiniteScrollItemBase.SortType> sortButtonTypeOrders;

		DataPageCommonSortFilterWindow dataSortFilterWindow { get { return cpm.dataPageCommonSortFilterWindow; } }
		List<EventDelegate> onSortTweenFinished = new List<EventDelegate>();
		List<EventDelegate> onFilterTweenFinished = new List<EventDelegate>();

		public override void Start() {
			base.Start();
			
			cpm.dataPageCommon.SystemColliderEnable( true );
		}
		public override void End() {
			base.End();
			cpm.dataPageCommon.SystemColliderEnable( false );
		}
		public override bool isOnTransitMode( TransitMode transitMode ) {
			return TransitMode.Common_SortFilterWindow == transitMode;
		}
		public void Open(Action callback = null) {
						
			// The back-key handler runs the caller's callback, when given, before the dialog
			// action it receives.
			Action<Action> closeCallback = ( dialog ) => {
				SceneManager.instance.ClearBackKeyCallback();
						
				//close
				if (callback != null) {
					callback();
				}
						
				dialog();
			};
			SceneManager.instance.SetBackKeyCallback( closeCallback );

			// Only on the first Open is the window built and are all button sets created. The sort
			// pool is shared by the mission, league and tokkou groups, so it holds their combined
			// count: lists of 8, 5 and 3 give 16 buttons.
			if (dataSortFilterWindow.window == null) {
				// 上記のCreateWindowについてはここで生成
				dataSortFilterWindow.CreateWindow( cpm.rootPageCommonSortFilterWindow, (UILabel)null);

				// 上記のSetStateについてはここで代用
				dataSortFilterWindow.SetState( string.Empty, string.Empty, null, null, false );
				dataSortFilterWindow.UpdateUI();

				// SortCallbackの設定
				int buttonCount = ExternalData.sortButtonOrderOfMissionUnit.Count
								+ ExternalData.sortButtonOrderOfLeagueUnit.Count
								+ ExternalData.sortButtonOrderOfTokkou.Count;
				dataSortFilterWindow.CreateSortButtons(buttonCount, OnClickSortCategory);
				dataSortFilterWindow.CreateAttributeButtons(OnClickFilterAttributeCategory);
				dataSortFilterWindow.CreateRareButtons(OnClickFilterRare);
				dataSortFilterWindow.CreateTypeButtons(OnClickFilterTypeCategory);
			}
			decisionCallback = callback;
			
			// The stored sortOrFilter value picks the panel; 0 opens sort and any other value
			// opens filter. isPanelChange is false here, so sortFilterState.Take is not called.
			if(mpb.ed.sortFilterState.data.sortOrFilter == 0)
				this.OpenSortPanel(false);
			else
				this.OpenFilterPanel(false);
			mpb.TransitPage( TransitMode.Common_SortFilterWindow );
		}

		public void OpenSortPanel(bool isPanelChange = true) {
			ExternalData.SortFilterType tmpType;
			// In the unit scene the material flag chooses between material and character sorting;
			// every other scene uses friend sorting.
			if (mpb.ed.transitParam.scene == SceneList.SceneUnit.ToStringFromEnum()) {
				if (mpb.ed.isMaterialButton) {
					tmpType = ExternalData.SortFilterType.SortMaterial;
				} else {
					tmpType = ExternalData.SortFilterType.SortCharacter;
				}
			}else {
				tmpType = ExternalData.SortFilterType.SortFriend;
			}
			OpenTargetPanel(tmpType, isPanelChange);
		}
		
		public void OpenFilterPanel(bool isPanelChange = true) {
			ExternalData.SortFilterType tmpType;
			// The same scene and material test as OpenSortPanel, mapped to the filter types.
			if (mpb.ed.transitParam.scene == SceneList.SceneUnit.ToStringFromEnum()) {
				if (mpb.ed.isMaterialButton) {
					tmpType = ExternalData.SortFilterType.FilterMaterial;
				} else {
					tmpType = ExternalData.SortFilterType.FilterCharacter;
				}
			}else {
				tmpType = ExternalData.SortFilterType.FilterFriend;
			}
			OpenTargetPanel(tmpType, isPanelChange);
		}
		
		void OpenTargetPanel(ExternalData.SortFilterType panelType, bool isPanelChange = true) {
			// Does nothing until Open has built the window.
			if (null == dataSortFilterWindow || null == dataSortFilterWindow.window) {
				return;
			}
			// The enum is cast to uint and the transit value to int, and the comparison is
			// numeric. When the same panel is requested for the same destination mode, the sound,
			// state reset and rebuild are all skipped.
			if (currentPageType == panelType && (uint)preTransit == (int)mpb.ed.transitParam.to) {
				return;
			}
			
			// SortButtonのSE
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume , false );
			
			// SortFilterParameter初期化
			if(isPanelChange)	mpb.ed.sortFilterState.Take();
			// 現在のパネル
			currentPageType = panelType;
			// タブ帰りボタン用
			preTransit = (TransitMode)(int)mpb.ed.transitParam.to;
			
			// updatepage.endでも初期化してるので注意
			SetEnablePanel(ExternalData.isTypeSort(panelType), isPanelChange);

			// Character and material sorting show all three groups and apply the disabled types
			// for the destination mode. Friend sorting shows only the mission group, without its
			// title, and fills the mission grid from the friend order with no disabled types.
			switch (panelType) {
			case ExternalData.SortFilterType.SortCharacter:
			case ExternalData.SortFilterType.SortMaterial:
				dataSortFilterWindow.sortObjectMission.SetActive(true);
				dataSortFilterWindow.sortTitleMission.SetActive(true);
				dataSortFilterWindow.sortObjectLeague.SetActive(true);
				dataSortFilterWindow.sortObjectTokkou.SetActive(true);

				SetSortPanel();
				var disableButtonTypes = GetDisableButtonTypes((TransitMode)(int)mpb.ed.transitParam.to);

				var count = ExternalData.sortButtonOrderOfMissionUnit.Count + ExternalData.sortButtonOrderOfLeagueUnit.Count;
				sortButtonTypeOrders = new List<InfiniteScrollItemBase.SortType>(count);

				SetSortButtons(ExternalData.sortButtonOrderOfMissionUnit, disableButtonTypes, dataSortFilterWindow.sortGridMission);
				SetSortButtons(ExternalData.sortButtonOrderOfLeagueUnit, disableButtonTypes, dataSortFilterWindow.sortGridLeague);

				SetSortButtons(ExternalData.sortButtonOrderOfTokkou, disableButtonTypes, dataSortFilterWindow.sortGridTokkou);

				break;

			case ExternalData.SortFilterType.SortFriend:
				dataSortFilterWindow.sortObjectMission.SetActive(true);
				dataSortFilterWindow.sortTitleMission.SetActive(false);
				dataSortFilterWindow.sortObjectLeague.SetActive(false);
				dataSortFilterWindow.sortObjectTokkou.SetActive(false);

				SetSortPanel();
				sortButtonTypeOrders = new List<InfiniteScrollItemBase.SortType>(ExternalData.sortButtonOrderOfFriend.Count);
				SetSortButtons(ExternalData.sortButtonOrderOfFriend, null, dataSortFilterWindow.sortGridMission);

				break;

			case ExternalData.SortFilterType.FilterCharacter:
			case ExternalData.SortFilterType.FilterMaterial:
			case ExternalData.SortFilterType.FilterFriend:
				UpdateAllAttrButtons();
				UpdateAllRareButtons();
				UpdateAllTypeButtons();
				// Setting 1 makes the next Open start on the filter panel.
				mpb.ed.sortFilterState.data.sortOrFilter = 1;			// SortFilterButtonの表示切替用
				break;

			default:
				break;
			}
		}
	}
}
