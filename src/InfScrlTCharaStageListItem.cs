/*
 * Wraps one row of an endless-scrolling list of tokkou stages: it instantiates a
 * TCharaStageListItem prefab to draw the row, hides itself once it scrolls out of view, and turns
 * a tap into a transition. OnClickItem picks a handler from the page's transit mode. In news mode
 * the row opens a detail view; otherwise OnClickStage switches on the stage category. It checks
 * whether the stage is released or open, then checks expiry with CheckTokkouLimit, and finally
 * loads the mission scene or opens the league, tower or arena menu. Each transition path ends in
 * CloseDialog, either from the scene-load callbacks or directly.
 */
using System;
using UnityEngine;

public class InfScrlTCharaStageListItem : InfiniteScrollItemBase
{
    /// <summary>
    /// Instantiated once in Awake as a child of this transform; the instance does all the drawing.
    /// </summary>
    public GameObject listItemPrefab;
    protected TCharaStageListItem listItem;
    [NonSerialized]
    public InfScrlTCharaStageList scrollList;
    [NonSerialized]
    public TCharaStageListItemData itemData;
    public UIButtonScale uiButtonScale;
    /// <summary>
    /// The tap collider, switched on and off only through SetItemsCollider.
    /// </summary>
    public BoxCollider collider;

    [Serializable]
    public class TCharaStageListItemData
    {
        public int listNo;
        public ExternalData.TokkouStageInChara tokkouStage;

        public TCharaStageListItemData()
        {
        }

        public TCharaStageListItemData(int listNo, ExternalData.TokkouStageInChara tokkouStage)
        {
            this.listNo = listNo;
            this.tokkouStage = tokkouStage;
        }
    }

