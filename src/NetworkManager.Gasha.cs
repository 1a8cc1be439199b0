/*
 * Sends the gacha draw requests (free, event, friend, rare, step-up, ticket and tutorial) and
 * checks the status of the GDPR summary URL. The draws use the shared NetworkManager flow:
 * ConnectOpen, a request body and common headers, a POST under syvalixURL, deserialization into
 * resData, and classification by IsRequestOK with a retry lambda. On success, the free, event,
 * rare, step-up and tutorial draws store box_hash and box_count through a small Set helper, update
 * the rare counters and drop results in ed, and delay the callback through ed.SetPlayAction. The
 * friend and ticket draws only record drop results and item save info, then call back at once. The
 * event, rare and step-up draws send a stone cost of 0 when the rare gacha's first draw is free.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;

public partial class NetworkManager: SingleObject<NetworkManager> {

    /// <summary>
    /// 無料ガシャ
    /// </summary>
    public void FreeGasha(ushort _gasha_free_id,  uint _gasha_rare_id, System.Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            
            GashaRareData gashaRareData = this.ed.GetRareGashaData(_gasha_rare_id);
            
            FreeRequestBodyData requestBodyData = new FreeRequestBodyData(this, _gasha_free_id, _gasha_rare_id);
            Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
            
            hc.POST(this.syvalixURL + "api/gasha/free.json", headerData, requestBodyData,
                  (successText) => {
                      resData = HttpConnect.JsonToObject<ResFree>(successText, true);
                      // The retry lambda passes the same free id, rare id and callback, so a retry
                      // sends an identical draw request.
                      var result = this.IsRequestOK(resData, () => this.FreeGasha(_gasha_free_id, _gasha_rare_id, _success));
                      switch (result) {
                      case ResponseType.Success:
                          ResFree free = (ResFree) resData;
                          // SetFree runs only on the Success path and overwrites box_hash and
                          // box_count with the values from this draw.
                          this.SetFree(free);
                          ed.AddRareGashaCounterEach(free.u_gasha_rare_counter_each);
                          // The free draw also records the user's free-gacha state from
                          // u_gasha_free, which the event, rare and tutorial draws do not do.
                          ed.AddGashaUserFreeData(free.u_gasha_free);
                          ed.GachaAddtionEventInfoData = free.gacha_addtion_event_info;
                          // Drop results are built from item_save_info and gacha_event_info, and
                          // then the same item_save_info is applied to ed.userInfo on the next
                          // line. Every draw in this file passes the same true argument here.
                          ed.SetCharaDropResultDatas(free.item_save_info, free.gacha_event_info, true);
                          ed.userInfo.SetItemSaveInfoData(free.item_save_info);
                          // The callback is handed to ed.SetPlayAction instead of being called
                          // here, so the caller is notified when ed runs that action, not when the
                          // response arrives.
                          ed.SetPlayAction(() => {
                              _success(resData);
                          });
                          break;
                      // On ResourceError the callback runs at once, without SetPlayAction and
                      // without touching any box or counter data.
                      case ResponseType.ResourceError:
                          _success(resData);
                          break;
                      case ResponseType.NetworkError:
                          break;
                      }
                  },
                  (failedText) =>
                  {
                      // After a transport failure, the error dialog's action depends on the
                      // tutorial state at the moment the action runs. During tutorial play it
                      // loads SceneBoot with TransitMode.Boot_Top instead of retrying; otherwise
                      // it repeats the draw.
                      this.cm.OpenNetwokError(() => {
                          // isInstance is checked first, so instance is read only when a
                          // TutorialManager exists.
                          if (SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.isTutorialPlay) {
                              SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, _isBackKey:false);
                          }
                          else {
                              this.FreeGasha(_gasha_free_id, _gasha_rare_id, _success);
                          }
                      });
                  });
        }
        catch (UnityException) {
        }
    }
    /// <summary>
    /// 無料ガシャ情報を更新
    /// </summary>
    /// <param name="resData">Res data.</param>
    private void SetFree(ResFree resData) {
        // Keeps only the box hash and count from the response; the caller applies the other fields
        // to ed.
        this.box_hash = resData.box_hash;
        this.box_count = resData.box_count;
    }

    /// <summary>
    /// イベントガシャ
    /// </summary>
    public void EventGasha(uint _gasha_rare_id, uint _gasha_count, uint _consume_stone, System.Action<CommonData> _success) {
        try {
            cm.ConnectOpen();

            // 0回は初回無料
            GashaRareData gashaRareData = this.ed.GetRareGashaData(_gasha_rare_id);
            // The first draw is free only when the flag is non-zero and first_free_count is
            // positive. A flag of 1 with a count of 0 keeps the requested cost.
            bool isFirstFree = (gashaRareData.first_free_flag != 0 && gashaRareData.first_free_count > 0);
            // Example: with first_free_flag 1, first_free_count 2 and a requested cost of 300, the
            // body is sent with 0. With first_free_flag 0, the 300 is sent unchanged.
            _consume_stone = isFirstFree ? 0 : _consume_stone;
            
            EventRequestBodyData requestBodyData = new EventRequestBodyData(this, _gasha_rare_id, _gasha_count, _consume_stone);
            Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
            
            hc.POST(this.syvalixURL + "api/gasha/event.json", headerData, requestBodyData,
                  (successText) => {
                      resData = HttpConnect.JsonToObject<ResEvent>(successText, true);
                      // The retry lambda reads _consume_stone after the line above may have set it
                      // to 0. A retry recomputes the first-free check from ed's current data
                      // anyway.
                      var result = this.IsRequestOK(resData, () => this.EventGasha(_gasha_rare_id, _gasha_count, _consume_stone, _success));
                      switch (result) {
                      case ResponseType.Success:
                          ResEvent eve = (ResEvent) resData;
                          // SetEvent overwrites the same box_hash and box_count fields as the
                          // other draws, so these fields always reflect the most recent successful
                          // draw of any kind.
                          this.SetEvent(eve);
                          ed.AddRareGashaCounterEach(eve.u_gasha_rare_counter_each);
                          // Unlike the free and step-up draws, no per-user gacha record is added
                          // here. Only the rare counters, the addition event info and the drop
                          // results are updated.
                          ed.GachaAddtionEventInfoData = eve.gacha_addtion_event_info;
                          ed.SetCharaDropResultDatas(eve.item_save_info, eve.gacha_event_info, true);
                          ed.userInfo.SetItemSaveInfoData(eve.item_save_info);
                          ed.SetPlayAction(() => {
                              _success(resData);
                          });
                          break;
                      case ResponseType.ResourceError:
                          _success(resData);
                          break;
                      case ResponseType.NetworkError:
                          break;
                      }
                  },
                  (failedText) =>
                  {
                      // Unlike the free, rare and step-up draws, this failure handler always
                      // retries and never checks the tutorial state.
                      this.cm.OpenNetwokError(() => this.EventGasha(_gasha_rare_id, _gasha_count, _consume_stone, _success));
                  });
        }
        catch (UnityException) {
        }
    }
    /// <summary>
    /// イベントガシャ情報を更新
    /// </summary>
    /// <param name="resData">Res data.</param>
    private void SetEvent(ResEvent resData) {
        this.box_hash = resData.box_hash;
        this.box_count = resData.box_count;
    }

    /// <summary>
    /// フレンドガシャ
    /// </summary>
    public void FriendGasha(uint _gasha_friend_id, uint _gasha_count, uint _consume_friend_point, System.Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            
            // The friend-point cost is sent as given; this draw has no first-free check.
            FriendRequestBodyData requestBodyData = new FriendRequestBodyData(this, _gasha_friend_id, _gasha_count, _consume_friend_point);
            Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
            
            hc.POST(this.syvalixURL + "api/gasha/friend.json", headerData, requestBodyData,
                  (successText) => {
                      resData = HttpConnect.JsonToObject<ResFriend>(successText, true);
                      var result = this.IsRequestOK(resData, () => this.FriendGasha(_gasha_friend_id, _gasha_count, _consume_friend_point, _success));
                      switch (result) {
                      case ResponseType.Success:
                          ResFriend friend = (ResFriend) resData;
                          // Friend draws leave box_hash, box_count and the rare counters unchanged
                          // and only record drop results and item save info.
                          ed.SetCharaDropResultDatas(friend.item_save_info, friend.gacha_event_info, true);
                          ed.userInfo.SetItemSaveInfoData(friend.item_save_info);
                          // The callback runs directly here, not through ed.SetPlayAction as in
                          // the free, event, rare, step-up and tutorial draws.
                          _success(resData);
                          break;
                      case ResponseType.ResourceError:
                          _success(resData);
                          break;
                      case ResponseType.NetworkError:
                          break;
                      }
                  },
                  (failedText) =>
                  {
                      this.cm.OpenNetwokError(() => this.FriendGasha(_gasha_friend_id, _gasha_count, _consume_friend_point, _success));
                  });
        }
        catch (UnityException) {
        }
    }

    /// <summary>
    /// レアガシャ
    /// </summary>
    public void RareGasha(uint _gasha_rare_id, uint _gasha_count, uint _consume_stone, System.Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            
            GashaRareData gashaRareData = this.ed.GetRareGashaData(_gasha_rare_id);
            bool isFirstFree = (gashaRareData.first_free_flag != 0 && gashaRareData.first_free_count > 0);
            // Same first-free rule as the event draw: a non-zero flag with a positive count forces
            // the stone cost to 0 before the body is built.
            _consume_stone = isFirstFree ? 0 : _consume_stone;

            RareRequestBodyData requestBodyData = new RareRequestBodyData(this, _gasha_rare_id, _gasha_count, _consume_stone);
            Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
            
            hc.POST(this.syvalixURL + "api/gasha/rare.json", headerData, requestBodyData,
                  (successText) => {
                      resData = HttpConnect.JsonToObject<ResRare>(successText, true);
                      var result = this.IsRequestOK(resData, () => this.RareGasha(_gasha_rare_id, _gasha_count, _consume_stone, _success));
                      switch (result) {
                      case ResponseType.Success:
                          ResRare rare = (ResRare) resData;
                          // SetRare writes the same box_hash and box_count fields as the other Set
                          // helpers.
                          SetRare(rare);
                          ed.AddRareGashaCounterEach(rare.u_gasha_rare_counter_each);
                          ed.GachaAddtionEventInfoData = rare.gacha_addtion_event_info;
                          ed.SetCharaDropResultDatas(rare.item_save_info, rare.gacha_event_info, true);
                          ed.userInfo.SetItemSaveInfoData(rare.item_save_info);
                          // As in the free draw, the callback is delayed until ed runs the play
                          // action.
                          ed.SetPlayAction(() => {
                              _success(resData);
                          });
                          break;
                      case ResponseType.ResourceError:
                          _success(resData);
                          break;
                      case ResponseType.NetworkError:
                          break;
                      }
                  },
                  (failedText) =>
                  {
                      // As in the free draw, a failure during tutorial play returns to the boot
                      // scene instead of retrying the rare draw.
                      this.cm.OpenNetwokError(() => {
                          if (SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.isTutorialPlay) {
                              SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, _isBackKey:false);
                          }
                          else {
                              this.RareGasha(_gasha_rare_id, _gasha_count, _consume_stone, _success);
                          }
                      });
                  });
        }
        catch (UnityException) {
        }
    }
    /// <summary>
    /// レアガシャ情報を更新
    /// </summary>
    /// <param name="resData">Res data.</param>
    private void SetRare(ResRare resData) {
        this.box_hash = resData.box_hash;
        this.box_count = resData.box_count;
    }

    /// <summary>
    /// ステップアップガシャ
    /// </summary>
    public void StepUpGasha(ushort _gasha_stepup_id, uint _gasha_rare_id, uint _gasha_count, uint _consume_stone, System.Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            
            GashaRareData gashaRareData = this.ed.GetRareGashaData(_gasha_rare_id);
            bool isFirstFree = (gashaRareData.first_free_flag != 0 && gashaRareData.first_free_count > 0);
            // Same first-free rule again. Only the rare gacha id feeds this check; the step-up id
            // plays no part in it.
            _consume_stone = isFirstFree ? 0 : _consume_stone;

            // The step-up id is sent together with the rare gacha id, the count and the cost,
            // which may have been zeroed above.
            StepupRequestBodyData requestBodyData = new StepupRequestBodyData(this, _gasha_stepup_id, _gasha_rare_id, _gasha_count, _consume_stone);
            Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
            
            hc.POST(this.syvalixURL + "api/gasha/stepup.json", headerData, requestBodyData,
                  (successText) => {
                      resData = HttpConnect.JsonToObject<ResStepUp>(successText, true);
                      var result = this.IsRequestOK(resData, () => this.StepUpGasha(_gasha_stepup_id, _gasha_rare_id, _gasha_count, _consume_stone, _success));
                      switch (result) {
                      case ResponseType.Success:
                          ResStepUp stepup = (ResStepUp) resData;
                          this.SetStepUp(stepup);
                          ed.AddRareGashaCounterEach(stepup.u_gasha_rare_counter_each);
                          // Step-up draws also record the user's step-up progress from
                          // u_gasha_stepup, just as the free draw records u_gasha_free.
                          ed.AddGashaUserStepupData(stepup.u_gasha_stepup);
                          ed.GachaAddtionEventInfoData = stepup.gacha_addtion_event_info;
                          ed.SetCharaDropResultDatas(stepup.item_save_info, stepup.gacha_event_info, true);
                          ed.userInfo.SetItemSaveInfoData(stepup.item_save_info);
                          ed.SetPlayAction(() => {
                              _success(resData);
                          });
                          break;
                      case ResponseType.ResourceError:
                          _success(resData);
                          break;
                      case ResponseType.NetworkError:
                          break;
                      }
                  },
                  (failedText) =>
                  {
                      // A failed step-up draw during tutorial play loads the boot scene; outside
                      // the tutorial it repeats the request with the same arguments.
                      this.cm.OpenNetwokError(() => {
                          if (SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.isTutorialPlay) {
                              SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, _isBackKey:false);
                          }
                          else {
                              this.StepUpGasha(_gasha_stepup_id, _gasha_rare_id, _gasha_count, _consume_stone, _success);
                          }
                      });
                  });
        }
        catch (UnityException) {
        }
    }
    /// <summary>
    /// ステップアップガシャ情報を更新
    /// </summary>
    /// <param name="resData">Res data.</param>
    private void SetStepUp(ResStepUp resData) {
        this.box_hash = resData.box_hash;
        this.box_count = resData.box_count;
    }

    /// <summary>
    /// チケットガシャ
    /// </summary>
    public void TicketGasha(ushort _gasha_g_ticket_id, uint _g_ticket_id, ushort _consume_g_ticket_num, System.Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            
            // The ticket ids and the ticket count go straight into the body with no local
            // adjustment.
            TicketRequestBodyData requestBodyData = new TicketRequestBodyData(this, _gasha_g_ticket_id, _g_ticket_id, _consume_g_ticket_num);
            Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
            
            hc.POST(this.syvalixURL + "api/gasha/gticket.json", headerData, requestBodyData,
                  (successText) => {
                      resData = HttpConnect.JsonToObject<ResTicket>(successText, true);
                      var result = this.IsRequestOK(resData, () => this.TicketGasha(_gasha_g_ticket_id, _g_ticket_id, _consume_g_ticket_num, _success));
                      switch (result) {
                      case ResponseType.Success:
                          ResTicket ticket = (ResTicket) resData;
                          // Like the friend draw, this applies only drop results and item save
                          // info, and the callback runs immediately.
                          ed.SetCharaDropResultDatas(ticket.item_save_info, ticket.gacha_event_info, true);
                          ed.userInfo.SetItemSaveInfoData(ticket.item_save_info);
                          _success(resData);
                          break;
                      case ResponseType.ResourceError:
                          _success(resData);
                          break;
                      case ResponseType.NetworkError:
                          break;
                      }
                  },
                  (ticketText) =>
                  {
                      // The failure text parameter is not read. The retry repeats the draw with
                      // the same ticket arguments.
                      this.cm.OpenNetwokError(() => this.TicketGasha(_gasha_g_ticket_id, _g_ticket_id, _consume_g_ticket_num, _success));
                  });
        }
        catch (UnityException) {
        }
    }

    /// <summary>
    /// チュートリアルガシャ
    /// </summary>
    public void TutorialGasha(uint _gasha_tutorial_id, uint _gasha_count, uint _consume_stone, System.Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            
            // The tutorial draw sends the stone cost as given, with no first-free check.
            TutorialGashaRequestBodyData requestBodyData = new TutorialGashaRequestBodyData(this, _gasha_tutorial_id, _gasha_count, _consume_stone);
            Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
            
            hc.POST(this.syvalixURL + "api/gasha/tutorial.json", headerData, requestBodyData,
                  (successText) => {
                      resData = HttpConnect.JsonToObject<ResTutorialGasha>(successText, true);
                      var result = this.IsRequestOK(resData, () => this.TutorialGasha(_gasha_tutorial_id, _gasha_count, _consume_stone, _success));
                      switch (result) {
                      case ResponseType.Success:
                          ResTutorialGasha tutorial = (ResTutorialGasha) resData;
                          // SetTutorial updates box_hash and box_count like the other draws, even
                          // though this draw is identified by a tutorial id, not a rare id.
                          SetTutorial(tutorial);
                          ed.AddRareGashaCounterEach(tutorial.u_gasha_rare_counter_each);
                          ed.GachaAddtionEventInfoData = tutorial.gacha_addtion_event_info;
                          ed.SetCharaDropResultDatas(tutorial.item_save_info, tutorial.gacha_event_info, true);
                          ed.userInfo.SetItemSaveInfoData(tutorial.item_save_info);
                          ed.SetPlayAction(() => {
                              _success(resData);
                          });
                          break;
                      case ResponseType.ResourceError:
                          _success(resData);
                          break;
                      case ResponseType.NetworkError:
                          break;
                      }
                  },
                  (failedText) =>
                  {
                      // Unlike the free, rare and step-up draws, this handler always retries and
                      // does not return to the boot scene.
                      this.cm.OpenNetwokError(() => this.TutorialGasha(_gasha_tutorial_id, _gasha_count, _consume_stone, _success));
                  });
        }
        catch (UnityException) {
        }
    }
    /// <summary>
    /// チュートリアルガシャ情報を更新
    /// </summary>
    /// <param name="resData">Res data.</param>
    private void SetTutorial(ResTutorialGasha resData) {
        this.box_hash = resData.box_hash;
        this.box_count = resData.box_count;
    }

    /// <summary>
    /// URLステータスコード取得（GDPRページのチェック用）
    /// </summary>
    public void GetURLStatusCode(System.Action<bool> _success, System.Action<System.Exception> _failed) {
        // isLoadURLStatus blocks overlapping checks. A call made while another is in flight
        // returns at once, and neither of its callbacks fires.
        if(isLoadURLStatus == true) return;
        isLoadURLStatus = true;
        try {
            // There is no cm.ConnectOpen and there are no common headers here. The request is a
            // plain GET to the URL from ed.GetGDPRSummaryURL, and it reports a status code.
            hc.GETHSC(this.ed.GetGDPRSummaryURL(),
                    (res) => {
                        // Only a status of exactly 200 counts as success, so 404 or 301 gives
                        // false. The flag is cleared after the callback returns, so calling this
                        // method again from inside the callback returns early.
                        _success(res == 200);
                        isLoadURLStatus = false;
                    },
                    (failedText) => {
                        // The failure text is wrapped in an exception, so _failed gets the same
                        // type from this path and from the catch below.
                        _failed(new System.Exception(failedText));
                        isLoadURLStatus = false;
                    });
        }
        catch (UnityException e) {
            // A UnityException thrown while starting the request is passed to _failed and the flag
            // is reset, so later checks can run.
            _failed(e);
            isLoadURLStatus = false;
        }
    }
}
