/*
 * Handles the buttons of a debug page that changes player data through server calls on nm or local
 * resets on ed, reports each outcome in a dialog, and then moves the scene manager sm to another
 * debug page or reloads the boot scene. Each click handler plays the select sound, then transits
 * directly, calls a server API whose callback compares status_code with StatusCode.OK, or asks for
 * confirmation through OpenCommonDialog before acting. The four material handlers share one flow:
 * they collect material character ids for the character chosen in dataPageAddCharaParam, tally
 * duplicates into counts, and send them keyed by id string to ModCharaMaterial. On success they
 * register materials the player lacked before the request. CallSaleAPI calls itself from its own
 * success callback until no sellable character is left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;

/// <summary>
/// RESTAPIを呼び出す機能を持つデバッグ用ページ
/// </summary>
public partial class DebugAPIPageManager : ManagerPageBase
{
    public void OnClickTutoriaEnd()
    {
        // Each OnClick handler in this class starts with this select sound at the SE volume held
        // by ExternalData; the two dialog helpers do not play it.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // 完了状態へ変更するAPI をコール
        nm.ModTutorial( 7, ( Net.CommonData res) =>
        {

            // The raw status_code is cast to StatusCode, so any value other than OK, including
            // codes the enum does not name, takes the failure path.
            StatusCode statusCode = (StatusCode)res.status_code;
            if( statusCode == StatusCode.OK )
            {
                // The result only chooses the dialog; the scene changes after the player presses
                // OK in it.
                ChangeTutorialSuccess();
            }
            else
            {
                ChangeTutorialFailed();
            }
        } );
    }

    /// <summary>
    /// Success reloads the boot scene at Boot_Top when OK is pressed, so the client starts over
    /// with the updated tutorial progress instead of staying on this debug page.
    /// </summary>
    private void ChangeTutorialSuccess()
    {
        // 警告ウィンドウで通知する
        OpenConfirmDialog( string.Empty, "チュートリアルの進行を更新しました\nタイトルへ戻ります", 
            () =>
            {
                sm.LoadScene( SceneList.SceneBoot, TransitMode.Boot_Top );

            }, true );
    }

    /// <summary>
    /// Failure returns to the Debug_PvPAPI page without reloading anything.
    /// </summary>
    private void ChangeTutorialFailed()
    {
        // 警告ウィンドウで通知する
        OpenConfirmDialog( string.Empty, "チュートリアルの進行更新に失敗しました",
            () =>
            {
                sm.TransitTo( TransitMode.Debug_PvPAPI );

            }, true );
    }

    /// <summary>
    /// The transit to Debug_ModLoginInput comes before Open on the input window;
    /// OnClickModLoginCountInputOk later reads the values typed into that window.
    /// </summary>
    public void OnClickModLoginCount()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_ModLoginInput);
        pageModLoginInputWindow.Open();
    }

    /// <summary>
    /// Sends the total and consecutive login counts from pageModLoginInputWindow as they were
    /// entered. Both outcomes return to Debug_SystemAPI; only the message differs.
    /// </summary>
    public void OnClickModLoginCountInputOk()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // 入力値にてログイン回数を変更
        nm.ModLoginCount( pageModLoginInputWindow.InputedTotal, pageModLoginInputWindow.InputedContinuity, ( Net.CommonData res) =>
        {
            StatusCode statusCode = ( StatusCode )res.status_code;
            if( statusCode == StatusCode.OK )
            {
                OpenConfirmDialog( string.Empty, "ログイン回数を変更しました", 
                    () =>
                    {
                        sm.TransitTo(TransitMode.Debug_SystemAPI);

                    }, true );
            }
            else
            {
                OpenConfirmDialog( string.Empty, "ログイン回数変更に失敗しました", 
                    () =>
                    {
                        sm.TransitTo(TransitMode.Debug_SystemAPI);

                    }, true );
            }
        } );
    }

    // 覚醒素材追加１
    public void OnClickAddEvolveMaterials()
    {
        // Builds the request from GetRecipe of the selected character's unit, then registers newly
        // held materials when the server accepts it.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // materialList holds one entry per distinct material id, with num counting its
        // occurrences; a recipe {12, 12, 0, 30} ends as entries 12 with num 2 and 30 with num 1.
        List<Net.CharaMaterialData> materialList = new List<Net.CharaMaterialData>();

        // The target character is whatever dataPageAddCharaParam currently holds, looked up as a
        // Normal battle mode unit.
        uint charaId = dataPageAddCharaParam.addCharaData.chara_id;
        Unit unit = ed.GetUnit(charaId, GameConfig.BattleMode.Normal);
        uint[] charaIdList = unit.GetRecipe();
        foreach(uint materialCharaId in charaIdList)
        {
            // For an unsigned id, below 1 means 0, an empty recipe slot; a recipe of only zeros
            // yields an empty request.
            if(materialCharaId < 1)
            {
                continue;
            }

            // A repeated id increments the existing entry's num instead of adding a second entry,
            // which keeps the dictionary keys added below unique.
            Net.CharaMaterialData data = materialList.Find(x => (x.chara_id == materialCharaId));
            if(data == null)
            {
                Net.CharaMaterialData newData = new Net.CharaMaterialData();
                newData.chara_id = materialCharaId;
                newData.num = 1;
                materialList.Add(newData);
            }
            else
            {
                data.num++;
            }
        }

        // request is keyed by the id's decimal string, the same key form checked in
        // u_chara_material. isNewIconDisp is filled in the same order, before the request is sent,
        // so each flag reflects whether the player held none of that material at that moment.
        Dictionary<string, Net.CharaMaterialData> request = new Dictionary<string, Net.CharaMaterialData>();
        List<bool> isNewIconDisp = new List<bool>();
        foreach (Net.CharaMaterialData materialData in materialList)
        {
            request.Add(materialData.chara_id.ToString(), materialData);
            isNewIconDisp.Add(!ed.userInfo.playerData.u_chara_material.ContainsKey(materialData.chara_id.ToString()));
        }

        // When nothing is requested, the message's OK callback is empty and the page stays where
        // it is.
        if(request.Count > 0)
        {
            nm.ModCharaMaterial(request, true, (Net.CommonData res) =>
            {
                // The return page is Debug_PlayerAPI when transitParam.to records that page; any
                // other value sends the user to Debug_CharaAPI.
                TransitMode transitMode = (ed.transitParam.to == (uint)TransitMode.Debug_PlayerAPI) ? TransitMode.Debug_PlayerAPI : TransitMode.Debug_CharaAPI;

                StatusCode statusCode = (StatusCode)res.status_code;
                if (statusCode == StatusCode.OK)
                {
                    // For each material flagged as new, the user's current materials are matched
                    // to the request by chara_id. A matched request slot is set to null, so within
                    // one pass each requested id is registered through AddNewCharaMaterial at most
                    // once. The user list is walked from its end, so if it holds an id twice, the
                    // later entry is registered.
                    foreach (bool isNew in isNewIconDisp)
                    {
                        if (isNew)
                        {
                            // This snapshot of ed.userMaterialCharas is taken inside the callback,
                            // so the entries given to AddNewCharaMaterial come from the player's
                            // data, not from the request objects.
                            Net.CharaMaterialData[] userMaterialList = new Net.CharaMaterialData[ed.userMaterialCharas.Values.Count];
                            ed.userMaterialCharas.Values.CopyTo(userMaterialList, 0);
                            // This array is sized by the user material count. When that count is
                            // larger than the request, the extra slots stay null and the null
                            // check skips them.
                            Net.CharaMaterialData[] requestMaterialList = new Net.CharaMaterialData[ed.userMaterialCharas.Values.Count];
                            request.Values.CopyTo(requestMaterialList, 0);
                            for (int i = userMaterialList.Length - 1; i >= 0; i--)
                            {
                                for (int j = 0; j < requestMaterialList.Length; ++j)
                                {
                                    if (requestMaterialList[j] == null) continue;
                                    if (userMaterialList[i].chara_id == requestMaterialList[j].chara_id)
                                    {
                                        requestMaterialList[j] = null;
                                        ed.userInfo.AddNewCharaMaterial(userMaterialList[i]);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    OpenConfirmDialog(string.Empty, "覚醒素材を追加しました",
                    () =>
                    {
                        sm.TransitTo(transitMode);
                    }, false);
                }
                else
                {
                    OpenConfirmDialog(string.Empty, "覚醒素材追加に失敗しました",
                    () =>
                    {
                        sm.TransitTo(transitMode);
                    }, false);
                }
            });
        }
        else
        {
            OpenConfirmDialog(string.Empty, "覚醒できません",
                () =>
                {
                }, false);
        }
    }


    // ブレイジング覚醒素材追加３
    public void OnClickAddBlazingMaterials()
    {
        // Same flow as OnClickAddEvolveMaterials, except that the ids come from GetRecipe2 and the
        // messages name the blazing materials.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        List<Net.CharaMaterialData> materialList = new List<Net.CharaMaterialData>();

        uint charaId = dataPageAddCharaParam.addCharaData.chara_id;
        Unit unit = ed.GetUnit(charaId, GameConfig.BattleMode.Normal);
        uint[] charaIdList = unit.GetRecipe2();

        foreach (uint materialCharaId in charaIdList)
        {
            // Empty slots, stored as 0, are dropped here as in the other recipe handlers.
            if (materialCharaId < 1)
            {
                continue;
            }

            Net.CharaMaterialData data = materialList.Find(x => (x.chara_id == materialCharaId));
            if (data == null)
            {
                Net.CharaMaterialData newData = new Net.CharaMaterialData();
                newData.chara_id = materialCharaId;
                newData.num = 1;
                materialList.Add(newData);
            }
            else
            {
                data.num++;
            }
        }

        Dictionary<string, Net.CharaMaterialData> request = new Dictionary<string, Net.CharaMaterialData>();
        List<bool> isNewIconDisp = new List<bool>();
        foreach (Net.CharaMaterialData materialData in materialList)
        {
            // The keys are unique because the tally above merged duplicate ids into one entry.
            request.Add(materialData.chara_id.ToString(), materialData);
            isNewIconDisp.Add(!ed.userInfo.playerData.u_chara_material.ContainsKey(materialData.chara_id.ToString()));
        }

        if (request.Count > 0)
        {
            nm.ModCharaMaterial(request, true, (Net.CommonData res) =>
            {
                // As with the other material handlers, transitParam.to decides between returning
                // to the player page and the character page.
                TransitMode transitMode = (ed.transitParam.to == (uint)TransitMode.Debug_PlayerAPI) ? TransitMode.Debug_PlayerAPI : TransitMode.Debug_CharaAPI;

                StatusCode statusCode = (StatusCode)res.status_code;
                if (statusCode == StatusCode.OK)
                {
                    foreach (bool isNew in isNewIconDisp)
                    {
                        if (isNew)
                        {
                            Net.CharaMaterialData[] userMaterialList = new Net.CharaMaterialData[ed.userMaterialCharas.Values.Count];
                            ed.userMaterialCharas.Values.CopyTo(userMaterialList, 0);
                            Net.CharaMaterialData[] requestMaterialList = new Net.CharaMaterialData[ed.userMaterialCharas.Values.Count];
                            request.Values.CopyTo(requestMaterialList, 0);
                            for (int i = userMaterialList.Length - 1; i >= 0; i--)
                            {
                                for (int j = 0; j < requestMaterialList.Length; ++j)
                                {
                                    if (requestMaterialList[j] == null) continue;
                                    if (userMaterialList[i].chara_id == requestMaterialList[j].chara_id)
                                    {
                                        requestMaterialList[j] = null;
                                        ed.userInfo.AddNewCharaMaterial(userMaterialList[i]);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    OpenConfirmDialog(string.Empty, "ブレイジング覚醒素材を追加しました",
                    () =>
                    {
                        sm.TransitTo(transitMode);
                    }, false);
                }
                else
                {
                    OpenConfirmDialog(string.Empty, "ブレイジング覚醒素材追加に失敗しました",
                    () =>
                    {
                        sm.TransitTo(transitMode);
                    }, false);
                }
            });
        }
        else
        {
            // An all-empty GetRecipe2 result ends here without a server call.
            OpenConfirmDialog(string.Empty, "ブレイジング覚醒できません",
                () =>
                {
                }, false);
        }
    }


    // 原点回帰素材追加４
    public void OnClickAddRevertMaterials()
    {
        // Same flow as OnClickAddEvolveMaterials, with the ids taken from GetRecipe3 and the
        // messages naming the revert materials.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        List<Net.CharaMaterialData> materialList = new List<Net.CharaMaterialData>();

        uint charaId = dataPageAddCharaParam.addCharaData.chara_id;
        Unit unit = ed.GetUnit(charaId, GameConfig.BattleMode.Normal);
        uint[] charaIdList = unit.GetRecipe3();

        foreach (uint materialCharaId in charaIdList)
        {
            if (materialCharaId < 1)
            {
                continue;
            }

            Net.CharaMaterialData data = materialList.Find(x => (x.chara_id == materialCharaId));
            if (data == null)
            {
                Net.CharaMaterialData newData = new Net.CharaMaterialData();
                newData.chara_id = materialCharaId;
                newData.num = 1;
                materialList.Add(newData);
            }
            else
            {
                data.num++;
            }
        }

        Dictionary<string, Net.CharaMaterialData> request = new Dictionary<string, Net.CharaMaterialData>();
        List<bool> isNewIconDisp = new List<bool>();
        foreach (Net.CharaMaterialData materialData in materialList)
        {
            request.Add(materialData.chara_id.ToString(), materialData);
            isNewIconDisp.Add(!ed.userInfo.playerData.u_chara_material.ContainsKey(materialData.chara_id.ToString()));
        }

        if (request.Count > 0)
        {
            nm.ModCharaMaterial(request, true, (Net.CommonData res) =>
            {
                // The page to return to is computed inside the callback, from transitParam.to as
                // it stands when the server answers.
                TransitMode transitMode = (ed.transitParam.to == (uint)TransitMode.Debug_PlayerAPI) ? TransitMode.Debug_PlayerAPI : TransitMode.Debug_CharaAPI;

                StatusCode statusCode = (StatusCode)res.status_code;
                if (statusCode == StatusCode.OK)
                {
                    foreach (bool isNew in isNewIconDisp)
                    {
                        if (isNew)
                        {
                            Net.CharaMaterialData[] userMaterialList = new Net.CharaMaterialData[ed.userMaterialCharas.Values.Count];
                            ed.userMaterialCharas.Values.CopyTo(userMaterialList, 0);
                            Net.CharaMaterialData[] requestMaterialList = new Net.CharaMaterialData[ed.userMaterialCharas.Values.Count];
                            request.Values.CopyTo(requestMaterialList, 0);
                            // Matching runs once for every true flag in isNewIconDisp, and the
                            // arrays are rebuilt at the start of each pass.
                            for (int i = userMaterialList.Length - 1; i >= 0; i--)
                            {
                                for (int j = 0; j < requestMaterialList.Length; ++j)
                                {
                                    if (requestMaterialList[j] == null) continue;
                                    if (userMaterialList[i].chara_id == requestMaterialList[j].chara_id)
                                    {
                                        requestMaterialList[j] = null;
                                        ed.userInfo.AddNewCharaMaterial(userMaterialList[i]);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    OpenConfirmDialog(string.Empty, "原点回帰素材を追加しました",
                    () =>
                    {
                        sm.TransitTo(transitMode);
                    }, false);
                }
                else
                {
                    OpenConfirmDialog(string.Empty, "原点回帰素材追加に失敗しました",
                    () =>
                    {
                        sm.TransitTo(transitMode);
                    }, false);
                }
            });
        }
        else
        {
            OpenConfirmDialog(string.Empty, "原点回帰できません",
                () =>
                {
                }, false);
        }
    }


    // 限界素材追加５
    public void OnClickAddExLimitMaterials()
    {
        // Unlike the other material handlers, this one gathers the materials of every limit-break
        // step, not a single recipe.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        List<Net.CharaMaterialData> materialList = new List<Net.CharaMaterialData>();

        uint charaId = dataPageAddCharaParam.addCharaData.chara_id;
        Unit unit = ed.GetUnit(charaId, GameConfig.BattleMode.Normal);

        List<uint> materialCharaIdList = new List<uint>();
        // A CharaData built from the unit serves as a scratch counter. Raising its exlimit_count
        // after each GetExLimitRecipe call asks for the next step's recipe. With exLimitMax 3 and
        // a starting count c, the recipes for c, c+1 and c+2 are joined.
        Net.CharaData charaData = new Net.CharaData( unit );

        // A unit whose exLimitMax is 0 or less adds no ids, which leads to the message saying the
        // character cannot limit break.
        for( int i = 0; i < unit.exLimitMax; i++ )
        {
            materialCharaIdList.AddRange( unit.GetExLimitRecipe( charaData ) );

            charaData.exlimit_count++;
        }

        // The tally merges repeated ids across steps; a material needed once at each of three
        // steps is requested with num 3.
        foreach(uint materialCharaId in materialCharaIdList)
        {
            if(materialCharaId < 1)
            {
                continue;
            }

            Net.CharaMaterialData data = materialList.Find(x => (x.chara_id == materialCharaId));
            if(data == null)
            {
                Net.CharaMaterialData newData = new Net.CharaMaterialData();
                newData.chara_id = materialCharaId;
                newData.num = 1;
                materialList.Add(newData);
            }
            else
            {
                data.num++;
            }
        }

        Dictionary<string, Net.CharaMaterialData> request = new Dictionary<string, Net.CharaMaterialData>();
        List<bool> isNewIconDisp = new List<bool>();
        foreach (Net.CharaMaterialData materialData in materialList)
        {
            request.Add(materialData.chara_id.ToString(), materialData);
            isNewIconDisp.Add(!ed.userInfo.playerData.u_chara_material.ContainsKey(materialData.chara_id.ToString()));
        }

        if (request.Count > 0)
        {
            nm.ModCharaMaterial(request, true, (Net.CommonData res) =>
            {
                TransitMode transitMode = (ed.transitParam.to == (uint)TransitMode.Debug_PlayerAPI) ? TransitMode.Debug_PlayerAPI : TransitMode.Debug_CharaAPI;

                StatusCode statusCode = (StatusCode)res.status_code;
                if (statusCode == StatusCode.OK)
                {
                    foreach (bool isNew in isNewIconDisp)
                    {
                        if (isNew)
                        {
                            Net.CharaMaterialData[] userMaterialList = new Net.CharaMaterialData[ed.userMaterialCharas.Values.Count];
                            ed.userMaterialCharas.Values.CopyTo(userMaterialList, 0);
                            Net.CharaMaterialData[] requestMaterialList = new Net.CharaMaterialData[ed.userMaterialCharas.Values.Count];
                            request.Values.CopyTo(requestMaterialList, 0);
                            for (int i = userMaterialList.Length - 1; i >= 0; i--)
                            {
                                for (int j = 0; j < requestMaterialList.Length; ++j)
                                {
                                    if (requestMaterialList[j] == null) continue;
                                    if (userMaterialList[i].chara_id == requestMaterialList[j].chara_id)
                                    {
                                        requestMaterialList[j] = null;
                                        ed.userInfo.AddNewCharaMaterial(userMaterialList[i]);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // The new-material registration above is the same as in the other three
                    // material handlers.
                    OpenConfirmDialog(string.Empty, "限界突破素材を追加しました",
                    () =>
                    {
                        sm.TransitTo(transitMode);
                    }, false);
                }
                else
                {
                    OpenConfirmDialog(string.Empty, "限界突破素材に失敗しました",
                    () =>
                    {
                        sm.TransitTo(transitMode);
                    }, false);
                }
            });
        }
        else
        {
            OpenConfirmDialog(string.Empty, "このキャラクターは限界突破できません",
                () =>
                {
                }, false);
        }
    }

    /// <summary>
    /// マイキャラ一括解任６
    /// </summary>
    public void OnClickSellCharaList()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Yes starts CallSaleAPI. No returns to Debug_CharaAPI, and nothing has been selected or
        // sold at that point.
        OpenCommonDialog(string.Empty, "チーム編成していない、お気に入り登録していない\n全キャラクターを解任します\nよろしいですか？",
            yesCallback: () =>
            {
                CallSaleAPI();
            },
            noCallback: () => { sm.TransitTo(TransitMode.Debug_CharaAPI); }, isCloseNowPage: true);

    }

    /// <summary>
    /// Each call clears the selection, reselects every sellable character, and sells at most 20 of
    /// them. After a confirmed sale it calls itself again, rebuilding the selection from the
    /// updated ed.userCharas, until a pass finds nothing to sell.
    /// </summary>
    private void CallSaleAPI()
    {
        // Because the selection starts empty, the Contains check below only guards against the
        // same chara_no appearing twice in this pass.
        ed.ClearAllSelectCharaData();

        foreach (Net.CharaData charaData in ed.userCharas.Values)
        {
            // A nonzero favorite_flag keeps the character.
            if (charaData.favorite_flag != 0)
            {
                continue;
            }
            // When isMaterialButton is set, unitListCategory is set to Chara before selection; the
            // assignment repeats for every favorite-free character.
            if (ed.isMaterialButton)
            {
                ed.unitListCategory = ExternalData.UnitListCategory.Chara;
            }
            // チーム編成かどうか
            if (ed.IsExsistAllTeamMember(charaData.chara_no) == true)
            {
                continue;
            }

            // 選択済みかどうか
            if (ed.selectCharaNoList.Contains(charaData.chara_no) == true)
            {
                continue;
            }

            // type3 from the Normal mode unit master is passed to the selection together with the
            // id and chara_no.
            Unit unit = ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal);
            ed.AddSelectCharaData(charaData.chara_id, (uint)unit.type3, charaData.chara_no, 0);
        }

        // The batch keeps selection order and takes only the first 20 ids that still exist. The
        // first id that no longer exists stops the scan, so any ids after it wait for a later
        // pass.
        List<ulong> charaNoList = new List<ulong>();
        foreach (ulong charaNo in ed.selectCharaNoList)
        {
            if (ed.IsExsistCharaData(charaNo) == true)
            {
                // With 50 sellable characters, the passes sell 20, 20 and 10, and the fourth pass
                // finds none and shows the completion message.
                if (charaNoList.Count < 20)
                {
                    charaNoList.Add(charaNo);
                }
            }
            else
            {
                break;
            }
        }

        // An empty batch is what ends the repetition. It shows the completion message even on the
        // first call, when nothing was sellable.
        if( charaNoList.Count < 1 )
        {
            // 警告ウィンドウで通知する
            OpenConfirmDialog(string.Empty, "全キャラクターを解任しました", () => { sm.TransitTo(TransitMode.Debug_CharaAPI); }, false);
        }
        else
        {
            // 加算コインを取得
            uint addSellCoin = ed.GetSellCoin(charaNoList);

            // 売却実行
            nm.Sale(charaNoList.ToArray(), new Dictionary<string, Net.CharaMaterialData>(), addSellCoin, res =>
            {
                // The coin total from GetSellCoin is computed once per batch, from the same list
                // that is sent.
                StatusCode apiResult = (StatusCode)res.status_code;

                // A failure ends the repetition and returns to Debug_PlayerAPI, not to the
                // character page; batches sold in earlier passes are not undone here.
                if (apiResult != StatusCode.OK)
                {
                    // API失敗時
                    OpenConfirmDialog( string.Empty, "解任に失敗しました", () => { sm.TransitTo( TransitMode.Debug_PlayerAPI ); } );
                }
                else
                {
                    // The next pass starts only after the server confirms this one, so at most one
                    // sale request is pending at a time.
                    CallSaleAPI();
                }
            });
        }
    }

    /// <summary>
    /// The window's close action runs before the caller's callback, so the callback can open
    /// another dialog or change pages after this window has been dismissed. The OK label comes from
    /// the language data key common_name_372.
    /// </summary>
    public void OpenConfirmDialog(string titleText, string bodyText, System.Action okCcallback, bool isCloseNowPage = false)
    {
        cm.pageManager.pageConfirmFrameWindow.Open( titleText, bodyText, ed.GetLanguageData("common_name_372"), (Action closeDialog) =>
        {
            closeDialog();
            okCcallback();
        }, isCloseNowPage);
    }

    /// <summary>
    /// Two-button form of OpenConfirmDialog. Each button closes the window first and then runs its
    /// own callback; the yes and no labels come from the language data, and the final false is
    /// passed to the window unchanged.
    /// </summary>
    public void OpenCommonDialog(string titleText, string bodyText, System.Action yesCallback, System.Action noCallback, bool isCloseNowPage = false)
    {
        cm.pageManager.pageFrameWindow.Open( titleText, bodyText, ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), (Action closeDialog) =>
        {
            closeDialog();
            yesCallback();
        }, (Action closeDialog) =>
        {
            closeDialog();
            noCallback();
        }, isCloseNowPage, false );
    }

    /// <summary>
    /// Confirms, then clears the viewed-description records on ed.userInfo without a server call.
    /// Cancel returns to Debug_SystemAPI.
    /// </summary>
    public void OnClickResetDescriptionData()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog(string.Empty, "機能説明閲覧データを\n全て破棄します\nよろしいですか？", () =>
        {
            // The reset runs before the result dialog opens, so the data is already cleared when
            // the message appears.
            ed.userInfo.ResetPlayDescriptionNo();
            OpenConfirmDialog(string.Empty, "機能説明閲覧データを破棄しました", () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, false);
        }, () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
    }

    /// <summary>
    /// The same confirm-then-reset pattern, applied to the beginner trial first-view data held by
    /// ed.
    /// </summary>
    public void OnClickResetBeginnerAchievementData()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog(string.Empty, "初心者忍トライアル初回閲覧データを\n破棄します\nよろしいですか？",
            () =>
            {
                ed.ResetBeginnerAchievement();
                OpenConfirmDialog(string.Empty, "初心者忍トライアル初回閲覧データを破棄しました", () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, false);
            }, () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
    }

    /// <summary>
    /// After this reset, OK reloads the boot scene instead of returning to the debug page, like the
    /// other resets whose message mentions the title.
    /// </summary>
    public void OnClickResetStartAchievementRankData()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog(string.Empty, "忍ランク値チェックデータを\n破棄します\nよろしいですか？",
            () =>
            {
                ed.ResetStartAchievementRank();
                OpenConfirmDialog(string.Empty, "忍ランク値チェックデータを破棄しました\nタイトルへ戻ります", () => { sm.LoadScene( SceneList.SceneBoot, TransitMode.Boot_Top); }, true);
            }, () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
    }

    /// <summary>
    /// Resets the terms-of-use viewing data, then reloads the boot scene on OK.
    /// </summary>
    public void OnClickResetRuleViewData()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog(string.Empty, "利用規約閲覧データを\nリセットします\nよろしいですか？",
            () =>
            {
                ed.ResetRuleViewData();
                OpenConfirmDialog(string.Empty, "利用規約閲覧データをリセットしました\nタイトルへ戻ります", () => { sm.LoadScene( SceneList.SceneBoot, TransitMode.Boot_Top); }, true);
            }, () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
    }

    /// <summary>
    /// Clears the viewed-news records on ed.userInfo. Both the result and cancel paths return to
    /// Debug_SystemAPI.
    /// </summary>
    public void OnClickResetNewsData()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog(string.Empty, "お知らせ訴求閲覧データを\n全て破棄します\nよろしいですか？",
            () =>
            {
                ed.userInfo.ResetPlayNewsNo();
                OpenConfirmDialog(string.Empty, "お知らせ訴求閲覧データを破棄しました", () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, false);
            }, () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
    }

    /// <summary>
    /// The ON and OFF handlers call the same API and differ only in the last argument, 1 here and 0
    /// in the OFF handler, and in the message. Errors go to Debug_PlayerAPI; success goes to
    /// Debug_SystemAPI.
    /// </summary>
    public void OnClickResetPurchaseAPIDebugModeON()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog(string.Empty, "課金APIデバッグモードを\n「ON」にします\nよろしいですか？",
            () =>
            {
                nm.ModShopiOSVerify511(res =>
                {
                    StatusCode apiResult = (StatusCode)res.status_code;
                    if (apiResult != StatusCode.OK)
                    {
                        OpenConfirmDialog(string.Empty, "エラーが発生しました", () => { sm.TransitTo(TransitMode.Debug_PlayerAPI); }, false);
                        // The return stops the success dialog from opening after the error dialog.
                        return;
                    }
                    OpenConfirmDialog(string.Empty, "課金APIデバッグモードを「ON」にしました", () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, false);
                }, 1);
            }, 
        () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
    }

    /// <summary>
    /// Sends 0 to the same API that the ON handler calls with 1.
    /// </summary>
    public void OnClickResetPurchaseAPIDebugModeOFF()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog(string.Empty, "課金APIデバッグモードを\n「OFF」にします\nよろしいですか？",
            () =>
            {
                nm.ModShopiOSVerify511(res =>
                {
                    StatusCode apiResult = (StatusCode)res.status_code;
                    if (apiResult != StatusCode.OK)
                    {
                        OpenConfirmDialog(string.Empty, "エラーが発生しました", () => { sm.TransitTo(TransitMode.Debug_PlayerAPI); }, false);
                        return;
                    }
                    OpenConfirmDialog(string.Empty, "課金APIデバッグモードを「OFF」にしました", () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, false);
                }, 0);
            },
            () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
    }

    /// <summary>
    /// Deletes the stored beginner-sign scroll stage id on ed.userInfo; no server call is made.
    /// </summary>
    public void OnClickResetBeginnerSignScrollStageId()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog(string.Empty, "初心者マークスクロール閲覧データを\nリセットします\nよろしいですか？",
            () =>
            {
                ed.userInfo.DeleteBeginnerSignScrollStageId();
                OpenConfirmDialog(string.Empty, "初心者マークスクロール閲覧データをリセットしました", () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, false);
            }, () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
    }

    /// <summary>
    /// The reset is followed by a boot scene reload when OK is pressed.
    /// </summary>
    public void OnClickResetGDPRLastAgreement()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The format string has no placeholders, so string.Format returns the text as written.
        OpenCommonDialog(string.Empty, string.Format("GDPR最終同意時刻を\nリセットします\nよろしいですか？"),
            () =>
            {
                ed.ResetGDPRLastAgreement();
                OpenConfirmDialog(string.Empty, "GDPR最終同意時刻をリセットしました\nタイトルへ戻ります", () => { sm.LoadScene( SceneList.SceneBoot, TransitMode.Boot_Top); }, true);
            }, () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
    }

    /// <summary>
    /// Resets the trial NEW flags on ed and returns to Debug_SystemAPI.
    /// </summary>
    public void OnClickResetSawAchievement()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog(string.Empty, string.Format("忍トライアルNEWフラグをリセットします\nよろしいですか？"),
            () =>
            {
                ed.ResetSawAchievement();
                OpenConfirmDialog(string.Empty, "忍トライアルNEWフラグをリセットしました", () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, false);
            }, () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
    }

    /// <summary>
    /// Moves straight to the dialog window test page without any confirmation.
    /// </summary>
    public void OnClickDialogWindow()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_DialogWindow);
    }

    public void OnClickResetBeginnerAchievement()
    {
        // Yes shows the result dialog, and its OK reloads the boot scene; cancel returns to
        // Debug_SystemAPI.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        OpenCommonDialog(string.Empty, string.Format("初心者トライアル進捗を\n再設定します\nよろしいですか？"),
        () =>
        {
            OpenConfirmDialog(string.Empty, "初心者トライアル進捗を再設定しました\nタイトルへ戻ります", () => { sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top); }, true);
        }, () => { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
    }

    /// <summary>
    /// 初心者進捗編集
    /// </summary>
    public void OnClickBeginnerAchievementUpdate()
    {
        // Goes directly to the page for editing beginner progress.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_BeginnerAchievementUpdate);
    }

    /// <summary>
    /// ユーザー詳細編集
    /// </summary>
    public void OnClickUserDetailView()
    {
        // Opens the user detail page, whose pageUserDetailView.titleId the league buttons below
        // read.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_UserDetailView);
    }

    /// <summary>
    /// ユーザー詳細編集 -> 前リーグ
    /// </summary>
    public void OnClickUserDetailPrevLeague()
    {
        // Steps the detail page's title back one league by measuring how far the current title
        // sits into its league and how many titles the previous league has, then moving by the
        // larger of the two.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        uint nowLeagueId   = ed.GetLeagueId( pageUserDetailView.titleId );
        // League ids start at 1. From league 1 the subtraction gives 0, and the check then uses
        // the league of ed.selectedLeagueLastTitleId instead.
        uint nextLeagueId  = ed.GetLeagueId( pageUserDetailView.titleId ) - 1;
        if( nextLeagueId < 1 )
        {
            nextLeagueId = ed.GetLeagueId( ed.selectedLeagueLastTitleId );
        }

        // Both counts are inclusive. A previous league with titles 11 to 20 gives prevMaxTitle 10;
        // current title 23 in a league starting at 21 gives nowTitleNum 3.
        int prevMaxTitle = ( int )( ed.GetLastTitleId( nextLeagueId ) - ed.GetFirstTitleId( nextLeagueId ) ) + 1;
        int nowTitleNum  = ( int )( pageUserDetailView.titleId - ed.GetFirstTitleId( nowLeagueId ) ) + 1;
        // In that example diff is max(3, 10) = 10, so ChangeTitle(-10) moves title 23 to 13,
        // inside the previous league.
        int diff         = Mathf.Max( nowTitleNum, prevMaxTitle );
        
        pageUserDetailView.ChangeTitle( -diff );
    }
}
