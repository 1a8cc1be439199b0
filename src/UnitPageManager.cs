/*
 * Runs the unit screen: it waits for shared setup, then registers one page object per panel (mode
 * bar, unit list, the various multi-select counters, sell confirmations, tower confirmation),
 * fades in and transits to the start mode. Every page decides from the current TransitMode whether
 * it is shown, so switching mode through the scene manager is how panels open and close. PageTop
 * is the hub: it rebuilds the scrolling unit list from the user's characters, materials or album
 * according to the list category and the mode. The other pages refresh their counters, or hold
 * data that a confirmation dialog reads once the page turns on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Net;

/// <summary>
/// Scene manager for the unit screen. The public data blocks and roots are wired in the Unity
/// inspector, and the page objects are built from them in Start.
/// </summary>
public class UnitPageManager : ManagerPageBase
{
    /// <summary>
    /// View data shared with the pages; each page reads its block through the upm accessor rather
    /// than holding its own copy.
    /// </summary>
    public DataPageSellConfirm dataPageSellConfirm;
    public DataPageSellRareConfirm dataPageSellRareConfirm;
    public DataPageTop dataPageTop;
    public DataPageUnitAddMulti dataPageUnitAddMulti;
    public DataPageUnitLeagueAddMulti dataPageUnitLeagueAddMulti;
    public DataPageUnitMixAddMulti dataPageUnitMixAddMulti;
    public DataPageUnitPvPAddMulti dataPageUnitPvPAddMulti;
    public DataPageUnitSellAddMulti dataPageUnitSellAddMulti;
    public DataPageUnitTowerAddMulti dataPageUnitTowerAddMulti;

    /// <summary>
    /// Parent transforms handed to each page's constructor. The tower confirmation page gets none
    /// and is given null instead.
    /// </summary>
    public Transform rootPageTop;
    public Transform rootPageModeSelect;
    public Transform rootPageUnitAddMulti;
    public Transform rootPageUnitMixAddMulti;
    public Transform rootPageSellAddMulti;
    public Transform rootPageUnitPvPAddMulti;
    public Transform rootPageUnitTowerAddMulti;
    public Transform rootPageUnitLeagueAddMulti;
    public Transform rootPageSellRareConfirm;
    public Transform rootPageSellConfirm;

    /// <summary>
    /// Page instances created in Start. They stay null until the common initialization has
    /// finished, so the public handlers below must not run before that point.
    /// </summary>
    public PageModeSelect pageModeSelect;
    public PageTop pageTop;
    public PageUnitAddMulti pageUnitAddMulti;
    public PageUnitMixAddMulti pageUnitMixAddMulti;
    public PageUnitSellAddMulti pageUnitSellAddMulti;
    public PageUnitPvPAddMulti pageUnitPvPAddMulti;
    public PageUnitTowerAddMulti pageUnitTowerAddMulti;
    public PageUnitLeagueAddMulti pageUnitLeagueAddMulti;
    public PageSellRareConfirm pageSellRareConfirm;
    public PageSellConfirm pageSellConfirm;
    public PageUnitTowerConfirm pageUnitTowerConfirm;

    // 生成
    public IEnumerator Start()
    {
        // 共通初期化待ち
        while (!SceneManager.isInitializeCommon)
        {
            yield return null;
        }

        // Each page is created and stored in its field within a single expression, and AddPage
        // registers it so the base manager can switch it on and off by transit mode.
        pages.AddPage(pageModeSelect = new PageModeSelect(this, rootPageModeSelect));
        pages.AddPage(pageTop = new PageTop(this, rootPageTop));
        pages.AddPage(pageUnitAddMulti = new PageUnitAddMulti(this, rootPageUnitAddMulti));
        pages.AddPage(pageUnitPvPAddMulti = new PageUnitPvPAddMulti(this, rootPageUnitPvPAddMulti));
        pages.AddPage(pageUnitTowerAddMulti = new PageUnitTowerAddMulti(this, rootPageUnitTowerAddMulti));
        pages.AddPage(pageUnitLeagueAddMulti = new PageUnitLeagueAddMulti(this, rootPageUnitLeagueAddMulti));
        pages.AddPage(pageUnitMixAddMulti = new PageUnitMixAddMulti(this, rootPageUnitMixAddMulti));
        pages.AddPage(pageUnitSellAddMulti = new PageUnitSellAddMulti(this, rootPageSellAddMulti));
        pages.AddPage(pageSellRareConfirm = new PageSellRareConfirm(this, rootPageSellRareConfirm));
        pages.AddPage(pageSellConfirm = new PageSellConfirm(this, rootPageSellConfirm));
        // The tower confirmation only opens a common dialog and has no panel of its own, so it is
        // registered with a null root.
        pages.AddPage(pageUnitTowerConfirm = new PageUnitTowerConfirm(this, null));
        // Set before the fade so that later OnEnable calls know the pages exist and may transit
        // directly.
        isStartDone = true;

        // The first transition and isReady wait for the fade-out to finish; CheckStartTransitMode
        // receives Unit_Top as the default along with the stored transit parameters.
        cm.SceneFadeOut(() =>
        {
            TransitPage(CheckStartTransitMode(TransitMode.Unit_Top, ed.transitParam));
            isReady = true;
        });
    }

    /// <summary>
    /// Handles re-enabling the scene object after its first start. Unity calls OnEnable before
    /// Start, so on first load isStartDone is still false and only the Start coroutine performs the
    /// transition, which avoids running it twice.
    /// </summary>
    private void OnEnable()
    {
        if (SceneManager.isInitializeCommon && isStartDone)
        {
            cm.SceneFadeOut(() =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.Unit_Top, ed.transitParam));
                isReady = true;
            });
        }
    }

    public override void Awake()
    {
        base.Awake();
        // Registers this manager as the SceneUnit scene after the base setup has run.
        SetParam(SceneList.SceneUnit);
    }

    // 更新
    protected override void Update()
    {
        base.Update();
    }

    // ソートボタン
    public void OnClickSortButton()
    {
        // Opens the shared sort/filter window; SortEnterCallback runs when the user confirms a
        // choice there.
        cm.OpenSortFilterWindow(SortEnterCallback);
    }

    // ソート・フィルタ決定時
    public void SortEnterCallback()
    {
        // The window leaves its result in ed.sortFilterState. sortOrFilter 0 means a sort was
        // chosen; any other value means a filter.
        InfiniteScrollItemBase.SFState state = ed.sortFilterState;
        // Sort branch: reorders the list, then updates the sort label text (looked up through the
        // sort type's language key) and the up/down arrow to match.
        if (state.data.sortOrFilter == 0)
        {
            dataPageTop.list.ListSort((InfiniteScrollItemBase.SortType)state.data.sortType, (InfiniteScrollItemBase.SortOrder)state.data.sortOrder);
            dataPageTop.sortLabel.text = ed.GetLanguageData(ExternalData.sortTypeStrings[(InfiniteScrollItemBase.SortType)state.data.sortType].buttonString);
            pageTop.SetSortOrder((InfiniteScrollItemBase.SortOrder)state.data.sortOrder);
        }
        else
        {
            // Filter branch: builds a UnitFilter from the shared state and applies it to the
            // current list.
            UnitFilter filter = state.getFilter();
            dataPageTop.list.ListFilter(filter);
        }
        // Keep and Save run whichever branch was taken, so both sort and filter choices are stored
        // before the list is rebuilt.
        state.Keep();
        ed.userInfo.Save(0);
        // Rebuilds the list with category reinitialization; SetScrollList reads sortFilterState
        // again, so the new sort or filter is carried into the fresh list.
        pageTop.SetUnitIcons(true);
    }

    /// <summary>
    /// Each Update… method refreshes one mode's selection counter panel and then the state of the
    /// visible list items, so that selection marks and the counter stay in step after a unit is
    /// picked or dropped.
    /// </summary>
    public void UpdateUnitAddMulti()
    {
        dataPageUnitAddMulti.unitAddMulti.SetState();
        dataPageTop.list.UpdateListState();
    }

    public void UpdateUnitPvPAddMulti()
    {
        dataPageUnitPvPAddMulti.unitPvPAddMulti.SetState();
        dataPageTop.list.UpdateListState();
    }

    public void UpdateUnitTowerAddMulti()
    {
        dataPageUnitTowerAddMulti.unitTowerAddMulti.SetState();
        dataPageTop.list.UpdateListState();
    }

    public void UpdateUnitLeagueAddMulti()
    {
        dataPageUnitLeagueAddMulti.unitLeagueAddMulti.SetState();
        dataPageTop.list.UpdateListState();
    }

    public void UpdateUnitMixAddMulti()
    {
        dataPageUnitMixAddMulti.unitMixMulti.SetState();
        dataPageTop.list.UpdateListState();
    }

    public void UpdateUnitSellMulti()
    {
        dataPageUnitSellAddMulti.unitSellMulti.SetState();
        dataPageTop.list.UpdateListState();
    }

    private void OnPressChangeSortUnit()
    {
    }

    /// <summary>
    /// Hands the chosen icon and slot to the tower confirmation page, which stores them and
    /// switches to Unit_TowerConfirmSelectOne.
    /// </summary>
    public void OpenTowerConfirmSelectOne(UnitIconBase unitIconBase, int locationId)
    {
        pageUnitTowerConfirm.OpenSelectOne(unitIconBase, locationId);
    }

    /// <summary>
    /// Same as above, but the confirmation returns to the multi-select tower mode afterwards.
    /// </summary>
    public void OpenTowerConfirmAddMulti(UnitIconBase unitIconBase, int locationId)
    {
        pageUnitTowerConfirm.OpenAddMulti(unitIconBase, locationId);
    }

    // カード一覧ボタン
    public void OnClickCharaButton()
    {
        // Plays the select sound at the user's SE volume before switching to the character
        // category.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        pageTop.SetCharaButton();
        // In material mode the scene is reloaded in Unit_Top, and the icons are set without
        // reinitializing the category, since SetCharaButton has just chosen it. In any other mode
        // the list is rebuilt in place with category init.
        if (transitMode == TransitMode.Unit_Material)
        {
            // The two false arguments and null are passed through to LoadScene as given.
            sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_Top, false, false, null);
            pageTop.SetUnitIcons(false);
        }
        else
        {
            pageTop.SetUnitIcons(true);
        }
    }

    // 素材一覧ボタン
    public void OnClickMaterialButton()
    {
        // Mirror of OnClickCharaButton: from Unit_Top the scene reloads in Unit_Material;
        // otherwise the list is rebuilt where it is.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        pageTop.SetMaterialButton();
        // Only Unit_Top triggers the reload. Other modes, such as the mix or sell selections, keep
        // their mode and only switch the list to materials.
        if (transitMode == TransitMode.Unit_Top)
        {
            sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_Material, false, false, null);
            pageTop.SetUnitIcons(false);
        }
        else
        {
            pageTop.SetUnitIcons(true);
        }
    }

    /// <summary>
    /// Page for the mode selection bar. It has no data block, and its only job is to be on across
    /// the listed unit modes.
    /// </summary>
    [System.Serializable]
    public class PageModeSelect : PageBase
    {
        // コンストラクタ
        public PageModeSelect(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        // 生成
        public override void Start()
        {
            base.Start();
        }

        // 破棄
        public override void End()
        {
        }

        // 更新
        public override void Update()
        {
            base.Update();
        }

        // アニメーションを開くべきか
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // The bar stays on in nearly every unit mode; a mode missing from this list would hide
            // the bar when entered. Unit_LeagueConfirmSelectOne and Unit_LeagueConfirmAddMulti are
            // not included.
            return transitMode == TransitMode.Unit_Top ||
                transitMode == TransitMode.Unit_Sort ||
                transitMode == TransitMode.Unit_TypeSort ||
                transitMode == TransitMode.Unit_TypeFilter ||
                transitMode == TransitMode.Unit_LocationNoSelectOne ||
                transitMode == TransitMode.Unit_LocationSelectOne ||
                transitMode == TransitMode.Unit_LocationSelectOne_Mission_Solo ||
                transitMode == TransitMode.Unit_LocationSelectOne_Mission_Host ||
                transitMode == TransitMode.Unit_LocationSelectOne_Mission_Guest ||
                transitMode == TransitMode.Unit_LocationSelectOne_Mission_Guest_mode ||
                transitMode == TransitMode.Unit_LocationAddMulti ||
                transitMode == TransitMode.Unit_LocationAddMulti_Mission_Solo ||
                transitMode == TransitMode.Unit_LocationAddMulti_Mission_Host ||
                transitMode == TransitMode.Unit_LocationAddMulti_Mission_Guest ||
                transitMode == TransitMode.Unit_LocationAddMulti_Mission_Guest_mode ||
                transitMode == TransitMode.Unit_PvPNoSelectOne ||
                transitMode == TransitMode.Unit_PvPSelectOne ||
                transitMode == TransitMode.Unit_PvPAddMulti ||
                transitMode == TransitMode.Unit_MixSelect ||
                transitMode == TransitMode.Unit_MixAddMulti ||
                transitMode == TransitMode.Unit_Album_Top ||
                transitMode == TransitMode.Unit_EvolveSelect ||
                transitMode == TransitMode.Unit_ExceedLimitSelect ||
                transitMode == TransitMode.Unit_SellAddMulti ||
                transitMode == TransitMode.Unit_TowerSelectOne ||
                transitMode == TransitMode.Unit_TowerAddMulti ||
                transitMode == TransitMode.Unit_TowerConfirmSelectOne ||
                transitMode == TransitMode.Unit_TowerConfirmAddMulti ||
                transitMode == TransitMode.Unit_LeagueSelectOne ||
                transitMode == TransitMode.Unit_LeagueAddMulti ||
                transitMode == TransitMode.Unit_SellRareConfirm ||
                transitMode == TransitMode.Unit_SellConfirm ||
                transitMode == TransitMode.Unit_HelperSelect ||
                transitMode == TransitMode.Unit_HelperSelect_Location ||
                transitMode == TransitMode.Unit_Material;
        }

        // OnChange
        protected override void OnChange(bool isOn)
        {
            // Replaces the base behaviour: records the new state, clears prevTween and pushes isOn
            // to every tween on this page. A null tween list leaves only the flags set.
            this.isOn = isOn;
            this.prevTween = false;
            if (this.tweens != null)
            {
                foreach (var tw in this.tweens)
                {
                    tw.isOn = this.isOn;
                }
            }
        }
    }

    /// <summary>
    /// Arguments for the sell confirmation dialog, kept between Open and the page's Start. The
    /// constructor starts with an empty list and empty strings.
    /// </summary>
    public class DataPageSellConfirm
    {
        public Action yesCallback;
        public Action noCallback;
        public List<CharaMaterialData> charas;

        public string title;
        public string body;

        public DataPageSellConfirm()
        {
            this.charas = new List<CharaMaterialData>();

            this.title = string.Empty;
            this.body = string.Empty;
        }
    }

    /// <summary>
    /// Sell confirmation page. Open stores the dialog data and switches to Unit_SellConfirm; Start
    /// then shows the dialog when the page turns on.
    /// </summary>
    [System.Serializable]
    public class PageSellConfirm : PageBase
    {
        /// <summary>
        /// Replaced on every Open. Start reads it, so Open must run before the page is switched on,
        /// or Start dereferences null.
        /// </summary>
        public DataPageSellConfirm SellConfirm { get; set; }

        // コンストラクタ
        public PageSellConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        // 生成
        public override void Start()
        {
            // The dialog gets the character list, title and body captured by Open, plus two
            // handlers.
            base.Start();

            // 売却演出ダイアログ開く
            this.mpb.cm.pageManager.pageCharaListConfirm.Open(this.SellConfirm.charas, this.SellConfirm.title, this.SellConfirm.body, (Action closeDialog) =>
            {
                // Each handler closes the dialog before calling the stored callback. The callbacks
                // are called without a null check, so callers must supply both.
                closeDialog();

                this.SellConfirm.yesCallback();
            }, (Action closeDialog) =>
            {
                closeDialog();

                this.SellConfirm.noCallback();
            });
        }

        // 破棄
        public override void End()
        {
            // Leaving Unit_SellConfirm closes any common dialog still open, for example after a
            // back navigation.
            base.End();

            cm.CloseDialog();
        }

        // 更新
        public override void Update()
        {
            base.Update();
        }

        // アニメーションを開くべきか
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Only on in Unit_SellConfirm. PageTop and the sell counter page also list this mode,
            // so the list behind the dialog stays visible.
            return TransitMode.Unit_SellConfirm == transitMode;
        }

        /// <summary>
        /// Takes the list as passed, without copying it. The two false arguments are passed through
        /// to TransitTo as given.
        /// </summary>
        public void Open(List<CharaMaterialData> _charas, string _title, string _body, Action _yesCallback, Action _noCallback)
        {
            this.SellConfirm = new DataPageSellConfirm();
            this.SellConfirm.charas = _charas;

            this.SellConfirm.title = _title;
            this.SellConfirm.body = _body;

            this.SellConfirm.yesCallback = _yesCallback;
            this.SellConfirm.noCallback = _noCallback;

            // The transition is what later triggers Start, which opens the dialog.
            this.mpb.sm.TransitTo(TransitMode.Unit_SellConfirm, false, false);
        }

        // OnChange
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            this.prevTween = false;
            if (this.tweens != null)
            {
                foreach (var tw in this.tweens)
                {
                    tw.isOn = this.isOn;
                }
            }
        }
    }


    /// <summary>
    /// Dialog arguments for the rare-unit sell warning; same shape as DataPageSellConfirm, with the
    /// callbacks cleared explicitly.
    /// </summary>
    public class DataPageSellRareConfirm
    {
        public Action yesCallback;
        public Action noCallback;
        public List<CharaMaterialData> charas;

        public string title;
        public string body;

        public DataPageSellRareConfirm() 
        {
            this.charas = new List<CharaMaterialData>();

            this.title = string.Empty;
            this.body = string.Empty;

            this.yesCallback = null;
            this.noCallback = null;
        }
    }


    /// <summary>
    /// Rare-unit sell warning page. It follows the same Open, Start, End cycle as PageSellConfirm
    /// but shows the dialog through pageMixRareConfirm and uses Unit_SellRareConfirm.
    /// </summary>
    [System.Serializable]
    public class PageSellRareConfirm : PageBase
    {
        public DataPageSellRareConfirm SellRareConfirm { get; set; }

        // コンストラクタ
        public PageSellRareConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        // 生成
        public override void Start()
        {
            // SellRareConfirm must have been set by Open before this page turns on.
            base.Start();

            // 売却警告ダイアログ開く
            this.mpb.cm.pageManager.pageMixRareConfirm.Open(this.SellRareConfirm.charas, this.SellRareConfirm.title, this.SellRareConfirm.body, (Action closeDialogYes) =>
            {
                // The dialog is closed before the callback runs, so a callback that opens the next
                // dialog, such as the normal sell confirmation, does not have it closed straight
                // away.
                closeDialogYes();

                this.SellRareConfirm.yesCallback();
            }, (Action closeDialogNo) =>
            {
                closeDialogNo();

                this.SellRareConfirm.noCallback();
            });
        }

        // 破棄
        public override void End()
        {
            base.End();

            cm.CloseDialog();
        }

        // 更新
        public override void Update()
        {
            base.Update();
       }

        // アニメーションを開くべきか
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Unit_SellRareConfirm == transitMode;
        }

        /// <summary>
        /// Stores the caller's list and both callbacks, then switches mode; Start opens the warning
        /// once the page becomes active.
        /// </summary>
        public void Open(List<CharaMaterialData> _charas, string _title, string _body, Action _yesCallback, Action _noCallback)
        {
            this.SellRareConfirm = new DataPageSellRareConfirm();
            this.SellRareConfirm.charas = _charas;

            this.SellRareConfirm.title = _title;
            this.SellRareConfirm.body = _body;

            this.SellRareConfirm.yesCallback = _yesCallback;
            this.SellRareConfirm.noCallback = _noCallback;

            this.mpb.sm.TransitTo(TransitMode.Unit_SellRareConfirm, false, false);
        }

        // OnChange
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            this.prevTween = false;
            if (this.tweens != null)
            {
                foreach (var tw in this.tweens)
                {
                    tw.isOn = this.isOn;
                }
            }
        }
    }

    /// <summary>
    /// Inspector bundle for one category tab (label, icon, collider and button script).
    /// SetListCategory tints the label and icon and sets the button type.
    /// </summary>
    [System.Serializable]
    public class CategoryButton
    {
        // ラベル
        public UITexture labelTexture;
        // アイコン
        public UISprite iconSprite;
        // コライダー
        public BoxCollider collider;
        // ボタン設定（スクリプト）
        public CommonButtonSetting buttonSetting;

        public CategoryButton()
        {
            this.labelTexture = null;
            this.iconSprite = null;
            this.collider = null;
            this.buttonSetting = null;
        }
    }

    /// <summary>
    /// View references for the unit list page, filled in the inspector. The constructor only nulls
    /// them out.
    /// </summary>
    [System.Serializable]
    public class DataPageTop
    {
        /// <summary>
        /// Set elsewhere to ask PageTop.Start to rebuild icons; SetUnitIcons clears it each time it
        /// runs, including on its early return.
        /// </summary>
        [HideInInspector]
        public bool forceInitIcons;

        // リストオブジェクト
        public InfiniteScrollUnitList list;

        // 図鑑枚数
        public UILabel albumNum;

        // 所持数ラベル
        public UILabel haveNameNum;
        // 図鑑枚数ラベル
        public UILabel albumNameNum;
        // 素材数ラベル
        public UILabel materialNameNum;

        // 所持数
        public UILabel haveNum;

        // ソートラベル
        public UILabel sortLabel;

        // ソート昇順ボタン
        public GameObject sortOrderUp;

        // ソート降順ボタン
        public GameObject sortOrderDown;

        // カテゴリボタン・オン
        public GameObject categoryButton;

        // カード一覧
        public CategoryButton charaButton;

        // 素材一覧ボタン
        public CategoryButton materialButton;

        // ユニット未所持時
        public GameObject messageBox;

        /// <summary>
        /// Resets every field to its default.
        /// </summary>
        public DataPageTop()
        {
            this.forceInitIcons = false;

            this.list = null;

            this.albumNum = null;
            this.haveNum = null;
            this.haveNameNum = null;
            this.albumNameNum = null;
            this.materialNameNum = null;

            this.sortLabel = null;
            this.sortOrderUp = null;
            this.sortOrderDown = null;

            this.categoryButton = null;
            this.charaButton = null;
            this.materialButton = null;

            this.messageBox = null;
        }
    }

    /// <summary>
    /// Main unit list page. On in most unit modes, it builds the scrolling list from the user's
    /// characters, materials or album, restores that mode's saved sort, adjusts the clip area for
    /// counter panels and updates the count labels.
    /// </summary>
    [System.Serializable]
    public class PageTop : PageBase
    {
        /// <summary>
        /// Clip region read the first time ShiftScrollClippingArea runs. Later shifts are measured
        /// from this value, so repeated calls do not accumulate.
        /// </summary>
        private Vector4? baseClipSize = null;

        /// <summary>
        /// Mode used by the previous SetUnitIcons call; comparing against it decides whether to
        /// reset the scroll position. It starts as the enum's default value.
        /// </summary>
        TransitMode currentTransitMode;

        /// <summary>
        /// Reads through to the manager's shared data so this page never holds a stale copy.
        /// </summary>
        private DataPageTop dataPageTop
        {
            get
            {
                return upm.dataPageTop;
            }
        }

        // コンストラクタ
        public PageTop(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        // 生成
        public override void Start()
        {
            // Icons are built here only when forceInitIcons was set. In other cases Update builds
            // them when the page turns on.
            base.Start();

            //強制的にiconを構築させる
            if (this.dataPageTop.forceInitIcons)
            {
                SetUnitIcons(true);
            }
        }

        // 破棄
        public override void End()
        {
            // Turns off the footer colliders that are not under the UI camera.
            base.End();

            cm.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(false);

            // The scroll bar is hidden only once the tweens have changed and are no longer on, so
            // a page that is still animating keeps its bar.
            if ((this.isTweensOnChanged) && (isTweensOn() == false))
            {
                dataPageTop.list.SetActiveScrollBar(false);
            }
        }

        // 更新
        public override void Update()
        {
            // isOnChanged together with isOn marks the frame the page became visible; this runs
            // once per activation, not every frame.
            base.Update();

            // Rebuilds the list with category init, then asks the common manager to show its
            // next-step popup for this scene.
            if ((this.isOnChanged) && (this.isOn == true)) // 何かの行動を取ったあと、
            {
                this.SetUnitIcons();

                //装備導線ポップアップ表示
                this.cm.CharaNextStepWindow(this.mpb);
            }
        }

        // アニメーションを開くべきか
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Modes in which the list page is visible. Unit_LocationNoSelectOne and
            // Unit_PvPNoSelectOne are absent here, although SetUnitIcons handles them.
            return TransitMode.Unit_Top == transitMode ||
                TransitMode.Unit_Material == transitMode ||
                TransitMode.Unit_Album_Top == transitMode ||
                TransitMode.Unit_SellAddMulti == transitMode ||
                TransitMode.Unit_SellRareConfirm == transitMode ||
                TransitMode.Unit_SellConfirm == transitMode ||
                TransitMode.Unit_MixSelect == transitMode ||
                TransitMode.Unit_MixAddMulti == transitMode ||
                TransitMode.Unit_EvolveSelect == transitMode ||
                TransitMode.Unit_ExceedLimitSelect == transitMode ||
                TransitMode.Unit_LocationSelectOne_Mission_Solo == transitMode ||
                TransitMode.Unit_LocationSelectOne_Mission_Host == transitMode ||
                TransitMode.Unit_LocationSelectOne_Mission_Guest == transitMode ||
                TransitMode.Unit_LocationSelectOne_Mission_Guest_mode == transitMode ||
                TransitMode.Unit_LocationSelectOne == transitMode ||
                TransitMode.Unit_LocationAddMulti == transitMode ||
                TransitMode.Unit_LocationAddMulti_Mission_Solo == transitMode ||
                TransitMode.Unit_LocationAddMulti_Mission_Host == transitMode ||
                TransitMode.Unit_LocationAddMulti_Mission_Guest == transitMode ||
                TransitMode.Unit_LocationAddMulti_Mission_Guest_mode == transitMode ||
                TransitMode.Unit_PvPSelectOne == transitMode ||
                TransitMode.Unit_PvPAddMulti == transitMode ||
                TransitMode.Unit_TowerSelectOne == transitMode ||
                TransitMode.Unit_TowerAddMulti == transitMode ||
                TransitMode.Unit_TowerConfirmSelectOne == transitMode ||
                TransitMode.Unit_TowerConfirmAddMulti == transitMode ||
                TransitMode.Unit_LeagueSelectOne == transitMode ||
                TransitMode.Unit_LeagueAddMulti == transitMode ||
                TransitMode.Unit_LeagueConfirmSelectOne == transitMode ||
                TransitMode.Unit_LeagueConfirmAddMulti == transitMode ||
                TransitMode.Unit_HelperSelect == transitMode ||
                TransitMode.Unit_HelperSelect_Location == transitMode
                ;
        }

        // OnChange
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            this.prevTween = false;
            if (this.tweens != null)
            {
                foreach (var tw in this.tweens)
                {
                    tw.isOn = this.isOn;
                }
            }
        }

        /// <summary>
        /// Rebuilds the unit list for the mode in ed.transitParam.to. It picks the category,
        /// gathers the matching data, shifts the clip area, restores the mode's sort state, fills
        /// the list, updates the count labels, validates the sort type and finally resets or
        /// restores the scroll position. isCategoryInit false keeps the category a tab button has
        /// just chosen.
        /// </summary>
        public void SetUnitIcons(bool isCategoryInit = true)
        {
            UserInfo userInfo = mpb.ed.userInfo;
            Dictionary<string, CharaData> userUnits = mpb.ed.userCharas;
            Dictionary<string, CharaMaterialData> userMaterialUnits = mpb.ed.userMaterialCharas;

            List<CharaData> userUnitList = null;
            List<CharaMaterialData> userMaterialList = null;

            // Cleared first, so a forced rebuild is used up even when the method returns early
            // below.
            dataPageTop.forceInitIcons = false;

            // The mode is taken from the stored transit target, not from the manager's current
            // mode, because this can run before the transition finishes.
            TransitMode transitMode = (TransitMode)mpb.ed.transitParam.to;

            // In the sell confirmation modes the list behind the dialog is left as it is, so the
            // current selection and scroll position survive.
            if (transitMode == TransitMode.Unit_SellConfirm || transitMode == TransitMode.Unit_SellRareConfirm)
            {
                return;
            }

            // 一覧タイプ初期化
            if (isCategoryInit)
            {
                UnitListCategoryInit(transitMode);
            }

            // カテゴリ
            ExternalData.UnitListCategory listCategory = mpb.ed.unitListCategory;

            // Only one of the two lists is built. The other stays null, and SetScrollList chooses
            // by the same category.
            switch (listCategory)
            {
                // The character list keeps only units whose Normal-mode data says CanBattle; units
                // without data are left out. A null dictionary ends the method with no list
                // change.
                case ExternalData.UnitListCategory.Chara:
                    userUnitList = new List<CharaData>();

                    if (null == userUnits)
                    {
                        return;
                    }
                    foreach (var userUnit in userUnits.Values)
                    {
                        var unit = mpb.ed.GetUnit(userUnit.chara_id, GameConfig.BattleMode.Normal);
                        if (unit != null && unit.CanBattle == true)
                        {
                            userUnitList.Add(userUnit);
                        }
                    }
                    dataPageTop.messageBox.SetActive(false);
                    break;
                // The material list comes from the materials dictionary. When that is null, one is
                // built from owned characters that cannot battle, grouped by unit id with a count:
                // two owned copies of unit 105 become one entry with num 2.
                case ExternalData.UnitListCategory.Material:
                    userMaterialList = new List<CharaMaterialData>();

                    // The rebuilt dictionary is local and is not written back to ed.
                    if (null == userMaterialUnits)
                    {
                        userMaterialUnits = new Dictionary<string, CharaMaterialData>();
                        foreach (var userUnit in userUnits.Values)
                        {
                            var unit = mpb.ed.GetUnit(userUnit.chara_id, GameConfig.BattleMode.Normal);
                            if (unit != null && unit.CanBattle == false)
                            {
                                // The unit id as a string is the key, matching how each entry is
                                // looked up to increase num.
                                if (!userMaterialUnits.ContainsKey(unit.id.ToString()))
                                {
                                    CharaMaterialData material = new CharaMaterialData();
                                    material.chara_id = unit.id;
                                    material.num = 1;
                                    userMaterialUnits.Add(unit.id.ToString(), material);
                                }
                                else
                                {
                                    userMaterialUnits[unit.id.ToString()].num++;
                                }
                            }
                        }
                    }
                    if (null == userMaterialUnits)
                    {
                        return;
                    }
                    // Entries with num of zero or less are dropped, so only materials actually
                    // held are listed.
                    foreach (var userMaterial in userMaterialUnits.Values)
                    {
                        if (userMaterial.num > 0)
                        {
                            userMaterialList.Add(userMaterial);
                        }
                    }
                    // The "no units" message shows only for an empty material list; character and
                    // other categories always hide it.
                    dataPageTop.messageBox.SetActive(userMaterialList.Count == 0);
                    break;
                // For the album (category Non) both lists stay null and the album dictionary is
                // used later instead.
                default:
                    dataPageTop.messageBox.SetActive(false);
                    break;
            }

            // Shrinks the list's clip area to make room for each mode's counter panel: 140 for
            // formation and tower multi-select, 100 for mix, sell, PvP and league multi-select,
            // and 0 (full size) for everything else.
            switch (transitMode)
            {
                // 編成で選択中で、３体以上表示させる場合
                case TransitMode.Unit_LocationAddMulti:
                case TransitMode.Unit_LocationAddMulti_Mission_Solo:
                case TransitMode.Unit_LocationAddMulti_Mission_Host:
                case TransitMode.Unit_LocationAddMulti_Mission_Guest:
                case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
                case TransitMode.Unit_TowerAddMulti:
                    ShiftScrollClippingArea(140);
                    break;
                // 合成・売却で選択中
                case TransitMode.Unit_MixAddMulti:
                case TransitMode.Unit_SellAddMulti:
                // PvPで選択中
                case TransitMode.Unit_PvPAddMulti:
                // リーグで選択中
                case TransitMode.Unit_LeagueAddMulti:
                    ShiftScrollClippingArea(100);
                    break;
                default:
                    ShiftScrollClippingArea(0);
                    break;
            }

            // Each mode first restores the sort state saved under its own mode value, then fills
            // the list. Unknown modes fall to the default and share Unit_Top's saved sort.
            switch (transitMode)
            {
                // 編成
                case TransitMode.Unit_LocationNoSelectOne:
                case TransitMode.Unit_LocationAddMulti:
                // 演出発生ミッション
                case TransitMode.Unit_LocationAddMulti_Mission_Solo:
                case TransitMode.Unit_LocationAddMulti_Mission_Host:
                case TransitMode.Unit_LocationAddMulti_Mission_Guest:
                case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
                // タワー編成中
                case TransitMode.Unit_TowerAddMulti:
                    // ソート情報復帰
                    mpb.ed.LoadPrevSortState((uint)transitMode, ExternalData.FriendListType.List);
                    // リストセット
                    SetScrollList(userUnitList, userMaterialList);
                    break;
                // 編成で１体だけ選択中
                // 演出発生ミッション
                case TransitMode.Unit_LocationSelectOne:
                case TransitMode.Unit_LocationSelectOne_Mission_Solo:
                case TransitMode.Unit_LocationSelectOne_Mission_Host:
                case TransitMode.Unit_LocationSelectOne_Mission_Guest:
                case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
                // 合成で素材を選択中
                case TransitMode.Unit_MixSelect:
                case TransitMode.Unit_MixAddMulti:
                // 進化で選択中
                case TransitMode.Unit_EvolveSelect:
                // 限界突破で選択中
                case TransitMode.Unit_ExceedLimitSelect:
                // PvPで選択中
                case TransitMode.Unit_PvPNoSelectOne:
                case TransitMode.Unit_PvPAddMulti:
                case TransitMode.Unit_PvPSelectOne:
                // タワー編成１体
                case TransitMode.Unit_TowerSelectOne:
                // リーグで選択中
                case TransitMode.Unit_LeagueAddMulti:
                case TransitMode.Unit_LeagueSelectOne:
                case TransitMode.Unit_HelperSelect:
                case TransitMode.Unit_HelperSelect_Location:
                    // ソート情報復帰
                    mpb.ed.LoadPrevSortState((uint)transitMode, ExternalData.FriendListType.List);
                    // リストセット
                    SetScrollList(userUnitList, userMaterialList);
                    break;
                // 売却
                case TransitMode.Unit_SellAddMulti:
                    //遷移時に場合場合は選択を解除
                    for (int ii = mpb.ed.selectCharaNoList.Count - 1; ii > -1; --ii)
                    {
                        ulong selectCharaNo = mpb.ed.selectCharaNoList[ii];
                        // Zero entries mark empty slots in the selection list and are skipped.
                        if (selectCharaNo == 0)
                        {
                            continue;
                        }
                        // Walking backwards lets RemoveSelectChara drop entries without skipping
                        // the next one. Favourited units (favorite_flag not 0) are removed from
                        // the selection on entry to sell mode.
                        CharaData selectData = mpb.ed.GetPlayerCharaData(selectCharaNo);
                        if (selectData.favorite_flag != 0)
                        {
                            mpb.ed.RemoveSelectChara(selectData);
                        }
                    }
                    // ソート情報復帰
                    mpb.ed.LoadPrevSortState((uint)transitMode, ExternalData.FriendListType.List);
                    // リストセット
                    SetScrollList(userUnitList, userMaterialList);
                    break;
                // 図鑑
                case TransitMode.Unit_Album_Top:
                    // ソート情報復帰
                    mpb.ed.LoadPrevSortState((uint)transitMode, ExternalData.FriendListType.List);
                    // リストセット
                    SetScrollList(mpb.ed.albumUnits);
                    // The album lists every unit from albumUnits rather than owned ones, and
                    // clears any stored long-press detail.
                    mpb.ed.ClearLongPressCharaDataDetail();
                    break;
                // Top, material and any unlisted modes use Unit_Top's sort key, so they share one
                // saved sort.
                default:
                    // ソート情報復帰
                    mpb.ed.LoadPrevSortState((uint)TransitMode.Unit_Top, ExternalData.FriendListType.List);
                    // リストセット
                    SetScrollList(userUnitList, userMaterialList);
                    mpb.ed.ClearLongPressCharaDataDetail();
                    break;
            }

            // The album shows "collected/total", for example 37/120 from getPlayerAlbumCount and
            // the album size, and hides the owned-count labels.
            if (mpb.ed.transitParam.to == (uint)TransitMode.Unit_Album_Top)
            {
                // 図鑑枚数
                dataPageTop.haveNum.gameObject.SetActive(false);
                dataPageTop.haveNameNum.gameObject.SetActive(false);
                dataPageTop.materialNameNum.gameObject.SetActive(false);
                dataPageTop.albumNameNum.gameObject.SetActive(true);
                dataPageTop.albumNum.gameObject.SetActive(true);
                dataPageTop.albumNum.text = mpb.ed.getPlayerAlbumCount + "/" + mpb.ed.albumUnits.Count;
            }
            else
            {
                // 所持数
                dataPageTop.haveNum.gameObject.SetActive(true);
                // Outside the album, the name label matches whichever tab button is active.
                dataPageTop.haveNameNum.gameObject.SetActive(mpb.ed.isCharaButton);
                dataPageTop.materialNameNum.gameObject.SetActive(mpb.ed.isMaterialButton);
                dataPageTop.albumNameNum.gameObject.SetActive(false);
                dataPageTop.albumNum.gameObject.SetActive(false);
                // 現在の所持数と最大値
                int unitNum, batteryNum;
                // Character tab: owned characters against the player's list capacity.
                if (mpb.ed.isCharaButton)
                {
                    unitNum = mpb.ed.userInfo.playerData.u_chara.Count;
                    batteryNum = (int)mpb.ed.userInfo.playerData.u_status.chara_list_max;
                }
                else
                {
                    // Otherwise the count is the held materials against the number of album units
                    // that cannot battle. userMaterialList is only built in the Material category,
                    // so this branch expects that category.
                    unitNum = userMaterialList.Count;
                    batteryNum = 0;
                    foreach (var item in mpb.ed.albumUnits.Values)
                    {
                        if (item != null && item.CanBattle == false)
                        {
                            batteryNum++;
                        }
                    }
                }
                // The count turns red when it reaches or passes the maximum: 95/100 is white,
                // 100/100 red. The colour codes are label markup, closed by "[-]".
                string color = unitNum < batteryNum ? "[ffffff]" : "[ff0000]";
                dataPageTop.haveNum.text = string.Format("{0}{1}[-]/{2}", color, unitNum, batteryNum);
            }

            // ソート情報復帰
            // マジックナンバー扱いだが問題は無い
            if (!Enum.IsDefined(typeof(InfiniteScrollItemBase.SortType), mpb.ed.sortFilterState.data.sortType) || mpb.ed.sortFilterState.data.sortType == -1)
            {
                // A sort type that is -1 or not a SortType value is reset to 0 and the list is
                // re-sorted, so the label lookup below finds an entry.
                mpb.ed.sortFilterState.data.sortType = 0;
                dataPageTop.list.ListSort((InfiniteScrollItemBase.SortType)mpb.ed.sortFilterState.data.sortType, (InfiniteScrollItemBase.SortOrder)mpb.ed.sortFilterState.data.sortOrder);
            }
            // The label and arrow always reflect the stored state, including when it was not
            // changed above.
            dataPageTop.sortLabel.text = mpb.ed.GetLanguageData(ExternalData.sortTypeStrings[(InfiniteScrollItemBase.SortType)mpb.ed.sortFilterState.data.sortType].buttonString);
            SetSortOrder((InfiniteScrollItemBase.SortOrder)mpb.ed.sortFilterState.data.sortOrder);

            // 遷移モードが変わった場合
            var isChangeMode = currentTransitMode != transitMode;
            // Stored before the branch, so the next call compares against this mode.
            currentTransitMode = transitMode;
            // A new mode reached by forward navigation shows the bar and resets the scroll to the
            // start. A back navigation, or the same mode again, restores the list through
            // ResetSceneBack instead.
            if (mpb.sm.isSceneBack == false && isChangeMode != false)
            {
                // スクロールバーを表示させる
                dataPageTop.list.SetActiveScrollBar(true);
                dataPageTop.list.ResetScrollPosition();
            }
            else
            {
                dataPageTop.list.ResetSceneBack();
                // スクロールバーを表示させる
                dataPageTop.list.SetActiveScrollBar(true);
            }
        }

        /// <summary>
        /// Moves the list's clip region to leave room for a counter panel. The shift takes height
        /// off and moves the centre by half. With a base of (0, 0, 600, 800) and a shift of 140,
        /// the region becomes (0, 70, 600, 660) and the table height becomes 660; a shift of 0
        /// restores the base.
        /// </summary>
        private void ShiftScrollClippingArea(float shiftValue)
        {
            // The base region is read only once, so it must be taken while the panel is still at
            // its original size.
            if (baseClipSize == null)
            {
                baseClipSize = dataPageTop.list.scrollPanel.baseClipRegion;
            }

            Vector4 size = (Vector4)baseClipSize;

            //clippnigの大きさのセット
            if (dataPageTop.list.scrollPanel != null)
            {
                dataPageTop.list.scrollPanel.baseClipRegion = new Vector4(size.x, size.y + (shiftValue / 2f), size.z, size.w - shiftValue);
            }

            //UITableの大きさのセット
            if (dataPageTop.list.table != null)
            {
                dataPageTop.list.table.windowHeight = size.w - shiftValue;
            }
        }

        /// <summary>
        /// Sends the list that matches the current category to the generic overload. For any other
        /// category, such as Non, nothing is initialized here.
        /// </summary>
        private void SetScrollList(List<CharaData> userUnitList, List<CharaMaterialData> userMaterialList)
        {
            switch (mpb.ed.unitListCategory)
            {
                case ExternalData.UnitListCategory.Chara:
                    SetScrollList(userUnitList);
                    break;
                case ExternalData.UnitListCategory.Material:
                    SetScrollList(userMaterialList);
                    break;
            }
        }

        /// <summary>
        /// Accepts a character list, a material list or an album dictionary. The type is found with
        /// as-casts, so any other type, or a null, leaves the list unchanged.
        /// </summary>
        public void SetScrollList<T>(T _unitList)
        {
            // At most one cast succeeds for a given object; the branches below are checked in this
            // order.
            var setCharaList = _unitList as List<CharaData>;
            var setMaterialList = _unitList as List<CharaMaterialData>;
            var setAlbumList = _unitList as Dictionary<uint, Unit>;

            var sortType = (InfiniteScrollItemBase.SortType)mpb.ed.sortFilterState.data.sortType;
            var sortOrder = (InfiniteScrollItemBase.SortOrder)mpb.ed.sortFilterState.data.sortOrder;

            // Sort type, order and filter all come from the shared state restored just before by
            // LoadPrevSortState.
            UnitFilter filter = mpb.ed.sortFilterState.getFilter();

            if (setCharaList != null)
            {
                dataPageTop.list.Initialize(this.mpb, setCharaList.Count, setCharaList, sortType, sortOrder, filter);
            }
            else if (setMaterialList != null)
            {
                dataPageTop.list.Initialize(this.mpb, setMaterialList.Count, setMaterialList, sortType, sortOrder, filter);
            }
            else if (setAlbumList != null)
            {
                dataPageTop.list.Initialize(this.mpb, setAlbumList.Count, setAlbumList, sortType, sortOrder, filter);
            }
        }

        /// <summary>
        /// Shows exactly one of the two arrows; any other order value leaves both as they are.
        /// </summary>
        public void SetSortOrder(InfiniteScrollItemBase.SortOrder _sortOrder)
        {
            switch (_sortOrder)
            {
                case InfiniteScrollItemBase.SortOrder.up:
                    dataPageTop.sortOrderUp.SetActive(true);
                    dataPageTop.sortOrderDown.SetActive(false);
                    break;
                case InfiniteScrollItemBase.SortOrder.down:
                    dataPageTop.sortOrderUp.SetActive(false);
                    dataPageTop.sortOrderDown.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// ユニット画面を開いたさいの表示タイプを切り替える
        /// </summary>
        /// <param name="transitMode"></param>
        public void UnitListCategoryInit(TransitMode transitMode)
        {   
            // チュートリアルの場合は、カテゴリを優先する
            if (mpb.ed.isNowTutorialPlay)
            {
                // During the tutorial, mix always opens on materials and evolve on characters,
                // whatever category was stored, and the tab buttons keep their default enabled
                // state.
                if (transitMode == TransitMode.Unit_MixAddMulti)
                {
                    this.SetListCategory(ExternalData.UnitListCategory.Material);
                    return;
                }
                else if (transitMode == TransitMode.Unit_EvolveSelect)
                {
                    this.SetListCategory(ExternalData.UnitListCategory.Chara);
                    return;
                }
            }

            // Modes not listed here leave the category and tab buttons unchanged.
            switch (transitMode)
            {
                // 編成
                case TransitMode.Unit_LocationSelectOne:
                case TransitMode.Unit_LocationSelectOne_Mission_Solo:
                case TransitMode.Unit_LocationSelectOne_Mission_Host:
                case TransitMode.Unit_LocationSelectOne_Mission_Guest:
                case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
                case TransitMode.Unit_LocationAddMulti:
                case TransitMode.Unit_LocationAddMulti_Mission_Solo:
                case TransitMode.Unit_LocationAddMulti_Mission_Host:
                case TransitMode.Unit_LocationAddMulti_Mission_Guest:
                case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
                // 合成
                case TransitMode.Unit_MixSelect:
                // 限界突破
                case TransitMode.Unit_ExceedLimitSelect:
                // PvP
                case TransitMode.Unit_PvPSelectOne:
                case TransitMode.Unit_PvPAddMulti:
                // タワー
                case TransitMode.Unit_TowerSelectOne:
                case TransitMode.Unit_TowerAddMulti:
                case TransitMode.Unit_TowerConfirmSelectOne:
                case TransitMode.Unit_TowerConfirmAddMulti:
                // リーグ
                case TransitMode.Unit_LeagueSelectOne:
                case TransitMode.Unit_LeagueAddMulti:
                //救助
                case TransitMode.Unit_HelperSelect:
                case TransitMode.Unit_HelperSelect_Location:
                    // Picking a unit for a team, mix base, limit break, PvP, tower, league or
                    // helper slot shows characters, with the material tab disabled.
                    this.SetListCategory(ExternalData.UnitListCategory.Chara, true, true, false);
                    break;
                case TransitMode.Unit_Top:
                    // The plain top and material screens enable both tabs and pick their own
                    // category.
                    this.SetListCategory(ExternalData.UnitListCategory.Chara, true, true, true);
                    break;
                case TransitMode.Unit_Material:
                    this.SetListCategory(ExternalData.UnitListCategory.Material, true, true, true);
                    break;
                // 合成（素材）
                case TransitMode.Unit_MixAddMulti:
                // 進化
                case TransitMode.Unit_EvolveSelect:
                // 売却選択中
                case TransitMode.Unit_SellAddMulti:
                case TransitMode.Unit_SellRareConfirm:
                case TransitMode.Unit_SellConfirm:
                    // These modes keep the category the user had, falling back to characters when
                    // the stored category is the enum's zero value.
                    if (mpb.ed.unitListCategory == 0)
                    {
                        this.SetListCategory(ExternalData.UnitListCategory.Chara, true, true, true);
                    }
                    else
                    {
                        this.SetListCategory(mpb.ed.unitListCategory, true, true, true);
                    }
                    break;
                // 図鑑
                case TransitMode.Unit_Album_Top:
                    // The album has no category: the tab bar is hidden and both tabs are greyed as
                    // not selected.
                    this.SetListCategory(ExternalData.UnitListCategory.Non, false, true, true);
                    break;
            }
        }

        /// <summary>
        /// Stores the category in ed, where SetUnitIcons and SetScrollList read it, then shows or
        /// hides the tab bar and styles each tab. The selected tab is panelOn, and a disabled tab
        /// is passed as disabled and tinted grey.
        /// </summary>
        private void SetListCategory(ExternalData.UnitListCategory category, bool isCategoryEnable = true, bool isCharacterEnable = true, bool isMaterialEnabel = true)
        {
            mpb.ed.unitListCategory = category;

            // 表示と無効化を切り替える
            dataPageTop.categoryButton.SetActive(isCategoryEnable);
                        
            CommonButtonSetting.ButtonType charaStatus = category == ExternalData.UnitListCategory.Chara ? 
                                                    CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff;
            // The second argument is ed.isCharaButton, and the third is true when the tab is
            // disabled.
            dataPageTop.charaButton.buttonSetting.SetButtonType(charaStatus, mpb.ed.isCharaButton, (!isCharacterEnable));
            dataPageTop.charaButton.iconSprite.color = isCharacterEnable ? UnityEngine.Color.white : UnityEngine.Color.gray;
            dataPageTop.charaButton.labelTexture.color = isCharacterEnable ? UnityEngine.Color.white : UnityEngine.Color.gray;

            CommonButtonSetting.ButtonType materialStatus = category == ExternalData.UnitListCategory.Material ?
                                        CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff;
            dataPageTop.materialButton.buttonSetting.SetButtonType(materialStatus, mpb.ed.isMaterialButton, (!isMaterialEnabel));
            dataPageTop.materialButton.iconSprite.color = isMaterialEnabel ? UnityEngine.Color.white : UnityEngine.Color.gray;
            dataPageTop.materialButton.labelTexture.color = isMaterialEnabel ? UnityEngine.Color.white : UnityEngine.Color.gray;
        }

        public void SetCharaButton()
        {
            this.SetListCategory(ExternalData.UnitListCategory.Chara);
        }

        public void SetMaterialButton()
        {
            this.SetListCategory(ExternalData.UnitListCategory.Material);
        }
    }

    /// <summary>
    /// Inspector holder for the formation multi-select counter script.
    /// </summary>
    [System.Serializable]
    public class DataPageUnitAddMulti
    {
        // スクリプト
        public UnitAddMulti unitAddMulti = null;

        public DataPageUnitAddMulti()
        {
            this.unitAddMulti = null;
        }
    }

    /// <summary>
    /// Counter page for formation multi-select, including the mission variants. It only refreshes
    /// the counter when it starts.
    /// </summary>
    [System.Serializable]
    public class PageUnitAddMulti : PageBase
    {
        private DataPageUnitAddMulti pageUnitAddMulti
        {
            get
            {
                return upm.dataPageUnitAddMulti;
            }
        }
        private DataPageTop dataPageTop
        {
            get
            {
                return upm.dataPageTop;
            }
        }

        // コンストラクタ
        public PageUnitAddMulti(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        // 生成
        public override void Start()
        {
            base.Start();
            pageUnitAddMulti.unitAddMulti.SetState(); // 最大数のセットと表示
        }

        // 破棄
        public override void End()
        {
            base.End();
        }

        // 更新
        public override void Update()
        {
            base.Update();
        }

        // アニメーションを開くべきか
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Covers the same five LocationAddMulti modes that get the 140 clip shift in PageTop.
            return TransitMode.Unit_LocationAddMulti == transitMode ||
                TransitMode.Unit_LocationAddMulti_Mission_Solo == transitMode ||
                TransitMode.Unit_LocationAddMulti_Mission_Host == transitMode ||
                TransitMode.Unit_LocationAddMulti_Mission_Guest_mode == transitMode ||
                TransitMode.Unit_LocationAddMulti_Mission_Guest == transitMode;
        }
    }

    /// <summary>
    /// Inspector holder for the league multi-select counter script.
    /// </summary>
    [System.Serializable]
    public class DataPageUnitLeagueAddMulti
    {
        // スクリプト
        public UnitLeagueAddMulti unitLeagueAddMulti = null;

        public DataPageUnitLeagueAddMulti()
        {
            this.unitLeagueAddMulti = null;
        }
    }

    /// <summary>
    /// League multi-select counter page; it stays on in the league confirm mode as well.
    /// </summary>
    [System.Serializable]
    public class PageUnitLeagueAddMulti : PageBase
    {
        private DataPageUnitLeagueAddMulti pageUnitLeagueAddMulti
        {
            get
            {
                return upm.dataPageUnitLeagueAddMulti;
            }
        }

        private DataPageTop dataPageTop
        {
            get
            {
                return upm.dataPageTop;
            }
        }

        // コンストラクタ
        public PageUnitLeagueAddMulti(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        // 生成
        public override void Start()
        {
            base.Start();
            pageUnitLeagueAddMulti.unitLeagueAddMulti.SetState(); // 最大数のセットと表示
        }

        // 破棄
        public override void End()
        {
            base.End();
        }

        // 更新
        public override void Update()
        {
            base.Update();
        }

        // アニメーションを開くべきか
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // On in the confirm mode too, so the counter stays visible behind the confirmation.
            return TransitMode.Unit_LeagueAddMulti == transitMode ||
                TransitMode.Unit_LeagueConfirmAddMulti == transitMode;
        }
    }

    /// <summary>
    /// Inspector holder for the mix multi-select counter script.
    /// </summary>
    [System.Serializable]
    public class DataPageUnitMixAddMulti
    {
        // スクリプト
        public UnitMixMulti unitMixMulti = null;

        public DataPageUnitMixAddMulti()
        {
            this.unitMixMulti = null;
        }
    }

    /// <summary>
    /// Counter page for mix multi-select.
    /// </summary>
    [System.Serializable]
    public class PageUnitMixAddMulti : PageBase
    {
        private DataPageUnitMixAddMulti pageUnitMixAddMulti
        {
            get
            {
                return upm.dataPageUnitMixAddMulti;
            }
        }
        private DataPageTop dataPageTop
        {
            get
            {
                return upm.dataPageTop;
            }
        }

        // コンストラクタ
        public PageUnitMixAddMulti(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        // 生成
        public override void Start()
        {
            base.Start();

            // Refreshes the manager's unit list for SceneUnit before the counter is set, so the
            // counter works on current data.
            mpb.um.RefreshUnitList(SceneList.SceneUnit); // 合成元、素材を消去できるのは合成の場合のみ
            pageUnitMixAddMulti.unitMixMulti.SetState(); // 最大数のセットと表示
        }

        // 破棄
        public override void End()
        {}

        // 更新
        public override void Update()
        {
            base.Update();
        }

        // アニメーションを開くべきか
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Unit_MixAddMulti == transitMode;
        }
    }

    /// <summary>
    /// Inspector holder for the PvP multi-select counter script.
    /// </summary>
    [System.Serializable]
    public class DataPageUnitPvPAddMulti
    {
        // スクリプト
        public UnitPvPAddMulti unitPvPAddMulti = null;

        public DataPageUnitPvPAddMulti()
        {
            this.unitPvPAddMulti = null;
        }
    }

    /// <summary>
    /// Counter page for PvP multi-select; it is on only in Unit_PvPAddMulti.
    /// </summary>
    [System.Serializable]
    public class PageUnitPvPAddMulti : PageBase
    {
        private DataPageUnitPvPAddMulti pageUnitPvPAddMulti
        {
            get
            {
                return upm.dataPageUnitPvPAddMulti;
            }
        }
        private DataPageTop dataPageTop
        {
            get
            {
                return upm.dataPageTop;
            }
        }

        // コンストラクタ
        public PageUnitPvPAddMulti(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        // 生成
        public override void Start()
        {
            base.Start();
            pageUnitPvPAddMulti.unitPvPAddMulti.SetState(); // 最大数のセットと表示
        }

        // 破棄
        public override void End()
        {
            base.End();
        }

        // 更新
        public override void Update()
        {
            base.Update();
        }

        // アニメーションを開くべきか
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Unit_PvPAddMulti == transitMode;
        }
    }

    /// <summary>
    /// Inspector holder for the sell multi-select counter script.
    /// </summary>
    [System.Serializable]
    public class DataPageUnitSellAddMulti
    {
        // スクリプト
        public UnitSellMulti unitSellMulti = null;

        public DataPageUnitSellAddMulti()
        {
            this.unitSellMulti = null;
        }
    }

    /// <summary>
    /// Sell multi-select counter page.
    /// </summary>
    [System.Serializable]
    public class PageUnitSellAddMulti : PageBase
    {
        private DataPageUnitSellAddMulti pageUnitSellAddMulti
        {
            get
            {
                return upm.dataPageUnitSellAddMulti;
            }
        }
        private DataPageTop dataPageTop
        {
            get
            {
                return upm.dataPageTop;
            }
        }

        // コンストラクタ
        public PageUnitSellAddMulti(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        // 生成
        public override void Start()
        {
            base.Start();
            pageUnitSellAddMulti.unitSellMulti.SetState(); // 最大数のセットと表示
        }

        // 破棄
        public override void End()
        {
            base.End();
        }

        // 更新
        public override void Update()
        {
            base.Update();
        }

        // アニメーションを開くべきか
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Stays on through both sell confirmations, so the counter remains while the dialogs
            // are shown.
            return TransitMode.Unit_SellAddMulti == transitMode ||
                TransitMode.Unit_SellRareConfirm == transitMode ||
                TransitMode.Unit_SellConfirm == transitMode;
        }
    }

    /// <summary>
    /// Inspector holder for the tower multi-select counter script.
    /// </summary>
    [System.Serializable]
    public class DataPageUnitTowerAddMulti
    {
        // スクリプト
        public UnitTowerAddMulti unitTowerAddMulti = null;

        public DataPageUnitTowerAddMulti()
        {
            this.unitTowerAddMulti = null;
        }
    }

    /// <summary>
    /// Tower multi-select counter page; it stays on in the tower confirm mode as well.
    /// </summary>
    [System.Serializable]
    public class PageUnitTowerAddMulti : PageBase
    {
        private DataPageUnitTowerAddMulti pageUnitTowerAddMulti
        {
            get
            {
                return upm.dataPageUnitTowerAddMulti;
            }
        }
        private DataPageTop dataPageTop
        {
            get
            {
                return upm.dataPageTop;
            }
        }

        // コンストラクタ
        public PageUnitTowerAddMulti(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        // 生成
        public override void Start()
        {
            base.Start();
            pageUnitTowerAddMulti.unitTowerAddMulti.SetState(); // 最大数のセットと表示
        }

        // 破棄
        public override void End()
        {
            base.End();
        }

        // 更新
        public override void Update()
        {
            base.Update();
        }

        // アニメーションを開くべきか
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Unit_TowerAddMulti == transitMode ||
                TransitMode.Unit_TowerConfirmAddMulti == transitMode;
        }
    }

    /// <summary>
    /// Asks before moving a unit that is already in another tower team. OpenSelectOne or
    /// OpenAddMulti stores the icon and slot, records which mode to return to, and switches mode.
    /// Update then opens the dialog when the page turns on, and the answer either applies the
    /// change or returns to the picker.
    /// </summary>
    [System.Serializable]
    public class PageUnitTowerConfirm : PageBase
    {
        /// <summary>
        /// Set by the Open methods. Update reads it, so one of them must run before this page turns
        /// on.
        /// </summary>
        UnitIconBase unitIconBase;
        int locationId;
        CanceledReturn canceledReturn;
        /// <summary>
        /// Records which picker opened the dialog, and so where each answer leads: SelectOne is 0
        /// and AddMulti is 1.
        /// </summary>
        enum CanceledReturn
        {
            SelectOne = 0,
            AddMulti
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PageUnitTowerConfirm(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public override void End()
        {
            base.End();

            // Leaving either confirm mode closes the common dialog if it is still open.
            cm.CloseDialog();
        }
        
        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();

            // Runs once, on the frame the page turns on. The team number that already holds the
            // unit is passed to the dialog as its text argument.
            if (this.isOnChanged && this.isOn)
            {
                // 編成に入れているレベリング塔の名前
                int teamNo = mpb.ed.GetTowerTeamContainsCharacter(unitIconBase.charaNo);

                // The first handler is the confirm answer, the second the cancel answer. Both
                // close the dialog before acting.
                cm.OpenCommonDialog(CommonManager.CommonDialogType.TowerChangeCharacterConfirm, (closeDialog) =>
                {
                    closeDialog();

                    // Confirm in single-select replaces the unit in the slot and loads the tower
                    // scene at the team top. Confirm in multi-select places the unit through the
                    // ref overload, which can change locationId, and returns to multi-select.
                    switch (canceledReturn)
                    {
                        case CanceledReturn.SelectOne:
                            // キャラデータ差し替え
                            mpb.ed.SelectTowerTeamCharacterData(unitIconBase, locationId);
                            //編成画面へ（選択を引き継いで）
                            mpb.sm.LoadScene(SceneList.SceneTower, TransitMode.Tower_BrigadeTeamTop);
                            break;
                        case CanceledReturn.AddMulti:
                            // キャラデータ差し替え
                            mpb.ed.SelectTowerTeamCharacterData(unitIconBase, ref locationId);
                            mpb.sm.TransitTo(TransitMode.Unit_TowerAddMulti);
                            break;
                    }
                },
                (closeDialog) =>
                {
                    closeDialog();
                    // Cancel returns to whichever picker opened the dialog, without changing the
                    // team.
                    switch (canceledReturn)
                    {
                        case CanceledReturn.SelectOne:
                            mpb.sm.TransitTo(TransitMode.Unit_TowerSelectOne);
                            break;
                        case CanceledReturn.AddMulti:
                            mpb.sm.TransitTo(TransitMode.Unit_TowerAddMulti);
                            break;
                    }
                },
                    teamNo.ToString()
                    );
            }
        }
        
        /// <summary>
        /// アニメーションを開くべきか
        /// </summary>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // On for both confirm modes; the stored canceledReturn decides what happens after the
            // answer.
            return TransitMode.Unit_TowerConfirmSelectOne == transitMode ||
                TransitMode.Unit_TowerConfirmAddMulti == transitMode;
        }

        /// <summary>
        /// 開く
        /// </summary>
        /// <param name="unitIconBase">対象ユニット</param>
        /// <param name="locationId">編成位置</param>
        public void OpenSelectOne(UnitIconBase unitIconBase, int locationId)
        {
            // The icon and slot are kept until the dialog is answered. Each Open call overwrites
            // them.
            this.unitIconBase = unitIconBase;
            this.locationId = locationId;

            // The false argument is passed through to TransitTo; the mode change is what turns the
            // page on and opens the dialog in Update.
            this.canceledReturn = CanceledReturn.SelectOne;
            this.mpb.sm.TransitTo(TransitMode.Unit_TowerConfirmSelectOne, false);
        }

        /// <summary>
        /// Multi-select counterpart of OpenSelectOne: answers return to Unit_TowerAddMulti instead
        /// of loading the tower scene.
        /// </summary>
        public void OpenAddMulti(UnitIconBase unitIconBase, int locationId)
        {
            this.unitIconBase = unitIconBase;
            this.locationId = locationId;

            this.canceledReturn = CanceledReturn.AddMulti;
            this.mpb.sm.TransitTo(TransitMode.Unit_TowerConfirmAddMulti, false);
        }
    }
}
