/*
 * Fills one shop list row from a product and keeps it current. Awake builds the unit and item
 * icons once, and SetData depends on them. SetData sets the name, the normal or sale price, the
 * point icon colours, the remaining time, the stock and which icon shows, after first clearing the
 * sold-out state. SetSoldOut may mark the row sold out from stock, and LateUpdate may do it later
 * when the end time passes. The stored shop id goes to the page manager when the row is clicked.
 */
using UnityEngine;
using System;

public class NekobaaListItem : LanguageUtil
{
    //ラベル
    public UILabel productName;
    //通常商品のオブジェクト
    public GameObject productObject;
    public UILabel needPoint;
    //セール品のオブジェクト
    public GameObject saleObject;
    public UILabel saleBaseNeedPoint;
    public UILabel saleNewNeedPoint;
    public UILabel saleArrowNeedLabel;
    //在庫オブジェクト
    public UISprite StockBg;
    public UILabel stockNumber;
    //期間限定オブジェクト
    public GameObject limitedObject;
    public UILabel releaseEndTime;
    //推奨マーク
    public UITexture recommendMark;

    //兵士アイコンのアンカー.
    public GameObject unitIconAnchor;
    //兵士アイコンのプレハブ.
    public GameObject unitIconPrefab;
    public GameObject unitIconTexturePrefab;
    UnitIconBase unitIconBase;
    //プレゼントアイテムアイコンのアンカー.
    public GameObject presentItemIconAnchor;
    //プレゼントアイテムアイコンのプレハブ.
    public GameObject presentItemIconPrefab;
    PresentIconBase presentItemIconBase;

    //新商品マーク
    public GameObject newMark;

    //売り切れ中オブジェクト
    public GameObject soldOut;
    //売り切れ中オブジェクト(期間限定時)
    public GameObject soldOutLimited;

    //ボタンを管理するオブジェクト
    public GameObject buttonParent;
    //購入ボタン
    public CommonButtonSetting buyButton;

    //色を変更するUISpriteの配列.
    public UISprite[] pointMarks;

    //商品id.
    private uint shopId;
    //販売終了時間.
    DateTime endTime = new DateTime();

