/*
 * Builds one entry of the gasha list from one of five data kinds: rare, stepup, free, friend or
 * ticket. Each Initialize overload stores its data in its own field and fills the end-time, ticker
 * and title labels. It then builds a roll list of a top banner plus one page per known character
 * id, creates the draw buttons, and sets depth, news button and SortNo. Later readers take the
 * first non-null data field in their own fixed order. Arrow clicks and SetIndex use the roll list
 * from Initialize, and SetIndex needs SetNo first.
 */
using System;
using UnityEngine;
using Net;

/// <summary>
/// ガシャリスト項目
/// </summary>
public class GashaListItem : LanguageUtil
{
    /// <summary>
    /// 終了時間
    /// </summary>
    [SerializeField]
    public UILabel timeLabel;

    /// <summary>
    /// ガシャ注釈
    /// </summary>
    [SerializeField]
    public UILabel tickerLabel;

    /// <summary>
    /// ガシャタイトル
    /// </summary>
    [SerializeField]
    public UILabel titleLabel;

    /// <summary>
    /// 詳細ロールリストのバナー位置
    /// </summary>
    [SerializeField]
    public Transform bannerParent;

    /// <summary>
    /// ガシャ消費ボタンの親
    /// </summary>
    public Transform gashaBUttonParent;

    /// <summary>
    /// レアガシャ消費ボタンのPrefab
    /// </summary>
    [SerializeField]
    public GameObject RareGashaButtonPrefab;

    /// <summary>
    /// 無料ボタンPrefabファイル
    /// </summary>
    [SerializeField]
    public GameObject FreeRareGashaButtonPrefab;

    /// <summary>
    /// レアガシャのバナーPrefab
    /// </summary>
    [SerializeField]
    public GameObject BannerRareGashaBasePrefab;

    /// <summary>
    /// ユニットチケットガシャのバナーPrefab
    /// </summary>
    [SerializeField]
    public GameObject BannerTicketGashaBasePrefab;

    /// <summary>
    /// ガシャキャラクター詳細Prefab
    /// </summary>
    [SerializeField]
    public GameObject GashaCharaDetailPrefab;

    /// <summary>
    /// ガシャ詳細ローリストPrefab
    /// </summary>
    [SerializeField]
    public GameObject GashaDetailRollListPrefab;

    /// <summary>
    /// ページ記号
    /// </summary>
    [SerializeField]
    public GameObject PageSymbol;

    /// <summary>
    /// 左矢印ボタン
    /// </summary>
    [SerializeField]
    public GameObject leftArrow;

    /// <summary>
    /// 右矢印ボタン
    /// </summary>
    [SerializeField]
    public GameObject rightArrow;

    /// <summary>
    /// ガシャ詳細ロールリストの操作管理クラス
    /// </summary>
    GashaDetailRollListAdviser rollListAdviser;

    /// <summary>
    /// 上ブロック
    /// </summary>
    [SerializeField]
    public UISprite upblock;

    /// <summary>
    /// 下ブロック
    /// </summary>
    [SerializeField]
    public UISprite downblock;

    /// <summary>
    /// Parent and prefab for the partition sprite that CreatePartition adds.
    /// </summary>
    public Transform GashaWindowParent;
    public GameObject PartitionObject;

    /// <summary>
    /// Its depth is set by DepthOffSet from the item's list number.
    /// </summary>
    public UIPanel backgroundPanel;

    /// <summary>
    /// Ticket gasha buttons are created under TicketButton, every other kind of button under
    /// JewelButton.
    /// </summary>
    public Transform TicketButton;
    public Transform JewelButton;
    public UIPanel TicketButtonUiPanel;
    public UIPanel JewelButtonUiPanel;
    public GameObject TicketButtonObject;
    public GameObject JewelButtonObject;
    /// <summary>
    /// The ticket overload uses TicketButtonPrefab for infinity tickets and
    /// TicketButtonSpecialPrefab otherwise.
    /// </summary>
    public GameObject TicketButtonPrefab;
    public GameObject TicketButtonSpecialPrefab;

    /// <summary>
    /// CreateStepupGashaButton picks FreeStepGashaIconPrefab when its isFree argument is true.
    /// </summary>
    public GameObject StepGashaIconPrefab;
    public GameObject FreeStepGashaIconPrefab;

    /// <summary>
    /// NewsButtonCollider enables or disables these two together.
    /// </summary>
    public BoxCollider GashaNewsButton;
    public GameObject NewsButton_Obj;

    /// <summary>
    /// Each Initialize overload sets exactly one of these and leaves the others as they are; the
    /// readers below test them for null to find the item's kind.
    /// </summary>
    GashaRareData rData;
    GashaFriendData fData;
    GashaTicketOpenData tData;
    StepupRareGashaData sData;
    FreeRareGashaData freeData;
    
    #region GashaListItemの初期化

    /// <summary>ガシャタイプ取得プロパティ</summary>
    public uint gashaType
    {
        // Returns the type of the first non-null data field, checked as rare, friend, ticket,
        // stepup, free; stays 0 when none is set.
        get
        {
            uint type = 0;

            if (rData != null) type = rData.gasha_type;
            else if (fData != null) type = fData.gasha_type;
            else if (tData != null) type = tData.gasha_type;
            else if (sData != null) type = sData.gashaRareData.gasha_type;
            else if (freeData != null) type = freeData.gashaRareData.gasha_type;

            return type;

        }
    }

