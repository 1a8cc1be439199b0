/*
 * Drives a small achievement popup that fades, scales and slides in, stays up, then plays back
 * out. It steps a shared state value through before, opening, opened, closing and closed once per
 * frame in Update. Open and UpdateAchievementData fill the labels, buttons and reward from the
 * master lists and reset the tweens, and UpdateAchievementData decides whether the state is reset
 * for another showing. Update starts the forward tweens and treats "no tween enabled" as the end
 * of each animation. Close replays the tweens in reverse, which Update reads as the move to
 * closing.
 */
using UnityEngine;

/// <summary>
/// 実績表示用のポップアップ.
/// </summary>
public class AchievementsPopup : LanguageUtil
{
    #region Constant

    /// <summary>
    /// ポップアップの出現位置.
    /// </summary>
    public static readonly Vector3 startPosition = new Vector3( 295, 95, 0 );

    /// <summary>
    /// ポップアップの移動先位置.
    /// </summary>
    public static readonly Vector3 endPosition = new Vector3( -83, 150, 0 );

    #endregion


    #region Private

    /// <summary>
    /// ポップアップのアニメーション再生時間.
    /// </summary>
    private static float tweenDuration = 0.5f;

    #endregion


    #region Public

    /// <summary>
    /// Root of the popup; its active flag both shows the popup and tells Update that something else
    /// has hidden it.
    /// </summary>
    public GameObject windowBody = null;

    public UILabel titleLabel = null;
    public UILabel progressLabel = null;
    public UILabel headerLabel = null;
    public AchievementsDescriptionRewards rewardItem = null;
    public GameObject ButtonOneParent = null;
    public GameObject ButtonTwoParent = null;
    public GameObject jumpButotn = null;
    public GameObject receiveButton = null;

    /// <summary>
    /// Update treats the popup as animating while any one of these is enabled; SetTweens configures
    /// alpha, scale and position tweens by their runtime type.
    /// </summary>
    public UITweener[] tweens = null;

    #endregion


    #region Function

    /// <summary>
    /// Set by UpdateAchievementData and read by OnClickAchievementPopupJump, so the jump button
    /// expects a successful UpdateAchievementData first.
    /// </summary>
    private ShinobiAchievementsData achievementsData = null;

    private Transform startTransform = null;
    private Transform endTransform = null;

    /// <summary>
    /// ネットワークマネージャー.
    /// </summary>
    private NetworkManager nm {
        get {
            return NetworkManager.instance;
        }
    }

    /// <summary>
    /// チュートリアルマネージャー.
    /// </summary>
    private TutorialManager tm {
        get {
            return TutorialManager.instance;
        }
    }
    
