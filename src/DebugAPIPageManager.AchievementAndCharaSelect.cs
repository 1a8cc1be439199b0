/*
 * Debug-page code with three jobs: it forces the beginner trials to clear, it opens a series of
 * dialogs for checking, and it steps through the add-character list under several filters. Trial
 * clearing goes through DebugBeginnerAchievementClear_n, which stacks trial tasks 1..n on one
 * CallbackTaskManager and gives the caller's callback only to the last one. Each per-trial method
 * either calls back at once when ed.IsAchievementProg is true for its achievement id, or queues
 * server tasks that end in GetSuccessResponse's player, achievement-list and reward chain. The
 * dialog handlers share the openMethod field and the transitions on sm. Character stepping shares
 * the ExclusionUnitButton_State, TokkouUnitButton_State and DebugUnitButton_State toggles with
 * CheckFilter and NameFilterHitCount. The arrow handlers check the masks, refresh the hit count,
 * then move one slot at a time, handing off to NameFilterMethod or the directional FilterCheck
 * scans.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Net;

public partial class DebugAPIPageManager : ManagerPageBase
{
    /// <summary>
    /// Trial n uses achievement id 1000+n−1, so trial 5 is 1004 and trial 10 is 1009. When
    /// ed.IsAchievementProg(1004) is true nothing is sent. Otherwise one MissionClear task is
    /// queued, and its callback is the GetSuccessResponse chain, so _callback only runs after the
    /// player, achievement-list and reward calls. A null _callback is accepted on both paths.
    /// </summary>
    public void DebugBeginnerAchievementClear_5(Action _callback)
    {
        if (ed.IsAchievementProg(1004))
        {
            // On this path the callback runs before the method returns. On the other path it runs
            // from inside the network chain.
            if (_callback != null) _callback();
        }
        else
        {
            // トライアル5 調合
            var tsm = new DebugTaskManager.CallbackTaskManager<uint>(this);
            // Tasks are stacked first and started by TaskExec, the same order _9 uses for five
            // stacked tasks. The uint array is the argument list handed to the MissionClear task.
            tsm.TaskStack(
                    DebugTaskManager.TaskFuncNames.MissionClear,
                    GetSuccessResponse(1004, "DebugBeginnerAchievementClear_5 OK", _callback),
                    new uint[] { 100201, 10013 }
                    );
            tsm.TaskExec ();
        }
    }

    /// <summary>
    /// Menu entry that clears trials 1 through 6 in order through DebugBeginnerAchievementClear_n.
    /// Its closure is attached only to the last stacked trial.
    /// </summary>
    public void DebugBeginnerAchievementClear_6()
    {
        DebugBeginnerAchievementClear_n(6, () =>
        {
            // The list flag is set before the dialog opens. The transition to
            // Debug_BeginnerAchievementUpdate waits for the dialog's close action.
            InfiniteScrollDebugBeginnerArchivementList.UpdateListFlag_Active();
            OpenConfirmDialog(string.Empty, "トライアルを達成しました", () => sm.TransitTo(TransitMode.Debug_BeginnerAchievementUpdate));
        });
    }
    /// <summary>
    /// Same pattern as trial 5, with achievement id 1005 and MissionClear arguments 170101 and
    /// 10013.
    /// </summary>
    public void DebugBeginnerAchievementClear_6(Action _callback)
    {
        if (ed.IsAchievementProg(1005))
        {
            if (_callback != null) _callback();
        }
        else
        {
            // トライアル6 チーム5：属性メダルで編成
            var tsm = new DebugTaskManager.CallbackTaskManager<uint>(this);
            tsm.TaskStack(
                    DebugTaskManager.TaskFuncNames.MissionClear,
                    GetSuccessResponse(1005, "DebugBeginnerAchievementClear_6 OK", _callback),
                    new uint[] { 170101, 10013 }
                    );
            tsm.TaskExec();
        }
    }

    public void DebugBeginnerAchievementClear_7()
    {
        DebugBeginnerAchievementClear_n(7, () =>
        {
            InfiniteScrollDebugBeginnerArchivementList.UpdateListFlag_Active();
            OpenConfirmDialog(string.Empty, "トライアルを達成しました", () => sm.TransitTo(TransitMode.Debug_BeginnerAchievementUpdate));
        });
    }
    /// <summary>
    /// Trial 7 queues a MixChara task with a single argument instead of a MissionClear task. It
    /// uses achievement id 1006.
    /// </summary>
    public void DebugBeginnerAchievementClear_7(Action _callback)
    {
        if (ed.IsAchievementProg(1006))
        {
            if (_callback != null) _callback();
        }
        else
        {
            // トライアル7 マキ調合
            var tsm = new DebugTaskManager.CallbackTaskManager<uint>(this);
            tsm.TaskStack(
                    DebugTaskManager.TaskFuncNames.MixChara,
                    GetSuccessResponse(1006, "DebugBeginnerAchievementClear_7 OK", _callback),
                    new uint[] { 13454 }
                    );
            tsm.TaskExec();
        }
    }

    public void DebugBeginnerAchievementClear_8()
    {
        DebugBeginnerAchievementClear_n(8, () =>
        {
            InfiniteScrollDebugBeginnerArchivementList.UpdateListFlag_Active();
            OpenConfirmDialog(string.Empty, "トライアルを達成しました", () => sm.TransitTo(TransitMode.Debug_BeginnerAchievementUpdate));
        });
    }
    /// <summary>
    /// Trial 8 uses achievement id 1007 and MissionClear arguments 170102 and 10013.
    /// </summary>
    public void DebugBeginnerAchievementClear_8(Action _callback)
    {
        if (ed.IsAchievementProg(1007))
        {
            if (_callback != null) _callback();
        }
        else
        {
            // トライアル8 チャプター4クリア
            var tsm = new DebugTaskManager.CallbackTaskManager<uint>(this);
            tsm.TaskStack(
                    DebugTaskManager.TaskFuncNames.MissionClear,
                    GetSuccessResponse(1007, "DebugBeginnerAchievementClear_8 OK", _callback),
                    new uint[] { 170102, 10013 }
                    );
            tsm.TaskExec();
        }
    }

    public void DebugBeginnerAchievementClear_9()
    {
        DebugBeginnerAchievementClear_n(9, () =>
        {
            InfiniteScrollDebugBeginnerArchivementList.UpdateListFlag_Active();
            OpenConfirmDialog(string.Empty, "トライアルを達成しました", () => sm.TransitTo(TransitMode.Debug_BeginnerAchievementUpdate));
        });
    }
    /// <summary>
    /// Queues five MissionClear tasks whose first arguments run from 100201 to 100205. Only the
    /// last one carries the GetSuccessResponse chain for 1008, so the reward fetch and the callback
    /// are tied to the fifth task.
    /// </summary>
    public void DebugBeginnerAchievementClear_9(Action _callback)
    {
        if (ed.IsAchievementProg(1008))
        {
            if (_callback != null) _callback();
        }
        else
        {
            // トライアル9 フリーステージ5クリア
            var tsm = new DebugTaskManager.CallbackTaskManager<uint>(this);
            // A null callback means this stacked task reports nothing back to this method.
            tsm.TaskStack(
                    DebugTaskManager.TaskFuncNames.MissionClear, null,
                    new uint[] { 100201, 10013 }
                    );
            tsm.TaskStack(
                    DebugTaskManager.TaskFuncNames.MissionClear, null,
                    new uint[] { 100202, 10013 }
                    );
            tsm.TaskStack(
                    DebugTaskManager.TaskFuncNames.MissionClear, null,
                    new uint[] { 100203, 10013 }
                    );
            tsm.TaskStack(
                    DebugTaskManager.TaskFuncNames.MissionClear, null,
                    new uint[] { 100204, 10013 }
                    );
            tsm.TaskStack(
                    DebugTaskManager.TaskFuncNames.MissionClear, 
                    GetSuccessResponse(1008, "DebugBeginnerAchievementClear_9 OK", _callback),
                    new uint[] { 100205, 10013 }
                    );
            tsm.TaskExec();
        }
    }

    public void DebugBeginnerAchievementClear_10()
    {
        DebugBeginnerAchievementClear_n(10, () =>
        {
            InfiniteScrollDebugBeginnerArchivementList.UpdateListFlag_Active();
            OpenConfirmDialog(string.Empty, "トライアルを達成しました", () => sm.TransitTo(TransitMode.Debug_BeginnerAchievementUpdate));
        });
    }
    /// <summary>
    /// Trial 10 stacks no task. When achievement 1009 is not in progress, it builds the
    /// GetSuccessResponse chain and invokes it straight away, so only the player, achievement-list
    /// and reward calls run.
    /// </summary>
    public void DebugBeginnerAchievementClear_10(Action _callback)
    {
        if (ed.IsAchievementProg(1009))
        {
            if (_callback != null) _callback();
        }
        else
        {
            // トライアル10 最終チャプタクリア
            Action success;
            success = GetSuccessResponse(1009, "DebugBeginnerAchievementClear_10 OK", _callback);
            // GetSuccessResponse only builds the closure. This call is what starts the network
            // chain.
            success();
        }
    }

    /// <summary>
    /// トライアルクリア登録
    /// </summary>
    /// <param name="trialNumber">Trial number.</param>
    public void DebugBeginnerAchievementClear_n(int trialNumber, Action _callback)
    {
        // A trial number below 1 returns without stacking anything and without invoking the
        // callback, so a caller waiting on it gets no reply.
        if (trialNumber < 1)
        {
            return;
        }

        // Executor
        var tm = new DebugTaskManager.CallbackTaskManager(this);

        // call stays null until the last step, so each earlier trial is stacked without a callback
        // and only trial n reports back. For n = 3 the stack is trial 1 (null), trial 2 (null),
        // trial 3 (_callback). The switch has cases for trials 1 to 10.
        Action call = null;
        for (int i = 1; i <= trialNumber; i++)
        {
            if (i == trialNumber) call = _callback;//最後のクリアにコールバック登録 

            switch (i)
            {
                case 1:
                    tm.TaskStack(DebugTaskManager.TaskFuncNames.BeginnerAchievementClear_1, call);
                    break;
                case 2:
                    tm.TaskStack(DebugTaskManager.TaskFuncNames.BeginnerAchievementClear_2, call);
                    break;
                case 3:
                    tm.TaskStack(DebugTaskManager.TaskFuncNames.BeginnerAchievementClear_3, call);
                    break;
                case 4:
                    tm.TaskStack(DebugTaskManager.TaskFuncNames.BeginnerAchievementClear_4, call);
                    break;
                case 5:
                    tm.TaskStack(DebugTaskManager.TaskFuncNames.BeginnerAchievementClear_5, call);
                    break;
                case 6:
                    tm.TaskStack(DebugTaskManager.TaskFuncNames.BeginnerAchievementClear_6, call);
                    break;
                case 7:
                    tm.TaskStack(DebugTaskManager.TaskFuncNames.BeginnerAchievementClear_7, call);
                    break;
                case 8:
                    tm.TaskStack(DebugTaskManager.TaskFuncNames.BeginnerAchievementClear_8, call);
                    break;
                case 9:
                    tm.TaskStack(DebugTaskManager.TaskFuncNames.BeginnerAchievementClear_9, call);
                    break;
                case 10:
                    tm.TaskStack(DebugTaskManager.TaskFuncNames.BeginnerAchievementClear_10, call);
                    break;
            }            
        }

        // Execute
        tm.TaskExec();

    }



    /// <summary>
    /// Returns a deferred action and runs nothing itself. Each time the action is invoked it
    /// fetches the player, then the achievement list, then claims the reward for achievementId
    /// through ed.GetClearAchievementReward, and only after that step does it call _callback. A
    /// step goes on only when IsConflictResponseOk accepts its status code; on any other status the
    /// chain stops and _callback is never invoked.
    /// </summary>
    public Action GetSuccessResponse(uint achievementId, string log,Action _callback)
    {
        return () =>
        {
            nm.Player(res_player =>
            {
                // The achievement list is requested only inside this success branch, so the two
                // requests run one after the other and never overlap.
                if (NetworkManager.IsConflictResponseOk((StatusCode)(res_player.status_code)))
                {
                    nm.AchievementList(res =>
                    {
                        if (NetworkManager.IsConflictResponseOk((StatusCode)(res.status_code)))
                        {
                            // achievementId is captured by the closure, so the id claimed is the
                            // one given to GetSuccessResponse, whenever the action later runs.
                            ed.GetClearAchievementReward (achievementId , () => {
                                if (_callback != null) _callback();
                            });
                        }
                    });
                }
            });
        };
    }


    public void OnClickDialogMenu_LotteryTicketRewardDialog()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // openMethod holds the lottery-win display call built from GetLotteryWinMessage(true). It
        // is assigned before TransitTo, the same order every empty-space dialog handler here uses.
        openMethod = () =>
        {
            SingleObject<TutorialManager>.instance.DebugOpenLotteryWinDisplay(
                SingleObject<ExternalData>.instance.GetLotteryWinMessage(true));
        };
        sm.TransitTo(TransitMode.Debug_DialogWindowEmptySpace);
    }

    /// <summary>
    /// This entry sets no openMethod and moves to a separate frame-dialog selection state.
    /// </summary>
    public void OnClickDialogMenu_FrameDialog()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_FrameDialogSelect);
    }

    public void OnClickDialogMenu_LevelResetDialog()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The reset window's close action returns to Debug_DialogWindow. The 0U and 3U arguments
        // are passed through unchanged.
        openMethod = () => cm.OpenLeagueResetWindow(0U, 3U, () => sm.TransitTo(TransitMode.Debug_DialogWindow));
        sm.TransitTo(TransitMode.Debug_DialogWindowEmptySpace);
    }

    public void OnClickDialogMenu_SeasonOpenDialog()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The confirm dialog passes its own close action to this callback. It is invoked before
        // TransitTo, so the dialog is dismissed before moving to Debug_DialogWindow.
        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ReturnHomeForChangeSeason, (closeDialog) =>
        {
            closeDialog();
            sm.TransitTo(TransitMode.Debug_DialogWindow);
        });
    }

    public void OnClickDialogMenu_SeasonUpdateDialog()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Same shape as the season-open dialog; only the ConfirmDialogType differs.
        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.UpdateSeason, (closeDialog) =>
        {
            closeDialog();
            sm.TransitTo(TransitMode.Debug_DialogWindow);
        });
    }

    public void OnClickDialogMenu_SeasonInitDialog()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.UpdateSeason_AppStart, (closeDialog) =>
        {
            closeDialog();
            sm.TransitTo(TransitMode.Debug_DialogWindow);
        });
    }

    public void OnClickDialogMenu_AdviceDialog()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Window 48 is opened at once, and the same call is also stored in openMethod for the
        // empty-space state.
        sm.tm.tpm.OpenDescriptionWindow(48);
        openMethod = () => sm.tm.tpm.OpenDescriptionWindow(48);
        sm.TransitTo(TransitMode.Debug_DialogWindowEmptySpace);
    }

    public void OnClickDialogMenu_FinalSeasonOKDialog()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The description-window entries from here on differ only in the id passed to
        // OpenDescriptionWindow. None of them opens the window directly.
        openMethod = () => sm.tm.tpm.OpenDescriptionWindow(105);
        sm.TransitTo(TransitMode.Debug_DialogWindowEmptySpace);
    }

    public void OnClickDialogMenu_FinalSeasonNGDialog()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        openMethod = () => sm.tm.tpm.OpenDescriptionWindow(106);
        sm.TransitTo(TransitMode.Debug_DialogWindowEmptySpace);
    }

    // アカデミーに参加できない
    public void OnClickDialogMenu_IntentionDialog_Academy()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        openMethod = () => sm.tm.tpm.OpenDescriptionWindow(107);
        sm.TransitTo(TransitMode.Debug_DialogWindowEmptySpace);
    }

    // 展示会に参加できない
    public void OnClickDialogMenu_IntentionDialog_Exhibition()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        openMethod = () => sm.tm.tpm.OpenDescriptionWindow(102);
        sm.TransitTo(TransitMode.Debug_DialogWindowEmptySpace);
    }

    // 予選会に参加できない
    public void OnClickDialogMenu_IntentionDialog_Prelim()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        openMethod = () => sm.tm.tpm.OpenDescriptionWindow(101);
        sm.TransitTo(TransitMode.Debug_DialogWindowEmptySpace);
    }

    // アカ編決勝に参加できる
    public void OnClickDialogMenu_IntentionDialog_FinalOK()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        openMethod = () => sm.tm.tpm.OpenDescriptionWindow(103);
        sm.TransitTo(TransitMode.Debug_DialogWindowEmptySpace);
    }

    // アカ編決勝に参加できない
    public void OnClickDialogMenu_IntentionDialog_FinalNG()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        openMethod = () => sm.tm.tpm.OpenDescriptionWindow(104);
        sm.TransitTo(TransitMode.Debug_DialogWindowEmptySpace);
    }

    // バナーURL確認メニューに遷移
    public void OnClickCheckBannerURL()
    {
        // The banner URL and connect-skill entries are plain transitions preceded by the select
        // sound.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_CheckBannerURL);
    }

    // 接続スキル確認メニューに遷移
    public void OnClickConnectSkill()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_CheckConnectSkill);
    }

    /// <summary>
    /// スキルウィンドウの表示/非表示
    /// </summary>
    public void OnClickDisplaySkillWindow()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // If either window is visible, both count as shown. One click hides both and the next
        // shows both, which brings the add and modify windows into the same state even if they
        // started out of step.
        if (dataPageAddCharaParam.skillWindow.activeInHierarchy || dataPageModCharaParam.SkillWindow.activeInHierarchy)
        {
            dataPageAddCharaParam.skillWindow.SetActive(false);
            dataPageModCharaParam.SkillWindow.SetActive(false);
        }
        else
        {
            dataPageAddCharaParam.skillWindow.SetActive(true);
            dataPageModCharaParam.SkillWindow.SetActive(true);
        }
    }

    /// <summary>
    /// ExclusionUnitButton_State is the value IsBattleUnit() must equal in CheckFilter and
    /// NameFilterHitCount: true keeps battle units and false keeps the rest. Each click flips it
    /// and sets the label text, the button colour and dataPageAddCharaParam.countMax (9999 when
    /// turning it off, 99 when turning it on).
    /// </summary>
    public void OnClickExclusionUnitButton()
    {
        if (ExclusionUnitButton_State)
        {
            // 素材のみ表示
            ExclusionUnitButtonLabel.SetLabelText("素材のみ表示");
            ExclusionUnitButtonLabel.SetButtonType(CommonButtonSetting.ButtonType.green);
            ExclusionUnitButton_State = false;
            dataPageAddCharaParam.countMax = 9999;
        }
        else
        {
            // 素材以外表示
            ExclusionUnitButtonLabel.SetLabelText("素材以外表示");
            ExclusionUnitButtonLabel.SetButtonType(CommonButtonSetting.ButtonType.yellow);
            ExclusionUnitButton_State = true;
            dataPageAddCharaParam.countMax = 99;
        }
    }

    public void OnClickTokkouMask()
    {
        
        SetTokkouMask();
    }

    /// <summary>
    /// The label text stays 特攻キャラのみ in both states, so only the colour shows the state: yellow when
    /// on, blueGray when off.
    /// </summary>
    private void SetTokkouMask()
    {
        if (!TokkouUnitButton_State)
        {
            // 特攻キャラのみ
            TokkouUnitButtonLabel.SetLabelText("特攻キャラのみ");
            TokkouUnitButtonLabel.SetButtonType(CommonButtonSetting.ButtonType.yellow);
            TokkouUnitButton_State = true;
        }
        else
        {
            TokkouUnitButtonLabel.SetLabelText("特攻キャラのみ");
            TokkouUnitButtonLabel.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
            TokkouUnitButton_State = false;
        }
    }

    public void OnClickDebugUnitMask()
    {
        SetDebugUnitMask();
    }

    /// <summary>
    /// When DebugUnitButton_State is false, NameFilterHitCount skips units that ed.IsDebugChara
    /// reports. The label reads 含む in yellow while on and 除く in blueGray while off.
    /// </summary>
    private void SetDebugUnitMask()
    {
        if (!DebugUnitButton_State)
        {
            DebugUnitButtonLabel.SetLabelText("デバッグキャラ含む");
            DebugUnitButtonLabel.SetButtonType(CommonButtonSetting.ButtonType.yellow);
            DebugUnitButton_State = true;
        }
        else
        {
            DebugUnitButtonLabel.SetLabelText("デバッグキャラ除く");
            DebugUnitButtonLabel.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
            DebugUnitButton_State = false;
        }
    }


    /// <summary>
    /// Counts the units that pass the toggles and mask tests and whose localised name contains
    /// inputName. It only reads and leaves the selection unchanged. string.Contains with an empty
    /// string is always true, so an empty name field counts every unit that passes the other
    /// filters. The mask parameter is the rarity mask, which is tested in negated form.
    /// </summary>
    public int NameFilterHitCount(string inputName, List<Unit> unitList, int attrMask,int mask,bool unitState)
    {
        int nameFilterHit = 0;
        // The tokkou set is refreshed once here, before the loop, and only when that filter is on.
        if (TokkouUnitButton_State) ed.tokkouStageInChara = ed.GetTokkouStageInChara();

        for (int i = 0; i < unitList.Count; i++)
        {
            // 特攻キャラのみフィルター
            if (TokkouUnitButton_State && !CheckTokkouChara(unitList[i].id)) continue;

            // デバッグキャラ含まないフィルター
            if (!DebugUnitButton_State && ed.IsDebugChara(unitList[i].id)) continue;

            // attrMask excludes: a unit passes only when its attribute bit is clear, so attrMask 6
            // (bits 1 and 2) rejects attributes 1 and 2. Rarity is tested against -mask, so a mask
            // of −6 also rejects rarities 1 and 2. Mathf.Min caps the shift at 32, and C# uses
            // only the low five bits of an int shift count, so 32 tests bit 0.
            if (unitList[i].IsBattleUnit() == unitState && (1 << Mathf.Min(unitList[i].attr, 32) & attrMask) == 0 && (1 << Mathf.Min(unitList[i].rare, 32) & -mask) == 0)
            {
                string name = ed.GetLanguageData(unitList[i].langId);
                if (name.Contains(inputName))
                    nameFilterHit++;
            }
        }

        return nameFilterHit;
    }

    /// <summary>
    /// Forward search that starts at now itself, looking for a unit that passes CheckFilter and
    /// whose name contains the name field. On a hit it writes the unit and its index back through
    /// the refs. units must be non-empty, because units[now] is read before the loop.
    /// </summary>
    public void RightClickFilterCheck(List<Unit> units, DataPageAddCharaParam _dataPageAddCharaParam, int rareMask,
        int attrMask, ref int now, ref Unit unit) {
        
            int checkCount = 0;
            Unit notSearchFilterFirstUnit = new Unit();
            int reservedNow = now;
            Unit reservedUnit = units[now];

            for (int i = now; i < units.Count; i++)
            {
                if (CheckFilter(TokkouUnitButton_State, units[i], attrMask, rareMask))
                {
                    if (notSearchFilterFirstUnit.id == 0U) notSearchFilterFirstUnit = units[i].Clone();
                    var name = ed.GetLanguageData(units[i].langId);
                    if (name.Contains(_dataPageAddCharaParam.inputCharaName.value))
                    {
                        unit = units[i];
                        now = i;
                        break;
                    }
                }
                    
                checkCount++;
                // Every examined index counts, including those that fail CheckFilter. With 10
                // units the search gives up at the ninth check, restores now and unit to their
                // values on entry, and shows the error label.
                if (checkCount >= units.Count - 1)
                {
                    unit = reservedUnit;
                    now = reservedNow;
                    _dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
                    break;
                }

                // Setting i to −1 makes the loop's i++ continue at index 0, so the scan wraps from
                // index Count−2 back to the start.
                if (i >= (units.Count - 2))
                {
                    i = -1;
                }
            }
        }

    /// <summary>
    /// Backward counterpart of RightClickFilterCheck. When the budget runs out it restores now and
    /// unit and shows the error label. When now is 0 the loop condition fails at once, so nothing
    /// changes and no error is shown.
    /// </summary>
    public void LeftClickFilterCheck(List<Unit> units, DataPageAddCharaParam _dataPageAddCharaParam, int rareMask,
        int attrMask, ref int now, ref Unit unit)
    {
        
        // 名前入力無し＆そのフィルター無し＆フィルター0件時の
        // フィルター探索最大値
        int checkCount = units.Count - 2 + 1;
        // checkCount starts at Count − 1 and the search stops once it falls to 1. With 10 units
        // that allows eight examined indexes.
        Unit notSearchFilterFirstUnit = new Unit();
        int reservedNow = now;
        Unit reservedUnit = units[now];

        for (int i = now; i > 0; i--)
        {
            if (CheckFilter(TokkouUnitButton_State, units[i], attrMask, rareMask))
            {
                if (notSearchFilterFirstUnit.id == 0U) notSearchFilterFirstUnit = units[i].Clone();
                var name = ed.GetLanguageData(units[i].langId);
                if (name.Contains(_dataPageAddCharaParam.inputCharaName.value))
                {
                    unit = units[i];
                    now = i;
                    break;
                }
            }
                    

            checkCount--;
            if (checkCount <= 1)
            {
                unit = reservedUnit;
                now = reservedNow;
                _dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
                break;
            }

            // Setting i to Count − 1 makes the loop's i-- resume at Count − 2 once index 2 or
            // below has been checked.
            if (i <= 2)
            {
                i = units.Count - 1;
            }
        }
    }

    /** 
     *  NameFilter使用時の処理
     * 
     *  inputName   : 現在の名前入力欄の値
     *  unitName    : 現在のキャラのキャラ名
     *  units       : 編集キャラの選択に使用されるユニット一覧
     *  now         : 現在のユニット位置
     *  isLeftButton: 左キャラ送りボタンかどうか(true:左ボタン,false:右ボタン)
     *  unit        : ユニット情報(ここでは返り値として使用)
     * 
     *  返り値      : break処理するかどうか
     *  
     */
    private bool NameFilterMethod(bool isLeftButton, string inputName, string unitName, List<Unit> units, ref int now, ref Unit unit)
    {
        // The return value tells the caller's do-while to stop. It is true on a name match, on the
        // literal 名前入力, or on an empty field. With a non-empty field and no match, it runs the
        // directional scan, which may move now and unit, and returns false so the caller keeps
        // stepping.
        bool isInputName = inputName.Length >= 1;
        bool nameContains = false;

        if (isInputName)
        {
            // 名前キャラ一致
            nameContains = unitName.Contains(inputName);

            if (nameContains)
            {
                // breakして値設定
                return true;
            }

            // This literal is handled like an empty field: it stops at the current unit instead of
            // being searched for.
            if (inputName == "名前入力")
            {
                return true;
            }

            // The scan reads its masks from pageAddChara and the name from dataPageAddCharaParam,
            // not from this method's parameters.
            if (isLeftButton)
            {
                LeftClickFilterCheck(units, dataPageAddCharaParam, pageAddChara.rareMask, pageAddChara.attrMask, ref now, ref unit);
            }
            else
            {
                RightClickFilterCheck(units, dataPageAddCharaParam, pageAddChara.rareMask, pageAddChara.attrMask, ref now, ref unit);
            }
        }
        else
        {
            // isInputName is false only for length 0, so this check always passes and an empty
            // field always stops the caller at the current unit.
            if (inputName == "")
            {
                // パスを通す
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// One predicate shared by both arrow handlers and both scans. The unit's IsBattleUnit() must
    /// equal ExclusionUnitButton_State, its attribute and rarity bits must be clear under the same
    /// mask rules as NameFilterHitCount, and CheckDebugChara must accept its id. When
    /// isUseTokkouUnitFilter is true, CheckTokkouChara must accept it too. It does no name test.
    /// </summary>
    private bool CheckFilter(bool isUseTokkouUnitFilter, Unit unit, int attrMask, int rareMask)
    {
        bool check = false;

        if (isUseTokkouUnitFilter)
        {
            check = unit.IsBattleUnit() == ExclusionUnitButton_State
                            && (1 << Mathf.Min(unit.attr, 32) & attrMask) == 0
                            && (1 << Mathf.Min(unit.rare, 32) & -rareMask) == 0
                            && CheckDebugChara(unit.id)
                            && CheckTokkouChara(unit.id);
        }
        else
        {
            check = unit.IsBattleUnit() == ExclusionUnitButton_State
                            && (1 << Mathf.Min(unit.attr, 32) & attrMask) == 0
                            && (1 << Mathf.Min(unit.rare, 32) & -rareMask) == 0
                            && CheckDebugChara(unit.id);
        }
        

        return check;
    }

    /// <summary>
    /// 「←」ボタンを押したときの処理
    /// </summary>
    public void OnClickCharaSelectLeft()
    {
        // The error label is cleared first, so after this click it shows only if this click's
        // checks or scans set it again.
        dataPageAddCharaParam.nameFilterErrorLabel.enabled = false;
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // In normal mode the handler steps through dataPageAddCharaParam.units with the filters
        // applied. In Debug_AddExLimitChara mode it cycles exLimitUnits with no filtering.
        if (ed.transitParam.to != (uint)TransitMode.Debug_AddExLimitChara)
        {
            int now = dataPageAddCharaParam.now;
            int rareMask = pageAddChara.rareMask;
            int attrMask = pageAddChara.attrMask;
            const int rareMaskError = -127;
            const int attrMaskError = 62;
            List<Unit> units = dataPageAddCharaParam.units;
            int count = units.Count;
            Unit unit = new Unit();
            string text = dataPageAddCharaParam.inputCharaId.value;
            string text2 = dataPageAddCharaParam.inputCharaName.value;
            int num = 0;
            // Masks at or beyond these thresholds are rejected before any search. The error label
            // is shown, the hit count reads 0, and the method returns without calling resetChara.
            if (pageAddChara.attrMask >= attrMaskError || pageAddChara.rareMask <= rareMaskError)
            {
                dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
                dataPageAddCharaParam.nameFilterHitCountLabel.text = string.Format("ヒット数：{0}", 0);
                return;
            }

            // The tokkou filter takes part in CheckFilter only when ExclusionUnitButton_State is
            // true, so tokkou-only with that toggle off is reported as zero hits and no move is
            // made.
            if (TokkouUnitButton_State && !ExclusionUnitButton_State)
            {
                dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
                dataPageAddCharaParam.nameFilterHitCountLabel.text = string.Format("ヒット数：{0}", 0);
                return;
            }
            
            // 名前フィルターヒット数取得
            num = NameFilterHitCount(text2, units, attrMask, rareMask, ExclusionUnitButton_State);
            dataPageAddCharaParam.nameFilterHitCountLabel.text = string.Format("ヒット数：{0}", num);

            // Finds the index of the id typed in the id field. There is no break, so the last
            // match wins; with no match, now keeps the stored dataPageAddCharaParam.now. int.Parse
            // throws when the field text is not an integer.
            for (int i = 0; i < units.Count; i++)
            {
                if (units[i].id == int.Parse(text))
                {
                    now = i;
                }
            }
            // num2 caps the steps: the loop leaves before moving once num2 reaches count − 1. With
            // 10 units that allows at most eight moves.
            int num2 = 0;
            do
            {
                num2++;
                if (num2 >= count - 1)
                {
                    break;
                }

                // 「←」ボタンを押したとき
                now = ((0 < now) ? (now - 1) : (count - 1));
                unit = units[now];
                string unitName = ed.GetLanguageData(unit.langId);
                string inputName = dataPageAddCharaParam.inputCharaName.value;
                if (ExclusionUnitButton_State)
                {
                    // A passing unit goes to NameFilterMethod, which may stop here or scan
                    // further. A failing unit triggers the full backward scan, which either moves
                    // now and unit to a passing, name-matching unit or restores them.
                    if (CheckFilter(TokkouUnitButton_State, unit, attrMask, rareMask))
                    {
                        if (NameFilterMethod(true, inputName, unitName, units, ref now, ref unit))
                            break;
                    }
                    else
                    {
                        LeftClickFilterCheck(units, dataPageAddCharaParam, pageAddChara.rareMask, pageAddChara.attrMask, ref now, ref unit);
                    }
                    
                } else
                {
                    // Here ExclusionUnitButton_State is false, and the early return guarantees
                    // TokkouUnitButton_State is false too, so passing false matches what the other
                    // branch would pass.
                    if (CheckFilter(false, unit, attrMask, rareMask))
                    {
                        if (NameFilterMethod(true, inputName, unitName, units, ref now, ref unit))
                            break;
                    }
                    else
                    {
                        LeftClickFilterCheck(units, dataPageAddCharaParam, pageAddChara.rareMask, pageAddChara.attrMask, ref now, ref unit);
                    }
                }
                
            }
            while ((1 << Mathf.Min(unit.rare, 32) & rareMask) == 0);
            // The final index and id are written back, so the next click starts from this unit.
            // The caution label is shown only when the unit's albumId is 0.
            dataPageAddCharaParam.now = now;
            dataPageAddCharaParam.inputCharaId.value = unit.id.ToString();
            if (unit.albumId == 0U)
            {
                dataPageAddCharaParam.cautionLabel.enabled = true;
            }
            else
            {
                dataPageAddCharaParam.cautionLabel.enabled = false;
            }
        }
        else
        {
            // Ex-limit mode steps back through exLimitUnits, wrapping from 0 to the last entry. No
            // mask, name or toggle filter applies, and the hit count is left as it was.
            dataPageAddCharaParam.exLimitNow--;
            if (dataPageAddCharaParam.exLimitNow < 0)
            {
                dataPageAddCharaParam.exLimitNow = dataPageAddCharaParam.exLimitUnits.Count - 1;
            }
            dataPageAddCharaParam.inputCharaId.value = dataPageAddCharaParam.exLimitUnits[dataPageAddCharaParam.exLimitNow].id.ToString();
        }
        // resetChara runs after both modes, but not after the early returns above.
        dataPageAddCharaParam.resetChara();
    }

    /// <summary>
    /// 「→」ボタンを押したときの処理
    /// </summary>
    public void OnClickCharaSelectRight()
    {
        // Mirror of OnClickCharaSelectLeft that steps forward. The differences are the wrap
        // direction, RightClickFilterCheck as the fallback scan, and false passed to
        // NameFilterMethod.
        dataPageAddCharaParam.nameFilterErrorLabel.enabled = false;
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // キャラ送りタイプごとに処理に移る
        if (ed.transitParam.to != (uint)TransitMode.Debug_AddExLimitChara)
        {
            int now = dataPageAddCharaParam.now;
            int rareMask = pageAddChara.rareMask;
            int attrMask = pageAddChara.attrMask;
            const int rareMaskError = -127;
            const int attrMaskError = 62;
            List<Unit> units = dataPageAddCharaParam.units;
            int count = units.Count;
            Unit unit = new Unit();
            string text = dataPageAddCharaParam.inputCharaId.value;
            string text2 = dataPageAddCharaParam.inputCharaName.value;
            int num = 0;
            if (pageAddChara.attrMask >= attrMaskError || pageAddChara.rareMask <= rareMaskError)
            {
                dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
                dataPageAddCharaParam.nameFilterHitCountLabel.text = string.Format("ヒット数：{0}", 0);
                return;
            }

            if (TokkouUnitButton_State && !ExclusionUnitButton_State)
            {
                dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
                dataPageAddCharaParam.nameFilterHitCountLabel.text = string.Format("ヒット数：{0}", 0);
                return;
            }

            // 名前フィルターヒット数取得
            num = NameFilterHitCount( text2, units, attrMask, rareMask ,ExclusionUnitButton_State);
            dataPageAddCharaParam.nameFilterHitCountLabel.text = string.Format("ヒット数：{0}", num);

            for (int i = 0; i < units.Count; i++)
            {
                if (units[i].id == int.Parse(text))
                {
                    now = i;
                }
            }
            int num2 = 0;
            do
            {
                num2++;
                if (num2 >= count - 1)
                {
                    break;
                }

                // Step right with wraparound. With count 5 and now 4, the next index is 0.
                now = ((count - 1 > now) ? (now + 1) : 0);
                unit = units[now];
                string unitName = ed.GetLanguageData(unit.langId);
                string inputName = dataPageAddCharaParam.inputCharaName.value;

                if (ExclusionUnitButton_State)
                {
                    if (CheckFilter(TokkouUnitButton_State, unit, attrMask, rareMask))
                    {
                        if (NameFilterMethod(false, inputName, unitName, units, ref now, ref unit))
                            break;
                    }
                    else
                    {
                        RightClickFilterCheck(units, dataPageAddCharaParam, pageAddChara.rareMask, pageAddChara.attrMask, ref now, ref unit);
                    }

                }
                else
                {
                    if (CheckFilter(false, unit, attrMask, rareMask))
                    {
                        if (NameFilterMethod(false, inputName, unitName, units, ref now, ref unit))
                            break;
                    }
                    else
                    {
                        RightClickFilterCheck(units, dataPageAddCharaParam, pageAddChara.rareMask, pageAddChara.attrMask, ref now, ref unit);
                    }
                }
            }
            while ((1 << Mathf.Min(unit.rare, 32) & rareMask) == 0);
            dataPageAddCharaParam.now = now;
            dataPageAddCharaParam.inputCharaId.value = unit.id.ToString();
            if (unit.albumId == 0U)
            {
                dataPageAddCharaParam.cautionLabel.enabled = true;
            }
            else
            {
                dataPageAddCharaParam.cautionLabel.enabled = false;
            }
        }
        else
        {
            // Ex-limit mode steps forward, wrapping past the last entry back to 0.
            dataPageAddCharaParam.exLimitNow++;
            if (dataPageAddCharaParam.exLimitNow > dataPageAddCharaParam.exLimitUnits.Count - 1)
            {
                dataPageAddCharaParam.exLimitNow = 0;
            }
            dataPageAddCharaParam.inputCharaId.value = dataPageAddCharaParam.exLimitUnits[dataPageAddCharaParam.exLimitNow].id.ToString();
        }
        // As with the left button, the mask and tokkou early returns skip this call.
        dataPageAddCharaParam.resetChara();
    }
}