    /// <summary>
    /// Same lookup order as gashaType but for the top banner id, with 0 before any Initialize.
    /// </summary>
    public ushort topBannerId
    {
        get
        {
            ushort bId = 0;

            if (rData != null) bId = rData.top_banner_id;
            else if (fData != null) bId = fData.top_banner_id;
            else if (tData != null) bId = tData.top_banner_id;
            else if (sData != null) bId = sData.gashaRareData.top_banner_id;
            else if (freeData != null) bId = freeData.gashaRareData.top_banner_id;

            return bId;
        }
    }

    /// <summary>数え間違い防止のため0スタートに変更してます。</summary>
    /// <param name="_gm">Gm.</param>
    /// <param name="_data">Data.</param>
    /// <param name="no">No.</param>
    public void Initialize(GashaPageManager _gm, GashaRareData _data , int no)
    {
        // Counts roll list pages. The top banner is page 0, so the first character page lands at x
        // 750 and each further one 750 to the right.
        int childCount = 0;

        // Kept for the properties, the news button and the detail web view handler, which read it
        // after this call.
        rData = _data;

        //終了時間
        timeLabel.text = TimeUtility.IsStandingEvent(rData.ed_date) ? "" :
            string.Format(ed.GetLanguageData("system_425"), TimeUtility.CalcTimeDifference(rData.ed_date).ToString(" yyyy/MM/dd HH:mm"));

        //注釈
        tickerLabel.text = rData.ticker;

        //バナーロールリスト
        GameObject obj = GameObject.Instantiate(GashaDetailRollListPrefab) as GameObject;
        // The roll list goes under bannerParent with unit scale and zero local offset, so it sits
        // exactly at the banner spot.
        var trans = obj.transform;
        trans.parent = bannerParent;
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;
        // The adviser's page symbol, scroller and arrows are all assigned before its Initialize(0)
        // call near the end.
        rollListAdviser = obj.GetComponent<GashaDetailRollListAdviser>();

        //ページ記号設定
        rollListAdviser.pageSymbol = PageSymbol;

        // The scroll view from the nearest parent is handed to the roll list; GetComponentInParent
        // gives null if none exists.
        rollListAdviser.scroller = GetComponentInParent<UIScrollView>();
        // Clipping is added to the roll list's own scroll view, and an expand scroller to the
        // ticker label, at runtime.
        rollListAdviser.scrollView.gameObject.AddComponent<UniversalClippingPanel>();
        tickerLabel.gameObject.AddComponent<UniversalExpandScroller>();

        //TOP
        BannerRareGashaBase topbanner = ResourceManager.CreateObject<BannerRareGashaBase>(BannerRareGashaBasePrefab, rollListAdviser.contents);
        // The top banner is built from the front banner id, not top_banner_id.
        topbanner.Initialize(_data.front_banner_id);
        // Counting the top banner as page 0 moves the first character page to x 750.
        childCount++;

        //ガシャキャラクター詳細
        string[] banner_ids = rData.banner_chara_ids.Split(',');

        // The ids are comma separated. For example, "101,x,102" with both units known gives pages
        // at x 750 and 1500, while "x" becomes id 0.
        foreach (string strId in banner_ids)
        {
            uint id;

            // A token that fails to parse becomes id 0 rather than being skipped, so it still
            // makes a page if unit 0 exists.
            if (!uint.TryParse(strId, out id)) id = 0;

            // Ids without unit data add no page and do not advance childCount, so later pages
            // close the gap.
            if(ed.units.ContainsKey(id)){
                obj = GameObject.Instantiate(GashaCharaDetailPrefab) as GameObject;
                trans = obj.transform;
                trans.parent = rollListAdviser.contents;
                trans.localScale = Vector3.one;
                // Pages are placed 750 apart along x in the order of the id list.
                trans.localPosition = new Vector3(childCount * 750, 0, 0);

                GashaCharaDetail item = obj.GetComponent<GashaCharaDetail>();
                ResourceManager rm = SingleObject<ResourceManager>.instance;
                // Each page gets the unit's Normal battle mode data and the gasha trimming of its
                // card.
                item.Initialize(ed.GetUnit(id, GameConfig.BattleMode.Normal), rm.GetCardTrimming(id, TrimmingCardType.Gasha));

                childCount++;
            }
        }

        //タイトル
        titleLabel.text = _data.name;


        //ボタンを生成
        //ガシャタイプ：　1または2は1種類
        switch ((SelectGashaData.GashaType)rData.gasha_rare_type)
        {
            // Single and daily single types get only a one-draw button with its draw limit shown.
            // The free prefab is used when once_consume_num is 0 or less.
            case SelectGashaData.GashaType.DailySingle:
            case SelectGashaData.GashaType.Single:
                CreateRareGashaButton(_data, true, true, _data.once_consume_num <= 0);
                break;

            // Event one-multi types get only the multi-draw button with its limit shown. The free
            // prefab is used when continuity_consume_num is 0 or less.
            case SelectGashaData.GashaType.EventOneMulti:
            case SelectGashaData.GashaType.DailyEventOneMulti:
                CreateRareGashaButton(_data, false, true, _data.continuity_consume_num <= 0);
                break;

            //x1
            //x10とx11, オーバーライドガシャは２種類
            default:
                // Every other type gets a one-draw button without limit display, plus a multi-draw
                // button only when continuity_flag is positive.
                CreateRareGashaButton(_data, true, false, _data.once_consume_num <= 0);

                if (rData.continuity_flag > 0)
                    CreateRareGashaButton(_data, false, false, _data.continuity_consume_num <= 0);

                break;
        }

        // The arrows are handed over after all pages exist under the adviser's contents and before
        // its Initialize(0).
        rollListAdviser.leftArrow = leftArrow;
        rollListAdviser.rightArrow = rightArrow;

        rollListAdviser.Initialize(0);
        // The item's list number no becomes its background depth offset.
        DepthOffSet(no);

        // Must follow the data assignment above, since the news check reads the stored field.
        NewsButtonCollider();

        // Used by CompareSortNo to order items.
        SortNo = _data.sort_no;
    }

