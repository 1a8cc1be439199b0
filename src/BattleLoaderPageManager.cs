/*
 * Runs the battle loader scene, which sends the player from a selected mission on to the story
 * player or the battle. Start waits until SceneManager.isInitializeCommon is set, registers the
 * single top page, sets isStartDone, and after a scene fade-out moves to the start page and sets
 * isReady. OnEnable repeats that fade and transition only once both flags are set. The top page's
 * Update, when isOnChanged and isOn are both true, asks for the mission's prologue story mode. One
 * callback picks the story player or the battle from userInfo.isStoryPlay, and the other goes
 * straight to the battle.
 */
using System;
using System.Collections;

using UnityEngine;

public class BattleLoaderPageManager : ManagerPageBase
{
    public Transform rootPageBattleLoaderTop;

    #region - サブクラス -
    [Serializable]
    private class PageBattleLoaderTop : PageBase
    {
        public PageBattleLoaderTop(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {

        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // The transit mask collider is turned off before the story-mode request, whose
                // callbacks then load the next scene.
                cm.SetTransitMaskCollider(false);
                // The mission id is cast to uint. Both callbacks end in a scene load, so the page
                // always leaves this scene whichever one fires.
                mpb.ed.SetMissionStoryMode((uint)mpb.ed.userInfo.selectMissionData.mission_id, GameConfig.StoryMode.Prologue,
                    () =>
                    {
                            if (mpb.ed.userInfo.isStoryPlay){
                                mpb.sm.LoadScene(SceneList.SceneStoryPlayer, TransitMode.StoryPlayer_Top);
                            }
                            else
                            {
                                mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
                            }

                    },
                    () =>
                    {
                        mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
                    });
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // This page answers only to BattleLoader_PageTop.
            return TransitMode.BattleLoader_PageTop == transitMode;
        }
    }
    #endregion

    #region - MonoBehaviour関連メソッド -
    /// <summary>
    /// 初期化
    /// </summary>
    private IEnumerator Start()
    {
        // Checks once per frame. Page setup and the fade both rely on the shared setup being
        // finished.
        while (SceneManager.isInitializeCommon == false)
        {
            yield return null;
        }

        // ページ初期化
        pages.AddPage(new PageBattleLoaderTop(this, rootPageBattleLoaderTop));
        isStartDone = true;

        cm.SceneFadeOut(
            () =>
            {
                // CheckStartTransitMode gets BattleLoader_PageTop as the default along with
                // ed.transitParam. isReady is set only inside the fade callback, after the
                // transition.
                TransitPage(CheckStartTransitMode(TransitMode.BattleLoader_PageTop, ed.transitParam));
                isReady = true;
            });
    }

    /// <summary>
    /// Re-enabling after the shared setup has finished repeats the fade and page transition. On the
    /// first enable Start has not added the page yet, so Start handles it instead.
    /// </summary>
    void OnEnable()
    {
        if (SceneManager.isInitializeCommon == false || isStartDone == false)
        {
            return;
        }

        cm.SceneFadeOut(
            () =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.BattleLoader_PageTop, ed.transitParam));
                isReady = true;
            });
    }

    public override void Awake()
    {
        base.Awake();
        // Registers this manager with the SceneBattleLoader scene entry after the base Awake.
        SetParam(SceneList.SceneBattleLoader);
    }

    protected override void Update()
    {
        base.Update();
    }
    #endregion
}
