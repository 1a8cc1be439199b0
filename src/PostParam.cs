using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// HttpConnect が保持するPOSTリクエスト(失敗時に一回だけリトライできる)
/// </summary>
public class PostParam
{
	public string url;
	public Dictionary<string, string> headers;
	public object requestBodyData;
	public Action<string> succeed;
	public Action<string> failed;

	public PostParam(string _url, Dictionary<string, string> _headers, object _requestBodyData, Action<string> _succeed, Action<string> _failed)
	{
		url = _url;
		headers = _headers;
		requestBodyData = _requestBodyData;
		succeed = _succeed;
		failed = _failed;
	}

	/// <summary>
	/// The body is the request serialized to JSON, RJ128-encrypted and sent as UTF-8 text.
	/// </summary>
	public WWW CreateWWW()
	{
		string encryptJsonString = GameStateXML.EncryptRJ128(StringUtil.Serialize(requestBodyData, true), "KEY_PLACEHOLDER_", "IV__PLACEHOLDER_");
		byte[] encryptJsonBytes = System.Text.Encoding.UTF8.GetBytes(encryptJsonString);
		if (headers != null && headers.ContainsKey(HttpConnect.HEADER_CONTENT_LENGTH))
		{
			headers[HttpConnect.HEADER_CONTENT_LENGTH] = encryptJsonBytes.Length.ToString();
		}
		return new WWW(url, encryptJsonBytes, headers);
	}

	/// <summary>
	/// Sends the kept request again with the session id of the new authentication.
	/// </summary>
	public WWW CreateWWW(string _session)
	{
		NetworkManager.CommonRequestBodyData commonData = requestBodyData as NetworkManager.CommonRequestBodyData;
		if (commonData != null)
		{
			commonData.ssid = _session;
		}
		return CreateWWW();
	}
}
