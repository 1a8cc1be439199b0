/*
 * Manages the gacha view scene. The Start coroutine waits for common initialisation, registers the
 * single top page and marks start as done. After the scene fades out, it moves to the start page
 * and sets isReady. OnEnable repeats the fade and transition whenever the object is enabled again
 * after Start has finished. The nested page recreates input when missing and shows the footer
 * buttons on Start. Its Update starts the gacha when the page turns on and loads the result scene
 * once the gacha reports it has ended.
 */
using UnityEngine;

public class GashaViewPageManager : ManagerPageBase
{
    public Transform rootPageGashaViewTop;
    public GashaUXManager gashaUXManager;

    private System.Collections.IEnumerator Start()
    {
        // Waits one frame at a time until common initialisation is done.
        while (!SceneManager.isInitializeCommon)
        {
            yield return null;
        }

        pages.AddPage(new PageGashaViewTop(this, rootPageGashaViewTop));
        // This is set before the fade, so later OnEnable calls take over the transition.
        isStartDone = true;

        cm.SceneFadeOut(() =>
        {
            TransitPage(CheckStartTransitMode(TransitMode.GashaView_Top, ed.transitParam));
            isReady = true;
        });
    }

    /// <summary>
    /// ここを使用するのは編成シーン遷移時のみ
    /// </summary>
    private void OnEnable()
    {
        // Unity calls OnEnable before Start, so on the first enable isStartDone is false and
        // Start's fade handles the transition.
        if (SceneManager.isInitializeCommon && isStartDone)
        {
            cm.SceneFadeOut(() =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.GashaView_Top, ed.transitParam));
                isReady = true;
            });
        }
    }

    public override void Awake()
    {
        base.Awake();
        SetParam(SceneList.SceneGashaView);
    }

    protected override void Update()
    {
        base.Update();
    }

    public class PageGashaViewTop : PageBase
    {
        public PageGashaViewTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// A latch so the result scene is loaded only once, even though the gacha keeps reporting
        /// that it has ended.
        /// </summary>
        private bool			isEnd;
		private GashaUXManager	_gasha;

		/// <summary>
		/// The manager is fetched lazily through gvpm. Unity's bool conversion treats a destroyed
		/// object as missing, so the property fetches it again in that case.
		/// </summary>
		private GashaUXManager	gasha	{ get{ if(!_gasha){ _gasha = gvpm.gashaUXManager;}return _gasha;} }
        public override void Start()
        {
            base.Start();
            // Unity's bool conversion is false when there is no InputManager instance.
            if(!InputManager.getInstance)
			{//Inputがないのは編成から帰ってきたばあいのみ
				InputManager.Create();
				InputManager.getInstance.SetVR(mpb.mainCamera.GetComponent<VirtualResolution>());
			}

            // フッター下部のボタンを表示
            cm.pageManager.dataPageCommon.FooterColliderEnable(true);
			mpb.ed.isDisableBeginnerAchievement = false;
        }

        public override void End()
        {
			base.End();
			gasha.End();

            // フッター下部のボタンを非表示
            cm.pageManager.dataPageCommon.FooterColliderEnable(false);
        }

        public override void Update()
        {
            base.Update();
			// The check runs every frame, but the isEnd latch lets the scene load happen only
			// once.
			if(gasha.isEnd() && !isEnd)
			{
				isEnd = true;
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGachaResult,TransitMode.GashaResult_Result);
			}
            // StartPlay runs only on an update where both isOnChanged and isOn are set.
            if (isOnChanged && isOn)
            {
                gasha.StartPlay();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.GashaView_Top;
        }
    }
}
