/*
 * Runs tutorial steps and builds the overlays that steer the player's taps, delegating windows and
 * progress to the TutorialPageManager found on the same GameObject (tpm). PlayTutorialEvent reads
 * the current tutorial data from SceneManager and picks a branch by its category. It sets
 * tutorialState, opens navigation windows, and at the end step stores progress and changes scene
 * or calls the network. Set and the Set* methods create collider, focus, mask and cursor objects
 * under a given parent, and Destroy removes them all. The popup helpers do nothing while tpm is
 * missing or a tutorial is playing.
 */
using UnityEngine;
using CYSAREX;
using Net;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
public class TutorialManager : SingleObject<TutorialManager>
{
    /// <summary>
    /// Called from Update on each frame in which a callback is stored and the input reports a Touch
    /// action.
    /// </summary>
    public delegate void TouchCallBack();
    /// <summary>
    /// PlayTutorialEvent assigns the state from the data category; only Play is tested here, by
    /// isTutorialPlay.
    /// </summary>
    public enum TutorialState
    {
        None,
        Play,
        Wait,
        End,
        Connect,
    }
    /// <summary>
    /// Filled in Start from this GameObject; most public methods return silently or answer false
    /// while it is null.
    /// </summary>
    public TutorialPageManager tpm = null;

    /// <summary>
    /// Atlas handed to each focus and cursor that is created.
    /// </summary>
    public UIAtlas focusAtlas;
    /// <summary>
    /// Overwritten by every SetMask call with the alpha last used; nothing else here reads it.
    /// </summary>
    public float maskAlpha;

    /// <summary>
    /// Passed through unchanged to TutorialFocus.SetFocus.
    /// </summary>
    public float offset;

    /// <summary>
    /// Offset added to the hole position to get the moving cursor's end point in
    /// SetCursor(Transform, Rect, float).
    /// </summary>
    public float movingRangeX;
    public float movingRangeY;

    /// <summary>
    /// Collider, mask, cursor and cursor home each hold at most one instance: their Set methods
    /// destroy the old one before creating a new one.
    /// </summary>
    protected GameObject tutorialCollider;
    protected GameObject tutorialMask;
    protected GameObject tutorialCursor;
    protected GameObject tutorialCursorHome;
    public static TutorialManager Create()
    {
        // Loads the prefab from Resources, then renames the clone and resets its local scale and
        // position. It sets no parent.
        var tutorialManager = ((GameObject)Instantiate(Resources.Load("Prefabs/Manager/TutorialManager"))).GetComponent<TutorialManager>();
        tutorialManager.gameObject.name = "TutorialManager";
        var transform = tutorialManager.gameObject.transform;
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        return tutorialManager;
    }

    // Use this for initialization
    IEnumerator Start()
    {
        tpm = GetComponent<TutorialPageManager>();
        nextPage = false;

        // Creates an InputManager when none exists, so Update has an input source to read.
        input = InputManager.getInstance;
        if (input == null) { InputManager.Create(); input = InputManager.getInstance; }
        yield break;
    }

    /// <summary>
    /// タッチイベント
    /// コールバックが設定されていればタッチ時に呼ぶ
    /// </summary>
    void Update()
    {
        // The callback is checked first, so input is only read while a callback is stored.
        if (touchCallBack != null && input.Action == InputManager.TouchAction.Touch)
        {
            touchCallBack();
        }
    }
    /// <summary>
    /// Reference layout size: TutorialMask divides hole coordinates by it and sizes its full-screen
    /// texture to it.
    /// </summary>
    public const float TutorialWidth = 1334;
    public const float TutorialHeight = 1700;
    //---------------------------------------------------------------------
    // チュートリアルで使用するオブジェクト群
    //---------------------------------------------------------------------
    public TutorialState tutorialState = TutorialState.None;
    private InputManager input;
    protected TouchCallBack touchCallBack;
    /// <summary>
    /// A list rather than a single field, because SetFocus adds a new focus without removing
    /// earlier ones.
    /// </summary>
    protected List<GameObject> tutorialFocus = new List<GameObject>();
    private bool nextPage = false;
    /// <summary>
    /// Scene target recorded by PlayNextPage; isPlayNextPage compares it with the scene manager's
    /// current target.
    /// </summary>
    private uint nowScene = 0;
    /// <summary>
    /// チュートリアル再生中かどうか
    /// </summary>
    public bool isTutorialPlay
    {
        get
        {
            if (tutorialState == TutorialManager.TutorialState.Play) { return true; }
            // The tutorial also counts as playing whenever ExternalData exists and the stored
            // progress is below 7, even in the Wait, End, Connect or None state.
            if (SingleObject<ExternalData>.isInstance && SingleObject<ExternalData>.instance.getPlayerTutorialProgress < 7) { return true; }
            return false;
        }
    }

