/*
 * Debug-screen handlers that send requests through nm to add characters and materials, edit a
 * character, book entries, missions, support points and PvP values, set up tutorials, and reset
 * local flags. Most handlers play a select sound, send one request, compare the returned
 * status_code with StatusCode.OK, and show a confirm dialog whose callback moves the debug UI with
 * sm.TransitTo. The two bulk-add coroutines split their payload into batches of 255 and send them
 * one at a time. They share two local flags, success and recieveResponse, with each response
 * callback, and poll once per frame until the previous batch has been answered. Several handlers
 * change local state in ed before the request is sent, so those changes stay in place even when
 * the server call fails.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Net;

public partial class DebugAPIPageManager : ManagerPageBase
{
    #region キャラ追加・Material追加
    /// <summary>
    /// Builds one EventInfoData for each entry returned by ed.GetTokkouStageInChara and sends them
    /// in batches through nm.AddChara. When isMax is false each character gets level 1 and zero
    /// bonuses. When isMax is true it gets the unit's max level, limit count and rarity-based
    /// stats. The result dialog is shown once, after the last batch is answered or as soon as one
    /// batch fails.
    /// </summary>
    private IEnumerator ExecuteAddCharaTokkou(bool isMax = false)
    {
        var AddCharaMaxCntOnce = 255;
        var tokkouStageInChara = ed.GetTokkouStageInChara();

        // One dictionary per 255 entries, plus one. For example, 300 entries give 2 dictionaries
        // holding 255 and 45 entries. 255 entries also give 2 dictionaries, and the second one
        // stays empty.
        var charaListArray = new Dictionary<string, Net.EventInfoData>[tokkouStageInChara.Count / AddCharaMaxCntOnce + 1];
        for (int i = 0, iLength = charaListArray.Length; i < iLength; i++)
        {
            charaListArray[i] = new Dictionary<string, Net.EventInfoData>();
        }

        int charaCnt = 0;
        foreach (var stage in tokkouStageInChara)
        {
            Net.EventInfoData data = new Net.EventInfoData();
            Unit unit = stage.unit;
            // seq is the 1-based position inside the current batch. For example, charaCnt 256 goes
            // to batch 1 with seq 2 and key "1".
            data.seq = (uint)((charaCnt % AddCharaMaxCntOnce) + 1);
            data.num = 1;
            data.type = 1;
            data.chara_id = unit.id;
            data.skill_level = 1;
            if (!isMax)
            {
                data.chara_level = 1;
                data.ability_count = 0;
                data.luck = 1;
                data.plus_s = 0;
                data.plus_a = 0;
                data.plus_d = 0;
            }
            else
            {
				// Every max value is read for the unit's own exLimitMax and rare. exlimit_count is
				// set only in this branch, so the non-max branch leaves it at its default.
				data.chara_level = unit.GetMaxLevel((uint)unit.exLimitMax);
				data.exlimit_count = unit.exLimitMax;
                data.ability_count = unit.abilityCount;
                data.luck = GameConfig.rareLuckValues[unit.rare];
                data.plus_s = GameConfig.rarePlusSValues[unit.rare];
                data.plus_a = GameConfig.rarePlusAValues[unit.rare];
                data.plus_d = GameConfig.rarePlusDValues[unit.rare];

            }
            // The key is the position inside the batch, not the chara_id. This keeps keys unique
            // even when two entries carry the same character.
            charaListArray[charaCnt / AddCharaMaxCntOnce].Add((charaCnt % AddCharaMaxCntOnce).ToString(), data);
            charaCnt++;
        }

        // Both flags are captured by the response lambdas below. recieveResponse starts true so
        // the first batch is sent without waiting.
        bool success = true;
        bool recieveResponse = true;

        foreach (var charaList in charaListArray)
        {
            // Waits frame by frame until the previous batch's callback sets recieveResponse. Only
            // one AddChara request is in flight at a time.
            while (!recieveResponse)
            {
                yield return null;
            }
            // Checked only after the previous response arrived. A failed batch stops all later
            // batches and shows the failure dialog at once.
            if (!success)
            {
                OpenDialogAddCharaResult(true, success);
                yield break;
            }

            // Cleared before sending so the next loop pass or the final wait blocks until this
            // callback runs.
            recieveResponse = false;
            nm.AddChara(charaList, (res) =>
            {
                var status = (StatusCode)res.status_code;
                if (status != StatusCode.OK)
                {
                    success = false;
                    recieveResponse = true;
                    return;
                }
                // Takes a snapshot of the user's characters as the callback runs, to match the
                // sent chara_ids against them.
                var charaArray = new CharaData[ed.userCharas.Values.Count];
                ed.userCharas.Values.CopyTo(charaArray, 0);

                var count = 0;

                var dataArray = new Net.EventInfoData[charaList.Count];
                charaList.Values.CopyTo(dataArray, 0);

                // Walks the owned characters from last to first. Each sent entry is set to null on
                // its first match, so it marks at most one owned character as new. The break
                // leaves only the inner loop. Once count reaches the batch size every dataArray
                // slot is null, so the remaining outer passes find no further matches.
                for (var i = charaArray.Length - 1; i >= 0; i--)
                {
                    for (var j = 0; j < dataArray.Length; j++)
                    {
                        if (dataArray[j] == null)
                        {
                            continue;
                        }
                        if (dataArray[j].chara_id == charaArray[i].chara_id)
                        {
                            dataArray[j] = null;
                            ed.userInfo.AddNewChara(charaArray[i]);
                            count++;
                            if (count >= charaList.Count)
                            {
                                break;
                            }
                        }
                    }
                }
                // Both flags are set only after the new-character marks are done. The coroutine
                // cannot move to the next batch while this loop is still running.
                success = true;
                recieveResponse = true;
            });
        }
        // The last batch's callback may still be pending when the foreach ends. The result dialog
        // must wait for it.
        while (!recieveResponse)
        {
            yield return null;
        }
        OpenDialogAddCharaResult(true, success);
    }

    public void OnClickAddMaterialAll()
    {
		// OK starts the bulk-material coroutine. Cancel returns to the character API page without
		// sending anything.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog("", "素材を一括で追加します\nよろしいですか？\n※デバッグキャラを除く",
			()=>StartCoroutine(this.ExecuteAddMaterialAll()),
            () =>
            {
                sm.TransitTo(TransitMode.Debug_CharaAPI);
            }
        );
    }

    /// <summary>
    /// Registers every eligible game unit as a material through nm.ModCharaMaterial, in batches of
    /// 255. It collects a warning list of units skipped because they have no album ID. Batches are
    /// serialized with the same success/recieveResponse polling used by ExecuteAddCharaTokkou.
    /// </summary>
    private IEnumerator ExecuteAddMaterialAll()
    {
        var AddCharaMaxCntOnce = 255;
        // The array is sized from all game units, but filtered units never enter a batch. Trailing
        // dictionaries can therefore stay empty, and they are skipped below.
        Dictionary<string, Net.CharaMaterialData>[] charaListArray = new Dictionary<string, Net.CharaMaterialData>[ed.gameUnits.Values.Count / AddCharaMaxCntOnce + 1];
        for (int i = 0, iLength = charaListArray.Length; i < iLength; i++)
        {
            charaListArray[i] = new Dictionary<string, Net.CharaMaterialData>();
        }

        var charaCnt = 0;
        var warningCnt = 0;
        var warningText = new StringBuilder();
        foreach (var chara in ed.gameUnits.Values)
        {
            Net.CharaMaterialData data = new Net.CharaMaterialData();
			data.num = 1;
			data.chara_id = chara.id;
            // Skips disabled units, units where CanBattle is true, and debug characters. Only
            // enabled, non-battle, non-debug units are sent.
            if (!chara.enabled || chara.CanBattle || ed.IsDebugChara(chara.id))
			{
				continue;
			}
            // Units with albumId 0 go only into the warning text. The heading is added once, and a
            // line break follows every fourth ID. For example, 5 such IDs give the heading, one
            // line of 4 IDs, then a line with the fifth.
            if (chara.albumId == 0)
            {
                if (warningText.Length == 0)
                {
                    warningText.AppendLine("以下IDは図鑑ID未登録のため除外");
                }
                warningText.Append($"{chara.id},  ");
                warningCnt++;
                if (warningCnt % 4 == 0)
                {
                    warningText.AppendLine();
                }
                continue;
            }
			// Keyed by chara_id, and Dictionary.Add throws on a repeated key. Each eligible
			// chara_id must therefore appear only once among the game units.
			charaListArray[charaCnt / AddCharaMaxCntOnce].Add(data.chara_id.ToString(), data);
			charaCnt++;
        }

		bool success = true;
        bool recieveResponse = true;
        foreach (var charaList in charaListArray)
        {
            while (!recieveResponse)
            {
                yield return null;
            }

            if (!success)
            {
                OpenDialogAddMaterialResult(true, success);
                yield break;
            }
            // Empty batches are skipped without a request, and recieveResponse stays true.
            if (charaList.Count == 0)
            {
                continue;
            }
            recieveResponse = false;
            // Decided before the request, from whether the user already owned each material. Only
            // materials that were missing before this batch get the new mark. The list follows
            // charaList.Values order, and the callback copies the same unchanged dictionary, so
            // index i refers to the same entry in both.
            var isNewIconDisp = new List<bool>();
            foreach (var charaData in charaList.Values)
            {
                isNewIconDisp.Add(!ed.userMaterialCharas.ContainsKey(charaData.chara_id.ToString()));
            }
            nm.ModCharaMaterial(charaList, true, (res) =>
            {
                var status = (StatusCode)res.status_code;
                if (status != StatusCode.OK)
                {
                    success = false;
                    recieveResponse = true;
                    return;
                }
                var charaArray = new CharaMaterialData[charaList.Count];
                charaList.Values.CopyTo(charaArray, 0);
                for (var i = 0; i < charaArray.Length; i++)
                {
                    if (isNewIconDisp[i])
                    {
                        ed.userInfo.AddNewCharaMaterial(charaArray[i]);
                    }
                }
                success = true;
                recieveResponse = true;
            });
        }
        while (!recieveResponse)
        {
            yield return null;
        }
        // The warning text reaches the dialog only here. The early-failure path above drops it,
        // and on failure the dialog ignores it anyway.
        OpenDialogAddMaterialResult(true, success, warningText.ToString());
    }

    /// <summary>
    /// Shows the bulk character add result. Nothing is shown when AddState is false. Both outcomes
    /// return to the character API page after the dialog is closed.
    /// </summary>
    public void OpenDialogAddCharaResult(bool AddState, bool ResultState)
    {
        if (AddState)
        {
            if (ResultState)
            {
                OpenConfirmDialog("", "キャラクターを一括で追加しました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_CharaAPI);
                }, false);
            }
            else
            {
                OpenConfirmDialog("", "キャラクター一括追加に失敗しました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_CharaAPI);
                }, false);
            }
        }
    }

    /// <summary>
    /// Shows the bulk material add result. A non-empty warningText is appended on a new line below
    /// the success message only.
    /// </summary>
    public void OpenDialogAddMaterialResult(bool AddState, bool ResultState, string warningText = "")
    {
        if (AddState)
        {
            if (ResultState)
            {
                OpenConfirmDialog("", string.IsNullOrEmpty(warningText) ? "素材を一括で追加しました" : "素材を一括で追加しました\n" + warningText, () =>
                {
                    sm.TransitTo(TransitMode.Debug_CharaAPI);
                }, false);
            }
            else
            {
                OpenConfirmDialog("", "一括追加に失敗しました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_CharaAPI);
                }, false);
            }
        }
    }

    #endregion

    #region キャラ変更
    /// <summary>
    /// Moves to the single-character edit page, whose inputs fill dataPageModCharaParam.
    /// </summary>
    public void OnClickModChara()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_ModChara);
    }

	/// <summary>
	/// キャラのRESTAPI
	/// </summary>
    public void OnClickModCharaStart()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        uint flag;
        // TryParse sets flag to 0 when it fails, so an empty or non-numeric field writes 0. The
        // edited values are stored on userUnit before the request, whatever the server answers.
        uint.TryParse(dataPageModCharaParam.level, out flag);
        dataPageModCharaParam.userUnit.chara_level = flag;
        uint.TryParse(dataPageModCharaParam.ability, out flag);
        dataPageModCharaParam.userUnit.ability_count = flag;
        uint.TryParse(dataPageModCharaParam.luck, out flag);
        dataPageModCharaParam.userUnit.luck = flag;
        uint.TryParse(dataPageModCharaParam.plus_s, out flag);
        dataPageModCharaParam.userUnit.plus_s = flag;
        uint.TryParse(dataPageModCharaParam.plus_a, out flag);
        dataPageModCharaParam.userUnit.plus_a = flag;
        uint.TryParse(dataPageModCharaParam.plus_d, out flag);
        dataPageModCharaParam.userUnit.plus_d = flag;
        uint.TryParse(dataPageModCharaParam.plus_sp, out flag);
        dataPageModCharaParam.userUnit.plus_sp = flag;

        var parameters = new Dictionary<string, CharaData>();
        // The request holds one entry keyed by the character's chara_no.
        parameters.Add(dataPageModCharaParam.userUnit.chara_no.ToString(), dataPageModCharaParam.userUnit);

        nm.ModChara(parameters, (res) =>
        {
            var status = (StatusCode)res.status_code;
            if (status != StatusCode.OK)
            {
                OpenConfirmDialog("", "キャラクター更新に失敗しました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_ModChara);
                });
                return;
            }
            OpenConfirmDialog("", "キャラクターを更新しました", () =>
            {
                sm.TransitTo(TransitMode.Debug_ModChara);
            });
        });
    }
    #endregion

    #region 図鑑変更
    public void OnClickModCharaBook()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Clears the previous selection so the book page starts with an empty bookList.
        bookList.Clear();
        sm.TransitTo(TransitMode.Debug_ModBook);
    }

	/// <summary>
	/// 図鑑のRESTAPI
	/// </summary>
    public void OnClickModBookOk()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // A null or empty bookList returns after the sound, with no request and no dialog.
        if (bookList == null)
        {
            return;
        }
        if (bookList.Count == 0)
        {
            return;
        }

        nm.ModCharaBook(bookList, (res) =>
        {
            var status = (StatusCode)res.status_code;
            if (status != StatusCode.OK)
            {
                OpenConfirmDialog("", "キャラクター図鑑更新に失敗しました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_CharaAPI);
                });
                return;
            }
            OpenConfirmDialog("", "キャラクター図鑑を更新しました", () =>
            {
                sm.TransitTo(TransitMode.Debug_CharaAPI);
            });
        });
    }
    #endregion

    #region ストーリー変更
    public void OnClickStoryDemo()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_StoryDemoStageSelect);
    }

    /// <summary>
    /// Hides the floating debug button while the story plays. When the story ends, a wipe
    /// transition reloads the debug scene at the story-select page and shows the button again.
    /// </summary>
    public void PlayStoryDemo(uint storyId)
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SingleObject<DebugAPIButton>.instance.gameObject.SetActive(false);
        sm.TransitTo(TransitMode.Debug_StoryDemoPlayer);
        cm.storyPlayer.StartStory(storyId, () =>
        {
            cm.TransitionWipeOut(() =>
            {
                sm.LoadScene(SceneList.SceneDebugAPI, TransitMode.Debug_StoryDemoStorySelect);
                SingleObject<DebugAPIButton>.instance.gameObject.SetActive(true);
            });
        });
    }
    #endregion

    #region ミッション変更
    public void OnClickModMission()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_ModMissionSelect);
    }

    public void OnClickOpenNormalMission()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SetModMission(0, 1);
    }

    public void OnClickOpenHardMission()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SetModMission(1, 1);
    }

    public void OnClickCloseNormalMission()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SetModMission(0, 0);
    }

    public void OnClickCloseHardMission()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SetModMission(1, 0);
    }

	/// <summary>
	/// ミッションの一括開放RESTAPI
	/// </summary>
	/// <param name="difficulty">0:normal 1:hard</param>
	/// <param name="setFlag">1:Open 0:Close</param>
    public void SetModMission(int difficulty, byte setFlag)
    {
        var log = $"ModMission : {((difficulty == 0) ? "Normal " : "Hard ")}{((setFlag != 0) ? "open" : "close ")}";
        foreach (var key in ed.missionInfoList.Keys)
        {
            if (ed.missionInfoList[key].difficulty == difficulty)
            {
                log += $"[{key}] ";
                ed.UpdatePlayerMissionData(key, setFlag);
            }
        }

        nm.ModMission(ed.getPlayerMissionClearData, (res) =>
        {
            var status = (StatusCode)res.status_code;
            if (status != StatusCode.OK)
            {
                OpenConfirmDialog(string.Empty, "ミッションの進捗更新に失敗しました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_ModMissionSelect);
                });
                return;
            }
            OpenConfirmDialog(string.Empty, "ミッションの進捗を更新しました", () =>
            {
                sm.TransitTo(TransitMode.Debug_ModMissionSelect);
            });
        });
    }
    #endregion

    #region 助っ人関連
    public void OnClickAddSupportPassive()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_MissionSupport);
    }

    public void OnClickAddSupportPlus5()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SetAddSupportPassive(5);
    }

    public void OnClickAddSupportPlus10()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SetAddSupportPassive(10);
    }

	/// <summary>
	/// 助っ人ポイント付与RESTAPI
	/// </summary>
	/// <param name="point">点数</param>
    public void SetAddSupportPassive(uint point)
    {
        // The endpoint takes an array, so the single point value is wrapped in a one-element
        // array.
        var parameters = new uint[] { point };
        nm.AddSupportPassive(parameters, (res) =>
        {
            var status = (StatusCode)res.status_code;
            if (status != StatusCode.OK)
            {
                OpenConfirmDialog(string.Empty, "助っ人情報更新に失敗しました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_MissionSupport);
                });
                return;
            }
            OpenConfirmDialog(string.Empty, "助っ人情報を付与しました\n再起動することで付与されたポイントが\n確認できます", () =>
            {
                sm.TransitTo(TransitMode.Debug_MissionSupport);
            });
        });
    }
    #endregion

    #region 個別ミッション開放処理
    public void OnClickModMissionIndividual()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_ModMissionIndividual);
    }

    /// <summary>
    /// Opens the missions of the selected stages and closes the missions of all other listed
    /// stages, then sends the full mission clear data.
    /// </summary>
    public void OnClickMissionIndividualSelectOk()
    {
        // Selected stage IDs must exist in one of the two stage lists below. List.Find returns
        // null for an unknown ID, and reading missionList from that null would throw.
        var IdList = dataPageModMissionIndividual.GetSelectedStageIdList();

        var stageList = new List<StageData>();
        var missionList = new List<uint>();

        stageList.AddRange(dataPageModMissionIndividual.list.stageList);
        stageList.AddRange(dataPageModMissionIndividual.list.hardStageList);

        foreach (var id in IdList)
        {
            missionList.AddRange(stageList.Find(s => s.id == id).missionList);
        }

        // All listed stages are reset to 0 first and the selected missions are set to 1
        // afterwards. Reversing the order would close the selected missions again. Missions of
        // stages outside both lists are not touched.
        foreach (var stage in stageList)
        {
            var missions = stage.missionList;
            foreach (var id in missions)
            {
                ed.UpdatePlayerMissionData(id, 0);
            }
        }

        foreach (var id in missionList)
        {
            ed.UpdatePlayerMissionData(id, 1);
        }

        nm.ModMission(ed.getPlayerMissionClearData, (res) =>
        {
            var status = (StatusCode)res.status_code;
            if (status != StatusCode.OK)
            {
                OpenConfirmDialog(string.Empty, "ミッションの進捗更新に失敗しました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_MissionAPI);
                });
                return;
            }

            // On success the dialog only resets the stage list and stays on this page. On failure
            // it returns to the mission API page.
            OpenConfirmDialog(string.Empty, "ミッションの進捗を更新しました", () =>
            {

                dataPageModMissionIndividual.list.ResetStageList();
            });
        });

    }
    #endregion

    #region ハードモード解放状態リセット
    public void OnClickResetStoryHardOpenConfirmData()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog("", "ストーリーのハードモード\n開放フラグをリセットします\nよろしいですか？",
            //OK処理
            () =>
            {
                // Changes only local state, with no server request. Save persists the NotOpen
                // state, and SetHardMissionProgress is called after it so the progress is derived
                // from the reset state.
                ed.userInfo.hardMissionState = UserInfo.HardMissionState.NotOpen;
                ed.userInfo.Save();
                ed.SetHardMissionProgress();
                OpenConfirmDialog("", "ストーリーのハードモード\n開放フラグをリセットしました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_MissionAPI);
                });
            }
            //キャンセル処理
            , () =>
            {
                sm.TransitTo(TransitMode.Debug_MissionAPI);
            }
        );
    }

    public void OnClickResetSideHardOpenDescriptionData()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog("", "外伝のハードモード\n開放フラグをリセットします\nよろしいですか？",
            //OK処理
            () =>
            {
                // Local-only reset through userInfo. No request is sent.
                ed.userInfo.ResetPlayDescriptionNo();
                OpenConfirmDialog("", "外伝のハードモード\n開放フラグをリセットしました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_MissionAPI);
                });
            }
            //キャンセル処理
            , () =>
            {
                sm.TransitTo(TransitMode.Debug_MissionAPI);
            }
        );
    }
    #endregion

    #region PvP関連
    public void OnClickModPvPEnergy()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Pre-fills the input with the current PvP stamina before the window opens.
        dataPagePvPEnergyInputWindow.pvpEnergyInput.value = ed.getPvPStamina.ToString();
        pagePvPEnergyInputWindow.Open();
        sm.TransitTo(TransitMode.Debug_PvPEnergyInput);
    }

    public void OnClickPvPEnergyInputOk()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The page change after this call runs right away, without waiting for the response. The
        // result dialog appears later, over the PvP API page.
        nm.ModPvPEnergy(pagePvPEnergyInputWindow.InputedPvPEnergy, (res) =>
        {
            var status = (StatusCode)res.status_code;
            if (status != StatusCode.OK)
            {
                OpenConfirmDialog(string.Empty, "無幻城行動力更新に失敗しました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_PvPAPI);
                }, true);
                return;
            }
            OpenConfirmDialog(string.Empty, "無幻城行動力を更新しました", () =>
            {
                sm.TransitTo(TransitMode.Debug_PvPAPI);
            }, true);
        });
        sm.TransitTo(TransitMode.Debug_PvPAPI);
    }

    public void OnClickModPvPPoint()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Opens the point input only when a PvP session is open. Otherwise isPvPOpen has already
        // shown its dialog.
        if (isPvPOpen())
        {
            dataPageModPvPPointInputWindow.pointInput.value = ed.getPlayerPvPPoint.ToString();
            pageModPvPPointInputWindow.Open();
            sm.TransitTo(TransitMode.Debug_ModPvPPointInput);
        }
    }

    public void OnClickPvPPointInputOk()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Sends the entered point value for the currently open PvP ID. Unlike the energy and
        // win/lose handlers, it does not change page until the dialog is closed.
        nm.ModPvPPoint(ed.getOpenPvPId, pageModPvPPointInputWindow.InputedPoint, (res) =>
        {
            var status = (StatusCode)res.status_code;
            if (status != StatusCode.OK)
            {
                OpenConfirmDialog(string.Empty, "無幻城ポイント更新に失敗しました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_PvPAPI);
                }, true);
                return;
            }
            OpenConfirmDialog(string.Empty, "無幻城ポイントを更新しました", () =>
            {
                sm.TransitTo(TransitMode.Debug_PvPAPI);
            }, true);
        });
    }

    public void OnClickModPvPWinLose()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        if (isPvPOpen())
        {
            // Pre-fills both inputs with the current win and lose counts.
            dataPageModPvPWinLoseInputWindow.winInput.value = ed.getPvPWinCount.ToString();
            dataPageModPvPWinLoseInputWindow.loseInput.value = ed.getPvPLoseCount.ToString();
            pageModPvPWinLoseInputWindow.Open();
			sm.TransitTo(TransitMode.Debug_ModPvPWinLoseInput);
        }
    }

    public void OnClickPvPWinLoseInputOk()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        nm.ModPvPWinLose(ed.getOpenPvPId, pageModPvPWinLoseInputWindow.InputedWin, pageModPvPWinLoseInputWindow.InputedLose, (res) =>
        {
            var status = (StatusCode)res.status_code;
            if (status != StatusCode.OK)
            {
                OpenConfirmDialog(string.Empty, "無幻城勝敗数の更新に失敗しました", () =>
                {
                    sm.TransitTo(TransitMode.Debug_PvPAPI);
                }, true);
                return;
            }
            OpenConfirmDialog(string.Empty, "無幻城勝敗数を更新しました", () =>
            {
                sm.TransitTo(TransitMode.Debug_PvPAPI);
            }, true);
        });
        // Like the energy handler, this moves to the PvP API page right after sending, before the
        // response arrives.
        sm.TransitTo(TransitMode.Debug_PvPAPI);
    }

    /// <summary>
    /// An open PvP ID of 0 is treated as no open session. In that case it shows a dialog that
    /// returns to the PvP API page and returns false, so callers skip their input windows.
    /// </summary>
    private bool isPvPOpen()
    {
        if (ed.getOpenPvPId == 0)
        {
			OpenConfirmDialog(string.Empty, "system_550", () =>
			{
			    sm.TransitTo(TransitMode.Debug_PvPAPI);
			});
            return false;
        }
        return true;
    }
    #endregion

    #region アカウントデータリセット
    public void OnClickDelplayer()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog("", "プレイヤーアカウントを削除します\n今までのプレイデータは失われます\nよろしいですか？",
        () =>
        {
            // The account is deleted on the server only after the OK choice. Local data is cleared
            // only on an OK status, and then the boot scene is reloaded.
            nm.DelPlayer((res) =>
            {
                var status = (StatusCode)res.status_code;

                if (status != StatusCode.OK)
                {
                    OpenConfirmDialog("", "アカウント削除に失敗しました", () =>
                    {
                        sm.TransitTo(TransitMode.Debug_SystemAPI);
                    });
                    return;
                }
                ed.userInfo.ResetAccountData();
                ed.userInfo.Reset();
                OpenConfirmDialog("", "アカウントを削除しました\n再起動します", () =>
                {
                    sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                });

            });
        }
        //キャンセル処理
        , () =>
        {
            sm.TransitTo(TransitMode.Debug_SystemAPI);
        }
    );
    }
    #endregion

    #region イベントストーリー ムービー視聴済みフラグ削除
    public void OnClickEventStoryDemoClear()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Only the OK path clears the played event demo data. The close path leaves it unchanged
        // and shows the failure message.
        OpenCommonDialog("", "イベントストーリーデモ閲覧データをリセットします。\nよろしいですか？",
            // clear
                () =>
                {
                    ed.userInfo.ClearPlayedEventDemo();
                    OpenConfirmDialog("", "リセットしました",
                        () =>
                        {
                            sm.TransitTo(TransitMode.Debug_SystemAPI);
                        });
                },
                // close
                () =>
                {
                    OpenConfirmDialog("", "リセットに失敗しました",
                        () =>
                        {
                            sm.TransitTo(TransitMode.Debug_SystemAPI);
                        });
                });
    }
    #endregion

    #region アイテム追加

    /// <summary>
    /// Sets OnClickButton_Type and presentType to 1 and configures the item select page: the
    /// character and gasha ticket options shown, the max option hidden.
    /// </summary>
    public void OnClickAddBox()
    {
        OnClickButton_Type = 1;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        presentType = 1;

        dataPageModItemSelect.character.SetActive(true);
        dataPageModItemSelect.gashaTicket.SetActive(true);
        dataPageModItemSelect.max.SetActive(false);
        sm.TransitTo(TransitMode.Debug_ModItemSelect);
    }


    #endregion

    #region チュートリアル関連

    /// <summary>
    /// 各チュートリアルのウィンドウ
    /// </summary>
    public void OnClickModTutorial()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_TutorialInput);
        pageTutorialInputWindow.Open();
    }

    /// <summary>
    /// チュートリアル初期化
    /// </summary>
    public void OnClickTutoriaStart()
    {
		// Deletes the player on the server. The outcome goes to ChangeTutorialSuccess or
		// ChangeTutorialFailed.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        //プレイヤー削除
        nm.DelPlayer((res) =>
        {
            var status = (StatusCode)res.status_code;
            if (status != StatusCode.OK)
            {
                ChangeTutorialFailed();
                return;
            }
            ChangeTutorialSuccess();
        });
    }

    /// <summary>
    /// ガシャチュートリアル設定
    /// </summary>
    public void OnClickTutoriaGasha()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The two requests are chained. ModItem is sent only after Tutorial succeeds, and success
        // is reported only when both return OK.
        nm.Tutorial(6, (resTutorial) =>
        {
            var statusTutorial = (StatusCode)resTutorial.status_code;
            if (statusTutorial != StatusCode.OK)
            {
                ChangeTutorialFailed();
                return;
            }
            nm.ModItem(2, 5, (resJewel) =>
            {
                var statusJewel = (StatusCode)resJewel.status_code;
                if (statusJewel != StatusCode.OK)
                {
                    ChangeTutorialFailed();
                    return;
                }
                ChangeTutorialSuccess();
            });
        });
    }

    /// <summary>
    /// 贈り物チュートリアル設定
    /// </summary>
    public void OnClickTutoriaPresent()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // A single Tutorial request. Its status alone decides between the success and failure
        // handlers.
        nm.Tutorial(3, (resTutorial) =>
        {
            var statusTutorial = (StatusCode)resTutorial.status_code;
            if (statusTutorial != StatusCode.OK)
            {
                ChangeTutorialFailed();
                return;
            }
            ChangeTutorialSuccess();
        });
    }
    #endregion
}