    //メモリの事前確保.
    public void Awake()
    {
        //イニシャイズ.
        unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, unitIconAnchor.transform);
        // The texture is parented under the new unit icon and handed to it, so the icon has its
        // own texture object.
        unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
        presentItemIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemIconPrefab, presentItemIconAnchor.transform);
    }

    //データのセット.
    public void SetData(InfiniteScrollNekobaaListItem.Product _product, bool isDialog = false)
    {
        //購入に必要なデータを保存.
        shopId = _product.shopId;

        //商品名を設定する.
        productName.text = _product.itemName;

        //セール商品かどうかを切り替える.
        productObject.SetActive(!_product.isSale);
        saleObject.SetActive(_product.isSale);

        //プレイヤーのポイント
        GameConfig.PresentItemType consumePointType = (GameConfig.PresentItemType)_product.consumeItemData.type;
        // Only limited gems need an item id to pick which balance to read; every other point type
        // uses 0.
        uint pointId = (consumePointType == GameConfig.PresentItemType.Gem_Limited) ? _product.consumeItemData.id : 0;  //初期化
        uint playerPoint = ed.getPlayerConsumePointUnlimit(consumePointType, pointId);

        //アイコンの色を調整する
        if (pointMarks != null && pointMarks.Length > 0)
        {
            string balloonSpriteName = GameConfig.GetPointItemIconName(consumePointType, pointId);
            for (int i = 0; i < pointMarks.Length; ++i)
            {
                GameConfig.CustomPointItemIcon(pointMarks[i], consumePointType, balloonSpriteName);
            }
        }

        //必要なポイントを設定する.
        string baseNeedPoint = _product.consumeItemData.num.ToString();
        string saleNeedPoint = _product.practicalNum.ToString();

        //ラベルを設定.
        saleBaseNeedPoint.text = string.Format("[A0A0A0]{0}[FFFFFF]", baseNeedPoint);
        saleArrowNeedLabel.text = "→";
        saleNewNeedPoint.text = string.Format("[FFEF37]{0}", saleNeedPoint);

        needPoint.text = _product.practicalNum.ToString();

        //販売終了日時を格納.
        endTime = _product.isSale ? _product.saleEndTime : _product.releaseEndTime;

        //期間限定かどうかを切り替える.
        bool isStandingEvent = TimeUtility.IsStandingEvent(endTime);
        limitedObject.SetActive(!isStandingEvent);
        releaseEndTime.text = ed.GetRemainTime(endTime);

        //購入できない時.
        bool isPossibleBuy = (_product.practicalNum > playerPoint);

        //売り切れ時の初期化.
        soldOut.SetActive(false);
        //色を初期化.
        changeGrayColor(false);

        //在庫処理.
        if (_product.isLimitedNumber == true || (_product.isSale == true && _product.stockNumberBySale > 0))
        {
            //残り在庫数.
            int stock = (_product.isSale && _product.stockNumberBySale > 0) ? _product.stockNumberBySale : _product.stockNumber;
            string shopId = _product.shopId.ToString();
            if (consumePointType != GameConfig.PresentItemType.Gem_Limited)
            {
                // The player's bought count is kept in one of two tables by point type and
                // subtracted, e.g. stock 5 minus 5 bought leaves 0, which marks the row sold out.
                if (ed.userInfo.playerData.u_jewel_shop.ContainsKey(shopId) == true)
                {
                    stock -= ed.userInfo.playerData.u_jewel_shop[shopId].get_count;
                }
            }
            else
            {
                if (ed.userInfo.playerData.u_jewel_shop_limited.ContainsKey(shopId) == true)
                {
                    stock -= ed.userInfo.playerData.u_jewel_shop_limited[shopId].get_count;
                }
            }

            if (stock < 1)
            {
                stock = 0; // 在庫数が0になることがあるため初期化しておく
                // Setting the flag keeps the buy button greyed when the grey-out mode is set again
                // further down.
                isPossibleBuy = true;
                SetSoldOut(endTime);
            }
            // The language template is filled with colour tags and the remaining count; without a
            // stock limit the count is replaced by another language string.
            stockNumber.text = string.Format(ed.GetLanguageData("common_name_554"), "[FFFFFF]", "[FFEF37]", stock, "[FFFFFF]");
        }
        else
        {
            stockNumber.text = string.Format(ed.GetLanguageData("common_name_554"), "[FFFFFF]", "[FFFFFF]", ed.GetLanguageData("common_name_553"), "[FFFFFF]");
        }

        // In dialog mode the new and recommend marks and the buttons are hidden.
        if (!isDialog)
        {
            newMark.SetActive(_product.isNew);
            recommendMark.enabled = _product.isLimitedTime;

            //ボタンの表示を切り替える.
            buttonParent.SetActive(true);
            //購入できない時はボタンをグレーアウトさせる.
            buyButton.ChangeGrayOutMode(isPossibleBuy);
        }
        else
        {
            newMark.SetActive(false);
            recommendMark.enabled = false;

            //ボタンの表示を隠す.
            buttonParent.SetActive(false);
        }

        // Type 1 shows the unit icon; every other type shows the item icon, and the unused anchor
        // is hidden.
        if (_product.getItemData.type == 1)
        {
            // A null or empty list is given one zero entry before the unit icon is built from the
            // data.
            if (_product.getItemData.exlimit_count == null || _product.getItemData.exlimit_count.Length == 0)
            {
                _product.getItemData.exlimit_count = new ushort[1];
            }

            unitIconAnchor.SetActive(true);
            unitIconBase.EditUnitData(true, true, false, _product.getItemData, false);
            presentItemIconAnchor.SetActive(false);
        }
        else
        {
            presentItemIconAnchor.SetActive(true);
            presentItemIconBase.EditItemData(_product.getItemData);
            unitIconAnchor.SetActive(false);
        }
    }

    //売り切れ処理.
    private void SetSoldOut(DateTime _endTime)
    {
        //多重初期化の防止.
        if (soldOut.gameObject.activeSelf)
        {
            return;
        }

        soldOut.SetActive(true);
        newMark.SetActive(false);

        //色を灰色に .
        changeGrayColor(true);

        //購入できないのでボタンをグレーアウトさせる.
        buyButton.ChangeGrayOutMode(true);
    }
    //残り時間の処理.
    void LateUpdate()
    {
        if (!releaseEndTime.gameObject.activeSelf)
        {
            return;
        }

        // The remaining time is refreshed each frame while the label is active; once the end time
        // has closed, the row is marked sold out.
        releaseEndTime.text = ed.GetRemainTime(endTime);

        if (!ed.IsCloseDateTime(endTime))
        {
            return;
        }

        SetSoldOut(endTime);
    }
    //アイテム選択.
    public void OnClickSelectProduct()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // The current scene cache is cast to the shop page manager, which receives the stored shop
        // id before the move to its confirm page.
        NekobaaPageManager nbpm = (NekobaaPageManager)SingleObject<SceneManager>.instance.GetNowSceneCache();
        //商品idの保存.
        nbpm.selectShopItemId = shopId;
        sm.TransitTo(nbpm.confirmPage);
        return;
    }

    //売り切れなどが発生時の変更処理.
    public void changeGrayColor(bool isGray)
    {
        //売り切れの場合.
        if (isGray)
        {
            StockBg.color = Color.gray;
            stockNumber.color = Color.gray;
            recommendMark.color = Color.gray;
            // The limited sold-out overlay follows the limited object's state, so SetData sets
            // that object before it can call SetSoldOut.
            soldOutLimited.SetActive(limitedObject.activeSelf);
        }
        else
        {
            StockBg.color = Color.white;
            stockNumber.color = Color.white;
            recommendMark.color = Color.white;
            soldOutLimited.SetActive(false);
        }
    }
}
