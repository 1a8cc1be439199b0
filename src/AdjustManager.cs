/*
 * Wraps the Adjust SDK as a scene singleton that reports game events. Awake adds an Adjust
 * component set up with the app token read from ExternalData and starts tracking at once. The
 * static helpers each build one AdjustEvent from an event token, attach revenue, callback or
 * partner parameters, and send it through the static Adjust.trackEvent. GDPR consent goes out as
 * the callback parameters ad_targeting_flg and analytics_flg, each "1" or "0".
 */
using System.Collections.Generic;
using UnityEngine;

using com.adjust.sdk;

public class AdjustManager : SingleObject<AdjustManager>
{
	public enum GDPRTrackingType
	{
		AdTargeting,
		Analytics,
		All
	}

	/// <summary>
	/// Guards TrackingManualStart so the Adjust component's TrackingStart runs at most once per
	/// instance.
	/// </summary>
	public bool IsNowTracking { get; private set; }	= false;

	protected void Awake()
	{
		IsNowTracking = false;
		gameObject.AddComponent<Adjust>().Init(ExternalData.instance.playerParamInfo.GetTrackEventToken("app_token"));
		// Tracking starts right after Init, so any later TrackingManualStart call returns early.
		TrackingManualStart();
	}

	public static AdjustManager Create()
	{
		// Reuses an AdjustManager already in the scene; otherwise instantiates the prefab from
		// Resources, and the Awake of an active prefab then sets up Adjust.
		var instance = GameObject.FindObjectOfType<AdjustManager>();
		if (instance != null)
		{
			return instance;
		}
		var prefab = GameObject.Instantiate(Resources.Load("Prefabs/Manager/AdjustManager")) as GameObject;
		prefab.name = "AdjustManager";
		var t = prefab.transform;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;
		instance = t.GetComponent<AdjustManager>();
		return SingleObject<AdjustManager>.instance;
	}

	/// <summary>
	/// トラック開始
	/// </summary>
	public void TrackingManualStart()
	{
		if(IsNowTracking)
			return;
		gameObject.GetComponent<Adjust>().TrackingStart ();
		IsNowTracking = true;
	}

	public static void TrackingManualStartGlobal()
	{
	}

	// 各トラッキングイベント
	// n回遊んだ人数
	public static void TutorialEvent( string _eventToken )
	{
		TrackEventSimple (_eventToken);
	}

	// 購入イベント
	public static void PurchaseEvent( string _eventToken, string _transactionIdentifier, long _amountMicro, string currency )
	{
		// Amounts arrive in millionths of the currency unit: 1,200,000,000 becomes 1200.0.
		double amount = (double)_amountMicro / 1000 / 1000;
		TrackEventRevenue (_eventToken, _transactionIdentifier, amount, currency );
	}

	public static void GDPREvent( string _eventToken, Dictionary<int, bool> trackingList)
	{
		Dictionary<string, string> paramList = new Dictionary<string, string>();
		// Keys are cast to GDPRTrackingType, and a key that matches no case adds no parameter.
		var dict = CreateGDPRTrackingList( trackingList );
		foreach( var item in dict )
		{
			paramList.Add( item.Key, item.Value );
		}
		TrackEventCallback (_eventToken, paramList);
	}

	static Dictionary<string, string> CreateGDPRTrackingList( Dictionary<int, bool> trackingList )
	{
		var dict = new Dictionary<string, string>();
		foreach( var item in trackingList )
		{
			bool isBreak = false;
			// An All entry clears what earlier entries added, sets both flags to its own value and
			// ends the loop, so entries enumerated after it are ignored; if AdTargeting=true is
			// enumerated before All=false, both flags end up "0".
			switch( (GDPRTrackingType)item.Key )
			{
				case GDPRTrackingType.AdTargeting:
					dict.Add( "ad_targeting_flg", item.Value ? "1" : "0" );
				break;

				case GDPRTrackingType.Analytics:
					dict.Add( "analytics_flg", item.Value ? "1" : "0" );
				break;

				case GDPRTrackingType.All:
					dict.Clear();
					dict.Add( "ad_targeting_flg", item.Value ? "1" : "0" );
					dict.Add( "analytics_flg", item.Value ? "1" : "0" );
					isBreak = true;
				break;
			}
			if( isBreak ) break;
		}
		return dict;
	}

