/*
 * Debug page that lists the cached banners of division 2 and checks each banner's page URL over
 * HTTP, graying any banner whose check fails. Start builds one texture object and one hidden label
 * per banner, and queues one URL for each in the same order. Update sends the queued requests one
 * at a time, and each reply marks the banner whose index follows from how many URLs are still
 * queued. End destroys the objects, empties the queue and bumps a session counter so that late
 * replies are dropped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class DebugAPIPageManager : ManagerPageBase {

    [Serializable]
    public class DataPageCheckBannerURL
    {
        public Transform bannerTrans;
        public Color labelColor = Color.red;
    }

    class PageCheckBannerURL : PageBase
    {
        DataPageCheckBannerURL pageCheckBannerURL
        {
            get { return dapm.dataPageCheckBannerURL; }
        }
        /// <summary>
        /// Label text shown on a banner whose URL check fails.
        /// </summary>
        const string STR_NOT_SET = "お知らせURL未設定";

        List<GameObject> bannerObjectList = new List<GameObject>();
        List<GameObject> labelObjectList = new List<GameObject>();

        /// <summary>
        /// Request URLs in banner order. Its remaining count tells which banner the current reply
        /// belongs to.
        /// </summary>
        Queue<string> requestURLQueue = new Queue<string>();

        /// <summary>
        /// True while a request is in flight. Update sends the next URL only when it is false.
        /// </summary>
        bool isRequest = false;
        /// <summary>
        /// Captured by each request. End increments it so that replies arriving after the page
        /// closed are ignored.
        /// </summary>
        int requestSession;
        /// <summary>
        /// Number of banners built, which equals the number of URLs queued right after Start.
        /// </summary>
        int countLabelMax;
        string currentURL;
        public PageCheckBannerURL(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }

        public override void Start()
		{
			base.Start();
            CreateBannerObj();
		}
        void CreateBannerObj()
        {
            // With no banner table, or no banners of division 2, the page stays empty and nothing
            // is queued.
            if (SingleObject<NetworkManager>.instance.startUpData.m_banner == null) return;
            var bannerDataList = SingleObject<NetworkManager>.instance.startUpData.m_banner.Values.Where
                (banners => banners.banner_division == 2);
            if (!bannerDataList.Any()) return;
            // Template objects: each banner copies prefabObj and each label copies prefabLabel.
            // prefabLabel is inactive, so the copied labels stay hidden until a check fails.
            GameObject prefabObj = new GameObject();
            prefabObj.AddComponent<UITexture>();
            GameObject prefabLabel = new GameObject();
            prefabLabel.SetActive(false);
            UILabel label = prefabLabel.AddComponent<UILabel>();
            label.fontSize = 30;
            label.trueTypeFont = Resources.GetBuiltinResource<Font>("Arial.ttf");
            label.text =  STR_NOT_SET;
            label.color = pageCheckBannerURL.labelColor;
            label.width = 340;
            label.depth = 50;

            foreach (var bannerData in bannerDataList)
            {
                if (string.IsNullOrEmpty(bannerData.url))
                {
                    continue;
                }
                // Only banners whose texture is already cached and non-null get an object and a
                // URL. The rest are skipped, so list positions follow only the shown banners.
                if (SingleObject<ExternalData>.instance.banners.IsCache(bannerData.banner_id))
                {
                    Texture2D bannerTexture = SingleObject<ExternalData>.instance.banners[bannerData.banner_id];
                    if (bannerTexture == null)
                    {
                        continue;
                    }
                    GameObject bannerObj = UnityEngine.Object.Instantiate(prefabObj, pageCheckBannerURL.bannerTrans) as GameObject;
                    UITexture bannerTex = bannerObj.GetComponent<UITexture>();
                    bannerTex.mainTexture = bannerTexture;
                    bannerTex.material = ResourceManager.CreateMaterial(bannerTexture);
                    bannerTex.width = bannerTexture.width;
                    bannerTex.height = bannerTexture.height;
                    Vector3 position = bannerObj.transform.localPosition;
                    // Banners stack downward 150 units apart, starting 60 down. The third banner
                    // (count 2) moves 360 down, and its label (25 + 2 * 150) moves 325 down and 45
                    // left.
                    position.y -= 60 + bannerObjectList.Count * 150;
                    bannerObj.transform.localPosition = position;
                    bannerObjectList.Add(bannerObj);

		            GameObject labelObj = UnityEngine.Object.Instantiate (prefabLabel, pageCheckBannerURL.bannerTrans) as GameObject;
                    Vector3 positionLabel = labelObj.transform.localPosition;
                    positionLabel.x -= 45;
                    positionLabel.y -= 25 + labelObjectList.Count * 150;
                    labelObj.transform.localPosition = positionLabel;
                    labelObjectList.Add(labelObj);
                    CreateWWWURL(bannerData.url);
                }
            }
            countLabelMax = labelObjectList.Count;
        }
        void CreateWWWURL(string url)
        {
            var s = mpb.nm.getWebviewHeaderParams;
            // The header parameters are encrypted with a fixed key and IV, URL-escaped and sent as
            // p, with news_division fixed at 0. A banner url "abc" gives syvalixURL +
            // "abc.html?p=...&news_division=0".
            var p = GameStateXML.EncryptRJ128(s, "YOUR_KEY_16CHARS", "YOUR_IV_16_CHARS");
            var urlWithParams = string.Format("{0}{1}.html?p={2}&news_division={3}",
                mpb.nm.syvalixURL,
                url,
                WWW.EscapeURL(p),
                0u
                );
            requestURLQueue.Enqueue(urlWithParams);
        }
        void RequestConnect(string url){
            // The session is copied before the call so the callbacks can compare it with the
            // current value.
            int session = requestSession;
            try
            {
                SingleObject<HttpConnect>.instance.GETHSC(url,
                (res) =>
                {
                    if (session != requestSession) return;
                    isRequest = false;
                    Debug.Log("return code : " + res);
                    // Any status other than 200 is handled like a transport failure: the label is
                    // shown and the banner is grayed.
                    if (res != 200)
                    {
                        // The reply belongs to the URL dequeued last. With 3 banners, the first
                        // dequeue leaves 2 queued, which gives index 3 - 2 - 1 = 0.
                        labelObjectList[countLabelMax - requestURLQueue.Count - 1].SetActive(true);
                        bannerObjectList[countLabelMax - requestURLQueue.Count - 1].GetComponent<UITexture>().color = Color.gray;
                    }
                },
                (failed) =>
                {
                    if (session != requestSession) return;
                    isRequest = false;
                    Debug.Log("failed return : " + failed);
                    labelObjectList[countLabelMax - requestURLQueue.Count - 1].SetActive(true);
                    bannerObjectList[countLabelMax - requestURLQueue.Count - 1].GetComponent<UITexture>().color = Color.gray;
                });
            }
            catch (UnityException)
            {
                // A UnityException thrown while starting the request is treated like a failed
                // reply. isRequest is cleared so the next URL can go out.
                isRequest = false;
                labelObjectList[countLabelMax - requestURLQueue.Count - 1].SetActive(true);
                bannerObjectList[countLabelMax - requestURLQueue.Count - 1].GetComponent<UITexture>().color = Color.gray;
            }
        }

        public override void End()
		{
            for (int i = 0; i < countLabelMax; i++)
            {
                UnityEngine.Object.Destroy(bannerObjectList[i]);
                bannerObjectList[i] = null;
                UnityEngine.Object.Destroy(labelObjectList[i]);
                labelObjectList[i] = null;
            }
            bannerObjectList.Clear();
            labelObjectList.Clear();
            requestURLQueue.Clear();
            // Bumping the session invalidates the callbacks of requests still pending from this
            // visit.
            requestSession++;
            isRequest = false;
        }

		public override void Update()
		{
            // One request runs at a time: the next URL is dequeued only after the previous reply
            // or failure has cleared isRequest.
            if (isRequest == false && requestURLQueue.Count > 0)
            {
                currentURL = requestURLQueue.Dequeue();
                if (!string.IsNullOrEmpty(currentURL))
                {
                    isRequest = true;
                    RequestConnect(currentURL);
                }
            }
			base.Update ();
		}
        
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_CheckBannerURL == transitMode;
        }
    }
}