    public ResourceManager rm
    {
        get
        {
            return SingleObject<ResourceManager>.instance;
        }
    }
    /// <summary>
    /// ここからチュートリアル再生イベント
    /// </summary>
    /// <summary>
    /// 次のイベントを見る(タッチ扱いを再生する)
    /// </summary>
    public void PlayNextEvent()
    {
        if (tpm != null)
        {
            tpm.OnClickTouchEvent();
        }
    }
    /// <summary>
    /// 次のページに移動するか
    /// </summary>
    public bool isPlayNextPage { get { return tpm != null && nowScene != tpm.sm.nowScene.to && nextPage; } }
    /// <summary>
    /// 次のページに移動する(タッチ扱いを非表示にする)
    /// </summary>
    public void PlayNextPage()
    {
        if (tpm != null)
        {
            // Records the flag and the current scene target before advancing, enables the touch
            // mask, advances the local tutorial, closes the navigation window, and then removes
            // all overlays and the touch callback.
            this.nextPage = true;
            this.nowScene = tpm.sm.nowScene.to;
            tpm.touchMaskCollider.enabled = true;
            tpm.ed.NextLocalTutorial();
            tpm.CloseNaviWindow();
            Destroy();
        }
    }

    private void UpdateLocalTutorialProgress()
    {
        // Reloads the current list. When it is null or empty, a tracking event is sent with the
        // "tutorial" token, and then the progress text is refreshed through the singleton.
        tpm.ed.LoadCurrentTutorialList();
        if (tpm.ed.getCurrentTutorialList == null || tpm.ed.getCurrentTutorialList.Count < 1)
        {
            AdjustManager.TutorialEvent(tpm.ed.playerParamInfo.GetTrackEventToken("tutorial"));
        }
        SingleObject<TutorialManager>.instance.SetTutorialProgressText();
    }

