/*
 * Debug page that shows every link skill of the team units as a banner with its label and the
 * owner's icon. Start builds the banners and a queue of icon ids in the same order, then takes the
 * first id. Each Update polls the icon manager for that id until it is loaded, and then places the
 * icon on the banner whose index follows from how many ids remain queued. After too many unloaded
 * polls it gives up on that id. End destroys the banners and stops the polling.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class DebugAPIPageManager : ManagerPageBase
{

    [Serializable]
    public class DataPageCheckConnectSkill
    {
        public InfiniteScrollDebugItemList ifsDebugItemList;
        public Transform bannerTrans;
        public GameObject connectSkillNoticeChara;
    }

    public class PageCheckConnectSkill : PageBase
    {
        DataPageCheckConnectSkill pageCheckConnectSkill
        {
            get { return dapm.dataPageCheckConnectSkill; }
        }
        List<GameObject> connectSkillBannerList = new List<GameObject>();

        /// <summary>
        /// Icon ids in banner order. A unit with several link skills appears once per skill.
        /// </summary>
        Queue<int> requestIconQueue = new Queue<int>();
        /// <summary>
        /// Banner count, used with the queue's remaining count to find the banner for requestId.
        /// </summary>
        int countObj = 0;
        int requestId;
        /// <summary>
        /// True while an icon id is being waited on. Update calls IconLoad only then.
        /// </summary>
        bool iconPending = false;
        /// <summary>
        /// Counts polls that found the icon in the None state. Past NUM_ERROR_MAX, on the 61st such
        /// poll, the icon is logged as failed and the next one is tried.
        /// </summary>
        int errorCount = 0;
        const int NUM_ERROR_MAX = 60;

        public PageCheckConnectSkill(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }

        public override void Start()
		{
			base.Start();
            CreateConnectSkillBanner();
            // The queue is empty if no team unit has a link skill, and no icon is requested then.
            iconPending = requestIconQueue.Count > 0;
            if (iconPending)
            {
                requestId = requestIconQueue.Dequeue();
            }
            pageCheckConnectSkill.ifsDebugItemList.InitializeItemList();
        }

        public override void End()
        {
            for (int i = 0; i < connectSkillBannerList.Count; i++)
            {
                UnityEngine.Object.Destroy(connectSkillBannerList[i]);
                connectSkillBannerList[i] = null;
            }
            connectSkillBannerList.Clear();
            requestIconQueue.Clear();
            iconPending = false;
        }

		public override void Update()
		{
            if (iconPending)
            {
                IconLoad();
            }
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_CheckConnectSkill == transitMode;
        }

        void CreateConnectSkillBanner()
        {
            int countprefab = 0;
            foreach (var unit in mpb.ed.teamUnits.Values)
            {
                for (int i = 0; i < unit.connectSkillCount; i++)
                {
                    // Negative ids mark empty link skill slots and get no banner.
                    if (unit.connectSkills[i] < 0)
                    {
                        continue;
                    }

                    GameObject connectObj = UnityEngine.Object.Instantiate(pageCheckConnectSkill.connectSkillNoticeChara, pageCheckConnectSkill.bannerTrans) as GameObject;
                    connectObj.GetComponent<ConnectSkillNoticeMove>().enabled = false;
                    connectObj.AddComponent<InfiniteScrollItemBase>();
                    Vector3 position = connectObj.transform.localPosition;
                    position.x -= 450;
                    // Banners stack 90 units apart, starting 40 down and 450 left, so the third
                    // banner (countprefab 2) moves 220 down.
                    position.y -= (countprefab * 90) + 40;
                    connectObj.transform.localPosition = position;

                    var connectSkill = mpb.ed.GetConnectSkillData(unit.connectSkills[i]);
                    // The label text comes from a ConnectBuff built around the skill data with a
                    // null first argument.
                    var connectBuff = new BattleScript.ConnectBuff(null, connectSkill);
                    var label = connectBuff.getLabel;
                    var uilabel = connectObj.GetComponentInChildren<UILabel>();
                    uilabel.text = label;

                    requestIconQueue.Enqueue(unit.iconImageId);
                    connectSkillBannerList.Add(connectObj);
                    countprefab++;
                }
            }
            countObj = connectSkillBannerList.Count;
        }

        public void IconLoad(){
            // Each call checks one id. None asks for a load and counts the poll, Loading waits for
            // the next Update, and Loaded applies the texture and moves on.
            var state = SingleObject<UnitIconManager>.instance.GetState(requestId);
            switch (state)
            {
                case UnitIconManager.State.None:
                    SingleObject<UnitIconManager>.instance.LoadRequest(requestId);
                    errorCount++;
                    if (errorCount > NUM_ERROR_MAX){
                        Debug.LogError(string.Format("アイコン[{0}]を読み込めませんでした",requestId));
                        if(requestIconQueue.Count > 0){
                            errorCount = 0;
                            requestId = requestIconQueue.Dequeue();
                            // Moving on calls IconLoad again at once, so the next id is requested
                            // in the same frame.
                            IconLoad();
                        }
                        else
                        {
                            iconPending = false;
                        }
                    }
                    break;

                case UnitIconManager.State.Loading:
                    break;

                case UnitIconManager.State.Loaded:
                    errorCount = 0;
                    Texture2D unitTexture = SingleObject<UnitIconManager>.instance.GetTexture(requestId);
                    // The banner for requestId sits at countObj - queued - 1. With 3 banners,
                    // Start takes the first id and leaves 2 queued, so that icon lands on index 0.
                    var connectIcon = connectSkillBannerList[countObj-requestIconQueue.Count-1].GetComponentInChildren<UITexture>();
                    connectIcon.depth = 175;
                    connectIcon.mainTexture = unitTexture;
                    connectIcon.material = ResourceManager.CreateMaterial(unitTexture);
                    connectIcon.width = 85;
                    connectIcon.height = 85;
                    if( requestIconQueue.Count > 0){
                        requestId = requestIconQueue.Dequeue();
                        // Icons that are already loaded chain through this recursion in a single
                        // frame, and the last one clears iconPending.
                        IconLoad();
                    }
                    else
                    {
                        iconPending = false;
                    }
                    break;
            }
        }
    }
}
