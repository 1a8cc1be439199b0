/*
 * Sends the mailbox requests: deleting a list of mails, fetching the mail list, protecting a mail
 * and sending a mail to another player. Each uses the shared flow of ConnectOpen, a request body,
 * common headers, a POST under syvalixURL, deserialization into resData, and classification by
 * IsRequestOK with a lambda that repeats the call. The delete, list and protect responses are
 * cached, and their mail_new_count and mail_hash are copied onto this manager. Those two fields
 * therefore reflect whichever of these three responses succeeded last.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class NetworkManager: SingleObject<NetworkManager> {
	/// <summary>
	/// メールボックス削除
	/// </summary>
	public void MailDelete(ulong[] _delete_mail_no_list, System.Action<Net.CommonData> _success) {
		try {
			cm.ConnectOpen();
			
			// The mail number array goes into the body as it is. The retry lambda holds the same
			// array reference, so a retry sends whatever the array contains at that time.
			MailDeleteRequestBodyData requestBodyData = new MailDeleteRequestBodyData(this, _delete_mail_no_list);
			Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
			
			hc.POST(this.syvalixURL + "api/mail/delete.json", headerData, requestBodyData,
				  (successText) => {
				      resData = HttpConnect.JsonToObject<ResMailDelete>(successText, true);

			          switch (this.IsRequestOK(resData, () => this.MailDelete(_delete_mail_no_list, _success))) {
			          case ResponseType.Success:
			              mailDeleteData = (ResMailDelete) resData;
						  // The delete response carries the new-mail count and the mail hash, so a
						  // deletion refreshes both without a separate list request.
						  this.SetResMailDelete(this.mailDeleteData);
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
					  this.cm.OpenNetwokError(() => this.MailDelete(_delete_mail_no_list, _success));
				  });
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// 受信メール情報を更新
	/// </summary>
	/// <param name="resData">Res data.</param>
	private void SetResMailDelete(ResMailDelete resData) {
		// Same two fields as SetResMailList and SetResProtectMail.
		this.mail_new_count = resData.mail_new_count;
		this.mail_hash = resData.mail_hash;
	}
	
	/// <summary>
	/// メールボックス一覧
	/// </summary>
	public void MailList(System.Action<Net.CommonData> _success) {
		try {
			cm.ConnectOpen();
			
			MailListRequestBodyData requestBodyData = new MailListRequestBodyData(this);
			Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
			
			hc.POST(this.syvalixURL + "api/mail/list.json", headerData, requestBodyData,
				  (successText) => {
				      resData = HttpConnect.JsonToObject<ResMailList>(successText, true);

			          switch (this.IsRequestOK(resData, () => this.MailList(_success))) {
			          case ResponseType.Success:
			              mailListData = (ResMailList) resData;
						  this.SetResMailList(this.mailListData);
			              break;
			          case ResponseType.ResourceError:
			              // ResourceError and NetworkError only break out of the switch; the
			              // callback below still runs for both.
			              break;
			          case ResponseType.NetworkError:
			              break;
			          }

					  // Unlike every other request in these files, MailList calls back in all
					  // three cases, NetworkError included. Callers get resData whatever
					  // IsRequestOK returned.
					  _success(resData);
			      },
			      (failedText) =>
			      {
					  this.cm.OpenNetwokError(() => this.MailList(_success));
				  });
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// 受信メール情報を更新
	/// </summary>
	/// <param name="resData">Res data.</param>
	private void SetResMailList(ResMailList resData) {
		this.mail_new_count = resData.mail_new_count;
		// mail_hash is replaced along with the count, so the hash matches the list stored in
		// mailListData.
		this.mail_hash = resData.mail_hash;
	}

	/// <summary>
	/// プロテクト
	/// </summary>
	public void Protect(uint _protect_type, ulong _mail_no, System.Action<Net.CommonData> _success) {
		try {
			cm.ConnectOpen();
			
			// _protect_type and _mail_no go into the body unchanged; the type value is not checked
			// here.
			ProtectRequestBodyData requestBodyData = new ProtectRequestBodyData(this, _protect_type, _mail_no);
			Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
			
			hc.POST(this.syvalixURL + "api/mail/protect.json", headerData, requestBodyData,
				  (successText) => {
				      resData = HttpConnect.JsonToObject<ResProtect>(successText, true);

			          switch (this.IsRequestOK(resData, () => this.Protect(_protect_type, _mail_no, _success))) {
			          case ResponseType.Success:
			              protectData = (ResProtect) resData;
						  // A protect response also carries the new-mail count and hash, so a
						  // protect updates them the same way a list or delete does.
						  this.SetResProtectMail(this.protectData);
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
					  this.cm.OpenNetwokError(() => this.Protect(_protect_type, _mail_no, _success));
				  });
		}
		catch (UnityException) {
		}
	}

	/// <summary>
	/// 受信メール情報を更新
	/// </summary>
	/// <param name="resData">Res data.</param>
	private void SetResProtectMail(ResProtect resData) {
		this.mail_new_count = resData.mail_new_count;
		this.mail_hash = resData.mail_hash;
	}

	/// <summary>
	/// メール送信
	/// </summary>
	public void Send(ulong _partner_player_id, string _message, uint _mission_id, string _room_id, string _room_pass, string _cluster_name, System.Action<Net.CommonData> _success) {
		try {
			cm.ConnectOpen();
			
			// All six mail arguments go into one body, so the room id, room password and cluster
			// name travel with the message text.
			SendRequestBodyData requestBodyData = new SendRequestBodyData(this, _partner_player_id, _message, _mission_id, _room_id, _room_pass, _cluster_name);
			Dictionary<string, string> headerData = this.GetCommonRequestHeader(requestBodyData);
			
			hc.POST(this.syvalixURL + "api/mail/send.json", headerData, requestBodyData,
				  (successText) => {
				      // Send has no dedicated response type. The text is read as Net.CommonData,
				      // and nothing is cached on success.
				      resData = HttpConnect.JsonToObject<Net.CommonData>(successText, true);

			          switch (this.IsRequestOK(resData, () => this.Send(_partner_player_id, _message, _mission_id, _room_id, _room_pass, _cluster_name, _success))) {
			          case ResponseType.Success:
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
					  this.cm.OpenNetwokError(() => this.Send(_partner_player_id, _message, _mission_id, _room_id, _room_pass, _cluster_name, _success));
				  });
		}
		catch (UnityException) {
		}
	}
}