	/// <summary>
	/// Sends both flags every time, while the dictionary overload sends only the flags present in
	/// its list.
	/// </summary>
	public static void GDPREvent( string _eventToken, bool _adTargetingValue, bool _analyticsValue )
	{
		Dictionary<string, string> paramList = new Dictionary<string, string>();
		paramList.Add( "ad_targeting_flg", _adTargetingValue ? "1" : "0" );
		paramList.Add( "analytics_flg", _analyticsValue ? "1" : "0" );
		TrackEventCallback( _eventToken, paramList );
	}

	// 単発イベント
	public static void TrackEventSimple( string _eventToken )
	{
		AdjustEvent customEvent = new AdjustEvent( _eventToken );
		Adjust.trackEvent (customEvent);
	}

	// 購入レベニューイベント
	static void TrackEventRevenue( string _eventToken, string _transactionIdentifier, double _amount, string currency )
	{
		AdjustEvent customEvent = new AdjustEvent( _eventToken );
		customEvent.setRevenue (_amount, currency);
		customEvent.setTransactionId (_transactionIdentifier);
		Adjust.trackEvent (customEvent);
	}

	// カバックパラメータ追加
	public static void TrackEventCallback(string _eventToken, string _key, string _value)
	{
		AdjustEvent customEvent = new AdjustEvent( _eventToken );
		customEvent.addCallbackParameter (_key, _value);
		Adjust.trackEvent(customEvent);
	}

	// コールバックパラメータ追加
	public static void TrackEventCallback(string _eventToken, Dictionary<string, string> paramList )
	{
		AdjustEvent customEvent = new AdjustEvent( _eventToken );
		// Each pair becomes one callback parameter on the same single event.
		foreach( var key in paramList.Keys )
		{
			customEvent.addCallbackParameter (key, paramList[key]);
		}
		Adjust.trackEvent(customEvent);
	}

	// パートナーパラメータ追加
	public static void TrackEventPartner( string _eventToken, string _key, string _value )
	{
		AdjustEvent customEvent = new AdjustEvent( _eventToken );
		customEvent.addPartnerParameter (_key, _value);
		Adjust.trackEvent(customEvent);
	}

	// 以下コールバック
	public void AttributionChangedCallback( AdjustAttribution attributionData )
	{
		if (attributionData.trackerName != null) {
		}
		if (attributionData.trackerToken != null) {
		}
		if (attributionData.network != null) {
		}
		if (attributionData.campaign != null) {
		}
		if (attributionData.adgroup != null) {
		}
		if (attributionData.creative != null) {
		}
		if (attributionData.clickLabel != null) {
		}
	}

	public void EventSuccessCallback( AdjustEventSuccess eventSuccessData )
	{
		if (eventSuccessData.Message != null) {
		}
		if (eventSuccessData.Timestamp != null) {
		}
		if (eventSuccessData.Adid != null) {
		}
		if (eventSuccessData.EventToken != null) {
		}
		if (eventSuccessData.JsonResponse != null) {
		}
	}

	public void EventFailureCallback( AdjustEventFailure eventFailureData )
	{
		if (eventFailureData.Message != null) {
		}
		if (eventFailureData.Timestamp != null) {
		}
		if (eventFailureData.Adid != null) {
		}
		if (eventFailureData.EventToken != null) {
		}
		if (eventFailureData.JsonResponse != null) {
		}
	}

	public void SessionSuccessCallback( AdjustSessionSuccess sessionSuccessData )
	{
		if (sessionSuccessData.Message != null) {
		}
		if (sessionSuccessData.Timestamp != null) {
		}
		if (sessionSuccessData.Adid != null) {
		}
		if (sessionSuccessData.JsonResponse != null) {
		}
	}

	public void SessionFailureCallback( AdjustSessionFailure sessionFailureData )
	{
		if (sessionFailureData.Message != null) {
		}
		if (sessionFailureData.Timestamp != null) {
		}
		if (sessionFailureData.Adid != null) {
		}
		if (sessionFailureData.JsonResponse != null) {
		}
	}
}
