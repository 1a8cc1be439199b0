/*
 * Runs the shop scene as a set of pages, each bound to a scene Transform and to one or more
 * TransitMode values through isOnTransitMode. Start waits for common initialisation, registers
 * every page, then fades the scene in and transits to the mode returned by CheckStartTransitMode;
 * OnEnable repeats that fade and transit when the object is enabled again later. Most pages do
 * their work in Update when isOnChanged and isOn are both true, opening a dialog whose callbacks
 * send a request through mpb.nm and then transit back to Shop_MenuTop, to a jewel-shortage page,
 * or to the boot scene on a Conflict status. The top page watches a gem-limited offer and, when it
 * expires or its count reaches zero, passes through PageShopMenuTopReload, which reads its next
 * mode from ed.reloadTransitNextPage.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Every nested page is built with this manager as mpb, and the pages that need the shared list
/// data reach dataPageShopMenu through spm.
/// </summary>
public class ShopPageManager : ManagerPageBase
{
    // ページ - ショップメニューデータ.
    [System.Serializable]
    public class DataPageShopMenu
    {
        // ショップメニューリスト.
        public InfiniteScrollShopMenuList list;
    }


    // ページ - ショップメニュートップ.
    [System.Serializable]
    public class PageShopMenuTop : PageBase
    {
        /// <summary>
        /// Latest expiry found in Start among gem-limited openings that still have a positive
        /// count; Update compares it with the current time to notice that the offer has ended.
        /// </summary>
        private System.DateTime gemLimitedExpire;
        /// <summary>
        /// Computed once in Start; it is passed to the list in Initialize and gates the per-frame
        /// expiry check in Update.
        /// </summary>
        private bool isExistLimitedShop;

        public PageShopMenuTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// Evaluated on every access, so it always returns whatever spm.dataPageShopMenu holds at
        /// that moment rather than a copy taken at construction.
        /// </summary>
        private DataPageShopMenu pageShopMenu { get { return this.spm.dataPageShopMenu; } }

        public override void Start()
        {
            base.Start();

            // ジェム限定ショップの表示可否を判定.
            gemLimitedExpire = TimeUtility.GetNow();
            // The search starts from the current time, so only an opening that expires later than
            // now can raise gemLimitedExpire; the count dictionary is fetched once here and reused
            // for every id in the loop.
            var limitedCountList = mpb.nm.GetNekobaaProductLimitedCount();
            foreach (uint openId in mpb.ed.getReleaseGemLimitedOpenList)
            {
                var expire = mpb.ed.getReleaseGemLimitedOpenData(openId).expire_date;
                // Keeps the latest future expiry among ids that have a positive count; e.g. with
                // now at 10:00, A expiring 12:00 with count 2, B at 15:00 with count 0 and C at
                // 11:00 with count 1, B is skipped for its zero count, C is not later than 12:00,
                // so the result is 12:00.
                if(gemLimitedExpire < expire && limitedCountList.ContainsKey((ushort)openId) && 0 < limitedCountList[(ushort)openId])
                {
                    gemLimitedExpire = expire;
                }
            }
            // Requires a positive count under key 0 and a second time reading earlier than the
            // expiry found above; if no id qualified, gemLimitedExpire still equals the first
            // GetNow reading taken at the start of this method.
            isExistLimitedShop = 0 < limitedCountList[(ushort)0] && TimeUtility.GetNow() < gemLimitedExpire;
        }

        public override void End()
        {
            // Hides the scroll bar when the page ends; the isOnChanged branch in Update shows it
            // again after the list is rebuilt.
            pageShopMenu.list.SetActiveScrollBar(false);
        }

        public override void Update()
        {
            base.Update();

            // Rebuilds the list from getShopMenuDataList together with the current
            // isExistLimitedShop, so a change to that flag reaches the list only through this
            // branch.
            if (isOnChanged && isOn == true)
            {
                // ショップメニューリストを更新.
                pageShopMenu.list.Initialize(mpb.ed.playerParamInfo.getShopMenuDataList, isExistLimitedShop);
                pageShopMenu.list.SetActiveScrollBar(true);
            }

            // ジェム限定ショップの活性想定判定とズレがないか確認.
            if(isPageIn && isTweenActive() == false && isExistLimitedShop)
            {
                // Runs on every frame while the page is in, no tween is active and the limited
                // entry is shown; reading the key 0 count again here lets a change made elsewhere
                // be picked up without restarting the page.
                var limitedCount = mpb.nm.GetNekobaaProductLimitedCount()[(ushort)0];
                // Either the latest expiry has passed or the key 0 count has reached zero; e.g. an
                // expiry of 12:00 checked at 12:01 triggers the reload even with stock left.
                // ShopMenuTopReload sends Shop_MenuTop through PageShopMenuTopReload, which resets
                // the list items before coming back here.
                if (gemLimitedExpire < TimeUtility.GetNow() || limitedCount == 0)
                {
                    spm.ShopMenuTopReload();
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Answers true for nine modes, the top itself plus the four recovery and extension
            // modes and their four jewel-shortage modes, and false for the rest, including the
            // age, purchase and reload modes.
            switch (transitMode)
            {
                case TransitMode.Shop_MenuTop:
                case TransitMode.Shop_StaminaRecovery:
                case TransitMode.Shop_UnitListExtend:
                case TransitMode.Shop_FriendListExtend:
                case TransitMode.Shop_RecoverArenaPoint:
                case TransitMode.Shop_StaminaRecoveryJewelError:
                case TransitMode.Shop_UnitListExtendJewelError:
                case TransitMode.Shop_FriendListExtendJewelError:
                case TransitMode.Shop_RecoverArenaPointJewelError:
                    return true;
                default:
                    break;
            }

            return false;
        }

        public void Open()
        {
            // Loads SceneShop with Shop_MenuTop rather than calling TransitTo, so it works through
            // a scene load where most Open methods in this class transit inside the scene; the two
            // false flags are passed through as given.
            mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop, false, false);
        }
    }

    public DataPageShopMenu dataPageShopMenu;

    /// <summary>
    /// Each Transform below is passed to its matching page constructor in Start; a field left
    /// unassigned reaches that page as null.
    /// </summary>
    public Transform rootPageShopMenuTop;		// TOP
    public Transform rootPageParentAgreePaymentConfirm;   // 支払い賛成確認（親権者ダイアログに表示する）
    public Transform rootPageCheckJewellPurchase;     // ＜追加＞ジュエル課金確認.
    public Transform rootPageJewellPurchase;          // ＜追加＞ジュエル課金.

    public Transform rootPageAgeConfirm;            // 年齢確認.
    public Transform rootPageAgeReconfirm;          // 年齢再確認.
    public Transform rootPageAgeError;              // 年齢エラー.
    public Transform rootPageAgeRegistryComplete;   // 年齢登録完了.

    public Transform	rootPageRecoverStamina;		        // スタミナ回復　<---->　常設ショップ（スタミナ回復）に移動
    public Transform rootPageUnitListExtend;            // キャラ所持拡張　<---->　常設ショップ（所持拡張：ユニット所持拡張）に移動
    public Transform rootPageFriendListExtend;          // フレンドリスト拡張　<---->　常設ショップ（所持拡張：フレンド所持拡張）に移動
    public Transform rootPageRecoverArenaPoint;		    // アリーナポイント回復　<---->　常設ショップ（アリーナ回復）に移動

    public Transform	rootPageRecoverStaminaJewelError;	// スタミナ回復 ジュエル不足（スタミナ回復が出来ない旨を表示）
    public Transform rootPageUnitListExtendJewelError;      // キャラ所持拡張 ジュエル不足（キャラ所持拡張が出来ない旨を表示）
    public Transform rootPageFriendListExtendJewelError;    // フレンドリスト拡張 ジュエル不足（フレンドリスト拡張が出来ない旨を表示）
    public Transform	rootPageRecoverArenaPointJewelError;	// アリーナポイント回復 ジュエル不足（アリーナポイント回復が出来ない旨を表示）

    // ショップメニューページの状態を初期化する.
    private PageShopMenuTopReload pageShopMenuTopReload;

    /// <summary>
    /// Yields one frame at a time until SceneManager.isInitializeCommon is true, so no page is
    /// constructed before common initialisation has finished.
    /// </summary>
    public IEnumerator Start()
    {
        while (SceneManager.isInitializeCommon == false) yield return null;

        // ページを追加.
        pages.AddPage(new PageShopMenuTop(this, this.rootPageShopMenuTop));     // ショップメニュートップ.
        pages.AddPage(new PageParentAgreePaymentConfirm(this, this.rootPageParentAgreePaymentConfirm));     // 支払い賛成確認（親権者ダイアログに表示する）.
        pages.AddPage(new PageCheckJewellPurchase(this, this.rootPageCheckJewellPurchase));    // ＜追加＞ジュエル課金確認.
        pages.AddPage(new PageJewellPurchase(this, this.rootPageJewellPurchase));   // ＜追加＞ジュエル課金.

        pages.AddPage(new PageAgeConfirm(this, this.rootPageAgeConfirm));   // 年齢確認.
        pages.AddPage(new PageAgeReconfirm(this, this.rootPageAgeReconfirm));   // 年齢再確認.
        pages.AddPage(new PageAgeError(this, this.rootPageAgeError));   // 年齢エラー.
        pages.AddPage(new PageAgeRegistryComplete(this, this.rootPageAgeRegistryComplete));   // 年齢登録完了.

        // These four paid-action pages and the four jewel-shortage pages after them use the eight
        // modes that PageShopMenuTop also claims besides Shop_MenuTop.
        pages.AddPage(new PageRecoverStamina(this, this.rootPageRecoverStamina));		    // スタミナ回復.
        pages.AddPage(new PageUnitListExtend(this, this.rootPageUnitListExtend));              // キャラ所持拡張.
        pages.AddPage(new PageFriendListExtend(this, this.rootPageFriendListExtend));           // フレンドリスト拡張.
        pages.AddPage(new PageRecoverArenaPoint(this, this.rootPageRecoverArenaPoint));      // アリーナポイント回復.

        pages.AddPage(new PageRecoverStaminaJewelError(this, this.rootPageRecoverStaminaJewelError)); // スタミナ回復 ジュエル不足.
        pages.AddPage(new PageUnitListExtendJewelError(this, this.rootPageUnitListExtendJewelError));       // キャラ所持拡張 ジュエル不足.
        pages.AddPage(new PageFriendListExtendJewelError(this, this.rootPageFriendListExtendJewelError));    // フレンドリスト拡張 ジュエル不足.
        pages.AddPage(new PageRecoverArenaPointJewelError(this, this.rootPageRecoverArenaPointJewelError)); // アリーナポイント回復 ジュエル不足.

        // ショップメニューページの状態を初期化する.
        pages.AddPage(this.pageShopMenuTopReload = new PageShopMenuTopReload(this, this.rootPageRecoverArenaPointJewelError));
        // Set before the fade so that a later OnEnable knows the pages already exist and only
        // repeats the fade and transit instead of registering pages again.
        this.isStartDone = true;

        // シーン初期化 ------

        this.cm.SceneFadeOut(() =>
        {
            // トップ画面へ.
            this.TransitPage(this.CheckStartTransitMode(TransitMode.Shop_MenuTop, this.ed.transitParam));

            // Set only inside the fade callback, after the first transit has been requested, which
            // opens the gate at the top of Update.
            this.isReady = true;
        });
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, when isStartDone is still false,
    /// so this branch only acts on later enables; it reads the current ed.transitParam, so a new
    /// start mode set before re-enabling is honoured.
    /// </summary>
    void OnEnable()
    {
        if (SceneManager.isInitializeCommon == true && this.isStartDone)
        {
            this.cm.SceneFadeOut(() =>
            {
                // トップ画面へ.
                this.TransitPage(this.CheckStartTransitMode(TransitMode.Shop_MenuTop, this.ed.transitParam));

                this.isReady = true;
            });
        }
    }

    public override void Awake()
    {
        // SetParam receives SceneShop here in Awake, which Unity runs before Start and so before
        // the Start coroutine begins waiting for initialisation.
        base.Awake();

        this.SetParam(SceneList.SceneShop);
    }

    protected override void Update()
    {
        // Until the fade callback sets isReady, base.Update is skipped entirely, so whatever
        // per-frame work it does waits until the first transit has been requested.
        if (this.isReady == false) return;

        base.Update();
    }

    // ショップメニューページをリロードしてTOPへ.
    public void ShopMenuTopReload()
    {
        // Always reloads toward Shop_MenuTop; pageShopMenuTopReload is assigned in Start, so this
        // needs Start to have registered the pages first.
        this.pageShopMenuTopReload.PageReload(TransitMode.Shop_MenuTop);
    }

    // ページ - 年齢確認.
    [System.Serializable]
    public class PageAgeConfirm : PageBase
    {
        public PageAgeConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // Runs only on the frame where isOnChanged and isOn are both true; this page
                // reaches ppm through PurchaseManager.instance, while the other age pages go
                // through pm.ppm.
                PurchaseManager.instance.ppm.OpenAgeConfirm();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Claims only Shop_AgeConfirm, so it is on for that single mode and off under every
            // other mode.
            if (TransitMode.Shop_AgeConfirm == transitMode)
            {
                return true;
            }

            return false;
        }

        public void Open()
        {
            // Transits inside the already loaded scene instead of loading SceneShop again.
            this.mpb.sm.TransitTo(TransitMode.Shop_AgeConfirm);
        }
    }

    // ページ - 年齢エラー.
    [System.Serializable]
    public class PageAgeError : PageBase
    {
        public PageAgeError(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // Opens the age error view through pm.ppm on the frame where the page turns on.
                pm.ppm.OpenAgeError();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (TransitMode.Shop_AgeError == transitMode)
            {
                return true;
            }

            return false;
        }

        public void Open()
        {
            // Transits through spm.sm, where most sibling pages use mpb.sm for the same call.
            this.spm.sm.TransitTo(TransitMode.Shop_AgeError);
        }
    }

    // ページ - 年齢再確認.
    [System.Serializable]
    public class PageAgeReconfirm : PageBase
    {
        public PageAgeReconfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // Opens the age reconfirmation through pm.ppm on the frame where the page turns
                // on.
                pm.ppm.OpenAgeReconfirm();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (TransitMode.Shop_AgeReconfirm == transitMode)
            {
                return true;
            }

            return false;
        }

        public void Open()
        {
            this.spm.sm.TransitTo(TransitMode.Shop_AgeReconfirm);
        }
    }

    // ページ - 年齢登録完了.
    public class PageAgeRegistryComplete : PageBase
    {
        public PageAgeRegistryComplete(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // Opens the registration-complete view through pm.ppm on the frame where the page
                // turns on.
                pm.ppm.OpenAgeRegistryComplete();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (TransitMode.Shop_AgeRegistryComplete == transitMode)
            {
                return true;
            }

            return false;
        }

        public void Open()
        {
            // The only age page whose Open loads SceneShop with its mode instead of calling
            // TransitTo inside the scene.
            this.mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_AgeRegistryComplete, false, false);
        }
    }

    // ページ - ジュエル課金確認.
    [System.Serializable]
    public class PageCheckJewellPurchase : PageBase
    {
        public PageCheckJewellPurchase(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (this.isOnChanged && this.isOn == true)
            {
                // Hands straight off to UIManager.instance.ToJewelPurchase; this page opens no
                // dialog of its own.
                UIManager.instance.ToJewelPurchase();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (transitMode == TransitMode.Shop_CheckJewellPurchase)
                return true;

            return false;
        }

        public void Open()
        {
            // Transits inside the scene to Shop_CheckJewellPurchase.
            this.mpb.sm.TransitTo(TransitMode.Shop_CheckJewellPurchase);
        }
    }   // PageCheckJewellPurchase - end.

    // ページ - フレンドリスト拡張.
    [System.Serializable]
    public class PageFriendListExtend : PageBase
    {
        public PageFriendListExtend(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // 条件付きで実行されない場合はTOPに遷移.
                if (0 < this.mpb.ed.getFriendListAddLimit == false)
                {
                    // Reached when (0 < getFriendListAddLimit) == false, because < binds tighter
                    // than ==; e.g. a limit of 0 gives false == false, which is true, so this
                    // dialog opens and its callback closes it and returns to the top.
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ShopFriendListLimit, (System.Action closeDialog) =>
                    {
                        closeDialog();
                        this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                    });

                    // Returning here keeps the confirm dialog below from also opening on the same
                    // frame.
                    return;
                }

                // The first callback performs the extension and the second cancels back to the
                // top; the trailing 1, 5, getFriendListMax and startUpData.friend_list_max_cap are
                // passed to the dialog as its body arguments, the same shape PageUnitListExtend
                // uses with the character-list values.
                cm.OpenCustumDialog(CommonManager.CommonDialogType.ShopFriendListConfirm, (System.Action closeDialog) =>
                {
                    // ジュエルが足りなかったらジュエル不足ページ.
                    if (0 < this.mpb.ed.getPlayerJewel == false)
                    {
                        // The test above is (0 < getPlayerJewel) == false, so only a balance of 0
                        // or less lands here; e.g. 0 jewels opens Shop_FriendListExtendJewelError,
                        // while 1 jewel goes on to the request.
                        this.mpb.sm.TransitTo(TransitMode.Shop_FriendListExtendJewelError);
                    }
                    else
                    {
                        // The dialogs below open from this callback, once the response and its
                        // status_code are available.
                        this.mpb.nm.ShopFriendList(ShopFriendListRes =>
                        {
                            // Only OK and Conflict have cases; any other status matches none, so
                            // no dialog opens and no transit follows.
                            switch ((StatusCode)ShopFriendListRes.status_code)
                            {
                                case StatusCode.OK:
                                    // getFriendListMax is read inside the response callback, after
                                    // the request has completed, and is passed as the dialog
                                    // argument.
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ShopFriendListApply, (System.Action closeDialogOK) =>
                                    {
                                        closeDialogOK();

                                        // ショップページ（TOP）へ遷移.
                                        this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                                    },
                                    // 引数
                                    this.mpb.ed.getFriendListMax);
                                    break;
                                case StatusCode.Conflict:
                                    // On Conflict the player is sent to SceneBoot with Boot_Top
                                    // once this dialog is closed.
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate, (System.Action closeDialogOK) =>
                                    {
                                        closeDialogOK();

                                        // ブートシーンへ遷移TOP
                                        this.mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);

                                    });
                                    break;
                            }
                        });
                    }
                },
                (System.Action closeDialog) =>
                {
                    // Cancelling closes the dialog and returns to the top without sending any
                    // request.
                    closeDialog();

                    // ショップページ（TOP）へ遷移.
                    this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                },
                1, 5, (int)this.mpb.ed.getFriendListMax, (int)this.mpb.nm.startUpData.friend_list_max_cap
                );
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (TransitMode.Shop_FriendListExtend == transitMode)
            {
                return true;
            }

            return false;
        }

        public void Open()
        {
            // Goes through mpb.TransitPage rather than sm.TransitTo, as do all four paid-action
            // pages and their jewel-shortage pages.
            this.mpb.TransitPage(TransitMode.Shop_FriendListExtend);
        }
    }

    // ページ - フレンドリスト拡張 ジュエル不足.
    [System.Serializable]
    public class PageFriendListExtendJewelError : PageBase
    {
        public PageFriendListExtendJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // Passes the friend-list confirm dialog type to CheckJewellPurchaseDialog,
                // together with a callback that returns to the top.
                this.mpb.um.CheckJewellPurchaseDialog(CommonManager.CommonDialogType.ShopFriendListConfirm,
                () => this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop));
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (TransitMode.Shop_FriendListExtendJewelError == transitMode)
            {
                return true;
            }

            return false;
        }

        public void Open()
        {
            // Reached from PageFriendListExtend when the jewel balance is 0 or less.
            this.mpb.TransitPage(TransitMode.Shop_FriendListExtendJewelError);
        }
    }

    // ページ - ジュエル課金.
    [System.Serializable]
    public class PageJewellPurchase : PageBase
    {
        public PageJewellPurchase(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (this.isOnChanged && this.isOn == true)
            {
               // Opens the jewel purchase view through PurchaseManager.instance.ppm on the frame
               // where the page turns on.
               PurchaseManager.instance.ppm.OpenJewelPurchase();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (transitMode == TransitMode.Shop_JewellPurchase)
                return true;

            return false;
        }

        public void Open()
        {
            this.mpb.sm.TransitTo(TransitMode.Shop_JewellPurchase);
        }
    }   // PageJewellPurchase - end.

    // 支払い賛成確認（親権者ダイアログに表示する）
    [System.Serializable]
    public class PageParentAgreePaymentConfirm : PageBase
    {
        public PageParentAgreePaymentConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // Opens the parental payment confirmation through pm.ppm on the frame where the
                // page turns on.
                pm.ppm.OpenParentAgreePaymentConfirm();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (transitMode == TransitMode.Shop_ParentAgreePaymentConfirm)
                return true;

            return false;
        }

        public void Open()
        {
            // Loads SceneShop with Shop_ParentAgreePaymentConfirm, using the two-argument
            // LoadScene where PageShopMenuTop.Open passes two extra false flags.
            this.mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_ParentAgreePaymentConfirm);
        }
    }   // PageParentAgreePaymentConfirm - end.

    // ページ - アリーナポイント回復.
    [System.Serializable]
    public class PageRecoverArenaPoint : PageBase
    {
        public PageRecoverArenaPoint(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // 上限値の場合、アプリ内課金復旧は不可
                if (3 <= this.mpb.ed.getPvPStamina)
                {
                    // Checked before the PvP-open test: a getPvPStamina of 3 or more shows this
                    // dialog and returns, even when getOpenPvPId is below 1.
                    this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.PvPRecoveryFull, (System.Action closeDialogOK) =>
                    {
                        closeDialogOK();

                        // ショップページ（TOP）へ遷移.
                        this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                    });

                    return;
                }

                // PvP解禁すると、アリーナポイント回復が可能.
                if (this.mpb.ed.getOpenPvPId < 1)
                {
                    // An id of 0 or below reaches this dialog; only after both checks pass does
                    // the confirm dialog below open.
                    this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP, (System.Action closeDialog) =>
                    {
                        closeDialog();

                        // ショップページ（TOP）へ遷移.
                        this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                    });

                    return;
                }

                this.cm.OpenCustumDialog(CommonManager.CommonDialogType.PvPRecoveryConfirm, (System.Action closeDialog) =>
                {
                    // This callback closes the confirm dialog before the jewel test, unlike the
                    // friend-list and unit-list confirm callbacks.
                    closeDialog();

                    // ジュエルが足りなかったらジュエル不足ページ.
                    if (0 < this.mpb.ed.getPlayerJewel == false)
                    {
                        // A jewel balance of 0 or less is sent to the arena-point shortage page
                        // instead of sending the request.
                        this.mpb.sm.TransitTo(TransitMode.Shop_RecoverArenaPointJewelError);
                    }
                    else
                    {
                        // The request goes through mpb.nm.PvPEnergy; only OK and Conflict are
                        // handled in its callback.
                        this.mpb.nm.PvPEnergy(PvPEnergyeRes =>
                        {
                            switch ((StatusCode)PvPEnergyeRes.status_code)
                            {
                                case StatusCode.OK:

                                    this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.PvPStaminaRecoveryComplete, (System.Action closeDialogOK) =>
                                    {
                                        closeDialogOK();

                                        // ショップページ（TOP）へ遷移.
                                        this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                                    });
                                    break;
                                case StatusCode.Conflict:

                                    this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate, (System.Action closeDialogOK) =>
                                    {
                                        closeDialogOK();

                                        // ブートシーンへ遷移TOP
                                        this.mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);

                                    });
                                    break;
                            }
                        });
                    }
                },
                (System.Action closeDialog) =>
                {
                    closeDialog();

                    // ショップページ（TOP）へ遷移.
                    this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                });
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (TransitMode.Shop_RecoverArenaPoint == transitMode)
            {
                return true;
            }

            return false;
        }

        public void Open()
        {
            this.mpb.TransitPage(TransitMode.Shop_RecoverArenaPoint);
        }
    }

    // ページ - アリーナポイント回復 ジュエル不足.
    [System.Serializable]
    public class PageRecoverArenaPointJewelError : PageBase
    {
        public PageRecoverArenaPointJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // Reuses the PvPRecoveryConfirm dialog type for the shortage prompt.
                this.mpb.um.CheckJewellPurchaseDialog(CommonManager.CommonDialogType.PvPRecoveryConfirm,
                null);
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (TransitMode.Shop_RecoverArenaPointJewelError == transitMode)
            {
                return true;
            }

            return false;
        }

        public void Open()
        {
            this.mpb.TransitPage(TransitMode.Shop_RecoverArenaPointJewelError);
        }
    }

    // ページ - スタミナ回復.
    [System.Serializable]
    public class PageRecoverStamina : PageBase
    {
        public PageRecoverStamina(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // スタミナの上限を見る.
                var rank = (int)mpb.ed.getPlayerRank;
                // The cap comes from the rank table, with getPlayerRank cast to int as the key and
                // the row's stamina field as the limit; e.g. rank 10 with a table stamina of 50
                // and current stamina 50 takes the full branch.
                var rankData = mpb.ed.GetRankTable(rank);
                var staminaNum = (int)rankData.stamina;

                // 上限値の場合、アプリ内課金復旧は不可
                if (mpb.ed.getStamina >= staminaNum)
                {
                    this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryFull, (System.Action closeDialogOK) =>
                    {
                        closeDialogOK();

                        // ショップページ（TOP）へ遷移.
                        this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                    });

                    return;
                }

                // The single body argument 1 is passed after the two callbacks; as with the other
                // confirms, the first callback buys and the second returns to the top.
                this.cm.OpenCustumDialog(CommonManager.CommonDialogType.ShopStaminaRecoveryConfirm, (System.Action closeDialog) =>
                {
                    // ジュエルが足りなかったらジュエル不足ページ.
                    if (0 < this.mpb.ed.getPlayerJewel == false)
                    {
                        this.mpb.sm.TransitTo(TransitMode.Shop_StaminaRecoveryJewelError);
                    }
                    else
                    {
                        // The request can still answer FullStamina after the check above has
                        // passed on the client; that case shows the same full-stamina dialog as
                        // the check did.
                        this.mpb.nm.Stamina(res =>
                        {
                            var code = (StatusCode)res.status_code;
                            switch (code)
                            {
                                case StatusCode.OK: // 該当なし OK

                                    this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryComplete, (System.Action closeDialogOK) =>
                                    {
                                        closeDialogOK();

                                        // ショップページ（TOP）へ遷移.
                                        this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                                    });
                                    break;
                                // Same outcome as the client-side full check: close the dialog and
                                // return to the top.
                                case StatusCode.FullStamina:    //スタミナ回復できない

                                    this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryFull, (System.Action closeDialogOK) =>
                                    {
                                        closeDialogOK();

                                        // ショップページ（TOP）へ遷移.
                                        this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                                    });
                                    break;
                                // Like the other paid actions, Conflict leads to SceneBoot with
                                // Boot_Top once the dialog is closed.
                                case StatusCode.Conflict:   // データに不整合(端末とサーバーのデータが見つからない)


                                    this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate, (System.Action closeDialogOK) =>
                                    {
                                        closeDialogOK();

                                        // ブートシーンへ遷移TOP
                                        this.mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);

                                    });
                                    break;
                            }
                        });
                    }
                },
                (System.Action closeDialog) =>
                {
                    closeDialog();

                    // ショップページ（TOP）へ遷移.
                    this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                },
                //Bodyの引数
                1
                );
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (TransitMode.Shop_StaminaRecovery == transitMode)
            {
                return true;
            }

            return false;
        }

        public void Open()
        {
            this.mpb.TransitPage(TransitMode.Shop_StaminaRecovery);
        }
    }

    // ページ - スタミナ回復 ジュエル不足.
    [System.Serializable]
    public class PageRecoverStaminaJewelError : PageBase
    {
        public PageRecoverStaminaJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // Passes the stamina confirm dialog type to CheckJewellPurchaseDialog, together
                // with a callback that returns to the top.
                this.mpb.um.CheckJewellPurchaseDialog(CommonManager.CommonDialogType.ShopStaminaRecoveryConfirm,
                () => this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop));
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if ( TransitMode.Shop_StaminaRecoveryJewelError == transitMode )
            {
                return true;
            }

            return false;
        }

        public void Open()
        {
            this.mpb.TransitPage(TransitMode.Shop_StaminaRecoveryJewelError);
        }
    }

    // ページ - ショップメニューページリロード.
    [System.Serializable]
    public class PageShopMenuTopReload : PageBase
    {
        public PageShopMenuTopReload(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// Same live accessor as PageShopMenuTop's, so both pages work on the one list held by
        /// spm.dataPageShopMenu.
        /// </summary>
        private DataPageShopMenu pageShopMenu { get { return this.spm.dataPageShopMenu; } }

        public override void Start()
        {
            base.Start();
        }

        public override void Update()
        {
            // When this page turns on it resets the list items with false and transits straight to
            // ed.reloadTransitNextPage, so it is only passed through and never stays on screen.
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // ショップメニューリストを更新 CV / GuerrillaDoor は再生成する.
                this.pageShopMenu.list.ResetListItems(false);

                // ショップページ TOPへ遷移.
                this.mpb.sm.TransitTo(this.mpb.ed.reloadTransitNextPage);
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (TransitMode.Shop_MenuTopReload == transitMode)
            {
                return true;
            }

            return false;
        }

        public void PageReload(TransitMode _nextMode)
        {
            // Must be stored before the TransitTo below, because this page's Update reads
            // ed.reloadTransitNextPage once the reload mode turns it on; e.g. ShopMenuTopReload
            // stores Shop_MenuTop, so the list is reset and the top page opens again.
            this.mpb.ed.reloadTransitNextPage = _nextMode;

            // ショップページ TOPへ遷移.
            this.mpb.sm.TransitTo(TransitMode.Shop_MenuTopReload); ;
        }
    }

    // ページ - キャラ所持拡張.
    [System.Serializable]
    public class PageUnitListExtend : PageBase
    {
        public PageUnitListExtend(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // 条件付きで実行されない場合はTOPに遷移.
                if (0 < this.mpb.ed.getCharaListAddLimit == false)
                {
                    // Reached when (0 < getCharaListAddLimit) == false, i.e. a limit of 0 or less;
                    // the dialog closes and returns to the top, and the return below keeps the
                    // confirm dialog from opening.
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ShopCharaListLimit, (System.Action closeDialog) =>
                    {
                        closeDialog();
                        this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                    });

                    return;
                }

                // The body arguments are 1, 5, getCharaListMax and getCharaListLimit, passed
                // without the int casts the friend-list page applies to its values.
                cm.OpenCustumDialog(CommonManager.CommonDialogType.ShopCharaListConfirm, (System.Action closeDialog) =>
                {
                    // ジュエルが足りなかったらジュエル不足ページ.
                    if (0 < this.mpb.ed.getPlayerJewel == false)
                    {
                        // The test is (0 < getPlayerJewel) == false, so only a balance of 0 or
                        // less opens the unit-list shortage page.
                        this.mpb.sm.TransitTo(TransitMode.Shop_UnitListExtendJewelError);
                    }
                    else
                    {
                        // As with the friend list, the dialogs open from this response callback,
                        // and any status other than OK or Conflict leads to no dialog and no
                        // transit.
                        this.mpb.nm.ShopCharaList(ShopCharaListRes =>
                        {
                            switch ((StatusCode)ShopCharaListRes.status_code)
                            {
                                case StatusCode.OK:
                                    // getCharaListMax is read after the request has completed and
                                    // is shown as the dialog argument.
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ShopCharaListApply, (System.Action closeDialogOK) =>
                                    {
                                        closeDialogOK();

                                        // ショップページ（TOP）へ遷移.
                                        this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                                    },
                                    // 引数
                                    this.mpb.ed.getCharaListMax);
                                    break;
                                case StatusCode.Conflict:
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate, (System.Action closeDialogOK) =>
                                    {
                                        closeDialogOK();

                                        // ブートシーンへ遷移TOP
                                        this.mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);

                                    });
                                    break;
                            }
                        });
                    }
                },
                (System.Action closeDialog) =>
                {
                    closeDialog();

                    // ショップページ（TOP）へ遷移.
                    this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                },
                1, 5, this.mpb.ed.getCharaListMax, this.mpb.ed.getCharaListLimit
                );
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (TransitMode.Shop_UnitListExtend == transitMode)
            {
                return true;
            }

            return false;
        }

        public void Open()
        {
            this.mpb.TransitPage(TransitMode.Shop_UnitListExtend);
        }
    }

    // ページ - キャラ所持拡張 ジュエル不足.
    [System.Serializable]
    public class PageUnitListExtendJewelError : PageBase
    {
        public PageUnitListExtendJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ページを開いた時の初期化.
            if (this.isOnChanged && this.isOn == true)
            {
                // Passes the character-list confirm dialog type to CheckJewellPurchaseDialog,
                // together with a callback that returns to the top.
                this.mpb.um.CheckJewellPurchaseDialog(CommonManager.CommonDialogType.ShopCharaListConfirm,
                () => this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop));
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            if (TransitMode.Shop_UnitListExtendJewelError == transitMode)
            {
                return true;
            }

            return false;
        }

        public void Open()
        {
            // Reached from PageUnitListExtend when the jewel balance is 0 or less.
            this.mpb.TransitPage(TransitMode.Shop_UnitListExtendJewelError);
        }
    }
}
