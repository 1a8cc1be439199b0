/*
 * Sends the mission lifecycle requests. Continue and GiveUp use the same POST, IsRequestOK and
 * retry flow as the other NetworkManager requests and update ed on success. The rejoin wrappers
 * for mission, PvP and sroad all route to a shared Rejoin method, each with its own RejoinType
 * value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// ミッション周りの機能
/// </summary>
public partial class NetworkManager : SingleObject<NetworkManager> {
	/// <summary>
	/// ミッションをコンティニュー
	/// </summary>
	public void Continue(string _hash, uint _mission_mode, System.Action<Net.CommonData> _success) {
		try {
			cm.ConnectOpen();

			ContinueRequestBodyData requestBodyData = new ContinueRequestBodyData(this, _hash, _mission_mode);
			Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
			
			hc.POST(this.syvalixURL + "api/mission/continue.json", headerData, requestBodyData,
				  (successText) => {
				      resData = HttpConnect.JsonToObject<ResContinue>(successText, true);

			          switch (this.IsRequestOK(resData, () => this.Continue(_hash, _mission_mode, _success))) {
			          case ResponseType.Success:
			              continueData = (ResContinue) resData;
					      // Only the player's u_status is taken from the continue response and
					      // written into ed.userInfo.playerData; continueData keeps the full
					      // response.
					      ed.userInfo.playerData.u_status = this.continueData.u_status;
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
					  this.cm.OpenNetwokError(() => this.Continue(_hash, _mission_mode, _success));
				  });
		}
		catch (UnityException) {
		}
	}
	
	/// <summary>
	/// ミッションを閉じる
	/// Giveupと同じ動作
	/// </summary>
	public void GiveUp(ushort _giveup_type, string _hash, ushort _mission_mode, System.Action<Net.CommonData> _success) {
		try {
			cm.ConnectOpen();

			// _mission_mode is a ushort here but a uint in Continue; each call passes the value
			// unchanged to its own body type.
			GiveUpRequestBodyData requestBodyData = new GiveUpRequestBodyData(this, _giveup_type,  _hash, _mission_mode);
			Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
			
			hc.POST(this.syvalixURL + "api/mission/giveup.json", headerData, requestBodyData,
				  (successText) => {
				      resData = HttpConnect.JsonToObject<ResGiveUp>(successText, true);

			          switch (this.IsRequestOK(resData, () => this.GiveUp(_giveup_type, _hash, _mission_mode, _success))) {
			          case ResponseType.Success:
						  // Local mission save data is deleted and ed.userInfo.Save(0) runs before
						  // the callback, so the caller only sees the state after the saved
						  // mission is gone.
						  this.ed.DeleteMissionSaveData();
						  ed.userInfo.Save(0);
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
					  this.cm.OpenNetwokError(() => this.GiveUp(_giveup_type, _hash, _mission_mode, _success));
				  });
		}
		catch (UnityException) {
		}
	}
	
	/// <summary>
	/// ミッションハッシュを使ってミッションに再起動
	/// </summary>
	public void RejoinMission(string _hash, System.Action<Net.CommonData> _success, System.Action<Net.CommonData> _failed) {
		// Rejoin gets both callbacks unchanged. The three wrappers differ only in the RejoinType
		// they pass.
		Rejoin(_hash, RejoinType.mission, _success, _failed);
	}

	/// <summary>
	/// Same as RejoinMission, but with RejoinType.pvp.
	/// </summary>
	public void RejoinPvP(string _hash, System.Action<Net.CommonData> _success, System.Action<Net.CommonData> _failed) {
		Rejoin(_hash, RejoinType.pvp, _success, _failed);
	}

	/// <summary>
	/// Same as RejoinMission, but with RejoinType.sroad.
	/// </summary>
	public void RejoinSRoad(string _hash, System.Action<Net.CommonData> _success, System.Action<Net.CommonData> _failed) {
		Rejoin(_hash, RejoinType.sroad, _success, _failed);
	}
}