    void CreateRareGashaButton(
        GashaRareData _data,
        bool isSingle,
        bool isLimit,
        bool isFree
        )
    {
        // isFree only selects the prefab; the cost passed below is still the stored consume
        // number.
        var prefab = !isFree ? RareGashaButtonPrefab : FreeRareGashaButtonPrefab;

        // A one-draw button counts 1 and costs once_consume_num. A multi button counts
        // continuity_count, e.g. 10, and costs continuity_consume_num.
        var num     = (uint)(isSingle ? 1 : _data.continuity_count);
        var jewelNum = isSingle ? _data.once_consume_num : _data.continuity_consume_num;

        //ボタン初期化
        GashaButton button = ResourceManager.CreateObject<GashaButton>(
            prefab
            , JewelButton
            );

        // Bonus and first-free settings and the rare type pass through unchanged from the data.
        button.InitializeRareGasha(
            _data.gasha_rare_id
           , num
           , _data.bonus_flag
           , _data.bonus_count
           , _data.first_free_flag
           , _data.first_free_count
           , jewelNum
           , _data.gasha_rare_type
           );

        //回数制限
        if (isLimit) button.SetLimitGashaCount(_data);
        else button.LimitGashaCountDisable();

        //ボタンに親スクロールを設定
        button.scroller = GetComponentInParent<UIScrollView>();
    }

    /// <summary>ステップアップガシャ初期化</summary>
    /// <param name="_gm">Gm.</param>
    /// <param name="_data">Data.</param>
    /// <param name="no">No.</param>
    public void Initialize(GashaPageManager _gm, StepupRareGashaData _data, int no)
    {
        // Same layout steps as the rare overload, all read from the wrapped gashaRareData.
        int childCount = 0;
        sData = _data;
        // A standing event shows no end time; otherwise the remaining time is formatted into the
        // localized system_425 text with a leading space.
        timeLabel.text = TimeUtility.IsStandingEvent(sData.gashaRareData.ed_date) ? "" :
          string.Format(ed.GetLanguageData("system_425"), TimeUtility.CalcTimeDifference(sData.gashaRareData.ed_date)
                .ToString(" yyyy/MM/dd HH:mm"));
        tickerLabel.text = sData.gashaRareData.ticker;

        //詳細ロールリスト
        GameObject obj = GameObject.Instantiate(GashaDetailRollListPrefab) as GameObject;
        var trans = obj.transform;
        trans.parent = bannerParent;
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;
        rollListAdviser = obj.GetComponent<GashaDetailRollListAdviser>();

        //ページ記号設定
        rollListAdviser.pageSymbol = PageSymbol;

        rollListAdviser.scroller = GetComponentInParent<UIScrollView>();
        rollListAdviser.scrollView.gameObject.AddComponent<UniversalClippingPanel>();
        tickerLabel.gameObject.AddComponent<UniversalExpandScroller>();

        //TOP
        BannerRareGashaBase topbanner = ResourceManager.CreateObject<BannerRareGashaBase>(
            BannerRareGashaBasePrefab
            , rollListAdviser.contents
            );

        // As in the rare overload, the top banner uses the front banner id and counts as page 0.
        topbanner.Initialize(_data.gashaRareData.front_banner_id);
        childCount++;

        //ガシャキャラクター詳細
        string[] banner_ids = sData.gashaRareData.banner_chara_ids.Split(',');

        // Unparsable tokens become id 0 here too and add a page only if unit 0 is known.
        foreach (string strId in banner_ids)
        {
            uint id;

            if (!uint.TryParse(strId, out id)) id = 0;

            if (ed.units.ContainsKey(id))
            {
                obj = GameObject.Instantiate(GashaCharaDetailPrefab) as GameObject;
                trans = obj.transform;
                trans.parent = rollListAdviser.contents;
                trans.localScale = Vector3.one;
                trans.localPosition = new Vector3(childCount * 750, 0, 0);

                GashaCharaDetail item = obj.GetComponent<GashaCharaDetail>();
                ResourceManager rm = SingleObject<ResourceManager>.instance;
                item.Initialize(ed.GetUnit(id, GameConfig.BattleMode.Normal), rm.GetCardTrimming(id, TrimmingCardType.Gasha));

                childCount++;
            }
        }

        //タイトル
        titleLabel.text = sData.gashaRareData.name;

        //ボタンを生成
        CreateStepupGashaButton(
            sData,
            false,
            true,
            sData.gashaRareData.continuity_consume_num <= 0
            );
        
        // The button made above is a single multi-draw button with its limit shown, free when the
        // multi cost is 0 or less.
        rollListAdviser.leftArrow = leftArrow;
        rollListAdviser.rightArrow = rightArrow;

        rollListAdviser.Initialize(0);
        DepthOffSet(no);

        NewsButtonCollider();

        // The sort key comes from the wrapped rare data.
        SortNo = _data.gashaRareData.sort_no;
    }

