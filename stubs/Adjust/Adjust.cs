// Stands in for the Adjust attribution SDK (com.adjust.sdk): nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public class Adjust : MonoBehaviour
    {
        public void Init(string appToken) { }
        public void TrackingStart() { }
        /// <summary>
        /// Empty here, while Adjust's trackEvent hands the event to the SDK for sending; the
        /// AdjustEvent setters below likewise store nothing.
        /// </summary>
        public static void trackEvent(AdjustEvent adjustEvent) { }
    }

    public class AdjustEvent
    {
        public AdjustEvent(string eventToken) { }
        public void addCallbackParameter(string key, string value) { }
        public void addPartnerParameter(string key, string value) { }
        public void setRevenue(double amount, string currency) { }
        public void setTransactionId(string transactionId) { }
    }

    public class AdjustAttribution
    {
        public string trackerName, trackerToken, network, campaign, adgroup, creative, clickLabel;
    }

    public class AdjustEventSuccess
    {
        public string Message, Timestamp, Adid, EventToken;
        public Dictionary<string, object> JsonResponse;
    }

    public class AdjustEventFailure
    {
        public string Message, Timestamp, Adid, EventToken;
        public Dictionary<string, object> JsonResponse;
    }

    public class AdjustSessionSuccess
    {
        public string Message, Timestamp, Adid;
        public Dictionary<string, object> JsonResponse;
    }

    public class AdjustSessionFailure
    {
        public string Message, Timestamp, Adid;
        public Dictionary<string, object> JsonResponse;
    }
}