    /// <summary>
    /// Resets the inherited listNo to -1 before any data is bound. It then makes the button-scale
    /// tween act on the instantiated row's background sprite, so the press effect shows on the
    /// visible item and not on this wrapper.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        listNo = -1;
        listItem = listItemPrefab.Instantiate<TCharaStageListItem>(transform);
        uiButtonScale.tweenTarget = listItem.bgImg.transform;
    }

    /// <summary>
    /// Deactivates the row once its offset, parent local position plus own local position, leaves
    /// the band from -viewCount to 2 cell heights. For example, with cellHeight 100 and viewCount 5
    /// the row stays active only while y is between -500 and 200.
    /// </summary>
    public override void Update()
    {
        if (mParentTrans == null)
        {
            return;
        }

        // The scroller is fetched lazily from the parent on the first frame that has a parent, and
        // is then cached.
        if (scroller == null)
        {
            scroller = mParentTrans.GetComponent<EndlessScroller>();
        }

        Vector3 localPos = mParentTrans.localPosition + mTrans.localPosition;
        if (localPos.y > (scroller.cellHeight * 2) ||
            localPos.y < (scroller.cellHeight * -scroller.viewCount))
        {
            gameObject.SetActive(false);
        }
    }

    public void SetItem()
    {
        if (itemData != null)
        {
            listItem.SetItem(itemData);
        }
    }

    /// <summary>
    /// The select sound plays before dispatch, so it also plays in transit modes that neither case
    /// handles.
    /// </summary>
    public void OnClickItem()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        TCharaStageListItemData item = itemData;
        switch (cm.pageManager.transitMode)
        {
            case TransitMode.Common_TokkouCharaStage:
                OnClickStage(item);
                break;
            case TransitMode.Common_NewsTokkouCharaStage:
                OnClickNewsStage(item);
                break;
        }
    }

    /// <summary>
    /// For the four story categories, stage id 0 marks an entry covering every stage of that
    /// category, so it goes to stage select; any other id goes to mission select for that stage.
    /// Event, Trial, League, SRoad and Arena are first checked with CheckStageOpen. Whenever
    /// CheckTokkouLimit returns false, the method returns at once, and the transition instead runs
    /// from the expiry dialog's yes callback.
    /// </summary>
    private void OnClickStage(TCharaStageListItemData data)
    {
        int stageId = data.tokkouStage.tokkouStageData.id;
        switch (data.tokkouStage.stageCategory)
        {
            case GameConfig.StageCategory.Story:
                if (stageId == 0)
                {
                    // 通常クエスト全てを選択した場合
                    if (!CheckTokkouLimit(data, () =>
                        {
                            TransitToStageSelect(TransitMode.Mission_Story_Stage_Normal);
                        }))
                    {
                        return;
                    }
                    // Reached only when the tokkou period has not ended; this is why each
                    // transition appears both inside the callback and here.
                    TransitToStageSelect(TransitMode.Mission_Story_Stage_Normal);
                    break;
                }
                else if (!ed.IsReleaseStoryNormal(stageId))
                {
                    // 選択クエストが解放されていなければ
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NotReleaseThisMission, (dialog) =>
                    {
                        // 選択クエストが解放されていない場合にダイアログが表示される問題修正
                        cm.pageManager.pageConfirmDialogWindow.notDisableSystemColliderOnEnd = true;
                        // The collider flag is set before dialog.Invoke(), so it is already in
                        // effect when the dialog ends; the tokkou chara stage view is then
                        // reopened with null.
                        dialog.Invoke();
                        cm.OpenTokkouCharaStage(null);
                    });
                }
                else
                {
                    // 選択クエストが解放されていれば
                    if (!CheckTokkouLimit(data, () =>
                        {
                            TransitToMissionSelect(TransitMode.Mission_Story_Mission_Normal, stageId);
                        }))
                    {
                        return;
                    }
                    TransitToMissionSelect(TransitMode.Mission_Story_Mission_Normal, stageId);
                }

                break;

            // Unlike normal story, the all-stages hard entry first requires hard mode itself to be
            // released (IsReleaseStoryHard with no id). If it is not, the not-released dialog
            // shows before any expiry check.
            case GameConfig.StageCategory.StoryHard:
                if (stageId == 0)
                {
                    // 通常クエスト解放済みか調べる
                    if (!ed.IsReleaseStoryHard())
                    {
                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NotReleaseThisMission, (dialog) =>
                            {
                                // 選択クエストが解放されていない場合にダイアログが表示される問題修正
                                cm.pageManager.pageConfirmDialogWindow.notDisableSystemColliderOnEnd = true;
                                dialog.Invoke();
                                cm.OpenTokkouCharaStage(null);
                            });
                        // Leaves the switch without the expiry check or a transition; the dialog
                        // callback reopens the view.
                        break;
                    }

                    if (!CheckTokkouLimit(data, () =>
                        {
                            TransitToStageSelect(TransitMode.Mission_Story_Stage_Hard);
                        }))
                    {
                        return;
                    }
                    TransitToStageSelect(TransitMode.Mission_Story_Stage_Hard);
                    break;
                }
                else if (!ed.IsReleaseStoryHard(stageId))
                {
                    // 選択クエストが解放されていなければ
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NotReleaseThisMission, (dialog) =>
                        {
                            // 選択クエストが解放されていない場合にダイアログが表示される問題修正
                            cm.pageManager.pageConfirmDialogWindow.notDisableSystemColliderOnEnd = true;
                            dialog.Invoke();
                            cm.OpenTokkouCharaStage(null);
                        });
                }
                else
                {
                    // 選択クエストが解放されていれば
                    if (!CheckTokkouLimit(data, () =>
                        {
                            TransitToMissionSelect(TransitMode.Mission_Story_Mission_Hard, stageId);
                        }))
                    {
                        return;
                    }
                    TransitToMissionSelect(TransitMode.Mission_Story_Mission_Hard, stageId);
                }

                break;

            // Same flow as Story, using the side-story release check and side-story transit modes.
            case GameConfig.StageCategory.SideStory:
                if (stageId == 0)
                {
                    // 通常クエスト全てを選択した場合
                    if (!CheckTokkouLimit(data, () =>
                        {
                            TransitToStageSelect(TransitMode.Mission_Story_Stage_SideStoryNormal);
                        }))
                    {
                        return;
                    }
                    TransitToStageSelect(TransitMode.Mission_Story_Stage_SideStoryNormal);
                    break;
                }
                else if (!ed.IsReleaseSideStoryNormal(stageId))
                {
                    // 選択クエストが解放されていなければ
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NotReleaseThisMission, (dialog) =>
                        {
                            // 選択クエストが解放されていない場合にダイアログが表示される問題修正
                            cm.pageManager.pageConfirmDialogWindow.notDisableSystemColliderOnEnd = true;
                            dialog.Invoke();
                            cm.OpenTokkouCharaStage(null);
                        });
                }
                else
                {
                    // 選択クエストが解放されていれば
                    if (!CheckTokkouLimit(data, () =>
                        {
                            TransitToMissionSelect(TransitMode.Mission_Story_Mission_SideStoryNormal, stageId);
                        }))
                    {
                        return;
                    }
                    TransitToMissionSelect(TransitMode.Mission_Story_Mission_SideStoryNormal, stageId);
                }

                break;

            // Same flow as StoryHard, using the side-story hard release checks and transit modes.
            case GameConfig.StageCategory.SideStoryHard:
                if (stageId == 0)
                {
                    // 通常クエスト解放済みか調べる
                    if (!ed.IsReleaseSideStoryHard())
                    {
                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NotReleaseThisMission, (dialog) =>
                            {
                                // 選択クエストが解放されていない場合にダイアログが表示される問題修正
                                cm.pageManager.pageConfirmDialogWindow.notDisableSystemColliderOnEnd = true;
                                dialog.Invoke();
                                cm.OpenTokkouCharaStage(null);
                            });
                        break;
                    }

                    if (!CheckTokkouLimit(data, () =>
                        {
                            TransitToStageSelect(TransitMode.Mission_Story_Stage_SideStoryHard);
                        }))
                    {
                        return;
                    }
                    TransitToStageSelect(TransitMode.Mission_Story_Stage_SideStoryHard);
                    break;
                }
                else if (!ed.IsReleaseSideStoryHard(stageId))
                {
                    // 選択クエストが解放されていなければ
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NotReleaseThisMission, (dialog) =>
                        {
                            // 選択クエストが解放されていない場合にダイアログが表示される問題修正
                            cm.pageManager.pageConfirmDialogWindow.notDisableSystemColliderOnEnd = true;
                            dialog.Invoke();
                            cm.OpenTokkouCharaStage(null);
                        });
                }
                else
                {
                    // 選択クエストが解放されていれば
                    if (!CheckTokkouLimit(data, () =>
                        {
                            TransitToMissionSelect(TransitMode.Mission_Story_Mission_SideStoryHard, stageId);
                        }))
                    {
                        return;
                    }
                    TransitToMissionSelect(TransitMode.Mission_Story_Mission_SideStoryHard, stageId);
                }

                break;

            case GameConfig.StageCategory.Event:
                stageId = data.tokkouStage.tokkouStageData.id;
                // The order is open check, expiry check, then remaining-count check. A closed
                // stage shows the NotOpenMission dialog inside CheckStageOpen.
                if (!CheckStageOpen(GameConfig.StageCategory.Event, stageId))
                {
                    break;
                }

                if (!CheckTokkouLimit(data, () =>
                    {
                        TransitToMissionSelect(TransitMode.Mission_Event_Mission, stageId);
                    }))
                {
                    return;
                }

                // 期間限定クエストなら残り回数がなければ遷移不可
                if (data.tokkouStage.GetTokkouStageCategory() == TCharaStageListItem.TokkouStageCategory.LimitedTimes &&
                    !ed.isRemainLimitedMissionCount(1, stageId))
                {
                    // A limited-times entry with no remaining count shows ExceedLimit and reopens
                    // the view instead of transiting. When the period has expired, the yes
                    // callback above transits without reaching this count check.
                    cm.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.ExceedLimit,
                        (dialog) =>
                        {
                            dialog.Invoke();
                            cm.OpenTokkouCharaStage(null);
                        },
                        false);
                    break;
                }

                TransitToMissionSelect(TransitMode.Mission_Event_Mission, stageId);
                break;

            // Mirrors Event with the trial transit mode, but passes 4 rather than 1 as the first
            // argument of the remaining-count check.
            case GameConfig.StageCategory.Trial:
                if (!CheckStageOpen(GameConfig.StageCategory.Trial, stageId))
                {
                    break;
                }

                if (!CheckTokkouLimit(data, () =>
                    {
                        TransitToMissionSelect(TransitMode.Mission_Event_Mission_Trial, stageId);
                    }))
                {
                    return;
                }

                // 期間限定クエストならトライアルクエストの残り回数がなければ遷移不可
                if (data.tokkouStage.GetTokkouStageCategory() == TCharaStageListItem.TokkouStageCategory.LimitedTimes &&
                    !ed.isRemainLimitedMissionCount(4, stageId))
                {
                    cm.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.ExceedLimit,
                        (dialog) =>
                        {
                            dialog.Invoke();
                            cm.OpenTokkouCharaStage(null);
                        },
                        false);
                    break;
                }

                TransitToMissionSelect(TransitMode.Mission_Event_Mission_Trial, stageId);
                break;

            // League, SRoad and Arena load no scene here: the menu call runs and then CloseDialog
            // runs straight after it.
            case GameConfig.StageCategory.League:
                if (!CheckStageOpen(GameConfig.StageCategory.League, stageId))
                {
                    break;
                }

                if (!CheckTokkouLimit(data, () =>
                    {
                        um.OnClickLeague();
                        CloseDialog();
                    }))
                {
                    return;
                }

                um.OnClickLeague();
                CloseDialog();
                break;

            case GameConfig.StageCategory.SRoad:
                if (!CheckStageOpen(GameConfig.StageCategory.SRoad, stageId))
                {
                    break;
                }

                if (!CheckTokkouLimit(data, () =>
                    {
                        um.OnClickTower();
                        CloseDialog();
                    }))
                {
                    return;
                }

                um.OnClickTower();
                CloseDialog();
                break;

            case GameConfig.StageCategory.Arena:
                if (!CheckStageOpen(GameConfig.StageCategory.Arena, stageId))
                {
                    break;
                }

                if (!CheckTokkouLimit(data, () =>
                    {
                        um.OnClickArena();
                        CloseDialog();
                    }))
                {
                    return;
                }

                um.OnClickArena();
                CloseDialog();
                break;

            // Any other category ignores the tap apart from the sound already played.
            default:
                break;
        }
    }

    /// <summary>
    /// Pairs the character shown in the page's tokkou chara stage window with this row's param, end
    /// date, stage data and category, then opens the news detail view. No open or expiry check runs
    /// on this path.
    /// </summary>
    private void OnClickNewsStage(TCharaStageListItemData data)
    {
        ExternalData.TokkouInfoWithDate item = new ExternalData.TokkouInfoWithDate(
            SingleObject<CommonManager>.instance.pageManager.pageTokkouCharaStageWindow.TokkouChara.unit,
            data.tokkouStage.param,
            data.tokkouStage.endDate,
            data.tokkouStage.tokkouStageData,
            data.tokkouStage.stageCategory);

        cm.OpenNewsTokkouCharaDetail(item);
    }

    /// <summary>
    /// Returns to Common_In, clears the back-key callback and disables the common system collider.
    /// </summary>
    private void CloseDialog()
    {
        cm.pageManager.TransitPage(TransitMode.Common_In);
        sm.ClearBackKeyCallback();
        cm.pageManager.dataPageCommon.SystemColliderEnable(false);
    }

    /// <summary>
    /// Targets "SceneMission" with the transit mode in to and the stage id in data, both cast to
    /// uint. CloseDialog runs on success and on error alike, so a failed load still closes the
    /// view.
    /// </summary>
    private void TransitToMissionSelect(TransitMode _transitMode, int stageId)
    {
        TransitParam transitParam = new TransitParam();
        transitParam.scene = "SceneMission";
        transitParam.to = (uint)_transitMode;
        transitParam.data = (uint)stageId;

        um.LoadSceneFromTransitParam(
            transitParam,
            isSetLod: true,
            sucessCallback: () =>
                {
                    CloseDialog();
                },
            errorCallback: () =>
                {
                    CloseDialog();
                });
    }

    /// <summary>
    /// Same as TransitToMissionSelect except that data is never set, so the target is the stage
    /// list for the mode rather than one stage.
    /// </summary>
    private void TransitToStageSelect(TransitMode _transitMode)
    {
        TransitParam transitParam = new TransitParam();
        transitParam.scene = "SceneMission";
        transitParam.to = (uint)_transitMode;

        um.LoadSceneFromTransitParam(
            transitParam,
            isSetLod: true,
            sucessCallback: () =>
            {
                CloseDialog();
            },
            errorCallback: () =>
            {
                CloseDialog();
            });
    }

    /// <summary>
    /// 遷移可能かどうかチェック
    /// </summary>
    /// <param name="data">特攻ステージ</param>
    /// <param name="callback">期限切れでも遷移する場合の処理</param>
    /// <returns>遷移可能かどうか</returns>
    private bool CheckTokkouLimit(TCharaStageListItemData data, Action callback = null)
    {
        // Expired means strictly after endDate; at exactly endDate the method returns true. On
        // expiry it returns false at once while the dialog stays open. "Yes" closes the dialog and
        // then runs callback, which every caller here passes. "No" closes it and reopens the
        // tokkou chara list.
        if (TimeUtility.GetNow() > data.tokkouStage.endDate)
        {
            // 期限切れ確認ダイアログ
            cm.OpenCommonExDialog(
                CommonManager.CommonDialogType.ExpiredTokkouAndEnter,
                (yesCallBack) =>
                {
                    yesCallBack();
                    callback();
                },
                (noCallBack) =>
                {
                    noCallBack();
                    um.ReopenTokkouCharaListWithStage();
                }, false
                );

            return false;
        }

        return true;
    }

    /// <summary>
    /// 開放済みか
    /// </summary>
    /// <param name="category">ゲームカテゴリ</param>
    /// <param name="id">Stageのid</param>
    /// <returns>開放済みならばTrue、未開放ならFalse</returns>
    private bool CheckStageOpen(GameConfig.StageCategory category, int id)
    {
        // Story, StoryHard, SideStory, SideStoryHard, Event and Trial ask ed.IsOpenStage with the
        // id. League, SRoad and Arena instead need their currently open data to exist and carry
        // the same id; for example, open league data with rtpvp2_id 12 accepts only id 12.
        // Categories not listed return true.
        switch (category)
        {
            case GameConfig.StageCategory.Story:
            case GameConfig.StageCategory.Event:
            case GameConfig.StageCategory.StoryHard:
            case GameConfig.StageCategory.Trial:
            case GameConfig.StageCategory.SideStory:
            case GameConfig.StageCategory.SideStoryHard:
                if (!ed.IsOpenStage((uint)id))
                {
                    OpenConfirmDialog("system_1024");
                    return false;
                }

                break;
            case GameConfig.StageCategory.League:
                Net.RtPvP2OpenData data = ed.getLeagueOpenData;
                if (data == null || data.rtpvp2_id != id)
                {
                    OpenConfirmDialog("common_name_633"); // リーグ
                    return false;
                }

                break;
            case GameConfig.StageCategory.SRoad:
                Net.StageOpenData stageData = ed.openTowerStageOpenData;
                if (stageData == null || stageData.mission_stage_id != id)
                {
                    OpenConfirmDialog("common_name_561"); // S騎冠強襲戦
                    return false;
                }

                break;
            case GameConfig.StageCategory.Arena:
                Net.PvPData arenaData = ed.getOpenPvPData;
                if (arenaData == null || arenaData.pvp_id != id)
                {
                    OpenConfirmDialog("common_name_55"); // 大戦
                    return false;
                }

                break;
        }

        return true;
    }

    private void OpenConfirmDialog(string placeName)
    {
        // placeName is a language key passed through to the NotOpenMission dialog. After the
        // dialog closes, the tokkou chara list is reopened.
        cm.OpenConfirmDialog(
            CommonManager.ConfirmDialogType.NotOpenMission,
            (dialog) =>
            {
                dialog.Invoke();
                um.ReopenTokkouCharaListWithStage();
            },
            placeName);
    }

    private void ResetUnitMenuScroll()
    {
        // Runs the stored reset only when no tokkou remains. It then clears the stored action, so
        // each assigned reset fires at most once.
        if (!ed.IsExistTokkou() && um.ResetUnitMenuScroll != null)
        {
            um.ResetUnitMenuScroll();
            um.ResetUnitMenuScroll = null;
        }
    }

    public void SetItemsCollider(bool isActive)
    {
        collider.enabled = isActive;
    }
}