    /// <summary>
    /// チュートリアルイベントを見る
    /// </summary>
    public void PlayTutorialEvent(bool isStartEvent = false)
    {
        // Resetting nextPage makes isPlayNextPage false until the next PlayNextPage call.
        nextPage = false;
        // This branch runs only when tpm is null, and it reaches the singleton's tpm only when
        // that one is set.
        if (tpm == null)
        {
            var singletonTpm = SingleObject<TutorialManager>.instance.tpm;
            if (singletonTpm != null) { singletonTpm.touchMaskCollider.enabled = false; }
            return;
        }
        TutorialData data = SingleObject<SceneManager>.instance.getNowPlayTutorialData;
        if (data == null)
        {
            SingleObject<TutorialManager>.instance.tpm.touchMaskCollider.enabled = false;
            return;
        }
        switch ((TutorialDataAsset.Categorys)data.category)
        {
            case TutorialDataAsset.Categorys.StartEvent:
                // StartEvent acts only when the caller passes true. It advances the local
                // tutorial, then calls this method again on the singleton with the default false.
                // That handles the next entry, and a second StartEvent in a row stops there.
                if (isStartEvent)
                {
                    tpm.touchMaskCollider.enabled = true;
                    tutorialState = TutorialState.Play;
                    SingleObject<TutorialManager>.instance.tpm.ed.NextLocalTutorial();
                    SingleObject<TutorialManager>.instance.PlayTutorialEvent();
                }
                break;
            // Touch and focus steps are handled the same way: Play state plus a navigation message
            // window.
            case TutorialDataAsset.Categorys.TouchEvent:
            case TutorialDataAsset.Categorys.FocusEvent:
                tutorialState = TutorialState.Play;
                tpm.OpenNaviMessageWindow(tpm.ed.transitParam, data);
                break;
            case TutorialDataAsset.Categorys.Wait:
                tutorialState = TutorialState.Wait;
                tpm.OpenNaviTutorialData(tpm.ed.transitParam, data);
                break;
            case TutorialDataAsset.Categorys.EndEvent:
                tutorialState = TutorialState.End;
                // Input is blocked through the touch mask and, if present, the transit mask
                // collider before the scene changes.
                tpm.touchMaskCollider.enabled = true;
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.SetTransitMaskCollider(true);
                }
                // The progress is stored before the check below, so the check sees the new value.
                // For example, a next progress of 7 skips the home reload and runs
                // TutorialEndAPICall.
                tpm.ed.SetPlayerTutorialProgress(tpm.ed.getPlayerNextTutorialProgress);
                if (SingleObject<ExternalData>.instance.getPlayerTutorialProgress<7)
                {
                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
                }
                else
                {
                    TutorialEndAPICall();
                }
                // The button reset and the navigation window come after the scene or network
                // request has started, and local progress is updated last.
                TutorialEventButton.Reset();
                tpm.OpenNaviTutorialData(tpm.ed.transitParam, data);
                UpdateLocalTutorialProgress();
                break;
            case TutorialDataAsset.Categorys.Connect:
                tutorialState = TutorialState.Connect;
                tpm.OpenNaviTutorialData(tpm.ed.transitParam, data);
                break;

        }
    }


    /// <summary>
    /// Calls StartUp. On a conflict-ok status it loads the connect scene and disables the footer
    /// colliders, and any other status is ignored here. On an exception it opens a NetworkConflict
    /// dialog whose callback repeats the whole call, so each failure leads to one more dialog.
    /// </summary>
    private void TutorialEndAPICall()
    {
        SingleObject<NetworkManager>.instance.StartUp(res =>
        {
            if (NetworkManager.IsStartUpConflictResponseOk((StatusCode)res.status_code))
            {
                SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneConnect, TransitMode.Connect_Connecting);
                SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable(false);
            }
        }, ex =>
        {
            SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialog) =>
            {
                TutorialEndAPICall();
            });
        }
        );
    }



    /// <summary>
    /// チュートリアルを部分終了して、フリーに戻る
    /// 次が呼ばれていないので、現在再生されているイベントが完了していない
    /// </summary>
    public void CloseTutorialEvent()
    {
        // tpm must be set before calling. Unlike PlayNextPage, this closes the window and removes
        // overlays without advancing the local tutorial.
        tpm.CloseNaviWindow();
        Destroy();
    }
    /// <summary>
    /// 説明文イベントを呼ぶ
    /// </summary>
    public void PlayDescriptionDisplayEvent()
    {
        if (tpm != null && !isTutorialPlay)
        {
            // Falls back to the help event only when no description window was opened.
            if (!tpm.OpenDescriptionWindow(tpm.ed.transitParam))
            {
                OpenHelpEvent(tpm.ed.transitParam);
            }
        }
    }
    /// <summary>
    /// お知らせイベントを呼ぶ
    /// </summary>
    public bool PlayNewsDisplayEvent()
    {
        if (tpm != null && !isTutorialPlay)
        {
            // Returns whether tpm opened a news window; the result is false when tpm is missing or
            // a tutorial is playing.
            return tpm.OpenNewsWindow(tpm.ed.transitParam);
        }
        return false;
    }
    public void OpenHelpEvent(TransitParam _transitParam)
    {
        var mainIdx = -1;
        var idx = -1;
        if (mainIdx < 0)
        {
            return;
        }
        if (idx < 0)
        {
            return;
        }

        // The help dialog opens only when this main and sub index pair is not yet stored in
        // playHelpNo. The pair is recorded before the dialog opens, so repeat calls skip it.
        var flag = false;
        if (tpm.ed.userInfo.playHelpNo.Exists(helpNo => helpNo.key == mainIdx))
        {
            List<int> subPlayHelpIdx = tpm.ed.userInfo.playHelpNo.Find(helpNo => helpNo.key == mainIdx).value;
            if (!subPlayHelpIdx.Contains(idx)) { flag = true; }
        }
        else { flag = true; }
        if (flag)
        {
            tpm.ed.userInfo.SetPlayHelpNo(mainIdx, idx);
            tpm.cm.OpenHelpPageDialog(mainIdx, idx);
        }
    }
    /// <summary>
    /// ここまでチュートリアル再生イベント
    /// </summary>

    /// <summary>
    /// ここからチュートリアル基本イベント
    /// </summary>
    /// <summary>
    /// 説明文ポップアップ表示
    /// </summary>
    public void OpenDescriptionDialog(int descriptionId, System.Action _callback = null)
    {
        if (tpm != null && !isTutorialPlay)
        {
            // The callback is only stored when the guard passes, so during a tutorial it is
            // dropped.
            tpm.closeButtonCallBack = _callback;
            tpm.OpenDescriptionWindow(descriptionId);
        }
    }
    /// <summary>
    /// 説明文ポップアップ表示
    /// </summary>
    public void OpenDescriptionDialog(TransitMode _mode)
    {
        if (tpm != null && !isTutorialPlay)
        {
            tpm.OpenDescriptionWindow(_mode);
        }
    }

    /// <summary>
    /// カスタムポップアップ表示
    /// </summary>
    public void OpenCustomMessage(uint _itemId)
    {
        if (tpm != null && !isTutorialPlay)
        {
            StringBuilder builder = CYSAREX.Utility.getBuilderInstance();
            // The item's limited coin drop message is shown with an empty title.
            builder.Append(SingleObject<ExternalData>.instance.GetLimitedCoinDropMessage(string.Empty, _itemId));
            tpm.OpenCustomMessage(string.Empty, builder.ToString());
        }
    }

    /// <summary>
    /// 上回ったポップアップを表示
    /// </summary>
    public void OpenExceedLimitWindow(string _title, string _text)
    {
        if (tpm != null && !isTutorialPlay)
        {
            tpm.OpenExceedLimitWindow(_title, _text);
        }
    }

    public void OpenLotteryWinDisplay(string _text)
    {
        if (tpm != null && !isTutorialPlay)
        {
            tpm.OpenLotteryWindow(_text);
        }
    }

    /// <summary>
    /// チュートリアルプラグインのデバック機能
    /// </summary>
    public void DebugOpenLotteryWinDisplay(string _text)
    {
        // Unlike OpenLotteryWinDisplay, this ignores isTutorialPlay and only needs tpm.
        if (tpm != null)
        {
            tpm.OpenLotteryWindow(_text);
        }
    }

    /// <summary>
    /// ランク別実績ポップアップを表示
    /// </summary>

    public void OpenRankAchievementDialog(int _achievemtCategory)
    {
        if (tpm != null && !isTutorialPlay)
        {
            tpm.OpenRankAchievementWindow(_achievemtCategory);
        }
    }

    /// <summary>
    /// ランク別実績一覧ポップアップを表示
    /// </summary>

    public void OpenRankAllAchievementDialog(int _achievemtCategory)
    {
        if (tpm != null && !isTutorialPlay)
        {
            tpm.OpenRankAllAchievementWindow(_achievemtCategory);
        }
    }

    /// <summary>
    /// 実績ポップアップを表示
    /// </summary>
    public void OpenAchievementDialog(ShinobiAchievementsData achievementData, AchievementKeyData keyData, bool isRewardEnable = false)
    {
        if (tpm != null && !isTutorialPlay)
        {
            tpm.OpenAchievementWindow(achievementData, keyData, isRewardEnable);
        }
    }
    /// <summary>
    /// 各種イベントを付与する
    /// </summary>
    /// <param name="parent">アタッチする親</param>
    /// <param name="hole">穴の位置、サイズ</param>
    /// <param name="isCollider">コライダーを付与するか</param>
    /// <param name="isFocus">フォーカスを付与するか</param>
    /// <param name="isMask">マスクを付与するか</param>
    /// <param name="isCursor">カーソルを付与するか</param>
    /// <param name="callBack">タッチ時のコールバック</param>
    public void Set(Transform parent, Rect hole, bool isCollider, bool isFocus, bool isMask, bool isCursor, TouchCallBack callBack = null)
    {
        // Builds in a fixed order: collider, focus, mask, cursor. Focus uses no emphasis, the mask
        // always uses alpha 128, and the cursor gets rotation 0. The callback is replaced even
        // when null, which clears an earlier one.
        if (isCollider)
        {
            SetCollider(parent, hole);
        }
        if (isFocus)
        {
            SetFocus(parent, hole);
        }
        if (isMask)
        {
            SetMask(parent, hole, 128);
        }
        if (isCursor)
        {
            SetCursor(parent, hole);
        }
        touchCallBack = callBack;
    }
    /// <summary>
    /// タッチイネーブル
    /// </summary>
    /// <param name="parent">アタッチする親</param>
    /// <param name="hole">穴の位置、サイズ</param>
    public void SetCollider(Transform parent, Rect hole)
    {
        // Replaces any previous collider; the collider sits at the parent's origin, and the hole
        // is applied by TutorialCollider.
        if (tutorialCollider != null) { DestroyImmediate(tutorialCollider); }
        tutorialCollider = new GameObject("Collider");
        tutorialCollider.layer = 17;
        var script = tutorialCollider.AddComponent<TutorialCollider>();
        if (parent != null)
        {
            tutorialCollider.transform.parent = parent;
            tutorialCollider.transform.localPosition = new Vector3(0, 0);
            tutorialCollider.transform.localScale = new Vector3(1, 1, 1);
        }
        script.SetCollider(hole);
    }
    /// <summary>
    /// フォーカスを付与する
    /// </summary>
    /// <param name="parent">アタッチする親</param>
    /// <param name="hole">穴の位置、サイズ</param>
    /// <param name="emphasis">目立ちかた</param>
    public void SetFocus(Transform parent, Rect hole, int emphasis = (int)TutorialDataAsset.FocusEmphasis.None)
    {
        // Never removes older focuses; each new one is added to tutorialFocus. Unlike collider and
        // mask, it is placed at the hole's x and y.
        var script = new GameObject("Focus").AddComponent<TutorialFocus>();
        script.gameObject.layer = 17;
        if (parent != null)
        {
            script.transform.parent = parent;
            script.transform.localPosition = new Vector3(hole.x, hole.y);
            script.transform.localScale = new Vector3(1, 1, 1);
        }
        script.SetFocus(hole, focusAtlas, offset);
        // Values outside the three listed cases fall through and leave the focus unchanged.
        switch ((TutorialDataAsset.FocusEmphasis)emphasis)
        {
            case TutorialDataAsset.FocusEmphasis.None:
                break;
            case TutorialDataAsset.FocusEmphasis.Flashing:
                script.SetFocusAlpha(0.6f);
                break;
            case TutorialDataAsset.FocusEmphasis.Scaling:
                script.SetFocusScaling(0.6f, 0.6f);
                break;
        }
        tutorialFocus.Add(script.gameObject);
    }
    /// <summary>
    /// マスクを付与する
    /// </summary>
    /// <param name="parent">アタッチする親</param>
    /// <param name="hole">穴の位置、サイズ</param>
    /// <param name="_maskAlpha">マスクの濃さ</param>
    public void SetMask(Transform parent, Rect hole, float _maskAlpha = 128)
    {
        // Only one mask exists at a time. Alpha is on a 0–255 scale: TutorialMask divides it by
        // 255, so 128 gives about 0.50.
        if (tutorialMask != null) { DestroyImmediate(tutorialMask); }
        tutorialMask = new GameObject("Mask");
        tutorialMask.layer = 17;
        var script = tutorialMask.AddComponent<TutorialMask>();
        if (parent != null)
        {
            tutorialMask.transform.parent = parent;
            tutorialMask.transform.localPosition = new Vector3(0, 0);
            tutorialMask.transform.localScale = new Vector3(1, 1, 1);
        }
        maskAlpha = _maskAlpha;
        script.SetMask(hole, _maskAlpha);
    }
    /// <summary>
    /// カーソルを付与する
    /// </summary>
    /// <param name="parent">アタッチする親</param>
    /// <param name="hole">穴の位置、サイズ</param>
    /// <param name="rotation">回転角度</param>
    public void SetCursor(Transform parent, Rect hole, float rotation = 0)
    {
        // With hole (100, 200) and moving range (0, -50), the cursor runs from (100, 200) to (100,
        // 150).
        Vector2 from = new Vector2(hole.x, hole.y);
        Vector2 to = new Vector2(hole.x + movingRangeX, hole.y + movingRangeY);
        SetCursor(parent, from, to, rotation);
    }
    /// <summary>
    /// カーソルを付与する
    /// </summary>
    /// <param name="parent">アタッチする親</param>
    /// <param name="from">移動開始位置</param>
    /// <param name="to">移動終了位置</param>
    /// <param name="rotation">回転角度</param>
    public void SetCursor(Transform parent, Vector2 from, Vector2 to, float rotation = 0)
    {
        if (tutorialCursor != null) { DestroyImmediate(tutorialCursor); }
        tutorialCursor = new GameObject("Cursor");
        tutorialCursor.layer = 17;
        var script = tutorialCursor.AddComponent<TutorialCursor>();
        if (parent != null)
        {
            tutorialCursor.transform.parent = parent;
            tutorialCursor.transform.localPosition = new Vector3(0, 0);
            tutorialCursor.transform.localScale = new Vector3(1, 1, 1);
        }
        tutorialCursor.transform.localRotation = Quaternion.Euler(0f, 0f, rotation);
        script.SetCursor(from, to, focusAtlas);

        // Midpoint of the path: (100, 200) and (100, 150) give (100, 175). The home cursor gets
        // this point as both ends.
        Vector2 home = from + (to - from) / 2;
        SetCursorHome(parent, home, home, rotation);
    }

    public void SetCursorHome(Transform parent, Vector2 from, Vector2 to, float rotation = 0)
    {
        if (tutorialCursorHome != null) { DestroyImmediate(tutorialCursorHome); }
        tutorialCursorHome = new GameObject("CursorHome");
        tutorialCursorHome.layer = 17;
        // Created inactive, so only ChangeCursorHome(true) makes it visible.
        tutorialCursorHome.SetActive(false);
        var script = tutorialCursorHome.AddComponent<TutorialCursor>();
        if (parent != null)
        {
            tutorialCursorHome.transform.parent = parent;
            tutorialCursorHome.transform.localPosition = new Vector3(0, 0);
            tutorialCursorHome.transform.localScale = new Vector3(1, 1, 1);
        }
        tutorialCursorHome.transform.localRotation = Quaternion.Euler(0f, 0f, rotation);
        script.SetCursor(from, to, focusAtlas);
    }

    public void ChangeCursorHome(bool flag)
    {
        // true shows the home cursor and hides the moving one; false does the reverse. A null
        // object is skipped.
        if (tutorialCursorHome != null)
        {
            tutorialCursorHome.SetActive(flag);
        }
        if (tutorialCursor != null)
        {
            tutorialCursor.SetActive(!flag);
        }
    }



    /// <summary>
    /// タッチイベントセット
    /// </summary>
    public void SetTouchCallBack(TouchCallBack callBack)
    {
        touchCallBack = callBack;
    }
    /// <summary>
    /// 全て破棄する
    /// </summary>
    public void Destroy()
    {
        // Also clears the touch callback, so Update stops calling it. PlayNextPage and
        // CloseTutorialEvent both end with this call.
        DestroyCollider();
        DestroyFocus();
        DestroyMask();
        DestroyCursor();
        touchCallBack = null;
    }
    /// <summary>
    /// 破棄する
    /// </summary>
    public void DestroyCollider()
    {
        if (tutorialCollider != null)
        {
            DestroyImmediate(tutorialCollider);
            tutorialCollider = null;
        }
    }
    /// <summary>
    /// 破棄する
    /// </summary>
    public void DestroyFocus()
    {
        foreach (var obj in tutorialFocus)
        {
            // Destroys every focus created since the last clear, then empties the list.
            DestroyImmediate(obj);
        }
        tutorialFocus.Clear();
    }
    /// <summary>
    /// 破棄する
    /// </summary>
    public void DestroyMask()
    {
        if (tutorialMask != null)
        {
            DestroyImmediate(tutorialMask);
            tutorialMask = null;
        }
    }
    /// <summary>
    /// 破棄する
    /// </summary>
    public void DestroyCursor()
    {
        // The moving cursor and its home are always removed together.
        if (tutorialCursor != null)
        {
            DestroyImmediate(tutorialCursor);
            tutorialCursor = null;
        }
        if (tutorialCursorHome != null)
        {
            DestroyImmediate(tutorialCursorHome);
            tutorialCursorHome = null;
        }
    }
    //---------------------------------------------------------------------
    // ここまでチュートリアルで使用するオブジェクト群
    //---------------------------------------------------------------------

    /// <summary>
    /// チュートリアル進行テキストを設定する
    /// </summary>
    public void SetTutorialProgressText()
    {
        if (tpm != null) { tpm.SetTutorialProgressText(); }
    }
    /// <summary>
    /// 説明文を表示しているか
    /// </summary>
    public bool IsOpenDescriptionPage()
    {
        if (tpm == null) { return false; }
        return tpm.isOpenDescriptionDisplay;
    }

    /// <summary>
    /// 実績一覧を表示しているか
    /// </summary>
    public bool IsOpenAchievementPage()
    {
        if (tpm == null) { return false; }
        return tpm.IsOpenAchievementPage();
    }

    public bool IsOpenAchievementRewardConfirm()
    {
        if (null == tpm) { return false; }
        return tpm.IsOpenAchievementRewardConfirm();
    }

    /// <summary>
    /// 実績獲得予約テロップがあるか
    /// </summary>
    public bool IsReserveAchievementTelop()
    {
        if (tpm == null) { return false; }
        // True while either achievement telop page is on or at least one telop is still queued.
        if (tpm.pageAchievementTelop.isOn) { return true; }
        if (tpm.pageBeginnerAchievement.isOn) { return true; }
        return tpm.reserveAchievementTelop.Count > 0;
    }
}