    private void Update()
    {
        // Nothing advances until um reports the home popup action as ended, so the state can stay
        // in any phase across frames.
        if (!um.isEndHomePopupAction) return;

        switch (ed.beginnerPopupState)
        {
            // 出現前.
            case ExternalData.AchievementPopupState.before:
                // チュートリアル絡みの処理をしていたら処理をスキップ.
                if (tm != null)
                {
                    // While the tutorial has the achievement page or its reward confirmation open,
                    // the state stays at before and the check repeats next frame.
                    if (tm.IsOpenAchievementPage() || tm.IsOpenAchievementRewardConfirm())
                    {
                        break;
                    }
                }
                windowBody.SetActive(true);
                // Uses the static positions; the end x of -83 is not above zero, so the position
                // tween runs from (295, 95, 0) to (-83, 150, 0).
                SetTweens(startPosition, endPosition);
                // 出現中へ遷移.
                ed.beginnerPopupState = ExternalData.AchievementPopupState.opening;
                break;

            // 出現中.
            case ExternalData.AchievementPopupState.opening:
                // NGUI tweeners disable themselves on finishing, so no enabled tween means the
                // forward animation is done.
                if (!isTweensEnabled())
                {
                    // 出現完了.
                    ed.beginnerPopupState = ExternalData.AchievementPopupState.opened;
                }
                break;

            // 出現後(表示中).
            case ExternalData.AchievementPopupState.opened:
                // The window was hidden from outside while shown: zero durations end any tween at
                // once, and the state is reset instead of animating out.
                if (!windowBody.activeSelf)
                {
                    // ポップアップの演出を強制的に終了.
                    for (int i = 0; i < tweens.Length; ++i) tweens[i].duration = 0f;
                    ed.ResetBeginnerPopupState();
                }
                else if (isTweensEnabled())
                {
                    // A tween enabled again here, as Close's PlayReverse does, marks the start of
                    // closing.
                    ed.beginnerPopupState = ExternalData.AchievementPopupState.closing;
                }
                break;

            // 非表示中.
            case ExternalData.AchievementPopupState.closing:
                if (!isTweensEnabled())
                {
                    ed.beginnerPopupState = ExternalData.AchievementPopupState.closed;
                }
                break;

            // 非表示後.
            case ExternalData.AchievementPopupState.closed:
                // The window stays off from here until the state value is reset.
                if (windowBody.activeSelf)
                {
                    windowBody.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// 実績のポップアップを開きます.
    /// </summary>
    public bool Open( Net.AchievementKeyData achievement, Transform startTf = null, Transform endTf = null )
    {
        // 受取済みの実績だったら抜ける.
        if ( ed.IsReceiveAchievement( achievement ) )
        {
            // An already received reward gets no popup and leaves the window and tweens untouched.
            return false;
        }

        // Hidden first with tweens disabled, so stale content is not shown; Update shows it again
        // from the before state.
        windowBody.SetActive( false );
        InitTweens( startTf, endTf );

        // False means the achievement id has no master entry; the window then stays hidden.
        if ( !UpdateAchievementData( achievement ) )
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// 特に紐づけられていない実績を開く.
    /// </summary>
    /// <param name="Title">一行目に表示する文字.</param>
    /// <param name="header">二行目に表示する文字.</param>
    public void Open( string Title, string header, Transform startPosition = null, Transform endPosition = null )
    {
        // Fixed-text variant: no master lookup and no state change, only the one-button layout
        // with progress and reward hidden. Its Transform parameters shadow the static Vector3
        // fields of the same names.
        windowBody.SetActive( false );
        InitTweens( startPosition, endPosition );

        titleLabel.text = Title;
        progressLabel.text = string.Empty;
        headerLabel.text = header;

        ButtonOneParent.SetActive( true );
        ButtonTwoParent.SetActive( false );
        rewardItem.gameObject.SetActive( false );
    }

    /// <summary>
    /// 達成状況に関わらず、実績データを更新する関数.
    /// </summary>
    public bool UpdateAchievementData( Net.AchievementKeyData achievement )
    {
        // マスターのデータから探す.
        achievementsData = ed.achievementsDataList.Find(
            data =>
            {
                // The cast widens achievement_id so it compares with the long master id.
                if ( data.id == ( long )achievement.achievement_id ) {
                    return true;
                }
                return false;
            }
        );
        // Returns before any state or label is touched.
        if ( achievementsData == null ) {
            return false;
        }

        // *****変数内容更新*****

        // ポップアップ表示状態を更新.
        if (ed.beginnerPopupState == ExternalData.AchievementPopupState.closed && achievement.achievement_id != ed.beginnerPopupId)
        {
            // A closed popup is reset only when a different achievement arrives; the same id after
            // closing is not shown again.
            ed.ResetBeginnerPopupState();
        }
        // Recorded on every successful lookup so the next call can compare against it.
        ed.beginnerPopupId = achievement.achievement_id;

        // 実績のカテゴリからデータを引っ張ってきて、一行目のタイトル更新.
        int category = achievementsData.category;
        AchievementsCategoryRankData cate_data = ed.achievementsCategoryDataList.Find(
            data => {
                if ( data.category == category ) {
                    return true;
                }
                return false;
            }
        );

        // Without a rank entry for the category, the title keeps its previous text.
        if ( cate_data != null ) {
            titleLabel.text = ed.GetLanguageData( cate_data.categoryLangID );
        }

        // 現在の達成状況、及びtargetを取得して、二行目を更新.
        ExternalData.AchievementProgress progressData = ed.getAchievementProgress( category );
        int now = 0;
        int fix = 0;
        // No progress data or a max of 0 leaves both numbers at 0; otherwise the target shown is
        // max minus one, so now 4 and max 11 appear as 4 and 10.
        if ( progressData != null && progressData.max != 0 )
        {
            now = progressData.now;
            // maxは、次の値を参照してるので、マイナスする.
            fix = progressData.max - 1;
        }
        progressLabel.text = string.Format( "{0} {1}{2}{3}",
            ed.GetLanguageData( "system_774" ),
            now,
            ed.GetLanguageData( "comnon_name_464" ),
            fix );


        // タイトル表示.
        headerLabel.text = ed.GetLanguageData( achievementsData.languageTitleId );
        // 達成報酬表示.
        // ここ辺りで、ボタンが押下可能かどうかを判定.
        // 達成できていなくて、かつ、移動先が開放されていない場合、遷移ボタンは押下不可.
        bool isComplete = false;
        bool isOpenMove = false;
        // A completed achievement always gets the two-button layout with receive. An incomplete
        // one gets it only when its open entry names a non-empty scene, and then shows jump.
        if ( ed.IsCompleteAchievement( achievement ) )
        {
            isComplete = true;
            isOpenMove = true;
        }
        else
        {
            // Only the first open entry with this id counts; with none, isOpenMove stays false and
            // the one-button layout is used.
            foreach ( var data in nm.startUpData.m_achievement_open.Values )
            {
                if ( data.achievement_id == ( long )achievement.achievement_id ) {
                    isOpenMove = !string.IsNullOrEmpty( data.scene );
                    break;
                }
            }
        }

        ButtonOneParent.SetActive( !isOpenMove );
        ButtonTwoParent.SetActive( isOpenMove );
        // Jump and receive are set only in the two-button layout; otherwise they keep their
        // previous active state.
        if ( isOpenMove )
        {
            jumpButotn.SetActive( !isComplete );
            receiveButton.SetActive( isComplete );
        }
        rewardItem.gameObject.SetActive( true );
        rewardItem.SetRewardItem( achievementsData.rewardData );

        return true;
    }

    public void Close()
    {
        // Durations are restored first because Update may have zeroed them when the window was
        // hidden.
        for ( int i = 0; i < tweens.Length; ++i ) {
            tweens[i].duration = tweenDuration;
            tweens[i].PlayReverse();
        }
    }

    public bool isTweensEnabled()
    {
        for ( int i = 0; i < tweens.Length; ++i ) {
            if ( tweens[i].enabled ) return true;
        }

        return false;
    }

    private void InitTweens( Transform startTf, Transform endTf )
    {
        // Disabling every tween keeps isTweensEnabled false until SetTweens plays them, and the
        // duration reset undoes any zeroing from Update.
        for ( int i = 0; i < tweens.Length; ++i )
        {
            tweens[i].enabled = false;
            tweens[i].duration = tweenDuration;
        }
        startTransform = startTf;
        endTransform = endTf;
    }

    private void SetTweens( Vector3? startPosition, Vector3? endPosition )
    {
        // Alpha goes 0 to 1 and scale goes from 0.01 to full size with z at 0; a null position
        // falls back to the origin.
        for ( int i = 0; i < tweens.Length; ++i )
        {
            TweenAlpha alpha = tweens[i] as TweenAlpha;
            if ( alpha != null ) {
                alpha.from = 0;
                alpha.to = 1;
            }
            TweenScale scale = tweens[i] as TweenScale;
            if ( scale != null ) {
                scale.from = new Vector3( 0.01f, 0.01f, 0f );
                scale.to = new Vector3( 1f, 1f, 0f );
            }
            TweenPosition move = tweens[i] as TweenPosition;
            if ( move != null ) {
                move.from = ( startPosition == null ) ? Vector3.zero : ( Vector3 )startPosition;
                if ( endPosition != null )
                {
                    Vector3 wk_pos = ( Vector3 )endPosition;
                    // A target right of centre is pulled onto x 0, so (40, 150, 0) becomes (0,
                    // 150, 0); zero or negative x is kept.
                    if ( wk_pos.x > 0f ) {
                        move.to = new Vector3( 0f, wk_pos.y, wk_pos.z );
                    }
                    else {
                        move.to = ( Vector3 )endPosition;
                    }
                }
                else {
                    move.to = Vector3.zero;
                }
            }
            // Every tween is played forward, including any that matched none of the three types.
            tweens[i].PlayForward();
        }
    }

    #endregion


    #region Event

    public void OnClickAchievementPopupJump()
    {
        AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume, false );

        // Loads the scene of the first open entry with the current master id; with no match only
        // the sound plays.
        foreach ( var data in nm.startUpData.m_achievement_open.Values )
        {
            if ( data.achievement_id == achievementsData.id )
            {
                um.LoadSceneFromString( data.scene );
                break;
            }
        }
    }

    /// <summary>
    /// /beginner/achievementsページを開く.
    /// </summary>
    public void OnClickAchievementPopupOpenWindow()
    {
        AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume, false );

        um.OpenBeginnerAchievement();
    }

    /// <summary>
    /// ポップアップを閉じる.
    /// </summary>
    public void OnClickAchievementPopupClose()
    {
        AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, ExternalData.instance.getSEVolume, false );

        // Only starts the reverse tweens; Update then moves through closing and closed and hides
        // the window.
        Close();
    }

    #endregion
}