    /// <summary>ステップアップレアガシャボタン生成メソッド</summary>
    /// <param name="_data"></param>
    /// <param name="isSingle"></param>
    /// <param name="isLimit"></param>
    /// <param name="isFree"></param>
    void CreateStepupGashaButton(StepupRareGashaData _data, bool isSingle, bool isLimit, bool isFree)
    {
        // Called with isSingle false, so num is continuity_count and the cost is
        // continuity_consume_num.
        var gashaData = _data.gashaRareData;
        var prefab = !isFree ? StepGashaIconPrefab : FreeStepGashaIconPrefab;

        var num = (uint)(isSingle ? 1 : gashaData.continuity_count);
        var jewelNum = isSingle ? gashaData.once_consume_num : gashaData.continuity_consume_num;

        //ボタン初期化
        GashaButton button = ResourceManager.CreateObject<GashaButton>(prefab, JewelButton);

        // Besides the rare settings, it passes the stepup id, the step count taken as the number
        // of rare ids, and the user's stored stepup data for that id.
        button.InitializeStepupGasha(
            _data.gasha_stepup_id
            , gashaData.gasha_rare_id
            , num
            , gashaData.bonus_flag
            , gashaData.bonus_count
            , gashaData.first_free_flag
            , gashaData.first_free_count
            , jewelNum
            , gashaData.gasha_rare_type
            , _data.gasha_rare_ids.Length
            , ed.GetGashaUserStepupData(_data.gasha_stepup_id)
            );

        //回数制限
        if (isLimit) button.SetLimitGashaCount(_data.gashaRareData);
        else button.LimitGashaCountDisable();

        //ボタンに親スクロールを設定
        button.scroller = GetComponentInParent<UIScrollView>();
    }

    // 無料ガチャ初期化
    public void Initialize(GashaPageManager _gm, FreeRareGashaData _data, int no)
    {
        // Same layout steps as the rare overload, read from freeData.gashaRareData.
        int childCount = 0;
        freeData = _data;
        timeLabel.text = TimeUtility.IsStandingEvent(freeData.gashaRareData.ed_date) ? "" :
          string.Format(ed.GetLanguageData("system_425"), TimeUtility.CalcTimeDifference(freeData.gashaRareData.ed_date)
                .ToString(" yyyy/MM/dd HH:mm"));
        // The ticker comes from the wrapped rare data, as do title, banners and sort key.
        tickerLabel.text = freeData.gashaRareData.ticker;

        //詳細ロールリスト
        GameObject obj = GameObject.Instantiate(GashaDetailRollListPrefab) as GameObject;
        var trans = obj.transform;
        trans.parent = bannerParent;
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;
        rollListAdviser = obj.GetComponent<GashaDetailRollListAdviser>();

        //ページ記号設定
        rollListAdviser.pageSymbol = PageSymbol;

        rollListAdviser.scroller = GetComponentInParent<UIScrollView>();
        rollListAdviser.scrollView.gameObject.AddComponent<UniversalClippingPanel>();
        tickerLabel.gameObject.AddComponent<UniversalExpandScroller>();

        //TOP
        BannerRareGashaBase topbanner = ResourceManager.CreateObject<BannerRareGashaBase>(
            BannerRareGashaBasePrefab
            , rollListAdviser.contents
            );

        // The top banner counts as page 0, so character pages start at x 750.
        topbanner.Initialize(_data.gashaRareData.front_banner_id);
        childCount++;

        //ガシャキャラクター詳細
        string[] banner_ids = freeData.gashaRareData.banner_chara_ids.Split(',');

        foreach (string strId in banner_ids)
        {
            uint id;

            if (!uint.TryParse(strId, out id)) id = 0;

            if (ed.units.ContainsKey(id))
            {
                obj = GameObject.Instantiate(GashaCharaDetailPrefab) as GameObject;
                trans = obj.transform;
                trans.parent = rollListAdviser.contents;
                trans.localScale = Vector3.one;
                trans.localPosition = new Vector3(childCount * 750, 0, 0);

                GashaCharaDetail item = obj.GetComponent<GashaCharaDetail>();
                ResourceManager rm = SingleObject<ResourceManager>.instance;
                item.Initialize(ed.GetUnit(id, GameConfig.BattleMode.Normal), rm.GetCardTrimming(id, TrimmingCardType.Gasha));

                childCount++;
            }
        }

        //タイトル
        titleLabel.text = freeData.gashaRareData.name;

        //ボタンを生成
        CreateFreeGashaButton(
            freeData,
            freeData.gashaRareData.continuity_consume_num <= 1,
            true,
            true
            );

        // The button is made above with isLimit and isFree true, so its draw limit is always
        // shown.
        rollListAdviser.leftArrow = leftArrow;
        rollListAdviser.rightArrow = rightArrow;

        rollListAdviser.Initialize(0);
        DepthOffSet(no);

        NewsButtonCollider();

        // Sorting uses the wrapped rare data's sort number.
        SortNo = _data.gashaRareData.sort_no;
    }

