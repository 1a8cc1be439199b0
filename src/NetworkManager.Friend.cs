/*
 * Sends the friend requests: the friend list, a friend request to a partner player, the list of
 * received requests, and a search by public id. Each one is a POST to a path under syvalixURL.
 * Every method runs the same steps in order: cm.ConnectOpen, build a request body from this
 * manager, derive the headers from that body with GetCommonRequestHeader, then post. The response
 * text is deserialized into the shared resData field and classified by IsRequestOK, which also
 * gets a lambda that repeats the same call. On Success the method caches data on this manager or
 * on ed and then calls the callback; on ResourceError it calls the callback without caching; on
 * NetworkError it calls nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// フレンド周りのAPI
/// </summary>
public partial class NetworkManager : SingleObject<NetworkManager> {
	/// <summary>
	/// フレンドリスト
	/// </summary>
	public void FriendList(System.Action<Net.CommonData> _success) {
		try {
			cm.ConnectOpen();

			// The body is built before the headers because GetCommonRequestHeader takes the
			// finished body as its argument.
			FriendListRequestBodyData requestBodyData = new FriendListRequestBodyData(this);
			Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
			
			hc.POST(this.syvalixURL + "api/friend/friendlist.json", headerData, requestBodyData,
				  (successText) => {
				      resData = HttpConnect.JsonToObject<ResFriendList>(successText, true);

			          // IsRequestOK gets a lambda that reissues this same call with the same
			          // callback, so any retry it starts re-runs the whole request, ConnectOpen
			          // included.
			          switch (this.IsRequestOK(resData, () => this.FriendList(_success))) {
			          case ResponseType.Success:
			              friendListData = (ResFriendList) resData;
						  // SetResFriendList does not read the response; its only effect is to
						  // clear friend_new_count.
						  this.SetResFriendList(this.friendListData);
						  _success(resData);
			              break;
			          case ResponseType.ResourceError:
			              _success(resData);
			              break;
			          // On NetworkError the callback is never invoked here, and control is left to
			          // IsRequestOK and the retry lambda it was given.
			          case ResponseType.NetworkError:
			              break;
			          }
			      },
			      (failedText) =>
			      {
					  // A transport failure bypasses IsRequestOK. The failure text is ignored, and
					  // OpenNetwokError gets a retry that repeats the request with the same
					  // callback.
					  this.cm.OpenNetwokError(() => this.FriendList(_success));
				  });
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// フレンドリスト情報を更新
	/// </summary>
	/// <param name="resData">Res data.</param>
	private void SetResFriendList(ResFriendList resData) {
		// The counter is reset whatever the response holds. The full response was already stored
		// in friendListData by the caller.
		this.friend_new_count = 0;
	}

	/// <summary>
	/// フレンドリクエスト実行
	/// </summary>
	public void Request(ulong _partner_player_id, System.Action<Net.CommonData> _success) {
		try {
			cm.ConnectOpen();

			RequestRequestBodyData requestBodyData = new RequestRequestBodyData(this, _partner_player_id);
			Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
			
			hc.POST(this.syvalixURL + "api/friend/request.json", headerData, requestBodyData,
				  (successText) => {
				      resData = HttpConnect.JsonToObject<ResRequest>(successText, true);

			          // The retry lambda captures _partner_player_id, so a retried request goes to
			          // the same partner.
			          switch (this.IsRequestOK(resData, () => this.Request(_partner_player_id, _success))) {
			          case ResponseType.Success:
			              requestData = (ResRequest) resData;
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
					  this.cm.OpenNetwokError(() => this.Request(_partner_player_id, _success));
				  });
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// フレンドリクエスト受信一覧
	/// </summary>
	public void RequestList(System.Action<Net.CommonData> _success) {
		try {
			cm.ConnectOpen();

			RequestListRequestBodyData requestBodyData = new RequestListRequestBodyData(this);
			Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
			
			hc.POST(this.syvalixURL + "api/friend/requestlist.json", headerData, requestBodyData,
				  (successText) => {
				      resData = HttpConnect.JsonToObject<ResRequestList>(successText, true);

			          switch (this.IsRequestOK(resData, () => this.RequestList(_success))) {
			          case ResponseType.Success:
			              requestListData = (ResRequestList) resData;
						  this.SetResRequestList(this.requestListData);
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
					  this.cm.OpenNetwokError(() => this.RequestList(_success));
				  });
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// フレンドリクエスト受信一覧を更新
	/// </summary>
	/// <param name="resData">Res data.</param>
	private void SetResRequestList(ResRequestList resData) {
		// Counts the received requests. A response with three entries in request_list sets
		// friend_request_count to 3, and an empty list sets it to 0.
		this.friend_request_count = (uint) resData.request_list.Count;
	}

	/// <summary>
	/// フレンド登録ユーザー検索
	/// </summary>
	public void Search(ulong _public_id, System.Action<Net.CommonData> _success) {
		try {
			cm.ConnectOpen();

			SearchRequestBodyData requestBodyData = new SearchRequestBodyData(this, _public_id);
			Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
			
			hc.POST(this.syvalixURL + "api/friend/search.json", headerData, requestBodyData,
				  (successText) => {
				      resData = HttpConnect.JsonToObject<ResSearch>(successText, true);

			          switch (this.IsRequestOK(resData, () => this.Search(_public_id, _success))) {
			          case ResponseType.Success:
						  // Only search_result is kept, and it is written to ed.searchFriend.
						  // Unlike the other friend calls, the response object itself is not
						  // stored on this manager.
						  this.ed.searchFriend = ((ResSearch) resData).search_result;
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
					  this.cm.OpenNetwokError(() => this.Search(_public_id, _success));
				  });
		}
		catch (UnityException) {
		}
	}
}
