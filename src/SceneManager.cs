/*
 * Drives every screen change in the game. It keeps the shown screen in nowScene, the screen just
 * left in tempScene and a stack of back targets in backScenes, and caches each loaded scene's page
 * manager by scene name. A request from a LoadScene overload starts LoadSceneCoroutine, which
 * downloads banners, may redirect to the on-demand screen, and syncs edited teams through
 * CheckSceneEvent before LateLoadSceneCoroutineBase runs. That stage either switches pages inside
 * the current scene or goes through moveNextScene, fadeCoroutine, _LoadScene and PlaySceneEvent to
 * hide the old scene, prune caches, unload assets and show or load the new one. The transit mask
 * collider goes on at the start, and each path hands back a completion callback that turns it off.
 * The Android back key enters through BackAction, which filters many UI states before it runs a
 * registered callback, closes a dialog or starts a back transition.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Net;
using AssetBundleResource;
using ExitGames.Client.MultiplayCode;
using SmartBeat;

/// <summary>
/// シーン遷移マネージャー.
/// </summary>
public class SceneManager : SingleObject<SceneManager>
{
  //-----------------------------------------------------------------------
  // 定数
  //-----------------------------------------------------------------------
  //戻るキー用のシーン保持上限数
  public const int BACK_SCENE_CACHE_MAX = 20;

  private const int MULTI_DOWNLOAD_MAX = 10;

  //-----------------------------------------------------------------------
  // メンバ変数
  //-----------------------------------------------------------------------
  /// <summary>シーン管理情報 (現在表示中のページの情報).</summary>
  public TransitParam nowScene = new TransitParam();
  /// <summary>シーン管理情報 (直前に表示していたページの情報).</summary>
  public TransitParam tempScene = new TransitParam();
  /// <summary>シーン管理情報 (前のページに戻る時に使う情報).</summary>
  public Stack<TransitParam> backScenes = new Stack<TransitParam>();
  /// <summary>シーン遷移フラグ.</summary>
  public bool isMoveNext = false;
  /// <summary>前画面フラグ.</summary>
  public bool isPreCommonPage = false;
  /// <summary>常駐画面フラグ.</summary>
  public bool isCommonPage = false;
  /// <summary>戻る遷移フラグ.</summary>
  private bool isBack = false;
  /// <summary>通信画面表示フラグ.</summary>
  public bool isConnectOpen = false;
  /// <summary>戻るキー禁止フラグ.</summary>
  public bool isTransitBackButton = false;
  /// <summary>シーン遷移中フラグ.</summary>
  public bool isTransiting = false;
  //シーン.
  private Dictionary<string, ManagerPageBase> scenes = new Dictionary<string, ManagerPageBase>();

  //戻るキーの処理時間のマルチタップ禁止.
  public static bool isSetMultiTap = false;

  //-----------------------------------------------------------------------
  //　マネージャー取得
  //-----------------------------------------------------------------------
  //戻るキーの処理.
  private Action<Action> backKeyWindowCallback;

  private Action tutorialProgressCallback;

  /// <summary>
  /// BackAction checks this before it looks at common dialogs or tutorial pages, so a registered
  /// callback takes priority over closing the common dialog for the same press.
  /// </summary>
  public bool IsExistBackKeyCallback()
  {
    return backKeyWindowCallback != null;
  }
  /// <summary>
  /// When true, BackAction ignores the back key. SetTransitMaskCollider sets it together with the
  /// mask, so the key stays blocked for as long as a transition holds the mask collider on.
  /// </summary>
  public void SetTransitBackButton(bool _enabled) { isTransitBackButton = _enabled; }
  /// <summary>戻るボタンの処理を登録.</summary>
  public void SetBackKeyCallback(Action _callback)
  {
    // Wraps the parameterless callback so it fits the Action<Action> slot. The close action passed
    // in is dropped, so a callback registered this way has to close any dialog itself.
    SetBackKeyCallback((Action data) => {
      _callback();
    });
  }
  /// <summary>戻るボタンの処理を登録.</summary>
  public void SetBackKeyCallback(Action<Action> _callback)
  {
    // Only one callback is held, and a new registration replaces the old one. UseBackKeyCallback
    // does not clear it, so it keeps handling every back press until ClearBackKeyCallback is
    // called.
    backKeyWindowCallback = _callback;
  }
  /// <summary>戻るボタン処理をクリア.</summary>
  public void ClearBackKeyCallback()
  {
    backKeyWindowCallback = null;
  }
  /// <summary>戻るボタンを押す.</summary>
  public void UseBackKeyCallback()
  {
    // Does nothing when no callback is registered. When CommonManager exists, the callback
    // receives that manager's CloseDialog so it can dismiss the common dialog; otherwise it
    // receives null.
    if (backKeyWindowCallback != null)
    {
      if (SingleObject<CommonManager>.isInstance)
      {
        backKeyWindowCallback(SingleObject<CommonManager>.instance.CloseDialog);
      }
      else
      {
        backKeyWindowCallback(null);
      }
    }
  }

  //-----------------------------------------------------------------------
  // 初期化
  //-----------------------------------------------------------------------
  protected void Awake()
  {
    //ここは強制的にインスタンスを生成する.
    if (!SingleObject<ProjectManager>.isInstance)
    {
      //ボタンマネージャーを強制的に最初に生成する.
      ProjectManager.Create();
    }
  }
  /// <summary>
  /// 現在の画面情報を取得.
  /// </summary>
  public static bool IsExsistNowScene(SceneList _scene)
  {
    // Compares the stored scene name string with the string form of the enum. A null nowScene
    // gives false. The SceneManager singleton instance is read directly, without checking
    // isInstance.
    if (SingleObject<SceneManager>.instance.nowScene != null && SingleObject<SceneManager>.instance.nowScene.scene == _scene.ToStringFromEnum())
    {
      return true;
    }
    return false;
  }
  /// <summary>
  /// 初期化完了判定.
  /// </summary>
  private static bool _isInitialize = false;
  public static bool isInitialize {
    get {
      // Once the checks succeed the static _isInitialize stays true and later reads skip them.
      // isInitializePreCommon and isInitializeCommon share the same field, so whichever of the
      // three properties first sees true makes all three return true from then on.
      if (!_isInitialize)
        _isInitialize = SingleObject<SceneManager>.isInstance && SingleObject<ProjectManager>.isInstance
                     && SingleObject<AudioManager>.isInstance && SingleObject<ExternalData>.isInstance
                     && SingleObject<ResourceManager>.isInstance;
      return _isInitialize;
    }
  }
  /// <summary>
  /// 初期化完了判定.
  /// </summary>
  public static bool isInitializePreCommon {
    get {
      // Adds PreCommonManager and isPreCommonPage to the base checks. Because _isInitialize is
      // shared, an earlier true from isInitialize or isInitializeCommon returns true here without
      // these extra checks.
      if (!_isInitialize)
        _isInitialize = SingleObject<SceneManager>.isInstance && SingleObject<ProjectManager>.isInstance
                     && SingleObject<AudioManager>.isInstance && SingleObject<ExternalData>.isInstance
                     && SingleObject<ResourceManager>.isInstance && SingleObject<PreCommonManager>.isInstance
                     && SingleObject<SceneManager>.instance.isPreCommonPage;
      return _isInitialize;
    }
  }
  /// <summary>
  /// 初期化完了判定.
  /// </summary>
  public static bool isInitializeCommon {
    get {
      // Needs the common-layer managers (CommonManager, SystemTextManager, PurchaseManager,
      // TutorialManager) and isCommonPage on top of the base managers, and writes the same shared
      // _isInitialize field.
      if (!_isInitialize)
        _isInitialize = SingleObject<SceneManager>.isInstance && SingleObject<ProjectManager>.isInstance
                     && SingleObject<CommonManager>.isInstance
                     && SingleObject<SystemTextManager>.isInstance && SingleObject<PurchaseManager>.isInstance && SingleObject<TutorialManager>.instance
                     && SingleObject<AudioManager>.isInstance && SingleObject<ExternalData>.isInstance && SingleObject<ResourceManager>.isInstance
                     && SingleObject<SceneManager>.instance.isCommonPage;
      return _isInitialize;
    }
  }

  //情報アクセサ
  public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
  public NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
  /// <summary>
  /// pm and stm create their singleton on first access when it is missing. The other accessors
  /// return the instance as it is, without checking isInstance.
  /// </summary>
  public ProjectManager pm { get { if (!SingleObject<ProjectManager>.isInstance) ProjectManager.Create(); return SingleObject<ProjectManager>.instance; } }
  public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
  public SystemTextManager stm { get { if (!SingleObject<SystemTextManager>.isInstance) SystemTextManager.Create(); return SingleObject<SystemTextManager>.instance; } }
  public PurchaseManager purchase { get { return SingleObject<PurchaseManager>.instance; } }
  public TutorialManager tm { get { return SingleObject<TutorialManager>.instance; } }
  public AudioManager am { get { return SingleObject<AudioManager>.instance; } }
  public WebViewManager wvm { get { return SingleObject<WebViewManager>.instance; } }

  public ResourceManager rm { get { return SingleObject<ResourceManager>.instance; } }

  //デフォルトのセーブスロット.
  public int DefaultSaveSlot { get { return 0; } }

  //-----------------------------------------------------------------------
  //　基本(Standard)メソッド
  //-----------------------------------------------------------------------
  private void Start()
  {
  }

  /// <summary>
  /// Update
  /// </summary>
  private void Update()
  {
    //アンドロイドの戻るキー.
    if (Application.platform == RuntimePlatform.Android)
    {
      // Unity reports the Android back button as KeyCode.Escape. Only Android builds route it to
      // BackAction, and it fires once, on release.
      if (Input.GetKeyUp(KeyCode.Escape))
      {
        AndroidBackKeyAction();
      }
    }

    //フレームレート関係の挙動更新.
    UpdateFrameRate();
  }
  //戻るキーが遷移ボタンになっているかを Webview と自分自身とでそれぞれ判定してボタンかどうか判定.
  public bool isTransitBackButtonWebview {
    get {
      // True when no WebViewManager exists, when it has no page manager, or when that page manager
      // allows back-key transits. BackAction returns early only when this is false.
      return SingleObject<WebViewManager>.isInstance == false ||
                wvm.wvpm == null ||
                   wvm.wvpm.isTransitBackButtonWebview == true;
    }
  }

  #region BackAction

  /// <summary>戻る.</summary>
  public void BackAction()
  {
    // The guards below run in order, and each one returns without side effects. A press blocked by
    // league matching, a scene without back support, a visible fade, a pending server call, the
    // transit mask or an open web view never reaches the callback, dialog or scene-load stages
    // further down.
    if (ed.isLeagueMatchingMask == true)
    {
      return;
    }

    //アンドロイドの戻るキーではなく、バックグラウンド中にクリックするとそのまま閉じられる.
    if (IsAndroidBackKey() == false)
    {
      return;
    }

    //戻るキーのページではなく、バックグラウンド中にクリックするとそのまま閉じられる.
    if (IsAndroidBackKeyTransitMode() == false)
    {
      return;
    }

    //バックグラウンド中の戻るキーではない時、そのまま閉じられる.
    if (OnBakground_NotAndroidBackKey() == false)
    {
      return;
    }

    //サーバへの通信中は戻れない.
    if (isConnectOpen == true)
    {
      return;
    }

    //onClickで戻るボタンが使われていない.
    if (isTransitBackButton == true)
    {
      return;
    }

    //webview表示中に押した場合は終了
    if (isTransitBackButtonWebview == false)
    {
      return;
    }

    // These two ExternalData flags block back handling outright, with no dialog or callback step.
    if (ed.isLocationMovePositionUnitIconBase == true)
    {
      return;
    }

    if (ed.isMatched == true)
    {
      return;
    }

    //チュートリアル中は戻れない.
    if (ed.isTutorialOpen && cm.isOpenTutorialCommonDialogOpen == false)
    {
      // During a tutorial, back is refused unless the tutorial's common dialog is open. In that
      // case handling continues to the callback and dialog steps below.
      return;
    }

    //戻るボタンのコールバックが登録されている場合は優先して実行する.
    if (IsExistBackKeyCallback())
    {
      //戻るボタンのコールバックを使う.
      UseBackKeyCallback();
      // After the registered callback runs, nothing else happens for this press, even if a common
      // dialog is also open.
      return;
    }

    //共通ダイアログが開いている時は 閉じる.
    if (cm.isOpenCommonDialogOpen)
    {
      //共通ダイアログを閉じる.
      cm.CloseDialog();
      // Closing the dialog uses up the press, and the scene stays where it is.
      return;
    }

    // The tutorial description, achievement and reward-confirm pages each have their own close
    // handler and use up the press. If the tutorial page manager is missing, the press is still
    // used up and nothing happens.
    if (SingleObject<TutorialManager>.isInstance && tm.IsOpenDescriptionPage() == true)
    {
      if (tm.tpm != null)
      {
        tm.tpm.OnClickDescriptionEvent();
      }
      return;
    }

    if (SingleObject<TutorialManager>.isInstance && tm.IsOpenAchievementPage() == true)
    {
      if (tm.tpm != null)
      {
        tm.tpm.OnClickRankAchievementClose();
      }
      return;
    }

    if (SingleObject<TutorialManager>.isInstance && tm.IsOpenAchievementRewardConfirm() == true)
    {
      if (tm.tpm != null)
      {
        tm.tpm.OnClickAchievementRewardConfirm();
      }
      return;
    }

    //リーグトップならマッチングコンポーネント経由でキャンセルボタンを押さないとマッチングできなくなるのでキャンセルする.
    if (ed.transitParam.to == (uint)TransitMode.League_Top || ed.transitParam.to == (uint)TransitMode.LeagueResult_Reward)
    {
      // League matching is cancelled through the current page's league manager. Unlike the steps
      // above, this does not return, so the back transit below still runs.
      var scenemanager = GetNowSceneCache();
      if (scenemanager != null && scenemanager.leaguePageManager != null)
      {
        scenemanager.leaguePageManager.OnClickMatching_CancelMatchingButton();
      }
    }

    //ミッションで自動スクロール中は戻れない.
    if ((ed.transitParam.to == (uint)TransitMode.Mission_Event_Top
        || ed.transitParam.to == (uint)TransitMode.Mission_Event_StageReload && ed.stageTypeIndex == 1
        || ed.transitParam.to == (uint)TransitMode.Mission_Event_Mission && ed.stageTypeIndex == 1
        || ed.transitParam.to == (uint)TransitMode.Mission_Event_Stage && ed.stageTypeIndex == 1
      ))
    {
      // && binds tighter than ||, so Mission_Event_Top qualifies whatever stageTypeIndex is, while
      // the other three modes need stageTypeIndex 1. In these modes, back is refused only while
      // the mission page reports auto-scroll.
      var scenemanager = GetNowSceneCache();
      if (scenemanager != null && scenemanager.missionPageManager != null && scenemanager.missionPageManager.IsAutoScroll() == true)
      {
        return;
      }
    }

    //UnPatch中は戻れない.
    if (SingleObject<TtPResourceManager>.isInstance && SingleObject<TtPResourceManager>.instance.IsLoading)
    {
      // Back is refused while TtPResourceManager exists and reports IsLoading.
      return;
    }

    //現在のページ.
    if (nowScene != null)
    {
      // When the current mode has a label entry with a destination, back jumps there as a back-key
      // transit and leaves multiplay in standby modes. Otherwise (an entry with mode 0, as the
      // unit detail's, or none) the back stack is popped.
      SceneLabelContentsAsset labelData = stm.stpm.GetLabelContentsData((TransitMode)ed.transitParam.to);
      // The cancel sound plays before the route is chosen, so it is heard for both the label jump
      // and the stack pop.
      SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);
      if (labelData != null && labelData.transitParam.to != 0)
      {
        //戻る場所を上書きして、前に戻る事は出来ません.
        LoadScene(labelData.transitParam, true, IsMultPlayStandBy((TransitMode)ed.transitParam.to));
      }
      else
      {
        //前に戻る.
        LoadScene(() => { });
      }
    }
  }

  /// <summary>
  /// 共通のダイアログを閉じる.
  /// </summary>
  private bool CloseDialog()
  {
    // Returns false before any transition has set transitParam. Otherwise it handles only the
    // Common_PaymentItem page, by pressing its OK, and returns true; every other common page mode
    // returns false.
    if (ed.transitParam == null)
    {//まだシーン遷移しょり自体が走ってなければが閉じません.
      return false;
    }
    //共通ページの遷移モード.
    TransitMode mode = cm.pageManager.transitMode;
    switch (mode)
    {
      case TransitMode.Common_PaymentItem:
        cm.pageManager.OnClickPaymentItemOk();
        return true;
    }
    return false;
  }

  /// <summary>
  /// アンドロイドの戻るキーのアクション.
  /// </summary>
  public void AndroidBackKeyAction()
  {
    // Update calls this on Android. It adds no checks of its own, so all filtering happens in
    // BackAction.
    BackAction();
  }

  #endregion

  private bool isTransitMask()
  {
    // Returns false before CommonManager exists, that is on pre-common screens. Otherwise it
    // reports whether the common transit mask is enabled; AppleCloseTransit uses this during
    // tutorials.
    if (SingleObject<CommonManager>.isInstance == false)
    {
      //前画面.
      return false;
    }
    return cm.pageManager.dataPageCommon.transitMask.enabled;
  }

  //-----------------------------------------------------------------------
  /// <summary>
  /// application.
  /// </summary>
  public void ApplicationQuit()
  {
    Application.Quit();
  }

  /// <summary>
  /// 別のシーンへ遷移開始する.
  /// </summary>
  /// <param name='_from'>
  /// _from 遷移元.
  /// </param>
  /// <param name="_isBackKey">戻るキー処理かどうか</param>
  /// <param name="_LeaveMultiPlay">マルチプレイを破棄して遷移するか</param>
  public void TransitTo(TransitMode _from, bool _isBackKey = false, bool _LeaveMultiPlay = false)
  {
    TransitTo(_from, _isBackKey, _LeaveMultiPlay, null);
  }

  /// <summary>
  /// Variant that keeps the back-key and multiplay flags off. _startCallback runs only after
  /// CheckSceneEvent succeeds, just before the late stage starts.
  /// </summary>
  public void TransitTo(TransitMode _from, Action _startCallback)
  {
    TransitTo(_from, false, false, _startCallback);
  }
  /// <summary>
  /// 別のシーンへ遷移開始する.
  /// </summary>
  /// <param name='_from'>
  /// _from 遷移元.
  /// </param>
  /// <param name="_isBackKey">戻るキー処理かどうか</param>
  /// <param name="_LeaveMultiPlay">マルチプレイを破棄して遷移するか</param>
  /// <param name="_startCallback">遷移開始後のコールバック</param>
  private void TransitTo(TransitMode _from, bool _isBackKey, bool _LeaveMultiPlay, Action _startCallback)
  {
    // Despite its name, _from is passed on as the next transit mode. The scene is always
    // nowScene's, so every TransitTo overload switches pages inside the scene already shown.
    LoadScene(nowScene.scene.ToEnumFromString(), _from, _isBackKey, _LeaveMultiPlay, _startCallback);
  }

  /// <summary>
  /// システム無効頻度表示が完全に消えるまで待機.
  /// </summary>
  /// <param name='_transitMode'>
  /// _transit mode.
  /// </param>
  private IEnumerator WaitSystemTextCloseHeader(TransitMode _transitMode)
  {
    // Waits only when SystemTextManager exists and the target mode asks for the header to close;
    // otherwise it finishes at once. The loop polls every frame with no time limit, so the
    // transition stays here until IsAllPageOut reports true.
    if (SingleObject<SystemTextManager>.isInstance)
    {
      if (stm.stpm.IsCloseHeader(_transitMode))
      {
        while (!stm.stpm.pages.IsAllPageOut(_transitMode))
        {
          yield return null;
        }
      }
    }
  }

  /// <summary>
  /// Sets the transit mask collider.
  /// </summary>
  /// <param name="_enabled">If set to <c>true</c> enable.</param>
  public void SetTransitMaskCollider(bool _enabled)
  {
    // Does nothing before CommonManager exists. The back-button block flag follows the mask, so
    // BackAction returns early for as long as the mask collider is on.
    if (SingleObject<CommonManager>.isInstance == false)
    {
      return;
    }
    cm.SetTransitMaskCollider(_enabled);
    SetTransitBackButton(_enabled);
  }
  /// <summary>
  /// マスクコライダー取得.
  /// </summary>
  public bool isTransitMaskCollider {
    get {
      // Gives false on pre-common screens instead of touching a missing CommonManager.
      if (SingleObject<CommonManager>.isInstance == false)
      {
        return false;
      }
      return cm.getTransitMaskCollider;
    }
  }
  /// <summary>
  /// 戻る判定アクセサー.
  /// </summary>
  public bool isSceneBack { get { return isBack; } }

  /// <summary>
  /// 報酬獲得時のダイアログかどうかの判定
  /// </summary>
  public bool IsRewardPaymentDialog()
  {
    // Checks nowScene.to, the page mode of the current screen, against the three battle-result
    // payment modes. A null nowScene gives false.
    if (nowScene == null)
    {
      return false;
    }
    switch ((TransitMode)nowScene.to)
    {
      case TransitMode.BattleResult_PaymentItemReward:
      case TransitMode.BattleResult_PaymentItem:
      case TransitMode.BattleResult_PaymentDropCompleteReward:
        return true;
    }
    return false;
  }

  /// <summary>
  /// OnDemand呼び出しパラメータ
  /// </summary>
  class OnDemandParam
  {
    /// <summary>
    /// Stores a copy of every LoadSceneCoroutine argument, so a transition that was redirected to
    /// the on-demand screen can later be run again with the same values. _enabled marks a copy that
    /// is waiting to be replayed.
    /// </summary>
    public bool _enabled;
    public SceneList _nextSceneName;
    public TransitMode _nextTransit;
    public bool _isBackKey;
    public bool _LeaveMultiPlay;
    public Action _startCallback;
    public Action _callback;
    public uint _data;
  }

  /// <summary>
  /// Filled when a transition is redirected to the on-demand screen; ReturnOnDemand reads it.
  /// </summary>
  OnDemandParam onDemandParam = new OnDemandParam();
  /// <summary>
  /// Gets the latest transition's arguments while its _enabled is false. Once _enabled is set,
  /// LoadSceneCoroutine stops overwriting it, which holds that transition for ReturnLastOnDemand.
  /// </summary>
  OnDemandParam lastOnDemandParam = new OnDemandParam();
  /// <summary>
  /// Sets _enabled and replaces only the transit mode. The scene name, flags, callbacks and data
  /// stay from the last transition recorded, so a later ReturnLastOnDemand replays that scene with
  /// this mode.
  /// </summary>
  public void UpdateLastOnDemandParam(TransitMode transitMode)
  {
    lastOnDemandParam._enabled = true;
    lastOnDemandParam._nextTransit = transitMode;
  }

  /// <summary>
  /// Return onDemand.
  /// onDemand中に中断してモード変更を行った時に中断したシーンに戻る際に使用
  /// </summary>
  public void ReturnOnDemand()
  {
    // The on-demand completion callback set up in LoadSceneCoroutine calls this to continue the
    // interrupted transition.
    InternalReturnOnDemand(ref onDemandParam);
  }

  /// <summary>
  /// Return lastOnDemand.
  /// onDemand中に中断してモード変更を行った時に中断したシーンに戻る際に使用
  /// </summary>
  public void ReturnLastOnDemand()
  {
    InternalReturnOnDemand(ref lastOnDemandParam);
  }

  /// <summary>
  /// Return onDemand.
  /// onDemand中に中断してモード変更を行った時に中断したシーンに戻る際に使用
  /// </summary>
  private void InternalReturnOnDemand(ref OnDemandParam param)
  {
    if (param._enabled)
    {
      // _enabled is cleared before the coroutine starts, so the same copy cannot be replayed
      // twice. The replay runs the whole LoadSceneCoroutine again, including the banner download,
      // the on-demand check and the team sync.
      param._enabled = false;
      StartCoroutine(LoadSceneCoroutine(param._nextSceneName, param._nextTransit, param._isBackKey, param._LeaveMultiPlay, param._startCallback, param._callback, param._data));
    }
  }

  /// <summary>
  /// 前の画面に戻る.
  /// </summary>
  public void LoadScene(Action _callback = null)
  {
    // SceneList.Back with mode 0 tells LateLoadSceneCoroutineBase to find the destination in the
    // label data or the back stack. The caller's callback runs before the mask collider is
    // switched off.
    StartCoroutine(LoadSceneCoroutine(SceneList.Back, 0, false, false, () => { }, () =>
   {
     if (_callback != null)
     {
       _callback();
     }
     SetTransitMaskCollider(false);
   }));
  }

  /// <summary>
  /// 次のシーンへ遷移開始する.
  /// </summary>
  /// <param name="_param">次に遷移する画面</param>
  /// <param name="_isBackKey">戻るキー処理かどうか</param>
  /// <param name="_LeaveMultiPlay">マルチプレイを破棄して遷移するか</param>
  public void LoadScene(TransitParam _param, bool _isBackKey = false, bool _LeaveMultiPlay = false)
  {
    // Converts the stored scene name and mode back to enums. This is the only overload that
    // forwards the parameter's data value; the others leave it at 0.
    StartCoroutine(LoadSceneCoroutine(_param.scene.ToEnumFromString(), (TransitMode)_param.to, _isBackKey, _LeaveMultiPlay, () => { }, () =>
   {
     SetTransitMaskCollider(false);
   }, _param.data));
  }
  /// <summary>
  /// 次のシーンへ遷移開始する.
  /// </summary>
  /// <param name='_nextSceneName'>
  /// _next scene name.
  /// </param>
  /// <param name='_nextTransit'>
  /// _next transit.
  /// </param>
  /// <param name="_isBackKey">戻るキー処理かどうか</param>
  /// <param name="_LeaveMultiPlay">マルチプレイを破棄して遷移するか</param>
  /// <param name="_startCallback">遷移開始後のコールバック</param>
  public void LoadScene(SceneList _nextSceneName, TransitMode _nextTransit, bool _isBackKey = false, bool _LeaveMultiPlay = false, Action _startCallback = null)
  {
    // The default completion only switches the mask collider off. _startCallback may be null,
    // because the success path in LoadSceneCoroutine checks for it before calling it.
    StartCoroutine(LoadSceneCoroutine(_nextSceneName, _nextTransit, _isBackKey, _LeaveMultiPlay, _startCallback, () =>
   {
     //トランジットマスクコライダーのオフ.
     SetTransitMaskCollider(false);
   }));
  }

  /// <summary>
  /// シーン遷移処理.
  /// </summary>
  private IEnumerator LoadSceneCoroutine(SceneList _nextSceneName, TransitMode _nextTransit, bool _isBackKey, bool _LeaveMultiPlay, Action _startCallback, Action _callback, uint _data = 0)
  {
    //トランジットマスクコライダーのオン.
    SetTransitMaskCollider(true);

    //マルチプレイを離脱して遷移する
    if (_LeaveMultiPlay)
    {
      // With _LeaveMultiPlay set, the normal pipeline is skipped. LeaveMultiPlay either starts a
      // new LoadScene without the flag or asks the player through a dialog, and it invokes
      // _callback on its own paths as well as here.
      LeaveMultiPlay(_nextSceneName, _nextTransit, _isBackKey, _callback);
      _callback();
      yield break;
    }

    // The completion wrapper used for the rest of the pipeline. It runs the caller's callback,
    // then re-initialises the UIManager popup.
    var callbackOnInitPOPUP = new Action(()=> {
      _callback();
      //ブロッキング対策(別スレッド)でちょっと前に解放しといたpopup初期化.
      SingleObject<UIManager>.instance.InitializePOPUP();
    });

    // 遷移先に応じてバナーを読み込む
    var isBanneroaded = false;
    // Target modes whose screens show downloaded banners start SystemOnDemand.DownloadBanner with
    // the matching banner types. Every other mode sets the flag at once, so the wait below passes
    // in the same frame.
    switch(_nextTransit){
      // イベントミッション
      case TransitMode.Mission_Event_Stage:
      case TransitMode.Mission_Event_StageReload:
      case TransitMode.Mission_Event_Mission:
      case TransitMode.Mission_Event_Stage_Trial:
      case TransitMode.Mission_Event_StageReload_Trial:
      case TransitMode.Mission_Event_Mission_Trial:
      case TransitMode.Mission_PlayMode:
      // 進化
      case TransitMode.Evolve_Top:
      case TransitMode.ExceedLimit_Top:
      case TransitMode.BlazingEvolve_Top:
      case TransitMode.RevertEvolve_Top:
        SingleObject<SystemOnDemand>.instance.DownloadBanner(() => {
          isBanneroaded = true;
        }, GameConfig.BannerType.EventMission);
        break;
      // ガチャ
      case TransitMode.Gasha_Top:
      case TransitMode.TicketGasha_Top:
        SingleObject<SystemOnDemand>.instance.DownloadBanner(() => {
          isBanneroaded = true;
        }, GameConfig.BannerType.GashaBanner, GameConfig.BannerType.GashaTopBanner);
        break;
      // タワーミッション
      case TransitMode.Tower_Top:
        SingleObject<SystemOnDemand>.instance.DownloadBanner(() => {
          isBanneroaded = true;
        }, GameConfig.BannerType.TowerMission);
        break;
      // リーグ
      case TransitMode.League_Top:
        SingleObject<SystemOnDemand>.instance.DownloadBanner(() =>
        {
          isBanneroaded = true;
        }, GameConfig.BannerType.RtPvPChamp);
        break;
        // ナカマプリメイン（ショップ）
      case TransitMode.Shop_LimitedCoinFirst:
      case TransitMode.Shop_LimitedCoinSecond:
      case TransitMode.Shop_LimitedCoinThird:
      case TransitMode.Shop_LimitedCoinFourth:
      case TransitMode.Shop_LimitedCoinFifth:
        SingleObject<SystemOnDemand>.instance.DownloadBanner(() => {
           isBanneroaded = true;
        }, GameConfig.BannerType.NekoBaaLimited);
        break;
      default:
        isBanneroaded = true;
        break;
    }

    // Polls every frame until the download callback sets the flag. There is no time limit, so the
    // transition stays here until that callback runs.
    yield return new WaitWhile(() => !isBanneroaded);
    
    // For targets that need on-demand content, OnDemandManager receives two callbacks. The first
    // copies the original arguments into onDemandParam and rewrites the local variables, so the
    // rest of this coroutine goes to SceneOnDemand and OnDemand_Top instead. The second calls
    // ReturnOnDemand to replay the copy. The rewrite changes this run only if OnDemand invokes the
    // first callback before the lines below read those variables.
    if (OnDemandManager.IsOnDemand(_nextTransit))
    {
      OnDemandManager.OnDemand(
        _nextTransit,
        () =>
        {
          onDemandParam._enabled = true;
          onDemandParam._nextSceneName = _nextSceneName;
          onDemandParam._nextTransit = _nextTransit;
          onDemandParam._isBackKey = _isBackKey;
          onDemandParam._LeaveMultiPlay = _LeaveMultiPlay;
          onDemandParam._startCallback = _startCallback;
          onDemandParam._callback = callbackOnInitPOPUP;
          onDemandParam._data = _data;

          _nextSceneName = SceneList.SceneOnDemand;
          _nextTransit = TransitMode.OnDemand_Top;
          _isBackKey = false;
          _LeaveMultiPlay = false;
          _startCallback = () =>
          {
          };
          // The on-demand screen gets a completion that only drops the mask collider. The popup
          // re-initialisation stays in the stored copy and runs with the replay.
          callbackOnInitPOPUP = () =>
          {
            //トランジットマスクコライダーのオフ.
            SetTransitMaskCollider(false);
          };
          _data = 0;
        },
        () =>
        {
          ReturnOnDemand();
        }
      );
    }
    // Recorded after any on-demand rewrite, so this copy can hold the on-demand screen rather than
    // the original target.
    if (!lastOnDemandParam._enabled)
    {
      lastOnDemandParam._nextSceneName = _nextSceneName;
      lastOnDemandParam._nextTransit = _nextTransit;
      lastOnDemandParam._isBackKey = _isBackKey;
      lastOnDemandParam._LeaveMultiPlay = _LeaveMultiPlay;
      lastOnDemandParam._startCallback = _startCallback;
      lastOnDemandParam._callback = callbackOnInitPOPUP;
      lastOnDemandParam._data = _data;
    }

    // League modes are swapped for their locked or tutorial variants after both copies are stored.
    // A replay therefore works out the variant again from current data.
    _nextTransit = ReplaceNextTransit(_nextTransit);
    // CheckSceneEvent sends any edited teams to the server first. Only on success does the start
    // callback run and the late stage start; that stage is started, not awaited, so this coroutine
    // ends before the screen actually changes. On failure the mask collider is simply dropped.
    yield return StartCoroutine(CheckSceneEvent(_nextSceneName, _nextTransit,
    () =>
    {
      if (_startCallback != null)
      {
        _startCallback();
      }
      StartCoroutine(LateLoadSceneCoroutineWrap(_nextSceneName, _nextTransit, _isBackKey, _LeaveMultiPlay, callbackOnInitPOPUP, _data));
    }, () =>
    {
      SetTransitMaskCollider(false);
    }));
  }

  /// <summary>
  /// 復帰した時の処理
  /// </summary>
  /// <param name="pause">If set to <c>true</c> pause.</param>
  void OnApplicationPause(bool pause)
  {
    if (pause)
    {
    }
    else
    {
      // On resume, IsNextDay is called for the current page mode for its side effects: it can open
      // the day-change dialog, and it records the access day.
      if(IsNextDay((TransitMode)ed.transitParam.to))
      {
        ;
      }
    }
  }

  /// <summary>
  /// League_Top always maps to one of three variants and is never returned as it is. NotAchieved
  /// applies until the beginner achievement is done, AchievementBeginner until the league tutorial
  /// battle is done, and TopUnlock after that. Example: achievement done, tutorial battle not done
  /// gives League_TopAchievementBeginner.
  /// </summary>
  private TransitMode ReplaceNextTransit(TransitMode nextTransit)
  {
    switch (nextTransit)
    {
      //クローズ中のトップ画面まで
      case TransitMode.League_Top:
        if(!ed.isCompleteBeginnerAchievement)
        {
          return TransitMode.League_TopNotAchieved;
        }
        if(!ed.isCompleteLeagueTutorialBattle)
        {
          return TransitMode.League_TopAchievementBeginner;
        }
        return TransitMode.League_TopUnlock; 
      //クローズ中のチーム編成画面まで
      case TransitMode.League_BrigadeTeam:
        // The team and position editors keep their own mode once the beginner achievement is
        // complete; before that they map to their Locked variants.
        if(!ed.isCompleteBeginnerAchievement)
        {
          return TransitMode.League_BrigadeTeamLocked;
        }
        break;
      //クローズ中のポジション編集画面まで
      case TransitMode.League_ChangeTeamPosition:
        if(!ed.isCompleteBeginnerAchievement)
        {
          return TransitMode.League_ChangeTeamPositionLocked;
        }
        break;
      // 結果画面系
      case TransitMode.LeagueResult_Reward:
        // チュートリアルバトル時の結果画面は専用の画面へのリプレイス
        if(ed.opponentPlayerData.seasonId == 0)
        {
          return TransitMode.LeagueResult_TutorialBattle;
        }
        break;
    }
    return nextTransit;
  }

  /// <summary>
  /// LoadSceneCoroutineのラッパー.
  /// </summary>
  /// <returns>
  /// The scene load.
  /// </returns>
  /// <param name='_nextSceneName'>
  /// _next scene name.
  /// </param>
  /// <param name='_nextTransit'>
  /// _next transit.
  /// </param>
  /// <param name="_isBackKey">戻るキー処理かどうか</param>
  /// <param name="_LeaveMultiPlay">マルチプレイを破棄して遷移するか</param>
  /// <param name="_callback">終了後のコールバック</param>
  private IEnumerator LateLoadSceneCoroutineWrap(SceneList _nextSceneName, TransitMode _nextTransit, bool _isBackKey, bool _LeaveMultiPlay, Action _callback, uint _data = 0)
  {
    // isTransiting covers only the late stage, which starts after CheckSceneEvent succeeds. Every
    // early exit in LateLoadSceneCoroutineBase still returns here, so the flag is always cleared.
    isTransiting = true;
    yield return StartCoroutine(LateLoadSceneCoroutineBase(_nextSceneName, _nextTransit, _isBackKey, _LeaveMultiPlay, _callback, _data));
    isTransiting = false;
  }

  /// <summary>
  /// 次のシーンを読み込み完了後、移動を行う.
  /// </summary>
  /// <param name='_nextSceneName'>
  /// _next scene name.
  /// </param>
  /// <param name='_nextTransit'>
  /// _next transit.
  /// </param>
  private IEnumerator LateLoadSceneCoroutineBase(SceneList _nextSceneName, TransitMode _nextTransit, bool _isBackKey, bool _LeaveMultiPlay, Action _callback, uint _data = 0)
  {
    //トランジットマスクコライダーのオン.
    SetTransitMaskCollider(true);

    //シーンバック判定リセット.
    isBack = false;

    // Each early exit below calls _callback before yield break, so the mask collider and popup are
    // restored even though the screen does not change. Here, a pending server revision on a screen
    // listed by IsGameDataUpdateScene turns the transition into a confirm dialog; its Yes resets
    // the revision and restarts from SceneBoot.
    if (nm.CheckRevisionUpdate() == true && IsGameDataUpdateScene() == true)
    {
      //ゲームデータ更新を促す.
      cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate,
        (Action dialogYes) =>
        {
          dialogYes();
          nm.ResetUpdateRevision();
          SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
        });
      _callback();
      yield break;
    }

    //現在編成しているユニットのコストが今回遷移するページの状態を超過してしまっている。
    if (IsCurrentTeamCostOverLocationClose(_nextTransit))
    {
      // IsCurrentTeamCostOverLocationClose has already opened the cost dialog, so the transition
      // is dropped.
      _callback();
      yield break;
    }

    //日跨ぎチェック.
    if (IsNextDay(_nextTransit))
    {
      // IsNextDay has already opened the day-change dialog, and that dialog's button starts its
      // own transition to boot or connect.
      _callback();
      yield break;
    }

    //旧画面でクロス表示させるのを防止.
    if (_nextSceneName == SceneList.SceneMission || _nextSceneName == SceneList.SceneLocation || _nextSceneName == SceneList.SceneTower)
    {
      // Before entering the mission, location or tower scenes (except the location top pages),
      // CheckCharaListFull may stop the transition when the character list is over capacity.
      // _callback is passed to it rather than called here. Battle and gacha results are left out
      // here; the next check covers the location case from battle results.
      if (nowScene.scene != SceneList.SceneBattleResult.ToStringFromEnum() && nowScene.scene != SceneList.SceneGachaResult.ToStringFromEnum() && _nextTransit != TransitMode.Location_Top && _nextTransit != TransitMode.Location_Top_ChangePosition)
      {
        if (SingleObject<UIManager>.instance.CheckCharaListFull(_callback))
        {
          //リスト最大数からはみ出してしまっているので、処理を終了.
          yield break;
        }
      }
    }
    //victoryの処理よりも後ろにあるため
    if (_nextSceneName == SceneList.SceneLocation && nowScene.scene == SceneList.SceneBattleResult.ToStringFromEnum() && _nextTransit != TransitMode.Location_Top && _nextTransit != TransitMode.Location_Top_ChangePosition)
    {
      // Coming from battle results, only SceneLocation is checked, again leaving out its top
      // pages.
      if (SingleObject<UIManager>.instance.CheckCharaListFull(_callback))
      {
        yield break;
      }
    }
    //チュートリアルパネル閉じる.
    if (SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.tpm)
    {
      // Any open tutorial description panel is closed through its own click handler before the
      // transition goes on.
      SingleObject<TutorialManager>.instance.tpm.OnClickDescriptionEvent();
    }

    //Webview表示中に他ページからトップ遷移しない場合はwebviewを閉じる.
    if (SingleObject<WebViewManager>.isInstance && SingleObject<WebViewManager>.instance.wvpm != null)
    {
      // While a transit web view is open, the request becomes web-page back navigation inside an
      // area of the given size. When IsBackWebPage returns false, the web view is closed instead.
      // In both cases the scene does not change.
      if (SingleObject<WebViewManager>.instance.wvpm.isOpenTransitWebview)
      {
        int screenH = wvm.h;
        int screenW = wvm.w;

        int areaW = 680;
        int areaH = 650;

        if (!wvm.IsBackWebPage(areaW, areaH, 0, WebViewManager.getWebviewPositionY, screenW, screenH))
        {
          SingleObject<WebViewManager>.instance.wvpm.CloseWebview();
        }
        _callback();
        yield break;
      }
    }

    //アプリ内課金ページ表示中に次のシーン遷移ページが課金ページじゃなかった場合は持った課金ページを閉じる.
    if (SingleObject<PurchaseManager>.isInstance)
    {
      // The purchase UI stays open only for the age-confirmation and jewel-purchase flows of both
      // the shop and the battle shop. Any other target closes it.
      switch (_nextTransit)
      {
        case TransitMode.Battle_Shop_AgeConfirm:
        case TransitMode.Battle_Shop_AgeReconfirm:
        case TransitMode.Battle_Shop_AgeError:
        case TransitMode.Battle_Shop_AgeRegistryComplete:
        case TransitMode.Battle_Shop_JewellPurchase:
        case TransitMode.Battle_Shop_JewellPaymentBonus:
        case TransitMode.Battle_Shop_ParentAgreePaymentConfirm:
        case TransitMode.Shop_AgeConfirm:
        case TransitMode.Shop_AgeReconfirm:
        case TransitMode.Shop_AgeError:
        case TransitMode.Shop_AgeRegistryComplete:
        case TransitMode.Shop_JewellPurchase:
        case TransitMode.Shop_JewellPaymentBonus:
        case TransitMode.Shop_ParentAgreePaymentConfirm:
          //何もしない
          break;
        default:
          if (purchase && purchase.ppm)
          {
            purchase.ppm.ClosePurchase();
          }
          break;
      }
    }

    //遊び中でマルチプレイ離脱すると遊べなくなるので強制戻るさせない.
    if (_LeaveMultiPlay)
    {
      LeaveMultiPlay(_nextSceneName, _nextTransit, _isBackKey, _callback);
      _callback();
      yield break;
    }

    //戻るキー処理かどうさ.
    if (_nextSceneName.ToStringFromEnum() == SceneList.Back.ToStringFromEnum())
    {
      //AppleCloseTransitの時は挙動を変える.
      if (AppleCloseTransit())
      {
        //ホームの時は他のゲームへの確認ダイアログを表示する(審査対策).
        if (ed.transitParam.scene == SceneList.SceneHome.ToStringFromEnum())
        {
          // Home and Title never use history on back. From Home the player is offered a return to
          // boot, unless the character-list-full dialog is showing; in that case processing falls
          // through to the normal back handling below.
          if (cm.isOpenCharaListFullDialog == false)
          {
            cm.OpenCommonDialog(CommonManager.CommonDialogType.TitleConfirmationMove,
              (Action closeDialogYes) =>
              {
                closeDialogYes();
                LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
              },
            (Action closeDialogNo) =>
            {
              closeDialogNo();
            });
            _callback();
            yield break;
          }
        }
        //アプリケーションを閉じようとした場合は終了ダイアログを表示する.
        else
        {
          // Any other screen that AppleCloseTransit accepts, such as Title or a tutorial page with
          // the mask on, gets the quit dialog; Yes calls Application.Quit.
          cm.OpenCommonDialog(CommonManager.CommonDialogType.ApplicationQuit,
            (Action closeDialogYes) =>
            {
              closeDialogYes();
              Application.Quit();
            },
            (Action closeDialogNo) =>
            {
              closeDialogNo();
            });
          _callback();
          yield break;
        }
      }

      // Any common page that is not idle (Common_None or Common_Out) is closed before going back.
      if (SingleObject<CommonManager>.isInstance && cm.pageManager != null)
      {
        switch (cm.pageManager.transitMode)
        {
          case TransitMode.Common_None:
          case TransitMode.Common_Out:
            //何もしない
            break;
          default:
            cm.CloseDialog();
            break;
        }
      }

      // A label entry for the current page mode takes priority. Without one, a parameter is built
      // from SceneList.Back with mode 0, and its zero mode always leads to the back stack below.
      var labelData = stm.stpm.GetLabelContentsData((TransitMode)nowScene.to);
      TransitParam param = null;
      if (labelData != null)
      {
        //戻るボタンでの行き先指定時はそっちを優先.
        param = labelData.transitParam;
      }
      else
      {
        //現在のシーンの上にあるシーンを取得（シーン遷移情報に今のシーン情報を出す）.
        param = new TransitParam(_nextSceneName, _nextTransit);
      }

      // A non-zero mode jumps straight to the label target without popping, so history stays as it
      // is. Otherwise the stack is popped, or Home_Home is used when the stack is empty.
      if (param.to != 0)
      {
        ed.transitParam = param;
        _nextSceneName = ed.transitParam.scene.ToEnumFromString();
        _nextTransit = (TransitMode)ed.transitParam.to;
      }
      //戻るシーン情報は、ここで設定する（指定されていないときはDefaultSceneだが、通常はあり得ないと思われる）
      else if (backScenes.Count < 1)
      {
        ed.transitParam = new TransitParam(SceneList.SceneHome, TransitMode.Home_Home);
        _nextSceneName = ed.transitParam.scene.ToEnumFromString();
        _nextTransit = (TransitMode)ed.transitParam.to;
      }
      else
      {
        // The pop is what uses up back history; the popped entry becomes the current transit
        // parameter. If the restored page is one the web view redraws, OnRedrawWebview is asked to
        // reload it.
        ed.transitParam = backScenes.Pop();
        _nextSceneName = ed.transitParam.scene.ToEnumFromString();
        _nextTransit = (TransitMode)ed.transitParam.to;

        // ウェブページからの呼び出しはwebviewをよびなおす................
        if (SingleObject<WebViewManager>.instance.wvpm.IsRedrawPage(_nextTransit))
        {
          if (SingleObject<WebViewManager>.instance.wvpm.OnRedrawWebview())
          {
            ;
          }
        }
      }
      // Marks the rest of this run as a backward move. The in-scene branch then skips recording
      // history, and moveNextScene treats the move as a back transition.
      isBack = true;
    }

    //システム無効頻度表示を持つシーンは、そのシーンから移動する時というのが分かりづらいのでその判定.
    yield return StartCoroutine(WaitSystemTextCloseHeader(_nextTransit));

    //------------------------------------------------------------------------------
    // (同一シーン内での)ページ遷移
    //------------------------------------------------------------------------------
    if (_nextSceneName.ToStringFromEnum() == nowScene.scene && IsFirstScene() == false)
    {
      // Reached when the target is in the scene already shown and the cache is not empty. A page
      // change happens when the mode differs or this is a back move. The same mode without a back
      // move re-runs TransitPage for the current page instead.
      if (ed.transitParam.to != (uint)_nextTransit || isBack)
      {
        //遷移情報を保存.
        ed.transitParam = new TransitParam(_nextSceneName, _nextTransit);

        //戻る情報を保存.
        if (isBack == false && IsAddBackScene())
        {
          //画面遷移情報を戻るボタン用に保持しておく.
          AddBackSceneEvent(
              ed.transitParam.scene.ToEnumFromString()
          );
        }

        // Entering Arena_Top with modified PvP team data first sends the team and waits for the
        // reply. On success the team is cached, saved and marked unchanged. Either callback ends
        // the wait, so a failed send still lets the page change go ahead.
        if ("SceneArena" == _nextSceneName.ToStringFromEnum()
          && _nextTransit == TransitMode.Arena_Top)
        {
          bool isConnect = false;
          if (ed.ModifiedCharaTeamPvPData() == true)
          {
            nm.TeamPvP(ed.userInfo.playerData.u_chara_team_pvp,
                        (Net.CommonData res) =>
            {
              if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code))
              {
                ed.CacheCharaTeamPvPData();
                ed.userInfo.Save();
                ed.isMemberChange = false;
              }
              isConnect = true;
            },
                        (string text) =>{
                          isConnect = true;
                        }
                        );
            while (!isConnect)
            {
              yield return null;
            }
          }
        }

        //送信情報を編成セットに更新する（戻っても更新される）.
        if ("SceneTower".Equals(_nextSceneName.ToStringFromEnum())
          && (_nextTransit == TransitMode.Tower_Top
          || _nextTransit == TransitMode.Tower_ConfirmTeam))
        {
          // Tower team changes are only cached and saved locally; no server call is made.
          if (ed.ModifiedCharaTeamTowerData())
          {
            ed.CacheCharaTeamTowerData();
            ed.userInfo.Save();
            ed.isMemberChange = false;
          }
        }

        //現在の画面.
        var nowManager = GetSceneCache(nowScene.scene);
        //シーン遷移の中身を呼ぶ.
        nowManager.TransitPage(_nextTransit);
        //現在の情報を更新.
        nowScene = ed.transitParam;

        //SmartBeatのPostMessage用（遷移先の保存）の更新
        SingleObject<SmartBeatBehaviour>.instance.SetExtraDataTransitId();
        // nowScene was updated after TransitPage ran, so the page manager saw the old state. BGM
        // is then picked with nowScene already equal to the target, which matters for the page
        // checks in the default branch of PlayBattleSceneBGM.
        _callback();

        //BGM再生.
        PlaySceneBGM(new TransitParam(nowScene.scene, (TransitMode)nowScene.to, 0));
        yield break;
      }
      else
      {
        //同じページを再表示する.
        {
          //現在の画面.
          var nowManager = GetNowSceneCache();
          // Same mode and not a back move: the current page is entered again with its own mode,
          // and nothing is pushed or changed.
          if (nowManager != null)
          {
            nowManager.TransitPage((TransitMode)nowScene.to);
          }
        }
      }
      _callback();
      yield break;
    }

    //-------------------------------------------------------------------
    // (同一シーン内ではない)場面転換
    //-------------------------------------------------------------------
    ed.transitParam = new TransitParam(_nextSceneName, _nextTransit);
    // A different scene: the transit parameter is set here, and moveNextScene handles the exit,
    // fade and load.
    yield return StartCoroutine(moveNextScene(isBack, ed.transitParam, _callback));
  }

  /// <summary>
  ///次のシーンへ移動.
  /// </summary>
  /// <param name="_isBack">戻る遷移に使う.</param>
  /// <param name="_param">遷移先の画面情報</param>
  /// <param name="_callback">終了後のコールバック</param>
  private IEnumerator moveNextScene(bool _isBack, TransitParam _param, Action _callback)
  {
    //isMoveNextによってページ遷移していない場合は何もしない.
    if (isMoveNext == true)
    {
      // isMoveNext stops scene changes from overlapping. A second request that arrives while one
      // is loading completes at once and does nothing.
      _callback();
      yield break;
    }

    //遷移中フラグをオン.
    isMoveNext = true;

    // 現在シーン(戻る)
    var nowManager = GetSceneCache(nowScene.scene);
    // For back moves, if the common page is not in Common_In it is returned there and isMoveNext
    // is cleared, and execution still continues below.
    if (_isBack)
    {
      //画面だけ閉じる.
      if (SingleObject<CommonManager>.isInstance && cm.pageManager.transitMode != TransitMode.Common_In)
      {
        if (nowManager != null && SingleObject<CommonManager>.isInstance && nowManager.cm.pageManager != null)
        {
          nowManager.cm.pageManager.TransitPage(TransitMode.Common_In);
        }

        //遷移中フラグをオフ.
        isMoveNext = false;
      }

      //現在シーン(バック).
      if (_param != null && string.IsNullOrEmpty(_param.scene))
      {
        //遷移中フラグをオフ.
        isMoveNext = false;
        // A back target with an empty scene name ends the transition without loading anything.
        _callback();
        yield break;
      }
    }

    //----------------------------------------------
    // どんなシーンでも共通の処理
    //----------------------------------------------
    if (_param == null)
    {
      //フラグをオフ.
      isMoveNext = false;

      //遷移処理の終了.
      _callback();
      // A null parameter ends the transition, clearing the flag and calling the completion.
      yield break;
    }

    // The current scene's pages are sent to Transit_NONE, and the coroutine polls each frame until
    // all of them report out, so exit animations finish before the fade starts.
    if (nowManager != null)
    {
      //現在の画面設定.
      nowManager.TransitPage(TransitMode.Transit_NONE);
      //退場が完了するまで待機する.
      while (!nowManager.pages.IsAllPageOut(nowManager.transitMode))
      {
        yield return null;
      }
    }

    //フェードエフェクト.
    if (SingleObject<CommonManager>.isInstance == false || (SingleObject<CommonManager>.isInstance == true && cm.isFadeEffect))
    {
      // The fade is used when CommonManager is missing or asks for fade effects. fadeCoroutine
      // skips its own wait when CommonManager is missing, so both cases reach _LoadScene.
      yield return StartCoroutine(fadeCoroutine(_isBack, _param, _callback));
    }
    else
    {
      _LoadScene(_isBack, _param, _callback);
    }
  }

  /// <summary>
  /// フェードの画面呼出.
  /// </summary>
  /// <param name="_isBack"></param>
  /// <param name="_param"></param>
  /// <param name="_callback"></param>
  private IEnumerator fadeCoroutine(bool _isBack, TransitParam _param, Action _callback)
  {
    //待機.
    var wait = true;
    if (SingleObject<CommonManager>.isInstance)
    {
      // SceneFadeIn's callback ends the wait. Without CommonManager there is no fade to wait for.
      cm.SceneFadeIn(() =>
      {
        wait = false;
      });
    }
    else
    {
      wait = false;
    }

    while (wait)
    {
      yield return null;
    }
    _LoadScene(_isBack, _param, _callback);
  }

  /// <summary>
  /// 戻るボタンを離されたら戻るシーンを削除する.
  /// </summary>
  public void ClearBackScene()
  {
    backScenes.Clear();
  }

  private void _LoadScene(bool _isBack, TransitParam _param, Action _callback)
  {
    // The input manager is deleted on every scene switch; it is created again further down when a
    // manager is available. On forward moves AddBackSceneEvent gets the target scene
    // (ed.transitParam already holds it) and, unless that target is one of its excluded scenes,
    // pushes the outgoing nowScene. Back moves skip the push because their target was already
    // popped.
    InputManager.Delete();
    ManagerPageBase _mpb = null;

    //シーン情報を更新.
    if (_isBack == false)
    {
      //戻るシーンの保存.
      if (_param != null && string.IsNullOrEmpty(_param.scene) == false)
      {
        //今のシーンを保存.
        AddBackSceneEvent(ed.transitParam.scene.ToEnumFromString());
      }

      // The outgoing scene object is deactivated, not unloaded, so it stays in the cache and can
      // be reactivated on a later return.
      if (nowScene != null && IsSceneCacheExists(nowScene.scene))
      {
        _mpb = GetSceneCache(nowScene.scene);
        _mpb.gameObject.SetActive(false);
      }

      //ステージ情報をリセットする
      TransitioningToResetData(_param);

      //BGM関連（仮処理、後日別に記載予定）.
      PlaySceneBGM(_param);

      //レイヤの入れ替え.
      SettingSceneLayer(_param);

      //画面遷移.
      tempScene = nowScene;
      // tempScene keeps the screen being left. PlaySceneEvent and UnloadUnusedAssets compare it
      // with the new nowScene to decide what to destroy and unload.
      nowScene = _param;
    }
    else
    {
      //ここに来るのは起動時か、戻る以外の画面遷移.
      if (nowScene == null || string.IsNullOrEmpty(nowScene.scene))
      {
        //遷移中フラグをオフ.
        isMoveNext = false;
        // A back move with no current scene, which happens at start-up, just ends the transition.
        _callback();
        return;
      }

      if (nowScene != null && IsSceneCacheExists(nowScene.scene))
      {
        _mpb = GetSceneCache(nowScene.scene);
        _mpb.gameObject.SetActive(false);
      }

      //ステージ情報をリセットする
      TransitioningToResetData(_param);

      //BGM関連（仮処理、後日別に記載予定）.
      PlaySceneBGM(_param);

      //レイヤの入れ替え.
      SettingSceneLayer(_param);

      //画面遷移.
      tempScene = nowScene;
      nowScene = _param;
    }

    //SmartBeatのPostMessage用（遷移先の保存）の更新
    SingleObject<SmartBeatBehaviour>.instance.SetExtraDataTransitId();

    //レンダラーテクスチャのキャッシュ削除
    MIROVIA.NGUI.Effect.Resource.NGUIEffectResourceManager.FreeInstanceEffect();

    //シーン情報変更前に行う処理
    StartCoroutine(PlaySceneEvent(_param, () =>
    {
      // はたまたシーン遷移.
      if (IsSceneCacheExists(_param.scene))
      {
        //シーンは残ってるので、ページを出して使い始める.
        _mpb = GetSceneCache(_param.scene);
        // A cached scene is reactivated. Otherwise Unity loads it additively next to the resident
        // scenes, and _mpb keeps whatever it held from above, the outgoing manager or null.
        _mpb.gameObject.SetActive(true);
      }
      else
      {
        //シーン遷移.
        UnityEngine.SceneManagement.SceneManager.LoadScene(_param.scene, UnityEngine.SceneManagement.LoadSceneMode.Additive);
      }

      // HTMLパネル用のインプットマネージャに自分のVRに登録し直す
      if (_mpb != null)
      {
        // VRがなかったら作成
        if (InputManager.getInstance == null) InputManager.Create();
        // Registers the VirtualResolution from _mpb's main camera with the input manager, creating
        // the input manager again if it was deleted above.
        InputManager.getInstance.SetVR(_mpb.mainCamera.GetComponent<VirtualResolution>());
      }

      //遷移中フラグをオフ.
      isMoveNext = false;
      // isMoveNext is cleared only here, after PlaySceneEvent has pruned caches and unloaded
      // assets, so new scene changes stay blocked for that whole time.
      _callback();
    }));

  }

  /// <summary>
  /// 画面移動前に現在の画面を戻りスタックの最後に入れる.
  /// </summary>
  public void AddBackScene()
  {
    // Only page modes above 999 are pushed. Example: a nowScene.to of 1000 is recorded, and 999 is
    // not.
    if (nowScene.to > 999u)   //タイトルからサーバ接続に行くのを禁止
    {
      backScenes.Push(nowScene);
    }
  }
  public TutorialData getNowPlayTutorialData {
    get {
      // Returns the tutorial entry at tutorialIndex, or null when the list is missing or the index
      // is past its end.
      if (ed.getCurrentTutorialList != null && ed.tutorialIndex < ed.getCurrentTutorialList.Count)
      {
        return ed.getCurrentTutorialList[ed.tutorialIndex];
      }

      return null;
    }
  }
  public TutorialData getEndTutorialData {
    get {
      if (ed.getCurrentTutorialList != null)
      {
        foreach (var tutorial in ed.getCurrentTutorialList)
        {
          // Returns the first entry with category 5, the one the note calls the last data, or null
          // when there is none.
          if (tutorial.category == 5/*最後データ*/)
          {
            return tutorial;
          }
        }
      }

      return null;
    }
  }

  /// <summary>シーン切替時に読み込むリソース</summary>
  private IEnumerator SceneLoadResourceData(TransitParam _nextScene)
  {
    // 次のシーン情報の取得が可能か調べる
    if (_nextScene != null)
    {
      // 次のシーンに合わせてロードするリソースを変える
      switch (_nextScene.scene)
      {
        // 初期起動の時、ここではロードしない.
        case "SceneBoot":
        case "SceneConnect":
        case "SceneDownLoader":
        case "SceneOnDemand":
        case "SceneTitle":
          //Nothing
          break;
        // ホーム関連.
        case "SceneHome":
          //Nothing
          break;
        // バトル関連.
        case "SceneBattle":
          //Nothing
          break;
        // ストーリー関連
        case "SceneStoryPlayer":
          //Nothing
          break;
        // ガチャ関連.
        case "SceneGacha":
          //Nothing
          break;
        case "SceneGashaView":
        case "SceneBattleResult":
          //Nothing
          break;
        // 図鑑画面関連.
        case "SceneUnitDetail":
          //Nothing
          break;
        // Entering arena, mission, tower or league clears the user's new-character, new-material
        // and new-album lists. The other scenes listed above do nothing here.
        case "SceneArena":
        case "SceneMission":
        case "SceneTower":
        case "SceneLeague":
          ed.userInfo.newCharas.Clear();
          ed.userInfo.newCharaMaterials.Clear();
          ed.userInfo.newAlbums.Clear();
          break;
      }

      // パネル読込.
      if (_nextScene.scene == "SceneMission" || _nextScene.scene == "SceneHome")
      {
        // Banner textures are built for SceneMission and SceneHome and cleared for every other
        // target scene.
        yield return StartCoroutine(ed.rm.LoadBannerTextureCombiner(null));
      }
      else
      {
        ed.rm.ClearBannerTextureCombiner();
      }
    }

    // 現在のシーンの情報が取得できるか
    if (nowScene != null)
    {
      // When called from PlaySceneEvent, nowScene already equals _nextScene, so this switch also
      // looks at the scene being entered. Entering gacha, other menu, nekobaa or shop resets the
      // mission play mode; the other cases do nothing.
      switch (nowScene.scene.ToEnumFromString())
      {
        // 初期起動関連.
        case SceneList.SceneBoot:
        case SceneList.SceneTitle:
          //Nothing
          break;
        case SceneList.SceneConnect:
        case SceneList.SceneDownLoader:
        case SceneList.SceneOnDemand:
          //Nothing
          break;
        // バトル・ストーリー関連.
        case SceneList.SceneBattle:
        case SceneList.SceneBattleLoader:
        case SceneList.SceneStoryPlayer:
          //Nothing
          break;
        // ホーム関連.
        case SceneList.SceneHome:
          //Nothing
          break;
        // ガチャ関連
        case SceneList.SceneGacha:
          ed.ResetMissionPlayMode();
          break;
        // その他メニュー関連.
        case SceneList.SceneOtherMenu:
        case SceneList.SceneNekobaa:
        case SceneList.SceneShop:
          ed.ResetMissionPlayMode();
          break;
      }
    }

  }

  /// <summary>
  /// 画面遷移のリセット処理.
  /// </summary>
  /// <param name="_nextScene">非同期にて行われる上での次に移動する/移動したい画面情報.</param>
  public void TransitioningToResetData(TransitParam _nextScene)
  {

    //拡張用のための処理.
    if (SingleObject<ExternalData>.isInstance == false) return;
    //ステージ情報をリセットする条件を判断する.
    TransitModeParamData transitModeData = ed.GetTransitModeDataList(_nextScene.to);
    // Stage data is reset only when the target mode has a TransitModeParamData entry with
    // isResetStageData set. A missing ExternalData or a missing entry means no reset.
    if (transitModeData == null) return;
    if (transitModeData.isResetStageData)
    {
      //ステージ情報の初期化.
      ed.ResetStageData();
    }
  }
  //---------------------------------------------------------
  // BGM
  //---------------------------------------------------------
  //BGM変更するシーン遷移番号.
  public bool IsChangeBGMTransit(TransitParam _nextScene)
  {
    // True only for OtherMenu_Setting; every other mode gives false.
    return _nextScene.to == (uint)TransitMode.OtherMenu_Setting ? true : false/*サウンド設定画面*/;
  }

  /// <summary>
  /// バトルシーンのBGM再生.
  /// ※シーン遷移処理専用なので他のシーン以外では呼び出さない事！
  /// </summary>
  /// <param name="_nextScene">次に遷移する画面情報.</param>
  public void PlayBattleSceneBGM(TransitParam _nextScene)
  {
    //バトルシーンBGM.
    switch (_nextScene.scene.ToEnumFromString())
    {
      // Unit detail and the skill viewer choose music from the top of the back stack: league or
      // arena music when the stack top is one of those scenes. Any other top, or an empty stack,
      // leaves the current BGM playing.
      case SceneList.SceneUnitDetail:
      case SceneList.SceneSkillViewer:
        {
          //遷移元に合わせたBGM.
          if (backScenes.Any())
          {
            var param = backScenes.Peek();
            switch (param.scene.ToEnumFromString())
            {
              case SceneList.SceneLeague:
                am.BGMPlay("BGM_014_butou_top", ed.getBgmVolume);
                break;
              case SceneList.SceneArena:
                am.BGMPlay("bgm_3_menu_pvp", ed.getBgmVolume);
                break;
            }
          }
        } break;

      //起動・ロード関連は変更しない.
      case SceneList.SceneBattleLoader:
      case SceneList.SceneBoot:
      case SceneList.SceneConnect:
      case SceneList.SceneOnDemand:
      case SceneList.SceneStoryPlayer:
      case SceneList.SceneLauncher:
      case SceneList.SceneNotes:
        break;

      //ダウンロード.
      case SceneList.SceneDownLoader:
        // The downloader plays title music only when IsReloadAssetBundleFirst is set; otherwise
        // the current BGM continues.
        if (ed.IsReloadAssetBundleFirst)
        {
          am.BGMPlay("BGM_2_tittle", ed.getBgmVolume);
        }
        break;

      //タイトル.
      case SceneList.SceneTitle:
        am.BGMPlay("BGM_2_tittle", ed.getBgmVolume);
        break;

      //ホーム画面ループBGM.
      case SceneList.SceneHome:
      case SceneList.SceneMission:
      case SceneList.SceneLeagueResult:
        am.BGMPlay("bgm_1_menu_home", ed.getBgmVolume);
        break;

      //バトル.
      case SceneList.SceneBattle:
        {
          // Reached only when PlayBattleSceneBGM is called directly, since PlaySceneBGM returns
          // before this for SceneBattle. A non-empty path from GetBGMOpen wins; otherwise the
          // track depends on battleMode, and league battles are split further by friend-battle
          // matching and season type.
          var bgm_path = ed.GetBGMOpen(GameConfig.BattleType.Battle);
          if (!string.IsNullOrEmpty(bgm_path)) {
            am.BGMPlay(bgm_path, ed.getBgmVolume);
          } else {
            switch (ed.battleMode)
            {
              //内部的においてはPVP:TRYとPVPは同じ扱いなのですが.
              //PVP.
              case GameConfig.BattleMode.PvP:
                am.BGMPlay("bgm_4_battle_pvp", ed.getBgmVolume);
                break;
              //リーグPVP
              case GameConfig.BattleMode.League:
                // Any friendBattleMatchingMode other than the default plays the academy track,
                // whatever the season type.
                if (SingleObject<UIManager>.instance.friendBattleMatchingMode != default(UIManager.FrienfBattleMatchingMode))
                {
                  am.BGMPlay("BGM_014_battle_butou", ed.getBgmVolume);
                }
                else
                {
                  switch (ed.selectedSeasonType)
                  {
                    case RTPvPChampSeasonData.SeasonType.Academy:
                      am.BGMPlay("BGM_014_battle_butou", ed.getBgmVolume);
                      break;
                    case RTPvPChampSeasonData.SeasonType.Exhibition:
                      am.BGMPlay("BGM_014_battle_butou_rank", ed.getBgmVolume);
                      break;
                    case RTPvPChampSeasonData.SeasonType.Prelim:
                      am.BGMPlay("BGM_016_rtpvp_preliminary", ed.getBgmVolume);
                      break;
                    case RTPvPChampSeasonData.SeasonType.Final:
                      am.BGMPlay("BGM_016_rtpvp_gokage", ed.getBgmVolume);
                      break;
                  }
                }
                break;
              //忍者.
              case GameConfig.BattleMode.Tower:
                am.BGMPlay("BGM_013_battle_shinobi", ed.getBgmVolume);
                break;
              //ストーリー.
              default:
                // Battles that are not PvP, league or tower choose by the selected mission's stage
                // category. Event and trial get the event track; every other category gets the
                // normal battle track.
                switch ((GameConfig.StageCategory)ed.userInfo.selectMissionData.category)
                {
                    //ストーリー.
                  case GameConfig.StageCategory.Story:
                  case GameConfig.StageCategory.StoryHard:
                  case GameConfig.StageCategory.SideStory:
                  case GameConfig.StageCategory.SideStoryHard:
                    am.BGMPlay("bgm_5_battle_normal", ed.getBgmVolume);
                    break;
                    //イベント.
                  case GameConfig.StageCategory.Event:
                  case GameConfig.StageCategory.Trial:
                    am.BGMPlay("bgm_012_battle_event", ed.getBgmVolume);
                    break;
                  //通常.
                  default:
                    am.BGMPlay("bgm_5_battle_normal", ed.getBgmVolume);
                    break;
                }
                break;
            }
          }
        }
        break;
      //アリーナ.
      case SceneList.SceneArena:
        am.BGMPlay("bgm_3_menu_pvp", ed.getBgmVolume);
        break;
      //タワー.
      case SceneList.SceneTower:
        am.BGMPlay("bgm_1_menu_home", ed.getBgmVolume);
        break;

      case SceneList.SceneLeague:
        am.BGMPlay("BGM_014_butou_top", ed.getBgmVolume);
        break;
      //BattleResult.
      case SceneList.SceneBattleResult:
        am.BGMPlay("bgm_1_menu_home", ed.getBgmVolume);
        break;
      //その他は遷移先の画面で判定.
      default:
        //SNS画面
        if (_nextScene.to == (uint)TransitMode.FriendMenu_InviteLine || _nextScene.to == (uint)TransitMode.FriendMenu_InviteFacebook || _nextScene.to == (uint)TransitMode.FriendMenu_InviteTwitter)
        {
          am.BGMPlay("bgm_3_menu_pvp", ed.getBgmVolume);
        }
        //リーグ依存でBGM設定.
        else if (_nextScene.to == (uint)TransitMode.GashaResult_UnitDetail || _nextScene.to == (uint)TransitMode.UnitDetail_RevertEvolve_UXView_Nekoraba
              || _nextScene.to == (uint)TransitMode.ShopGashaResult_UnitDetail || _nextScene.to == (uint)TransitMode.TicketGashaResult_UnitDetail
            || (
                  (_nextScene.to == (uint)TransitMode.Unit_UnitDetail_Base || _nextScene.to == (uint)TransitMode.Unit_UnitDetail_Skill)
                  && (
                      (nowScene.to == (uint)TransitMode.GashaResult_UnitDetail || nowScene.to == (uint)TransitMode.UnitDetail_RevertEvolve_UXView_Nekoraba || nowScene.to == (uint)TransitMode.ShopGashaResult_UnitDetail || nowScene.to == (uint)TransitMode.TicketGashaResult_UnitDetail)
                      && ed.paramMode == GameConfig.BattleMode.League
                  )
              )
            )
        {
          am.BGMPlay("BGM_014_butou_top", ed.getBgmVolume);
        }
        //通常のホーム画面ループBGM.
        else
        {
          am.BGMPlay("bgm_1_menu_home", ed.getBgmVolume);
        }
        break;
    }

  }
  /// <summary>
  /// 画面遷移時にBGM再生.
  /// </summary>
  /// <param name="_nextScene">次に遷移する画面情報.</param>
  public void PlaySceneBGM(TransitParam _nextScene)
  {
    // No BGM is started here for SceneBattle, so the current BGM keeps playing through the switch
    // into battle.
    if (_nextScene.scene == "SceneBattle")
    {
      return;
    }
    PlayBattleSceneBGM(_nextScene);
  }

  /// <summary>
  /// 戻るキーで使用するシーン情報を持つかどうか.
  /// </summary>
  /// <returns><c>true</c>, if add back scene was ised, <c>false</c> otherwise.</returns>
  public bool IsAddBackScene()
  {
    //ユニット詳細は場所固定なのでシーン情報から削除
    //ユニット一覧は場所固定なので戻りシーンに入れると、UNIT上部のバック移動3回行わないと動かなくなるので入れない.
    switch ((TransitMode)nowScene.to)
    {
      case TransitMode.Unit_TypeSort:
      case TransitMode.Unit_TypeFilter:
        return false;
    }
    return true;
  }

  /// <summary>
  /// 画面遷移する前に行うイベント.
  /// </summary>
  public void AddBackSceneEvent(SceneList scene)
  {
    // The switch tests the scene passed in, while AddBackScene pushes nowScene. From _LoadScene
    // the argument is the target scene; from the in-scene branch it is the current scene's name.
    switch (scene)
    {
      case SceneList.SceneBoot:
      case SceneList.SceneConnect:
      case SceneList.SceneDownLoader:
      case SceneList.SceneTitle:
      case SceneList.SceneGachaResult:
      case SceneList.SceneGashaView:
      case SceneList.SceneDebugAPI:
        break;
      default:
        //画面遷移前に画面情報を戻りシーン情報に入れておく.
        AddBackScene();
        break;
    }
  }

  /// <summary>
  /// マルチプレイルームで募集中やミッション開始待機中、ミッション中明るく待機中に移動した場合はマルチルームから退室する。
  /// </summary>
  /// <param name="_nextSceneName"></param>
  /// <param name="_nextTransit"></param>
  /// <param name="_isBackKey"></param>
  /// <param name="_callback"></param>
  public void LeaveMultiPlay(SceneList _nextSceneName, TransitMode _nextTransit, bool _isBackKey, Action _callback)
  {
    // When CommonManager or nowScene is missing, nothing happens, not even the callback.
    if (SingleObject<CommonManager>.isInstance == true)
    {
      if (nowScene == null)
      {
        return;
      }

      // Outside these six standby and invite modes, the room is dropped without asking and the
      // target is loaded at once. In these modes a confirmation dialog decides.
      if (nowScene.to != (uint)TransitMode.Location_Top_mission_Host_standby
          && nowScene.to != (uint)TransitMode.Location_Top_mission_Guest_standby
          && nowScene.to != (uint)TransitMode.Location_Top_mission_Guest_mode_standby
          && nowScene.to != (uint)TransitMode.Friend_Top_FriendInviteMailList
          && nowScene.to != (uint)TransitMode.MailBox_MailEdit
          && nowScene.to != (uint)TransitMode.League_TopAchievementBeginnerWaiting)
      {
        DisconnectMultiPlay();
        _callback();
        LoadScene(_nextSceneName, _nextTransit);
        return;
      }

      cm.OpenCommonDialog(CommonManager.CommonDialogType.LeaveMultiPlayRoomConfirmation,
              (Action closeDialogYes) =>
              {
                closeDialogYes();
                // nowScene is read when Yes is pressed, not when the dialog opened.
                switch ((TransitMode)nowScene.to)
                {
                  //ホスト募集中
                  case TransitMode.Location_Top_mission_Host_standby:
                  //協力戦からお誘いのとき
                  case TransitMode.Friend_Top_FriendInviteMailList:
                  //メールから協力戦お誘いのとき
                  case TransitMode.MailBox_MailEdit:
                    DisconnectMultiPlay();
                    break;

                  //ゲストミッション開始前
                  case TransitMode.Location_Top_mission_Guest_standby:
                  case TransitMode.Location_Top_mission_Guest_mode_standby:
                    //戻るキーだけ対戦路線の管理を始めている為IsConnectedを外す.
                    if (_isBackKey)
                    {
                      // A guest leaving by the back key only leaves the room and resets the
                      // friend-multi page flag, keeping the connection. Every other guest exit
                      // disconnects fully.
                      MultiplayManager.instance.LeaveRoom();
                      SingleObject<UIManager>.instance.isInitializedPageFriendMulti = false;
                    }
                    else
                    {
                      DisconnectMultiPlay();
                    }

                    break;
                }

                _callback();
                // LoadScene is called without the leave flag, so the new transition runs the
                // normal pipeline.
                LoadScene(_nextSceneName, _nextTransit);
              },
              (Action closeDialogNo) =>
              {
                closeDialogNo();
                // On No only the callback runs, so the mask collider drops and the player stays on
                // the page.
                _callback();
              });
    }
  }

  /// <summary>
  /// マルチを離脱
  /// </summary>
  public void DisconnectMultiPlay()
  {
    // Acts only when a MultiplayManager exists and its client is connected. It stops the
    // connection and clears the multiplayer list together, so the two stay in step.
    if (SingleObject<MultiplayManager>.isInstance && MultiplayManager.instance.Client.IsConnected)
    {
      MultiplayManager.instance.ConnectStop();//多重初期化を防ぐ修正
      ed.ResetMultiPlayerListData();
    }
  }

  /// <summary>
  /// シーン遷移前にゲームサーバーへ情報更新信号を投げる.
  /// </summary>
  /// <param name="_nextSceneName"></param>
  /// <param name="_nextTransit"></param>
  /// <param name="_succeeded"></param>
  /// <param name="_failed"></param>
  private IEnumerator CheckSceneEvent(SceneList _nextSceneName, TransitMode _nextTransit, Action _succeeded, Action _failed)
  {
    //最終的に失敗時はfalse.
    bool isResult = true;

    // With no current scene there is nothing to sync, and success is reported straight away.
    if (nowScene != null)
    {
      bool isConnect = false;


      //ロケーション遷移の場合は処理の変更.
      if ((ed.isTutorialOpen && _nextSceneName == SceneList.SceneLocation && nowScene.scene == SceneList.SceneUnit.ToStringFromEnum())
      )
      {
        // The tutorial move from the unit list to location sends the mission team and waits for
        // the reply. _succeeded runs only for an OK response; otherwise neither callback is
        // called, and this branch never reaches the general sync below.
        nm.TeamMission(ed.userInfo.playerData.u_chara_team_mission,
              (Net.CommonData res) =>
              {
                if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code))
                {
                  ed.CacheCharaTeamMissionData();
                  ed.userInfo.Save();
                  ed.isMemberChange = false;
                  isResult = true;
                }
                else
                {
                  isResult = false;
                }
                isConnect = true;
              },
        (string text) =>{}
        );
        while (isConnect == false)
        {
          yield return null;
        }

        if (isResult)
        {
          _succeeded();
        }
        yield break;
      }

      // The three modified flags are read before any send, so each team is judged by its state at
      // the start of the check.
      bool isModifiedCharaTeamMissionData = ed.ModifiedCharaTeamMissionData();
      bool isModifiedCharaTeamPvPData = ed.ModifiedCharaTeamPvPData();
      bool isModifiedCharaTeamLeagueData = ed.ModifiedCharaTeamLeagueData();

      // Sync happens when the target scene is outside the boot, back, on-demand and team-editing
      // scenes, or when the target mode is League_Top or League_TopNotAchieved.
      TransitMode nowTransitMode = ed.transitParamTo;

      //ロケーションを選択して移動時に送信しているからダブル送信のためにダンジョン選択ページはチームミッション送信は行わない.
      //ユニット一覧の場合、条件なががどんどん増えそうなので一旦予防線を張る。
      //リーグ譲渡の場合はユニットから遷移する時はダメだがほかはOK（ユニットから携帯にあげるのされてる？）.
      if ((_nextSceneName != SceneList.SceneBoot && _nextSceneName != SceneList.Back && _nextSceneName != SceneList.SceneOnDemand
            && _nextSceneName != SceneList.SceneUnit && _nextSceneName != SceneList.SceneLocation && _nextSceneName != SceneList.SceneLeague
            && _nextSceneName != SceneList.SceneArena && _nextSceneName != SceneList.SceneUnitDetail)
          || (_nextSceneName == SceneList.SceneArena && nowTransitMode != TransitMode.Arena_Location && nowTransitMode != TransitMode.Arena_Location_Top_ChangePosition
              && nowTransitMode != TransitMode.Unit_PvPNoSelectOne && nowTransitMode != TransitMode.Unit_PvPSelectOne && nowTransitMode != TransitMode.Unit_PvPAddMulti
              && _nextSceneName == SceneList.SceneLeague && nowTransitMode != TransitMode.Unit_LeagueAddMulti && nowTransitMode != TransitMode.Unit_LeagueSelectOne
              && nowTransitMode != TransitMode.Unit_LeagueConfirmSelectOne && nowTransitMode != TransitMode.Unit_LeagueConfirmAddMulti
              && nowTransitMode != TransitMode.League_BrigadeTeam && nowTransitMode != TransitMode.League_ChangeTeamPosition)
          || (_nextTransit == TransitMode.League_Top || _nextTransit == TransitMode.League_TopNotAchieved)
      )
      {
        //ミッションデータ.
        if (isModifiedCharaTeamMissionData == true)
        {
          // Each send opens the connecting screen. A response or an error sets isConnect, which
          // ends the wait; an error or a bad status sets isResult to false.
          cm.ConnectOpen();

          nm.TeamMission(ed.userInfo.playerData.u_chara_team_mission,
                        (Net.CommonData res) =>
                        {
                          if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code))
                          {
                            ed.CacheCharaTeamMissionData();
                            ed.userInfo.Save();
                            ed.isMemberChange = false;
                            isResult = true;
                          }
                          else
                          {
                            isResult = false;
                          }
                          isConnect = true;
                        },
              (string text) =>{
                isResult = false;
                isConnect = true;
                            }
            );
          while (!isConnect)
          {
            yield return null;
          }
        }

        //pvpデータ.
        if (isModifiedCharaTeamPvPData == true)
        {
          cm.ConnectOpen();
          nm.TeamPvP(ed.userInfo.playerData.u_chara_team_pvp,
                        (Net.CommonData res) =>
                        {
                          if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code))
                          {
                            ed.CacheCharaTeamPvPData();
                            ed.userInfo.Save();
                            ed.isMemberChange = false;
                            isResult = true;
                          }
                          else
                          {
                            isResult = false;
                          }
                          isConnect = true;
                        },
                        (string text) =>{
                          isResult = false;
                          isConnect = true;
                        }
                        );
          while (!isConnect)
          {
            yield return null;
          }
        }

        //リーグデータ.
        if (isModifiedCharaTeamLeagueData == true)
        {
          cm.ConnectOpen();

          //Team
          nm.TeamRtPvP2(ed.userInfo.playerData.u_chara_team_rtpvp2,
                        (Net.CommonData res) =>
                        {
                          // The league reply is judged with IsLeagueResponseOk and its extra
                          // flags, not with the team-cost check used for the mission and PvP
                          // teams.
                          if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code, false, true))
                          {
                            ed.CacheCharaTeamLeagueData();
                            ed.userInfo.Save();
                            ed.isMemberChange = false;
                            isResult = true;
                          }
                          else
                          {
                            isResult = false;
                          }
                          isConnect = true;
                        },
                        (string text) =>{
                          isResult = false;
                          isConnect = true;
                        }
                        );
          while (!isConnect)
          {
            yield return null;
          }
        }
      }
    }

    // Success lets LoadSceneCoroutine continue into the late stage. Failure runs _failed, which
    // there only drops the mask collider.
    if (isResult)
    {
      _succeeded();
    }
    else
    {
      _failed();
    }
  }

  /// <summary>
  /// リーグ系画面へ遷移する場合は
  /// マルチタップを無効にする設定
  /// </summary>
  private void SetMultiTapLimitedPage()
  {
    // Reads ed.transitParamTo, the current transit mode, and turns multi-tap off on the league top
    // variants. It runs after PlaySceneEvent's per-scene choice, so it overrides that choice.
    TransitMode mode = ed.transitParamTo;
    if (mode == TransitMode.League_TopNotAchieved || mode == TransitMode.League_TopNotAchievedDescription || mode == TransitMode.League_TopAchievementBeginner || mode == TransitMode.League_TopLocked || mode == TransitMode.League_TopUnlock || mode == TransitMode.League_Top)
    {
      SceneManager.isSetMultiTap = false;
    }
  }

  /// <summary>
  /// 次のシーン情報読込直前に行うイベント
  /// </summary>
  private IEnumerator PlaySceneEvent(TransitParam _nextScene, Action _callback)
  {
    // 各シーン読み込み直前に行う処理を場合分けで記入する
    switch (_nextScene.scene)
    {
      // 初期起動.
      case "SceneBoot":
      // Boot and battle-type scenes hide the common background. The other scenes show it, and most
      // of them set paramMode for their area: PvP for arena, League for league, Normal elsewhere.
      case "SceneBattle":
      case "SceneStoryPlayer":
      case "SceneBattleLoader":
        {
          if (SingleObject<CommonManager>.isInstance)
          {
            cm.SetEnableBackground(false, _nextScene);
          }
          // Multi-tap is turned on for boot and battle scenes and for home-like scenes, off for
          // location and unit detail, and left unchanged for arena, league and the menu-type
          // scenes.
          SceneManager.isSetMultiTap = true;
        }
        break;
      //「ホーム」へ遷移後、「通常」に戻る
      case "SceneNotes":
      case "SceneTitle":
      case "SceneDownLoader":
      case "SceneOnDemand":
      case "SceneConnect":
      case "SceneHome":
      case "SceneBattleResult":
        {
          ed.paramMode = GameConfig.BattleMode.Normal;
          if (SingleObject<CommonManager>.isInstance)
          {
            cm.SetEnableBackground(true, _nextScene);
          }
          SceneManager.isSetMultiTap = true;
        }
        break;

      // アリーナ画面
      case "SceneArena":
        ed.paramMode = GameConfig.BattleMode.PvP;
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.SetEnableBackground(true, _nextScene);
        }
        break;
      case "SceneMix":
      case "SceneEvolve":
      case "SceneTower":
      case "SceneNekobaa":
      case "SceneAchievements":
      case "SceneSkillViewer":
        ed.paramMode = GameConfig.BattleMode.Normal;
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.SetEnableBackground(true, _nextScene);
        }
        break;

      // リーグ画面
      case "SceneLeague":
        ed.paramMode = GameConfig.BattleMode.League;
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.SetEnableBackground(true, _nextScene);
        }
        break;
      case "SceneLocation":
        ed.paramMode = GameConfig.BattleMode.Normal;
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.SetEnableBackground(true, _nextScene);
        }
        //配置場所でマルチ禁止
        SceneManager.isSetMultiTap = false;
        break;
      case "SceneUnitDetail":
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.SetEnableBackground(true, _nextScene);
        }
        //アイコン表示はマルチタップで表示する.
        SceneManager.isSetMultiTap = false;
        break;

      default:
        // シーン情報がなかったら通常に戻す.
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.SetEnableBackground(true, _nextScene);
        }
        SceneManager.isSetMultiTap = true;
        break;
    }

    SetMultiTapLimitedPage();

    //シーン情報に応じて削除するページキャッシュを判定
    {
      string[] keyList;
      string sceneName;

      // Pruning uses tempScene, the screen just left, and nowScene, the screen being entered
      // (_LoadScene has already swapped them). The new scene is activated or loaded only in the
      // callback at the end, so anything destroyed here is loaded fresh.
      if (tempScene != null)
      {
        switch (tempScene.scene)
        {
          case "SceneOnDemand":
            // Leaving the on-demand scene destroys only its cached copy.
            keyList = new List<string>(scenes.Keys).ToArray();
            sceneName = SceneList.SceneOnDemand.ToStringFromEnum();
            for (int i = 0; i < keyList.Length; ++i)
            {
              if (keyList[i] == sceneName)
              {
                DestroyScene(keyList[i]);
              }
            }
            break;
          case "SceneSkillViewer":
            {
              // The skill viewer is destroyed as soon as it is left.
              DestroyScene(tempScene.scene);
            }
            break;
          case "SceneBattle":
            ManagerPageBase t_mpb = GetSceneCache(nowScene.scene);
            if (t_mpb != null)
            {
              GetSceneCache(nowScene.scene).transitStacks.Clear();
              backScenes.Clear();
            }
            // Leaving battle clears the entered scene's page stack if it is cached, then destroys
            // every cached scene and empties the back stack. The entered scene is therefore loaded
            // fresh, not reactivated.
            keyList = new List<string>(scenes.Keys).ToArray();
            for (int i = 0; i < keyList.Length; i++)
            {
              DestroyScene(keyList[i]);
            }
            backScenes.Clear();
            break;
        }
      }

      if (nowScene != null)
      {
        switch (nowScene.scene)
        {
          // 初期起動画面
          case "SceneNotes":
            // Entering SceneNotes destroys every cached scene, empties the back stack and also
            // clears the back-key callback.
            ManagerPageBase t_mpb1 = GetSceneCache(nowScene.scene);
            if (t_mpb1 != null)
            {
              GetSceneCache(nowScene.scene).transitStacks.Clear();
              backScenes.Clear();
            }
            keyList = new List<string>(scenes.Keys).ToArray();
            for (int i = 0; i < keyList.Length; i++)
            {
              DestroyScene(keyList[i]);
            }
            backScenes.Clear();
            //切断している可能性があるので戻るキー除外はしない.
            ClearBackKeyCallback();
            break;
          // 起動画面　＆　ガチャ画面　＆　リーグ結果画面
          case "SceneBoot":
          case "SceneTitle":
          case "SceneGacha":
          case "SceneConnect":
          case "SceneDownLoader":
          case "SceneBattle":
          case "SceneLeagueResult":
            // Entering boot, title, gacha, connect, downloader, battle or league result does the
            // same full clear-out, so these scenes always load fresh with no back history.
            ManagerPageBase t_mpb2 = GetSceneCache(nowScene.scene);
            if (t_mpb2 != null)
            {
              GetSceneCache(nowScene.scene).transitStacks.Clear();
              backScenes.Clear();
            }
            keyList = new List<string>(scenes.Keys).ToArray();
            for (int i = 0; i < keyList.Length; i++)
            {
              DestroyScene(keyList[i]);
            }
            backScenes.Clear();
            break;
          // リーグ画面
          case "SceneLeague":
            // Entering league also destroys all caches. The league team copy is cached again
            // unless the previous scene was the unit list or unit detail.
            ManagerPageBase t_mpb3 = GetSceneCache(nowScene.scene);
            if (t_mpb3 != null)
            {
              GetSceneCache(nowScene.scene).transitStacks.Clear();
              backScenes.Clear();
            }
            keyList = new List<string>(scenes.Keys).ToArray();
            for (int i = 0; i < keyList.Length; i++)
            {
              DestroyScene(keyList[i]);
            }
            backScenes.Clear();
            if (tempScene != null && tempScene.scene != "SceneUnit" && tempScene.scene != "SceneUnitDetail")
            {
              ed.CacheCharaTeamLeagueData();
            }

            break;

          // 配置画面
          case "SceneLocation":
            // Location, arena and tower cache their team copy again under the same rule, without
            // touching the scene caches.
            if (tempScene != null && tempScene.scene != "SceneUnit" && tempScene.scene != "SceneUnitDetail")
            {
              ed.CacheCharaTeamMissionData();
            }
            break;
          // アリーナ画面
          case "SceneArena":
            if (tempScene != null && tempScene.scene != "SceneUnit" && tempScene.scene != "SceneUnitDetail")
            {
              ed.CacheCharaTeamPvPData();
            }
            break;
          // タワー画面
          case "SceneTower":
            if (tempScene != null && tempScene.scene != "SceneUnit" && tempScene.scene != "SceneUnitDetail")
            {
              ed.CacheCharaTeamTowerData();
            }
            break;
          // ホーム画面
          case "SceneHome":
            {
              //ミッションから移動してきた場合かレイドページでない場合
              if (_nextScene.scene != SceneList.SceneMission.ToStringFromEnum())
              {
                // Entering home keeps only a cached home scene and clears the back stack.
                keyList = new List<string>(scenes.Keys).ToArray();
                sceneName = SceneList.SceneHome.ToStringFromEnum();
                for (int i = 0; i < keyList.Length; i++)
                {
                  if (keyList[i] != sceneName)
                  {
                    DestroyScene(keyList[i]);
                  }
                }
                backScenes.Clear();
              }

            }
            break;
          // ミッション画面
          case "SceneMission":
            // Mission keeps only a cached battle result scene. Everything else, including a cached
            // mission scene, is destroyed, and back history is cleared.
            keyList = new List<string>(scenes.Keys).ToArray();
            sceneName = SceneList.SceneBattleResult.ToStringFromEnum();
            for (int i = 0; i < keyList.Length; i++)
            {
              if (keyList[i] != sceneName)
              {
                DestroyScene(keyList[i]);
              }
            }
            backScenes.Clear();
            break;
          // バトルリザルト
          case "SceneBattleResult":
            // When _nextScene is mission or home, every cached scene and the back stack are
            // cleared. Otherwise only cached battle and story player scenes are destroyed.
            if (_nextScene.scene == SceneList.SceneMission.ToStringFromEnum() || _nextScene.scene == SceneList.SceneHome.ToStringFromEnum())
            {
              keyList = new List<string>(scenes.Keys).ToArray();
              for (int i = 0; i < keyList.Length; i++)
              {
                DestroyScene(keyList[i]);
              }
              backScenes.Clear();
            }
            else
            {
              keyList = new List<string>(scenes.Keys).ToArray();
              sceneName = SceneList.SceneBattle.ToStringFromEnum();
              var storyName = SceneList.SceneStoryPlayer.ToStringFromEnum();
              for (int i = 0; i < keyList.Length; i++)
              {
                if (keyList[i] == sceneName || keyList[i] == storyName)
                {
                  DestroyScene(keyList[i]);
                }
              }
            }
            break;
          // ガチャ演出画面
          case "SceneGashaView":
            // The gasha view drops the cached gacha scene.
            keyList = new List<string>(scenes.Keys).ToArray();
            sceneName = SceneList.SceneGacha.ToStringFromEnum();
            for (int i = 0; i < keyList.Length; i++)
            {
              if (keyList[i] == sceneName)
              {
                DestroyScene(keyList[i]);
              }
            }
            break;
          // ガチャ結果画面
          case "SceneGachaResult":
            // Gacha result keeps only itself and unit detail cached; the back stack is left as it
            // is.
            keyList = new List<string>(scenes.Keys).ToArray();
            sceneName = SceneList.SceneGachaResult.ToStringFromEnum();
            var winName = SceneList.SceneUnitDetail.ToStringFromEnum();
            for (int i = 0; i < keyList.Length; i++)
            {
              if (keyList[i] != sceneName && keyList[i] != winName)
              {
                DestroyScene(keyList[i]);
              }
            }
            break;
          // どこでも
          case "SceneShop":
          case "SceneOtherMenu":
            // Shop and other menu keep only home cached and clear back history.
            keyList = new List<string>(scenes.Keys).ToArray();
            sceneName = SceneList.SceneHome.ToStringFromEnum();
            for (int i = 0; i < keyList.Length; i++)
            {
              if (keyList[i] != sceneName)
              {
                DestroyScene(keyList[i]);
              }
            }
            backScenes.Clear();
            break;
          // ねこファウンダ
          case "SceneNekobaa":
            // Nekobaa does the same as shop, except when it is entered from the unit list or unit
            // detail.
            if (tempScene != null && tempScene.scene != "SceneUnit" && tempScene.scene != "SceneUnitDetail")
            {
              keyList = new List<string>(scenes.Keys).ToArray();
              sceneName = SceneList.SceneHome.ToStringFromEnum();
              for (int i = 0; i < keyList.Length; i++)
              {
                if (keyList[i] != sceneName)
                {
                  DestroyScene(keyList[i]);
                }
              }
              backScenes.Clear();
            }
            break;
          default:
            //不要なスキルビューワーページは他のシーンに遷移したシーンで削除
            if (nowScene.scene != SceneList.SceneSkillViewer.ToStringFromEnum() && _nextScene.scene != SceneList.SceneSkillViewer.ToStringFromEnum())
            {
              DestroyScene(SceneList.SceneSkillViewer.ToStringFromEnum());
            }

            // 遷移元がリーグリザルト系で現在のシーンが「キャラ一覧」ならキャッシュを削除する.
            if (tempScene.scene == SceneList.SceneLeagueResult.ToStringFromEnum()
              && nowScene.scene == SceneList.SceneUnit.ToStringFromEnum())
            {
              DestroyScene(SceneList.SceneLeagueResult.ToStringFromEnum());
            }
            break;
        }

        //リーグの入力制限フラグをキャンセル.
        if (nowScene.scene != SceneList.SceneLeague.ToStringFromEnum())
        {
          if (ed.isMatched == true)
          {
            ed.isMatched = false;
          }
        }

      }

      //特定の待機画面ではリーグモードにする.
      if (nowScene.to == (uint)TransitMode.League_TopAchievementBeginnerWaiting || nowScene.to == (uint)TransitMode.League_TopAchievementBeginnerMatching)
      {
        ed.paramMode = GameConfig.BattleMode.League;
      }

      // アイコン関連.
      if (nowScene.scene != SceneList.SceneUnitDetail.ToStringFromEnum() && tempScene.scene != SceneList.SceneUnitDetail.ToStringFromEnum())
      {
        // UnitIconManager キャラアイコン関連
        SingleObject<UnitIconManager>.instance.DestoryTextures();
      }

      //必要なものは残したい.
      yield return StartCoroutine(UnloadUnusedAssets());
    }

    // シーンを移動するごとにインスタンス経由で欲しいリソースをロードする
    yield return StartCoroutine(SceneLoadResourceData(_nextScene));
    _callback();
  }

  /// <summary>unload時の処理.</summary>
  private IEnumerator UnloadUnusedAssets()
  {
    //リソースキャッシュの整理
    ed.rm.clearCaches();

    //UnloadUnusedAssetsの前に必要なアトラスをメモリ解放.
    UnloadAssetbundledAtlases(tempScene, nowScene);

    // 使われなくなったバンドルを開放する
    AssetBundleResource.ABRManager.UnloadNonReferencedAssetBundle();

    // INFO : 現プロの処理で肥大化してきたので、 UnloadUnusedAssets()で開放する
    AsyncOperation ao = Resources.UnloadUnusedAssets();
    // The resource caches, atlases and unreferenced bundles are released before
    // Resources.UnloadUnusedAssets runs, so the assets they held count as unused in that same
    // pass. The operation is polled each frame until it is done.
    while (!ao.isDone)
    {
      yield return null;
    }

    //使わないテクスチャを破棄するスクリプト追加の為.
    TextureString.UnusedFreeTexture();
  }

  /// <summary>
  /// UnloadUnusedAssetsの前に必要なアトラスをメモリ解放.
  /// </summary>
  void UnloadAssetbundledAtlases(TransitParam _nowScene, TransitParam _nextScene)
  {
    // _nowScene receives tempScene, the scene left; the atlas ids for it and for the scene entered
    // are collected and each is unloaded once. The Contains checks stop duplicates: league to home
    // adds ATLAS_ARENA from the first switch and skips it in the second.
    List<int> unloadAtlasList = new List<int>();

    switch (_nowScene.scene)
    {
      case "SceneTitle":
        // タイトル画面破棄
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_TITLE))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_TITLE);
        }
        break;

      case "SceneNotes":
        // 初期起動画面破棄
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_BOOT))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_BOOT);
        }
        break;

      case "SceneBattle":
        // バトル画面破棄
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_BATTLE_COMMON))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_BATTLE_COMMON);
        }

        break;

      case "SceneGacha":
        // ガチャ画面破棄
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_GASHA))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_GASHA);
        }
        break;
      case "SceneHome":
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_HOME))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_HOME);
        }
        break;
      case "SceneArena":
        // PVP画面破棄
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_NOW_LOADING))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_NOW_LOADING);
        }
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_ARENA))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_ARENA);
        }
        break;

      case "SceneStoryPlayer":
        // ストーリー再生画面破棄
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_STORY_PLAYER))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_STORY_PLAYER);
        }
        break;

      case "SceneLeague":
        // リーグ画面破棄
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_ARENA))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_ARENA);
        }
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_FRIEND))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_FRIEND);
        }
        break;
    }
    switch (_nextScene.scene)
    {
      case "SceneBoot":
        // 起動画面破棄
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_NOW_LOADING))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_NOW_LOADING);
        }
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_TITLE_METRIC_SELECT))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_TITLE_METRIC_SELECT);
        }
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_ARENA))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_ARENA);
        }
        break;

      case "SceneDownLoader":
        // Entering the downloader unloads these atlases only when IsInAppFirstBattle is set.
        if (ed.IsInAppFirstBattle)
        {
          if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_NOW_LOADING))
          {
            unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_NOW_LOADING);
          }
          // チュートリアルから帰還後、読み込んでいなかったデフォルトタイトルの某ねこBGが残ってしまうので、ロードしないように.
          if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_TITLE_METRIC_SELECT))
          {
            unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_TITLE_METRIC_SELECT);
          }
          if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_ARENA))
          {
            unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_ARENA);
          }
        }
        break;

      case "SceneBattle":
      case "SceneHome":
        if (!unloadAtlasList.Contains((int)AtlasResource.AtlasList.ATLAS_ARENA))
        {
          unloadAtlasList.Add((int)AtlasResource.AtlasList.ATLAS_ARENA);
        }
        break;
    }

    for (int i = 0, max = unloadAtlasList.Count; i < max; i++)
    {
      ed.rm.UnloadAssetbundledAtlases(unloadAtlasList[i]);
    }
  }

  /// <summary>
  /// シーン遷移のレイヤの切り替え
  /// </summary>
  /// <param name="_nextScene"></param>
  public void SettingSceneLayer(TransitParam _nextScene)
  {
    // Sets the four common layers per target scene, and changes nothing without CommonManager.
    // Boot-type screens and battle result hide the common and story layers, and the story player
    // hides only the last layer. Battle and the skill viewer hide last and common, the gasha view
    // hides common and story, and results screens and all other scenes show all four.
    switch (_nextScene.scene)
    {
      // 起動、ダウンロード画面
      case "SceneBoot":
      case "SceneDownLoader":
      case "SceneOnDemand":
      case "SceneConnect":
      case "SceneTitle":
      case "SceneNotes":
      case "SceneBattleResult":
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.LastLayer.SetActive(true);
          cm.CommonLayer.SetActive(false);
          cm.StoryLayer.SetActive(false);
          cm.SystemLayer.SetActive(true);
        }
        break;

      // ストーリー再生画面
      case "SceneStoryPlayer":
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.LastLayer.SetActive(false);
          cm.CommonLayer.SetActive(true);
          cm.StoryLayer.SetActive(true);
          cm.SystemLayer.SetActive(true);
        }
        break;

      // バトル画面
      case "SceneBattle":
      case "SceneSkillViewer":
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.LastLayer.SetActive(false);
          cm.CommonLayer.SetActive(false);
          cm.StoryLayer.SetActive(true);
          cm.SystemLayer.SetActive(true);
        }
        break;

      // ガチャ画面
      case "SceneGashaView":
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.LastLayer.SetActive(true);
          cm.CommonLayer.SetActive(false);
          cm.StoryLayer.SetActive(false);
          cm.SystemLayer.SetActive(true);
        }
        break;
      // ガチャ結果画面
      case "SceneGachaResult":
      case "SceneGashaResult":
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.LastLayer.SetActive(true);
          cm.CommonLayer.SetActive(true);
          cm.StoryLayer.SetActive(true);
          cm.SystemLayer.SetActive(true);
        }
        break;
      default:
        // 共有の物は気にしない
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.LastLayer.SetActive(true);
          cm.CommonLayer.SetActive(true);
          cm.StoryLayer.SetActive(true);
          cm.SystemLayer.SetActive(true);
        }
        break;
    }
  }

  /// <summary>
  /// Updateフレームレート.
  /// </summary>
  public void UpdateFrameRate()
  {
    //一定時間操作している場合はフレームレートを落とさない.
    if (InputManager.getInstance != null)
    {
      // A touch restores 60 fps if the idle timer had run out, then restarts the timer at
      // FrameRateSuspendTime. A frame with no touch calls ResetLeagueMatchingMask on ExternalData.
      if (InputManager.getInstance.isTouch_None() == false)
      {
        if(frameRateTimer <= 0f)
        {
          Application.targetFrameRate = 60;
        }
        frameRateTimer = FrameRateSuspendTime;
      }
      else
      {
        if(SingleObject<ExternalData>.isInstance == true)
        {
          ed.ResetLeagueMatchingMask();
        }
      }
    }

    // Counts down by frame time. SetFrameRate runs once, on the frame the timer first drops to
    // zero or below. Example: 3 s after the last touch the timer passes zero and
    // SetFrameRate(nowScene) is called.
    if (frameRateTimer > 0f)
    {
      frameRateTimer -= Time.deltaTime;
      if(frameRateTimer <= 0f)
      {
        SetFrameRate(nowScene);
      }
    }
  }

  #region Framerate

  /// <summary>
  /// Seconds left before idle handling. Zero or below means idle, which is when the next touch sets
  /// 60 fps again.
  /// </summary>
  private float frameRateTimer = 0f;

  private const float FrameRateSuspendTime = 3f;


  /// <summary>
  /// フレームレートを変更する.
  /// </summary>
  public void SetFrameRate(TransitParam _nextScene)
  {
  }
  #endregion

  #region アンドロイドバックキーの挙動

  /// <summary>
  /// アンドロイドの戻るキーなのか判定する.
  /// </summary>
  public bool IsAndroidBackKey()
  {
    if (ed.transitParam == null)
    {
      return false;
    }

    // A null transitParam (no transition yet) gives false. The listed loading, story, gacha and
    // viewer scenes never accept back presses.
    switch (ed.transitParam.scene)
    {
      case "SceneConnect":
      case "SceneNotes":
      case "SceneStoryPlayer":
      case "SceneGashaView":
      case "SceneGachaResult":
      case "SceneBattleLoader":
      case "SceneOnDemand":
      case "SceneSkillViewer":
        return false;
    }
    return true;
  }
  /// <summary>
  /// 戻る先が戻るキーのボタンが使われているかどうか.
  /// </summary>
  public bool IsAndroidBackKeyTransitMode()
  {
    if (ed.transitParam == null)
    {
      return false;
    }

    //チュートリアル画面なのでボタンを禁止.
    if (ed.transitParam.to >= (uint)TransitMode.Tutorial_Common_Description_EachMission_ByMasterData)
    {
      return false;
    }

    // Modes numbered at or above Tutorial_Common_Description_EachMission_ByMasterData have already
    // been refused above. In the listed unit-detail, result and downloader modes, back works only
    // while a dialog is open, so the press closes that dialog instead of leaving the page. Boot,
    // GDPR and league matching pages refuse back outright.
    switch ((TransitMode)ed.transitParam.to)
    {
      case TransitMode.UnitDetail_Mix_UXView:
      case TransitMode.UnitDetail_Evolve_UXView:
      case TransitMode.UnitDetail_ExceedLimit_UXView:
      case TransitMode.UnitDetail_BlazingEvolve_UXView:
      case TransitMode.UnitDetail_RevertEvolve_UXView:
      case TransitMode.UnitDetail_Status_GetFirst:
      case TransitMode.UnitDetail_Status_Mix:
      case TransitMode.UnitDetail_Status_Evolve:
      case TransitMode.UnitDetail_Status_ExceedLimit:
      case TransitMode.UnitDetail_Status_Gasha:
      case TransitMode.UnitDetail_Status_BlazingEvolve:
      case TransitMode.UnitDetail_Status_RevertEvolve:
        return cm.isOpenCommonDialogOpen;
      case TransitMode.BattleResult_MainRewardPrepare:
      case TransitMode.BattleResult_MainReward:
      case TransitMode.BattleResult_GuestReward:
      case TransitMode.BattleResult_TrialReward:
      case TransitMode.BattleResult_GetCharaExp:
      case TransitMode.BattleResult_TowerFirstClearReward:
      case TransitMode.BattleResult_TowerMapReward:
      case TransitMode.BattleResult_TowerRareBossReward:
      case TransitMode.BattleResult_TowerGetCharaExp:
        return cm.isAnyDialogOpen;
      case TransitMode.BattleResult_FirstMeeting:
      case TransitMode.BattleResult_Friend_RequestConfirm:
      return cm.isOpenCommonDialogOpen;

      case TransitMode.Boot_Top:
      case TransitMode.Boot_Connecting:
      case TransitMode.Boot_JailBreak:
      case TransitMode.Boot_Storage:
      case TransitMode.Boot_SelectCountry:
      case TransitMode.Boot_SelectServer:
      case TransitMode.Boot_SelectLanguage:
      case TransitMode.Title_GDPRAgreementConfirm:
      case TransitMode.League_Matching:
        return false;

      case TransitMode.DownLoader_DownLoader:
      case TransitMode.DownLoader_DataLoader:
      case TransitMode.DownLoader_Confirm:
      case TransitMode.DownLoader_BonusFriend:
        return cm.isOpenCommonDialogOpen;

      // 対戦PVPリザルト連攻時のみプレイ開始制限ハック
      case TransitMode.Battle_Main:
        // Battle_Main allows back only outside PvP and only when a GameManager exists and reports
        // IsSetGamePause.
        if (GameManager.instance == null)
        {
          return false;
        }
        if (GameManager.instance.battleMode == GameConfig.BattleMode.PvP)
        {
          return false;
        }
        return GameManager.instance.IsSetGamePause();
      case TransitMode.Arena_Result:
        return cm.isOpenCommonDialogOpen;
    }
    return true;
  }
  /// <summary>
  /// 黒背景はバックグラウンド中かどうかの判定.
  /// </summary>
  public bool OnBakground_NotAndroidBackKey()
  {
    if (SingleObject<CommonManager>.isInstance && cm.systemFadeSprite != null)
    {
      // A system fade that is partly or fully visible (alpha not zero) blocks back, unless a
      // common dialog is open over it.
      if (cm.systemFadeSprite.color.a != 0f && cm.isOpenCommonDialogOpen == false)
      {
        return false;
      }
    }
    return true;
  }

  /// <summary>
  /// 戻るキーで前シーンに戻らずにゲームを終了する場合の処理.
  /// </summary>
  public bool AppleCloseTransit()
  {
    if (ed.transitParam == null)
    {
      return false;
    }

    //チュートリアル中かつマスクが開いた場合は戻れる.
    if (ed.isTutorialOpen && isTransitMask())
    {
      return true;
    }

    // On Title_Title and Home_Home, back opens the quit or return-to-boot dialogs in
    // LateLoadSceneCoroutineBase instead of using history.
    switch ((TransitMode)ed.transitParam.to)
    {
      //タイトルシーン.
      case TransitMode.Title_Title:
      //ホームシーン.
      case TransitMode.Home_Home:
        return true;
    }
    return false;
  }

  /// <summary>
  /// 共通ウィンドウの最前面にある画面かどうかの判定.
  /// </summary>
  public bool IsOverCommonWindow()
  {
    if (ed.transitParam == null)
    {
      return false;
    }
    if (SingleObject<CommonManager>.isInstance == false)
    {
      return false;
    }

    // True only for OtherMenu_Agreement_Top, and false before a transition or before CommonManager
    // exists.
    switch ((TransitMode)ed.transitParam.to)
    {
      //同意書から同意書退避に飛ばない.
      case TransitMode.OtherMenu_Agreement_Top:
        return true;
    }

    return false;
  }

  /// <summary>
  /// 共通ページを使っているかどうか.
  /// </summary>
  public bool IsUseCommonHeader()
  {
    if (ed.transitParam == null)
    {
      return false;
    }

    // Startup, story, battle and league result scenes have no common header. League has one except
    // on the matching page, and every unlisted scene has one.
    switch (ed.transitParam.scene)
    {
      case "SceneBoot":
      case "SceneDownLoader":
      case "SceneOnDemand":
      case "SceneConnect":
      case "SceneTitle":
      case "SceneNotes":
      case "SceneStoryPlayer":
      case "SceneBattle":
      case "SceneBattleLoader":
      case "SceneLeagueResult":
        return false;
      case "SceneLeague":
        switch ((TransitMode)ed.transitParam.to)
        {
          case TransitMode.League_Matching:
            return false;
        }
        return true;
    }
    return true;
  }

  #endregion

  #region シーンマネージャー系

  /// <summary>
  /// シーンの中で一番最後にシーン切り替えを行なったスタック情報を取得.
  /// </summary>
  public TransitParam GetLastScene()
  {
    int count = backScenes.Count;
    if (count <= 0)
    {
      // An empty stack gives a new Home_Home parameter instead of null. The stack is only peeked,
      // so nothing is removed.
      return new TransitParam(SceneList.SceneHome, TransitMode.Home_Home);
    }
    return backScenes.Peek();
  }

  /// <summary>
  /// 初期起動シーンかどうか.
  /// </summary>
  public bool IsFirstScene()
  {
    // An empty cache means no scene has registered yet. LateLoadSceneCoroutineBase then takes the
    // scene-load path even when the target has the same name as nowScene.
    return scenes.Count == 0;
  }
  /// <summary>
  /// 指定シーンがシーンキャッシュに存在しているかを確認する.
  /// </summary>
  /// <returns><c>true</c>, if scene cache exists was ised, <c>false</c> otherwise.</returns>
  public bool IsSceneCacheExists(string _scene)
  {
    // Keys are the page managers' GameObject names, as added by SetSceneObject.
    return scenes.ContainsKey(_scene);
  }

  /// <summary>
  /// シーンキャッシュの取得
  /// </summary>
  public ManagerPageBase GetNowSceneCache()
  {
    if (nowScene == null)
    {
      return null;
    }
    return GetSceneCache(nowScene.scene);
  }
  /// <summary>
  /// シーンキャッシュの取得
  /// </summary>
  public ManagerPageBase GetSceneCache(SceneList _scene)
  {
    return GetSceneCache(_scene.ToStringFromEnum());
  }
  /// <summary>
  /// シーンキャッシュの取得
  /// </summary>
  public ManagerPageBase GetSceneCache(string _scene)
  {
    // Gives null for a scene that is not cached.
    if (scenes.ContainsKey(_scene))
    {
      return scenes[_scene];
    }
    return null;
  }

  /// <summary>
  /// シーンキャッシュの設定.
  /// </summary>
  /// <param name='_mpb'>
  /// _mpb.
  /// </param>
  public void SetSceneObject(ManagerPageBase _mpb)
  {
    // Keyed by the page manager's GameObject name, and lookups use TransitParam scene names, so
    // the two have to match for the scene to be found. A second registration under the same name
    // is ignored, and the first manager stays.
    if (scenes.ContainsKey(_mpb.name) == false)
    {
      scenes.Add(_mpb.name, _mpb);
    }

    // HTMLパネル用のインプットマネージャに自分のVRのみセット
    if (InputManager.getInstance == null) InputManager.Create();
    // Registers the camera's VirtualResolution with the input manager, creating the input manager
    // first if _LoadScene deleted it.
    InputManager.getInstance.SetVRIsNull(_mpb.mainCamera.GetComponent<VirtualResolution>());
  }
  /// <summary>
  /// 全てのシーンキャッシュを削除.
  /// </summary>
  public void ClearSceneObject()
  {
    // Keys are copied into a list first, each cached scene is unloaded by name, and then the
    // dictionary is emptied in one step.
    var keyList = new List<string>(scenes.Keys);
    for (int i = 0, max = keyList.Count; i < max; i++)
    {
      string key = keyList[i];
      UnityEngine.SceneManagement.SceneManager.UnloadScene(key);
    }
    scenes.Clear();
  }
  /// <summary>
  /// シーンキャッシュを削除.
  /// </summary>
  /// <param name='_scene'>
  /// _scene.
  /// </param>
  public void DestroyScene(string _scene)
  {
    // Unknown names are ignored. The scene is unloaded and its cache entry removed, so the next
    // visit loads it again.
    if (IsSceneCacheExists(_scene))
    {
      UnityEngine.SceneManagement.SceneManager.UnloadScene(_scene);
      scenes.Remove(_scene);
    }
  }
  /// <summary>
  /// 主にゲームの中止を判定する時に 同意書を省く処理を走らせるのに使う 
  /// </summary>
  /// <param name="_enable"></param>
  public void CommonEnabled(bool _enable)
  {
    if (SingleObject<CommonManager>.isInstance)
    {
      cm.CommonEnabled(_enable);
    }
  }
  /// <summary>
  /// ページ専用マネージャー取得
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public T GetSceneObject<T>() where T : ManagerPageBase
  {
    // Returns the current scene's manager only when it is of type T. No current scene, an uncached
    // scene or a different type gives null. GetPageManager below works the same way.
    ManagerPageBase mpb = null;
    if (nowScene != null)
    {
      if (IsSceneCacheExists(nowScene.scene))
      {
        mpb = GetSceneCache(nowScene.scene);
        if (mpb is T)
        {
          return (T)mpb;
        }
        else
        {
          return null;
        }
      }
    }

    return null;
  }
  /// <summary>
  /// ページ専用マネージャー取得
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public T GetPageManager<T>() where T : ManagerPageBase
  {
    ManagerPageBase mpb = null;
    if (nowScene != null)
    {
      if (IsSceneCacheExists(nowScene.scene))
      {
        mpb = GetSceneCache(nowScene.scene);
        if (mpb is T)
        {
          return (T)mpb;
        }
        else
        {
          return null;
        }
      }
    }

    return null;
  }
  /// <summary>
  /// ページ専用マネージャー取得(型指定なし)
  /// </summary>
  public ManagerPageBase GetManagerPageBase()
  {
    ManagerPageBase mpb = null;
    if (nowScene != null)
    {
      if (IsSceneCacheExists(nowScene.scene))
      {
        mpb = GetSceneCache(nowScene.scene);
        if (mpb != null)
        {
          return mpb;
        }
        else
        {
          return null;
        }
      }
    }

    return null;
  }
  #endregion

  /// <summary>
  /// 初期ロードの画面にいるか 
  /// </summary>
  public bool CheckLoadActionScene()
  {
    // True for boot, downloader, on-demand, title and connect; false when nowScene is null.
    if (nowScene != null)
    {
      var sceneName = nowScene.scene;
      if (sceneName == SceneList.SceneBoot.ToStringFromEnum()
          || sceneName == SceneList.SceneDownLoader.ToStringFromEnum()
          || sceneName == SceneList.SceneOnDemand.ToStringFromEnum()
          || sceneName == SceneList.SceneTitle.ToStringFromEnum()
          || sceneName == SceneList.SceneConnect.ToStringFromEnum()
      )
      {
        return true;
      }
    }

    return false;
  }
  public bool CheckGemeUpdateActionScene() {
    if (nowScene != null)
    {
      // Adds home, unit menu, friend menu and other menu to the loading scenes, and also gacha,
      // but only on the ticket gacha confirm page.
      if (CheckLoadActionScene()) return true;
      var sceneName = nowScene.scene;
        if (sceneName == SceneList.SceneHome.ToStringFromEnum()
            || sceneName == SceneList.SceneUnitMenu.ToStringFromEnum()
            || sceneName == SceneList.SceneFriendMenu.ToStringFromEnum()
            || sceneName == SceneList.SceneOtherMenu.ToStringFromEnum())
        {
            return true;
        }

        if (sceneName == SceneList.SceneGacha.ToStringFromEnum() && nowScene.to == (int)TransitMode.Gasha_TicketGashaConfirm)
        {
            return true;
        }
    }
    return false;
  }

  /// <summary>
  /// 日付切り替えの判定を行えるページかどうか.
  /// </summary>
  private bool CheckTransitNextDay(TransitMode transitMode)
  {
    // The day check is skipped while a server call is open. Otherwise only the listed hub pages,
    // gacha confirm pages, mission stage and mission pages, and arena top qualify.
    if (isConnectOpen)
    {
      return false;
    }
    //クエスト路線、挑戦路線、ショップ路線の判定を行いたいページ.
    if (TransitMode.Home_Home == transitMode)
    {
      return true;
    }
    if (TransitMode.UnitMenu_Top == transitMode)
    {
      return true;
    }
    if (TransitMode.Gasha_Top == transitMode)
    {
      return true;
    }
    if (TransitMode.Friend_Menu_Top == transitMode)
    {
      return true;
    }
    if (TransitMode.OtherMenu_Top == transitMode)
    {
      return true;
    }
    if (TransitMode.Shop_MenuTop == transitMode)
    {
      return true;
    }
    if (TransitMode.Gasha_RareGashaConfirm == transitMode)
    {
      return true;
    }
    if (TransitMode.Gasha_EventGashaConfirm == transitMode)
    {
      return true;
    }
    if (TransitMode.Gasha_FriendGashaConfirm == transitMode)
    {
      return true;
    }
    if (TransitMode.Mission_Event_Stage == transitMode)
    {
      return true;
    }
    if (TransitMode.Mission_Event_Mission == transitMode)
    {
      return true;
    }
    if (TransitMode.Mission_Story_Stage_Normal == transitMode)
    {
      return true;
    }
    if (TransitMode.Mission_Story_Mission_Normal == transitMode)
    {
      return true;
    }
    if (TransitMode.Mission_Story_Stage_Hard == transitMode)
    {
      return true;
    }
    if (TransitMode.Mission_Story_Mission_Hard == transitMode)
    {
      return true;
    }
    if (TransitMode.Arena_Top == transitMode)
    {
      return true;
    }
    return false;
  }

  //アクションを行えるかの判定.
  public bool CheckActionScene(TransitMode _nextTransit)
  {
    // Also needs CommonManager, a current scene and no open common dialog, so the day-change
    // dialog never opens on top of another common dialog.
    if (SingleObject<CommonManager>.isInstance
        && nowScene != null
        && cm.isOpenCommonDialogOpen == false
        && CheckTransitNextDay(_nextTransit))
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// 日付が切り替わったかどうかを判定.
  /// </summary>
  public bool IsNextDay(TransitMode _nextTransit)
  {
    bool isResaultNextDay = false;

    //チュートリアル中は日付判定は行わない.
    if (ed.isNowTutorialPlay)
    {
      return false;
    }

    // The check applies to the target mode. When it is allowed and ed.isNextDay is set, a confirm
    // dialog opens whose button restarts at SceneBoot when isNextDayToTitle is set, or otherwise
    // goes to Connect_DateConnecting; the method then returns true. The last access day is written
    // whether the day changed or not, and on the title scene it is only written.
    if (nowScene != null)
    {
      if (CheckActionScene(_nextTransit))
      {
        //日付が変わっている場合は日付更新のオブジェクトを出す.
        if (ed.isNextDay)
        {
          //ブロッキングコルーチン内.
          //日付更新ダイアログ.
          cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NextDay,
                              (Action closeDialog) =>
                              {
                                closeDialog();
                                if (ed.playerParamInfo.isNextDayToTitle)
                                {
                                  LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                }
                                else
                                {
                                  LoadScene(SceneList.SceneConnect, TransitMode.Connect_DateConnecting);
                                }
                              });
          isResaultNextDay = true;
        }

        //日付更新.
        ed.userInfo.SetLastAccessDay();
      }
      else if (nowScene.scene == SceneList.SceneTitle.ToStringFromEnum())
      {
        ed.userInfo.SetLastAccessDay();
      }
    }
    return isResaultNextDay;
  }

  #region 編成人数制限チェック

  /// <summary>
  /// 編成コスト超過に合わせて表示する処理を分けないといけない。
  /// </summary>
  public bool IsCurrentTeamCostOverMissionStart
  {
    get
    {
      bool isResult = false;
      // Over the limit only when the team cost exceeds both currentCost and the player's team
      // cost. Example: currentCost 50, player cost 60, team 55 gives false. Each read opens the
      // dialog again when the cost is over.
      if (ed.currentCost < ed.GetCurrentTeamCost() && ed.getPlayerTeamCost < ed.GetCurrentTeamCost())
      {
        if (SingleObject<CommonManager>.isInstance)
        {
          cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TeamCostOver,
                    (Action closeDialog) =>
                    {
                      closeDialog();
                    });
        }
        isResult = true;
      }
      return isResult;
    }
  }

  /// <summary>
  /// 編成コスト超過に合わせて表示する処理を分けないといけない。
  /// バトル外部編成ユニット超過判定.
  /// </summary>
  /// <param name="_nextTransitMode">次に遷移する画面</param>
  public bool IsCurrentTeamCostOverLocationClose(TransitMode _nextTransitMode)
  {
    if (nowScene == null)
    {
      return false;
    }

    // While on SceneLocation, any current page mode outside the listed unit-selection and location
    // pages runs the deck cost check; the listed ones skip it.
    if (nowScene.scene == SceneList.SceneLocation.ToStringFromEnum())
    {
      switch ((TransitMode)ed.transitParam.to)
      {
        //ロケーションからミッションモード変更.
        case TransitMode.Unit_Sort:
        case TransitMode.Unit_TypeSort:
        case TransitMode.Unit_TypeFilter:
        case TransitMode.Unit_LocationNoSelectOne:
        case TransitMode.Unit_LocationSelectOne:
        case TransitMode.Unit_LocationSelectOne_Mission_Solo:
        case TransitMode.Unit_LocationSelectOne_Mission_Host:
        case TransitMode.Unit_LocationSelectOne_Mission_Guest:
        case TransitMode.Unit_LocationAddMulti:
        case TransitMode.Unit_LocationAddMulti_Mission_Solo:
        case TransitMode.Unit_LocationAddMulti_Mission_Host:
        case TransitMode.Unit_LocationAddMulti_Mission_Guest:
        case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
        case TransitMode.Unit_PvPNoSelectOne:
        case TransitMode.Unit_PvPSelectOne:
        case TransitMode.Unit_PvPAddMulti:
        case TransitMode.Location_Top:
        case TransitMode.Location_Top_mission_Solo_Setting:
        case TransitMode.Location_Top_mission_Host_Setting:
        case TransitMode.Location_Top_mission_Guest_Setting:
        case TransitMode.Location_Top_mission_Guest_mode_Setting:
        case TransitMode.Location_Top_ChangePosition:
        case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
        case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
        case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
        case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
        case TransitMode.UnitDetail_Status:
        case TransitMode.UnitDetail_StatusPageJump:
          break;
        default:
          // A deck index above 0 is reported in the dialog, and the transition is then stopped by
          // the caller. 0 or less passes.
          var over_deck_index = ed.GetTeamCostOverDeckIndex();
          if (over_deck_index > 0)
          {
            if (SingleObject<CommonManager>.isInstance)
            {
              cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TeamCostOver,
                        (Action closeDialog) =>
                        {
                          closeDialog();
                        }, over_deck_index);
            }
            return true;
          }
          break;
      }
    }

    // Whatever the current scene, entering a story, side story, event or trial stage page, or the
    // guest setting page, runs the same deck check.
    switch (_nextTransitMode)
    {
      case TransitMode.Mission_Story_Stage_Normal:
      case TransitMode.Mission_Story_Stage_Hard:
      case TransitMode.Mission_Event_Stage:
      case TransitMode.Mission_Story_Stage_SideStoryNormal:
      case TransitMode.Mission_Story_Stage_SideStoryHard:
      case TransitMode.Mission_Event_Stage_Trial:
      case TransitMode.Location_Top_mission_Guest_Setting:
        int over_deck_index = ed.GetTeamCostOverDeckIndex();
        if (over_deck_index > 0)
        {
          if (SingleObject<CommonManager>.isInstance)
          {
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TeamCostOver,
                      (Action closeDialog) =>
                      {
                        closeDialog();
                      }, over_deck_index);
          }
          return true;
        }
        break;
    }

    return false;
  }
  #endregion

  #region 画面編成キャッシュ 全開チェック

  /// <summary>
  /// 全開判定のあるページ　&amp;　全開処理をスキップする条件
  /// </summary>
  public bool IsSceneFullMyCharaListPurchase()
  {
    // True on gacha, gacha result, gasha view and mission; nowScene is read directly.
    if (nowScene.scene == SceneList.SceneGacha.ToStringFromEnum() || nowScene.scene == SceneList.SceneGachaResult.ToStringFromEnum() || nowScene.scene == SceneList.SceneGashaView.ToStringFromEnum() || nowScene.scene == SceneList.SceneMission.ToStringFromEnum())
    {
      return true;
    }
    return false;
  }
  #endregion

  #region 画面編成キャッシュ 日跨ぎチェック

  /// <summary>
  /// 日跨ぎ判定のあるページ　&amp;　日跨ぎ判定をスキップする条件
  /// </summary>
  public bool IsGameDataUpdateScene()
  {
    //ゲームデータ更新判定があるシーンの場合は処理.
    if (nowScene.scene == SceneList.SceneEvolve.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneFriendMenu.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneFriend.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneHome.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneLocation.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneMission.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneShop.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneOtherMenu.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneArena.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneMix.ToStringFromEnum()
      || nowScene.scene == SceneList.ScenePresentBox.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneMailBox.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneTower.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneLeague.ToStringFromEnum()
      || nowScene.scene == SceneList.SceneDebugAPI.ToStringFromEnum()
    )
    {
      //ガチャリスト／ガチャディテールの時はキャッシュを無視してくださいって.
      if (nowScene.to != (uint)TransitMode.Gasha_Top
          && nowScene.to != (uint)TransitMode.Gasha_RareGashaConfirm
      )
      {
        // True for the listed scenes unless the current page mode is Gasha_Top or
        // Gasha_RareGashaConfirm. LateLoadSceneCoroutineBase combines it with a pending revision
        // to prompt a data update.
        return true;
      }
    }
    return false;
  }
  public bool IsMultPlayStandBy(TransitMode _mode)
  {
    // BackAction uses this so that a labelled back from one of these three standby pages is sent
    // with the leave flag, which leads to LeaveMultiPlay's confirmation.
    switch (_mode)
    {
      //マルチで問い合わせ・募集（戻るキーで自発的に抜けられない）系統
      case TransitMode.Location_Top_mission_Host_standby:
      case TransitMode.Location_Top_mission_Guest_standby:
      case TransitMode.Location_Top_mission_Guest_mode_standby:
        return true;
      default:
        break;
    }
    return false;
  }
  #endregion

}