    /// <summary>無料ガシャボタン生成メソッド</summary>
    /// <param name="_data"></param>
    /// <param name="isSingle"></param>
    /// <param name="isLimit"></param>
    /// <param name="isFree"></param>
    void CreateFreeGashaButton(FreeRareGashaData _data, bool isSingle, bool isLimit, bool isFree)
    {
        // isSingle is true when continuity_consume_num is 1 or less. A cost of 1 gives a one-draw
        // button costing once_consume_num; a cost of 5 gives a continuity_count button costing 5.
        var gashaData = _data.gashaRareData;
        var prefab = freeGashaIconPrefab;

        // num is 1 for a single draw, otherwise continuity_count.
        var num = (uint)(isSingle ? 1 : gashaData.continuity_count);
        var jewelNum = isSingle ? gashaData.once_consume_num : gashaData.continuity_consume_num;

        //ボタン初期化
        GashaButton button = ResourceManager.CreateObject<GashaButton>(prefab, JewelButton);

        // Also passes the free gasha id, its rotation_num and the user's current rotation number
        // for that id.
        button.InitializeFreeGasha(
            _data.gasha_free_id
            , gashaData.gasha_rare_id
            , num
            , gashaData.bonus_flag
            , gashaData.bonus_count
            , gashaData.first_free_flag
            , gashaData.first_free_count
            , jewelNum
            , gashaData.gasha_rare_type
            , _data.rotation_num
            , ed.GetFreeGashaUserRotationNum(_data.gasha_free_id)
            );

        //回数制限
        if (isLimit) button.SetLimitGashaCount(_data.gashaRareData);
        else button.LimitGashaCountDisable();

        //ボタンに親スクロールを設定
        button.scroller = GetComponentInParent<UIScrollView>();
    }

    /// <summary>
    /// Friend gasha overload: the same roll list steps, but the top banner is a
    /// BannerFriendGashaBase built from the rare banner prefab, and there are two fixed buttons.
    /// </summary>
    public void Initialize(GashaPageManager _gm, GashaFriendData _data, int no)
    {
        //ドラ子ちゃんガチャ
        int childCount = 0;

        //==============================================
        //========================内部データ
        fData = _data;

        //終了時間
        timeLabel.text = TimeUtility.IsStandingEvent(fData.ed_date) ? "" :
         string.Format(ed.GetLanguageData("system_425"), TimeUtility.CalcTimeDifference(fData.ed_date).ToString(" yyyy/MM/dd HH:mm"));

        //注釈
        tickerLabel.text = fData.ticker;

        //バナーロールリスト
        GameObject obj = GameObject.Instantiate(GashaDetailRollListPrefab) as GameObject;
        var trans = obj.transform;
        trans.parent = bannerParent;
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;
        rollListAdviser = obj.GetComponent<GashaDetailRollListAdviser>();

        //ページ記号設定
        rollListAdviser.pageSymbol = PageSymbol;

        rollListAdviser.scroller = GetComponentInParent<UIScrollView>();
        rollListAdviser.scrollView.gameObject.AddComponent<UniversalClippingPanel>();
        tickerLabel.gameObject.AddComponent<UniversalExpandScroller>();

        //TOP
        BannerFriendGashaBase topbanner = ResourceManager.CreateObject<BannerFriendGashaBase>(BannerRareGashaBasePrefab, rollListAdviser.contents);
        topbanner.Initialize(_data.front_banner_id);
        childCount++;

        //ガシャキャラクター詳細
        string[] banner_ids = fData.banner_chara_ids.Split(',');

        foreach (string strId in banner_ids)
        {
            uint id = 0;

            // Unlike the rare, stepup and free overloads, a token that fails to parse is skipped
            // outright.
            if (uint.TryParse(strId, out id) && ed.units.ContainsKey(id))
            {
                obj = GameObject.Instantiate(GashaCharaDetailPrefab) as GameObject;
                trans = obj.transform;
                trans.parent = rollListAdviser.contents;
                trans.localScale = Vector3.one;
                trans.localPosition = new Vector3(childCount * 750, 0, 0);

                GashaCharaDetail item = obj.GetComponent<GashaCharaDetail>();
                ResourceManager rm = SingleObject<ResourceManager>.instance;
                item.Initialize(ed.GetUnit(id, GameConfig.BattleMode.Normal), rm.GetCardTrimming(id, TrimmingCardType.Gasha));

                childCount++;
            }
        }

        //タイトル
        titleLabel.text = _data.name;

        //ボタンを生成
        GashaButton button;

        //x1
        button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, JewelButton);
        // The x1 button costs once_consume_num; neither friend button gets a limit display.
        button.InitializeFriendGasha(_data.gasha_friend_id, 1, 0, 0, _data.once_consume_num);
        button.scroller = GetComponentInParent<UIScrollView>();

