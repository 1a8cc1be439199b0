/*
 * Sends shop, purchase-verification, item-purchase and account-transfer requests to the server,
 * and folds each successful response into player and startup state. It also answers local
 * questions about products, age-based spending limits and purchase bonuses from the cached
 * startUpData. Each request method follows the same sequence: call cm.ConnectOpen, build a typed
 * request body, build the common header, POST to syvalixURL plus an endpoint path, parse the reply
 * into the shared resData field, then branch on IsRequestOK. Both IsRequestOK and
 * cm.OpenNetwokError receive a lambda that calls the same method again with the same arguments, so
 * any retry rebuilds the whole request. The lookup helpers return null, an empty list or 0 while
 * startUpData is null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Net;

/// <summary>
/// 通信管理クラス
/// </summary>
public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// android商品情報のベリファイ
	/// </summary>
	public void AndroidVerify(string _purchase_data,string _signature,Action<CommonData> _success)
	{
		// Any UnityException raised inside this block is caught by the empty catch below and
		// dropped, so the caller gets no callback and no error for that case; every request method
		// in this class uses the same guard.
		try
		{
			//通信中を通知
			cm.ConnectOpen();
			//body
			AndroidVerifyRequestBodyData body = new AndroidVerifyRequestBodyData(this,_purchase_data,_signature);
            //ヘッダーを設定
            Dictionary<string,string> header = GetCommonRequestHeader(body);
            //POSTで通信開始
            hc.POST(
				syvalixURL + "api/shop/androidverify.json",
                header,
                body,
				(successText)=>{		//データ受信処理

					// resData is a single field shared by every request here, so it always holds
					// whichever response was parsed most recently.
					resData = HttpConnect.JsonToObject<ResAndroidVerify>(successText);
					// The lambda passed to IsRequestOK captures the original purchase data,
					// signature and callback, so a retry re-sends the identical verification.
					switch(IsRequestOK(resData,()=>{AndroidVerify(_purchase_data,_signature,_success);})){

					case ResponseType.Success:	//リクエスト正常
						// The cast cannot fail here because resData was just assigned from a
						// ResAndroidVerify parse.
						androidVerifyData = (ResAndroidVerify)resData;
						// The server-reported purchase total stored here is the running amount
						// that IsProductLimit adds a new price to when checking the age limit.
						purchase_price = androidVerifyData.purchase_price;
						// Box fields are copied before the status, sale-count and bonus updates,
						// and _success runs only after all of them, so the callback sees fully
						// updated state.
						SetResAndroidVerify(androidVerifyData);
						ed.userInfo.SetPlayerStatusData(androidVerifyData.u_status);
						ed.AddProductSaleCount(androidVerifyData.u_product_sale);
						ed.userInfo.SetPlayerPurchaseBonusData(androidVerifyData.u_product_bonus);
						_success(resData);
						break;
					// On ResourceError the raw response still goes to the caller so it can read
					// the status itself; no local state is changed.
					case ResponseType.ResourceError:
						_success(resData);
						break;
					// NetworkError returns without calling _success, so the caller's callback does
					// not run on this path.
					case ResponseType.NetworkError:
						break;
					}
				},(failedText)=>{		//データ受信失敗
					// A transport failure passes cm.OpenNetwokError a lambda that repeats the
					// whole call, including cm.ConnectOpen and a fresh body.
					cm.OpenNetwokError(()=>{AndroidVerify(_purchase_data,_signature,_success);});
				});
		}
		catch(UnityException){}
	}
	/// <summary>
	/// Copies box_hash and box_count from the Android verification response onto this manager; the
	/// iOS and jewel-shop responses use their own copies of the same two assignments.
	/// </summary>
	private void SetResAndroidVerify(ResAndroidVerify resData)
	{
		this.box_hash = resData.box_hash;
		this.box_count = resData.box_count;
	}
	/// <summary>
	/// ios 商品情報をチェック
	/// </summary>
	public void IosCheck(string _platform_product_id,ushort _product_limit_id,Action<CommonData> _success)
	{
		// The product limit id may be changed below before it is sent, and the retry lambdas
		// capture the changed value.
		try
		{
			//通信中を通知
			cm.ConnectOpen();
			// When the user's limit-lift flag is non-zero, the limit id sent is forced to 0. For
			// example, flag 0 with id 3 sends 3, while flag 1 with id 3 sends 0.
			_product_limit_id = ed.userInfo.product_limit_lift_flag == 0 ? _product_limit_id : (ushort)0;
            //body
            IosCheckRequestBodyData body = new IosCheckRequestBodyData(this, _platform_product_id, _product_limit_id);
            //ヘッダーを設定
            Dictionary<string, string> header = GetCommonRequestHeader(body);
            //POSTで通信開始
            hc.POST(
                syvalixURL + "api/shop/ioscheck.json",
                header,
                body,
                (successText)=>{		//データ受信処理
                    // Parsed only as CommonData; a successful check updates no local state and
                    // just hands the response to the caller.
                    resData = HttpConnect.JsonToObject<CommonData>(successText);
                    switch (IsRequestOK(resData, () => { IosCheck(_platform_product_id, _product_limit_id, _success); }))
                    {
                    case ResponseType.Success:  //リクエスト正常
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    }
                },(failedText)=>{		//データ受信失敗
                    // The retry repeats the call with the already-adjusted limit id; since the
                    // flag is rechecked at 70, it resolves the same way unless the flag changed in
                    // between.
                    cm.OpenNetwokError(()=>{IosCheck(_platform_product_id,_product_limit_id,_success);});
                });
        }
        catch(UnityException){}
	}
	/// <summary>
	/// ios アイテム情報のベリファイ
	/// </summary>
	public void IosVerify(string _receipt,Action<CommonData> _success)
	{
		// Follows the same steps as AndroidVerify but sends only the receipt, to the iOS verify
		// endpoint.
		try
		{
			//通信中を通知
			cm.ConnectOpen();
			//body
			IosVerifyRequestBodyData body = new IosVerifyRequestBodyData(this,_receipt);
            //ヘッダーを設定
            Dictionary<string,string> header = GetCommonRequestHeader(body);
            //POSTで通信開始
            hc.POST(
				syvalixURL + "api/shop/iosverify.json",
                header,
                body,
				(successText)=>{		//データ受信処理
					// Parsed as ResIosVerify so the cast at 122 is valid on success.
					resData = HttpConnect.JsonToObject<ResIosVerify>(successText);
					switch(IsRequestOK(resData,()=>{IosVerify(_receipt,_success);})){

					case ResponseType.Success:	//リクエスト正常
						iosVerifyData = (ResIosVerify)resData;
						// Replaces the stored purchase total with the server's figure;
						// IsProductLimit later compares it against the age-band limit.
						purchase_price = iosVerifyData.purchase_price;
						SetResIosVerify(iosVerifyData);
						ed.userInfo.SetPlayerStatusData(iosVerifyData.u_status);
						ed.AddProductSaleCount(iosVerifyData.u_product_sale);
						ed.userInfo.SetPlayerPurchaseBonusData(iosVerifyData.u_product_bonus);
						_success(resData);
						break;
					case ResponseType.ResourceError:
						_success(resData);
						break;
					case ResponseType.NetworkError:
						break;
					}
				},(failedText)=>{		//データ受信失敗
					cm.OpenNetwokError(()=>{IosVerify(_receipt,_success);});
				});
		}
		catch(UnityException){}
	}
	/// <summary>
	/// Same two-field copy as SetResAndroidVerify, taking its values from the iOS verification
	/// response.
	/// </summary>
	private void SetResIosVerify(ResIosVerify resData)
	{
		this.box_hash = resData.box_hash;
		this.box_count = resData.box_count;
	}
	/// <summary>
	/// ジュエルショップ購入
	/// </summary>
	public void JewelShop(uint _jewel_shop_id,Action<CommonData> _success)
	{
		// Buys a jewel-shop entry identified by _jewel_shop_id and updates status and per-entry
		// jewel-shop records on success.
		try
		{
			//通信中を通知
			cm.ConnectOpen();
			//body
			JewelShopRequestBodyData body = new JewelShopRequestBodyData(this,_jewel_shop_id);
            //ヘッダーを設定
            Dictionary<string,string> header = GetCommonRequestHeader(body);
            //POSTで通信開始
            hc.POST(
				syvalixURL + "api/shop/jewelshop.json",
                header,
                body,
				(successText)=>{		//データ受信処理

					resData = HttpConnect.JsonToObject<ResJewelShop>(successText);
					// The result is kept in a local before switching, which behaves the same as
					// switching on the call directly.
					ResponseType ret = IsRequestOK(resData,()=>{JewelShop(_jewel_shop_id,_success);});
					switch(ret){

					case ResponseType.Success:	//リクエスト正常
						jewelShopData = (ResJewelShop)resData;
						SetJewelShop(jewelShopData);
						// Status is replaced as a whole object, while the jewel-shop records below
						// are merged key by key.
						ed.userInfo.playerData.u_status = jewelShopData.u_status;
						// Keys in the response overwrite or add entries in the player's
						// u_jewel_shop; keys absent from the response keep their old values. An
						// empty response dictionary changes nothing.
						foreach(string key in jewelShopData.u_jewel_shop.Keys){
							ed.userInfo.playerData.u_jewel_shop[key] = jewelShopData.u_jewel_shop[key];
						}
						_success(resData);
						break;
					case ResponseType.ResourceError:
						_success(resData);
						break;
					case ResponseType.NetworkError:
						break;
					}
				},(failedText)=>{		//データ受信失敗
					cm.OpenNetwokError(()=>{JewelShop(_jewel_shop_id,_success);});
				});
		}
		catch(UnityException){}
	}
	/// <summary>
	/// Copies box_hash and box_count from the jewel-shop purchase response.
	/// </summary>
	private void SetJewelShop(ResJewelShop resData)
	{
		this.box_hash = resData.box_hash;
		this.box_count = resData.box_count;
	}
	/// <summary>
	/// ジュエルショップ購入(期間限定)
	/// </summary>
	public void JewelShopLimited(uint _jewel_shop_limited_id,Action<CommonData> _success)
	{
		// Limited-time variant of JewelShop; on success it merges two player dictionaries instead
		// of replacing status.
		try
		{
			//通信中を通知
			cm.ConnectOpen();
			//body
			JewelShopLimitedRequestBodyData body = new JewelShopLimitedRequestBodyData(this,_jewel_shop_limited_id);
            //ヘッダーを設定
            Dictionary<string,string> header = GetCommonRequestHeader(body);
            //POSTで通信開始
            hc.POST(
				syvalixURL + "api/shop/jewelshoplimited.json",
                header,
                body,
                (successText) => {		//データ受信処理

				// Parsed as ResJewelShopLimited so the cast at 222 holds on success.
				resData = HttpConnect.JsonToObject<ResJewelShopLimited>(successText);
					ResponseType ret = IsRequestOK(resData,()=>{JewelShopLimited(_jewel_shop_limited_id,_success);});
					switch(ret){

					case ResponseType.Success:	//リクエスト正常
						jewelShopLimitedData = (ResJewelShopLimited)resData;
						SetJewelShopLimited(jewelShopLimitedData);
						// Merges per-key into u_jewel_limited: matching keys are overwritten, new
						// keys added and other keys left as they were.
						foreach(string key in jewelShopLimitedData.u_jewel_limited.Keys){
							ed.userInfo.playerData.u_jewel_limited[key] = jewelShopLimitedData.u_jewel_limited[key];
						}
						// Same per-key merge for u_jewel_shop_limited; it runs after the first
						// merge, and the two do not depend on each other.
						foreach(string key in jewelShopLimitedData.u_jewel_shop_limited.Keys){
							ed.userInfo.playerData.u_jewel_shop_limited[key] = jewelShopLimitedData.u_jewel_shop_limited[key];
						}
						_success(resData);
						break;
					case ResponseType.ResourceError:
						_success(resData);
						break;
					case ResponseType.NetworkError:
						break;
					}
				},(failedText)=>{		//データ受信失敗
					cm.OpenNetwokError(()=>{JewelShopLimited(_jewel_shop_limited_id,_success);});
				});
		}
		catch(UnityException){}
	}
	/// <summary>
	/// Copies box_hash and box_count from the limited jewel-shop response.
	/// </summary>
	private void SetJewelShopLimited(ResJewelShopLimited resData)
	{
		this.box_hash = resData.box_hash;
		this.box_count = resData.box_count;
	}
	/// <summary>
	/// ジュエルショップリスト(期間限定)
	/// </summary>
	public void JewelShopLimitedList(Action<CommonData> _success)
	{
		// Fetches the limited jewel-shop list and replaces the cached master and player
		// collections wholesale.
		try
		{
			//通信中を通知
			cm.ConnectOpen();
			//body
			JewelShopLimitedListRequestBodyData body = new JewelShopLimitedListRequestBodyData(this);
            //ヘッダーを設定
            Dictionary<string,string> header = GetCommonRequestHeader(body);
            //POSTで通信開始
            hc.POST(
				syvalixURL + "api/shop/jewelshoplimitedlist.json",
				header,
                body,
				(successText)=>{		//データ受信処理
					resData = HttpConnect.JsonToObject<ResJewelShopLimitedList>(successText);
					switch(IsRequestOK(resData,()=>{JewelShopLimitedList(_success);})){
					case ResponseType.Success:	//リクエスト正常
						// Unlike the purchase methods, which merge key by key, this replaces all
						// four collections outright, so entries missing from the response are
						// dropped locally.
						jewelShopLimitedListData = (ResJewelShopLimitedList)resData;
						startUpData.m_jewel_limited_open = jewelShopLimitedListData.m_jewel_limited_open;
						startUpData.m_jewel_shop_limited = jewelShopLimitedListData.m_jewel_shop_limited;
						ed.userInfo.playerData.u_jewel_limited = jewelShopLimitedListData.u_jewel_limited;
						ed.userInfo.playerData.u_jewel_shop_limited = jewelShopLimitedListData.u_jewel_shop_limited;
						_success(resData);
						break;
					case ResponseType.ResourceError:
						_success(resData);
						break;
					case ResponseType.NetworkError:
						break;
					}
				},(failedText)=>{		//データ受信失敗
					cm.OpenNetwokError(()=>{JewelShopLimitedList(_success);});
				});
		}
		catch(UnityException){}
	}
	/// <summary>
	/// ジュエルショップリスト
	/// </summary>
	public void JewelShopList(Action<CommonData> _success)
	{
		try
		{
			//通信中を通知
			cm.ConnectOpen();
			//body
			JewelShopListRequestBodyData body = new JewelShopListRequestBodyData(this);
            //ヘッダーを設定
            Dictionary<string,string> header = GetCommonRequestHeader(body);
            //POSTで通信開始
            hc.POST(
				syvalixURL + "api/shop/jewelshoplist.json",
                header,
                body,
				(successText)=>{		//データ受信処理
					// Parsed as ResJewelShopList so the cast at 312 holds on success.
					resData = HttpConnect.JsonToObject<ResJewelShopList>(successText);
					switch(IsRequestOK(resData,()=>{JewelShopList(_success);})){
					case ResponseType.Success:	//リクエスト正常
						jewelShopListData = (ResJewelShopList)resData;
						// Only the cached jewel-shop master list is replaced; no player data is
						// touched.
						startUpData.m_jewel_shop = jewelShopListData.m_jewel_shop;
						_success(resData);
						break;
					case ResponseType.ResourceError:
						_success(resData);
						break;
					case ResponseType.NetworkError:
						break;
					}
				},(failedText)=>{		//データ受信失敗
					cm.OpenNetwokError(()=>{JewelShopList(_success);});
				});
		}
		catch(UnityException){}
	}
	/// <summary>
	/// 商品情報をチェック
	/// </summary>
	public void Productcheck(Action<CommonData> _success)
	{
		// Refreshes product master data and player purchase data, and may persist user info when
		// the limit-lift flag or the birthday state changes.
		try
		{
			//通信中を通知
			cm.ConnectOpen();
			//body
			ProductcheckRequestBodyData body = new ProductcheckRequestBodyData(this);
            //ヘッダーを設定
            Dictionary<string,string> header = GetCommonRequestHeader(body);
            //POSTで通信開始
            hc.POST(
				syvalixURL + "api/shop/productcheck.json",
                header,
                body,
				(successText)=>{		//データ受信処理
					resData = HttpConnect.JsonToObject<ResProductcheck>(successText);
					ResponseType ret = IsRequestOK(resData,()=>{Productcheck(_success);});
					switch(ret){

					case ResponseType.Success:	//リクエスト正常
						// isSave records whether anything that needs ed.userInfo.Save changed, so
						// Save runs at most once per response.
						bool isSave = false;
						ResProductcheck productResData = (ResProductcheck)resData;
						// Each collection replaces the cached one only when the response has it
						// non-null and non-empty, so an empty or missing list keeps the previous
						// cache rather than clearing it.
						if(productResData.m_product_limit != null && productResData.m_product_limit.Count > 0)
						{
							startUpData.m_product_limit = productResData.m_product_limit;
						}
						if(productResData.m_product != null && productResData.m_product.Count > 0)
						{
							startUpData.m_product = productResData.m_product;
						}
						if(productResData.m_product_bonus != null && productResData.m_product_bonus.Count > 0)
						{
							startUpData.m_product_bonus = productResData.m_product_bonus;
						}
						if(productResData.u_product_sale != null && productResData.u_product_sale.Count > 0)
						{
							ed.userInfo.playerData.u_product_sale = productResData.u_product_sale;
						}
						if(productResData.u_product_bonus != null && productResData.u_product_bonus.Count > 0)
						{
							ed.userInfo.playerData.u_product_bonus = productResData.u_product_bonus;
						}
						// The local flag is overwritten and marked for saving only when it differs
						// from the server's value; an equal value causes no save.
						if(productResData.product_limit_lift_flag != ed.userInfo.product_limit_lift_flag)
						{
							isSave = true;
							ed.userInfo.product_limit_lift_flag = productResData.product_limit_lift_flag;
						}
						// Any non-zero birthday_reset_flag clears the stored birthday and marks
						// user info for saving.
						if(productResData.birthday_reset_flag != 0)
						{
							isSave = true;
							ed.userInfo.ClearBirthDay();
						}
						// Saving happens after every in-memory update above and before _success,
						// so the callback sees persisted state.
						if(isSave == true)
						{
							ed.userInfo.Save();
						}
						_success(resData);
						break;
					case ResponseType.ResourceError:
						_success(resData);
						break;
					case ResponseType.NetworkError:
						break;
					}
				},(failedText)=>{		//データ受信失敗
					cm.OpenNetwokError(()=>{Productcheck(_success);});
				});
		}
		catch(UnityException){}
	}
	//--------------
	//アイテム購入
	//--------------
	/// <summary>
	/// PvPスタミナ補充
	/// </summary>
	public void PvPEnergy(Action<CommonData> _success)
	{
		// Buys a PvP stamina refill and applies the returned status.
		try
		{
			//通信中を通知
			cm.ConnectOpen();
			//body
			PvPEnergyRequestBodyData body = new PvPEnergyRequestBodyData(this);
            //ヘッダーを設定
            Dictionary<string,string> header = GetCommonRequestHeader(body);
            //POSTで通信開始
            hc.POST(
				syvalixURL + "api/shop/pvpenergy.json",
                header,
                body,
				(successText)=>{		//データ受信処理
					resData = HttpConnect.JsonToObject<ResPvPEnergy>(successText);
					switch(IsRequestOK(resData,()=>{PvPEnergy(_success);})){

					case ResponseType.Success:	//リクエスト正常
						pvpEnergyData = (ResPvPEnergy)resData;
						// The status is stored on playerData and also passed to
						// ed.SetPvPStaminaData with true; both use the same response object.
						ed.userInfo.playerData.u_status = pvpEnergyData.u_status;
						ed.SetPvPStaminaData(pvpEnergyData.u_status,true);
						_success(resData);
						break;
					case ResponseType.ResourceError:
						_success(resData);
						break;
					case ResponseType.NetworkError:
						break;
					}
				},(failedText)=>{		//データ受信失敗
					cm.OpenNetwokError(()=>{PvPEnergy(_success);});
				});
		}
		catch(UnityException){}
	}
	//---------
	//カード召喚
	//---------
    /// <summary>
    /// カード召喚オーバー時のキャラクタリスト
    /// </summary>
	public void ShopCharaList(Action<CommonData> _success)
	{
		// Requests the character list and stores the returned status before the callback runs.
		try
		{
			//通信中を通知
			cm.ConnectOpen();
			//body
			ShopCharaListRequestBodyData body = new ShopCharaListRequestBodyData(this);
            //ヘッダーを設定
            Dictionary<string,string> header = GetCommonRequestHeader(body);
            //POSTで通信開始
            hc.POST(
				syvalixURL + "api/shop/charaList.json",
                header,
                body,
				(successText)=>{		//データ受信処理
					resData = HttpConnect.JsonToObject<ResShopCharaList>(successText);
					switch(IsRequestOK(resData,()=>{ShopCharaList(_success);})){
					case ResponseType.Success:	//リクエスト正常
						shopCharaListData = (ResShopCharaList)resData;
						// Only u_status is copied into player data; the list itself is reachable
						// through shopCharaListData and the response passed to _success.
						ed.userInfo.playerData.u_status = shopCharaListData.u_status;
						_success(resData);
						break;
					case ResponseType.ResourceError:
						_success(resData);
						break;
					case ResponseType.NetworkError:
						break;
					}
				},(failedText)=>{		//データ受信失敗
					cm.OpenNetwokError(()=>{ShopCharaList(_success);});
				});
		}
		catch(UnityException){}
	}
    /// <summary>
	/// カード召喚オーバー時のフレンドリスト
	/// </summary>
	public void ShopFriendList(Action<CommonData> _success)
	{
		// Unlike the other requests here, this one calls _success once after the switch whatever
		// the outcome.
		try
		{
			//通信中を通知
			cm.ConnectOpen();
			//body
			ShopFriendListRequestBodyData body = new ShopFriendListRequestBodyData(this);
            //ヘッダーを設定
            Dictionary<string,string> header = GetCommonRequestHeader(body);
			//POSTで通信開始
			hc.POST(
				syvalixURL + "api/shop/friendList.json",
                header,
                body,
				(successText)=>{		//データ受信処理
					resData = HttpConnect.JsonToObject<ResShopFriendList>(successText);
					switch(IsRequestOK(resData,()=>{ShopFriendList(_success);})){
					case ResponseType.Success:	//リクエスト正常
						// On success the response is stored and the player's status replaced
						// before the shared callback at 516.
						shopFriendListData = (ResShopFriendList)resData;
						ed.userInfo.playerData.u_status = shopFriendListData.u_status;
						break;
					case ResponseType.ResourceError:
						break;
					case ResponseType.NetworkError:
						break;
					}
					// Runs for Success, ResourceError and NetworkError alike, so the callback must
					// check resData's status itself.
					_success(resData);
				},(failedText)=>{		//データ受信失敗
					// On transport failure the whole call is retried through cm.OpenNetwokError
					// rather than calling _success.
					cm.OpenNetwokError(()=>{ShopFriendList(_success);});
				});
		}
		catch(UnityException){}
	}
	/// <summary>
	/// スタミナ補充
	/// </summary>
	public void Stamina(Action<CommonData> _success)
	{
		// Buys a stamina refill and replaces the player's status from the response.
		try
		{
			//通信中を通知
			cm.ConnectOpen();
			//body
			StaminaRequestBodyData body = new StaminaRequestBodyData(this);
            //ヘッダーを設定
            Dictionary<string,string> header = GetCommonRequestHeader(body);
            //POSTで通信開始
            hc.POST(
				syvalixURL + "api/shop/stamina.json",
                header,
                body,
				(successText)=>{		//データ受信処理
					resData = HttpConnect.JsonToObject<ResStamina>(successText);
					switch(IsRequestOK(resData,()=>{Stamina(_success);})){
					case ResponseType.Success:	//リクエスト正常
						staminaData = (ResStamina)resData;
						// The whole status object is replaced, not merged.
						ed.userInfo.playerData.u_status = staminaData.u_status;
						_success(resData);
						break;
					case ResponseType.ResourceError:
						_success(resData);
						break;
					case ResponseType.NetworkError:
						break;
					}
				},(failedText)=>{		//データ受信失敗
					cm.OpenNetwokError(()=>{Stamina(_success);});
				});
		}
		catch(UnityException){}
	}
    /// <summary>
    /// 引き継ぎ
    /// </summary>
    public void Input(ulong _public_id,string _transfer_code,Action<CommonData> _success)
    {
        // Sends an account-transfer input with a public id and transfer code; the header is built
        // with INVALID_COUNTRY_CODE instead of the default used by the other requests.
        try
        {
            //通信中を通知
            cm.ConnectOpen();

            //body
            InputRequestBodyData body = new InputRequestBodyData(this,_public_id,_transfer_code);

            //ヘッダーを設定
            Dictionary<string, string> header = GetCommonRequestHeader(body, INVALID_COUNTRY_CODE);

            //POSTで通信開始
            hc.POST(
                syvalixURL + "api/transfer/input.json",
                header,
                body,
                (successText) => {		//データ受信処理
                    resData = HttpConnect.JsonToObject<ResInput>(successText);
                    ResponseType ret = IsRequestOK(resData, () => { Input(_public_id, _transfer_code, _success); });
                    switch (ret)
                    {
                    case ResponseType.Success:  //リクエスト正常
                        // The as-cast gives the typed transfer response; it is non-null here
                        // because resData was just parsed as ResInput.
                        ResInput resInput = resData as ResInput;
                        // A server-side success is turned into a local failure when the returned
                        // country code is unusable: status_code is set to 400 before the callback,
                        // so the caller sees an error.
                        if(!this.SetResInput(resInput))
                        {
                            resData.status_code = 400;
                        }
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    }
                }, (failedText) => {		//データ受信失敗
                    cm.OpenNetwokError(() => { Input(_public_id, _transfer_code, _success); });
                });
        }
        catch (UnityException) { }
    }
    /// <summary>
    /// Validates the transfer response's country code and, only if it passes, applies it and resets
    /// local user state; on false, nothing has been changed.
    /// </summary>
    private bool SetResInput(ResInput resData)
    {
        //国コードが取得できない場合は不正
        string countryCode = resData.country;
        // A null or empty country code fails at once, before any lookup.
        if(string.IsNullOrEmpty(countryCode))
        {
            return false;
        }
        //国コードが不正な場合もエラー
        CountryListAsset.CountryAssetData data = ed.rm.GetCountryData(countryCode);
        // A code with no matching entry in ed.rm's country data also fails, and user info is left
        // as it was.
        if(data == null)
        {
            return false;
        }
        // country_code is set before ed.userInfo.Reset and ed.SetInAppFirstBattleClear run, so
        // both calls happen with the new code already assigned.
        ed.userInfo.country_code = countryCode;
        ed.userInfo.Reset();
        ed.SetInAppFirstBattleClear();
        return true;
    }
    /// <summary>
    /// 引き継ぎコードの取得
    /// </summary>
    public void Publish(Action<CommonData> _success)
	{
		// Requests a transfer code and stores the result in user info on success.
		try
		{
			//通信中を通知
			cm.ConnectOpen();

			//body
			PublishRequestBodyData body = new PublishRequestBodyData(this);

            //ヘッダーを設定
            Dictionary<string,string> header = GetCommonRequestHeader(body);

            //POSTで通信開始
            hc.POST(
				syvalixURL + "api/transfer/publish.json",
                header,
                body,
				(successText)=>{		//データ受信処理

					resData = HttpConnect.JsonToObject<ResPublish>(successText);
					switch(IsRequestOK(resData,()=>{Publish(_success);})){

					case ResponseType.Success:	//リクエスト正常
						// The full ResPublish response is handed to ed.userInfo.SetPublishData
						// before the callback runs.
						ed.userInfo.SetPublishData((ResPublish)resData);
						_success(resData);
						break;
					case ResponseType.ResourceError:
						_success(resData);
						break;
					case ResponseType.NetworkError:
						break;
					}
				},(failedText)=>{		//データ受信失敗
					cm.OpenNetwokError(()=>{Publish(_success);});
				});
		}
		catch(UnityException){}
	}
	/// <summary>
	/// アセットコンバート情報の設定
	/// </summary>
	public List<AssetBundleAssetData> asset_bundle_list_first { get; private set; }

	/// <summary>
	/// Stores the given list reference as-is, so later changes the caller makes to that list are
	/// visible through asset_bundle_list_first.
	/// </summary>
	public void SetAssetConvertDataFirst(List<AssetBundleAssetData> _asset_bundle_list)
	{
		asset_bundle_list_first = _asset_bundle_list;
	}
    /// <summary>
    /// アセットコンバート情報の設定
    /// </summary>
    public List<AssetBundleAssetData> asset_bundle_list { get; private set; }

	/// <summary>
	/// Stores the caller's list reference as-is; no copy is made.
	/// </summary>
	public void SetAssetConvertData(List<AssetBundleAssetData> _asset_bundle_list)
	{
		asset_bundle_list = _asset_bundle_list;
	}
	/// <summary>
	/// The array overload copies elements into a new list, so later changes to the array are not
	/// seen; a null array makes the List constructor throw ArgumentNullException.
	/// </summary>
	public void SetAssetConvertData(AssetBundleAssetData[] _asset_bundle_list)
	{
		asset_bundle_list = new List<AssetBundleAssetData>(_asset_bundle_list);
	}
    //起動情報
    public ResStartUp startUpData { get; private set; }

    //=========================
    // アイテム購入関連
    //=========================
    /// <summary>
    /// 商品が現在購入可能な状態ではない場合はfalse
    /// 購入可能な状態の場合はtrue
    /// </summary>
    private bool IsOpenDateProductData(ushort _product_id)
    {
        // True only when GetMasterProductData finds a product with this id whose open period is
        // current.
        ProductData data = GetMasterProductData(_product_id);
        if (data == null)
        {
            return false;
        }
        return true;
    }
	//--------------------
	//年齢制限
	//--------------------
	/// <summary>
	/// 課金処理後の自分の支払額に対して年齢制限に引っかかるかどうかをチェック
	/// </summary>
	/// <returns>true:有効、false:無効</returns>
	/// <param name="_price">課金額</param>
	/// <param name="_age">自分の年齢</param>
	public bool IsProductLimit(uint _price,ushort _age)
	{
		// Outside the Japan ROM every purchase is allowed, whatever the age or price.
		if(SystemConfig.isJapanRom == false)
		{
            //日本ロム以外は見ない
			return true;
		}

        //この端末の年齢で支払える最大支払額を取得
        uint limitPrice = this.GetProductLimitPrice(_age);
        //最大支払額が0の場合は、制限無し
        if(limitPrice == 0)
        {
            // A limit of 0 means no cap, so any price is allowed.
            return true;
        }
        //今後の支払いをする場合の計算
        //現在の総支払額+今後の支払額が支払える最大支払額以下の場合は課金可能
        return limitPrice >= (purchase_price + _price);
    }
	/// <summary>
	/// この端末が支払いするの利用機種IDをチェック
	/// </summary>
	/// <param name="_age">Age.</param>
	public ushort GetProductLimitId(ushort _age)
	{
		//呼び出しタイミングが不揃いで起動前に呼ばれる可能性があるので
		//startUpDataが無い場合は無制限に設定
		if(startUpData == null) return 0;
        // Outside the Japan ROM the age is replaced with 99 so it lands in an open-ended band.
        if (SystemConfig.isJapanRom == false) _age = 99;

        // Assumes m_product_limit is non-null once startUpData is set; it is read without a check.
        Dictionary<string, ProductLimitData> dataList = startUpData.m_product_limit;
		// The first band in dictionary enumeration order that matches wins. With bands 0–15, 16–19
		// and 20–0 (0 meaning no upper end), age 17 gets the second band and age 30 the third.
		foreach(ProductLimitData data in dataList.Values){
			if(_age >= data.start_age && _age <= data.end_age){
				return data.product_limit_id;
			}
			if(_age >= data.start_age && data.end_age == 0){
				return data.product_limit_id;
			}
		}
		// No matching band yields 0, which callers treat as no limit.
		return 0;
	}
	/// <summary>
	/// この端末が支払い出来る最大額を取得
	/// </summary>
    /// <returns>0:無制限</returns>
	public uint GetProductLimitPrice(ushort _age)
    {
		// Returns 0, meaning unlimited, until startup data exists. IsProductLimit then allows
		// every purchase.
		if(startUpData == null) return 0;
		//日本ロム以外はageを適当な数値に差し替えて無制限に設定する
		if(SystemConfig.isJapanRom == false) _age = 99;

        // Bands are scanned in dictionary order, like GetProductLimitId, so overlapping bands
        // resolve to whichever comes first.
        Dictionary<string, ProductLimitData> dataList = startUpData.m_product_limit;
        foreach(ProductLimitData data in dataList.Values)
        {
            //現在年齢が範囲内だったらこの最大利用額を返却 
            if(_age >= data.start_age && _age <= data.end_age)
            {
                // A closed band returns its limit price even when the lift flag is set; the flag
                // only affects open-ended bands.
                return data.limit_price;
            }
			//範囲を超えた場合:保護者設定で制限解除されていた場合は 最大値を返却
			if(_age >= data.start_age && data.end_age == 0 && ed.userInfo.product_limit_lift_flag != 0){
				// An open-ended band with the parental lift flag set returns UInt32.MaxValue,
				// which makes the check in IsProductLimit pass for any price that fits.
				return UInt32.MaxValue;
			}
			if(_age >= data.start_age && data.end_age == 0)
			{
				// Open-ended band without the lift flag: that band's configured price cap applies.
				return data.limit_price;
			}
        }
        // Reached when no band matches, giving the unlimited result 0.
        return 0;
    }
    /// <summary>
    /// Orders products by ascending sort_no. For example, 5 against 2 returns 1, so 2 comes first;
    /// equal values return 0.
    /// </summary>
    public static int CompareSortNo(ProductData x, ProductData y)
    {
        if (x.sort_no > y.sort_no)
        {
            return 1;
        }

        if (x.sort_no < y.sort_no)
        {
            return -1;
        }
        return 0;
    }
    //--------------------
    // アイテム購入詳細
    //--------------------
    public ProductData GetMasterProductData(ushort _product_id)
    {
        // A product with a matching id but outside its open period is skipped and the scan
        // continues, so another open entry with the same id can still be returned.
        if (startUpData != null && startUpData.m_product != null)
        {
            foreach (KeyValuePair<string, ProductData> pair in startUpData.m_product)
            {
                if (pair.Value.product_id == _product_id)
                {
                    //開催中確認
                    if(ed.IsOpenDateTime(pair.Value.op_date,pair.Value.ed_date) == false)
                    {
                        //終了の為、商品無し
                        continue;
                    }

                    return pair.Value;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Same lookup as GetMasterProductData but matches on the platform store's product id string.
    /// </summary>
    public ProductData GetMasterProductItemData(string _platform_product_id)
    {
        if (startUpData != null && startUpData.m_product != null)
        {
            foreach (KeyValuePair<string, ProductData> pair in startUpData.m_product)
            {
                if (pair.Value.platform_product_id == _platform_product_id)
                {
                    //開催中確認
                    if(ed.IsOpenDateTime(pair.Value.op_date,pair.Value.ed_date) == false)
                    {
                        //終了の為、商品無し
                        continue;
                    }

                    return pair.Value;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns every non-null product, open or not, ordered by sort_no; List.Sort is not stable, so
    /// products with equal sort_no may appear in any order.
    /// </summary>
    public List<ProductData> GetProductDataList()
    {
        // A new list is built on each call, so callers can change it without affecting
        // startUpData.
        List<ProductData> list = new List<ProductData>();
        if (startUpData != null)
        {
            foreach(ProductData data in startUpData.m_product.Values)
            {
                if ( data != null )
                {
                    list.Add(data);
                }
            }
        }
        list.Sort(delegate(ProductData x, ProductData y) { return CompareSortNo(x, y); });

        return list;
    }
    /// <summary>
    /// 未消化の優良購入特典の一覧を取得
    /// </summary>
    public List<PurchaseBonusCount> GetPurchaseBonusCountList(ushort _product_id)
    {
        // Each returned entry pairs an open bonus for this product with the player's count from
        // GetPlayerPurchaseBonusData; any missing prerequisite returns an empty list.
        List<PurchaseBonusCount> list = new List<PurchaseBonusCount>();
        if (startUpData == null)
        {
            return list;
        }
        if (ed.userInfo == null)
        {
            return list;
        }

        // Empty bonus master data returns an empty list; m_product_bonus itself is assumed
        // non-null.
        if (startUpData.m_product_bonus.Count < 1)
        {
            return list;
        }
        foreach (ProductBonusMasterData data in startUpData.m_product_bonus.Values)
        {
            //購入ID確認
            if (data.product_id != _product_id)
            {
                continue;
            }

            //開催確認
            if (ed.IsOpenDateTime(data.op_date, data.ed_date) == false)
            {
                continue;
            }

            PurchaseBonusCount purchaseBonusData = new PurchaseBonusCount();

            //未消化回数取得
            purchaseBonusData.bonusCount = ed.userInfo.GetPlayerPurchaseBonusData(data.product_bonus_id, data);

            // bonusDetail is the master record's body text, copied as-is.
            purchaseBonusData.bonusDetail = data.body;

            list.Add(purchaseBonusData);
        }
        return list;
    }
    /// <summary>
    /// 購入特典キャンペーンの開催有無
    /// </summary>
    public bool IsShopCampaignOpen()
    {
        // Scans the sorted product list and stops at the first product for which
        // IsOpenBonusParentProductData returns true; no products gives false.
        List<ProductData> dataList = GetProductDataList();
        foreach(ProductData data in dataList)
        {
            if (IsOpenBonusParentProductData(data.product_id) == true)
            {
                return true;
            }
        }
        return false;
    }

	//返還バナーの表示フラグ
	public bool IsShopSaleCampaignOpen()
	{
		// Same early-exit scan as IsShopCampaignOpen, but tests IsOpenSaleChildProductData on each
		// product.
		List<ProductData> dataList = GetProductDataList();
		foreach(ProductData data in dataList)
		{
			if (IsOpenSaleChildProductData(data.product_id) == true)
			{
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// 購入ボーナス情報を取得
    /// </summary>
    /// <param name="_product_id"></param>
    /// <returns></returns>
    public List<BoxData> GetPurchaseBonusList(ushort _product_id)
    {
        // Collects the items from all open bonuses for a product in two passes: first filter the
        // matching, currently open bonus records, then expand each one's item package into BoxData
        // entries.
        List<BoxData> boxDataList = new List<BoxData>();
        List<ProductBonusMasterData> productBonusMasterDataList = new List<ProductBonusMasterData>();

        if (startUpData == null)
        {
            return boxDataList;
        }
        if (startUpData.m_product_bonus.Count < 1)
        {
            return boxDataList;
        }

        foreach (ProductBonusMasterData data in startUpData.m_product_bonus.Values)
        {
            //購入ID確認
            if (data.product_id != _product_id)
            {
                continue;
            }

            //開催確認
            if (ed.IsOpenDateTime(data.op_date, data.ed_date) == false)
            {
                continue;
            }

            // Every open bonus for the product is kept, not just the first, so the items from
            // several bonuses are combined into one list.
            productBonusMasterDataList.Add(data);
        }

        foreach (ProductBonusMasterData productBonusMasterData in productBonusMasterDataList)
        {
            //アイテム情報
            string item_usage = productBonusMasterData.item_package;

            //アイテムデシリアライズ
            ItemPackageData[] itemUsageList = StringUtil.Deserialize<ItemPackageData[]>(item_usage);
            // Each package entry can expand to several BoxData values, which are appended in order
            // into one flat list.
            foreach (ItemPackageData itemUsageData in itemUsageList)
            {
                foreach (BoxData boxData in BoxData.GetConvertItemPackageDataToBoxData(itemUsageData))
                {
                    boxDataList.Add(boxData);
                }
            }

        }
        return boxDataList;
    }

    /// <summary>
    /// Returns the first bonus record, in dictionary order, that is open and matches the product
    /// id; null when startUpData is null, there are no bonuses or nothing matches.
    /// </summary>
    public ProductBonusMasterData GetProductBonusData(ushort _product_id)
    {
        if (startUpData == null)
        {
            return null;
        }

        if (startUpData.m_product_bonus.Count < 1)
        {
            return null;
        }

        foreach (ProductBonusMasterData data in startUpData.m_product_bonus.Values)
        {
            //開催中判定
            if (ed.IsOpenDateTime(data.op_date, data.ed_date) == false)
            {
                //終了の為、商品無し
                continue;
            }
            //商品IDが一致しているかどうか
            if (data.product_id == _product_id)
            {
                return data;
            }
        }
        return null;
    }
    /// <summary>
    /// 優良購入の開催有無
    /// </summary>
    private bool IsOpenBonusProductData(ushort _product_id)
    {
        // No open bonus record for the product counts as open, so the method returns true.
        ProductBonusMasterData productBonusMasterData = GetProductBonusData(_product_id);
        if (productBonusMasterData == null)
        {
            return true;
        }

        //必要期間内かチェック
        if (ed.IsOpenDateTime(productBonusMasterData.op_date, productBonusMasterData.ed_date) == false)
        {
            return false;
        }

        //購入した場合の一覧にあるか(優良購入)
        //N回を完了したかを判定
        if (ed.userInfo.playerData.u_product_bonus.ContainsKey(productBonusMasterData.product_bonus_id.ToString()) == false)
        {
            // The player has no record for this bonus id yet, so none have been claimed and it
            // stays open.
            return true;
        }

        //回数が一致してるかどうか
        int maxcount = productBonusMasterData.get_count;
        // Both counts are compared as int. For example, get_count 3 with 1 claimed leaves 2, which
        // returns true.
        int count = (int)ed.userInfo.playerData.u_product_bonus[productBonusMasterData.product_bonus_id.ToString()].get_count;
        // Once claims reach the maximum, for example 3 of 3, the result depends on
        // limit_hidden_flag below.
        if (maxcount - count > 0)
        {
            return true;
        }

        //表示OFF
        if (productBonusMasterData.limit_hidden_flag != 0)
        {
            // A non-zero limit_hidden_flag makes a used-up bonus report false; with the flag at 0
            // it still reports true.
            return false;
        }
        return true;
    }
}
