/*
 * Scene manager for story playback with two pages. The top page plays a mission story before
 * battle, and the event demo page plays a demo and then loads a scene from its stored transit
 * parameter. Start waits for common setup, registers both pages and marks itself started. Inside
 * the scene fade callback it moves to the start page and sets isReady, and a later OnEnable
 * repeats that fade and move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoryPageManager : ManagerPageBase
{
    [Serializable]
    class PageEventDemo : PageBase
    {
        public PageEventDemo(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public override void Start()
        {
            base.Start();

            // When the demo finishes, the next scene is loaded from the stored parameter and then
            // ExternalData is told the demo ended. Both steps read eventDemoInfo at that moment.
            cm.storyPlayer.StartStory(mpb.ed.eventDemoInfo.demoId, () =>
            {
                mpb.um.LoadSceneFromTransitParam(mpb.ed.eventDemoInfo.param, false, null, null);
                mpb.ed.EventDemoOnFinish(mpb.ed.eventDemoInfo.param.data, mpb.ed.eventDemoInfo.demoId);
            });
        }
        public override void End()
        {
            base.End();
        }
        public override void Update()
        {
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.EventDemo == transitMode;
        }
    }

    [Serializable]
    class PageTop : PageBase
    {
        public PageTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public override void Start()
        {
            base.Start();
            if (mpb.ed.missionStoryData != null)
            {
                // Type 2 stories lead to the battle result screen and any other type leads to
                // battle. With no mission story, the battle scene loads at once and no story
                // plays.
                if (mpb.ed.missionStoryData.type == 2)
                {
                    cm.storyPlayer.StartStory(mpb.ed.missionStoryData.story_id, () => mpb.sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare));
                }
                else
                {
                    cm.storyPlayer.StartStory(mpb.ed.missionStoryData.story_id, () => mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main));
                }
            }
            else
            {
                mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
            }
        }
        public override void End()
        {
            base.End();
        }
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.StoryPlayer_Top == transitMode;
        }
    }

    public Transform rootPageTop;
    public Transform rootPageEventDemo;

    IEnumerator Start()
    {
        while (SceneManager.isInitializeCommon == false) { yield return null; }

        pages.AddPage(new PageTop(this, rootPageTop));
        pages.AddPage(new PageEventDemo(this, rootPageEventDemo));
        isStartDone = true;

        cm.SceneFadeOut(() =>
        {
            TransitPage(CheckStartTransitMode(TransitMode.StoryPlayer_Top, ed.transitParam));
            isReady = true;
        });
    }

    void OnEnable()
    {
        // Skipped on the first enable, which comes before Start has registered the pages.
        if (SceneManager.isInitializeCommon == true && isStartDone)
        {
            cm.SceneFadeOut(() =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.StoryPlayer_Top, ed.transitParam));
                isReady = true;
            });
        }
    }

    public override void Awake()
    {
        base.Awake();

        SetParam(SceneList.SceneStoryPlayer);
    }

    protected override void Update()
    {
        base.Update();
    }
}