        //x10
        button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, JewelButton);
        // The x10 cost is ten times the single cost, e.g. 200 per draw gives 2000.
        button.InitializeFriendGasha(_data.gasha_friend_id, 10, 0, 0, 10u * _data.once_consume_num);
        button.scroller = GetComponentInParent<UIScrollView>();

        rollListAdviser.leftArrow = leftArrow;
        rollListAdviser.rightArrow = rightArrow;

        rollListAdviser.Initialize(0);
        DepthOffSet(no);

        NewsButtonCollider();

        // Friend items always take sort number 99 instead of a value from the data.
        SortNo = 99;
    }

    //ユニットチケットガチャ
    public void Initialize(GashaPageManager _gm, GashaTicketOpenData _data, int no)
    {
        // Ticket overload: same roll list steps with the ticket banner prefab, plus background
        // sprites and ticket buttons chosen from the sheets.
        int childCount = 0;

        //==============================================
        //========================内部データ
        tData = _data;
        // The end time is blank for standing events, as in the other overloads.
        timeLabel.text = TimeUtility.IsStandingEvent(tData.ed_date) ? "" :
         string.Format(ed.GetLanguageData("system_425"), TimeUtility.CalcTimeDifference(tData.ed_date).ToString(" yyyy/MM/dd HH:mm"));

        //注釈
        tickerLabel.text = tData.ticker;

        //バナーロールリスト
        GameObject obj = GameObject.Instantiate(GashaDetailRollListPrefab) as GameObject;
        var trans = obj.transform;
        trans.parent = bannerParent;
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;
        rollListAdviser = obj.GetComponent<GashaDetailRollListAdviser>();

        //ページ記号設定
        rollListAdviser.pageSymbol = PageSymbol;

        rollListAdviser.scroller = GetComponentInParent<UIScrollView>();
        rollListAdviser.scrollView.gameObject.AddComponent<UniversalClippingPanel>();
        tickerLabel.gameObject.AddComponent<UniversalExpandScroller>();

        //TOP
        BannerTicketGashaBase topbanner = ResourceManager.CreateObject<BannerTicketGashaBase>(BannerTicketGashaBasePrefab, rollListAdviser.contents);
        // The ticket banner counts as page 0 like the other top banners.
        topbanner.Initialize(_data.front_banner_id);
        childCount++;

        //ガシャキャラクター詳細
        string[] banner_ids = tData.banner_chara_ids.Split(',');

        foreach (string strId in banner_ids)
        {
            uint id = 0;

            // As in the friend overload, tokens that fail to parse are skipped.
            if (uint.TryParse(strId, out id) && ed.units.ContainsKey(id))
            {
                obj = GameObject.Instantiate(GashaCharaDetailPrefab) as GameObject;
                trans = obj.transform;
                trans.parent = rollListAdviser.contents;
                trans.localScale = Vector3.one;
                trans.localPosition = new Vector3(childCount * 750, 0, 0);

                GashaCharaDetail item = obj.GetComponent<GashaCharaDetail>();
                ResourceManager rm = SingleObject<ResourceManager>.instance;
                item.Initialize(ed.GetUnit(id, GameConfig.BattleMode.Normal), rm.GetCardTrimming(id, TrimmingCardType.Gasha));

                childCount++;
            }
        }

        //タイトル
        titleLabel.text = _data.name;

        //ボタン背景
        if (_data.isInfinity)
        {
            // Infinity and special tickets use different button background sprites, and the upper
            // and lower blocks always match.
            Ticket_UpBlock.spriteName = "gasha_bg_04_adj2";
            Ticket_DownBlock.spriteName = "gasha_bg_04_adj2";
        }
        else
        {
            Ticket_UpBlock.spriteName = "gasha_bg_05_adj2";
            Ticket_DownBlock.spriteName = "gasha_bg_05_adj2";
        }


        //ボタンを生成
        var list = _data.GetSheets();
        // With two or more sheets, only the first two are used. The higher once consume number
        // goes left, and on a tie sheetB goes left.
        if (list.Count > 1)
        {
            var sheetA = list[0];

            var sheetB = list[1];

            GashaTicketSheet leftSheet = null;
            GashaTicketSheet rightSheet = null;

            if (sheetA.type_once_consume_num > sheetB.type_once_consume_num)
            {
                leftSheet = sheetA;
                rightSheet = sheetB;
            }
            else
            {
                leftSheet = sheetB;
                rightSheet = sheetA;
            }

            GameObject ticketPrefab;

            //インフィニティ消費チケット
            if (_data.isInfinity) ticketPrefab = TicketButtonPrefab;

            //スペシャル消費チケット
            else ticketPrefab = TicketButtonSpecialPrefab;

            GashaButton button;

            button = ResourceManager.CreateObject<GashaButton>(ticketPrefab, TicketButton);
            // Left gets false and right gets true for the fourth argument. Each button shows the
            // user's held count of its own ticket id.
            button.InitializeTicketGasha(_data.gasha_g_ticket_id, leftSheet.type_g_ticket_id, leftSheet.type_once_consume_num, false, ed.GetGashaTicketPossess(leftSheet.type_g_ticket_id));
            button.scroller = GetComponentInParent<UIScrollView>();


            button = ResourceManager.CreateObject<GashaButton>(ticketPrefab, TicketButton);
            button.InitializeTicketGasha(_data.gasha_g_ticket_id, rightSheet.type_g_ticket_id, rightSheet.type_once_consume_num, true, ed.GetGashaTicketPossess(rightSheet.type_g_ticket_id));
            button.scroller = GetComponentInParent<UIScrollView>();
        }
        else
        {
            // This branch needs at least one sheet and gives that sheet the same true argument as
            // the right button.
            var sheetA = list[0];

            GameObject ticketPrefab;

            //インフィニティ消費チケット
            if (_data.isInfinity) ticketPrefab = TicketButtonPrefab;

            //スペシャル消費チケット
            else ticketPrefab = TicketButtonSpecialPrefab;

            GashaButton button;

            button = ResourceManager.CreateObject<GashaButton>(ticketPrefab, TicketButton);
            button.InitializeTicketGasha(_data.gasha_g_ticket_id, sheetA.type_g_ticket_id, sheetA.type_once_consume_num, true, ed.GetGashaTicketPossess(sheetA.type_g_ticket_id));
            button.scroller = GetComponentInParent<UIScrollView>();
        }

        rollListAdviser.leftArrow = leftArrow;
        rollListAdviser.rightArrow = rightArrow;

        rollListAdviser.Initialize(0);
        DepthOffSet(no);

        NewsButtonCollider();

        // The sort key comes from the ticket data.
        SortNo = _data.sort_no;
    }

    /// <summary>
    /// 深度をずらす
    /// </summary>
    /// <param name="offset">bgの深度</param>
    public void DepthOffSet(int offset)
    {
        // Each list number adds one. For example, offset 3 gives depth 8 + 2 ×
        // UtDefine.PanelDepth, so later items sit one step above earlier ones.
        backgroundPanel.depth = offset + 5 + UtDefine.PanelDepth * 2;
    }

    public void CreatePartition()
    {
        // Places a partition sprite at (0, 665) under the window parent at depth 120; each call
        // adds another one.
        var sprite = ResourceManager.CreateObject<UISprite>(
            PartitionObject,
            GashaWindowParent,
            new Vector3(0, 665),
            Vector3.one
            );

        sprite.depth = 120;
    }

    public bool IsOpenDateTime()
    {
        // True when the current time lies within op_date to ed_date inclusive for any stored data,
        // checked as stepup, ticket, rare, friend, free.
        if ((sData != null) && (sData.gashaRareData.op_date <= TimeUtility.GetNow()) && (sData.gashaRareData.ed_date >= TimeUtility.GetNow())) return true;
        if ((tData != null) && (tData.op_date <= TimeUtility.GetNow()) && (tData.ed_date >= TimeUtility.GetNow())) return true;
        if ((rData != null) && (rData.op_date <= TimeUtility.GetNow()) && (rData.ed_date >= TimeUtility.GetNow())) return true;
        if ((fData != null) && (fData.op_date <= TimeUtility.GetNow()) && (fData.ed_date >= TimeUtility.GetNow())) return true;

        if ((freeData != null) && (freeData.op_date <= TimeUtility.GetNow()) && (freeData.ed_date >= TimeUtility.GetNow())) return true;


        return false;
    }

    /// <summary>ドラ子ちゃんガチャをタップしたとき</summary>
    public void OnClickFriendGasha()
    {
        // Needs fData from the friend overload. The selection records the friend id, the single
        // cost and ed's friend point value before um's handler is called.
        ed.selectGashaData = new SelectGashaData(SelectGashaData.GashaType.Friend, (uint)fData.gasha_friend_id
                            , (uint)fData.once_consume_num, ed.getFriendPoint);

        um.OnClickFriendGasha();
    }

    /// <summary>ドラ子ちゃんガチャ詳細のウェブビュー表示</summary>
	public void OnClickFriendGashaDetail()
    {
        // Every detail handler plays the select sound, then opens the web view for its data kind.
        // Stepup and free reuse the rare detail view with their wrapped rare id.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SingleObject<WebViewManager>.instance.wvpm.OpenFriendGashaDetailWebview(fData.gasha_friend_id);
	}

	/// <summary>レアガシャ詳細のウェブビュー表示</summary>
	public void OnClickRareGashaDetail()
	{
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SingleObject<WebViewManager>.instance.wvpm.OpenRareGashaDetailWebview(rData.gasha_rare_id);
	}

	/// <summary>ステップアップガシャ詳細のウェブビュー表示</summary>
	public void OnClickStepUpGashaDetail()
	{
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		SingleObject<WebViewManager>.instance.wvpm.OpenRareGashaDetailWebview(sData.gashaRareData.gasha_rare_id);
	}

    /// <summary>無料ガシャ詳細のウェブビュー表示</summary>
    public void OnClickFreeGashaDetail()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SingleObject<WebViewManager>.instance.wvpm.OpenRareGashaDetailWebview(freeData.gashaRareData.gasha_rare_id);
    }

    /// <summary>ユニットチケットガシャ詳細のウェブビュー表示</summary>
    public void OnClickTicketGashaDetail()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SingleObject<WebViewManager>.instance.wvpm.OpenTicketGashaDetailWebview(tData.gasha_g_ticket_id);
    }

    public void OnClickLeftArrow()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Wraps backward: from page 0 it goes to max - 1, e.g. page 2 of 3.
        var next = rollListAdviser.target - 1;

        if (next < 0)
            next = rollListAdviser.max - 1;

        // The move time is reset before the adviser centres on the new page.
        rollListAdviser.ResetMoveTime();

        rollListAdviser.SetCenterChild(next);
    }

    public void OnClickRightArrow()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Wraps forward: from the last page, e.g. 2 of 3, it returns to 0.
        var next = rollListAdviser.target + 1;

        if (next >= rollListAdviser.max)
            next = 0;

        rollListAdviser.ResetMoveTime();

        rollListAdviser.SetCenterChild(next);
    }

    /// <summary>ガシャバナーのニュースID状態でニュースボタンの当たり判定変更</summary>
    public void NewsButtonCollider()
    {
        //ステップアップガシャ
        if ((sData != null && sData.gashaRareData != null && sData.gashaRareData.news_id != 0) ||
            //レアガシャ
            (rData != null && rData.news_id != 0) ||
            //ドラ子ちゃんガシャ
            (fData != null && fData.news_id != 0) ||
            //ユニットチケットガシャ
            (tData != null && tData.news_id != 0) ||
            //無料ガシャ
            (freeData != null && freeData.gashaRareData != null && freeData.gashaRareData.news_id != 0)
            )
        {
            // Shown at a fixed local position when any stored data has a non-zero news id.
            GashaNewsButton.enabled = true;
            NewsButton_Obj.SetActive(true);
            NewsButton_Obj.transform.localPosition = new Vector3(140, -446);
        }
        else
        {
            GashaNewsButton.enabled = false;
            NewsButton_Obj.SetActive(false);
        }
    }

    /// <summary>ニュースボタンタップ</summary>
    public void OnClickNewsDisplay()
    {
        // The sound plays first, then the first positive news id is opened, checked as stepup,
        // rare, friend, ticket, free. If none is positive, nothing more happens.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        //ステップアップガシャ
        if ((sData != null) && (sData.gashaRareData != null) && (sData.gashaRareData.news_id > 0)) { um.OnClickHomeBanner(sData.gashaRareData.news_id); }
        //レアガシャ
        else if ((rData != null) && (rData.news_id > 0)) { um.OnClickHomeBanner(rData.news_id); }
        //ドラ子ちゃんガシャ
        else if ((fData != null) && (fData.news_id > 0)) { um.OnClickHomeBanner(fData.news_id); }
        //ユニットチケットガシャ
        else if ((tData != null) && (tData.news_id > 0)) { um.OnClickHomeBanner(tData.news_id); }
        //無料ガシャ
        else if ((freeData != null) && (freeData.gashaRareData != null) && (freeData.gashaRareData.news_id > 0)) { um.OnClickHomeBanner(freeData.gashaRareData.news_id); }
        else { return; }
    }

    /// <summary>
    /// Null items sort before any non-null item and two nulls are equal; otherwise items go by
    /// ascending SortNo, so friend items (99) follow lower numbers.
    /// </summary>
    public static int CompareSortNo(GashaListItem a, GashaListItem b)
    {
        if (a == null)
        {
            if (b == null) return 0;
            else return -1;
        }
        else
        {
            if (b == null) return 1;
            else return a.SortNo.CompareTo(b.SortNo);
        }
    }

    #endregion

    /// <summary>
    /// Set at the end of every Initialize overload.
    /// </summary>
    public uint SortNo;


    /// <summary>
    /// Where this item sits in the list, as reported by GetAnchor.
    /// </summary>
    public enum DetailAnchor
    {
        Top,
        Center,
        Bottom
    }

    //ガシャ番号, ガシャ最大数
    int gasha_no, gasha_max;

    /// <summary>
    /// Stores the item's position and the item count that GetAnchor and SetIndex read; call it
    /// before SetIndex.
    /// </summary>
    public void SetNo(int _no, int _max)
    {
        gasha_no = _no;
        gasha_max = _max;
    }

    /// <summary>
    /// Decides whether the roll list plays for an index. With max 5, Top plays below 1 or above 4
    /// and Bottom plays above 3 or below 0. A middle item plays only at its own index, e.g. item 2
    /// at index 2.
    /// </summary>
    public void SetIndex(int index)
    {
        var anchor = GetAnchor();

        bool isPlay = false;

        switch (anchor)
        {
            case DetailAnchor.Top:
                isPlay = index < 1 || index > gasha_max - 1;
                break;

            case DetailAnchor.Bottom:
                isPlay = index > gasha_max - 2 || 0 > index;
                break;

            default:
                isPlay = index > gasha_no - 1 && index < gasha_no + 1;
                break;
        }

        rollListAdviser.SetPlay(isPlay);
    }

    /// <summary>
    /// With a single item, gasha_no 0 is both first and last, and the Top check wins because it
    /// runs first.
    /// </summary>
    public DetailAnchor GetAnchor()
    {
        if (gasha_no == 0)
            return DetailAnchor.Top;

        if (gasha_no == gasha_max - 1)
            return DetailAnchor.Bottom;

        return DetailAnchor.Center;
    }

    /// <summary>
    /// Set by the ticket overload to the infinity or special background sprite.
    /// </summary>
    public UISprite Ticket_UpBlock;
    public UISprite Ticket_DownBlock;
    /// <summary>
    /// Used for every free gasha button.
    /// </summary>
    public GameObject freeGashaIconPrefab;
}
